/*
 * Turns touches into a draggable movement control and an enlarged target among this object's
 * CUIBase children. UIProcess hit-tests the sorted list on each input event. The first touched
 * control becomes the move control, and any other touched control becomes the target. UIProcess
 * also keeps the raw touch position. While the touch is held, FixedUpdate drags the move control
 * to that position. After release, it snaps the control back and re-enables the AttackBtn and
 * ResetBtn objects that were disabled during the drag.
 */
using UnityEngine;
using System.Collections;

class CControllerUI : MonoBehaviour 
{
	public GameObject 		m_ObjControl;
	
	CUIBase					m_objUIMove;
	CUIBase					m_objTarget;				
	
	Vector3					m_v3MoveCenterPos;
	bool					m_isMoveTouch;
	
	ArrayList				m_vecUIList = new ArrayList();

	Vector2					m_v2Pos = new Vector2();
	
	//----------------------------
	// Functionality Function
	//----------------------------
	void Awake()
	{
		m_isMoveTouch = false;
	}
	
	void Start() 
	{
		m_vecUIList.Clear();
		// Passing true also collects inactive children, so controls hidden at start still take
		// part in hit tests. The Sort relies on CUIBase's own comparison order.
		foreach(CUIBase ui in GetComponentsInChildren<CUIBase>(true))
			m_vecUIList.Add(ui);
		m_vecUIList.Sort();
	}
	
	void FixedUpdate() 
	{
		float fDeltaTime = Time.deltaTime;
		
		MoveControllProcess(fDeltaTime);
	}
	
	void ControllerTargetBall(CUIBase objTarget)
	{
		if (m_objTarget != null)
		{
			// The old target is set back to a fixed scale before the new one grows. Reselecting
			// the same target therefore gives 1.5 times that fixed scale, (73.5, 75, 4.5), instead
			// of compounding.
			m_objTarget.m_v3Scale = new Vector3(49, 50, 3);
		}
	
		if (objTarget)
		{
			m_objTarget = objTarget;
			m_objTarget.m_v3Scale = m_objTarget.m_v3Scale * 1.5f;
		}
	}
	
	void ControllerMoveTouch(object objMove)
	{
		m_isMoveTouch = true;

		// Only the first touch captures the control and its rest position. Later touches on it
		// change neither.
		if (null == m_objUIMove)
		{
			m_objUIMove = (CUIBase)objMove;
			
			m_v3MoveCenterPos = m_objUIMove.m_v3Position;
	
			if (GameObject.Find("AttackBtn"))
			{
				CUIBase	objUIBase = GameObject.Find("AttackBtn").GetComponent<CUIBase>();
				objUIBase.m_isActive = false;
			}
			
			if (GameObject.Find("ResetBtn"))
			{
				CUIBase	objUIBase = GameObject.Find("ResetBtn").GetComponent<CUIBase>();
				objUIBase.m_isActive = false;
			}
		}
	}
	
	void ControllerMoveTouchEnd()
	{
		m_isMoveTouch = false;

		if (m_objTarget != null)
		{
			m_objTarget.m_v3Scale = m_objTarget.GetBaseScale();
		}
	}
	
	void MoveControllProcess(float fDeltaTime)
	{
		if (m_isMoveTouch == true && m_objUIMove
			&& m_objUIMove.GetComponent<GUITexture>().enabled == true)
		{
			// Maps the pixel position into the Define layout size and flips y. The control is then
			// lifted by 50 units scaled by the screen-to-layout height ratio.
			float fScreenX = Define.SCREEN_WIDTH / Screen.width * m_v2Pos.x;
			float fScreenY = Define.SCREEN_HEIGHT - Define.SCREEN_HEIGHT / Screen.height * m_v2Pos.y;
			float fConvert = Screen.height / Define.SCREEN_HEIGHT * 50;
			
			m_objUIMove.m_v3Position = new Vector3(fScreenX, fScreenY - fConvert, m_v3MoveCenterPos.z + 2);
		}
		else
		{
			// Runs once the touch has ended or the texture is disabled. The target is dropped, the
			// control returns to its rest position, and both buttons are enabled again.
			if (null != m_objUIMove)
			{
				if (null != m_objTarget)
				{
					m_objTarget = null;
				}
					
				m_objUIMove.m_v3Position = m_v3MoveCenterPos;
				m_objUIMove = null;
	
				if (GameObject.Find("AttackBtn"))
				{
					CUIBase	objUIBase = GameObject.Find("AttackBtn").GetComponent<CUIBase>();
					objUIBase.m_isActive = true;
				}
				
				if (GameObject.Find("ResetBtn"))
				{
					CUIBase	objUIBase = GameObject.Find("ResetBtn").GetComponent<CUIBase>();
					objUIBase.m_isActive = true;
				}
			}
		}
	}
	
	//----------------------------
	// Functionality Function
	//----------------------------	
	public bool UIProcess(INPUT_STATE eInputState, Vector2 v2TouchPos)
	{
		//If the move btn exist, the button will not be seleced when it touch others button
		m_v2Pos = v2TouchPos;
		
        Vector2 v2TmpTouchPos = v2TouchPos;

        // Only the hit-test copy is clamped: y of 5 becomes 17 and y of 0 stays 0, while m_v2Pos
        // keeps the raw value.
        if (v2TmpTouchPos.y > 0 && v2TmpTouchPos.y < 17)
            v2TmpTouchPos.y = 17;

		bool is_control = false;
		
		foreach (CUIBase ui in this.m_vecUIList)
		{
			if (ui.HitTest(v2TmpTouchPos) == true && eInputState == INPUT_STATE.DOWNED)
			{
				if (null == m_objUIMove || (m_objUIMove == ui))
				{
					ControllerMoveTouch(ui);
				}
				else
				{
					if (m_objUIMove != ui)
					{
						ControllerTargetBall(ui);
						is_control = true;
					}
				}
			}
		}
		
		//Top
		if (null == m_objUIMove || false == is_control)
		{
			// Unless a target was hit in this call while the move control was held, the current
			// target shrinks back, though the reference is kept.
			if (m_objTarget != null)
			{
				m_objTarget.m_v3Scale = new Vector3(49, 50, 3);
			}
		}
	
		foreach (CUIBase ui in this.m_vecUIList)
		{
			// Both UP and STAY end the drag, so the move control stays active only across calls
			// that report DOWNED. This is the only case that returns true.
			if (ui == m_objUIMove && (eInputState == INPUT_STATE.UP || eInputState == INPUT_STATE.STAY))
			{
				ControllerMoveTouchEnd();				
				return true;
			}
		}
	
		return false;
	}
}
