/*
 * A single tab of a UITabBar: an NGUI button with up to three state sprites and a label, all kept
 * at one size and depth. Init wires the UIButton click to Clk_TabBtn and runs from Awake and again
 * each time the tab bar refreshes the button. SetSprite creates or reuses the sprites, SetStatus
 * shows one of them and enables or disables the button, and the Depth, Width and Height setters
 * push one value to the widget, the sprites and the label together. A click passes this button's
 * index to callback and then marks the button as selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(UIButton))]
public class UITabButton : MonoBehaviour
{
	public uint index;

	public string tabName;

	public UIWidget  widget;

	public  UIButton button;

	public  UISprite active_Sprite;

	public UISprite deactive_Sprite;

	public UISprite select_Sprite;

	public UILabel  tabLabel;

	/// <summary>
	/// Backing field of status. Code outside this class changes the status only through SetStatus.
	/// </summary>
	public UITabBar.TabBtnStatus _status;

	public UIAtlas atlas;

	/// <summary>
	/// UITabBar adds its own click handler here, so a click reports this index to the bar.
	/// </summary>
	public Action<uint> callback;

	public List<GameObject> activeGo_List;

	private EventDelegate.Callback eventCallback;

	private bool isSelected;

	public UITabBar.TabBtnStatus status
	{
		get
		{
			return _status;
		}
		private set
		{
			_status = value;
		}
	}

	public bool IsSelected
	{
		get { return isSelected; }
		set { isSelected = value; }
	}

	/// <summary>
	/// Without a widget the getter reports 0. The label is placed one step above the sprites so its
	/// text draws over them.
	/// </summary>
	public int Depth
	{
		get
		{
			if (widget != null)
			{
				return widget.depth;
			}
			return 0;
		}
		set
		{
			if (widget != null)
			{
				widget.depth = value;
			}
			if (active_Sprite != null)
			{
				active_Sprite.depth = value;
			}
			if (deactive_Sprite != null)
			{
				deactive_Sprite.depth = value;
			}
			if (select_Sprite != null)
			{
				select_Sprite.depth = value;
			}
			if (tabLabel != null)
			{
				tabLabel.depth = value + 1;
			}
		}
	}

	/// <summary>
	/// Without a widget the getter reports 0, and CreateSprite then sizes new sprites to 0.
	/// </summary>
	public int Width
	{
		get
		{
			if (widget != null)
			{
				return widget.width;
			}
			return 0;
		}
		set
		{
			if (widget != null)
			{
				widget.width = value;
			}
			if (active_Sprite != null)
			{
				active_Sprite.width = value;
			}
			if (deactive_Sprite != null)
			{
				deactive_Sprite.width = value;
			}
			if (select_Sprite != null)
			{
				select_Sprite.width = value;
			}
			if (tabLabel != null)
			{
				tabLabel.width = value;
			}
		}
	}

	public int Height
	{
		get
		{
			if (widget != null)
			{
				return widget.height;
			}
			return 0;
		}
		set
		{
			if (widget != null)
			{
				widget.height = value;
			}
			if (active_Sprite != null)
			{
				active_Sprite.height = value;
			}
			if (deactive_Sprite != null)
			{
				deactive_Sprite.height = value;
			}
			if (select_Sprite != null)
			{
				select_Sprite.height = value;
			}
			if (tabLabel != null)
			{
				tabLabel.height = value;
			}
		}
	}

	private void Awake()
	{
		Init();
	}

	/// <summary>
	/// Safe to run more than once. Existing references are kept, but the onClick list is replaced
	/// with a single entry for Clk_TabBtn, which drops anything added earlier through Add_OnClick.
	/// </summary>
	public void Init()
	{
		if (widget == null)
		{
			widget = GetComponent<UIWidget>();
		}
		if (button == null)
		{
			button = GetComponent<UIButton>();
		}
		if (tabLabel == null)
		{
			tabLabel = NGUITools.AddChild<UILabel>(base.gameObject);
		}
		eventCallback = Clk_TabBtn;
		button.onClick = new List<EventDelegate>();
		button.onClick.Add(new EventDelegate(eventCallback));
		button.hover = Color.white;
		NGUITools.AddWidgetCollider(base.gameObject);
	}

	/// <summary>
	/// Returns false without creating or changing any sprite when no atlas is set. The active
	/// sprite is always set up; the other two only when a name is given.
	/// </summary>
	public bool SetSprite(string _active_SpriteName, string _deactive_SpriteName, string _select_SpriteName)
	{
		if (atlas == null)
		{
			return false;
		}
		if (active_Sprite == null)
		{
			active_Sprite = CreateSprite(_active_SpriteName, Depth);
		}
		else
		{
			active_Sprite.spriteName = _active_SpriteName;
			active_Sprite.atlas = atlas;
		}
		active_Sprite.name = "Active_Sprite";
		// These names are passed to the UIButton for its normal and disabled sprite states.
		button.normalSprite = _active_SpriteName;
		button.disabledSprite = _deactive_SpriteName;
		if (!string.IsNullOrEmpty(_deactive_SpriteName))
		{
			if (deactive_Sprite == null)
			{
				deactive_Sprite = CreateSprite(_deactive_SpriteName, Depth);
			}
			else
			{
				deactive_Sprite.spriteName = _deactive_SpriteName;
				deactive_Sprite.atlas = atlas;
				deactive_Sprite.ResetAndUpdateAnchors();
			}
			deactive_Sprite.name = "Deactive_Sprite";
		}
		else if (deactive_Sprite != null)
		{
			// With no name given, an existing sprite is kept and only its depth is dropped to 0.
			deactive_Sprite.depth = 0;
		}
		if (!string.IsNullOrEmpty(_select_SpriteName))
		{
			if (select_Sprite == null)
			{
				select_Sprite = CreateSprite(_select_SpriteName, Depth);
			}
			else
			{
				select_Sprite.spriteName = _select_SpriteName;
				select_Sprite.atlas = atlas;
				select_Sprite.ResetAndUpdateAnchors();
			}
			select_Sprite.name = "Select_Sprite";
		}
		else if (select_Sprite != null)
		{
			select_Sprite.depth = 0;
		}
		return true;
	}

	/// <summary>
	/// Created at the current Width and Height and sliced, so it stretches to the button size
	/// instead of scaling the image.
	/// </summary>
	private UISprite CreateSprite(string _spriteName, int _depth)
	{
		UISprite newSprite = NGUITools.AddSprite(base.gameObject, atlas, _spriteName, _depth);
		newSprite.width = Width;
		newSprite.height = Height;
		newSprite.autoResizeBoxCollider = true;
		newSprite.ResetAndUpdateAnchors();
		newSprite.type = UIBasicSprite.Type.Sliced;
		return newSprite;
	}

	/// <summary>
	/// An empty or null name clears the text and returns false, leaving the font size and depth as
	/// they were.
	/// </summary>
	public bool SetTabName(string _tabName, int _fontSize)
	{
		if (string.IsNullOrEmpty(_tabName))
		{
			if (tabLabel != null)
			{
				tabLabel.text = string.Empty;
			}
			return false;
		}
		if (tabLabel == null)
		{
			tabLabel = NGUITools.AddChild<UILabel>(base.gameObject);
		}
		tabLabel.text = _tabName;
		tabLabel.fontSize = _fontSize;
		tabLabel.trueTypeFont = MonoBehaviour_Singleton<UIMgr>.Instance.mainFontTT;
		tabLabel.width = Width;
		tabLabel.height = Height;
		// Two steps above the button depth. A later Depth assignment resets this to one step
		// above.
		tabLabel.depth = Depth + 2;
		return true;
	}

	/// <summary>
	/// The button is re-enabled first so that only Deactive leaves it disabled. Deactive sets
	/// tweenTarget from its own sprite without a null check, so that sprite must exist when that
	/// status is used. Select falls back to the active sprite when no selected sprite exists.
	/// </summary>
	public void SetStatus(UITabBar.TabBtnStatus _status)
	{
		status = _status;
		button.isEnabled = true;
		switch (_status)
		{
		case UITabBar.TabBtnStatus.Active:
			active_Sprite.gameObject.SetActive(true);
			if (deactive_Sprite != null)
			{
				deactive_Sprite.gameObject.SetActive(false);
			}
			if (select_Sprite != null)
			{
				select_Sprite.gameObject.SetActive(false);
			}
			// The button's color tween acts on whichever sprite is visible.
			button.tweenTarget = active_Sprite.gameObject;
			break;
		case UITabBar.TabBtnStatus.Deactive:
			active_Sprite.gameObject.SetActive(false);
			if (deactive_Sprite != null)
			{
				deactive_Sprite.gameObject.SetActive(true);
			}
			if (select_Sprite != null)
			{
				select_Sprite.gameObject.SetActive(false);
			}
			button.tweenTarget = deactive_Sprite.gameObject;
			button.isEnabled = false;
			break;
		case UITabBar.TabBtnStatus.Select:
			active_Sprite.gameObject.SetActive(false);
			if (deactive_Sprite != null)
			{
				deactive_Sprite.gameObject.SetActive(false);
			}
			if (select_Sprite != null)
			{
				select_Sprite.gameObject.SetActive(true);
			}
			button.tweenTarget = (select_Sprite != null ? select_Sprite : active_Sprite).gameObject;
			break;
		}
	}

	/// <summary>
	/// A non-null value is bound to the target method's first parameter with the given expected
	/// type. The handler is added to the current onClick list, which Init replaces on its next run.
	/// </summary>
	public void Add_OnClick(MonoBehaviour _target, string _method, object _value, Type _type)
	{
		EventDelegate eventDelegate = new EventDelegate(_target, _method);
		if (_value != null)
		{
			EventDelegate.Parameter parameter = new EventDelegate.Parameter();
			parameter.value = _value;
			parameter.expectedType = _type;
			eventDelegate.parameters[0] = parameter;
		}
		EventDelegate.Add(button.onClick, eventDelegate);
	}

	public void Clk_TabBtn()
	{
		// While a focus UI is active and aimed at another object, the click is ignored. The tab
		// bar names buttons "TabButton_" followed by the index, so focus targets must use that
		// name.
		if (UIManager.instance.FocusUIInfo != null && UIManager.instance.FocusUIInfo.IsActive() && UIManager.instance.FocusUIInfo.targetObjName != gameObject.name)
		{
			return;
		}
		if (status == UITabBar.TabBtnStatus.Deactive)
		{
			return;
		}
		// The callback runs before this button selects itself, so the tab bar has already reset
		// the other buttons by then.
		if (callback != null)
		{
			callback(index);
		}
		if (status != UITabBar.TabBtnStatus.Deactive)
		{
			SetStatus(UITabBar.TabBtnStatus.Select);
		}
	}
}
