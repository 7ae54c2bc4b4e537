/*
 * Destroys the GameObject carrying this component eTime seconds (3 by default) after the
 * component's Start runs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DestroyScript : MonoBehaviour
{
    public float eTime;

    public DestroyScript()
    {
        this.eTime = 3f;
    }

    public virtual void Start()
    {
        UnityEngine.Object.Destroy(gameObject, this.eTime);
    }

    public virtual void Main()
    {
    }
}
