/*
 * Pulses the alpha of the renderer's "_Color" between 0.65 and 1.0 with LeanTween, starting
 * upward. The component removes itself if the renderer or a tween is missing.
 */
using UnityEngine;

public class GridEffect : MonoBehaviour
{
    private enum eState
    {
        /// <summary>
        /// Direction of the running tween; it flips each time a tween reaches its target.
        /// </summary>
        UP = -1, DOWN = 1,
    }

    private MeshRenderer meshRenderer;
    private Material effectMaterial;
    private Material origMaterial;
    private int tweenID = -1;
    private eState state = eState.UP;
    private static readonly float start = 0.65f;
    private static readonly float end = 1.0f;
    private static readonly float time = 0.75f;

    void Start()
    {
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
        if (meshRenderer == null || meshRenderer.material == null)
        {
            ReleaseEffect();
            return;
        }

        SetTween(start, end);
    }

    private void ValueUpdate(float value)
    {
        Color color = meshRenderer.material.GetColor("_Color");
        color.a = value;
        meshRenderer.material.SetColor("_Color", color);

        // On reaching a target, a new tween starts from the current value toward the other bound.
        // For example, UP at 1.0 starts a 0.75 s tween back to 0.65.
        if ((state == eState.DOWN && value <= start) || (state == eState.UP && value >= end))
        {
            SetTween(value, (state == eState.UP) ? start : end);
            state = (state == eState.UP) ? eState.DOWN : eState.UP;
        }
    }

    private void SetTween(float startValue, float endValue)
    {
        LTDescr ltdescr = LeanTween.value(gameObject, ValueUpdate, startValue, endValue, time);
        if (ltdescr == null)
        {
            ReleaseEffect();
            return;
        }

        ltdescr.setEase(LeanTweenType.easeInOutQuad);
        tweenID = ltdescr.uniqueId;
    }

    public void ReleaseEffect()
    {
        // 바꾼 경우에만 돌림.
        if (meshRenderer != null && effectMaterial != null && meshRenderer.material != null && meshRenderer.material.shader == effectMaterial.shader)
        {
            meshRenderer.material = origMaterial;
        }

        // Cancels the last tween and destroys this component, which stops the pulse.
        LeanTween.cancel(tweenID);
        DestroyObject(effectMaterial);
        DestroyObject(this);
    }
}
