/*
 * Loads NPC territory records from a downloaded XML string into a dictionary keyed by idx, and
 * defines two row types that read table rows by column position. The manager is created lazily on
 * first GetInstance call. Load asks the bundle service for the text, registers the download
 * callback, and yields each frame until that callback sets the completion flag. The callback
 * splits the text into elements, deserializes each into a BASE_NPC_TERRITORY, and keeps only the
 * first record seen for each idx. GetInfo, GetKey and GetHash then read the same dictionary.
 */
using System.Collections.Generic;
using UnityForms;
using Protocol;

public class BASE_NPC_TERRITORY
{
    public long idx;
    public int castle_id;
    public int level;
    public string name = string.Empty;
    public string owner_name = string.Empty;
    public string castle_name = string.Empty;
}

public class BASE_NPC_TERRITORY_Manager
{
    private static BASE_NPC_TERRITORY_Manager Instance = null;

    public static BASE_NPC_TERRITORY_Manager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new BASE_NPC_TERRITORY_Manager();
        }
        return Instance;
    }

    /// <summary>
    /// The int argument widens to the long key, so any int kind can be looked up; a missing key
    /// gives null rather than throwing.
    /// </summary>
    public BASE_NPC_TERRITORY GetInfo(int _Kind)
    {
        if (InfoHash.ContainsKey(_Kind))
        {
            return InfoHash[_Kind];
        }
        return null;
    }

    /// <summary>
    /// Yields keys boxed as long through a non-generic enumerable; adding to the dictionary while
    /// this is being enumerated makes the enumerator throw.
    /// </summary>
    public System.Collections.IEnumerable GetKey()
    {
        foreach (long key in InfoHash.Keys)
        {
            yield return key;
        }
    }

    /// <summary>
    /// Returns the live dictionary itself, so callers see later additions and any change they make
    /// alters the manager's data.
    /// </summary>
    public Dictionary<long, BASE_NPC_TERRITORY> GetHash()
    {
        return InfoHash;
    }

    void _DownlaodCompleteCallbak(TsBundle.IDownloadedItem wItem, object obj)
    {
        // 파일이 성공적으로 읽혀졌으면
        if (wItem.isSuccess)
        {
            string source = (string)wItem.safeString;
            System.Type oriType = typeof(BASE_NPC_TERRITORY);
            // Cuts the downloaded text into one string per serialized element of the given type,
            // each deserialized separately below.
            string[] IconSplit = NrXmlSerializer.Split(source, oriType);
            // element를 클래스 타입으로 변환해서 buffer에 저장.
            try
            {
                foreach (string element in IconSplit)
                {
                    BASE_NPC_TERRITORY info = (BASE_NPC_TERRITORY)NrXmlSerializer.DeserializeObject(element, oriType);
                    // A later element with an idx already present is dropped silently, so the
                    // first occurrence in the file wins.
                    if (!InfoHash.ContainsKey(info.idx))
                    {
                        InfoHash.Add(info.idx, info);
                    }
                }
            }
            catch (System.Exception e)
            {
                // An exception ends the whole loop; records added before it stay, and the count
                // logged shows how many got in.
                TsLog.Log(e);
                TsLog.Log(InfoHash.Count);
            }
        }
        else
        {
            // 실패시 실패 로그를 띄움
            TsLog.Log("WWWInfo.error => {0}", GetType());
        }

        // Set on both the success and failure paths, which is what lets the wait loop in Load
        // finish either way.
        m_bLoadComplete = true;
    }

    public System.Collections.IEnumerator Load(string _URLPath)
    {
        // With no bundle item the coroutine ends at once without touching the flag, so
        // ISLoadComplete keeps its previous value.
        TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(_URLPath);
        if (null == item)
            yield break;

        item.SetItemType(TsBundle.ItemType.USER_STRING);
        item.SetCallback(_DownlaodCompleteCallbak, null);

        // Cleared before the request so a true left from an earlier load cannot end the wait loop
        // early.
        m_bLoadComplete = false;
        TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME);

        // Yields once per frame until the download callback flips the flag.
        while(!m_bLoadComplete)
            yield return true;
    }

    private bool m_bLoadComplete = false;
    public bool ISLoadComplete()
    {
        return m_bLoadComplete;
    }

    private Dictionary<long, BASE_NPC_TERRITORY> InfoHash = new Dictionary<long, BASE_NPC_TERRITORY>();
} // BASE_NPC_TERRITORY_Manager

//-------------------------------
public class BASE_RESTRICTION_INFO
{
    public int i32TYPE_UNIQUE; // 적용 type
    public int i32TIME_minute; // 제한시간
    public int function; // 적용기능

    public string strREASON = string.Empty;

    public string strLang_Type = string.Empty;

    public string strLang_Idx = string.Empty;

    public BASE_RESTRICTION_INFO()
    {
    }

    /// <summary>
    /// Column order differs from field order: 0 type, 1 reason, 2 lang type, 3 lang idx, 4 minutes,
    /// 5 function.
    /// </summary>
    public void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        int columncount = 0;

        tsRow.GetColumn(columncount++, out i32TYPE_UNIQUE);
        tsRow.GetColumn(columncount++, out strREASON);
        tsRow.GetColumn(columncount++, out strLang_Type); // string
        tsRow.GetColumn(columncount++, out strLang_Idx); // string
        tsRow.GetColumn(columncount++, out i32TIME_minute);
        tsRow.GetColumn(columncount++, out function);
    }
}

public class BASE_RESTRICTION_DOMAIN_INFO
{
    public int kind;
    public string domain;

    public BASE_RESTRICTION_DOMAIN_INFO()
    {
    }

    public void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        int columncount = 0;

        tsRow.GetColumn(columncount++, out kind);
        // Column 1 is skipped, so domain comes from column 2.
        columncount++;
        tsRow.GetColumn(columncount++, out domain);
    }
}
