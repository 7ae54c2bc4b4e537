// Stand-in for the ONE store plug-in's AndroidNative helper (the Android native dialogs it
// opens). No dialog is drawn: the message is printed and kept as the last one shown.
using UnityEngine;

public static class AndroidNative
{
    public static string LastTitle { get; private set; }
    public static string LastMessage { get; private set; }

    /// <summary>An alert with one button; it closes at once, as nothing is drawn.</summary>
    public static void showMessage(string title, string message, string ok)
    {
        LastTitle = title;
        LastMessage = message;
        Debug.Log("[AndroidNative] " + title + ": " + message + " [" + ok + "]");
    }
}
