// Stand-in for 2D Toolkit's sprite animation library: the clips an animator can play, by place.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}
