/*
 * A void, parameterless callback type. Instances can be combined into one multicast delegate.
 */
using UnityEngine;

public delegate void PlayEnd();
