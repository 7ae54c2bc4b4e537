/*
 * A map tile sprite that ties one Hex to its HexMap, positions itself relative to the territory
 * camera and forwards presses to a delegate.
 */
using UnityEngine;

public class HexComponent : UISprite
{
	public Hex hex;
	public HexMap hexMap;
	public UISprite mapObj;
	public BoxCollider hexCollider;

	public new string spriteName
	{
		get
		{
			return base.spriteName;
		}

		set
		{
			base.spriteName = value;
			// Setting the name also picks the atlas holding that sprite, so the two never get out
			// of step.
			base.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(value);
		}
	}

	public void UpdatePotition()
	{
		// hex and hexMap must already be set, since the position reads both; the object is then
		// renamed to Q, R, S.
		this.transform.localPosition = hex.PositionFromCamera(MonoBehaviour_Singleton<CameraMgr>.Instance.territoryCamHander.cam.transform.localPosition, hexMap.colSize, hexMap.rowSize);
		if (hex != null)
		{
			this.gameObject.name = string.Format("{0}, {1}, {2}", hex.Q, hex.R, hex.S);
		}
	}

	private UILabel cooridinatesLabel;

	protected override void OnInit()
	{
		base.OnInit();
		if (hexCollider == null)
		{
			NGUITools.AddWidgetCollider(gameObject);
			hexCollider = gameObject.GetComponent<BoxCollider>();
		}
	}



	protected void OnPress(bool isDown)
	{
		// The field starts as a no-op delegate, but HexMap assigns its own, which may be null,
		// hence the check.
		if (onPressDelegate != null)
		{
			onPressDelegate(this, isDown);
		}
	}

	public System.Action<HexComponent, bool> onPressDelegate = delegate { };
}
