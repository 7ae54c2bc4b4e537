using UnityEngine;

/// <summary>
/// A pooled world-map decoration (a mountain, a wood...): one picture, loaded from the
/// decoration table's bundle, at a map position. UseOn and UseOff toggle it instead of
/// destroying it, like the other world-map markers.
/// </summary>
public class World_Deco_SubDlg
{
	public bool bIsAlreadyExist = false;

	public DataBindContext dataBindContext;
	public GameObject goDlg;
	public UIWidget rootContainer;

	public UITexture DT_Deco;

	private bool bUse = false;

	/// <summary>
	/// -1 means no unit has been assigned; Create sets the real ID (0 for the scenery a scene
	/// places itself).
	/// </summary>
	public long unitId = -1;

	public bool IsUse
	{
		get { return bUse; }
	}

	public void UseOn()
	{
		bUse = true;
		DT_Deco.gameObject.SetActive(true);
	}

	public void UseOff()
	{
		bUse = false;
		bIsAlreadyExist = false;
		DT_Deco.gameObject.SetActive(false);
	}

	public void SetIsAlreadyExist()
	{
		bIsAlreadyExist = true;
	}

	public void CreateControl()
	{
		string strControlPath = "World/DLG_World_Deco_mobile";
		GameObject pResObject = (GameObject)Resources.Load(string.Format("UI/{0}", strControlPath));
		goDlg = (GameObject)GameObject.Instantiate(pResObject, Vector3.zero, Quaternion.identity);
		World_Main_Dlg worldMainDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		goDlg.transform.SetParent(worldMainDlg.transform, false);
		goDlg.transform.localScale = Vector3.one;

		dataBindContext = goDlg.GetComponent<DataBindContext>();
		rootContainer = goDlg.GetComponent<UIWidget>();

		DT_Deco = dataBindContext.Get<UITexture>("DT_Deco");
	}

	public void SetPos(Vector2 _pos)
	{
		rootContainer.transform.localPosition = new Vector3(_pos.x, _pos.y);
	}

	public void SetPosZ(float _z)
	{
	}

	public static World_Deco_SubDlg Create(long unitID)
	{
		World_Deco_SubDlg subdlg = new World_Deco_SubDlg();
		subdlg.CreateControl();
		subdlg.unitId = unitID;
		return subdlg;
	}
}
