namespace Teldetec.Framework.Stage
{
	/// <summary>
	/// The scene the game shows now. A stage names its scene type on entry (ChangeSceneType); the
	/// type it replaces is kept as PreScene. The STG_* values name the stages that
	/// GameMessage.Private.FacadeHandler creates for a move.
	/// </summary>
	public static class Scene
	{
		public enum Type
		{
			None = 0,

			// stages a move can ask for
			STG_1STSYSTEMCHECK,
			STG_LOGIN,
			STG_MOBILENOTICE,
			STG_INITIALIZE,
			STG_SELECT_AVATAR,
			STG_TERRITORY,
			STG_WORLD,
			STG_DUNGEON,
			STG_CUTSCENE,
			STG_JUSTWAIT,
			STG_SOLDIERBATCH,
			NPATCHLAUNCHER,

			// scenes
			INITIAL,
			INTRO,
			NPATCH_DOWNLOAD,
			TITLE,
			TITLEGAME,
			LOGIN,
			LOGIN_MOBILE,
			NOTICE_MOBILE,
			SELSERVER,
			SELECT,
			SELECT_CHAR,
			SELECT_CHARACTER,
			CHARACTERSELECT,
			SELECTAVATAR_MOBILE,
			READY,
			GAME,
			PATCH_GAME_INIT,
			LOGIC_GAME_INIT,
			MAIN,
			MAIN_W,
			CHAT,
			TERRITORY,
			territory,
			CASTLE,
			CASTLE_WALL,
			VILLAGE,
			WORLD,
			lobby_island,
			FIELD,
			DUNGEON,
			BATTLE,
			BATTLE_WORLD,
			BATTLE_TERRITORY,
			SOLDIER_BATCH,
			SOLDIER_BATCH_BATTLE_BABELTOWER,
			CUTSCENE,
			ARENA,
			PVP_LOGIN,
			WORLD_PVP_LOGIN,
			NPCTRADE,
			NPC_ITEM_STORE,
		}

		public enum SubType
		{
			Null = 0,
			SELECT,
			NONSKY_VIEW,
		}

		private static Type s_curScene = Type.None;
		private static Type s_preScene = Type.None;
		private static SubType s_curSubScene = SubType.Null;

		public static Type CurScene
		{
			get { return s_curScene; }
		}

		public static Type PreScene
		{
			get { return s_preScene; }
		}

		public static SubType CurSubScene
		{
			get { return s_curSubScene; }
		}

		public static bool IsCurScene(Type type)
		{
			return s_curScene == type;
		}

		public static void ChangeSceneType(Type type)
		{
			s_preScene = s_curScene;
			s_curScene = type;
		}

		public static void ChangeSubSceneType(SubType type)
		{
			s_curSubScene = type;
		}
	}
}
