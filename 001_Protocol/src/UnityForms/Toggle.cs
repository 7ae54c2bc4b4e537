/*
 * Turns a two-state sprite control into an on/off switch whose look follows Value.
 */
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// An on/off switch of a window: a click turns it over and tells CheckedChanged, then the
    /// value-changed delegate.
    /// </summary>
    public class Toggle : AutoSpriteControlBase
    {
        public EZValueChangedDelegate CheckedChanged;

        private bool m_bValue = false;

        public static Toggle Create(string name, Vector3 pos)
        {
            return (Toggle)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(Toggle));
        }

        public Toggle()
        {
            // State 0 is the off look and state 1 the on look, as Value's setter picks them.
            SetStateCount(2);
        }

        public bool Value
        {
            get { return m_bValue; }
            set
            {
                m_bValue = value;
                // Setting Value from code changes the look but raises no event; only a click does.
                SetStateLook(value ? 1 : 0);
            }
        }

        public bool GetToggleState()
        {
            return Value;
        }

        public void SetToggleState(bool state)
        {
            Value = state;
        }

        protected override void OnClick()
        {
            // The value flips before CheckedChanged runs, so the handler reads the new state; a
            // null handler is skipped.
            Value = !Value;
            if (CheckedChanged != null)
                CheckedChanged(this);
            base.OnClick();
        }
    }
}
