/*
 * Holds one monarch row that describes a body style: a text key for its name, a model path and
 * portrait file names. SetData reads the row and converts the mobile portrait name for the
 * platform. GetName resolves the display name through the text table on each call. GetImage builds
 * an asset bundle path from PORTRAITFILE2 and loads a texture from that path.
 */
using ValtaNix;
using UnityEngine;

public class NrCharBodyStyleInfo : NrTableData
{
	public int BODYSTYLE;

	public int LANG_TYPE;

	public string LANG_IDX = string.Empty;

	public string MODELPATH = string.Empty;

	public string PORTRAITFILE1 = string.Empty;

	public short PORTRAITINDEX1;

	public string PORTRAITFILE2 = string.Empty;

	public short PORTRAITINDEX2;

	public string PORTRAITFILE3 = string.Empty;

	public string m_szCode = string.Empty;

	public string PORTRAITFILE_MOBILE = string.Empty;

	public short PORTRAITINDEX_MOBILE;

	public NrCharBodyStyleInfo()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_MONARCH_INFO);
		this.Init();
	}

	public void Init()
	{
		this.BODYSTYLE = 0;
		this.LANG_TYPE = 0;
		this.LANG_IDX = string.Empty;
		this.MODELPATH = string.Empty;
		this.PORTRAITFILE1 = string.Empty;
		this.PORTRAITINDEX1 = 0;
		this.PORTRAITFILE2 = string.Empty;
		this.PORTRAITINDEX2 = 0;
		this.PORTRAITFILE3 = string.Empty;
		this.m_szCode = string.Empty;
		this.PORTRAITFILE_MOBILE = string.Empty;
		this.PORTRAITINDEX_MOBILE = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.BODYSTYLE);
		tsRow.GetColumn(1, out this.LANG_TYPE);
		tsRow.GetColumn(2, out this.LANG_IDX);
		tsRow.GetColumn(4, out this.MODELPATH);
		tsRow.GetColumn(7, out this.PORTRAITFILE2);
		tsRow.GetColumn(10, out this.PORTRAITFILE_MOBILE);
		tsRow.GetColumn(11, out this.PORTRAITINDEX_MOBILE);
		// After SetData, PORTRAITFILE_MOBILE always holds the result of ConvertToMobileFileName
		// rather than the raw column value.
		this.PORTRAITFILE_MOBILE = TsPlatform.ConvertToMobileFileName(this.PORTRAITFILE_MOBILE);
	}

	public string GetName()
	{
		return NrTSingleton<TableText>.Instance.GetText(this.LANG_TYPE, this.LANG_IDX);
	}

	public string GetCode()
	{
		return this.m_szCode;
	}

	public Texture2D GetImage(eCHAR_IMG_TYPE type)
	{
		string path = string.Empty;
		string str = string.Empty;
		// Android gets the _and bundle suffix, and every other platform gets the _ios suffix.
		if (TsPlatform.IsAndroid)
		{
			str = "_mobile_and.assetbundle";
		}
		else
		{
			str = "_mobile_ios.assetbundle";
		}
		// The size picks the folder: SMALL uses 64, MIDDLE 256 and LARGE 512. For PORTRAITFILE2
		// "hero" on Android, MIDDLE gives bundle/portrait/256/hero_mobile_and.assetbundle. Any
		// other type value leaves path empty.
		switch (type)
		{
		case eCHAR_IMG_TYPE.SMALL:
			path = string.Format("bundle/portrait/64/{0}{1}", this.PORTRAITFILE2, str);
			break;
		case eCHAR_IMG_TYPE.MIDDLE:
			path = string.Format("bundle/portrait/256/{0}{1}", this.PORTRAITFILE2, str);
			break;
		case eCHAR_IMG_TYPE.LARGE:
			path = string.Format("bundle/portrait/512/{0}{1}", this.PORTRAITFILE2, str);
			break;
		}
		return TsPlatform.Operator.GetTextureAtFile(path);
	}
}
