/*
 * Holds option settings with their defaults. CSoundManager reads m_nBGM and m_nEffect from it,
 * where 1 turns music or effects on and any other value turns them off.
 */
using UnityEngine;

class COptionData
{
	public int		m_nIDChange		= 0;
	public int		m_nControl		= 0;
	public int		m_nPoint		= 0;
	public int		m_nShoesKind	= 0;
	public int		m_nBallKind		= 0;
	public int		m_nTiltAxis		= 0;
	
	public string	m_szIdentity	= string.Empty;
	public string	m_szRegID		= string.Empty;
	
	public int		m_nBGM			= 1;
	public int		m_nEffect		= 1;
	public int		m_nGuide			= 1;
	public int		m_nCameraMode	= 1;
	public int		m_nLockShop		= 1;

	public int		m_nTiltZeroX	= 159000000;
	public int		m_nTiltZeroY	= 14000070;
	public int		m_nTiltZeroZ	= 6006006;
}
