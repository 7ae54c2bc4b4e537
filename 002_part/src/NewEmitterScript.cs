/*
 * Spawns copies of particleObject around this object and attaches a ParticleScript to each, giving
 * it a randomly drawn velocity, spin, size and life plus the shared billboard, colour, growth and
 * gravity settings. With oneShoot set, Start emits a single burst and Update does nothing;
 * otherwise Update emits one particle each time the countdown in cnt runs out. Spawns go through
 * JavaEF.Instante, which returns null at low quality settings, and the first null ends that burst
 * or that frame's spawn. When particleObject is unset, Start raises sop and the emitter stays
 * idle.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class NewEmitterScript : MonoBehaviour
{
    /// <summary>
    /// Template copied for each particle; if it is unset, Start sets sop and nothing is emitted.
    /// </summary>
    public Transform particleObject;

    public bool oneShoot;

    /// <summary>
    /// Passed on to each particle: true moves and spins it along its own axes, false along world
    /// axes.
    /// </summary>
    public bool localAxis;

    public Billboardclass cBillboard;

    /// <summary>
    /// Each particle draws each velocity component uniformly from worldVelocity ±
    /// randomWorldVelocity.
    /// </summary>
    public Vector3 worldVelocity;

    public Vector3 randomWorldVelocity;

    /// <summary>
    /// Uses the same ± scheme as velocity, for spin in degrees per second given to
    /// ParticleScript.rot.
    /// </summary>
    public Vector3 worldRotation;

    public Vector3 randomWorldRotation;

    /// <summary>
    /// Each particle's uniform scale is drawn from particleSize up to particleSize +
    /// randomParticleSize.
    /// </summary>
    public float particleSize;

    public float randomParticleSize;

    /// <summary>
    /// Integer bounds for the burst size in one-shot mode and for spawns per second in continuous
    /// mode; Random.Range on ints excludes the upper bound unless both bounds are equal.
    /// </summary>
    public int minPartcleEmission;

    public int maxPartcleEmission;

    /// <summary>
    /// Particle lifetime in seconds, drawn uniformly between minLife and maxLife.
    /// </summary>
    public float minLife;

    public float maxLife;

    public growclass grow;

    public Vector3 pGravity;

    /// <summary>
    /// True spreads spawn points through a sphere of radius startRadius; false spreads them over a
    /// flat disc of that radius in world X and Z.
    /// </summary>
    public bool sphereFlag;

    public float startRadius;

    public useColorclass useColor;

    private Transform clone;

    /// <summary>
    /// Seconds until the next continuous spawn; Update spawns once it is 0 or below.
    /// </summary>
    private float cnt;

    private int rnd;

    private Vector2 startRadiusValue;

    /// <summary>
    /// Set when particleObject is missing, which stops Update from spawning.
    /// </summary>
    private bool sop;

    public NewEmitterScript()
    {
        this.worldVelocity = Vector3.zero;
        this.randomWorldVelocity = Vector3.zero;
        this.worldRotation = Vector3.zero;
        this.randomWorldRotation = Vector3.zero;
        this.particleSize = 0.1f;
        this.minPartcleEmission = 10;
        this.maxPartcleEmission = 10;
        this.minLife = 3f;
        this.maxLife = 3f;
        this.pGravity = Vector3.zero;
        this.startRadiusValue = Vector2.zero;
    }

    public virtual void Start()
    {
        // The camera is looked up once here, so every particle sharing cBillboard can turn toward
        // it.
        if (!(bool)((UnityEngine.Object)this.cBillboard.mcamera))
        {
            this.cBillboard.mcamera = GameObject.FindWithTag("MainCamera");
        }

        if (!(bool)((UnityEngine.Object)this.particleObject))
        {
            this.sop = true;
            return;
        }

        if (this.oneShoot)
        {
            // The loop below runs rnd + 1 times, so the defaults of 10 and 10 give 11 particles.
            this.rnd = UnityEngine.Random.Range(this.minPartcleEmission, this.maxPartcleEmission);
            for (int i = 0; i <= this.rnd; i++)
            {
                if (!this.sphereFlag)
                {
                    this.startRadiusValue = UnityEngine.Random.insideUnitCircle * this.startRadius;
                    this.clone = (Transform)JavaEF.Instante(this.particleObject, transform.position + new Vector3(this.startRadiusValue.x, 0, this.startRadiusValue.y), transform.rotation);
                }
                else
                {
                    this.clone = (Transform)JavaEF.Instante(this.particleObject, transform.position + UnityEngine.Random.insideUnitSphere * this.startRadius, transform.rotation);
                }

                // A null clone means the manager refused creation, which ends the whole burst.
                if (!(bool)((UnityEngine.Object)this.clone))
                {
                    return;
                }

                // These fields are set before the particle's own Start runs, and that Start reads
                // life to time its colour stages.
                this.clone.gameObject.AddComponent<ParticleScript>();
                ParticleScript particle = (ParticleScript)this.clone.GetComponent(typeof(ParticleScript));
                particle.pos = new Vector3(UnityEngine.Random.Range(this.worldVelocity.x - this.randomWorldVelocity.x, this.worldVelocity.x + this.randomWorldVelocity.x), UnityEngine.Random.Range(this.worldVelocity.y - this.randomWorldVelocity.y, this.worldVelocity.y + this.randomWorldVelocity.y), UnityEngine.Random.Range(this.worldVelocity.z - this.randomWorldVelocity.z, this.worldVelocity.z + this.randomWorldVelocity.z));
                particle.rot = new Vector3(UnityEngine.Random.Range(this.worldRotation.x - this.randomWorldRotation.x, this.worldRotation.x + this.randomWorldRotation.x), UnityEngine.Random.Range(this.worldRotation.y - this.randomWorldRotation.y, this.worldRotation.y + this.randomWorldRotation.y), UnityEngine.Random.Range(this.worldRotation.z - this.randomWorldRotation.z, this.worldRotation.z + this.randomWorldRotation.z));
                float size = UnityEngine.Random.Range(this.particleSize, this.particleSize + this.randomParticleSize);
                particle.siz = new Vector3(size, size, size);
                particle.life = UnityEngine.Random.Range(this.minLife, this.maxLife);
                // These are references to the emitter's own objects, so later edits to them reach
                // every live particle.
                particle.cBillboard = this.cBillboard;
                particle.useColor = this.useColor;
                particle.grow = this.grow;
                particle.pGravity = this.pGravity;
                particle.localAxis = this.localAxis;
            }
        }
    }

    public virtual void Update()
    {
        if (this.oneShoot)
        {
            return;
        }

        if (this.sop)
        {
            return;
        }

        if (!(this.cnt > 0))
        {
            // Random.Range on ints gives a whole number of spawns per second, so the defaults of
            // 10 and 10 give an interval of 1/10 = 0.1 s.
            this.cnt = 1f / UnityEngine.Random.Range(this.minPartcleEmission, this.maxPartcleEmission);
            if (!this.sphereFlag)
            {
                this.startRadiusValue = UnityEngine.Random.insideUnitCircle * this.startRadius;
                this.clone = (Transform)JavaEF.Instante(this.particleObject, transform.position + new Vector3(this.startRadiusValue.x, 0, this.startRadiusValue.y), transform.rotation);
            }
            else
            {
                this.clone = (Transform)JavaEF.Instante(this.particleObject, transform.position + UnityEngine.Random.insideUnitSphere * this.startRadius, transform.rotation);
            }

            // Returning here skips the countdown after cnt was just refilled, so the next attempt
            // waits one interval plus a frame.
            if (!(bool)((UnityEngine.Object)this.clone))
            {
                return;
            }

            this.clone.gameObject.AddComponent<ParticleScript>();
            ParticleScript particle = (ParticleScript)this.clone.GetComponent(typeof(ParticleScript));
            particle.pos = new Vector3(UnityEngine.Random.Range(this.worldVelocity.x - this.randomWorldVelocity.x, this.worldVelocity.x + this.randomWorldVelocity.x), UnityEngine.Random.Range(this.worldVelocity.y - this.randomWorldVelocity.y, this.worldVelocity.y + this.randomWorldVelocity.y), UnityEngine.Random.Range(this.worldVelocity.z - this.randomWorldVelocity.z, this.worldVelocity.z + this.randomWorldVelocity.z));
            particle.rot = new Vector3(UnityEngine.Random.Range(this.worldRotation.x - this.randomWorldRotation.x, this.worldRotation.x + this.randomWorldRotation.x), UnityEngine.Random.Range(this.worldRotation.y - this.randomWorldRotation.y, this.worldRotation.y + this.randomWorldRotation.y), UnityEngine.Random.Range(this.worldRotation.z - this.randomWorldRotation.z, this.worldRotation.z + this.randomWorldRotation.z));
            float size = UnityEngine.Random.Range(this.particleSize, this.particleSize + this.randomParticleSize);
            particle.siz = new Vector3(size, size, size);
            particle.life = UnityEngine.Random.Range(this.minLife, this.maxLife);
            particle.cBillboard = this.cBillboard;
            particle.useColor = this.useColor;
            particle.grow = this.grow;
            particle.pGravity = this.pGravity;
            particle.localAxis = this.localAxis;
        }

        // At most one particle spawns per frame, so intervals shorter than a frame spawn at frame
        // rate.
        this.cnt = this.cnt - Time.deltaTime;
    }

    public virtual void Main()
    {
    }
}
