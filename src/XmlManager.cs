using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;

/// <summary>
/// Downloads one XML data file by name and can write it under the Resources folder.
/// </summary>
public class XmlManager {
    private const bool DEBUG = true;

    private const string ROOT = "Resources/XML/";
    public const string META = "MetaData.xml";
    public const string CREO = "CreoData.xml";
    public const string ITEM = "ItemData.xml";
    public const string LINK = "LinkData.xml";
    public const string SKILL = "SkillData.xml";

    public string xmlData;
    public bool isLoaded;

    private string fileName;

    /// <summary>
    /// Coroutine: isLoaded is cleared at the start and set only when the request succeeds; on
    /// error it is logged, and xmlData and the file name keep the last loaded file's.
    /// </summary>
    public IEnumerator PingServer(string pFileName) {
        isLoaded = false;
        string url = "https://gamedata.example/tapcreo/data/" + pFileName;
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null) {
            fileName = pFileName;
            xmlData = Encoding.UTF8.GetString(www.bytes);
            isLoaded = true;
        }
        else {
            Debug.LogError("Could not download " + pFileName + ": " + www.error);
        }
        www.Dispose();
    }

    public void WriteXmlToFile(string pFileName) {
        System.IO.File.WriteAllText(ROOT + pFileName, xmlData);
    }

    /// <summary>
    /// Writes to the file name from the last PingServer call that succeeded.
    /// </summary>
    public void WriteXmlToFile() {
        System.IO.File.WriteAllText(ROOT + fileName, xmlData);
    }
}
