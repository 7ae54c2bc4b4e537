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
        static void NewPlayer()
        {
            PlayerLoopHost.Reset();
            string folder = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            PlayerLoopHost.DataFolder = folder;
            new GameObject("StageDriver").AddComponent<StageDriver>();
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
    }
}
