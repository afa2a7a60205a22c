/*
 * Holds a guild record of seventeen ints and two strings and converts it to and from the
 * key-tagged byte stream. Deco reads 4-byte headers and value slices by key. Enco writes an
 * optional header and then, in declaration order, an entry for each non-zero int and non-empty
 * string; EncoSize sums those entries without the header. GuildId, GuildName, Banner, Level,
 * MemberNum, AvgLevel and DeclareTime use the same keys as in DBLordwarBattleGuild, so those
 * fields carry over when one class decodes the other's bytes.
 */
using System;

public class DBLordwarGuildContext : MSerialize
{
  // export define
  public int GuildId;             // [key=12387]
  public string GuildName = string.Empty;// [key=30421]
  public string Banner = string.Empty;// [key=32749]
  public int Level;               // [key=17489]
  /// <summary>
  /// Status uses key 18741, the same key as DBLordwarBattleDefer.Status; DBLordwarBattleGuild has
  /// no case for this key and skips it.
  /// </summary>
  public int Status;              // [key=18741]
  public int MemberNum;           // [key=22561]
  public int AvgLevel;            // [key=5209]
  /// <summary>
  /// DeclareId has no counterpart in DBLordwarBattleGuild, which carries OrderId and Score instead;
  /// when this class decodes a guild buffer, Deco skips those two keys.
  /// </summary>
  public int DeclareId;           // [key=22394]
  public int DeclareTime;         // [key=24140]
  /// <summary>
  /// Like every int field here, a 0 is never written, so after a round trip a 0 and a missing value
  /// read the same.
  /// </summary>
  public int LastMatchTime;       // [key=2545]
  public int MatchCount;          // [key=18929]
  public int MatchValue;          // [key=15279]
  public int LastBattleTime;      // [key=25674]
  public int BattleTimes;         // [key=30051]
  public int DeclareCDTime;       // [key=2177]
  public int BattleId;            // [key=31326]
  public int DefenderReadyNum;    // [key=22469]
  public int DefenderLastQueryTime;// [key=27957]
  public int DefenderQueryTimes;  // [key=14952]

  /// <summary>
  /// The field initializers run before Deco, so anything absent from buff stays at 0 or an empty
  /// string.
  /// </summary>
  public DBLordwarGuildContext(byte[] buff)
  {
    Deco(buff);
  }

  public DBLordwarGuildContext()
  {
  }
  
  /// <summary>
  /// Reads until position reaches buff's length, taking 4 header bytes plus Vlen value bytes per
  /// entry. Example: a 24-byte buffer holding GuildId, Status and BattleId entries sets those three
  /// fields and leaves the other sixteen at their defaults. A repeated key overwrites the earlier
  /// value.
  /// </summary>
  public override void Deco(byte[] buff)
  {
    int position = 0;
    while (position < buff.Length)
    {
      keyLen kl = ParseKL(buff, position);
      position += 4;
      // A fresh slice per entry means each Parse call sees only that entry's bytes.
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
      case 18741:
      Status = ParseInt(vbuff);
          break;
      case 22561:
      MemberNum = ParseInt(vbuff);
          break;
      case 5209:
      AvgLevel = ParseInt(vbuff);
          break;
      case 22394:
      DeclareId = ParseInt(vbuff);
          break;
      case 24140:
      DeclareTime = ParseInt(vbuff);
          break;
      case 2545:
      LastMatchTime = ParseInt(vbuff);
          break;
      case 18929:
      MatchCount = ParseInt(vbuff);
          break;
      case 15279:
      MatchValue = ParseInt(vbuff);
          break;
      case 25674:
      LastBattleTime = ParseInt(vbuff);
          break;
      case 30051:
      BattleTimes = ParseInt(vbuff);
          break;
      case 2177:
      DeclareCDTime = ParseInt(vbuff);
          break;
      case 31326:
      BattleId = ParseInt(vbuff);
          break;
      case 22469:
      DefenderReadyNum = ParseInt(vbuff);
          break;
      case 27957:
      DefenderLastQueryTime = ParseInt(vbuff);
          break;
      case 14952:
      DefenderQueryTimes = ParseInt(vbuff);
          break;
      }
      // This step runs for every entry, including keys the switch ignores, so an unknown key never
      // shifts the walk.
      position += kl.Vlen;
    }
  }

  /// <summary>
  /// Entries follow field declaration order, not key order; Deco finds fields by key, so only the
  /// header layout matters to it. A non-empty header goes first, and EncoSize does not count it.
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
      // The length is taken from the bytes ByteOfString returns and set before the header is
      // written, so the header and the value bytes agree.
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
      if (Status != 0)
      {
        kl.key = 18741;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(Status));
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
      if (DeclareId != 0)
      {
        kl.key = 22394;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(DeclareId));
      }
      if (DeclareTime != 0)
      {
        kl.key = 24140;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(DeclareTime));
      }
      if (LastMatchTime != 0)
      {
        kl.key = 2545;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(LastMatchTime));
      }
      if (MatchCount != 0)
      {
        kl.key = 18929;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(MatchCount));
      }
      if (MatchValue != 0)
      {
        kl.key = 15279;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(MatchValue));
      }
      if (LastBattleTime != 0)
      {
        kl.key = 25674;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(LastBattleTime));
      }
      if (BattleTimes != 0)
      {
        kl.key = 30051;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(BattleTimes));
      }
      if (DeclareCDTime != 0)
      {
        kl.key = 2177;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(DeclareCDTime));
      }
      if (BattleId != 0)
      {
        kl.key = 31326;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(BattleId));
      }
      if (DefenderReadyNum != 0)
      {
        kl.key = 22469;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(DefenderReadyNum));
      }
      if (DefenderLastQueryTime != 0)
      {
        kl.key = 27957;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(DefenderLastQueryTime));
      }
      if (DefenderQueryTimes != 0)
      {
        kl.key = 14952;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(DefenderQueryTimes));
      }
      return buff;
  }

  /// <summary>
  /// Adds 8 for each non-zero int and 4 plus the string's Length for each non-empty string, using
  /// the same tests as Enco. Example: GuildId=3, Status=1 and MatchCount=2 give 24.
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
      size += GuildName.Length + 4;
    }
    if (Banner.Length > 0)
    {
      size += Banner.Length + 4;
    }
    if (Level != 0)
    {
      size += 8;
    }
    if (Status != 0)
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
    if (DeclareId != 0)
    {
      size += 8;
    }
    if (DeclareTime != 0)
    {
      size += 8;
    }
    if (LastMatchTime != 0)
    {
      size += 8;
    }
    if (MatchCount != 0)
    {
      size += 8;
    }
    if (MatchValue != 0)
    {
      size += 8;
    }
    if (LastBattleTime != 0)
    {
      size += 8;
    }
    if (BattleTimes != 0)
    {
      size += 8;
    }
    if (DeclareCDTime != 0)
    {
      size += 8;
    }
    if (BattleId != 0)
    {
      size += 8;
    }
    if (DefenderReadyNum != 0)
    {
      size += 8;
    }
    if (DefenderLastQueryTime != 0)
    {
      size += 8;
    }
    if (DefenderQueryTimes != 0)
    {
      size += 8;
    }
    return size;
  }

  /// <summary>
  /// Prints all nineteen fields in declaration order, defaults included, with the two strings
  /// quoted.
  /// </summary>
  public override string ToString()
  {
      string str = "{";
      str += "GuildId=" + GuildId.ToString() + ",";
      str += "GuildName=\"" + GuildName + "\",";
      str += "Banner=\"" + Banner + "\",";
      str += "Level=" + Level.ToString() + ",";
      str += "Status=" + Status.ToString() + ",";
      str += "MemberNum=" + MemberNum.ToString() + ",";
      str += "AvgLevel=" + AvgLevel.ToString() + ",";
      str += "DeclareId=" + DeclareId.ToString() + ",";
      str += "DeclareTime=" + DeclareTime.ToString() + ",";
      str += "LastMatchTime=" + LastMatchTime.ToString() + ",";
      str += "MatchCount=" + MatchCount.ToString() + ",";
      str += "MatchValue=" + MatchValue.ToString() + ",";
      str += "LastBattleTime=" + LastBattleTime.ToString() + ",";
      str += "BattleTimes=" + BattleTimes.ToString() + ",";
      str += "DeclareCDTime=" + DeclareCDTime.ToString() + ",";
      str += "BattleId=" + BattleId.ToString() + ",";
      str += "DefenderReadyNum=" + DefenderReadyNum.ToString() + ",";
      str += "DefenderLastQueryTime=" + DefenderLastQueryTime.ToString() + ",";
      str += "DefenderQueryTimes=" + DefenderQueryTimes.ToString() + ",";
      str += "}";
      return str;
  }
}
