/// <summary>
/// The key/length header in front of each field of an MSerialize message: two 16-bit values, the
/// field key and the length of its value (MSerialize.ParseKL and ByteOfKL).
/// </summary>
public struct keyLen
{
    public short key;
    public short Vlen;
}
