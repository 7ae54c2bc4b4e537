/*
 * Decides whether a log message at a given numeric level is written, from static settings shared
 * by every caller. The setters store the mode, the single chosen level, the inclusive range and
 * the wide-debug switch. IsAuthLevel reads them on each call, so a change applies to all later
 * checks at once. Every field has a starting value (mode ALL, range 0 to 65535), so no setup call
 * is needed first. GetMethodNameCalled separately reports which method called it, read from the
 * stack.
 */
using System.Diagnostics;
using UnityEngine;

public class NrDebugInspector
{
    public enum eDebugLevelType
    {
        ALL,
        JUSTONE,
        RANGE,
        Max,
    }

    /// <summary>
    /// Named debug levels. ALL is level 0, which every level setting admits (it is never above
    /// the serious level).
    /// </summary>
    public static class LEVEL
    {
        public const ushort ALL = 0;
    }

    /// <summary>
    /// Each developer's own debug levels, under their mark: EM's helper logs (the dungeon
    /// entrance picking) sit above the wide-debug range (1 to 10), so a narrowed setting leaves
    /// them out.
    /// </summary>
    public static class LEVEL_MARK
    {
        public static class EM
        {
            public const ushort m_HELPER = 40;
        }
    }
    //---------------------------------------------------------------------------------------------------
    // Private Details
    //---------------------------------------------------------------------------------------------------
    private static ushort                   m_ui16DebugLevel        = 0;
    /// <summary>
    /// Levels at or below this pass in JUSTONE and RANGE modes; it starts at 0 and none of these
    /// setters change it, so only level 0 passes this way.
    /// </summary>
    private static ushort                   m_ui16SeriousLevel      = 0;
    /// <summary>
    /// When true, levels above the serious level up to 10 also pass in JUSTONE and RANGE modes,
    /// whatever the chosen level or range.
    /// </summary>
    private static bool                     m_bEnableWideDebug      = true;

    /// <summary>
    /// Both bounds are inclusive and public, so they can be written without SetLevelRangeMinMax; if
    /// the minimum is above the maximum no level passes the range test.
    /// </summary>
    public static ushort                    m_ui16RangeMin          = 0;
    public static ushort                    m_ui16RangeMax          = 65535;
    private static eDebugLevelType          m_eDebugLevelType       = eDebugLevelType.ALL;

    //---------------------------------------------------------------------------------------------------
    // Public Methods
    //---------------------------------------------------------------------------------------------------

    /// <summary> 
    /// 로그 Level 지정 
    /// </summary> 
    public static void SetDebugLevel(ushort ui16Level)
    {
        m_ui16DebugLevel = ui16Level;
    }

    public static void SetDebugLevelType(eDebugLevelType eType)
    {
        m_eDebugLevelType = eType;
    }

    public static void SetEnableWiseDebug(bool bEnable)
    {
        m_bEnableWideDebug = bEnable;
    }

    public static void SetLevelRangeMinMax(ushort ui16Min, ushort ui16Max)
    {
        m_ui16RangeMin = ui16Min;
        m_ui16RangeMax = ui16Max;
    }

    //---------------------------------------------------------------------------------------------------
    // Methods
    //---------------------------------------------------------------------------------------------------
    public static string GetMethodNameCalled()
    {
        StackTrace t    = new StackTrace( true );
        // Frame 0 is this method itself, so frame 1 is the method that called it.
        StackFrame f    = t.GetFrame(1);

        return f.GetMethod().ToString();
    }

    /// <summary> 
    /// 현재 전달 Level이 로그에 찍혀야 하는 레벨인가?
    /// </summary> 
    public static bool IsAuthLevel(ushort ui16Level)
    {
        switch (m_eDebugLevelType)
        {
            case eDebugLevelType.ALL:
                return true;

            case eDebugLevelType.JUSTONE:
                // Example with the chosen level 40 and wide debug on: level 0 passes here, 5
                // passes the wide test, 40 passes the match and 20 fails.
                if (ui16Level <= m_ui16SeriousLevel)
                {
                    return true;
                }
                else if (m_bEnableWideDebug == true && ui16Level > m_ui16SeriousLevel && ui16Level <= 10)
                {
                    return true;
                }

                if (ui16Level == m_ui16DebugLevel)
                {
                    return true;
                }
                return false;
            case eDebugLevelType.RANGE:
                if (ui16Level <= m_ui16SeriousLevel)
                {
                    return true;
                }
                else if (m_bEnableWideDebug == true && ui16Level > m_ui16SeriousLevel && ui16Level <= 10)
                {
                    return true;
                }

                if (m_ui16RangeMin <= ui16Level && m_ui16RangeMax >= ui16Level)
                {
                    return true;
                }
                return false;

            // Max or any other value admits every level, as ALL does.
            default:
                return true;
        }


        
    }

    //---------------------------------------------------------------------------------------------------

}
//=======================================================================================================
// End Of File
//=======================================================================================================
