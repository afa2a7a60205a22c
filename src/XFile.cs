/*
 * Reads and writes files under Unity's persistent data path and builds paths for typed asset
 * folders. Text goes through CreateTextFile and LoadTextFile, which make the missing directories,
 * replace old files and return an empty string when a file is absent. Byte assets are written
 * under persistentDataPath/TempAssets/ plus a folder chosen by GetStreamingAssetTypeFolder, and
 * GetStreamingAssetsTempAssetURI rebuilds that path for reading with
 * StreamingAssetsTempAssetFileDirectRead.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class XFile {

    public static void CreatePersisitentFile(string fileName, string data)
    {
        string filePath = Application.persistentDataPath + "/" + fileName;

        // fileName may contain subfolders; CreateTextFile creates the directories.
        CreateTextFile(filePath, data);
    }

    public static string LoadPersisitentFile(string fileName)
    {
        string filePath = Application.persistentDataPath + "/" + fileName;
        Debug.Log(filePath);
        // A missing file and an empty file both return an empty string.
        return LoadTextFile(filePath);
    }

    ///   emStreamingAssetType 文件类型对应的文件夹
    public static void CreateStreamingAssetsTempFile(string fileName, byte[] data, EStreamingAssetType streamingAssetType)
    {
        string path = string.Empty;

        path = Application.persistentDataPath + "/TempAssets/";
        // The type folder carries its own trailing slash, e.g. Lua gives "LuaRoot/name".
        fileName = GetStreamingAssetTypeFolder(streamingAssetType) + fileName;
        string fullFilePath = path + "/" + fileName;
        // The directory is cut from the full path at the first occurrence of the file name, then
        // created before writing.
        XUtility.MakeDir(fullFilePath.Substring(0, fullFilePath.IndexOf(Path.GetFileName(fullFilePath))));
        Debug.Log("CreateStreamingAssetsTempFile fullFilePath :" + fullFilePath);
        if (File.Exists(fullFilePath))
        {
            File.Delete(fullFilePath);
        }
        // Writes the raw bytes with no encoding; FileMode.Create would truncate anyway after the
        // delete above.
        FileStream fs = new FileStream(fullFilePath, FileMode.Create);
        fs.Write(data, 0, data.Length);
        fs.Close();
    }

    public static string GetStreamingAssetsTempAssetURI(string fileName, EStreamingAssetType streamingAssetType)
    {
        string path = Application.persistentDataPath + "/TempAssets/";
        fileName = GetStreamingAssetTypeFolder(streamingAssetType) + fileName;
        // Path.Combine joins the TempAssets root with the type folder and name, matching where
        // CreateStreamingAssetsTempFile writes.
        path = System.IO.Path.Combine(path, fileName);
        return path;
    }

    public static byte[] StreamingAssetsTempAssetFileDirectRead(string fileName)
    {
        Debug.Log("StreamingAssetsTempAssetFileDirectRead :" + fileName);
        // Expects a full path, such as the one from GetStreamingAssetsTempAssetURI, and returns
        // null rather than throwing when it is missing.
        if (!File.Exists (fileName)) 
		{
			return null;
		}

        FileStream fileStrem = new FileStream(fileName, FileMode.Open);
        byte[] _data = new byte[fileStrem.Length];
        // A single Read call fills the buffer sized from the stream length.
        fileStrem.Read(_data, 0, _data.Length);
        fileStrem.Close();
        return _data;
    }


	public static string GetAssetURI(string fileName, EStreamingAssetType streamingAssetType)
	{
		string path = string.Empty;
		fileName = GetStreamingAssetTypeFolder(streamingAssetType)+fileName;
        path = System.IO.Path.Combine(Application.dataPath + "!/assets/", fileName);
		path = "jar:file://"+ path;
		return path;
	}

    public static string GetStreamingAssetTypeFolder(EStreamingAssetType streamingAssetType)
    {
        switch (streamingAssetType)
        {
            case EStreamingAssetType.Lua:
                return ("LuaRoot/");
            case EStreamingAssetType.Datasheet:
                return ("GameConfig/");
            case EStreamingAssetType.AssetBundle:
                return ("Bundle/");
            case EStreamingAssetType.LocalizationText:
                return ("Localization/");
            default:
                // An unknown type maps to no folder, so the file sits directly under the root.
                return string.Empty;
        }
    }

    private static string ReadTextFile(string filePath)
    {
        if (!File.Exists(filePath))
        {
            return string.Empty;
        }

        StreamReader reader = File.OpenText(filePath);
        string content = reader.ReadToEnd();
        reader.Close();
        return content;
    }

    private static void WriteTextFile(string filePath, string data)
    {
        // 目录不存在则创建目录
        XUtility.MakeDir(Path.GetDirectoryName(filePath));
       
        // Overwrites any existing file; Encoding.UTF8 makes StreamWriter write a byte-order mark
        // first.
        TextWriter writer = new StreamWriter(filePath, false, Encoding.UTF8);
        writer.Write(data);
        writer.Close();
    }

	static private void CreateTextFile(string FileFullName, string data)
    {
        XUtility.MakeDir(Path.GetDirectoryName(FileFullName));

        // Deletes first so the new text fully replaces the old content.
        if (File.Exists(FileFullName))
            File.Delete(FileFullName);

        TextWriter writer = new StreamWriter(FileFullName, false, System.Text.Encoding.UTF8);
        writer.Write(data);
        writer.Close();
    }

    static public string LoadTextFile(string FileFullName)
    {
        // Returns an empty string instead of throwing, so callers get text even for a missing
        // file.
        if (!File.Exists(FileFullName))
        {
            return string.Empty;
        }

        StreamReader reader = File.OpenText(FileFullName);
        string content = reader.ReadToEnd();
        reader.Close();
        return content;
    }
}
