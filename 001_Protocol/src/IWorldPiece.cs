using UnityEngine;

/// <summary>
/// A map entry that carries its world-piece image; DUNGEON implements it explicitly and
/// DUNGEON_Manager sets and reads the texture through a cast.
/// </summary>
public interface IWorldPiece
{
	Texture2D Texture { set; get; }
}
