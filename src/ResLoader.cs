/*
 * Loads two kinds of data. Awake fills a registry of configuration files, and the server-list
 * methods can update it before LoadAsyc. LoadCoroutine then walks that registry once, reading each
 * file from the package, Resources or a Temp folder. It downloads a file again when it is missing
 * or its MD5 differs, decompresses flagged files and keeps the bytes for GetRawData,
 * GetDataSheetFile and GetLuaFile, while Progress counts finished entries. Separately,
 * LoadOrDownloadResource keeps one Res per name and feeds a queue that one coroutine drains in
 * order, from a persistent cache file or by download.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SprotoType;
using LitJson;

public class ResLoader : MonoBehaviour
{
	/// <summary>
	/// Registry keyed by file name; Awake inserts with Add, which rejects duplicates, while
	/// SetConfigInfo assigns through the indexer, which replaces or adds.
	/// </summary>
	Dictionary<string, StreamingAssetInfo> mAssetsInfo = new Dictionary<string, StreamingAssetInfo>();
	/// <summary>
	/// File name to loaded bytes, already decompressed; created in Awake and filled only by
	/// LoadCoroutine.
	/// </summary>
	Dictionary<string, byte[]> mAssetLoaded;
	/// <summary>
	/// Entries finished by LoadCoroutine; Progress divides it by the registry size.
	/// </summary>
	int mLoadedNum;

    /// <summary>
    /// Registers the built-in files in the Master folder with CRC 0 and, through the five-argument
    /// constructor's default, as compressed.
    /// </summary>
    void Awake()
    {
        mAssetLoaded = new Dictionary<string, byte[]>();
        mLoadedNum = 0;

        Add(new StreamingAssetInfo("ClientConfig.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Lua, 0));
        Add(new StreamingAssetInfo("UserTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("SkillTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("BuildTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("BuffTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("FacilityTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("MonsterTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("MonsterExtendTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("CastleTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("InvokeFunctionTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));		
        Add(new StreamingAssetInfo("ShopTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("AttackTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("MagicTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("LevelTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("AchievementTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("DailyQuestTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("PassiveSkillTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("NPCCastleTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("TaskTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("TaskGroupTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("ExpeditionaryRewardTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("SocialShareTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("PayTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("GuildBannerTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("GuildTechTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("ColorTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
		Add(new StreamingAssetInfo("GuildPositionTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("VIPTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("DailySignInRewardsTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("PlayerBuffTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("VIPPointProductTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("BoostTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("ConsumablesTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("ClientItemTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("OrnamentTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("MedalDanTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("SummonAnimationTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("JimTreasureTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("HeroAdventureTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("ExtendFacilityTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));
        Add(new StreamingAssetInfo("GameMasterTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));	
        Add(new StreamingAssetInfo("DirtyWordsTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));	
        Add(new StreamingAssetInfo("VideoADsTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));	
        Add(new StreamingAssetInfo("TechTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));	
        Add(new StreamingAssetInfo("AlchemistTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));	

        Add(new StreamingAssetInfo("MonthCardTemplate.dat", EStreamingAssetFolder.Master, EStreamingAssetType.Datasheet, 0));	

        // The integer value of the current language picks the file, e.g. value 2 gives
        // Localization_2.txt; it is read from Resources and stored uncompressed.
        string locFileName = "Localization_" + (int)GameApp.msLanguage + ".txt";
        Add(new StreamingAssetInfo(locFileName, EStreamingAssetFolder.Res, EStreamingAssetType.LocalizationText, 0, false));
    }
        /// <summary>
        /// Empties both tables but leaves mLoadedNum as is; Progress then returns 1 because the
        /// registry is empty.
        /// </summary>
        public void Quit()
    {
        mAssetsInfo.Clear();
        mAssetLoaded.Clear();
    }

    /// <summary>
    /// Starts one pass over the registry; a second call starts another pass, which skips storing
    /// names already in mAssetLoaded.
    /// </summary>
    public void LoadAsyc()
    {
        StartCoroutine(LoadCoroutine());
    }

    /// <summary>
    /// Applies the version-check reply. Code 0 sets GameApp.mIsNewVersion. The data sheet and Lua
    /// lists hold entries of the form crc,url joined by ';', and each entry replaces the registry
    /// entry of the same name when the CRC differs.
    /// </summary>
    public void SetServerConfigInfo(SprotoType.CheckVersion.response message)
    {
		int code = (int)message .code;
		if (code == 0)
		{
			GameApp.mIsNewVersion = true;
		}

        string dataSheetCfg = message.datasheet_conf == null ? string.Empty : message.datasheet_conf;
        string luaCfg = message.lua_conf == null ? string.Empty : message.lua_conf;
        string dllCfg = string.Empty;

        // With config updates switched off, only the version flag above is applied.
        if (!CommonSettings.IsUpdateConfig)
        {
            dataSheetCfg = string.Empty;
            luaCfg = string.Empty;
        }

        dllCfg = string.Empty;

        string[] lines;
        lines = dataSheetCfg.Split(';');
        foreach (string line in lines)
        {
            // Pieces of two characters or fewer after trimming are skipped, such as the empty
            // piece after a trailing ';'.
            if (line.Trim().Length > 2)
            {
                string[] words = line.Split(',');
                StreamingAssetInfo sai = new StreamingAssetInfo();
                sai.AssetFolder = EStreamingAssetFolder.Temp;
                // uint.Parse throws on a non-numeric CRC, and a piece without a comma has no
                // words[1] and throws IndexOutOfRangeException.
                sai.CrcValue = uint.Parse(words[0].Trim());
                sai.AssetType = EStreamingAssetType.Datasheet;
                sai.Compressed = true;
                sai.ServerURI = words[1].Trim();
                // The file name is the text after the last '_' of the last URL segment, e.g.
                // 7,files/v2_UserTemplate.dat yields UserTemplate.dat.
                var urlArray = sai.ServerURI.Split('/');
                var lastUrlWord = urlArray[urlArray.Length - 1];
                var fileNameArray = lastUrlWord.Split('_');
                sai.FileName = fileNameArray[fileNameArray.Length - 1];
                // Reading through the indexer throws KeyNotFoundException when Awake did not
                // register that name, so these lists can only replace known files.
                if (mAssetsInfo[sai.FileName].CrcValue != sai.CrcValue)
                {
                    mAssetsInfo[sai.FileName] = sai;
                }
            }
        }

        lines = luaCfg.Split(';');
        foreach (string line in lines)
        {
            if (line.Trim().Length > 2)
            {
                string[] words = line.Split(',');
                StreamingAssetInfo sai = new StreamingAssetInfo();
                sai.AssetFolder = EStreamingAssetFolder.Temp;
                sai.CrcValue = uint.Parse(words[0].Trim());
                sai.ServerURI = words[1].Trim();
                sai.AssetType = EStreamingAssetType.Lua;
                sai.Compressed = true;
                var urlArray = sai.ServerURI.Split('/');
                // Lua entries keep the whole last URL segment as the file name, with no '_' split.
                sai.FileName = urlArray[urlArray.Length - 1];
                if (mAssetsInfo[sai.FileName].CrcValue != sai.CrcValue)
                {
                    mAssetsInfo[sai.FileName] = sai;
                }
            }
        }

        lines = dllCfg.Split(';');
        foreach (string line in lines)
        {
            if (line.Trim().Length > 2)
            {
                string[] words = line.Split(',');
                StreamingAssetInfo sai = new StreamingAssetInfo();
                sai.AssetFolder = EStreamingAssetFolder.Temp;
                sai.CrcValue = uint.Parse(words[0].Trim());
                sai.ServerURI = words[1].Trim();
                sai.AssetType = EStreamingAssetType.AssetBundle;
                sai.Compressed = false;
                sai.ServerURI = sai.FileName;

                var urlArray = sai.ServerURI.Split('/');
                sai.FileName = urlArray[urlArray.Length - 1];
                if (mAssetsInfo[sai.FileName].CrcValue != sai.CrcValue)
                {
                    mAssetsInfo[sai.FileName] = sai;
                }
            }
        }

        lines = dllCfg.Split(';');
        foreach (string line in lines)
        {
            if (line.Trim().Length > 2)
            {
                string[] words = line.Split(',');
                StreamingAssetInfo sai = new StreamingAssetInfo();
                sai.AssetFolder = EStreamingAssetFolder.Temp;
                sai.CrcValue = uint.Parse(words[0].Trim());
                sai.ServerURI = words[1].Trim();
                sai.AssetType = EStreamingAssetType.LocalizationText;
                sai.Compressed = false;
                sai.ServerURI = sai.FileName;

                var urlArray = sai.ServerURI.Split('/');
                sai.FileName = urlArray[urlArray.Length - 1];
                if (mAssetsInfo[sai.FileName].CrcValue != sai.CrcValue)
                {
                    mAssetsInfo[sai.FileName] = sai;
                }
            }
        }
    }

    /// <summary>
    /// Builds a Temp, compressed registry entry from each file-name-to-MD5 pair, with base_url plus
    /// the name as URI; ClientConfig.dat is typed Lua and every other name Datasheet.
    /// </summary>
    public void SetConfigInfo(Dictionary<string, string> data, string base_url)
    {
        // No extension is appended, so the Contains check below is a substring test against names
        // such as Localization_2.txt.
        var locFileName = "Localization_" + (int)GameApp.msLanguage;
        foreach (var item in data.Keys)
        {
            string md5 = data[item];
            string uri = base_url + item;
            EStreamingAssetType type = item.Equals("ClientConfig.dat") ? EStreamingAssetType.Lua : EStreamingAssetType.Datasheet;
            StreamingAssetInfo sai = new StreamingAssetInfo();
            sai.AssetFolder = EStreamingAssetFolder.Temp;
            // Lowercased because LoadCoroutine compares MD5 strings with case-sensitive equality.
            sai.Md5 = md5.ToLower();
            sai.AssetType = type;
            sai.Compressed = true;
            sai.ServerURI = uri;
            sai.FileName = item;
            // Localization files for other languages are skipped; the current one is stored
            // uncompressed as LocalizationText.
            if (item.Contains("Localization"))
            {
                if (!item.Contains(locFileName)) continue;
                sai.AssetType = EStreamingAssetType.LocalizationText;
                sai.Compressed = false;
            }
            // Indexer assignment replaces a registered entry or adds a new one, which raises the
            // Progress denominator.
            mAssetsInfo[sai.FileName] = sai;
            Debug.Log("Set "+item + " : " +md5);
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a repeated file name, so every name registered in
    /// Awake must be unique.
    /// </summary>
    void Add(StreamingAssetInfo sai)
    {
        mAssetsInfo.Add(sai.FileName, sai);
    }

    /// <summary>
    /// Walks the registry in dictionary order, one file at a time, yielding while each WWW request
    /// finishes. The source depends on AssetFolder, and bNeedUpdate switches to downloading from
    /// ServerURI.
    /// </summary>
    IEnumerator LoadCoroutine()
    {
        Debug.Log("LoadRes");
        GameApp.PrintTime("开始检查并更新配置文件");
        foreach (var kv in this.mAssetsInfo)
        {
            bool bNeedUpdate = false;
            // Starts as an empty array so a file that no source supplies is still stored, as zero
            // bytes.
            byte[] fileData = new byte[0];
            string uri = string.Empty;
            // Master files are read from the package through XFile; a request error marks the file
            // for download.
            if (kv.Value.AssetFolder == EStreamingAssetFolder.Master)
            {
                uri = XFile.GetAssetURI(kv.Value.FileName, kv.Value.AssetType);
                WWW www = new WWW(uri);
                yield return www;

                if (www.error != null)
                {
                    Debug.Log("Loading error : " + www.url + "\n" + www.error);

                    bNeedUpdate = true;
                }
                else
                {
                    fileData = www.bytes;
                }
            }
            else if (kv.Value.AssetFolder == EStreamingAssetFolder.Res)
            {
                // Resources.Load takes the path without extension, e.g. Localization_2.txt becomes
                // Localization_2; a missing asset only logs and leaves the data empty, with no
                // download.
                if (kv.Value.AssetType == EStreamingAssetType.LocalizationText)
                {
                    var words = kv.Value.FileName.Split('.');
                    var prefabPath = words[0];
                    TextAsset loadRes = Resources.Load<TextAsset>(prefabPath);
                    if (null == loadRes)
                    {
                        Debug.LogError("Can NOT load localization file from Resources forlder:" + kv.Value.FileName);
                    }
                    else
                    {
                        fileData = loadRes.bytes;
                    }
                }
            }
            else
            {
                // Temp files are read straight from disk; a null read or an MD5 different from the
                // registered one marks the file for download.
                uri = XFile.GetStreamingAssetsTempAssetURI(kv.Value.FileName, kv.Value.AssetType);
                fileData = XFile.StreamingAssetsTempAssetFileDirectRead(uri);

                if (fileData == null)
                {
                    bNeedUpdate = true;
                    Debug.Log("need update：" + kv.Value.FileName);
                }
                else
                {
                    var md5 = GameWorld.GetFileMD5(fileData);
                    if (md5 != kv.Value.Md5)
                    {
                        bNeedUpdate = true;
                        Debug.Log("Check Assset Wrong：" + kv.Value.Md5);
                    }
                    else
                    {
                        Debug.Log("Check Assset Right：" + kv.Value.Md5);
                    }
                }
            }

            // Update form server/re-install server
            if (bNeedUpdate)
            {
                GameApp.GameWorld.SetLoginLog(ELoginState.UpdateFile, kv.Value.ServerURI);
                GameApp.PrintTime("开始下载文件 : " + kv.Value.FileName);
                WWW updateWWW = new WWW(kv.Value.ServerURI);
                Debug.Log("Start downloading : " + updateWWW.url);
                yield return updateWWW;
                GameApp.PrintTime("结束下载文件 : " + kv.Value.FileName);
                if (updateWWW.error != null)
                {
                    Debug.LogError("Loading error : " + updateWWW.url + "\n" + updateWWW.error);
                    fileData = updateWWW.bytes;
                }
                else
                {
                    // The file is written to the Temp folder only when its MD5 matches, so a bad
                    // download is never saved to disk; an entry of the server's checksum lists
                    // (SetServerConfigInfo) has no MD5 to match and takes the file as it comes.
                    if (kv.Value.Md5 == null || GameWorld.GetFileMD5(updateWWW.bytes).Equals(kv.Value.Md5))
                    {
                        Debug.Log("Ceate Assset：" + kv.Value.Md5);
                        XFile.CreateStreamingAssetsTempFile(kv.Key, updateWWW.bytes, kv.Value.AssetType);
                        fileData = updateWWW.bytes;
                    }
                    else
                    {
                        Debug.Log("Wrong：" + kv.Value.Md5);
                        // An MD5 mismatch opens the one-button window with this table and stores
                        // an empty array instead of the download.
                        var table = new XTable();
                        table["Type"] = 2;
                        table["OopsCode"] = 1001;
                        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
                        fileData = new byte[0];
                    }
                }
            }

            // MD5 checks above run on the bytes as read or downloaded; only the copy kept in
            // mAssetLoaded is decompressed.
            if (kv.Value.Compressed) fileData = CLZF2.Decompress(fileData);

            if (kv.Value.AssetType == EStreamingAssetType.AssetBundle)
            {
                if (GameApp.GetBundle(kv.Value.FileName) == null)
                {
                    WWW w = new WWW("file:///" + uri);
                    yield return w;
                    if (w.isDone)
                    {
                        GameApp.SetBundle(kv.Value.FileName, w.assetBundle);
                    }
                }
                mLoadedNum++;
            }
            else
            {
                // Only the first bytes stored for a name are kept, so a later pass neither
                // overwrites them nor counts them again.
                if (!mAssetLoaded.ContainsKey(kv.Value.FileName))
                {
                    mAssetLoaded.Add(kv.Value.FileName, fileData);
                    mLoadedNum++;
                }
            }
        }
    }

    /// <summary>
    /// Fraction of registry entries finished, e.g. 12 of 48 gives 0.25; an empty registry reports 1
    /// instead of dividing by zero.
    /// </summary>
    public float Progress
    {
        get
        {
            if (mAssetsInfo.Count == 0)
                return 1f;
            return (mLoadedNum * 1.0f) / (mAssetsInfo.Count * 1.0f);
        }
    }

    /// <summary>
    /// Logs an error and returns null when the name was never loaded; otherwise returns the stored
    /// array itself, not a copy.
    /// </summary>
    public byte[] GetRawData(string key)
    {
        byte[] value = null;
        if (!mAssetLoaded.TryGetValue(key, out value))
        {
            Debug.LogError("Can NOT find res data with name:" + key);
        }
        return value;
    }

    /// <summary>
    /// Decodes the stored bytes as UTF-8 and returns an empty string for unknown names.
    /// </summary>
    public string GetDataSheetFile(string key)
    {
        if (mAssetLoaded.ContainsKey(key))
        {
            return Encoding.UTF8.GetString(mAssetLoaded[key], 0, mAssetLoaded[key].Length);
        }
        return string.Empty;
    }

    /// <summary>
    /// Same decoding as GetDataSheetFile; nothing here checks the entry's asset type.
    /// </summary>
    public string GetLuaFile(string key)
    {
        if (mAssetLoaded.ContainsKey(key))
        {
            return Encoding.UTF8.GetString(mAssetLoaded[key], 0, mAssetLoaded[key].Length);
        }
        return string.Empty;
    }
    #region local streaming assets
    /// <summary>
    /// Only joins the file name onto Application.streamingAssetsPath; assetType does not change the
    /// result.
    /// </summary>
    public string GetAssetUrl(string fileName, EStreamingAssetType assetType)
    {
        string uri = string.Empty;
       
		uri = System.IO.Path.Combine(Application.streamingAssetsPath, fileName);
        
        return uri;
    }
    #endregion
    #region load or download

    //进行资源下载时，每一个请求超过20秒没有下载进度会被视为超时
    const float timeThrehold = 20f;
    /// <summary>
    /// Width and height recorded for one cached texture; the list of these is saved as JSON in
    /// tex2dCfg.txt and searched by name ignoring case.
    /// </summary>
    internal class ResTextureSize 
    {
        public string name;
        public int width;
        public int height;   
    }

    /// <summary>
    /// Gives onLoaded a Res for url, creating and queueing it on first use; the key comes from the
    /// URL, so two URLs with the same file stem share one Res.
    /// </summary>
    public void LoadOrDownloadResource(string url, Res.ResType type, bool cache, Action<Res> onLoaded)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("Invalid activity url:" + url);
            return;
        }
        // The name is the second-to-last piece after splitting on '/' and '.', e.g. a/b/banner.png
        // gives banner, while a/b/banner with no '.' gives b.
        string[] words = url.Split('/', '.');
        int length = words.Length;
        string resName = words[length - 2];

        Res res;
        if (resCache.TryGetValue(resName, out res))
        {
            // A cached Res that reports itself unloaded is queued again with the new callback;
            // otherwise the callback runs at once, before this method returns.
            if (res.IsUnloaded())
            {
                StartLoad(new LoadTask(res, onLoaded));
            }
            else
            {
                if (null != onLoaded)
                {
                    onLoaded(res);
                }
            }
        }
        else
        {
            // CreateRes returns null for types other than AssetBundle and Texture.
            res = CreateRes(resName, url, cache, type);
            resCache.Add(resName, res);
            StartLoad(new LoadTask(res, onLoaded));
        }
    }

	/// <summary>
	/// One Res per derived name, kept until OnDestroy disposes them all.
	/// </summary>
	private Dictionary<string, Res> resCache = new Dictionary<string, Res>();
    /// <summary>
    /// Null until the size file is read or the first texture is created; SetTextureSizeData also
    /// creates it when needed.
    /// </summary>
    private List<ResTextureSize> textureSizes;
    /// <summary>
    /// Empty until the first cached texture is created; that call also loads the size file, so it
    /// is read at most once per loader.
    /// </summary>
    private string tex2dCfgPath = string.Empty;
    /// <summary>
    /// Pending loads in request order; the head stays queued until it has been handled.
    /// </summary>
    private Queue<LoadTask> tasks = new Queue<LoadTask>();
	/// <summary>
	/// True while LoadOrDownloadProcess runs, so StartLoad never starts a second copy.
	/// </summary>
	private bool isLoading;
	/// <summary>
	/// Pairs one Res with the callback of one request; several tasks can share a Res.
	/// </summary>
	internal class LoadTask
	{
		private Res res;
		private Action<Res> onLoaded;

		public LoadTask(Res res, Action<Res> onLoaded)
		{
			this.res = res;
			this.onLoaded = onLoaded;
		}

		public Res Resource{get{return res;}}

		/// <summary>
		/// An empty cache path, used when caching is off, makes File.Exists false, so such
		/// resources are always downloaded.
		/// </summary>
		public bool IsResExistedInCache()
		{
			return File.Exists(res.CachePath);
		}

		public WWW CreateUnityStream()
		{
			return new WWW(res.Url);
		}

		public FileStream CreateFileStream()
		{
			return new FileStream(res.CachePath, FileMode.Open);
		}

		/// <summary>
		/// Runs the callback once the Res has been generated; a null callback is allowed.
		/// </summary>
		public void Done()
		{
			if(null != onLoaded)
			{
				onLoaded(res);
			}
		}
	}

	/// <summary>
	/// Started by name so OnDestroy can stop it with StopCoroutine(string), which only affects
	/// coroutines started by name.
	/// </summary>
	private void StartLoad(LoadTask req)
    {
        tasks.Enqueue(req);
        if (!isLoading)
        {
            StartCoroutine("LoadOrDownloadProcess");
            isLoading = true;
        }
    }

    /// <summary>
    /// Builds the Res subclass for type; with cache set, the file goes under
    /// persistentDataPath/ResCache as name.pkg or name.tex2d, and the folder is created if missing.
    /// </summary>
    private Res CreateRes(string name, string url, bool cache, Res.ResType type)
    {
        string cachePath = string.Empty;
        switch (type)
        {
            case Res.ResType.AssetBundle:
                if (cache)
                {
                    string folderPath = Application.persistentDataPath + "/ResCache";
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    cachePath = folderPath + "/" + name + ".pkg";
                }
                return new ResAssetBundle(name, url, cachePath);
            case Res.ResType.Texture:
                if (cache)
                {
                    string folderPath = Application.persistentDataPath + "/ResCache";
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    cachePath = folderPath + "/" + name + ".tex2d";
                    //获取资源尺寸信息数据
                    if (string.IsNullOrEmpty(tex2dCfgPath))
                    {
                        tex2dCfgPath = folderPath + "/tex2dCfg.txt";
                        LoadResTexturesCfg(tex2dCfgPath);
                    }
                    //如果数据存在，但尺寸记录没有，直接删除缓存文件
                    if (IsResExistedInCache(cachePath)
                        && !IsTextureInfoExsited(name))
                    {
                        // When the size file is missing, no record exists, so every cached texture
                        // found is deleted and later downloaded again.
                        File.Delete(cachePath);
                    }
                }
                // Unknown sizes default to 1x1.
                int width = 1;
                int height = 1;
                if (null != textureSizes)
                {
                    ResTextureSize textureSize = GetTextureSizeData(name);
                    if (null != textureSize)
                    {
                        width = textureSize.width;
                        height = textureSize.height;
                    }
                }
                else
                {
                    textureSizes = new List<ResTextureSize>();
                }
                // SetTextureSizeData is passed as a callback that updates textureSizes and
                // rewrites the size file.
                return new ResTexture(name, url, cachePath, width, height, SetTextureSizeData);
            default:
                return null;
        }
    }

    /// <summary>
    /// Drains the queue one task at a time. A cached file is read whole and passed to
    /// Generate(bytes). Otherwise the URL is downloaded, passed to Generate(WWW), saved to cache,
    /// and then the callback runs.
    /// </summary>
    private IEnumerator LoadOrDownloadProcess()
    {
        while (tasks.Count > 0)
        {
            var task = tasks.Peek();

            if (task.IsResExistedInCache())
            {
                using (FileStream fs = task.CreateFileStream())
                {
                    // The whole file is read in one call; Generate finishes before Done, so the
                    // callback sees a generated Res.
                    byte[] data = new byte[fs.Length];
                    fs.Read(data, 0, data.Length);
                    fs.Close();
                    yield return StartCoroutine(task.Resource.Generate(data));
                    task.Done();

					Debug.Log("Finish load: " + task.Resource.Name + " From cache");
                }
            }
            else
            {
                using (WWW www = task.CreateUnityStream())
                {
                    System.DateTime startT = System.DateTime.Now;
                    System.DateTime prevT = System.DateTime.Now;
                    System.TimeSpan ts = new System.TimeSpan();
                    float prevProgress = www.progress;
                    // A request whose progress has not risen for over 20 seconds is only logged,
                    // every frame, while the wait goes on; e.g. progress stuck from 3.0s logs from
                    // just after 23.0s until it rises or the request ends.
                    while (!www.isDone)
                    {
                        if (www.progress > prevProgress)
                        {
                            prevT = System.DateTime.Now;
                            prevProgress = www.progress;
                        }
                        else
                        {
                            ts = System.DateTime.Now - prevT;
                            if (ts.TotalSeconds > timeThrehold)
                            {
                                Debug.LogError("Download timeout. Path:" + task.Resource.Url);
                            }
                        }
                        yield return null;
                    }

                    // On a download error neither Generate nor Done runs, so that request's
                    // callback is never called and the Res stays in resCache.
                    if (www.isDone && string.IsNullOrEmpty(www.error))
                    {
                        ts = System.DateTime.Now - startT;
						Debug.Log("Finish download: " + task.Resource.Name + " From:" + www.url + " Timecost: " + ts.TotalSeconds);

                        yield return StartCoroutine(task.Resource.Generate(www));
                        // Saved after Generate; SaveToCache does nothing when the Res has no cache
                        // path.
                        task.Resource.SaveToCache(www.bytes);
                        task.Done();
                    }

                }
            }
            // Removed only after handling, so StartLoad calls made meanwhile just add to the queue
            // behind it.
            tasks.Dequeue();
        }

		isLoading = false;
    }

    /// <summary>
    /// Stops the queue coroutine and disposes every Res; the collections are then null, so later
    /// loads on this component throw NullReferenceException.
    /// </summary>
    void OnDestroy()
    {
        StopCoroutine("LoadOrDownloadProcess");
        if (null != tasks)
        {
            tasks.Clear();
            tasks = null;
        }
        if (null != resCache)
        {
            foreach (var res in resCache.Values)
            {
                res.Dispose();
            }
            resCache.Clear();
            resCache = null;
        }
    }

    /// <summary>
    /// 加载资源尺寸信息
    /// </summary>
    void LoadResTexturesCfg(string cfgPath)
    {
        // A missing size file leaves textureSizes unchanged.
        if (!File.Exists(cfgPath))
        {
            return;
        }
        using (FileStream fs = new FileStream(cfgPath, FileMode.Open))
        {
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, data.Length);
            fs.Close();
            string jsonContent = Encoding.UTF8.GetString(data, 0, data.Length);
            if (string.IsNullOrEmpty(jsonContent))
            {
                Debug.LogError("Can NOT get file content:" + cfgPath);
                return;
            }
            // Replaces the whole list with the parsed JSON.
            textureSizes = JsonMapper.ToObject<List<ResTextureSize>>(jsonContent);
        }
    }
    /// <summary>
    /// 获取贴图尺寸信息，如尺寸信息不存在则会返回null
    /// </summary>
    ResTextureSize GetTextureSizeData(string name)
    {
        // Linear search; returns the first entry whose name matches ignoring case, or null.
        if (null == textureSizes || textureSizes.Count == 0)
        {
            return null;
        }
        return textureSizes.Find(o => string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Updates the entry for name or appends one, then rewrites the whole size file as JSON; e.g.
    /// setting banner to 512x256 changes that record and saves all records.
    /// </summary>
    void SetTextureSizeData(string name, int width, int height)
    {
        if (null == textureSizes)
        {
            textureSizes = new List<ResTextureSize>();
        }
        var instance = GetTextureSizeData(name);
        //如果实体类找不到，则建立新的实体类，并在调整数据完成后添加到列表
        bool isAppendToList = false;
        if (null == instance)
        {
            instance = new ResTextureSize();
            isAppendToList = true;
        }

        instance.name = name;
        instance.width = width;
        instance.height = height;
        if(isAppendToList)
        {
            textureSizes.Add(instance);
        }

        string jsonContent = JsonMapper.ToJson(textureSizes);
        byte[] data = Encoding.UTF8.GetBytes(jsonContent);
        // FileMode.Create truncates, so the file holds the full current list after each call.
        using (FileStream fs = new FileStream(tex2dCfgPath, FileMode.Create))
        {
            fs.Write(data, 0, data.Length);
            fs.Close();
        }
    }

    bool IsTextureInfoExsited(string name)
    {
        return GetTextureSizeData(name) != null;
    }

    public bool IsResExistedInCache(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Deletes the file only if it exists, so a missing path is not an error.
    /// </summary>
    public void DeleteExistedResFileInCache(string path)
    {
        if (IsResExistedInCache(path))
        {
            File.Delete(path);
        }
    }

    #endregion
}
