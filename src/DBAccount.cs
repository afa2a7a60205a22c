/*
 * Holds one account record and converts it to and from a flat key-length-value byte stream. Deco
 * walks the buffer one header at a time and passes the nested Town and MailBox bytes to their own
 * Deco. Enco writes only fields holding a non-default value, then always appends Town and MailBox.
 * EncoSize predicts that byte count without Enco's optional header, and ToString dumps every field
 * for logging.
 */
using UnityEngine;
using System;
public class DBAccount : MSerialize {
  public int AccountId;
  public string acCheckCode = string.Empty;
  public int nLastLeaveTime;
  public int nLock;
  public int CreateTime;
  public string PushKey = string.Empty;
  public int isOpenPush;
  public int PushTimes;
  public int FrontEndType;
  public string EMail = string.Empty;
  /// <summary>
  /// Town and MailBox are created up front, so Deco can decode into them and Enco can always write
  /// them, even when no key for them arrived.
  /// </summary>
  public DBCSTown Town = new DBCSTown();
  public DBMailBox MailBox = new DBMailBox();
  public DBAccount(byte[] buff) {
   this.Deco(buff);
  }
  public DBAccount() {}
  /// <summary>
  /// Each entry is a 4-byte header that ParseKL splits into key and Vlen, followed by Vlen value
  /// bytes. Fields are not reset first, so keys missing from the buffer keep their current values.
  /// Unknown keys fall through the switch and are skipped, because index still advances by Vlen.
  /// Example: a buffer holding key 24137 with Vlen 4 and four value bytes moves index from 0 to 4
  /// to 8 and sets AccountId.
  /// </summary>
  public override void Deco(byte[] buff) {
   int index = 0;
   while (index < buff.Length) {
    keyLen kl = ParseKL(buff, index);
    index += 4;
    byte[] arr = new byte[kl.Vlen];
    Array.Copy(buff, index, arr, 0, kl.Vlen);
    switch (kl.key) {
    case 24137:
     this.AccountId = ParseInt(arr);
     break;
    case 29326:
     this.acCheckCode = ParseString(arr);
     break;
    case 5659:
     this.nLastLeaveTime = ParseInt(arr);
     break;
    case 4266:
     this.nLock = ParseInt(arr);
     break;
    case 3900:
     this.CreateTime = ParseInt(arr);
     break;
    case 18940:
     this.PushKey = ParseString(arr);
     break;
    case 22661:
     this.isOpenPush = ParseInt(arr);
     break;
    case 21909:
     this.PushTimes = ParseInt(arr);
     break;
    case 21975:
     this.FrontEndType = ParseInt(arr);
     break;
    case 3203:
     this.EMail = ParseString(arr);
     break;
    case 24422:
     this.Town.Deco(arr);
     break;
    case 28206:
     this.MailBox.Deco(arr);
     break;
    }
    index += kl.Vlen;
   }
  }
  /// <summary>
  /// A header, when given, is copied first and the fields follow it. A zero int or an empty string
  /// is left out entirely, so such a field reads back through Deco as whatever the receiving object
  /// already held.
  /// </summary>
  public override byte[] Enco(byte[] header) {
   keyLen kl;
   byte[] itembuff = new byte[0];
   if (header != null && header.Length > 0) {
    itembuff = AppendByte(itembuff, header);
   }
   if (this.AccountId != 0) {
    kl.key = 24137;
    kl.Vlen = 4;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, ByteOfInt(this.AccountId));
   }
   if (this.acCheckCode.Length > 0) {
    kl.key = 29326;
    byte[] sbuff = ByteOfString(this.acCheckCode);
    // The header carries the length of the encoded bytes returned by ByteOfString, not the
    // character count of the string.
    kl.Vlen = (short)sbuff.Length;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, sbuff);
   }
   if (this.nLastLeaveTime != 0) {
    kl.key = 5659;
    kl.Vlen = 4;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, ByteOfInt(this.nLastLeaveTime));
   }
   if (this.nLock != 0) {
    kl.key = 4266;
    kl.Vlen = 4;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, ByteOfInt(this.nLock));
   }
   if (this.CreateTime != 0) {
    kl.key = 3900;
    kl.Vlen = 4;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, ByteOfInt(this.CreateTime));
   }
   if (this.PushKey.Length > 0) {
    kl.key = 18940;
    byte[] sbuff = ByteOfString(this.PushKey);
    kl.Vlen = (short)sbuff.Length;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, sbuff);
   }
   if (this.isOpenPush != 0) {
    kl.key = 22661;
    kl.Vlen = 4;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, ByteOfInt(this.isOpenPush));
   }
   if (this.PushTimes != 0) {
    kl.key = 21909;
    kl.Vlen = 4;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, ByteOfInt(this.PushTimes));
   }
   if (this.FrontEndType != 0) {
    kl.key = 21975;
    kl.Vlen = 4;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, ByteOfInt(this.FrontEndType));
   }
   if (this.EMail.Length > 0) {
    kl.key = 3203;
    byte[] sbuff = ByteOfString(this.EMail);
    kl.Vlen = (short)sbuff.Length;
    itembuff = AppendByte(itembuff, ByteOfKL(kl));
    itembuff = AppendByte(itembuff, sbuff);
   }
   // Town and MailBox are written unconditionally. Their Vlen comes from their own EncoSize, so
   // that method must agree with the byte count their Enco returns.
   kl.key = 24422;
   kl.Vlen = (short)this.Town.EncoSize();
   itembuff = AppendByte(itembuff, ByteOfKL(kl));
   itembuff = AppendByte(itembuff, this.Town.Enco(null));
   kl.key = 28206;
   kl.Vlen = (short)this.MailBox.EncoSize();
   itembuff = AppendByte(itembuff, ByteOfKL(kl));
   itembuff = AppendByte(itembuff, this.MailBox.Enco(null));
   return itembuff;
  }
  /// <summary>
  /// Adds 4 header bytes plus the value size for every field Enco would emit, using the same zero
  /// and empty tests; Enco's header argument is not counted. Example: with only AccountId set the
  /// scalar part is 8, plus Town.EncoSize() + 4 and MailBox.EncoSize() + 4.
  /// </summary>
  public override int EncoSize() {
   int size = 0;
   if (this.AccountId != 0) {
    size += 4;//key L
    size += 4;
   }
   if (this.acCheckCode.Length > 0) {
    size += this.acCheckCode.Length;
    size += 4;
   }
   if (this.nLastLeaveTime != 0) {
    size += 4;//key L
    size += 4;
   }
   if (this.nLock != 0) {
    size += 4;//key L
    size += 4;
   }
   if (this.CreateTime != 0) {
    size += 4;//key L
    size += 4;
   }
   if (this.PushKey.Length > 0) {
    size += this.PushKey.Length;
    size += 4;
   }
   if (this.isOpenPush != 0) {
    size += 4;//key L
    size += 4;
   }
   if (this.PushTimes != 0) {
    size += 4;//key L
    size += 4;
   }
   if (this.FrontEndType != 0) {
    size += 4;//key L
    size += 4;
   }
   if (this.EMail.Length > 0) {
    size += this.EMail.Length;
    size += 4;
   }
   size += this.Town.EncoSize();
   size += 4;
   size += this.MailBox.EncoSize();
   size += 4;
   return size;
  }
  /// <summary>
  /// Prints every field, defaults included, with strings quoted and nested records wrapped in
  /// braces.
  /// </summary>
  public override  string ToString() {
   string str = "{";
   str += "AccountId=" + AccountId.ToString() + ",";
   str += "acCheckCode=\"" + acCheckCode + "\",";
   str += "nLastLeaveTime=" + nLastLeaveTime.ToString() + ",";
   str += "nLock=" + nLock.ToString() + ",";
   str += "CreateTime=" + CreateTime.ToString() + ",";
   str += "PushKey=\"" + PushKey + "\",";
   str += "isOpenPush=" + isOpenPush.ToString() + ",";
   str += "PushTimes=" + PushTimes.ToString() + ",";
   str += "FrontEndType=" + FrontEndType.ToString() + ",";
   str += "EMail=\"" + EMail + "\",";
   str += "Town={" + Town.ToString() + "},";
   str += "MailBox={" + MailBox.ToString() + "},";
   str += "}";
   return str;
  }
 }
