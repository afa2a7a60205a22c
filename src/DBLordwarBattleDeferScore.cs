/*
 * Holds two repeated lists, int counts and string replay ids, and converts them to and from the
 * key-tagged byte stream. Each element becomes its own entry: ints as 8 bytes, and strings as a
 * header plus the bytes ByteOfString returns. Deco appends one element per matching entry, so the
 * lists keep their encoded order.
 */
using System;
using System.Collections.Generic;

public class DBLordwarBattleDeferScore : MSerialize
{
  // export define
  public List<int> Counts = new List<int>();  // [key=31676]
  public List<string> ReplayIds = new List<string>();// [key=23111]

  public DBLordwarBattleDeferScore(byte[] buff)
  {
    Deco(buff);
  }

  public DBLordwarBattleDeferScore()
  {
  }
  
  /// <summary>
  /// The lists are not cleared before decoding, so decoding into a filled object appends to it.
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
      case 31676:
       Counts.Add(ParseInt(vbuff));
          break;
      case 23111:
       ReplayIds.Add(ParseString(vbuff));
          break;
      }
      position += kl.Vlen;
    }
  }

  public override byte[] Enco(byte[] header)
  {
      keyLen kl;
      byte[] buff = new byte[0];
      if (header != null && header.Length > 0)
      {
        buff = AppendByte(buff, header);
      }
      foreach (var attr in Counts)
      {
        kl.key = 31676;
        kl.Vlen = 4;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, ByteOfInt(attr));
      }
      foreach (var attr in ReplayIds)
      {
        kl.key = 23111;
        byte[] vbuff = ByteOfString(attr);
        kl.Vlen = (short)vbuff.Length;
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, vbuff);
      }
      return buff;
  }

  public override int EncoSize()
  {
    int size = 0;
    size += 8 * Counts.Count;
    foreach (var attr in ReplayIds)
    {
      size += attr.Length + 4;
    }
    return size;
  }

  /// <summary>
  /// Prints both lists in braces with a comma after each item; unlike the string fields in the
  /// other records, replay ids are not quoted.
  /// </summary>
  public override string ToString()
  {
      string str = "{";
      str += "Counts={";
      foreach (int var in Counts)
      {
        str += var.ToString() + ",";
      }
      str += "},";
      str += "ReplayIds={";
      foreach (var item in ReplayIds)
      {
        str += item;
        str += ",";
      }
      str += "},";
      str += "}";
      return str;
  }
}
