using System;

/// <summary>
/// The 4-byte length in front of each frame of the MSerialize path: the number of bytes that follow
/// it (the CastleMessageHeader and the body), in BitConverter's byte order like CastleMessageHeader.
/// </summary>
public class NetworkSeparatorHeader
{
    public int NetworkPackageLength;

    public NetworkSeparatorHeader(int networkPackageLength)
    {
        NetworkPackageLength = networkPackageLength;
    }

    /// <summary>
    /// Reads the length from the first 4 bytes of a frame.
    /// </summary>
    public NetworkSeparatorHeader(byte[] data)
    {
        NetworkPackageLength = BitConverter.ToInt32(data, 0);
    }

    public byte[] GetBytes()
    {
        return BitConverter.GetBytes(NetworkPackageLength);
    }
}
