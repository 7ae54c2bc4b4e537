/*
 * Loads the event trigger for a movie sequence and hands it to a new MoviePlay object. Start
 * requests the sequence's bundle with ReadXML as the download callback, then waits until the
 * download finishes and ReadXML has stored _Trigger. It then creates the MoviePlay, gives it the
 * file name and trigger, and destroys its own GameObject. Instance finds or creates the GameObject
 * that carries this component.
 */
using System.Collections;
using UnityEngine;

public class GameMovieHelper : MonoBehaviour
{
    private EventTrigger _Trigger;
    public MoviePlay Player;

    public string MovieSequcenFile = string.Empty;
    public int SelectIndex = 0;

    private static GameMovieHelper _Instance = null;

    public static GameMovieHelper Instance
    {
        get
        {
            if (_Instance == null)
            {

                // Looks the object up by the class name, so any GameObject with that name is
                // reused; a new one is created with the component already attached.
                GameObject _Obj = GameObject.Find(typeof(GameMovieHelper).Name);

                if (_Obj == null)
                {
                    _Obj = new GameObject(typeof(GameMovieHelper).Name, typeof(GameMovieHelper));
                }

                _Instance = _Obj.GetComponent<GameMovieHelper>();

            }

            return _Instance;
        }
    }

    IEnumerator Start()
    {
        string Ext = string.Empty;
        TsBundle.ItemType iType;
        if (CDefinePath.ms_bXMLBUNDLE)
        {
            iType = TsBundle.ItemType.TEXT;
            Ext = "xml";
        }
        else
        {
            iType = TsBundle.ItemType.ASSETBUNDLE;
            Ext = "assetbundle";
        }
        // Example: MovieSequcenFile "intro" with XML bundles gives
        // "bundle/gamedrama/mov/intro/intro.xml".
        string BundleName = string.Format("{0}/{1}/{1}.{2}", "bundle/gamedrama/mov", MovieSequcenFile, Ext);
        string url = BundleName;

        TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(url, null);
        wItem.SetItemType(iType);
        // The trigger type is passed as the callback parameter and used by ReadXML to build the
        // trigger objects.
        wItem.SetCallback(ReadXML, typeof(EventTrigger_GameMovie));
        TsImmortal.bundleService.RequestDownloadCoroutine(wItem, TsBundle.DownGroup.NORMAL, true);

        yield return true;

        while (!wItem.isCompleteAsyncOp)
        {
            yield return true;
        }

        // Polls each frame until ReadXML has set _Trigger; if it never does, the coroutine keeps
        // waiting.
        while (_Trigger == null)
        {
            yield return true;
        }


        GameObject goMovie = new GameObject(typeof(MoviePlay).Name);
        Player = goMovie.AddComponent<MoviePlay>();
        Player.FileName = MovieSequcenFile;

        Player.Trigger = _Trigger;

        UnityEngine.Object.Destroy(this.gameObject);

        yield return true;
    }

    void ReadXML(TsBundle.IDownloadedItem wItem, object kParmObj)
    {
        GameObject[] Triggers = null;
        if (wItem.canAccessString)
        {
            Triggers = EventTriggerXMLMaker.ReadXML(wItem.safeString, kParmObj as System.Type);
        }
        else if (wItem.canAccessAssetBundle)
        {
            Triggers = EventTriggerXMLMaker.ReadXML(wItem, null, kParmObj as System.Type); 
        }
        // Only the first created trigger object is used, and it starts disabled; MoviePlay
        // receives it through Player.Trigger.
        _Trigger = Triggers[0].GetComponent<EventTrigger>();
        _Trigger.enabled = false;
        
        return;
    }
}
