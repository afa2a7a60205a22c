/*
 * Holds one battle record of ints, a name string and a list of ints as public fields, and converts
 * it to and from a flat stream of key-tagged entries. Enco writes an optional header and then, for
 * each non-zero int or non-empty string, a 4-byte key/length header followed by the value bytes.
 * EncoSize predicts that length without the header, and Deco walks the stream back into the fields
 * by key. Fields left at 0 or empty are not written, so they decode back to their defaults.
 */
using System;
using System.Collections.Generic;

public class DBLordwarBattleAcker : MSerialize
{
  // export define
  public int OrderId;             // [key=10366]
  public int PlayerId;            // [key=27535]
  public string PlayerName = string.Empty;// [key=32485]
  public int Position;            // [key=27744]
  public int Level;               // [key=17489]
  /// <summary>
  /// Each key-12476 entry adds one element, so the list keeps the encoded order and may hold
  /// duplicates or zeros.
  /// </summary>
  public List<int> OrderIndex = new List<int>();// [key=12476]
  public int RemainTimes;         // [key=199]
  public int KingCount;           // [key=30049]
  public int GuardCount;          // [key=9549]
  public int Score;               // [key=22195]

  public DBLordwarBattleAcker(byte[] buff)
  {
    Deco(buff);
  }

  public DBLordwarBattleAcker()
  {
  }
  
  /// <summary>
  /// Reads entries until position reaches buff's end. Each entry is a 4-byte header from ParseKL
  /// giving key and value length, then that many value bytes. Example: a 16-byte buffer holding
  /// OrderId then Level moves position 0→4→8 for the first entry and 8→12→16 for the second, then
  /// stops. A repeated scalar key keeps the last value. OrderIndex is never cleared, so decoding
  /// into a filled object appends to it.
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
      case 12476:
       OrderIndex.Add(ParseInt(vbuff));
          break;
      case 199:
      RemainTimes = ParseInt(vbuff);
          break;
      case 30049:
      KingCount = ParseInt(vbuff);
          break;
      case 9549:
      GuardCount = ParseInt(vbuff);
          break;
      case 22195:
      Score = ParseInt(vbuff);
          break;
      }
      // This advance runs for known and unknown keys alike, which keeps the walk aligned on the
      // next header.
      position += kl.Vlen;
    }
  }

  /// <summary>
  /// Copies the header first when it is non-null and non-empty, then writes entries in field
  /// declaration order. Deco matches fields by key, so it does not depend on that order.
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
      // Every list element is written, zeros included, each as its own 8-byte entry under the same
      // key.
      foreach (var attr in OrderIndex)
      {
        kl.key = 12476;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(attr));
      }
      if (RemainTimes != 0)
      {
        kl.key = 199;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(RemainTimes));
      }
      if (KingCount != 0)
      {
        kl.key = 30049;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(KingCount));
      }
      if (GuardCount != 0)
      {
        kl.key = 9549;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(GuardCount));
      }
      if (Score != 0)
      {
        kl.key = 22195;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(Score));
      }
      return buff;
  }

  /// <summary>
  /// Returns the byte count Enco(null) writes and must keep Enco's skip rules. Example: OrderId=5,
  /// Score=2 and two OrderIndex items give 8+8+16 = 32.
  /// </summary>
  public override int EncoSize()
  {
    int size = 0;
    if (OrderId != 0)
    {
      size += 8;
    }
    if (PlayerId != 0)
    {
      size += 8;
    }
    if (PlayerName.Length > 0)
    {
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
    size += 8 * OrderIndex.Count;
    if (RemainTimes != 0)
    {
      size += 8;
    }
    if (KingCount != 0)
    {
      size += 8;
    }
    if (GuardCount != 0)
    {
      size += 8;
    }
    if (Score != 0)
    {
      size += 8;
    }
    return size;
  }

  /// <summary>
  /// Lists every field as name=value, defaults included, with a comma after each value and inside
  /// each brace, for example OrderIndex={1,2,}, and puts strings in quotes.
  /// </summary>
  public override string ToString()
  {
      string str = "{";
      str += "OrderId=" + OrderId.ToString() + ",";
      str += "PlayerId=" + PlayerId.ToString() + ",";
      str += "PlayerName=\"" + PlayerName + "\",";
      str += "Position=" + Position.ToString() + ",";
      str += "Level=" + Level.ToString() + ",";
      str += "OrderIndex={";
      foreach (int var in OrderIndex)
      {
        str += var.ToString() + ",";
      }
      str += "},";
      str += "RemainTimes=" + RemainTimes.ToString() + ",";
      str += "KingCount=" + KingCount.ToString() + ",";
      str += "GuardCount=" + GuardCount.ToString() + ",";
      str += "Score=" + Score.ToString() + ",";
      str += "}";
      return str;
  }
}
