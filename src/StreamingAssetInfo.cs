/// <summary>
/// Describes one config file for the loader: its name, where it is read from, its kind, whether it
/// needs decompressing, its download URI and its CRC or MD5. The four-argument constructor places a
/// file in Temp uncompressed. The five-argument one takes a folder, defaults to compressed and
/// leaves ServerURI empty.
/// </summary>
public class StreamingAssetInfo
{
    public string          FileName;            // 文件名
    public EStreamingAssetFolder AssetFolder;   // 文件在双端安装包或内存中的路径
    public EStreamingAssetType   AssetType;     // 文件的类型
    public bool            Compressed;          // 是否进行了压缩
    public string          ServerURI;           // 文件在服务器上的URI
    public uint CrcValue;						// 文件对应的crc值
    public string Md5;

    public StreamingAssetInfo()
    {
    }

    public StreamingAssetInfo(string fileName, EStreamingAssetType assetType, uint crc, string serverURI = "")
    {
        FileName = fileName;
        AssetFolder = EStreamingAssetFolder.Temp;
        AssetType = assetType;
        CrcValue = crc;
        Compressed = false;
        ServerURI = serverURI;
    }

    public StreamingAssetInfo(string fileName, EStreamingAssetFolder folder, EStreamingAssetType assetType, uint crc, bool compressed = true)
    {
        FileName = fileName;
        AssetFolder = folder;
        AssetType = assetType;
        CrcValue = crc;
        ServerURI = string.Empty;
        Compressed = compressed;
    }
}
