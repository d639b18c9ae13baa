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

        if (col.name.Contains("Kick"))
        {
            m_objGameManager.BodyContact(col.name, (col.name.Contains("LKick")) ? 2 : 1);
        }
        else if (col.name.Contains("Knee"))
        {
            m_objGameManager.BodyContact(col.name, (col.name.Contains("LKnee")) ? 4 : 3);
        }
        else if (col.name.Contains("Head"))
        {
            m_objGameManager.BodyContact(col.name, 5);
        }
        else  if (col.name.Contains("Ground"))
        {
            m_objGameManager.GroundTouch();
        }
    }
}
