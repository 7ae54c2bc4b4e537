/*
 * Callback signature that takes a string argument named path and returns a string.
 */
using UnityEngine;

public delegate string PathFromGUIDDelegate(string path);
