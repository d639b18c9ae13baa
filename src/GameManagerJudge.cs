using UnityEngine;

public partial class GameManager
{
	// 공을 차는 행위의 종류, Define.ACTION_* 와 같은 값
	public enum CActionKind
	{
		ACTION_KICK = 0,	// 준비 상태: 키 입력과 터치 발차기를 받는다
		ACTION_KICK_R,
		ACTION_KICK_L,
		ACTION_KNEE_R,
		ACTION_KNEE_L,
		ACTION_HEADING,
		ACTION_START,
	}

	/// <summary>
	/// Judges a touch of the ball. Good (true) when the ball is inside the window of that kind,
	/// with the launch force of StartBall, tilted so the ball lands back at the best distance and
	/// spun more the farther the touch was from it (JUDGE_BESTLEN, GOODLEN, BADLEN). Bad (false)
	/// outside the window, leaving the caller's values as they are.
	/// </summary>
	private bool CheckJudge(int nActionKind, ref float fForce, ref Vector3 v3ForceDir, ref Vector3 v3TorquePos)
	{
		float fMinLen = 0f;
		float fMaxLen = 0f;
		float fBestLen = 0f;
		float fMinHigh = 0f;
		float fMaxHigh = 0f;
		switch (nActionKind)
		{
			case (int)CActionKind.ACTION_KICK_R:
			case (int)CActionKind.ACTION_KICK_L:
				fMinLen = Define.KICK_MINDISTANCE;
				fMaxLen = Define.KICK_MAXDISTANCE;
				fBestLen = Define.KICK_BESTDISTANCE;
				fMinHigh = Define.KICK_MINHIGH;
				fMaxHigh = Define.KICK_MAXHIGH;
				break;
			case (int)CActionKind.ACTION_KNEE_R:
			case (int)CActionKind.ACTION_KNEE_L:
				fMinLen = Define.KNEE_MINDISTANCE;
				fMaxLen = Define.KNEE_MAXDISTANCE;
				fBestLen = Define.KNEE_BESTDISTANCE;
				fMinHigh = Define.KNEE_MINHIGH;
				fMaxHigh = Define.KNEE_MAXHIGH;
				break;
			case (int)CActionKind.ACTION_HEADING:
				fMinLen = Define.HEADING_MINDISTANCE;
				fMaxLen = Define.HEADING_MAXDISTANCE;
				fBestLen = Define.HEADING_BESTDISTANCE;
				fMinHigh = Define.HEADING_MINHIGH;
				fMaxHigh = Define.HEADING_MAXHIGH;
				break;
			default:
				return false;
		}

		if (m_fBallLen < fMinLen || m_fBallLen > fMaxLen || m_fBallHigh < fMinHigh || m_fBallHigh > fMaxHigh)
		{
			return false;
		}

		// 최적 거리와의 차이: 멀수록 공이 더 회전한다
		float fMissLen = m_fBallLen - fBestLen;
		float fSpin = 0f;
		if (Mathf.Abs(fMissLen) > Define.JUDGE_BADLEN)
		{
			fSpin = 3f;
		}
		else if (Mathf.Abs(fMissLen) > Define.JUDGE_GOODLEN)
		{
			fSpin = 2f;
		}
		else if (Mathf.Abs(fMissLen) > Define.JUDGE_BESTLEN)
		{
			fSpin = 1f;
		}

		// StartBall 과 같은 힘으로 다시 띄운다
		fForce = 7.8f;

		// The flight up and down takes 2 v / g under the ball's weighted gravity of SetBallPhysics;
		// the horizontal share that covers the miss in that time brings the ball back to the best
		// distance.
		Vector3 v3Back = m_trsMainChar.position - m_trsBall.position;
		v3Back.y = 0f;
		v3Back = v3Back.normalized;
		float fUpSpeed = Global.KickPower(fForce) * Time.fixedDeltaTime / m_trsBall.rigidbody.mass;
		float fGravity = Physics.gravity.magnitude * (1f + m_fBallWeight);
		float fFlightTime = 2f * fUpSpeed / fGravity;
		v3ForceDir = (Vector3.up + v3Back * (fMissLen / fFlightTime / fUpSpeed)).normalized;
		v3TorquePos = new Vector3(fSpin * Mathf.Sign(fMissLen), 0f, 0f);

		return true;
	}
}
