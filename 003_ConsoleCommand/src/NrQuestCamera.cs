using UnityEngine;

/// <summary>
/// The camera that frames the NPC of a quest talk: set on the NPC, switched on and off with the
/// talk, released when the talk ends.
/// </summary>
public class NrQuestCamera
{
    private const float HEIGHT = 1.5f;
    private const float DISTANCE = 4f;

    private GameObject m_goCamera;
    private Camera m_Camera;
    private NrCharBase m_kTarget;

    /// <summary>
    /// Places the camera in front of the character, looking at its head height; it stays off
    /// until SetACtive.
    /// </summary>
    public void SetQuestCamera(NrCharBase kCharBase)
    {
        m_kTarget = kCharBase;
        if (kCharBase == null || kCharBase.Get3DGraphicData() == null)
        {
            return;
        }
        GameObject goRoot = kCharBase.Get3DGraphicData().GetRootGameObject();
        if (goRoot == null)
        {
            return;
        }
        if (m_goCamera == null)
        {
            m_goCamera = new GameObject("QuestCamera");
            m_Camera = m_goCamera.AddComponent<Camera>();
            m_Camera.enabled = false;
        }
        Vector3 vTarget = goRoot.transform.position + Vector3.up * HEIGHT;
        m_goCamera.transform.position = vTarget + goRoot.transform.forward * DISTANCE;
        m_goCamera.transform.LookAt(vTarget);
    }

    public void SetACtive(bool bActive)
    {
        if (m_Camera != null)
        {
            m_Camera.enabled = bActive;
        }
    }

    public void Release()
    {
        if (m_goCamera != null)
        {
            Object.Destroy(m_goCamera);
        }
        m_goCamera = null;
        m_Camera = null;
        m_kTarget = null;
    }
}
