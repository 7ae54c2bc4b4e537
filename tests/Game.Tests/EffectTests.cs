using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class EffectTests
    {
        static string DataRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.csproj")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "Assets");
        }

        /// <summary>The effect table read from the shipped data folder, which is also the file root (the base path code "local").</summary>
        static void LoadEffectTable()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = DataRoot();
            NrGlobalReference.Instance.localWWW = true;
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, DataRoot() + "/");
            BASE_EFFECT_UNIT_Manager table = BASE_EFFECT_UNIT_Manager.GetInstance();
            Assert.True(table.LoadFromVALDATEC(table.m_strFilePath));
        }

        /// <summary>One frame of the player loop and of the game's per-frame updates (NrUpdaeProcessor, as Main runs it).</summary>
        static void Frame(float seconds)
        {
            PlayerLoopHost.RunFrame(seconds);
            NrTSingleton<NrUpdaeProcessor>.Instance.MainUpdate();
        }

        /// <summary>
        /// heal_hit made by its key on a character's object: its object stands under the character,
        /// its bundle (read from the data folder) is put under it and its scripts run frame by frame
        /// (the frames step its own material's texture offset, not the shared one), its destroy
        /// script ends it after its second, and the manager retires the effect at its table time.
        /// </summary>
        [Fact]
        public void EffectMadeByKeyRunsItsScriptsUntilItsDestroyScriptEndsIt()
        {
            LoadEffectTable();
            var hero = new GameObject("hero");
            BaseEffect effect = BaseEffectManager.GetInstance().CreateUnit(hero, "heal_hit");
            Assert.NotNull(effect);
            Assert.Same(hero.transform, effect.GetEffect().transform.parent);
            Assert.Equal("heal_hit", effect.GetEffect().name);

            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!effect.DOWNLOAD_COMPLETE && clock.Elapsed < TimeSpan.FromSeconds(5))
                Frame(0f);
            Transform loaded = effect.GetEffect().transform.GetChild(0);
            Assert.NotNull(loaded.GetComponent<DestroyScript>());
            Renderer renderer = loaded.GetComponent<Renderer>();

            Frame(0.05f);
            Vector2 first = renderer.material.mainTextureOffset;
            Frame(0.15f);
            Frame(0.05f);
            Assert.NotEqual(first, renderer.material.mainTextureOffset);
            Assert.Equal(Vector2.zero, Resources.Load<Material>("FX/Effect/fx_effect").mainTextureOffset);

            for (int i = 0; i < 8; i++)
                Frame(0.1f);
            Assert.True(loaded == null);
            Assert.True(effect.GetEffect() != null);
            Assert.True(effect.IsActive());

            for (int i = 0; i < 45; i++)
                Frame(0.1f);
            Assert.False(effect.IsActive());
            Assert.Equal(0, hero.transform.childCount);
        }
    }
}
