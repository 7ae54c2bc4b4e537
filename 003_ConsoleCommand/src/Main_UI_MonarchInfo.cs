/*
 * A bottom-right mobile panel describing the territory's ruler. When the player is in someone
 * else's territory, InitData fills the name, level and territory labels from the other character's
 * data and hides the population and resource labels. In the player's own territory it caches the
 * territory list, and UpdateMonarchInfo_PeopleNum later writes the population text coloured by how
 * it compares to the maximum. The update methods return early while IsOtherTerritory is true.
 */
using UnityEngine;
using UnityForms;
using System.Collections.Generic;
using System.Text;
using Protocol;
using Protocol.Plugin.Define;

public class Main_UI_MonarchInfo : EzForm
{
	DrawTexture m_DtMonarchInfoPortrait;
    UnityForms.Label m_LblMonarchInfoLv;
    UnityForms.Label m_LblMonarchInfoName;
    UnityForms.Label m_LblMonarchInfoTerritory;
    UnityForms.Label m_LblMonarchInfoPeopleValue;
    DrawTexture m_DtMonarchInfoPeopleImg;

    Label m_LblSource1;
    Label m_LblSource2;
    Label m_LblSource3;
    Label m_LblSource4;

    /// <summary>
    /// Color prefixes, looked up once in SetComponent, that SetResourceInfo places before the
    /// resource name and the amount.
    /// </summary>
    private string m_strResourceNameColor = string.Empty;
    private string m_strResourceNumColor = string.Empty;

    /// <summary>
    /// A builder reused across SetResourceInfo calls to compose each label's text.
    /// </summary>
    private StringBuilder m_strInfo = new StringBuilder();

    /// <summary>
    /// The territory list keyed by territory id. It is filled in InitData for the player's own
    /// territory, or on the first population update.
    /// </summary>
    Dictionary<long, TERRITORY_INFO> m_gCollection = null;

	//==== controls ===
	public override void InitializeComponent()
	{
		// 불러올 파일 지정		
		UIBaseFileManager.EUIBASE_FILE_LIST euiBaseFileList = UIBaseFileManager.EUIBASE_FILE_LIST.DLG_monarchinfo_mobile;
		G_ID gID = G_ID.MONARCH_INFO_DLG;
		EzForm ezform = this as EzForm;
		
		string assetPath = "Main/DLG_MonarchInfo_mobile";
        this.TopMost = true;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref ezform, assetPath, gID, false);

        SetLocation(GUICamera.width - GetSize().x - 54f, GUICamera.height - GetSize().y);
	}

	public override void SetComponent()
	{
		m_DtMonarchInfoPortrait = GetControl("MonarchInfo_Portrait") as DrawTexture;
		m_LblMonarchInfoLv = GetControl("MonarchInfo_Lv") as UnityForms.Label;
		m_LblMonarchInfoName = GetControl("MonarchInfo_Name") as UnityForms.Label;
		m_LblMonarchInfoTerritory = GetControl("MonarchInfo_Territory") as UnityForms.Label;
		m_LblMonarchInfoPeopleValue = GetControl("MonarchInfo_PeopleValue") as UnityForms.Label;
		m_DtMonarchInfoPeopleImg = GetControl("MonarchInfo_PeopleImg") as DrawTexture;

        m_LblSource1 = GetControl("Label_Source1") as Label;
        m_LblSource2 = GetControl("Label_Source2") as Label;
        m_LblSource3 = GetControl("Label_Source3") as Label;
        m_LblSource4 = GetControl("Label_Source4") as Label;

        m_strResourceNameColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1107");
        m_strResourceNumColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1404");
        
	}

    
    public override void InitData()
    {
        base.InitData();
        // 자기 자신
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory == false)
        {
            m_gCollection = TerritoryInfoManager.GetInstance().GetList();
        }
        else    // 다른 영토
        {
            m_LblMonarchInfoName.Text = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_OtherCharName;
            m_LblMonarchInfoLv.Text = "Lv." + NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_OtherLevel.ToString();
            string strTerritoryName = string.Empty;
            DUNGEON dungeon_data = null;
            // The castle lookup may return null, in which case the territory label is set to an
            // empty string.
            dungeon_data = DUNGEON_Manager.Get_Instance().Get_Castle(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_OtherCastleID);

            if (null != dungeon_data)
            {
                strTerritoryName = NrTSingleton<TableText>.Instance.GetText(dungeon_data.LANG_TYPE, dungeon_data.LANG_IDX);
            }

            m_LblMonarchInfoTerritory.Text = strTerritoryName;

            m_DtMonarchInfoPeopleImg.Visible = false;
            m_LblMonarchInfoPeopleValue.Visible = false;
            m_LblSource1.Visible = false;
            m_LblSource2.Visible = false;
            m_LblSource3.Visible = false;
            m_LblSource4.Visible = false;
        }
    }

	public void UpdateMonarchInfo_Level()
	{
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory == true)
        {
            return;
        }
	}


    public void UpdateMonarchInfo_PeopleNum()
    {
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory == true)
        {
            return;
        }

        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        // This covers the case where the panel first opened in another territory and the list was
        // never cached.
        if (null == m_gCollection)
        {
            m_gCollection = TerritoryInfoManager.GetInstance().GetList();
        }

        TERRITORY_INFO temp;

        // Population is only shown when the territory list contains an entry for the player's own
        // TID; otherwise the labels keep their current state.
        if (m_gCollection.TryGetValue(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID, out temp))
        {
            SetPeopleNum(myCharInfo);
        }

    }

    public void UpdateResourceInfo()
    {
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory == true)
        {
            return;
        }
    }

    void SetPeopleNum(NrMyCharInfo myCharInfo)
    {
        string strNumColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1101");

        // Both values being zero would otherwise fall into the equality branch below. Testing it
        // first keeps the default color code 1101.
        if (myCharInfo.People == 0 && myCharInfo.MaxPeople == 0)
        {
            strNumColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1101");
        }
        else if (myCharInfo.People < myCharInfo.MaxPeople)
        {
            strNumColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1101");
        }
        else if (myCharInfo.People == myCharInfo.MaxPeople)
        {
            strNumColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1104");
        }
        else if (myCharInfo.People > myCharInfo.MaxPeople)
        {
            strNumColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1108");
        }


        m_DtMonarchInfoPeopleImg.Visible = true;
        m_LblMonarchInfoPeopleValue.Visible = true;
        // Example: People 12 and MaxPeople 20 take the less-than branch and produce the 1101 color
        // prefix followed by "12/20".
        m_LblMonarchInfoPeopleValue.Text = strNumColor + myCharInfo.People + "/" + myCharInfo.MaxPeople;
    }


    // 포트레잇 이미지 세팅
	public void SetGoonzuPortrait(Texture2D _texture)
	{
		// A null texture leaves whatever portrait is already set.
		if( _texture != null)
		{
			m_DtMonarchInfoPortrait.SetTexture(_texture);
          
		}
		else
		{
			
		}
	}
	void PortraitCallback(Texture2D txtr , object _param)
	{
		// The target DrawTexture arrives as the callback parameter. Nothing is changed if it is
		// not a DrawTexture or no texture was delivered.
		DrawTexture temp = _param as DrawTexture;
		if (temp == null) 
		{
			return;
		}

		if (txtr == null)
        {
			return;
        }
        
		temp.SetTexture(txtr);
        
	}
    void OtherPortraitCallback(Texture2D txtr, object _param)
    {
        DrawTexture temp = _param as DrawTexture;
        if (temp == null)
        {
            return;
        }

        if (txtr == null)
        {
            return;

        }
		temp.SetTexture(txtr);
        
    }

    void SetResourceInfo(Label label, string strItemName, int nItemNum)
    {
        // Clearing the shared builder first keeps text from an earlier label out of this one.
        m_strInfo.Remove(0, m_strInfo.Length);

        m_strInfo.Append(m_strResourceNameColor);
        m_strInfo.Append(strItemName);
        m_strInfo.Append(" ");
        m_strInfo.Append(m_strResourceNumColor);
        m_strInfo.Append(nItemNum.ToString());

        // Example: a name "Wood" and an amount of 50 give the name color prefix, "Wood ", the
        // number color prefix, then "50".
        label.Text = m_strInfo.ToString();
    }
}
