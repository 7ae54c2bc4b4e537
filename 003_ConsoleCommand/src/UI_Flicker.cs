/*
 * Makes a sprite control flicker between half and full alpha for five seconds. Set binds the
 * control and resets state, Start opens the window, and Update must be called each frame to toggle
 * and check the end.
 */
using UnityEngine;

public class UI_Flicker
{
	private bool m_bAlpha;

	private bool m_bFlickerSwitch;

	private float m_fEndTime;

	private float m_fLastUpdateTime;

	private AutoSpriteControlBase m_control;

	public void init()
	{
		this.m_bAlpha = false;
		this.m_bFlickerSwitch = false;
		this.m_fEndTime = 0f;
		this.m_fLastUpdateTime = 0f;
		this.m_control = null;
	}

	public void Update()
	{
		if (this.m_control == null)
		{
			return;
		}
		if (this.m_control && this.m_bFlickerSwitch)
		{
			// The last toggle time starts at zero after Set, so the first Update after Start
			// toggles at once.
			if (Time.time - this.m_fLastUpdateTime > 0.5f)
			{
				if (!this.m_bAlpha)
				{
					this.m_control.SetAlpha(0.5f);
				}
				else
				{
					this.m_control.SetAlpha(1f);
				}
				this.m_fLastUpdateTime = Time.time;
				this.m_bAlpha = !this.m_bAlpha;
			}
			this.CheckEndTime();
		}
	}

	public void Set(AutoSpriteControlBase control)
	{
		this.init();
		this.m_control = control;
	}

	public void Start()
	{
		this.m_bFlickerSwitch = true;
		this.m_fEndTime = Time.time + 5f;
	}

	public void CheckEndTime()
	{
		// Restores full alpha and calls init, which also drops the control so Update returns early
		// until Set is called again.
		if (Time.time >= this.m_fEndTime)
		{
			this.m_control.SetAlpha(1f);
			this.init();
		}
	}
}
