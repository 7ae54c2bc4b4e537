// Stand-in for the sprite-tiling modes an image of the UI is drawn with (SetSpriteTile keeps the
// mode and the tile size on the control).
public class SpriteTile
{
    public enum SPRITE_TILE_MODE
    {
        /// <summary>The first mode: the image shown once, as cut.</summary>
        STM_MIN = 0,
        /// <summary>The image shown once, stretched over the control.</summary>
        MODE_NOMAL = 1,
    }
}
