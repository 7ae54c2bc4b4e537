 /*
  * Drives a progress bar by scaling a DrawTexture's width to a fraction of its original width,
  * either at once or eased toward a goal over time. ProgressHelper captures the texture's size and
  * location when it is built. SetValue with a time records the goal and start time; the caller
  * must then call Update each frame to move the value and redraw. SetActive hides the texture and
  * makes later SetValue calls do nothing.
  */
 #region NrUIHelper 
using UnityEngine;
using System;
using UnityForms;

public class NrUIHelper
{
    public NrUIHelper()
    {
    }
    #region Progress Bar
    public class ProgressHelper
    {
        DrawTexture m_kDrawTexture = null;
        bool m_bActive = true;
        /// <summary>
        /// The full-size width, height and position are read once in the constructor and serve as
        /// the 100% reference for every redraw.
        /// </summary>
        Vector2 m_vSize;
        Vector2 m_vLocation;
        float m_fGoal = 0.0f;
        bool m_bReverse = false;
        float m_fCurrentValue = 0.0f;

        float m_fStartTime = 0.0f;
        float m_fRunTime = 0.0f;

        public ProgressHelper(DrawTexture UI)
        {
            m_kDrawTexture = UI;

            m_vSize = new Vector2();
            m_vSize.x = m_kDrawTexture.GetSize().x;
            m_vSize.y = m_kDrawTexture.GetSize().y;

            m_vLocation = new Vector2();
            m_vLocation.x = m_kDrawTexture.GetLocation().x;
            m_vLocation.y = m_kDrawTexture.GetLocationY();
        }

        public bool Reverse
        {
            get { return m_bReverse; }
            set { m_bReverse = value; }
        }

        public float Value 
        {
            get { return m_fCurrentValue; }
        }

        public bool Update()
        {
            // Returns false when the goal has been reached, or on the same frame the timed
            // SetValue started, because elapsed time would be zero.
            if (m_fCurrentValue == m_fGoal || Time.time == m_fStartTime)
            {
                return false;
            }

            // Lerp starts from the current value, which moves each frame, so the bar eases toward
            // the goal; Mathf.Lerp clamps its factor to 1, and the result is capped at 1.
            float lerp = ((Time.time - m_fStartTime)/m_fRunTime);
            DrawCurrentValue(Mathf.Min(1.0f, Mathf.Lerp(m_fCurrentValue, m_fGoal, lerp)));
            
            return true;
        }

        public void SetValue(float fValue)
        {
            if (false == m_bActive)
            {
                return;
            }

            m_fGoal = fValue;

            DrawCurrentValue(fValue);
        }

        public void SetValue(float fValue, float time)
        {
            if ( time <= 0.0f )
            {
                SetValue(fValue);
            }

            if (false == m_bActive)
            {
                return;
            }

            m_fGoal = fValue;

            m_fStartTime = Time.time;
            m_fRunTime = time;
        }

        void DrawCurrentValue(float fValue)
        {
            m_fCurrentValue = fValue;

            // For example, with a width of 200 and a value of 0.25, the drawn width is 50.
            m_kDrawTexture.SetSize(m_vSize.x * fValue, m_vSize.y);
            if (m_bReverse == true)
            {
                // In reverse mode the x position moves right by the missing width (150 in the
                // example above), so the bar's right edge stays fixed.
                m_kDrawTexture.SetLocation(m_vLocation.x + (m_vSize.x * (1.0f - fValue)), m_vLocation.y);
            }
  
        }

        public void SetActive(bool bActive)
        {
            m_bActive = bActive;
            m_kDrawTexture.Visible = bActive;
        }

    }

    public static ProgressHelper CreateProgressProcess(DrawTexture UI)
    {
        ProgressHelper kProgressHelper = new ProgressHelper(UI);

        return kProgressHelper;
    }
    #endregion

}

#endregion
