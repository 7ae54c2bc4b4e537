/*
 * Schedules the GameObject in gObject, which need not be this one, for destruction eTime seconds
 * (3 by default) after this component starts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DestroyObjectScript : MonoBehaviour
{
    public float eTime;

    public GameObject gObject;

    public DestroyObjectScript()
    {
        this.eTime = 3f;
    }

    public virtual void Start()
    {
        UnityEngine.Object.Destroy(this.gObject, this.eTime);
    }

    public virtual void Main()
    {
    }
}
