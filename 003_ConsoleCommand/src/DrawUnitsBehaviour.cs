using UnityEngine;
using System.Collections;

public class DrawUnitsBehaviour : MonoBehaviour
{
    /// <summary>
    /// These flags are static, so they are shared across every instance and scene.
    /// </summary>
    public static bool RecvWorldData = false;
    public static bool isDoing = false;
    public static bool isReset = false;
    public static bool WorldDataShowEnd = false;
    
    public static readonly int DrawAsyncWaitCount = 10;

	public static DrawUnitsBehaviour instance;        //Static instance

    public static void SetDrawUnitsBehaviour()
    {

        // Reuses an existing holder object by name so repeated calls do not create duplicates.
        GameObject obj  = GameObject.Find("DrawUnitsBehaviour");
        if (obj == null)
        {
            obj = new GameObject("DrawUnitsBehaviour");            
            isDoing = false;
        }

        if (null == obj.transform.GetComponent<DrawUnitsBehaviour>())
        {
            // Adding the component runs Awake, which starts the first draw.
            obj.AddComponent<DrawUnitsBehaviour>();            
            
        }
    }

    void Awake() //Awake is always called before any Start functions
    {
        instance = this;
        StartProcess();
    }

    public static void Draw()
    {
        // With no instance yet, creating it starts the draw through Awake.
        if (instance == null)
        {
            SetDrawUnitsBehaviour();            
        }
        else
        {
            instance.StartProcess();
        }
    }

    public void StartProcess()
    {

        if (isDoing == false)
        {
            isDoing = true;
            WorldDataShowEnd = false;
           
            StartCoroutine(Process_ASync() );
        }
        else
        {
			
            // A call while drawing stops the running coroutine and starts another pass.
            ReStartProcess();
        }
    }

    public void ReStartProcess()
    {

		StopAllCoroutines();
        isDoing = false;
        StartProcess();
    }

    public IEnumerator Process_ASync()
    {
        // Waits one frame before drawing.
        yield return true;
        
        World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>((G_ID)G_ID.WORLD_MAIN_DLG);
        if (dlg != null)
        {
			
			// The first pass draws every unit; later passes go through DrawUnits_Async once one
			// has drawn them all (a pass stopped by a newer one has not).
			if (dlg.m_IsAllLoadingEnd == false)
			{
				yield return StartCoroutine( dlg.DrawUnitsAll_Async() );
			}
			else
			{
				yield return StartCoroutine( dlg.DrawUnits_Async() );
			}
        }

        // Cleared only after the draw coroutine finishes, so StartProcess can begin a new pass.
        WorldDataShowEnd = true;
        isDoing = false;       
    }
}
