/*
 * Forwards the control events CInputManager raises to the matching GameManager handlers.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml.Serialization;

enum CONTROL_EVENT
{
	C_NONE = 0,
	C_DOWN,
	C_UP,
}

enum CONTROL_UI
{
	C_LOADING = 0,
	C_INGAME,
	C_END,
}

public class ControlManager : MonoBehaviour
{
	// Control 정보 등록 / 관리 겸용.
	public GameManager m_csGameManager;

	public void OnControlEvent( byte bEventState, CUIBase uiBase )
	{
		// Codes other than the three CONTROL_EVENT values are ignored.
		switch( bEventState )
		{
			case (int)CONTROL_EVENT.C_NONE:
			{
				m_csGameManager.OnControlNone( uiBase );
			}
			break;
			case (int)CONTROL_EVENT.C_DOWN:
			{
				m_csGameManager.OnControlDown( uiBase );
			}
			break;
			case (int)CONTROL_EVENT.C_UP:
			{
				m_csGameManager.OnControlUp( uiBase );
			}
			break;
		}
	}
} // ControlManager
