/*
 * Draws the world map's move-type units through a single coroutine on a GameObject that this class
 * creates if needed. Draw adds the object and component on first use, and Awake then starts a
 * pass. Later calls go to StartProcess on the stored instance. When a call comes in while isDoing
 * is true, the class sets isReset, stops the running pass and starts a new one. Process_ASync
 * waits one frame, runs the dialog's DrawUnitsMoveType_Async if the dialog exists, then sets
 * WorldDataShowEnd and clears isDoing.
 */
using UnityEngine;
using System.Collections;

public class DrawUnitsMoveTypeBehaviour : MonoBehaviour
{
    public static bool RecvWorldData = false;
    public static bool isDoing = false;
    public static bool isReset = false;
    public static bool WorldDataShowEnd = false;
    
    public static readonly int DrawAsyncWaitCount = 10;

	public static DrawUnitsMoveTypeBehaviour instance;        //Static instance

    public static void SetDrawUnitsMoveTypeBehaviour()
    {

        GameObject obj  = GameObject.Find("DrawUnitsMoveTypeBehaviour");
        if (obj == null)
        {
            obj = new GameObject("DrawUnitsMoveTypeBehaviour");
            isDoing = false;
        }

        if (null == obj.transform.GetComponent<DrawUnitsMoveTypeBehaviour>())
        {
            obj.AddComponent<DrawUnitsMoveTypeBehaviour>();            
            
        }
    }

    void Awake() //Awake is always called before any Start functions
    {
        instance = this;
        StartProcess();
    }

    public static void Draw()
    {
        if (instance == null)
        {
            SetDrawUnitsMoveTypeBehaviour();            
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
			
            // A call while drawing sets isReset, stops the running coroutine and starts another
            // pass.
            ReStartProcess();
        }
    }

    public void ReStartProcess()
    {

		isReset = true;
        // This also stops the dialog's DrawUnitsMoveType_Async, because it was started with this
        // component's StartCoroutine. The stopped Process_ASync never reaches its end, so isDoing
        // has to be cleared here or StartProcess would loop back into ReStartProcess.
        StopAllCoroutines();
        isDoing = false;
        StartProcess();
    }

    public IEnumerator Process_ASync()
    {
        // One frame passes before the dialog lookup and the draw.
        yield return true;
        
        World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>((G_ID)G_ID.WORLD_MAIN_DLG);
        if (dlg != null)
        {
			
			yield return StartCoroutine( dlg.DrawUnitsMoveType_Async() );
        }

        WorldDataShowEnd = true;
        isDoing = false;       

    }
}
