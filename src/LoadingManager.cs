/*
 * Keeps the input, sound, network, connection, sprite-camera, ad, billing and GPG objects alive
 * across scene loads, caches their components in static fields for the static getters, and shows
 * an animated loading overlay while a registered scene load runs. Start begins a chain of Invoke
 * callbacks: CheckAdMob polls once a second until ad setup reports ready or five checks pass, then
 * starts the game-scene load and hands over to CheckInApp, which polls billing the same way before
 * starting GPG setup. LodingProcess registers the load that Update watches, and MAKEDWORD, HIWORD
 * and LOWORD pack and split 32-bit words.
 */
using UnityEngine;

class LoadingManager : MonoBehaviour
{
    public GameObject m_LodingBG;
    public GameObject m_InputManager;
    public GameObject m_SoundManager;
    public GameObject m_NetManager;
    public GameObject m_MsgRouter;
    public GameObject m_objSpriteCam;
    public GameObject m_objConnectManager;
    public GameObject m_objAdmob;
    public GameObject m_objInAppBilling;
    public GameObject m_objGPGService;
    public GameObject m_objGPGMultiPlayer;
    public GameObject m_LodingImage;
    public CUIBase m_ubLoadingImage;

    /// <summary>
    /// Overlay animation frames that Update cycles through in order, wrapping to index 0, so the
    /// array must hold at least one texture.
    /// </summary>
    public UnityEngine.Texture[] m_texLoding;
    private int m_nIndex;
    /// <summary>
    /// Seconds since the current load was registered; zero marks the first frame of a new load,
    /// which is when SetLoading runs.
    /// </summary>
    private float m_fLoadingMaxTime;
    /// <summary>
    /// Pending scene load; null means no overlay is shown. It is static so LodingProcess can
    /// register a load without an instance.
    /// </summary>
    static public AsyncOperation m_LodingProcess = null;

    static public string m_strSceneName = string.Empty;

    static ConnectManager m_clsConnectManager = null;
    static CInputManager  m_clsInputManager = null;
    static CSoundManager  m_clsSoundManager = null;
    static NetManager     m_clsNetManager = null;

    static SpriteCamera m_clsSpriteCamera = null;

    /// <summary>
    /// Poll counter shared by CheckAdMob and CheckInApp; each resets it to 0 when it stops polling,
    /// so the next stage counts from zero.
    /// </summary>
    int m_nCountCheck = 0;
    float m_fIndexTime = 0;

    /////////////////////////////////////////////////////////////////////////////////////
    /// 로딩이벤트 처리 
    void Awake()
    {
        /// 씬 갱신시 파괴되지 않게 해준다 
        DontDestroyOnLoad(this);
        DontDestroyOnLoad(m_InputManager);
        DontDestroyOnLoad(m_SoundManager);
        DontDestroyOnLoad(m_NetManager);
        DontDestroyOnLoad(m_MsgRouter);
        DontDestroyOnLoad(m_objSpriteCam);
        DontDestroyOnLoad(m_objConnectManager);
        DontDestroyOnLoad(m_objAdmob);
        DontDestroyOnLoad(m_objInAppBilling);
        DontDestroyOnLoad(m_objGPGService);
        DontDestroyOnLoad(m_objGPGMultiPlayer);

        // The static references are assigned here, so the getters at the end of the class return
        // null until Awake has run.
        m_clsConnectManager = m_objConnectManager.GetComponent<ConnectManager>();
        m_clsInputManager   = m_InputManager.GetComponent<CInputManager>();
        m_clsSoundManager   = m_SoundManager.GetComponent<CSoundManager>();
        m_clsNetManager     = m_NetManager.GetComponent<NetManager>();

        m_clsSpriteCamera = m_objSpriteCam.GetComponent<SpriteCamera>();

        m_LodingProcess = null;

        m_nIndex = 0;
        m_fLoadingMaxTime = 0.0f;
        m_fIndexTime = 0;

        CXMLManager.Init();

        if (m_SoundManager != null)
        {
            COptionData clsOption = CXMLManager.GetOptionData();
            // Any option value above 0 turns the channel on, and 0 or a negative value turns it
            // off.
            m_SoundManager.GetComponent<CSoundManager>().m_isBGM_On = (clsOption.m_nBGM > 0) ? true : false; 
            m_SoundManager.GetComponent<CSoundManager>().m_isSound_On = (clsOption.m_nEffect > 0) ? true : false;
        }

        Global.SetActiveRecursively(m_LodingImage, false);
    }

    void Start()
    {
        AndroidManager.GetCountry();

        m_clsConnectManager.AutoConnect();

        AdMobInit();
        // The first ad check runs one second after Start.
        Invoke("CheckAdMob", 1.0f);
    }

	// Update is called once per frame
	void Update ()
     {
        if (m_LodingProcess != null)
        {
            // The timer is reset to 0 whenever a load finishes, so this branch runs once, on the
            // first frame after a new load is registered.
            if (Mathf.Abs(m_fLoadingMaxTime) <= Define.FLOAT_ZERO)
            {
                SetLoading();
            }

            m_fLoadingMaxTime += Time.deltaTime;
            m_fIndexTime += Time.deltaTime;
            // The frame advances when more than 0.05 seconds have built up; with a steady
            // 0.02-second frame time that is every third frame (0.06 > 0.05).
            if (m_fIndexTime > 0.05f)
            {
                m_fIndexTime = 0.0f;
                ++m_nIndex;

                if (m_nIndex >= m_texLoding.Length)
                {
                    m_nIndex = 0;
                }
                m_ubLoadingImage.SetTexture(TEXTURE_STATE.nouse, m_texLoding[m_nIndex]);
            }

            // The overlay closes at full progress or after 3 seconds, whichever comes first, so it
            // stays up for at most about 3 seconds even if progress stalls.
            if (m_LodingProcess.progress >= 1.0f || m_fLoadingMaxTime > 3.0f)
            {
                m_LodingProcess = null;
                m_fLoadingMaxTime = 0.0f;

                m_objSpriteCam.SetActive(true);
 
                Global.SetActiveRecursively(m_LodingImage, false);
            }
        }
	}

    void SetLoading()
    {
        m_fIndexTime = 0.0f;
        Global.SetActiveRecursively(m_LodingImage, true);

        m_clsConnectManager.AutoConnect();

        if (m_clsSoundManager)
        {
            m_clsSoundManager.StopBGM();
            m_clsSoundManager.StopAllSound();
        }
    }

    public void GotoMainScene()
    {
        AsyncOperation async = Application.LoadLevelAsync("2_GameScene");
        string strName       ="2_GameScene";

        LodingProcess(async, strName);
    }

    static public void LodingProcess(AsyncOperation async, string strSceneName)
    {
        // Only the first registration counts: while a load is pending, later calls are dropped and
        // the overlay keeps tracking the earlier operation.
        if (m_LodingProcess != null)
        {
            return;
        }
        m_strSceneName = strSceneName;
        m_LodingProcess = async;
    }

    static public uint MAKEDWORD(ushort wHiWord, ushort wLoWord)
    {
        // The high word fills bits 16 to 31 and the low word bits 0 to 15; e.g. MAKEDWORD(1, 2)
        // gives 0x00010002, and HIWORD and LOWORD of that value return 1 and 2.
        return ((uint)wHiWord << 16) | ((uint)wLoWord & 0xFFFF);
    }

    static public ushort HIWORD(uint dwData)
    {
        return (ushort)((ushort)(dwData >> 16) & 0xFFFF);
    }

    static public ushort LOWORD(uint dwData)
    {
        return (ushort)dwData;
    }

    /////////////////////////////////////////////////////////////////////////////////////
    #region ProcessMessage

    public void ProtectUser(System.Collections.ArrayList arrData)
    {
        Define.Log("ProtectUser Check");
        // The server link is dropped first, then the connection manager handles the protect-user
        // case.
        NetManager._ServerDisconnect();
        m_clsConnectManager.ProtectUser();
    }

    public void RewardData(System.Collections.ArrayList arrData)
    {
        CXMLManager.RewardData();
    }
    public void InitData(System.Collections.ArrayList arrData)
    {
        CXMLManager.InitData();
    }

    #endregion
    
    /////////////////////////////////////////////////////////////////////////////////////

    void AdMobInit()
    {
        CXMLManager.InitAdMob();
    }

    void CheckAdMob() 
    {
        ++m_nCountCheck;

        // The timeout fires on the fifth call, when the counter reaches 5, about five seconds
        // after Start; it calls InitCallBaclAdMob itself and then continues like the success
        // branch.
        if (!CXMLManager.m_isInitAdMob && m_nCountCheck > 4)
        {
            Define.Log("CheckAdMob Time Out");
            
            m_nCountCheck = 0;
            CXMLManager.InitCallBaclAdMob();
            CXMLManager.InAppInit();
            GotoMainScene();

            Invoke("CheckInApp", 1.0f);
        }
        else if (CXMLManager.m_isInitAdMob)
        {
            Define.Log("Init OK");

            m_nCountCheck = 0;
            CXMLManager.InAppInit();
            GotoMainScene();

            Invoke("CheckInApp", 1.0f);
        }
        else
        {
            // Not ready and not timed out yet, so check again in one second.
            Invoke("CheckAdMob", 1.0f);
        }
    }

    void CheckInApp()
    {
        ++m_nCountCheck;

        // Same five-check timeout as CheckAdMob; in both the timeout and the success case GPG
        // setup runs and polling stops.
        if (!CXMLManager.m_isBillingEnable && m_nCountCheck > 4)
        {
            Define.Log("CheckInApp Time Out");

            m_nCountCheck = 0;

            CXMLManager.InitGPG();
        }
        else if (CXMLManager.m_isBillingEnable)
        {
            Define.Log("CheckInApp OK");

            m_nCountCheck = 0;

            CXMLManager.InitGPG();
        }
        else
        {
            Invoke("CheckInApp", 1.0f);
        }
    }

    static public ConnectManager GetConnectManager()
    {
        return m_clsConnectManager;
    }

    static public CInputManager GetInputManager()
    {
        return m_clsInputManager;
    }

    static public CSoundManager GetSoundManager()
    {
        return m_clsSoundManager;
    }

    static public NetManager GetNetManager()
    {
        return m_clsNetManager;
    }
    static public SpriteCamera SpriteCamera()
    {
        return m_clsSpriteCamera;
    }
}
