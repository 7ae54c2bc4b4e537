/*
 * Holds one battle camera setting: offset, two angles, field of view, distance, density,
 * depth-of-field focus and fade alpha. Unity can serialize it, and SetData copies values in from
 * another step or from loose values.
 */
using UnityEngine;

[System.Serializable]
public class BfCamStep
{
	public Vector3 pos_offset;
	public float fangleX;
	public float fangleY;
	public float fFov;
	public float fDistance; // 거리
	public float fDensity;
	public float fDofFocus;
	public float fFadeAlpha; // 카메라컬러. 알파
	public BfCamStep()
	{

	}
	public BfCamStep(Vector3 _pos_offset, float angleX,float angleY, float fov, float dis, float density, float Dof,float fadeAlpha)
	{
		SetData(_pos_offset, angleX, angleY, fov, dis, density, Dof, fadeAlpha);
	}

	public void SetData(BfCamStep Src)
	{
		SetData(Src.pos_offset, Src.fangleX,Src.fangleY, Src.fFov, Src.fDistance, Src.fDensity, Src.fDofFocus,Src.fFadeAlpha);
	}
	public void SetData(Vector3 _pos_offset,float angleX,float angleY, float fov, float dis, float density, float Dof,float fadeAlpha)
	{
		pos_offset = _pos_offset;
		fangleX = angleX;
		fangleY = angleY;
		fFov = fov;
		fDistance = dis;
		fDensity = density;
		fDofFocus = Dof;
		fFadeAlpha = fadeAlpha;
	}
	/// <summary>
	/// Compares only fDistance, within 0.01, whatever the other fields hold: for example 5.0
	/// against 5.005 gives true and 5.0 against 5.02 gives false.
	/// </summary>
	public bool IsSame(BfCamStep Src)
	{
		float fvalue = fDistance - Src.fDistance;

		if(0.01f <= Mathf.Abs(fvalue))
			return false;

		return true;
	}
}
