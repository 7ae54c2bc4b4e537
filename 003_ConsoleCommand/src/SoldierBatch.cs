using UnityEngine;

/// <summary>
/// The soldier batch scene (Scene.Type.SOLDIER_BATCH), where soldiers are placed on the battle
/// map before a battle. InputModule hands it the scene's drags and turns through INPUT, which
/// moves the batch camera (CameraSoldierBatch).
/// </summary>
public class SoldierBatch
{
	/// <summary>
	/// The scene's one instance, made on first use.
	/// </summary>
	public static SoldierBatch SOLDIERBATCH
	{
		get
		{
			if (s_kInstance == null)
				s_kInstance = new SoldierBatch();
			return s_kInstance;
		}
	}
	private static SoldierBatch s_kInstance = null;

	public readonly SoldierBatchInput INPUT = new SoldierBatchInput();

	/// <summary>
	/// The scene's touch input, applied to the batch camera. Nothing happens while that camera
	/// is not up (CameraSoldierBatch.GetCamera() is null).
	/// </summary>
	public class SoldierBatchInput
	{
		/// <summary>World units the camera moves per screen pixel dragged.</summary>
		private const float DRAG_SCALE = 0.05f;

		private Vector3 m_v3LastDrag = Vector3.zero;
		private int m_nLastDragFrame = -2;

		/// <summary>
		/// Called each frame of a drag: pans the camera over the ground against the pointer's
		/// move since the drag's previous frame (the first frame of a drag only marks its place).
		/// </summary>
		public void Drag()
		{
			Vector3 v3Pos = Input.mousePosition;
			bool bGoingOn = (m_nLastDragFrame == Time.frameCount - 1);
			Vector3 v3Delta = v3Pos - m_v3LastDrag;
			m_v3LastDrag = v3Pos;
			m_nLastDragFrame = Time.frameCount;
			if (!bGoingOn)
				return;

			CameraSoldierBatch cCamera = CameraSoldierBatch.GetCamera();
			if (cCamera == null)
				return;

			// The camera's right and forward, flat on the ground.
			Vector3 v3Right = cCamera.transform.right;
			Vector3 v3Forward = cCamera.transform.forward;
			v3Right.y = 0f;
			v3Forward.y = 0f;
			Vector3 v3Move = (v3Right.normalized * -v3Delta.x + v3Forward.normalized * -v3Delta.y) * DRAG_SCALE;
			cCamera.SetMovePos(cCamera.GetPos() + v3Move);
		}

		/// <summary>
		/// Turns the camera around its target by the value (degrees).
		/// </summary>
		public void Rotate(float a_fValue)
		{
			CameraSoldierBatch cCamera = CameraSoldierBatch.GetCamera();
			if (cCamera == null)
				return;

			cCamera.StepValue.fangleX += a_fValue;
			cCamera.StartCameraPos();
		}
	}
}
