using System.Collections;
using Teldetec.Framework.Stage;

namespace StageHelper
{
	/// <summary>
	/// The maps shown by the field, dungeon and battle stages: which map each last loaded, so that
	/// a map already in memory is switched to rather than loaded again.
	/// </summary>
	public static class SceneSwitch
	{
		public static string MapPathDungeon = string.Empty;
		public static string MapPathBattle = string.Empty;

		/// <summary>The battle about to start uses another map than the one loaded (set by Battle).</summary>
		public static bool IsAnotherBattleMap = false;
		public static bool IsAnotherSoldierBatchBattleMap = false;

		private static string s_strLastLoadedField = string.Empty;
		private static string s_strLastDungeonBattleMap = string.Empty;
		private static string s_strLastSoldierBatchBattleMap = string.Empty;

		public static bool IsDifferentDungeonBattleMap
		{
			get { return MapPathBattle != s_strLastDungeonBattleMap; }
		}

		public static bool IsDifferentSoldierBatchBattleMap
		{
			get { return MapPathBattle != s_strLastSoldierBatchBattleMap; }
		}

		public static void SetLastLoadedField(string mapPath)
		{
			s_strLastLoadedField = mapPath;
		}

		/// <summary>Destroys the battle map's objects and forgets which battle map was loaded.</summary>
		public static void DeleteBattleScene()
		{
			TsSceneSwitcher.Instance.DeleteScene(TsSceneSwitcher.ESceneType.Battle);
			s_strLastDungeonBattleMap = string.Empty;
			s_strLastSoldierBatchBattleMap = string.Empty;
		}

		/// <summary>Destroys the field and battle maps; the territory stays.</summary>
		public static void DeleteSceneExceptTerritory()
		{
			TsSceneSwitcher.Instance.DeleteScene(TsSceneSwitcher.ESceneType.Field);
			DeleteBattleScene();
			s_strLastLoadedField = string.Empty;
		}

		/// <summary>
		/// Takes the newly loaded map objects into the scene type (bCollect), shows that type alone
		/// (bSwitch), and notes the map now loaded for it (bRemember).
		/// </summary>
		public static IEnumerator CollectAndSwitch(TsSceneSwitcher.ESceneType eType, bool bCollect, bool bSwitch, bool bRemember)
		{
			yield return true;

			if (bCollect)
				TsSceneSwitcher.Instance.CollectAllMapGameObjects(eType);
			if (bSwitch)
				TsSceneSwitcher.Instance.Switch(eType);

			if (bRemember && eType == TsSceneSwitcher.ESceneType.Battle)
			{
				if (Scene.PreScene == Scene.Type.SOLDIER_BATCH_BATTLE_BABELTOWER)
					s_strLastSoldierBatchBattleMap = MapPathBattle;
				else
					s_strLastDungeonBattleMap = MapPathBattle;
			}
			else if (bRemember && eType == TsSceneSwitcher.ESceneType.Field && !string.IsNullOrEmpty(MapPathDungeon))
			{
				s_strLastLoadedField = MapPathDungeon;
			}
		}
	}
}
