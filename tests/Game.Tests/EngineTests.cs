/*
 * Runs game scripts on the engine's player loop, each test first resetting the host and pointing
 * it at a fresh temporary data folder. Frames of fixed length then drive Start, Update and
 * coroutine waits. The tests also check that a script's exception is logged without stopping the
 * frame, that a text prefab from Resources is copied with its fields and inner references, and
 * that player prefs stay in the data folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class EngineTests
    {
        static string NewDataFolder()
        {
            PlayerLoopHost.Reset();
            // A new Guid in the name gives each test its own empty folder, so no prefab or pref
            // left by another run is found.
            string folder = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Resources"));
            PlayerLoopHost.DataFolder = folder;
            return folder;
        }

        [Fact]
        public void GameScriptsGetStartAndUpdateAndTheirCoroutineRunsToItsEnd()
        {
            NewDataFolder();
            var spinner = new GameObject("spinner");
            spinner.AddComponent<Rotate>();
            var timed = new GameObject("timed");
            timed.AddComponent<endScript>().eTime = 0.5f;

            // Four frames of 0.1 s make 0.4 s, short of endScript's 0.5 s, so the object must
            // still exist; three more frames bring the clock to 0.7 s.
            PlayerLoopHost.RunFrames(4, 0.1f);

            // Start read the angle, then four Updates turned it by 100 degrees a second.
            Assert.Equal(40f, spinner.transform.eulerAngles.y, 3);
            // The comparison goes through the engine's Object equality, under which a destroyed
            // object compares equal to null, as the later check relies on.
            Assert.True(timed != null);

            PlayerLoopHost.RunFrames(3, 0.1f);
            // endScript's Start coroutine waited its 0.5 s, destroyed its object and ended.
            Assert.True(timed == null);
            Assert.Null(GameObject.Find("timed"));
        }

        [Fact]
        public void AnExceptionInAScriptIsLoggedAndTheFrameGoesOn()
        {
            NewDataFolder();
            // FX_MS_Blink reads its Renderer in Start; without one it throws.
            new GameObject("blink").AddComponent<FX_MS_Blink>();
            var spinner = new GameObject("spinner").AddComponent<Rotate>();
            string logged = null;
            Application.LogCallback record = (text, stack, type) => { if (type == LogType.Exception) logged = text; };
            Application.logMessageReceived += record;
            try { PlayerLoopHost.RunFrames(2, 0.25f); }
            finally { Application.logMessageReceived -= record; }

            Assert.NotNull(logged);
            // Two frames of 0.25 s at 100 degrees a second give 50, so the spinner's Updates ran
            // in both frames even though the blink's Start threw.
            Assert.Equal(50f, spinner.transform.eulerAngles.y, 3);
        }

        [Fact]
        public void PrefabFromResourcesIsCopiedWithItsFieldsAndInnerReferences()
        {
            string folder = NewDataFolder();
            Directory.CreateDirectory(Path.Combine(folder, "Resources", "UI"));
            File.WriteAllText(Path.Combine(folder, "Resources", "UI", "dlg_test.prefab"),
                "GameObject dlg_test\n" +
                "  endObjectScript\n" +
                "    eTime = 0.2\n" +
                "    gObject = @Panel/Label\n" +
                "  GameObject Panel\n" +
                "    Transform\n" +
                "      localPosition = 10 0 0\n" +
                "    GameObject Label\n" +
                "      active = false\n");

            // The path is asked for in another case than the file's, so the lookup ignores case;
            // loading alone puts nothing in the scene, as the Find shows.
            var prefab = Resources.Load("ui/DLG_TEST") as GameObject;
            Assert.NotNull(prefab);
            Assert.Null(GameObject.Find("dlg_test"));

            var root = new GameObject("root");
            root.transform.position = new Vector3(1f, 2f, 3f);
            var copy = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            copy.transform.SetParent(root.transform, false);

            var script = copy.GetComponent<endObjectScript>();
            Transform label = copy.transform.Find("Panel/Label");
            Assert.Equal(0.2f, script.eTime);
            Assert.Same(label.gameObject, script.gObject);
            Assert.False(label.gameObject.activeInHierarchy);
            // Panel's local 10,0,0 plus the root's 1,2,3 gives 11,2,3, since SetParent with false
            // keeps local positions under the new parent.
            Assert.Equal(new Vector3(11f, 2f, 3f), copy.transform.Find("Panel").position);

            PlayerLoopHost.RunFrames(4, 0.1f);
            // The copy's coroutine destroyed the copy's label; the prefab's stays.
            Assert.Null(copy.transform.Find("Panel/Label"));
            Assert.NotNull(prefab.transform.Find("Panel/Label"));
        }

        [Fact]
        public void PlayerPrefsAreKeptInTheDataFolder()
        {
            string folder = NewDataFolder();
            PlayerPrefs.SetInt("AutoLoginCheck", 1);
            PlayerPrefs.SetString("name", "a\tb");
            // The same folder is set again before reading, and the values must still come back; a
            // key never set gives the default passed in.
            PlayerLoopHost.DataFolder = folder;
            Assert.Equal(1, PlayerPrefs.GetInt("AutoLoginCheck"));
            Assert.Equal("a\tb", PlayerPrefs.GetString("name"));
            Assert.Equal(7, PlayerPrefs.GetInt("missing", 7));
        }
    }
}
