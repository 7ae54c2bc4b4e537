using UnityEngine;

/// <summary>
/// Makes a battle unit's model blink to show it is selected, targeted, pointed at or an enemy:
/// the model's illumination pulses while any of the states is on.
/// </summary>
public class NmPlayerBlinker : MonoBehaviour
{
	/// <summary>
	/// Pulses a second.
	/// </summary>
	public const float BLINK_SPEED = 2f;

	private CPlayer m_kPlayer;
	private bool m_bTarget;
	private bool m_bOverTarget;
	private bool m_bSelect;
	private bool m_bEnemy;

	public void Init(CPlayer a_kPlayer)
	{
		m_kPlayer = a_kPlayer;
		m_bTarget = m_bOverTarget = m_bSelect = m_bEnemy = false;
	}

	public void SetTargetBlink(bool a_bOn)	{ m_bTarget = a_bOn; }
	public void SetOverTarget(bool a_bOn)	{ m_bOverTarget = a_bOn; }
	public void SetSelectBlink(bool a_bOn)	{ m_bSelect = a_bOn; }
	public void SetEnemyBlink(bool a_bOn)	{ m_bEnemy = a_bOn; }

	public bool IsBlink()
	{
		return m_bTarget || m_bOverTarget || m_bSelect || m_bEnemy;
	}

	private void Update()
	{
		if (m_kPlayer == null || m_kPlayer.GetCharInfo() == null)
			return;
		Nr3DCharBase k3DChar = m_kPlayer.GetCharInfo().Get3DCharBase();
		if (k3DChar == null)
			return;
		if (IsBlink())
			k3DChar.SetIlluminationCurrentValue(k3DChar.DefaultIllumination + Mathf.PingPong(Time.time * BLINK_SPEED, 1f));
		else if (k3DChar.CurrentIllumination > k3DChar.DefaultIllumination)
			k3DChar.SetIlluminationCurrentValue(k3DChar.DefaultIllumination);
	}
}
