/// <summary>
/// One particle an emitter (TsNewEmitterScript) has let go: it flies with its velocity (pos),
/// bent by gravity, turns by rot each second, grows through the five grow steps and changes
/// through the five colours over its life, faces the billboard camera if asked, and is destroyed
/// when its life is over.
/// </summary>
public class TsParticleScript : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3 pos;
    public UnityEngine.Vector3 rot;
    public UnityEngine.Vector3 siz;
    public float life;
    public bool localAxis;
    public TsBillboardclass cTsBillboard;
    public TsuseColorclass useColor;
    public TsGrowclass grow;
    public UnityEngine.Vector3 pGravity;

    private float age;

    /// <summary>
    /// The value of five steps spread evenly over the particle's life, at the part of it lived.
    /// </summary>
    private static float Step(float part, float v1, float v2, float v3, float v4, float v5)
    {
        float[] v = new float[] { v1, v2, v3, v4, v5 };
        float at = UnityEngine.Mathf.Clamp01(part) * 4f;
        int i = UnityEngine.Mathf.Min((int)at, 3);
        return UnityEngine.Mathf.Lerp(v[i], v[i + 1], at - i);
    }

    private static UnityEngine.Color Step(float part, TsuseColorclass c)
    {
        UnityEngine.Color[] v = new UnityEngine.Color[] { c.color1, c.color2, c.color3, c.color4, c.color5 };
        float at = UnityEngine.Mathf.Clamp01(part) * 4f;
        int i = UnityEngine.Mathf.Min((int)at, 3);
        return UnityEngine.Color.Lerp(v[i], v[i + 1], at - i);
    }

    public virtual void Update()
    {
        float dt = UnityEngine.Time.deltaTime;
        this.age = this.age + dt;
        if (this.age >= this.life)
        {
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }

        float part = (this.life > 0f) ? this.age / this.life : 1f;

        this.pos = this.pos + (this.pGravity * dt);
        if (this.localAxis)
        {
            this.transform.localPosition = this.transform.localPosition + (this.pos * dt);
        }
        else
        {
            this.transform.position = this.transform.position + (this.pos * dt);
        }

        if ((this.cTsBillboard != null) && this.cTsBillboard.bilbodFlag && (this.cTsBillboard.mcamera != null))
        {
            this.transform.rotation = this.cTsBillboard.mcamera.transform.rotation * UnityEngine.Quaternion.Euler(this.cTsBillboard.rotationbilbod);
        }
        else
        {
            this.transform.Rotate(this.rot * dt);
        }

        if (this.grow != null)
        {
            float scale = Step(part, this.grow.grow1, this.grow.grow2, this.grow.grow3, this.grow.grow4, this.grow.grow5);
            this.transform.localScale = this.siz * scale;
        }
        else
        {
            this.transform.localScale = this.siz;
        }

        if ((this.useColor != null) && this.useColor.use)
        {
            UnityEngine.Renderer renderer = this.GetComponent<UnityEngine.Renderer>();
            if ((renderer != null) && (renderer.material != null))
            {
                renderer.material.color = Step(part, this.useColor);
            }
        }
    }
}
