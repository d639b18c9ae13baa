/*
 * Builds the boot scene in code. Build creates LoadingManager and its loading image, then the
 * input, sound, network, message-router, sprite-camera, connection and plug-in objects, and stores
 * each one in a LoadingManager field. BuildInputManager is public so it can be called on its own,
 * and Child creates a named object under a parent. No game logic runs here; the code only creates
 * objects, adds components and sets fields.
 */
using UnityEngine;

/// <summary>
/// The boot scene: LoadingManager with its managers, the plug-in objects and the loading image,
/// wired as the scene would have them. Art is blank placeholders named by role.
/// </summary>
static class BootScene
{
	public const string NAME = "1_LoadingScene";

	/// <summary>
	/// The order of this list sets the indices of CSoundManager.m_vecSound: clip i is named
	/// "Sound_" plus entry i, so reordering or inserting an entry changes the index of every sound
	/// after it.
	/// </summary>
	private static readonly string[] s_strSounds =
	{
		"Wind", "Button", "GirlBreath", "GirlPower", "GirlScream", "BodyCrashLow", "BodyCrashHigh",
		"Start", "KickBad", "KickGood", "KickRun", "KneeBad", "KneeGood", "HeadingBad", "HeadingGood",
		"BounceHigh", "HeartCreate", "GirlCrash", "GirlFailEnd", "NewRecord", "MovingBonus",
		"ComboCount", "MissionStart", "MissionOk", "MissionFail",
	};

	public static void Build()
	{
		GameObject objLoading = new GameObject("LoadingManager");
		LoadingManager csLoading = objLoading.AddComponent<LoadingManager>();

		// The loading image is a child of LoadingManager, so it is kept across loads with it.
		csLoading.m_LodingBG = Child(objLoading, "LoadingBG");
		csLoading.m_LodingImage = Child(objLoading, "LoadingImage");
		// There are four loading textures, each 480x800, the same size that m_v3Scale gives the
		// loading image below.
		csLoading.m_texLoding = new Texture[4];
		for (int i = 0; i < csLoading.m_texLoding.Length; ++i)
		{
			csLoading.m_texLoding[i] = new Texture2D("Loading" + i, 480, 800);
		}
		csLoading.m_ubLoadingImage = csLoading.m_LodingImage.AddComponent<CUIBase>();
		csLoading.m_LodingImage.AddComponent<GUITexture>();
		// The point (240, 400) is the centre of a 480x800 screen, and the scale covers the whole
		// screen.
		csLoading.m_ubLoadingImage.m_v3Position = new Vector3(240f, 400f, 10f);
		csLoading.m_ubLoadingImage.m_v3Scale = new Vector3(480f, 800f, 1f);
		// The image is marked as not in use, and its nouse texture is set to loading texture 0.
		csLoading.m_ubLoadingImage.m_isNoUse = true;
		csLoading.m_ubLoadingImage.m_Textures.nouse = csLoading.m_texLoding[0];

		csLoading.m_InputManager = BuildInputManager();

		GameObject objSound = new GameObject("SoundManager");
		CSoundManager csSound = objSound.AddComponent<CSoundManager>();
		csSound.m_BGM = Child(objSound, "BGM");
		// Only the BGM source loops; the voice sources keep the AudioSource default.
		csSound.m_BGM.AddComponent<AudioSource>().loop = true;
		csSound.m_Sound = Child(objSound, "Sound");
		// Eight voice sources, Voice0 to Voice7, sit under the Sound object, separate from the BGM
		// source.
		for (int i = 0; i < 8; ++i)
		{
			Child(csSound.m_Sound, "Voice" + i).AddComponent<AudioSource>();
		}
		// Index 0 is the lobby track and index 1 is the play track, going by their names.
		csSound.m_vecBGM = new AudioClip[] { new AudioClip("BGM_Lobby", 60f), new AudioClip("BGM_Play", 90f) };
		csSound.m_vecSound = new AudioClip[s_strSounds.Length];
		for (int i = 0; i < s_strSounds.Length; ++i)
		{
			csSound.m_vecSound[i] = new AudioClip("Sound_" + s_strSounds[i], 1f);
		}
		csLoading.m_SoundManager = objSound;

		csLoading.m_NetManager = new GameObject("NetManager");
		csLoading.m_NetManager.AddComponent<NetManager>();
		csLoading.m_MsgRouter = new GameObject("MsgRouter");
		csLoading.m_MsgRouter.AddComponent<CMsgRouter>();

		csLoading.m_objSpriteCam = new GameObject("SpriteCamera");
		SpriteCamera csSpriteCam = csLoading.m_objSpriteCam.AddComponent<SpriteCamera>();
		// The SpriteCamera is given both the camera component and the object's transform.
		csSpriteCam.m_camParent = csLoading.m_objSpriteCam.AddComponent<Camera>();
		csSpriteCam.m_trsPosition = csLoading.m_objSpriteCam.transform;

		csLoading.m_objConnectManager = new GameObject("ConnectManager");
		csLoading.m_objConnectManager.AddComponent<ConnectManager>();

		// Plug-in objects; billing and multiplayer answer through their managers.
		csLoading.m_objAdmob = new GameObject("AdMob");
		csLoading.m_objInAppBilling = new GameObject("InAppBilling");
		// The billing manager and its listener sit on the same object.
		csLoading.m_objInAppBilling.AddComponent<GoogleIABManager>();
		csLoading.m_objInAppBilling.AddComponent<InAppBillingListener>();
		csLoading.m_objGPGService = new GameObject("GPGService");
		csLoading.m_objGPGMultiPlayer = new GameObject("GPGMultiPlayer");
		csLoading.m_objGPGMultiPlayer.AddComponent<GPGMultiplayerManager>();
	}

	// InputManager with its texts, the flag atlas and the device images (also in TestScene).
	public static GameObject BuildInputManager()
	{
		GameObject objInput = new GameObject("InputManager");
		CInputManager csInput = objInput.AddComponent<CInputManager>();
		csInput.m_objFpsText = Child(objInput, "FpsText");
		csInput.m_objFpsText.AddComponent<GUIText>();
		csInput.m_objGyroText = Child(objInput, "GyroText");
		csInput.m_objGyroText.AddComponent<GUIText>();
		csInput.m_objSlopeText = Child(objInput, "SlopeText");
		csInput.m_objSlopeText.AddComponent<GUIText>();
		csInput.m_texTotalNation = new Texture2D("Flag", 300, 300);
		csInput.m_texDevice = new Texture[] { new Texture2D("DeviceAndroid", 32, 32), new Texture2D("DeviceApple", 32, 32) };
		return objInput;
	}

	/// <summary>
	/// The new object is parented by transform only, so it keeps its default local position.
	/// </summary>
	private static GameObject Child(GameObject objParent, string strName)
	{
		GameObject obj = new GameObject(strName);
		obj.transform.parent = objParent.transform;
		return obj;
	}
}
