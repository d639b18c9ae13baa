/*
 * Carries one routed message: the target GameObject name, the method name, and an ArrayList
 * argument.
 */
using UnityEngine;
using System.Collections;

public class CMsgData
{
	public ArrayList 	Data		= new ArrayList();

	public string		Target
	{
		get	{ return strTarget; }
		set	{ strTarget = value; }
	}
	public string		Message
	{
		get	{ return strMessage; }
		set	{ strMessage = value; }
	}
	
	private string		strTarget;
	private string		strMessage;
}
