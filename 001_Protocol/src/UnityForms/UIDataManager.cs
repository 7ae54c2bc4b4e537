using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// The UI's own data: Init (FormsManager's first use) reads the image table (Resources
    /// UIBase/UIImageInfo) into UIImageInfoManager; GetString joins text pieces, such as a colour
    /// code and a name.
    /// </summary>
    public class UIDataManager : NrTSingleton<UIDataManager>
    {
        public const string IMAGE_TABLE_PATH = "UIBase/UIImageInfo";

        private bool m_bInit = false;
        private readonly StringBuilder m_Builder = new StringBuilder();

        private UIDataManager()
        {
        }

        /// <summary>
        /// Reads the image table once. A line is: key, material, x, y, width, height, and, when
        /// given, the button count, the tile mode and the pattern flag, separated by tabs; '#'
        /// starts a comment line.
        /// </summary>
        public bool Init()
        {
            if (m_bInit)
                return true;
            m_bInit = true;

            TextAsset table = Resources.Load(IMAGE_TABLE_PATH, typeof(TextAsset)) as TextAsset;
            if (table == null)
            {
                TsLog.LogWarning("UIDataManager: no image table " + IMAGE_TABLE_PATH, new object[0]);
                return false;
            }

            UIImageInfoManager images = NrTSingleton<UIImageInfoManager>.Instance;
            string[] lines = table.text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] cols = line.Split('\t');
                if (cols.Length < 6)
                {
                    TsLog.LogWarning("UIDataManager: " + IMAGE_TABLE_PATH + " line " + (i + 1) + " has " + cols.Length + " columns", new object[0]);
                    continue;
                }
                UIBaseInfoLoder info = new UIBaseInfoLoder();
                info.Material = cols[1].Trim();
                info.UVs = new Rect(Number(cols[2]), Number(cols[3]), Number(cols[4]), Number(cols[5]));
                if (cols.Length > 6)
                    info.ButtonCount = (int)Number(cols[6]);
                if (cols.Length > 7)
                    info.Tile = (SpriteTile.SPRITE_TILE_MODE)Enum.Parse(typeof(SpriteTile.SPRITE_TILE_MODE), cols[7].Trim(), true);
                if (cols.Length > 8)
                    info.Pattern = bool.Parse(cols[8].Trim());
                images.AddUIImageDictionary(cols[0].Trim(), info);
            }
            return true;
        }

        private static float Number(string text)
        {
            return float.Parse(text.Trim(), CultureInfo.InvariantCulture);
        }

        public string GetString(params string[] parts)
        {
            m_Builder.Length = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                m_Builder.Append(parts[i]);
            }
            return m_Builder.ToString();
        }
    }
}
