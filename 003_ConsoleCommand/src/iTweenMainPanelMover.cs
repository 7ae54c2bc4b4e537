using System;
using UnityEngine;

/// <summary>
/// Glides the territory camera (CameraMgr.territoryCamHander) to a point of the territory map with
/// iTween, and zooms it to an orthographic size on the way when one is given (0 or less keeps the
/// zoom). A new move stops the one under way.
/// </summary>
public static class iTweenMainPanelMover
{
	public static void MoveMainPanel(float time, Vector3 position, float orthoSize = -1f)
	{
		CameraHandler handler = MonoBehaviour_Singleton<CameraMgr>.Instance.territoryCamHander;
		if (handler == null)
		{
			return;
		}

		iTween.Stop(handler.gameObject);

		// The camera keeps its depth; only x and y follow the point.
		Vector3 target = handler.GetLimitPosition(new Vector3(position.x, position.y, handler.transform.localPosition.z));
		target.z = handler.transform.localPosition.z;
		iTween.MoveTo(handler.gameObject, iTween.Hash("position", target, "time", time, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		if (0f < orthoSize && handler.cam != null)
		{
			iTween.ValueTo(handler.gameObject, iTween.Hash("from", handler.cam.cachedCamera.orthographicSize, "to", orthoSize, "time", time, "onupdate", new Action<float>(handler.SetZoomCamrera)));
		}
	}
}
