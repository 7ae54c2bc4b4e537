using System;
using System.Collections.Generic;

namespace ValtaNix
{
    /// <summary>
    /// Keeps the game's texts in named groups (group names in any case) and answers look-ups by
    /// group and text key. A group's file holds one text a row: the key in the first column and
    /// the text in the second, under "[Table]" (or in the file's first section).
    ///
    /// The first manager made is the shared Instance, so the one NrTextMgr makes at start-up is
    /// also the one TableText and the text tables fill and read.
    /// </summary>
    public class NTextManager
    {
        private static NTextManager s_instance = null;

        public static NTextManager Instance
        {
            get
            {
                if (s_instance == null)
                    new NTextManager();
                return s_instance;
            }
        }

        /// <summary>
        /// Reads the group files named in a group list.
        /// </summary>
        public IContextLoader _contextLoader = new ContextLoader.AtFile();

        private readonly Dictionary<string, NTextGroup> m_groups = new Dictionary<string, NTextGroup>(StringComparer.OrdinalIgnoreCase);
        private delegateOutput m_output = null;

        public NTextManager()
        {
            if (s_instance == null)
                s_instance = this;
        }

        public int GroupCount
        {
            get { return m_groups.Count; }
        }

        /// <summary>
        /// Load failures and texts asked for but missing are reported here.
        /// </summary>
        public void OutputdelegateConnect(delegateOutput output)
        {
            m_output = output;
        }

        /// <summary>
        /// Adds an empty group. An existing group keeps its texts unless bClear is set.
        /// </summary>
        public NTextGroup RegistTextGroup(string strGroupKey, bool bClear = false)
        {
            NTextGroup group;
            if (!m_groups.TryGetValue(strGroupKey, out group))
            {
                group = new NTextGroup(strGroupKey);
                m_groups.Add(strGroupKey, group);
            }
            else if (bClear)
            {
                group.Dic.Clear();
            }
            return group;
        }

        public NTextGroup GetTextGroup(string strGroupKey)
        {
            NTextGroup group;
            if (string.IsNullOrEmpty(strGroupKey) || !m_groups.TryGetValue(strGroupKey, out group))
                return null;
            return group;
        }

        /// <summary>
        /// Adds one text to a group, registering the group when it is new. A repeated key takes
        /// the later text.
        /// </summary>
        public void SetText(string strGroupKey, string strTextKey, string strText)
        {
            NTextGroup group = RegistTextGroup(strGroupKey);
            group.Loaded = true;
            group.Dic[strTextKey] = strText;
        }

        /// <summary>
        /// Fills a group from the text of a group file.
        /// </summary>
        public bool LoadTextGroupFromContext(string strGroupKey, string strContext)
        {
            NDataReader reader = new NDataReader();
            if (!reader.LoadFrom(strContext))
            {
                Output(string.Format("NTextManager: group {0} has no text", strGroupKey));
                return false;
            }

            if (!reader.BeginSection("[Table]"))
                reader.GetFirstSection();

            NTextGroup group = RegistTextGroup(strGroupKey);
            foreach (NDataReader.Row row in reader)
            {
                string key = row.GetColumn(0).Trim();
                if (key.Length > 0)
                    group.Dic[key] = row.GetColumn(1);
            }
            group.Loaded = true;
            return true;
        }

        /// <summary>
        /// Loads the group file strPath + strFileName through the loader, remembering the path for
        /// Reload. With bEncryptedFileName the file is looked for under its MD5 name first.
        /// </summary>
        public bool LoadTextGroup(string strGroupKey, string strFileName, string strPath, bool bEncryptedFileName)
        {
            NTextGroup group = RegistTextGroup(strGroupKey);
            group.FilePath = (strPath ?? string.Empty) + strFileName;

            string context;
            if (bEncryptedFileName)
            {
                NDataReader reader = new NDataReader();
                reader.UseFileNameEncryption = true;
                context = reader.GetFileString(group.FilePath);
            }
            else if (!_contextLoader.Load(group.FilePath, out context))
            {
                context = string.Empty;
            }

            if (string.IsNullOrEmpty(context))
            {
                Output(string.Format("NTextManager: cannot read {0}", group.FilePath));
                return false;
            }
            return LoadTextGroupFromContext(strGroupKey, context);
        }

        /// <summary>
        /// Reads a group list: one group a row, its name and then its file path under strRootPath.
        /// Each group is registered; with bLoadNow its file is read at once, otherwise on the first
        /// look-up in it.
        /// </summary>
        public void LoadFromGroupListContext(string strContext, string strRootPath, bool bLoadNow = true)
        {
            NDataReader reader = new NDataReader();
            if (!reader.LoadFrom(strContext))
            {
                Output("NTextManager: empty group list");
                return;
            }

            if (!reader.BeginSection("[Table]"))
                reader.GetFirstSection();

            foreach (NDataReader.Row row in reader)
            {
                string groupKey = row.GetColumn(0).Trim();
                if (groupKey.Length == 0)
                    continue;

                NTextGroup group = RegistTextGroup(groupKey);
                group.FilePath = (strRootPath ?? string.Empty) + row.GetColumn(1).Trim();
                group.Loaded = false;
                if (bLoadNow)
                    LoadGroupFile(group);
            }
        }

        /// <summary>
        /// Reads every group that came from a file again.
        /// </summary>
        public void Reload()
        {
            foreach (NTextGroup group in m_groups.Values)
            {
                if (!string.IsNullOrEmpty(group.FilePath))
                    LoadGroupFile(group);
            }
        }

        /// <summary>
        /// True for a "Group:Key" text whose group holds the key.
        /// </summary>
        public bool IsTextOneKey(string str)
        {
            string groupKey, textKey;
            if (!SplitOneKey(str, out groupKey, out textKey))
                return false;
            NTextGroup group = GetLoadedGroup(groupKey);
            return group != null && group.Dic.ContainsKey(textKey);
        }

        /// <summary>
        /// The text for a "Group:Key" string; a string that is not such a key comes back as it is.
        /// </summary>
        public string GetText(string str)
        {
            string groupKey, textKey;
            if (!SplitOneKey(str, out groupKey, out textKey) || GetTextGroup(groupKey) == null)
                return str;
            return GetText(groupKey, textKey);
        }

        public string GetText(string strGroupKey, int i32TextKey)
        {
            return GetText(strGroupKey, i32TextKey.ToString());
        }

        /// <summary>
        /// The text, or an empty string when the group or the key is missing.
        /// </summary>
        public string GetText(string strGroupKey, string strTextKey)
        {
            return GetText(strGroupKey, strTextKey, string.Empty);
        }

        /// <summary>
        /// The text, or strSrcText when the group or the key is missing.
        /// </summary>
        public string GetText(string strGroupKey, string strTextKey, string strSrcText)
        {
            NTextGroup group = GetLoadedGroup(strGroupKey);
            string text;
            if (group != null && strTextKey != null && group.Dic.TryGetValue(strTextKey, out text))
                return text;

            Output(string.Format("NTextManager: no text {0}:{1}", strGroupKey, strTextKey));
            return strSrcText;
        }

        private NTextGroup GetLoadedGroup(string strGroupKey)
        {
            NTextGroup group = GetTextGroup(strGroupKey);
            if (group != null && !group.Loaded && !string.IsNullOrEmpty(group.FilePath))
                LoadGroupFile(group);
            return group;
        }

        private bool LoadGroupFile(NTextGroup group)
        {
            string context;
            if (!_contextLoader.Load(group.FilePath, out context))
            {
                Output(string.Format("NTextManager: cannot read {0}", group.FilePath));
                group.Loaded = true;
                return false;
            }
            return LoadTextGroupFromContext(group.GroupKey, context);
        }

        private static bool SplitOneKey(string str, out string groupKey, out string textKey)
        {
            groupKey = textKey = null;
            if (string.IsNullOrEmpty(str))
                return false;
            int colon = str.IndexOf(':');
            if (colon <= 0 || colon == str.Length - 1)
                return false;
            groupKey = str.Substring(0, colon);
            textKey = str.Substring(colon + 1);
            return true;
        }

        private void Output(string msg)
        {
            if (m_output != null)
                m_output(msg);
        }
    }
}
