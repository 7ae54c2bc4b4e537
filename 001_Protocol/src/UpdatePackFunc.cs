/*
 * Callback signature taking one untyped object payload and returning nothing.
 */
using UnityEngine;

public delegate void UpdatePackFunc(object Data);
