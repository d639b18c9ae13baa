/*
 * Routes pointer input to the game's GUITexture widgets each frame and shows a frame-rate counter.
 * SetUIList fills two static lists with the CUIBase elements under a root object, split by
 * m_isControl and sorted by descending z. Update reads the mouse in the editor and touches on a
 * device. For each contact it runs UIControl, which turns hits on control elements into down or up
 * events for ControlManager, then UIProcess, which flags the frontmost ordinary element as hit,
 * down or up for that element to act on in its own Update. UIControlSet brackets every frame: it
 * clears each control's sent flag first and afterwards sends a none event to each control that
 * received nothing.
 */
using UnityEngine;
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;

class CInputManager : MonoBehaviour
{
	/************************************************************************/
	/* 변수 선언부                                                          */
	/************************************************************************/
	private static ArrayList m_vecUIList = new ArrayList();
	/// <summary>
	/// Both lists are static, so every CInputManager shares them, and they outlast a scene load
	/// until SetUIList() clears them.
	/// </summary>
	private static ArrayList m_vecControlList = new ArrayList();
	/// <summary>
	/// Phase of the contact handled last; with several touches, the final one in the frame wins.
	/// </summary>
	public INPUT_STATE m_eInputState;
	/// <summary>
	/// Name of the last element UIProcess matched; nothing clears it when later frames hit nothing.
	/// </summary>
	public string m_eInputUnitName = string.Empty;

	public Vector2 m_v2TouchPostion;				// 터치 위치값.

	public float m_fSlopeValue;

	public float m_fGyroValue;

	public GameObject m_objFpsText;					// 텍스트 관련
	public GameObject m_objGyroText;
	public GameObject m_objSlopeText;

	/// <summary>
	/// Frames counted in the current one-second window, reset each time the counter text is
	/// refreshed.
	/// </summary>
	public uint m_dwFPSframes;							// 현재

	public uint m_dwAvgFPS;							// 평균
	private uint m_dwAvgCount;						// ""
	private uint m_dwFPSSum;							// ""

	private float m_fFPSTimeCheck;

	private ControlManager m_csControlManager;		// 컨트롤 핸들러 

	public Texture2D m_texTotalNation;
	/// <summary>
	/// Static so the static GetNationFlag can reach it; each Awake rebuilds it from
	/// m_texTotalNation.
	/// </summary>
	public static Texture2D[] m_texNation = null;

	public Texture[] m_texDevice;

	/************************************************************************/
	/* 기본 펑션부                                                          */
	/************************************************************************/
	void Awake()
	{	
		Application.targetFrameRate = 50;						// FPS고정.
		Application.backgroundLoadingPriority = ThreadPriority.High;	//스레드 우선순위.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;		// 슬립모드 유지.

		m_v2TouchPostion = new Vector2();

		m_fFPSTimeCheck = 0f;
		m_dwFPSframes = 0;
		m_dwFPSSum = 0;
		m_dwAvgFPS = 0;
		
		// Both text objects must be assigned in the scene, because Awake dereferences them without
		// a check.
		m_objFpsText.guiText.text = string.Empty;
		m_objGyroText.guiText.text = string.Empty;

		CreateNationTexture();
	}

	/// <summary>
	/// Cuts the flag sheet into Define.NATION_NUM separate 30 by 30 textures, laid out ten to a row
	/// and numbered left to right from the top row down. The sheet must be readable and hold enough
	/// rows for every code.
	/// </summary>
	public void CreateNationTexture()
	{
		int nNationCount = Define.NATION_NUM;

		int nWidthCount = 10;

		m_texNation = new Texture2D[nNationCount];

		for( int n = 0; n < nNationCount; n++ )
		{
			Texture2D texFlag = new Texture2D( 30, 30 );

			int nY = n / nWidthCount;
			int nX = n % nWidthCount;

			int nW = nX * texFlag.width;
			// GetPixels counts y from the bottom edge, so row nY starts 30 times (nY + 1) pixels
			// below the top. For n = 23 this gives nY = 2 and nX = 3, so the block is read at x =
			// 90, y = height - 90.
			int nH = ( m_texTotalNation.height - (nY + 1)*texFlag.height );

			texFlag.SetPixels( m_texTotalNation.GetPixels( nW, nH, texFlag.width, texFlag.height ) );
			texFlag.Apply();

			m_texNation[n] = texFlag;
		}
	}

	/// <summary>
	/// Any code at or above Define.NATION_NUM falls back to the flag at index 99, so NATION_NUM
	/// must be above 99. CreateNationTexture must have run first, or the array is still null.
	/// </summary>
	public static Texture2D GetNationFlag( uint dwNationCode )
	{
		Texture2D texFlag;

		if( dwNationCode < Define.NATION_NUM )
		{
			texFlag = m_texNation[dwNationCode];
		}
		else
		{
			texFlag = m_texNation[99];
		}

		return texFlag;
	}

	/// <summary>
	/// Define.DEVICE_ANDROID maps to the first device texture and every other ID to the second.
	/// </summary>
	public Texture GetDeviceImage( byte bDeviceID )
	{
		if( bDeviceID == Define.DEVICE_ANDROID )
			return m_texDevice[0];

		return m_texDevice[1];
	}

    void OnApplicationQuit()
    {
        // Disconnects from the server when the application quits.
        NetManager._ServerDisconnect();
    }

	void Start()
	{
		
	}

	void Update()
	{
		DrawFrameRate( Time.deltaTime );

		// The editor has no touches, so the left mouse button is read as a single contact.
		if( Application.isEditor )
			CheckMouseInput();
		else
			CheckPhoneInput();
	}
	
	/************************************************************************/
	/* 전반적인 UI 관련                                                     */
	/************************************************************************/
	public void SetUIList()
	{
		Define.Log("SetUIList UIClear");

		// The ControlManager lookup succeeds only once an object with that name exists. UIControl
		// and UIControlSet call it whenever the control list holds eligible controls.
		if( null == m_csControlManager )
		{
			if( GameObject.Find( "ControlManager" ) )
				m_csControlManager = GameObject.Find( "ControlManager" ).GetComponent<ControlManager>();
		}

		// This overload starts from empty, dropping elements registered by earlier calls of either
		// overload.
		m_vecUIList.Clear();
		m_vecControlList.Clear();

		GameObject objUIList = GameObject.Find( "UISet" );
		if( objUIList )
		{
			// Passing true includes inactive children, so hidden widgets are registered too; their
			// own flags decide later whether they take input.
			CUIBase[] vecUI = objUIList.GetComponentsInChildren<CUIBase>(true);

			foreach( CUIBase csUI in vecUI )
			{
				if( !csUI.m_isControl )
				{
					m_vecUIList.Add( csUI );
				}
				else
				{
					m_vecControlList.Add( csUI );
				}
			}
		}

		// Sorting uses CUIBase.CompareTo, which orders by descending z, so UIProcess meets the
		// frontmost element first.
		m_vecUIList.Sort();
		m_vecControlList.Sort();
	}

	/// <summary>
	/// Adds the elements under the named object to the existing lists without clearing them, so
	/// calling it twice for the same root registers those elements twice.
	/// </summary>
	public void SetUIList( string strUIName )
	{
		if( null == m_csControlManager )
		{
			if( GameObject.Find( "ControlManager" ) )
				m_csControlManager = GameObject.Find( "ControlManager" ).GetComponent<ControlManager>();
		}

		GameObject objUIList = GameObject.Find( strUIName );
		if( objUIList )
		{
			CUIBase[] vecUI = objUIList.GetComponentsInChildren<CUIBase>(true);

			foreach( CUIBase csUI in vecUI )
			{
				if( csUI.m_isControl )
				{
					Define.Log("Control UI Name = " + csUI.name );
				}

				if( !csUI.m_isControl )
				{
					m_vecUIList.Add( csUI );
				}
				else
				{
					m_vecControlList.Add( csUI );
				}
			}
		}

		m_vecUIList.Sort();
		m_vecControlList.Sort();
	}

	/// <summary>
	/// Runs UIControl and UIProcess once per active touch, each with that touch's phase and
	/// position, between the two UIControlSet calls.
	/// </summary>
	private void CheckPhoneInput()
	{
		UIControlSet( true );

		// With no touches, the state becomes NO_TOUCH and the position resets to the origin.
		// Neither hit pass runs, so no element is flagged this frame.
		if( Input.touchCount == 0 )
		{
			m_eInputState = INPUT_STATE.NO_TOUCH;

			m_v2TouchPostion = new Vector2( 0.0f, 0.0f );
		}

		for( int n = 0; n < Input.touchCount; n++ )
		{
			Touch touch = Input.GetTouch(n);

			if( touch.phase == TouchPhase.Began )
			{
				m_eInputState = INPUT_STATE.DOWN;
			}
			else if( touch.phase == TouchPhase.Ended )
			{
				m_eInputState = INPUT_STATE.UP;
			}
			else if( touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary )
			{
				m_eInputState = INPUT_STATE.DOWNED;
			}
			else
			{
				m_eInputState = INPUT_STATE.NO_TOUCH;
			}

			// Touch positions are screen pixels with the origin at the bottom left, the form
			// CUIBase.HitTest passes on to GUITexture.HitTest.
			m_v2TouchPostion = touch.position;

			UIControl();

			UIProcess();
		}

		UIControlSet( false );
	}

	public void GetGyroValue( ref float fValueX, ref float fValueY, ref float fValueZ  )
	{
	}

	private void CheckMouseInput()
	{
		UIControlSet( true );

		if( Input.GetMouseButtonDown(0) )
		{
			m_eInputState = INPUT_STATE.DOWN;
		}
		else if( Input.GetMouseButtonUp(0) )
		{
			m_eInputState = INPUT_STATE.UP;
		}
		else if( Input.GetMouseButton(0) )
		{
			m_eInputState = INPUT_STATE.DOWNED;
		}
		else
		{
			m_eInputState = INPUT_STATE.NO_TOUCH;
		}

		m_v2TouchPostion = Input.mousePosition;

		UIControl();

		UIProcess();

		UIControlSet( false );
	}
	/************************************************************************/
	/* UI 반응 및 입력 처리부                                               */
	/************************************************************************/
	private bool UIProcess()
	{
		// Returns false at once when nothing is pressed or no ordinary elements are registered.
		if( m_eInputState == INPUT_STATE.NO_TOUCH ||
			m_vecUIList == null ||
			m_vecUIList.Count == 0 )
		{
			return false;
		}
		
		// Only the first eligible element under the point is flagged. Because the list is sorted
		// by descending z, an element at z 3 lying over one at z 1 takes the hit, and the lower
		// one gets nothing.
		foreach( CUIBase csTarget in m_vecUIList )
		{
			if( !csTarget.m_isNoUse && csTarget.m_isActive && !csTarget.m_isStatic && csTarget.HitTest( m_v2TouchPostion ) )
			{
				csTarget.m_isHit = true;

				if( m_eInputState == INPUT_STATE.DOWN ||
					m_eInputState == INPUT_STATE.DOWNED )
				{
					csTarget.m_isDown = true;
				}
				else if ( m_eInputState == INPUT_STATE.UP )
				{
					csTarget.m_isUp = true;
				}

				m_eInputUnitName = csTarget.name;
				return true;
			}
		}

		return false;
	}
	
/************************************************************************/
/* FPS 출력 및 처리부 , Add Avg Fream										*/
/************************************************************************/
	private void DrawFrameRate( float fDeltaTime )
	{
		// Counts frames until at least one second of delta time has built up, then shows the
		// count, colours it and folds it into the running average.
		m_fFPSTimeCheck += fDeltaTime;
		++m_dwFPSframes;

		if( m_fFPSTimeCheck >= 1.0f )
		{
			m_objFpsText.guiText.text = string.Empty;

			string szFPS = "FPS : " + m_dwFPSframes;

			m_objFpsText.guiText.text = szFPS;
			
			// Above 30 frames the text is black, from 16 to 30 it is yellow, and at 15 or fewer it
			// is red.
			if( m_dwFPSframes > 30 )
			{
				m_objFpsText.guiText.material.color = Color.black;
			}
			else if ( m_dwFPSframes > 15 )
			{
				m_objFpsText.guiText.material.color = Color.yellow;
			}
			else
			{
				m_objFpsText.guiText.material.color = Color.red;
			}

			m_objFpsText.guiText.text = szFPS;

			m_dwAvgCount++;
			m_dwFPSSum += m_dwFPSframes;
			// Uses integer division: windows of 50, 48 and 45 frames give a sum of 143 over 3 and
			// an average of 47.
			m_dwAvgFPS = m_dwFPSSum / m_dwAvgCount;

			m_dwFPSframes = 0;
			// Resetting to zero rather than subtracting one second drops the overshoot, so each
			// window lasts slightly more than a second.
			m_fFPSTimeCheck = 0;
		}
	}

	/// <summary>
	/// Restarts the average; the frame count of the current window keeps running.
	/// </summary>
	public void ClearFrame()
	{
		m_dwFPSSum = 0;
		m_dwAvgFPS = 0;
		m_dwAvgCount = 0;
	}

	public uint GetAvgFrame()
	{
		return m_dwAvgFPS;
	}

	/// <summary>
	/// Returns the count so far in the current window, not the last value shown.
	/// </summary>
	public uint GetFrame()
	{
		return m_dwFPSframes;
	}

	/************************************************************************/
	/* Debug 전용                                                           */
	/************************************************************************/
	public void ServerIdentity( ArrayList arrData )
	{
		// Reads only the first element of the list, which must be a string.
		string szIdentity = (string) arrData[0];

		CXMLManager.SetIdentity( szIdentity );
	}

	public void SetStatus( GameObject objTarget, bool isUseStatus )
	{
		if( objTarget == null )
			return;

		// Includes inactive children; elements whose m_isUseStateChange is false ignore the call.
		CUIBase[] csTarget = objTarget.GetComponentsInChildren<CUIBase>( true );

		foreach( CUIBase csValue in csTarget )
		{
			if( csValue )
				csValue.SetUseStatus( isUseStatus );
		}
	}

	public void Log( ArrayList arrData )
	{
		// Each of the three log forwarders reads the first list element as a string.
		Define.Log( (string) arrData[0] );
	}

	public void LogError( ArrayList arrData )
	{
		Define.LogError( (string) arrData[0] );
	}

	public void LogWarning( ArrayList arrData )
	{
		Define.LogWarning( (string) arrData[0] );
	}

	/************************************************************************/
	/* 패드용                                                                */
	/************************************************************************/
	public void SetDistance( string strDistance )
	{
		// Shows the given text on the gyro text object in black.
		m_objGyroText.guiText.text = strDistance;
		m_objGyroText.guiText.material.color = Color.black;
	}

/************************************************************************/
/* 조작용 관련                                                           */
/************************************************************************/
	private void UIControlSet( bool isInit )
	{
		// Called with true before the hit passes to clear every eligible control's sent flag.
		// Called with false after them to send a C_NONE event to each eligible control that got no
		// down or up event this frame.
		if( m_vecControlList == null ||
			m_vecControlList.Count == 0 )
		{
			return;
		}

		foreach( CUIBase csTarget in m_vecControlList )
		{
			if( !csTarget.m_isNoUse && csTarget.m_isActive && !csTarget.m_isStatic )
			{
				if( isInit )
				{
					csTarget.m_isControlSend = false;
				}
				else if( !csTarget.m_isControlSend )
				{
					m_csControlManager.OnControlEvent( (int)CONTROL_EVENT.C_NONE, csTarget );
				}
			}
		}
	}

	private bool UIControl()
	{
		if( m_vecControlList == null ||
			m_vecControlList.Count == 0 )
		{
			return false;
		}
		
		foreach( CUIBase csTarget in m_vecControlList )
		{
			// The sent flag limits each control to one event per frame, so two fingers on the same
			// control produce one event. Unlike UIProcess, every hit control is handled, not just
			// the frontmost.
			if( !csTarget.m_isNoUse && csTarget.m_isActive && !csTarget.m_isStatic && !csTarget.m_isControlSend && csTarget.HitTest( m_v2TouchPostion ) )
			{
				csTarget.m_isHit = true;

				if( m_eInputState == INPUT_STATE.DOWN ||
					m_eInputState == INPUT_STATE.DOWNED )
				{
					m_csControlManager.OnControlEvent( (int)CONTROL_EVENT.C_DOWN, csTarget );
					// Marking it sent here keeps UIControlSet(false) from also sending C_NONE for
					// it.
					csTarget.m_isControlSend = true;
					csTarget.m_isDown = true;
				}
				else if ( m_eInputState == INPUT_STATE.UP )
				{
					m_csControlManager.OnControlEvent( (int)CONTROL_EVENT.C_UP, csTarget );
					csTarget.m_isControlSend = true;
					csTarget.m_isUp = true;
				}
			}
		}

		return false;
	}
} // CInputManager
