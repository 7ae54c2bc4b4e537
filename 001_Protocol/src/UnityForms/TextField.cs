using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A text entry field of a window. While it is empty and has no focus it shows its default
    /// text; the typed text (Text) stays apart from it.
    /// </summary>
    public class TextField : UITextField
    {
        /// <summary>
        /// The text shown while the field is empty.
        /// </summary>
        public string OriginalContent = string.Empty;
        public SpriteText.Alignment_Type DefaultTextAlignment = SpriteText.Alignment_Type.LEFT;

        public static TextField Create(string name, Vector3 pos)
        {
            return (TextField)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(TextField));
        }

        public string text
        {
            get { return Text; }
            set { Text = value; }
        }

        public void SetDefaultText(string defaultText)
        {
            OriginalContent = defaultText ?? string.Empty;
            if (string.IsNullOrEmpty(Text))
                ShowDefaultText();
        }

        public void ClearText()
        {
            Text = string.Empty;
            ShowDefaultText();
        }

        public void Clear()
        {
            ClearText();
        }

        /// <summary>
        /// The field's text object shows the default text in its alignment; the typed text is
        /// still empty.
        /// </summary>
        private void ShowDefaultText()
        {
            if (OriginalContent.Length == 0)
                return;
            if (spriteText == null)
                CreateSpriteText();
            spriteText.SetAlignment(DefaultTextAlignment);
            spriteText.Text = OriginalContent;
        }
    }
}
