/*
 * Builds and drives one world-map label widget for a unit. Create instantiates the prefab under
 * World_Main_Dlg, binds its parts by name and records the unit ID. UseOn and UseOff show or hide
 * the parts as a group. UseOff also removes the instant effects added through AddEffect and resets
 * bIsAlreadyExist. SetBuildingLevelPanel draws the level from digit textures. SetUserName switches
 * between the plain name layout and the layout with an MG job title and grade icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class World_User_SubDlg
{
    /// <summary>
    /// UIWidget on the prefab root, taken in CreateControl.
    /// </summary>
    public UIWidget rootContainer;


    public UITexture		DT_World_User_Base;
    private UISprite		DT_UserName;		// 이름만 

    private UISprite		DT_UserName_MG;		// 이름+MG가 있을때 이미지 
    private UISprite		DT_MG;				// MG가 있을때 이미지 

    private UILabel			La_UserName;		// 이름만 

    private UILabel			La_UserName_MG;		// 이름+MG가 있을때 
    private UILabel			La_MG;				// MG가 있을때 

    public UILabel			La_GuildName;

    public UITexture		DT_Castle;
    public UITextButton		BT_Castle;			// 공성남은시간

    public UISprite         DT_LvPanel;

    public UITexture		DT_LvC;
    public UITexture		DT_LvL;
	public UITexture		DT_LvR;

    public UITexture		DT_GuildFlag;

    public UITexture        DT_BuffIcon;


    /// <summary>
    /// Set by UseOn and cleared by UseOff; SetUserName does nothing while it is false.
    /// </summary>
    bool bUse = false;
    public bool IsUse { get { return bUse; } }

    /// <summary>
    /// Set by SetIsAlreadyExist and set back to false by UseOff.
    /// </summary>
    public bool bIsAlreadyExist = false;

    /// <summary>
    /// -1 until Create assigns the unit.
    /// </summary>
    public long unitId = -1;

    public DataBindContext dataBindContext;
    public GameObject goDlg;

    /// <summary>
    /// Shows both name layouts along with the other parts; SetUserName then hides the one that does
    /// not apply. DT_MG, La_MG and DT_BuffIcon are left as they are.
    /// </summary>
    public void UseOn()
    {
        bUse = true;

        this.DT_World_User_Base.gameObject.SetActive(true);
        this.La_GuildName.gameObject.SetActive(true);
        this.DT_Castle.gameObject.SetActive(true);
        this.BT_Castle.gameObject.SetActive(true);
        this.DT_LvPanel.gameObject.SetActive(true);
		this.DT_LvC.gameObject.SetActive(true);
		this.DT_LvL.gameObject.SetActive(true);
		this.DT_LvR.gameObject.SetActive(true);
        this.DT_GuildFlag.gameObject.SetActive(true);
        this.DT_UserName.gameObject.SetActive(true);
        this.DT_UserName_MG.gameObject.SetActive(true);
        this.La_UserName.gameObject.SetActive(true);
        this.La_UserName_MG.gameObject.SetActive(true);
    }

    public void UseOff()
    {
        bUse = false;
        bIsAlreadyExist = false;

        this.DT_World_User_Base.gameObject.SetActive(false);
        this.DT_UserName.gameObject.SetActive(false);
        this.DT_UserName_MG.gameObject.SetActive(false);
        this.La_UserName.gameObject.SetActive(false);
        this.La_UserName_MG.gameObject.SetActive(false);
        this.La_GuildName.gameObject.SetActive(false);
        this.DT_Castle.gameObject.SetActive(false);
        this.BT_Castle.gameObject.SetActive(false);
        this.DT_LvPanel.gameObject.SetActive(false);

		this.DT_LvC.gameObject.SetActive(false);
		this.DT_LvL.gameObject.SetActive(false);
		this.DT_LvR.gameObject.SetActive(false);

		this.DT_GuildFlag.gameObject.SetActive(false);

        // Removes each instant effect by its key through BaseEffectManager and skips null entries.
        // The list is then emptied, so a reused widget starts without effects.
        for (int i = 0; i < effectList.Count; i++) 
        {
            if (effectList[i] != null)	//	종료 이펙트
            {
                BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[i].GetInstantEffectKey());
            }
        }
        effectList.Clear();
    }

    public void SetIsAlreadyExist()
    {
        bIsAlreadyExist = true;
    }

    public void CreateControl()
    {
        // Loads the prefab from Resources at UI/World/DLG_World_User_mobile.
        string strPath = "World/DLG_World_User_mobile";
        GameObject prefab = Resources.Load(string.Format("UI/{0}", strPath)) as GameObject;

        goDlg = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;

        // The world main dialog must already exist, because its transform is used as the parent.
        World_Main_Dlg main_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);

        // With worldPositionStays false, the prefab keeps its local layout relative to the world
        // main dialog; the scale is then forced to one.
        goDlg.transform.SetParent( main_Dlg.transform, false);
        goDlg.transform.localScale = Vector3.one;

        this.dataBindContext = goDlg.GetComponent<DataBindContext>();

        this.rootContainer = this.goDlg.GetComponent<UIWidget>();

        // Each part is fetched by its binding name and reparented under DT_World_User_Base.
        // Deactivating the base therefore hides every part with it.
        this.DT_World_User_Base = this.dataBindContext.Get<UITexture>( "DT_World_User_Base" );
        this.DT_Castle = this.dataBindContext.Get<UITexture>( "DT_Castle" );
        this.DT_Castle.transform.parent = this.DT_World_User_Base.transform;

        this.DT_UserName = this.dataBindContext.Get<UISprite>( "DT_UserName" );
        this.DT_UserName.transform.parent = this.DT_World_User_Base.transform;

        this.DT_UserName_MG = this.dataBindContext.Get<UISprite>("DT_UserName_MG");
        this.DT_UserName_MG.transform.parent = this.DT_World_User_Base.transform;

        this.DT_MG = this.dataBindContext.Get<UISprite>("DT_MG");
        this.DT_MG.transform.parent = this.DT_World_User_Base.transform;

        this.La_UserName = this.dataBindContext.Get<UILabel>( "La_UserName" );
        this.La_UserName.transform.parent = this.DT_World_User_Base.transform;

        this.La_UserName_MG = this.dataBindContext.Get<UILabel>("La_UserName_MG");
        this.La_UserName_MG.transform.parent = this.DT_World_User_Base.transform;

        this.La_MG = this.dataBindContext.Get<UILabel>("La_MG");
        this.La_MG.transform.parent = this.DT_World_User_Base.transform;

        this.La_GuildName = this.dataBindContext.Get<UILabel>( "La_GuildName" );
        this.La_GuildName.transform.parent = this.DT_World_User_Base.transform;


        this.BT_Castle = this.dataBindContext.Get<UITextButton>( "BT_Castle" );
        this.BT_Castle.transform.parent = this.DT_World_User_Base.transform;

        this.DT_LvPanel = this.dataBindContext.Get<UISprite>( "DT_LvPanel" );
        this.DT_LvPanel.transform.parent = this.DT_World_User_Base.transform;

        this.DT_LvC = this.dataBindContext.Get<UITexture>( "DT_LvC" );
        this.DT_LvC.transform.parent = this.DT_World_User_Base.transform;
        this.DT_LvL = this.dataBindContext.Get<UITexture>( "DT_LvL" );
        this.DT_LvL.transform.parent = this.DT_World_User_Base.transform;
        this.DT_LvR = this.dataBindContext.Get<UITexture>( "DT_LvR" );
        this.DT_LvR.transform.parent = this.DT_World_User_Base.transform;

        this.DT_GuildFlag = this.dataBindContext.Get<UITexture>( "DT_GuildFlag" );
        this.DT_GuildFlag.transform.parent = this.DT_World_User_Base.transform;

        // Looked up under the key "DT_Bufficon", which must match the prefab's binding name.
        this.DT_BuffIcon = this.dataBindContext.Get<UITexture>("DT_Bufficon");
        this.DT_BuffIcon.transform.parent = this.DT_World_User_Base.transform;
    }

    /// <summary>
    /// Only x and y are used, so the local z becomes 0.
    /// </summary>
    public void SetPos(Vector2 _pos)
    {
        goDlg.transform.localPosition = new Vector3(_pos.x, _pos.y);
    }

    public void SetPosZ(float _z)
    {
    }

    /// <summary>
    /// Builds the controls first, then stores the unit ID. bUse starts false, so SetUserName is
    /// ignored until UseOn.
    /// </summary>
    public static World_User_SubDlg Create(long unitID)
    {
        World_User_SubDlg dlg = new World_User_SubDlg();

        dlg.CreateControl();

        dlg.unitId = unitID;

        return dlg;
    }

    /// <summary>
    /// Effects attached to this widget and removed in UseOff; AddEffect ignores null.
    /// </summary>
    public List<BaseEffect> effectList = new List<BaseEffect>();
    public void AddEffect(BaseEffect effect)
    {
        if (effect != null)
        {
            effectList.Add(effect);
        }
    }

    /// <summary>
    /// Levels below 1 hide the panel and every digit. Levels 1 to 9 use the centre texture alone.
    /// From 10 up, the level splits into tens on the left and units on the right; for example, 27
    /// loads I_Level_2 and I_Level_7. Above 99 the left value is level/10, so 123 asks for
    /// I_Level_12.
    /// </summary>
    public void SetBuildingLevelPanel(int level)
    {
        if (level < 1)
        {
            if (this.DT_LvPanel != null && this.DT_LvPanel.gameObject.activeSelf)
            {
                this.DT_LvPanel.gameObject.SetActive(false);
            }
            this.DT_LvC.gameObject.SetActive(false);
            this.DT_LvL.gameObject.SetActive(false);
            this.DT_LvR.gameObject.SetActive(false);
            return;
        }

        // Digit textures are updated only when DT_LvPanel exists.
        if (this.DT_LvPanel != null)
        {
            this.DT_LvPanel.gameObject.SetActive(true);

            string strSprite = "I_Level_";

            if (level < 10)
            {
                this.DT_LvC.gameObject.SetActive(true);
                this.DT_LvL.gameObject.SetActive(false);
                this.DT_LvR.gameObject.SetActive(false);

                string _strSprite = string.Format("{0}{1}", strSprite, level);
                this.DT_LvC.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(_strSprite);
            }
            else
            {
                this.DT_LvC.gameObject.SetActive(false);
                this.DT_LvL.gameObject.SetActive(true);
                this.DT_LvR.gameObject.SetActive(true);

                string _strSprite = string.Empty;
                _strSprite = string.Format("{0}{1}", strSprite, level / 10);
                this.DT_LvL.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(_strSprite);

                _strSprite = string.Format("{0}{1}", strSprite, level % 10);
                this.DT_LvR.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(_strSprite);
            }
        }
    }

    public void SetUserName(string _userName, short _jobID, long _charID)
    {
        if (!bUse)
        {
            return;
        }

        // MG가 있는가?
        bool bHasMG = NrTSingleton<MGMGManager>.Instance.HasJob(_jobID, _charID);

        if (DT_UserName != null)
        {
            DT_UserName.gameObject.SetActive(!bHasMG);
        }

        if (DT_UserName_MG != null)
        {
            DT_UserName_MG.gameObject.SetActive(bHasMG);
        }

        if (La_UserName != null)
        {
            La_UserName.gameObject.SetActive(!bHasMG);
            La_UserName.text = _userName;
        }

        if (La_UserName_MG != null)
        {
            La_UserName_MG.gameObject.SetActive(bHasMG);
            La_UserName_MG.text = _userName;
        }

        // Without an MG job, the label keeps its previous text and is only hidden.
        if (La_MG != null)
        {
            if (bHasMG)
            {
                // The job name is prefixed with a color code from CTextParser.
                string textColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1611");

                string no = NrTSingleton<MGMGManager>.Instance.GetJobName(_jobID, false, _charID);

                no = string.Format("{0}{1}", textColor, no);

                La_MG.text = no;
            }
            La_MG.gameObject.SetActive(bHasMG);
        }

        if (DT_MG != null)
        {
            if (bHasMG)
            {
                // The grade icon is picked by a sprite name from MGMGManager.
                string jobGradeTextureName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(_jobID, _charID);
                DT_MG.spriteName = jobGradeTextureName;
            }
            DT_MG.gameObject.SetActive(bHasMG);
        }
    }
}
