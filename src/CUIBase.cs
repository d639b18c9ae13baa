/*
 * A GUITexture button whose layout lives in pixel fields that are copied to the transform on every
 * fixed step, and whose touch state is driven by flags CInputManager sets. m_v3Position uses a
 * top-left origin and is converted to viewport space with y flipped; m_v3Scale is divided by the
 * screen size the same way. Each Update turns the m_isHit, m_isDown and m_isUp flags into a
 * TOUCH_STATE, clears them, picks a texture and sends the pressed, released or cancel message to
 * m_szMessageTarget. Fade, move and scale coroutines only change m_v4Color, m_v3Position and
 * m_v3Scale, which FixedUpdate then applies.
 */
using UnityEngine;
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;

/// <summary>
/// The value all is used only by SetTexture, to put one texture into every slot.
/// </summary>
public enum TEXTURE_STATE
{
	normal = 0,
	hover,
	armed,
	nouse,
	all,
}

public class CUIBase : MonoBehaviour, IComparable
{
/************************************************************************/
/* 변수 선언부                                                          */
/************************************************************************/
	public GameObject m_szMessageTarget;
	/// <summary>
	/// These are message names sent with SendMessage to m_szMessageTarget, each passing this
	/// element. m_szMessage goes on release, m_szMessageClicked on every held frame, and
	/// m_szMessageCancle when a press ends off the element. An empty name sends nothing.
	/// </summary>
	public string m_szMessage = string.Empty;
	public string m_szMessageClicked = string.Empty;
    public string m_szMessageCancle = string.Empty;
	public CButton_Textures m_Textures = new CButton_Textures();

	/// <summary>
	/// CInputManager hit-tests only active elements. Update forces this to true unless the manual
	/// state is TS_INACTIVE.
	/// </summary>
	public bool m_isActive = true;				// 현재
	public bool m_isUseStateChange = true;

	/// <summary>
	/// Copied to the GUITexture every fixed step, so fades and SetColor both act through this
	/// field.
	/// </summary>
	public Color m_v4Color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
	
	/// <summary>
	/// Pixel position with the origin at the top left. Its z sets draw order and the sort order
	/// used by CInputManager.
	/// </summary>
	public Vector3 m_v3Position = new Vector3();			// 현재
	/// <summary>
	/// m_isHit, m_isDown and m_isUp are set by CInputManager and cleared by UIProcess once read.
	/// </summary>
	public bool m_isHit;						// 현재
	public bool m_isDown;						// 이전
	public bool m_isUp;
	
	public Vector3 m_v3Scale = new Vector3();				// 현재
	/// <summary>
	/// A no-use element shows its nouse texture, skips Update and is ignored by CInputManager's hit
	/// passes.
	/// </summary>
	public bool m_isNoUse;

	/// <summary>
	/// Checked only before the cancel message.
	/// </summary>
	public bool m_isSendMessage = true;

	/// <summary>
	/// When not TS_NONE, it overrides the texture chosen from m_eState; TS_INACTIVE instead
	/// deactivates the element.
	/// </summary>
	public TOUCH_STATE m_eManualState;				// 강제지정.
	
	private Vector3 m_v3PrevScale;						// 이전
	private Vector3 m_v3TargetScale;					// 목표
	private Vector3 m_v3BaseScale;						// 초기
	
	private Vector3 m_v3PrevPosition;					// 이전
	private Vector3 m_v3TargetPosition;				// 목표
	private Vector3 m_v3BasePosition;					// 초기

	private float m_fFadeTime;							// Fade 상태 유지시간 -> 유지 완료시 Idle로
	private float m_fPrevAlpha;						// 이전 Alpha값
	private float m_fTargetAlpha;						// 목표 Alpha값

	/// <summary>
	/// Shared by Move and ScaleChange, so starting one while the other runs changes the running
	/// one's duration.
	/// </summary>
	private float m_fTime;								// !!! Move / Scale 시간값.

	private GUITexture m_GUITexture;				// 내가 가지고 있는 GUITexture 컴포넌트

	public TOUCH_STATE m_eState;							// 현재상태 -> Idle / Hover / Down / ETC...
	public bool m_isStatic;							// 정적으로 남아 있는지. ( ex 로딩화면용 문구. )
	/// <summary>
	/// Control elements send no messages themselves; CInputManager routes their hits to
	/// ControlManager instead.
	/// </summary>
	public bool m_isControl;
	public int m_nControlKind;
	/// <summary>
	/// Set when CInputManager has sent this control an event in the current frame.
	/// </summary>
	public bool m_isControlSend;
/************************************************************************/
/* Object Create,Destroy,Update                                         */
/************************************************************************/
	public int CompareTo(object obj)
	{
		CUIBase cmpText = obj as CUIBase;						// Type check
		if( cmpText == null || this == null )
			return -1;

		CUIBase thisText = base.gameObject.GetComponent<CUIBase>();
		CUIBase cmpBase = cmpText.gameObject.GetComponent<CUIBase>();

		// Compares the other element's z to this one's, reversing the usual order so higher z
		// sorts first. A null or non-CUIBase argument returns -1.
		return cmpBase.m_v3Position.z.CompareTo( thisText.m_v3Position.z );
	}

	void Awake () {
		
		// -- 컴포넌트
		m_eState = TOUCH_STATE.TS_NONE;
		m_eManualState = TOUCH_STATE.TS_NONE;
		m_GUITexture = this.GetComponent( typeof( GUITexture ) ) as GUITexture;

		SetButtonTexture( TEXTURE_STATE.normal );

		m_fPrevAlpha = 0.0f;
		m_fTargetAlpha = 0.0f;
		m_fFadeTime = 0.0f;
		
		m_v3PrevPosition = new Vector3();
		m_v3TargetPosition = new Vector3();
		// The inspector values at Awake become the base position and scale returned by
		// GetBasePosition and GetBaseScale, unaffected by later moves.
		m_v3BasePosition = m_v3Position;

		m_v3PrevScale = new Vector3();
		m_v3TargetScale = new Vector3();
		m_v3BaseScale = m_v3Scale;

		// --

		m_fTime = 0.0f;

		m_isActive = true;
		m_isSendMessage = true;
	}
	
	// Use this for initialization -> Awake가 다 끝나고.
	void Start (){
		guiTexture.color = m_v4Color;
		// With SCREEN_WIDTH 800 and SCREEN_HEIGHT 480, a pixel position of (400, 120) becomes
		// viewport (0.5, 0.75): x is divided by the width, and y is divided by the height and
		// flipped.
		transform.position = new Vector3( m_v3Position.x / Define.SCREEN_WIDTH,
											1.0f - m_v3Position.y / Define.SCREEN_HEIGHT,
											m_v3Position.z );
									
		transform.localScale = new Vector3( m_v3Scale.x / Define.SCREEN_WIDTH,
											m_v3Scale.y / Define.SCREEN_HEIGHT,
											m_v3Scale.z );
	}

	void FixedUpdate()
	{
		guiTexture.color = m_v4Color;
		transform.position = new Vector3( m_v3Position.x / Define.SCREEN_WIDTH,
											1.0f - m_v3Position.y / Define.SCREEN_HEIGHT,
											m_v3Position.z );

		transform.localScale = new Vector3( m_v3Scale.x / Define.SCREEN_WIDTH,
											m_v3Scale.y / Define.SCREEN_HEIGHT,
											m_v3Scale.z );

		// A no-use element always shows its nouse texture and runs no other texture logic.
		if( m_isNoUse )
		{
			SetButtonTexture( TEXTURE_STATE.nouse );
			
			return;
		}

		if( m_isStatic )
		{
			// Static elements take their texture from m_eManualState only; manual states outside
			// these cases leave the texture as it was.
			switch( m_eManualState )
			{
				case TOUCH_STATE.TS_NONE:
				case TOUCH_STATE.TS_NORMAL:
				case TOUCH_STATE.TS_TEX0:
				{
					SetButtonTexture( TEXTURE_STATE.normal );
				}
				break;
				case TOUCH_STATE.TS_ON:
				case TOUCH_STATE.TS_TEX1:
				{
					SetButtonTexture( TEXTURE_STATE.hover );
				}
				break;
				case TOUCH_STATE.TS_DOWN:
				case TOUCH_STATE.TS_TEX2:
				{
					SetButtonTexture( TEXTURE_STATE.armed );
				}
				break;
				case TOUCH_STATE.TS_NOUSE:
				case TOUCH_STATE.TS_TEX3:
				{
					SetButtonTexture( TEXTURE_STATE.nouse );
				}
				break;
			}

			return;
		}
	}

	// Update is called once per frame
	void Update () {

		// Static and no-use elements are handled in FixedUpdate and never advance their touch
		// state.
		if( m_isNoUse || m_isStatic )
		{
			return;
		}

		UIProcess();
		
		// TS_DOWNED and TS_UP match none of these branches, so the armed texture from the previous
		// frame stays.
		if( m_eState == TOUCH_STATE.TS_ON )
		{
			SetButtonTexture( TEXTURE_STATE.hover );
		}
		else if( m_eState == TOUCH_STATE.TS_NONE )
		{
			SetButtonTexture( TEXTURE_STATE.normal );
		}
		else if( m_eState == TOUCH_STATE.TS_DOWN )
		{
			SetButtonTexture( TEXTURE_STATE.armed );
		}
		else if( m_eState == TOUCH_STATE.TS_NOUSE )
		{
			// A TS_NOUSE state ends the frame before the manual override and before any message is
			// sent.
			SetButtonTexture( TEXTURE_STATE.nouse );
			return;
		}

		// 강제지정에 따라 텍스쳐 그림을 변경한다.
		if( m_eManualState != TOUCH_STATE.TS_NONE )
		{
			// Any manual state other than TS_INACTIVE keeps the element active while its texture
			// is overridden.
			m_isActive = true;

			if( ( m_eManualState == TOUCH_STATE.TS_NORMAL ||
				m_eManualState == TOUCH_STATE.TS_TEX0 ) )
			{
				SetButtonTexture( TEXTURE_STATE.normal );
			}
			else if ( ( m_eManualState == TOUCH_STATE.TS_ON ||
					m_eManualState == TOUCH_STATE.TS_TEX1 ) )
			{
				SetButtonTexture( TEXTURE_STATE.hover );
			}
			else if ( ( m_eManualState == TOUCH_STATE.TS_DOWN ||
					m_eManualState == TOUCH_STATE.TS_TEX2 ) )
			{
				SetButtonTexture( TEXTURE_STATE.armed );
			}
			else if ( ( m_eManualState == TOUCH_STATE.TS_NOUSE||
					m_eManualState == TOUCH_STATE.TS_TEX3 ) )
			{
				SetButtonTexture( TEXTURE_STATE.nouse );
			}
			else if ( m_eManualState == TOUCH_STATE.TS_INACTIVE )
			{
				m_isActive = false;
			}
		}
		else
		{
			m_isActive = true;
		}
		
		EventProcess();
	}

/************************************************************************/
/* GUITexture 기본반응용 기능.                                          */
/************************************************************************/
	public bool HitTest( Vector2 v2Pos )
	{
		// GUITexture.HitTest takes screen pixels; without a GUITexture, nothing is ever hit.
		if( m_GUITexture != null )
		{
			return m_GUITexture.HitTest( new Vector3( v2Pos.x, v2Pos.y, 0.0f ) );
		}

		return false;
	}
/************************************************************************/
/* Button 텍스쳐 관련                                                   */
/************************************************************************/
	public void SetButtonTexture( TEXTURE_STATE state )
	{
		// A state with no texture assigned leaves the current texture in place.
		if( m_Textures[state] != null )
		{
			m_GUITexture.texture = m_Textures[state];
		}
	}

	public void SetNormalTexture( Texture texNormal )
	{
		m_Textures.normal = texNormal;
	}

	public void SetStaticTexture( Texture texNouse )
	{
		// Marking the element both static and no-use makes FixedUpdate show the given texture
		// permanently and keeps it out of input handling.
		m_isStatic = true;
		m_isNoUse = true;
		m_Textures.nouse = texNouse;
	}

/************************************************************************/
/* UI 처리 부분                                                         */
/************************************************************************/
	private void UIProcess()
	{
		// A press then release traces as follows. On the first held frame the state goes NONE to
		// ON to DOWN. On the release frame it goes DOWN to UP, and EventProcess sends the release
		// message and returns to NONE.
		if( m_isHit )
		{
			if( m_eState == TOUCH_STATE.TS_NONE )
			{
				m_eState = TOUCH_STATE.TS_ON;
			}
			
			// While held, the state alternates each frame, DOWN to DOWNED and DOWNED back to DOWN,
			// because only TS_DOWN moves on to TS_DOWNED.
			if( m_isDown )
			{
				if( m_eState == TOUCH_STATE.TS_DOWN )
				{
					m_eState = TOUCH_STATE.TS_DOWNED;
				}
				else
				{
					m_eState = TOUCH_STATE.TS_DOWN;
				}
			}

			if( m_isUp )
			{
				m_eState = TOUCH_STATE.TS_UP;
			}
		}
		else
		{
			// Leaving while held (DOWN or DOWNED) sends the cancel message: the finger slid off or
			// was lifted elsewhere, so no release reached the element.
			if( IsDownState() && !m_isControl )
            {
                if (m_szMessageTarget != null && m_szMessageCancle != string.Empty && m_isSendMessage)
                {
                    m_szMessageTarget.SendMessage(m_szMessageCancle, this);
                }
            }

			m_eState = TOUCH_STATE.TS_NONE;
		}
		
		// Clearing the flags means the element must be hit again next frame to stay pressed.
		m_isHit = false;
		m_isDown = false;
		m_isUp = false;
	}

	private void EventProcess()
	{
		// Runs after UIProcess in the same Update, so a TS_UP set this frame is reported and reset
		// before the next frame.
		switch( m_eState )
		{
			case TOUCH_STATE.TS_DOWNED:
			case TOUCH_STATE.TS_DOWN:
			{
				if( !m_isControl && m_szMessageTarget != null && m_szMessageClicked != string.Empty )
				{
					m_szMessageTarget.SendMessage( m_szMessageClicked, this );
				}
			}
			break;
			case TOUCH_STATE.TS_UP:
			{
				if( !m_isControl && m_szMessageTarget != null && m_szMessage != string.Empty )
				{
					m_szMessageTarget.SendMessage( m_szMessage, this );
				}
				
				m_eState = TOUCH_STATE.TS_NONE;
			}
			break;
		}
	}
/************************************************************************/
/* 기본 기능 부분                                                       */
/************************************************************************/
	/************************************************************************/
	/* UI Static Setting / 유저 입력에 영향받지 않는 UI처리.                */
	/************************************************************************/
	public void SetStatic( bool isStatic )
	{
		m_isStatic = isStatic;
	}
	/************************************************************************/
	/* UI 기본표현 변경.                                                    */
	/************************************************************************/
	public void SetColor( Color v4Color )
	{
		m_v4Color = v4Color;
		
		this.guiTexture.color = m_v4Color;
	}

	public void SetAlpha( float fAlpha )
	{
		m_v4Color.a = fAlpha;

		this.guiTexture.color = m_v4Color;
	}

	public void FadeIn( float fTime )
	{
		m_fPrevAlpha = 0.0f;
		// FadeIn runs from 0 to 0.5 alpha, not to 1; FadeOut from the current alpha to 0.
		m_fTargetAlpha = 0.5f;
		m_fFadeTime = fTime;
		
		// Stopping by name before starting makes a new fade replace one still running rather than
		// run beside it.
		StopCoroutine( "FadeProcess" );
		StartCoroutine( "FadeProcess" );
	}

	public void FadeOut( float fTime )
	{
		m_fPrevAlpha = m_v4Color.a;
		m_fTargetAlpha = 0.0f;
		m_fFadeTime = fTime;
		
		StopCoroutine( "FadeProcess" );
		StartCoroutine( "FadeProcess" );
	}

	IEnumerator FadeProcess()
	{
		// A FadeIn over 2 seconds gives a step of 0.25 alpha per second. The last line sets the
		// target exactly, absorbing any overshoot from the final frame.
		float fOffSet = m_fTargetAlpha - m_fPrevAlpha;
		fOffSet /= m_fFadeTime;

		m_v4Color.a = m_fPrevAlpha;
		
		// A fade time of zero skips the loop, so the alpha jumps straight to the target.
		while( m_fFadeTime > 0.0f )
		{
			float fTime = Time.deltaTime;
			
			m_v4Color.a += fOffSet * fTime;
			m_fFadeTime -= fTime;

			yield return new WaitForEndOfFrame();
		}
		
		m_v4Color.a = m_fTargetAlpha;
	}
	/************************************************************************/
	/* UI 위치조절 / 크기조절 / 이동 / 크기변경 / 스케일                   */
	/************************************************************************/
	public void SetPosition( Vector2 v2Pos )
	{
		m_v3Position.x = v2Pos.x;
		m_v3Position.y = v2Pos.y;
	}

	public void SetPositionX( float fPosX )
	{
		m_v3Position.x = fPosX;
	}

	public void SetPositionY( float fPosY )
	{
		m_v3Position.y = fPosY;
	}

	public void SetPosition( Vector3 v3Pos )
	{
		m_v3Position = v3Pos;
	}

	public Vector3 GetBasePosition()
	{
		return m_v3BasePosition;
	}

	public Vector2 GetBasePosition2()
	{
		return new Vector2( m_v3BasePosition.x, m_v3BasePosition.y );
	}

	public void Move( Vector2 v2PrevPos, Vector2 v2TargetPos, float fTime )
	{
		m_v3PrevPosition = new Vector3( v2PrevPos.x, v2PrevPos.y, m_v3Position.z );
		m_v3TargetPosition = new Vector3( v2TargetPos.x, v2TargetPos.y, m_v3Position.z );
		m_fTime = fTime;

		StopCoroutine( "MoveProcess" );
		StartCoroutine( "MoveProcess" );
	}

	public void Move( Vector2 v2MoveLen, float fTime )
	{
		m_v3PrevPosition = m_v3Position;
		// This overload moves relative to the current position, keeping z.
		m_v3TargetPosition = new Vector3( m_v3PrevPosition.x + v2MoveLen.x, m_v3PrevPosition.y + v2MoveLen.y, m_v3PrevPosition.z );
		m_fTime = fTime;

		StopCoroutine( "MoveProcess" );
		StartCoroutine( "MoveProcess" );
	}

	IEnumerator MoveProcess()
	{
		m_v3Position = m_v3PrevPosition;
		float fTime = 0.0f;
		
		while( m_fTime > fTime )
		{
			fTime += Time.deltaTime;
			
			// Vector3.Lerp clamps its fraction to 1, so the final frame cannot overshoot. A zero
			// duration skips the loop and jumps to the target.
			m_v3Position = Vector3.Lerp( m_v3PrevPosition, m_v3TargetPosition, fTime / m_fTime );

			yield return new WaitForEndOfFrame();
		}

		m_v3Position = m_v3TargetPosition;
	}

	public Vector2 GetPosition()
	{
		return new Vector2( m_v3Position.x, m_v3Position.y );
	}

	public void SetScale( Vector2 v2Scale )
	{
		m_v3Scale.x = v2Scale.x;
		m_v3Scale.y = v2Scale.y;
	}

	public void SetScale( Vector3 v3Scale )
	{
		m_v3Scale = v3Scale;
	}

	public Vector2 GetScale()
	{
		return new Vector2( m_v3Scale.x, m_v3Scale.y );
	}

	public Vector3 GetBaseScale()
	{
		return m_v3BaseScale;
	}

	public Vector2 GetBaseScale2()
	{
		return new Vector2( m_v3BaseScale.x, m_v3BaseScale.y );
	}

	public void ScaleChange( Vector2 v2PrevScale, Vector2 v2TargetScale, float fTime )
	{
		m_v3PrevScale = new Vector3( v2PrevScale.x, v2PrevScale.y, m_v3Scale.z );
		m_v3TargetScale = new Vector3( v2TargetScale.x, v2TargetScale.y, m_v3Scale.z );
		m_fTime = fTime;
		
		StopCoroutine( "ScaleProcess" );
		StartCoroutine( "ScaleProcess" );
	}

	IEnumerator ScaleProcess()
	{
		m_v3Scale = m_v3PrevScale;
		float fTime = 0.0f;

		while( m_fTime > fTime )
		{
			fTime += Time.deltaTime;
			
			m_v3Scale = Vector3.Lerp( m_v3PrevScale, m_v3TargetScale, fTime / m_fTime );
			
			yield return new WaitForEndOfFrame();
		}
		
		m_v3Scale = m_v3TargetScale;
	}
	/************************************************************************/
	/* UI 표현 / 상태 변경.                                                 */
	/************************************************************************/
	public void SetUseStatus( bool isUse )		// 상태를 변경할 수 없는 경우가 있으므로.
	{
		// Elements with m_isUseStateChange false keep their no-use setting whatever is passed.
		if( m_isUseStateChange )
		{
			m_isNoUse = !isUse;
		}
	}
	
	public void SetTextureDisplay( TOUCH_STATE texState )	// 강제지정.
	{
		// Also marks the element static, so the forced state decides the texture in FixedUpdate
		// and Update stops processing touches.
		m_isStatic = true;
		m_eManualState = texState;
	}

	public void SetButtonManualState( TOUCH_STATE touchManualState )
	{
		m_eManualState = touchManualState;
	}

	public TOUCH_STATE GetButtonManualState()
	{
		return m_eManualState;
	}

	public void SetButtonState( TOUCH_STATE touchState )
	{
		m_eState = touchState;
	}

	public TOUCH_STATE GetButtonState()
	{
		return m_eState;
	}

	public void SetTexture( TEXTURE_STATE texState, Texture tex )
	{
		switch( texState )
		{
			case TEXTURE_STATE.normal:
				m_Textures.normal = tex;
			break;
			case TEXTURE_STATE.hover:
				m_Textures.hover = tex;
			break;
			case TEXTURE_STATE.armed:
				m_Textures.armed = tex;
			break;
			case TEXTURE_STATE.nouse:
				m_Textures.nouse = tex;
			break;
			case TEXTURE_STATE.all:
				m_Textures.normal = tex;
				m_Textures.hover = tex;
				m_Textures.armed = tex;
				m_Textures.nouse = tex;
			break;
		}
	}

	public bool IsDownState()
	{
		if( GetButtonState() == TOUCH_STATE.TS_DOWN ||
			GetButtonState() == TOUCH_STATE.TS_DOWNED )
		{
			return true;
		}

		return false;
	}
	
/************************************************************************/
/* UI 해상도랑 맞춰서 보정해줌.                                         */
/************************************************************************/
	public Vector2 GetRenderPos()
	{
		// Unlike the transform conversion in FixedUpdate, y is not flipped here.
		return new Vector2( m_v3Position.x / Define.SCREEN_WIDTH, m_v3Position.y / Define.SCREEN_HEIGHT );
	}

	public Vector2 GetRenderScale()
	{
		return new Vector2( m_v3Scale.x / Define.SCREEN_WIDTH, m_v3Scale.y / Define.SCREEN_HEIGHT );
	}
}
