/*
 * Drives the main game screen's UI: it chooses which panels are visible in each game state, slides
 * panels between menu screens, and shows score, hearts, combos, missions, shop unlocks, options
 * and online-match status. Init needs the scene objects "SoundManager" and "InputManager" to
 * exist. SetGameManager must run before the button handlers do anything, because every handler
 * except OnTutorial returns early while m_csGameManager is null. Each button handler parses the
 * text before the first '.' of its argument as an integer that selects the action. Settings go to
 * and from CXMLManager option data, and many delayed steps are started with Invoke or
 * StartCoroutine by method name, so those methods must keep their names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour, so Unity calls FixedUpdate on it. Its public fields are serialized by Unity and
/// can be set in the inspector.
/// </summary>
public class UIMain : MonoBehaviour
{
	/// <summary>
	/// Starts as the stored registration ID in Init. While signed in, OnlineInit and CheckAccountOK
	/// replace it with at most the first 10 characters of the local player info.
	/// </summary>
	public string m_strRegID = string.Empty;

	public GUISkin				m_Skin;

	/// <summary>
	/// Panel roots. SetGameState shows or hides them as a group through SetActiveUI, and UIEvent
	/// slides them.
	/// </summary>
	public GameObject			m_objMenu;
	public GameObject			m_objControl;
	public GameObject			m_objShop;
	public GameObject			m_objOption;
	/// <summary>
	/// Background of the timed notice popup. DisplayNotice and the purchase callbacks open it, and
	/// CloseNotice hides it 3 seconds later.
	/// </summary>
	public GameObject			m_objNoticeBack;
	public GameObject			m_objResult;
	public GameObject			m_objOnline;
	public GameObject			m_objMission;
	public GameObject			m_objTutorialMenu;
	public GameObject			m_objTutorial;
	public GameObject			m_objMatchDlg;
	public GameObject			m_objMatchUI;
	public GameObject			m_objColorPicker;
	
	public SpriteText			m_sptNoticeText;

	/// <summary>
	/// One object per visible heart. SetHeart shows the first N of them.
	/// </summary>
	public GameObject[]			m_oaHeart;

	// 0 = Point, 1 = BestPoint
	public SpriteText[]			m_oaSpriteText;

	public CUIBase[]			m_oaArrow;

	/// <summary>
	/// While its panel is active, FixedUpdate forwards the picked color to the game manager.
	/// </summary>
	public colorpicker.VelverexColorPicker m_csColorPicker;
	private GameManager		m_csGameManager;
	private CSoundManager	m_csSoundManager;
	private CInputManager	m_csInputManager;

	// 0: Kick, 1: Knee, 2: Heading, 3: Left, 4: Right
	public	CUIBase[]		m_uiControl;
	public	CUIBase			m_uiAchiveGift;
	/// <summary>
	/// The score last passed to AchiveEffect. Entering PLAY resets it to 0, so threshold crossings
	/// are measured from the start of each run.
	/// </summary>
	private int				m_nOldPoint;

	// 0: BGM, 1: Sound, 2: Guide, 3: Camera, 4: Control, 5: ControlTex
	public	CUIBase[]		m_uiOption;

	// 0: PackageA, 1: Shoes0, 2: Shoes1, 3: Ball0, 4: Ball1, 5: Ball2, 
	// 6: Color0, 7: Color1, 8: Color2, 9: BackButton, 100: OkButton
	public	CUIBase[]		m_uiShop;
	/// <summary>
	/// The color item (0 to 2) being edited in the picker. 255 means no item is being edited.
	/// </summary>
	public	byte			m_bItemKind;

	public	GameObject		m_objCombo;
	// 0: Combo, 1: Number1, 2: Number2
	public	CUIBase[]		m_uiCombo;

	public	GameObject		m_objMoving;
	// 0: Moving, 1: Number
	public	CUIBase[]		m_uiMoving;

	/// <summary>
	/// Set to TS_DOWN by ResultDisplay on a new record and reset by OnCloseResult.
	/// </summary>
	public	CUIBase			m_uiNewRecord;
	public	SpriteText[]	m_sptResultText;
	/// <summary>
	/// Digit textures indexed by digit value. SetComboCount uses index 10 for digit slots it leaves
	/// unused.
	/// </summary>
	public	Texture[]		m_texNumber;

	/// <summary>
	/// The heart that CreateHeart blinks, set by SetHeart.
	/// </summary>
	public int				m_nHeartIndex;

	public SpriteText		m_sptNetworkMsg;

	public CUIBase[]		m_oaOnline;

	public	CUIBase			m_uiMatchDlg;
	public	SpriteText[]	m_sptMatchText;
	public	CUIBase[]		m_uiMatchButton;
	/// <summary>
	/// Read by MatchInit to pick panels. Changed by OnMatch and by the public match callbacks.
	/// </summary>
	public	MATCH_STATE		m_eMatchState;

	public	GUIText			m_guiTextName;
	public	CUIBase			m_uiFlag;
	public	CUIBase			m_uiComboBack;
	public	SpriteText[]	m_sptOtherText;
	/// <summary>
	/// The opponent's latest reported score. MatchInit compares it with the player's own score on
	/// RESULT.
	/// </summary>
	private int				m_nOtherPlayScore;

	/// <summary>
	/// Mission step icons. StartMission fills them from index 0, and StepMission updates one by
	/// step number, with step 4 treated as the last.
	/// </summary>
	public	CUIBase[]		m_oaStep;
	public	SpriteText		m_sptHeartNum;
	public	Texture[]		m_texMissionIcon;

	public	CUIBase			m_uiGameTip;
	public	SpriteText		m_sptNotice;
	public	Texture[]		m_texGameTip;

	public	CUIBase			m_uiTitle;
	/// <summary>
	/// The tutorial chosen in OnTutorial (0 or 1). It selects the title texture when TUTORIAL is
	/// entered.
	/// </summary>
	private int				m_nTutKind;

	/// <summary>
	/// Pushes the picker color to the game manager on every fixed step while the picker is open.
	/// The color is saved to CXMLManager only when OK (shop value 100) is pressed.
	/// </summary>
	void FixedUpdate()
	{
		if(Global.IsActive(m_objColorPicker))
		{
			Color tempColor = m_csColorPicker.GetColor();
			m_csGameManager.SetColorItem(m_bItemKind, tempColor);
		}
	}

	// Setting
	public void Init()
	{
		// If this object is missing, m_csSoundManager stays null, yet SetGameState and every
		// button handler call it unchecked. The scene must therefore contain it.
		if(GameObject.Find("SoundManager"))
		{
			m_csSoundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
		}
		if(GameObject.Find("InputManager"))
		{
			m_csInputManager = GameObject.Find("InputManager").GetComponent<CInputManager>();

			// SetGameState(MENU) runs only when the input manager is found. It calls the sound
			// manager, so the lookup above has to happen first.
			if(m_csInputManager)
			{
				m_csInputManager.SetUIList("UIMain");
				SetGameState(GAME_STATE.MENU);
			}
		}

		// Requests ranking data using the saved best point and the registration ID.
		m_strRegID = CXMLManager.GetRegID();
		NetManager._RankReq((uint)CXMLManager.m_clsOptionData.m_nPoint, 
			0, 
			0,
			CXMLManager.GetRegID());

		// Index 2 of m_oaSpriteText is the "+N" extra-heart label written by SetHeart. It is
		// cleared at start.
		m_oaSpriteText[2].SetText(string.Empty);

		m_csColorPicker.Init();

		// The gift icon stays invisible until GiftDisplay decides what it should show.
		m_uiAchiveGift.SetAlpha(0.0f);
	}

	// Setting
	public void SetGameManager(GameManager clsGameManager)
	{
		// Stored before InitRoom is called, since InitRoom receives both this UI and the manager.
		m_csGameManager = clsGameManager;

		// Multi Game Manager Init
		MatchManager.InitRoom(this, m_csGameManager);
	}

	// UI
	public void SetGameState(GAME_STATE eState)
	{
		// DisplayPoint and SetBestPoint check m_csGameManager.m_eGameState, not eState. What they
		// show therefore depends on whether the manager already holds the new state when this
		// runs.
		DisplayPoint(0);
		SetBestPoint(true);
		// Only PLAY gets the play music. Every other state, including TUTORIAL and MATCHPLAY, gets
		// the lobby music.
		m_csSoundManager.PlayBGM(eState == GAME_STATE.PLAY ? Define.BGM_PLAY : Define.BGM_LOBBY);

		switch(eState)
		{
		case GAME_STATE.MENU:
			CXMLManager.ShowBanner();

			SetActiveUI(m_objMenu, true, true);
			SetActiveUI(m_objControl, false, true);
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objOption, false, true);
			SetActiveUI(m_objResult, false, true);
			SetActiveUI(m_objOnline, false, true);
			SetActiveUI(m_objMission, false, true);
			SetActiveUI(m_objTutorial, false, true);
			SetActiveUI(m_objTutorialMenu, false, true);
			SetActiveUI(m_objMatchDlg, false, true);
			SetActiveUI(m_objMatchUI, false, true);
			SetActiveUI(m_objColorPicker, false, true);
			
			SetBestPoint(false);
			m_oaSpriteText[2].SetText(string.Empty);

			break;

		// PLAY turns on the controls and leaves m_objMission and m_objMatchUI as they were.
		case GAME_STATE.PLAY:
			CXMLManager.HideBanner();

			SetActiveUI(m_objMenu, false, true);
			SetActiveUI(m_objControl, true, true);
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objOption, false, true);
			SetActiveUI(m_objResult, false, true);
			SetActiveUI(m_objOnline, false, true);
			SetActiveUI(m_objTutorial, false, true);
			SetActiveUI(m_objTutorialMenu, false, true);
			SetActiveUI(m_objMatchDlg, false, true);
			SetActiveUI(m_objColorPicker, false, true);
			
			GiftDisplay();
			SetBestPoint(true);
			
			// Resets the baseline so that AchiveEffect compares against 0 at the start of a run.
			m_nOldPoint = 0;

			break;

		// m_objOnline is not touched here. UIEvent and MatchInit are what activate it.
		case GAME_STATE.ONLINE:
			CXMLManager.ShowBanner();

			SetActiveUI(m_objMenu, false, true);
			SetActiveUI(m_objControl, false, true);
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objOption, false, true);
			SetActiveUI(m_objResult, false, true);
			SetActiveUI(m_objMission, false, true);
			SetActiveUI(m_objTutorial, false, true);
			SetActiveUI(m_objTutorialMenu, false, true);
			SetActiveUI(m_objMatchDlg, false, true);
			SetActiveUI(m_objMatchUI, false, true);
			SetActiveUI(m_objColorPicker, false, true);

			break;

		case GAME_STATE.SHOP:
			CXMLManager.ShowBanner();

			SetActiveUI(m_objMenu, false, true);
			SetActiveUI(m_objControl, false, true);
			SetActiveUI(m_objShop, true, true);
			SetActiveUI(m_objOption, false, true);
			SetActiveUI(m_objResult, false, true);
			SetActiveUI(m_objOnline, false, true);
			SetActiveUI(m_objMission, false, true);
			SetActiveUI(m_objTutorial, false, true);
			SetActiveUI(m_objTutorialMenu, false, true);
			SetActiveUI(m_objMatchDlg, false, true);
			SetActiveUI(m_objMatchUI, false, true);
			SetActiveUI(m_objColorPicker, false, true);

			ShopInit();

			break;

		case GAME_STATE.OPTION:
			CXMLManager.ShowBanner();

			SetActiveUI(m_objMenu, false, true);
			SetActiveUI(m_objControl, false, true);
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objOption, true, true);
			SetActiveUI(m_objResult, false, true);
			SetActiveUI(m_objOnline, false, true);
			SetActiveUI(m_objMission, false, true);
			SetActiveUI(m_objTutorial, false, true);
			SetActiveUI(m_objTutorialMenu, false, true);
			SetActiveUI(m_objMatchDlg, false, true);
			SetActiveUI(m_objMatchUI, false, true);
			SetActiveUI(m_objColorPicker, false, true);

			OptionInit();

			break;

		case GAME_STATE.RESULT:
			CXMLManager.ShowBanner();

			// Stops the moving-bonus slide so its remaining steps do not run after the result
			// screen appears.
			StopCoroutine("MovingPoint");

			SetActiveUI(m_objMenu, false, true);
			SetActiveUI(m_objControl, false, true);
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objOption, false, true);
			SetActiveUI(m_objCombo, false, true);
			SetActiveUI(m_objMoving, false, true);
			SetActiveUI(m_objResult, true, true);
			SetActiveUI(m_objOnline, false, true);
			SetActiveUI(m_objMission, false, true);
			SetActiveUI(m_objTutorial, false, true);
			SetActiveUI(m_objTutorialMenu, false, true);
			SetActiveUI(m_objMatchDlg, false, true);
			SetActiveUI(m_objMatchUI, false, true);
			SetActiveUI(m_objColorPicker, false, true);

			break;

		case GAME_STATE.TUTORIAL:
			CXMLManager.HideBanner();

			SetActiveUI(m_objMenu, false, true);
			SetActiveUI(m_objControl, true, true);
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objOption, false, true);
			SetActiveUI(m_objResult, false, true);
			SetActiveUI(m_objOnline, false, true);
			SetActiveUI(m_objMission, false, true);
			SetActiveUI(m_objTutorial, true, true);
			SetActiveUI(m_objTutorialMenu, false, true);
			SetActiveUI(m_objMatchDlg, false, true);
			SetActiveUI(m_objMatchUI, false, true);
			SetActiveUI(m_objColorPicker, false, true);

			SetBestPoint(false);
			m_oaSpriteText[2].SetText(string.Empty);
			
			// Tutorial 0 uses title texture TS_TEX0, and any other tutorial uses TS_TEX2.
			m_uiTitle.SetButtonManualState(m_nTutKind == 0 ? TOUCH_STATE.TS_TEX0 : TOUCH_STATE.TS_TEX2);
			break;

		case GAME_STATE.TUTORIALMENU:
			CXMLManager.ShowBanner();

			SetActiveUI(m_objMenu, false, true);
			SetActiveUI(m_objControl, false, true);
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objOption, false, true);
			SetActiveUI(m_objResult, false, true);
			SetActiveUI(m_objOnline, false, true);
			SetActiveUI(m_objMission, false, true);
			SetActiveUI(m_objTutorial, false, true);
			SetActiveUI(m_objTutorialMenu, true, true);
			SetActiveUI(m_objMatchDlg, false, true);
			SetActiveUI(m_objMatchUI, false, true);
			SetActiveUI(m_objColorPicker, false, true);

			m_oaSpriteText[2].SetText(string.Empty);
			
			break;

		case GAME_STATE.MATCHLOBBY:
			CXMLManager.ShowBanner();

			SetActiveUI(m_objMatchDlg, true, true);
			SetActiveUI(m_objMenu, false, true);
			SetActiveUI(m_objControl, false, true);
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objOption, false, true);
			SetActiveUI(m_objResult, false, true);
			SetActiveUI(m_objOnline, false, true);
			SetActiveUI(m_objMission, false, true);
			SetActiveUI(m_objTutorial, false, true);
			SetActiveUI(m_objTutorialMenu, false, true);
			SetActiveUI(m_objMatchUI, false, true);
			SetActiveUI(m_objColorPicker, false, true);

			break;

		case GAME_STATE.MATCHPLAY:
			CXMLManager.HideBanner();

			SetActiveUI(m_objMatchDlg, false, true);
			SetActiveUI(m_objMenu, false, true);
			SetActiveUI(m_objControl, true, true);
			SetActiveUI(m_objMatchUI, true, true);
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objOption, false, true);
			SetActiveUI(m_objResult, false, true);
			SetActiveUI(m_objOnline, false, true);
			SetActiveUI(m_objMission, false, true);
			SetActiveUI(m_objTutorial, false, true);
			SetActiveUI(m_objTutorialMenu, false, true);
			SetActiveUI(m_objColorPicker, false, true);

			break;
		}
	}

	// UI
	private void SetActiveUI(GameObject objActiveUI, bool isActive, bool isActiveRecursive)
	{
		// Inactive children are included, so every control's use status follows isActive. When
		// isActiveRecursive is false, only the use status changes and the objects keep their
		// active state.
		CUIBase[] arrCUI = objActiveUI.GetComponentsInChildren<CUIBase>(true);
		foreach (CUIBase objCUI in arrCUI) 
		{
			objCUI.SetUseStatus(isActive);
		}

		if(isActiveRecursive)
		{
			Global.SetActiveRecursively(objActiveUI, isActive);
		}
	}

	/// <summary>
	/// Shows the next unlock tier at half alpha, but only while the shop is locked (m_nLockShop 1)
	/// and no match is being played. Option 6 picks the tier: below 20 gives TS_TEX0, below 50
	/// TS_TEX1, below 100 TS_TEX2, below 500 TS_TEX3. For example, 75 gives TS_TEX2. These are the
	/// same thresholds ShopInit uses.
	/// </summary>
	public void GiftDisplay()
	{
		int nLockShop = CXMLManager.m_clsOptionData.m_nLockShop;
		
		if(nLockShop == 1 && m_eMatchState != MATCH_STATE.PLAY)
		{
			m_uiAchiveGift.SetAlpha(0.5f);
			
			TOUCH_STATE eTouchState = TOUCH_STATE.TS_NONE;
			
			int nOldPoint = CXMLManager.GetOptionData((byte)6);
			if(nOldPoint < 20)
			{
				eTouchState = TOUCH_STATE.TS_TEX0;
			}
			else if(nOldPoint < 50)
			{
				eTouchState = TOUCH_STATE.TS_TEX1;
			}
			else if(nOldPoint < 100)
			{
				eTouchState = TOUCH_STATE.TS_TEX2;
			}
			else if(nOldPoint < 500)
			{
				eTouchState = TOUCH_STATE.TS_TEX3;
			}
			else
			{
				// At 500 or more everything is unlocked, so the icon is hidden. TS_NONE is still
				// applied below.
				m_uiAchiveGift.SetAlpha(0.0f);
			}
			
			m_uiAchiveGift.SetButtonManualState(eTouchState);
		}
		else
		{
			m_uiAchiveGift.SetAlpha(0.0f);
		}
	}
	
	// Game
	public void AchiveEffect(int nOldPoint, int nNewPoint)
	{
		// Flashes only when the new score beats the stored best and this step crosses a rank
		// threshold that neither the previous score nor the stored best had reached. Thresholds
		// are checked from ROOKIE upward and only the first match counts. For example, a previous
		// score below POINT_ROOKIE and a new score at or above it, with the best also below it,
		// picks TS_TEX0.
		int nHighPoint = CXMLManager.GetOptionData(Define.OPTIONTYPE_POINT);

		if(nNewPoint > nHighPoint)
		{
			TOUCH_STATE eTouchState = TOUCH_STATE.TS_NONE;
			if(nOldPoint < Define.POINT_ROOKIE && nNewPoint >= Define.POINT_ROOKIE && nHighPoint < Define.POINT_ROOKIE)
			{
				eTouchState = TOUCH_STATE.TS_TEX0;
			}
			else if(nOldPoint < Define.POINT_JUNI0R && nNewPoint >= Define.POINT_JUNI0R && nHighPoint < Define.POINT_JUNI0R)
			{
				eTouchState = TOUCH_STATE.TS_TEX1;
			}
			else if(nOldPoint < Define.POINT_EXPERT && nNewPoint >= Define.POINT_EXPERT && nHighPoint < Define.POINT_EXPERT)
			{
				eTouchState = TOUCH_STATE.TS_TEX2;
			}
			else if(nOldPoint < Define.POINT_MASTER && nNewPoint >= Define.POINT_MASTER && nHighPoint < Define.POINT_MASTER)
			{
				eTouchState = TOUCH_STATE.TS_TEX3;
			}

			Define.Log("AchiveEffect = " + nOldPoint + "_" + nNewPoint + "_" + nHighPoint + "_" + eTouchState);

			if(eTouchState != TOUCH_STATE.TS_NONE)
			{
				// Saving the new score raises the stored best, so the same threshold cannot fire
				// again later.
				CXMLManager.SetOptionData(Define.OPTIONTYPE_POINT, nNewPoint);

				// Stops before starting so that a second crossing restarts the blink from the
				// beginning.
				StopCoroutine("AchiveEffectShow");
				StartCoroutine("AchiveEffectShow");
			}
		}
	}

	/// <summary>
	/// Closes the mission panel, then blinks the gift icon between alpha 0 and 0.5 three times, 0.3
	/// s per step, about 1.8 s in all. Afterwards GiftDisplay sets the final icon state.
	/// </summary>
	IEnumerator AchiveEffectShow()
	{
		EndMission();

		m_csSoundManager.PlaySound(Define.SOUND_NEWRECORD);

		m_uiAchiveGift.SetAlpha(0.0f);
		yield return new WaitForSeconds(0.3f);
		
		m_uiAchiveGift.SetAlpha(0.5f);
		yield return new WaitForSeconds(0.3f);
		
		m_uiAchiveGift.SetAlpha(0.0f);
		yield return new WaitForSeconds(0.3f);
		
		m_uiAchiveGift.SetAlpha(0.5f);
		yield return new WaitForSeconds(0.3f);
		
		m_uiAchiveGift.SetAlpha(0.0f);
		yield return new WaitForSeconds(0.3f);
		
		m_uiAchiveGift.SetAlpha(0.5f);
		yield return new WaitForSeconds(0.3f);
		
		GiftDisplay();

		yield return new WaitForEndOfFrame();
	}

	// Game
	public void SetHeart(int nHeartNum, bool isCreate = false)
	{
		// Disable Heart
		for (int ii = 0; ii < m_oaHeart.Length; ++ii) 
		{
			// Hides every heart, then shows the first nHeartNum of them, stopping at the array
			// length.
			m_oaHeart[ii].SetActive(false);
		}
		
		for(int ii = 0; ii < nHeartNum; ++ii)
		{
			if(ii >= m_oaHeart.Length)
				break;
			
			m_oaHeart[ii].SetActive(true);
		}
		
		// Blinks the newest heart only when isCreate is set and the count is at most 5. The index
		// is nHeartNum - 1; for example, 3 hearts blinks m_oaHeart[2]. This means nHeartNum must
		// be at least 1.
		if(isCreate && nHeartNum < 6)
		{
			m_nHeartIndex = nHeartNum - 1;
			
			StopCoroutine("CreateHeart");
			StartCoroutine("CreateHeart");
		}

		// Counts above five show the surplus. For example, 7 hearts shows "+2".
		if(nHeartNum > 5)
		{
			string strHeart = "+" + (nHeartNum - 5).ToString();
			m_oaSpriteText[2].SetText(strHeart);
		}
		else
		{
			m_oaSpriteText[2].SetText(string.Empty);
		}
	}

	/// <summary>
	/// Hides and shows the heart twice over 1.2 s and ends with it visible. m_nHeartIndex is read
	/// at each step, so a new SetHeart call changes which heart the blink uses.
	/// </summary>
	IEnumerator CreateHeart()
	{
		m_oaHeart[m_nHeartIndex].SetActive(false);
		yield return new WaitForSeconds(0.3f);
		
		m_oaHeart[m_nHeartIndex].SetActive(true);
		yield return new WaitForSeconds(0.3f);
		
		m_oaHeart[m_nHeartIndex].SetActive(false);
		yield return new WaitForSeconds(0.3f);
		
		m_oaHeart[m_nHeartIndex].SetActive(true);
		yield return new WaitForSeconds(0.3f);
		
		yield return new WaitForEndOfFrame();
	}
	
	// Game
	public void DisplayPoint(int nPoint)
	{
		// Shows the score only while the manager is in PLAY or TUTORIAL, and clears the label
		// otherwise.
		if(null != m_csGameManager)
		{
			if(m_csGameManager.m_eGameState == GAME_STATE.PLAY ||
				m_csGameManager.m_eGameState == GAME_STATE.TUTORIAL)
			{
				m_oaSpriteText[0].SetText(nPoint.ToString());

				// Achievement checks run only in PLAY, outside missions, and while option 7 is 0.
				// Option 7 is the value the purchase handlers write from m_nLockShop.
				if(m_csGameManager.m_eGameState == GAME_STATE.PLAY &&
					CXMLManager.GetOptionData((byte)7) == 0 &&
					m_csGameManager.IsMission() == false )
				{
					AchiveEffect(m_nOldPoint, nPoint);
					m_nOldPoint = nPoint;
				}
				
				return;
			}
		}
		
		m_oaSpriteText[0].SetText(string.Empty);
	}

	private void SetBestPoint(bool isView)
	{
		// The best score comes from the in-memory option data and is shown only while the manager
		// is in PLAY. isView false clears it.
		if(null != m_csGameManager && m_csGameManager.m_eGameState == GAME_STATE.PLAY)
		{
			int nBestPoint = CXMLManager.m_clsOptionData.m_nPoint;

			m_oaSpriteText[1].SetText(isView ? nBestPoint.ToString() : string.Empty);
		}
		else
		{
			m_oaSpriteText[1].SetText(string.Empty);
		}
	}

	/// <summary>
	/// In SHOP with the color picker open, the back action closes the picker and returns to the
	/// shop instead of the menu. In states without a branch here, only the click sound plays.
	/// </summary>
	public void GoMainMenu()
	{
		m_csSoundManager.PlaySound(Define.SOUND_BUTTON);

		if(m_csGameManager.m_eGameState == GAME_STATE.SHOP)
		{
			if(Global.IsActive(m_objColorPicker))
			{
				m_bItemKind = 255;
				SetActiveUI(m_objShop, true, true);
				SetActiveUI(m_objColorPicker, false, true);
				ShopInit();
			}
			else
			{
				UIEvent(GAME_STATE.SHOP, GAME_STATE.MENU);
			}
		}
		else if(m_csGameManager.m_eGameState == GAME_STATE.OPTION)
		{
			UIEvent(GAME_STATE.OPTION, GAME_STATE.MENU);
		}
		else if(m_csGameManager.m_eGameState == GAME_STATE.ONLINE)
		{
			UIEvent(GAME_STATE.ONLINE, GAME_STATE.MENU);
		}
		else if(m_csGameManager.m_eGameState == GAME_STATE.TUTORIALMENU)
		{
			UIEvent(GAME_STATE.TUTORIALMENU, GAME_STATE.MENU);
		}
	}

	/// <summary>
	/// The text before the first '.' is converted with Convert.ToInt32. For example, "2.0" opens
	/// the shop, and text that is not a number throws.
	/// </summary>
	private void OnMenu(object value)
	{
		if(null == m_csGameManager)
		{
			return;
		}
		
		m_csSoundManager.PlaySound(Define.SOUND_BUTTON);

		string[] strSplit = value.ToString().Split(new char[]{'.'});
		int nSelectMenu = System.Convert.ToInt32(strSplit[0]);

		switch(nSelectMenu)
		{
		case 0: 
			{
				m_csGameManager.GameStart();
			}
			break;
			
		case 1: 
			{
				UIEvent(GAME_STATE.MENU, GAME_STATE.ONLINE);
				OnlineInit();
			}
			break;
			
		case 2: 
			{
				UIEvent(GAME_STATE.MENU, GAME_STATE.SHOP);
				// UIEvent does not refresh the shop contents, so ShopInit is called here.
				ShopInit();
			}
			break;

		case 3: 
			{
				UIEvent(GAME_STATE.MENU, GAME_STATE.OPTION);
				OptionInit();
			}
			break;

		case 4: 
			{
				UIEvent(GAME_STATE.MENU, GAME_STATE.TUTORIALMENU);
			}
			break;
		}
	}

	/// <summary>
	/// Value 0 signs out, retries authentication after 2 s, and starts polling the sign-in at 4 s.
	/// OnlineInit runs at once and disables the online buttons whenever IsSignedIn reports false.
	/// </summary>
	private void OnOnline(object value)
	{
		if(null == m_csGameManager)
		{
			return;
		}
		
		m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		
		string[] strSplit = value.ToString().Split(new char[]{'.'});
		int nSelectMenu = System.Convert.ToInt32(strSplit[0]);

		switch(nSelectMenu)
		{
		case 0: 
			{
				// Relogin
				CXMLManager.SignOut();

				Invoke("Authenticate", 2.0f);
				Invoke("CheckAccountOK", 4.0f);
				OnlineInit();
			}
			break;
			
		case 1: 
			{
				MultiPlay();
			}
			break;
			
		case 2: 
			{
				// Achievements
				CXMLManager.ShowAchievements();
			}
			break;

		case 3: 
			{
				// Leaderboards
				CXMLManager.ShowLeaderboards();
			}
			break;
			
		case 4: 
			{
				UIEvent(GAME_STATE.ONLINE, GAME_STATE.MENU);
			}
			break;
		}
	}

	private void Authenticate()
	{
		CXMLManager.Authenticate();
	}

	/// <summary>
	/// Online buttons are usable only while signed in. When the truncated account ID differs from
	/// the stored one, it is saved and the stored score is cleared. For example, a 14-character ID
	/// keeps its first 10 characters.
	/// </summary>
	private void OnlineInit()
	{
		if(false == CXMLManager.IsSignedIn())
		{
			foreach (CUIBase objCUI in m_oaOnline) 
			{
				objCUI.SetUseStatus(false);
			}
		}
		else
		{
			foreach (CUIBase objCUI in m_oaOnline) 
			{
				objCUI.SetUseStatus(true);
			}
			
			string strAccID = CXMLManager.GetLocalPlayerInfo();
			m_strRegID = strAccID.Substring(0, (strAccID.Length > 10 ? 10 : strAccID.Length));
			
			string strRegID = CXMLManager.GetRegID();
			if(m_strRegID != strRegID)
			{
				CXMLManager.SetRegID(m_strRegID);
				CXMLManager.ClearScore();
			}
		}
	}

	/// <summary>
	/// Rechecks every second until sign-in succeeds. Polling stops once the manager leaves ONLINE.
	/// </summary>
	private void CheckAccountOK()
	{
		if(m_csGameManager.m_eGameState == GAME_STATE.ONLINE)
		{
			if(CXMLManager.IsSignedIn())
			{
				foreach (CUIBase objCUI in m_oaOnline) 
				{
					objCUI.SetUseStatus(true);
				}
				
				string strAccID = CXMLManager.GetLocalPlayerInfo();
				m_strRegID = strAccID.Substring(0, (strAccID.Length > 10 ? 10 : strAccID.Length));
				
				string strRegID = CXMLManager.GetRegID();
				if(m_strRegID != strRegID)
				{
					CXMLManager.SetRegID(m_strRegID);
					CXMLManager.ClearScore();
				}
			}
			else
			{
				Invoke("CheckAccountOK", 1.0f);
			}
		}
	}

	/// <summary>
	/// Shows a 3-second notice and then asks MatchManager to create a room.
	/// </summary>
	private void MultiPlay()
	{
		DisplayNotice(Define.STRING_CREATEROOM);

		MatchManager.CreateRoom();
	}

	// UI
	public void MatchInit()
	{
		// Sets panel visibility from m_eMatchState. A state with no case here, such as PROPOSE,
		// leaves the panels unchanged.
		switch(m_eMatchState)
		{
		case MATCH_STATE.NONE:
			{
				SetActiveUI(m_objOnline, true, true);
				SetActiveUI(m_objMatchDlg, false, true);
				SetActiveUI(m_objMatchUI, false, true);

				OnlineInit();
			}
			break;
			
		case MATCH_STATE.WAITING:
			{
				// Both texts are cleared so the waiting mark starts again from one character.
				m_sptMatchText[0].SetText(string.Empty);
				m_sptMatchText[1].SetText(string.Empty);
				SetActiveUI(m_objOnline, false, true);
				SetActiveUI(m_objMatchDlg, true, true);
				SetActiveUI(m_objMatchUI, false, true);

				m_uiMatchDlg.SetButtonManualState(TOUCH_STATE.TS_TEX0);
				
				DisplayWaiting();
			}
			break;
			
		case MATCH_STATE.PLAY:
			{
				SetActiveUI(m_objOnline, false, true);
				SetActiveUI(m_objMatchDlg, false, true);
				SetActiveUI(m_objMatchUI, true, true);
			}
			break;
			
		case MATCH_STATE.RESULT:
			{
				SetActiveUI(m_objOnline, false, true);
				SetActiveUI(m_objMatchDlg, true, true);
				SetActiveUI(m_objMatchUI, false, true);

				// Compares the player's score with the opponent's last reported score. Equal
				// scores show the draw text.
				if(m_csGameManager.GetPoint() > m_nOtherPlayScore)
				{
					m_sptMatchText[1].SetText(Define.STRING_YOUWIN);
				}
				else if(m_csGameManager.GetPoint() < m_nOtherPlayScore)
				{
					m_sptMatchText[1].SetText(Define.STRING_YOULOSS);
				}
				else
				{
					m_sptMatchText[1].SetText(Define.STRING_YOUDRAW);
				}
				
				m_uiMatchDlg.SetButtonManualState(TOUCH_STATE.TS_TEX1);
			}
			break;
		}
	}
	
	/// <summary>
	/// Adds one character of STRING_WAITINGMARK each second. When the current text is already 10
	/// characters long, it goes back to 1; for example, 3 characters become 4, and 10 become 1. The
	/// mark string must have at least 10 characters. Rescheduling stops once the state leaves
	/// WAITING.
	/// </summary>
	public void DisplayWaiting()
	{
		string strText = m_sptMatchText[0].Text;
		int nLength = strText.Length + 1;
		
		if(nLength > 10)
		{
			m_sptMatchText[0].SetText(Define.STRING_WAITINGMARK.Substring(0, 1));
		}
		else
		{
			m_sptMatchText[0].SetText(Define.STRING_WAITINGMARK.Substring(0, nLength));
		}
		
		if(m_eMatchState == MATCH_STATE.WAITING)
		{
			Invoke("DisplayWaiting", 1.0f);
		}
	}

	/// <summary>
	/// The meaning of the index depends on the match state. In WAITING, 1 leaves the room. In
	/// RESULT, 0 sends restart 0 and waits again, while 1 sends restart 1 and leaves. MatchInit
	/// always refreshes the panels afterwards.
	/// </summary>
	private void OnMatch(object value)
	{
		if(null == m_csGameManager)
		{
			return;
		}
		
		m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		
		string[] strSplit = value.ToString().Split(new char[]{'.'});
		int nSelectMenu = System.Convert.ToInt32(strSplit[0]);

		switch(m_eMatchState)
		{
		case MATCH_STATE.NONE:
			{
				// Passing false only updates the online controls' use status. MatchInit then
				// activates the panel for NONE.
				SetActiveUI(m_objOnline, true, false);
				SetActiveUI(m_objMatchDlg, false, true);
			}
			break;
			
		case MATCH_STATE.WAITING:
			{
				if(nSelectMenu == 1)
				{
					m_eMatchState = MATCH_STATE.NONE;
					MatchManager.LeaveRoom();
				}
			}
			break;
			
		case MATCH_STATE.PLAY:
			{
			}
			break;
			
		case MATCH_STATE.RESULT:
			{
				if(nSelectMenu == 0)
				{
					// The state is set before MatchInit runs, so the waiting dialog appears right
					// away.
					m_eMatchState = MATCH_STATE.WAITING;
					
					MatchManager._SendRestart(0);
				}
				else if(nSelectMenu == 1)
				{
					MatchManager._SendRestart(1);

					m_eMatchState = MATCH_STATE.NONE;
					MatchManager.LeaveRoom();
				}
			}
			break;
		}
		
		MatchInit();
	}

	/// <summary>
	/// Result 0 means waiting. 1 and 2 show their failure notices and go back to NONE, and any
	/// other value returns to NONE silently.
	/// </summary>
	public void MatchWaiting(byte bResult)
	{
		if(bResult == 0)
		{
			m_eMatchState = MATCH_STATE.WAITING;
		}
		else
		{
			m_eMatchState = MATCH_STATE.NONE;
			
			if(bResult == 1)
			{
				DisplayNotice(Define.STRING_CREATEROOMFAIL);
			}
			else if(bResult == 2)
			{
				DisplayNotice(Define.STRING_MATCHFAIL);
			}
		}
		
		MatchInit();
	}
	
	/// <summary>
	/// Puts the opponent's ID in the second text line and sets the PROPOSE state.
	/// </summary>
	public void MatchPropose(string strRegID, int nNationCode, int nResult)
	{
		m_sptMatchText[0].SetText(string.Empty);
		m_sptMatchText[1].SetText(strRegID);
		m_eMatchState = MATCH_STATE.PROPOSE;
		
		MatchInit();
	}
	
	public void MatchStart()
	{
		m_sptMatchText[0].SetText(string.Empty);
		m_sptMatchText[1].SetText(string.Empty);
		// PLAY is set before MatchInit so the match UI is visible when the game starts.
		m_eMatchState = MATCH_STATE.PLAY;
		
		MatchInit();
		m_csGameManager.GameStart();
	}

	/// <summary>
	/// Resets the opponent panel: the name, the nation flag on both the normal and nouse textures,
	/// score "0", hearts "5", and empty combo and status labels.
	/// </summary>
	public void OtherPlaySetting(string strOtherRegID, int nNationCode)
	{
		m_uiAchiveGift.SetAlpha(0.0f);

		Define.Log("OtherPlaySetting = " + strOtherRegID + " " + nNationCode);
		m_guiTextName.text = strOtherRegID; 
		m_uiFlag.SetUseStatus(false);
		m_uiFlag.SetTexture(TEXTURE_STATE.normal, CInputManager.GetNationFlag((uint)nNationCode));
		m_uiFlag.SetTexture(TEXTURE_STATE.nouse, CInputManager.GetNationFlag((uint)nNationCode));
		m_sptOtherText[0].SetText("0");
		m_sptOtherText[1].SetText("5");
		m_sptOtherText[2].SetText(string.Empty);
		m_sptOtherText[3].SetText(string.Empty);
		m_uiComboBack.SetUseStatus(false);
	}

	/// <summary>
	/// Records the opponent's score for the RESULT comparison. The combo background and number are
	/// shown only for a combo above 0.
	/// </summary>
	public void SetOtherPlayData(int nPoint, int nHeartNum, int nComboCount)
	{
		m_uiAchiveGift.SetAlpha(0.0f);

		m_nOtherPlayScore = nPoint;
		m_sptOtherText[0].SetText(nPoint.ToString());
		m_sptOtherText[1].SetText(nHeartNum.ToString());
		
		if(nComboCount > 0)
		{
			m_uiComboBack.SetUseStatus(true);
			m_sptOtherText[2].SetText(nComboCount.ToString());
		}
		else
		{
			m_uiComboBack.SetUseStatus(false);
			m_sptOtherText[2].SetText(string.Empty);
		}
	}
	
	/// <summary>
	/// The opponent has finished, so the game-over label is shown and its final score is kept.
	/// </summary>
	public void EndOtherPlay(int nOtherPoint)
	{
		m_sptOtherText[3].SetText(Define.STRING_GAMEOVER);
		m_uiComboBack.SetUseStatus(false);
		m_sptOtherText[2].SetText(string.Empty);

		m_nOtherPlayScore = nOtherPoint;
	}

	/// <summary>
	/// The player's own game has ended. Play panels are hidden, every score label in m_oaSpriteText
	/// is cleared, and MatchInit shows the verdict dialog.
	/// </summary>
	public void EndMatchPlay()
	{
		m_uiAchiveGift.SetAlpha(0.0f);

		m_eMatchState = MATCH_STATE.RESULT;
		SetActiveUI(m_objMatchUI, false, true);
		SetActiveUI(m_objControl, false, true);
		SetActiveUI(m_objMission, false, true);
		
		foreach (SpriteText sptGroup in m_oaSpriteText) 
		{
			sptGroup.SetText(string.Empty);
		}
		
		MatchInit();
	}
	
	/// <summary>
	/// Returns to NONE, which brings back the online panel through MatchInit.
	/// </summary>
	public void LeaveRoom()
	{
		m_uiAchiveGift.SetAlpha(0.0f);
		
		m_eMatchState = MATCH_STATE.NONE;
		SetActiveUI(m_objMatchUI, false, true);
		
		MatchInit();
	}

	private void ShopInit()
	{
		// Shop entries 10 to 12 are color swatches tinted with the saved item colors.
		m_uiShop[10].SetColor(CXMLManager.GetItemColor(0));
		m_uiShop[11].SetColor(CXMLManager.GetItemColor(1));
		m_uiShop[12].SetColor(CXMLManager.GetItemColor(2));

		int nLockShop = CXMLManager.m_clsOptionData.m_nLockShop;
		int nOldPoint = CXMLManager.GetOptionData((byte)6);

		// When the shop is unlocked or option 6 is at least 500, everything is enabled and TS_TEX1
		// marks the selected shoes and ball. Otherwise items unlock by option 6: second shoes at
		// 20, second ball at 50, third ball at 100, colors at 500. For example, 60 enables the
		// second shoes and second ball only.
		if(nLockShop == 0 || nOldPoint >= 500)
		{
			int nShoesKind = CXMLManager.m_clsOptionData.m_nShoesKind;
			int nBallKind = CXMLManager.m_clsOptionData.m_nBallKind;
			
			// ALLOPEN
			// Shoes 2
			// Ball 3
			// Color 1
			m_uiShop[0].SetUseStatus(false);
			m_uiShop[2].SetUseStatus(true);
			m_uiShop[4].SetUseStatus(true);
			m_uiShop[5].SetUseStatus(true);
			
			m_uiShop[1].SetButtonManualState(nShoesKind == 0 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
			m_uiShop[2].SetButtonManualState(nShoesKind == 1 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
			
			m_uiShop[3].SetButtonManualState(nBallKind == 0 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
			m_uiShop[4].SetButtonManualState(nBallKind == 1 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
			m_uiShop[5].SetButtonManualState(nBallKind == 2 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
		
			m_uiShop[6].SetUseStatus(true);
			m_uiShop[7].SetUseStatus(true);
			m_uiShop[8].SetUseStatus(true);
		}
		else
		{
			int nShoesKind = CXMLManager.m_clsOptionData.m_nShoesKind;
			int nBallKind = CXMLManager.m_clsOptionData.m_nBallKind;
			
			// PackageA
			m_uiShop[0].SetUseStatus(true);
			// While locked, the first shoes appear selected until the second pair unlocks, and
			// after that the mark follows nShoesKind. The first ball works the same way.
			m_uiShop[1].SetButtonManualState(TOUCH_STATE.TS_TEX1);
			
			// Shoes 2
			if(nOldPoint >= 20)
			{
				m_uiShop[2].SetUseStatus(true);
				m_uiShop[1].SetButtonManualState(nShoesKind == 0 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
				m_uiShop[2].SetButtonManualState(nShoesKind == 1 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
			}
			else
			{
				m_uiShop[2].SetUseStatus(false);
			}
			
			// Ball 3
			m_uiShop[3].SetButtonManualState(TOUCH_STATE.TS_TEX1);
			
			if(nOldPoint < 50)
			{
				m_uiShop[4].SetUseStatus(false);
				m_uiShop[5].SetUseStatus(false);
			}
			else if(nOldPoint < 100)
			{
				m_uiShop[3].SetButtonManualState(nBallKind == 0 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
				m_uiShop[4].SetButtonManualState(nBallKind == 1 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
				m_uiShop[5].SetUseStatus(false);
			}
			else
			{
				m_uiShop[3].SetButtonManualState(nBallKind == 0 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
				m_uiShop[4].SetButtonManualState(nBallKind == 1 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
				m_uiShop[5].SetButtonManualState(nBallKind == 2 ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
			}
			
			// Color 1
			if(nOldPoint >= 500)
			{
				m_uiShop[6].SetUseStatus(true);
				m_uiShop[7].SetUseStatus(true);
				m_uiShop[8].SetUseStatus(true);
			}
			else
			{
				m_uiShop[6].SetUseStatus(false);
				m_uiShop[7].SetUseStatus(false);
				m_uiShop[8].SetUseStatus(false);
			}
		}
	}

	/// <summary>
	/// 0 buys; 1 and 2 choose shoes kind index - 1; 3 to 5 choose ball kind index - 3; 6 to 8 open
	/// the picker for item index - 6; 9 goes back; 100 confirms the color. For example, "4" picks
	/// ball kind 1.
	/// </summary>
	private void OnShop(object value)
	{
		if(null == m_csGameManager)
		{
			return;
		}
		
		m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		
		string[] strSplit = value.ToString().Split(new char[]{'.'});
		int nShopKind = System.Convert.ToInt32(strSplit[0]);

		switch(nShopKind)
		{
		case 0:
			OnBuy();
			break;

		case 1:
		case 2:
			// The choice is written to memory and storage before ShopInit, so the selection mark
			// reads the new value.
			CXMLManager.m_clsOptionData.m_nShoesKind = nShopKind - 1;
			CXMLManager.SetOptionData(Define.OPTIONTYPE_SHOESKIND, CXMLManager.m_clsOptionData.m_nShoesKind);

			ShopInit();
			m_csGameManager.ShoesChange(nShopKind - 1);
			break;

		case 3:
		case 4:
		case 5:
			CXMLManager.m_clsOptionData.m_nBallKind = nShopKind - 3;
			CXMLManager.SetOptionData(Define.OPTIONTYPE_BALLKIND, CXMLManager.m_clsOptionData.m_nBallKind);
			
			ShopInit();
			m_csGameManager.BallChange(nShopKind - 3);
			break;

		case 6:
		case 7:
		case 8:
			// Color Change
			m_bItemKind = (byte)(nShopKind - 6);
			// The picker starts from the saved color, so FixedUpdate first sends that color to the
			// game manager.
			m_csColorPicker.SetColor(CXMLManager.GetItemColor(m_bItemKind));
			SetActiveUI(m_objShop, false, true);
			SetActiveUI(m_objColorPicker, true, true);
			break;

		case 9:
			m_bItemKind = 255;
			SetActiveUI(m_objShop, true, true);
			SetActiveUI(m_objColorPicker, false, true);
			UIEvent(GAME_STATE.SHOP, GAME_STATE.MENU);
			break;
			
		case 100:
			// The color is saved before m_bItemKind is reset to 255.
			CXMLManager.SetItemColor(m_bItemKind, m_csColorPicker.GetColor());
			m_bItemKind = 255;
			SetActiveUI(m_objShop, true, true);
			SetActiveUI(m_objColorPicker, false, true);
			ShopInit();
			break;
		}
	}

	/// <summary>
	/// On a device, only app store kind 0 starts a purchase, and other kinds do nothing. In the
	/// editor, AutoCallBack runs the success path after 3 s.
	/// </summary>
	public void OnBuy()
	{
		if (!Application.isEditor)
		{
			// Product Kind Select
			string strProductKind;

			int nAppStoreKind = CXMLManager.m_nAppStoreKind;

			switch(nAppStoreKind)
			{
			case 0:
				strProductKind = Define.SKU_PACKAGEA;
				CXMLManager.purchaseItem(strProductKind);
				break;
			}
		}
		else
		{
			// Editor
			Invoke("AutoCallBack", 3.0f);
		}
	}

	/// <summary>
	/// Follows purchaseSucceededEvent with a fixed result text, so the unlock path can run in the
	/// editor.
	/// </summary>
	private void AutoCallBack()
	{
		string strMessage = string.Empty;
		
		string strProductTitle = Define.STRING_ITEMNAME;
		
		int nPointProduct = 1000;
		
		
		strMessage = strProductTitle + Define.STRING_BUYPACKAGE;
		Global.SetActiveRecursively(m_objNoticeBack, true);
		m_sptNoticeText.SetText(strMessage);
		
		Invoke("CloseNotice", 3.0f);
		
		string strResult = "Result = " + (byte)0 + "#Success_Program";
		
		Define.Log("purchaseSucceededEvent = " + strResult);
		NetManager._PaidInfo((byte)CXMLManager.m_nAppStoreKind, 
		                     (byte)0, 
		                     nPointProduct,
		                     strResult);

		// Clears the lock in memory and writes it to option 7. ShopInit then enables every item.
		CXMLManager.m_clsOptionData.m_nLockShop = 0;
		CXMLManager.SetOptionData(7, CXMLManager.m_clsOptionData.m_nLockShop);

		ShopInit();
	}
	
	/// <summary>
	/// Shows the purchase notice, reports status 0 with the identity, product and order IDs cut to
	/// at most 99 characters, then unlocks the shop. For example, 130 characters keep their first
	/// 99.
	/// </summary>
	public void purchaseSucceededEvent(string strProductId, string strOrderId, string strPurchaseState)
	{
		string strMessage = string.Empty;
		
		string strProductTitle = Define.STRING_ITEMNAME;
		
		int nPointProduct = 1000;
		
		
		strMessage = strProductTitle + Define.STRING_BUYPACKAGE;
		Global.SetActiveRecursively(m_objNoticeBack, true);
		m_sptNoticeText.SetText(strMessage);
		
		Invoke("CloseNotice", 3.0f);
		
		string strResult = CXMLManager.GetIdentity() + " Result = " + strProductId + "_" + strOrderId;
		strResult = strResult.Substring(0, (strResult.Length > 99 ? 99 : strResult.Length));
		
		Define.Log("purchaseSucceededEvent = " + strResult);
		NetManager._PaidInfo((byte)CXMLManager.m_nAppStoreKind, 
		                     (byte)0, 
		                     nPointProduct,
		                     strResult);
		

		CXMLManager.m_clsOptionData.m_nLockShop = 0;
		CXMLManager.SetOptionData(7, CXMLManager.m_clsOptionData.m_nLockShop);
		
		ShopInit();
	}


	/// <summary>
	/// Reports status 2 with amount 0. The notice is opened through SetActiveUI, which also sets
	/// the use status of its controls.
	/// </summary>
	public void purchaseFailEvent(string strError)
	{
		string strMessage = Define.STRING_BUYPOINTFAIL;

		SetActiveUI(m_objNoticeBack, true, true);
		m_sptNoticeText.SetText(strMessage);
		
		Invoke("CloseNotice", 3.0f);

		string strResult = CXMLManager.GetIdentity() + " Result = " + strError;
		strResult = strResult.Substring(0, (strResult.Length > 99 ? 99 : strResult.Length));

		NetManager._PaidInfo((byte)CXMLManager.m_nAppStoreKind, 
		                     2, 
		                     0,
		                     strResult);
	}

	/// <summary>
	/// Reports status 1 with amount 0, with the text cut to 99 characters the same way as the other
	/// purchase results.
	/// </summary>
	public void purchaseCancelEvent(string strResult)
	{
		string strMessage = Define.STRING_BUYPOINTCANCEL;
		
		SetActiveUI(m_objNoticeBack, true, true);
		m_sptNoticeText.SetText(strMessage);
		
		Invoke("CloseNotice", 3.0f);

		string strSetting = CXMLManager.GetIdentity() + " Result = " + strResult;
		strSetting = strSetting.Substring(0, (strSetting.Length > 99 ? 99 : strSetting.Length));
		
		NetManager._PaidInfo((byte)CXMLManager.m_nAppStoreKind, 
		                     1,
		                     0,
		                     strSetting);
	}

	// Setting
	private void DisplayNotice(string strMessage)
	{
		// Each call schedules its own CloseNotice 3 s later, and pending calls are not cancelled.
		Define.DisplayLog("DisplayNotice = " + strMessage);

		SetActiveUI(m_objNoticeBack, true, true);
		m_sptNoticeText.SetText(strMessage);
		
		Invoke("CloseNotice", 3.0f);
	}

	private void CloseNotice()
	{
		m_sptNoticeText.SetText(string.Empty);
		SetActiveUI(m_objNoticeBack, false, true);
	}

	// UI
	private void OptionInit()
	{
		// Toggles show TS_TEX0 when on (above 0) and TS_TEX1 when off. Control kinds 0 to 3 map to
		// TS_TEX0 to TS_TEX3, and any other value keeps TS_TEX0.
		m_csGameManager.CameraModeChange();
		int nBGM = CXMLManager.m_clsOptionData.m_nBGM;
		int nEffect = CXMLManager.m_clsOptionData.m_nEffect;
		int nGuide  = CXMLManager.m_clsOptionData.m_nGuide;
		int nControl  = CXMLManager.m_clsOptionData.m_nControl;

		m_uiOption[0].SetButtonManualState(nBGM > 0 ? TOUCH_STATE.TS_TEX0 : TOUCH_STATE.TS_TEX1);
		m_uiOption[1].SetButtonManualState(nEffect > 0 ? TOUCH_STATE.TS_TEX0 : TOUCH_STATE.TS_TEX1);
		m_uiOption[2].SetButtonManualState(nGuide > 0 ? TOUCH_STATE.TS_TEX0 : TOUCH_STATE.TS_TEX1);

		TOUCH_STATE eTouch = TOUCH_STATE.TS_TEX0;
		switch(nControl)
		{
		case 0:
			eTouch = TOUCH_STATE.TS_TEX0;
			break;

		case 1:
			eTouch = TOUCH_STATE.TS_TEX1;
			break;

		case 2:
			eTouch = TOUCH_STATE.TS_TEX2;
			break;

		case 3:
			eTouch = TOUCH_STATE.TS_TEX3;
			break;
		}

		m_uiOption[5].SetButtonManualState(eTouch);
	}

	// CallBack
	private void OnOption(object value)
	{
		// BGM, effects and guide toggle between 0 and 1. Camera mode cycles 0 to 2, control cycles
		// 0 to 3, and 6 goes back. Index 5 has no action.
		if(null == m_csGameManager)
		{
			return;
		}
		
		m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		
		string[] strSplit = value.ToString().Split(new char[]{'.'});
		int nOptionKind = System.Convert.ToInt32(strSplit[0]);

		switch(nOptionKind)
		{
		case 0:
			{
				// 0 becomes 1 and any other value becomes 0; for example, 2 becomes 0.
				CXMLManager.m_clsOptionData.m_nBGM = (CXMLManager.m_clsOptionData.m_nBGM == 0 ? 1 : 0);
				CXMLManager.SetOptionData(Define.OPTIONTYPE_BGM, CXMLManager.m_clsOptionData.m_nBGM);
				
				OptionInit();

				if(CXMLManager.m_clsOptionData.m_nBGM == 1)
				{
					m_csSoundManager.m_isBGM_On = true;
					m_csSoundManager.PlayBGM(Define.BGM_LOBBY);
				}
				else
				{
					m_csSoundManager.StopBGM();
					m_csSoundManager.m_isBGM_On = false;
				}
			}
			break;
			
		case 1:
			{
				CXMLManager.m_clsOptionData.m_nEffect = (CXMLManager.m_clsOptionData.m_nEffect == 0 ? 1 : 0);
				CXMLManager.SetOptionData(Define.OPTIONTYPE_EFFECT, CXMLManager.m_clsOptionData.m_nEffect);
				
				OptionInit();

				if(CXMLManager.m_clsOptionData.m_nEffect == 1)
				{
					m_csSoundManager.m_isSound_On = true;
					m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
				}
				else
				{
					m_csSoundManager.StopAllSound();
					m_csSoundManager.m_isSound_On = false;
				}
			}
			break;
			
		case 2:
			{
				CXMLManager.m_clsOptionData.m_nGuide = (CXMLManager.m_clsOptionData.m_nGuide == 0 ? 1 : 0);
				CXMLManager.SetOptionData(Define.OPTIONTYPE_GUIDE, CXMLManager.m_clsOptionData.m_nGuide);

				OptionInit();

				m_csGameManager.SetGuide();
			}
			break;
			
		case 3:
			// Wraps around, so 2 becomes 0. The change is applied before it is saved.
			CXMLManager.m_clsOptionData.m_nCameraMode++;
			if(CXMLManager.m_clsOptionData.m_nCameraMode > 2)
			{
				CXMLManager.m_clsOptionData.m_nCameraMode = 0;
			}
			
			m_csGameManager.CameraModeChange();
			CXMLManager.SetOptionData(Define.OPTIONTYPE_CAMERAMODE, CXMLManager.m_clsOptionData.m_nCameraMode);
			break;
			
		case 4:
			int nTouchKind = CXMLManager.m_clsOptionData.m_nControl;
			
			// Wraps around, so 3 becomes 0. Only the saved option is written here before
			// OptionInit.
			nTouchKind++;
			if(nTouchKind > 3)
			{
				nTouchKind = 0;
			}
			
			CXMLManager.SetOptionData(Define.OPTIONTYPE_CONTROL, nTouchKind);

			OptionInit();
			break;
			
		case 6:
			{
				UIEvent(GAME_STATE.OPTION, GAME_STATE.MENU);
			}
			break;
		}
	}

	/// <summary>
	/// Activates the target panel, slides the old panel out and the new one in by 480 units over
	/// 0.7 s, then calls the matching Call method after a delay. Shop and tutorial menu come in
	/// from the right and option and online from the left. Returning to the menu mirrors the same
	/// direction.
	/// </summary>
	private void UIEvent(GAME_STATE eOldGameState, GAME_STATE eNewGameState)
	{
		switch(eNewGameState)
		{
		case GAME_STATE.SHOP:
			SetActiveUI(m_objShop, true, true);
			UIMove(m_objMenu, 0, -480);
			UIMove(m_objShop, 480, 0);
			Invoke("CallShop", 1.0f);
			break;
			
		case GAME_STATE.TUTORIALMENU:
			SetActiveUI(m_objTutorialMenu, true, true);
			UIMove(m_objMenu, 0, -480);
			UIMove(m_objTutorialMenu, 480, 0);
			// This is 0.7 s, the same as the slide, while the other transitions wait 1.0 s.
			Invoke("CallTutoMenu", 0.7f);
			break;

		case GAME_STATE.OPTION:
			SetActiveUI(m_objOption, true, true);
			UIMove(m_objMenu, 0, 480);
			UIMove(m_objOption, -480, 0);
			Invoke("CallOption", 1.0f);
			break;

		case GAME_STATE.ONLINE:
			SetActiveUI(m_objOnline, true, true);
			UIMove(m_objMenu, 0, 480);
			UIMove(m_objOnline, -480, 0);
			Invoke("CallOnline", 1.0f);
			break;
			
		case GAME_STATE.MENU:
			if(eOldGameState == GAME_STATE.SHOP)
			{
				SetActiveUI(m_objMenu, true, true);
				UIMove(m_objShop, 0, 480);
				UIMove(m_objMenu, -480, 0);
				Invoke("CallMenu", 1.0f);
			}
			else if(eOldGameState == GAME_STATE.OPTION)
			{
				SetActiveUI(m_objMenu, true, true);
				UIMove(m_objOption, 0, -480);
				UIMove(m_objMenu, 480, 0);
				Invoke("CallMenu", 1.0f);
			}
			else if(eOldGameState == GAME_STATE.ONLINE)
			{
				SetActiveUI(m_objMenu, true, true);
				UIMove(m_objOnline, 0, -480);
				UIMove(m_objMenu, 480, 0);
				Invoke("CallMenu", 1.0f);
			}
			else if(eOldGameState == GAME_STATE.TUTORIALMENU)
			{
				SetActiveUI(m_objMenu, true, true);
				UIMove(m_objTutorialMenu, 0, 480);
				UIMove(m_objMenu, -480, 0);
				Invoke("CallMenu", 1.0f);
			}
			break;
		}
	}
	
	/// <summary>
	/// Only active children move. A CUIBase jumps to base + fFrom and tweens to base + fTo. A
	/// SpriteText jumps to base + fFrom and moves by fTo - fFrom; for example, 480 to 0 moves it by
	/// -480.
	/// </summary>
	private void UIMove(GameObject objUI, float fFrom, float fTo)
	{
		CUIBase[] arrCUI = objUI.GetComponentsInChildren<CUIBase>(false);
		foreach (CUIBase objCUI in arrCUI) 
		{
			Vector2 vUIPos = objCUI.GetBasePosition2();
			vUIPos.x += fFrom;
			objCUI.SetPosition(vUIPos);
			
			Vector2 vToPos = objCUI.GetBasePosition2();
			vToPos.x += fTo;
			
			// In : (From, Duration)
			objCUI.Move(vUIPos, vToPos, 0.7f);
		}
		
		SpriteText[] arrSpriteText = objUI.GetComponentsInChildren<SpriteText>(false);
		foreach (SpriteText objSpriteText in arrSpriteText) 
		{
			Vector3 vUIPos = objSpriteText.GetBasePosition();
			vUIPos.x += fFrom;
			objSpriteText.SetPosition(vUIPos);
			
			Vector2 vToPos = Vector2.zero;
			vToPos.x = (fTo - fFrom);
			objSpriteText.Move(vToPos, 0.7f);
		}
	}
	
	/// <summary>
	/// Tells the manager, then puts every CUIBase, including inactive ones, back at its base
	/// position so no slide offset remains.
	/// </summary>
	public void CallMenu()
	{
		// GameManager와 연동
		m_csGameManager.OnMenu();
		CUIBase[] arrCUI = m_objMenu.GetComponentsInChildren<CUIBase>(true);
		foreach (CUIBase objCUI in arrCUI) 
		{
			Vector2 vUIPos = objCUI.GetBasePosition2();
			objCUI.SetPosition(vUIPos);
		}
	}

	private void CallShop()
	{
		// GameManager와 연동
		m_csGameManager.OnShop();
		
		// UI 원위치
		CUIBase[] arrCUI = m_objShop.GetComponentsInChildren<CUIBase>(true);
		foreach (CUIBase objCUI in arrCUI) 
		{
			Vector2 vUIPos = objCUI.GetBasePosition2();
			objCUI.SetPosition(vUIPos);
		}
	}

	private void CallOnline()
	{
		// GameManager와 연동
		m_csGameManager.OnOnline();
		
		// UI 원위치
		CUIBase[] arrCUI = m_objOnline.GetComponentsInChildren<CUIBase>(true);
		foreach (CUIBase objCUI in arrCUI) 
		{
			Vector2 vUIPos = objCUI.GetBasePosition2();
			objCUI.SetPosition(vUIPos);
		}
		
		// UI 원위치
		SpriteText[] arrSpriteText = m_objOnline.GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText objSpriteText in arrSpriteText) 
		{
			Vector3 vUIPos = objSpriteText.GetBasePosition();
			objSpriteText.SetPosition(vUIPos);
		}
	}
	
	private void CallOption()
	{
		// GameManager와 연동
		m_csGameManager.OnOption();
		
		// UI 원위치
		CUIBase[] arrCUI = m_objOption.GetComponentsInChildren<CUIBase>(true);
		foreach (CUIBase objCUI in arrCUI) 
		{
			Vector2 vUIPos = objCUI.GetBasePosition2();
			objCUI.SetPosition(vUIPos);
		}

	}

	public void CallTutoMenu()
	{
		// GameManager와 연동
		m_csGameManager.OnTutorialMenu();
		
		// UI 원위치
		CUIBase[] arrCUI = m_objTutorialMenu.GetComponentsInChildren<CUIBase>(true);
		foreach (CUIBase objCUI in arrCUI) 
		{
			Vector2 vUIPos = objCUI.GetBasePosition2();
			objCUI.SetPosition(vUIPos);
		}
	}

	private void GameStart()
	{
		m_csGameManager.GameStart();
	}

	// Game
	public void SetComboCount(int nComboCount)
	{
		// Digit slots run from most significant at index 3 to least at index 1, with texture 10
		// filling unused slots. For example, 47 gives [3]=4, [2]=7, [1]=10, and 253 gives 2, 5, 3.
		// Counts above 999 show 999.
		if(nComboCount > 0)
		{
			m_csSoundManager.PlaySound(Define.SOUND_COMBOCOUNT);
			
			// Custom Sprite
			SetActiveUI(m_objCombo, true, true);
			
			if(nComboCount < 10)
			{
				m_uiCombo[1].SetStaticTexture(m_texNumber[10]);
				m_uiCombo[2].SetStaticTexture(m_texNumber[10]);
				m_uiCombo[3].SetStaticTexture(m_texNumber[nComboCount]);
			}
			else if(nComboCount > 9 && nComboCount < 100)
			{
				m_uiCombo[1].SetStaticTexture(m_texNumber[10]);
				m_uiCombo[2].SetStaticTexture(m_texNumber[nComboCount % 10]);
				m_uiCombo[3].SetStaticTexture(m_texNumber[nComboCount / 10]);
			}
			else if(nComboCount > 99 && nComboCount < 1000)
			{
				m_uiCombo[1].SetStaticTexture(m_texNumber[nComboCount % 10]);
				m_uiCombo[2].SetStaticTexture(m_texNumber[(nComboCount / 10) % 10]);
				m_uiCombo[3].SetStaticTexture(m_texNumber[nComboCount / 100]);
			}
			else
			{
				m_uiCombo[1].SetStaticTexture(m_texNumber[9]);
				m_uiCombo[2].SetStaticTexture(m_texNumber[9]);
				m_uiCombo[3].SetStaticTexture(m_texNumber[9]);
			}
		}
		else
		{
			// Custom Sprite
			SetActiveUI(m_objCombo, false, true);
		}
	}

	/// <summary>
	/// nMovingPoint is used directly as an index into m_texNumber. Restarting the coroutine makes a
	/// new bonus begin its slide again.
	/// </summary>
	public void SetMovingPoint(int nMovingPoint)
	{
		SetActiveUI(m_objMoving, true, true);
		
		// Custom Sprite
		m_uiMoving[1].SetStaticTexture(m_texNumber[nMovingPoint]);
		
		m_csSoundManager.PlaySound(Define.SOUND_MOVINGBONUS);
		
		StopCoroutine("MovingPoint");
		StartCoroutine("MovingPoint");

	}

	/// <summary>
	/// Slides in from 480 units to the left over 0.5 s and stays for 2 s counted from the start. If
	/// the panel is still active, it slides out 480 units to the right. The panel is then hidden.
	/// </summary>
	IEnumerator MovingPoint()
	{
		CUIBase[] listUI = m_objMoving.GetComponentsInChildren<CUIBase>(true);
		
		foreach (CUIBase unitUI in listUI) 
		{
			Vector2 v2UIPos = unitUI.GetBasePosition2();
			v2UIPos.x += -480.0f;
			unitUI.SetPosition(v2UIPos);
			
			// 화면 고정
			Vector2 v2ToPos = unitUI.GetBasePosition2();
			unitUI.Move(v2UIPos, v2ToPos, 0.5f);
		}
		
		yield return new WaitForSeconds(2.0f);
		
		if(Global.IsActive(m_objMoving))
		{
			foreach (CUIBase unitUI in listUI) 
			{
				Vector2 v2UIPos = unitUI.GetBasePosition2();
				unitUI.SetPosition(v2UIPos);
				
				Vector2 v2ToPos = unitUI.GetBasePosition2();
				v2ToPos.x += 480.0f;
				unitUI.Move(v2UIPos, v2ToPos, 0.5f);
			}
			
			yield return new WaitForSeconds(0.5f);
		}

		SetActiveUI(m_objMoving, false, true);

		yield return new WaitForEndOfFrame();
	}

	// In GameManager Only
	public void ResultDisplay(int[] nRecPoint)
	{
		// Entries fill result labels from index 0 and are summed. Label 5 receives the total, so
		// only five entries keep their own labels. For example, {3, 4, 5} gives a total of 12.
		int nTextIndex = 0;
		int nTotalPoint = 0;
		foreach (int nPoint in nRecPoint)
		{
			nTotalPoint += nPoint;
			m_sptResultText[nTextIndex++].SetText(nPoint.ToString());
		}
		
		int nOldPoint = CXMLManager.GetOptionData(Define.OPTIONTYPE_POINT);
		// Beating the stored point marks a new record, registers it with NetManager, submits the
		// score and updates achievements. Otherwise the record badge is disabled.
		if(nOldPoint < nTotalPoint)
		{
			m_uiNewRecord.SetButtonManualState(TOUCH_STATE.TS_DOWN);
			m_csSoundManager.PlaySound(Define.SOUND_NEWRECORD);

			// Net
			int nShoesKind = CXMLManager.GetOptionData(Define.OPTIONTYPE_SHOESKIND);
			int nBallKind = CXMLManager.GetOptionData(Define.OPTIONTYPE_BALLKIND);
			NetManager._RecordReg((uint)nTotalPoint, (byte)nShoesKind, (byte)nBallKind, CXMLManager.GetRegID());

			// Platform Setting
			CXMLManager.SubmitScore(nTotalPoint);

			CXMLManager.RevealAchievement(nTotalPoint);
			CXMLManager.IncrementAchievement(nTotalPoint);
		}
		else
		{
			m_uiNewRecord.SetUseStatus(false);
		}

		if(nTotalPoint < 10)
		{
			m_csSoundManager.PlaySound(Define.SOUND_GIRLBREATH);
		}

		m_sptResultText[5].SetText(nTotalPoint.ToString());
		// The stored point is overwritten with this total even when it is lower.
		CXMLManager.SetOptionData(Define.OPTIONTYPE_POINT, nTotalPoint);
	}
	
	// In GameManager Only
	private void OnCloseResult()
	{
		// Resets the record badge before the manager shows the menu.
		m_uiNewRecord.SetButtonManualState(TOUCH_STATE.TS_NONE);
		m_csGameManager.ShowMenu();
	}

	public void StartMission(ArrayList alMissionList, int nHeartNum)
	{
		m_uiAchiveGift.SetAlpha(0.0f);
		
		// The mission panel is shown only in PLAY, but the icons are set in every state. List
		// entries must be boxed ints and are used as icon indexes.
		if(m_csGameManager.m_eGameState == GAME_STATE.PLAY)
		{
			SetActiveUI(m_objMission, true, true);
		}
		
		for(int ii = 0; ii < alMissionList.Count; ++ii)
		{
			int nMissionIndex = (int)alMissionList[ii];
			
			m_oaStep[ii].SetUseStatus(false);
			m_oaStep[ii].SetTexture(TEXTURE_STATE.nouse, m_texMissionIcon[nMissionIndex]);
		}
		
		string strHeartNum = "+" + nHeartNum.ToString();
		m_sptHeartNum.SetText(strHeartNum);

		m_csSoundManager.PlaySound(Define.SOUND_MISSION_START);
	}
	
	public void StepMission(int nStepNum, int nStepKind, bool isResult)
	{
		// Success uses icon kind + 3 and failure uses kind + 6; for example, kind 1 gives 4 or 7.
		int nMissionIndex = nStepKind + (isResult ? 3 : 6);
		
		m_oaStep[nStepNum].SetUseStatus(false);
		m_oaStep[nStepNum].SetTexture(TEXTURE_STATE.nouse, m_texMissionIcon[nMissionIndex]);

		// Failure ends the mission at once. Success on step 4 ends it as complete. Either way, the
		// panel closes 2 s later through EndMission.
		if(isResult == false)
		{
			m_csSoundManager.PlaySound(Define.SOUND_MISSION_FAIL);

			m_csGameManager.EndMission(false);
			Invoke("EndMission", 2.0f);
		}
		else if(nStepNum == 4)
		{
			m_csSoundManager.PlaySound(Define.SOUND_NEWRECORD);

			m_csGameManager.EndMission(true);
			Invoke("EndMission", 2.0f);
		}
		else
		{
			m_csSoundManager.PlaySound(Define.SOUND_MISSION_OK);
		}
	}
	
	/// <summary>
	/// Also called at the start of AchiveEffectShow, so an achievement flash closes the mission
	/// panel.
	/// </summary>
	public void EndMission()
	{
		GiftDisplay();
		SetActiveUI(m_objMission, false, true);
	}

	public void SetKeyInput(bool isKick, bool isKnee, bool isHeading)
	{
		// UI만 동기화될 수 있다.
		if(isKick)
		{
			// Only the first true flag in the order kick, knee, heading is highlighted. KeyClear
			// runs after 0.12 s even when no flag is set.
			m_uiControl[0].SetButtonManualState(TOUCH_STATE.TS_TEX1);
		}
		else if(isKnee)
		{
			m_uiControl[1].SetButtonManualState(TOUCH_STATE.TS_TEX1);
		}
		else if(isHeading)
		{
			m_uiControl[2].SetButtonManualState(TOUCH_STATE.TS_TEX1);
		}
		
		Invoke("KeyClear", 0.12f);
	}

	private void KeyClear()
	{
		m_uiControl[0].SetButtonManualState(TOUCH_STATE.TS_NONE);
		m_uiControl[1].SetButtonManualState(TOUCH_STATE.TS_NONE);
		m_uiControl[2].SetButtonManualState(TOUCH_STATE.TS_NONE);
	}

	public void SetButtonInput(bool isLeft, bool isRight)
	{
		// Left and right show TS_TEX1 while held and TS_TEX0 otherwise.
		m_uiControl[3].SetButtonManualState(isLeft ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
		m_uiControl[4].SetButtonManualState(isRight ? TOUCH_STATE.TS_TEX1 : TOUCH_STATE.TS_TEX0);
	}

	private void OnTutorial(object value)
	{
		// Unlike the other handlers, this one does not check m_csGameManager for null. 0 and 1
		// start that tutorial, and 2 returns to the menu.
		m_csSoundManager.PlaySound(Define.SOUND_BUTTON);
		
		string[] strSplit = value.ToString().Split(new char[]{'.'});
		int nSelectMenu = System.Convert.ToInt32(strSplit[0]);
		
		switch(nSelectMenu)
		{
		case 0: 
		case 1: 
		{
			m_nTutKind = nSelectMenu;
			m_csGameManager.RunTutorial(nSelectMenu);
			m_sptNotice.SetText(Define.STRING_LOADING);
		}
		break;
			
		case 2: 
			{
				UIEvent(GAME_STATE.TUTORIALMENU, GAME_STATE.MENU);
			}
			break;


		}
	}

	// TUT
	public void HelpIndex(int nHelpIndex)
	{
		// Shows the tip through the hover texture in state TS_TEX1, with nHelpIndex used as an
		// index into m_texGameTip.
		m_uiGameTip.SetUseStatus(true);
		m_uiGameTip.SetTexture(TEXTURE_STATE.hover, m_texGameTip[nHelpIndex]);
		m_uiGameTip.SetButtonManualState(TOUCH_STATE.TS_TEX1);
		m_sptNotice.SetText(Define.STRING_CONTINUE);
	}

	// TUT
	public void ExitTutorial()
	{
		// The manager leaves the tutorial before the tip and the combo are cleared.
		m_csGameManager.ExitTutorial();
		
		ClearGameTip();
	}
	
	// TUT
	public void ClearGameTip()
	{
		// Resets the tip button to TS_TEX0, clears the notice and hides the combo.
		m_uiGameTip.SetUseStatus(false);
		m_uiGameTip.SetButtonManualState(TOUCH_STATE.TS_TEX0);
		m_sptNotice.SetText(string.Empty);
		SetActiveUI(m_objCombo, false, true);
	}

	// TUT
	public void NextGameTip()
	{
		// Hides the tip and notice but keeps the tip's button state, unlike ClearGameTip.
		m_csGameManager.NextGameTip();
		
		m_uiGameTip.SetUseStatus(false);
		m_sptNotice.SetText(string.Empty);
	}

	// TUT
	public void TutorialPlay()
	{
		m_sptNotice.SetText(string.Empty);
	}

	/// <summary>
	/// Shows the loading text while true and clears it otherwise.
	/// </summary>
	public void LoadingData(bool isLoading)
	{
		if(isLoading)
		{
			m_sptNotice.SetText(Define.STRING_LOADING);
		}
		else
		{
			m_sptNotice.SetText(string.Empty);
		}
	}
}
