/*
 * A coroutine loader that waits, one frame at a time, until the start flag is set. It then loads
 * the world map attribute data and the road point data in that order, skipping any set that
 * already reports complete, and sets LoadCompleta once both steps have run.
 */
using System.Collections;
using UnityEngine;

public class LoadWorldData : MonoBehaviour
{
	public bool LoadCompleta;
	public bool start = true;
	static LoadWorldData Client = null;
	
	public static LoadWorldData GetClient ()
	{
		return Client;
	}
	
	public IEnumerator Start ()
	{
		bool loop = true;
		while (loop) {
			if (start) {
				if (!MapAttr_Move.GetInstance().IS_Complete()) {
					// Each load is awaited as a nested coroutine, so the road point load begins
					// only after the map attribute load has finished.
					yield return StartCoroutine (MapAttr_Move.GetInstance().Load (CDefinePath.WorldMapAttrURL));
				}
						
				if (!GxRoadPointManager.GetInstance().IS_Complete()) {
					yield return StartCoroutine (GxRoadPointManager.GetInstance().Load (CDefinePath.WorldRPPathURL));	
				}
				loop = false;
			} else {
				// Yielding 0 waits one frame before the start flag is checked again.
				yield return 0;	
			}
		}
		LoadCompleta = true;	
	}
	
	// Update is called once per frame
	public void Update ()
	{
	}
}
