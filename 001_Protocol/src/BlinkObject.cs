/*
 * Swaps a GameObject's MeshRenderer material for a new one using a blink shader, copying the
 * original main texture onto it. A LeanTween value tween runs from powerMin to powerMax over
 * loopTime seconds in a ping-pong loop. On each tick it pushes the current color, blink rate,
 * texture rate and power into the renderer's material, so changes made through the setters appear
 * on the next tick. Release puts the original material back if the blink shader is still shown,
 * stops the tween, and destroys the effect material and the component.
 */
using UnityEngine;

public class BlinkObject : MonoBehaviour
{
    // Effect.material.shader.Name
    public const string shaderName = "TKMobile/TKObj_Blink";

    private MeshRenderer        effectRenderer;
    private Material            effectMaterial;
    private Material            origMaterial;

    private LTDescr			    tween;

    public float                blinkRate = 1.0f;
    public float                textureRate = 1.0f;
    public float                powerMin = 0.5f;
    public float                powerMax = 1.0f;
    public Color                color = Color.white;
    
    public float                loopTime = 1.0f;
    /// <summary>
    /// The loopTime the current tween was built with; Update compares it against loopTime to detect
    /// a new duration.
    /// </summary>
    private float               beforeLoopTime = 1.0f;

    // ----------------------------------------------------------------------------
    // Static

	public static BlinkObject SetBlinkObject(GameObject targetObj)
	{
		// Reuses an existing component so repeated calls never stack a second one on the same
		// object.
		BlinkObject blinkObj = targetObj.GetComponent<BlinkObject>();
		if (blinkObj == null)
			blinkObj = targetObj.AddComponent<BlinkObject>();
		return blinkObj;
	}

	public void Release()
	{
		// Restores the original only while the renderer still shows the blink shader, so a
		// material set afterwards by other code is left in place.
		if (effectRenderer != null && effectRenderer.material.shader == effectMaterial.shader)
			effectRenderer.material = origMaterial;

		if (tween != null)
			tween.cleanup();
		DestroyObject(effectMaterial);
		DestroyObject(this);
	}

    // ----------------------------------------------------------------------------
    // MonoBehaviour functions
    // ----------------------------------------------------------------------------

	void Awake ()
    {
        effectRenderer  = gameObject.GetComponent<MeshRenderer>();
        // With no mesh renderer or material there is nothing to blink, so the component removes
        // itself.
        if (effectRenderer == null || effectRenderer.material == null)
        {
            Release();
            return;
        }

        origMaterial    = effectRenderer.material;
        effectMaterial  = new Material(Shader.Find (shaderName));
        
        effectMaterial.SetTexture("_MainTex", origMaterial.GetTexture("_MainTex"));

        effectRenderer.material = effectMaterial;

        beforeLoopTime = loopTime;
        SetTween();
	}

    void Update()
    {
        // SetLoopTime only stores the value; the tween is rebuilt here on the next frame. For
        // example, changing loopTime from 1 to 2 restarts the ping-pong with two-second legs.
        if(beforeLoopTime != loopTime)
        {
            beforeLoopTime = loopTime;
            SetTween();
        }
    }

    // ----------------------------------------------------------------------------

    void SetTween()
    {
        if(tween != null)
        {
            // Stops the running tween so that only one tween drives the material.
            tween.cleanup();
        }

        tween = LeanTween.value(gameObject, ValueUpdate, powerMin, powerMax, loopTime);
        tween.setEase (LeanTweenType.easeOutQuad);
        tween.setLoopPingPong ();
    }

    // ----------------------------------------------------------------------------

    void ValueUpdate(float value)
    {
        effectRenderer.material.SetColor("_Color", color);
        effectRenderer.material.SetFloat("_BliRate", blinkRate);
        effectRenderer.material.SetFloat("_TexRate", textureRate);
        effectRenderer.material.SetFloat("_Power", value);
    }
    
    public void SetData(float r, float g, float b, float a, float blinkRate, float textureRate, float powerMin, float powerMax, float time)
    {
        SetColor(r, g, b, a);
        SetBlinkRate(blinkRate);
        SetTextureRate(textureRate);
        SetPower(powerMin, powerMax);
        SetLoopTime(time);
    }

    public void SetBlinkRate(float rate)
    {
        this.blinkRate  = rate;
    }

    public void SetTextureRate(float rate)
    {
        this.textureRate    = rate;
    }

    public void SetColor(float r, float g, float b, float a)
    {
        this.color = new Color(r, g, b, a);
    }

    public void SetColor(Color color)
    {
        this.color  = color;
    }

    public void SetAlpha(float alpha)
    {
        this.color.a = alpha;
    }

    public void SetPower(float powerMin, float powerMax)
    {
        this.powerMin   = powerMin;
        this.powerMax   = powerMax;
        // The power range is fixed into the tween when it is built, so a new range needs a fresh
        // tween; before Awake has built one, the values are only stored.
        if (tween != null)
            SetTween();
    }

    public void SetLoopTime(float time)
    {
        this.loopTime   = time;
    }
}
