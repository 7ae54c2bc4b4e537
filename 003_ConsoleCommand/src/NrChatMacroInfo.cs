using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The player's chat macros, by their slot index.
/// </summary>
public class NrChatMacroInfo
{
    private SortedDictionary<int, CHATMACRO> m_kChatMacro = new SortedDictionary<int, CHATMACRO>();

    public void Init()
    {
        m_kChatMacro.Clear();
    }

    /// <summary>
    /// Sets a slot's macro, replacing the one it held.
    /// </summary>
    public void AddChatMacro(CHATMACRO info)
    {
        m_kChatMacro[info.i32ChatMacroIndex] = info;
    }

    public CHATMACRO GetChatMacro(int i32ChatMacroIndex)
    {
        CHATMACRO info;
        m_kChatMacro.TryGetValue(i32ChatMacroIndex, out info);
        return info;
    }
}
