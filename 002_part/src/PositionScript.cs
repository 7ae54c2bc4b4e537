/*
 * Removes its own GameObject as soon as this component's Start runs, at the end of that frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PositionScript : MonoBehaviour
{
    public virtual void Start()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
