// The player's screen as text, since the player draws nothing: "look" on the player's input prints
// each shown window, top first (the order "click" picks in), then its shown controls, one line each:
// name, kind (the control's class) and text. Controls inside a control (a list's rows, a row's
// labels, a button's label) are indented under it. Windows are the outermost NGUI panels (UIMgr's
// forms) and EZ GUI panels (FormsManager's windows); hidden objects and controls are left out, and
// so is plain art (EZ GUI DrawTextures, NGUI sprites and textures that take no clicks). Then the
// shown effects made by key (BaseEffectManager's objects, named by their key): each under its holder
// (the object's path), with the scripts its bundle's copy runs, and the particles emitters let go
// (with the scripts that move them);
// under each, its copy's shown objects, one a line: name, place (local), turn (world) and, for a drawn
// one, its texture offset and whether its renderer shows.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityForms;

public static class PlayerScreen
{
    public static void Look(TextWriter output)
    {
        List<GameObject> windows = Windows();
        output.WriteLine($"look: {windows.Count} windows, top first");
        foreach (GameObject window in windows)
        {
            EzFormPanel ez = window.GetComponent<EzFormPanel>();
            output.WriteLine($"window {window.name}{(ez != null && ez.form != null ? " (" + ez.form.GetType().Name + ")" : "")}");
            foreach (Transform child in window.transform) Controls(child.gameObject, "  ", output);
        }
        Effects(output);
    }

    /// <summary>The shown windows (the outermost panels), top first.</summary>
    public static List<GameObject> Windows()
    {
        var windows = new List<GameObject>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (!IsWindow(t.gameObject)) continue;
            Transform p = t.parent;
            while (p != null && !IsWindow(p.gameObject)) p = p.parent;
            if (p == null) windows.Add(t.gameObject);
        }
        windows.Sort((a, b) => PlayerInput.Rank(b).CompareTo(PlayerInput.Rank(a)));
        return windows;
    }

    static void Effects(TextWriter output)
    {
        var lines = new List<string>();
        int particles = 0, effects = 0;
        var particleScripts = new SortedSet<string>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent != null && t.parent.name == "__effectInstant")
            {
                particles++;
                foreach (MonoBehaviour c in t.GetComponents<MonoBehaviour>()) particleScripts.Add(c.GetType().Name);
            }
            if (t.parent == null || NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(t.name) == null) continue;
            var scripts = new SortedSet<string>();
            foreach (Transform loaded in t)
                if (loaded.name.EndsWith("(Clone)"))
                    foreach (MonoBehaviour c in loaded.GetComponentsInChildren<MonoBehaviour>()) scripts.Add(c.GetType().Name);
            if (scripts.Count == 0) continue;
            effects++;
            lines.Add($"effect {t.name} under {PathOf(t.parent)} [{string.Join(", ", scripts)}]");
            foreach (Transform loaded in t)
                if (loaded.name.EndsWith("(Clone)")) Objects(loaded, "  ", lines);
        }
        output.WriteLine($"look: {effects} effects, {particles} particles" + (particleScripts.Count > 0 ? $" [{string.Join(", ", particleScripts)}]" : ""));
        foreach (string line in lines) output.WriteLine(line);
    }

    static void Objects(Transform t, string indent, List<string> lines)
    {
        if (!t.gameObject.activeSelf) return;
        Vector3 p = t.localPosition, r = t.eulerAngles;
        string line = $"{indent}object {t.name} at ({p.x:0.##}, {p.y:0.##}, {p.z:0.##}) turned ({r.x:0.#}, {r.y:0.#}, {r.z:0.#})";
        Renderer renderer = t.GetComponent<Renderer>();
        if (renderer != null && renderer.material != null)
        {
            Vector2 uv = renderer.material.mainTextureOffset;
            line += $" uv ({uv.x:0.##}, {uv.y:0.##}) {(renderer.enabled ? "shown" : "hidden")}";
        }
        lines.Add(line);
        foreach (Transform child in t) Objects(child, indent + "  ", lines);
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static bool IsWindow(GameObject go) => go.GetComponent<UIPanel>() != null || go.GetComponent<UIPanelBase>() != null;

    /// <summary>Prints the object's control (if it is a shown one) and the controls under it.</summary>
    static void Controls(GameObject go, string indent, TextWriter output)
    {
        if (!go.activeSelf) return;
        string kind = null, text = null;
        bool hidden = false;
        AutoSpriteControlBase ezControl = go.GetComponent<AutoSpriteControlBase>();
        UIScrollList ezList = go.GetComponent<UIScrollList>();
        SpriteText spriteText = go.GetComponent<SpriteText>();
        if (ezControl != null)
        {
            if (ezControl.GetType() != typeof(DrawTexture)) { kind = ezControl.GetType().Name; text = ezControl.Text; }
            hidden = ezControl.IsHidden();
        }
        else if (ezList != null) { kind = ezList.GetType().Name; text = ezList.Count + " rows"; hidden = !ezList.Visible; }
        else if (spriteText != null)
        {
            AutoSpriteControlBase owner = go.transform.parent != null ? go.transform.parent.GetComponent<AutoSpriteControlBase>() : null;
            if (owner != null && owner.spriteText == spriteText) return;
            kind = "SpriteText"; text = spriteText.Text;
        }
        else
        {
            foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
            {
                text = NguiText(c, go);
                if (text == null) continue;
                kind = c.GetType().Name;
                hidden = !c.enabled;
                break;
            }
        }
        if (hidden) return;
        if (kind != null)
        {
            text = (text ?? "").Replace("\n", "\\n");
            output.WriteLine($"{indent}{go.name} {kind}{(text.Length > 0 ? " \"" + (text.Length > 80 ? text.Substring(0, 80) + "..." : text) + "\"" : "")}");
            indent += "  ";
        }
        foreach (Transform child in go.transform) Controls(child.gameObject, indent, output);
    }

    /// <summary>The text an NGUI control shows ("" for none), or null for a component that is no control (or an input's own label, or art).</summary>
    static string NguiText(MonoBehaviour c, GameObject go)
    {
        switch (c)
        {
            case UIInput input: return input.value;
            case UIButton _: return "";
            case UIToggle toggle: return toggle.value ? "on" : "off";
            case UIProgressBar bar: return bar.value.ToString("0.##");
            case UIPopupList popup: return popup.value;
            case UILabel label:
                UIInput owner = go.GetComponentInParent<UIInput>();
                return owner != null && owner.label == label ? null : label.text;
            case UISprite sprite: return go.GetComponent<Collider>() != null ? sprite.spriteName : null;
            case UITexture _: return go.GetComponent<Collider>() != null ? "" : null;
            case UIGrid _:
            case UITable _:
                int rows = 0;
                foreach (Transform row in go.transform) if (row.gameObject.activeSelf) rows++;
                return rows + " rows";
            default: return null;
        }
    }
}
