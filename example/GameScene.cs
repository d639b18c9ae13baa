// The scene "2_GameScene", built with the engine stand-in's API: the field, the character with its
// touch colliders, the ball, the opponent, the cameras, "Main" (GameManager), the managers and
// "UIMain" with every panel and a touch pad. Art is placeholders named by role. The boot scene's
// kept objects (InputManager, SoundManager, NetManager, MsgRouter, ConnectManager, SpriteCamera,
// LoadingManager) are not made here.
using UnityEngine;

static class GameScene
{
	// 캐릭터의 발 높이, 공의 시작 위치와 그림자 높이 (GameManager.GameStart, ShadowPos)
	private const float CHAR_Y = -2f;
	private const float BALL_REST_Y = 3.195f;
	private const float BALL_REST_Z = 30.65f;
	private const float BALL_RADIUS = 5.5f;
	private const float SHADOW_Y = -2.4f;
	// The solid ground's top: a ball lying on it rests at 2.6, below the 2.7 under which
	// GameManager's 10 s check counts a still ball as a ground touch.
	private const float GROUND_TOP = -2.9f;

	public static void Build()
	{
		// UIMain first: GameObject.Find returns the first active object of a name, and the
		// control button "Heading" shares its name with the character's heading collider.
		BuildUIMain();
		GameManager csGameManager = BuildField();
		BuildCameras(csGameManager);
		BuildManagers(csGameManager);
	}

	/************************************************************************/
	/* 3D: 바닥, 배경, 캐릭터, 공, 상대방, Main                             */
	/************************************************************************/
	private static GameManager BuildField()
	{
		// 바닥: kind 0 and 2 balls use material 0, kind 1 uses 1 (GameManager.BallChange)
		PhysicMaterial[] phymatGround = new PhysicMaterial[2];
		phymatGround[0] = new PhysicMaterial("GroundHard");
		phymatGround[0].bounciness = 0.6f;
		phymatGround[1] = new PhysicMaterial("GroundSoft");
		phymatGround[1].bounciness = 0.3f;

		GameObject objGround = CreateObject("Ground", null, new Vector3(0f, GROUND_TOP - 5f, 0f));
		BoxCollider colGround = objGround.AddComponent<BoxCollider>();
		colGround.size = new Vector3(3000f, 10f, 3000f);
		colGround.sharedMaterial = phymatGround[0];

		// A thin trigger on the ground top: the ball's touch reaches GameTrigger as "Ground". It
		// reaches above the bottom of a ball at the start spot, so a ball put there is already
		// touching it and a new game does not begin with a touch.
		GameObject objGroundTrigger = CreateObject("GroundTrigger", null, new Vector3(0f, GROUND_TOP + 0.35f, 0f));
		BoxCollider colGroundTrigger = objGroundTrigger.AddComponent<BoxCollider>();
		colGroundTrigger.size = new Vector3(3000f, 0.7f, 3000f);
		colGroundTrigger.isTrigger = true;

		// 하늘, 나무, 바람
		GameObject objSky = CreateObject("SkyBox", null, Vector3.zero);
		Animation aniSky = objSky.AddComponent<Animation>();
		AddClip(aniSky, "Rotation", 60f);
		ObjAnimation oaSky = AddObjAnimation(objSky);

		ObjAnimation[] oaTree = new ObjAnimation[3];
		for (int i = 0; i < oaTree.Length; ++i)
		{
			GameObject objTree = CreateObject("Tree" + i, null, new Vector3(-300f + 300f * i, CHAR_Y, 600f));
			AddMesh(objTree, "TreeMesh", new Material("Tree"));
			Animation aniTree = objTree.AddComponent<Animation>();
			AddClip(aniTree, "Wind", 1f);
			oaTree[i] = AddObjAnimation(objTree);
		}

		GameObject objWind = CreateObject("WindParticle", null, new Vector3(0f, 50f, 0f));
		ParticleRenderer partWind = objWind.AddComponent<ParticleRenderer>();
		partWind.sharedMaterial = new Material("Wind");

		// 캐릭터: slots 0 shirts, 1 pants, 2 yellow shoes, 3 hair, 4 skin, 5 face, 6 black shoes
		Material[] matChar = CreateCharMaterials("Char");
		Material[] matColorItem = new Material[] { matChar[0], matChar[1], matChar[3] };
		GameObject objChar = CreateObject("Character", null, new Vector3(0f, CHAR_Y, 0f));
		SkinnedMeshRenderer skinChar;
		ObjAnimation oaChar = CreateCharacter(objChar, "CharMesh", matChar, out skinChar);

		// 공을 차는 부분 (m_colContact), named as the clips BodyContact checks. The stand-in's
		// boxes stay axis-aligned, so each is square across. A box is the touch window of Define
		// less the ball's radius on each side, so a ball coming down first meets it with its centre
		// in the window: kick 27-40 out at 25.5 above the feet, knee 12.5-23.5 at 45.5, heading
		// within 6 at 100.5.
		Collider[] colContact = new Collider[5];
		colContact[0] = CreateBodyTrigger(objChar, "RKick", new Vector3(0f, 10f, 33.5f), new Vector3(2f, 20f, 2f));
		colContact[1] = CreateBodyTrigger(objChar, "LKick", new Vector3(0f, 10f, 33.5f), new Vector3(2f, 20f, 2f));
		colContact[2] = CreateBodyTrigger(objChar, "RKnee", new Vector3(0f, 30f, 18f), new Vector3(1f, 20f, 1f));
		colContact[3] = CreateBodyTrigger(objChar, "LKnee", new Vector3(0f, 30f, 18f), new Vector3(1f, 20f, 1f));
		colContact[4] = CreateBodyTrigger(objChar, "Heading", new Vector3(0f, 90f, 0.5f), new Vector3(1f, 10f, 1f));

		// 몸 (m_colBody, m_colBodyT): triggers too; the ball crossing them plays the sounds of
		// BodyCrash ("Head", "3" or "4", "Face", else the body). A touch in its window turns them
		// off (SetPrevCollinder), so only a missed or untimed touch is heard.
		Collider[] colBody = new Collider[4];
		colBody[0] = CreateBodyTrigger(objChar, "DummyHead", new Vector3(0f, 100f, 0f), new Vector3(10f, 10f, 10f));
		colBody[1] = CreateBodyTrigger(objChar, "DummyBody", new Vector3(0f, 50f, 0f), new Vector3(14f, 50f, 14f));
		colBody[2] = CreateBodyTrigger(objChar, "Dummy3", new Vector3(3f, 10f, 5f), new Vector3(4f, 20f, 4f));
		colBody[3] = CreateBodyTrigger(objChar, "Dummy4", new Vector3(-3f, 10f, 5f), new Vector3(4f, 20f, 4f));
		Collider[] colBodyT = new Collider[1];
		colBodyT[0] = CreateBodyTrigger(objChar, "Face", new Vector3(0f, 80f, 3f), new Vector3(8f, 8f, 8f));

		GameObject objCharDummy = CreateObject("CharDummy", null, new Vector3(0f, CHAR_Y, 0f));

		// 공
		Material[] matFootBall = new Material[5];
		for (int i = 0; i < matFootBall.Length; ++i)
		{
			matFootBall[i] = new Material("FootBall" + i);
		}
		Mesh[] meshFootBall = new Mesh[3];
		for (int i = 0; i < meshFootBall.Length; ++i)
		{
			meshFootBall[i] = new Mesh("FootBallMesh" + i);
		}
		Material[] matBallShadow = new Material[4];
		matBallShadow[0] = new Material("BallShadow");
		matBallShadow[1] = new Material("BallShadowKick");
		matBallShadow[2] = new Material("BallShadowKnee");
		matBallShadow[3] = new Material("BallShadowHeading");
		Material matTimingSync = new Material("TimingSync");

		Vector3 v3BallRest = new Vector3(0f, BALL_REST_Y, BALL_REST_Z);
		GameObject objBall = CreateObject("Ball", null, v3BallRest);
		Rigidbody rigidBall = objBall.AddComponent<Rigidbody>();
		rigidBall.mass = 1f;
		SphereCollider colBall = objBall.AddComponent<SphereCollider>();
		colBall.radius = BALL_RADIUS;
		GameTrigger gtBall = objBall.AddComponent<GameTrigger>();

		GameObject objRealBall = CreateObject("RealBall", objBall.transform, Vector3.zero);
		AddMesh(objRealBall, meshFootBall[0], matFootBall[0]);

		GameObject objTrail = CreateObject("BallTrail", objBall.transform, Vector3.zero);
		TrailRenderer trailBall = objTrail.AddComponent<TrailRenderer>();
		trailBall.time = 0.3f;
		trailBall.sharedMaterial = new Material("BallTrail");

		GameObject objTimingSync = CreateObject("TimingSync", objBall.transform, Vector3.zero);
		AddMesh(objTimingSync, "TimingSyncMesh", matTimingSync);

		// The dummy stands at the start spot; StartBall puts the physics ball where it is.
		GameObject objDummyBall = CreateObject("DummyBall", null, v3BallRest);
		AddMesh(objDummyBall, meshFootBall[0], matFootBall[0]);
		objDummyBall.SetActive(false);

		GameObject objShadow = CreateObject("BallShadow", null, new Vector3(0f, SHADOW_Y, BALL_REST_Z));
		MeshRenderer renderShadow = AddMesh(objShadow, "BallShadowMesh", matBallShadow[0]);

		GameObject objArrow = CreateObject("BallArrow", null, v3BallRest);
		AddMesh(objArrow, "BallArrowMesh", new Material("BallArrow"));
		objArrow.SetActive(false);

		// 상대방: kept inactive until a match (GameManager.OtherPlaySetting)
		Material[] matOtherChar = CreateCharMaterials("OtherChar");
		Material[] matOtherColorItem = new Material[] { matOtherChar[0], matOtherChar[1], matOtherChar[3] };
		GameObject objOtherPlay = CreateObject("OtherPlay", null, Vector3.zero);
		GameObject objOtherChar = CreateObject("OtherChar", objOtherPlay.transform, new Vector3(-100f, CHAR_Y, 0f));
		SkinnedMeshRenderer skinOtherChar;
		ObjAnimation oaOtherChar = CreateCharacter(objOtherChar, "OtherCharMesh", matOtherChar, out skinOtherChar);
		GameObject objOtherBall = CreateObject("OtherBall", objOtherPlay.transform, new Vector3(-100f, BALL_REST_Y, BALL_REST_Z));
		AddMesh(objOtherBall, meshFootBall[0], matFootBall[0]);
		objOtherPlay.SetActive(false);

		// Main: made after the animated objects, so their ObjAnimation.Start runs before
		// GameManager.Start plays the first clips.
		GameObject objMain = new GameObject("Main");
		GameManager csGameManager = objMain.AddComponent<GameManager>();
		csGameManager.m_trsBall = objBall.transform;
		csGameManager.m_trsMainChar = objChar.transform;
		csGameManager.m_trsCharDummy = objCharDummy.transform;
		csGameManager.m_clsMainCharAni = oaChar;
		csGameManager.m_renderFootBallPos = renderShadow;
		csGameManager.m_trsShadowBallPos = objShadow.transform;
		csGameManager.m_objBallArrow = objArrow;
		csGameManager.m_trailRender = trailBall;
		csGameManager.m_objRealBall = objRealBall;
		csGameManager.m_objDummyBall = objDummyBall;
		csGameManager.m_colBody = colBody;
		csGameManager.m_colBodyT = colBodyT;
		csGameManager.m_colContact = colContact;
		csGameManager.m_matBallShadow = matBallShadow;
		csGameManager.m_eGameState = GAME_STATE.MENU;
		csGameManager.m_matFootBall = matFootBall;
		csGameManager.m_meshFootBall = meshFootBall;
		csGameManager.m_matColorItem = matColorItem;
		csGameManager.m_ColliderGround = colGround;
		csGameManager.m_matTimingSync = matTimingSync;
		csGameManager.m_skinRenderChar = skinChar;
		csGameManager.m_matChar = matChar;
		csGameManager.m_phymatGround = phymatGround;
		csGameManager.m_oaTreeAni = oaTree;
		csGameManager.m_partWindRender = partWind;
		csGameManager.m_aniSkyBox = oaSky;
		csGameManager.m_matOtherChar = matOtherChar;
		csGameManager.m_objOtherPlay = objOtherPlay;
		csGameManager.m_trsOtherBall = objOtherBall.transform;
		csGameManager.m_trsOtherChar = objOtherChar.transform;
		csGameManager.m_clsOtherCharAni = oaOtherChar;
		csGameManager.m_objOtherBall = objOtherBall;
		csGameManager.m_skinOtherChar = skinOtherChar;
		csGameManager.m_matOtherColorItem = matOtherColorItem;

		gtBall.m_objGameManager = csGameManager;

		return csGameManager;
	}

	// The placeholder clips of both characters (GameManager, ObjAnimation users).
	private static ObjAnimation CreateCharacter(GameObject objChar, string strMeshName, Material[] matChar, out SkinnedMeshRenderer skinChar)
	{
		Animation aniChar = objChar.AddComponent<Animation>();
		AddClip(aniChar, "Idle", 1f);
		AddClip(aniChar, "UpIdle", 1f);
		AddClip(aniChar, "DownIdle", 1f);
		AddClip(aniChar, "UpDownIdle", 0.5f);
		AddClip(aniChar, "DownStop", 1f);
		AddClip(aniChar, "Start", 1f);
		AddClip(aniChar, "StartEnd", 0.5f);
		AddClip(aniChar, "RKick", 0.6f);
		AddClip(aniChar, "LKick", 0.6f);
		AddClip(aniChar, "RKnee", 0.6f);
		AddClip(aniChar, "LKnee", 0.6f);
		AddClip(aniChar, "Heading", 0.6f);
		AddClip(aniChar, "WalkFron_Up", 0.8f);
		AddClip(aniChar, "WalkFront_Down", 0.8f);
		AddClip(aniChar, "WalkBack_Up", 0.8f);
		AddClip(aniChar, "WalkBack_Down", 0.8f);
		AddClip(aniChar, "LobbyIdle", 2f);
		AddClip(aniChar, "Lobby1", 2f);
		AddClip(aniChar, "Lobby2", 1.5f);

		GameObject objMesh = CreateObject(strMeshName, objChar.transform, Vector3.zero);
		skinChar = objMesh.AddComponent<SkinnedMeshRenderer>();
		// Black shoes (kind 0) until GameManager.ShoesChange reads the option.
		skinChar.sharedMaterials = new Material[] { matChar[0], matChar[1], matChar[6], matChar[3], matChar[4], matChar[5] };

		return AddObjAnimation(objChar);
	}

	private static Material[] CreateCharMaterials(string strPrefix)
	{
		Material[] matChar = new Material[7];
		matChar[0] = new Material(strPrefix + "Shirts");
		matChar[1] = new Material(strPrefix + "Pants");
		matChar[2] = new Material(strPrefix + "ShoesYellow");
		matChar[3] = new Material(strPrefix + "Hair");
		matChar[4] = new Material(strPrefix + "Skin");
		matChar[5] = new Material(strPrefix + "Face");
		matChar[6] = new Material(strPrefix + "ShoesBlack");
		return matChar;
	}

	// A trigger box on the character, its centre and size in the character's space (feet at 0).
	private static Collider CreateBodyTrigger(GameObject objChar, string strName, Vector3 v3Center, Vector3 v3Size)
	{
		GameObject objBody = CreateObject(strName, objChar.transform, v3Center);
		BoxCollider colBody = objBody.AddComponent<BoxCollider>();
		colBody.size = v3Size;
		colBody.isTrigger = true;
		return colBody;
	}

	private static ObjAnimation AddObjAnimation(GameObject objAni)
	{
		ObjAnimation oaAni = objAni.AddComponent<ObjAnimation>();
		oaAni.m_isDefaultAni = false;
		oaAni.m_isDefalutLoop = true;
		oaAni.m_fDefaultAniSpeed = 0f;
		oaAni.m_szCurAniName = string.Empty;
		return oaAni;
	}

	private static void AddClip(Animation ani, string strClip, float fLength)
	{
		ani.AddClip(new AnimationClip(strClip, fLength), strClip);
	}

	private static MeshRenderer AddMesh(GameObject objMesh, string strMesh, Material matMesh)
	{
		return AddMesh(objMesh, new Mesh(strMesh), matMesh);
	}

	private static MeshRenderer AddMesh(GameObject objMesh, Mesh mesh, Material matMesh)
	{
		MeshFilter filter = objMesh.AddComponent<MeshFilter>();
		filter.sharedMesh = mesh;
		MeshRenderer render = objMesh.AddComponent<MeshRenderer>();
		render.sharedMaterial = matMesh;
		return render;
	}

	/************************************************************************/
	/* 카메라                                                               */
	/************************************************************************/
	private static void BuildCameras(GameManager csGameManager)
	{
		GameObject objCamLeft = CreateObject("CharLeft", null, new Vector3(-10f, 0f, 0f));
		GameObject objCamRight = CreateObject("CharRight", null, new Vector3(10f, 0f, 0f));

		// CameraControl.Init places it at (0, 125, 300) looking back at the character.
		GameObject objMainCam = CreateObject("Main Camera", null, new Vector3(0f, 125f, 300f));
		objMainCam.tag = "MainCamera";
		objMainCam.transform.rotation = Quaternion.Euler(10f, 180f, 0f);
		objMainCam.AddComponent<Camera>();
		CameraControl csCameraControl = objMainCam.AddComponent<CameraControl>();
		csCameraControl.m_csGameManager = csGameManager;
		csCameraControl.m_fCamDistance = 300f;
		csCameraControl.m_trsChar = csGameManager.m_trsMainChar;
		csCameraControl.m_trsBall = csGameManager.m_trsBall;
		csCameraControl.m_trsCharDummy = csGameManager.m_trsCharDummy;
		csCameraControl.m_isAutoRot = true;
		csCameraControl.m_trsCharLeft = objCamLeft.transform;
		csCameraControl.m_trsCharRight = objCamRight.transform;
		csGameManager.m_clsCameraControl = csCameraControl;

		GameObject objFollowCam = CreateObject("FollowCamera", null, new Vector3(0f, 150f, -250f));
		objFollowCam.AddComponent<Camera>();
		CCameraController csCamController = objFollowCam.AddComponent<CCameraController>();
		csCamController.m_eCameraState = eCAMERA_STATE.PLAY;
		csCamController.m_objChar = csGameManager.m_trsMainChar.gameObject;
		csCamController.m_objBall = csGameManager.m_trsBall.gameObject;

		// A mesh in the sprite camera's pixel space, scaled to the screen by SpriteCamera.
		GameObject objMeshUI = CreateObject("MeshUI", null, new Vector3(240f, 400f, 0f));
		AddMesh(objMeshUI, "MeshUIPlane", new Material("MeshUI"));
		objMeshUI.AddComponent<MeshUI>();
	}

	/************************************************************************/
	/* 매니저                                                               */
	/************************************************************************/
	private static void BuildManagers(GameManager csGameManager)
	{
		GameObject objControlManager = new GameObject("ControlManager");
		ControlManager csControlManager = objControlManager.AddComponent<ControlManager>();
		csControlManager.m_csGameManager = csGameManager;

		GameObject objTutorialManager = new GameObject("TutorialManager");
		objTutorialManager.AddComponent<TutorialManager>();

		GameObject objSavePlayControl = new GameObject("SavePlayControl");
		SavePlayControl csSavePlayControl = objSavePlayControl.AddComponent<SavePlayControl>();
		csSavePlayControl.m_clsGameManager = csGameManager;

		// CInputManager.SetUIList() clears its lists and registers what is under "UISet"; UIMain
		// registers its own elements with SetUIList("UIMain"), so UIMain is not put under it.
		new GameObject("UISet");
	}

	/************************************************************************/
	/* UI: positions in pixels of a 480x800 screen, y down from the top     */
	/************************************************************************/
	private static void BuildUIMain()
	{
		GameObject objUIMain = new GameObject("UIMain");
		UIMain csUIMain = objUIMain.AddComponent<UIMain>();
		Transform trsUIMain = objUIMain.transform;
		csUIMain.m_Skin = new GUISkin();
		csUIMain.m_Skin.name = "UISkin";
		csUIMain.m_bItemKind = 255;
		csUIMain.m_eMatchState = MATCH_STATE.NONE;
		csUIMain.m_oaArrow = new CUIBase[0];

		// HUD: hearts, point texts and the achievement gift, never hidden as a group
		Transform trsHUD = CreateObject("HUD", trsUIMain, Vector3.zero).transform;
		csUIMain.m_oaHeart = new GameObject[5];
		for (int i = 0; i < csUIMain.m_oaHeart.Length; ++i)
		{
			csUIMain.m_oaHeart[i] = CreateImage(trsHUD, "Heart" + i, "Heart", 25f + 40f * i, 30f, 36f, 36f).gameObject;
			csUIMain.m_oaHeart[i].SetActive(false);
		}
		// 0 = Point, 1 = BestPoint, 2 = hearts above 5
		csUIMain.m_oaSpriteText = new SpriteText[3];
		csUIMain.m_oaSpriteText[0] = CreateText(trsHUD, "PointText", 300f, 30f);
		csUIMain.m_oaSpriteText[1] = CreateText(trsHUD, "BestPointText", 370f, 30f);
		csUIMain.m_oaSpriteText[2] = CreateText(trsHUD, "HeartPlusText", 225f, 30f);
		csUIMain.m_uiAchiveGift = CreateImage(trsHUD, "AchiveGift", "AchiveGift", 440f, 30f, 50f, 40f);

		// Menu
		GameObject objMenu = CreatePanel(trsUIMain, "Menu", true);
		csUIMain.m_objMenu = objMenu;
		string[] strMenu = new string[] { "0.Start", "1.Online", "2.Shop", "3.Option", "4.Tutorial" };
		for (int i = 0; i < strMenu.Length; ++i)
		{
			CreateButton(objMenu.transform, objUIMain, "OnMenu", strMenu[i], 240f, 300f + 80f * i, 240f, 60f);
		}

		// Control: 0 Kick, 1 Knee, 2 Heading, 3 Left, 4 Right; they report through ControlManager
		GameObject objControl = CreatePanel(trsUIMain, "Control", false);
		csUIMain.m_objControl = objControl;
		csUIMain.m_uiControl = new CUIBase[5];
		csUIMain.m_uiControl[0] = CreateControl(objControl.transform, "Kick", 1, 250f);
		csUIMain.m_uiControl[1] = CreateControl(objControl.transform, "Knee", 2, 340f);
		csUIMain.m_uiControl[2] = CreateControl(objControl.transform, "Heading", 3, 430f);
		csUIMain.m_uiControl[3] = CreateControl(objControl.transform, "Left", 4, 50f);
		csUIMain.m_uiControl[4] = CreateControl(objControl.transform, "Right", 5, 140f);

		// Combo: 0 label, then the digits right to left (1 ones ... 3 highest)
		GameObject objCombo = CreatePanel(trsUIMain, "Combo", false);
		csUIMain.m_objCombo = objCombo;
		csUIMain.m_uiCombo = new CUIBase[4];
		csUIMain.m_uiCombo[0] = CreateImage(objCombo.transform, "ComboLabel", "Combo", 170f, 130f, 120f, 40f);
		csUIMain.m_uiCombo[1] = CreateImage(objCombo.transform, "ComboDigit1", "ComboDigit", 320f, 130f, 30f, 40f);
		csUIMain.m_uiCombo[2] = CreateImage(objCombo.transform, "ComboDigit2", "ComboDigit", 290f, 130f, 30f, 40f);
		csUIMain.m_uiCombo[3] = CreateImage(objCombo.transform, "ComboDigit3", "ComboDigit", 260f, 130f, 30f, 40f);

		// Moving: 0 label, 1 number
		GameObject objMoving = CreatePanel(trsUIMain, "Moving", false);
		csUIMain.m_objMoving = objMoving;
		csUIMain.m_uiMoving = new CUIBase[2];
		csUIMain.m_uiMoving[0] = CreateImage(objMoving.transform, "MovingLabel", "Moving", 200f, 180f, 140f, 40f);
		csUIMain.m_uiMoving[1] = CreateImage(objMoving.transform, "MovingNumber", "MovingNumber", 300f, 180f, 30f, 40f);

		// Mission: five steps and the reward
		GameObject objMission = CreatePanel(trsUIMain, "Mission", false);
		csUIMain.m_objMission = objMission;
		csUIMain.m_oaStep = new CUIBase[5];
		for (int i = 0; i < csUIMain.m_oaStep.Length; ++i)
		{
			csUIMain.m_oaStep[i] = CreateImage(objMission.transform, "MissionStep" + i, "MissionStep", 140f + 40f * i, 230f, 36f, 36f);
		}
		csUIMain.m_sptHeartNum = CreateText(objMission.transform, "MissionHeartText", 350f, 230f);

		// Result: 0 kick, 1 knee, 2 heading, 3 combo, 4 the fifth record slot, 5 total
		GameObject objResult = CreatePanel(trsUIMain, "Result", false);
		csUIMain.m_objResult = objResult;
		string[] strResult = new string[] { "ResultKick", "ResultKnee", "ResultHeading", "ResultCombo", "ResultExtra", "ResultTotal" };
		csUIMain.m_sptResultText = new SpriteText[strResult.Length];
		for (int i = 0; i < strResult.Length; ++i)
		{
			csUIMain.m_sptResultText[i] = CreateText(objResult.transform, strResult[i], 300f, 220f + 50f * i);
		}
		csUIMain.m_uiNewRecord = CreateImage(objResult.transform, "NewRecord", "NewRecord", 240f, 120f, 240f, 60f);
		CreateButton(objResult.transform, objUIMain, "OnCloseResult", "ResultClose", 240f, 650f, 200f, 60f);

		// Online: 1 to 3 need the sign-in (m_oaOnline)
		GameObject objOnline = CreatePanel(trsUIMain, "Online", false);
		csUIMain.m_objOnline = objOnline;
		csUIMain.m_oaOnline = new CUIBase[3];
		CreateButton(objOnline.transform, objUIMain, "OnOnline", "0.Relogin", 240f, 200f, 240f, 60f);
		csUIMain.m_oaOnline[0] = CreateButton(objOnline.transform, objUIMain, "OnOnline", "1.Match", 240f, 280f, 240f, 60f);
		csUIMain.m_oaOnline[1] = CreateButton(objOnline.transform, objUIMain, "OnOnline", "2.Achievements", 240f, 360f, 240f, 60f);
		csUIMain.m_oaOnline[2] = CreateButton(objOnline.transform, objUIMain, "OnOnline", "3.Leaderboards", 240f, 440f, 240f, 60f);
		CreateButton(objOnline.transform, objUIMain, "OnOnline", "4.OnlineBack", 240f, 620f, 200f, 60f);
		csUIMain.m_sptNetworkMsg = CreateText(objOnline.transform, "NetworkMsg", 240f, 530f);

		// Shop: m_uiShop[i] is button i; 10 to 12 are the colour swatches
		GameObject objShop = CreatePanel(trsUIMain, "Shop", false);
		csUIMain.m_objShop = objShop;
		Transform trsShop = objShop.transform;
		csUIMain.m_uiShop = new CUIBase[13];
		csUIMain.m_uiShop[0] = CreateButton(trsShop, objUIMain, "OnShop", "0.Package", 240f, 130f, 300f, 60f);
		csUIMain.m_uiShop[1] = CreateButton(trsShop, objUIMain, "OnShop", "1.Shoes0", 160f, 230f, 140f, 70f);
		csUIMain.m_uiShop[2] = CreateButton(trsShop, objUIMain, "OnShop", "2.Shoes1", 320f, 230f, 140f, 70f);
		csUIMain.m_uiShop[3] = CreateButton(trsShop, objUIMain, "OnShop", "3.Ball0", 100f, 330f, 120f, 70f);
		csUIMain.m_uiShop[4] = CreateButton(trsShop, objUIMain, "OnShop", "4.Ball1", 240f, 330f, 120f, 70f);
		csUIMain.m_uiShop[5] = CreateButton(trsShop, objUIMain, "OnShop", "5.Ball2", 380f, 330f, 120f, 70f);
		csUIMain.m_uiShop[6] = CreateButton(trsShop, objUIMain, "OnShop", "6.ColorShirts", 100f, 430f, 120f, 70f);
		csUIMain.m_uiShop[7] = CreateButton(trsShop, objUIMain, "OnShop", "7.ColorPants", 240f, 430f, 120f, 70f);
		csUIMain.m_uiShop[8] = CreateButton(trsShop, objUIMain, "OnShop", "8.ColorHair", 380f, 430f, 120f, 70f);
		csUIMain.m_uiShop[9] = CreateButton(trsShop, objUIMain, "OnShop", "9.ShopBack", 240f, 620f, 200f, 60f);
		csUIMain.m_uiShop[10] = CreateImage(trsShop, "10.SwatchShirts", "Swatch", 100f, 500f, 60f, 30f);
		csUIMain.m_uiShop[11] = CreateImage(trsShop, "11.SwatchPants", "Swatch", 240f, 500f, 60f, 30f);
		csUIMain.m_uiShop[12] = CreateImage(trsShop, "12.SwatchHair", "Swatch", 380f, 500f, 60f, 30f);

		// ColorPicker: the picker reads touches in ColorArea (a 200x200 square, the hue bar at 3/4)
		GameObject objColorPicker = CreatePanel(trsUIMain, "ColorPicker", false);
		csUIMain.m_objColorPicker = objColorPicker;
		CUIBase uiColorArea = CreateImage(objColorPicker.transform, "ColorArea", "ColorArea", 240f, 330f, 280f, 200f);
		CreateButton(objColorPicker.transform, objUIMain, "OnShop", "100.ColorOK", 240f, 520f, 200f, 60f);
		colorpicker.VelverexColorPicker csColorPicker = objColorPicker.AddComponent<colorpicker.VelverexColorPicker>();
		csColorPicker.m_uiParent = uiColorArea;
		csUIMain.m_csColorPicker = csColorPicker;

		// Option: 0 BGM, 1 Sound, 2 Guide, 3 Camera, 4 Control, 5 the control speed shown
		GameObject objOption = CreatePanel(trsUIMain, "Option", false);
		csUIMain.m_objOption = objOption;
		Transform trsOption = objOption.transform;
		csUIMain.m_uiOption = new CUIBase[6];
		csUIMain.m_uiOption[0] = CreateButton(trsOption, objUIMain, "OnOption", "0.BGM", 240f, 180f, 220f, 60f);
		csUIMain.m_uiOption[1] = CreateButton(trsOption, objUIMain, "OnOption", "1.Effect", 240f, 260f, 220f, 60f);
		csUIMain.m_uiOption[2] = CreateButton(trsOption, objUIMain, "OnOption", "2.Guide", 240f, 340f, 220f, 60f);
		csUIMain.m_uiOption[3] = CreateButton(trsOption, objUIMain, "OnOption", "3.Camera", 240f, 420f, 220f, 60f);
		csUIMain.m_uiOption[4] = CreateButton(trsOption, objUIMain, "OnOption", "4.Control", 180f, 500f, 220f, 60f);
		csUIMain.m_uiOption[5] = CreateImage(trsOption, "5.ControlSpeed", "ControlSpeed", 360f, 500f, 120f, 60f);
		CreateButton(trsOption, objUIMain, "OnOption", "6.OptionBack", 240f, 620f, 200f, 60f);

		// TutorialMenu
		GameObject objTutorialMenu = CreatePanel(trsUIMain, "TutorialMenu", false);
		csUIMain.m_objTutorialMenu = objTutorialMenu;
		CreateButton(objTutorialMenu.transform, objUIMain, "OnTutorial", "0.Tutorial0", 240f, 300f, 240f, 60f);
		CreateButton(objTutorialMenu.transform, objUIMain, "OnTutorial", "1.Tutorial1", 240f, 400f, 240f, 60f);
		CreateButton(objTutorialMenu.transform, objUIMain, "OnTutorial", "2.TutorialBack", 240f, 620f, 200f, 60f);

		// Tutorial: the title (TEX0 tutorial 0, TEX2 tutorial 1), the help tip and the exit
		GameObject objTutorial = CreatePanel(trsUIMain, "Tutorial", false);
		csUIMain.m_objTutorial = objTutorial;
		csUIMain.m_uiTitle = CreateImage(objTutorial.transform, "TutorialTitle", "TutorialTitle", 240f, 80f, 300f, 40f);
		CreateButton(objTutorial.transform, objUIMain, "ExitTutorial", "TutorialExit", 440f, 80f, 60f, 40f);
		csUIMain.m_uiGameTip = CreateButton(objTutorial.transform, objUIMain, "NextGameTip", "GameTip", 240f, 420f, 400f, 300f);
		SetDepth(csUIMain.m_uiGameTip, 2f);
		csUIMain.m_sptNotice = CreateText(objTutorial.transform, "TutorialNotice", 240f, 600f);

		// MatchDlg: the box (TEX0 waiting, TEX1 result), its two texts and two buttons
		GameObject objMatchDlg = CreatePanel(trsUIMain, "MatchDlg", false);
		csUIMain.m_objMatchDlg = objMatchDlg;
		csUIMain.m_uiMatchDlg = CreateImage(objMatchDlg.transform, "MatchDlgBox", "MatchDlg", 240f, 300f, 360f, 160f);
		csUIMain.m_sptMatchText = new SpriteText[2];
		csUIMain.m_sptMatchText[0] = CreateText(objMatchDlg.transform, "MatchWaitText", 240f, 280f);
		csUIMain.m_sptMatchText[1] = CreateText(objMatchDlg.transform, "MatchResultText", 240f, 330f);
		csUIMain.m_uiMatchButton = new CUIBase[2];
		csUIMain.m_uiMatchButton[0] = CreateButton(objMatchDlg.transform, objUIMain, "OnMatch", "0.MatchAgain", 150f, 480f, 160f, 60f);
		csUIMain.m_uiMatchButton[1] = CreateButton(objMatchDlg.transform, objUIMain, "OnMatch", "1.MatchLeave", 330f, 480f, 160f, 60f);

		// MatchUI: the opponent's flag, name, point, hearts, combo and game over
		GameObject objMatchUI = CreatePanel(trsUIMain, "MatchUI", false);
		csUIMain.m_objMatchUI = objMatchUI;
		csUIMain.m_uiFlag = CreateImage(objMatchUI.transform, "OtherFlag", "OtherFlag", 40f, 280f, 40f, 30f);
		GameObject objOtherName = CreateObject("OtherName", objMatchUI.transform, Vector3.zero);
		objOtherName.transform.position = new Vector3(70f / Define.SCREEN_WIDTH, 1f - 280f / Define.SCREEN_HEIGHT, 1f);
		csUIMain.m_guiTextName = objOtherName.AddComponent<GUIText>();
		csUIMain.m_uiComboBack = CreateImage(objMatchUI.transform, "OtherComboBack", "OtherComboBack", 380f, 280f, 60f, 30f);
		csUIMain.m_sptOtherText = new SpriteText[4];
		csUIMain.m_sptOtherText[0] = CreateText(objMatchUI.transform, "OtherPoint", 240f, 280f);
		csUIMain.m_sptOtherText[1] = CreateText(objMatchUI.transform, "OtherHeart", 310f, 280f);
		csUIMain.m_sptOtherText[2] = CreateText(objMatchUI.transform, "OtherCombo", 380f, 280f);
		csUIMain.m_sptOtherText[3] = CreateText(objMatchUI.transform, "OtherGameOver", 240f, 320f);

		// NoticeBack: shown over the bottom of the screen with its text
		GameObject objNoticeBack = CreatePanel(trsUIMain, "NoticeBack", false);
		csUIMain.m_objNoticeBack = objNoticeBack;
		CUIBase uiNoticeBox = CreateImage(objNoticeBack.transform, "NoticeBox", "NoticeBox", 240f, 740f, 440f, 80f);
		SetDepth(uiNoticeBox, 3f);
		uiNoticeBox.m_isUseStateChange = false;
		csUIMain.m_sptNoticeText = CreateText(objNoticeBack.transform, "NoticeText", 240f, 740f);

		// Textures that UIMain swaps in, named by role and index
		csUIMain.m_texNumber = CreateTextures("Number", 11);
		csUIMain.m_texMissionIcon = CreateTextures("MissionIcon", 9);
		csUIMain.m_texGameTip = CreateTextures("GameTip", 7);

		BuildTouchPad(csUIMain);
	}

	// TouchPad: a joystick and a move pad in the left margin, clear of the game's buttons; their
	// elements reach JoyStickControl and CControllerUI by message.
	private static void BuildTouchPad(UIMain csUIMain)
	{
		GameObject objTouchPad = CreatePanel(csUIMain.transform, "TouchPad", true);
		// Letting go of the stick sends JoyStickTouchEnd: it glides back to its base.
		JoyStickControl csJoyStick = objTouchPad.AddComponent<JoyStickControl>();
		CUIBase uiStick = CreateUI(objTouchPad.transform, "JoyStick", "JoyStick", 40f, 120f, 50f, 50f, 1f);
		uiStick.m_szMessageTarget = objTouchPad;
		uiStick.m_szMessage = uiStick.m_szMessageCancle = "JoyStickTouchEnd";
		csJoyStick.m_ubJoystick = uiStick;
		csJoyStick.m_objJoystick = uiStick.gameObject;
		csJoyStick.m_clsUIControl = csUIMain;

		// The move pad: CControllerUI takes its child elements as the move button and the targets.
		// Holding the move button makes AttackBtn and ResetBtn inactive until it is let go; they
		// are images, since a button's own Update makes it active again each frame.
		GameObject objMovePad = CreateObject("MovePad", objTouchPad.transform, Vector3.zero);
		objMovePad.AddComponent<CControllerUI>();
		// A held move button is put 50 px above the finger that UIProcess last gave, at (0, 750)
		// when none was given, so it stands there to stay under the finger that holds it.
		CUIBase uiMove = CreateUI(objMovePad.transform, "MoveBtn", "MoveBtn", 0f, 750f, 20f, 60f, 1f);
		uiMove.m_szMessageTarget = objMovePad;
		uiMove.m_szMessageClicked = "ControllerMoveTouch";
		uiMove.m_szMessage = uiMove.m_szMessageCancle = "ControllerMoveTouchEnd";
		// A tapped ball is the target, shown half as big again; CControllerUI sizes targets 49 x 50.
		CUIBase uiTarget = CreateUI(objMovePad.transform, "TargetBall", "TargetBall", 40f, 210f, 49f, 50f, 1f);
		uiTarget.m_szMessageTarget = objMovePad;
		uiTarget.m_szMessage = "ControllerTargetBall";
		CreateImage(objTouchPad.transform, "AttackBtn", "AttackBtn", 20f, 610f, 36f, 30f);
		CreateImage(objTouchPad.transform, "ResetBtn", "ResetBtn", 20f, 650f, 36f, 30f);
	}

	private static GameObject CreatePanel(Transform trsUIMain, string strName, bool isActive)
	{
		GameObject objPanel = CreateObject(strName, trsUIMain, Vector3.zero);
		objPanel.SetActive(isActive);
		return objPanel;
	}

	// An element with its GUITexture; its transform is set as CUIBase.Start sets it.
	private static CUIBase CreateUI(Transform trsParent, string strName, string strTexture, float fX, float fY, float fWidth, float fHeight, float fDepth)
	{
		GameObject objUI = CreateObject(strName, trsParent, Vector3.zero);
		GUITexture guiTex = objUI.AddComponent<GUITexture>();
		CUIBase uiBase = objUI.AddComponent<CUIBase>();
		uiBase.m_v3Position = new Vector3(fX, fY, fDepth);
		uiBase.m_v3Scale = new Vector3(fWidth, fHeight, 1f);
		uiBase.m_Textures.normal = new Texture2D(strTexture, 64, 64);
		uiBase.m_Textures.hover = new Texture2D(strTexture + "_Hover", 64, 64);
		uiBase.m_Textures.armed = new Texture2D(strTexture + "_Armed", 64, 64);
		uiBase.m_Textures.nouse = new Texture2D(strTexture + "_NoUse", 64, 64);
		guiTex.texture = uiBase.m_Textures.normal;
		guiTex.color = uiBase.m_v4Color;
		objUI.transform.position = new Vector3(fX / Define.SCREEN_WIDTH, 1f - fY / Define.SCREEN_HEIGHT, fDepth);
		objUI.transform.localScale = new Vector3(fWidth / Define.SCREEN_WIDTH, fHeight / Define.SCREEN_HEIGHT, 1f);
		return uiBase;
	}

	// A larger depth is hit-tested first (CUIBase.CompareTo).
	private static void SetDepth(CUIBase uiBase, float fDepth)
	{
		uiBase.m_v3Position.z = fDepth;
		Vector3 v3Pos = uiBase.transform.position;
		v3Pos.z = fDepth;
		uiBase.transform.position = v3Pos;
	}

	// A button that sends strMessage to UIMain with itself, "<number>.<label> (CUIBase)".
	private static CUIBase CreateButton(Transform trsParent, GameObject objTarget, string strMessage, string strName, float fX, float fY, float fWidth, float fHeight)
	{
		CUIBase uiButton = CreateUI(trsParent, strName, "Button_" + strName, fX, fY, fWidth, fHeight, 1f);
		uiButton.m_szMessageTarget = objTarget;
		uiButton.m_szMessage = strMessage;
		return uiButton;
	}

	// A control button along the bottom; it reports through ControlManager, not by message.
	private static CUIBase CreateControl(Transform trsParent, string strName, int nControlKind, float fX)
	{
		CUIBase uiControl = CreateUI(trsParent, strName, "Control_" + strName, fX, 730f, 80f, 80f, 1f);
		uiControl.m_isControl = true;
		uiControl.m_nControlKind = nControlKind;
		return uiControl;
	}

	// A picture that takes no touch; its texture follows the manual state or the use status.
	private static CUIBase CreateImage(Transform trsParent, string strName, string strTexture, float fX, float fY, float fWidth, float fHeight)
	{
		CUIBase uiImage = CreateUI(trsParent, strName, strTexture, fX, fY, fWidth, fHeight, 0f);
		uiImage.m_isStatic = true;
		return uiImage;
	}

	// A text; SpriteText's position is in pixels from the bottom left, fY is from the top.
	private static SpriteText CreateText(Transform trsParent, string strName, float fX, float fY)
	{
		GameObject objText = CreateObject(strName, trsParent, Vector3.zero);
		objText.transform.position = new Vector3(fX, Define.SCREEN_HEIGHT - fY, 0f);
		return objText.AddComponent<SpriteText>();
	}

	private static Texture[] CreateTextures(string strRole, int nCount)
	{
		Texture[] texRole = new Texture[nCount];
		for (int i = 0; i < nCount; ++i)
		{
			texRole[i] = new Texture2D(strRole + i, 64, 64);
		}
		return texRole;
	}

	private static GameObject CreateObject(string strName, Transform trsParent, Vector3 v3LocalPosition)
	{
		GameObject obj = new GameObject(strName);
		if (trsParent != null)
		{
			obj.transform.parent = trsParent;
		}
		obj.transform.localPosition = v3LocalPosition;
		return obj;
	}
}
