/*
 * Declares callback signatures for clamping, value change and reuse-scroll refresh.
 */
using UnityEngine;

public delegate float ClampValueDelegate(IUIObject obj, float _val);
public delegate void EZValueChangedDelegate(IUIObject obj);

// 讓 ReUseScroll 的資料可以重新整理
public delegate void EZReUseScrollDelegate(IUIObject obj, int index);
