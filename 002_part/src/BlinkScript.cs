/*
 * Tints this object's material back and forth between toColor and fromColor, taking duration
 * seconds each way, by writing the shader's _TintColor every frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BlinkScript : MonoBehaviour
{
    public float duration;

    public Color toColor;

    public Color fromColor;

    private float lerp;

    public BlinkScript()
    {
        this.duration = 2f;
    }

    public virtual void Update()
    {
        // With duration 2, lerp is 0 at t=0, 0.5 at t=1, 1 at t=2 and back to 0 at t=4.
        this.lerp = Mathf.PingPong(Time.time, this.duration) / this.duration;
        GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(this.toColor, this.fromColor, this.lerp));
    }

    public virtual void Main()
    {
    }
}
