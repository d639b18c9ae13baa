/*
 * Replays recorded tutorial data into GameManager one entry per physics step and chains tutorial
 * parts by load kind. RunTutorial stores the kind, and one second later TutorialLoad fills the
 * list and starts replay. FixedUpdate then feeds entries and, when the kind is 0, pauses at fixed
 * steps for help tips. When a part runs out, it either schedules ContinueLoad for the next kind or
 * calls TutorialEnd, and Space or NextGameTip lifts a pause.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    ArrayList m_alTutorialData = new ArrayList();
    public bool m_isReplaying = false;
    public bool m_isPause = false;

    int m_nZoneStep = 0;
    int m_nHelpIndex = 0;

    /// <summary>
    /// Load kind: 0 plays one part with help pauses, while kinds 1 and 2 go on through the
    /// following kinds up to 3, e.g. kind 1 plays parts 1, 2 and 3.
    /// </summary>
    uint m_dwLoadKind = 0;

    GameManager m_clsGameManager = null;

    public void Init(GameManager clsGameManager)
    {
        m_clsGameManager = clsGameManager;
        
        m_alTutorialData.Clear();

        m_nZoneStep = 0;
        m_nHelpIndex = 0;

        m_isReplaying = false;
        m_isPause = false;
        m_dwLoadKind = 0;
    }

    void Update()
    {
        CheckKeyInput();
    }

    void FixedUpdate()
    {
        if (m_isReplaying && !m_isPause)
        {
            if (m_alTutorialData.Count > m_nZoneStep)
            {
                ReplayData NewPlayData = (ReplayData)m_alTutorialData[m_nZoneStep];

                // The first 14 entries (steps 0 to 13) are stepped over without being applied.
                if (m_nZoneStep >= 14)
                    m_clsGameManager.SetPlayData(NewPlayData);

                m_nZoneStep = m_nZoneStep + 1;

                if (m_dwLoadKind == 0)
                {
                    // Checked after the increment, so the pause comes right after entry 85 is
                    // applied; the seven pause steps show help indices 0 to 6 in order.
                    if (m_nZoneStep == 86 ||
                       m_nZoneStep == 183 ||
                       m_nZoneStep == 290 ||
                       m_nZoneStep == 467 ||
                       m_nZoneStep == 595 ||
                       m_nZoneStep == 637 ||
                       m_nZoneStep == 766 )
                    {
                        m_isPause = true;

                        m_clsGameManager.TutorialPause(m_isPause);
                        m_clsGameManager.HelpIndex(m_nHelpIndex);
                        ++m_nHelpIndex;
                    }
                }
                else
                {
                    m_clsGameManager.LoadingData(false);
                }
            }
            else
            {

                // Replay is switched off during the one-second gap, so FixedUpdate does nothing
                // until ContinueLoad turns it back on.
                if (m_dwLoadKind !=0 && m_dwLoadKind < 3)
                {
                    m_isReplaying = false;
                    m_dwLoadKind++;
                    m_clsGameManager.LoadingData(true);
                    m_clsGameManager.TutorialPause(true);
                    Invoke("ContinueLoad", 1.0f);
                }
                else
                {
                    TutorialEnd();
                }
            }
        }
    }
    void CheckKeyInput()
    {
        //튜토리얼 실행중 스페이스 키를 누르면 일단 정지 
        if (Input.GetKeyUp(KeyCode.Space))
        {
            m_isPause = !m_isPause;
            m_clsGameManager.TutorialPause(m_isPause);
        }
    }

    public void NextGameTip()
    {
        m_isPause = false;
        m_clsGameManager.TutorialPause(m_isPause);
    }



    public void RunTutorial(uint dwLoadKind)
    {
        m_dwLoadKind = dwLoadKind;

        Define.Log("RunTutorial = " + m_dwLoadKind);

        Invoke("TutorialLoad", 1.0f);
    }
    void TutorialLoad()
    {
        m_alTutorialData.Clear();
        m_alTutorialData = XMLPlayData.LoadFileData(m_dwLoadKind);

        Define.Log("TutorialLoad Part = " + m_alTutorialData.Count + " dwLoadKind = " + m_dwLoadKind);

        m_isReplaying = true;

        m_clsGameManager.TutorialPlay();
    }

    public void ContinueLoad()
    {
        m_alTutorialData.Clear();
        m_alTutorialData = XMLPlayData.LoadFileData(m_dwLoadKind);
        Define.Log("ContinueLoad = " + m_dwLoadKind + " Count = " + m_alTutorialData.Count);
        m_clsGameManager.TutorialPause(false);
        m_isReplaying = true;

        // Reset after loading so the next part replays from its first entry.
        m_nZoneStep = 0;
    }

    public void TutorialEnd()
    {
        // An exit between two parts must not let the next part start after it.
        CancelInvoke("ContinueLoad");
        // Resetting here lets a later RunTutorial start from step 0 with the first help tip.
        m_nZoneStep = 0;
        m_nHelpIndex = 0;
        m_alTutorialData.Clear();

        m_isReplaying = false;
        m_isPause = false;
        m_clsGameManager.TutorialPause(false);
        m_clsGameManager.TutorialEnd();
    }
}
