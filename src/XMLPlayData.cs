/*
 * Saves a list of ReplayData records to an XML file and reads them back, choosing file locations
 * per platform. On save, SaveFileData builds the path, SaveXMLData adds the .xml extension,
 * CreateSaveData turns each record into a Data_N element under a ReplayData root with a Count
 * attribute, and FileSaveXMLData writes the document out. On load, LoadFileData(uint) picks the
 * path and sets the shared start index, LoadXMLData reads the text from Resources on Android or
 * from disk elsewhere, and the private LoadFileData(XmlDocument) parses it into the static list
 * that the load methods return. All state is static, so each load replaces the results of the
 * previous one.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Globalization;
using UnityEngine;
using System.Collections;

class XMLPlayData
{
    public XMLPlayData()
    {
    }

    /// <summary>
    /// Offset added to each element index while parsing: the Nth record read is Data_(m_nStartIndex
    /// + N). Only LoadFileData(uint) sets it, so calling LoadXMLData directly reuses whatever value
    /// the last such call left.
    /// </summary>
    private static int m_nStartIndex = 0;

    /// <summary>
    /// Shared result list. LoadXMLData returns this same object every time and clears it at the
    /// start of each load, so a list a caller got earlier is emptied and refilled by the next load.
    /// </summary>
    static ArrayList m_alXMLData = new ArrayList();
    /// <summary>
    /// Cleared at the start of each parse and returned as is by GetTutorialHelpData.
    /// </summary>
    static ArrayList m_alTutorialHelp = new ArrayList();

    //--------------------------------------------------------------------------------
    // FileŔúŔĺ
    //--------------------------------------------------------------------------------
    public static bool SaveFileData(ArrayList alTutorialData)
    {
        string strPath = string.Empty;
        Define.Log("SaveFileData = " + alTutorialData.Count );
        
        // Android writes under persistentDataPath, other platforms under dataPath; both append
        // /Resources/_Play_ and the value from Global.GetSystemData, and the extension is added
        // later by SaveXMLData.
        if (Application.platform == RuntimePlatform.Android)
        {
            strPath = Application.persistentDataPath + "/Resources/_Play_" + Global.GetSystemData();
        }
        else
        {
            strPath = Application.dataPath + "/Resources/_Play_" + Global.GetSystemData();
        }
        // The Resources folder under the data path does not exist until the first save.
        Directory.CreateDirectory(Path.GetDirectoryName(strPath));
        
        return SaveXMLData(strPath, alTutorialData);
    }
    
    //--------------------------------------------------------------------------------
    // SaveXMLData
    //--------------------------------------------------------------------------------
    public static bool SaveXMLData(string strPath, ArrayList alData)
    {
        // The caller passes a path without extension; passing a name that already ends in .xml
        // would give name.xml.xml.
        string strDataPath = strPath + ".xml";

        bool bResult = CreateSaveData(strDataPath, alData);

        Define.Log("File Save Result = " + bResult + " FileName = " + strDataPath + " Count = " + alData.Count.ToString());

        return bResult;
    }

    //--------------------------------------------------------------------------------
    // Create XML File
    //--------------------------------------------------------------------------------
    private static bool CreateSaveData(string strPath, ArrayList alData)
    {
        // The whole document is built in memory before any file is opened, so a failing cast on a
        // record throws before the target file is created or truncated.
        XmlDocument xmlDocMain = new XmlDocument();
        // The loader uses the root's Count attribute to decide how many Data_N elements to read.
        // With an empty list the root carries Count 0 and has no children.
        XmlElement xmlHeader = xmlDocMain.CreateElement("ReplayData");

        // Count Data
        xmlHeader.SetAttribute("Count", alData.Count.ToString());

        // ReplayData
        for (int nIndex = 0; nIndex < alData.Count; nIndex++)
        {
            // Elements are named Data_0, Data_1 and so on in list order; the loader looks them up
            // by these names plus its start index.
            string strElementName = "Data_" + nIndex.ToString();

            // Every entry must be a ReplayData; any other object throws InvalidCastException here,
            // which this method does not catch.
            ReplayData currData = (ReplayData)alData[nIndex];
            XmlElement xmlData = xmlDocMain.CreateElement(strElementName);

            // Values with a decimal point or a minus sign are written and read in the invariant
            // culture, so a file saved under any culture reads back the same in any other.
            xmlData.SetAttribute("GameState", ((int)(currData.m_eGameState)).ToString());

            xmlData.SetAttribute("PositionX", currData.m_v3Position.x.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("PositionY", currData.m_v3Position.y.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("PositionZ", currData.m_v3Position.z.ToString(CultureInfo.InvariantCulture));

            xmlData.SetAttribute("RotationX", currData.m_rotRotation.x.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("RotationY", currData.m_rotRotation.y.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("RotationZ", currData.m_rotRotation.z.ToString(CultureInfo.InvariantCulture));
            // The quaternion's w component is stored under the name RotationA, and the loader
            // reads it back from the same name.
            xmlData.SetAttribute("RotationA", currData.m_rotRotation.w.ToString(CultureInfo.InvariantCulture));

            xmlData.SetAttribute("AniName", currData.m_strAniName);
            xmlData.SetAttribute("AniSpeed", currData.m_fAniSpeed.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("KeyInput", currData.m_dwKeyInput.ToString());

            xmlData.SetAttribute("BallPosX", currData.m_v3BallPosition.x.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("BallPosY", currData.m_v3BallPosition.y.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("BallPosZ", currData.m_v3BallPosition.z.ToString(CultureInfo.InvariantCulture));

            xmlData.SetAttribute("RotationBallX", currData.m_rotBallRotation.x.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("RotationBallY", currData.m_rotBallRotation.y.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("RotationBallZ", currData.m_rotBallRotation.z.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("RotationBallA", currData.m_rotBallRotation.w.ToString(CultureInfo.InvariantCulture));

            xmlData.SetAttribute("ComboCount", currData.m_nComboCount.ToString());
            xmlData.SetAttribute("HeartNum", currData.m_nHeartNum.ToString());
            xmlData.SetAttribute("GirlSound", currData.m_nGirlSound.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("GamePoint", currData.m_nPoint.ToString());

            xmlData.SetAttribute("EffectSound", currData.m_nEffectSound.ToString(CultureInfo.InvariantCulture));
            xmlData.SetAttribute("EffectVolumn", currData.m_fEffectVolumn.ToString(CultureInfo.InvariantCulture));

            xmlData.SetAttribute("MovingPoint", currData.m_nMovingPoint.ToString());
            xmlData.SetAttribute("MoveKind", currData.m_nMoveKind.ToString());
            // The attribute name keeps its n prefix, and the loader must use the same spelling.
            xmlData.SetAttribute("nBallEffect", currData.m_nBallEffect.ToString());

            xmlHeader.AppendChild(xmlData);
        }

        xmlDocMain.AppendChild(xmlHeader);

        ///// File Save
        return FileSaveXMLData(strPath, xmlDocMain, xmlDocMain.GetType());
    }

    /// <summary>
    /// Writes obj as UTF-8 XML with an XmlSerializer for the given type and returns true only if
    /// serialization completed. FileMode.Create creates or truncates the file first, so a failed
    /// serialize can leave it empty or partial. Only errors thrown while serializing are logged and
    /// turned into false; opening the file happens outside the try, so those errors reach the
    /// caller.
    /// </summary>
    public static bool FileSaveXMLData(string strPath, object obj, System.Type type)
    {
        bool bResult = false;

        using (FileStream fs = System.IO.File.Open(strPath, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            using (StreamWriter strWrite = new StreamWriter(fs, Encoding.UTF8))
            {
                try
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // An empty prefix mapped to the empty namespace asks the serializer not to
                    // emit its default xsi and xsd namespace declarations.
                    ns.Add(string.Empty, string.Empty);

                    XmlSerializer xmlsSerialize = new XmlSerializer(type);
                    xmlsSerialize.Serialize(strWrite, obj, ns);
                    bResult = true;
                }
                catch (Exception e)
                {
                    //XmlData¸¸µé±â ˝ÇĆĐ
                    Define.LogWarning(e.ToString());
                    bResult = false;
                }
                finally
                {
                    strWrite.Close();
                    fs.Close();
                }
            }
        }

        return bResult;
    }

    // XML destination
    public static string PathForDocumentsFile(string fileName)
    {
        string strPath = string.Empty;

        // On iOS the last five characters of dataPath are dropped, then everything from the last
        // slash on, and Documents is joined to what remains. For example, /a/b/App.app/Data gives
        // /a/b/App.app, then /a/b, and _Play_1 becomes /a/b/Documents/_Play_1.xml.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            strPath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            strPath = strPath.Substring(0, strPath.LastIndexOf("/"));
            strPath = Path.Combine(Path.Combine(strPath, "Documents"), fileName);
            strPath = string.Format("{0}.{1}", strPath, "xml");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Android returns the bare name with no folder or extension, because LoadXMLData
            // passes it to Resources.Load, which takes a resource path without extension.
            strPath = fileName;
        }
        else
        {
            // Appending /Resources/ and then cutting at the last slash leaves dataPath/Resources.
            // On a system using / as separator, dataPath /proj/Assets and name _Play_2 give
            // /proj/Assets/Resources/_Play_2.xml.
            strPath = Application.dataPath + "/Resources/";
            strPath = strPath.Substring(0, strPath.LastIndexOf("/"));
            strPath = Path.Combine(strPath, fileName);
            strPath = string.Format("{0}.{1}", strPath, "xml");
        }

        return strPath;
    }

    //--------------------------------------------------------------------------------
    // File Load
    //--------------------------------------------------------------------------------
    public static ArrayList LoadFileData(uint dwLoadKind)
    {
        // File Load
        string strPath = PathForDocumentsFile("_Play_" + dwLoadKind.ToString());

        // Each load kind selects a block of 2000 element indices: kind 1 starts at Data_0, kind 3
        // at Data_4000, and kind 0 also starts at Data_0.
        if (dwLoadKind > 0)
        {
            m_nStartIndex = ((int)dwLoadKind - 1) * 2000;
        }
        else
        {
            m_nStartIndex = 0;
        }

        // The start index has to be set before this call, because the parse reads it.
        return LoadXMLData(strPath, dwLoadKind);
    }
    
    public static ArrayList LoadXMLData(string strPath, uint dwLoadKind)
    {
        // Cleared before anything else, so a missing file, a missing resource or an empty asset
        // returns an empty list rather than the previous load's records.
        m_alXMLData.Clear();

        // Android
        if (Application.platform == RuntimePlatform.Android)
        {
            string strLoadPath = strPath;

            // Resources.Load gives null when no TextAsset exists under that path, and then the
            // empty list is returned.
            TextAsset tAsset = Resources.Load(strLoadPath, typeof(TextAsset)) as TextAsset;

            if (tAsset != null)
            {
                string strXmlData = tAsset.text;

                if (strXmlData.Length > 0)
                {
                    // The asset text is turned back into UTF-8 bytes so that XmlDocument.Load can
                    // read it from a stream.
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(strXmlData);
                    MemoryStream strmMemoryData = new MemoryStream(byteArray);
 
                    XmlDocument xmlDocument = new XmlDocument();

                    try
                    {
                        // Any XML or number format error is logged and swallowed. Records added
                        // before the failing element stay in the list.
                        xmlDocument.Load(strmMemoryData);

                        LoadFileData(xmlDocument);
                    }
                    catch (Exception exError)
                    {
                        Define.LogWarning(exError.ToString());
                    }
                    finally
                    {
                        strmMemoryData.Close();
                    }
                }
            }
        }
        else
        {
            // Off Android a missing file is not an error: the empty list is returned and nothing
            // is logged.
            if (!File.Exists(strPath))
                return m_alXMLData;

            FileStream fs = File.Open(strPath, FileMode.Open);

            if (fs != null)
            {
                StreamReader strRead = new StreamReader(fs, Encoding.UTF8);
                XmlDocument xmlDocument = new XmlDocument();

                try
                {
                    // The whole file is read into one string and parsed with LoadXml; the reader's
                    // UTF-8 setting decides how the bytes are decoded.
                    xmlDocument.LoadXml(strRead.ReadToEnd());

                    LoadFileData(xmlDocument);
                }
                catch (Exception exError)
                {
                    Define.LogWarning(exError.ToString());
                }
                finally
                {
                    strRead.Close();
                    fs.Close();
                }
            }
        }        

        // The shared list is returned whether or not parsing succeeded; the bool from the parser
        // is not used here.
        return m_alXMLData;
    }

    /// <summary>
    /// Parses a ReplayData document into m_alXMLData and returns true when at least one record was
    /// read. The root's Count sets how many elements to read. A missing root, element or attribute,
    /// or a value that does not parse, throws out of this method to the catch in LoadXMLData.
    /// </summary>
    private static bool LoadFileData(XmlDocument xmlDoc)
    {
        m_alXMLData.Clear();                
        m_alTutorialHelp.Clear();

        XmlNodeList xnlData = xmlDoc.GetElementsByTagName("ReplayData");
        if (xnlData == null)
            return false;

        XmlAttributeCollection xAttribute = xnlData[0].Attributes;
        if (xAttribute == null)
            return false;

        // With a start index of 4000 and Count 3, the loop reads Data_4000, Data_4001 and
        // Data_4002.
        int nCount = int.Parse(xAttribute["Count"].Value);
  
        for (int nIndex = 0; nIndex < nCount; nIndex++)
        {
            string strElementName = "Data_" + (m_nStartIndex + nIndex).ToString();

            // Each lookup searches the whole document by name, so when several elements share a
            // name only the first one is used.
            XmlNodeList xnReplayData = xmlDoc.GetElementsByTagName(strElementName);
            if (xnReplayData == null)
                break;

            XmlAttributeCollection xAttributeReplayData = xnReplayData[0].Attributes;
            if (xAttributeReplayData == null)
                break;

            ReplayData currTempReplay = new ReplayData();

            // The stored integer is cast straight to GAME_STATE with no range check.
            currTempReplay.m_eGameState = (GAME_STATE)(int.Parse(xAttributeReplayData["GameState"].Value));

            currTempReplay.m_v3Position = new Vector3(float.Parse(xAttributeReplayData["PositionX"].Value, CultureInfo.InvariantCulture),
                                                        float.Parse(xAttributeReplayData["PositionY"].Value, CultureInfo.InvariantCulture),
                                                        float.Parse(xAttributeReplayData["PositionZ"].Value, CultureInfo.InvariantCulture));

            // Quaternion's constructor takes x, y, z and w in that order, so RotationA fills w.
            currTempReplay.m_rotRotation = new Quaternion(float.Parse(xAttributeReplayData["RotationX"].Value, CultureInfo.InvariantCulture),
                                                          float.Parse(xAttributeReplayData["RotationY"].Value, CultureInfo.InvariantCulture),
                                                          float.Parse(xAttributeReplayData["RotationZ"].Value, CultureInfo.InvariantCulture),
                                                          float.Parse(xAttributeReplayData["RotationA"].Value, CultureInfo.InvariantCulture));

            currTempReplay.m_strAniName = xAttributeReplayData["AniName"].Value;
            currTempReplay.m_fAniSpeed = float.Parse(xAttributeReplayData["AniSpeed"].Value, CultureInfo.InvariantCulture);
            currTempReplay.m_dwKeyInput = uint.Parse(xAttributeReplayData["KeyInput"].Value);

            currTempReplay.m_v3BallPosition = new Vector3(float.Parse(xAttributeReplayData["BallPosX"].Value, CultureInfo.InvariantCulture),
                                                        float.Parse(xAttributeReplayData["BallPosY"].Value, CultureInfo.InvariantCulture),
                                                        float.Parse(xAttributeReplayData["BallPosZ"].Value, CultureInfo.InvariantCulture));

            currTempReplay.m_rotBallRotation = new Quaternion(float.Parse(xAttributeReplayData["RotationBallX"].Value, CultureInfo.InvariantCulture),
                                                          float.Parse(xAttributeReplayData["RotationBallY"].Value, CultureInfo.InvariantCulture),
                                                          float.Parse(xAttributeReplayData["RotationBallZ"].Value, CultureInfo.InvariantCulture),
                                                          float.Parse(xAttributeReplayData["RotationBallA"].Value, CultureInfo.InvariantCulture));

            currTempReplay.m_nComboCount = int.Parse(xAttributeReplayData["ComboCount"].Value);
            currTempReplay.m_nHeartNum = int.Parse(xAttributeReplayData["HeartNum"].Value);
            currTempReplay.m_nGirlSound = int.Parse(xAttributeReplayData["GirlSound"].Value, CultureInfo.InvariantCulture);
            currTempReplay.m_nPoint = int.Parse(xAttributeReplayData["GamePoint"].Value);

            currTempReplay.m_nEffectSound = int.Parse(xAttributeReplayData["EffectSound"].Value, CultureInfo.InvariantCulture);
            currTempReplay.m_fEffectVolumn = float.Parse(xAttributeReplayData["EffectVolumn"].Value, CultureInfo.InvariantCulture);
            
            currTempReplay.m_nMovingPoint = int.Parse(xAttributeReplayData["MovingPoint"].Value);
            currTempReplay.m_nMoveKind = int.Parse(xAttributeReplayData["MoveKind"].Value);
            currTempReplay.m_nBallEffect = int.Parse(xAttributeReplayData["nBallEffect"].Value);

            m_alXMLData.Add(currTempReplay);
        }

        Define.Log("LoadXML Replay Count = " + m_alXMLData.Count + " Help Count = " + m_alTutorialHelp.Count);
        return m_alXMLData.Count > 0 ? true : false;
    }

    /// <summary>
    /// Returns the shared static list itself, so the next parse clears the list the caller is
    /// holding.
    /// </summary>
    public static ArrayList GetTutorialHelpData()
    {
        return m_alTutorialHelp;
    }
}
