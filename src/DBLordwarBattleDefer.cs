/*
 * Holds a battle record of six ints and two strings and converts it to and from the same
 * key-tagged byte stream. Deco reads 4-byte headers and value bytes, Enco writes only non-zero
 * ints and non-empty strings after an optional header, and EncoSize predicts Enco's length without
 * that header. DBLordwarBattleDefers embeds these records and relies on EncoSize matching
 * Enco(null) byte for byte.
 */
using System;

public class DBLordwarBattleDefer : MSerialize
{
  // export define
  public int OrderId;             // [key=10366]
  public int IndexId;             // [key=26066]
  public int Status;              // [key=18741]
  /// <summary>
  /// Like OrderId, the fields PlayerId, PlayerName, Position and Level use the same keys as
  /// DBLordwarBattleAcker's fields of the same names.
  /// </summary>
  public int PlayerId;            // [key=27535]
  public string PlayerName = string.Empty;// [key=32485]
  public int Position;            // [key=27744]
  public int Level;               // [key=17489]
  public string Town = string.Empty;// [key=2155]

  /// <summary>
  /// DBLordwarBattleDefers calls this once for each nested entry's value bytes.
  /// </summary>
  public DBLordwarBattleDefer(byte[] buff)
  {
    Deco(buff);
  }

  public DBLordwarBattleDefer()
  {
  }
  
  /// <summary>
  /// Walks the buffer the same way as the other records: header, value copy, switch, then advance
  /// by the value length. Unknown keys are skipped, and a repeated key keeps the last value. No
  /// field is reset first, so fields absent from buff keep what they held.
  /// </summary>
  public override void Deco(byte[] buff)
  {
    int position = 0;
    while (position < buff.Length)
    {
      keyLen kl = ParseKL(buff, position);
      position += 4;
      byte[] vbuff = new byte[kl.Vlen];
      Array.Copy(buff, position, vbuff, 0, kl.Vlen);
      switch (kl.key)
      {
      case 10366:
      OrderId = ParseInt(vbuff);
          break;
      case 26066:
      IndexId = ParseInt(vbuff);
          break;
      case 18741:
      Status = ParseInt(vbuff);
          break;
      case 27535:
      PlayerId = ParseInt(vbuff);
          break;
      case 32485:
      PlayerName = ParseString(vbuff);
          break;
      case 27744:
      Position = ParseInt(vbuff);
          break;
      case 17489:
      Level = ParseInt(vbuff);
          break;
      case 2155:
      Town = ParseString(vbuff);
          break;
      }
      position += kl.Vlen;
    }
  }

  /// <summary>
  /// Returns the optional header followed by entries in declaration order. Zero ints and empty
  /// strings are omitted, so a default record with a null header encodes to an empty array.
  /// </summary>
  public override byte[] Enco(byte[] header)
  {
      keyLen kl;
      byte[] buff = new byte[0];
      if (header != null && header.Length > 0)
      {
        buff = AppendByte(buff, header);
      }
      if (OrderId != 0)
      {
        kl.key = 10366;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(OrderId));
      }
      if (IndexId != 0)
      {
        kl.key = 26066;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(IndexId));
      }
      if (Status != 0)
      {
        kl.key = 18741;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(Status));
      }
      if (PlayerId != 0)
      {
        kl.key = 27535;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(PlayerId));
      }
      if (PlayerName.Length > 0)
      {
        kl.key = 32485;
        byte[] vbuff = ByteOfString(PlayerName);
        kl.Vlen = (short)vbuff.Length;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, vbuff);
      }
      if (Position != 0)
      {
        kl.key = 27744;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(Position));
      }
      if (Level != 0)
      {
        kl.key = 17489;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(Level));
      }
      // Town is the last entry written, and its header carries the length of the bytes
      // ByteOfString returns.
      if (Town.Length > 0)
      {
        kl.key = 2155;
        byte[] vbuff = ByteOfString(Town);
        kl.Vlen = (short)vbuff.Length;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, vbuff);
      }
      return buff;
  }

  /// <summary>
  /// Must equal the length of Enco(null): 8 per non-zero int, plus the string bytes and a header
  /// for each non-empty string. Example: OrderId=1, Status=2 and a Town encoding to 5 bytes give
  /// 8+8+9 = 25.
  /// </summary>
  public override int EncoSize()
  {
    int size = 0;
    if (OrderId != 0)
    {
      size += 8;
    }
    if (IndexId != 0)
    {
      size += 8;
    }
    if (Status != 0)
    {
      size += 8;
    }
    if (PlayerId != 0)
    {
      size += 8;
    }
    if (PlayerName.Length > 0)
    {
      // String entries: the encoded byte length plus a 4-byte header. Example: "Ann" gives 7.
      size += ByteOfString(PlayerName).Length + 4;
    }
    if (Position != 0)
    {
      size += 8;
    }
    if (Level != 0)
    {
      size += 8;
    }
    if (Town.Length > 0)
    {
      size += ByteOfString(Town).Length + 4;
    }
    return size;
  }

  /// <summary>
  /// Prints all eight fields, defaults included, with the two strings in quotes.
  /// </summary>
  public override string ToString()
  {
      string str = "{";
      str += "OrderId=" + OrderId.ToString() + ",";
      str += "IndexId=" + IndexId.ToString() + ",";
      str += "Status=" + Status.ToString() + ",";
      str += "PlayerId=" + PlayerId.ToString() + ",";
      str += "PlayerName=\"" + PlayerName + "\",";
      str += "Position=" + Position.ToString() + ",";
      str += "Level=" + Level.ToString() + ",";
      str += "Town=\"" + Town + "\",";
      str += "}";
      return str;
  }
}
