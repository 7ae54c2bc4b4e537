/*
 * Moves a mesh renderer onto its own material using a direction UI shader, copying the original
 * main texture, and sets grayscale and alpha values on that material. The static helpers find or
 * add the component on a target object and forward the call to it. Release restores the original
 * material while the effect shader is still shown, then destroys the effect material and the
 * component.
 */
using UnityEngine;

public class DirectionObject : MonoBehaviour 
{
    public const string shaderName = "TKMobile/TKUI_Direction";

    private MeshRenderer m_renderer;

    private Material m_effectMaterial;
    private Material m_origMaterial;

    // ----------------------------------------------------------------------------
    // Static

    public static DirectionObject SetGray(GameObject targetObj)
    {
        DirectionObject effect = targetObj.GetComponent<DirectionObject>();
        if (effect == null)
            effect = targetObj.AddComponent<DirectionObject>();
        effect.SetGray(true);
        return effect;
    }

    public static DirectionObject SetAlpha(GameObject targetObj, float alpha)
    {
        DirectionObject effect = targetObj.GetComponent<DirectionObject>();
        if (effect == null)
            effect = targetObj.AddComponent<DirectionObject>();
        effect.SetAlpha(alpha);
        return effect;
    }

    public static void Release(GameObject targetObj)
    {
        DirectionObject effect = targetObj.GetComponent<DirectionObject>();
        if (effect != null)
            effect.Release();
    }

    public void Release()
    {
        if (m_renderer != null && m_renderer.material.shader == m_effectMaterial.shader)
            m_renderer.material = m_origMaterial;

        DestroyObject(m_effectMaterial);
        DestroyObject(this);
    }

    private void InitMaterial()
    {
        m_renderer  = gameObject.GetComponent<MeshRenderer>();
        if (m_renderer == null || m_renderer.material == null)
        {
            Release();
            return;
        }

        m_origMaterial  = m_renderer.material;
        // Each component builds its own material, so grayscale or alpha set on one object does not
        // change the others.
        m_effectMaterial = new Material(Shader.Find(shaderName));

        m_effectMaterial.SetTexture("_MainTex", m_origMaterial.GetTexture("_MainTex"));

        m_renderer.material = m_effectMaterial;
    }

    // ----------------------------------------------------------------------------
    // MonoBehaviour functions
    // ----------------------------------------------------------------------------

	void Awake ()
    {
        InitMaterial();
	}

	public void SetGray (bool active)
	{
		// If the renderer is missing or no longer shows the effect shader, the material is rebuilt
		// before the value is set.
		if (m_renderer == null || m_renderer.material.shader != Shader.Find (shaderName))
			InitMaterial ();

		// InitMaterial calls Release and leaves m_renderer null when the object has no mesh
		// renderer, so there is nothing to set.
		if (m_renderer == null)
			return;

		if (active)
			m_renderer.material.SetFloat ("_Grayscale", 1);
		else
			m_renderer.material.SetFloat ("_Grayscale", 0);
	}

    public void SetAlpha(float value)
    {
        // Uses the same rebuild check as SetGray, so alpha is always written to a material that
        // uses the effect shader.
        if(m_renderer == null || m_renderer.material.shader != Shader.Find (shaderName))
            InitMaterial ();

        if (m_renderer == null)
            return;

        m_renderer.material.SetFloat("_Alpha", value);
    }
}
