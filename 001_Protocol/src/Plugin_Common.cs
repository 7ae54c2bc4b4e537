/*
 * Shared client helpers for a Unity game: enums and small data holders, number and duration
 * formatting, paging and index clamping, conversions between epoch seconds, absolute DateTime
 * ticks and dates, map id packing, shader rebinding, grade image keys, and resource and war type
 * lookups. Most text output fetches a localized template from TableText by interface key and fills
 * named parameters through CTextParser.ReplaceParam, so the wording lives in the table and only
 * the numbers come from here. Durations are split into days, hours, minutes and seconds by
 * repeated division and remainder, and each formatter picks templates by which parts are nonzero.
 * The date-string formatters convert through GetDueDate, which counts seconds from 1970-01-01
 * 09:00. The only mutable shared state is CLIENTTIME and SERVERTIME, which GetCurTime combines
 * with Unity's realtime clock.
 */
#region
using System;
using System.Collections.Generic;
using GAME;
using Protocol.Plugin.Define;
using UnityEngine;
#endregion

/// <summary>
/// Static and non-nested, which C# requires for the extension methods declared here: Array_Clamp,
/// Is_End_Time, Ticks_To_LossSecond and the long overload of LossSecond_To_Ticks can be called on
/// an int or long value directly, as in 7.Array_Clamp(5).
/// </summary>
public static class Plugin_Common
{
    public enum E_MONEY
    {
        E_MONEY_NONE = 0,
        E_MONEY_ITEM,

        E_MONEY_END,
    }

    public class Game_Guide
    {
        public int m_nUnique;
        public long m_lValue;
        public long m_lValue2;
        public long m_lValue3;
    }

    public enum E_SYSTEM_ON_OFF_TYPE
    {
        E_SYSTEM_ON_OFF_TYPE_NONE = 0,
        E_SYSTEM_ON_OFF_TYPE_MAKE,
        E_SYSTEM_ON_OFF_TYPE_GUILD_OTHER_LIST,
        E_SYSTEM_ON_OFF_TYPE_PARTY_UI,
        E_SYSTEM_ON_OFF_TYPE_AOS,
        E_SYSTEM_ON_OFF_TYPE_MILITARY_UNITY,
        E_SYSTEM_ON_OFF_TYPE_UNION_SERVER,
        E_SYSTEM_ON_OFF_TYPE_SIEGE,         //.종족 전쟁
		E_SYSTEM_ON_OFF_TYPE_RESOURCE,      //자원채굴
        /// <summary>
        /// END evaluates to 9, so a loop from NONE up to END covers the listed kinds; WS_SELECT at
        /// 10 falls outside such a range.
        /// </summary>
        E_SYSTEM_ON_OFF_TYPE_END,
        // Names the callers use beside the ones above; each a value of its own.
        WS_SELECT = 10,
    }

    public class System_On_Off
    {
        public int m_nType;
        public byte m_byOnOff;
    }

    /// <summary>
    /// Unit selector for Get_Second. MINUTE is 0, so a default-initialised field means minutes, and
    /// Get_Second also treats any value it does not list as minutes.
    /// </summary>
    public enum eITEM_TIME_TYPE
    {
        ITEM_TIME_MINUTE = 0,
        ITEM_TIME_HOUR,
        ITEM_TIME_DAY,
    }

    public enum HideoutOpenType
    {
        Personal,
        Guild,
        Anyone,
    }

    public const float GRIDSIZE = 10f;
    public const string TBS_GRID = "GridPlane";
    /// <summary>
    /// DateTime ticks are 100-nanosecond units, so this is the number of ticks per second; dividing
    /// a tick difference by it gives whole seconds, truncated toward zero.
    /// </summary>
    public const long L_DATE_TIME_TICKS = 10000000;
    
    public const long L_MONEY = 777777;

    public const int N_WEB_WIDTH = 400;
    public const int N_WEB_HEIGHT = 300;
    /// <summary>
    /// Value of Time.realtimeSinceStartup, in seconds, that GetCurTime subtracts from the current
    /// realtime; it marks the moment at which SERVERTIME applied.
    /// </summary>
    public static float CLIENTTIME;
    /// <summary>
    /// Base value to which GetCurTime adds elapsed realtime seconds; it stays 0 until assigned
    /// elsewhere.
    /// </summary>
    public static long SERVERTIME = 0L;

    /// <summary>
    /// Turns a string into its UTF-16 little-endian bytes, written as decimal numbers joined by
    /// underscores: "A" gives bytes 65 and 0, so "65_0", and an empty string gives an empty result.
    /// Convert_Decoding reverses it. A null input makes GetBytes throw; the catch logs the
    /// exception and the method returns the empty string.
    /// </summary>
    public static string Convert_Encoding( string a_strString )
    {
        string strUnicode = string.Empty;
        try
        {
            System.Text.Encoding uni = System.Text.Encoding.Unicode;
            var b = uni.GetBytes(a_strString);
            for (int i = 0; i < b.Length; ++i)
            {
                strUnicode += b[i];
                // The separator goes only between numbers, so there is no leading or trailing
                // underscore; Convert_Decoding relies on this, because an empty piece fails to
                // parse.
                if (i != b.Length - 1)
                {
                    strUnicode += "_";
                }
            }
        }
        catch (Exception ex)
        {
            TsLog.Log("--------- Plugin_Common.cs -- Convert_Encoding -- ex -- " + ex + " -- " + Environment.TickCount);
        }
        return strUnicode;
    }

    /// <summary>
    /// Parses each underscore-separated piece as a byte and decodes the bytes as UTF-16
    /// little-endian, so "65_0" gives "A". Any piece that is not a whole number from 0 to 255 makes
    /// byte.Parse throw. That includes the empty piece from empty input or from a doubled
    /// underscore. The catch logs the exception, and the result stays the empty string rather than
    /// a partial decode.
    /// </summary>
    public static string Convert_Decoding(string a_strEncoding)
    {
        string strUnicode = string.Empty;
        try
        {
            List<byte> buffer = new List<byte>();
            //문자열을 가지고 있을 바이트 단위의 배열을 만든다.
            string[] split = a_strEncoding.Split('_');
            for (int i = 0; i < split.Length; ++i)
            {
                byte b = byte.Parse(split[i]);
                buffer.Add(b);
            }
            System.Text.Encoding uni = System.Text.Encoding.Unicode;
            strUnicode = uni.GetString(buffer.ToArray());
        }
        catch( Exception ex )
        {
            TsLog.Log("--------- Plugin_Common.cs -- Convert_Decoding -- ex -- " + ex + " -- " + Environment.TickCount);
        }
        return strUnicode;
    }

    /// <summary>
    /// Returns true at the first character outside the allowed set and false if none is found, so
    /// an empty string passes. Digits and ASCII letters are always allowed; extra ranges are
    /// allowed only when the current country code is Korea or Japan. A '\0' ends the scan, so
    /// characters after it are never checked. Examples: "ab12" gives false, "ab 12" gives true at
    /// the space, and "_" gives true.
    /// </summary>
    public static bool IsFilterSpecialCharacters(string strCheckString)
    {
        for (int i = 0; i < strCheckString.Length; ++i)
        {
            char charID = strCheckString[i];

            if (charID == '\0')
            {
                break;
            }
            // The country is read from the global reference for every character. At most one
            // country's extra ranges apply, and other country codes get only the ASCII checks
            // below.
            if (NrGlobalReference.Instance.CURRENT_COUNTRY_CODE == NrGlobalReference.eCOUNTRY_CODE.eKOREA)
            {
                if (charID >= 44032 && charID <= 55203) continue;
            }
            else if (NrGlobalReference.Instance.CURRENT_COUNTRY_CODE == NrGlobalReference.eCOUNTRY_CODE.eJAPAN)
            {
                if (charID >= 12352 && charID <= 12543) continue; // 히라가나, 가타카나
                if (charID >= 19968 && charID <= 40869) continue; // 한자
                if (charID >= 13312 && charID <= 19893) continue; // 한자 확장
            }
           

            if (charID >= 48 && charID <= 57) continue; // 숫자
            if (charID >= 65 && charID <= 90) continue; // 대문자
            if (charID >= 97 && charID <= 122) continue; // 소문자

            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Stricter counterpart of IsFilterSpecialCharacters: it returns true only when every character
    /// is an ASCII digit or letter, with no country ranges. An empty string returns true; "Ab9"
    /// returns true and "Ab-9" returns false.
    /// </summary>
    public static bool IsNumberOrEng(string strCheckString)
    {
        for (int i = 0; i < strCheckString.Length; ++i)
        {
            char charID = strCheckString[i];

            // Unlike IsFilterSpecialCharacters, which stops scanning at '\0' and can still pass,
            // here a '\0' makes the whole string fail.
            if (charID == '\0')
            {
                return false;
            }
            if (charID >= 48 && charID <= 57) continue; // 숫자
            if (charID >= 65 && charID <= 90) continue; // 대문자
            if (charID >= 97 && charID <= 122) continue; // 소문자

            return false;
        }

        return true;
    }    

    /// <summary>
    /// Offsets a control position by the form position, moves it left by the shown form's width,
    /// and negates y. Example: form (100, 50), shown size (30, 0) and control (10, 20) give x = 10
    /// + 100 - 30 = 80 and y = -(20 + 50) = -70. Vector2 is a struct, so the caller's control value
    /// is not changed.
    /// </summary>
    public static Vector2 Get_Control_Position_Left(Vector2 a_vForm, Vector2 a_vShowFormSize, Vector2 a_vControl)
    {
        a_vControl.x += a_vForm.x;
        a_vControl.y += a_vForm.y;
        a_vControl.x -= a_vShowFormSize.x;
        a_vControl.y *= -1;
        return a_vControl;
    }

    /// <summary>
    /// Mirror of the left variant: it adds the control's own width instead of subtracting the shown
    /// form's width. Example: form (100, 50), control (10, 20) and size (40, 0) give (150, -70).
    /// </summary>
    public static Vector2 Get_Control_Position_Right(Vector2 a_vForm, Vector2 a_vControl, Vector2 a_vControlSize)
    {
        a_vControl.x += a_vForm.x;
        a_vControl.y += a_vForm.y;
        a_vControl.x += a_vControlSize.x;
        a_vControl.y *= -1;
        return a_vControl;
    }

    /// <summary>
    /// The custom pattern "#,###" prints nothing for zero, so zero is returned as "0" explicitly.
    /// Other values get group separators from the current culture, so 1234567 gives "1,234,567"
    /// under an English culture. Int arguments resolve to this overload rather than to the float or
    /// double ones.
    /// </summary>
    public static string Number_Format(long a_lValue)
    {
        if (a_lValue == 0)
        {
            return "0";
        }
        return string.Format("{0:#,###}", a_lValue);
    }

    /// <summary>
    /// Zero returns "0" for the same reason as in the long overload. Values strictly between 0 and
    /// 1 use "0.0" because "#,###.#" would drop the leading zero (0.5 would print as ".5"); with
    /// "0.0", 0.04 prints as "0.0". Other values keep at most one decimal, so 1234.56 gives
    /// "1,234.6".
    /// </summary>
    public static string Number_Format(float a_lValue)
    {
        if (a_lValue == 0.0f)
        {
            return "0";
        }
        if (a_lValue > 0 && a_lValue < 1)
        {
            return string.Format("{0:0.0}", a_lValue);
        }
            
        return string.Format("{0:#,###.#}", a_lValue);
    }

    /// <summary>
    /// Same rules as the float overload, applied to a double.
    /// </summary>
    public static string Number_Format(double a_lValue)
    {
        if (a_lValue == 0)
        {
            return "0";
        }
        if (a_lValue > 0 && a_lValue < 1)
        {
            return string.Format("{0:0.0}", a_lValue);
        }

        return string.Format("{0:#,###.#}", a_lValue);
    }
    /// <summary>
    /// Shortens large counts into units of 10,000 and of 100,000,000 through localized templates
    /// "586" and "587", each filled through the parameter "resourcenum". The scaled value is
    /// truncated, not rounded, to one decimal and always shows that decimal. Example: 123456
    /// becomes 12.3456, then Truncate(123.456) / 10 = 12.3, shown as "12.3". 250000000 gives "2.5"
    /// in the larger template, and 10000 gives "1.0". Values below 10,000, negatives included, come
    /// back as plain digits. The product 10000 * 10000 fits in an int.
    /// </summary>
    public static string Decimal_Number_Format(long a_lValue)
    {
        if (a_lValue < 10000)
        {
            return a_lValue.ToString();
        }
        else if (10000 <= a_lValue && a_lValue < 10000 * 10000)
        {
            string Tvalue = NrTSingleton<TableText>.Instance.GetTextByInterface("586"); //{@resourcenum@}만
            string Rvalue = String.Empty;
            double inputValue = (double)a_lValue / 10000;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Rvalue, Tvalue, "resourcenum", string.Format("{0:#,###.0}", (Math.Truncate(inputValue*10)/10)));
            return Rvalue;
        }
        else if (10000 * 10000 <= a_lValue)
        {
            string Tvalue = NrTSingleton<TableText>.Instance.GetTextByInterface("587"); //{@resourcenum@}억
            string Rvalue = String.Empty;
            double inputValue = (double)a_lValue / (10000 * 10000);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Rvalue, Tvalue, "resourcenum", string.Format("{0:#,###.0}", (Math.Truncate(inputValue * 10) / 10)));
            return Rvalue;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Clamps an index into 0 .. length - 1: 7 with length 5 gives 4, and -2 gives 0. The lower
    /// bound is applied first, so with a length of 0 every index ends as -1, and the result must be
    /// checked before indexing an empty array.
    /// </summary>
    public static int Array_Clamp(this int a_nIndex, int a_nArrayLength)
    {
        if (a_nIndex < 0)
        {
            a_nIndex = 0;
        }

        if (a_nIndex >= a_nArrayLength)
        {
            a_nIndex = a_nArrayLength - 1;
        }

        return a_nIndex;
    }

    /// <summary>
    /// True when the index is already in range, found by clamping and comparing: 3 with length 5 is
    /// true, and 5 with length 5 is false. Because of the order of steps in Array_Clamp, with a
    /// length of 0 the only index reported as in range is -1.
    /// </summary>
    public static bool Is_Array_Clamp( int a_nIndex, int a_nArrayLength )
    {
        if (Array_Clamp(a_nIndex, a_nArrayLength) == a_nIndex)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves back one page without going below page 1 and reports whether the page changed, so a
    /// caller can skip a refresh. Page 3 becomes 2 and returns true; page 1 stays and returns
    /// false. The ref value is written only when it changes.
    /// </summary>
    public static bool Prev_Page(ref int a_nCurrentPage)
    {
        int nValue = a_nCurrentPage;
        --nValue;
        if (nValue < 1)
        {
            nValue = 1;
        }
        
        if (nValue != a_nCurrentPage)
        {
            a_nCurrentPage = nValue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves back by a_nPage pages, floored at 1: page 3 with a step of 5 becomes 1 and returns
    /// true.
    /// </summary>
    public static bool Prev_Page(ref int a_nCurrentPage, int a_nPage)
    {
        int nValue = a_nCurrentPage;
        nValue -= a_nPage;
        if (nValue < 1)
        {
            nValue = 1;
        }

        if (nValue != a_nCurrentPage)
        {
            a_nCurrentPage = nValue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves forward one page, up to a_nMaxPage, and reports whether the page changed. A page
    /// already past the maximum is pulled back to it and also returns true: page 7 with a maximum
    /// of 5 becomes 5.
    /// </summary>
    public static bool Next_Page(ref int a_nCurrentPage, int a_nMaxPage)
    {
        int nValue = a_nCurrentPage;
        ++nValue;
        if (nValue > a_nMaxPage)
        {
            nValue = a_nMaxPage;
        }

        if (nValue != a_nCurrentPage)
        {
            a_nCurrentPage = nValue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves forward by a_nPage pages, capped at a_nMaxPage: page 4 with maximum 5 and step 3 gives
    /// 7, capped to 5, and returns true.
    /// </summary>
    public static bool Next_Page(ref int a_nCurrentPage, int a_nMaxPage, int a_nPage)
    {
        int nValue = a_nCurrentPage;
        nValue += a_nPage;
        if (nValue > a_nMaxPage)
        {
            nValue = a_nMaxPage;
        }

        if (nValue != a_nCurrentPage)
        {
            a_nCurrentPage = nValue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the page count and page clamp first, then derives the half-open item range [start, end)
    /// for the current page. Example: 23 items, 10 per page and page 3 give 3 pages, start 20, and
    /// end 30 cut to 23. With no items the page is 1, start is 0 and end is cut to 0, so a loop
    /// over the range runs zero times.
    /// </summary>
    public static void Page_Setting(int a_nListCount, int a_nOnePage, ref int a_nCurrentPage, ref int a_nPageMax, out int a_nStart, out int a_nEnd)
    {
        Page_Setting(a_nListCount, a_nOnePage, ref a_nCurrentPage, ref a_nPageMax);
        a_nStart = (a_nCurrentPage - 1) * a_nOnePage;
        a_nEnd = a_nStart + a_nOnePage;
        if (a_nEnd > a_nListCount)
        {
            a_nEnd = a_nListCount;
        }
    }

    /// <summary>
    /// Normalises paging state in place. The page becomes at least 1. The maximum is the item count
    /// divided by the page size, rounded up and never below 1. The page is then lowered to the
    /// maximum if it exceeds it. Example: 21 items at 10 per page give 2 + 1 = 3 pages. A page size
    /// of 0 throws DivideByZeroException from the integer division.
    /// </summary>
    public static void Page_Setting(int a_nListCount, int a_nOnePage, ref int a_nCurrentPage, ref int a_nPageMax)
    {
        if (a_nCurrentPage <= 0)
        {
            a_nCurrentPage = 1;
        }

        //총 페이지 수 계산		
        a_nPageMax = a_nListCount / a_nOnePage;

        if (a_nListCount % a_nOnePage > 0)
        {
            a_nPageMax = a_nPageMax + 1;
        }

        // An empty list still counts as one page, so the current page stays 1 rather than falling
        // to 0.
        if (a_nPageMax <= 0)
        {
            a_nPageMax = 1;
        }

        //현재 페이지가 그 수를 넘어섰다면 즉 뒤에서 삭제 되서 페이지가 줄어들었다... 
        //전페이지로 감소 시킴
        if (a_nPageMax < a_nCurrentPage)
        {
            a_nCurrentPage = a_nPageMax;
        }
    }

    /// <summary>
    /// Returns 0.99 minus the finished fraction, clamped to 0 .. 0.99. Examples: 30 of 100 seconds
    /// gives 0.69; 120 of 100 gives -0.21, clamped to 0; -10 of 100 gives 1.09, set to 0.99. With a
    /// total of 0, the float division gives infinity for positive elapsed time, which is clamped to
    /// 0. But 0 of 0 gives NaN, which fails both checks and is returned as NaN.
    /// </summary>
    public static float Get_Percent(long a_lSecond, long a_lComplteSecond)
    {
        float fPercent = (float)a_lSecond / (float)a_lComplteSecond;
        float fRest = 0.99f - fPercent;

        if (fRest < 0.0f)
        {
            fRest = 0.0f;
        }
        else if( fRest >= 1.0f)
        {
            fRest = 0.99f;
        }
        return fRest;
    }

    /// <summary>
    /// Fills localized template "155" with the level under the parameter "GLV"; all of the wording
    /// comes from the text table.
    /// </summary>
    public static string Get_Lv(int a_nLevel)
    {
        string strLv = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strLv, NrTSingleton<TableText>.Instance.GetTextByInterface("155"), "GLV", a_nLevel);
        return strLv;
    }

    /// <summary>
    /// Fills template "571" with the count under "Count", formatted by the long Number_Format, so
    /// 1500 becomes "1,500" and 0 becomes "0".
    /// </summary>
    public static string Get_Num(int a_nNum)
    {
        string strNum = string.Empty;
        string strTable = NrTSingleton<TableText>.Instance.GetTextByInterface("571");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strNum, strTable, "Count", Number_Format(a_nNum));
        return strNum;
    }

    /// <summary>
    /// The number, one space, then the text for interface key "442". Get_Person does the same with
    /// key "677".
    /// </summary>
    public static string Get_Num_Empty(int a_nNum)
    {
        return string.Format("{0} {1}", Number_Format(a_nNum), NrTSingleton<TableText>.Instance.GetTextByInterface("442"));
    }

    public static string Get_Person(int a_nNum)
    {
        return string.Format("{0} {1}", Number_Format(a_nNum), NrTSingleton<TableText>.Instance.GetTextByInterface("677"));
    }


    /// <summary>
    /// Range text such as "3 ~ 12". Each bound goes through Number_Format, so 0 shows as "0" and
    /// 1500 as "1,500".
    /// </summary>
    public static string Get_Wave(int a_nMin, int a_nMax)
    {
        return string.Format("{0} ~ {1}", Number_Format(a_nMin), Number_Format(a_nMax));
    }

    #region Time
    /// <summary>
    /// Seconds, not ticks, from now until the moment GetDueDate would give for _time: the base
    /// 1970-01-01 09:00 plus _time seconds, minus DateTime.Now, divided by ticks per second. The
    /// result turns negative once that moment has passed, and the division truncates toward zero,
    /// so 1.9 seconds left gives 1.
    /// </summary>
    public static long GetDueDateTick(long _time)
    {
        DateTime endtime = new DateTime();
        endtime = DateTime.Now;

        // If _time counts seconds from 1970-01-01 UTC, the nine-hour base shows that instant nine
        // hours ahead of UTC, while the comparison uses the device's local clock.
        DateTime starttime = new DateTime(1970, 1, 1, 9, 0, 0);
        long remaintime = 0;
        endtime = DateTime.Now;
        starttime = starttime.AddSeconds(_time);
        remaintime = (starttime.Ticks - endtime.Ticks) / L_DATE_TIME_TICKS;

        return remaintime;
    }

    /// <summary>
    /// Used by the date formatters below: adds _time seconds to 1970-01-01 09:00, so 0 gives 09:00
    /// on that day and 86400 gives 09:00 on the next day. The templates display the hour, minute
    /// and second of this result.
    /// </summary>
    public static DateTime GetDueDate(long _time)
    {
        DateTime startTime = new DateTime(1970, 1, 1, 9, 0, 0);
        startTime = startTime.AddSeconds(_time);

        return startTime;
    }

    /// <summary>
    /// Like GetDueDate, but from a midnight base plus the device's current UTC offset, taken as the
    /// difference between now and now in UTC. Only the whole hours of that offset are added
    /// (TimeSpan.Hours), so any minutes part of an offset is not applied.
    /// </summary>
    public static DateTime GetLocalDate(long _time)
    {
        var localTime = DateTime.Now;
        var universalTime = localTime.ToUniversalTime();
        var ts = localTime - universalTime;

        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
        startTime = startTime.AddSeconds(_time);
        startTime = startTime.AddHours(ts.Hours);

        return startTime;
    }

    /// <summary>
    /// Day-only shortcut for GetSmallDateTime with 0 minutes.
    /// </summary>
    public static DateTime GetGetSmallDateTime_Day(int day)
    {
        return GetSmallDateTime(day, 0);
    }

    /// <summary>
    /// Counts from 1900-01-01 00:00: day 1 and minute 90 give 1900-01-02 01:30. Minutes beyond a
    /// day roll into the following days through AddMinutes.
    /// </summary>
    public static DateTime GetSmallDateTime(int day, int minute)
    {
        DateTime startTime = new DateTime(1900, 1, 1, 0, 0, 0);
        startTime = startTime.AddDays(day);
        startTime = startTime.AddMinutes(minute);
        return startTime;
    }

    /// <summary>
    /// Whole years in a second count, using a fixed year of 12 months of 30 days, or 31,104,000
    /// seconds. 62,208,000 gives 2, and anything under one such year, negatives included, gives 0.
    /// The constant fits in an int.
    /// </summary>
    public static int GetYearFromSec(int iSec)
    {
        int iYearHighValue = 60 * 60 * 24 * 30 * 12;
        int iYear = 0;
        if (iSec >= iYearHighValue)
        {
            iYear = iSec / iYearHighValue;
        }
        else
        {
            iYear = 0;
        }

        return iYear;
    }

    /// <summary>
    /// Months within the current 360-day year: whole 30-day months (2,592,000 s each) modulo 12. So
    /// 60 days gives 2, and 13 such months give 1. Each call that reaches the division also writes
    /// the month to TsLog.
    /// </summary>
    public static int GetMonthFromSec(int iSec)
    {
        int iMonthHighValue = 60 * 60 * 24 * 30;
        int iMonth = 0;
        if (iSec >= iMonthHighValue)
        {
            iMonth = iSec / iMonthHighValue;
            iMonth %= 12;
            TsLog.Log("iMonth" + iMonth);
        }
        else
        {
            iMonth = 0;
        }

        return iMonth;
    }

    /// <summary>
    /// Days within the current 30-day month: whole days modulo 30, so 31 days (2,678,400 s) gives
    /// 1.
    /// </summary>
    public static int GetDayFromSec(int iSec)
    {
        int iDayHighValue = 60 * 60 * 24;
        int iDay = 0;

        if (iSec >= iDayHighValue)
        {
            iDay = iSec / iDayHighValue;
            iDay %= 30;
        }
        else
        {
            iDay = 0;
        }

        return iDay;
    }

    /// <summary>
    /// Hours within the current day: whole hours modulo 24, so 90,000 s (25 h) gives 1; anything
    /// under an hour gives 0.
    /// </summary>
    public static int GetHourFromSec(int iSec)
    {
        int iHourHighValue = 60 * 60;
        int iHour = 0;
        if (iSec >= iHourHighValue)
        {
            iHour = iSec / iHourHighValue;
            iHour %= 24;
        }
        else
        {
            iHour = 0;
        }

        return iHour;
    }

    /// <summary>
    /// Minutes within the current hour: whole minutes modulo 60, so 3,725 s gives 62 minutes, then
    /// 2. The guard compares against iMinute, which is still 0 at that point, so every non-negative
    /// input takes the division path and only negative input returns 0.
    /// </summary>
    public static int GetMinuteFromSec(int iSec)
    {
        int iMinuteHighValue = 60;
        int iMinute = 0;
        if (iSec >= iMinute)
        {
            iMinute = iSec / iMinuteHighValue;
            iMinute %= 60;
        }
        else
        {
            iMinute = 0;
        }

        return iMinute;
    }

    /// <summary>
    /// Long version of the int hour split, with the same rules. A long argument selects this
    /// overload and an int argument selects the int one.
    /// </summary>
    public static long GetHourFromSec(long iSec)
    {
        long iHourHighValue = 60 * 60;
        long iHour = 0;
        if (iSec >= iHourHighValue)
        {
            iHour = iSec / iHourHighValue;
            iHour %= 24;
        }
        else
        {
            iHour = 0;
        }

        return iHour;
    }

    /// <summary>
    /// Long version of the int minute split; as there, the guard compares against 0.
    /// </summary>
    public static long GetMinuteFromSec(long iSec)
    {
        long iMinuteHighValue = 60;
        long iMinute = 0;
        if (iSec >= iMinute)
        {
            iMinute = iSec / iMinuteHighValue;
            iMinute %= 60;
        }
        else
        {
            iMinute = 0;
        }

        return iMinute;
    }
    /// <summary>
    /// The device's local time; PassTime compares calendar fields against it.
    /// </summary>
    public static DateTime GetNowTime()
    {
        DateTime dt = DateTime.Now;

        return dt;
    }
    #endregion

    /// <summary>
    /// Estimated current server time: SERVERTIME plus the whole seconds passed on Unity's realtime
    /// clock since CLIENTTIME. Example: SERVERTIME 1000, CLIENTTIME 50.0 and realtime 65.7 give 15
    /// after the cast, for a result of 1015. Both statics must be set at the same moment for the
    /// sum to track the server, and the cast drops the fraction.
    /// </summary>
    public static long GetCurTime()
    {
        long clientTime = (long)(Time.realtimeSinceStartup - CLIENTTIME);
        return SERVERTIME + clientTime;
    }


    /// <summary>
    /// Chooses between a day count and a clock time. The day gap is approximated with 365-day years
    /// and 30-day months, using the calendar fields of now and of GetDueDate(_time). A positive gap
    /// shows the count followed by text "961". Otherwise the target's own time of day is shown as
    /// HH:MM:SS. Example: Jan 31 to Feb 1 gives 30 - 30 = 0, so the clock form is used; future
    /// times also give the clock form.
    /// </summary>
    public static string PassTime(long _time)
    {
        DateTime time = GetDueDate(_time);
        DateTime nowtime = GetNowTime();
        long diffday = (nowtime.Year - time.Year) * 365 + (nowtime.Month - time.Month) * 30 + (nowtime.Day - time.Day);

        string strDate = string.Empty;
        if (diffday > 0)
        {
            strDate = diffday.ToString() + NrTSingleton<TableText>.Instance.GetTextByInterface("961");
        }
        else
        {
            strDate = string.Format("{0}:{1}:{2}", time.Hour.ToString("00"), time.Minute.ToString("00"), time.Second.ToString("00"));
        }

        return strDate;
    }

    /// <summary>
    /// Converts with GetDueDate and fills template "1309" with year, month, day, hour and minute as
    /// unpadded numbers, so _time 0 gives 1970, 1, 1, 9 and 0. TimetoText_DueDate fills the same
    /// template.
    /// </summary>
    public static string GetDueDatetoString_All(long _time)
    {
        string value = string.Empty;
        DateTime time = GetDueDate(_time);

        string Year = time.Year.ToString();
        string Month = time.Month.ToString();
        string Day = time.Day.ToString();
        string Hour = time.Hour.ToString();
        string Minute = time.Minute.ToString();

        string param = NrTSingleton<TableText>.Instance.GetTextByInterface("1309");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, param
            , "year", Year
            , "month", Month
            , "day", Day
            , "hour", Hour
            , "min", Minute);

        return value;
    }

    /// <summary>
    /// Same as GetDueDatetoString_All without the minute, using template "3186".
    /// </summary>
    public static string GetDueDatetoString_YMDH(long time)
    {
        string value = String.Empty;
        DateTime date = Plugin_Common.GetDueDate(time);

        string Year = date.Year.ToString();
        string Month = date.Month.ToString();
        string Day = date.Day.ToString();
        string Hour = date.Hour.ToString();

        string param = NrTSingleton<TableText>.Instance.GetTextByInterface("3186");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, param
            , "year", Year
            , "month", Month
            , "day", Day
            , "hour", Hour);

        return value;
    }

    /// <summary>
    /// Date only, through template "552".
    /// </summary>
    public static string GetDueDatetoString(long _time)
    {
        string value = string.Empty;
        DateTime time = GetDueDate(_time);

        string Year = time.Year.ToString();
        string Month = time.Month.ToString();
        string Day = time.Day.ToString();

        string param = NrTSingleton<TableText>.Instance.GetTextByInterface("552");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, param
            , "year", Year
            , "month", Month
            , "day", Day);

        return value;
    }

    /// <summary>
    /// Month, day, hour and minute of GetDueDate(_time) through template "3128"; the numbers are
    /// passed as ints rather than strings.
    /// </summary>
    public static string GetDueDatetoString2(long _time)
    {
        string value = string.Empty;
        DateTime time = GetDueDate(_time);

        string param = NrTSingleton<TableText>.Instance.GetTextByInterface("3128");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, param
            , "month", time.Month
            , "day", time.Day
            , "hour", time.Hour
            , "min", time.Minute);

        return value;
    }

    /// <summary>
    /// Month and day only, through template "3207".
    /// </summary>
    public static string GetDueDatetoString3(long _time)
    {
        string value = String.Empty;
        DateTime time = GetDueDate(_time);

        string param = NrTSingleton<TableText>.Instance.GetTextByInterface("3207");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, param
            , "month", time.Month
            , "day", time.Day);

        return value;
    }

    /// <summary>
    /// Time of day of GetDueDate(_time), each part padded to two digits, through template "5". The
    /// date is dropped, so two times exactly a day apart read the same.
    /// </summary>
    public static string GetDueDateString_HMS(long _time)
    {
        DateTime time = GetDueDate(_time);

        string str = String.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("5")
            , "hour", time.Hour.ToString("00")
            , "min", time.Minute.ToString("00")
            , "sec", time.Second.ToString("00"));

        return str;
    }

    /// <summary>
    /// Formats a duration in seconds as "H : MM : SS". Hours are not wrapped into days, and "#,#00"
    /// pads them to two digits and groups thousands: 3725 gives "01 : 02 : 05", and 360000 gives
    /// "100 : 00 : 00".
    /// </summary>
    public static string ConvertTime( long _time )
    {
        uint hour = 0;
        uint min = 0;
        uint sec = 0;

        hour = (uint)(_time / 60 / 60);
        min = (uint)((_time - (hour * 60 * 60)) / 60);
        sec = (uint)(_time - (hour * 60 * 60) - (min * 60));

        return string.Format("{0} : {1} : {2}", hour.ToString("#,#00"), min.ToString("00"), sec.ToString("00"));
    }

	/// <summary>
	/// Same split as ConvertTime, filled into template "5" instead. "00" pads hours to two digits
	/// but prints larger values in full, such as 100.
	/// </summary>
	public static string ConvertTime_TextType( long _time )
	{
        uint hour = 0;
        uint min = 0;
        uint sec = 0;

        hour = (uint)(_time / 60 / 60);
        min = (uint)((_time - (hour * 60 * 60)) / 60);
        sec = (uint)(_time - (hour * 60 * 60) - (min * 60));

        string strTime = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTime, NrTSingleton<TableText>.Instance.GetTextByInterface("5")
            , "hour", hour.ToString("00")
            , "min", min.ToString("00")
            , "sec", sec.ToString("00"));

        return strTime;
    }

    /// <summary>
    /// Chooses one template by size and drops the smaller units. At 48 hours or more, it shows
    /// whole days only (182), so 200,000 s (55 h) gives 2 days. From 24 to 47 hours, exactly 24
    /// gives 1 day (182) even if minutes remain; otherwise it shows 1 day plus hour - 24 (183), so
    /// 90,000 s gives 1 day 1 hour. From 1 to 23 hours, it shows hours alone when minutes are 0
    /// (228) and hours with minutes otherwise (184), so 5,400 s gives 1 h 30 min. Under an hour, it
    /// shows minutes (185) when nonzero and seconds (186) otherwise.
    /// </summary>
    public static string CustomConvertTime(long _time)
    {
        string value = string.Empty;
        uint hour = 0;
        uint min = 0;
        uint sec = 0;

        hour = (uint)(_time / 60 / 60);
        min = (uint)((_time - (hour * 60 * 60)) / 60);
        sec = (uint)(_time - (hour * 60 * 60) - (min * 60));
        if (hour >= 48)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("182"), "day", hour / 24);
            return value;
        }
        else if (hour < 48 && hour >= 24)
        {
            if (hour == 24)
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("182"), "day", hour / 24);
            }
            else
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("183"), "day", hour / 24, "hour", hour - 24);
            }
            return value;
        }
        else if (hour < 24 && hour >= 1)
        {
            if (min == 0)
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("228"), "hour", hour);
            }
            else
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("184"), "hour", hour, "min", min);
            }
            return value;
        }
        else if (hour < 1 && min > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("185"),"min",min);
            return value;
        }
        else
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("186"), "sec", sec);
            return value;
        }
    }

    /// <summary>
    /// Same branches and templates as CustomConvertTime, except under an hour with nonzero minutes.
    /// That case uses template "389" with both minutes and seconds, under the keys "Min" and "Sec".
    /// So 125 s gives 2 min 5 s here, where CustomConvertTime gives only 2 min.
    /// </summary>
    public static string CustomConvertTime_Ing(long _time)
    {
        string value = string.Empty;
        uint hour = 0;
        uint min = 0;
        uint sec = 0;

        hour = (uint)(_time / 60 / 60);
        min = (uint)((_time - (hour * 60 * 60)) / 60);
        sec = (uint)(_time - (hour * 60 * 60) - (min * 60));
        if (hour >= 48)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("182"), "day", hour / 24);
            return value;
        }
        else if (hour < 48 && hour >= 24)
        {
            if (hour == 24)
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("182"), "day", hour / 24);
            }
            else
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("183"), "day", hour / 24, "hour", hour - 24);
            }
            return value;
        }
        else if (hour < 24 && hour >= 1)
        {
            if (min == 0)
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("228"), "hour", hour);
            }
            else
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("184"), "hour", hour, "min", min);
            }
            return value;
        }
        else if (hour < 1 && min > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("389"), "Min", min,"Sec",sec);
            return value;
        }
        else
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("186"), "sec", sec);
            return value;
        }
    }

    /// <summary>
    /// Shows only the largest nonzero unit among days, hours and minutes, never seconds. Leftover
    /// seconds round the minute count up before the choice, so 30 s gives 1 minute and 3,599 s (59
    /// min 59 s) gives 60 minutes rather than 1 hour. 3,601 s still gives 1 hour, because hours are
    /// checked first. Negative input is treated as 0, which gives 0 minutes.
    /// </summary>
    public static string TimeToText_Short_NotSecond(long _time)
    {
        if(_time<0) _time = 0;
        string value = string.Empty;
        string timetext = string.Empty;
        uint day = 0;
        uint hour = 0;
        uint min = 0;
        uint sec = 0;
        day = (uint)(_time / (60 * 60 * 24));
        _time %= (60 * 60 * 24);
        hour = (uint)(_time / (60 * 60));
        _time %= (60 * 60);
        min = (uint)(_time / (60));
        _time %=60;
        sec = (uint)_time;

        if (sec > 0) min++;

        if (day > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("182"), "day", day);
            timetext = string.Format("{0}", value);
        }
        else if (hour > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("228"), "hour", hour);
            timetext = string.Format("{0}", value);
        }
        else 
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("185"), "min", min);
            timetext = string.Format("{0}", value);
        }
        return timetext;
    }


    /// <summary>
    /// Shows the largest nonzero unit only: days (182), hours (228) or minutes (185), each
    /// truncated, so 5,400 s gives 1 hour. Anything under a minute, 45 s included, shows 0 seconds
    /// through template 186, since the seconds remainder is not passed on.
    /// </summary>
    public static string TimeToText_Short(long _time)
    {
        if (_time < 0) _time = 0;
        string value = String.Empty;
        string timetext = string.Empty;
        uint day = 0;
        uint hour = 0;
        uint min = 0;
        day = (uint)(_time / (60 * 60 * 24));
        _time %= (60 * 60 * 24);
        hour = (uint)(_time / (60 * 60));
        _time %= (60 * 60);
        min = (uint)(_time / (60));
        _time %= 60;

        if (day > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("182"), "day", day);
            timetext = string.Format("{0}", value);
        }
        else if (hour > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("228"), "hour", hour);
            timetext = string.Format("{0}", value);
        }
        else if (min > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("185"), "min", min);
            timetext = string.Format("{0}", value);
        }
        else
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("186"), "sec", 0);
            timetext = value;
        }
        return timetext;
    }

	/// <summary>
	/// Shows at most two adjacent units: days with hours, hours with minutes, or minutes with
	/// seconds. Minutes appear only when there are no days, and seconds only when there are neither
	/// days nor hours. Examples: 90,061 s gives 1 day and 1 hour; 3,661 s gives 1 hour and 1
	/// minute; 61 s gives 1 minute and 1 second; 0 falls through to the 0 seconds text.
	/// </summary>
	public static string TimeToText_Normal( long _time )
    {
        if(_time<0) _time = 0;
		string value = string.Empty;
		string str = string.Empty;
        uint day = 0;
        uint hour = 0;
        uint min = 0;
        uint sec = 0;
        day = (uint)(_time / (60 * 60 * 24));
        _time %= (60 * 60 * 24);
        hour = (uint)(_time / (60 * 60));
        _time %= (60 * 60);
        min = (uint)(_time / 60);
        _time %= 60;
        sec = (uint)(_time);

        if (day > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("182"), "day", day);
            str += string.Format("{0} ", value);
        }

        if (hour > 0)
        {
            // Each piece is appended with a trailing space, and this line adds one more space
            // before the next piece, so pieces end up two spaces apart; the final TrimEnd removes
            // only the trailing space.
            if( str != string.Empty ) str += " ";
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("228"), "hour", hour);
            str += string.Format("{0} ", value);
        }

        if (min > 0 && day <= 0)
        {
            if (str != string.Empty) str += " ";
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("185"), "min", min);
            str += string.Format("{0} ", value);
        }

        if (sec > 0 && day <= 0 && hour <= 0)
        {
            if (str != string.Empty) str += " ";
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("186"), "sec", sec);
            str += value;

        }

        if (str == string.Empty)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("186"), "sec", 0);
            str += value;
        }

        str = str.TrimEnd(new char[] { ' ' });
        return str;
	}

    /// <summary>
    /// Lists every nonzero unit from days down to seconds, separated by single spaces. 90,061 s
    /// gives 1 day, 1 hour, 1 minute and 1 second; 3,600 s gives just 1 hour. Zero falls through to
    /// the 0 seconds text, and negative input is treated as 0.
    /// </summary>
    public static string TimeToText_Detail(long _time)
    {
        if (_time < 0) _time = 0;
        string value = String.Empty;
        string str = string.Empty;
        uint day = 0;
        uint hour = 0;
        uint min = 0;
        uint sec = 0;
        day = (uint)(_time / (60 * 60 * 24));
        _time %= (60 * 60 * 24);
        hour = (uint)(_time / (60 * 60));
        _time %= (60 * 60);
        min = (uint)(_time / 60);
        _time %= 60;
        sec = (uint)(_time);

        if (day > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("182"), "day", day);
            str += string.Format("{0}", value);
        }

        if (hour > 0)
        {
            if (str != string.Empty) str += " ";
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("228"), "hour", hour);
            str += string.Format("{0}", value);
        }

        if (min > 0)
        {
            if (str != string.Empty) str += " ";
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("185"), "min", min);
            str += string.Format("{0}", value);
        }

        if (sec > 0)
        {
            if (str != string.Empty) str += " ";
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("186"), "sec", sec);
            str += value;

        }

        if (str == string.Empty)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("186"), "sec", 0);
            str += value;
        }

        str = str.TrimEnd(new char[] { ' ' });
        return str;
    }

    /// <summary>
    /// Shows the largest nonzero unit only, now including seconds: 90,061 s gives 1 day and 45 s
    /// gives 45 seconds. The last branch is reached only when every unit is 0, and it shows 0
    /// seconds.
    /// </summary>
    public static string TimeToText_Simple(long _time)
    {
        if (_time < 0) _time = 0;
        string value = String.Empty;
        string timetext = string.Empty;
        uint day = 0;
        uint hour = 0;
        uint min = 0;
        uint sec = 0;
        day = (uint)(_time / (60 * 60 * 24));
        _time %= (60 * 60 * 24);
        hour = (uint)(_time / (60 * 60));
        _time %= (60 * 60);
        min = (uint)(_time / 60);
        _time %= 60;
        sec = (uint)(_time);

        if (day > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("182"), "day", day);
            timetext = string.Format("{0} ", value);
        }
        else if (hour > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("228"), "hour", hour);
            timetext = string.Format("{0} ", value);
        }
        else if (min > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("185"), "min", min);
            timetext = string.Format("{0} ", value);
        }
        else if (sec > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("186"), "sec", sec);
            timetext = value;
        }
        else if (timetext == string.Empty)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("186"), "sec", 0);
            timetext = value;
        }
        // Strips the space that the day, hour and minute branches append.
        timetext = timetext.TrimEnd(new char[] { ' ' });
        return timetext;
    }

    /// <summary>
    /// Same template "1309" and fields as GetDueDatetoString_All, with the numbers passed as ints.
    /// value is passed both by ref and as the template. The template argument is evaluated to the
    /// current string before the call, and strings are immutable, so ReplaceParam still receives
    /// the original template.
    /// </summary>
    public static string TimetoText_DueDate(long time)
    {
        DateTime date = Plugin_Common.GetDueDate(time);
        string value = NrTSingleton<TableText>.Instance.GetTextByInterface("1309");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, value
            , "year", date.Year
            , "month", date.Month
            , "day", date.Day
            , "hour", date.Hour
            , "min", date.Minute);

        return value;
    }

    /// <summary>
    /// Hours, minutes and seconds with no padding and no day split: 3725 gives "1 : 2 : 5".
    /// </summary>
    public static string convert_text_time(long time)
    {
        int hour = 0, minute = 0, second = 0;
        hour = (int)(time / 3600);
        time %= 3600;
        minute = (int)(time / 60);
        time %= 60;
        second = (int)time;
        return String.Format("{0} : {1} : {2}", hour, minute, second);
    }

    /// <summary>
    /// Clock-style duration, prefixed with days through template 182 when there are any. The "HH :
    /// " part appears when there are days or hours, so 86,400 s gives the 1 day text followed by
    /// "00 : 00 : 00", while 61 s gives just "01 : 01".
    /// </summary>
    public static string convert_text_time2(long _time)
    {
        uint day = 0;
        uint hour = 0;
        uint min = 0;
        uint sec = 0;

        day = (uint)(_time / (60 * 60 * 24));
        _time %= (60 * 60 * 24);
        hour = (uint)(_time / (60 * 60));
        _time %= (60 * 60);
        min = (uint)(_time / 60);
        _time %= 60;
        sec = (uint)(_time);

		string timetext= string.Empty;

		if( day > 0 )
		{
			string str_timetext = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str_timetext, NrTSingleton<TableText>.Instance.GetTextByInterface("182")
			   ,"day", day.ToString() );

			timetext += string.Format( "{0} ", str_timetext );
		}

		if( day > 0 || hour > 0 )
		{
			timetext += string.Format( "{0} : ", hour.ToString("00") );
		}
		
		timetext += string.Format("{0} : {1}", min.ToString("00"), sec.ToString("00"));

        return timetext;
    }

    /// <summary>
    /// Minutes and seconds only, with all hours folded into minutes: 3725 gives "62 : 05" and 59
    /// gives "00 : 59".
    /// </summary>
    public static string ConvertTime_ms(long _time)
    {
        uint min = 0;
        uint sec = 0;

        min = (uint)(_time / 60);
        sec = (uint)(_time - (min * 60));

		return string.Format("{0} : {1}", min.ToString("#,#00"), sec.ToString("00"));
    }

    /// <summary>
    /// day is the total number of days and hour the total number of hours, not the hours left after
    /// days; min is what remains after whole hours. One day or more shows days only. Otherwise it
    /// shows hours and minutes: 5,400 s gives 1 and 30 with texts 1005 and 1006. Under an hour it
    /// shows minutes, raised to at least 1, so 20 s shows 1 minute.
    /// </summary>
    public static string Convert_Time_Minute(long _time)
    {
        string value = string.Empty;
        uint day = 0;
        uint hour = 0;
        uint min = 0;

        day = (uint)(_time / 60 / 60 / 24);
        hour = (uint)(_time / 60 / 60);
        min = (uint)((_time - ( hour * 60 * 60)) / 60);

        if (day > 0)
        {
            value = string.Format("{0}{1}", day, NrTSingleton<TableText>.Instance.GetTextByInterface("1004"));
        }
        else if (hour > 0)
        {
            value = string.Format("{0}{1} {2}{3}", hour, NrTSingleton<TableText>.Instance.GetTextByInterface("1005"), min, NrTSingleton<TableText>.Instance.GetText("Interface", "1006"));
        }
        else
        {
            if (min <= 0)
            {
                min = 1;
            }
            value = string.Format("{0}{1}", min, NrTSingleton<TableText>.Instance.GetTextByInterface("1006"));
        }

        return value;
    }

    /// <summary>
    /// Milliseconds from 1970-01-01 09:00 to the device's local time now: the TimeSpan's
    /// 100-nanosecond ticks divided by 10,000.
    /// </summary>
    public static long GetTick()
    {
        DateTime stamptime = new DateTime(1970, 1, 1, 9, 0, 0);
        DateTime dt = DateTime.Now;
        TimeSpan ts = dt - stamptime;

        return ts.Ticks / 10000;
    }

    /// <summary>
    /// Converts an amount in the given unit to seconds, as minutes by default with overrides for
    /// hours and days. So (DAY, 2) gives 172,800 and (MINUTE, 5) gives 300. Any value other than
    /// HOUR or DAY, even one cast from an undefined int, is treated as minutes.
    /// </summary>
    public static long Get_Second(eITEM_TIME_TYPE a_eType, long a_lTime)
    {
        long lSecond = a_lTime * 60;

        switch( a_eType )
        {
            case eITEM_TIME_TYPE.ITEM_TIME_HOUR:
                {
                    lSecond = a_lTime * 60 * 60;
                }break;
            case eITEM_TIME_TYPE.ITEM_TIME_DAY:
                {
                    lSecond = a_lTime * 60 * 60 * 24;
                }break;
        }

        return lSecond;
    }

    /// <summary>
    /// Treats the value as absolute DateTime ticks, such as those from LossSecond_To_Ticks, and
    /// returns true once the local clock has moved past it; equal ticks still return false.
    /// </summary>
    public static bool Is_End_Time(this long a_lTicks)
    {
        DateTime end = DateTime.Now;
        if (end.Ticks > a_lTicks)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Time left until the absolute tick value, never negative: a moment in the past gives
    /// TimeSpan.Zero. A tick value outside DateTime's range, including any negative one, makes the
    /// DateTime constructor throw ArgumentOutOfRangeException.
    /// </summary>
    public static TimeSpan Ticks_To_TimeSpan(long a_lTicks)
    {
        DateTime due = new DateTime(a_lTicks);

        TimeSpan value = due - DateTime.Now;
        if (value.Ticks < 0)
        {
            value = TimeSpan.Zero;
        }
        return value;
    }

    /// <summary>
    /// Whole seconds left until the tick value, truncated: 2.5 s left gives 2, and a moment in the
    /// past gives 0. Together with LossSecond_To_Ticks, this lets a countdown be stored as an
    /// absolute tick and read back later.
    /// </summary>
    public static long Ticks_To_LossSecond(this long a_lTicks)
    {
        return Ticks_To_TimeSpan(a_lTicks).Ticks / L_DATE_TIME_TICKS;
    }


    /// <summary>
    /// Absolute local tick value a_lLossSecond seconds from now, so 10 gives now plus 100,000,000
    /// ticks. An int argument resolves to this long overload.
    /// </summary>
    public static long LossSecond_To_Ticks( this long a_lLossSecond )
    {
        DateTime due = DateTime.Now;
        due = due.AddTicks(a_lLossSecond * L_DATE_TIME_TICKS);

        return due.Ticks;
    }

    /// <summary>
    /// Float overload that keeps fractions down to the tick: 1.5 s becomes 15,000,000 ticks. The
    /// product is computed as a float before the cast, so large counts lose precision.
    /// </summary>
    public static long LossSecond_To_Ticks(float a_lLossSecond)
    {
        DateTime due = DateTime.Now;
        due = due.AddTicks((long)(a_lLossSecond * L_DATE_TIME_TICKS));

        return due.Ticks;
    }

    /// <summary>
    /// Packs a dungeon id and a section id as id * 100 + section, so 12 and 3 give 1203. CalcDunID
    /// and CalcSecID split it back correctly only while the section is below 100: 12 and 150 give
    /// 1350, which splits into 13 and 50.
    /// </summary>
    public static int CalcMapID(short _dun_id, byte _sec_id)
    {
        return (_dun_id * 100) + _sec_id;
    }

    public static short CalcDunID(int _map_id)
    {
        // Integer division drops the section: 1203 / 100 = 12.
        return (short)(_map_id / 100);
    }

    public static byte CalcSecID(int _map_id)
    {
        // The remainder gives the section: 1203 % 100 = 3.
        return (byte)(_map_id % 100);
    }

    /// <summary>
    /// Looks up each material's shader again by its own name with Shader.Find and assigns it back.
    /// This covers mesh and particle renderers under obj, inactive children included. Because
    /// sharedMaterials is used, the change reaches every object that shares those materials, and no
    /// material copies are made. A null obj does nothing, and null material slots are skipped.
    /// </summary>
    public static void SetObjectShade(GameObject obj)
    {
        if (null == obj) return;
        MeshRenderer[] mesh_renderer_list = obj.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer renderer in mesh_renderer_list)
        {
            foreach (Material material in renderer.sharedMaterials)
            {
                if (material != null)
                    material.shader = Shader.Find(material.shader.name.ToString());
            }
        }

        ParticleRenderer[] mesh_particlerenderer_list = obj.GetComponentsInChildren<ParticleRenderer>(true);
        foreach (ParticleRenderer renderer in mesh_particlerenderer_list)
        {
            foreach (Material material in renderer.sharedMaterials)
            {
                if (material != null)
                    material.shader = Shader.Find(material.shader.name.ToString());
            }
        }
    }

	/// <summary>
	/// 장군 등급을 이용해서 보여주기위한 Key
	/// </summary>
	public static string GetGradeImgKey_ByGrade(int _Grade)
	{
		// Maps the int grade to the small grade image key; grades other than C, B, A and S give
		// the empty string.
		string strImgKey = string.Empty;
		
		switch ((eGENERAL_GRADE)_Grade)
		{
			case eGENERAL_GRADE.eGENERAL_GRADE_C:
				{
					strImgKey = "js_class_c";
				}
				break;
			case eGENERAL_GRADE.eGENERAL_GRADE_B:
				{
					strImgKey = "js_class_b";
				}
				break;
			case eGENERAL_GRADE.eGENERAL_GRADE_A:
				{
					strImgKey = "js_class_a";
				}
				break;
			case eGENERAL_GRADE.eGENERAL_GRADE_S:
				{
					strImgKey = "js_class_s";
				}
				break;
		}

		return strImgKey;
	}

	/// <summary>
	/// 장군 등급을 이용해서 큰 아이콘으로 보여주기 위한 Key
	/// </summary>
	public static string GetGradeImgKey_L_ByGrade(int a_nGrade)
	{
		// Same grade mapping as the small key, with the "_l" suffix; unmatched grades give the
		// empty string.
		string strImgKey = string.Empty;
		switch ((eGENERAL_GRADE)a_nGrade)
		{
			case eGENERAL_GRADE.eGENERAL_GRADE_C:
				{
					strImgKey = "js_class_c_l";
				}
				break;
			case eGENERAL_GRADE.eGENERAL_GRADE_B:
				{
					strImgKey = "js_class_b_l";
				}
				break;
			case eGENERAL_GRADE.eGENERAL_GRADE_A:
				{
					strImgKey = "js_class_a_l";
				}
				break;
			case eGENERAL_GRADE.eGENERAL_GRADE_S:
				{
					strImgKey = "js_class_s_l";
				}
				break;
		}
		
		return strImgKey;
	}

	/// <summary>
	/// 장군 등급을 이용해서 큰 아이콘으로 보여주기 위한 Key
	/// </summary>
	public static string GetGradeImgKey_XL_ByGrade(int _Grade)
	{
		// Same grade mapping with the "_xl" suffix; unmatched grades give the empty string.
		string strImgKey = string.Empty;
		
		switch ((eGENERAL_GRADE)_Grade)
		{
			case eGENERAL_GRADE.eGENERAL_GRADE_C:
				{
					strImgKey = "js_class_c_xl";
				}
				break;
			case eGENERAL_GRADE.eGENERAL_GRADE_B:
				{
					strImgKey = "js_class_b_xl";
				}
				break;
			case eGENERAL_GRADE.eGENERAL_GRADE_A:
				{
					strImgKey = "js_class_a_xl";
				}
				break;
			case eGENERAL_GRADE.eGENERAL_GRADE_S:
				{
					strImgKey = "js_class_s_xl";
				}
				break;
		}

		return strImgKey;
	}

    /// <summary>
    /// True when PlayerPrefs holds a non-empty "UserID"; a missing key reads as the empty default
    /// and gives false.
    /// </summary>
    public static bool IsExistUserID()
    {
        string userID = PlayerPrefs.GetString("UserID", string.Empty);

        if (string.IsNullOrEmpty(userID))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds the 256 world bundle path for a resource type as path + platform postfix + asset
    /// extension. Types without a case return the empty string before the postfix is added, so
    /// callers get "" rather than a bare suffix.
    /// </summary>
    public static string get_resource_bundle256_path( byte _resource_type )
    {
        string _path = string.Empty;

        switch( (eRESOURCE_TYPE)_resource_type )
        {
            case eRESOURCE_TYPE.eRESOURCE_RICE: _path = "bundle/world/WorldRice_256"; break;
            case eRESOURCE_TYPE.eRESOURCE_WOOD: _path = "bundle/world/WorldWood_256"; break;
            case eRESOURCE_TYPE.eRESOURCE_COPPER: _path = "bundle/world/WorldCopper_256"; break;
            case eRESOURCE_TYPE.eRESOURCE_IRON: _path = "bundle/world/WorldIron_256"; break;
            case eRESOURCE_TYPE.eRESOURCE_GOLD: _path = "bundle/world/WorldGold_256"; break;
        }

        if( string.IsNullOrEmpty(_path) == true )
        {
            return string.Empty;
        }
        
        return string.Format("{0}{1}{2}", _path, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
    }

    /// <summary>
    /// Icon texture key for each resource type; unknown types give the empty string.
    /// </summary>
    public static string get_resource_icon_texture_key( int _resource_type )
    {
        switch( (eRESOURCE_TYPE)_resource_type )
        {
            case eRESOURCE_TYPE.eRESOURCE_RICE: return "Win_I_RiceS";
            case eRESOURCE_TYPE.eRESOURCE_WOOD: return "Win_I_WoodS";
            case eRESOURCE_TYPE.eRESOURCE_COPPER: return "Win_I_CopperS";
            case eRESOURCE_TYPE.eRESOURCE_IRON: return "Win_I_IronS";
            case eRESOURCE_TYPE.eRESOURCE_GOLD: return "Win_I_GoldS";
        }

        return string.Empty;
    }

    /// <summary>
    /// Localized resource name from the interface text table; unknown types give the empty string.
    /// </summary>
    public static string get_resource_name(int _resource_type )
    {
        switch( (eRESOURCE_TYPE)_resource_type )
        {
            case eRESOURCE_TYPE.eRESOURCE_RICE: return NrTSingleton<TableText>.Instance.GetTextByInterface("9");
            case eRESOURCE_TYPE.eRESOURCE_WOOD: return NrTSingleton<TableText>.Instance.GetTextByInterface("10");
            case eRESOURCE_TYPE.eRESOURCE_COPPER: return NrTSingleton<TableText>.Instance.GetTextByInterface("13");
            case eRESOURCE_TYPE.eRESOURCE_IRON: return NrTSingleton<TableText>.Instance.GetTextByInterface("45");
            case eRESOURCE_TYPE.eRESOURCE_GOLD: return NrTSingleton<TableText>.Instance.GetTextByInterface("402");
        }

        return string.Empty;
    }

    /// <summary>
    /// Fills a per-resource template with the player name under "player", using one interface key
    /// per type; unknown types return the empty string without reading the table.
    /// </summary>
    public static string get_resource_Username(int _resource_type, string userName)
    {
        string value = string.Empty;
        switch ((eRESOURCE_TYPE)_resource_type)
        {
            case eRESOURCE_TYPE.eRESOURCE_RICE: 
                {
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("1839"), "player", userName);
                    return value;
                }
            case eRESOURCE_TYPE.eRESOURCE_WOOD: 
                {
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("1840"), "player", userName);
                    return value;
                }
            case eRESOURCE_TYPE.eRESOURCE_COPPER: 
                {
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("1841"), "player", userName);
                    return value;
                }
            case eRESOURCE_TYPE.eRESOURCE_IRON: 
                {
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("1842"), "player", userName);
                    return value;
                }
            case eRESOURCE_TYPE.eRESOURCE_GOLD:
                {
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref value, NrTSingleton<TableText>.Instance.GetTextByInterface("1843"), "player", userName);
                    return value;
                }
        }

        return string.Empty;
    }

    /// <summary>
    /// Resolves the name through the item manager, using the same item uniques as
    /// get_resource_itemunique, so the two tables must stay in step. An unknown type still calls
    /// the lookup, with item id 0.
    /// </summary>
    public static string get_resource_item_name( int _resource_type )
    {
        long item_unique = 0;

        switch( (eRESOURCE_TYPE)_resource_type )
        {
            case eRESOURCE_TYPE.eRESOURCE_RICE: item_unique = 600001; break;
            case eRESOURCE_TYPE.eRESOURCE_WOOD: item_unique = 600011; break;
            case eRESOURCE_TYPE.eRESOURCE_COPPER: item_unique = 600021; break;
            case eRESOURCE_TYPE.eRESOURCE_IRON: item_unique = 600031; break;
            case eRESOURCE_TYPE.eRESOURCE_GOLD: item_unique = 700001; break;
        }

        return Item_Total_Manager.Get_Instance().GetItemNameByItemID(item_unique);
    }

    /// <summary>
    /// Reverse map from an item unique to a resource type through eItemKind. Only rice, wood,
    /// copper and iron have cases, so any other value returns 0.
    /// </summary>
    public static int get_resource_type( long _itemunique )
    {
        int eResourceType = 0;

        switch( (eItemKind)_itemunique )
        {
            case eItemKind.itemRice: eResourceType = (int)eRESOURCE_TYPE.eRESOURCE_RICE; break;
            case eItemKind.itemWood: eResourceType = (int)eRESOURCE_TYPE.eRESOURCE_WOOD; break;
            case eItemKind.itemCopper: eResourceType = (int)eRESOURCE_TYPE.eRESOURCE_COPPER; break;
            case eItemKind.itemIron: eResourceType = (int)eRESOURCE_TYPE.eRESOURCE_IRON; break;
        }

        return eResourceType;
    }

    /// <summary>
    /// Item unique for each resource type; unknown types give 0.
    /// </summary>
    public static long get_resource_itemunique( int _resource_type )
    {
        long item_unique = 0;

        switch( (eRESOURCE_TYPE)_resource_type )
        {
            case eRESOURCE_TYPE.eRESOURCE_RICE: item_unique = 600001; break;
            case eRESOURCE_TYPE.eRESOURCE_WOOD: item_unique = 600011; break;
            case eRESOURCE_TYPE.eRESOURCE_COPPER: item_unique = 600021; break;
            case eRESOURCE_TYPE.eRESOURCE_IRON: item_unique = 600031; break;
            case eRESOURCE_TYPE.eRESOURCE_GOLD: item_unique = 700001; break;
        }

        return item_unique;
    }

    /// <summary>
    /// Weight for each type, from the common constant table; types without a case return 1.
    /// </summary>
    public static int get_resource_weight( int _resource_type )
    {
        switch( (eRESOURCE_TYPE)_resource_type )
        {
            case eRESOURCE_TYPE.eRESOURCE_RICE: return COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.eCOMMON_CONSTANT_RICE_WEIGHT);
            case eRESOURCE_TYPE.eRESOURCE_WOOD: return COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.eCOMMON_CONSTANT_WOOD_WEIGHT);
            case eRESOURCE_TYPE.eRESOURCE_COPPER: return COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.eCOMMON_CONSTANT_COPPER_WEIGHT);
            case eRESOURCE_TYPE.eRESOURCE_IRON: return COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.eCOMMON_CONSTANT_IRON_WEIGHT);
            case eRESOURCE_TYPE.eRESOURCE_GOLD: return COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.eCOMMON_CONSTANT_GOLD_WEIGHT);
        }

        return 1;
    }

    //protocol의 eUNIT_TYPE을 컨텐츠의 eWAR_TYPE으로 변경
    public static int get_war_type(int _unit_type)
    {
        // Returns -1 for any unit type without a case, eUNIT_FOCUS_BURN among them, although
        // IsEnthroneUnit counts that type.
        switch ((eUNIT_TYPE)_unit_type)
        {
            case eUNIT_TYPE.eUNIT_CAMP: return (int)eWAR_TYPE.WAR_TYPE_NORMAL;  //주둔
            case eUNIT_TYPE.eUNIT_RAID: return (int)eWAR_TYPE.WAR_TYPE_CITY; //출전
            case eUNIT_TYPE.eUNIT_REINFORCE: return (int)eWAR_TYPE.WAR_TYPE_HELP;    //원조

            case eUNIT_TYPE.eUNIT_FOCUS_WAR: return (int)eWAR_TYPE.WAR_TYPE_THRONE;
            case eUNIT_TYPE.eUNIT_FOCUS_HELP: return (int)eWAR_TYPE.WAR_TYPE_THRONE_HELP;
            case eUNIT_TYPE.eUNIT_FOCUS_PEACE: return (int)eWAR_TYPE.WAR_TYPE_THRONE_PEACE;
            case eUNIT_TYPE.eUNIT_FOCUS_RETURN: return (int)eWAR_TYPE.WAR_TYPE_THRONE_RETURN;
            case eUNIT_TYPE.eUNIT_TYPE_GATHERING: return (int)eWAR_TYPE.WAR_TYPE_HIDEOUT;
            case eUNIT_TYPE.eUNIT_TYPE_ESCORT: return (int)eWAR_TYPE.WAR_TYPE_DUEL_ESCORT;
        }

        return -1;	//잘못된 eUNIT_TYPE 일 경우
    }


    /// <summary>
    /// True for the five eUNIT_FOCUS unit types.
    /// </summary>
    public static bool IsEnthroneUnit(int _unit_type)
    {
        if( _unit_type == (int)eUNIT_TYPE.eUNIT_FOCUS_WAR
            || _unit_type == (int)eUNIT_TYPE.eUNIT_FOCUS_HELP
            || _unit_type == (int)eUNIT_TYPE.eUNIT_FOCUS_PEACE
            || _unit_type == (int)eUNIT_TYPE.eUNIT_FOCUS_RETURN
            || _unit_type == (int)eUNIT_TYPE.eUNIT_FOCUS_BURN )
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// True for the four throne war types and for the allied throne battle.
    /// </summary>
    public static bool IsEnthroneWar(int _war_type)
    {
        if(_war_type == (int)eWAR_TYPE.WAR_TYPE_THRONE
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_THRONE_HELP
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_THRONE_PEACE
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_THRONE_RETURN
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_ALLIED_THRONE_BATTLE)   //연맹 맹주궁 공방전 
            return true;

        return false;
    }

    //연맹 맹주궁 공방전
    public static bool IsEnthroneWar(int _war_type, long _allybattle_id, int _allybattle_targettype)
    {
        // Adds one case to the single-argument check: an empire war also counts when
        // IsEnthroneAllyBattle accepts its target type.
        if (_war_type == (int)eWAR_TYPE.WAR_TYPE_THRONE
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_THRONE_HELP
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_THRONE_PEACE
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_THRONE_RETURN
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_ALLIED_THRONE_BATTLE)   //연맹 맹주궁 공방전 
            return true;

        if (_war_type == (int)eWAR_TYPE.WAR_TYPE_EMPIRE_WAR && IsEnthroneAllyBattle(_allybattle_targettype))
            return true;

        return false;
    }

    public static bool IsEnthroneAllyBattle(int _target_type)
    {
        // Only the four listed target kinds return true; every other value falls through to false.
        switch(_target_type)
        {
            case (int)eALLYBATTLE_TARGET_TYPE.eALLYBATTLE_TARGET_THRONE:       //황궁
            case (int)eALLYBATTLE_TARGET_TYPE.eALLYBATTLE_TARGET_THRONE_EVADE: //황궁 회피
            case (int)eALLYBATTLE_TARGET_TYPE.eALLYBATTLE_TARGET_THRONE_GATE:  //황궁 성문
            case (int)eALLYBATTLE_TARGET_TYPE.eALLYBATTLE_TARGET_THRONE_WALL:  //황궁 성벽
            {
                return true;
            }
        }

        return false;
    }

    //무조건 성(황궁)에 들어가는 war_type인지 체크
    //무조건 황궁에 들어가는 war_type
    public static bool IsGotoCenterPos(int _war_type, long _allybattle_id, int _allybattle_targettype, bool _isLeader)
    {
        // True for any war the three-argument IsEnthroneWar accepts, and for IMMORTAL and
        // FORCE_RETURN wars. A HELP war returns true only when _isLeader is set and the target is
        // a throne target, so a non-leader help unit on the same target returns false.
        if( IsEnthroneWar(_war_type, _allybattle_id, _allybattle_targettype) 
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_IMMORTAL 
            || _war_type == (int)eWAR_TYPE.WAR_TYPE_FORCE_RETURN)
        {
            return true;
        }

        if(_war_type == (int)eWAR_TYPE.WAR_TYPE_HELP && _isLeader && IsEnthroneAllyBattle(_allybattle_targettype))
        {
            return true;
        }

        return false;
    }
}
