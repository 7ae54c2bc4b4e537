using System.Collections.Generic;

namespace ValtaNix
{
    /// <summary>
    /// The texts of one group (one text file), by text key.
    /// </summary>
    public class NTextGroup
    {
        public NTextGroup(string strGroupKey)
        {
            GroupKey = strGroupKey;
            Dic = new Dictionary<string, string>();
            FilePath = string.Empty;
        }

        public string GroupKey { get; private set; }

        public Dictionary<string, string> Dic { get; private set; }

        /// <summary>
        /// The file the group loads from; empty for a group filled from a text given in code.
        /// </summary>
        public string FilePath;

        /// <summary>
        /// Set once the group's file has been read (or its text given).
        /// </summary>
        public bool Loaded;
    }
}
