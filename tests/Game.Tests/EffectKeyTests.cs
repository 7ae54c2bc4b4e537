using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class EffectKeyTests
    {
        static string DataRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.csproj")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "Assets");
        }

        /// <summary>One frame of the player loop and of the game's per-frame updates, as Main runs them.</summary>
        static void Frame()
        {
            PlayerLoopHost.RunFrame(0.1f);
            NrTSingleton<NrUpdaeProcessor>.Instance.MainUpdate();
        }

        /// <summary>A fresh player loop over the shipped data, with the effect table loaded.</summary>
        static BaseEffectManager LoadedManager()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = DataRoot();
            NrGlobalReference.Instance.localWWW = true;
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, DataRoot() + "/");
            BASE_EFFECT_UNIT_Manager table = BASE_EFFECT_UNIT_Manager.GetInstance();
            Assert.True(table.LoadFromVALDATEC(table.m_strFilePath));
            return BaseEffectManager.GetInstance();
        }

        /// <summary>
        /// The manager's rules by key, over the shipped effect table: a key the table lacks makes
        /// nothing; an instant effect is found by its own key until it is removed, and the key
        /// then makes a new one; DeleteEffect ends every effect of a table key (one a pass), and
        /// leaves the others running.
        /// </summary>
        [Fact]
        public void EffectsAreMadeFoundAndEndedByTheirKeys()
        {
            BaseEffectManager manager = LoadedManager();
            var cell = new GameObject("cell");

            Assert.Null(manager.CreateUnit(cell, "no_such_effect"));

            BaseEffect research = manager.MakeInstantEffect("research", "Fx_Research_btn", cell, float.PositiveInfinity, Vector3.zero);
            Assert.True(manager.ContainsInstantEffectKey("research"));
            manager.RemoveInstantEffect("research");
            Frame();
            Assert.False(manager.ContainsInstantEffectKey("research"));
            Assert.False(research.IsActive());
            Assert.NotNull(manager.MakeInstantEffect("research", "Fx_Research_btn", cell, float.PositiveInfinity, Vector3.zero));

            BaseEffect zzz1 = manager.CreateUnit(cell, "Fx_Zzz", float.PositiveInfinity);
            BaseEffect zzz2 = manager.CreateUnit(cell, "Fx_Zzz", float.PositiveInfinity);
            BaseEffect water = manager.CreateUnit(cell, "fx_BG_water", float.PositiveInfinity);
            manager.DeleteEffect("Fx_Zzz");
            Frame();
            Frame();
            Assert.False(zzz1.IsActive());
            Assert.False(zzz2.IsActive());
            Assert.True(water.IsActive());
            Assert.True(manager.ContainsInstantEffectKey("research"));
            manager.Clear();
        }

        /// <summary>
        /// An instant effect made again under the key of one still showing replaces it: the old
        /// one ends, the new one is found by the key.
        /// </summary>
        [Fact]
        public void AnInstantEffectMadeAgainUnderItsLiveKeyReplacesIt()
        {
            BaseEffectManager manager = LoadedManager();
            var cell = new GameObject("cell");

            BaseEffect first = manager.MakeInstantEffect("research", "Fx_Research_btn", cell, float.PositiveInfinity, Vector3.zero);
            BaseEffect second = manager.MakeInstantEffect("research", "Fx_Research_btn", cell, float.PositiveInfinity, Vector3.zero);
            Assert.NotNull(second);
            Assert.False(first.IsActive());
            Frame();
            Assert.True(manager.ContainsInstantEffectKey("research"));
            Assert.True(second.IsActive());
            manager.Clear();
        }
    }
}
