/*
 * Picks a quality level from 0 to 4 by counting how many screen-area-scaled thresholds the GPU
 * fill rate exceeds; the static method builds an instance, whose constructor runs Init, and reads
 * the result.
 */
using UnityEngine;
class NrHardwareIndex
{
	public TsQualityManager.Level HardwareLevel
	{
		get {
			return m_QualityLevel;
		}
	}
	TsQualityManager.Level m_QualityLevel;
	public static TsQualityManager.Level GetOptimizedQualityLevel()
	{
		NrHardwareIndex qualityLevel = new NrHardwareIndex();
		return qualityLevel.HardwareLevel;
	}
	public NrHardwareIndex()
	{
		Init();
	}
	void Init()
	{
		int computeKernel	= SystemInfo.graphicsShaderLevel;
		int fillrate			= SystemInfo.graphicsPixelFillrate;
		int memory			= SystemInfo.graphicsMemorySize;
		int cpucount			= SystemInfo.processorCount;

		// A negative fill rate is replaced by an estimate: shader level 30, four CPUs and 512 MB
		// give 3000*2*2 = 12000.
		if (fillrate < 0)
		{
			if (computeKernel < 30)
			{
				fillrate = 2000;
			}
			else
			{
				fillrate = 3000;
			}

			if (cpucount >= 6)
			{
				fillrate *= 3;
			}
			else if (cpucount >= 3)
			{
				fillrate *= 2;
			}

			if (memory >= 512)
			{
				fillrate *= 2;
			}
			else if (memory <= 128)
			{
				fillrate /= 2;
			}
		}

		int ww = Screen.width;
		int wh = Screen.height;

		float standard_computekernel = (float)((ww * wh + 120000) * 3e-05);
		float[] standard_index0ms = {
									24,
									40,
									100,
									130,
									200,
		};

		int qualitylevel = 0;
		// At 1280x720 the base is 30.648, so 12000 beats all five thresholds and gives 5, which is
		// clamped to 4 below.
		for (; qualitylevel < standard_index0ms.Length && fillrate > standard_computekernel * standard_index0ms[qualitylevel]; ++qualitylevel)
		{}
		if (memory <= 128) qualitylevel = 0;

		m_QualityLevel = (TsQualityManager.Level)Mathf.Clamp(qualitylevel, 0, 4);
	}
}
