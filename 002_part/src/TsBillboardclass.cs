/*
 * Billboard settings handed around by reference: an enable flag, the camera to face, and an extra
 * Euler rotation that starts at zero.
 */
using System;

[Serializable]
public class TsBillboardclass
{
    [UnityEngine.SerializeField]
    public bool bilbodFlag;
    [UnityEngine.SerializeField]
    public UnityEngine.GameObject mcamera;
    public UnityEngine.Vector3 rotationbilbod;
    public TsBillboardclass() => this.rotationbilbod = UnityEngine.Vector3.zero;
}
