// Stand-in for the in-game log viewer plug-in (Reporter): it shows nothing; OnGUIDraw is the call its GUI companion makes each frame.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// <summary>Draws the viewer while it is shown; there is nothing to draw here.</summary>
    public void OnGUIDraw() { }
}
