/*
 * A snapshot of one replay step: game state, player and ball transforms, animation, input bits,
 * and combo, heart, sound, point and effect values.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml.Serialization;


public class ReplayData
{
	public GAME_STATE m_eGameState = GAME_STATE.PLAY;
	
	// Move
	public Vector3 m_v3Position = Vector3.zero;
	public Quaternion m_rotRotation = new Quaternion();

	// Ball
	public Vector3 m_v3BallPosition = Vector3.zero;
	public Quaternion m_rotBallRotation = new Quaternion();

	public float m_fAniSpeed;
	public string m_strAniName = string.Empty;
	public uint m_dwKeyInput;	// 조작 검사.

	public int m_nComboCount;
	public int m_nHeartNum;
	public int m_nGirlSound;
	/// <summary>
	/// Starts at -1, while the other integer fields start at 0.
	/// </summary>
	public int m_nEffectSound = -1;
	public int m_nPoint;
	public float m_fEffectVolumn;

	public int m_nMovingPoint;
	public int m_nMoveKind;
	public int m_nBallEffect;
}
