using StageHelper;
using UnityEngine;

/// <summary>
/// What the game-world trigger steps ask of the game: quest states, whether the stage and the
/// player's character are there, and the ground height at a map point.
/// </summary>
public static class EventTriggerGameHelper
{
	public static bool IsQuestState(string QuestUnique, QUEST_CONST.eQUESTSTATE State)
	{
		return NrTSingleton<NrQuestSystem>.Instance.GetQuestState(QuestUnique) == State;
	}

	/// <summary>
	/// True once the current stage has finished changing scenes.
	/// </summary>
	public static bool IsLoadedStage()
	{
		return CommonTasks.IsEndOfPrework;
	}

	/// <summary>
	/// True once the player's character object exists.
	/// </summary>
	public static bool IsLoadMyChar()
	{
		return NrTSingleton<NrCharacterManager>.Instance.GetMyCharObject() != null;
	}

	/// <summary>
	/// The height of the ground under the map point (x, world z = y); 0 where nothing is hit.
	/// </summary>
	public static float GetGroundPosition(float x, float y)
	{
		RaycastHit hit;
		if (Physics.Raycast(new Vector3(x, 1000f, y), Vector3.down, out hit, 2000f))
			return hit.point.y;

		return 0f;
	}
}
