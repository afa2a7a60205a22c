/*
 * Defines the two message shapes of one exchange, a request and a response, each a
 * Sproto.SprotoTypeBase subclass whose fields are all optional. Each property setter records
 * presence in the base class's has_field flags at a zero-based index. encode, ToString and the Has
 * properties all read those same flags, so a field is sent or printed only once it has been
 * assigned. The byte[] constructor gives the buffer to the base and then runs decode, which
 * assigns through the setters, so decoded fields are flagged as well. The wire tag is one more
 * than the flag index: flag 0 travels as tag 1.
 */
using UnityEngine;
using SprotoType;

namespace SprotoType {
	public class Bind {
		public Bind() {
		}

		public class request: Sproto.SprotoTypeBase {

			/// <summary>
			/// Passed to both base constructors; its value is one greater than the highest flag
			/// index the setters below use, which is 3.
			/// </summary>
			private static int max_field_count = 5;

			public request() : base(max_field_count) {
			}
			
			/// <summary>
			/// Decoding runs inside the constructor, so the object is fully populated when it
			/// returns and callers make no separate decode call.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}
				
			private long _channel_type;

			public long channel_type {
				get { return _channel_type; }
				// Any assignment marks flag 0, including 0 itself, so an explicit zero is encoded
				// while a property never touched is left out.
				set { base.has_field.set_field (0, true);_channel_type = value; }
			}
				
			public bool HasChannel_type {
			        get { return base.has_field.has_field(0);}
			} 
				
			private long _account_type;

			public long account_type {
				get { return _account_type; }
				set { base.has_field.set_field (1, true);_account_type = value; }
			}
				
			public bool HasAccount_type {
			        get { return base.has_field.has_field(1);}
			} 
				
			private string _account_id;

			public string account_id {
				get { return _account_id; }
				// A string assigned here, even an empty one, sets flag 2 and is written as tag 3.
				set { base.has_field.set_field (2, true);_account_id = value; }
			}
				
			public bool HasAccount_id {
			        get { return base.has_field.has_field(2);}
			} 
				
			private string _token;

			public string token {
				get { return _token; }
				set { base.has_field.set_field (3, true);_token = value; }
			}
				
			public bool HasToken {
			        get { return base.has_field.has_field(3);}
			} 
				
				
			protected override void decode ()
			{
				int tag = -1;
				// Reads tags until read_tag reports -1 for the end of the buffer, and routes each
				// known tag through its setter so the matching flag is raised.
				while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
	            			case 1:
	            				this.channel_type = this.deserialize.read_integer ();
	    					break;
	            			case 2:
	            				this.account_type = this.deserialize.read_integer ();
	    					break;
	            			case 3:
							this.account_id = this.deserialize.read_string ();
	    					break;
	            			case 4:
							this.token = this.deserialize.read_string ();
	    					break;
					default:
						// A tag with no case here, for example 5, is consumed by read_unknow_data
						// so the next read_tag starts at the following field.
						this.deserialize.read_unknow_data ();
						break;
				}}
			}
			
			/// <summary>
			/// Opens serialize on the stream and writes flagged fields in ascending tag order (tag
			/// = flag index + 1), then returns what close reports; with only account_id and token
			/// set, only tags 3 and 4 are written.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_integer (this.channel_type, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_integer (this.account_type, 2);
				}
				if (this.has_field.has_field (2)) {
					this.serialize.write_string (this.account_id, 3);
				}
				if (this.has_field.has_field (3)) {
					this.serialize.write_string (this.token, 4);
				}
				return this.serialize.close ();
			}

			/// <summary>
			/// Lists only flagged fields as name:value; pairs, so channel_type = 2 plus token "abc"
			/// prints {channel_type:2;token:abc;}.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (this.has_field.has_field (0)) {
				ret += "channel_type:" + this.channel_type.ToString () + ";";
				}
		
				if (this.has_field.has_field (1)) {
				ret += "account_type:" + this.account_type.ToString () + ";";
				}
		
				if (this.has_field.has_field (2)) {
				ret += "account_id:" + this.account_id.ToString () + ";";
				}
		
				if (this.has_field.has_field (3)) {
				ret += "token:" + this.token.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}

		/// <summary>
		/// Reply counterpart of request: it shares the channel_type and account_type layout at
		/// flags 0 and 1, and adds errcode at flag 2 as tag 3.
		/// </summary>
		public class response: Sproto.SprotoTypeBase {

			/// <summary>
			/// One more than the highest flag index used, 2, matching the pattern of the request
			/// class.
			/// </summary>
			private static int max_field_count = 4;

			public response() : base(max_field_count) {
			}
			
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}
				
			private long _channel_type;

			public long channel_type {
				get { return _channel_type; }
				set { base.has_field.set_field (0, true);_channel_type = value; }
			}
				
			public bool HasChannel_type {
			        get { return base.has_field.has_field(0);}
			} 
				
			private long _account_type;

			public long account_type {
				get { return _account_type; }
				set { base.has_field.set_field (1, true);_account_type = value; }
			}
				
			public bool HasAccount_type {
			        get { return base.has_field.has_field(1);}
			} 
				
			private long _errcode;

			public long errcode {
				get { return _errcode; }
				set { base.has_field.set_field (2, true);_errcode = value; }
			}
				
			public bool HasErrcode {
			        get { return base.has_field.has_field(2);}
			} 
				
				
			protected override void decode ()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
	            			case 1:
	            				this.channel_type = this.deserialize.read_integer ();
	    					break;
	            			case 2:
	            				this.account_type = this.deserialize.read_integer ();
	    					break;
	            			case 3:
	            				// errcode is read with read_integer like the other two fields; a
	            				// reply lacking tag 3 leaves HasErrcode false.
	            				this.errcode = this.deserialize.read_integer ();
	    					break;
					default:
						this.deserialize.read_unknow_data ();
						break;
				}}
			}
			
			/// <summary>
			/// Writes tags 1 to 3 for whichever fields were assigned; an object built with the
			/// parameterless constructor and never assigned writes no fields.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_integer (this.channel_type, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_integer (this.account_type, 2);
				}
				if (this.has_field.has_field (2)) {
					this.serialize.write_integer (this.errcode, 3);
				}
				return this.serialize.close ();
			}

			/// <summary>
			/// Only flagged fields appear, so a reply holding just errcode = 7 prints {errcode:7;}.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (this.has_field.has_field (0)) {
				ret += "channel_type:" + this.channel_type.ToString () + ";";
				}
		
				if (this.has_field.has_field (1)) {
				ret += "account_type:" + this.account_type.ToString () + ";";
				}
		
				if (this.has_field.has_field (2)) {
				ret += "errcode:" + this.errcode.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
