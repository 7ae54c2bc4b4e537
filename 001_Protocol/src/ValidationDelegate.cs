/*
 * Callback signature that takes an IKeyFocusable control and returns a string.
 */
using UnityEngine;

public delegate string ValidationDelegate(IKeyFocusable control);
