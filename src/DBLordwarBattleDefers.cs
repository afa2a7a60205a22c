/*
 * Holds a list of DBLordwarBattleDefer records and nests each one in the stream as a single
 * key-23175 entry whose value is that record's own encoding. Enco sets each entry's length from
 * the record's EncoSize and then writes its Enco(null) bytes. Deco hands each value slice to a new
 * DBLordwarBattleDefer, which decodes it.
 */
using System;
using System.Collections.Generic;

public class DBLordwarBattleDefers : MSerialize
{
  // export define
  public List<DBLordwarBattleDefer> Defers = new List<DBLordwarBattleDefer>();// [key=23175] refer = DBLordwarBattleDefer

  public DBLordwarBattleDefers(byte[] buff)
  {
    Deco(buff);
  }

  public DBLordwarBattleDefers()
  {
  }
  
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
      case 23175:
       Defers.Add(new DBLordwarBattleDefer(vbuff));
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
      foreach (var attr in Defers)
      {
        kl.key = 23175;
        // This length must match the bytes Enco(null) returns, or Deco would cut the following
        // record at the wrong place.
        kl.Vlen = (short)attr.EncoSize();
        buff = AppendByte(buff, ByteOfKL(kl));
        buff = AppendByte(buff, attr.Enco(null));
      }
      return buff;
  }

  public override int EncoSize()
  {
    int size = 0;
    foreach (var attr in Defers)
    {
      // Each nested record adds its own size plus the 4-byte entry header.
      size += attr.EncoSize() + 4;
    }
    return size;
  }

  public override string ToString()
  {
      string str = "{";
      str += "Defers={";
      foreach (DBLordwarBattleDefer var in Defers)
      {
        str += var.ToString() + ",";
      }
      str += "},";
      str += "}";
      return str;
  }
}
