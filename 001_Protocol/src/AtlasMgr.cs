/*
 * Indexes the UI atlases assigned in the inspector by object name and finds which atlas holds a
 * given sprite, preferring a per-language variant. Awake calls Init, which fills the language
 * dictionary and then the main one from their lists. SetLanguage reads the saved language index
 * from PlayerPrefs to choose a suffix. GetAtlasBySpriteName checks "<atlas name>_<suffix>" in the
 * language dictionary before the base atlas, and GetTexture2D copies the found sprite's pixels
 * into a new texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasMgr : MonoBehaviour_Singleton<AtlasMgr>
{
	[SerializeField]
	public List<UIAtlas>		atlas_List;			
    public List<UIAtlas>		langAtlas_List;		

	Dictionary<string, UIAtlas>	atlas_Dic;			
    Dictionary<string, UIAtlas>	langAtlas_Dic;		
    string langPrefix = string.Empty;

	protected AtlasMgr(){}
	
	
	
	public void Awake()
	{
		Init();
	}

	public	override	void	Init		()
	{
		Init_Atlas	();
	}

    void Init_LangAtlas()
    {
        if (langAtlas_List == null)
            return;

        if (langAtlas_Dic == null)
        {
            langAtlas_Dic = new Dictionary<string, UIAtlas>();
        }
        else
        {
            langAtlas_Dic.Clear();
        }

        for (int i = 0; i < langAtlas_List.Count; ++i)
        {
            UIAtlas atlas = langAtlas_List[i];
            // Dictionary.Add throws on a repeated key, so two language atlases with the same name
            // stop initialization.
            langAtlas_Dic.Add(atlas.name, atlas);
        }
    }

	void Init_Atlas		()
	{
        Init_LangAtlas();

		if( atlas_Dic == null )
		{
			atlas_Dic = new Dictionary<string, UIAtlas>();
		}
		else 
		{	
			atlas_Dic.Clear();
		}
		
		// A null atlas list still leaves atlas_Dic created and empty, so lookups find nothing
		// instead of reading a null dictionary.
		if( atlas_List == null )		
		{
		    return;
		}

		for(int i=0; i<atlas_List.Count; i++)
		{
		    UIAtlas atlas = atlas_List[i];
			atlas_Dic.Add( atlas.name, atlas );
		}

        
	}

    /// <summary>
    /// Only these four language indices set a prefix; any other index leaves langPrefix as it was,
    /// initially empty, so lookup keys end in "_" and match only atlases named that way.
    /// </summary>
    public void SetLanguage()
    {
        int language_idx = PlayerPrefs.GetInt(Language.PLAYERPREFS_KEY_NAME, Language.DEFAULT_LANGUAGE_INDEX);
        switch (language_idx)
        {
            case (int)Language.LANGUAGE_INDEX.KOREAN: langPrefix = "KR"; break;
            case (int)Language.LANGUAGE_INDEX.JAPANESE: langPrefix = "JP"; break;
            case (int)Language.LANGUAGE_INDEX.CHINESE_TRADITIONAL: langPrefix = "TW"; break;
            case (int)Language.LANGUAGE_INDEX.CHINESE_SIMPLIFIED: langPrefix = "CH"; break;
        }
    }



	public	UIAtlas	GetAtlas(string _atlasName)
	{
		if( atlas_Dic.ContainsKey( _atlasName ) )
		{
            return atlas_Dic[_atlasName];
		}
        
		return null;
	}
    public UIAtlas GetAtlasBySpriteName(string _spriteName)
	{
		if( atlas_Dic == null )
			return null;
		
		foreach(UIAtlas atlas in atlas_Dic.Values)
		{
			TsLog.Log(" atlasName = " + atlas.name);

            UIAtlas langAtlas = null;
            // For an atlas named "Icons" with prefix "JP" the key is "Icons_JP".
            string key = string.Format("{0}_{1}", atlas.name, langPrefix);
            if (langAtlas_Dic != null && langAtlas_Dic.TryGetValue(key, out langAtlas))
            {
                if (langAtlas.GetSprite(_spriteName) != null)
                {
                    return langAtlas;
                }
            }
            
            if (atlas.GetSprite(_spriteName) != null)
            {
             	return atlas;
            }
		}
		
		return null;
	}

    public Texture2D GetTexture2D(string _spritename)
    {
        UIAtlas atlasobj = GetAtlasBySpriteName(_spritename);

        if (atlasobj == null)
            return null;

        // Not null here, since GetAtlasBySpriteName only returns an atlas whose GetSprite found
        // this name.
        UISpriteData spriteobj = atlasobj.GetSprite(_spritename);
        int width = spriteobj.width;
        int height = spriteobj.height;
        int x = spriteobj.x;
        int y = spriteobj.y;
        

        Texture2D tx = new Texture2D(width, height, TextureFormat.RGBA32, false);
        Texture2D atlast_tex = (Texture2D)atlasobj.texture;

        for (int i = 0; i < height; ++i)
        {
            for (int j = 0; j < width; ++j)
            {
                // Row i of the sprite is read from texture row textureHeight - (height + y) + i;
                // for a 512-high atlas and a 32-high sprite at y = 0, rows 480 to 511 are copied.
                Color c = atlast_tex.GetPixel(j + x, i + (atlasobj.texture.height - (height + y)));                
                tx.SetPixel(j, i, c);
            }
        }
        tx.EncodeToPNG();
        // Apply pushes the SetPixel changes into the texture before it is returned.
        tx.Apply();

        return tx;
    }
}
