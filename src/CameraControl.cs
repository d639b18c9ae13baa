/*
 * Keeps a camera above and behind a character while looking at a point above it, with a rotatable
 * dummy transform setting the viewing direction. Init sets a fixed starting pose. Each Update
 * eases the camera toward an offset along the dummy's up and forward axes, aims it, and, with
 * auto-rotation on, turns the dummy toward the nearer side marker's orientation. Rotation lets
 * input turn the dummy directly.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public GameManager m_csGameManager;
    public float m_fCamDistance;

    public Transform m_trsChar;
    public Transform m_trsBall;
    public Transform m_trsCharDummy;

    public bool m_isAutoRot;
    public Transform m_trsCharLeft;
    public Transform m_trsCharRight;

    public float m_fFocusPoint  = 50f;
    public float m_fSmoothPosTime = 0.3f;
    public float m_fCamHeightLen = 100.0f;
    public float m_fCamBackLen = 200.0f;

    private Vector3 m_v3CamDir = Vector3.zero;
    void Awake()
    {
         Init();
    }
    void Start()
    {
       
    }
    public void Init()
    {
        transform.position          = new Vector3(0,   125, 300);
        transform.rotation          = Quaternion.Euler(new Vector3(10, 180, 0));
        m_trsCharDummy.localRotation= Quaternion.Euler(new Vector3(0,   0,  0));

        m_v3CamDir = transform.position - m_trsChar.position;
        m_v3CamDir = m_v3CamDir.normalized;
       
        Define.Log("CamInit = " + m_v3CamDir + " Distance = " + m_fCamDistance);
    }
    void Update()
    {
        CameraSettings(Time.deltaTime);
    }
    private void CameraSettings(float fDeltaTime)
    {
        
        //PositionCam.
        Vector3 v3NewBallPos = this.m_trsBall.position;
        v3NewBallPos.y = 0;
        Vector3 v3NewCharPos = this.m_trsChar.position;
        v3NewCharPos.y = 0;
        Vector3 v3NewCamPos = this.transform.position;
        v3NewCamPos.y = 0;

        // Ball and character are flattened to y = 0, so this is ground-plane distance. The camera
        // only moves while the ball is more than 5 units from the character.
        Vector3 v3CamCharDir = (v3NewBallPos - v3NewCharPos);
        float fStdDis = v3CamCharDir.magnitude;
        v3CamCharDir = v3CamCharDir.normalized;

        float fSmoothTime = this.m_fSmoothPosTime;
        if (fStdDis > 5)
        {
            // The side markers sit 10 units left and right of the flattened character along its
            // right axis. CameraAutoRotation compares their distances to the camera.
            m_trsCharLeft.position = v3NewCharPos - m_trsChar.right * 10.0f;
            m_trsCharRight.position = v3NewCharPos + m_trsChar.right * 10.0f;

            this.m_trsCharDummy.position = m_trsChar.position;
            Vector3 v3CharPosDummyPos = this.m_trsCharDummy.position;
            // Mixes m_fCamHeightLen along the dummy's up axis with m_fCamBackLen along its forward
            // axis. With the defaults 100 and 200, the normalized direction is about 0.447 up and
            // 0.894 forward, and the target sits m_fCamDistance along it from the character.
            Vector3 v3CharPosDummyDir = this.m_trsCharDummy.up.normalized * m_fCamHeightLen + this.m_trsCharDummy.forward.normalized * m_fCamBackLen;

            Vector3 v3CamTargetPos = v3CharPosDummyPos + v3CharPosDummyDir.normalized * m_fCamDistance;
            Vector3 v3NewCamDir = v3CamTargetPos - this.transform.position;

            Interpolate.EaseType easeType;
            easeType = Interpolate.EaseType.EaseOutCirc;

            Interpolate.Function ease = Interpolate.Ease(easeType);

            this.transform.position = Interpolate.Ease(ease, this.transform.position, v3NewCamDir, fDeltaTime, fSmoothTime);
        }
        
        Vector3 v3CharCamPos = this.m_trsChar.position;
        v3CharCamPos.y = v3CharCamPos.y + m_fFocusPoint;
        transform.LookAt(v3CharCamPos, Vector3.up);

        CameraAutoRotation();
    }
    private void CameraAutoRotation()
    {
        if (m_isAutoRot == true)
        {
            if (m_csGameManager.m_eGameState == GAME_STATE.PLAY || m_csGameManager.m_eGameState == GAME_STATE.TUTORIAL)
            {
                // Auto-rotation runs in PLAY, or in TUTORIAL only once m_isPlayTutorial is set.
                if ((m_csGameManager.m_eGameState == GAME_STATE.TUTORIAL) && (m_csGameManager.m_isPlayTutorial == false))
                {
                    return;
                }

                Vector3 v3CamPos = this.transform.position;
                v3CamPos.y = 0;

                // If the left marker is farther from the camera, the dummy turns toward the right
                // marker's orientation; otherwise it turns toward the left marker's. A factor of
                // 0.06 covers 6% of the remaining angle per frame, so the turn rate depends on
                // frame rate.
                if ((m_trsCharLeft.position - v3CamPos).magnitude > (m_trsCharRight.position - v3CamPos).magnitude)
                {
                    Quaternion rot = Quaternion.LookRotation(m_trsCharRight.forward, m_trsCharRight.up);
                    m_trsCharDummy.rotation = Quaternion.Slerp(m_trsCharDummy.rotation, rot, 0.06f);
                }
                else
                {
                    Quaternion rot = Quaternion.LookRotation(m_trsCharLeft.forward, m_trsCharLeft.up);
                    m_trsCharDummy.rotation = Quaternion.Slerp(m_trsCharDummy.rotation, rot, 0.06f);
                }
            }
        }
    }
    public void Rotation(float fDeltaX)
    {
        // The input delta is divided by 5, so a delta of 50 turns the dummy 10 degrees about y.
        fDeltaX /= 5f;
        Vector3 vectRotDummy = m_trsCharDummy.eulerAngles;
        vectRotDummy.y += fDeltaX;
        m_trsCharDummy.rotation = Quaternion.Euler(vectRotDummy);
    }
}
