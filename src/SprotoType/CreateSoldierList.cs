/*
 * Defines the CreateSoldierList request: an integer ubid on tag 1, an integer start_ts on tag 2,
 * and a list of common.Troop objects on tag 3. Each has its own has_field bit. encode writes only
 * the set fields, sending troops as one array of objects, and decode rebuilds the list with
 * read_obj_list.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
  public class CreateSoldierList
  {
    /// <type name=".CreateSoldierList">
    /// <request>
    /// <field name="ubid" type="integer" tag="1"/>
    /// <field name="start_ts" type="integer" tag="2"/>
    /// <field name="troops" type=".common.Troop" tag="3" array="true"/>
    /// </request>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 4;
      public request() : base(max_field_count){}
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _ubid;
      private long _start_ts;
      /// <summary>
      /// The list is stored by reference, not copied. Changes a caller makes to the same List after
      /// setting it are seen by a later encode.
      /// </summary>
      private List<common.Troop> _troops;
      public long ubid {
        set {
          has_field.set_field(0, true);
          _ubid = value;
        }
        get {
          return _ubid;
        }
      }
      public bool HasUbid {
        get {
          return has_field.has_field(0);
        }
      }
      
      public long start_ts {
        set {
          has_field.set_field(1, true);
          _start_ts = value;
        }
        get {
          return _start_ts;
        }
      }
      public bool HasStart_ts {
        get {
          return has_field.has_field(1);
        }
      }
      
      public List<common.Troop> troops {
        set {
          // Assigning the list sets bit 2 whatever its length, so an empty list still counts as
          // set.
          has_field.set_field(2, true);
          _troops = value;
        }
        get {
          return _troops;
        }
      }
      public bool HasTroops {
        get {
          return has_field.has_field(2);
        }
      }
      
      protected override void decode ()
      {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            ubid = deserialize.read_integer ();
            break;
          case 2:
            start_ts = deserialize.read_integer ();
            break;
          case 3:
            // read_obj_list returns a whole list, which replaces any earlier troops value.
            // Elements are not added to an existing list.
            troops = deserialize.read_obj_list<common.Troop> ();
            break;
          default:
            deserialize.read_unknow_data ();
            break;
          }
        }
      }
      
      public override int encode (SprotoStream stream)
      {
        this.serialize.open (stream);
        if (this.HasUbid) {
          this.serialize.write_integer (this.ubid, 1);
        }
        if (this.HasStart_ts) {
          this.serialize.write_integer (this.start_ts, 2);
        }
        if (this.HasTroops) {
          // The generic write_obj overload writes the whole list as an array under tag 3.
          this.serialize.write_obj<common.Troop> (this.troops, 3);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        if(this.HasUbid)
        {
          ret += "ubid:" + this.ubid.ToString () + ";";
        }
        if(this.HasStart_ts)
        {
          ret += "start_ts:" + this.start_ts.ToString () + ";";
        }
        if(this.HasTroops)
        {
          // Troop entries are printed without a "troops:" label, each followed by ";". With ubid 7
          // and two troops A and B, the result is "{ubid:7;A;B;}".
          foreach(common.Troop hash in this.troops)
          {
            ret += hash.ToString () + ";";
          }
        }
        ret += "}";
        return ret;
      }
    }
  }
}
