using System;
using UnityEngine;
using System.Text;
using System.Linq;

public static class MatchManager
{
    // This is true if real-time gameplay is currently in progress
    static bool m_isGameInProgress;	
    
    static bool m_isReady;
    static bool m_isOtherReady;

    static bool m_isEndGame;
    static bool m_isOtherEndGame;
    
    static UIMain m_csUIMain;
    static GameManager m_csGameManager;

    public static void InitRoom(UIMain csMain, GameManager csGameManager)
    {
        m_csUIMain = csMain;
        m_csGameManager = csGameManager;

        m_isReady = false;
        m_isOtherReady = false;
        m_isEndGame = false;
        m_isOtherEndGame = false;

        // Subscribes again on each call; calling twice without OnDisable makes each handler run
        // twice per event.
        OnEnable();
    }

    //최소, 최대 유저수
    static int m_nMinUser = 1;
    static int m_nMaxUser = 1;

    public static void CreateRoom()
    {
        m_isReady = false;
        m_isOtherReady = false;

        m_isEndGame = false;
        m_isOtherEndGame = false;

        if (CXMLManager.IsSignedIn() == true)
        {
            GPGMultiplayer.createRoomProgrammatically(m_nMinUser, m_nMaxUser, /* variant */ 0);
        }
        else
        {
            m_csUIMain.MatchWaiting(1);
        }
    }

    //메시지 전달 ID
    static string MESID_RESTART = "RESTART";
    static string MESID_STARTPLAY = "START";
    static string MESID_PLAYDATA = "PLAYDATA";
    static string MESID_ENDPLAY = "ENDPLAY";

    public static void LeaveRoom()
    {
        // Leaves only while a game is in progress; otherwise the room is not left here.
        if (m_isGameInProgress == true)
        {
            m_isReady = false;
            m_isOtherReady = false;

            GPGMultiplayer.leaveRoom();
        }
    }

    //대기룸 열기
    public static void showWaitingRoom()
    {
        // This makes GPG show the default waiting room UI for multiplayer matches. It allows
        // players to set themselves ready before the match begins.
        //
        // You only need to call this if you're using automatch.
        GPGMultiplayer.showWaitingRoom(/* minParticipationsToStart this is ignored and the mins/max participants for the room are used instead*/ 10);
    }

    public static void ShowPlayerSelector()
    {
        // This is the recommended way to begin an automatch-based Multiplayer match. GPG will automatically:
        // - show the default waiting room UI mentioned above in roomShowWaitingRoomUIWithMinParticipants
        // - create a room automatically when the user selects the number of players to invite
        //
        // Note that this call is optional.
        GPGMultiplayer.showPlayerSelector(1,10);

    }

    public static void ShowInvitationInbox()
    {
        // display the invite inbox, you just need to wait for the onJoinedRoomEvent and then show the waitingRoom with showWaitingRoomUIWithMinParticipants
        GPGMultiplayer.showInvitationInbox();
    }

    public static void SendMessage(string strSendData)
    {
        // Send a realtime message to all participants
        //  This will send a byte[] to all other participants using the server as a relay
        //  Clients used unreliable messages, which give the lowest latency but is subject to packet loss. 
        if (m_isGameInProgress == true)
        {
            byte[] messageToSend = Encoding.UTF8.GetBytes(strSendData);
            GPGMultiplayer.sendUnreliableRealtimeMessageToAll(messageToSend);
        }
    }

    public static void OnEnable() {
        GPGMultiplayerManager.onJoinedRoomEvent += onRoomJoinedOrCreated;
        GPGMultiplayerManager.onRoomCreatedEvent += onRoomJoinedOrCreated;

        GPGMultiplayerManager.onWaitingRoomCompletedEvent += onWaitingRoomCompletedEvent;
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent += onRealTimeMessageReceivedEvent;
         
        GPGMultiplayerManager.onDisconnectedFromRoomEvent += onDisconnectedOrLeftRoom;
        GPGMultiplayerManager.onLeftRoomEvent += onDisconnectedOrLeftRoom;
    }

    public static void OnDisable() {
        GPGMultiplayerManager.onJoinedRoomEvent -= onRoomJoinedOrCreated;
        GPGMultiplayerManager.onRoomCreatedEvent -= onRoomJoinedOrCreated;

        GPGMultiplayerManager.onWaitingRoomCompletedEvent -= onWaitingRoomCompletedEvent;
        GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= onRealTimeMessageReceivedEvent;
        
        GPGMultiplayerManager.onDisconnectedFromRoomEvent -= onDisconnectedOrLeftRoom;
        GPGMultiplayerManager.onLeftRoomEvent -= onDisconnectedOrLeftRoom;
    }

    // the room has successfully been created or joined. 
    // For invite-based matches only (e.g. not for matches that use "Quick Match" button) show the waiting room if creation (or join from invite inbox) went well
    static void onRoomJoinedOrCreated(GPGRoom room, GPGRoomUpdateStatus status)
    {
        // Any non-OK status or room without data reports waiting state 1 and leaves.
        if (status == GPGRoomUpdateStatus.GPGRoomStatusOK && room.hasData)
        {
            GPGMultiplayer.showWaitingRoom(/* minParticipationsToStart this is ignored and the mins/max participants for the room are used instead*/ 2);
        }
        else
        {
            m_csUIMain.MatchWaiting(1);

            LeaveRoom();
        }

        Define.DisplayLog("onRoomJoinedOrCreated = " + status + " Data = " + room.ToString());
    }

    // user is done with the waiting room UI
    // start the game if there are enough participants (i.e. the user hasn't hit cancel or left)
    static void onWaitingRoomCompletedEvent(bool didSucceed)
    {
        // A cancelled or failed waiting room leaves the game not in progress, so every send
        // afterwards is ignored; the room is left here, as LeaveRoom leaves only a game in progress.
        m_isGameInProgress = didSucceed;

        if (m_isGameInProgress == true)
        {
            _SendStartPlay();
        }
        else
        {
            m_csUIMain.MatchWaiting(2);

            GPGMultiplayer.leaveRoom();
        }

        Define.DisplayLog("onWaitingRoomCompletedEvent = " + didSucceed);
    }
    
    static void onDisconnectedOrLeftRoom()
    {
        Define.DisplayLog("onDisconnectedOrLeftRoom");

        // Only notifies the game manager if a match was running, and clears the flag before
        // LeaveRoom, so the leave call there does nothing.
        if (m_isGameInProgress == true)
        {
            m_csGameManager.LeaveRoom();
        }

        m_isGameInProgress = false;

        m_csUIMain.MatchWaiting(2);    //매칭 끝을 알림.

        LeaveRoom();
    }

    //메시지 받았을 때 불림.
    static void onRealTimeMessageReceivedEvent(string senderParticipantId, byte[] message)
    {

        // convert the message into a chat string
        string chat = Encoding.UTF8.GetString(message);

        Define.DisplayLog("onRealTimeMessageReceivedEvent = " + chat);

        OnReceiveMsg(chat);
    }

    /*******************************************/
    /*********** 메시지 전달 코드 **************/
    /*******************************************/
    //게임 시작 보냄.
    public static void _SendStartPlay()
    {
        if (m_isGameInProgress == true)
        {
            m_isEndGame = false;
            m_isOtherEndGame = false;

            m_isReady = false;
            m_isOtherReady = false;

            // Field order is id, reg id, nation code, then option data 9, 8, 11, 12, 13;
            // _RecvStart reads index 2 as the nation code and 3 to 7 as the five colors.
            string sendData = MESID_STARTPLAY + "@" + CXMLManager.GetRegID() + "@" + CXMLManager.GetNationCode().ToString() + "@" + CXMLManager.GetOptionData(Define.OPTIONTYPE_BALLKIND).ToString() + "@" + CXMLManager.GetOptionData(Define.OPTIONTYPE_SHOESKIND).ToString() + "@" + CXMLManager.GetOptionData(Define.OPTIONTYPE_COLORSHIRTS).ToString() + "@" + CXMLManager.GetOptionData(Define.OPTIONTYPE_COLORPANTS).ToString() + "@" + CXMLManager.GetOptionData(Define.OPTIONTYPE_COLORHAIR).ToString();
            
            SendMessage(sendData);

            // Sent twice because messages are unreliable and may be dropped; the receiver handles
            // both copies, so start handling must tolerate a repeat.
            SendMessage(sendData); //강제 2번보냄.
        }
    }

    //매판 데이터 전송
    public static void _SendPlayData(string strData)
    {
        if (m_isGameInProgress == true)
        {
            string sendData = MESID_PLAYDATA + "@" + strData;

            SendMessage(sendData);
        }
    }

    //끝 메시지
    public static void _SendEndPlay(string strData)
    {
        if (m_isGameInProgress == true)
        {
            string sendData = MESID_ENDPLAY + "@" + strData;
            SendMessage(sendData);
            SendMessage(sendData);

            // The match ends only once both sides have ended, whichever comes last; _RecvEndPlay
            // checks the mirror condition.
            m_isEndGame = true; //자기가 끝남.

            if (m_isOtherEndGame == true) //상대도 끝났음.
            {
                m_csGameManager.EndMatchPlay();
            }
        }
    }

    //레디 메시지
    public static void _SendRestart(int nRestart)
    {
        if (m_isGameInProgress == true)
        {
            string sendData = MESID_RESTART + "@" + nRestart.ToString();
            SendMessage(sendData);
            SendMessage(sendData);

            // Restart value 0 means ready again; 1 means quit and leaves the room.
            m_isReady = nRestart == 0 ? true : false;

            if (nRestart == 1)
            {
                LeaveRoom();
            }
            else if (m_isReady == true && m_isOtherReady == true)
            {
                _SendStartPlay();
            }
        }
    }

    public static void OnReceiveMsg(string strData)
    {
        string[] arrStrData = strData.ToString().Split(new Char[] { '@' });
        if (arrStrData.Length > 0)
        {
            string strID = arrStrData[0];

            // Matches when the message id is a substring of a known id, so a shorter or empty id
            // still dispatches; START is tested before the others, so order decides ties.
            if (MESID_STARTPLAY.Contains(strID) == true)
            {
                _RecvStart(strData);
            }
            else if (MESID_PLAYDATA.Contains(strID) == true)
            {
                _RecvPlayData(strData);
            }
            else if (MESID_ENDPLAY.Contains(strID) == true)
            {
                _RecvEndPlay(strData);
            }
            else if (MESID_RESTART.Contains(strID) == true)
            {
                _RecvRestart(strData);
            }
        }
    }

    /*******************************************/
    /*********** 메시지 처리 코드 **************/
    /*******************************************/
    public static void _RecvStart(string strData)
    {
        string[] arrStrData = strData.ToString().Split(new Char[] { '@' });
        // Needs at least 8 fields; any parse failure drops the whole message without calling into
        // the game.
        if (arrStrData.Length > 7)
        {
            string strUserName = arrStrData[1];
            int nNationCode;
            if (int.TryParse(arrStrData[2], out nNationCode) == false)
            {
                return;
            }
            int[] nColor = new int[5];
            for (int i = 0; i < nColor.Length; i++)
            {
                if (int.TryParse(arrStrData[3 + i], out nColor[i]) == false)
                {
                    return;
                }
            }

            foreach (int nData in nColor) { Define.Log("Other Color = " + nData); }

            m_csGameManager.OtherPlaySetting(strUserName, nNationCode, nColor);
            m_csUIMain.MatchStart();
        }
    }

    public static void _RecvPlayData(string strData)
    {
        string[] arrStrData = strData.ToString().Split(new Char[] { '@' });
        // Needs at least 21 fields: 1 state, 2 to 8 position and rotation, 9 animation name, 10
        // speed, 11 to 17 ball pose, 18 combo, 19 hearts, 20 points.
        if (arrStrData.Length > 20)
        {
            int nGameState, nComboCount, nHeartNum, nPoint;
            if (int.TryParse(arrStrData[1], out nGameState) == false ||
                int.TryParse(arrStrData[18], out nComboCount) == false ||
                int.TryParse(arrStrData[19], out nHeartNum) == false ||
                int.TryParse(arrStrData[20], out nPoint) == false)
            {
                return;
            }

            // Sized 18 so f can be indexed directly by field position; f[0] and f[1] are never
            // set.
            float[] f = new float[18];
            for (int i = 2; i <= 17; i++)
            {
                // Index 9 is the animation name string, so it is not parsed as a float and f[9]
                // stays unused.
                if (i == 9)
                {
                    continue;
                }
                if (float.TryParse(arrStrData[i], out f[i]) == false)
                {
                    return;
                }
            }

            ReplayData csReplayData = new ReplayData();

            csReplayData.m_eGameState = (GAME_STATE)nGameState;
            csReplayData.m_v3Position = new Vector3(f[2], f[3], f[4]);
            csReplayData.m_rotRotation = new Quaternion(f[5], f[6], f[7], f[8]);
            csReplayData.m_strAniName = arrStrData[9];
            csReplayData.m_fAniSpeed = f[10];

            csReplayData.m_v3BallPosition = new Vector3(f[11], f[12], f[13]);
            csReplayData.m_rotBallRotation = new Quaternion(f[14], f[15], f[16], f[17]);

            csReplayData.m_nComboCount = nComboCount;
            csReplayData.m_nHeartNum = nHeartNum;
            csReplayData.m_nPoint = nPoint;

            m_csGameManager.SetOtherPlayData(csReplayData);
        }
    }


    public static void _RecvEndPlay(string strData)
    {
        string[] arrStrData = strData.ToString().Split(new Char[] { '@' });
        if (arrStrData.Length > 1)
        {
            int nPoint;
            if (int.TryParse(arrStrData[1], out nPoint) == false)
            {
                return;
            }
            // The peer sends its end twice: the copy of an end already handled is dropped.
            if (m_isOtherEndGame == true)
            {
                return;
            }

            // Set before EndOtherPlay so the final check below sees both flags.
            m_isOtherEndGame = true; //상대 끝남.
            m_csGameManager.EndOtherPlay(nPoint);

            if (m_isEndGame == true) //자기도 끝났음.
            {
                m_csGameManager.EndMatchPlay();
            }
        }
    }

    public static void _RecvRestart(string strData)
    {
        string[] arrStrData = strData.ToString().Split(new Char[] { '@' });
        if (arrStrData.Length > 1)
        {
            int nRestart;
            if (int.TryParse(arrStrData[1], out nRestart) == false)
            {
                return;
            }
            // Any value other than 0 counts as not ready, but no leave happens on this side.
            m_isOtherReady = nRestart == 0 ? true : false;

            if (m_isReady == true && m_isOtherReady == true)
            {
                _SendStartPlay();
            }
        }
    }

    public static void _SendStartPlayTest()
    {
        m_isEndGame = false;
        m_isOtherEndGame = false;
        m_isReady = false;
        m_isOtherReady = false;

        // Loops a fixed start message back into the receiver to exercise _RecvStart offline; it
        // has the eight fields it needs.
        string sendData = MESID_STARTPLAY + "@" + CXMLManager.GetRegID() + "@" + "57" + "@" + "2" + "@" + "1" + "@" + "255255255" + "@" + "255255255" + "@" + "255255255";

        OnReceiveMsg(sendData);
        OnReceiveMsg(sendData);  //강제 2번보냄.
    }

    public static void _SendPlayDataTest(string strData)
    {
        string sendData = MESID_PLAYDATA + "@" + strData;
        OnReceiveMsg(sendData);
    }

    public static void _SendEndPlayTest(string strData, int nHeartNum)
    {
        string sendData = MESID_ENDPLAY + "@" + strData;
        OnReceiveMsg(sendData);
        OnReceiveMsg(sendData);

        // Zero hearts marks this side ended; the match ends once the looped end message has also
        // set the other flag.
        if (nHeartNum == 0)
        {
            m_isEndGame = true; //자기가 끝남.
        }

        if (m_isEndGame == true && m_isOtherEndGame == true) //상대도 끝났음.
        {
            m_csGameManager.EndMatchPlay();
        }
    }

}
