using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The graphics quality the game runs at: the level the hardware allows (NrHardwareIndex), the
/// effects that level allows, and a setting of the scene's own applied after it (the territory's
/// plunder environment).
/// </summary>
public class TsQualityManager : ITsDebugQualityManager
{
	/// <summary>The hardware's level, 0 (weakest) to 4, as NrHardwareIndex measures it.</summary>
	public enum Level
	{
		LEVEL0 = 0,
		LEVEL1,
		LEVEL2,
		LEVEL3,
		LEVEL4,
	}

	/// <summary>The quality level the game runs at.</summary>
	public enum LEVEL
	{
		LEV0 = 0,
		LEV1,
		LEV2,
		LEV3,
		LEV4,
	}

	private class GameQuality : ITsGameQuality
	{
		public bool DepthOfField { get; set; }
		public bool Bloom { get; set; }
	}

	private static TsQualityManager s_Instance = null;

	public static TsQualityManager Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new TsQualityManager();
			return s_Instance;
		}
	}

	private LEVEL m_eCurrLevel;
	private GameQuality m_CurrQuality = new GameQuality();
	private Action m_CustomSetting = null;

	private TsQualityManager()
	{
		SetLevel((LEVEL)(int)NrHardwareIndex.GetOptimizedQualityLevel());
	}

	public LEVEL CurrLevel
	{
		get { return m_eCurrLevel; }
	}

	public ITsGameQuality CurrQuality
	{
		get { return m_CurrQuality; }
	}

	/// <summary>Bloom from level 2 up, depth of field from level 3 up.</summary>
	public void SetLevel(LEVEL eLevel)
	{
		m_eCurrLevel = eLevel;
		m_CurrQuality.Bloom = eLevel >= LEVEL.LEV2;
		m_CurrQuality.DepthOfField = eLevel >= LEVEL.LEV3;
		if (m_CustomSetting != null)
			m_CustomSetting();
	}

	/// <summary>The scene's own setting, run now and after every change of level; null takes it away.</summary>
	public void SetCustomSetting(Action customSetting)
	{
		m_CustomSetting = customSetting;
		if (m_CustomSetting != null)
			m_CustomSetting();
	}

	#region ITsDebugQualityManager
	public bool EnableCollectShader { get; set; }

	/// <summary>The shaders the scene's renderers use, when collecting is on.</summary>
	public void GetShaderList(out StringBuilder report)
	{
		report = new StringBuilder();
		if (!EnableCollectShader)
			return;

		SortedSet<string> shaders = new SortedSet<string>();
		foreach (Renderer renderer in UnityEngine.Object.FindObjectsOfType<Renderer>())
		{
			foreach (Material material in renderer.sharedMaterials)
			{
				if (material != null && material.shader != null)
					shaders.Add(material.shader.name);
			}
		}
		foreach (string shader in shaders)
			report.AppendLine(shader);
	}
	#endregion
}
