using UnityEngine;

[System.Serializable]
public class CButton_Textures {
    public Texture	normal;
    public Texture	hover;
    public Texture	armed;
    public Texture  nouse;

    public Texture this[TEXTURE_STATE state] {
        get {
            switch (state) {
                case TEXTURE_STATE.normal:		return normal;
                case TEXTURE_STATE.hover:		return hover;
                case TEXTURE_STATE.armed:		return armed;
                case TEXTURE_STATE.nouse:		return nouse;
                default:						return null;
    }}}
}

class Define
{

	public const int NATION_NUM = 100;

    public const int    MAX_INITTIME            = 2;

    public const uint   MSG_HEADER_SIZE         = 10;

    public const uint   MSG_INVALID_MSG         = 0xffff;
    public const uint   MSG_DEFAULT_SIZE        = 4096;
	public const int	MSG_ID_OFFSET			= 3;

	public const uint	MATCH_DEFAULT_SIZE		= 1000;
	

    public const byte   NET_DISCONNECT          = 0;
    public const byte   NET_CONNECT             = 1;

    public const float  FLOAT_ZERO              = 0.00001f;
    public const float  MFLOAT_ZERO             = -0.00001f;

    public const float  DEFAULT_DELAY           = 46.0f;

    public const int    PAGEPER_MAX             = 5;

    public const float  INVALID_GYRO            = 99.0f;
    public const float  GYRO_HORIMINVALUE       = 3.0f;
    public const float  GYRO_VERTUPMAXVALUE     = 4.0f;
    public const float  GYRO_VERTDOWNMINVALUE   = 9.0f;
    
    public const byte   OPTIONTYPE_NONE         = 0;
    public const byte   OPTIONTYPE_BGM          = 1;
    public const byte   OPTIONTYPE_EFFECT       = 2;
    public const byte   OPTIONTYPE_GUIDE        = 3;
    public const byte   OPTIONTYPE_CAMERAMODE   = 4;
    public const byte   OPTIONTYPE_CONTROL      = 5;
    public const byte   OPTIONTYPE_POINT        = 6;
    public const byte   OPTION_BALL_INFO_LOCK     = 7;
    public const byte   OPTIONTYPE_SHOESKIND    = 8;
    public const byte   OPTIONTYPE_BALLKIND     = 9;
	public const byte	OPTIONTYPE_TILTAXIS		= 10;
    public const byte   OPTIONTYPE_COLORSHIRTS  = 11;
    public const byte   OPTIONTYPE_COLORPANTS   = 12;
    public const byte   OPTIONTYPE_COLORHAIR    = 13;
    public const byte   OPTIONTYPE_IDCHANGE     = 14;

    public const byte   CONNECTSTEP_CONNECT1    = 0;
    public const byte   CONNECTSTEP_CONNECT2    = 1;
    public const byte   CONNECTSTEP_CONNECT3    = 2;
    public const byte   CONNECTSTEP_CONNECTING  = 3;
    public const byte   CONNECTSTEP_LOGIN       = 4;
    public const byte   CONNECTSTEP_LOGINING    = 5;
    public const byte   CONNECTSTEP_FINISH      = 6;

    public const float  MAXWAIT_CONNECT         = 3.0f;      

    public static float SCREEN_WIDTH            = 480.0f;
    public static float SCREEN_HEIGHT           = 800.0f;

    public const float  MINIMUM_SPEED           = 10.0f;

    public const byte   RESULT_REPLAYBTN        = 1;

    public const byte   CONTINUE_MAX            = 2;




    public const int CONNECT_OK = 0;
    public const int CONNECT_INIT = 1;
    public const int CONNECT_SOCKET = 2;
    public const int CONNECT_LOGIN = 3;
    public const int CONNECT_BASICDATA = 4;
    public const int CONNECT_LONGTIMEFAIL = 5;
    public const int CONNECT_WELCOME = 6;
    public const int CONNECT_FAIL = 10;
    
    public const int MAXTIME_AUTOCONNECT    = 10;
    public const int MAXTIME_WAITPACKET     = 10;
	
    public const int ANDROID_GOOGLE         = 0;
    public const int ANDROID_TSTORE         = 1;
    public const int ANDROID_OLLEH          = 2;
    public const int APPLE_IPON             = 3;
	
    public const byte DEVICE_ANDROID        = 0;
    public const byte DEVICE_APPLE          = 1;
    public const byte DEVICE_MAX            = 2;
	
    public const float NETCHECKTIME         = 30.0f;	

    public const int VERSION_CODE_GOOGLE01  = 10010;
	public const int VERSION_CODE_TSTORE01  = 10011;
	public const int VERSION_CODE			= 10011;
	
	
  	public const int ACTION_NONE  			= 0;
  	public const int ACTION_RKICK  	 		= 1;		//	발차기
	public const int ACTION_LKICK			= 2;
  	public const int ACTION_RKNEE  	 		= 3;		//	무릎차기
	public const int ACTION_LKNEE			= 4;
  	public const int ACTION_HEADING	 		= 5;
  	public const int ACTION_START  			= 6;		//	시작
	public const int ACTION_HIGH			= 7;
  	
	public const uint	KEYINPUT_KICK		= 1;		//	발차기
	public const uint	KEYINPUT_KNEE		= 2;
	public const uint	KEYINPUT_HEADING	= 4;
	
	public const uint	KEYINPUT_UP			= 16;		//	위
	public const uint	KEYINPUT_DOWN		= 32;		//	아래
	public const uint	KEYINPUT_LEFT		= 256;		//	왼쪽
	public const uint	KEYINPUT_RIGHT		= 512;		//	오른쪽
		
	public static UnityEngine.Vector2	V2_CAMERAMODE0		= new UnityEngine.Vector2(45.0f, 250.0f);
	public static UnityEngine.Vector2	V2_CAMERAMODE1		= new UnityEngine.Vector2(47.0f, 275.0f);
	public static UnityEngine.Vector2	V2_CAMERAMODE2		= new UnityEngine.Vector2(50.0f, 400.0f);
	
	public const float	CHARACTER_MAX_SPEED		= 2.0f;
	public const float	CHARACTER_ACCELATION	= 1.0f;
	
	public const float	KICK_MAXDISTANCE		= 40.0f;
	public const float	KICK_MINDISTANCE		= 27.0f;
	public const float	KICK_BESTDISTANCE		= 33.0f;
	
	public const float	KNEE_MAXDISTANCE		= 23.0f;
	public const float	KNEE_MINDISTANCE		= 13.0f;
	public const float	KNEE_BESTDISTANCE		= 18.0f;
	
	public const float	HEADING_MAXDISTANCE		= 6.0f;
	public const float	HEADING_MINDISTANCE		= 0.0f;
	public const float	HEADING_BESTDISTANCE		= 0.0f;

	public const float	KICK_MAXHIGH			= 40.0f;
	public const float	KICK_MINHIGH			= -10.0f;
	public const float	KICK_BESTHIGH			= 22.0f;
	
	public const float	KNEE_MAXHIGH			= 55.0f;
	public const float	KNEE_MINHIGH			= 15.0f;
	public const float	KNEE_BESTHIGH			= 45.0f;
	
	public const float	HEADING_MAXHIGH			= 120.0f;
	public const float	HEADING_MINHIGH			= 80.0f;
	public const float	HEADING_BESTHIGH		= 100.0f;

	public const float	JUDGE_BESTLEN			= 1.0f;
	public const float	JUDGE_GOODLEN			= 3.0f;
	public const float	JUDGE_BADLEN			= 6.0f;

	public const int	JUDGE_BESTTIME			= 3;
	public const int	JUDGE_GOODTIME			= 5;
	public const int	JUDGE_BADTIME			= 9;
	

	public const int	GAMEEND_TOUCH			= 0;
	
	public const int	TILT_INIT				= 0;		//	초기
	public const int	TILT_ZEROPOINT			= 1;
	public const int	TILT_AXISCHANGE			= 2;
	public const int	TILT_CLEAR				= 3;
	
	public const int	SHOES_BLACK				= 0;
	public const int	SHOES_YELLOW			= 1;
	
	public const int	FOOTBALL_CLASS			= 0;
	public const int	FOOTBALL_ZABURANI		= 1;
	public const int	FOOTBALL_BURAZUCA		= 2;
	
	public const byte	CONTROL_NONE			= 0;
	public const byte	CONTROL_DOWN			= 1;
	public const byte	CONTROL_UP				= 2;
	
	public const int	MAX_HEART				= 10;
	
	public const byte	COLOR_SHIRTS			= 0;
	public const byte	COLOR_PANTS				= 1;
	public const byte	COLOR_HAIR				= 2;
	
	public const int	BALLEFFECT_NONE			= 0;
	public const int	BALLEFFECT_RED			= 1;
	public const int	BALLEFFECT_YELLOW		= 2;
	public const int	BALLEFFECT_GREEN		= 3;
	
	public const int	POINT_ROOKIE			= 20;
	public const int	POINT_JUNI0R			= 50;
	public const int	POINT_EXPERT			= 100;
	public const int	POINT_MASTER			= 500;

	public const int	TOUCH_NONE				= 0;
	public const int	TOUCH_MOVELEFT			= 1;
	public const int	TOUCH_MOVERIGHT			= 2;

	
	public static int NATION_CODE_GN  = 0;
	public static int NATION_CODE_GR  = 1;
	public static int NATION_CODE_ZA  = 2;
	public static int NATION_CODE_NL  = 3;
	public static int NATION_CODE_NO  = 4;
	public static int NATION_CODE_NZ  = 5;
	public static int NATION_CODE_NI  = 6;
	public static int NATION_CODE_TW  = 7;
	public static int NATION_CODE_KR  = 8;
	public static int NATION_CODE_DK  = 9;
	public static int NATION_CODE_DE  = 10;
	public static int NATION_CODE_LV  = 11;
	public static int NATION_CODE_RU  = 12;
	public static int NATION_CODE_RO  = 13;
	public static int NATION_CODE_LU  = 14;
	public static int NATION_CODE_LT  = 15;
	public static int NATION_CODE_MX  = 16;
	public static int NATION_CODE_MT  = 17;
	public static int NATION_CODE_US  = 18;
	public static int NATION_CODE_BE  = 19;
	public static int NATION_CODE_BG  = 20;
	public static int NATION_CODE_BR  = 21;
	public static int NATION_CODE_SR  = 22;
	public static int NATION_CODE_SN  = 23;
	public static int NATION_CODE_SE  = 24;
	public static int NATION_CODE_CH  = 25;
	public static int NATION_CODE_ES  = 26;
	public static int NATION_CODE_SK  = 27;
	public static int NATION_CODE_SI  = 28;
	public static int NATION_CODE_SG  = 29;
	public static int NATION_CODE_AR  = 30;
	public static int NATION_CODE_MG  = 31;
	public static int NATION_CODE_IE  = 32;
	public static int NATION_CODE_EE  = 33;
	public static int NATION_CODE_GB  = 34;
	public static int NATION_CODE_AU  = 35;
	public static int NATION_CODE_AT  = 36;
	public static int NATION_CODE_PH  = 37;
	public static int NATION_CODE_IL  = 38;
	public static int NATION_CODE_IT  = 39;
	public static int NATION_CODE_IN  = 40;
	public static int NATION_CODE_JP  = 41;
	public static int NATION_CODE_CZ  = 42;
	public static int NATION_CODE_CM  = 43;
	public static int NATION_CODE_CA  = 44;
	public static int NATION_CODE_KE  = 45;
	public static int NATION_CODE_CI  = 46;
	public static int NATION_CODE_TH  = 47;
	public static int NATION_CODE_PT  = 48;
	public static int NATION_CODE_PL  = 49;
	public static int NATION_CODE_FR  = 50;
	public static int NATION_CODE_FI  = 51;
	public static int NATION_CODE_52  = 52;
	public static int NATION_CODE_HU  = 53;
	public static int NATION_CODE_HK  = 54;
	public static int NATION_CODE_CN  = 55;
	public static int NATION_CODE_AL  = 56;
	public static int NATION_CODE_BS  = 57;
	public static int NATION_CODE_BH  = 58;
	public static int NATION_CODE_BO  = 59;
	public static int NATION_CODE_BW  = 60;
	public static int NATION_CODE_CF  = 61;
	public static int NATION_CODE_CL  = 62;
	public static int NATION_CODE_CO  = 63;
	public static int NATION_CODE_CR  = 64;
	public static int NATION_CODE_HR  = 65;
	public static int NATION_CODE_DM  = 66;
	public static int NATION_CODE_DO  = 67;
	public static int NATION_CODE_EC  = 68;
	public static int NATION_CODE_EG  = 69;
	public static int NATION_CODE_SV  = 70;
	public static int NATION_CODE_GT  = 71;
	public static int NATION_CODE_72  = 72;
	public static int NATION_CODE_HN  = 73;
	public static int NATION_CODE_ID  = 74;
	public static int NATION_CODE_JM  = 75;
	public static int NATION_CODE_JO  = 76;
	public static int NATION_CODE_KW  = 77;
	public static int NATION_CODE_78  = 78;
	public static int NATION_CODE_79  = 79;
	public static int NATION_CODE_MY  = 80;
	public static int NATION_CODE_MA  = 81;
	public static int NATION_CODE_MZ  = 82;
	public static int NATION_CODE_83  = 83;
	public static int NATION_CODE_NG  = 84;
	public static int NATION_CODE_OM  = 85;
	public static int NATION_CODE_PA  = 86;
	public static int NATION_CODE_PY  = 87;
	public static int NATION_CODE_PE  = 88;
	public static int NATION_CODE_QA  = 89;
	public static int NATION_CODE_SA  = 90;
	public static int NATION_CODE_91  = 91;
	public static int NATION_CODE_92  = 92;
	public static int NATION_CODE_TR  = 93;
	public static int NATION_CODE_YU  = 94;
	public static int NATION_CODE_VN  = 95;
	public static int NATION_CODE_96  = 96;
	public static int NATION_CODE_97  = 97;
	public static int NATION_CODE_98  = 98;
	public static int NATION_CODE_UN  = 99;


    public static byte  MAX_SERVER_NUM      = 3;

    //////////////////////////////////sound
	public static ulong SOUND_SAMPLE        = 44100;
    public static byte  BGM_LOBBY           = 0;
    public static byte  BGM_PLAY            = 1;
    public static byte  SOUND_WIND          = 0;
    public static byte  SOUND_BUTTON        = 1;
    public static byte  SOUND_GIRLBREATH    = 2;
    public static byte  SOUND_GIRLPOWER     = 3;
    public static byte  SOUND_GIRLSCREAM    = 4;
    public static byte  SOUND_BODYCRASH_LOW = 5;
    public static byte  SOUND_BODYCRASH_HIGH= 6;
    public static byte  SOUND_START         = 7;
    public static byte  SOUND_KICKBAD       = 8;
    public static byte  SOUND_KICKGOOD      = 9;
    public static byte  SOUND_KICKRUN       = 10;
    public static byte  SOUND_KNEEBAD       = 11;
    public static byte  SOUND_KNEEGOOD      = 12;
    public static byte  SOUND_HEADINGBAD    = 13;
    public static byte  SOUND_HEADINGGOOD   = 14;
    public static byte  SOUND_BOUNCE_HIGH   = 15; 
    public static byte  SOUND_HEARTCREATE   = 16;
    public static byte  SOUND_GIRLCRASH     = 17;
    public static byte  SOUND_GIRLFAILEND   = 18;
    public static byte  SOUND_NEWRECORD     = 19;
    public static byte  SOUND_MOVINGBONUS   = 20;
    public static byte  SOUND_COMBOCOUNT    = 21;
    public static byte  SOUND_MISSION_START = 22;
    public static byte  SOUND_MISSION_OK    = 23;
    public static byte  SOUND_MISSION_FAIL  = 24;

    public static byte  SOUND_NONE          = 100;


    /////////////////////////////////////Global Text
    public static string STRING_BUYPOINTFAIL    = "Buy Item has not been approved";
    public static string STRING_BUYPOINTCANCEL  = "Buy Item has been canceled";
    public static string STRING_BUYPACKAGE      = " has been buy";
    public static string SKU_PACKAGEA           = "football_unlock";
    public static string STRING_ITEMNAME        = "Football item";
    public static string STRING_CONNECTING      = "Connecting...";
    public static string STRING_LOADING         = "Loading...";
    public static string STRING_WAITING         = "Waiting...";
    public static string STRING_LASTDATA        = "Latest Data";
    public static string STRING_CONTINUE        = "Touch Screen Continues...";
    public static string STRING_YOUWIN          = "Win!";
    public static string STRING_YOULOSS         = "Loss!";
    public static string STRING_YOUDRAW         = "Draw!";
    public static string STRING_WAITINGMARK     = "...............";
    public static string STRING_CREATEROOM      = "Creating Room\n\rWaiting a connecting...";
    public static string STRING_CREATEROOMFAIL  = "Create Room Fail!\n\rPlease try again in a few minutes";
    public static string STRING_MATCHFAIL       = "Disconnected or LeftRoom!\n\rPlease retry Multi Play";
    public static string STRING_GAMEOVER        = "Game Over";

    public static void Log(string strLog)
    {
#if LOG_DEBUG
        UnityEngine.Debug.Log(strLog);
#elif LOG_TEST
        UnityEngine.Debug.Log("TEST :" + strLog);
#endif
    }

    public static void Log2(string strLog)
    {
#if LOG_DEBUG
        UnityEngine.Debug.Log(strLog);
#elif LOG_TEST
        UnityEngine.Debug.Log("TEST :" + strLog);
#endif
    }   

    public static void Log3(string strLog)
    {
#if LOG_DEBUG
        UnityEngine.Debug.Log(strLog);
#elif LOG_TEST
        UnityEngine.Debug.Log("TEST :" + strLog);
#endif
    }

    public static void Log4(string strLog)
    {
#if LOG_DEBUG
        UnityEngine.Debug.Log(strLog);
#elif LOG_TEST
        UnityEngine.Debug.Log("TEST :" + strLog);
#endif
    }

    public static void DisplayLog(string strLog)
    {
#if LOG_DEBUG
        UnityEngine.Debug.Log(strLog);
#endif
    }

    public static void LogError(string strLog)
    {
#if LOG_DEBUG
        UnityEngine.Debug.LogError(strLog);
#endif
    }

    public static void LogWarning(string strLogWarning)
    {
#if LOG_DEBUG
        UnityEngine.Debug.LogWarning(strLogWarning);
#endif
    }
}
