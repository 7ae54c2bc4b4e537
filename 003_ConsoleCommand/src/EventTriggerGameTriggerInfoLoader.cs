/*
 * Loads the event trigger table from a local file into a lazily created singleton. Creating the
 * instance reads the whole file and clears EventTriggerGameTriggerInfo. It then parses the text
 * through BASE_EVENTTRIGGER_MANAGER and only after that calls EventTriggerGameTriggerInfo.Load, so
 * parsing must finish before that load.
 */
using System;
using UnityEngine;
using System.IO;
using TsBundle;

public class EventTriggerGameTriggerInfoLoader
{
    public EventTriggerGameTriggerInfoLoader()
    {
        LoadEventTriggerInfo();
    }
    private static EventTriggerGameTriggerInfoLoader _Instance = null;
    private static string _FilePath = string.Empty;
    public static EventTriggerGameTriggerInfoLoader Instance { get { return GetInstance(); } }

    /// <summary>
    /// The first access builds the loader, and building it loads the file immediately.
    /// </summary>
    private static EventTriggerGameTriggerInfoLoader GetInstance()
    {
        if (_Instance == null)
            _Instance = new EventTriggerGameTriggerInfoLoader();

        return _Instance;
    }

    public static string FilePath
    {
        get
        {
            if (string.IsNullOrEmpty(_FilePath))
            {
                _FilePath = string.Format("{0}xml/{1}.valdatec", Option.GetProtocolRootPath(TsBundle.Protocol.FILE), CDefinePath.EventTriggerInfoURL);
                _FilePath = _FilePath.Substring("file://".Length, _FilePath.Length - "file://".Length);
                _FilePath = _FilePath.Replace('\\', '/');
            }

            return _FilePath;
        }
    }

    public void LoadEventTriggerInfo()
    {
        // Cleared first so a reload does not keep entries from an earlier load.
        EventTriggerGameTriggerInfo.Instance.Clear();

        string sBuffer = string.Empty;

        using (System.IO.StreamReader reader = new System.IO.StreamReader(FilePath))
        {
            sBuffer = reader.ReadToEnd();
        }

        NrTableBase cTable = new BASE_EVENTTRIGGER_MANAGER(FilePath);

        cTable.LoadFromTableContext(sBuffer);

        EventTriggerGameTriggerInfo.Instance.Load();
    }
}
