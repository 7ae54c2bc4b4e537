/*
 * Small interfaces for event-trigger items. They can check a quest condition by its unique string,
 * set an actor name or text key, set a camera's position, angle and distance, or build a mini
 * camera.
 */
using UnityEngine;


public interface IEventTriggerItem_StateConditionQuest
{
	bool IsConditionQuest(string QuestUnique);
}

public interface IEventTrigger_ActorName
{
	void SetActorName(string ActorName);
}


public interface IEventTrigger_ActorText
{
	void SetTextKey(string TextKey);
}


public interface IEventTrigger_Camera
{
	void SetCameraValue(float x, float y, float Angle, float Distance);
}

public interface IEventTrigger_MiniCameraMake
{
	/// <summary>
	/// Sets position, Euler angles and field of view in one call, the same values the separate
	/// setters take.
	/// </summary>
	void SetMiniCameraInfo(Vector3 Position, Vector3 Angles, float FieldOfView);
	void SetPosition(Vector3 Position);
	void SetAngles(Vector3 Angles);
	void SetFieldOfView(float FieldOfView);

	Vector3 GetPosition();
	Vector3 GetAngles();
	float GetFieldOfView();
	string GetCameraName();
}
