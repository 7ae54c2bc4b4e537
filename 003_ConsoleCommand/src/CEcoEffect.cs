/*
 * Plain holder that pairs an effect GameObject with its deletion time value.
 */
using UnityEngine;
using PROTOCOL.GAME;

class CEcoEffect
{
    public CEcoEffect(){}

    public CEcoEffect(GameObject Object, float fDeleteTime)
    {
        m_GameObject = Object;
        m_fDeleteTime = fDeleteTime;
    }
    public GameObject m_GameObject;
    public float m_fDeleteTime;
}
