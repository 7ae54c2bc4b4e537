/*
 * Trigger box that runs a plain or parameterized callback when the mouse pointer enters it.
 * SetData adds the BoxCollider2D and stores the callback. Awake moves the object to the GUI layer.
 */
using UnityEngine;

public class SquardSensor : MonoBehaviour
{
	public delegate void DELEGATE_ONTOUCH();
	public delegate void DELEGATE_ONTOUCH_PARAM(object param);

	private SquardSensor.DELEGATE_ONTOUCH onTouch;
	private SquardSensor.DELEGATE_ONTOUCH_PARAM onTouchParam;
	private object touchParam;
	private BoxCollider2D boxCollider2D;

	private void Awake()
	{
		base.gameObject.layer = LayerMask.NameToLayer("GUI");
	}

	private void OnMouseEnter()
	{
		// Both callbacks run if both were set. The parameterized one receives the object stored by
		// SetData.
		if (onTouch != null)
		{
			onTouch();
		}
		if (onTouchParam != null)
		{
			onTouchParam(touchParam);
		}
	}

	public void SetData(Vector2 size, Vector2 offset)
	{
		// Each SetData call adds another BoxCollider2D rather than reusing the stored one.
		boxCollider2D = base.gameObject.AddComponent<BoxCollider2D>();
		boxCollider2D.size = size;
		boxCollider2D.offset = offset;
		boxCollider2D.isTrigger = true;
	}

	public void SetData(Vector2 size, Vector2 offset, SquardSensor.DELEGATE_ONTOUCH _onTouch)
	{
		SetData(size, offset);
		onTouch = _onTouch;
	}

	public void SetData(Vector2 size, Vector2 offset, SquardSensor.DELEGATE_ONTOUCH_PARAM _onTouchParam, object _touchParam)
	{
		SetData(size, offset);
		onTouchParam = _onTouchParam;
		touchParam = _touchParam;
	}
}
