/*
 * Keeps a child of an orthographic camera at the same on-screen place and size by scaling its
 * local position and scale with the camera's zoom.
 */
using UnityEngine;

public class CamFollowerButton : MonoBehaviour
{
	private Camera cam;
	private float origCamSize;
	private Vector3 origCamLocalposition = Vector3.zero;

	public CamFollowerButton()
	{
	}

	public void Start()
	{
		Transform origCamParent = base.gameObject.transform.parent;
		if (origCamParent == null)
		{
			return;
		}
		this.cam = origCamParent.gameObject.GetComponent<Camera>();
		if (this.cam == null)
		{
			return;
		}
		this.origCamSize = this.cam.orthographicSize;
		this.origCamLocalposition = base.transform.localPosition;
	}

	public void LateUpdate()
	{
		if (this.cam == null)
		{
			return;
		}
		// If the camera size grows from 5 to 10, rate is 2, so both the offset and the scale
		// double.
		float rate = this.cam.orthographicSize / this.origCamSize;
		Vector3 newCamPos = new Vector3(this.origCamLocalposition.x * rate, this.origCamLocalposition.y * rate, 60f);
		base.transform.localPosition = newCamPos;
		base.transform.localScale = new Vector3(rate, rate, 1f);
	}
}
