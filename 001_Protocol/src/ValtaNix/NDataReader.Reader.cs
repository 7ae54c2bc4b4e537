using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ValtaNix
{
    /// <summary>
    /// Reads the game's table text: lines grouped under "[Section]" headers, each line a row whose
    /// columns are separated by tabs. Rows written before any header belong to an unnamed first
    /// section. Enumerating the reader gives the rows of the current section, which is the first
    /// one after a load and the one named in the last BeginSection.
    /// </summary>
    public class NDataReader : IEnumerable
    {
        /// <summary>
        /// One line of a table: its columns as text, read back typed by position.
        /// </summary>
        public class Row
        {
            private readonly string[] m_columns;

            public Row(string[] columns)
            {
                m_columns = columns;
            }

            /// <summary>
            /// A row of no columns, for a caller that fills it in by ref.
            /// </summary>
            public Row() : this(new string[0])
            {
            }

            /// <summary>
            /// The text of a column; an empty string past the last column.
            /// </summary>
            public string GetColumn(int index)
            {
                if (index < 0 || index >= m_columns.Length)
                    return string.Empty;
                return m_columns[index];
            }

            public void GetColumn(int index, out string value)
            {
                value = GetColumn(index);
            }

            // Numbers that are missing or do not parse read as 0, as an empty cell does.
            public void GetColumn(int index, out int value)
            {
                value = (int)ToLong(GetColumn(index));
            }

            public void GetColumn(int index, out uint value)
            {
                value = (uint)ToLong(GetColumn(index));
            }

            public void GetColumn(int index, out long value)
            {
                value = ToLong(GetColumn(index));
            }

            public void GetColumn(int index, out ulong value)
            {
                ulong.TryParse(GetColumn(index).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }

            public void GetColumn(int index, out short value)
            {
                value = (short)ToLong(GetColumn(index));
            }

            public void GetColumn(int index, out ushort value)
            {
                value = (ushort)ToLong(GetColumn(index));
            }

            public void GetColumn(int index, out byte value)
            {
                value = (byte)ToLong(GetColumn(index));
            }

            public void GetColumn(int index, out sbyte value)
            {
                value = (sbyte)ToLong(GetColumn(index));
            }

            public void GetColumn(int index, out float value)
            {
                value = (float)ToDouble(GetColumn(index));
            }

            public void GetColumn(int index, out double value)
            {
                value = ToDouble(GetColumn(index));
            }

            /// <summary>
            /// "1", "true" (any case) and any other non-zero number read as true.
            /// </summary>
            public void GetColumn(int index, out bool value)
            {
                string text = GetColumn(index).Trim();
                bool parsed;
                if (bool.TryParse(text, out parsed))
                    value = parsed;
                else
                    value = ToDouble(text) != 0.0;
            }

            private static long ToLong(string text)
            {
                text = text.Trim();
                long value;
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    return value;
                // A cell written as a decimal ("3.0") still gives its whole part.
                return (long)ToDouble(text);
            }

            private static double ToDouble(string text)
            {
                double value;
                double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                return value;
            }
        }

        /// <summary>
        /// When set, GetFileString first looks for the file stored under the MD5 name of its path
        /// (see GetMD5), in the same folder.
        /// </summary>
        public bool UseFileNameEncryption = false;

        private readonly List<NDataSection> m_sections = new List<NDataSection>();
        private int m_curSection = 0;

        /// <summary>
        /// Reads the file at strPath and parses it. False when it cannot be read or holds no rows.
        /// </summary>
        public bool Load(string strPath)
        {
            return LoadFrom(GetFileString(strPath));
        }

        /// <summary>
        /// Parses table text. False for null or empty text.
        /// </summary>
        public bool LoadFrom(string context)
        {
            m_sections.Clear();
            m_curSection = 0;

            if (string.IsNullOrEmpty(context))
                return false;

            NDataSection section = null;
            using (StringReader reader = new StringReader(context))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                        continue;

                    string trimmed = line.Trim();
                    if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
                    {
                        section = new NDataSection(trimmed.Substring(1, trimmed.Length - 2));
                        m_sections.Add(section);
                        continue;
                    }

                    if (section == null)
                    {
                        section = new NDataSection(string.Empty);
                        m_sections.Add(section);
                    }
                    section.AddRow(new Row(line.Split('\t')));
                }
            }

            return m_sections.Count > 0;
        }

        /// <summary>
        /// The whole text of a file, or an empty string when it is missing.
        /// </summary>
        public string GetFileString(string strPath)
        {
            if (string.IsNullOrEmpty(strPath))
                return string.Empty;

            if (UseFileNameEncryption)
            {
                string dir = Path.GetDirectoryName(strPath);
                string hashed = Path.Combine(dir ?? string.Empty, GetMD5(strPath));
                if (File.Exists(hashed))
                    return File.ReadAllText(hashed, Encoding.UTF8);
            }

            if (!File.Exists(strPath))
                return string.Empty;
            return File.ReadAllText(strPath, Encoding.UTF8);
        }

        /// <summary>
        /// The MD5 of a text (UTF-8) as 32 lower-case hex digits.
        /// </summary>
        public static string GetMD5(string strText)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(strText ?? string.Empty));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Makes the named section current. The name may be written with or without its brackets
        /// and in any case. False, and no current section, when it is missing.
        /// </summary>
        public bool BeginSection(string strSectionName)
        {
            m_curSection = IndexOf(strSectionName);
            return m_curSection >= 0;
        }

        public NDataSection GetFirstSection()
        {
            m_curSection = 0;
            return Current();
        }

        public NDataSection GetNextSection()
        {
            if (m_curSection >= 0 && m_curSection < m_sections.Count)
                m_curSection++;
            return Current();
        }

        public NDataSection this[string strSectionName]
        {
            get
            {
                int index = IndexOf(strSectionName);
                return index >= 0 ? m_sections[index] : null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            NDataSection section = Current();
            if (section == null)
                return new Row[0].GetEnumerator();
            return section.GetEnumerator();
        }

        private NDataSection Current()
        {
            if (m_curSection < 0 || m_curSection >= m_sections.Count)
                return null;
            return m_sections[m_curSection];
        }

        private int IndexOf(string strSectionName)
        {
            string name = (strSectionName ?? string.Empty).Trim();
            if (name.StartsWith("[") && name.EndsWith("]") && name.Length >= 2)
                name = name.Substring(1, name.Length - 2);

            for (int i = 0; i < m_sections.Count; i++)
            {
                if (string.Equals(m_sections[i].SectionName, name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
