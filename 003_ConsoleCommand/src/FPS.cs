/*
 * Measures frames per second against real time, unaffected by Time.timeScale; GetFPS returns the
 * last result.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	public int x = 5; // Position x of QUAD
	public int y = 5; // Position y of the QUAD
	
	public float updateInterval = 0.5f;
	double lastInterval;
	float frames = 0;
	float fps;
    public bool m_bCharacterPositionUI = false;

	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if( timeNow > lastInterval + updateInterval )
		{
			// Averaged over each interval: 30 frames in 0.52 s gives about 57.7.
			fps = (float)(frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;
		}
	}

	public float GetFPS()
	{
		return fps;
	}
}
