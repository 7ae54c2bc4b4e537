/*
 * One WaitList entry: the seconds TimeUV_Animation waits after the matching cell.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UV_WaitCount
{
    public float DealTime;
}
