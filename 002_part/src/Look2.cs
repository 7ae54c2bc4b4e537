/*
 * Each frame copies only the target's world yaw onto this object and keeps its own pitch and roll;
 * target is read without a null check.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Look2 : MonoBehaviour
{
    public Transform target;

    public virtual void Update()
    {
        float targetY = target.transform.eulerAngles.y;
        var angles = this.transform.eulerAngles;
        angles.y = targetY;
        this.transform.eulerAngles = angles;
    }

    public virtual void Main()
    {
    }
}
