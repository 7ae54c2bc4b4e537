using UnityEngine;

/// <summary>
/// Mesh combining of a model's children, switched for every model at once by the console
/// command "set combinemesh" (ConsoleCommand.SetCombineMesh).
/// </summary>
public class CombineChildren : MonoBehaviour
{
	public static bool useCombineChildren = true;
}
