// Stands in for the game's first scene, which Unity keeps in a scene file and the player loads
// before the first frame: here it is made in code, under the names the game looks its objects up
// by. It holds the startup object "MainFramework" with NmMainFrameWork, the splash objects
// NmMainFrameWork finds (WelcomeImage, WelcomeText) with blank placeholder art, the NGUI root
// "UI Root (2D)" the windows go under with its camera "Camera VIEW_UI", the UIMgr pointed at that
// root as the scene's inspector sets it, and the territory camera (under its scaled root) with the
// CameraMgr pointed at it.
// Scripts are named as a scene names them, so one that is not in the build yet is reported rather
// than stopping the player from building. As the page hosting the player did, it then hands the
// startup object its base path code (GetBasePathCode "local": the game's files from the data folder).
using System;
using System.IO;
using System.Reflection;
using UnityDefine;
using UnityEngine;

public static class FirstScene
{
    public const string StartupScript = "NmMainFrameWork";

    /// <summary>The data folder that ships with the code: Assets/ beside Game.csproj, looked for upward from the program.</summary>
    public static string FindDataFolder()
    {
        foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "Game.csproj")) && Directory.Exists(Path.Combine(dir.FullName, "Assets")))
                    return Path.Combine(dir.FullName, "Assets");
        throw new DirectoryNotFoundException("no Assets/ folder beside Game.csproj above " + AppContext.BaseDirectory);
    }

    /// <summary>
    /// Points the player at the data folder, names the project's layers and makes the scene's
    /// objects. Answers the startup object, or null (with the reason on the error output) when the
    /// startup script is not in the build.
    /// </summary>
    public static GameObject Load(string dataFolder)
    {
        PlayerLoopHost.DataFolder = dataFolder;
        SetLayerNames();

        // The splash picture and its text: blank placeholders of a banner's size.
        Splash("WelcomeImage", 1024, 512);
        Splash("WelcomeText", 1024, 128);

        // The game's other scenes loaded whole (the empty main scene StageHelper loads between
        // stages) hold the same objects, less the splash, and a main camera; a scene added to the
        // open one brings none.
        PlayerLoopHost.SceneLoader = name => { if (GameObject.Find("MainFramework") == null) { MainCamera(); AvatarPlaces(); MainObjects(); } };
        GameObject main = MainObjects();

        // What the page hosting the player handed the startup object: the base path code, here
        // "local", so that the game reads its own files (triggers, bundles) from the data folder.
        main?.SendMessage("GetBasePathCode", "local");
        return main;
    }

    /// <summary>
    /// The empty main scene's camera (Camera.main), which the avatar stage listens through and
    /// zooms in and out with its animations "main camera" and "main camera_rewind" (blank clips).
    /// </summary>
    static void MainCamera()
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.AddComponent<Camera>();
        go.AddComponent<AudioListener>();
        Animation animation = go.AddComponent<Animation>();
        animation.playAutomatically = false;
        foreach (string clip in new[] { "main camera", "main camera_rewind" })
            animation.AddClip(new AnimationClip { name = clip }, clip);
    }

    /// <summary>
    /// The places the avatar stage stands the avatars at, by the names of NrCharDefine.eCustomCharPos_Mobile:
    /// CharPos_Mobile_0 for the one being made, 1 to 3 for the account's slots.
    /// </summary>
    static void AvatarPlaces()
    {
        for (int i = 0; i <= 3; i++)
            new GameObject("CharPos_Mobile_" + i).transform.position = new Vector3(i == 0 ? 0f : (i - 2) * 3f, 0f, i == 0 ? -2f : 0f);
    }

    /// <summary>The objects every main scene holds; answers the startup object, or null when its script is not in the build.</summary>
    static GameObject MainObjects()
    {
        // The NGUI root the windows are put under, and the camera that draws and clicks them.
        var root = new GameObject("UI Root (2D)") { layer = (int)TsLayer.GUI };
        UIRoot uiRoot = root.AddComponent<UIRoot>();
        var cameraObject = new GameObject("Camera VIEW_UI") { layer = (int)TsLayer.GUI };
        cameraObject.transform.parent = root.transform;
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.cullingMask = 1 << (int)TsLayer.GUI;
        cameraObject.AddComponent<UICamera>();

        Component uiMgr = AddScript(new GameObject("UIMgr"), "UIMgr");
        uiMgr?.GetType().GetField("uiRoot2D").SetValue(uiMgr, uiRoot);

        // The camera the territory and world maps pan and zoom (its CameraHandler), and the
        // CameraMgr pointed at it as the scene's inspector sets it: opening a window locks its moves.
        // It stands under a root scaled as an NGUI root scales what it holds (2 / its height in UI
        // units): the camera moves in the maps' units (its local position) and is kept on the map
        // in the root's (CameraHandler.GetLimitPosition), and the code reads its parent's space.
        var territoryRoot = new GameObject("UI Root (TERRITORY)");
        territoryRoot.transform.localScale = Vector3.one * (2f / uiRoot.activeHeight);
        var territoryCamera = new GameObject("Camera TERRITORY");
        territoryCamera.transform.parent = territoryRoot.transform;
        territoryCamera.AddComponent<Camera>();
        UICamera territoryUICamera = territoryCamera.AddComponent<UICamera>();
        AddScript(territoryCamera, "CameraHandler");
        Component cameraMgr = AddScript(new GameObject("CameraMgr"), "CameraMgr");
        cameraMgr?.GetType().GetField("territory_Cam").SetValue(cameraMgr, territoryUICamera);

        // The startup object comes last: its Awake looks the splash up.
        var main = new GameObject("MainFramework");
        return AddScript(main, StartupScript) != null ? main : null;
    }

    /// <summary>The layer names of the project's settings: each of the game's TsLayer layers under its own name (the engine's built-in names stay).</summary>
    static void SetLayerNames()
    {
        foreach (FieldInfo field in typeof(TsLayer).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            if (field.FieldType != typeof(TsLayer)) continue;
            int layer = (int)(TsLayer)field.GetValue(null);
            if (LayerMask.LayerToName(layer).Length == 0) PlayerLoopHost.SetLayerName(layer, field.Name);
        }
    }

    static void Splash(string name, int width, int height)
    {
        var go = new GameObject(name);
        go.AddComponent<GUITexture>().texture = new Texture2D(width, height);
    }

    /// <summary>Adds the game's script of that name, as the scene file names it; null when the build has no such script.</summary>
    static Component AddScript(GameObject go, string script)
    {
        Type type = typeof(Teldetec.Framework.Stage.StageSystem).Assembly.GetType(script);
        if (type == null)
        {
            Console.Error.WriteLine($"UnityPlayer: the first scene's script {script} is not in the Game assembly (its file does not compile yet: see build/Pending.props)");
            return null;
        }
        return go.AddComponent(type);
    }
}
