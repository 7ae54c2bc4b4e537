using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// Puts the UI images (UIImageInfoManager) on controls.
    /// </summary>
    public static class UICreateControl
    {
        /// <summary>
        /// Shows the image of the key on the sprite, keeping its size: its material and, of a
        /// strip of button states, the first state's part. False, and the sprite as it was, when
        /// the key has no image.
        /// </summary>
        public static bool SetSprite(SpriteRoot sprite, string imageKey)
        {
            UIBaseInfoLoder info = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(imageKey);
            if (sprite == null || info == null)
                return false;

            Material material = Teldetec.Memory.ResourceCache.LoadFromResources(info.Material) as Material;
            sprite.Setup(sprite.width, sprite.height, material);

            int count = info.ButtonCount > 0 ? info.ButtonCount : 1;
            float width = UIBaseFileManager.GetPixelToUVsWidth(material, info.UVs.width / count);
            float height = UIBaseFileManager.GetPixelToUVsHeight(material, info.UVs.height);
            // Pixels run down from the top of the texture, UVs up from its bottom.
            float x = UIBaseFileManager.GetPixelToUVsWidth(material, info.UVs.x);
            float y = 1f - UIBaseFileManager.GetPixelToUVsHeight(material, info.UVs.y + info.UVs.height);
            sprite.SetUVs(new Rect(x, y, width, height));
            return true;
        }
    }
}
