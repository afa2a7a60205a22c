/*
 * Holds a guild record of seven ints and two strings and converts it to and from the key-tagged
 * byte stream the other records use. Enco writes an optional header and then a header-plus-value
 * entry for each non-zero int and non-empty string. EncoSize gives that length without the header,
 * and Deco reads the entries back by key. Seven of its nine keys are also used by
 * DBLordwarGuildContext, and Level, OrderId and Score share their keys with the battle records.
 */
using System;

public class DBLordwarBattleGuild : MSerialize
{
  // export define
  public int GuildId;             // [key=12387]
  /// <summary>
  /// An empty GuildName or Banner is not encoded, and it decodes back as empty.
  /// </summary>
  public string GuildName = string.Empty;// [key=30421]
  public string Banner = string.Empty;// [key=32749]
  public int Level;               // [key=17489]
  public int MemberNum;           // [key=22561]
  public int AvgLevel;            // [key=5209]
  public int OrderId;             // [key=10366]
  public int Score;               // [key=22195]
  /// <summary>
  /// DeclareTime, like every int here, is written only when it is non-zero, so after decoding a 0
  /// cannot be told apart from a missing value.
  /// </summary>
  public int DeclareTime;         // [key=24140]

  public DBLordwarBattleGuild(byte[] buff)
  {
    Deco(buff);
  }

  public DBLordwarBattleGuild()
  {
  }
  
  /// <summary>
  /// Walks 4-byte headers and value slices to the end of buff. Keys not in the switch, such as
  /// DBLordwarGuildContext's Status, are stepped over by their length, so a buffer from that class
  /// fills only the shared fields here.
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
      case 12387:
      GuildId = ParseInt(vbuff);
          break;
      case 30421:
      GuildName = ParseString(vbuff);
          break;
      case 32749:
      Banner = ParseString(vbuff);
          break;
      case 17489:
      Level = ParseInt(vbuff);
          break;
      case 22561:
      MemberNum = ParseInt(vbuff);
          break;
      case 5209:
      AvgLevel = ParseInt(vbuff);
          break;
      case 10366:
      OrderId = ParseInt(vbuff);
          break;
      case 22195:
      Score = ParseInt(vbuff);
          break;
      case 24140:
      DeclareTime = ParseInt(vbuff);
          break;
      }
      position += kl.Vlen;
    }
  }

  /// <summary>
  /// Header bytes come first when given, and zero ints and empty strings are skipped. Example: a
  /// record with only GuildId=7 and a null header gives a single 8-byte entry.
  /// </summary>
  public override byte[] Enco(byte[] header)
  {
      keyLen kl;
      byte[] buff = new byte[0];
      if (header != null && header.Length > 0)
      {
        buff = AppendByte(buff, header);
      }
      if (GuildId != 0)
      {
        kl.key = 12387;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(GuildId));
      }
      // The entry length is the byte count ByteOfString returns, set before the header is written
      // so the header and the value agree.
      if (GuildName.Length > 0)
      {
        kl.key = 30421;
        byte[] vbuff = ByteOfString(GuildName);
        kl.Vlen = (short)vbuff.Length;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, vbuff);
      }
      if (Banner.Length > 0)
      {
        kl.key = 32749;
        byte[] vbuff = ByteOfString(Banner);
        kl.Vlen = (short)vbuff.Length;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, vbuff);
      }
      if (Level != 0)
      {
        kl.key = 17489;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(Level));
      }
      if (MemberNum != 0)
      {
        kl.key = 22561;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(MemberNum));
      }
      if (AvgLevel != 0)
      {
        kl.key = 5209;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(AvgLevel));
      }
      if (OrderId != 0)
      {
        kl.key = 10366;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(OrderId));
      }
      if (Score != 0)
      {
        kl.key = 22195;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(Score));
      }
      if (DeclareTime != 0)
      {
        kl.key = 24140;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(DeclareTime));
      }
      return buff;
  }

  /// <summary>
  /// Mirrors Enco's skip rules and counts 4 header bytes per entry. Example: GuildId=7 and a Banner
  /// encoding to 6 bytes give 8+10 = 18.
  /// </summary>
  public override int EncoSize()
  {
    int size = 0;
    if (GuildId != 0)
    {
      size += 8;
    }
    if (GuildName.Length > 0)
    {
      size += ByteOfString(GuildName).Length + 4;
    }
    if (Banner.Length > 0)
    {
      size += ByteOfString(Banner).Length + 4;
    }
    if (Level != 0)
    {
      size += 8;
    }
    if (MemberNum != 0)
    {
      size += 8;
    }
    if (AvgLevel != 0)
    {
      size += 8;
    }
    if (OrderId != 0)
    {
      size += 8;
    }
    if (Score != 0)
    {
      size += 8;
    }
    if (DeclareTime != 0)
    {
      size += 8;
    }
    return size;
  }

  /// <summary>
  /// Prints all nine fields in declaration order, defaults included, with the two strings quoted.
  /// </summary>
  public override string ToString()
  {
      string str = "{";
      str += "GuildId=" + GuildId.ToString() + ",";
      str += "GuildName=\"" + GuildName + "\",";
      str += "Banner=\"" + Banner + "\",";
      str += "Level=" + Level.ToString() + ",";
      str += "MemberNum=" + MemberNum.ToString() + ",";
      str += "AvgLevel=" + AvgLevel.ToString() + ",";
      str += "OrderId=" + OrderId.ToString() + ",";
      str += "Score=" + Score.ToString() + ",";
      str += "DeclareTime=" + DeclareTime.ToString() + ",";
      str += "}";
      return str;
  }
}
