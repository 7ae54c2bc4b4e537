/*
 * A root form that hides its container background. Each update it handles Escape, closing the top
 * container when that is allowed, and otherwise running the exit callback.
 */
using UnityEngine;

public class NestForm : Form, IUpdateable
{
	public override void OnInitComponent()
	{
		container.isFormBg = false;
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			var c = UIMgr.Instance.GetLastContainer;

			if (c == null)
				return;

			if( UIMgr.Instance.GetActiveContainerCount > 1 && c.isDontCloseByEsc == false && c.mainForm.uiType != UI_TYPE.STUFFY && TUTORIAL_MODE.onTutorial == false )
			{
				c.Close();
			}
			else
			{
				if( UIMgr.Instance.exitMsgBoxCallback != null )
				{
					UIMgr.Instance.exitMsgBoxCallback();
				}
			}
		}
	}
}
