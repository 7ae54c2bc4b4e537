using UnityEngine;

/// <summary>
/// A window whose map the player drags and that keeps sliding after the drag: it clamps the
/// position the drag would reach to the map's edges.
/// </summary>
public interface IDragInertiaPanel
{
	Vector2 GetClampPosition(Vector2 sourcePosition);
}
