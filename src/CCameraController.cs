/*
 * Each frame in the PLAY state, shifts the camera by the character's change in x and z since the
 * previous frame and aims it at a point 100 units above the character. The KICK and SCORE handlers
 * are empty, so the camera holds still in those states. Awake must record the character's starting
 * position before the first PlayMode call, because PlayMode measures movement against it.
 */
using UnityEngine;

class CCameraController : MonoBehaviour
{
    // Targeting
    public eCAMERA_STATE m_eCameraState;
    public GameObject m_objChar;
    public GameObject m_objBall;

    private Vector3 m_v3OldPosition;
    private Vector3 m_v3Target;

    public float m_fTimeScale = 1.0f;
    public float m_fTime = 1.0f;

    void Awake()
    {
        m_v3OldPosition = m_objChar.transform.position;
        m_v3Target = new Vector3(0.0f, 0.0f, 0.0f);
    }

    void Start()
    {
        m_eCameraState = eCAMERA_STATE.PLAY;
        m_fTime = 1.0f;
    }

    void Update()
    {
        switch (m_eCameraState)
        {
            case eCAMERA_STATE.PLAY:
                PlayMode();
                break;
            case eCAMERA_STATE.KICK:
                KickMode();
                break;
            case eCAMERA_STATE.SCORE:
                ScoreMode();
                break;
        }
    }

    private void PlayMode()
    {
        Vector3 v3CharTrans = m_objChar.transform.position;
        Vector3 v3OldTrans = transform.position;
        v3OldTrans.x += v3CharTrans.x - m_v3OldPosition.x;
        v3OldTrans.z += v3CharTrans.z - m_v3OldPosition.z;
        float fDeltaTime = Time.deltaTime * m_fTimeScale;
        
        // m_fTime climbs by the scaled frame time and is clamped at 1. Start sets it to 1, so both
        // lerps below land exactly on their targets unless something lowers it to blend in more
        // slowly.
        if ( m_fTime < 1.0f )
        {
            m_fTime += fDeltaTime;
        }
        else
        {
            m_fTime = 1.0f;
        }

        Vector3 v3Pos = Vector3.Lerp(transform.position, v3OldTrans, m_fTime);
        Vector3 vLook = Vector3.Lerp(m_v3Target, v3CharTrans + Vector3.up * 100.0f, m_fTime);

        transform.position = v3Pos;
        transform.LookAt(vLook);

        m_v3OldPosition = m_objChar.transform.position;
    }

    private void KickMode()
    {

    }

    private void ScoreMode()
	{
		
	}
}
