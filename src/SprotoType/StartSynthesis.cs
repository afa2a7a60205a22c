/*
 * Encodes a synthesis-start request with three integer fields, bid, tid and stype, in slots 0 to 2
 * and wire tags 1 to 3. Setters record presence bits that decode, encode and ToString consult, so
 * an absent field can be told apart from one set to 0.
 */
using Sproto;

namespace SprotoType
{
	public class StartSynthesis
	{
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four slots are allocated; three are used.
			/// </summary>
			private static int max_field_count = 4;
			public request() : base(max_field_count) {}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private long _bid;
			public long bid
			{
				get {
					return _bid;
				}
				set {
					// Even 0 marks bid present.
					base.has_field.set_field(0, true);
					_bid = value;
				}
			}
			public bool HasBid
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			private long _tid;
			public long tid
			{
				get {
					return _tid;
				}
				set {
					base.has_field.set_field(1, true);
					_tid = value;
				}
			}
			public bool HasTid
			{
				get {
					return base.has_field.has_field(1);
				}
			}
			private long _stype;
			public long stype
			{
				get {
					return _stype;
				}
				set {
					base.has_field.set_field(2, true);
					_stype = value;
				}
			}
			public bool HasStype
			{
				get {
					return base.has_field.has_field(2);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				// Reads until read_tag returns -1. Tags 1 to 3 fill bid, tid and stype through
				// their setters, and any other tag is skipped.
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						bid = base.deserialize.read_integer ();
						break;
					case 2:
						tid = base.deserialize.read_integer ();
						break;
					case 3:
						stype = base.deserialize.read_integer ();
						break;
					default:
						base.deserialize.read_unknow_data ();
						break;
					}
				}
			}
			/// <summary>
			/// Writes the present fields in tag order and returns the value close gives back.
			/// </summary>
			public override int encode(SprotoStream stream) {
				base.serialize.open (stream);
				if (base.has_field.has_field (0)) {
					base.serialize.write_integer (bid, 1);
				}
				if (base.has_field.has_field (1)) {
					base.serialize.write_integer (tid, 2);
				}
				if (base.has_field.has_field (2)) {
					base.serialize.write_integer (stype, 3);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				// With bid 3 and stype 1 set, the output is {bid:3;stype:1;}.
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "bid" + ":" + bid.ToString () + ";";
				}
				if (base.has_field.has_field (1)) {
					result += "tid" + ":" + tid.ToString () + ";";
				}
				if (base.has_field.has_field (2)) {
					result += "stype" + ":" + stype.ToString () + ";";
				}
				result += "}";
				return result;
			}
		}
	}
}
