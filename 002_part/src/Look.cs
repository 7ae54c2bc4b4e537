/*
 * Turns this object to face its target each frame; when no target is set, it adopts the object
 * tagged MainCamera.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Look : MonoBehaviour
{
    public Transform target;

    public virtual void Update()
    {
        if (!(bool)((UnityEngine.Object)this.target))
        {
            var obj = GameObject.FindWithTag("MainCamera");
            if ((bool)((UnityEngine.Object)obj))
            {
                this.target = obj.transform;
            }
        }
        else
        {
            // Facing starts the frame after the camera is found, since finding and turning sit in
            // separate branches.
            transform.LookAt(this.target);
        }
    }

    public virtual void Main()
    {
    }
}
