extern alias server;
using System;
using System.IO;
using System.Net;
using System.Threading;
using Network;
using UnityEngine;
using Xunit;
using GameServer = server::GameServer;

/// <summary>
/// The game against the server stand-in started here on 127.0.0.1, ports 8203 to 8205: the
/// session (job 2), the rewards (job 3), the record and the ranking (job 4).
/// </summary>
public class ServerTests : IDisposable
{
	private Host m_host = new Host(false, TextWriter.Null);
	private GameServer.Server m_server;
	private readonly TextWriter m_stdout = Console.Out;
	// The game's and the server's log lines.
	private readonly StringWriter m_log = new StringWriter();

	public ServerTests()
	{
		TestData.DropMessages();
		Console.SetOut(m_log);
	}

	public void Dispose()
	{
		m_host.Quit();
		if (m_server != null)
		{
			m_server.Stop();
		}
		Console.SetOut(m_stdout);
	}

	private void StartServer(int nReward)
	{
		m_server = new GameServer.Server(nReward);
		m_server.Start(8203, 8204, 8205);
	}

	private string Log()
	{
		// Console's writer is synchronized on itself.
		lock (Console.Out)
		{
			return m_log.ToString();
		}
	}

	private void WaitFor(Func<bool> isDone)
	{
		bool isOk = TestData.WaitFor(m_host, isDone);
		string strLog = Log();
		Assert.True(isOk, strLog.Substring(Math.Max(0, strLog.Length - 6000)));
	}

	private void WaitForLogin() { WaitFor(TestData.IsLoggedIn); }

	private static int ServerPort() { return ((IPEndPoint)NetManager.m_socket.RemoteEndPoint).Port; }

	[Fact]
	public void LoginStoresTheIdentityTheNextBootSendsItBackAndQuitLogsOut()
	{
		StartServer(-1);
		TestData.Use();
		CXMLManager.Init();
		CXMLManager.SetIdentity(string.Empty);
		TestData.BootToMenu(m_host);
		WaitForLogin();

		string strIdentity = NetManager.m_szIdentity;
		Assert.StartsWith("ID", strIdentity);
		Assert.Contains("CS_FJ_WELCOME_ACK = " + NetManager.m_bFirstKey + " " + NetManager.m_bSecondKey, Log());
		Assert.Contains("CS_FJ_CONNECT_REQ1 = " + CXMLManager.GetPhoneIdentity(), Log());
		Assert.Contains("CS_FJ_CONNECT_ACK 1 " + strIdentity, Log());
		WaitFor(() => CXMLManager.GetIdentity() == strIdentity);
		Assert.Contains("szIdentity=\"" + strIdentity + "\"", File.ReadAllText(TestData.Path + "/_BallData.dat"));

		m_host.Quit();
		WaitFor(() => Log().Contains("logout phone=" + CXMLManager.GetPhoneIdentity() + " identity=" + strIdentity));

		m_host = new Host(false, TextWriter.Null);
		TestData.BootToMenu(m_host);
		WaitForLogin();
		Assert.Contains("CS_FJ_CONNECT_REQ2 = " + strIdentity, Log());
		Assert.Equal(strIdentity, NetManager.m_szIdentity);
		Assert.Equal(strIdentity, CXMLManager.GetIdentity());
	}

	[Fact]
	public void NetCheckEveryThirtySecondsAndAfterALostServerTheNextPort()
	{
		StartServer(-1);
		TestData.BootToMenu(m_host);
		WaitForLogin();

		// The check goes out after 30 s of play; its answer restarts the 120 s receive timeout.
		m_host.Execute("wait 31");
		WaitFor(() => NetManager.m_fNetRecvTime < 30f);
		Assert.Contains("netcheck", Log());
		Assert.True(NetManager._IsNetworkOK());

		// The server goes away: the game drops the link.
		int nPort = ServerPort();
		m_server.Stop();
		WaitFor(() => !NetManager.m_isConnect);

		// The next connection goes to the next port, which fails: step 10.
		ConnectManager csConnect = LoadingManager.GetConnectManager();
		csConnect.AutoConnect();
		WaitFor(() => csConnect.m_nConnectStep == 10);
		Assert.Contains("Connect 127.0.0.1:" + (8203 + (nPort - 8203 + 1) % 3), Log());

		// With the server back, the next AutoConnect logs in at the port after that.
		StartServer(-1);
		m_host.Execute("wait 1.1");
		csConnect.AutoConnect();
		WaitForLogin();
		Assert.Equal(8203 + (nPort - 8203 + 2) % 3, ServerPort());
		Assert.Equal(0, csConnect.m_nConnectStep);
	}

	[Fact]
	public void AConnectThatTakesNineSecondsStillWaitsForTheWelcome()
	{
		TestData.BootToMenu(m_host);
		ConnectManager csConnect = LoadingManager.GetConnectManager();
		WaitFor(() => !csConnect.m_isConnecting);
		// A server that takes the connection and says nothing yet.
		System.Net.Sockets.TcpListener[] listeners = new System.Net.Sockets.TcpListener[3];
		for (int i = 0; i < 3; ++i)
		{
			listeners[i] = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 8203 + i);
			listeners[i].Start();
		}
		try
		{
			csConnect.AutoConnect();
			// The game sees the open 9.5 s after it asked for it, as on a slow network.
			Thread.Sleep(9500);
			m_host.Frames(1);
			Assert.Equal(6, csConnect.m_nConnectStep);
			for (int i = 0; i < 200; ++i)
			{
				Thread.Sleep(10);
				m_host.Frames(1);
			}
			Assert.Equal(6, csConnect.m_nConnectStep);
		}
		finally
		{
			foreach (System.Net.Sockets.TcpListener listener in listeners)
			{
				listener.Stop();
			}
		}
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void RewardAfterLoginOpensTheShopResetsTheItemsOrProtectsTheUser(int nReward)
	{
		StartServer(nReward);
		TestData.Use();
		CXMLManager.Init();
		CXMLManager.SetOptionData(Define.OPTION_BALL_INFO_LOCK, nReward == 2 ? 0 : 1);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_SHOESKIND, 1);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_BALLKIND, 2);
		try
		{
			m_host.Boot();
			WaitFor(() => Log().Contains("OnCS_FJ_REWARD_ACK bResult = " + nReward));
			m_host.Execute("wait 1.5");
			ConnectManager csConnect = LoadingManager.GetConnectManager();
			if (nReward == 1)
			{
				Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTION_BALL_INFO_LOCK));
				Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTIONTYPE_SHOESKIND));
			}
			else if (nReward == 2)
			{
				Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTION_BALL_INFO_LOCK));
				Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTIONTYPE_SHOESKIND));
				Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTIONTYPE_BALLKIND));
			}
			else
			{
				// The link is dropped, and auto-connect no longer starts a connection.
				Assert.False(NetManager.m_isConnect);
				csConnect.AutoConnect();
				Assert.False(csConnect.m_isConnecting);
				Assert.Equal(0, csConnect.m_nConnectStep);
				m_host.Execute("wait 1");
				Assert.False(NetManager.m_isConnect);
			}
			if (nReward != 3)
			{
				Assert.True(NetManager._IsNetworkOK());
			}
		}
		finally
		{
			CXMLManager.SetOptionData(Define.OPTION_BALL_INFO_LOCK, 1);
			CXMLManager.SetOptionData(Define.OPTIONTYPE_SHOESKIND, 0);
			CXMLManager.SetOptionData(Define.OPTIONTYPE_BALLKIND, 0);
		}
	}

	// Registers another player's record the way the game's request does.
	private void Register(string strRegID, uint dwPoint)
	{
		PacketMsg msg = new PacketMsg();
		msg.SetID(CMID.CS_FJ_RECORDREG_REQ);
		msg.Write(dwPoint);
		msg.Write((byte)0);
		msg.Write((byte)0);
		msg.Write(strRegID);
		m_server.Handle(new GameServer.Session(), msg.m_buf);
	}

	private static RankData Rank(int nIndex) { return (RankData)LoadingManager.GetConnectManager().GetRank()[nIndex]; }

	[Fact]
	public void ANewBestIsRegisteredAndTheRankingListsBothPlayersByScore()
	{
		StartServer(-1);
		Register("Lee", 1);
		TestData.BootToMenu(m_host);
		CXMLManager.ClearScore();
		CXMLManager.SetRegID("Kim");
		WaitForLogin();

		// One kick, then the ground takes the hearts: the result is a new best of 1.
		m_host.Execute("tap 0.Start");
		TestData.Kick(m_host);
		TestData.WaitGameOver(m_host, () => TestData.Game().m_eGameState == GAME_STATE.PLAY);
		Assert.Equal(GAME_STATE.RESULT, TestData.Game().m_eGameState);
		ConnectManager csConnect = LoadingManager.GetConnectManager();
		WaitFor(() => csConnect.GetRank().Count == 2);
		Assert.Contains("OnRegID = Kim", Log());
		Assert.Equal("Kim", csConnect.GetMyRank().m_strRegID);
		Assert.Equal(1u, csConnect.GetMyRank().m_dwPoint);
		Assert.Equal(1u, csConnect.GetMyRank().m_nRank);
		// Equal scores share the rank.
		Assert.Equal(new[] { "Kim", "Lee" }, new[] { Rank(0).m_strRegID, Rank(1).m_strRegID });
		Assert.Equal(new[] { 1u, 1u }, new[] { Rank(0).m_nRank, Rank(1).m_nRank });

		// The other player's better score comes first at the next ranking.
		Register("Lee", 5);
		NetManager._RankReq(1, 0, 0, "Kim");
		WaitFor(() => Rank(0).m_dwPoint == 5);
		Assert.Equal(new[] { "Lee", "Kim" }, new[] { Rank(0).m_strRegID, Rank(1).m_strRegID });
		Assert.Equal(new[] { 1u, 2u }, new[] { Rank(0).m_nRank, Rank(1).m_nRank });
		Assert.Equal(2u, csConnect.GetMyRank().m_nRank);
	}
}

// Feeds bytes to NetManager's own receive path as a socket read does (OnDataReceived).
class NetProbe : NetManager
{
	public static void Read(byte[] baData, int nOffset, int nCount)
	{
		Buffer.BlockCopy(baData, nOffset, m_baRecvBuf, (int)m_dwRead, nCount);
		m_dwRead += (uint)nCount;
		ReceiveProcess();
	}
}

/// <summary>
/// The receive rules of NetManager: messages joined across reads, several in one read, decrypted.
/// </summary>
public class ReceiveTests : IDisposable
{
	public ReceiveTests()
	{
		NetManager.m_pBuf = NetManager.m_msg.m_buf;
		NetManager.m_dwRead = 0;
		NetManager.m_bFirstKey = 0;
		NetManager.m_bSecondKey = 0;
		NetManager.m_szIdentity = string.Empty;
	}

	// The handlers leave messages for the router.
	public void Dispose()
	{
		TestData.DropMessages();
	}

	private static byte[] Bytes(PacketMsg msg)
	{
		byte[] baMsg = new byte[msg.GetSize()];
		Buffer.BlockCopy(msg.m_buf, 0, baMsg, 0, baMsg.Length);
		return baMsg;
	}

	// The server's greeting: unencrypted, with the keys 0x35 and 0xA7.
	private static byte[] Welcome()
	{
		PacketMsg msg = new PacketMsg();
		msg.SetID(CMID.CS_BS_WELCOME_ACK);
		msg.Write((byte)0x35);
		msg.Write((byte)0xA7);
		return Bytes(msg);
	}

	[Fact]
	public void AMessageSplitAcrossReadsIsJoined()
	{
		byte[] baWelcome = Welcome();
		// Part of the header, then the header without the body: nothing is handled yet.
		NetProbe.Read(baWelcome, 0, 5);
		NetProbe.Read(baWelcome, 5, 6);
		Assert.Equal(0, NetManager.m_bFirstKey);
		NetProbe.Read(baWelcome, 11, baWelcome.Length - 11);
		Assert.Equal(0x35, NetManager.m_bFirstKey);
		Assert.Equal(0xA7, NetManager.m_bSecondKey);
		Assert.Equal(0u, NetManager.m_dwRead);
	}

	[Fact]
	public void TwoMessagesInOneReadAreBothHandled()
	{
		PacketMsg msg = new PacketMsg();
		msg.SetID(CMID.CS_FJ_NETCHECK_ACK);
		byte[] baWelcome = Welcome();
		byte[] baCheck = Bytes(msg);
		byte[] baRead = new byte[baWelcome.Length + baCheck.Length];
		baWelcome.CopyTo(baRead, 0);
		baCheck.CopyTo(baRead, baWelcome.Length);
		NetManager.m_fNetRecvTime = 50f;
		NetProbe.Read(baRead, 0, baRead.Length);
		Assert.Equal(0x35, NetManager.m_bFirstKey);
		Assert.Equal(0f, NetManager.m_fNetRecvTime);
		Assert.Equal(0u, NetManager.m_dwRead);
	}

	[Fact]
	public void AnEncryptedMessageIsDecodedWithTheWelcomeKeys()
	{
		byte[] baWelcome = Welcome();
		NetProbe.Read(baWelcome, 0, baWelcome.Length);
		PacketMsg msg = new PacketMsg();
		msg.SetID(CMID.CS_FJ_CONNECT_ACK);
		msg.Write((byte)1);
		msg.Write("ID7");
		msg.SetIsEncrypt(1);
		msg.Encryption(0x35, 0xA7);
		byte[] baAck = Bytes(msg);
		NetProbe.Read(baAck, 0, baAck.Length);
		Assert.Equal("ID7", NetManager.m_szIdentity);
		Assert.True(NetManager.m_isLogIn);
	}
}
