/*
 * Supplies device identity and locale data through static methods that cache their results in
 * static fields. GetUniqueID builds an ID string once and stores it. GetCountry reads the device
 * country from Java's Locale on first use, or uses KR in the editor. GetNationCode turns that
 * country into a numeric code from Define, using the table that CreateNationCode builds.
 * CreateNationCode must run before GetNationCode, because the lookup reads m_mapNationCode
 * directly. The in-app fields are plain static state, and m_strInAppInit is exposed through
 * GetInAppInitResult.
 */
using UnityEngine;
using System.Collections;

public class AndroidManager
{
	public static string m_strInAppInit = string.Empty;
	public static string m_strQueryError = string.Empty;
	public static string m_strUniqueID = string.Empty;

	/// <summary>
	/// Lookup key for GetNationCode; outside the editor it is reassigned on every call.
	/// </summary>
	public static string m_szNationCode = string.Empty;

	/// <summary>
	/// Maps country strings to nation codes; it stays null until CreateNationCode fills it.
	/// </summary>
	public static Hashtable m_mapNationCode;

	/// <summary>
	/// Cache for GetCountry; while it is empty, the next call queries again.
	/// </summary>
	public static string m_szCountryCode = string.Empty;

	/// <summary>
	/// Computed only while m_strUniqueID is empty, then returned as stored on every later call.
	/// </summary>
	public static string GetUniqueID()
	{
		if(m_strUniqueID == string.Empty)
		{
			m_strUniqueID	= "FJ" + CXMLManager.m_bMyDevice + "_" + SystemInfo.deviceUniqueIdentifier + SystemInfo.graphicsDeviceID + "_" + CXMLManager.m_nAppStoreKind;
			// Caps the ID at 99 characters: a 120-character string keeps its first 99, and a
			// 60-character one is kept whole.
			m_strUniqueID	= m_strUniqueID.Substring(0, m_strUniqueID.Length > 99 ? 99 : m_strUniqueID.Length);
			Define.Log4("GetUniqueID = " + m_strUniqueID);
		}
		
		return m_strUniqueID;
	}
	
	/// <summary>
	/// Returns the cached country once it is non-empty. Otherwise it calls getCountry() on
	/// java.util.Locale.getDefault(). If the Java class or locale object comes back null, the cache
	/// stays empty and the next call tries again.
	/// </summary>
	public static string GetCountry()
	{
		if(m_szCountryCode.Length > 0)
		{
		}
		else if(!Application.isEditor)
		{
			AndroidJavaClass clsJavaClass	= new AndroidJavaClass("java.util.Locale");
			if(clsJavaClass != null)
			{
				AndroidJavaObject objLocale		= clsJavaClass.CallStatic<AndroidJavaObject>("getDefault");
				if(objLocale != null)
				{
					m_szCountryCode	= objLocale.Call<string>("getCountry");
					Define.Log4("CountryCode = " + m_szCountryCode);
				}
			}
		}
		else
		{
			// In the editor the country is fixed to KR without any Java call.
			m_szCountryCode = "KR";
		}
		
		return m_szCountryCode;
	}
	
	/// <summary>
	/// Builds a fresh table on each call, so calling it again replaces the table instead of adding
	/// duplicates. Within one call every key must be unique, or Hashtable.Add throws. Keys are
	/// matched exactly, so they must use the same case as the strings GetCountry returns.
	/// </summary>
	public static void CreateNationCode()
	{
		m_mapNationCode = new Hashtable();
		
		m_mapNationCode.Add("GN", Define.NATION_CODE_GN);
		m_mapNationCode.Add("GR", Define.NATION_CODE_GR);
		m_mapNationCode.Add("ZA", Define.NATION_CODE_ZA);
		m_mapNationCode.Add("NL", Define.NATION_CODE_NL);
		m_mapNationCode.Add("NO", Define.NATION_CODE_NO);
		m_mapNationCode.Add("NZ", Define.NATION_CODE_NZ);
		m_mapNationCode.Add("NI", Define.NATION_CODE_NI);
		m_mapNationCode.Add("TW", Define.NATION_CODE_TW);
		m_mapNationCode.Add("KR", Define.NATION_CODE_KR);
		m_mapNationCode.Add("DK", Define.NATION_CODE_DK);
		m_mapNationCode.Add("DE", Define.NATION_CODE_DE);
		m_mapNationCode.Add("LV", Define.NATION_CODE_LV);
		m_mapNationCode.Add("RU", Define.NATION_CODE_RU);
		m_mapNationCode.Add("RO", Define.NATION_CODE_RO);
		m_mapNationCode.Add("LU", Define.NATION_CODE_LU);
		m_mapNationCode.Add("LT", Define.NATION_CODE_LT);
		m_mapNationCode.Add("MX", Define.NATION_CODE_MX);
		m_mapNationCode.Add("MT", Define.NATION_CODE_MT);
		m_mapNationCode.Add("US", Define.NATION_CODE_US);
		m_mapNationCode.Add("BE", Define.NATION_CODE_BE);
		m_mapNationCode.Add("BG", Define.NATION_CODE_BG);
		m_mapNationCode.Add("BR", Define.NATION_CODE_BR);
		m_mapNationCode.Add("SR", Define.NATION_CODE_SR);
		m_mapNationCode.Add("SN", Define.NATION_CODE_SN);
		m_mapNationCode.Add("SE", Define.NATION_CODE_SE);
		m_mapNationCode.Add("CH", Define.NATION_CODE_CH);
		m_mapNationCode.Add("ES", Define.NATION_CODE_ES);
		m_mapNationCode.Add("SK", Define.NATION_CODE_SK);
		m_mapNationCode.Add("SI", Define.NATION_CODE_SI);
		m_mapNationCode.Add("SG", Define.NATION_CODE_SG);
		m_mapNationCode.Add("AR", Define.NATION_CODE_AR);
		m_mapNationCode.Add("MG", Define.NATION_CODE_MG);
		m_mapNationCode.Add("IE", Define.NATION_CODE_IE);
		m_mapNationCode.Add("EE", Define.NATION_CODE_EE);
		m_mapNationCode.Add("GB", Define.NATION_CODE_GB);
		m_mapNationCode.Add("AU", Define.NATION_CODE_AU);
		m_mapNationCode.Add("AT", Define.NATION_CODE_AT);
		m_mapNationCode.Add("PH", Define.NATION_CODE_PH);
		m_mapNationCode.Add("IL", Define.NATION_CODE_IL);
		m_mapNationCode.Add("IT", Define.NATION_CODE_IT);
		m_mapNationCode.Add("IN", Define.NATION_CODE_IN);
		m_mapNationCode.Add("JP", Define.NATION_CODE_JP);
		m_mapNationCode.Add("CZ", Define.NATION_CODE_CZ);
		m_mapNationCode.Add("CM", Define.NATION_CODE_CM);
		m_mapNationCode.Add("CA", Define.NATION_CODE_CA);
		m_mapNationCode.Add("KE", Define.NATION_CODE_KE);
		m_mapNationCode.Add("CI", Define.NATION_CODE_CI);
		m_mapNationCode.Add("TH", Define.NATION_CODE_TH);
		m_mapNationCode.Add("PT", Define.NATION_CODE_PT);
		m_mapNationCode.Add("PL", Define.NATION_CODE_PL);
		m_mapNationCode.Add("FR", Define.NATION_CODE_FR);
		m_mapNationCode.Add("FI", Define.NATION_CODE_FI);
		m_mapNationCode.Add("52", Define.NATION_CODE_52);
		m_mapNationCode.Add("HU", Define.NATION_CODE_HU);
		m_mapNationCode.Add("HK", Define.NATION_CODE_HK);
		m_mapNationCode.Add("CN", Define.NATION_CODE_CN);
		m_mapNationCode.Add("AL", Define.NATION_CODE_AL);
		m_mapNationCode.Add("BS", Define.NATION_CODE_BS);
		m_mapNationCode.Add("BH", Define.NATION_CODE_BH);
		m_mapNationCode.Add("BO", Define.NATION_CODE_BO);
		m_mapNationCode.Add("BW", Define.NATION_CODE_BW);
		m_mapNationCode.Add("CF", Define.NATION_CODE_CF);
		m_mapNationCode.Add("CL", Define.NATION_CODE_CL);
		m_mapNationCode.Add("CO", Define.NATION_CODE_CO);
		m_mapNationCode.Add("CR", Define.NATION_CODE_CR);
		m_mapNationCode.Add("HR", Define.NATION_CODE_HR);
		m_mapNationCode.Add("DM", Define.NATION_CODE_DM);
		m_mapNationCode.Add("DO", Define.NATION_CODE_DO);
		m_mapNationCode.Add("EC", Define.NATION_CODE_EC);
		m_mapNationCode.Add("EG", Define.NATION_CODE_EG);
		m_mapNationCode.Add("SV", Define.NATION_CODE_SV);
		m_mapNationCode.Add("GT", Define.NATION_CODE_GT);
		m_mapNationCode.Add("72", Define.NATION_CODE_72);
		m_mapNationCode.Add("HN", Define.NATION_CODE_HN);
		m_mapNationCode.Add("ID", Define.NATION_CODE_ID);
		m_mapNationCode.Add("JM", Define.NATION_CODE_JM);
		m_mapNationCode.Add("JO", Define.NATION_CODE_JO);
		m_mapNationCode.Add("KW", Define.NATION_CODE_KW);
		m_mapNationCode.Add("78", Define.NATION_CODE_78);
		m_mapNationCode.Add("79", Define.NATION_CODE_79);
		m_mapNationCode.Add("MY", Define.NATION_CODE_MY);
		m_mapNationCode.Add("MA", Define.NATION_CODE_MA);
		m_mapNationCode.Add("MZ", Define.NATION_CODE_MZ);
		m_mapNationCode.Add("83", Define.NATION_CODE_83);
		m_mapNationCode.Add("NG", Define.NATION_CODE_NG);
		m_mapNationCode.Add("OM", Define.NATION_CODE_OM);
		m_mapNationCode.Add("PA", Define.NATION_CODE_PA);
		m_mapNationCode.Add("PY", Define.NATION_CODE_PY);
		m_mapNationCode.Add("PE", Define.NATION_CODE_PE);
		m_mapNationCode.Add("QA", Define.NATION_CODE_QA);
		m_mapNationCode.Add("SA", Define.NATION_CODE_SA);
		m_mapNationCode.Add("91", Define.NATION_CODE_91);
		m_mapNationCode.Add("92", Define.NATION_CODE_92);
		m_mapNationCode.Add("TR", Define.NATION_CODE_TR);
		m_mapNationCode.Add("YU", Define.NATION_CODE_YU);
		m_mapNationCode.Add("VN", Define.NATION_CODE_VN);
		m_mapNationCode.Add("96", Define.NATION_CODE_96);
		m_mapNationCode.Add("97", Define.NATION_CODE_97);
		m_mapNationCode.Add("98", Define.NATION_CODE_98);
		m_mapNationCode.Add("UN", Define.NATION_CODE_UN);
	}
	
	/// <summary>
	/// Resolves the country and returns its numeric code. Any key not in the table falls back to
	/// Define.NATION_CODE_UN.
	/// </summary>
	public static uint GetNationCode()
	{
		// Fills the country cache when no nation key is set yet; the returned value is not used
		// here.
		if(m_szNationCode.Length == 0)
			GetCountry();
			
		// In the editor m_szNationCode is not assigned here, so an empty key finds no entry and
		// the result is NATION_CODE_UN.
		if(Application.isEditor)
		{
		}
		else
		{
			// On Android the key is the device country, so US maps to Define.NATION_CODE_US; on
			// any other player platform the key is KR.
			m_szNationCode = Application.platform == RuntimePlatform.Android ? GetCountry() : "KR";
		}
		
		// Table values are unboxed as int and then cast to uint.
		return (uint)(m_mapNationCode.ContainsKey(m_szNationCode) ? (int)m_mapNationCode[m_szNationCode] : Define.NATION_CODE_UN);
	}
	public static bool m_isInAppInit = false;
	public static bool m_isBillingEnable = false;
	/// <summary>
	/// Returns whatever m_strInAppInit holds, which is empty until something assigns it.
	/// </summary>
	public static string GetInAppInitResult()
	{
		return m_strInAppInit;
	}
}
