/*
 * Decodes each server answer that NetManager.PacketReceive hands over and turns it into NetManager
 * state changes and queued CMsgRouter messages for ConnectManager, InputManager or LoadingManager.
 * The handlers run inside the socket receive callback, so they reach the Unity side only through
 * those messages. Each handler reads its fields in the order the server wrote them; changing the
 * order or a field's type misreads every field after it.
 */
using UnityEngine;
using System.Collections;

namespace Network
{
	public class NetReceive
	{
		public NetReceive()
		{
		}
		
		public void OnCS_BS_WELCOME_ACK(PacketMsg msg)
		{
			byte	bFirstKey = 0, bSecondKey = 0;
			msg.Read(ref bFirstKey);
			msg.Read(ref bSecondKey);
			
			NetManager.Log("CS_FJ_WELCOME_ACK = " + bFirstKey + " " + bSecondKey);

			// The keys are stored before ConnectManager hears of the welcome, so the login request
			// sent after it is already encrypted with them.
			NetManager.m_isConnect		= true;
			NetManager.m_bFirstKey		= bFirstKey;
			NetManager.m_bSecondKey		= bSecondKey;

			CMsgData	csMessage		= new CMsgData();
			csMessage.Target			= "ConnectManager";
			csMessage.Message			= "ServerReceive";
			string	strType				= "WELCOME_ACK";
			csMessage.Data.Add(strType);
			CMsgRouter.MessageEnqueue(csMessage);
		}

		public void OnCS_FJ_CONNECT_ACK(PacketMsg msg)
		{
			byte	bResult		= 0;
			string	strIdentity	= string.Empty;
			// The identity field is read even on failure, which keeps the reads in wire order.
			msg.Read(ref bResult);
			msg.Read(ref strIdentity);
			NetManager.Log("CS_FJ_CONNECT_ACK " + bResult + " " + strIdentity);
			
			string	strType		= "LOGIN_ACK";
			string	strResult	= "TRUE";
			// A zero result closes the socket at once and reports "FALSE"; any other value counts
			// as success.
			if (bResult == 0) {
				NetManager._ServerDisconnect();
				strResult = "FALSE";
			}
			else {
				// An empty identity keeps the one that was sent in the request.
				if (strIdentity.Length > 0) {
					NetManager.m_szIdentity	= strIdentity;
					
					CMsgData	csMessage2	= new CMsgData();
					csMessage2.Target		= "InputManager";
					csMessage2.Message		= "ServerIdentity";
					csMessage2.Data.Add(strIdentity);
					CMsgRouter.MessageEnqueue(csMessage2);
				}
				// Login is marked before LOGIN_ACK is queued, so by the time ConnectManager
				// handles it, _IsNetworkOK already reports true.
				NetManager.m_isLogIn	= true;
			}
			
			CMsgData	csMessage			= new CMsgData();
			csMessage.Target				= "ConnectManager";
			csMessage.Message				= "ServerReceive";
			csMessage.Data.Add(strType);
			csMessage.Data.Add(strResult);
			CMsgRouter.MessageEnqueue(csMessage);
		}
		
		public void OnCS_FJ_NETCHECK_ACK(PacketMsg msg)
		{
			NetManager.Log("OnCS_FJ_NETCHECK_ACK = " + NetManager.m_fNetRecvTime.ToString());
			// Resets the silence timer that FixedUpdate compares with 120 s.
			NetManager.m_fNetRecvTime	= 0.0f;
		}
		
		// 최고기록 등록 응답
		public void OnCS_FJ_RECORDREG_ACK(PacketMsg msg)
		{ 
			byte	bResult		= 0;
			uint	dwRank		= 0;
			string	strRegID	= string.Empty;
			msg.Read(ref bResult);
			msg.Read(ref dwRank);
			msg.Read(ref strRegID);
			NetManager.Log("OnCS_FJ_RECORDREG_ACK = " + bResult + " " + strRegID);
			// Only result 1 reaches ConnectManager; dwRank is boxed as uint, and OnRegID unboxes
			// it as uint.
			if (bResult == 1)
			{
				CMsgData	csMessage	= new CMsgData();
				csMessage.Target		= "ConnectManager";
				csMessage.Message		= "OnRegID";
				csMessage.Data.Add(strRegID);
				csMessage.Data.Add(dwRank);
				CMsgRouter.MessageEnqueue(csMessage);
			}
		}
		
		public void OnCS_FJ_PAID_ACK(PacketMsg msg)
		{
			byte	bResult		= 0;
			msg.Read(ref bResult);
			NetManager.Log("OnCS_FJ_PAID_ACK bResult = " + bResult);
		}
		
		public void OnCS_FJ_REWARD_ACK(PacketMsg msg)
		{
			byte	bResult		= 0;
			msg.Read(ref bResult);
			NetManager.LogWarning("OnCS_FJ_REWARD_ACK bResult = " + bResult);
			
			// Results other than 1, 2 and 3 are only logged.
			if (1 == bResult)			// 이벤트 보상
			{
				CMsgData	csMessage	= new CMsgData();
				csMessage.Target		= "LoadingManager";
				csMessage.Message		= "RewardData";
				CMsgRouter.MessageEnqueue(csMessage);
			}
			else if (2 == bResult)		// 유저초기화
			{
				CMsgData	csMessage	= new CMsgData();
				csMessage.Target		= "LoadingManager";
				csMessage.Message		= "InitData";
				CMsgRouter.MessageEnqueue(csMessage);
			}
			else if (3 == bResult)		// 보호사용자
			{
				CMsgData	csMessage	= new CMsgData();
				csMessage.Target		= "LoadingManager";
				csMessage.Message		= "ProtectUser";
				CMsgRouter.MessageEnqueue(csMessage);
			}
		}
		
		// 랭킹 요청 응답
		public void OnCS_FJ_RANK_ACK(PacketMsg msg)
		{
			uint		dwRankCount	= 0;
			msg.Read(ref dwRankCount);
			NetManager.Log("OnCS_FJ_RANK_ACK Count = " + dwRankCount);
			
			ArrayList	alData	= new ArrayList();
			int			bRank	= 0;
			uint		dwPoint	= 0;
			// The first entry is the player's own record; the rest form the list.
			for(uint i = 0;i < dwRankCount;i ++)
			{
				string		strName	= string.Empty;
				uint		dwScore	= 0;
				uint		wmodelnum	= 0;
				byte		bResult = 0;
				msg.Read(ref strName);
				msg.Read(ref dwScore);
				msg.Read(ref wmodelnum);
				msg.Read(ref bResult);
				
				if (0 == i) {	// 내 랭킹
					RankData	csData		= new RankData(wmodelnum, strName, dwScore, wmodelnum, bResult);
					CMsgData	csMessage	= new CMsgData();
					csMessage.Target		= "ConnectManager";
					csMessage.Message		= "OnMyRank";
					csMessage.Data.Add(csData);
					CMsgRouter.MessageEnqueue(csMessage);
				}
				else {			// 일반 랭킹
					// Ties share a rank: the rank is the entry's index and changes only when the
					// score differs from the previous one. For example, scores 500, 400, 400, 300
					// at indexes 1 to 4 give ranks 1, 2, 2, 4. A first listed score of 0 matches
					// the starting dwPoint and keeps rank 0.
					if (dwPoint != dwScore) {
						bRank	= (int)i;
					}
					RankData	csData	= new RankData((uint)bRank, strName, dwScore, wmodelnum, bResult);
					alData.Add(csData);
					dwPoint				= dwScore;
				}
			}
			
			// Queued even when the list is empty, so OnRank then replaces the old list with an
			// empty one.
			CMsgData	csMessage2	= new CMsgData();
			csMessage2.Target		= "ConnectManager";
			csMessage2.Message		= "OnRank";
			csMessage2.Data.Add(alData);
			CMsgRouter.MessageEnqueue(csMessage2);
		}
	}
	
}// namespace Network
