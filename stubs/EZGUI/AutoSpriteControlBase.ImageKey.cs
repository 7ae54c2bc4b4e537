// Stand-in for EZ GUI's AutoSpriteControlBase, as the game's build had it: the part that shows an
// image of the game's UI image table by its key (UIImageInfoManager): the material named there,
// cut by the image's pixel rectangle; a strip of button looks (ButtonCount side by side) gives
// each state look its own frame.
using UnityEngine;
using UnityForms;

public partial class AutoSpriteControlBase
{
    /// <summary>Shows the image of that key; an unknown key leaves the control as it was.</summary>
    public void SetTexture(string key)
    {
        UIBaseInfoLoder loader = NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(key);
        if (loader != null) SetTexture(loader);
    }

    public void SetTextureKey(string key)
    {
        SetTexture(key);
    }

    /// <summary>Shows the image the entry names: its material, cut by its pixel rectangle.</summary>
    public void SetTexture(UIBaseInfoLoder loader)
    {
        Material material = Teldetec.Memory.ResourceCache.LoadFromResources(loader.Material) as Material;
        if (material != null) SetMaterial(material);
        m_bPattern = loader.Pattern;

        int count = Mathf.Max(loader.ButtonCount, 1);
        float frameWidth = loader.UVs.width / count;
        for (int i = 0; i < States.Length; i++)
        {
            int frame = Mathf.Min(i, count - 1);
            CSpriteFrame f = new CSpriteFrame();
            f.uvs = PixelsToUVs(new Rect(loader.UVs.x + frame * frameWidth, loader.UVs.y, frameWidth, loader.UVs.height));
            States[i].spriteFrames = new CSpriteFrame[] { f };
            animations[i].SetAnim(States[i], i);
        }
        SetUVs(PixelsToUVs(new Rect(loader.UVs.x, loader.UVs.y, frameWidth, loader.UVs.height)));
        SetSpriteTile(loader.Tile, frameWidth, loader.UVs.height);
    }

    /// <summary>A pixel rectangle of the texture (from its top-left, y down) as UVs (from the bottom-left).</summary>
    Rect PixelsToUVs(Rect pixels)
    {
        Texture tex = m_Material != null ? m_Material.mainTexture : null;
        float tw = tex != null && tex.width > 0 ? tex.width : 1f;
        float th = tex != null && tex.height > 0 ? tex.height : 1f;
        return new Rect(pixels.x / tw, 1f - (pixels.y + pixels.height) / th, pixels.width / tw, pixels.height / th);
    }
}
