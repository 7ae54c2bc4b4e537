/*
 * Provides a factory that creates a named GameObject at a world position with a VerticalSlider
 * attached.
 */
namespace UnityForms
{
    using UnityEngine;

    public class VerticalSlider : EzUISlider
    {
        public static VerticalSlider Create(string name, Vector3 pos)
        {
            return new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(VerticalSlider)) as VerticalSlider;
        }
    }
}
