/*
 * Records replay data. F5 starts appending the game manager's play data to an in-memory list on
 * every physics step. F6 stops recording, and on the next physics step the list is handed to
 * XMLPlayData to save and is then cleared. AutoSystem drives the same switch from code but ignores
 * a start while recording and a stop while idle.
 */
using UnityEngine;
using System;
using System.Collections;

public class SavePlayControl : MonoBehaviour
{
    public GameManager m_clsGameManager;

    protected bool m_isPlayData = false;
    protected bool m_isFileSave = false;
    protected ArrayList m_alPlayData = null;

    void Start()
    {
        m_isPlayData = false;
        m_isFileSave = false;
        m_alPlayData = new ArrayList();
    }

    void Update()
    {
        ControlKeyCheck();
    }

    void FixedUpdate()
    {
        // While the game manager reference is unset, nothing is recorded or saved, though the
        // flags still change.
        if (m_clsGameManager)
        {
            if (m_isPlayData == true)
            {
                ReplayData clsReplayData = m_clsGameManager.GetPlayData();
                m_alPlayData.Add(clsReplayData);
            }
            else if(m_isFileSave == true)
            {
                XMLPlayData.SaveFileData(m_alPlayData);
                m_alPlayData.Clear();
                m_isFileSave = false;
            }
        }
    }

    private void ControlKeyCheck()
    {
        if (Input.GetKeyUp(KeyCode.F5))
        {
            m_isPlayData = true;

            Define.Log("PlayData Memory Save");
        }
        else if (Input.GetKeyUp(KeyCode.F6))
        {
			m_isPlayData = false;
            m_isFileSave = true;

            Define.Log("PlayData File Save");
        }
    }

    public void AutoSystem(KeyCode keyCode)
    {
        switch (keyCode)
        {
            case KeyCode.F5:
                {
                    if (m_isPlayData == true)
                        return;

                    m_isPlayData = true;
                    Define.Log("PlayData Memory Save");
                    break;
                }
            case KeyCode.F6:
                {
                    if (m_isPlayData == false)
                        return;

                    m_isPlayData = false;
                    m_isFileSave = true;
                    Define.Log("PlayData File Save");
                    break;
                }
        }
    }
}
