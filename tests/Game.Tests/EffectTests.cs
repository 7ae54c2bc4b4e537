using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class EffectTests
    {
        readonly TerritoryEntry m_Territory;

        public EffectTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// In the territory entered from the start, its effects are made by key under their
        /// holders and their scripts run: the water under the background steps its own material's
        /// texture offset (the shared blank material stays as it was), the altar's and the fire's
        /// emitters let particles go. heal_hit made by key on an object runs until its destroy
        /// script ends it after its second, while the effect itself waits for its table time.
        /// </summary>
        [Fact]
        public void TerritoryEffectsRunAndATimedOneIsEndedByItsScript()
        {
            UV_Animation water = UnityEngine.Object.FindObjectsOfType<UV_Animation>().Single(a => a.transform.parent.name == "fx_BG_water");
            Assert.Equal("DrawTexture_BG", water.transform.parent.parent.name);
            Material own = water.GetComponent<Renderer>().material;
            Vector2 before = own.mainTextureOffset;
            m_Territory.RunFor(0.3f);
            Assert.NotEqual(before, own.mainTextureOffset);
            Assert.Equal(Vector2.zero, Resources.Load<Material>("FX/Effect/fx_effect").mainTextureOffset);
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<ParticleScript>());
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<TsParticleScript>());

            var hero = new GameObject("hero");
            BaseEffect hit = BaseEffectManager.GetInstance().CreateUnit(hero, "heal_hit");
            Assert.Same(hero.transform, hit.GetEffect().transform.parent);
            m_Territory.RunUntil(() => hit.DOWNLOAD_COMPLETE, 5, "heal_hit was not read");
            Transform loaded = hit.GetEffect().transform.GetChild(0);
            Assert.NotNull(loaded.GetComponent<DestroyScript>());
            m_Territory.RunUntil(() => loaded == null, 5, "heal_hit's destroy script did not end it");
            Assert.True(hit.IsActive());
            UnityEngine.Object.Destroy(hero);
        }
    }
}
