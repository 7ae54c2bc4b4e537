/*
 * Lazily creates one shared instance that caches an image-info loader per weapon type. The
 * constructor fills the cache for type values 0 through 4, so later lookups for those types are
 * dictionary hits.
 */
using System.Collections.Generic;

public class ClassICON
{
	Dictionary<eCHAR_WEAPON_TYPE, UIBaseInfoLoder> m_InfoLoader = new Dictionary<eCHAR_WEAPON_TYPE, UIBaseInfoLoder>();
	
	public ClassICON()
	{
		for( int i = 0; 5 > i; ++i )
		{
			GetClassLoader( ( eCHAR_WEAPON_TYPE )i );
		}
	}
	static ClassICON m_cInstance = null;
	
	public static ClassICON Get_Instance()
	{
		if(m_cInstance == null) 
			m_cInstance = new ClassICON(); 
		return m_cInstance;
	}

	public UIBaseInfoLoder GetClassLoader( eCHAR_WEAPON_TYPE type )
	{
		if( !m_InfoLoader.ContainsKey( type ) )
		{
			UIBaseInfoLoder loder = new UIBaseInfoLoder();
			if( !NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary( 
					Common_General.Get_WeaponImgKey( type ), 
					ref loder ) )
			{
				// A loader that was not found is still cached, so this warning appears at most
				// once per type.
				TsLog.LogWarning( "Win_I_Weapon" + type + " NOT FOUND!!!" );
			}	
			
			m_InfoLoader.Add( type, loder );
		}
		
		return m_InfoLoader[ type ];
	}
}
