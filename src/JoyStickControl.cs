/*
 * Anchors an on-screen joystick element at a base position and brings it back there on reset.
 * Start reads the base from m_ubJoystick and places the element there, then resets before setting
 * m_isStart, so that reset moves nothing.
 */
using UnityEngine;

public class JoyStickControl : MonoBehaviour
{
    public float m_fJoyNoneRange = 2f;
    public GameObject m_objJoystick;
    public CUIBase m_ubJoystick;
    public float m_fJoyRange;
    public UIMain m_clsUIControl;
    public bool m_isJoyStick = false;
    public float m_fJoyStickRatio;
    Vector3 m_v3BasePos = Vector2.zero;
    private bool m_isStart = false;
    private int m_nLastFingerId = -1;

    private void Start()
    {
        m_v3BasePos = m_ubJoystick.GetBasePosition();
        m_ubJoystick.SetPosition(m_v3BasePos);
        ResetJoystick();
        m_isStart = true;
    }

    private void JoyStickTouchEnd()
    {
        ResetJoystick();
    }

    public void ResetJoystick()
    {
        if (m_isStart)
        {
            if (Global.IsActive(m_objJoystick))
            {
                Vector2 vFingerPos = m_ubJoystick.GetPosition();
                m_ubJoystick.Move(vFingerPos, (Vector2)m_v3BasePos, 0.2f);
            }
            else
            {
                m_ubJoystick.SetPosition(m_v3BasePos);
            }
        }
        // -1 means no finger is tracked; this and the zero ratio are cleared even before Start.
        m_nLastFingerId = -1;
        m_fJoyStickRatio = 0.0f;
    }
}
