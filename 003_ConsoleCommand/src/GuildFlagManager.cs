using System.Collections.Generic;
using Protocol.Plugin.Define;
using UnityEngine;

/// <summary>
/// Guild flags: the flag and pattern parts of the flag table (their textures, prices and first
/// hues), the flags the guilds set (GUILD_FLAG_INFO by guild), the parts the player's guild bought,
/// and the drawing of a flag: the flag, pattern and edge textures, each with its hue, through the
/// flag shader. A flag's edge texture is the flag's texture name with EDGE_SUFFIX.
/// </summary>
public class GuildFlagManager : NrTSingleton<GuildFlagManager>
{
	public enum FLAG_TYPE
	{
		FLAG,
		PATTERN
	}

	public const string TEXTURE_PATH = "Texture/GuildFlag/";
	public const string EDGE_SUFFIX = "_edge";
	public const string SHADER_NAME = "TKMobile/TK_FLAG_Mobile";

	/// <summary>
	/// Largest hue of a pattern or an edge, and of a flag.
	/// </summary>
	public float HUECOLORMAXVALUE = 360f;
	public float HUECOLORFLAGMAXVALUE = 360f;

	/// <summary>
	/// Size of a drawn flag.
	/// </summary>
	public float WIDTH = 128f;
	public float HIGHT = 128f;

	private SortedDictionary<int, Guild_Flag_Data> m_FlagData = new SortedDictionary<int, Guild_Flag_Data>();
	private Dictionary<string, Guild_Flag_Data> m_FlagDataByName = new Dictionary<string, Guild_Flag_Data>();
	private List<Guild_Flag_Data> m_Flags = new List<Guild_Flag_Data>();
	private List<Guild_Flag_Data> m_Patterns = new List<Guild_Flag_Data>();
	private Dictionary<string, Texture2D> m_Textures = new Dictionary<string, Texture2D>();
	private Dictionary<long, GUILD_FLAG_INFO> m_GuildFlags = new Dictionary<long, GUILD_FLAG_INFO>();
	private HashSet<int> m_BuyFlags = new HashSet<int>();

	private GuildFlagManager()
	{
	}

	/// <summary>
	/// One row of the flag table; flags and patterns keep the order of their index.
	/// </summary>
	public void Set_DataValue(Guild_Flag_Data data)
	{
		m_FlagData[data.IDX] = data;
		m_FlagDataByName[data.BundleName] = data;
		List<Guild_Flag_Data> parts = (data.Type == (int)FLAG_TYPE.FLAG) ? m_Flags : m_Patterns;
		parts.RemoveAll((Guild_Flag_Data d) => d.IDX == data.IDX);
		parts.Add(data);
		parts.Sort((Guild_Flag_Data a, Guild_Flag_Data b) => a.IDX.CompareTo(b.IDX));
	}

	public Guild_Flag_Data GetFlagData(int idx)
	{
		Guild_Flag_Data data;
		m_FlagData.TryGetValue(idx, out data);
		return data;
	}

	private Guild_Flag_Data GetFlagData(string name)
	{
		Guild_Flag_Data data;
		if (name == null || !m_FlagDataByName.TryGetValue(name, out data))
		{
			return null;
		}
		return data;
	}

	public int GetFlagTextureCount()
	{
		return m_Flags.Count;
	}

	public int GetPatternTextureCount()
	{
		return m_Patterns.Count;
	}

	/// <summary>
	/// The texture of that name, named after it (the flag dialogs find a part again by the name of
	/// its texture); null when there is none.
	/// </summary>
	private Texture2D LoadTexture(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		Texture2D texture;
		if (!m_Textures.TryGetValue(name, out texture))
		{
			texture = Teldetec.Memory.ResourceCache.LoadFromResources(TEXTURE_PATH + name) as Texture2D;
			if (texture != null)
			{
				texture.name = name;
			}
			m_Textures[name] = texture;
		}
		return texture;
	}

	public Texture2D GetFlagTexture(int index)
	{
		return (index < 0 || index >= m_Flags.Count) ? null : LoadTexture(m_Flags[index].BundleName);
	}

	public Texture2D GetFlagTexture(string name)
	{
		return LoadTexture(name);
	}

	public Texture2D GetPatternTexture(int index)
	{
		return (index < 0 || index >= m_Patterns.Count) ? null : LoadTexture(m_Patterns[index].BundleName);
	}

	public Texture2D GetPatternTexture(string name)
	{
		return LoadTexture(name);
	}

	public Texture2D GetEdgeTexture(string name)
	{
		return LoadTexture(name);
	}

	public Texture2D GetEdgeTextureByFlag(string flagName)
	{
		return LoadTexture(flagName + EDGE_SUFFIX);
	}

	/// <summary>
	/// The table index of the part a texture shows; 0 when it is no part of the table.
	/// </summary>
	public int Get_IDX(string name)
	{
		Guild_Flag_Data data = GetFlagData(name);
		return (data == null) ? 0 : data.IDX;
	}

	public int GetGuildPoint(string name)
	{
		Guild_Flag_Data data = GetFlagData(name);
		return (data == null) ? 0 : data.GuildPoint;
	}

	public int GetHueColorValue(string name)
	{
		Guild_Flag_Data data = GetFlagData(name);
		return (data == null) ? 0 : data.Hue;
	}

	/// <summary>
	/// A part that costs guild points has to be bought before the guild may use it.
	/// </summary>
	public bool IsItemLock(string name)
	{
		return GetGuildPoint(name) > 0;
	}

	public bool IsGuildBuyFlag(int idx)
	{
		return m_BuyFlags.Contains(idx);
	}

	/// <summary>
	/// A part a guild bought; only the player's own guild's purchases are kept.
	/// </summary>
	public void SetGuildBuyFlag(long guildID, int idx)
	{
		if (guildID == NrTSingleton<NewGuildManager>.Instance.GetGuildID())
		{
			m_BuyFlags.Add(idx);
		}
	}

	public void SetGuildBuyFlagList(List<GUILD_FLAG_BUYINFO> buyInfos)
	{
		m_BuyFlags.Clear();
		foreach (GUILD_FLAG_BUYINFO buyInfo in buyInfos)
		{
			SetGuildBuyFlag(buyInfo.GuildID, buyInfo.IDX);
		}
	}

	public void SetGuildFlagInfo(GUILD_FLAG_INFO info)
	{
		m_GuildFlags[info.GuildID] = info;
	}

	/// <summary>
	/// The flag a guild set; null while it uses the basic flag.
	/// </summary>
	public GUILD_FLAG_INFO GetGuildFlag(long guildID)
	{
		GUILD_FLAG_INFO info;
		m_GuildFlags.TryGetValue(guildID, out info);
		return info;
	}

	/// <summary>
	/// The textures of a set flag; the edge only when the flag shows one.
	/// </summary>
	public void GetFlagTextureInfo(GUILD_FLAG_INFO info, ref Texture2D flag, ref Texture2D pattern, ref Texture2D edge)
	{
		Guild_Flag_Data flagData = GetFlagData(info.FlagIDX);
		Guild_Flag_Data patternData = GetFlagData(info.PatternIDX);
		flag = (flagData == null) ? null : LoadTexture(flagData.BundleName);
		pattern = (patternData == null) ? null : LoadTexture(patternData.BundleName);
		edge = (flagData != null && info.EdgeLock == 1) ? GetEdgeTextureByFlag(flagData.BundleName) : null;
	}

	/// <summary>
	/// The basic flag: the first flag and pattern of the table, with the flag's edge.
	/// </summary>
	public void SetBasicFlagTexture(ref Texture2D flag, ref Texture2D pattern, ref Texture2D edge)
	{
		flag = GetFlagTexture(0);
		pattern = GetPatternTexture(0);
		edge = (m_Flags.Count == 0) ? null : GetEdgeTextureByFlag(m_Flags[0].BundleName);
	}

	/// <summary>
	/// A copy of a part's texture in the part's first hue (as the flag shader shifts it), for the
	/// part lists. Null stays null.
	/// </summary>
	public Texture2D SetBasicTextureColor(Texture2D texture, string name, FLAG_TYPE type)
	{
		if (texture == null)
		{
			return null;
		}
		float maxHue = (type == FLAG_TYPE.FLAG) ? HUECOLORFLAGMAXVALUE : HUECOLORMAXVALUE;
		float shift = (maxHue <= 0f) ? 0f : GetHueColorValue(name) / maxHue;
		Texture2D colored = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
		for (int y = 0; y < texture.height; y++)
		{
			for (int x = 0; x < texture.width; x++)
			{
				Color pixel = texture.GetPixel(x, y);
				float h, s, v;
				Color.RGBToHSV(pixel, out h, out s, out v);
				Color shifted = Color.HSVToRGB(Mathf.Repeat(h + shift, 1f), s, v);
				shifted.a = pixel.a;
				colored.SetPixel(x, y, shifted);
			}
		}
		colored.Apply();
		colored.name = name;
		return colored;
	}

	private Material CreateFlagMaterial(Texture2D flag, int flagHue, Texture2D pattern, int patternHue, Texture2D edge, int edgeHue)
	{
		Material material = new Material(Shader.Find(SHADER_NAME));
		if (flag != null)
		{
			material.SetTexture("_BgTex", flag);
			material.SetFloat("_BgHue", (float)flagHue);
		}
		if (pattern != null)
		{
			material.SetTexture("_MarkTex", pattern);
			material.SetFloat("_MarkHue", (float)patternHue);
		}
		if (edge != null)
		{
			material.SetTexture("_EdgeTex", edge);
			material.SetFloat("_EdgeHue", (float)edgeHue);
			material.SetFloat("_EdgeLock", 1f);
		}
		else
		{
			material.SetFloat("_EdgeLock", 0f);
		}
		return material;
	}

	/// <summary>
	/// The material drawing a set flag; null when its flag or pattern texture is missing.
	/// </summary>
	private Material CreateFlagMaterial(GUILD_FLAG_INFO info)
	{
		Texture2D flag = null;
		Texture2D pattern = null;
		Texture2D edge = null;
		GetFlagTextureInfo(info, ref flag, ref pattern, ref edge);
		if (flag == null || pattern == null)
		{
			return null;
		}
		return CreateFlagMaterial(flag, info.FlagHue, pattern, info.PatternHue, edge, info.EdgeHue);
	}

	private Material CreateBasicMaterial()
	{
		Texture2D flag = null;
		Texture2D pattern = null;
		Texture2D edge = null;
		SetBasicFlagTexture(ref flag, ref pattern, ref edge);
		if (flag == null || pattern == null)
		{
			return null;
		}
		return CreateFlagMaterial(flag, GetHueColorValue(flag.name), pattern, GetHueColorValue(pattern.name), edge, (edge == null) ? 0 : GetHueColorValue(edge.name));
	}

	private bool DrawFlag(Material material, UITexture target)
	{
		if (material == null || target == null)
		{
			return false;
		}
		target.mainTexture = new Texture2D((int)WIDTH, (int)HIGHT, TextureFormat.RGBA32, false, true);
		target.material = material;
		return true;
	}

	private bool DrawFlag(Material material, UnityForms.DrawTexture target)
	{
		if (material == null || target == null)
		{
			return false;
		}
		target.SetTexture(new Texture2D((int)WIDTH, (int)HIGHT, TextureFormat.RGBA32, false, true));
		target.SetMaterial(material);
		return true;
	}

	/// <summary>
	/// Draws a guild's flag; false when it cannot be drawn.
	/// </summary>
	public bool SetGuildFlag(GUILD_FLAG_INFO info, UITexture target)
	{
		return DrawFlag(CreateFlagMaterial(info), target);
	}

	public bool SetGuildFlag(GUILD_FLAG_INFO info, UnityForms.DrawTexture target)
	{
		return DrawFlag(CreateFlagMaterial(info), target);
	}

	public bool SetGuildFlagTex(GUILD_FLAG_INFO info, UITexture target)
	{
		return SetGuildFlag(info, target);
	}

	public bool SetGuildFlagTex(GUILD_FLAG_INFO info, UnityForms.DrawTexture target)
	{
		return SetGuildFlag(info, target);
	}

	public void CreateFlagTexture(GUILD_FLAG_INFO info, UITexture target)
	{
		SetGuildFlag(info, target);
	}

	/// <summary>
	/// Draws the basic flag; false when it cannot be drawn.
	/// </summary>
	public bool GetbasicTexture(UITexture target)
	{
		return DrawFlag(CreateBasicMaterial(), target);
	}

	public bool GetbasicTexture(UnityForms.DrawTexture target)
	{
		return DrawFlag(CreateBasicMaterial(), target);
	}

	/// <summary>
	/// Draws the flag a guild set; false while it has none.
	/// </summary>
	public bool GetGuilFlagTexture(long guildID, UITexture target)
	{
		GUILD_FLAG_INFO info = GetGuildFlag(guildID);
		return info != null && SetGuildFlag(info, target);
	}
}
