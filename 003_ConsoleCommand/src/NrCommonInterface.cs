/*
 * Resolves character portrait textures and weapon icon keys from table data. Character kinds below
 * 20 are drawn from their body style through GetMonarchImg, and all other kinds come from their
 * CHARKIND_INFO row.
 */
using UnityEngine;

public class NrCommonInterface : NrTSingleton<NrCommonInterface>
{
	private NrCommonInterface()
	{
	}

	public void Clear()
	{
	}

	public Texture2D GetSmallImg( int a_nCharKind )
	{
		return GetCharKindImg( eCHAR_IMG_TYPE.SMALL, a_nCharKind );
	}

	public Texture2D GetCharKindImg( eCHAR_IMG_TYPE type, int CHARKIND )
	{
		// Kinds below 20 take the image for the body style stored as their BODYSTYLE base part.
		if ( CHARKIND < 20 )
		{
			Protocol.Plugin.Define.eCHAR_BODYSTYLE bodystyle = (Protocol.Plugin.Define.eCHAR_BODYSTYLE)NrTSingleton<NrCharacterManager>.Instance.GetBasePartData( CHARKIND, Protocol.Plugin.Define.eCHAR_BASEPART.BODYSTYLE );
			return GetMonarchImg( type, bodystyle );
		}

		CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO( CHARKIND );
		if ( charKindInfo != null )
		{
			return charKindInfo.GetCharImg( type );
		}
		// Null when the kind has no table row; GetMonarchImg likewise returns null for an unknown
		// body style.
		return null;
	}

	public Texture2D GetMonarchImg( eCHAR_IMG_TYPE type, Protocol.Plugin.Define.eCHAR_BODYSTYLE bodystyle )
	{
		NrCharBodyStyleInfo bodyStyleInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharBodyStyleInfo( bodystyle );
		if ( bodyStyleInfo == null )
			return null;

		return bodyStyleInfo.GetImage( type );
	}

	public string GetClassImgKeyLarge_Base( CHARKIND_INFO CharKindInfo )
	{
		return string.Empty;
	}

	public string GetClassImgKeyLarge_Base( int _charkind )
	{
		CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO( _charkind );
		return GetClassImgKeyLarge_Base( charKindInfo );
	}

	public string GetWeaponImageKey( CHARKIND_INFO CharKindInfo )
	{
		if ( CharKindInfo == null )
			return string.Empty;

		return GetWeaponImageKey( CharKindInfo.WEAPON );
	}

	public string GetWeaponImageKey( eCHAR_WEAPON_TYPE weponType )
	{
		string imageKey = string.Empty;
		// Weapon types not listed here, and a null CHARKIND_INFO in the overload above, give an
		// empty key.
		switch ( weponType )
		{
		case eCHAR_WEAPON_TYPE.SWORD:
			imageKey = "Win_I_Weapon1";
			break;
		case eCHAR_WEAPON_TYPE.LANCER:
			imageKey = "Win_I_Weapon3";
			break;
		case eCHAR_WEAPON_TYPE.ARCHER:
			imageKey = "Win_I_Weapon4";
			break;
		case eCHAR_WEAPON_TYPE.AXE:
			imageKey = "Win_I_Weapon5";
			break;
		}
		return imageKey;
	}
}
