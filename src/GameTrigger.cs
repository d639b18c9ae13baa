/*
 * Forwards trigger contacts to the game manager during PLAY only. Colliders named with Dummy or
 * Face report a crash; kick, knee, head and ground colliders are classified by name.
 */
using UnityEngine;

class GameTrigger : MonoBehaviour
{
    public GameManager m_objGameManager;

    void OnTriggerEnter(Collider col)
    {
        if (m_objGameManager.m_eGameState != GAME_STATE.PLAY)
        {
            return;
        }
        if (col.name.Contains("Dummy") || col.name.Contains("Face"))
        {
            m_objGameManager.BodyCrash(col.name);
        }

        // A name can pass the crash test above and also match here, giving two reports for one
        // contact. Kick is tested before knee, head and ground, so the first matching word wins.
        if (col.name.Contains("Kick"))
        {
            m_objGameManager.BodyContact(col.name, (col.name.Contains("LKick")) ? Define.ACTION_LKICK : Define.ACTION_RKICK);
        }
        else if (col.name.Contains("Knee"))
        {
            m_objGameManager.BodyContact(col.name, (col.name.Contains("LKnee")) ? Define.ACTION_LKNEE : Define.ACTION_RKNEE);
        }
        else if (col.name.Contains("Head"))
        {
            m_objGameManager.BodyContact(col.name, Define.ACTION_HEADING);
        }
        else  if (col.name.Contains("Ground"))
        {
            m_objGameManager.GroundTouch();
        }
    }
}
