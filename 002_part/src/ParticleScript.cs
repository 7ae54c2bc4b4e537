/*
 * Moves, spins, scales and tints one spawned particle through its life, then destroys it. The life
 * is split into four equal stages: across stage n, j runs from 0 to 1, the _TintColor is
 * interpolated from colorn to colorn+1, and a size offset from grown to grown+1. Velocity pos is
 * reduced by a gravity term that builds up from pGravity each frame, and spin comes from rot
 * unless billboarding copies the camera's orientation. NewEmitterScript fills the public fields
 * right after adding this component, before Start runs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ParticleScript : MonoBehaviour
{
    public Billboardclass cBillboard;

    public Vector3 pos;

    public Vector3 rot;

    public Vector3 siz;

    /// <summary>
    /// Remaining life in seconds; the object is destroyed once it reaches 0 or less.
    /// </summary>
    public float life;

    /// <summary>
    /// Length in seconds of one of the four stages, a quarter of life.
    /// </summary>
    public float ChangeColor;

    public growclass grow;

    /// <summary>
    /// Size offset from the current grow interpolation, added to each axis of siz.
    /// </summary>
    public float gSiz;

    public Vector3 rSiz;

    public Vector3 pGravity;

    public bool localAxis;

    /// <summary>
    /// Current stage, 1 to 4; after stage 4 it becomes 5, and colour and grow offset then stop
    /// changing.
    /// </summary>
    public int i;

    /// <summary>
    /// Progress through the current stage, from 0 to 1.
    /// </summary>
    public float j;

    /// <summary>
    /// Rate per second at which j grows, equal to 1 / ChangeColor.
    /// </summary>
    public float k;

    /// <summary>
    /// Accumulated gravity per axis, subtracted from velocity; it grows by pGravity each second.
    /// </summary>
    public float gravX;

    public float gravY;

    public float gravZ;

    public useColorclass useColor;

    public ParticleScript()
    {
        this.pos = Vector3.zero;
        this.rot = Vector3.zero;
        this.siz = Vector3.zero;
        this.rSiz = Vector3.zero;
        this.pGravity = Vector3.zero;
        this.i = 1;
    }

    public virtual void Start()
    {
        // Example: life 2 gives ChangeColor 0.5 and k 2, so each stage lasts 0.5 s and the four
        // stages fill the whole life.
        this.ChangeColor = this.life / 4;
        this.k = 1 / (float)this.ChangeColor;
    }

    public virtual void Update()
    {
        if (!(this.life <= 0))
        {
            // The clamp lets an overshoot land exactly on the stage end; the stage then advances
            // on the same frame and j restarts at 0.
            if (!(this.j < 1))
            {
                this.j = 1;
            }

            int stage = this.i;
            if (stage == 1)
            {
                if (this.useColor.use)
                {
                    GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(this.useColor.color1, this.useColor.color2, this.j));
                }

                this.gSiz = Mathf.Lerp(this.grow.grow1, this.grow.grow2, this.j);
                if (!(this.j < 1))
                {
                    this.i++;
                    this.j = 0;
                }
            }
            else if (stage == 2)
            {
                if (this.useColor.use)
                {
                    GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(this.useColor.color2, this.useColor.color3, this.j));
                }

                this.gSiz = Mathf.Lerp(this.grow.grow2, this.grow.grow3, this.j);
                if (!(this.j < 1))
                {
                    this.i++;
                    this.j = 0;
                }
            }
            else if (stage == 3)
            {
                if (this.useColor.use)
                {
                    GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(this.useColor.color3, this.useColor.color4, this.j));
                }

                this.gSiz = Mathf.Lerp(this.grow.grow3, this.grow.grow4, this.j);
                if (!(this.j < 1))
                {
                    this.i++;
                    this.j = 0;
                }
            }
            else if (stage == 4)
            {
                if (this.useColor.use)
                {
                    GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(this.useColor.color4, this.useColor.color5, this.j));
                }

                this.gSiz = Mathf.Lerp(this.grow.grow4, this.grow.grow5, this.j);
                if (!(this.j < 1))
                {
                    this.i++;
                    this.j = 0;
                }
            }

            // j grows by k per second; with k 2 at 60 frames per second it gains about 0.033 per
            // frame.
            this.j = (float)this.j + Time.deltaTime * this.k;
            if (this.localAxis)
            {
                // Movement per frame is (pos − grav) · deltaTime on each axis; in Space.Self the
                // axes follow the particle's own rotation.
                transform.Translate(new Vector3(0 + this.pos.x * Time.deltaTime - this.gravX * Time.deltaTime, 0 + this.pos.y * Time.deltaTime - this.gravY * Time.deltaTime, 0 + this.pos.z * Time.deltaTime - this.gravZ * Time.deltaTime), Space.Self);
                if (this.cBillboard.bilbodFlag && this.cBillboard.mcamera != null)
                {
                    // Take the camera's angles, add the particle's current roll plus this frame's
                    // spin, then add 180 degrees to yaw and negate pitch.
                    transform.eulerAngles = this.cBillboard.mcamera.transform.eulerAngles + new Vector3(0, 0, transform.eulerAngles.z + this.rot.z * Time.deltaTime);
                    float flippedY = transform.eulerAngles.y + 180;
                    var anglesY = transform.eulerAngles;
                    anglesY.y = flippedY;
                    transform.eulerAngles = anglesY;
                    float flippedX = transform.eulerAngles.x * -1;
                    var anglesX = transform.eulerAngles;
                    anglesX.x = flippedX;
                    transform.eulerAngles = anglesX;
                }
                else
                {
                    transform.Rotate(new Vector3(0 + this.rot.x * Time.deltaTime, 0 + this.rot.y * Time.deltaTime, 0 + this.rot.z * Time.deltaTime), Space.Self);
                }
            }

            // Same steps as above, but movement and spin use world axes.
            if (!this.localAxis)
            {
                transform.Translate(new Vector3(0 + this.pos.x * Time.deltaTime - this.gravX * Time.deltaTime, 0 + this.pos.y * Time.deltaTime - this.gravY * Time.deltaTime, 0 + this.pos.z * Time.deltaTime - this.gravZ * Time.deltaTime), Space.World);
                if (this.cBillboard.bilbodFlag && this.cBillboard.mcamera != null)
                {
                    transform.eulerAngles = this.cBillboard.mcamera.transform.eulerAngles + new Vector3(0, 0, transform.eulerAngles.z + this.rot.z * Time.deltaTime);
                    float flippedY = transform.eulerAngles.y + 180;
                    var anglesY = transform.eulerAngles;
                    anglesY.y = flippedY;
                    transform.eulerAngles = anglesY;
                    float flippedX = transform.eulerAngles.x * -1;
                    var anglesX = transform.eulerAngles;
                    anglesX.x = flippedX;
                    transform.eulerAngles = anglesX;
                }
                else
                {
                    transform.Rotate(new Vector3(0 + this.rot.x * Time.deltaTime, 0 + this.rot.y * Time.deltaTime, 0 + this.rot.z * Time.deltaTime), Space.World);
                }
            }

            this.rSiz = this.siz + new Vector3(this.gSiz, this.gSiz, this.gSiz);
            // A negative x clamps the whole scale to zero; the emitter gives siz equal axes, so
            // all three turn negative together.
            if (!(this.rSiz.x >= 0))
            {
                this.rSiz = Vector3.zero;
            }

            transform.localScale = this.rSiz;
            this.life = this.life - Time.deltaTime;
            // Gravity builds linearly: with pGravity.y 9.8, gravY is 9.8 after one second, so a
            // particle with pos.y 5 is by then moving down at 4.8 units per second.
            if (this.pGravity.x != 0)
            {
                this.gravX = (float)this.gravX + Time.deltaTime * this.pGravity.x;
            }

            if (this.pGravity.y != 0)
            {
                this.gravY = (float)this.gravY + Time.deltaTime * this.pGravity.y;
            }

            if (this.pGravity.z != 0)
            {
                this.gravZ = (float)this.gravZ + Time.deltaTime * this.pGravity.z;
            }
        }
        else
        {
            // Life is used up, so the object is removed immediately rather than at the end of the
            // frame.
            UnityEngine.Object.DestroyImmediate(gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
