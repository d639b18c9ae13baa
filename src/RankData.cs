/*
 * One ranking row: position, registered ID, points, and the nation code and device ID that
 * CInputManager turns into a flag and a device image.
 */
using UnityEngine;


public class RankData
{
	public uint m_nRank;
	public string m_strRegID = string.Empty;
	public uint m_dwPoint;
	public uint m_dwNationCode;
	public byte m_bDeviceID;

	public RankData()
	{

	}

	public RankData( uint nRank, string strRegID, uint dwPoint, uint dwNationCode, byte bDeviceID )
	{
		m_nRank = nRank;
		m_strRegID = strRegID;
		m_dwPoint = dwPoint;

		m_dwNationCode = dwNationCode;
		m_bDeviceID = bDeviceID;
	}
}
