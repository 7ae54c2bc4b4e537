using System.Collections.Generic;

namespace UnityForms
{
    /// <summary>
    /// The images of the UI by key (e.g. "Win_I_Star"): where each is found in its material.
    /// UIDataManager fills it from the image table.
    /// </summary>
    public class UIImageInfoManager : NrTSingleton<UIImageInfoManager>
    {
        private readonly Dictionary<string, UIBaseInfoLoder> m_Images = new Dictionary<string, UIBaseInfoLoder>();

        private UIImageInfoManager()
        {
        }

        public int Count
        {
            get { return m_Images.Count; }
        }

        public void AddUIImageDictionary(string key, UIBaseInfoLoder info)
        {
            if (string.IsNullOrEmpty(key) || info == null)
                return;
            m_Images[key] = info;
        }

        public void Clear()
        {
            m_Images.Clear();
        }

        /// <summary>
        /// The image of the key, or null when the table has none.
        /// </summary>
        public UIBaseInfoLoder FindUIImageDictionary(string key)
        {
            UIBaseInfoLoder info;
            if (key != null && m_Images.TryGetValue(key, out info))
            {
                return info;
            }
            return null;
        }

        /// <summary>
        /// Copies the image of the key into loader (made when null); false, and loader as it was,
        /// when the table has none.
        /// </summary>
        public bool FindUIImageDictionary(string key, ref UIBaseInfoLoder loader)
        {
            UIBaseInfoLoder info = FindUIImageDictionary(key);
            if (info == null)
                return false;
            if (loader == null)
                loader = new UIBaseInfoLoder();
            loader.Set(info);
            return true;
        }
    }
}
