using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A label whose text carries colour tags ([#rrggbb]) that it reads.
    /// </summary>
    public class ColorLabel : Label
    {
        public static new ColorLabel Create(string name, Vector3 pos)
        {
            return (ColorLabel)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(ColorLabel));
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (spriteText != null)
                    spriteText.parseColorTags = true;
            }
        }
    }
}
