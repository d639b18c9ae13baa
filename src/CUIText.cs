/*
 * Keeps a GUIText's material colour equal to m_v4Color on every fixed step, so SetAlpha, SetText
 * with a colour and the fade coroutine all work by changing that field. FadeIn and FadeOut set the
 * start, target and duration, then restart FadeProcess by name so only one fade runs at a time.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;

public class CUIText : MonoBehaviour
{
	private GUIText m_gtText;		// 관리하는 TEXT 컴포넌트.
	private float m_fTargetAlpha;
	private float m_fPrevAlpha;
	private float m_fFadeTime;
	
	public Color m_v4Color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );

	void Awake()
	{		
		m_gtText = this.GetComponent( typeof( GUIText ) ) as GUIText;

		if( m_gtText )
		{
			m_gtText.material.color = m_v4Color;
		}

		// The target alpha starts at the inspector alpha and only matters once a fade sets a new
		// one.
		m_fTargetAlpha = m_v4Color.a;
	}

	void FixedUpdate()
	{
		m_gtText.material.color = m_v4Color;
	}
/************************************************************************/
/* UI 기본표현 변경.                                                    */
/************************************************************************/
	public void SetAlpha( float fAlpha )
	{
		m_v4Color.a = fAlpha;
		m_gtText.material.color = m_v4Color;
	}

	public void FadeIn( float fTime )
	{
		// FadeIn goes from 0 to 1; FadeOut starts from the current alpha.
		m_fPrevAlpha = 0.0f;
		m_fFadeTime = fTime;
		
		m_fTargetAlpha = 1.0f;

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
		// The step is linear: a FadeOut over 0.5 seconds from alpha 1 moves by -2 per second, and
		// the final assignment lands on the target exactly. A zero time skips the loop and jumps
		// there.
		float fOffSet = m_fTargetAlpha - m_fPrevAlpha;
		fOffSet /= m_fFadeTime;

		m_v4Color.a = m_fPrevAlpha;
		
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
/* UI 표현 / 내용 변경.                                                 */
/************************************************************************/
	public void SetText( string strText )
	{
		m_gtText.text = strText;
	}

	public void SetText( string strText, Color v4Color )
	{
		m_gtText.text = strText;

		m_v4Color = v4Color;
		m_gtText.material.color = m_v4Color;
	}
}
