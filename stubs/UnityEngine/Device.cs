// Stand-in for the Unity 4 engine (UnityEngine): the Android device. Application, Screen,
// SystemInfo, Resources, Debug and the Java bridge that the game asks for the country.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4,
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Application
	{
		private static string s_strPersistentDataPath;

		/// <summary>
		/// The platform is always Android and isEditor always false, whatever machine runs this,
		/// unlike Unity, which reports the player actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;

		/// <summary>
		/// The setting GAME_DATA_PATH, else a folder under the user's home. The host may set it.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_strPersistentDataPath == null)
				{
					string strPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					if (string.IsNullOrEmpty(strPath))
					{
						strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".footballjuggling");
					}
					Directory.CreateDirectory(strPath);
					s_strPersistentDataPath = strPath;
				}
				return s_strPersistentDataPath;
			}
			set { s_strPersistentDataPath = value; }
		}

		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevelAsync(name); }

		public static void Quit()
		{
			// Quit only logs and sets isQuitRequested for the host, so the program goes on until
			// the host acts, unlike Unity, which closes the player.
			Debug.Log("Application.Quit");
			Engine.isQuitRequested = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 480 by 800 that code may assign, unlike Unity's read-only width
		/// and height, which report the real screen.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		private static string s_strDeviceId;

		// A stable id of this machine: a hash of its machine id, else of its host name.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_strDeviceId == null)
				{
					string strSeed = Environment.MachineName;
					try
					{
						if (File.Exists("/etc/machine-id"))
						{
							strSeed = File.ReadAllText("/etc/machine-id").Trim();
						}
					}
					catch (IOException)
					{
					}
					byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(strSeed));
					s_strDeviceId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return s_strDeviceId;
			}
		}

		public static int graphicsDeviceID { get { return 0; } }
	}

	public class TextAsset : Object
	{
		private readonly string m_strText;
		public TextAsset(string text) { m_strText = text; }
		public string text { get { return m_strText; } }
	}

	public static class Resources
	{
		/// <summary>Host only: the folder that holds the shipped resources.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

		// Text assets are the shipped Assets/Resources/<name>.xml files.
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only TextAsset loads from .xml files are answered; any other type or a missing file
			// gives null, where Unity loads any asset type under Resources.
			if (systemTypeInstance != typeof(TextAsset))
			{
				return null;
			}
			string strFile = Path.Combine(root, path + ".xml");
			if (!File.Exists(strFile))
			{
				return null;
			}
			TextAsset asset = new TextAsset(File.ReadAllText(strFile));
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}

	public static class Debug
	{
		private static readonly object s_lock = new object();

		public static void Log(object message) { Write(string.Empty, message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		private static void Write(string strLevel, object message)
		{
			lock (s_lock)
			{
				Console.Out.WriteLine(strLevel + message);
			}
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_strClassName;

		public AndroidJavaObject(string className, params object[] args) { m_strClassName = className; }

		// java.util.Locale: the default locale is this machine's, and its country is the region
		// of the LANG setting (en_US.UTF-8 gives US), else of the current culture.
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (m_strClassName == "java.util.Locale" && methodName == "getCountry" && typeof(ReturnType) == typeof(string))
			{
				return (ReturnType)(object)Country();
			}
			throw new NotSupportedException(m_strClassName + "." + methodName);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (m_strClassName == "java.util.Locale" && methodName == "getDefault" && typeof(ReturnType) == typeof(AndroidJavaObject))
			{
				return (ReturnType)(object)new AndroidJavaObject("java.util.Locale");
			}
			throw new NotSupportedException(m_strClassName + "." + methodName);
		}

		private static string Country()
		{
			foreach (string strVar in new string[] { "LC_ALL", "LANG" })
			{
				string strValue = Environment.GetEnvironmentVariable(strVar) ?? string.Empty;
				int nSep = strValue.IndexOf('_');
				if (nSep >= 0 && strValue.Length >= nSep + 3)
				{
					return strValue.Substring(nSep + 1, 2).ToUpperInvariant();
				}
			}
			try
			{
				return new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
			}
			catch (ArgumentException)
			{
				return string.Empty;
			}
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
