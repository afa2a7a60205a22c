/*
 * Defines the StartJim request and response as Sproto structs. The request sends a nested
 * audit.SecRound, and the response brings back a town.Town and a list of common.GiftReward.
 * Property setters record presence bits, decode assigns through those setters, and encode and
 * ToString skip unmarked fields, with slot n on the wire as tag n+1.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	public class StartJim
	{
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Two slots are allocated, and only slot 0 (sec_round) is used.
			/// </summary>
			private static int max_field_count = 2;
			public request() : base(max_field_count) {}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private audit.SecRound _sec_round;
			public audit.SecRound sec_round
			{
				get {
					return _sec_round;
				}
				set
				{
					// Any assignment, null included, sets the presence bit, which encode and
					// ToString then rely on.
					base.has_field.set_field(0, true);
					_sec_round = value;
				}
			}
			public bool HasSec_round
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				// Reads tags until -1. Tag 1 is decoded as a nested SecRound, and all other tags
				// are skipped with read_unknow_data.
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						sec_round = base.deserialize.read_obj<audit.SecRound> ();
						break;
					default:
						base.deserialize.read_unknow_data ();
						break;
					}
				}
			}
			public override int encode(SprotoStream stream) {
				base.serialize.open (stream);
				if (base.has_field.has_field (0)) {
					base.serialize.write_obj (sec_round, 1);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "sec_round" + ":" + sec_round.ToString () + ";";
				}
				result += "}";
				return result;
			}
		}
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Three slots are allocated; town uses slot 0 and gifts slot 1.
			/// </summary>
			private static int max_field_count = 3;
			public response() : base(max_field_count) {}
			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private town.Town _town;
			public town.Town town
			{
				get {
					return _town;
				}
				set
				{
					base.has_field.set_field(0, true);
					_town = value;
				}
			}
			public bool HasTown
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			private List<common.GiftReward> _gifts;
			public List<common.GiftReward> gifts
			{
				get {
					return _gifts;
				}
				set
				{
					// Only the reference is stored, so the list stays shared with whoever assigned
					// it.
					base.has_field.set_field(1, true);
					_gifts = value;
				}
			}
			public bool HasGifts
			{
				get {
					return base.has_field.has_field(1);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						town = base.deserialize.read_obj<town.Town> ();
						break;
					case 2:
						// Tag 2 is decoded as a whole list of GiftReward objects, overwriting any
						// earlier gifts value.
						gifts = base.deserialize.read_obj_list<common.GiftReward> ();
						break;
					default:
						base.deserialize.read_unknow_data ();
						break;
					}
				}
			}
			/// <summary>
			/// With only gifts set, tag 2 alone is written; the town is left out rather than sent
			/// empty.
			/// </summary>
			public override int encode(SprotoStream stream) {
				base.serialize.open (stream);
				if (base.has_field.has_field (0)) {
					base.serialize.write_obj (town, 1);
				}
				if (base.has_field.has_field (1)) {
					base.serialize.write_obj<common.GiftReward> (gifts, 2);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "town" + ":" + town.ToString () + ";";
				}
				if (base.has_field.has_field (1)) {
					// Gifts are printed unlabeled, one per entry with a trailing semicolon; three
					// gifts add three entries, and zero gifts add none.
					for (int i = 0; i < gifts.Count; i++) {
						result += gifts [i].ToString () + ";";
					}
				}
				result += "}";
				return result;
			}
		}
	}
}
