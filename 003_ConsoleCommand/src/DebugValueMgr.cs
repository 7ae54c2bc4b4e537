/*
 * Singleton component that holds position vectors for debugging. Its Start and Update are empty.
 */
using UnityEngine;

public class DebugValueMgr : MonoBehaviour_Singleton<DebugValueMgr>
{
    #region Point Pos
    public Vector2 currentPos = new Vector2();
    public Vector3 pointPos = new Vector3();
    public Vector3 offest = new Vector3();
    #endregion
    void Start()
    {
    }

    void Update()
    {
    }
}
