/*
 * Owns the single TCP connection to the game server as static state shared by every caller.
 * _ServerConnect picks the next server slot in turn and starts an asynchronous connect.
 * ConnectCallback queues the result for ConnectManager and, on success, starts the receive loop,
 * where OnDataReceived appends bytes and ReceiveProcess cuts out whole packets, decrypts them and
 * hands each to NetReceive by ID. FixedUpdate watches for a dropped socket and, after login, runs
 * a session check. Socket callbacks and the Unity main thread both touch these fields, and results
 * reach other components through CMsgRouter messages.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using Network;

public class NetManager : MonoBehaviour
{
	private static IAsyncResult	m_result;
	
	public static bool			m_isConnect			= false;
	public static bool			m_isLogIn			= false;
	public static NetReceive	m_NetRecv			= new NetReceive();
	public static NetSender		m_NetSend			= new NetSender();
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public static Socket		m_socket			= null;
	public static string[]		m_szIPAddress		= new string[Define.MAX_SERVER_NUM];
	public static int[]			m_nPort				= new int[Define.MAX_SERVER_NUM];
	/// <summary>
	/// Accumulation buffer; only its first m_dwRecvBuffer (4096) bytes are ever filled, because
	/// WaitForData limits each receive to the room left in that window.
	/// </summary>
	public static byte[]		m_baRecvBuf			= new byte[65535];
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// Connect
	public static AsyncCallback	m_pfnCallBack		= null;
	/// <summary>
	/// Number of bytes held at the front of m_baRecvBuf and not yet dispatched.
	/// </summary>
	public static uint			m_dwRead			= 0;
	public static uint			m_dwRecvBuffer		= 4096;
	/// <summary>
	/// Aliases m_msg.m_buf, so copying bytes into it loads the packet that m_msg parses; DataClear
	/// and Disconnect take the alias again after Clear.
	/// </summary>
	public static byte[]		m_pBuf				= null;
	public static PacketMsg		m_msg				= new PacketMsg();

	public class SocketPacket {
		public Socket thisSocket;
		public int	length;
	}
	/// <summary>
	/// One state object is reused for every BeginReceive; only one receive is outstanding at a
	/// time, because each new one is posted from inside the previous callback.
	/// </summary>
	public static SocketPacket	m_theSocPkt			= new SocketPacket();
	
	/// <summary>
	/// Stored by _ConnectReq, and replaced by a server-assigned identity on login, so that
	/// Disconnect can send them again.
	/// </summary>
	public static string		m_szIdentity		= string.Empty;
	public static string		m_szPhoneIdentity	= string.Empty;
	public static string		m_szConnectError	= string.Empty;
	public static uint			m_dwRoomID			= 0;
	public static float			m_fNetSendTime		= 0.0f;
	public static float			m_fNetRecvTime		= 0.0f;
	
	/// <summary>
	/// Session keys from the welcome packet; NetSender encrypts with them and CheckMessage decrypts
	/// with them.
	/// </summary>
	public static byte			m_bFirstKey			= 0;
	public static byte			m_bSecondKey		= 0;
	/// <summary>
	/// Index of the slot that _ServerConnect will try next.
	/// </summary>
	private static byte			m_bConnectSeq		= 0;
		
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// Instance 생성
	void Awake()
	{
		DataClear();
		// Masking with Int32.MaxValue keeps the seed non-negative even after TickCount wraps
		// negative; the int Range excludes its upper bound, so the start slot runs from 0 to
		// MAX_SERVER_NUM - 1.
		UnityEngine.Random.seed = System.Environment.TickCount & System.Int32.MaxValue;
		m_bConnectSeq			= (byte)UnityEngine.Random.Range(0, Define.MAX_SERVER_NUM);
		
		// All three slots name the same host and differ only in port, so the rotation spreads
		// attempts over the three ports.
		m_szIPAddress[0]		= "203.0.113.10";
		m_szIPAddress[1]		= "203.0.113.10";
		m_szIPAddress[2]		= "203.0.113.10";
		// The setting GAME_SERVER_IP, where given, replaces the three addresses; the ports stay.
		string szServerIP		= System.Environment.GetEnvironmentVariable("GAME_SERVER_IP");
		if (!string.IsNullOrEmpty(szServerIP)) {
			m_szIPAddress[0]	= m_szIPAddress[1] = m_szIPAddress[2] = szServerIP;
		}
		
		m_nPort[0]				= 8203;
		m_nPort[1]				= 8204;
		m_nPort[2]				= 8205;
		
		m_isConnect				= false;
		m_isLogIn				= false;
		m_fNetSendTime			= 0.0f;
		m_fNetRecvTime			= 0.0f;
	}
	
	private void DataClear()
	{
		m_msg.Clear();
		m_pBuf						= m_msg.m_buf;
		m_dwRead					= 0;
		m_dwRecvBuffer				= 4096;
		m_szIdentity				= string.Empty;
		
		m_bFirstKey					= 0;
		m_bSecondKey				= 0;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 종료
	private void OnApplicationQuit()
	{
		// Going through Disconnect also sends the kind-0 CONNECT_REQ before the application quits.
		if (m_isConnect) {
			Disconnect();
			m_isConnect = false;
		}
	}
	
	private void FixedUpdate()
	{
		// 끈겼다면...
		if (null != m_socket && !m_socket.Connected && m_isConnect)
		{
			// A socket the peer has closed is noticed here on the next physics step; Disconnect
			// clears m_isConnect, so this fires once per drop.
			Disconnect();
		}
		
		if (m_isConnect && m_isLogIn)
		{
			// 주기적으로 보낸다.
			m_fNetSendTime	+= Time.deltaTime;
			// Inside FixedUpdate, Time.deltaTime returns the fixed step. Both timers run only
			// while logged in, and apart from Awake, m_fNetRecvTime is reset only by NETCHECK_ACK.
			m_fNetRecvTime	+= Time.deltaTime;
			// 세션 체크 요청
			if (m_fNetSendTime > 30)
			{
				m_fNetSendTime	= 0;
				_NetworkCheck();
			}
			// 응답이 없으면 종료
			if (m_fNetRecvTime > 120) {
				LogWarning("NetManager _ServerDisconnect fDelayTime = " + m_fNetRecvTime);
				_ServerDisconnect();
			}
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	// 패킷 수신
	protected static void PacketReceive(PacketMsg msg)
	{
		// Runs on the socket thread inside ReceiveProcess. IDs not listed here are dropped
		// silently.
		switch(msg.GetID())
		{
		case CMID.CS_BS_WELCOME_ACK:
			m_NetRecv.OnCS_BS_WELCOME_ACK(msg);
			break;
		case CMID.CS_FJ_CONNECT_ACK:
			m_NetRecv.OnCS_FJ_CONNECT_ACK(msg);
			break;
		case CMID.CS_FJ_NETCHECK_ACK:
			m_NetRecv.OnCS_FJ_NETCHECK_ACK(msg);
			break;
		case CMID.CS_FJ_RECORDREG_ACK:
			m_NetRecv.OnCS_FJ_RECORDREG_ACK(msg);
			break;
		case CMID.CS_FJ_PAID_ACK:
			m_NetRecv.OnCS_FJ_PAID_ACK(msg);
			break;
		case CMID.CS_FJ_REWARD_ACK:
			m_NetRecv.OnCS_FJ_REWARD_ACK(msg);
			break;
		case CMID.CS_FJ_RANK_ACK:
			m_NetRecv.OnCS_FJ_RANK_ACK(msg);
			break;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected static void Connect(string szIPAddress, int nPort)
	{
		// 가장 먼저 소켓을 닫아 주어야 한다.
		Disconnect();
	
		// TCP 소켓을 생성
		IPEndPoint	pkServerEP;
		bool		bError			= false;
		try
		{
			// IPAddress.Parse throws on a malformed address; that error and any socket error are
			// caught below and reported at once as a failed result, because no callback will
			// follow.
			pkServerEP			= new IPEndPoint(IPAddress.Parse(szIPAddress), nPort);
			
			m_socket			= new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			
			// The socket itself is passed as the async state, so ConnectCallback can tell whether
			// the result belongs to the current attempt.
			m_socket.BeginConnect(pkServerEP, new AsyncCallback(ConnectCallback), m_socket);
		}
		catch (Exception e)
		{
			bError				= true;
			LogError("Connect Error = " + e.ToString());
			m_szConnectError	= e.ToString();
			m_isConnect			= false;
		}
		
		// Reports m_isConnect, which is false here, under the same message that ConnectCallback
		// uses, so ConnectManager handles both paths alike.
		if (bError) {
			CMsgData	csMessage	= new CMsgData();
			csMessage.Target		= "ConnectManager";
			csMessage.Message		= "ResultConnecting";
			csMessage.Data.Add(m_isConnect);
			CMsgRouter.MessageEnqueue(csMessage);
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private static void ConnectCallback(IAsyncResult ar)
	{
		bool	bConnectResult	= false;
		// Runs on a socket worker thread. The result reaches ConnectManager through the message
		// queue, never by a direct call.
		// A late result of an earlier attempt, whose socket a newer Connect has replaced, is not
		// reported: it would fail the newer connection.
		if (ar.AsyncState != m_socket) {
			((Socket)ar.AsyncState).Close();
			return;
		}
		if (null != m_socket) {
			try
			{
				m_socket.EndConnect(ar);
				if (m_socket.Connected)
				{
					bConnectResult				= true;
					m_isConnect					= true;
					m_szConnectError			= string.Empty;
					
					// These timeouts bound only synchronous calls, such as NetSender's Send; the
					// asynchronous receive loop is not affected.
					m_socket.ReceiveTimeout		= 5000;
					m_socket.SendTimeout		= 5000;
				}
				else
				{	// 닫아준다.
					m_socket.Shutdown(SocketShutdown.Both);
					// Close(1000) gives queued data up to one second to be sent before the socket
					// closes.
					m_socket.Close(1000);
					bConnectResult				= false;
					m_socket					= null;
					m_isConnect					= false;
				}
			}
			catch(System.Exception)
			{
				bConnectResult				= false;
				m_socket.Close();
				m_socket					= null;
				m_isConnect					= false;
			}
		}
		
		CMsgData	csMessage				= new CMsgData();
		csMessage.Target					= "ConnectManager";
		csMessage.Message					= "ResultConnecting";
		csMessage.Data.Add(bConnectResult);
		CMsgRouter.MessageEnqueue(csMessage);
		// Receiving starts only once the result is queued: when this callback runs late, the
		// server's welcome must still reach ConnectManager after the result it waits for.
		if (bConnectResult) {
			try {
				WaitForData();
			}
			catch (ObjectDisposedException) {
				// Disconnect closed the socket meanwhile.
			}
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected static void Disconnect()
	{
		if (null != m_socket)
		{			
			// A still-connected socket first gets a CONNECT_REQ with kind 0 and the stored
			// identities; SendMessage skips it if m_isConnect is already false.
			if (m_socket.Connected) {
				m_NetSend.SendCS_FJ_CONNECT_REQ(0, m_szIdentity, m_szPhoneIdentity, 0);
				try {
					m_socket.Shutdown(SocketShutdown.Both);
					m_socket.Close(1000);
				}
				catch (System.Exception ex) {
					LogWarning("Error Disconnet Error : " + ex.ToString());
				}
			}
			else {
				// A link the server dropped is closed too, so the next Connect leaks no socket.
				m_socket.Close();
			}
		}
		// The socket object is kept rather than set to null; the flags and receive state are
		// reset, so the next receive starts from an empty buffer.
		m_isConnect						= false;
		m_isLogIn						= false;
		
		m_msg.Clear();
		m_pBuf							= m_msg.m_buf;
		m_dwRead						= 0;
		m_dwRecvBuffer					= 4096;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected static void WaitForData()
	{
		// 연결되지 않았다면 체크하지 않는다.
		if (m_isConnect && null != m_socket)
		{
			try
			{
				// The delegate is created once and reused for every receive.
				if (null == m_pfnCallBack ) {
					m_pfnCallBack			= new AsyncCallback(OnDataReceived);
				}

				if (null != m_socket) {
					// 데이터 계속 받을 수 있도록 버퍼를 조정한다.
					m_dwRead				= m_dwRecvBuffer - m_dwRead > 0 ? m_dwRead : 0;
					m_theSocPkt.thisSocket	= m_socket;
					m_theSocPkt.length		= (int)(m_dwRecvBuffer - m_dwRead);
					m_socket.BeginReceive(m_baRecvBuf, (int)m_dwRead, m_theSocPkt.length, System.Net.Sockets.SocketFlags.None, m_pfnCallBack, m_theSocPkt);
				}
			}
			catch (SocketException ex)
			{
				LogError("Error WaitForData : " + ex.ToString());
				Disconnect();
			}
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected static void OnDataReceived(IAsyncResult asyn)
	{
		try
		{
			SocketPacket	theSockId	= (SocketPacket)asyn.AsyncState;
			// EndReceive throws for a socket error or a disposed socket; both cases are caught
			// below and lead to Disconnect.
			int				iRx			= theSockId.thisSocket.EndReceive(asyn);
			// A read of 0 bytes means the link is closed, by the server or by Disconnect: waiting
			// again would read 0 bytes forever. As after a failed send, the link is marked down and
			// the next Connect closes the socket.
			if (iRx <= 0) {
				LogWarning("OnDataReceived : the link is closed");
				m_isConnect	= false;
				m_isLogIn	= false;
				return;
			}
			m_dwRead					+= (uint)iRx;
			
			// ReceiveProcess's return value is not checked; the next receive is posted either way.
			ReceiveProcess();
			WaitForData();
		}
		catch (ObjectDisposedException )
		{
			LogError("OnDataReceived : Socket has been closed");
			Disconnect();
		}
		catch (SocketException ex)
		{
			LogError("OnDataReceived : " + ex.ToString());
			Disconnect();
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected static bool ReceiveProcess()
	{
		// Loads the front of the accumulation buffer into m_msg before the first check.
		InitDispatch();
		ushort wMsgSize			= 0;
		while((wMsgSize = CheckMessage()) != 0) {
			// A size of 65535 ends processing with false and leaves the bytes where they are.
			if (65535 == wMsgSize) {	// Packet 비정상
				return false;
			}
			// The handlers run before Dispatch, so m_msg still holds this packet while they read
			// its fields.
			PacketReceive(m_msg);
			Dispatch(wMsgSize);
		}

		return true;
	}
	
	protected static ushort CheckMessage() {
		// Fewer than 10 bytes are never parsed, and a declared size over 4096 stops processing.
		// For example, with 30 bytes held and a header size of 24, the packet is decrypted and 24
		// is returned; with only 20 bytes held, 0 is returned and the loop waits for more data.
		if (m_dwRead < 10 || m_dwRead > 65535) {
			return 0;
		}
		ushort	wMsgSize		= m_msg.GetSize();
		if (4096 < wMsgSize) {
			return 0;
		}
		if (m_dwRead < wMsgSize) {
			return 0;
		}
	
		// 암호화라면...
		if (m_msg.IsEncryptMsg() != 0) {
			// A packet not flagged as encrypted is handed on as it is.
			m_msg.Decryption(m_bFirstKey, m_bSecondKey);
		}
		
		return wMsgSize;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected static void InitDispatch() {
		m_msg.Clear();
	    // At most 4096 bytes are copied, which matches the size cap in CheckMessage.
	    Buffer.BlockCopy(m_baRecvBuf, 0, m_pBuf, 0, (m_dwRead > 4096) ? 4096 : (int)m_dwRead);
		
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected static void Dispatch(ushort wMsgSize) {
		m_msg.Clear();
		// Continuing the example: with 30 bytes held and 24 consumed, 6 remain; they move to
		// offset 0 and are copied into m_msg. Since 6 is less than 10, the next CheckMessage
		// returns 0.
		if (m_dwRead - wMsgSize >= 0) {
			m_dwRead	-= wMsgSize;
		}
		// When nothing remains, m_msg stays cleared, and the next CheckMessage stops because fewer
		// than 10 bytes are held.
		if (0 < m_dwRead && m_dwRead < m_dwRecvBuffer) {
			Buffer.BlockCopy(m_baRecvBuf, wMsgSize, m_baRecvBuf, 0, (int)m_dwRead);
			Buffer.BlockCopy(m_baRecvBuf, 0, m_pBuf, 0, (m_dwRead > 4096) ? 4096 : (int)m_dwRead);
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public static void _ServerConnect() {
		m_isConnect		= false;
		m_isLogIn		= false;
		// The current slot is used, then the index advances and wraps; with three slots and a
		// start at 2, repeated calls try slots 2, 0, 1, 2 and so on.
		Log("Connect " + m_szIPAddress[m_bConnectSeq] + ":" + m_nPort[m_bConnectSeq]);
		Connect(m_szIPAddress[m_bConnectSeq], m_nPort[m_bConnectSeq]);
		m_bConnectSeq++;
		if (m_bConnectSeq >= Define.MAX_SERVER_NUM) {
			m_bConnectSeq	= 0;
		}
	}
	
	public static void _ServerDisconnect() {	Disconnect();	}
	
	public static bool _ConnectReq(byte bConnectKind,string szIdentity,string szPhoneIdentity,uint dwNationCode)
	{
		// Needs only an open socket, not a login, because this is the login request itself.
		if (!m_isConnect) {
			return false;
		}
		
		m_szIdentity		= szIdentity;
		m_szPhoneIdentity	= szPhoneIdentity;
		return	m_NetSend.SendCS_FJ_CONNECT_REQ(bConnectKind, szIdentity, szPhoneIdentity, dwNationCode);
	}

	public static bool _IsNetworkOK()
	{
		// ConnectManager treats this pair of flags as "already connected" and skips a new attempt.
		if (m_isConnect && m_isLogIn) {
			return true;
		}
		return false;
	}
	
	public static bool _RecordReg(uint dwPoint, byte bShoesKind, byte bBallKind, string strRegID)
	{
		// This helper and the three below it refuse with false, sending nothing, unless the client
		// is both connected and logged in.
		if (!m_isConnect || !m_isLogIn) {
			return false;
		}
		return m_NetSend.SendCS_FJ_RECORDREG_REQ(dwPoint, bShoesKind, bBallKind, strRegID);
	}

	/**
	 * 랭킹 데이터를 요청합니다.
	 * 정상적으로 요청이 보내졌을때 true 로 리턴합니다.
	 */
	public static bool _RankReq(uint dwPoint, byte bShoesKind, byte bBallKind, string strRegID)
	{
		if (!m_isConnect || !m_isLogIn) {
			return false;
		}
		return m_NetSend.SendCS_FJ_RANK_REQ(dwPoint, bShoesKind, bBallKind, strRegID);
	}

	/**
	 * 세션 정보를 체크합니다.
	 * 정상적으로 요청이 보내졌을때 true 로 리턴합니다.
	 */
	public static bool _NetworkCheck()
	{
		if (!m_isConnect || !m_isLogIn) {
			return false;
		}
		return m_NetSend.SendCS_FJ_NETCHECK_REQ();
	}
	
	public static bool	_PaidInfo(int nAppStore, int nResult, int nBuyPoint, string strMessage)
	{
		if (!m_isConnect || !m_isLogIn) {
			return false;
		}
		return m_NetSend.SendCS_FJ_PAID_REQ(nAppStore, nResult, nBuyPoint, strMessage);
	}
	
	/// <summary>
	/// Log lines are queued to InputManager through CMsgRouter, the same path the socket callbacks
	/// use for their results.
	/// </summary>
	public static void Log(string strLog)
	{
		CMsgData	csMessage	= new CMsgData();
		csMessage.Target		= "InputManager";
		csMessage.Message		= "Log";
		csMessage.Data.Add(strLog);
		CMsgRouter.MessageEnqueue(csMessage);
	}
	
	public static void LogError(string strLog)
	{
		CMsgData	csMessage	= new CMsgData();
		csMessage.Target		= "InputManager";
		csMessage.Message		= "LogError";
		csMessage.Data.Add(strLog);
		CMsgRouter.MessageEnqueue(csMessage);
	}

	public static void LogWarning(string strLogWarning)
	{
		CMsgData	csMessage	= new CMsgData();
		csMessage.Target		= "InputManager";
		csMessage.Message		= "LogWarning";
		csMessage.Data.Add(strLogWarning);
		CMsgRouter.MessageEnqueue(csMessage);
	}
}
