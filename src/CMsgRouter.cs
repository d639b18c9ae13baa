/*
 * Callers queue CMsgData under a shared lock. Each FixedUpdate drains the queued items, finds
 * every target GameObject by name and calls SendMessage with Data, skipping messages whose target
 * is missing.
 */
using UnityEngine;
using System.Collections;

public class CMsgRouter : MonoBehaviour
{
	static Queue	MessageQ	= new Queue();
	static object	objLock		= new object();
	
	void Start()
	{
	}
	
	void FixedUpdate()
	{
		lock(objLock)
		{
			int		nCount	= MessageQ.Count;
			for(int i = 0;i < nCount;i++)
			{
				CMsgData 	loMsgData = (CMsgData)MessageQ.Dequeue();
				GameObject	loTarget  = GameObject.Find(loMsgData.Target);
				if(loTarget)
					loTarget.SendMessage(loMsgData.Message, loMsgData.Data, SendMessageOptions.RequireReceiver);
			}
		}
	}
	
	public static void MessageEnqueue(CMsgData msg)
	{
		lock(objLock)
		{
			MessageQ.Enqueue(msg);
		}
	}
}
