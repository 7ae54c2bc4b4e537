/*
 * Wraps one flag marker on the world map. Create instantiates the flag prefab under the world main
 * dialog and re-parents its image, button, guild name and guild flag under the base widget, so
 * SetPos moves them together. SetFlagImage records the cell and has WorldFlagTk2dIssuer attach
 * that cell's animated flag to the flag image. UseOff hides all five widgets and parks that flag
 * in the issuer's pool.
 */
using UnityEngine;

public class World_Flag_SubDlg
{
	public UITexture			DT_World_Flag_Base;
	public UITexture			DT_World_Flag;
	public UITextButton			BT_World_Flag;
	public UILabel				La_GuildName;
	public UITexture			DT_GuildFlag;

	public long					unitId=-1;

	public DataBindContext		dataBindContext;
	public GameObject			goDlg;

	private bool				bUse;
	/// <summary>
	/// Set by SetFlagImage; until then UseOff passes null, and the issuer ignores it.
	/// </summary>
	private CELL_POS			cellPos;
	public bool					bIsAlreadyExist;

	public bool IsUse
	{
		get{ return bUse; }
	}

	public void UseOn()
	{
		bUse = true;
		DT_World_Flag_Base.gameObject.SetActive(true);
		DT_World_Flag.gameObject.SetActive(true);
		BT_World_Flag.gameObject.SetActive(true);
		La_GuildName.gameObject.SetActive(true);
		DT_GuildFlag.gameObject.SetActive(true);
	}

	public void UseOff()
	{
		bUse = false;
		DT_World_Flag_Base.gameObject.SetActive(false);
		DT_World_Flag.gameObject.SetActive(false);
		BT_World_Flag.gameObject.SetActive(false);
		La_GuildName.gameObject.SetActive(false);
		DT_GuildFlag.gameObject.SetActive(false);
		NrTSingleton<WorldFlagTk2dIssuer>.Instance.SendAwayTk2dFlag(this.cellPos);
	}

	/// <summary>
	/// Hides everything except the base, and, unlike UseOff, leaves bUse and the issued flag
	/// untouched.
	/// </summary>
	public void Demolish()		//철거.
	{
		DT_World_Flag.gameObject.SetActive(false);
		BT_World_Flag.gameObject.SetActive(false);
		La_GuildName.gameObject.SetActive(false);
		DT_GuildFlag.gameObject.SetActive(false);
	}

	public void SetIsAlreadyExist()
	{
		bIsAlreadyExist = true;
	}
	
	public void CreateControl()
	{
		string strDlg = "World/DLG_World_Flag_mobile";
		
		GameObject obj = Resources.Load(string.Format("UI/{0}", strDlg)) as GameObject;
		
		// Instantiated at the origin; its final placement comes from the parenting below and from
		// SetPos.
		goDlg = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
		
		World_Main_Dlg pDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		
		goDlg.transform.SetParent(pDlg.transform, false);
		goDlg.transform.localScale = Vector3.one;
		
		dataBindContext = goDlg.GetComponent<DataBindContext>();
		
		DT_World_Flag_Base = dataBindContext.Get<UITexture>("DT_World_Flag_Base");
		DT_World_Flag = dataBindContext.Get<UITexture>("DT_World_Flag");
		DT_World_Flag.transform.parent = DT_World_Flag_Base.transform;
		BT_World_Flag = dataBindContext.Get<UITextButton>("BT_World_Flag");
		BT_World_Flag.transform.parent = DT_World_Flag_Base.transform;
		La_GuildName = dataBindContext.Get<UILabel>("La_GuildName");
		La_GuildName.transform.parent = DT_World_Flag_Base.transform;
		DT_GuildFlag = dataBindContext.Get<UITexture>("DT_GuildFlag");
		DT_GuildFlag.transform.parent = DT_World_Flag_Base.transform;
	}

	public void SetPos(Vector2 _pos)
	{
		DT_World_Flag_Base.transform.localPosition = new Vector3(_pos.x, _pos.y);
	}
	
	public void SetPosZ(float _z)
	{
		
	}
	
	public void SetFlagImage(CELL_POS cell_pos ,tk2dManager.eTK2D_TYPE image_type,
	                         tk2dManager.Tk2dObject.eState state = tk2dManager.Tk2dObject.eState.idle)
	{
		cellPos = cell_pos;
		// The cast selects the UIWidget overload, which places the flag at an offset taken from
		// the texture's local size.
		NrTSingleton<WorldFlagTk2dIssuer>.Instance.IssueTk2dFlag(cell_pos, image_type, (UIWidget)DT_World_Flag);
	}

	public static World_Flag_SubDlg Create(long unitID)
	{
		World_Flag_SubDlg instance = new World_Flag_SubDlg();
		instance.CreateControl();
		instance.unitId = unitID;
		
		return instance;
	}
}
