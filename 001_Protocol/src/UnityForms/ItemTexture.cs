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

        public string TopText { get; private set; }
        public string DownText { get; private set; }
        public int TextFontSize { get; private set; }

        /// <summary>
        /// The texts over the picture: one at its top and one at its foot (the count).
        /// </summary>
        public void SetText(string _topText, string _downText, int _fontSize)
        {
            TopText = _topText;
            DownText = _downText;
            TextFontSize = _fontSize;
        }
    }
}
