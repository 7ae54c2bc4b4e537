/*
 * Spawns particles from a prefab around this object's position, either as one burst in Start or
 * continuously from Update at a random rate until an end time. Start turns LifeTime into an
 * absolute time, waits DelayTime, then sets bMakeEmitter, which Update requires before it does
 * anything. Each particle is created through TsJavaEF.Instante and given a TsParticleScript. That
 * script receives randomized velocity, rotation, size and life, plus the emitter's billboard,
 * colour, grow and gravity settings. The three setting objects are shared by reference, so an edit
 * to one of them reaches every particle.
 */
using System;

[Serializable]
public class TsNewEmitterScript : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    public UnityEngine.Transform particleObject;
    [UnityEngine.SerializeField]
    public bool oneShoot;
    [UnityEngine.SerializeField]
    public float DelayTime;
    [UnityEngine.SerializeField]
    public float LifeTime;
    [UnityEngine.SerializeField]
    public bool localAxis;
    public TsBillboardclass cTsBillboard;
    public UnityEngine.Vector3 worldVelocity;
    public UnityEngine.Vector3 randomWorldVelocity;
    public UnityEngine.Vector3 worldRotation;
    public UnityEngine.Vector3 randomWorldRotation;
    public float particleSize;
    public float randomParticleSize;
    /// <summary>
    /// In burst mode this pair is the range for the particle count; in continuous mode it is the
    /// range for particles per second. The integer Random.Range excludes the maximum unless it
    /// equals the minimum.
    /// </summary>
    public int minPartcleEmission;
    public int maxPartcleEmission;
    public float minLife;
    public float maxLife;
    [UnityEngine.SerializeField]
    public TsGrowclass grow;
    public UnityEngine.Vector3 pGravity;
    /// <summary>
    /// When set, spawn offsets come from a sphere of radius startRadius_X; otherwise they come from
    /// a flat XZ area scaled by startRadius_X and startRadius_Y.
    /// </summary>
    public bool sphereFlag;
    public float startRadius_X;
    public float startRadius_Y;
    private UnityEngine.Transform clone;
    /// <summary>
    /// Seconds left until the next continuous spawn.
    /// </summary>
    private float cnt;
    private int rnd;
    private UnityEngine.Vector2 startRadiusValue;
    /// <summary>
    /// Set when no particleObject is assigned; it blocks continuous spawning in Update.
    /// </summary>
    private bool sop;
    /// <summary>
    /// Stays false during DelayTime.
    /// </summary>
    private bool bMakeEmitter;
    [UnityEngine.SerializeField]
    public TsuseColorclass useColor;
    public TsNewEmitterScript()
    {
        this.worldVelocity = UnityEngine.Vector3.zero;
        this.randomWorldVelocity = UnityEngine.Vector3.zero;
        this.worldRotation = UnityEngine.Vector3.zero;
        this.randomWorldRotation = UnityEngine.Vector3.zero;
        this.particleSize = 0.1f;
        this.minPartcleEmission = 10;
        this.maxPartcleEmission = 10;
        this.minLife = 3f;
        this.maxLife = 3f;
        this.pGravity = UnityEngine.Vector3.zero;
        this.startRadiusValue = UnityEngine.Vector2.zero;
    }
    public virtual System.Collections.IEnumerator Start()
    {
        // A positive LifeTime becomes an end time compared with Time.time, counted from this
        // emitter's creation. DelayTime 1 with LifeTime 2 emits until 3 seconds after creation,
        // and LifeTime 0 stays unlimited.
        if (this.LifeTime > 0)
        {
            this.LifeTime = UnityEngine.Time.time + this.LifeTime + this.DelayTime;
        }
        if (this.DelayTime > 0)
        {
            yield return new UnityEngine.WaitForSeconds(this.DelayTime);
            UnityEngine.Debug.Log("Waiting End Time : " + UnityEngine.Time.time);
            this.bMakeEmitter = true;
        }
        else
        {
            this.bMakeEmitter = true;
        }
        // The camera is looked up only when unset, and the same billboard object is handed to each
        // particle, so all particles see this camera.
        if (this.cTsBillboard.mcamera == null)
        {
            this.cTsBillboard.mcamera = UnityEngine.GameObject.FindWithTag("MainCamera");
        }
        // bMakeEmitter and sop are set in one uninterrupted run of Start, so Update never gets a
        // chance to spawn from a missing particleObject.
        if (!(bool)this.particleObject)
        {
            this.sop = true;
            yield break;
        }
        if (this.oneShoot)
        {
            // The loop runs while i <= rnd, so it creates rnd + 1 particles. With both limits at
            // 10, rnd is 10 and 11 particles are spawned in the same frame.
            this.rnd = UnityEngine.Random.Range(this.minPartcleEmission, this.maxPartcleEmission);
            int i = 0;
            while (i <= this.rnd)
            {
                if (!this.bMakeEmitter)
                {
                    yield break;
                }
                if (!this.sphereFlag)
                {
                    // The x and z offsets come from two separate insideUnitCircle samples, each
                    // scaled on its own, so the offset lies within a rectangle with half-sizes
                    // startRadius_X by startRadius_Y.
                    this.startRadiusValue.x = UnityEngine.Random.insideUnitCircle.x * this.startRadius_X;
                    this.startRadiusValue.y = UnityEngine.Random.insideUnitCircle.y * this.startRadius_Y;
                    this.clone = TsJavaEF.Instante(this.particleObject, this.transform.position + new UnityEngine.Vector3(this.startRadiusValue.x, (float)0, this.startRadiusValue.y), this.transform.rotation);
                }
                else
                {
                    this.clone = TsJavaEF.Instante(this.particleObject, this.transform.position + UnityEngine.Random.insideUnitSphere * this.startRadius_X, this.transform.rotation);
                }
                // Instante returns null when its manager refuses creation; in that case the rest
                // of the burst is dropped.
                if (!(bool)this.clone)
                {
                    yield break;
                }
                this.clone.gameObject.AddComponent<TsParticleScript>();
                TsParticleScript particle = (TsParticleScript)this.clone.GetComponent(typeof(TsParticleScript));
                // Each axis is drawn uniformly from the centre minus the spread to the centre plus
                // the spread. A velocity of 0,2,0 with a spread of 1,0,0 gives x between -1 and 1
                // and y exactly 2.
                particle.pos = new UnityEngine.Vector3(UnityEngine.Random.Range(this.worldVelocity.x - this.randomWorldVelocity.x, this.worldVelocity.x + this.randomWorldVelocity.x), UnityEngine.Random.Range(this.worldVelocity.y - this.randomWorldVelocity.y, this.worldVelocity.y + this.randomWorldVelocity.y), UnityEngine.Random.Range(this.worldVelocity.z - this.randomWorldVelocity.z, this.worldVelocity.z + this.randomWorldVelocity.z));
                particle.rot = new UnityEngine.Vector3(UnityEngine.Random.Range(this.worldRotation.x - this.randomWorldRotation.x, this.worldRotation.x + this.randomWorldRotation.x), UnityEngine.Random.Range(this.worldRotation.y - this.randomWorldRotation.y, this.worldRotation.y + this.randomWorldRotation.y), UnityEngine.Random.Range(this.worldRotation.z - this.randomWorldRotation.z, this.worldRotation.z + this.randomWorldRotation.z));
                // One random value is used on all three axes, so each particle keeps a uniform
                // scale.
                float size = UnityEngine.Random.Range(this.particleSize, this.particleSize + this.randomParticleSize);
                particle.siz = new UnityEngine.Vector3(size, size, size);
                particle.life = UnityEngine.Random.Range(this.minLife, this.maxLife);
                particle.cTsBillboard = this.cTsBillboard;
                particle.useColor = this.useColor;
                particle.grow = this.grow;
                particle.pGravity = this.pGravity;
                particle.localAxis = this.localAxis;
                i++;
            }
        }
        yield break;
    }
    /// <summary>
    /// Only continuous mode emits here; in burst mode Update does nothing beyond its checks.
    /// </summary>
    public virtual void Update()
    {
        if (!this.bMakeEmitter)
        {
            return;
        }
        // A LifeTime of 0 or below means no end; otherwise LifeTime already holds the absolute end
        // time.
        if (this.LifeTime <= 0 || UnityEngine.Time.time <= this.LifeTime)
        {
            if (!this.oneShoot)
            {
                if (this.sop)
                {
                    return;
                }
                // At most one particle is spawned per frame, so a rate higher than the frame rate
                // is capped by the frame rate.
                if (this.cnt <= 0)
                {
                    // The interval is one over a whole-number rate. A range of 10 to 20 gives 10
                    // to 19 particles per second, so an interval of 0.1 down to about 0.053
                    // seconds. A rate of 0 gives an infinite interval, so no particle follows the
                    // first.
                    this.cnt = 1 / (float)UnityEngine.Random.Range(this.minPartcleEmission, this.maxPartcleEmission);
                    if (!this.sphereFlag)
                    {
                        this.startRadiusValue.x = UnityEngine.Random.insideUnitCircle.x * this.startRadius_X;
                        this.startRadiusValue.y = UnityEngine.Random.insideUnitCircle.y * this.startRadius_Y;
                        this.clone = TsJavaEF.Instante(this.particleObject, this.transform.position + new UnityEngine.Vector3(this.startRadiusValue.x, (float)0, this.startRadiusValue.y), this.transform.rotation);
                    }
                    else
                    {
                        this.clone = TsJavaEF.Instante(this.particleObject, this.transform.position + UnityEngine.Random.insideUnitSphere * this.startRadius_X, this.transform.rotation);
                    }
                    // Returning here skips this frame's countdown. The new interval is already
                    // set, though, so a refused spawn still waits a full interval.
                    if (!this.clone)
                    {
                        return;
                    }
                    this.clone.gameObject.AddComponent<TsParticleScript>();
                    TsParticleScript particle = (TsParticleScript)this.clone.GetComponent(typeof(TsParticleScript));
                    particle.pos = new UnityEngine.Vector3(UnityEngine.Random.Range(this.worldVelocity.x - this.randomWorldVelocity.x, this.worldVelocity.x + this.randomWorldVelocity.x), UnityEngine.Random.Range(this.worldVelocity.y - this.randomWorldVelocity.y, this.worldVelocity.y + this.randomWorldVelocity.y), UnityEngine.Random.Range(this.worldVelocity.z - this.randomWorldVelocity.z, this.worldVelocity.z + this.randomWorldVelocity.z));
                    particle.rot = new UnityEngine.Vector3(UnityEngine.Random.Range(this.worldRotation.x - this.randomWorldRotation.x, this.worldRotation.x + this.randomWorldRotation.x), UnityEngine.Random.Range(this.worldRotation.y - this.randomWorldRotation.y, this.worldRotation.y + this.randomWorldRotation.y), UnityEngine.Random.Range(this.worldRotation.z - this.randomWorldRotation.z, this.worldRotation.z + this.randomWorldRotation.z));
                    float size = UnityEngine.Random.Range(this.particleSize, this.particleSize + this.randomParticleSize);
                    particle.siz = new UnityEngine.Vector3(size, size, size);
                    particle.life = UnityEngine.Random.Range(this.minLife, this.maxLife);
                    particle.cTsBillboard = this.cTsBillboard;
                    particle.useColor = this.useColor;
                    particle.grow = this.grow;
                    particle.pGravity = this.pGravity;
                    particle.localAxis = this.localAxis;
                }
                // The countdown runs after any spawn, so the first particle appears on the first
                // Update after the delay.
                this.cnt = this.cnt - UnityEngine.Time.deltaTime;
            }
        }
    }
    public virtual void Main()
    {
    }
}
