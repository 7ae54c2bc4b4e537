using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One tab of the skill tree (DlgGoonzuSkillTree): its prefab under UI/, its controls by name,
/// and the per-node widgets the tabs key by SKILL_GRADE_DETAIL (link lines by link id). The tree
/// asks it to blink the nodes a skill still lacks; the tab's Update drops that blink after
/// m_i64HighLightTime.
/// </summary>
public abstract class DlgGoonzuSkillBase
{
	public DataBindContext dataBindContext;

	public UIWidget widget;

	protected UITextButton m_BT_BG;

	protected StringBuilder m_sbTemp = new StringBuilder();
	protected string m_strFormat = string.Empty;
	protected string m_strContents = string.Empty;

	protected const string DISABLE_HORZ_LINE = "I_WoodBridge";
	protected const string DISABLE_VERT_LINE = "I_WoodBridge02";
	protected const string ENABLE_HORZ_LINE = "I_WoodBridge_on";
	protected const string ENABLE_VERT_LINE = "I_WoodBridge02_on";

	protected const string BT_SKILL = "BT_Skill";
	protected const string LA_SKILL_LEARN = "La_SkillLearn";
	protected const string LA_LVLIMIT = "La_LvLimit";

	protected const string DT_LINE = "DT_Line";
	protected const string DT_TIER = "DT_Tier";
	protected const string DT_LVLIMITBG = "DT_LvLimitBG";

	protected Dictionary<int, UITextButton> m_listButton = new Dictionary<int, UITextButton>();
	protected Dictionary<int, UILabel> m_listLabel = new Dictionary<int, UILabel>();
	protected Dictionary<int, UILabel> m_listLabelLimit = new Dictionary<int, UILabel>();
	protected Dictionary<int, UISprite> m_listDrawTexture = new Dictionary<int, UISprite>();
	protected Dictionary<int, UISprite> m_listDrawTextureLimitBG = new Dictionary<int, UISprite>();
	protected Dictionary<int, UISprite> m_listTier = new Dictionary<int, UISprite>();

	/// <summary>
	/// The selection and blink effects on the nodes, by SKILL_GRADE_DETAIL; the keys dropped in
	/// Update wait in m_listDeleteSelectEffect.
	/// </summary>
	protected Dictionary<int, SelectionObjectEffect> m_listCurSelectEffect = new Dictionary<int, SelectionObjectEffect>();
	protected List<int> m_listDeleteSelectEffect = new List<int>();

	protected string resourceDlgPath = string.Empty;

	protected int m_i32SelectedSkillKind;
	protected int m_i32PrevSKILL_GRADE_DETAIL;

	protected bool m_isBlinkErrorNode;
	protected long m_i64HighLightTime;
	protected long m_i64NextUpdateTime;

	public GameObject goDlg { get; protected set; }

	/// <summary>
	/// Subclasses set resourceDlgPath before calling this: the prefab is loaded from "UI/" plus
	/// that path.
	/// </summary>
	public virtual void Init()
	{
		GameObject _goTmp = Resources.Load(string.Format("UI/{0}", resourceDlgPath)) as GameObject;

		goDlg = UnityEngine.Object.Instantiate(_goTmp, Vector3.zero, Quaternion.identity) as GameObject;

		if (goDlg != null)
		{
			NGUITools.AddWidgetCollider(goDlg);

			goDlg.AddComponent<UIDragScrollView>();

			dataBindContext = goDlg.GetComponent<DataBindContext>();

			widget = goDlg.GetComponent<UIWidget>();
		}
	}

	public T GetControl<T>(string _key)
	{
		if (dataBindContext != null)
		{
			return dataBindContext.Get<T>(_key);
		}

		return default(T);
	}

	/// <summary>
	/// Marks the nodes (values: SKILL_GRADE_DETAIL) that a skill still needs; the marks stay
	/// m_i64HighLightTime, then the tab's Update drops all but the selected node's.
	/// </summary>
	public void BlinkErrorNode(SortedDictionary<int, int> listErrorSkillKind)
	{
		foreach (int gradeDetail in listErrorSkillKind.Values)
		{
			if (!m_listButton.ContainsKey(gradeDetail) || m_listCurSelectEffect.ContainsKey(gradeDetail))
			{
				continue;
			}
			m_listCurSelectEffect.Add(gradeDetail, m_listButton[gradeDetail].gameObject.AddComponent<SelectionObjectEffect>());
		}
		m_isBlinkErrorNode = true;
		m_i64NextUpdateTime = Plugin_Common.GetCurTime() + m_i64HighLightTime;
	}
}
