using System.Collections.Generic;
using Protocol.Plugin;
using Define = Protocol.Plugin.Define;

public class WorldServerState
{
    static WorldServerState Instance;

    public Dictionary<int, Define.WORLD_STATE_INFO> Dic = new Dictionary<int, Define.WORLD_STATE_INFO>();

    /// <summary>
    /// Created on first access; every caller then shares this single instance and its Dic.
    /// </summary>
    public static WorldServerState I
    {
        get
        {
            if (Instance == null)
            {
                Instance = new WorldServerState();
            }
            return Instance;
        }
    }
}
