using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A framed text of a window. With HorizontalScrollText on, the text runs from the right edge
    /// to the left by Addx each frame; each time it has passed out at the left it starts again and
    /// I32HorizontalScrollCount counts one more run. TotalAdd is how far the current run has gone.
    /// </summary>
    public class Box : Label
    {
        public bool HorizontalScrollText = false;
        public float Addx = 1f;
        public float TotalAdd = 0f;
        public int I32HorizontalScrollCount = 0;
        /// <summary>
        /// How near (in pixels) a window dragged to this box's edge is drawn onto it.
        /// </summary>
        public int MagneticMargin = 0;

        public static new Box Create(string name, Vector3 pos)
        {
            return (Box)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(Box));
        }

        /// <summary>
        /// The box's text object is there from the start (the windows set its width and run it
        /// across before any text is set).
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (spriteText == null)
                CreateSpriteText();
        }

        protected override void Update()
        {
            base.Update();
            if (!HorizontalScrollText || spriteText == null)
                return;

            TotalAdd += Addx;
            float textWidth = spriteText.GetTextWidth();
            if (TotalAdd > width + textWidth)
            {
                TotalAdd = 0f;
                I32HorizontalScrollCount++;
            }
            Vector3 pos = spriteText.transform.localPosition;
            spriteText.transform.localPosition = new Vector3(width - TotalAdd, pos.y, pos.z);
        }
    }
}
