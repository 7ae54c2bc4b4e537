using System.Collections;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// Opens the main windows of the territory one by one across frames (FormsManager
    /// Main_Meun_Async); while it runs, NrMainSystem holds back the packet handling
    /// (NeedBlackPacketHandler). mainFrameShowEnd tells that the main frame stands (the territory
    /// window sets it); RecvTerritoryData that the territory's data came in.
    /// </summary>
    public class ShowFormBehaviour : MonoBehaviour
    {
        public static ShowFormBehaviour instance = null;
        public static bool mainFrameShowEnd = false;
        public static bool RecvTerritoryData = false;

        private bool m_bProcessing = false;

        public static void ShowMainUI_Async()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("ShowFormBehaviour");
                Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<ShowFormBehaviour>();
            }
            instance.StartProcessMainUI();
        }

        public static bool NeedBlackPacketHandler()
        {
            return instance != null && instance.m_bProcessing;
        }

        public void StartProcessMainUI()
        {
            if (m_bProcessing)
                return;
            StartCoroutine(ProcessMainUI());
        }

        private IEnumerator ProcessMainUI()
        {
            m_bProcessing = true;
            mainFrameShowEnd = false;
            yield return StartCoroutine(NrTSingleton<FormsManager>.Instance.Main_Meun_Async());
            m_bProcessing = false;
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }
    }
}
