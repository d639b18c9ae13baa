// Stand-in for the Google Play Game Services realtime multiplayer plug-in. With one phone here the
// relay answers as the other participant by echoing every message it is sent. Room created,
// waiting room done, message and left-room events arrive in a later frame, raised by
// GPGMultiplayerManager, the component on the multiplayer object that the host creates.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGRoomUpdateStatus
{
	GPGRoomStatusOK = 0,
	GPGRoomStatusInternalError = 1,
}

public class GPGRoom
{
	public string roomId;
	public bool hasData;

	public override string ToString() { return "GPGRoom " + roomId; }
}

public static class GPGMultiplayer
{
	private static GPGRoom s_room;

	public static void createRoomProgrammatically(int minAutomatchPlayers, int maxAutomatchPlayers, long exclusiveBitmask)
	{
		s_room = new GPGRoom { roomId = "room_" + DateTime.Now.Ticks, hasData = true };
		Debug.Log("GPGMultiplayer room created " + s_room.roomId);
		GPGRoom room = s_room;
		GPGMultiplayerManager.Post(() => GPGMultiplayerManager.RaiseRoomCreated(room));
	}

	private static bool s_isCancelNext;

	// Only a test's own call has the player cancel the next waiting room.
	public static void CancelNextWaitingRoom() { s_isCancelNext = true; }

	// The other participant is the relay, so the waiting room completes at once.
	public static void showWaitingRoom(int minParticipantsToStart)
	{
		bool isInRoom = s_room != null && !s_isCancelNext;
		s_isCancelNext = false;
		GPGMultiplayerManager.Post(() => GPGMultiplayerManager.RaiseWaitingRoomCompleted(isInRoom));
	}

	public static void showPlayerSelector(int minPlayers, int maxPlayers) { createRoomProgrammatically(minPlayers, maxPlayers, 0); }

	public static void showInvitationInbox() { Debug.Log("GPGMultiplayer no invitations"); }

	public static void leaveRoom()
	{
		if (s_room == null)
		{
			return;
		}
		Debug.Log("GPGMultiplayer left " + s_room.roomId);
		s_room = null;
		GPGMultiplayerManager.Post(GPGMultiplayerManager.RaiseLeftRoom);
	}

	public static void sendUnreliableRealtimeMessageToAll(byte[] message)
	{
		if (s_room == null)
		{
			return;
		}
		byte[] echo = (byte[])message.Clone();
		GPGMultiplayerManager.Post(() => GPGMultiplayerManager.RaiseMessage("relay", echo));
	}
}

public class GPGMultiplayerManager : PluginAnswers<GPGMultiplayerManager>
{
	public static event Action<GPGRoom, GPGRoomUpdateStatus> onJoinedRoomEvent;
	public static event Action<GPGRoom, GPGRoomUpdateStatus> onRoomCreatedEvent;
	public static event Action<bool> onWaitingRoomCompletedEvent;
	public static event Action<string, byte[]> onRealTimeMessageReceivedEvent;
	public static event Action onDisconnectedFromRoomEvent;
	public static event Action onLeftRoomEvent;

	internal static void RaiseRoomCreated(GPGRoom room)
	{
		if (onRoomCreatedEvent != null)
		{
			onRoomCreatedEvent(room, GPGRoomUpdateStatus.GPGRoomStatusOK);
		}
	}

	internal static void RaiseWaitingRoomCompleted(bool didSucceed)
	{
		if (onWaitingRoomCompletedEvent != null)
		{
			onWaitingRoomCompletedEvent(didSucceed);
		}
	}

	internal static void RaiseMessage(string senderParticipantId, byte[] message)
	{
		if (onRealTimeMessageReceivedEvent != null)
		{
			onRealTimeMessageReceivedEvent(senderParticipantId, message);
		}
	}

	internal static void RaiseLeftRoom()
	{
		if (onLeftRoomEvent != null)
		{
			onLeftRoomEvent();
		}
	}
}
