/*
 * Shows the frame rate in an on-screen box, averaged over windows of updateInterval seconds of
 * real time.
 */
using System;

[Serializable]
public class FPS : UnityEngine.MonoBehaviour
{
    public int x;
    public int y;
    public int width;
    public int height;
    public float updateInterval;
    private double lastInterval;
    private int frames;
    private float fps;
    public FPS()
    {
        x = 5;
        y = 5;
        width = 80;
        height = 22;
        updateInterval = 0.5f;
    }
    public virtual void Start()
    {
        this.lastInterval = (double)UnityEngine.Time.realtimeSinceStartup;
        this.frames = 0;
    }
    public virtual void OnGUI()
    {
        // Shows the last completed window, which reads 0 until the first window ends.
        UnityEngine.GUI.Box(new UnityEngine.Rect((float)this.x, (float)this.y, (float)this.width, (float)this.height), "FPS: " + this.fps.ToString("f2"));
    }
    public virtual void Update()
    {
        this.frames = this.frames + 1;
        float now = UnityEngine.Time.realtimeSinceStartup;
        // Real time ignores timeScale. With the default interval of 0.5, 31 frames counted over
        // 0.52 seconds give about 59.6.
        if (now > this.lastInterval + this.updateInterval)
        {
            this.fps = (float)(this.frames / ((double)now - this.lastInterval));
            this.frames = 0;
            this.lastInterval = (double)now;
        }
    }
    public virtual void Main()
    {
    }
}
