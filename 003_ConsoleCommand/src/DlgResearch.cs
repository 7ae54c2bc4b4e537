/*
 * Provides the shared base for a research-tree dialog. Init loads a prefab from Resources at "UI/"
 * plus resourceDlgPath, instantiates it, and caches its DataBindContext and UIWidget. Subclasses
 * set resourceDlgPath before calling base.Init, then resolve named controls through GetControl
 * into the keyed dictionaries below. Show uses those buttons to place a focus effect on the
 * research index supplied by the challenge manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public abstract class DlgResearch
{
	#region Field

	public DataBindContext dataBindContext;

	public UIWidget widget;

	#endregion Field

	#region Protected

	protected UITextButton m_BT_BG;
	protected UITexture m_DT_BG;

	/// <summary>
	/// Shared scratch buffer for building control names and label text; every use resets Length to
	/// 0 first, so earlier contents never leak into a new name.
	/// </summary>
	protected StringBuilder m_sbTemp = new StringBuilder();

	/// <summary>
	/// Sprite names for connector lines between research nodes; subclasses set the disabled pair
	/// first and then switch to the enabled pair.
	/// </summary>
	protected const string DISABLE_HORZ_LINE = "I_WoodBridge";
	protected const string DISABLE_VERT_LINE = "I_WoodBridge02";
	protected const string ENABLE_HORZ_LINE = "I_WoodBridge_on";
	protected const string ENABLE_VERT_LINE = "I_WoodBridge02_on";

	protected const string BT_SKILL = "BT_Skill";
	protected const string LA_SKILL_LEARN = "La_SkillLearn";
	
	protected const string DT_LINE = "DT_Line";
	protected const string DT_TIER = "DT_Tier";
	protected const string DT_ResourceIcon = "DT_Resourceicon";

	/// <summary>
	/// Int-keyed caches filled once in a subclass Init and reused on every refresh, so control
	/// lookups by name happen only once per key.
	/// </summary>
	protected Dictionary<int, UITextButton> m_listButton = new Dictionary<int, UITextButton>();
	protected Dictionary<int, UILabel> m_listLabel = new Dictionary<int, UILabel>();
	protected Dictionary<int, UISprite> m_listDrawTexture1 = new Dictionary<int, UISprite>();
	protected Dictionary<int, UISprite> m_listDrawTexture2 = new Dictionary<int, UISprite>();
	protected Dictionary<int, UISprite> m_listDrawTexture3 = new Dictionary<int, UISprite>();
	protected Dictionary<int, UISprite> m_listTire = new Dictionary<int, UISprite>();
	protected Dictionary<int, UISprite> m_listResourceIcon = new Dictionary<int, UISprite>();

	protected const int COLUMN_NUM = 15;
	protected const int ROW_NUM = 3;
	protected const int TREE_PER_COLUMN_NUM = 8;

	/// <summary>
	/// Subclasses must assign this before base.Init runs, because Init reads it to build the
	/// Resources path.
	/// </summary>
	protected string resourceDlgPath = string.Empty;

	protected long m_i64SelectedResearchIdx;

	#endregion Protected

	public GameObject goDlg { get; protected set; }

	#region Public

	public virtual void Init()
	{
		GameObject _goTmp = Resources.Load(string.Format("UI/{0}", resourceDlgPath)) as GameObject;

		goDlg = UnityEngine.Object.Instantiate(_goTmp, Vector3.zero, Quaternion.identity) as GameObject;

		// When instantiation yields no object, dataBindContext stays null, so later GetControl
		// calls return default(T).
		if (goDlg != null)
		{
			NGUITools.AddWidgetCollider(goDlg);

			goDlg.AddComponent<UIDragScrollView>();

			dataBindContext = goDlg.GetComponent<DataBindContext>();

			widget = goDlg.GetComponent<UIWidget>();
		}
	}


	#region Override

	public virtual void SetData()
	{
	}

	public virtual void Show()
	{
		// The index returned by the challenge manager is passed on; a negative value leaves every
		// button without an effect.
		this.FocusEffectOnButton(NrTSingleton<ChallengeManager>.Instance.GetAndReleaseBookFocus(ChallengeManager.CHALLENGECODE.STAFF_OFFICE_RESERCH_START));
	}

	public virtual void UpdateData()
	{

	}

	public virtual void InitSelectedResearchIdx() { m_i64SelectedResearchIdx = 0L; }

	/// <summary>
	/// Matches buttons by unboxing their data to long; a button whose data cannot be unboxed that
	/// way is logged and skipped, and the search stops at the first match.
	/// </summary>
	public void FocusEffectOnButton(long researchIndex)
	{
		if (researchIndex < 0L)
			return;

		foreach (var researchButton in m_listButton)
		{
			if (researchButton.Value == null)
				continue;

			long searchIndex = -1L;

			try
			{
				searchIndex = (long)researchButton.Value.data;
			}
			catch (Exception e)
			{
				TsLog.Log(e);
				continue;
			}

			if (searchIndex == researchIndex)
			{
				FocusEffectOnButton(researchButton.Value);
				break;
			}
		}
	}

	/// <summary>
	/// Attaches the effect at the button's transform with a fixed size and 10.0f, whatever the
	/// button's actual dimensions.
	/// </summary>
	private void FocusEffectOnButton(UITextButton researchButton)
	{
		if (researchButton == null || researchButton.transform == null)
			return;

		var t = researchButton.transform;
		var size = Vector3.zero;

		size.x = 66;
		size.y = 80;
		size.z = 25;

		FocusEffect.CreateFocusEffect(t, size, 10.0f);	
	}

	/// <summary>
	/// The default returns the input unchanged, so the dialog applies no clamping unless a subclass
	/// overrides this.
	/// </summary>
	public virtual Vector2 GetClampPosition(Vector2 sourcePosition)
	{
		return sourcePosition;
	}

	#endregion Override

	/// <summary>
	/// Returns default(T), such as null for components, when Init did not find a DataBindContext.
	/// </summary>
	public T GetControl<T>(string _key)
	{
		if (dataBindContext != null)
		{
			return dataBindContext.Get<T>(_key);
		}

		return default(T);
	}

	/// <summary>
	/// Builds the key from the layer number, for example 2 gives "Layer_2". Unlike GetControl, it
	/// does not check dataBindContext for null.
	/// </summary>
	public GameObject GetLayer(int _layer)
	{
		string _key = string.Format("Layer_{0}", _layer);
		if (dataBindContext.Get<BindLinkComp>(_key) != null)
		{
			return dataBindContext.Get<BindLinkComp>(_key).linkGameObject;
		}
		return null;
	}

	public void SetDepth(int _depth)
	{
		// Fetches the widget lazily in case Init left it unset.
		if ( widget == null )
			widget = goDlg.GetComponent<UIWidget>();

		widget.depth = _depth;
	}
	#endregion Public
}
