/*
 * Holds a log line's text and height; IsRemove is true once the height reaches -22 or below.
 */
using UnityEngine;

public class NrLogInfo
{

    public string m_str = string.Empty;
    public Time m_kTime;
    public float m_fPosY = 0;

    ~NrLogInfo()
    {
    }

    public bool IsRemove()
    {
        if (m_fPosY <= -22)
        {
            return true;
        }
        return false;
    }
 }
