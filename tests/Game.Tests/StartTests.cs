using System;
using System.IO;
using Teldetec.Framework.Stage;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        /// <summary>
        /// The shipped data folder seen through a fresh folder of links, so that what the run writes
        /// (PlayerPrefs, caches) starts empty and stays out of the repository.
        /// </summary>
        static string FreshDataFolder()
        {
            string assets = FirstScene.FindDataFolder();
            string folder = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string entry in Directory.GetFileSystemEntries(assets))
            {
                string name = Path.GetFileName(entry);
                if (name == "Persistent" || name == "Cache") continue;
                string link = Path.Combine(folder, name);
                if (Directory.Exists(entry)) Directory.CreateSymbolicLink(link, entry);
                else File.CreateSymbolicLink(link, entry);
            }
            return folder;
        }

        [Fact]
        public void ThePlayerRunsFromTheFirstSceneToTheLoginStage()
        {
            PlayerLoopHost.Reset();
            Assert.NotNull(FirstScene.Load(FreshDataFolder()));

            PlayerLoopHost.RunFrames(30, 0.05f);

            Assert.Equal("StgLoginMobile", StageSystem.GetCurrentStageName());
            Assert.Equal(Scene.Type.LOGIN_MOBILE, Scene.CurScene);
        }
    }
}
