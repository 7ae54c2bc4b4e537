// Stand-in for 2D Toolkit's sprite collection (one atlas of sprites): the game only names the
// type; nothing of it is called.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
