using System;
using System.Collections;
using System.Collections.Generic;

namespace ValtaNix
{
    /// <summary>
    /// The rows under one "[Name]" header of a table text.
    /// </summary>
    public class NDataSection : IEnumerable
    {
        private readonly List<NDataReader.Row> m_rows = new List<NDataReader.Row>();

        public NDataSection(string strSectionName)
        {
            SectionName = strSectionName;
        }

        /// <summary>
        /// The name without its brackets.
        /// </summary>
        public string SectionName { get; private set; }

        public void AddRow(NDataReader.Row row)
        {
            m_rows.Add(row);
        }

        /// <summary>
        /// The second column of the first row whose first column is strKey (any case), so a
        /// "key, value" section reads like a list of settings. Null when no row has the key.
        /// </summary>
        public object this[string strKey]
        {
            get
            {
                foreach (NDataReader.Row row in m_rows)
                {
                    if (string.Equals(row.GetColumn(0).Trim(), strKey, StringComparison.OrdinalIgnoreCase))
                        return row.GetColumn(1).Trim();
                }
                return null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_rows.GetEnumerator();
        }
    }
}
