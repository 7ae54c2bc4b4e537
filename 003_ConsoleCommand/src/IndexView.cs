using UnityEngine;

/// <summary>
/// Put on a territory cell's object: the index of the building cell it stands for.
/// </summary>
public class IndexView : MonoBehaviour
{
	public int cellIndex;
}
