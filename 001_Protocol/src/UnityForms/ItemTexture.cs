using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// An item's picture with a text on it (its count or grade).
    /// </summary>
    public class ItemTexture : DrawTexture
    {
        public static new ItemTexture Create(string name, Vector3 pos)
        {
            return (ItemTexture)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(ItemTexture));
        }
    }
}
