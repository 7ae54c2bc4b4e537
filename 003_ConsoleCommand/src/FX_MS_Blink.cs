/*
 * Makes a renderer's _TintColor swing between its starting value and TargetColor, reaching
 * TargetColor after BlinkSpeed seconds and returning over the next BlinkSpeed.
 */
using UnityEngine;

public class FX_MS_Blink : MonoBehaviour
{
    [SerializeField] public Color TargetColor;
    [SerializeField] public float BlinkSpeed= 1;

    private Color originColor = Color.magenta;

    void Start()
    {
        if (GetComponent<Renderer>().material.HasProperty("_TintColor"))
        {
            originColor = GetComponent<Renderer>().material.GetColor("_TintColor");
        }
    }

	
	void Update () 
	{
        // Magenta means Start found no _TintColor, so nothing blinks.
        if (originColor == Color.magenta)
            return;

        // For example, BlinkSpeed 1 at time 1.5 gives frac 0.5.
        float frac = Mathf.PingPong(Time.time, BlinkSpeed) / BlinkSpeed;
        GetComponent<Renderer>().material.SetColor("_TintColor", Color.Lerp(originColor, TargetColor, frac));
	}
}
