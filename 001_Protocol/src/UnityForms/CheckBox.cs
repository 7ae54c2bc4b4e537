using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A check box of a window: a click turns its state between 0 (clear) and 1 (checked) and
    /// tells CheckedChanged, then the value-changed delegate.
    /// </summary>
    public class CheckBox : AutoSpriteControlBase
    {
        public EZValueChangedDelegate CheckedChanged;

        private int m_iState = 0;

        public static CheckBox Create(string name, Vector3 pos)
        {
            return (CheckBox)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(CheckBox));
        }

        public CheckBox()
        {
            SetStateCount(2);
        }

        public int StateNum
        {
            get { return m_iState; }
        }

        public bool isChecked()
        {
            return m_iState != 0;
        }

        /// <summary>
        /// Sets the state without telling anyone.
        /// </summary>
        public void SetCheckState(int state)
        {
            m_iState = state != 0 ? 1 : 0;
            SetStateLook(m_iState);
        }

        protected override void OnClick()
        {
            SetCheckState(m_iState == 0 ? 1 : 0);
            if (CheckedChanged != null)
                CheckedChanged(this);
            base.OnClick();
        }
    }
}
