/*
 * A use switch plus five colour keys, all white with zero alpha by default; the emitter passes one
 * shared instance to every particle it spawns.
 */
using System;

[Serializable]
public class TsuseColorclass
{
    public bool use;
    public UnityEngine.Color color1;
    public UnityEngine.Color color2;
    public UnityEngine.Color color3;
    public UnityEngine.Color color4;
    public UnityEngine.Color color5;
    public TsuseColorclass()
    {
        this.use = true;
        this.color1 = new UnityEngine.Color(1f, 1f, 1f, (float)0);
        this.color2 = new UnityEngine.Color(1f, 1f, 1f, (float)0);
        this.color3 = new UnityEngine.Color(1f, 1f, 1f, (float)0);
        this.color4 = new UnityEngine.Color(1f, 1f, 1f, (float)0);
        this.color5 = new UnityEngine.Color(1f, 1f, 1f, (float)0);
    }
}
