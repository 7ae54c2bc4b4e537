/*
 * Runs the game's own loaders and screen printer inside the test process after resetting the
 * player-loop host. One test builds a data folder of symbolic links to the shipped Assets with a
 * single trigger file replaced. The event-trigger loader then reads that folder while frames run.
 * The other test shows an EZ GUI form and an NGUI message box, then checks what PlayerScreen.Look
 * prints of them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class PlayerTests
    {
        static string DataRoot()
        {
            string dir = AppContext.BaseDirectory;
            // Walks up until a folder holds Game.csproj and returns its Assets folder, here
            // without a trailing separator.
            while (!File.Exists(Path.Combine(dir, "Game.csproj")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "Assets");
        }

        /// <summary>
        /// The shipped data folder seen through links, but for the territory section's trigger file,
        /// which holds one trigger of the test's.
        /// </summary>
        static string DataFolderWithTrigger(string triggerName)
        {
            string assets = DataRoot();
            string folder = Path.Combine(Path.GetTempPath(), "player-tests-" + Guid.NewGuid().ToString("N"));
            // The top level and xml are each rebuilt as real folders of links, so that
            // xml/nonserialize can be a real folder holding only the test's trigger file.
            foreach (string dir in new[] { "", "xml" })
            {
                Directory.CreateDirectory(Path.Combine(folder, dir));
                foreach (string entry in Directory.GetFileSystemEntries(Path.Combine(assets, dir)))
                {
                    string name = Path.GetFileName(entry);
                    // Persistent and Cache get no link, so anything written there stays out of the
                    // shipped folder; xml and nonserialize are real folders made here.
                    if (name == "Persistent" || name == "Cache" || name == "xml" || name == "nonserialize") continue;
                    string link = Path.Combine(folder, dir, name);
                    if (Directory.Exists(entry)) Directory.CreateSymbolicLink(link, entry);
                    else File.CreateSymbolicLink(link, entry);
                }
            }
            Directory.CreateDirectory(Path.Combine(folder, "xml", "nonserialize"));
            // The file's single EventTrigger carries the name that the test later asks for under
            // section 1, 1.
            File.WriteAllText(Path.Combine(folder, "xml", "nonserialize", "EventTrigger_MAP_1_1.xml"),
                "<EventTriggerList><EventTrigger Name=\"" + triggerName + "\"/></EventTriggerList>");
            return folder;
        }

        [Fact]
        public void TheTerritorySectionsTriggersAreReadFromTheDataFolderThroughTheGamesLoader()
        {
            PlayerLoopHost.Reset();
            Assert.NotNull(FirstScene.Load(DataFolderWithTrigger("ET_FROM_DATA_FOLDER")));

            // What StgInitialize's trigger task does: the territory's section, then its file.
            GameObject task = new GameObject("@EventTrigger_Async");
            EventTriggerDungeonManager.Instance.LoadDungeonTrigger(1, 1, true);
            EventTriggerDungeonManager.Instance.StartCoroutine(EventTriggerLoader.LoadEventTrigger_ASync(task));
            // The file is read in the background, as the engine's WWW does: frames run until it is in.
            for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 10 && EventTriggerDungeonManager.Instance.GetEventTrigger(1, 1, "ET_FROM_DATA_FOLDER") == null; Thread.Sleep(5))
                PlayerLoopHost.RunFrame(0.05f);

            // The loop gives up after 10 s of wall time, sleeping 5 ms between frames, so a
            // trigger that never arrives fails here.
            Assert.NotNull(EventTriggerDungeonManager.Instance.GetEventTrigger(1, 1, "ET_FROM_DATA_FOLDER"));
            Assert.StartsWith("file://", NrGlobalReference.Instance.basePath);
        }

        [Fact]
        public void LookPrintsTheShownWindowsOfBothUISystemsWithTheirShownControls()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = DataRoot();
            FormsManager forms = NrTSingleton<FormsManager>.Instance;
            forms.SetCreateFactory(new CCreateFormFactory_User());
            // An EZ GUI window built from its UI file, one of its buttons hidden...
            EzForm language = forms.ShowForm(G_ID.LANG_SELECT_DLG);
            language.GetControl("BT_Lang4").Visible = false;
            // ...under an NGUI form from its prefab, its Cancel button hidden by the form.
            GameObject camera = new GameObject("TerritoryCamera");
            CameraMgr cameras = new GameObject("CameraMgr").AddComponent<CameraMgr>();
            cameras.territory_Cam = camera.AddComponent<UICamera>();
            camera.AddComponent<CameraHandler>();
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.uiRoot2D = new GameObject("UIRoot").AddComponent<UIRoot>();
            ui.Init();
            MsgBoxUI.Create((sender, obj) => { }, 5, "Notice", "The server is busy.", eMsgType.MB_OK);

            var screen = new StringWriter();
            PlayerScreen.Look(screen);

            string[] lines = screen.ToString().Replace("\r", "").Split('\n');
            // Look writes a header with the window count, then each window with its shown controls
            // indented two spaces per level, starting with the message box over the language form.
            Assert.Equal("look: 2 windows, top first", lines[0]);
            Assert.Equal("window DLG_SubConfirm_mobile(Clone)", lines[1]);
            Assert.Contains("  Label_Note UILabel \"The server is busy.\"", lines);
            Assert.Contains("  Button_OK UITextButton", lines);
            Assert.Contains("    Label UILabel", lines);
            // None of the hidden controls gives a line, whether it was hidden by the test or by
            // the OK-only box.
            Assert.DoesNotContain(lines, l => l.Contains("Button_Cancel") || l.Contains("BT_Lang4") || l.Contains("DT_Check"));
            int window = Array.IndexOf(lines, "window LANG_SELECT_DLG (Lang_Select_Dlg)");
            Assert.True(window > 1);
            Assert.Equal("  La_title Label \"[#EFE685]Language\"", lines[window + 1]);
            Assert.Equal("  BT_Lang1 Button \"Korean\"", lines[window + 2]);
            // The FormsManager instance is shared, so the form is closed here to keep it from
            // reaching later tests.
            forms.CloseForm(G_ID.LANG_SELECT_DLG);
        }
    }
}
