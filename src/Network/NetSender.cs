/*
 * Builds each client request as a PacketMsg, writing fields in the order the server reads them,
 * and sends it over NetManager's socket. SendMessage encrypts every packet with the session keys
 * from the welcome and sends it synchronously. It returns true only when the socket has accepted
 * every byte.
 */
using UnityEngine;
using System;
using System.Net.Sockets;

namespace Network
{
	public class NetSender
	{
		public NetSender()
		{
			
		}
		
		// 서버로 패킷 전송
		public bool	SendMessage(PacketMsg msg)
		{
			bool bRet		= false;

			// The size is read before encryption; the whole packet must leave in one Send, and a
			// partial send counts as failure.
			int cbDataSize	= msg.GetSize();

			// 암호화!!
			msg.SetIsEncrypt(1);
			msg.Encryption(NetManager.m_bFirstKey, NetManager.m_bSecondKey);
				
			if (NetManager.m_isConnect)
			{
				try
				{
					// Send blocks for up to the 5000 ms SendTimeout set in ConnectCallback; it is
					// called from the main thread and also from Disconnect, which can run on a
					// socket thread.
					if (cbDataSize == NetManager.m_socket.Send(msg.m_buf, cbDataSize, SocketFlags.None))
					{
						bRet = true;
					}
				}
				catch(Exception exSend)
				{
					NetManager.LogError("Error Send Msg : " + exSend.ToString());
					// Marking the link down also stops later sends and the session check, since
					// both test m_isConnect.
					NetManager.m_isConnect = false;
				}
			}
			
			return	bRet;
		}
		
		// 직접적용할 필요는 없음
		public bool	SendCS_FJ_CONNECT_REQ(byte bConnectKind,string szIdentity,string szPhoneIdentity,uint dwNationCode)
		{
			PacketMsg	sendpacket	= new PacketMsg();
			// Disconnect sends this packet with kind 0; ConnectManager's Login sends it with kind
			// 1.
			sendpacket.SetID(CMID.CS_FJ_CONNECT_REQ);
			sendpacket.Write(bConnectKind);
			sendpacket.Write(szIdentity);
			sendpacket.Write(szPhoneIdentity);
			sendpacket.Write(dwNationCode);
			sendpacket.Write(10011);			// Device version 고정

			NetManager.Log("CS_FJ_CONNECT_REQ1 = " + szPhoneIdentity);
			NetManager.Log("CS_FJ_CONNECT_REQ2 = " + szIdentity);
			NetManager.Log("CS_FJ_CONNECT_REQ3 = " + 10011);
			
			return SendMessage(sendpacket);
		}

		public bool	SendCS_FJ_NETCHECK_REQ()
		{
			PacketMsg	sendpacket	= new PacketMsg();
			// Carries no fields; FixedUpdate sends it every 30 s while logged in, and its answer
			// resets the silence timer.
			sendpacket.SetID(CMID.CS_FJ_NETCHECK_REQ);
			
			return SendMessage(sendpacket);
		}
		
		// 게임 종료후 기록을 요청
		public bool SendCS_FJ_RECORDREG_REQ(uint dwPoint, byte bShoesKind, byte bBallKind, string strRegID)
		{
			PacketMsg	sendpacket	= new PacketMsg();
			// The record request and the rank request share this layout and differ only in message
			// ID.
			sendpacket.SetID(CMID.CS_FJ_RECORDREG_REQ);
			sendpacket.Write(dwPoint);
			sendpacket.Write(bShoesKind);
			sendpacket.Write(bBallKind);
			sendpacket.Write(strRegID);
			
			return SendMessage(sendpacket);
		}

		// 랭킹 리스트 요청
		public bool SendCS_FJ_RANK_REQ(uint dwPoint, byte bShoesKind, byte bBallKind, string strRegID)
		{
			PacketMsg	sendpacket	= new PacketMsg();
			sendpacket.SetID(CMID.CS_FJ_RANK_REQ);
			sendpacket.Write(dwPoint);
			sendpacket.Write(bShoesKind);
			sendpacket.Write(bBallKind);
			sendpacket.Write(strRegID);
			
			return SendMessage(sendpacket);
		}
		
		public bool	SendCS_FJ_PAID_REQ(int nAppStore,int nResult,int nBuyPoint,string strMessage)
		{
			PacketMsg	sendpacket	= new PacketMsg();
			sendpacket.SetID(CMID.CS_FJ_PAID_REQ);
			// Four fields: three ints, then the message string.
			sendpacket.Write(nAppStore);
			sendpacket.Write(nResult);
			sendpacket.Write(nBuyPoint);
			sendpacket.Write(strMessage);
			
			return SendMessage(sendpacket);
		}
	}
}
