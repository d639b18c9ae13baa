/*
 * Keeps the player's options in a static COptionData, mirrored by an XML document saved to
 * _BallData.dat. It also wraps the ad, in-app billing and Play Game Services plugin calls. Init
 * loads the file and creates it with defaults when it is missing or fails to parse. After that,
 * each setter updates the in-memory field and the matching attribute of the first Option element,
 * then rewrites the whole file. Setters index the loaded document, so Init must run first. Ad and
 * billing state arrive through methods such as InitCallBaclAdMob and ResultQueryInventory, which
 * set the static flags.
 */
using UnityEngine;

using System.Xml;
using System.Xml.Serialization;

class CXMLManager
{
	public static bool				m_isLoaded = false;
	public static COptionData 		m_clsOptionData = new COptionData();
	
	public static XmlDocument       m_xmlBasicDoc = new XmlDocument();
	/// <summary>
	/// On Android the file lives in the persistent data folder; elsewhere it lives in the
	/// application data folder.
	/// </summary>
	static string                   m_szBasicFilePath = 
        (Application.platform == RuntimePlatform.Android) ? (Application.persistentDataPath + "/_BallData.dat") : (Application.dataPath + "/_BallData.dat");

	public static int				m_nAppStoreKind = 0;
	/// <summary>
	/// Defaults to Android, so GetPhoneIdentity asks AndroidManager unless this is changed.
	/// </summary>
	public static byte				m_bMyDevice = Define.DEVICE_ANDROID;
	
	//AdMob
	public static string			m_strAdMobUnitID = "YOUR_ADMOB_UNIT_ID";
	public static byte				m_bAdMob = 1;
	public static bool				m_isInitAdMob = false;
	
	//InApp
	public static string			m_strInAppInit = string.Empty;
	public static string			m_strQueryError = string.Empty;
	public static bool				m_isInAppInit = false;
	public static bool				m_isBillingEnable = false;
	public static bool				m_isInitStart = false;
	
	//GPGS
	public static string			m_strLeaderBoardID = "YOUR_LEADERBOARD_ID";
	public static string			m_strAchieve_Level1 = "YOUR_ACHIEVEMENT_LEVEL1_ID";
	public static string			m_strAchieve_Level2 = "YOUR_ACHIEVEMENT_LEVEL2_ID";
	public static string			m_strAchieve_Level3 = "YOUR_ACHIEVEMENT_LEVEL3_ID";
	public static string			m_strAchieve_Level4 = "YOUR_ACHIEVEMENT_LEVEL4_ID";
	public static string			m_strAchieve_Master = "YOUR_ACHIEVEMENT_MASTER_ID";
	
    public static void Init()
    {
		AndroidManager.CreateNationCode();
		LoadXMLData(m_szBasicFilePath);
	
		// When the three colour values read back as 0, 0 and 3000, they are replaced with preset
		// colours. Each replacement saves the file separately.
		if (GetOptionData(Define.OPTIONTYPE_COLORSHIRTS) == 0 &&
			GetOptionData(Define.OPTIONTYPE_COLORPANTS) == 0 &&
			GetOptionData(Define.OPTIONTYPE_COLORHAIR) == 3000)
		{
			SetOptionData(Define.OPTIONTYPE_COLORSHIRTS, 159000000);
			SetOptionData(Define.OPTIONTYPE_COLORPANTS, 14000070);
			SetOptionData(Define.OPTIONTYPE_COLORHAIR, 6006006);
		}
    }
	
	public static void LoadXMLData(string strPath)
	{
		// A missing basic file is first written with defaults so the Open below finds it. At any
		// other path a missing file makes File.Open throw, outside the try.
		if (!System.IO.File.Exists(strPath) && strPath.Contains(m_szBasicFilePath))
		{
			CreateOptionData(true);
		}
	
		bool isNewCreate = false;
		Define.Log("LoadXMLData = " + strPath);
		
		using (System.IO.FileStream fs = System.IO.File.Open(strPath, System.IO.FileMode.Open))
		{
            using(System.IO.StreamReader sr = new System.IO.StreamReader(fs, System.Text.Encoding.UTF8))
			{
				try
				{
					// Only the basic file is parsed. For any other path the file is just opened,
					// and m_isLoaded is still set true.
					if (strPath.Contains(m_szBasicFilePath)) 
					{ 
						// A null resolver stops parsing from fetching external DTDs or entities.
						m_xmlBasicDoc.XmlResolver = null;
						m_xmlBasicDoc.LoadXml(sr.ReadToEnd()); 
						// LoadOptionXML returns false, so the rebuild below runs only when
						// reading, parsing or an attribute lookup throws.
						isNewCreate = LoadOptionXML();
					}
					
					m_isLoaded = true;
				}
				catch (System.Exception e)
				{
					// A file that cannot be read is made anew with a new file's defaults.
					m_isLoaded = false;
					isNewCreate = true;
					Define.LogWarning(e.ToString());
				}
				finally
				{
					sr.Close();
					fs.Close();
				}
			}
		}
		
		if (isNewCreate)
		{
			// Reached only after the catch left m_isLoaded false, so the argument is true and
			// defaults are written. The file is then opened and parsed a second time, and a
			// failure there is only logged.
			CreateOptionData(!m_isLoaded);
			
			using (System.IO.FileStream fs = System.IO.File.Open(strPath, System.IO.FileMode.Open))
			{
				using(System.IO.StreamReader sr = new System.IO.StreamReader(fs, System.Text.Encoding.UTF8))
				{
					try
					{
						m_xmlBasicDoc.XmlResolver = null;
						m_xmlBasicDoc.LoadXml(sr.ReadToEnd());
						LoadOptionXML();
						m_isLoaded = true;
					}
					catch (System.Exception e)
					{
						m_isLoaded = false;
						Define.LogWarning("IsNewCreate = " + e.ToString());
					}
					finally
					{
						sr.Close();
						fs.Close();
					}
				}
			}
		}
	}
	
	public static void SaveXMLData(string strPath, object obj, System.Type type)
	{
		// FileMode.Create empties an existing file before writing. Serialization errors are
		// logged, not rethrown.
		using (System.IO.FileStream fs = System.IO.File.Open(strPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
		{
            using(System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.UTF8))
			{
				try
				{
					// nameSpace 없애기
					XmlSerializerNamespaces nameSpace = new XmlSerializerNamespaces();
					nameSpace.Add(string.Empty, string.Empty);
				  
					XmlSerializer serializer = new XmlSerializer(type);
					serializer.Serialize(sw, obj, nameSpace);
				}
				catch (System.Exception e)
				{
					Define.LogWarning(e.ToString());
				}
				finally
				{
					sw.Close();
					fs.Close();
				}
			}
		}
	}
	
	/// <summary>
	/// With isInit true, the in-memory options are reset to defaults before writing. With false,
	/// the old file is deleted and the current values are written.
	/// </summary>
	static void CreateOptionData(bool isInit)
	{
		if (isInit)
		{
			m_clsOptionData.m_szIdentity = string.Empty;
			// The RegID is the country code, an underscore and a number from 10000 to 99998, since
			// Unity's integer Random.Range excludes its upper bound.
			m_clsOptionData.m_szRegID = AndroidManager.GetCountry() + "_" + Random.Range(10000, 99999);
			m_clsOptionData.m_nIDChange = 0;
			m_clsOptionData.m_nBGM = 1;
			m_clsOptionData.m_nEffect = 1;
			m_clsOptionData.m_nGuide = 1;
			m_clsOptionData.m_nCameraMode = 1;
			m_clsOptionData.m_nControl = 0;
			m_clsOptionData.m_nPoint = 0;
			m_clsOptionData.m_nLockShop = 1;
			m_clsOptionData.m_nShoesKind = 0;
			m_clsOptionData.m_nBallKind = 0;
			m_clsOptionData.m_nTiltAxis = 0;
			// These are the same preset values Init writes for the shirt, pants and hair colours,
			// because SetOptionData stores those colours in these fields.
			m_clsOptionData.m_nTiltZeroX = 159000000;
			m_clsOptionData.m_nTiltZeroY = 14000070;
			m_clsOptionData.m_nTiltZeroZ = 6006006;
			
			Define.Log("Create RegID = " + m_clsOptionData.m_szRegID);
		}
		else
		{
			System.IO.File.Delete(m_szBasicFilePath);
		}
		
		//Option
		XmlDocument 		tmpDoc = new XmlDocument();
		XmlElement 			root = tmpDoc.CreateElement("OptionData");
		XmlElement 			option = tmpDoc.CreateElement("Option");
		
		// Attribute names must match the ones LoadOptionXML and SetOptionData look up. A missing
		// one makes a later load throw and rebuild the file.
		option.SetAttribute("szIdentity", 	m_clsOptionData.m_szIdentity);
		option.SetAttribute("szRegID", 		m_clsOptionData.m_szRegID);
		option.SetAttribute("nIDChange", 	m_clsOptionData.m_nIDChange.ToString());
		option.SetAttribute("nBGM", 		m_clsOptionData.m_nBGM.ToString());
		option.SetAttribute("nEffect", 		m_clsOptionData.m_nEffect.ToString());
		option.SetAttribute("nGuide", 		m_clsOptionData.m_nGuide.ToString());
		option.SetAttribute("nCameraMode", m_clsOptionData.m_nCameraMode.ToString());
		option.SetAttribute("nControl", m_clsOptionData.m_nControl.ToString());
		option.SetAttribute("nPoint", m_clsOptionData.m_nPoint.ToString());
		option.SetAttribute("nLockShop", 	m_clsOptionData.m_nLockShop.ToString());
		option.SetAttribute("nShoesKind", 	m_clsOptionData.m_nShoesKind.ToString());
		option.SetAttribute("nBallKind", 	m_clsOptionData.m_nBallKind.ToString());
		option.SetAttribute("nTiltAxis", 	m_clsOptionData.m_nTiltAxis.ToString());
		option.SetAttribute("nTiltZeroX", 	m_clsOptionData.m_nTiltZeroX.ToString());
		option.SetAttribute("nTiltZeroY", 	m_clsOptionData.m_nTiltZeroY.ToString());
		option.SetAttribute("nTiltZeroZ", 	m_clsOptionData.m_nTiltZeroZ.ToString());
		
		root.AppendChild(option);
		tmpDoc.AppendChild(root);
		
		SaveXMLData(m_szBasicFilePath, tmpDoc, tmpDoc.GetType());
	}
	
	/// <summary>
	/// Copies each attribute of the first Option element into m_clsOptionData. A missing element or
	/// attribute, or a non-numeric value, throws into LoadXMLData's catch.
	/// </summary>
	static bool LoadOptionXML() 
	{
		bool isNewCreate = false;
		
		XmlNodeList option = m_xmlBasicDoc.GetElementsByTagName("Option");
		XmlAttributeCollection optionInfo = option[0].Attributes;
		
		m_clsOptionData.m_szIdentity 	= optionInfo["szIdentity"].Value;
		m_clsOptionData.m_szRegID 		= optionInfo["szRegID"].Value;
		m_clsOptionData.m_nIDChange 	= int.Parse(optionInfo["nIDChange"].Value);
		m_clsOptionData.m_nBGM 			= int.Parse(optionInfo["nBGM"].Value);
		m_clsOptionData.m_nEffect 		= int.Parse(optionInfo["nEffect"].Value);
		m_clsOptionData.m_nGuide 		= int.Parse(optionInfo["nGuide"].Value);
		m_clsOptionData.m_nCameraMode 	= int.Parse(optionInfo["nCameraMode"].Value);
		m_clsOptionData.m_nControl 		= int.Parse(optionInfo["nControl"].Value);
		m_clsOptionData.m_nPoint 		= int.Parse(optionInfo["nPoint"].Value);
		m_clsOptionData.m_nLockShop 	= int.Parse(optionInfo["nLockShop"].Value);
		m_clsOptionData.m_nShoesKind 	= int.Parse(optionInfo["nShoesKind"].Value);
		m_clsOptionData.m_nBallKind 	= int.Parse(optionInfo["nBallKind"].Value);
		m_clsOptionData.m_nTiltAxis 	= int.Parse(optionInfo["nTiltAxis"].Value);
		m_clsOptionData.m_nTiltZeroX 	= int.Parse(optionInfo["nTiltZeroX"].Value);
		m_clsOptionData.m_nTiltZeroY 	= int.Parse(optionInfo["nTiltZeroY"].Value);
		m_clsOptionData.m_nTiltZeroZ 	= int.Parse(optionInfo["nTiltZeroZ"].Value);
	
		return isNewCreate;
	}
    
	// Option Data
	public static COptionData GetOptionData()
	{
		return m_clsOptionData;
	}
	
	public static void SetOptionData(byte bOptionType, int nValue)
	{
		string szName;
		
		switch(bOptionType)
		{
		case Define.OPTIONTYPE_IDCHANGE:
			szName = "nIDChange";
			m_clsOptionData.m_nIDChange = nValue;
			break;
		case Define.OPTIONTYPE_BGM:
			szName = "nBGM";
			m_clsOptionData.m_nBGM = nValue;
			break;
		case Define.OPTIONTYPE_EFFECT:
			szName = "nEffect";
			m_clsOptionData.m_nEffect = nValue;
			break;
		case Define.OPTIONTYPE_GUIDE:
			szName = "nGuide";
			m_clsOptionData.m_nGuide = nValue;
			break;
		case Define.OPTIONTYPE_CAMERAMODE:
			szName = "nCameraMode";
			m_clsOptionData.m_nCameraMode = nValue;
			break;
		case Define.OPTIONTYPE_CONTROL:
			szName = "nControl";
			m_clsOptionData.m_nControl = nValue;
			break;
		case Define.OPTIONTYPE_POINT:
			szName = "nPoint";
		
			// Points only rise. With 120 stored, 100 returns here without saving, while 120 or
			// more is stored and saved.
			if (m_clsOptionData.m_nPoint > nValue)
				return;
		
			m_clsOptionData.m_nPoint = nValue;
			break;
		case Define.OPTION_BALL_INFO_LOCK:
			szName = "nLockShop";
			m_clsOptionData.m_nLockShop = nValue;
			break;
		case Define.OPTIONTYPE_SHOESKIND:
			szName = "nShoesKind";
			m_clsOptionData.m_nShoesKind = nValue;
			break;
		case Define.OPTIONTYPE_BALLKIND:
			szName = "nBallKind";
			m_clsOptionData.m_nBallKind = nValue;
			break;
		case Define.OPTIONTYPE_TILTAXIS:
			szName = "nTiltAxis";
			m_clsOptionData.m_nTiltAxis = nValue;
			break;
		// The three colour option types share storage with the tilt-zero fields and their
		// attributes.
		case Define.OPTIONTYPE_COLORSHIRTS:
			szName = "nTiltZeroX";
			m_clsOptionData.m_nTiltZeroX = nValue;
			break;
		case Define.OPTIONTYPE_COLORPANTS:
			szName = "nTiltZeroY";
			m_clsOptionData.m_nTiltZeroY = nValue;
			break;
		case Define.OPTIONTYPE_COLORHAIR:
			szName = "nTiltZeroZ";
			m_clsOptionData.m_nTiltZeroZ = nValue;
			break;
		// An unknown option type changes nothing and writes nothing.
		default:
			return;
		}
		
		// Needs the loaded document, and the whole document is rewritten on every single change.
		XmlNodeList option = m_xmlBasicDoc.GetElementsByTagName("Option");
		XmlAttributeCollection optionInfo = option[0].Attributes; 
		optionInfo[szName].Value = nValue.ToString();
		
		SaveXMLData(m_szBasicFilePath, m_xmlBasicDoc, m_xmlBasicDoc.GetType());
	}
	
	public static int GetOptionData(byte bOptionType)
	{
		// Unknown option types read as 0.
		int nValue = 0;
		
		switch(bOptionType)
		{
		case Define.OPTIONTYPE_IDCHANGE:
			nValue = m_clsOptionData.m_nIDChange;
			break;
		case Define.OPTIONTYPE_BGM:
			nValue = m_clsOptionData.m_nBGM;
			break;
		case Define.OPTIONTYPE_EFFECT:
			nValue = m_clsOptionData.m_nEffect;
			break;
		case Define.OPTIONTYPE_GUIDE:
			nValue = m_clsOptionData.m_nGuide;
			break;
		case Define.OPTIONTYPE_CAMERAMODE:
			nValue = m_clsOptionData.m_nCameraMode;
			break;
		case Define.OPTIONTYPE_CONTROL:
			nValue = m_clsOptionData.m_nControl;
			break;
		case Define.OPTIONTYPE_POINT:
			nValue = m_clsOptionData.m_nPoint;
			break;
		case Define.OPTION_BALL_INFO_LOCK:
			nValue = m_clsOptionData.m_nLockShop;
			break;
		case Define.OPTIONTYPE_SHOESKIND:
			nValue = m_clsOptionData.m_nShoesKind;
			break;
		case Define.OPTIONTYPE_BALLKIND:
			nValue = m_clsOptionData.m_nBallKind;
			break;
		case Define.OPTIONTYPE_TILTAXIS:
			nValue = m_clsOptionData.m_nTiltAxis;
			break;
		case Define.OPTIONTYPE_COLORSHIRTS:
			nValue = m_clsOptionData.m_nTiltZeroX;
			break;
		case Define.OPTIONTYPE_COLORPANTS:
			nValue = m_clsOptionData.m_nTiltZeroY;
			break;
		case Define.OPTIONTYPE_COLORHAIR:
			nValue = m_clsOptionData.m_nTiltZeroZ;
			break;
		}
		
		return nValue;
	}
	
	public static void ClearScore()
	{
		// Writes 0 directly, bypassing the rule in SetOptionData that keeps points from going
		// down.
		XmlNodeList option = m_xmlBasicDoc.GetElementsByTagName("Option");
		XmlAttributeCollection optionInfo = option[0].Attributes; 
		
		m_clsOptionData.m_nPoint 		= 0;
		optionInfo["nPoint"].Value 		= "0";
		
		SaveXMLData(m_szBasicFilePath, m_xmlBasicDoc, m_xmlBasicDoc.GetType());
	}
	
	// Set & Get Identity & RegID
	public static void SetIdentity(string szIdentity)
	{
		m_clsOptionData.m_szIdentity = szIdentity;
		
		XmlNodeList option = m_xmlBasicDoc.GetElementsByTagName("Option");
		XmlAttributeCollection optionInfo = option[0].Attributes; 
		optionInfo["szIdentity"].Value = szIdentity;
		
		SaveXMLData(m_szBasicFilePath, m_xmlBasicDoc, m_xmlBasicDoc.GetType());
	}
	
	public static void SetRegID(string szRegID)
	{
		m_clsOptionData.m_szRegID = szRegID;
		
		XmlNodeList option = m_xmlBasicDoc.GetElementsByTagName("Option");
		XmlAttributeCollection optionInfo = option[0].Attributes; 
		optionInfo["szRegID"].Value = szRegID;
		
		SaveXMLData(m_szBasicFilePath, m_xmlBasicDoc, m_xmlBasicDoc.GetType());
	}
	
	public static string GetIdentity()
	{
		return m_clsOptionData.m_szIdentity;
    }
    
    public static string GetPhoneIdentity()
    {
        string szPhoneIdentity = string.Empty;
		
		// Any other device kind yields the empty string.
		if (m_bMyDevice == Define.DEVICE_ANDROID)
			szPhoneIdentity = AndroidManager.GetUniqueID();
        
        return szPhoneIdentity;
	}
	
    public static string GetRegID()
    {
		return m_clsOptionData.m_szRegID;
    }
	
	public static uint GetNationCode()
	{
        return AndroidManager.GetNationCode();
	}
	
	public static Color GetItemColor(byte bItemKind)
	{
		int nRGB = 0;
		
		switch (bItemKind)
		{
		case Define.COLOR_SHIRTS:
			nRGB = GetOptionData(Define.OPTIONTYPE_COLORSHIRTS);
			break;
		case Define.COLOR_PANTS:
			nRGB = GetOptionData(Define.OPTIONTYPE_COLORPANTS);
			break;
		case Define.COLOR_HAIR:
			nRGB = GetOptionData(Define.OPTIONTYPE_COLORHAIR);
			break;
		}
		
		// Colours are packed as decimal digits, three per channel. For example, 255128064 gives R
		// 255, G 128 and B 64, which become 1.0, about 0.502 and about 0.251. An unknown item kind
		// leaves 0, which gives black.
		float fR = (float)(nRGB / 1000000) / 255;
		float fG = (float)(nRGB % 1000000 / 1000) / 255;
		float fB = (float)(nRGB % 1000) / 255;

		Color clrItem = new Color(fR, fG, fB, 1.0f);
	
		return clrItem;
	}
	
	public static void SetItemColor(byte bItemKind, Color clrItem)
	{
		// The inverse packing truncates each scaled channel, so 0.5 becomes 127. An unknown item
		// kind is ignored and nothing is saved.
		int nRGB = (int)(clrItem.r * 255) * 1000000;
		nRGB += (int)(clrItem.g * 255) * 1000;
		nRGB += (int)(clrItem.b * 255);
	
		switch (bItemKind)
		{
		case Define.COLOR_SHIRTS:
			SetOptionData(Define.OPTIONTYPE_COLORSHIRTS, nRGB);
			break;
		case Define.COLOR_PANTS:
			SetOptionData(Define.OPTIONTYPE_COLORPANTS, nRGB);
			break;
		case Define.COLOR_HAIR:
			SetOptionData(Define.OPTIONTYPE_COLORHAIR, nRGB);
			break;
		}
	}
	
	public static void InitAdMob()
	{
		// Does nothing in the editor, and returns early once InitCallBaclAdMob has set
		// m_isInitAdMob.
		if (Application.isEditor)
			return;
	
		Define.Log2("InitAdMob = " + m_bAdMob + " " + m_isInitAdMob);
		
		if (m_isInitAdMob == true)
			return;
		
        AdMobAndroid.init(m_strAdMobUnitID);
		AdMobAndroid.createBanner(m_strAdMobUnitID, AdMobAndroidAd.phone_320x50, AdMobAdPlacement.TopCenter);
	}
	
	/// <summary>
	/// ShowBanner and HideBanner do nothing until this has been called.
	/// </summary>
	public static void InitCallBaclAdMob()
	{
		if (m_isInitAdMob == false)
			m_isInitAdMob = true;
	}
	
	public static bool ShowBanner()
	{
		bool isResult = false;
		
		if (Application.isEditor || m_isInitAdMob == false)
			return isResult;
		
		// hideBanner(false) shows the banner. The method returns true only when this call is made.
		AdMobAndroid.hideBanner(false);
		isResult = true;
	
		return isResult;
	}
	
	public static void HideBanner()
	{
		if (Application.isEditor || m_isInitAdMob == false)
			return;
	
		AdMobAndroid.hideBanner(true);
	}
	
	public static void RewardData()
	{
		// The field is set first, then SetOptionData writes the same 0 to the attribute and saves.
		m_clsOptionData.m_nLockShop = 0;
		SetOptionData(Define.OPTION_BALL_INFO_LOCK, m_clsOptionData.m_nLockShop);
	}
	
	/// <summary>
	/// Restores the shop lock, shoe kind and ball kind to their starting values, with one file
	/// write each.
	/// </summary>
	public static void InitData()
	{
		SetOptionData(Define.OPTION_BALL_INFO_LOCK, 1);
		
		SetOptionData(Define.OPTIONTYPE_SHOESKIND, 0);
		SetOptionData(Define.OPTIONTYPE_BALLKIND, 0);
		
		// The ball and shoes on screen are reset only when an object named Main exists in the
		// scene.
		GameObject gameObj = GameObject.Find("Main");
		if (gameObj != null)
		{
			gameObj.GetComponent<GameManager>().BallChange(0);
			gameObj.GetComponent<GameManager>().ShoesChange(0);
		}
	}
	
	public static void InAppInit()
	{
		// The flag starts billing at most once per run, even if this is called again.
		if (m_isInitStart == true)
			return;
		
		m_isInitStart = true;
		
		string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
		GoogleIAB.init(base64EncodedPublicKey);
	}
	
	public static void SetBillingEnable(bool isBillingEnable, string strError)
	{
		m_isBillingEnable = isBillingEnable;
		m_strInAppInit = strError;
		
		// The inventory query runs whatever isBillingEnable says, for the single SKU
		// Define.SKU_PACKAGEA.
		string[] skus = {Define.SKU_PACKAGEA};

		GoogleIAB.queryInventory(skus);
	}
	
	public static void SetQueryInventory(string packageName, string productId)
	{
		// A product ID containing "unlock" clears the lock flag. Any other ID sets it to 1.
		if (productId.Contains("unlock"))
			SetOptionData(Define.OPTION_BALL_INFO_LOCK, 0);
		else
			SetOptionData(Define.OPTION_BALL_INFO_LOCK, 1);
	}
	
	public static void ResultQueryInventory(bool isResult, string strError)
	{
		m_strQueryError = strError;
		// Marks billing set-up as done whatever isResult reports.
		m_isInAppInit = true;
	}
	
	public static void purchaseItem(string strItemName)
	{
		GoogleIAB.purchaseProduct(strItemName);
	}
	
	public static string GetInAppInitResult()
	{
		return m_strInAppInit;
	}
	
	public static void InitGPG()
	{
		// Debug logging is switched on, the plugin is initialised, and sign-in starts straight
		// away.
		PlayGameServices.enableDebugLog( true );
		
		PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);
		
		Authenticate();
	}
	
	public static void SetAchievementToastSettings()
	{
		PlayGameServices.setAchievementToastSettings( GPGToastPlacement.Bottom, 50 );
	}
	
	public static void Authenticate()
	{
		Define.DisplayLog("Authenticate");
		
		PlayGameServices.authenticate();
	}
	
	public static void SignOut()
	{
		PlayGameServices.signOut();
	}
	
	public static bool IsSignedIn()
	{
		bool isResult = PlayGameServices.isSignedIn();
        
		Define.DisplayLog("is signed in? " + isResult);
		
		return isResult;
	}
	
	public static string GetLocalPlayerInfo()
	{
		// Returns the empty string when no player is signed in.
		if (IsSignedIn() == false)
			return string.Empty;
	
		var playerInfo = PlayGameServices.getLocalPlayerInfo();
		
		Define.DisplayLog("GetLocalPlayerInfo = " + playerInfo.name);
		
		return playerInfo.name;
	}
	
	public static void ShowAchievements()
	{
		PlayGameServices.showAchievements();
	}
	
	public static void RevealAchievement(int nPoint)
	{
		string	str;

		// Tiers use strict comparisons, so a score equal to POINT_ROOKIE reveals the level 2
		// achievement. Scores at or above POINT_MASTER reveal the master one.
		if(nPoint < Define.POINT_ROOKIE)
		{
			str = m_strAchieve_Level1;
		}
		else if(nPoint < Define.POINT_JUNI0R)
		{
			str = m_strAchieve_Level2;
		}
		else if(nPoint < Define.POINT_EXPERT)
		{
			str = m_strAchieve_Level3;
		}
		else if(nPoint < Define.POINT_MASTER)
		{
			str = m_strAchieve_Level4;
		}
		else
		{
			str = m_strAchieve_Master;
		}

		PlayGameServices.revealAchievement( str );
	}

	public static void IncrementAchievement(int nPoint)
	{
		string	str;

		// Uses the same tiers as RevealAchievement. The chosen achievement is unlocked, then
		// incremented by one step.
		if(nPoint < Define.POINT_ROOKIE)
		{
			str = m_strAchieve_Level1;
		}
		else if(nPoint < Define.POINT_JUNI0R)
		{
			str = m_strAchieve_Level2;
		}
		else if(nPoint < Define.POINT_EXPERT)
		{
			str = m_strAchieve_Level3;
		}
		else if(nPoint < Define.POINT_MASTER)
		{
			str = m_strAchieve_Level4;
		}
		else
		{
			str = m_strAchieve_Master;
		}

		UnlockAchievement(str);
		
		PlayGameServices.incrementAchievement(str, 1);
	}
	
	public static void UnlockAchievement(string strID)
	{
		PlayGameServices.unlockAchievement(strID, true);
	}
	
	/// <summary>
	/// Leaderboard calls use the single ID held in m_strLeaderBoardID.
	/// </summary>
	public static void ShowLeaderboard(GPGLeaderboardTimeScope eTimeScope)
	{
		PlayGameServices.showLeaderboard(m_strLeaderBoardID, eTimeScope);
	}
	
    public static void ShowLeaderboards()
    {
		PlayGameServices.showLeaderboards();
    }
	
    public static void SubmitScore(int nScore)
    {
		PlayGameServices.submitScore(m_strLeaderBoardID, nScore);
    }
	
    public static void loadScoresForLeaderboard(GPGLeaderboardTimeScope eTimeScope)
    {
       PlayGameServices.loadScoresForLeaderboard(m_strLeaderBoardID, eTimeScope, false, false);
    }
	
	public static void GetAllLeaderboardMetadata()
	{
		// The fetched metadata is only logged, not returned.
		var leaderboards = PlayGameServices.getAllLeaderboardMetadata();
		Prime31.Utils.logObject(leaderboards);
	}
	
	public static void GetAllAchievementMetadata()
	{
		var achievements = PlayGameServices.getAllAchievementMetadata();
		Prime31.Utils.logObject(achievements);
	}

	public static void ReloadAchievementAndLeaderboardData()
	{
		PlayGameServices.reloadAchievementAndLeaderboardData();
	}
	
	
	// Cloud save
	public static void LoadCloudDataForKey()
	{
		// Every cloud save call below uses key 0.
		PlayGameServices.loadCloudDataForKey(0, true);
	}
	
	public static void SetStateData()
	{
		// Stores a fixed sample string under key 0, not the option data.
		PlayGameServices.setStateData("I'm some data. I could be JSON or XML.", 0);
	}
	
	public static void UpdateCloudDataForKey()
	{
		PlayGameServices.updateCloudDataForKey(0, true);
	}
	
	public static void StateDataForKey()
	{
		// The stored state for key 0 is only logged.
		string state = PlayGameServices.stateDataForKey(0);
		Define.Log("StateDataForKey = " + state);
	}
	
	public static void DeleteCloudDataForKey()
	{
		PlayGameServices.deleteCloudDataForKey(0, true);
	}
	
	public static void ClearCloudDataForKey()
	{
		PlayGameServices.clearCloudDataForKey(0, true);
	}
	
	public static void ShowShareDialog()
	{
		PlayGameServices.showShareDialog("I LOVE this game!", "http://prime31.com");
	}
}
