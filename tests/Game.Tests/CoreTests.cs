using System;
using System.IO;
using StageHelper;
using Teldetec.Framework.Stage;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Drives the stage system from the player loop, as NmMainFrameWork does before the first run is passed.</summary>
    public class StageDriver : MonoBehaviour
    {
        void Update()
        {
            StageSystem.Update();
        }
    }

    [Collection("Game")]
    public class CoreTests
    {
        static string NewPlayer()
        {
            PlayerLoopHost.Reset();
            string folder = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            PlayerLoopHost.DataFolder = folder;
            new GameObject("StageDriver").AddComponent<StageDriver>();
            return folder;
        }

        /// <summary>Files are read in the background: frames run until the condition holds (at most 5 s).</summary>
        static void RunFramesUntil(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.Elapsed < TimeSpan.FromSeconds(5))
                PlayerLoopHost.RunFrame(0.1f);
        }

        [Fact]
        public void StageRunsItsTasksInOrderFrameByFrameThenMovesToTheNext()
        {
            NewPlayer();
            var notice = new StgMobileNotice();
            StageSystem.SetStartStage(notice);

            // Frame 1: the notice stage enters, names its scene and starts the first of its two
            // tasks (InitializeChangeScene), which waits a frame.
            PlayerLoopHost.RunFrame(0.1f);
            Assert.Equal("StgMobileNotice", StageSystem.GetCurrentStageName());
            Assert.Equal(Scene.Type.NOTICE_MOBILE, Scene.CurScene);
            Assert.False(CommonTasks.IsEndOfPrework);
            Assert.Equal(2, StageSystem.GetCurrentStageCoTaskCount());

            // Frame 2: the first task ends and hands on to FinalizeChangeScene, which waits a frame.
            PlayerLoopHost.RunFrame(0.1f);
            Assert.False(CommonTasks.IsEndOfPrework);
            Assert.Equal(1, StageSystem.GetCurrentStageCoTaskCount());

            // Frame 3: the scene change is finished.
            PlayerLoopHost.RunFrame(0.1f);
            Assert.True(CommonTasks.IsEndOfPrework);
            Assert.Equal(0, StageSystem.GetCurrentStageCoTaskCount());

            // A move is only reserved; the notice stage exits on the next frame, and a second move
            // asked for meanwhile is refused.
            StageSystem.ReserveMoveStage(new StgJustWait());
            StageSystem.ReserveMoveStage(new StgError("not this one"));
            Assert.True(StageSystem.IsReservedMoveStage);
            Assert.Equal("StgMobileNotice", StageSystem.GetCurrentStageName());

            PlayerLoopHost.RunFrame(0.1f);
            Assert.False(StageSystem.IsReservedMoveStage);
            Assert.Equal("StgJustWait", StageSystem.GetCurrentStageName());
            Assert.Equal(Scene.Type.NOTICE_MOBILE, Scene.CurScene);
        }

        [Fact]
        public void PopReturnsToTheStageUnderAndEntersItAgain()
        {
            NewPlayer();
            StageSystem.SetStartStage(new StgMobileNotice());
            PlayerLoopHost.RunFrames(3, 0.1f);

            StageSystem.ReservePushStage(new StgError("pushed"));
            PlayerLoopHost.RunFrame(0.1f);
            Assert.Equal("StgError", StageSystem.GetCurrentStageName());
            Assert.Equal(Scene.Type.None, Scene.CurScene);

            StageSystem.ReservePopStage();
            PlayerLoopHost.RunFrame(0.1f);
            Assert.Equal("StgMobileNotice", StageSystem.GetCurrentStageName());
            Assert.Equal(Scene.Type.NOTICE_MOBILE, Scene.CurScene);
            Assert.Equal(Scene.Type.None, Scene.PreScene);
            Assert.Equal(2, StageSystem.GetCurrentStageCoTaskCount());
        }
    

        [Fact]
        public void BundleItemIsReadFromTheDataFolderOnceUntilItsGroupIsUnloaded()
        {
            string folder = NewPlayer();
            TsBundle.Option.localWWW = true;
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, folder + "/");
            File.WriteAllText(Path.Combine(folder, "note.txt"), "first");

            var item = TsBundle.Holder.TryGetOrCreateBundle("note.txt");
            Assert.Same(item, TsBundle.Holder.TryGetOrCreateBundle("NOTE.TXT"));
            item.SetItemType(TsBundle.ItemType.USER_STRING);
            string got = null;
            item.SetCallback((w, o) => got = w.safeString + o, "!");
            TsImmortal.bundleService.RequestDownloadCoroutine(item);
            RunFramesUntil(() => got != null);
            Assert.Equal("first!", got);

            // Read once: a new request hands on what was read, not the file's new text.
            File.WriteAllText(Path.Combine(folder, "note.txt"), "second");
            got = null;
            TsImmortal.bundleService.RequestDownloadCoroutine(item);
            Assert.Equal("first!", got);

            // Unloading the group (the current stage's) forgets it; the next request reads again.
            TsBundle.Holder.UnloadBundleGroup(TsBundle.Option.currentStackName);
            var again = TsBundle.Holder.TryGetOrCreateBundle("note.txt");
            again.SetItemType(TsBundle.ItemType.USER_STRING);
            got = null;
            again.SetCallback((w, o) => got = w.safeString, null);
            TsImmortal.bundleService.RequestDownloadCoroutine(again);
            RunFramesUntil(() => got != null);
            Assert.Equal("second", got);

            // A file the folder does not hold ends canceled, and the callback still runs.
            var missing = TsBundle.Holder.TryGetOrCreateBundle("nothere.txt");
            bool called = false;
            missing.SetCallback((w, o) => called = true, null);
            TsImmortal.bundleService.RequestDownloadCoroutine(missing);
            RunFramesUntil(() => missing.isCompleteAsyncOp);
            Assert.True(called);
            Assert.True(missing.isCanceled);
        }
        static void RunToEnd(System.Collections.IEnumerator run)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (run.MoveNext() && clock.Elapsed < TimeSpan.FromSeconds(5)) { }
        }

        [Fact]
        public void PatchLauncherFetchesWhatTheNewerListHasAndTheDataFolderLacks()
        {
            string folder = NewPlayer();
            string cdn = Path.Combine(folder, "cdn");
            string data = Path.Combine(folder, "data");
            Directory.CreateDirectory(Path.Combine(cdn, "kr"));
            Directory.CreateDirectory(Path.Combine(cdn, "jp"));
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(cdn, "a.txt"), "aaaa");
            File.WriteAllText(Path.Combine(cdn, "b.txt"), "bb");
            File.WriteAllText(Path.Combine(cdn, "kr", "t.txt"), "kr");
            File.WriteAllText(Path.Combine(cdn, "jp", "t.txt"), "jp");
            File.WriteAllText(Path.Combine(data, "a.txt"), "AAAA");
            File.WriteAllText(Path.Combine(cdn, "finalpatchlist.txt"),
                "version\t3\nRESOURCE\ta.txt\t4\nRESOURCE\tb.txt\t2\nLANG\tkr/t.txt\t2\nLANG\tjp/t.txt\t2\n");

            var launcher = NPatch.Launcher.Instance;
            RunToEnd(launcher.Run("file://" + cdn, data, "kr"));

            // a.txt is there with the listed size and stays; b.txt and the chosen language's file come.
            Assert.Equal(NPatch.ERRORLEVEL.SUCCESS, launcher._status.error);
            Assert.Equal(2, launcher._status.fileCount);
            Assert.Equal("AAAA", File.ReadAllText(Path.Combine(data, "a.txt")));
            Assert.Equal("bb", File.ReadAllText(Path.Combine(data, "b.txt")));
            Assert.True(File.Exists(Path.Combine(data, "kr", "t.txt")));
            Assert.False(File.Exists(Path.Combine(data, "jp", "t.txt")));
            Assert.Equal(3, NPatch.Launcher.LocalVersion);

            // The same list again: the data folder is at its version, nothing is fetched.
            File.Delete(Path.Combine(data, "b.txt"));
            RunToEnd(launcher.Run("file://" + cdn, data, "kr"));
            Assert.Equal(NPatch.ERRORLEVEL.ALREADYFINALVERSION, launcher._status.error);
            Assert.Equal(0, launcher._status.fileCount);
            Assert.False(File.Exists(Path.Combine(data, "b.txt")));

            // A newer list whose file differs from the size it names fails the check and keeps the version.
            File.WriteAllText(Path.Combine(cdn, "finalpatchlist.txt"), "version\t4\nRESOURCE\tb.txt\t5\n");
            RunToEnd(launcher.Run("file://" + cdn, data, "kr"));
            Assert.Equal(NPatch.ERRORLEVEL.ERR_FILEVERIFY, launcher._status.error);
            Assert.Equal(3, NPatch.Launcher.LocalVersion);

            // No list at the address.
            RunToEnd(launcher.Run("file://" + Path.Combine(folder, "nocdn"), data, "kr"));
            Assert.Equal(NPatch.ERRORLEVEL.ERR_LOADPATCHLIST, launcher._status.error);
        }
}
}
