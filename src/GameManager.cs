/*
 * Runs a ball-juggling game: on each physics step it measures the ball against the character,
 * places the shadow, applies wind and height-dependent drag, reads keys and on-screen buttons,
 * moves the character and switches its animations. A kick, knee or heading press predicts where
 * the ball will be and toggles the body colliders, so that only a well-timed touch reaches the
 * contact colliders. BodyContact then scores the touch, tracks combos and advances the current
 * mission. Each ground touch costs a heart, and at zero hearts EndGame is invoked. Menu, shop,
 * option, online and tutorial entries reset the scene and push the state to UIMain.
 * GetPlayData/SetPlayData and SendPlayData/SetOtherPlayData carry snapshots for replay and for the
 * opponent.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class GameManager : MonoBehaviour
{
	//////////////////////////////////////
	// Unity
	// 에디터에서 설정해 줄 객체
	public Transform m_trsBall;			// 공 Transform
	public Transform m_trsMainChar; 	// 캐릭터의 Transform
	public Transform m_trsCharDummy;	// 캐릭터의 더미
	public ObjAnimation m_clsMainCharAni;// 캐릭터 에니메이션 설정
	public Renderer m_renderFootBallPos; 		// 공이 어딘가로 이동 할 Sphere 렌더러
	public Transform m_trsShadowBallPos;		// 공 그림자
	public GameObject m_objBallArrow;	// 공이 이동할 방향
	public TrailRenderer m_trailRender;	// 공이 이동할때 나오는 꼬리
	public GameObject m_objRealBall;	// 실제 공오브젝트
	public GameObject m_objDummyBall;	// 실제 공의 더미, 물리효과 없이 보여주기 위한 객체
	public Collider [] m_colBody;		// 공을 찰수 있도록 해주는 객체 정보
	public Collider [] m_colBodyT;		// 공을 찰수 있도록 해주는 객체 정보
	public Collider [] m_colContact;	// 공을 찰수 있도록 해주는 객체 정보
	public Material [] m_matBallShadow;	// 그림자 Material
	/// <summary>
	/// Current screen or mode; FixedUpdate branches on it, and each change made here is passed on
	/// to UIMain through SetGameState.
	/// </summary>
	public GAME_STATE m_eGameState;
	/// <summary>
	/// Holds a CActionKind value cast to int: ACTION_START after GameStart until the ball is
	/// launched, ACTION_KICK while the character is ready for input, and the KICK_R/L, KNEE_R/L or
	/// HEADING values while that move's animation runs. Keys and on-screen buttons only trigger
	/// moves in the ACTION_KICK state.
	/// </summary>
	public int m_nActionKind = 0;		// 현재 하고 있는 공 차는 행위
	public float m_fBallWeight = 10f;	// 공의 무게
	public Material [] m_matFootBall;	// 축구공 세트
	public Mesh [] m_meshFootBall;		// 축구공 세트
	public CameraControl m_clsCameraControl;// 카메라 컨트롤 스크립트
	public Material [] m_matColorItem;	// 캐릭터의 색상 변경 Material
	public int m_nAutoKind = 0;			// 자동 Sync 종류
	public Collider m_ColliderGround;	// 물리효과가 적용된 바닥
	public Material m_matTimingSync;	// Sync 표시 Material
	public SkinnedMeshRenderer m_skinRenderChar;	// 캐릭터 렌더러
	public Material[] m_matChar;				// 캐릭터 Material
	public PhysicMaterial[] m_phymatGround;		// 물리효과 Material
	public ObjAnimation[] m_oaTreeAni;			// 바람이 불때 흔들릴 나무들
	public ParticleRenderer m_partWindRender;	// 바람효과
	public ObjAnimation m_aniSkyBox;			// Sky
	public float m_fRotSpeed = 0.12f;			// 방향 변환 스피드
	public float m_fAutoTargetHigh = 30f;		// kick Auto의 목표 지점
	public float m_fBestTime = 0.35f;			// 다른 스테이지를 위해 이동할때 적용할 기본값
	
	public Material [] m_matOtherChar;			// 상대방 캐릭터의 Material
	public GameObject m_objOtherPlay;			// 상대방의 객체
	public Transform m_trsOtherBall;			// 상대방의 공객체 Transform
	public Transform m_trsOtherChar;			// 상대방의 캐릭터객체 Transform
	public ObjAnimation m_clsOtherCharAni;	// 상대방의 에니메이션 클래스
	public GameObject m_objOtherBall;			// 상대방의 공객체
	public SkinnedMeshRenderer m_skinOtherChar;	// 상대방 캐릭터 렌더러
	public Material [] m_matOtherColorItem;		// 상대방 색상 설정
	public bool m_isPlayTutorial = false;		// 튜토리얼 설명을 할때true, 플레이 되는 동안은 false

	// Private Var
	private float m_fMoveDistance;				// 이동 데이터
	/// <summary>
	/// Together with m_isBodyContact this caches the last pair passed to BodyCollinder, which
	/// returns early when both match; both start true, so the (false, true) call in Start really
	/// writes the colliders.
	/// </summary>
	private bool m_isBodyCollinder = true;		// 공이 캐릭터와 충돌이 발생됐는지
	private bool m_isBodyContact = true;		// 공이 캐릭터와 충돌이 발생됐는지		
	private CSoundManager m_csSoundManager;
	private CInputManager m_clsInputManager;
	private UIMain m_clsUIManager;
	private TutorialManager m_csTutorialMgr;
	private SavePlayControl m_csSavePlayControl;
	private float m_fActionTime = 0f;			// 터치 시간
	
	/// <summary>
	/// Hearts left: GameStart sets 5, each GroundTouch removes one (never below 0), and combo steps
	/// and completed missions add some back, up to Define.MAX_HEART.
	/// </summary>
	private int m_nHeartNum = 0;				// 생명 수
	private int m_nPoint = 0;					// 현재 점수
	private Vector3 m_v3CalcDir = Vector3.zero;		// KickSync시 계산된 방향
	private float m_fCalcAccelation = 0;			// KickSync시 계산된 가속값
	private bool m_isOldMove = false;				// 이동 체크
	private float m_fBallHigh;					// 캐릭터의 가슴과 공의 높이
	private float m_fBallLen;					// 공과 캐릭터의 거리
	private int m_nLobbyCount = 0;				// Lobby 화면 에니메이션을 위한 에니메이션 준비
	/// <summary>
	/// Number of consecutive scored touches that alternated between move kinds; a repeated kind or
	/// any ground touch resets it to 0.
	/// </summary>
	private int m_nComboCount = 0;				// 콤보 수 체크
	/// <summary>
	/// Kind of the last scored touch as 1 (kick), 3 (knee) or 5 (heading); 0 after a ground touch,
	/// so the next touch cannot extend a combo.
	/// </summary>
	private int m_nOldActionKind;				// 이전 액션 종류
	/// <summary>
	/// Points per category for the result screen: [0] kick, [1] knee, [2] heading, [3] combo bonus;
	/// GameStart clears all entries.
	/// </summary>
	private int[] m_naRecPoint = new int[5];	// 플레이 점수 저장
	private float m_fBallSpeed = 0;				// 충돌 판정 계산을 위한 공속
	private float m_fWindForce = 0;				// 바람세기
	private Vector3 m_v3WindDir = Vector3.zero;	// 바람 방향
	/// <summary>
	/// Shared by two throttles in FixedUpdate: Escape needs more than 0.3 s since the last stamp,
	/// and multiplayer sends need more than 0.05 s. Each of them stamps this same value, so a send
	/// also delays the next Escape handling and the reverse.
	/// </summary>
	private float m_fSendTime = 0f;				// 시간 중복 막기위한 시간 체크
	
	/// <summary>
	/// Up to five mission steps, each 0 (kick), 1 (knee) or 2 (heading), stored as boxed ints; a
	/// non-empty list means a mission is running.
	/// </summary>
	private ArrayList m_alMission = new ArrayList();			// 현재 미션에 적용된 Arraylist
	/// <summary>
	/// One entry of 1 per matched mission step, so its Count is the index of the next step to
	/// match.
	/// </summary>
	private ArrayList m_alMissionResult = new ArrayList();		// 성공여부 Arraylist
	/// <summary>
	/// True while the game-over call to EndGame is pending; blocks a second game-over and GameStart
	/// during that 1.5 s.
	/// </summary>
	private bool m_isEndWait = false;							// 엔드 대기 시간 변수
	private int m_nMissionHeart = 0;							// 미션 보상으로 받는 생명 수
	/// <summary>
	/// Time of the last EndMission; FixedUpdate starts a new mission only more than 3 s after it.
	/// </summary>
	private float m_fEndMissionTime;							// 미션 생성후 일정 시간 동안 생성 활지
	/// <summary>
	/// Start of the current 10 s window in FixedUpdate that gates mission creation and the
	/// resting-ball check.
	/// </summary>
	private float m_fMissionTime;								// 미션 생성 시간
	/// <summary>
	/// Define.KEYINPUT_* bits added by SetKick since the last GetPlayData snapshot, which clears
	/// them.
	/// </summary>
	private uint m_dwKeyInput = 0;								// 키입력 정보
	/// <summary>
	/// Replay marker read by SetPlayData: 1 to 10 is shown as a moving point and 100 replays the
	/// wind; GetPlayData resets it to 0 after each snapshot.
	/// </summary>
	private int m_nMovingPoint = 0;								// 이동포인트 시점
	/// <summary>
	/// Ball distance from the previous FixedUpdate; CharControl compares it with the current one to
	/// choose forward or backward walk animations.
	/// </summary>
	private float m_fOldBallLen = 0f;							// 이전 공과 캐릭터의 거리 정보
	private float m_fScreamTime = 0f;							// girl Scream 은 여기서 체크

	/// <summary>
	/// Time of the last crash sound; BodyCrash waits more than 1 s before playing another.
	/// </summary>
	private float m_fCrashTime = 0f;							// 혹시라도 여러번 Crash로 발행되지 않도록 여기서 체크
	private int m_nBallEffect = 0;								// 공의 이팩트 연출 정보

	/// <summary>
	/// One-shot sound ids for replay snapshots, -1 meaning none; set when a sound plays and reset
	/// to -1 by GetPlayData.
	/// </summary>
	private int m_nGirlSound = -1;								// girl 사운드 
	private int m_nEffetSound = -1;								// 효과음 사운드
	private float m_fEffectVolumn = 1f;							// 효과음 사운드 볼륨
	/// <summary>
	/// Set from the guide option; when false TimingSync returns at once and leaves the highlight
	/// colour as it was.
	/// </summary>
	private bool m_isBallEffect = true;							// 공 가이드 설정

	/// <summary>
	/// Set by OtherPlaySetting and cleared by EndGame, EndMatchPlay and LeaveRoom; FixedUpdate only
	/// sends play data while it is true.
	/// </summary>
	private bool m_isMultiPlay = false;							// 멀티 플레이시 OnControlNone가 체크되는지 여부
	private bool m_isMoveLeft = false;							// 이동키 체크
	private bool m_isMoveRight = false;							// 이동키 체크
	
	/// <summary>
	/// Whether a move key was held on the previous GetMoveData call, so the first held step can
	/// stamp m_fClickDownTime.
	/// </summary>
	private bool m_isClickMove;									// 이동키의 Down Up 변경체크
	private float m_fClickDownTime;								// 조이스틱시 이동을 원하는 만큼 이동시키기 위한 연계값
	/// <summary>
	/// Last move-key state from GetMoveData; GetPlayData records it as the move kind of each
	/// snapshot.
	/// </summary>
	private bool m_isKeyLeft;									// (좌, 우) 방향 전환시 뒤돌시 연계값이 충돌남으로 설정
	private bool m_isKeyRight;
	
	/// <summary>
	/// Finds the sound, input, UI, tutorial and replay-save managers by object name and caches
	/// their components; a missing object only skips its own lookup. Later methods call the cached
	/// sound and UI managers directly, so those objects must exist in the scene. All sound is
	/// stopped here before the menu or tutorial starts, and TutorialManager receives this instance
	/// through Init.
	/// </summary>
	private void Awake()
	{
		// 전체 사운드 설정은 없는 상태, 저레벨에서 사운드 부분은 무조건 멈춘다.
		GameObject objSoundManager = GameObject.Find("SoundManager");
		if (objSoundManager)
		{
			m_csSoundManager = objSoundManager.GetComponent<CSoundManager>();
			if (m_csSoundManager)
			{
				m_csSoundManager.StopAllSound();
				m_csSoundManager.StopBGM();
			}
		}

		GameObject objInputManager = GameObject.Find("InputManager");
		if (objInputManager)
		{
			m_clsInputManager = objInputManager.GetComponent<CInputManager>();
			m_clsInputManager.SetUIList();
		}

		GameObject objUIMain = GameObject.Find("UIMain");
		if (objUIMain)
		{
			m_clsUIManager = objUIMain.GetComponent<UIMain>();
		}

		GameObject objTutorialManager = GameObject.Find("TutorialManager");
		if (objTutorialManager)
		{
			m_csTutorialMgr = objTutorialManager.GetComponent<TutorialManager>();
			m_csTutorialMgr.Init(this);
		}

		GameObject objSavePlayControl = GameObject.Find("SavePlayControl");
		if (objSavePlayControl)
		{
			m_csSavePlayControl = objSavePlayControl.GetComponent<SavePlayControl>();
		}

		// Wind particles stay off until WindStart or a replayed wind enables them.
		m_partWindRender.enabled = false;
	}

	/// <summary>
	/// Applies the saved options (guide, camera, shoes, ball, colours) and then picks the first
	/// state: option 10 equal to 0 starts the tutorial with the banner hidden, any other value
	/// opens the menu with the banner shown. The opponent object stays hidden until a match sets it
	/// up.
	/// </summary>
	private void Start()
	{
		if (CXMLManager.IsSignedIn())
		{
			string strSavClubName = CXMLManager.GetLocalPlayerInfo();
			// Keeps at most the first 10 characters of the signed-in name; a 14-character name,
			// for example, is cut to its first 10 before being stored as the registration id.
			m_clsUIManager.m_strRegID = strSavClubName.Substring(0, (strSavClubName.Length > 10 ? 10 : strSavClubName.Length));
			CXMLManager.SetRegID(m_clsUIManager.m_strRegID);
		}

		// The real ball is shown and the dummy hidden here; LobbyWaiting below swaps them back for
		// the menu.
		m_objRealBall.SetActive(true);
		m_objDummyBall.SetActive(false);
		
		// Body colliders off and contact colliders on; this differs from the cached true/true
		// pair, so BodyCollinder does write every collider.
		BodyCollinder(false, true);

		SetGuide(); // 가이드 설정
		CameraModeChange();	// 카메라 설정
		int nShoesKind = CXMLManager.GetOptionData(Define.OPTIONTYPE_SHOESKIND);	// 신발 설정
		ShoesChange(nShoesKind);

		int nFootBallKind = CXMLManager.GetOptionData(Define.OPTIONTYPE_BALLKIND);	// 서브사커 설정
		BallChange(nFootBallKind);
		m_clsUIManager.Init();
		m_clsUIManager.SetGameManager(this);
		
		/// 여기에 설정파일 읽어서 메뉴로 갈지, 튜토리얼로 갈지 계속 입력으로 갈지를 체크한다.
		int nTutorialKind = CXMLManager.GetOptionData(10);
		if (nTutorialKind == 0)
		{
			m_eGameState = GAME_STATE.TUTORIAL;
			m_csTutorialMgr.RunTutorial(0);
			TutorialStart();
			CXMLManager.HideBanner();
		}
		else
		{
			m_eGameState = GAME_STATE.MENU;
			CXMLManager.ShowBanner(); // 배너광고 하단에 표시
		}
		m_clsUIManager.SetGameState(m_eGameState);
		// -1 makes LobbyWaiting reset the shown ball and the character's facing on this first call
		// before its one-second loop begins.
		m_nLobbyCount = -1;
		LobbyWaiting();

		m_aniSkyBox.Start("Rotation", string.Empty, true, -0.99f);
		// The ball's rigidbody sleeps until GameStart wakes it.
		m_trsBall.rigidbody.Sleep();

		// 500원에 대한 색상 설정
		SetColorItem(Define.COLOR_SHIRTS, CXMLManager.GetItemColor(Define.COLOR_SHIRTS));
		SetColorItem(Define.COLOR_PANTS, CXMLManager.GetItemColor(Define.COLOR_PANTS));
		SetColorItem(Define.COLOR_HAIR, CXMLManager.GetItemColor(Define.COLOR_HAIR));
		
		Global.SetActiveRecursively(m_objOtherPlay, false);
	}

	/// <summary>
	/// Runs once per physics step. It handles Escape, measures ball against character and places
	/// the shadow. Outside the tutorial it then applies ball physics, the periodic rules, movement,
	/// animation and network sending, in that order. The distance is stored last, so the next step
	/// can tell whether the ball came closer.
	/// </summary>
	private void FixedUpdate()
	{
		// Escape 키 입력 처리
		bool isDown = Input.GetKeyUp(KeyCode.Escape);
		if (isDown)
		{
			// Escape is handled at most once per 0.3 s: MENU quits, the shop, option, online and
			// tutorial-menu screens return to the main menu, and any other state opens the menu.
			float fProcTime = Time.time - m_fSendTime;
			if (fProcTime > 0.3f)
			{
				if (m_eGameState == GAME_STATE.MENU)
				{
					OnExit();
				}
				else if (m_eGameState == GAME_STATE.SHOP || m_eGameState == GAME_STATE.OPTION || m_eGameState == GAME_STATE.ONLINE
					|| m_eGameState == GAME_STATE.TUTORIALMENU)
				{
					m_clsUIManager.GoMainMenu();
				}
				else
				{
					ShowMenu(); // 메뉴 창 보여주기
				}
				// 도배 입력에 대한 방어 처리
				m_fSendTime = Time.time;
			}
		}

		// m_fBallLen is the horizontal (XZ) distance and m_fBallHigh the absolute vertical gap; a
		// ball at (3, 60, 4) and the character at (0, -2, 0) give 5 and 62.
		Vector3 v3CheckBall = m_trsBall.position;
		v3CheckBall.y = 0f;
		Vector3 v3CheckChar = m_trsMainChar.position;
		v3CheckChar.y = 0f;

		Vector3 v3CheckBallHigh = m_trsBall.position;
		v3CheckBallHigh.x = 0f;
		v3CheckBallHigh.z = 0f;
		Vector3 v3CheckCharHigh = m_trsMainChar.position;
		v3CheckCharHigh.x = 0f;
		v3CheckCharHigh.z = 0f;

		m_fBallLen = (v3CheckBall - v3CheckChar).magnitude;
		m_fBallHigh = (v3CheckBallHigh - v3CheckCharHigh).magnitude;
		
		float fDeltaTime = Time.fixedDeltaTime;
		
		// 그림자 위치 설정
		ShadowPos(m_fBallLen, m_fBallHigh);
			
		// Tutorial
		if (m_eGameState == GAME_STATE.TUTORIAL)
		{
			// In the tutorial the step ends right after the shadow update: no wind, drag,
			// missions, input, animation or sending.
			return;
		}
		
		SetBallPhysics();

		if (m_eGameState == GAME_STATE.PLAY)
		{
			// Once per 10 s window: with 1 to 3 hearts, no mission, and more than 3 s since the
			// last one ended, a mission always starts. Otherwise a 20 % roll (values 0 to 19 of 0
			// to 99) starts one if hearts are below the maximum. The same window also checks for a
			// resting ball.
			if (Time.time - m_fMissionTime > 10f)
			{
				int nRand = UnityEngine.Random.Range(0, 100);	// 100면 체크
				if (m_nHeartNum < 4 && m_nHeartNum > 0 && m_alMission.Count == 0 
					&& Time.time - m_fEndMissionTime > 3f)
				{
					CreateMission();
				}
				else if (nRand < 20 && m_nHeartNum < Define.MAX_HEART && m_nHeartNum > 0 && m_alMission.Count == 0 
					&& Time.time - m_fEndMissionTime > 3f)					// 20% 확률
				{
					CreateMission();
				}
				// A ball that has stopped below height 2.7 counts as a ground touch and costs a
				// heart; this check only runs at the end of each window.
				if (m_trsBall.rigidbody.velocity.magnitude < Define.FLOAT_ZERO) // 공이 정지되었는지 확인한다.
				{
					if (m_trsBall.position.y < 2.7f)
					{
						GroundTouch();
					}
				}
				// The window restarts whether or not a mission was created.
				m_fMissionTime = Time.time;
			}
			
			CharControl(m_fBallLen, m_fBallHigh, fDeltaTime);
		}

		// 캐릭터 에니메이션 처리
		CharAni(m_fBallLen, m_fBallHigh, fDeltaTime);
		
		// 상대와 플레이할 경우에 한해서 데이터를 보낸다.
		if (Global.IsActive(m_objOtherPlay) && m_eGameState == GAME_STATE.PLAY && m_isMultiPlay)
		{
			// While a match is active, this sends at most one snapshot per 0.05 s, about 20 per
			// second.
			float fProcTime = Time.time - m_fSendTime;
			if (fProcTime > (1f / 20f))
			{
				SendPlayData();
				m_fSendTime = Time.time;
			}
		}
		
		// Saved after CharControl has used the old value, so the next step compares against this
		// distance.
		m_fOldBallLen = m_fBallLen;
	}

	/// <summary>
	/// Runs on each non-tutorial physics step. Wind adds its force while m_fWindForce is positive.
	/// Above height 3 the ball gets an extra force of gravity times m_fBallWeight (default 10), on
	/// top of any built-in gravity, and drag is kept very low. At or below 3, drag and angular drag
	/// are both 1, which slows a rolling ball quickly.
	/// </summary>
	private void SetBallPhysics()
	{
		if (m_fWindForce > Define.FLOAT_ZERO)
		{
			m_trsBall.rigidbody.AddForce(m_v3WindDir * m_fWindForce);
		}
		// 물리공식 적용
		if (m_trsBall.position.y > 3f)
		{
			m_trsBall.rigidbody.AddForce(Physics.gravity * m_fBallWeight);
			m_trsBall.rigidbody.drag = 0.05f;
			m_trsBall.rigidbody.angularDrag = 0.001f;
		}
		else
		{
			m_trsBall.rigidbody.drag = 1f;
			m_trsBall.rigidbody.angularDrag = 1f;
		}
	}

	// 캐릭터 컨트롤
	private void CharControl(float fBallLen, float fBallHigh, float fDeltaTime)
	{
		// The predicted move direction and speed are cleared first, so any ball prediction made
		// before the next full pass treats the character as standing still.
		m_v3CalcDir = Vector3.zero;
		m_fCalcAccelation = 0f;
		
		///////////////////////
		// 공이 이동되는 동안은 Input을 사용할 수 없다.
		if (m_clsMainCharAni.IsPlaying("Start"))
		{
			// Input and movement wait until the opening animation has finished.
			return;
		}

		//////////////////////////////
		// 발차기 에니메이션이 시작한다.
		if (m_nActionKind == (int)CActionKind.ACTION_START)
		{
			// Runs on the first step after 'Start' stops. Switching to ACTION_KICK keeps this
			// branch from launching the ball a second time, and 'StartEnd' leads into the looping
			// 'UpIdle'.
			StartBall();	// 공이 날아간다
			m_nActionKind = (int)CActionKind.ACTION_KICK;
			// Idle 기본상태로 변경
			m_clsMainCharAni.Start("StartEnd", string.Empty, false, 1f, "UpIdle", true, 1f);

			return;
		}

		////////////////////////
		// KeyBoard 또는 Input Manager를 통해 입력한 값으로 체크
		bool isKick =false;
		bool isKnee = false;
		bool isHeading = false;
		// Keys A, S and D map to kick, knee and heading and are only read when ready; a held key
		// fires again once the action kind is back at ACTION_KICK. SetKick below runs on every
		// step even without a key, so its last branch can restore the ready state and the body
		// colliders when an idle animation plays again.
		if (m_nActionKind == (int)CActionKind.ACTION_KICK)
		{
			isKick = Input.GetKey(KeyCode.A);
			isKnee = Input.GetKey(KeyCode.S);
			isHeading = Input.GetKey(KeyCode.D);
			if (isKick || isKnee || isHeading)
			{
				m_clsUIManager.SetKeyInput(isKick, isKnee, isHeading);
			}
		}
		
		// 환경 체크
		SetKick(isKick, isKnee, isHeading);
		
		// TimingSync의 위치 정보
		TimingSync(fBallLen);

		// Horizontal positions taken before moving; the facing rotation at the end uses these
		// pre-move positions.
		Vector3 v3CheckBall = m_trsBall.position;
		v3CheckBall.y = 0f;
		Vector3 v3CheckChar = m_trsMainChar.position;
		v3CheckChar.y = 0f;
		
		// 이동 설정
		Vector2 v2MoveDir = Vector2.zero;
		float fAccelation = 0f;
		bool isMoving = GetMoveData(ref v2MoveDir, ref fAccelation);
		
		// 새로운 방향성을 설정
		v2MoveDir = v2MoveDir.normalized;
		m_v3CalcDir = new Vector3(v2MoveDir.x, 0f, v2MoveDir.y);
		m_fCalcAccelation = fAccelation;
		
		if (isMoving)
		{
			Vector3 v3MoveDir = new Vector3(v2MoveDir.x, 0f, v2MoveDir.y);
			// The step is applied once per physics step without scaling by delta time; an
			// acceleration of 2 moves the character 2 units on every step.
			Vector3 v3CalcPos = m_trsMainChar.position + (v3MoveDir * fAccelation);
			bool isMove = true;
			// Only targets at 550 or beyond on x or z are checked against scenery; inside that
			// square every step is allowed.
			if (System.Math.Abs(v3CalcPos.x) >= 550f || System.Math.Abs(v3CalcPos.z) >= 550f)
			{
				isMove = CheckMovePos(v3CalcPos);
			}
			if (isMove)
			{
				m_trsMainChar.position += (v3MoveDir * fAccelation);
			}
			// Height is forced to -2 after every move, keeping the character on the ground plane.
			Vector3 v3SetPos = m_trsMainChar.position;
			v3SetPos.y = -2;
			m_trsMainChar.position = v3SetPos;
		}

		// 에니메이션
		if (fAccelation > 0.1f && m_nActionKind == (int)CActionKind.ACTION_KICK)
		{
			// Walk animations need a speed above 0.1 and the ready state. A shrinking ball
			// distance picks a front walk, otherwise a back walk, and a vertical gap above 100
			// picks the 'Up' variant. Playback speed is the move speed plus 0.5, so a speed of 1.5
			// plays at 2.
			if (m_fOldBallLen > fBallLen)
			{
				if (fBallHigh > 100f)
				{
					m_clsMainCharAni.Start("WalkFron_Up", string.Empty, true, 0f);
				}
				else
				{
					m_clsMainCharAni.Start("WalkFront_Down", string.Empty, true, 0f);
				}
			}
			else
			{
				if (fBallHigh > 100f)
				{
					m_clsMainCharAni.Start("WalkBack_Up", string.Empty, true, 0f);
				}
				else
				{
					m_clsMainCharAni.Start("WalkBack_Down", string.Empty, true, 0f);
				}
			}
			m_clsMainCharAni.SetAniSpeed(fAccelation + 0.5f);
		}
		else if (m_isOldMove && !isMoving && m_nActionKind == (int)CActionKind.ACTION_KICK)
		{
			// Idle restarts only on the step where movement stops, not on every standing step.
			m_clsMainCharAni.Start("Idle", string.Empty, true, 1f);
		}
		
		////////////////////////////////////////////
		// 캐릭터가 공을 바라보는 방향 조정
		Quaternion qRot = Quaternion.LookRotation(v3CheckBall - v3CheckChar, m_trsMainChar.up);
		m_trsMainChar.rotation = Quaternion.Slerp(m_trsMainChar.rotation, qRot, m_fRotSpeed);
		
		// 이동 유무 설정
		m_isOldMove = isMoving;
	}

	// 캐릭터 에니메이션 처리
	private void CharAni(float fBallLen, float fBallHigh, float fDeltaTime)
	{
		// 캐릭터 에니메이션
		float fSpeed = m_trsBall.rigidbody.velocity.magnitude;
		// Only idle states are adjusted, so kick, knee and heading animations play out. With the
		// vertical gap: UpIdle drops through UpDownIdle to DownIdle once a falling ball is within
		// 100; Idle rises to UpIdle when a rising ball is above 90; DownIdle is forced within 20;
		// and DownStop plays within 10 when the ball is slower than 10. The checks run one after
		// another, so a later one can override an animation started by an earlier one in the same
		// step.
		if (m_clsMainCharAni.IsPlaying("Idle")
			|| m_clsMainCharAni.IsPlaying("UpIdle") || m_clsMainCharAni.IsPlaying("DownIdle"))
		{
			Vector3 v3CheckBallHigh = m_trsBall.rigidbody.velocity.normalized;
			// UpDown
			if (fBallHigh <= 100f && v3CheckBallHigh.y < 0 && m_clsMainCharAni.IsPlaying("UpIdle"))
			{
				m_clsMainCharAni.Start("UpDownIdle", string.Empty, false, 1f, "DownIdle", true, 1f);
			}
			// UP
			if (fBallHigh > 90f && v3CheckBallHigh.y > 0 && m_clsMainCharAni.IsPlaying("Idle"))
			{
				m_clsMainCharAni.Start("UpIdle", string.Empty, true, 1f);
			}
			// DownIdle
			if (fBallHigh <= 20f && !m_clsMainCharAni.IsPlaying("DownIdle"))
			{
				m_clsMainCharAni.Start("DownIdle", string.Empty, true, 1f);
			}
			// DownStop
			if (fBallHigh <= 10f && fSpeed < 10f && m_clsMainCharAni.IsPlaying("DownIdle"))
			{
				m_clsMainCharAni.Start("DownStop", string.Empty, true, 0.5f);
			}
		}
	}

	/// <summary>
	/// Public so on-screen buttons and TestCodeKickSync trigger the same moves as the keys. When
	/// several are pressed, kick wins over knee and knee over heading. Kick and knee choose right
	/// on an even roll of 0 to 99 and left otherwise, start a one-shot animation at speed 0.7 that
	/// returns to UpIdle, and call CheckPrevJudge to set the body colliders for the predicted ball.
	/// With nothing pressed, an idle animation restores ACTION_KICK and enables all colliders.
	/// </summary>
	public void SetKick(bool isKick, bool isKnee, bool isHeading)
	{
		if (isKick || isKnee || isHeading)
		{
			m_fActionTime = Time.time;
		}
		
		if (isKick)
		{
			bool isRight = (UnityEngine.Random.Range(0, 100) % 2 == 0 ? true : false);
			m_clsMainCharAni.Start((isRight ? "RKick" : "LKick"), string.Empty, false, 0.7f, "UpIdle", true, 1f);
			m_nActionKind = isRight ? (int)CActionKind.ACTION_KICK_R : (int)CActionKind.ACTION_KICK_L;
			CheckPrevJudge(m_nActionKind);
			if (m_fMoveDistance > 20f)
			{
				m_fMoveDistance = 0f;
				m_csSoundManager.PlaySound(Define.SOUND_GIRLPOWER);
				m_nGirlSound = Define.SOUND_GIRLPOWER;
			}
			// Adds the key bit for the next replay snapshot; GetPlayData clears these bits.
			m_dwKeyInput += Define.KEYINPUT_KICK;
		}
		else if (isKnee)
		{
			bool isRight = (UnityEngine.Random.Range(0, 100) % 2 == 0 ? true : false);
			m_clsMainCharAni.Start((isRight ? "RKnee" : "LKnee"), string.Empty, false, 0.7f, "UpIdle", true, 1f);
			m_nActionKind = isRight ? (int)CActionKind.ACTION_KNEE_R : (int)CActionKind.ACTION_KNEE_L;
			CheckPrevJudge(m_nActionKind);
			m_dwKeyInput += Define.KEYINPUT_KNEE;
		}
		else if (isHeading)
		{
			m_clsMainCharAni.Start("Heading", string.Empty, false, 0.7f, "UpIdle", true, 1f);
			m_nActionKind = (int)CActionKind.ACTION_HEADING;
			CheckPrevJudge(m_nActionKind);
			m_dwKeyInput += Define.KEYINPUT_HEADING;
		}
		else if (m_clsMainCharAni.IsPlaying("Idle")
			|| m_clsMainCharAni.IsPlaying("UpIdle") || m_clsMainCharAni.IsPlaying("DownIdle"))
		{
			m_clsMainCharAni.SetAniSpeed(1f);
			m_nActionKind = (int)CActionKind.ACTION_KICK;	// 공을 찰 수 없는 상태
			BodyCollinder(true, true);
		}
	}

	/// <summary>
	/// isEnable switches the body colliders in both m_colBody and m_colBodyT, and isContact
	/// switches the contact colliders. Thanks to the cached pair, repeated calls with unchanged
	/// values return at once, which matters because SetKick calls this on many ready steps.
	/// </summary>
	private void BodyCollinder(bool isEnable, bool isContact)
	{
		if (m_isBodyCollinder == isEnable && m_isBodyContact == isContact)
		{
			return;
		}

		for (int i = 0; i < m_colContact.Length; ++i)
		{
			m_colContact[i].enabled = isContact;
		}
		for (int i = 0; i < m_colBody.Length; ++i)
		{
			m_colBody[i].enabled = isEnable;
		}
		for (int i = 0; i < m_colBodyT.Length; ++i)
		{
			m_colBodyT[i].enabled = isEnable;
		}
		m_isBodyCollinder = isEnable;
		m_isBodyContact = isContact;
	}

	// 그림자의 색상, 위치, 거리 설정
	private void ShadowPos(float fBallLen, float fBallHigh)
	{
		// 공과의 체크된 거리에 의해 색상 변경
		if (fBallLen <= Define.KICK_MAXDISTANCE && fBallLen >= Define.KICK_MINDISTANCE)
		{
			// Bands are tested in the order kick, knee, heading, so where ranges overlap the
			// earlier band decides the colour; outside all bands material 0 is used.
			m_renderFootBallPos.sharedMaterial = m_matBallShadow[1];
		}
		else if (fBallLen <= Define.KNEE_MAXDISTANCE && fBallLen >= Define.KNEE_MINDISTANCE)
		{
			m_renderFootBallPos.sharedMaterial = m_matBallShadow[2];
		}
		else if (fBallLen <= Define.HEADING_MAXDISTANCE && fBallLen >= Define.HEADING_MINDISTANCE)
		{
			m_renderFootBallPos.sharedMaterial = m_matBallShadow[3];
		}
		else
		{
			m_renderFootBallPos.sharedMaterial = m_matBallShadow[0];
		}

		// The shadow sits at a fixed height of -2.4 under whichever ball is visible; under the
		// dummy ball it always uses material 0.
		Vector3 v3SetPos = Vector3.zero;
		if (Global.IsActive(m_objRealBall))
		{
			v3SetPos = m_trsBall.position;
			v3SetPos.y = -2.4f;
		}
		else
		{
			v3SetPos = m_objDummyBall.transform.position;
			v3SetPos.y = -2.4f;
			m_renderFootBallPos.sharedMaterial = m_matBallShadow[0];
		}
		m_trsShadowBallPos.localPosition = v3SetPos;
	}

	// 몸 충돌체 Contact
	public void BodyContact(string strBodyName, int nKind)
	{
		// Called when a body part touches the ball. A touch counts only if its kind matches the
		// current action, that part's animation is playing, and the ball is falling faster than 1.
		// CheckJudge then supplies force, direction and spin and reports whether the touch was
		// good. Scoring is kick 1, knee 2, heading 3, with kind codes 1, 3 and 5 kept for the
		// combo check.
		int nGetPoint = 0;
		int nNowActionKind = 0;
		if (nKind == m_nActionKind && m_clsMainCharAni.IsPlaying(strBodyName))
		{
			Vector3 v3CheckBall = m_trsBall.rigidbody.velocity.normalized;
			if (v3CheckBall.y < Define.MFLOAT_ZERO)
			{
				// 정지되는 부분 체크
				if (m_trsBall.rigidbody.velocity.magnitude > 1)
				{
					float fForce = 0.15f;
					Vector3 v3ForceDir = new Vector3(0f, 1f, 0f);
					Vector3 v3TorquePos = new Vector3(0f, 0f, 0f);
					// Defaults are force 0.15 straight up with no spin; CheckJudge may rewrite all
					// three through ref.
					bool isCollinderSetting = CheckJudge(nKind, ref fForce, ref v3ForceDir, ref v3TorquePos);

					// ball 힘 설정
					m_trsBall.rigidbody.velocity = new Vector3(0f, 0f, 0f);

					// Velocity was cleared just before, so a ball falling at 80 and one falling at
					// 20 leave with the same force.
					Vector3 v3Force = v3ForceDir * Global.KickPower(fForce);
					m_trsBall.rigidbody.AddForce(v3Force);
					m_trsBall.rigidbody.AddRelativeTorque(v3TorquePos);	// 회전값
	
					// After a good touch (true) the body colliders stay off until SetKick sees an
					// idle state again; after a poor one they are switched back on at once.
					BodyCollinder(isCollinderSetting ? false : true, true); // 배운대로 Trigger 값이 들어온 후에 풀리도록 설정
	
					// 인형의 에니메이션을 변경한다.
					byte bSoundKind = Define.SOUND_KICKGOOD;
					switch (m_nActionKind)
					{
						case (int)CActionKind.ACTION_KICK_R:
						case (int)CActionKind.ACTION_KICK_L:
							bSoundKind = isCollinderSetting ? Define.SOUND_KICKGOOD : Define.SOUND_KICKBAD;
							break;
						case (int)CActionKind.ACTION_KNEE_R:		                                                                                                                                          
						case (int)CActionKind.ACTION_KNEE_L:
							bSoundKind = isCollinderSetting ? Define.SOUND_KNEEGOOD : Define.SOUND_KNEEBAD;
							break;
						case (int)CActionKind.ACTION_HEADING:
							bSoundKind = isCollinderSetting ? Define.SOUND_HEADINGGOOD : Define.SOUND_HEADINGBAD;
							break;
					}
					m_csSoundManager.PlaySound(bSoundKind);
					m_nEffetSound = bSoundKind;

					// 미션 상태 체크
					CheckMission(m_nActionKind);
				
					// After the current animation, kicks return to Idle and knees and headings to
					// UpIdle.
					switch (m_nActionKind)
					{
						case (int)CActionKind.ACTION_KICK_R:
						case (int)CActionKind.ACTION_KICK_L:
							m_clsMainCharAni.SetNextAni("Idle", true, 1f);
							break;
						case (int)CActionKind.ACTION_KNEE_R:		                                                                                                                                          
						case (int)CActionKind.ACTION_KNEE_L:
						case (int)CActionKind.ACTION_HEADING:
							m_clsMainCharAni.SetNextAni("UpIdle", true, 1f);
							break;
					}
					if (m_nActionKind == (int)CActionKind.ACTION_KICK_R || m_nActionKind == (int)CActionKind.ACTION_KICK_L)
					{
						nNowActionKind = 1;
						nGetPoint++;	// 1의 점수를 추가
						m_naRecPoint[0]++;
					}
					else if (m_nActionKind == (int)CActionKind.ACTION_KNEE_R || m_nActionKind == (int)CActionKind.ACTION_KNEE_L)
					{
						nNowActionKind = 3;
						nGetPoint += 2;	// 2의 점수를 추가
						m_naRecPoint[1] += 2;
					}
					else
					{
						nNowActionKind = 5;
						nGetPoint += 3;	// 3의 점수를 추가
						m_naRecPoint[2] += 3;
					}
				}
			}
		}

		if (nNowActionKind != 0)
		{
			// A combo step needs a previous scored kind that differs from this one. The bonus is
			// half the combo count rounded up: combo 1 gives 1, 3 gives 2, 4 gives 2, 5 gives 3.
			// Repeating the same kind resets the combo to 0.
			if (m_nOldActionKind != 0 && nNowActionKind != m_nOldActionKind)
			{
				m_nComboCount += 1;
				int nComboPoint = (m_nComboCount / 2) + (m_nComboCount % 2);
				nGetPoint += nComboPoint;	// 콤보에 따른 추가 점수
				m_naRecPoint[3] += nComboPoint;
			}
			else
			{
				m_nComboCount = 0;
			}

			// Every 5th combo step adds a heart while at least one remains. Hearts are capped at
			// 10; on the cap no heart is added, and the points still count.
			if (m_nComboCount > 1 && m_nComboCount % 5 == 0)
			{
				if (m_nHeartNum > 0 && m_nHeartNum < Define.MAX_HEART)
				{
					m_nHeartNum += 1;
					m_clsUIManager.SetHeart(m_nHeartNum, true);
					m_csSoundManager.PlaySound(Define.SOUND_HEARTCREATE);
					m_nEffetSound = Define.SOUND_HEARTCREATE;
				}
			}
			m_clsUIManager.SetComboCount(m_nComboCount);

			// The total adds the base points and any combo bonus from this touch.
			m_nPoint = m_nPoint + nGetPoint; // 점수

			m_clsUIManager.DisplayPoint(m_nPoint);

			m_nOldActionKind = nNowActionKind; // 콤보 체크 변수
		}
	}

	// 몸을 넘어 갔을 경우
	public void BodyCrash(string strTriggerName)
	{
		// Sorts the crossed trigger by its name: 'Head' first, then names containing '3' or '4',
		// then 'Face', then any other. Head and the numbered parts play a bad-touch sound at most
		// once per second. Face screams only above speed 30 and at most every 5 s. Any other part
		// plays the high body sound when the ball is 40 to 110 above and within 23, and restarts
		// the 1 s wait even when it stays silent.
		if (strTriggerName.Contains("Head"))
		{
			if (Time.time - m_fCrashTime > 1f)
			{
				m_csSoundManager.PlaySound(Define.SOUND_HEADINGBAD);
				m_fCrashTime = Time.time;
			}
		}
		else if (strTriggerName.Contains("3") || strTriggerName.Contains("4"))
		{
			if (Time.time - m_fCrashTime > 1f)
			{
				m_csSoundManager.PlaySound(Define.SOUND_KICKBAD);
				m_nGirlSound = Define.SOUND_KICKBAD;
				m_fCrashTime = Time.time;
			}
		}
		else if (strTriggerName.Contains("Face"))
		{
			float fCheckSpeed = m_trsBall.rigidbody.velocity.magnitude;
			if (fCheckSpeed > 30f)
			{
				if (Time.time - m_fScreamTime > 5f)
				{
					m_csSoundManager.PlaySound(Define.SOUND_GIRLSCREAM);
					m_nGirlSound = Define.SOUND_GIRLSCREAM;
					m_fScreamTime = Time.time;
				}
			}
		}
		else
		{
			if (Time.time - m_fCrashTime > 1f)
			{
				if (m_fBallHigh >= 40f && m_fBallHigh <= 110f && m_fBallLen <= 23f)
				{
					m_csSoundManager.PlaySound(Define.SOUND_BODYCRASH_HIGH);
					m_nGirlSound = Define.SOUND_BODYCRASH_HIGH;
				}
				m_fCrashTime = Time.time;
			}
		}
	}
	
	// GroundTouch
	public void GroundTouch()
	{
		// 사운드 발생
		float fSpeed = m_trsBall.rigidbody.velocity.magnitude;
		// Volume scales with impact speed and is saved for replay; speed 50 plays at 0.5, and
		// speeds above 100 give values above 1.
		m_csSoundManager.PlaySound(Define.SOUND_BOUNCE_HIGH, fSpeed / 100f);
		m_nEffetSound = Define.SOUND_BOUNCE_HIGH;
		m_fEffectVolumn = fSpeed / 100f;

		if (fSpeed > 100f)
		{	
			BodyCollinder(true, false);
		}
		
		// Combo Count 리셋(미션이랑 겹쳤을 경우도 체크가 무조건 된다.)
		m_nOldActionKind = 0;
		// With the previous kind and the count both at 0, the next touch cannot earn a combo
		// bonus.
		m_nComboCount = 0;
		m_clsUIManager.SetComboCount(m_nComboCount);
		
		// 미션 상태 체크 - 요건 Miss 처리
		CheckMission(0);

		// Every ground touch costs one heart, floored at 0.
		m_nHeartNum -= 1;	// 생명 하나 감소
		if (m_nHeartNum < 0)
		{
			m_nHeartNum = 0;
		}
		m_clsUIManager.SetHeart(m_nHeartNum, false);

		// 생명이 모두 소진되면 게임 종료
		if (!m_isEndWait && m_nHeartNum == 0)
		{
			// 게임 오버 상황(결과화면으로 1.5초 이동)
			m_matTimingSync.color = new Color(0f, 0f, 0f, 0f);
			// Game over: the mission is dropped without reward and EndGame runs 1.5 s later;
			// m_isEndWait keeps further ground touches in that gap from scheduling it again.
			EndMission(false);
			m_csSoundManager.PlaySound(Define.SOUND_START);
			Invoke("EndGame", 1.5f);
			m_isEndWait = true;
		}
	}

	// 게임 종료를 시켜준다.
	private void EndGame()
	{
		// Runs through Invoke from GroundTouch. Clears the timing highlight, sends F6 to
		// SavePlayControl (StartBall sent F5), drops held movement and enters RESULT. In a match
		// the score goes to MatchManager and no result screen is shown here; alone, UIMain gets
		// the state and the per-category points.
		m_matTimingSync.color = new Color(0f, 0f, 0f, 0f);

		// 리플레이 정보 저장 시킨다
		if (m_csSavePlayControl)
		{
			m_csSavePlayControl.AutoSystem(KeyCode.F6);
		}

		m_isEndWait = false;
		m_clsMainCharAni.Start("Idle", string.Empty, true, 1f);
		// 결과 화면으로 이동, 단 플레이 중지만 먼저 처리한다.
		m_eGameState = GAME_STATE.RESULT;
		m_isMoveLeft = false;
		m_isMoveRight = false;
		if (m_isMultiPlay)
		{
			MatchManager._SendEndPlay(m_nPoint.ToString());
			m_isMultiPlay = false;
		}
		else
		{
			m_clsUIManager.SetGameState(m_eGameState); 
			m_clsUIManager.ResultDisplay(m_naRecPoint);
		}
	}
	
	// 메뉴 보여주기
	public void ShowMenu()
	{
		// Sleeps the ball and opens the menu; the lobby loop restarts after 1 s with a fresh
		// reset, because the counter is -1.
		m_trsBall.rigidbody.Sleep();	// 물리효과 잠시 중단
		
		m_eGameState = GAME_STATE.MENU;
		m_clsUIManager.SetGameState(m_eGameState); 
		m_nLobbyCount = -1;
		Invoke("LobbyWaiting", 1f);
	}

	///////////////////////////////////////////
	// 게임 시작
	public void GameStart()
	{
		// Refused while a game-over is pending. Otherwise it resets camera, combo, category
		// points, hearts (5) and score, stops all sound and enters PLAY. The opponent appears only
		// when UIMain reports a match in play. The ball waits as the dummy at a fixed spot with
		// ACTION_START, so CharControl launches it once the 'Start' animation ends.
		if (m_isEndWait)
		{
			return;
		}
		m_clsUIManager.SetButtonInput(false, false); // 좌우 입력 버튼 체크
		
		m_clsCameraControl.Init();
		m_trsBall.rigidbody.WakeUp();
		m_fMissionTime = Time.time;
		// Seeds the previous kind as a kick, so a first kick cannot start a combo but a first knee
		// or heading can.
		m_nOldActionKind = 1;
		m_nComboCount = 0;
		m_fMoveDistance = 0f;
		for (int i = 0; i < m_naRecPoint.Length; ++i)
		{
			m_naRecPoint[i] = 0;
		}
		
		// Body and contact colliders stay off until StartBall schedules them back on.
		BodyCollinder(false, false);
		
		m_csSoundManager.StopAllSound();
		m_csSoundManager.StopBGM();
		m_csSoundManager.PlaySound(Define.SOUND_START);
		m_nPoint = 0;
		m_nHeartNum = 5; // 처음 시작시 5개의 하트를 보여준다.

		m_eGameState = GAME_STATE.PLAY;
		m_clsUIManager.SetGameState(GAME_STATE.PLAY);
		m_clsUIManager.SetHeart(m_nHeartNum, false);
		m_clsUIManager.DisplayPoint(m_nPoint);
		if (m_clsUIManager.m_eMatchState == MATCH_STATE.PLAY)
		{
			Global.SetActiveRecursively(m_objOtherPlay, true);
			m_clsOtherCharAni.Start("Start", string.Empty, false, 1f, "Idle", true, 1f);
		}
		else
		{
			Global.SetActiveRecursively(m_objOtherPlay, false);
		}
		
		float fRotY = 90f;
		m_trsBall.position = new Vector3(0f, 3.195f, 30.65f);	// 땅에 있을 경우는 95.375f
		Quaternion qRot = Quaternion.Euler(0f, fRotY, 0f);
		m_trsBall.rotation = qRot;

		m_objRealBall.SetActive(false);							// 단순 Toggle 처리이므로 Hierarchy 구조를 유지하기 위해 
		m_objDummyBall.SetActive(true);							// Active 처리를 사용한다.
		m_trsMainChar.position = new Vector3(0f, -2f, 0f);
		m_trsMainChar.rotation = qRot;
		m_clsMainCharAni.Start("Start", string.Empty, false, 1f, "StartEnd", false, 1f);// 에니메이션 시작
		
		// 시작할 수 있도록 설정해 준다
		m_nActionKind = (int)CActionKind.ACTION_START;		// 발차기 하지 못함, 발차기 준비, 발차기 가능, 발차기 중임으로 판가름
	}
	
	// 공이 날아가는 시작점
	private void StartBall()
	{
		// 실제 발차는 동안은 실제 객체로 변경한다.
		m_objRealBall.SetActive(true);
		m_objDummyBall.SetActive(false);
		// Moves the physics ball to where the dummy was shown, clears its velocity and pushes it
		// up with KickPower(7.8). Body colliders come back 0.5 s later through
		// BodyCollinderActive, so they stay off during the first part of the flight.
		m_trsBall.position = m_objDummyBall.transform.position;
		m_trsBall.rigidbody.velocity = new Vector3(0f, 0f, 0f);

		Vector3 v3ForceDir = new Vector3(0f, 1f, 0f);
		Vector3 v3Force = v3ForceDir * Global.KickPower(7.8f);
		m_trsBall.rigidbody.AddForce(v3Force);

		m_csSoundManager.PlaySound(Define.SOUND_KICKGOOD);

		// 리플레이 정보 저장 시킨다
		if (m_csSavePlayControl)
		{
			m_csSavePlayControl.AutoSystem(KeyCode.F5);
		}

		Invoke("BodyCollinderActive", 0.5f);
	}
	
	// 몸 콜라이더 활성화 시킨다
	void BodyCollinderActive()
	{
		BodyCollinder(true, true);
	}

	// 메뉴 시작
	public void OnMenu()
	{
		// OnMenu, OnShop, OnOption, OnOnline and OnTutorialMenu all set their own state, tell
		// UIMain, and put ball and character back at their start spots with rotation 0 and
		// DownIdle. Only OnTutorialMenu also resets the camera.
		m_eGameState = GAME_STATE.MENU;
		m_clsUIManager.SetGameState(m_eGameState);
		
		m_trsBall.position = new Vector3(0f, 3.195f, 30.65f);
		Quaternion qRot = Quaternion.Euler(0f, 0f, 0f);
		m_trsBall.rotation = qRot;
		m_trsMainChar.position = new Vector3(0f, -2f, 0f);
		m_trsMainChar.rotation = qRot;
		m_clsMainCharAni.Start("DownIdle", string.Empty, true, 1f);
	}

	// Shop
	public void OnShop()
	{
		m_eGameState = GAME_STATE.SHOP;
		m_clsUIManager.SetGameState(m_eGameState);
		
		m_trsBall.position = new Vector3(0f, 3.195f, 30.65f);
		Quaternion qRot = Quaternion.Euler(0f, 0f, 0f);
		m_trsBall.rotation = qRot;
		m_trsMainChar.position = new Vector3(0f, -2f, 0f);
		m_trsMainChar.rotation = qRot;
		m_clsMainCharAni.Start("DownIdle", string.Empty, true, 1f);
	}

	// Option
	public void OnOption()
	{
		m_eGameState = GAME_STATE.OPTION;
		m_clsUIManager.SetGameState(m_eGameState);
		
		m_trsBall.position = new Vector3(0f, 3.195f, 30.65f);
		Quaternion qRot = Quaternion.Euler(0f, 0f, 0f);
		m_trsBall.rotation = qRot;
		m_trsMainChar.position = new Vector3(0f, -2f, 0f);
		m_trsMainChar.rotation = qRot;
		m_clsMainCharAni.Start("DownIdle", string.Empty, true, 1f);
	}
	
	// Online
	public void OnOnline()
	{
		m_eGameState = GAME_STATE.ONLINE;
		m_clsUIManager.SetGameState(m_eGameState);
		
		m_trsBall.position = new Vector3(0f, 3.195f, 30.65f);
		Quaternion qRot = Quaternion.Euler(0f, 0f, 0f);
		m_trsBall.rotation = qRot;
		m_trsMainChar.position = new Vector3(0f, -2f, 0f);
		m_trsMainChar.rotation = qRot;
		m_clsMainCharAni.Start("DownIdle", string.Empty, true, 1f);
	}

	public void OnTutorialMenu()
	{
		m_clsCameraControl.Init();
		m_eGameState = GAME_STATE.TUTORIALMENU;
		m_clsUIManager.SetGameState(m_eGameState);
		
		m_trsBall.position = new Vector3(0f, 3.195f, 30.65f);
		Quaternion qRot = Quaternion.Euler(0f, 0f, 0f);
		m_trsBall.rotation = qRot;
		m_trsMainChar.position = new Vector3(0f, -2f, 0f);
		m_trsMainChar.rotation = qRot;
		m_clsMainCharAni.Start("DownIdle", string.Empty, true, 1f);
	}
	
	/// <summary>
	/// Does nothing without a TutorialManager; otherwise enters TUTORIAL, starts the chosen
	/// tutorial and sets up the ball through TutorialStart.
	/// </summary>
	public void RunTutorial(int nKind)
	{
		if (m_csTutorialMgr)
		{
			m_eGameState = GAME_STATE.TUTORIAL;
			m_clsUIManager.SetGameState(m_eGameState);
			m_csTutorialMgr.RunTutorial((uint)nKind);
			
			TutorialStart();
		}
	}
	
	// 캐릭터의 다리에 걸렸을 경우 종류에 따라 공의 방향을 보정이 가능하도록 처리한다.
	private bool CheckPrevJudge(int nActionKind)
	{
		// Predicts ball and character positions a moment ahead and hands the horizontal gap and
		// the predicted height to SetPrevCollinder. Kick and knee look 0.33 s ahead and add -10 to
		// the vertical speed for the fall; heading looks 0.2 s ahead with the raw velocity. Each
		// branch also stores the horizontal ball speed in m_fBallSpeed. The returned flag stays
		// false.
		bool isProc = false;
		
		if (m_nActionKind == (int)CActionKind.ACTION_KICK_L || m_nActionKind == (int)CActionKind.ACTION_KICK_R)
		{
			// 찰 수 있는 부분을 풀어준다
			Vector3 v3CheckBall = m_trsBall.rigidbody.velocity;
			v3CheckBall += new Vector3(0f, -10f, 0f);
			// 예상되는 공의 위치
			float fBallCacTime = 0.33f;
			// Example: a ball at height 60 falling at 30 gets a vertical speed of -40, and 0.33 ×
			// -40 = -13.2 gives a predicted height of 46.8.
			Vector3 v3CalcBall = m_trsBall.position + (fBallCacTime * v3CheckBall);
			
			// 예상되는 캐릭의 위치
			Vector3 v3CalcChar = m_trsMainChar.position + (fBallCacTime * m_v3CalcDir * m_fCalcAccelation);
			
			// 충돌체의 높이와, 캐릭터와 충돌체와의 XZ 축의 사이를 구한다.
			float fBallHigh = v3CalcBall.y;
			// Height is taken before y is zeroed, so the gap that follows is purely horizontal.
			v3CalcBall.y = 0f; v3CalcChar.y = 0f;
			float fBallLen = (v3CalcBall - v3CalcChar).magnitude;
			
			SetPrevCollinder(fBallLen, fBallHigh);
			Vector3 v3CheckBallSpeed = m_trsBall.rigidbody.velocity;
			v3CheckBallSpeed.y = 0f;
			m_fBallSpeed = v3CheckBallSpeed.magnitude;
		}
		else if (m_nActionKind == (int)CActionKind.ACTION_KNEE_L || m_nActionKind == (int)CActionKind.ACTION_KNEE_R)
		{
			// 찰 수 있는 부분을 풀어준다
			Vector3 v3CheckBall = m_trsBall.rigidbody.velocity;
			v3CheckBall += new Vector3(0f, -10f, 0f);
			// 예상되는 공의 위치
			float fBallCacTime = 0.33f;
			Vector3 v3CalcBall = m_trsBall.position + (fBallCacTime * v3CheckBall);
			
			// 예상되는 캐릭의 위치
			Vector3 v3CalcChar = m_trsMainChar.position + (fBallCacTime * m_v3CalcDir * m_fCalcAccelation);
			
			// 충돌체의 높이와, 캐릭터와 충돌체와의 XZ 축의 사이를 구한다.
			float fBallHigh = v3CalcBall.y;
			v3CalcBall.y = 0f; v3CalcChar.y = 0f;
			float fBallLen = (v3CalcBall - v3CalcChar).magnitude;
			
			SetPrevCollinder(fBallLen, fBallHigh);
			Vector3 v3CheckBallSpeed = m_trsBall.rigidbody.velocity;
			v3CheckBallSpeed.y = 0f;
			m_fBallSpeed = v3CheckBallSpeed.magnitude;
		}
		else if (m_nActionKind == (int)CActionKind.ACTION_HEADING)
		{
			// 찰 수 있는 부분을 풀어준다
			Vector3 v3CheckBall = m_trsBall.rigidbody.velocity;
			// 예상되는 공의 위치
			float fBallCacTime = 0.2f;
			// Heading uses the shorter 0.2 s look-ahead and no extra fall term.
			Vector3 v3CalcBall = m_trsBall.position + (fBallCacTime * v3CheckBall);
			
			// 예상되는 캐릭의 위치
			Vector3 v3CalcChar = m_trsMainChar.position + (fBallCacTime * m_v3CalcDir * m_fCalcAccelation);
			
			// 충돌체의 높이와, 캐릭터와 충돌체와의 XZ 축의 사이를 구한다.
			float fBallHigh = v3CalcBall.y;
			v3CalcBall.y = 0f; v3CalcChar.y = 0f;
			float fBallLen = (v3CalcBall - v3CalcChar).magnitude;
			
			SetPrevCollinder(fBallLen, fBallHigh);
			Vector3 v3CheckBallSpeed = m_trsBall.rigidbody.velocity;
			v3CheckBallSpeed.y = 0f;
			m_fBallSpeed = v3CheckBallSpeed.magnitude;
		}
		
		return isProc;
	}
	
	// 거리에 의한 발차기 분별
	private void SetPrevCollinder(float fBallLen, float fBallHigh)
	{
		// Body colliders are switched off when the predicted position lies inside the move's
		// window and the ball is falling, and on otherwise. Kick and knee check only the minimum
		// distance plus the height limits from Define. Heading needs a gap within 10 and a height
		// from 80 to 140, and it also switches its contact colliders on only inside that window.
		Vector3 v3CheckBallSpeed = m_trsBall.rigidbody.velocity.normalized;
		bool isCollinder = true;
		
		// 발차기인 경우 체크
		if (m_nActionKind == (int)CActionKind.ACTION_KICK_L || m_nActionKind == (int)CActionKind.ACTION_KICK_R)
		{
			// 거리에 의한 Condision
			if (fBallLen >= Define.KICK_MINDISTANCE && fBallHigh <= Define.KICK_MAXHIGH
				&& fBallHigh >= Define.KICK_MINHIGH && v3CheckBallSpeed.y < 0)
			{
				isCollinder = false;
			}
			BodyCollinder(isCollinder, true);
		}
		else if (m_nActionKind == (int)CActionKind.ACTION_KNEE_L || m_nActionKind == (int)CActionKind.ACTION_KNEE_R)
		{
			// 거리에 의한 Condision
			if (fBallLen >= Define.KNEE_MINDISTANCE && fBallHigh <= Define.KNEE_MAXHIGH
				&& fBallHigh >= Define.KNEE_MINHIGH && v3CheckBallSpeed.y < 0)
			{
				isCollinder = false;
			}
			BodyCollinder(isCollinder, true);
		}
		else if (m_nActionKind == (int)CActionKind.ACTION_HEADING)
		{
			// 거리에 의한 Condision
			if (fBallLen <= 10f && fBallHigh <= 140f
				&& fBallHigh >= 80f && v3CheckBallSpeed.y < 0)
			{
				isCollinder = false;
			}
			BodyCollinder(isCollinder, (!isCollinder ? true : false));
		}
	}

	// 바람이 불기 시작한다
	private void WindStart()
	{
		// Picks a random direction from the ball's own forward, right and up axes, with the upward
		// part never negative, and normalizes it. The force is KickPower of a value between 0.04
		// and 0.06, and SetBallPhysics applies it every step until WindEnd sets it to 0. The trees
		// sway while it blows.
		m_partWindRender.enabled = true;

		// 방향의 벡터 설정
		float fXRand = UnityEngine.Random.Range(-100f, 100f);
		float fZRand = UnityEngine.Random.Range(-100f, 100f);
		float fYRand = UnityEngine.Random.Range(0f, 100f);

		m_v3WindDir = (m_trsBall.forward * fXRand) + (m_trsBall.right * fZRand) + (m_trsBall.up * fYRand);
		m_v3WindDir = m_v3WindDir.normalized;
		m_fWindForce = Global.KickPower(UnityEngine.Random.Range(0.04f, 0.06f));

		// 나무를 흔들어 준다
		foreach (ObjAnimation aniTreeObj in m_oaTreeAni)
		{
			aniTreeObj.Start("Wind", string.Empty, true, 0.5f);
		}
	}

	private void WindEnd()
	{
		// Zeroing the force ends the wind's effect in SetBallPhysics; the particles, tree
		// animations and wind sound stop as well.
		m_partWindRender.enabled = false;
		foreach (ObjAnimation aniTreeObj in m_oaTreeAni)
		{
			aniTreeObj.Stop();
		}
		m_csSoundManager.StopSound(Define.SOUND_WIND);
		m_fWindForce = 0;
	}
	
	// 체크 이동 위치 유효성 판단
	private bool CheckMovePos(Vector3 v3Pos)
	{
		// Casts a ray straight down from height 1000 for 1500 units at the target x and z. The
		// move is refused if any hit object's name contains 'house', 'tree' or 'fence'; other
		// hits, or no hit, allow it.
		bool isCheck = true;
		
		// 움직임 판단 유효 체크 로직
		Vector3 v3OriginPos = new Vector3(v3Pos.x, 1000f, v3Pos.z);
		Vector3 v3RayDir = new Vector3(0f, -1f, 0f);
		RaycastHit[] rayHits = Physics.RaycastAll(v3OriginPos, v3RayDir, 1500f);
		for (int i = 0, len = rayHits.Length; i < len; ++i)
		{
			RaycastHit rayTarget = rayHits[i];
			string strMeshName = rayTarget.collider.gameObject.name;
			if (strMeshName.Contains("house") || strMeshName.Contains("tree") || strMeshName.Contains("fence"))
			{
				isCheck = false;
				break;
			}
		}

		return isCheck;
	}
	
	// 게임을 종료시켜준다.
	public void OnExit()
	{
		// Disconnects from the server before the application quits.
		NetManager._ServerDisconnect();
		Application.Quit();
	}
	
	// 신발 변경
	public void ShoesChange(int nShoesKind)
	{
		// Builds the six character materials from m_matChar, with slot 2 taking the yellow (index
		// 2) or black (index 6) shoe material.
		Material[] materCloth = new Material[6];
		materCloth[0] = m_matChar[0];
		materCloth[1] = m_matChar[1];
		materCloth[3] = m_matChar[3];
		materCloth[4] = m_matChar[4];
		materCloth[5] = m_matChar[5];
		if (nShoesKind == Define.SHOES_YELLOW)
		{
			materCloth[2] = m_matChar[2];
		}
		else if (nShoesKind == Define.SHOES_BLACK)
		{
			materCloth[2] = m_matChar[6];
		}
		
		m_skinRenderChar.sharedMaterials = materCloth;
	}

	// 공 종류를 변경해 준다.
	public void BallChange(int nFootBallKind)
	{
		// The real and the dummy ball get the same mesh and materials, indexed by the ball kind.
		// FOOTBALL_CLASS uses three materials, its own plus indices 3 and 4; every other kind uses
		// one. The ground's physic material is index 0 for FOOTBALL_CLASS and FOOTBALL_BURAZUCA
		// and index 1 for all others.
		m_objRealBall.GetComponent<MeshFilter>().mesh = m_meshFootBall[nFootBallKind];
		m_objDummyBall.GetComponent<MeshFilter>().mesh = m_meshFootBall[nFootBallKind];
		Material[] matBall = null;
		if (nFootBallKind == Define.FOOTBALL_CLASS)
		{
			matBall = new Material[3];
			matBall[0] = m_matFootBall[nFootBallKind];
			matBall[1] = m_matFootBall[3];
			matBall[2] = m_matFootBall[4];
			m_ColliderGround.sharedMaterial = m_phymatGround[0];
		}
		else
		{
			matBall = new Material[1];
			matBall[0] = m_matFootBall[nFootBallKind];
			if (nFootBallKind == Define.FOOTBALL_BURAZUCA)
			{
				m_ColliderGround.sharedMaterial = m_phymatGround[0];
			}
			else
			{
				m_ColliderGround.sharedMaterial = m_phymatGround[1];
			}
		}
		
		m_objRealBall.renderer.sharedMaterials = matBall;
		m_objDummyBall.renderer.sharedMaterials = matBall;
	}
	
	// 카메라 모드 조정
	public void CameraModeChange()
	{
		// Modes 0 to 2 take focus and distance from Define; any other value keeps 60 and 200.
		// Nothing is applied when no camera control is assigned.
		int nCameraMode = CXMLManager.GetOptionData(Define.OPTIONTYPE_CAMERAMODE);
		
		// 카메라 focus position과 기준 카메라 거리 값 셋팅
		float fCamFocusPoint = 60.0f;
		float fCamDistancePoint = 200.0f; // default distance offset
		
		switch (nCameraMode)
		{
			case 0: fCamFocusPoint = Define.V2_CAMERAMODE0.x; fCamDistancePoint = Define.V2_CAMERAMODE0.y; break;
			case 1: fCamFocusPoint = Define.V2_CAMERAMODE1.x; fCamDistancePoint = Define.V2_CAMERAMODE1.y; break;
			case 2: fCamFocusPoint = Define.V2_CAMERAMODE2.x; fCamDistancePoint = Define.V2_CAMERAMODE2.y; break;
		}
		
		// Camera 옵션값 Focus와 Distance값 적용.
		if (m_clsCameraControl != null)
		{
			m_clsCameraControl.m_fFocusPoint = fCamFocusPoint;
			m_clsCameraControl.m_fCamDistance = fCamDistancePoint;
		}
	}

	// 틸트 컨트롤 값 조정.
	public void SetTiltControl(int nSetKind)
	{
		// 필요없는 기능으로 판단되어 미사용으로 우선 처리
	}
	
	// 가이드 설정
	public void SetGuide()
	{
		// Option value 0 turns off the highlight in TimingSync; any other value turns it on.
		int nType = CXMLManager.GetOptionData(Define.OPTIONTYPE_GUIDE);
		m_isBallEffect = (nType == 0 ? false : true);
	}
	
	// Lobby
	public void LobbyWaiting()
	{
		// Runs every second through Invoke until the game enters PLAY or TUTORIAL. A count of -1
		// first resets the shown ball and the facing. On counts 5, 10, 15 and so on it plays
		// Lobby1 or Lobby2 and schedules kick, heading or bounce sounds along the animation.
		if (m_eGameState == GAME_STATE.PLAY || m_eGameState == GAME_STATE.TUTORIAL)
		{
			return;
		}
		if (m_nLobbyCount < 0)
		{
			m_objRealBall.SetActive(false);
			m_objDummyBall.SetActive(true);
			////////////////////
			/// 캐릭터 방향
			Quaternion qRot = Quaternion.Euler(0f, 0f, 0f);
			m_trsMainChar.rotation = qRot;
			
			m_nLobbyCount = 0;
		}
		
		if (!m_clsMainCharAni.IsPlaying("Lobby1") && !m_clsMainCharAni.IsPlaying("Lobby2"))
		{
			m_clsMainCharAni.Start("LobbyIdle", string.Empty, true, 0.5f);
		}
		if (m_nLobbyCount > 1 && m_nLobbyCount % 5 == 0)
		{
			// 다음 액션 준비
			int nNextAction = UnityEngine.Random.Range(0, 100);
			// Rolls of 51 to 99 pick Lobby1; 0 to 50 pick Lobby2.
			if (nNextAction > 50) // Kick, Heading
			{
				m_clsMainCharAni.Start("Lobby1", string.Empty, false, 0.5f, "LobbyIdle", true, 0.5f);// 에니메이션 시작
				Invoke("AutoPlaySoundKick", 1f);
				Invoke("AutoPlaySoundHeading", 1.7f);
			}
			else		// Ball Ground, Kick
			{
				m_clsMainCharAni.Start("Lobby2", string.Empty, false, 0.5f, "LobbyIdle", true, 0.5f);// 에니메이션 시작
				Invoke("AutoPlaySoundGround", 0.3f);
				Invoke("AutoPlaySoundKick", 0.7f);
			}
		}
		m_nLobbyCount++;
		
		// Reschedules itself, so each call keeps a loop running until the state check at the top
		// ends it.
		Invoke("LobbyWaiting", 1f);
	}
	
	private void AutoPlaySoundKick()
	{
		m_csSoundManager.PlaySound(Define.SOUND_KICKGOOD);
	}
	
	private void AutoPlaySoundHeading()
	{
		m_csSoundManager.PlaySound(Define.SOUND_HEADINGGOOD);
	}
	
	private void AutoPlaySoundGround()
	{
		m_csSoundManager.PlaySound(Define.SOUND_BOUNCE_HIGH, 0.6f);
	}
	
	// 미션을 생성해 준다
	// 부모가 살아진 상태이므로 플레이리스트와 결과리스트를 만들어줘야한다.
	public void CreateMission()
	{
		// A running mission is never replaced.
		if (m_alMission.Count > 0)
		{
			return; // 이전 미션을 없어야 한다.
		}
		
		m_alMission.Clear();
		m_alMissionResult.Clear();
		
		int nPrevKind = -1;
		// Builds five steps: rolls 0 to 32 give kick, 33 to 65 knee, 66 to 99 heading. A heading
		// straight after a kick is rerolled 50/50 into kick or knee, so that pair never appears.
		for (int i = 0; i < 5; ++i)
		{
			// 0 : kick, 1 : Knee, 2 : Heading
			int nNextKind = 0;
			int nRand = UnityEngine.Random.Range(0, 100);	// 100면 체크
			if (nRand < 33)
			{
				nNextKind = 0;
			}
			else if (nRand < 66)
			{
				nNextKind = 1;
			}
			else
			{
				nNextKind = 2;
			}
			
			if (nPrevKind == 0 && nNextKind == 2)
			{
				int nReRand = UnityEngine.Random.Range(0, 100);
				if (nReRand < 50)
				{
					nNextKind = 0;
				}
				else
				{
					nNextKind = 1;
				}
			}
			m_alMission.Add(nNextKind);
			nPrevKind = nNextKind;
		}
		
		// Random.Range with int bounds excludes the upper bound, so the reward is 3 hearts.
		m_nMissionHeart = UnityEngine.Random.Range(3, 4);
		m_clsUIManager.StartMission(m_alMission, m_nMissionHeart);
	}

	// 미션 체크
	private void CheckMission(int nActionKind)
	{
		// 모두 실패 했을 경우 메시지 종료가 발생되지 않도록
		for (int i = 0; i < m_alMissionResult.Count; ++i)
		{
			if ((int)m_alMissionResult[i] == 0)
			{
				return;			
			}
		}
		
		// Maps the action to mission kinds 0 kick, 1 knee and 2 heading; any other action becomes
		// 3, which no mission step uses.
		int nCheckActionKind = 0;
		if (nActionKind == (int)CActionKind.ACTION_KICK_L || nActionKind == (int)CActionKind.ACTION_KICK_R)
		{
			nCheckActionKind = 0;
		}
		else if (nActionKind == (int)CActionKind.ACTION_KNEE_L || nActionKind == (int)CActionKind.ACTION_KNEE_R)
		{
			nCheckActionKind = 1;
		}
		else if (nActionKind == (int)CActionKind.ACTION_HEADING)
		{
			nCheckActionKind = 2;
		}
		else
		{
			nCheckActionKind = 3;
		}

		// The next step to match is the number of successes so far. A match appends a success and
		// marks the step in UIMain. A mismatch on the first step is ignored, while a later
		// mismatch marks that step as failed without advancing, so the next touch is compared with
		// the same step.
		int nNowPosition = m_alMissionResult.Count;
		if (nNowPosition < m_alMission.Count)
		{
			// 성공 됐을 경우
			int nMissionKind = (int)m_alMission[nNowPosition];
			if (nNowPosition == 0)
			{
				if (nMissionKind == nCheckActionKind)
				{
					m_alMissionResult.Add(1);	// 성공
					m_clsUIManager.StepMission(nNowPosition, nMissionKind, true);
				}
			}
			else
			{
				if (nMissionKind == nCheckActionKind)
				{
					m_clsUIManager.StepMission(nNowPosition, nMissionKind, true);
					m_alMissionResult.Add(1);	// 성공
				}
				else
				{
					m_clsUIManager.StepMission(nNowPosition, nMissionKind, false);
				}
			}
		}
	}

	// 강제 미션 정지
	public void EndMission(bool isSuccess)
	{
		// 성공 했을 부분 처리를 해준다
		if (isSuccess)
		{
			// 하트 깎은 수 만큼 되돌려준다.
			m_nHeartNum = m_nHeartNum + m_nMissionHeart;
			if (m_nHeartNum > Define.MAX_HEART)
			{
				m_nHeartNum = Define.MAX_HEART;
			}
			m_csSoundManager.PlaySound(Define.SOUND_HEARTCREATE);
			m_clsUIManager.SetHeart(m_nHeartNum, false);
			m_nEffetSound = Define.SOUND_HEARTCREATE;
		}

		// Clearing both lists and stamping the end time allows FixedUpdate to start another
		// mission more than 3 s later.
		m_alMission.Clear();
		m_alMissionResult.Clear();
		m_nMissionHeart = 0;
		m_fEndMissionTime = Time.time;
	}
	
	// 현재 미션 상태인지 체크(True : 미션 진행 중, False : 미션 진행 중 아님)
	public bool IsMission()
	{
		return (m_alMission.Count > 0 ? true : false);
	}
	
	// 튜토리얼 초기 세팅
	public void TutorialStart()
	{
		// Stops the ball and makes it kinematic without gravity, and shows the real ball;
		// TutorialEnd and AllStop(false) turn physics back on.
		m_trsBall.rigidbody.velocity = new Vector3(0f, 0f, 0f);
		m_trsBall.rigidbody.isKinematic = true;
		m_trsBall.rigidbody.useGravity = false;
		m_nActionKind = (int)CActionKind.ACTION_KICK;
		
		m_objRealBall.SetActive(true);
		m_objDummyBall.SetActive(false);
		
		m_isPlayTutorial = false;
	}

	// Replay Data 제작
	public ReplayData GetPlayData()
	{
		// Captures the state, character and ball transforms, animation, UI numbers and pending
		// one-shot events into a new ReplayData. Left movement is recorded over right when both
		// are held.
		ReplayData csReplayData = new ReplayData();

		// 기본 Game 상태
		csReplayData.m_eGameState = m_eGameState;
		// 캐릭터 상태
		csReplayData.m_v3Position = m_trsMainChar.position;
		csReplayData.m_rotRotation = m_trsMainChar.rotation;
		// 캐릭터 Ani 상태
		csReplayData.m_strAniName = m_clsMainCharAni.GetAniName();
		csReplayData.m_fAniSpeed = m_clsMainCharAni.GetAniSpeed();
		csReplayData.m_dwKeyInput = m_dwKeyInput;

		// 공 상태
		csReplayData.m_v3BallPosition = m_trsBall.position;
		csReplayData.m_rotBallRotation = m_trsBall.rotation;
		
		// UI 출력정보
		csReplayData.m_nComboCount = m_nComboCount;
		csReplayData.m_nHeartNum = m_nHeartNum;
		csReplayData.m_nPoint = m_nPoint;
		
		// 사운드 발생
		csReplayData.m_nGirlSound = m_nGirlSound;
		csReplayData.m_nEffectSound = m_nEffetSound;
		csReplayData.m_fEffectVolumn = m_fEffectVolumn;
		
		// Moving Type 값
		csReplayData.m_nMovingPoint = m_nMovingPoint;

		// Ball Effect 값
		csReplayData.m_nBallEffect = m_nBallEffect;
		
		// Move Key Setting
		int nMoveKind = Define.TOUCH_NONE;
		if (m_isKeyLeft)
		{
			nMoveKind = Define.TOUCH_MOVELEFT;
		}
		else if (m_isKeyRight)
		{
			nMoveKind = Define.TOUCH_MOVERIGHT;
		}
		csReplayData.m_nMoveKind = nMoveKind;
		
		// m_nGirlSound, m_nEffetSound, m_nMovingPoint, m_dwKeyInput resetting
		// 재생 정보에서 1회만 출력되기 위해 출력시점에서 변수가 초기화 돼야한다.
		m_nGirlSound = -1;
		m_nEffetSound = -1;
		m_nMovingPoint = 0;
		m_dwKeyInput = 0;
		
		return csReplayData;
	}
	
	// Replay Data 재생
	public void SetPlayData(ReplayData csReplayData)
	{
		// Tutorial에서 데이터는 받지만 이의 정보는 무시한다.
		m_isPlayTutorial = true;

		// Ani 데이터 적용
		if (m_clsMainCharAni.IsPlaying(csReplayData.m_strAniName))
		{
			// The animation only restarts when the snapshot's name differs from the one playing;
			// otherwise only its speed is updated.
			m_clsMainCharAni.SetAniSpeed(csReplayData.m_fAniSpeed);
		}
		else
		{
			m_clsMainCharAni.Start(csReplayData.m_strAniName, string.Empty, true, csReplayData.m_fAniSpeed);
		}
		// 캐릭터 데이터 적용
		m_trsMainChar.position = csReplayData.m_v3Position;
		m_trsMainChar.rotation = csReplayData.m_rotRotation;

		// 공 데이터 적용
		m_trsBall.position = csReplayData.m_v3BallPosition;
		m_trsBall.rotation = csReplayData.m_rotBallRotation;

		// Sound 출력
		// Girl Sound 는 한번만 재생되도록 처리된 상태로 들어온다(무조건 한번만 출력될 수 있도록 변수 초기화 처리를 해줘야한다)
		if (csReplayData.m_nGirlSound > -1)
		{
			m_csSoundManager.PlaySound((byte)(csReplayData.m_nGirlSound));
		}
		// Effect Sound 는 매번 체크하고 변수 초기화를 하지 않는다.(발생하지 않았을 경우 변수 -1)
		if (csReplayData.m_nEffectSound > -1)
		{
			m_csSoundManager.PlaySound((byte)(csReplayData.m_nEffectSound), csReplayData.m_fEffectVolumn);
		}
		
		// Key 상태 설정
		uint dwKeyInput = csReplayData.m_dwKeyInput;
		// Each key bit is tested on its own, so a snapshot holding several presses lights every
		// matching button.
		if ((dwKeyInput & Define.KEYINPUT_KICK) == Define.KEYINPUT_KICK || (dwKeyInput & Define.KEYINPUT_KNEE) == Define.KEYINPUT_KNEE || (dwKeyInput & Define.KEYINPUT_HEADING) == Define.KEYINPUT_HEADING)
		{
			m_clsUIManager.SetKeyInput(((dwKeyInput & Define.KEYINPUT_KICK) == Define.KEYINPUT_KICK ? true : false), ((dwKeyInput & Define.KEYINPUT_KNEE) == Define.KEYINPUT_KNEE ? true : false), ((dwKeyInput & Define.KEYINPUT_HEADING) == Define.KEYINPUT_HEADING ? true : false));
		}

		// UI 출력 데이터 적용(바뀔시에만 적용되도록 해놨으므로 같은 값이 들어와도 적용되지 않도록 더 완벽하게 처리되도록 적용)
		if (m_nComboCount != csReplayData.m_nComboCount)
		{
			m_clsUIManager.SetComboCount(csReplayData.m_nComboCount);
		}
		m_nComboCount = csReplayData.m_nComboCount;
		////
		if (m_nHeartNum != csReplayData.m_nHeartNum)
		{
			// The second argument is true when hearts went up, for example from 3 to 4, and false
			// when they dropped.
			m_clsUIManager.SetHeart(csReplayData.m_nHeartNum, (m_nHeartNum < csReplayData.m_nHeartNum ? true : false));
		}
		m_nHeartNum = csReplayData.m_nHeartNum;
		////
		m_clsUIManager.DisplayPoint (csReplayData.m_nPoint);

		// Moving Type Point
		if (csReplayData.m_nMovingPoint > 0 && csReplayData.m_nMovingPoint < 11)
		{
			// Moving points 1 to 10 are shown; 100 is handled as wind below, and other values are
			// ignored.
			m_clsUIManager.SetMovingPoint(csReplayData.m_nMovingPoint);
		}
		
		// MoveKey Display
		m_clsUIManager.SetButtonInput(csReplayData.m_nMoveKind == Define.TOUCH_MOVELEFT ? true : false, csReplayData.m_nMoveKind == Define.TOUCH_MOVERIGHT ? true : false);
		
		// Wind 처리
		if (csReplayData.m_nMovingPoint == 100)
		{
			// Wind replays as sound at once and as visuals from 1 s to 2 s later; no force is
			// applied to the ball.
			m_csSoundManager.PlaySound(Define.SOUND_WIND);
			Invoke("WindStartReplay", 1f);
			Invoke("WindEndReplay", 2f);
		}

		// BallEffect 처리
		switch (csReplayData.m_nBallEffect)
		{
			// Same colours as TimingSync: red for kick, yellow for knee, green for heading, fully
			// transparent for none.
			case Define.BALLEFFECT_NONE: m_matTimingSync.color = new Color(0f, 0f, 0f, 0f); break;
			case Define.BALLEFFECT_RED: m_matTimingSync.color = new Color(1f, 0f, 0f, 0.7f); break;
			case Define.BALLEFFECT_YELLOW: m_matTimingSync.color = new Color(1f, 1f, 0f, 0.7f); break;
			case Define.BALLEFFECT_GREEN: m_matTimingSync.color = new Color(0f, 1f, 0f, 0.7f); break;
		}
	}
	
	// Replay Wind
	private void WindStartReplay()
	{
		// Visual half of WindStart only: particles and trees, with no change to the wind force.
		m_partWindRender.enabled = true;
		foreach (ObjAnimation aniTreeObj in m_oaTreeAni)
		{
			aniTreeObj.Start("Wind", string.Empty, true, 0.5f);
		}
	}
	
	// Replay Wind
	private void WindEndReplay()
	{
		m_partWindRender.enabled = false;
		foreach (ObjAnimation aniTreeObj in m_oaTreeAni)
		{
			aniTreeObj.Stop();
		}
		m_csSoundManager.StopSound(Define.SOUND_WIND);
	}

	// 튜토리얼 종료
	public void TutorialEnd()
	{
		// Option 10 still at 0, as on the first run in Start, leads to the main menu; otherwise
		// play returns to the tutorial menu. The lobby loop restarts, ball physics come back on,
		// and option 10 is then set to 1, so Start skips the tutorial from then on.
		int nTutorialKind = CXMLManager.GetOptionData(10);
		if (nTutorialKind == 0)
		{
			m_clsCameraControl.Init();
			OnMenu();
		}
		else
		{
			OnTutorialMenu();
		}
		m_nLobbyCount = -1;
		LobbyWaiting();
		
		m_trsBall.rigidbody.isKinematic = false;
		m_trsBall.rigidbody.useGravity = true;
		
		m_clsUIManager.ClearGameTip();

		// 튜토리얼을 완료한 상태로 데이터를 갱신해준다.
		CXMLManager.SetOptionData(10, 1);
	}

	// 튜토리얼 일시정지
	public void TutorialPause(bool isPause)
	{
		// Pauses or resumes the character animation only while in TUTORIAL.
		if (m_eGameState == GAME_STATE.TUTORIAL)
		{
			m_clsMainCharAni.Pause(isPause);
		}
	}
	
	// UI의 Page를 처리해준다
	public void HelpIndex(int nHelpIndex)
	{
		m_clsUIManager.HelpIndex(nHelpIndex);
	}

	// 게임 설명 넘어가기
	public void NextGameTip()
	{
		if (m_csTutorialMgr)
		{
			m_csTutorialMgr.NextGameTip();
		}
	}
	
	public void ExitTutorial()
	{
		if (m_csTutorialMgr)
		{
			m_csTutorialMgr.TutorialEnd();
		}
	}
	
	// 튜토리얼 플레이어블이 처리해줘야하는 부분
	public void TutorialPlay()
	{
		m_clsUIManager.TutorialPlay();
	}
	
	public void LoadingData(bool isLoading)
	{
		m_clsUIManager.LoadingData(isLoading);
	}
	
	public void OnControlDown(CUIBase uiBase)
	{
		// Control kinds 1, 2 and 3 fire kick, knee and heading only in the ready state; 4 and 5
		// hold left and right movement until OnControlUp or OnControlNone releases them.
		switch (uiBase.m_nControlKind)
		{
			case 1: if (m_nActionKind == (int)CActionKind.ACTION_KICK) { SetKick(true, false, false); } break;
			case 2: if (m_nActionKind == (int)CActionKind.ACTION_KICK) { SetKick(false, true, false); } break;
			case 3: if (m_nActionKind == (int)CActionKind.ACTION_KICK) { SetKick(false, false, true); } break;
			case 4: m_isMoveLeft = true; break;
			case 5: m_isMoveRight = true; break;
		}
	}
	
	public void OnControlUp(CUIBase uiBase)
	{
		switch (uiBase.m_nControlKind)
		{
			case 4: m_isMoveLeft = false; break;
			case 5: m_isMoveRight = false; break;
		}
	}

	public void OnControlNone(CUIBase uiBase)
	{
		switch (uiBase.m_nControlKind)
		{
			case 4: m_isMoveLeft = false; break;
			case 5: m_isMoveRight = false; break;
		}
	}

	// 이동 데이터를 처리해준다.
	public bool GetMoveData(ref Vector2 v2MoveDir, ref float fAccelation)
	{
		// Merges arrow keys and held buttons into a direction along the dummy's right axis on XZ:
		// left uses +right, right uses -right, and left wins if both are held. The first step of a
		// hold only stamps the start time and returns true with speed 0. Later steps use (seconds
		// held × option factor) × 2, raised to the option's minimum and capped at 3.
		fAccelation = 0f;
		v2MoveDir = Vector2.zero;
		bool isCheckMove = false;

		bool isMoveKeyLeft = (Input.GetKey(KeyCode.LeftArrow) || m_isMoveLeft);
		bool isMoveKeyRight = (Input.GetKey(KeyCode.RightArrow) || m_isMoveRight);
		m_isKeyLeft = isMoveKeyLeft;
		m_isKeyRight = isMoveKeyRight;
		m_clsUIManager.SetButtonInput(isMoveKeyLeft, isMoveKeyRight);
		if (isMoveKeyLeft || isMoveKeyRight)
		{
			Vector2 v2Right = new Vector2(m_trsCharDummy.right.x, m_trsCharDummy.right.z);
			if (isMoveKeyLeft)
			{
				v2MoveDir = v2Right;
			}
			else
			{
				v2MoveDir = -v2Right;
			}
			isCheckMove = true;
		}
		v2MoveDir = v2MoveDir.normalized;
		
		// Option의 입력값 가져옴
		int nOptionMove = CXMLManager.GetOptionData(Define.OPTIONTYPE_CONTROL);
		float fTimer = 1f;
		// Option factor: 0 gives 1.5, 1 gives 1, 2 gives 2, 3 gives 2.5; any other value keeps 1
		// and has no minimum speed.
		switch (nOptionMove)
		{
		case 0: fTimer = 1.5f; break;
		case 1: fTimer = 1f; break;
		case 2: fTimer = 2f; break;
		case 3: fTimer = 2.5f; break;
		}

		if (!m_isClickMove && isCheckMove)
		{
			m_fClickDownTime = Time.time;
		}
		else if (m_isClickMove && isCheckMove && m_fClickDownTime > Define.FLOAT_ZERO)
		{
			// Examples: with option 1, 0.05 s held gives 0.1, raised to 0.2; 1 s gives 2; 2 s
			// gives 4, capped to 3. With option 0, 0.5 s gives 0.5 × 1.5 × 2 = 1.5.
			float fUpPoint = (Time.time - m_fClickDownTime) * fTimer;
			fAccelation = (fUpPoint / 1f) * 2f;
			switch (nOptionMove)
			{
				case 0: fAccelation = fAccelation < 0.4f ? 0.4f : fAccelation; break;	// 매우느림(기본)
				case 1: fAccelation = fAccelation < 0.2f ? 0.2f : fAccelation; break;	// 매우빠름(지금이게 디폴트값(기본})
				case 2: fAccelation = fAccelation < 0.5f ? 0.5f : fAccelation; break;	// 느림
				case 3: fAccelation = fAccelation < 0.7f ? 0.7f : fAccelation; break;	// 빠름
			}

			if (fAccelation > 3f)
			{
				fAccelation = 3f; // 최대값
			}
		}

		// Remembered for the next call, so only the first step of a hold restarts the timer.
		m_isClickMove = isCheckMove;

		return isCheckMove;
	}
	
	// 외부에서 색상 정보를 변경할때 설정
	public void SetColorItem(byte bKind, Color clrPick)
	{
		// bKind indexes m_matColorItem directly, so it must lie within that array; the change
		// applies to every renderer sharing that material.
		m_matColorItem[bKind].color = clrPick;
	}

	// Ball의 Timing Sync
	private void TimingSync(float fBallLen)
	{
		if (!m_isBallEffect)
		{
			return;
		}
		// Predicts 0.3 s ahead from the current velocity with no gravity term, then sorts the
		// horizontal gap into the kick band, else the knee band, else within 10 for heading. The
		// highlight lights only at a matching predicted height, ends excluded: 15 to 25 red, 40 to
		// 50 yellow, 90 to 100 green; otherwise it clears. m_nBallEffect records the result for
		// replay.
		bool isActive = false;
		
		// 예상 위치 계산
		Vector3 v3BallSpeed = m_trsBall.rigidbody.velocity;

		// 예상되는 공의 위치
		float fBallCacTime = 0.3f;
		// Example: a ball at height 40 falling at 60 is predicted at 40 + 0.3 × -60 = 22, which
		// lights red if the gap is in the kick band.
		Vector3 v3CalcBall = m_trsBall.position + (fBallCacTime * v3BallSpeed);
			
		// 예상되는 캐릭의 위치
		Vector3 v3CalcChar = m_trsMainChar.position + (fBallCacTime * m_v3CalcDir * m_fCalcAccelation);
			
		// 충돌체의 높이와, 캐릭터와 충돌체와의 XZ 축의 사이를 구한다.
		float fBallHigh = v3CalcBall.y;
		v3CalcBall.y = 0f; v3CalcChar.y = 0f;
		fBallLen = (v3CalcBall - v3CalcChar).magnitude;
		
		int nType = -1;
		if (fBallLen <= Define.KICK_MAXDISTANCE && fBallLen >= Define.KICK_MINDISTANCE)
		{
			nType = 0;
		}
		else if (fBallLen <= Define.KNEE_MAXDISTANCE && fBallLen >= Define.KNEE_MINDISTANCE)
		{
			nType = 1;
		}
		else if (fBallLen <= 10f)
		{
			nType = 2;
		}
		
		if (nType > -1)
		{
			switch (nType)
			{
				case 0:
					if (fBallHigh < 25 && fBallHigh > 15)
					{
						m_matTimingSync.color = new Color(1f, 0f, 0f, 0.7f);
						isActive = true;
						m_nBallEffect = Define.BALLEFFECT_RED; // kick
					}
					break;
				case 1:
					if (fBallHigh < 50 && fBallHigh > 40)
					{
						m_matTimingSync.color = new Color(1f, 1f, 0f, 0.7f);
						isActive = true;
						m_nBallEffect = Define.BALLEFFECT_YELLOW; // knee
					}
					break;
				case 2:
					if (fBallHigh < 100 && fBallHigh > 90)
					{
						m_matTimingSync.color = new Color(0f, 1f, 0f, 0.7f);
						isActive = true;
						m_nBallEffect = Define.BALLEFFECT_GREEN; // heading
					}
					break;
			}
		}

		if (!isActive)
		{
			m_nBallEffect = Define.BALLEFFECT_NONE;
			m_matTimingSync.color = new Color(0f, 0f, 0f, 0f);
		}
	}

	// 데이터 전송
	private void SendPlayData()
	{
		// Builds one '@'-separated string: state number, character position x, y, z, rotation x,
		// y, z, w, animation name and speed, ball position and rotation, then combo, hearts,
		// points and 'End'. Floats are rounded to 2 decimals, and the receiver has to read the
		// fields in this order.
		string strPlayData = string.Empty;
		strPlayData += ((int)m_eGameState).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsMainChar.position.x, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsMainChar.position.y, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsMainChar.position.z, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsMainChar.rotation.x, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsMainChar.rotation.y, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsMainChar.rotation.z, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsMainChar.rotation.w, 2))).ToString() + "@";
		strPlayData += m_clsMainCharAni.GetAniName() + "@";
		strPlayData += (((float)System.Math.Round(m_clsMainCharAni.GetAniSpeed(), 2))).ToString() + "@";
		
		strPlayData += (((float)System.Math.Round(m_trsBall.position.x, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsBall.position.y, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsBall.position.z, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsBall.rotation.x, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsBall.rotation.y, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsBall.rotation.z, 2))).ToString() + "@";
		strPlayData += (((float)System.Math.Round(m_trsBall.rotation.w, 2))).ToString() + "@";
		
		strPlayData += (m_nComboCount).ToString() + "@";
		strPlayData += (m_nHeartNum).ToString() + "@";
		strPlayData += (m_nPoint).ToString() + "@";
		strPlayData += "End@";
		MatchManager._SendPlayData(strPlayData);
	}

	// 상대방의 데이터를 표시
	public void SetOtherPlayData(ReplayData csReplayData)
	{
		// Ani 데이터 적용
		if (m_clsOtherCharAni.IsPlaying(csReplayData.m_strAniName))
		{
			m_clsOtherCharAni.SetAniSpeed(csReplayData.m_fAniSpeed);
		}
		else
		{
			m_clsOtherCharAni.Start(csReplayData.m_strAniName, string.Empty, true, csReplayData.m_fAniSpeed);
		}
		
		// 캐릭터 데이터 적용
		Vector3 v3GapPos = (csReplayData.m_v3BallPosition - csReplayData.m_v3Position);
		// Only the opponent character's rotation comes from the data; its position stays where it
		// is. The opponent ball is placed at that character plus half the sender's
		// ball-to-character offset, so an offset of (0, 80, 10) puts it 40 up and 5 forward. Lerp
		// with t = 1 returns the target, so the ball jumps straight there.
		m_trsOtherChar.rotation = csReplayData.m_rotRotation;
		Vector3 v3SetPos = m_trsOtherChar.position + (v3GapPos / 2f);
		m_trsOtherBall.position = Vector3.Lerp(m_trsOtherBall.position, v3SetPos, 1f);

		// 공 데이터 적용
		m_trsOtherBall.rotation = csReplayData.m_rotBallRotation;
		
		// 콤보카운트, 하트, 점수 표시
		int nComboCount = csReplayData.m_nComboCount;
		int nHeart = csReplayData.m_nHeartNum;
		int nPoint = csReplayData.m_nPoint;
		m_clsUIManager.SetOtherPlayData(nPoint, nHeart, nComboCount);
	}
	
	// 상대방의 캐릭터 셋팅
	public void OtherPlaySetting(string strOtherRegID, int nNationCode, int[] naOtherColor)
	{
		// naOtherColor must hold at least five values: [0] ball kind, [1] shoes kind, [2] to [4]
		// colours for the three colour items through Global.IntToColor. Ball materials follow the
		// same FOOTBALL_CLASS rule as BallChange, but the ground material is left unchanged.
		// Setting m_isMultiPlay turns on sending in FixedUpdate.
		Global.SetActiveRecursively(m_objOtherPlay, true);

		// 상대방의 공 색상 설정
		m_objOtherBall.GetComponent<MeshFilter>().mesh = m_meshFootBall[naOtherColor[0]];
		Material[] matBall = null;
		if (naOtherColor[0] == Define.FOOTBALL_CLASS)
		{
			matBall = new Material[3];
			matBall[0] = m_matFootBall[naOtherColor[0]];
			matBall[1] = m_matFootBall[3];
			matBall[2] = m_matFootBall[4];
		}
		else
		{
			matBall = new Material[1];
			matBall[0] = m_matFootBall[naOtherColor[0]];
		}
		m_objOtherBall.renderer.sharedMaterials = matBall;

		// 0 : ShoesKind
		Material[] materCloth = new Material[6];
		materCloth[0] = m_matOtherChar[0];
		materCloth[1] = m_matOtherChar[1];
		materCloth[3] = m_matOtherChar[3];
		materCloth[4] = m_matOtherChar[4];
		materCloth[5] = m_matOtherChar[5];
		if (naOtherColor[1] == Define.SHOES_YELLOW)
		{
			materCloth[2] = m_matOtherChar[2];
		}
		else if (naOtherColor[1] == Define.SHOES_BLACK)
		{
			materCloth[2] = m_matOtherChar[6];
		}
		
		m_skinOtherChar.sharedMaterials = materCloth;
		m_matOtherColorItem[0].color = Global.IntToColor(naOtherColor[2]);
		m_matOtherColorItem[1].color = Global.IntToColor(naOtherColor[3]);
		m_matOtherColorItem[2].color = Global.IntToColor(naOtherColor[4]);

		m_clsUIManager.OtherPlaySetting(strOtherRegID, nNationCode);
		m_isMultiPlay = true;
	}

	public void EndOtherPlay(int nOtherPoint)
	{
		// Shows the opponent's final score and returns the opponent character to a looping Idle.
		m_clsUIManager.EndOtherPlay(nOtherPoint);
		m_clsOtherCharAni.Start("Idle", string.Empty, true, 1f);
	}
	
	public void EndMatchPlay()
	{
		Global.SetActiveRecursively(m_objOtherPlay, false);
		m_isMultiPlay = false;
		m_clsUIManager.EndMatchPlay();
	}

	public void LeaveRoom()
	{
		// Hides the opponent, stops sending, and returns to the online screen with the camera
		// reset.
		Global.SetActiveRecursively(m_objOtherPlay, false);
		m_isMultiPlay = false;
		m_clsUIManager.LeaveRoom();
		m_eGameState = GAME_STATE.ONLINE;
		m_clsCameraControl.Init();
		OnOnline();
	}

	public int GetPoint()
	{
		return m_nPoint;
	}

	// 모든 엑션을 정지시킨다
	private void AllStop(bool isStop)
	{
		// true freezes everything: colliders off, the ball stopped and kinematic without gravity,
		// the animation paused, and the action back to ready. false restores colliders, physics
		// and animation but leaves the action kind as it is.
		if (isStop)
		{
			BodyCollinder(false, false);
			m_trsBall.rigidbody.velocity = new Vector3(0f, 0f, 0f);
			m_trsBall.rigidbody.isKinematic = true;
			m_trsBall.rigidbody.useGravity = false;
			m_clsMainCharAni.Pause(true);
			m_nActionKind = (int)CActionKind.ACTION_KICK;
		}
		else
		{
			BodyCollinder(true, true);
			m_trsBall.rigidbody.useGravity = true;
			m_trsBall.rigidbody.isKinematic = false;
			m_clsMainCharAni.Pause(false);
		}
	}
	
	// 어떠한 이벤트가 발생시 멈추도록 처리
	private void CheckStop()
	{
		// Runs CheckJudge for the current action with zeroed inputs, leaving its outputs unused,
		// then freezes everything through AllStop.
		float fForce = 0f;
		Vector3 v3ForceDir = new Vector3(0f, 0f, 0f);
		Vector3 v3TorquePos = new Vector3(0f, 0f, 0f);
		CheckJudge(m_nActionKind, ref fForce, ref v3ForceDir, ref v3TorquePos);

		AllStop(true);
	}

	// Kick 싱크 체크
	private void TestCodeKickSync()
	{
		// 테스트 코드
		if (m_fAutoTargetHigh < Define.FLOAT_ZERO)
		{
			return;
		}
		// Presses the move chosen by m_nAutoKind when the falling ball will reach
		// m_fAutoTargetHigh in less than m_fBestTime, estimating the time as height left divided
		// by total speed. Example: height 60, target 30 and speed 100 give 0.3 s, below 0.35, so
		// it fires. A negative target turns this off, and a resting ball has a normalized y of 0,
		// so a zero speed never reaches the division.
		Vector3 v3CheckBall = m_trsBall.rigidbody.velocity.normalized;
		float fSpeed = m_trsBall.rigidbody.velocity.magnitude;
		float fBallHigh = m_trsBall.position.y;
		if (v3CheckBall.y < 0 && m_fAutoTargetHigh < fBallHigh)
		{
			switch (m_nAutoKind)
			{
				case 0:
					{
						float fTimeSpace = (fBallHigh - m_fAutoTargetHigh) / fSpeed;
						if (m_fBestTime > fTimeSpace)
						{
							Define.Log("Auto Kick = " + fSpeed + "_" + fBallHigh + "_" + fTimeSpace);
							SetKick(true, false, false);
						}
					}
					break;
				case 1:
					{
						float fTimeSpace = (fBallHigh - m_fAutoTargetHigh) / fSpeed;
						if (m_fBestTime > fTimeSpace)
						{
							Define.Log("Auto Knee = " + fSpeed + "_" + fBallHigh + "_" + fTimeSpace);
							SetKick(false, true, false);
						}
					}
					break;
				case 2:
					{
						float fTimeSpace = (fBallHigh - m_fAutoTargetHigh) / fSpeed;
						if (m_fBestTime > fTimeSpace)
						{
							Define.Log("Auto Heading = " + fSpeed + "_" + fBallHigh + "_" + fTimeSpace);
							SetKick(false, false, true);
						}
					}
					break;

			}
		}

	}
}
