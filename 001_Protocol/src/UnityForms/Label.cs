using System;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A text control of a window. Its own renderer stands for its (blank) background, which the
    /// windows keep switched off; the text is on its sprite text.
    /// </summary>
    public class Label : AutoSpriteControlBase
    {
        private Action<float> m_iTweenCallback;

        public static Label Create(string name, Vector3 pos)
        {
            return (Label)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(Label));
        }

        /// <summary>
        /// A label for a window made in code (tooltips): it is not yet in the window's control list
        /// nor under its panel; the caller puts it there.
        /// </summary>
        public static Label CreatePool(string name, Vector3 pos, EzForm form)
        {
            Label label = Create(name, pos);
            if (form != null && form.InteractivePanel != null)
            {
                label.gameObject.layer = form.InteractivePanel.gameObject.layer;
            }
            return label;
        }

        protected virtual void Awake()
        {
            if (GetComponent<Renderer>() == null)
            {
                gameObject.AddComponent<MeshRenderer>();
            }
        }

        public string text
        {
            get { return Text; }
            set { Text = value; }
        }

        public void Clear()
        {
            Text = string.Empty;
        }

        /// <summary>
        /// The text's alpha (the background keeps its own).
        /// </summary>
        public void SetAlphaText(float alpha)
        {
            if (spriteText == null)
                CreateSpriteText();
            Color c = spriteText.color;
            spriteText.SetColor(new Color(c.r, c.g, c.b, alpha));
        }

        /// <summary>
        /// The handler of the values an iTween run on this label sends (its "onupdate" names
        /// ITweenCompleteCallback).
        /// </summary>
        public void SetITweenCompleteCallback(Action<float> callback)
        {
            m_iTweenCallback = callback;
        }

        public void ITweenCompleteCallback(float value)
        {
            if (m_iTweenCallback != null)
            {
                m_iTweenCallback(value);
            }
        }
    }
}
