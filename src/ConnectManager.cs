/*
 * Drives the client's connect-and-login sequence as a step machine held in m_nConnectStep, and
 * reports progress through m_isConnecting. ServerConnect opens the socket through NetManager, and
 * the outcome comes back as queued messages: ResultConnecting carries the socket result, then
 * ServerReceive carries WELCOME_ACK and LOGIN_ACK. While a step is pending, SetConnectStatus
 * re-invokes itself every 0.5 s and times out packet waits. On a final step it stops, and
 * EndConnect clears m_isConnecting one second later. It also keeps the player's own rank and the
 * rank list from NetReceive, and after a registered record it stores the new ID and requests the
 * ranks.
 */
using UnityEngine;
using System.Collections;

public class ConnectManager : MonoBehaviour
{
	/// <summary>
	/// Holds one of the Define.CONNECT_* values; SetConnectStatus uses it to decide whether to keep
	/// polling, disconnect or finish.
	/// </summary>
	public int		m_nConnectStep			= Define.CONNECT_INIT;	// 연결 단계
	public bool		m_isConnecting			= false;// 서버접속 중 여부
	/// <summary>
	/// Cleared only when a failed socket connect took longer than Define.MAXTIME_AUTOCONNECT
	/// seconds; while it is false, AutoConnect does nothing.
	/// </summary>
	private bool	m_isAutoConnect			= true;	// 자동접속 여부
	// 타이머
	private System.DateTime m_dateStartTime	= System.DateTime.Now;
	/// <summary>
	/// The start time is reset at each stage (connect, welcome wait, login, login success), so the
	/// elapsed seconds measure only the current stage.
	/// </summary>
	private System.DateTime m_dateEndTime	= System.DateTime.Now;
	
	/// <summary>
	/// Public, so it can be set in the Unity inspector to connect as soon as Start runs.
	/// </summary>
	public bool		m_isDirectConnect		= false;
	// 기타
	private int		m_nOldConnectStep		= Define.CONNECT_INIT;	// 이전 연결 단계
	/// <summary>
	/// Set by ProtectUser to block AutoConnect; only Start clears it.
	/// </summary>
	private bool	m_isProtectUser			= false;// 보호 사용자 여부
	private bool	m_isSocketConnect		= false;
	/// <summary>
	/// True while a server packet is awaited; SetConnectStatus then compares the elapsed time with
	/// Define.MAXTIME_WAITPACKET.
	/// </summary>
	private bool	m_isWatingPacket		= false;
	
	// Data
	private ArrayList	m_alRank			= new ArrayList();
	private RankData	m_csMyRank			= new RankData();
	
	// Instance 생성 ///////////////////////////////////////////////////////////////////////////////////
	void Awake()
	{
	}
	
	// Cycle 함수 //////////////////////////////////////////////////////////////////////////////////////
	void Start ()
	{
		m_isAutoConnect				= true;
		m_isSocketConnect			= false;
		m_isProtectUser				= false;

		if (m_isDirectConnect)
		{
			ServerConnect();
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public void ProtectUser() {	m_isProtectUser = true;	}
	public void AutoConnect() {
		// Starts a connection only when none is in progress, automatic retry has not been disabled
		// by a slow failure, the user is not protected, and the client is not already connected
		// and logged in.
		if (!m_isConnecting && m_isAutoConnect && !m_isProtectUser && !NetManager._IsNetworkOK())
		{
			Define.Log("AutoConnect SeverConnect OOOOOOOOOOOOOO");
			ServerConnect();
		}
		else
		{
			Define.Log("AutoConnect SeverConnect XXXXXXXXXXXXXX");
		}
	}
	
	// 서버에 연결 시도한다.
	public void	ServerConnect()	{
		// When the client is already connected and logged in, the step jumps to CONNECT_OK without
		// starting the status poll, so no EndConnect is scheduled and m_isConnecting is cleared
		// here directly.
		if (NetManager._IsNetworkOK())	{
			m_isConnecting		= false;
			m_isSocketConnect	= true;
			m_nConnectStep		= Define.CONNECT_OK;			// 로그인 중으로 넘어감
			return;
		}

		// This flag is cleared again by EndConnect, by ResultConnecting on a failed socket, or by
		// the early return above.
		m_isConnecting	= true;
		m_nConnectStep	= Define.CONNECT_SOCKET;
		// The SOCKET step keeps SetConnectStatus re-invoking itself every 0.5 s until
		// ResultConnecting moves the step on.
		SetConnectStatus();
		Connecting();
	}

	public void Connecting() {
		// Stamps the start so ResultConnecting can tell a quick refusal from a long timeout.
		m_dateStartTime = System.DateTime.Now;
		NetManager._ServerConnect();
	}
	
	// 서버 연결 결과
	private void ResultConnecting(ArrayList	arrData)
	{
		m_isSocketConnect	= (bool)arrData[0];
		m_dateEndTime		= System.DateTime.Now;
		System.TimeSpan	csTimeSpan	= m_dateEndTime - m_dateStartTime;
		// The cast truncates, so an attempt that took 3.9 s counts as 3 s against
		// Define.MAXTIME_AUTOCONNECT.
		uint	dwSecond			= (uint)csTimeSpan.TotalSeconds;
		Define.Log("ResultConnecting = " + m_isSocketConnect + " Time = " + dwSecond);
				
		if (!m_isSocketConnect)
		{
			// The comparison is strictly greater, so a failure at exactly the limit still counts
			// as quick and keeps automatic retry on.
			if (dwSecond > Define.MAXTIME_AUTOCONNECT)
			{
				m_isAutoConnect = false;
				// LONGTIMEFAIL makes SetConnectStatus close the socket and stop polling without
				// scheduling EndConnect, which is why m_isConnecting is cleared here.
				m_nConnectStep	= Define.CONNECT_LONGTIMEFAIL;
				SetConnectStatus();
				m_isConnecting = false;
			}
			else
			{
				m_isAutoConnect = true;
				m_nConnectStep	= Define.CONNECT_FAIL;			// 연결에 실패하면 다시 시도
				// FAIL makes SetConnectStatus close the socket and schedule EndConnect;
				// m_isConnecting is cleared right after, so AutoConnect may retry at once.
				SetConnectStatus();
				m_isConnecting = false;
			}
		}
		else
		{
			m_isAutoConnect		= true;
			m_nConnectStep		= Define.CONNECT_WELCOME;			// 연결중
			// From here SetConnectStatus counts the wait for WELCOME_ACK from the open, however
			// long the connect took, and after 10 s with no packet it drops to step 10.
			m_isWatingPacket	= true;
			m_dateStartTime		= System.DateTime.Now;
			SetConnectStatus();
		}
	}
	
	// 로그인
	private void Login() {
		// The step must read CONNECT_LOGIN before the request goes out, because ServerReceive
		// ignores a LOGIN_ACK at any other step. If the socket is down, _ConnectReq returns false
		// and this wait times out to CONNECT_FAIL.
		m_nConnectStep		= Define.CONNECT_LOGIN;
		m_isWatingPacket	= true;
		m_dateStartTime		= System.DateTime.Now;
		NetManager._ConnectReq(1, CXMLManager.GetIdentity(), CXMLManager.GetPhoneIdentity(), CXMLManager.GetNationCode());
	}
	
	private void LoadBasicData() {
		// Arms a wait in the BASICDATA step; unlike the other waits, a timeout here ends in
		// CONNECT_OK rather than CONNECT_FAIL.
		m_nConnectStep		= Define.CONNECT_BASICDATA;
		m_isWatingPacket	= true;
		m_dateStartTime		= System.DateTime.Now;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private void ServerReceive(ArrayList arrData)
	{
		string strData = (string)arrData[0];
		// Each answer is accepted only in the step that expects it; a WELCOME_ACK or LOGIN_ACK
		// arriving in another step, such as after a timeout, is logged and ignored.
		Define.Log("ServerReceive = " + strData + "_" + m_nConnectStep);
		
		// 웰컴 메시지를 받았는가?
		if (strData.Contains("WELCOME_ACK") && m_nConnectStep == Define.CONNECT_WELCOME)
		{
			Login();
		}
		else if (strData.Contains("LOGIN_ACK") && m_nConnectStep == Define.CONNECT_LOGIN)
		{	
			// arrData[1] is the "TRUE" or "FALSE" string built by NetReceive.OnCS_FJ_CONNECT_ACK;
			// on "FALSE" the socket has already been closed there.
			string	strResult	= (string)arrData[1];
			if (strResult.Contains("FALSE")) {
				m_isWatingPacket	= false;
				m_nConnectStep		= Define.CONNECT_FAIL;			// 패킷이 없으면 재시도
			}
			else {
				m_isWatingPacket	= false;
				m_dateStartTime		= System.DateTime.Now;
				// The next poll, at most 0.5 s later, sees CONNECT_OK, stops polling and schedules
				// EndConnect.
				m_nConnectStep		= Define.CONNECT_OK;			// 로그인 성공
			}
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private void SetConnectStatus()
	{
		// Works in two passes: it first checks the awaited packet for a timeout, then the switch
		// uses the resulting step to decide whether to poll again.
		if (m_nOldConnectStep != m_nConnectStep) {
			Define.Log("SetConnectStatus Change = " + m_nOldConnectStep + " -> " + m_nConnectStep);
		}
		bool	bConnectContinue	= false;
		if (m_isWatingPacket)
		{
			m_dateEndTime		= System.DateTime.Now;
			System.TimeSpan	csTimeSpan	= m_dateEndTime - m_dateStartTime;
			uint	dwSecond			= (uint)csTimeSpan.TotalSeconds;
			Define.Log("isWatingPacket = " + m_nConnectStep + " SpanSecond = " + dwSecond);
			if (m_nConnectStep == Define.CONNECT_WELCOME)
			{	// 연결중
				// Because of truncation and the strict comparison, a wait times out only once the
				// elapsed time reaches a whole second past Define.MAXTIME_WAITPACKET, and the next
				// 0.5 s poll is what notices it.
				if (dwSecond > Define.MAXTIME_WAITPACKET)
				{
					m_isWatingPacket = false;
					m_nConnectStep = Define.CONNECT_FAIL;		// 패킷이 없으면 재시도
				}
			}
			else if (m_nConnectStep == Define.CONNECT_LOGIN)
			{	// 로그인
				if (dwSecond > Define.MAXTIME_WAITPACKET)
				{
					m_isWatingPacket = false;
					m_nConnectStep = Define.CONNECT_FAIL;		// 패킷이 없으면 재시도
				}
			}
			else if (m_nConnectStep == Define.CONNECT_BASICDATA)
			{	// 데이터 로드
				if (dwSecond > Define.MAXTIME_WAITPACKET)
				{
					m_isWatingPacket = false;
					m_nConnectStep = Define.CONNECT_OK;			// 로그인 성공
				}
			}
			bConnectContinue = true;	// 메시지 검색중에는 무한 반복
		}
		
		// Every listed step sets bConnectContinue and overrides the waiting flag above; only an
		// unlisted step value keeps polling just because a packet is awaited.
		switch(m_nConnectStep)
		{
		case Define.CONNECT_INIT :	// 로그인 시작
			bConnectContinue = true;
			break;
		case Define.CONNECT_SOCKET :	// 서버연결 시도
			bConnectContinue = true;
			break;
		case Define.CONNECT_WELCOME :	// 서버연결 시도
			bConnectContinue = true;
			break;
		case Define.CONNECT_LONGTIMEFAIL :	// 서버연결 실패
			// No EndConnect is scheduled here, because ResultConnecting clears m_isConnecting
			// itself for this step.
			NetManager._ServerDisconnect();
			bConnectContinue = false;
			break;
		case Define.CONNECT_OK :	// 서버연결 성공
			bConnectContinue = false;
			// Until EndConnect runs one second later, m_isConnecting stays true and AutoConnect
			// does not start another attempt.
			Invoke("EndConnect", 1.0f);
			break;
		case Define.CONNECT_FAIL :	// 서버연결 실패
			NetManager._ServerDisconnect();
			bConnectContinue = false;
			Invoke("EndConnect", 1.0f);
			break;
		case Define.CONNECT_LOGIN :	// 로그인
			bConnectContinue = true;
			break;
		case Define.CONNECT_BASICDATA :	// 데이터 로드
			bConnectContinue = true;
			break;
		}
		
		if (bConnectContinue) {
			Invoke("SetConnectStatus", 0.5f);
		}
		// Remembered so that the next call logs only real step changes.
		m_nOldConnectStep = m_nConnectStep;
	}
	
	private void EndConnect() { m_isConnecting = false; }
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public bool IsServerConnect()
	{
		return NetManager._IsNetworkOK();
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 랭킹
	private void OnMyRank(ArrayList arrData)
	{
		// An empty list leaves the previous own-rank data unchanged. Rank and point come from the
		// packet; the ID, nation code and device flag come from local settings.
		if (arrData.Count > 0) {
			m_csMyRank.m_strRegID		= CXMLManager.GetRegID();
			m_csMyRank.m_dwNationCode	= CXMLManager.GetNationCode();
			m_csMyRank.m_nRank			= ((RankData)arrData[0]).m_nRank;
			m_csMyRank.m_dwPoint		= ((RankData)arrData[0]).m_dwPoint;
			m_csMyRank.m_bDeviceID		= CXMLManager.m_bMyDevice;
			Define.Log("OnMyRank = " + m_csMyRank.m_dwPoint + "_" + m_csMyRank.m_nRank);
		}
	}
	
	private void OnRank(ArrayList arrData)
	{
		// GetRank returns this same ArrayList, not a copy.
		m_alRank = (ArrayList)arrData[0];
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	public RankData	GetMyRank()
	{
		return m_csMyRank;
	}

	public ArrayList GetRank()
	{
		return m_alRank;
	}
	
	private void OnRegID(ArrayList arrData)
	{
		string	strValue	= (string)arrData[0];
		// The value arrives from NetReceive boxed as uint, so it must be unboxed as uint first;
		// unboxing straight to int would throw InvalidCastException.
		int		dwRank		= (int)((uint)arrData[1]);
		Define.Log("OnRegID = " + strValue + " Point = " + dwRank);
	
		CXMLManager.SetRegID(strValue);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_IDCHANGE, 1);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_POINT, dwRank);
		// _RankReq returns false and sends nothing if the client is no longer logged in.
		NetManager._RankReq((uint)CXMLManager.m_clsOptionData.m_nPoint, 0, 0, CXMLManager.GetRegID());
	}
}
