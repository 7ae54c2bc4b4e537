// The player's input, one line at a time (from standard input in the player example): a line is
// typed into the focused field and followed by Return; "click NAME" clicks the control of that
// name in the topmost open window; "look" prints the shown windows and controls (PlayerScreen).
using System;
using UnityEngine;

public static class PlayerInput
{
    public static void Apply(string line)
    {
        if (line.StartsWith("click "))
        {
            string name = line.Substring(6).Trim();
            if (!Click(name)) Console.WriteLine($"UnityPlayer: no control {name} in an open window");
        }
        else if (line.Trim() == "look")
        {
            PlayerScreen.Look(Console.Out);
        }
        else
        {
            Type(line);
        }
    }

    /// <summary>
    /// Types the text and presses Return: into NGUI's selected input, else into EZ GUI's focused
    /// text field, else on the keyboard that the game reads (Input.inputString).
    /// </summary>
    public static void Type(string text)
    {
        if (UIInput.selection != null)
        {
            UIInput.selection.Insert(text + "\n");
            return;
        }
        UIManager ez = UnityEngine.Object.FindObjectOfType<UIManager>();
        if (ez != null && ez.FocusObject is UITextField field)
        {
            field.Text += text;
            field.Commit();
            return;
        }
        PlayerLoopHost.TypeText(text + "\n");
    }

    /// <summary>
    /// Clicks the shown object of that name in the topmost open window: the window (NGUI panel)
    /// of the highest depth, or for EZ GUI controls the one nearest the camera. An EZ GUI control is
    /// pressed and tapped; an NGUI object is sent OnClick. False when no such object is shown. A
    /// name "PARENT/NAME" picks, of the controls named alike (a list's rows), the one under the
    /// object named PARENT.
    /// </summary>
    public static bool Click(string name)
    {
        GameObject best = null;
        float bestRank = 0f;
        string parent = name.Contains("/") ? name.Substring(0, name.LastIndexOf('/')) : null;
        if (parent != null) name = name.Substring(parent.Length + 1);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.name != name) continue;
            if (parent != null && !Under(t, parent)) continue;
            float rank = Rank(t.gameObject);
            if (best == null || rank > bestRank) { best = t.gameObject; bestRank = rank; }
        }
        if (best == null) return false;

        AutoSpriteControlBase control = best.GetComponent<AutoSpriteControlBase>();
        if (control != null)
        {
            var ptr = new POINTER_INFO { targetObj = control, evt = POINTER_INFO.INPUT_EVENT.PRESS };
            control.OnInput(ref ptr);
            ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
            control.OnInput(ref ptr);
        }
        else
        {
            UICamera.Notify(best, "OnClick", null);
        }
        return true;
    }

    static bool Under(Transform t, string parent)
    {
        for (Transform p = t.parent; p != null; p = p.parent)
            if (p.name == parent) return true;
        return false;
    }

    /// <summary>The depth of the window's own panel (the outermost one above the object), else nearness to the camera.</summary>
    internal static float Rank(GameObject go)
    {
        UIPanel window = null;
        for (Transform t = go.transform; t != null; t = t.parent)
            window = t.GetComponent<UIPanel>() ?? window;
        return window != null ? window.depth : -go.transform.position.z;
    }
}
