/*
 * Settings classes handed from NewEmitterScript to every particle it spawns: billboarding, five
 * size offsets, and five tint colours that ParticleScript interpolates across its four life
 * stages. Because they are classes, one instance assigned to many particles is shared, not copied.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Billboardclass
{
    public bool bilbodFlag;

    public GameObject mcamera;

    public Vector3 rotationbilbod;

    public Billboardclass()
    {
        this.rotationbilbod = Vector3.zero;
    }
}

[Serializable]
public class growclass
{
    public float grow1;

    public float grow2;

    public float grow3;

    public float grow4;

    public float grow5;
}

[Serializable]
public class useColorclass
{
    public bool use;

    public Color color1;

    public Color color2;

    public Color color3;

    public Color color4;

    public Color color5;

    /// <summary>
    /// The defaults keep a white tint and fade its alpha from 0 to 1 in quarter steps across the
    /// four stages.
    /// </summary>
    public useColorclass()
    {
        this.use = true;
        this.color1 = new Color(1f, 1f, 1f, (float)0);
        this.color2 = new Color(1f, 1f, 1f, 0.25f);
        this.color3 = new Color(1f, 1f, 1f, 0.5f);
        this.color4 = new Color(1f, 1f, 1f, 0.75f);
        this.color5 = new Color(1f, 1f, 1f, 1f);
    }
}
