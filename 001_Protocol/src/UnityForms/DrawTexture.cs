using System.Collections;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// An image control of a window: a texture, a UI image by key (UIImageInfoManager), or a
    /// picture loaded from the data folder. It can fade to and from black and turn about its
    /// centre.
    /// </summary>
    public class DrawTexture : AutoSpriteControlBase
    {
        /// <summary>
        /// Whether the control takes the size of the image it is given.
        /// </summary>
        public bool autoResize = true;
        /// <summary>
        /// The widest the control grows (0: no limit), e.g. a bar that fills to its frame's width.
        /// </summary>
        public float maxWidth;

        private UIBaseInfoLoder m_BaseInfoLoder;
        private string m_strTextureKey = string.Empty;
        private float m_fFadeFrom = -1f;
        private float m_fFadeTo;
        private float m_fFadeTime;
        private float m_fFadeElapsed;

        public static DrawTexture Create(string name, Vector3 pos)
        {
            return (DrawTexture)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(DrawTexture));
        }

        /// <summary>
        /// The UI image the control shows (null: none).
        /// </summary>
        public UIBaseInfoLoder BaseInfoLoderImage
        {
            get { return m_BaseInfoLoder; }
            set
            {
                m_BaseInfoLoder = value;
                if (value != null)
                    SetTexture(value);
            }
        }

        public string TextureKey
        {
            get { return m_strTextureKey; }
        }

        public override void SetSize(float w, float h)
        {
            if (maxWidth > 0f && w > maxWidth)
                w = maxWidth;
            base.SetSize(w, h);
        }

        public void SetTexture(Texture2D texture)
        {
            SetTexture((Texture)texture);
            if (autoResize && texture != null)
                SetSize(texture.width, texture.height);
        }

        /// <summary>
        /// Shows the UI image of the key; a key without an image leaves the control as it was.
        /// </summary>
        public void SetTexture(string imageKey)
        {
            UIBaseInfoLoder info = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(imageKey);
            if (info == null)
                return;
            m_strTextureKey = imageKey;
            SetTexture(info);
        }

        public void SetTextureKey(string imageKey)
        {
            SetTexture(imageKey);
        }

        /// <summary>
        /// Shows an image given by its material and its place in the material's texture.
        /// </summary>
        public void SetTexture(UIBaseInfoLoder info)
        {
            if (info == null)
                return;
            m_BaseInfoLoder = info;
            Material material = Teldetec.Memory.ResourceCache.LoadFromResources(info.Material) as Material;
            if (material != null)
            {
                SetMaterial(material);
            }
            int count = info.ButtonCount > 0 ? info.ButtonCount : 1;
            float w = info.UVs.width / count;
            float h = info.UVs.height;
            SetTextureUVs(new Vector2(info.UVs.x, info.UVs.y + h), new Vector2(w, h));
            SetSpriteTile(info.Tile, w, h);
            if (autoResize)
                SetSize(w, h);
        }

        /// <summary>
        /// Loads the picture from the data folder (a bundle path) and shows it once it is there.
        /// </summary>
        public void SetTextureAsync(string bundlePath)
        {
            TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(bundlePath);
            if (item == null)
                return;
            item.SetItemType(TsBundle.ItemType.TEXTURE2D);
            item.SetCallback(OnTextureLoaded, null);
            TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME);
        }

        private void OnTextureLoaded(TsBundle.IDownloadedItem item, object param)
        {
            if (this == null || item == null || !item.canAccessAssetBundle)
                return;
            Texture2D texture = item.mainAsset as Texture2D;
            if (texture != null)
                SetTexture(texture);
        }

        /// <summary>
        /// Turns the image about its centre by the angle (degrees, counter-clockwise).
        /// </summary>
        public void Rotate(float angle)
        {
            transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        }

        /// <summary>
        /// Fades from clear to black over the given seconds.
        /// </summary>
        public void SetFadeToBlack(float time)
        {
            StartFade(0f, 1f, time);
        }

        /// <summary>
        /// Fades from black to clear over the given seconds.
        /// </summary>
        public void SetFadeIn(float time)
        {
            StartFade(1f, 0f, time);
        }

        private void StartFade(float from, float to, float time)
        {
            m_fFadeFrom = from;
            m_fFadeTo = to;
            m_fFadeTime = time;
            m_fFadeElapsed = 0f;
            SetColor(new Color(0f, 0f, 0f, from));
            Visible = true;
        }

        protected override void Update()
        {
            base.Update();
            if (m_fFadeFrom < 0f)
                return;
            m_fFadeElapsed += Time.deltaTime;
            float t = m_fFadeTime > 0f ? Mathf.Clamp01(m_fFadeElapsed / m_fFadeTime) : 1f;
            SetColor(new Color(0f, 0f, 0f, Mathf.Lerp(m_fFadeFrom, m_fFadeTo, t)));
            if (t >= 1f)
                m_fFadeFrom = -1f;
        }
    }
}
