/*
 * Settings groups for TimeUV_Animation: a camera and angle offset to copy each frame, and
 * per-frame tint flashing with its starting shade.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Billboard
{
    public bool bilbodFlag;

    public GameObject mcamera;

    public Vector3 rotationbilbod;

    public Billboard()
    {
        this.rotationbilbod = Vector3.zero;
    }
}

[Serializable]
public class Blink
{
    public bool activeBlink;

    public bool startSee;
}
