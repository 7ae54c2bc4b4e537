/*
 * Same sound-playing step as Behavior_SoundPlay under another class name.
 */
using UnityEngine;

public class Behavior_Sound : Behavior_SoundPlay
{
}
