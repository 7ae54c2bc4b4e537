// The player's input, one line at a time (from standard input in the player example): a line is
// typed into the focused field and followed by Return; "click NAME" clicks the control of that
// name in the topmost open window ("click NAME N" the N-th of that name there, as "look" lists
// them: a list's rows name their controls alike; counted on through the windows below when it
// shows fewer); "look" prints the shown windows and controls
// (PlayerScreen).
using System;
using UnityEngine;

public static class PlayerInput
{
    public static void Apply(string line)
    {
        if (line.StartsWith("click "))
        {
            string name = line.Substring(6).Trim();
            string[] parts = name.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && int.TryParse(parts[1], out int nth))
            {
                if (!Click(parts[0], nth)) Console.WriteLine($"UnityPlayer: no control {parts[0]} number {nth} in an open window");
            }
            else if (!Click(name)) Console.WriteLine($"UnityPlayer: no control {name} in an open window");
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
            int at = field.Text.Length;
            field.SetInputText(field.Text + text, ref at);
            field.Commit();
            return;
        }
        PlayerLoopHost.TypeText(text + "\n");
    }

    /// <summary>
    /// Clicks the shown object of that name in the topmost open window: the window (NGUI panel)
    /// of the highest depth, or for EZ GUI controls the one nearest the camera. An EZ GUI control is
    /// pressed and tapped; an NGUI object is sent OnClick (an input selected first). False when no such object is shown.
    /// </summary>
    public static bool Click(string name) => Click(name, 1);

    /// <summary>
    /// Clicks the nth (from 1) shown object of that name in the topmost open window that shows
    /// one, in the window's order (the order "look" prints); past its last, on through the windows
    /// below it in look's order (another window's control of a name the one above also shows).
    /// </summary>
    public static bool Click(string name, int nth)
    {
        GameObject best = null;
        float bestRank = 0f;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.name != name || Hidden(t.gameObject)) continue;
            float rank = Rank(t.gameObject);
            if (best == null || rank > bestRank) { best = t.gameObject; bestRank = rank; }
        }
        if (best == null) return false;
        if (nth != 1)
        {
            Transform window = best.transform.root;
            for (Transform t = best.transform; t != null; t = t.parent)
                if (t.GetComponent<UIPanel>() != null || t.GetComponent<UIPanelBase>() != null) window = t;
            var shown = new System.Collections.Generic.List<GameObject>();
            Collect(window, name, shown);
            if (nth > shown.Count)
            {
                System.Collections.Generic.List<GameObject> windows = PlayerScreen.Windows();
                for (int i = windows.IndexOf(window.gameObject) + 1; i < windows.Count; i++) Collect(windows[i].transform, name, shown);
            }
            if (nth < 1 || nth > shown.Count) return false;
            best = shown[nth - 1];
        }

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
            // As NGUI's camera does on a press: the object pressed becomes the selected one (an
            // input takes the typing from then on), then it is sent the click.
            if (UICamera.selectedObject != best)
            {
                UICamera.Notify(UICamera.selectedObject, "OnSelect", false);
                UICamera.selectedObject = best;
                UICamera.Notify(best, "OnSelect", true);
            }
            UICamera.Notify(best, "OnClick", null);
        }
        return true;
    }

    static void Collect(Transform t, string name, System.Collections.Generic.List<GameObject> shown)
    {
        if (!t.gameObject.activeSelf) return;
        if (t.name == name && !Hidden(t.gameObject)) shown.Add(t.gameObject);
        foreach (Transform child in t) Collect(child, name, shown);
    }

    /// <summary>An EZ GUI control hidden in its window (a list row's column turned off), which look does not show either.</summary>
    static bool Hidden(GameObject go) => go.GetComponent<AutoSpriteControlBase>()?.IsHidden() ?? false;

    /// <summary>The depth of the window's own panel (the outermost one above the object), else nearness to the camera.</summary>
    internal static float Rank(GameObject go)
    {
        UIPanel window = null;
        for (Transform t = go.transform; t != null; t = t.parent)
            window = t.GetComponent<UIPanel>() ?? window;
        return window != null ? window.depth : -go.transform.position.z;
    }
}
