// Stand-in for the game's server: listens on 127.0.0.1, greets each client with the two key bytes
// of CS_BS_WELCOME_ACK, decrypts its requests (login, net check, record registration, ranking,
// paid info) and answers them encrypted with the same keys, keeping identities and best scores in
// memory. It speaks the protocol through the linked src/Network/PacketMsg.cs and Global.cs.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Network;

namespace GameServer
{
	/// <summary>
	/// One client connection: its key bytes and the nation code of its last login.
	/// </summary>
	public class Session
	{
		public byte		m_bFirstKey;
		public byte		m_bSecondKey;
		public uint		m_dwNation;
	}

	public class Server
	{
		private class Record
		{
			public string	m_strRegID;
			public uint		m_dwPoint;
			public byte		m_bShoes;
			public byte		m_bBall;
			public uint		m_dwNation;
		}

		private const int	MAX_MSG_SIZE	= 4096;		// the client's PacketMsg buffer

		private int								m_nReward;
		private object							m_lock			= new object();
		private Dictionary<string, string>		m_mapIdentity	= new Dictionary<string, string>();
		private Dictionary<string, Record>		m_mapRecord		= new Dictionary<string, Record>();
		private int								m_nNextID		= 0;
		private List<TcpListener>				m_listListener	= new List<TcpListener>();
		private List<int>						m_listPort		= new List<int>();
		private List<Socket>					m_listClient	= new List<Socket>();

		/// <summary>
		/// nReward below 0 sends no CS_FJ_REWARD_ACK; otherwise one with result nReward follows
		/// each login answer.
		/// </summary>
		public Server(int nReward)
		{
			m_nReward	= nReward;
		}

		/// <summary>
		/// The ports actually bound, in the order given to Start (port 0 becomes a free port).
		/// </summary>
		public int[] Ports
		{
			get
			{
				lock (m_lock)
				{
					return m_listPort.ToArray();
				}
			}
		}

		public void Start(params int[] nPorts)
		{
			foreach (int nPort in nPorts)
			{
				TcpListener	listener	= new TcpListener(IPAddress.Loopback, nPort);
				listener.Start();
				lock (m_lock)
				{
					m_listListener.Add(listener);
					m_listPort.Add(((IPEndPoint)listener.LocalEndpoint).Port);
				}
				Thread	thread		= new Thread(() => AcceptLoop(listener));
				thread.IsBackground	= true;
				thread.Start();
			}
		}

		public void Stop()
		{
			lock (m_lock)
			{
				foreach (TcpListener listener in m_listListener)
				{
					listener.Stop();
				}
				foreach (Socket socket in m_listClient)
				{
					try
					{
						socket.Shutdown(SocketShutdown.Both);
					}
					catch (SocketException)
					{
					}
					socket.Close();
				}
				m_listClient.Clear();
			}
		}

		private void AcceptLoop(TcpListener listener)
		{
			try
			{
				while (true)
				{
					Socket	socket		= listener.AcceptSocket();
					lock (m_lock)
					{
						m_listClient.Add(socket);
					}
					Thread	thread		= new Thread(() => ClientLoop(socket));
					thread.IsBackground	= true;
					thread.Start();
				}
			}
			catch (Exception)
			{
				// Stop closed the listener.
			}
		}

		private void ClientLoop(Socket socket)
		{
			Session	csSession		= new Session();
			csSession.m_bFirstKey	= (byte)Random.Shared.Next(1, 256);
			csSession.m_bSecondKey	= (byte)Random.Shared.Next(1, 256);
			byte[]	baRecv			= new byte[2 * MAX_MSG_SIZE];
			int		nRead			= 0;
			try
			{
				// The welcome leaves after a phone network's latency: the client handles its own
				// connect result before it, as it does against a server far away.
				Thread.Sleep(100);
				PacketMsg	welcome	= new PacketMsg();
				welcome.SetID(CMID.CS_BS_WELCOME_ACK);
				welcome.Write(csSession.m_bFirstKey);
				welcome.Write(csSession.m_bSecondKey);
				socket.Send(welcome.m_buf, welcome.GetSize(), SocketFlags.None);
				Console.WriteLine("welcome " + socket.RemoteEndPoint + " keys=" + csSession.m_bFirstKey + "," + csSession.m_bSecondKey);

				while (true)
				{
					int	nRx		= socket.Receive(baRecv, nRead, baRecv.Length - nRead, SocketFlags.None);
					if (nRx <= 0)
					{
						break;
					}
					nRead		+= nRx;
					// Handles every complete message; a partial one stays at the front for the next read.
					while (nRead >= CMID.HEADER_SIZE)
					{
						int	nSize	= BitConverter.ToUInt16(baRecv, 0) + CMID.HEADER_SIZE;
						if (nSize > MAX_MSG_SIZE)
						{
							throw new InvalidOperationException("message of " + nSize + " bytes");
						}
						if (nRead < nSize)
						{
							break;
						}
						PacketMsg	request	= new PacketMsg();
						Buffer.BlockCopy(baRecv, 0, request.m_buf, 0, nSize);
						nRead		-= nSize;
						Buffer.BlockCopy(baRecv, nSize, baRecv, 0, nRead);
						if (request.IsEncryptMsg() != 0)
						{
							request.Decryption(csSession.m_bFirstKey, csSession.m_bSecondKey);
						}
						foreach (byte[] baAnswer in Handle(csSession, request.m_buf))
						{
							PacketMsg	answer	= ToPacket(baAnswer);
							answer.SetIsEncrypt(1);
							answer.Encryption(csSession.m_bFirstKey, csSession.m_bSecondKey);
							socket.Send(answer.m_buf, answer.GetSize(), SocketFlags.None);
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (!(ex is SocketException) && !(ex is ObjectDisposedException))
				{
					Console.WriteLine("error " + ex.Message);
				}
			}
			lock (m_lock)
			{
				m_listClient.Remove(socket);
			}
			socket.Close();
		}

		private static PacketMsg ToPacket(byte[] baMsg)
		{
			PacketMsg	msg	= new PacketMsg();
			Buffer.BlockCopy(baMsg, 0, msg.m_buf, 0, Math.Min(baMsg.Length, MAX_MSG_SIZE));
			return msg;
		}

		private static byte[] ToBytes(PacketMsg msg)
		{
			byte[]	baMsg	= new byte[msg.GetSize()];
			Buffer.BlockCopy(msg.m_buf, 0, baMsg, 0, baMsg.Length);
			return baMsg;
		}

		/// <summary>
		/// Handles one decrypted request (header and body) and returns the answers unencrypted
		/// (flag 0), in the order they are to be sent.
		/// </summary>
		public List<byte[]> Handle(Session csSession, byte[] baRequest)
		{
			PacketMsg		msg			= ToPacket(baRequest);
			List<byte[]>	listAnswer	= new List<byte[]>();
			PacketMsg		answer		= new PacketMsg();
			switch (msg.GetID())
			{
			case CMID.CS_FJ_CONNECT_REQ:
				{
					byte	bKind		= 0;
					string	strIdentity	= string.Empty;
					string	strPhone	= string.Empty;
					uint	dwNation	= 0;
					int		nVersion	= 0;
					msg.Read(ref bKind);
					msg.Read(ref strIdentity);
					msg.Read(ref strPhone);
					msg.Read(ref dwNation);
					msg.Read(ref nVersion);
					if (bKind != 1)
					{
						// Kind 0 is the logout the client sends before closing; it gets no answer.
						Console.WriteLine((bKind == 0 ? "logout" : "connect kind=" + bKind + " ignored") + " phone=" + strPhone + " identity=" + strIdentity);
						break;
					}
					lock (m_lock)
					{
						if (strIdentity.Length == 0 && !m_mapIdentity.TryGetValue(strPhone, out strIdentity))
						{
							strIdentity	= "ID" + (++m_nNextID);
						}
						m_mapIdentity[strPhone]	= strIdentity;
					}
					csSession.m_dwNation	= dwNation;
					Console.WriteLine("login phone=" + strPhone + " identity=" + strIdentity + " nation=" + dwNation + " version=" + nVersion);
					answer.SetID(CMID.CS_FJ_CONNECT_ACK);
					answer.Write((byte)1);
					answer.Write(strIdentity);
					listAnswer.Add(ToBytes(answer));
					if (m_nReward >= 0)
					{
						PacketMsg	reward	= new PacketMsg();
						reward.SetID(CMID.CS_FJ_REWARD_ACK);
						reward.Write((byte)m_nReward);
						listAnswer.Add(ToBytes(reward));
						Console.WriteLine("reward result=" + m_nReward);
					}
				}
				break;
			case CMID.CS_FJ_NETCHECK_REQ:
				Console.WriteLine("netcheck");
				answer.SetID(CMID.CS_FJ_NETCHECK_ACK);
				listAnswer.Add(ToBytes(answer));
				break;
			case CMID.CS_FJ_RECORDREG_REQ:
			case CMID.CS_FJ_RANK_REQ:
				{
					uint	dwPoint		= 0;
					byte	bShoes		= 0;
					byte	bBall		= 0;
					string	strRegID	= string.Empty;
					msg.Read(ref dwPoint);
					msg.Read(ref bShoes);
					msg.Read(ref bBall);
					msg.Read(ref strRegID);
					if (msg.GetID() == CMID.CS_FJ_RECORDREG_REQ)
					{
						listAnswer.Add(RecordReg(csSession, dwPoint, bShoes, bBall, strRegID));
					}
					else
					{
						listAnswer.Add(RankList(dwPoint, strRegID));
					}
				}
				break;
			case CMID.CS_FJ_PAID_REQ:
				{
					int		nAppStore	= 0;
					int		nResult		= 0;
					int		nBuyPoint	= 0;
					string	strMessage	= string.Empty;
					msg.Read(ref nAppStore);
					msg.Read(ref nResult);
					msg.Read(ref nBuyPoint);
					msg.Read(ref strMessage);
					Console.WriteLine("paid appstore=" + nAppStore + " result=" + nResult + " buypoint=" + nBuyPoint + " message=" + strMessage);
					answer.SetID(CMID.CS_FJ_PAID_ACK);
					answer.Write((byte)1);
					listAnswer.Add(ToBytes(answer));
				}
				break;
			default:
				Console.WriteLine("unknown message id=" + msg.GetID());
				break;
			}
			return listAnswer;
		}

		private byte[] RecordReg(Session csSession, uint dwPoint, byte bShoes, byte bBall, string strRegID)
		{
			uint	dwRank	= 0;
			lock (m_lock)
			{
				Record	record	= null;
				if (!m_mapRecord.TryGetValue(strRegID, out record) || record.m_dwPoint < dwPoint)
				{
					record				= new Record();
					record.m_strRegID	= strRegID;
					record.m_dwPoint	= dwPoint;
					record.m_bShoes		= bShoes;
					record.m_bBall		= bBall;
					record.m_dwNation	= csSession.m_dwNation;
					m_mapRecord[strRegID]	= record;
				}
				dwRank	= RankOf(record.m_dwPoint);
			}
			Console.WriteLine("record regid=" + strRegID + " point=" + dwPoint + " shoes=" + bShoes + " ball=" + bBall + " rank=" + dwRank);
			PacketMsg	answer	= new PacketMsg();
			answer.SetID(CMID.CS_FJ_RECORDREG_ACK);
			answer.Write((byte)1);
			answer.Write(dwRank);
			answer.Write(strRegID);
			return ToBytes(answer);
		}

		private byte[] RankList(uint dwPoint, string strRegID)
		{
			List<Record>	listRecord	= null;
			uint			dwRank		= 0;
			lock (m_lock)
			{
				Record	mine	= null;
				if (m_mapRecord.TryGetValue(strRegID, out mine))
				{
					dwPoint	= mine.m_dwPoint;
				}
				dwRank		= RankOf(dwPoint);
				listRecord	= new List<Record>(m_mapRecord.Values);
			}
			listRecord.Sort((a, b) => a.m_dwPoint != b.m_dwPoint ? b.m_dwPoint.CompareTo(a.m_dwPoint) : string.CompareOrdinal(a.m_strRegID, b.m_strRegID));

			// The client never takes a message over 4096 bytes, and it reads the last byte field as two
			// bytes, so the list stops where the next entry would not fit with one byte to spare.
			int	nBody	= 4 + EntrySize(strRegID);
			int	nCount	= 0;
			while (nCount < listRecord.Count && nBody + EntrySize(listRecord[nCount].m_strRegID) < MAX_MSG_SIZE - CMID.HEADER_SIZE)
			{
				nBody	+= EntrySize(listRecord[nCount].m_strRegID);
				nCount++;
			}
			Console.WriteLine("rank regid=" + strRegID + " point=" + dwPoint + " rank=" + dwRank + " entries=" + nCount);

			PacketMsg	answer	= new PacketMsg();
			answer.SetID(CMID.CS_FJ_RANK_ACK);
			answer.Write((uint)(1 + nCount));
			answer.Write(strRegID);
			answer.Write(dwPoint);
			answer.Write(dwRank);		// NetReceive takes entry 0's third field as the rank
			answer.Write((byte)1);
			for (int i = 0; i < nCount; i++)
			{
				answer.Write(listRecord[i].m_strRegID);
				answer.Write(listRecord[i].m_dwPoint);
				answer.Write(listRecord[i].m_dwNation);
				answer.Write((byte)1);
			}
			return ToBytes(answer);
		}

		// Size of one rank entry: string (length, UTF-16 text, two zero bytes), score, code, result.
		private static int EntrySize(string strName)
		{
			return 2 + Encoding.Unicode.GetByteCount(strName) + 2 + 4 + 4 + 1;
		}

		// 1-based position of a score among the records; equal scores share the better rank. Call under m_lock.
		private uint RankOf(uint dwPoint)
		{
			uint	dwRank	= 1;
			foreach (Record record in m_mapRecord.Values)
			{
				if (record.m_dwPoint > dwPoint)
				{
					dwRank++;
				}
			}
			return dwRank;
		}
	}
}
