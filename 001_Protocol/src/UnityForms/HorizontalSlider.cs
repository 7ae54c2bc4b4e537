using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A slider laid across its window; its Value runs from 0 to 1.
    /// </summary>
    public class HorizontalSlider : EzUISlider
    {
        public static HorizontalSlider Create(string name, Vector3 pos)
        {
            return new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(HorizontalSlider)) as HorizontalSlider;
        }
    }
}
