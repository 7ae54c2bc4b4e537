// Stand-in for 2D Toolkit's sprite: it keeps its own scale (apart from the object's), whose x turns
// negative when the sprite is mirrored left to right (FlipX). Nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = Vector3.one;

    public bool FlipX
    {
        get => scale.x < 0f;
        set { if ((scale.x < 0f) != value) scale.x = -scale.x; }
    }
}
