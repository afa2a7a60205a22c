	/*
	 * Message classes for a sproto-based protocol. Each outer class is an empty holder for nested
	 * request and/or response types that derive from Sproto.SprotoTypeBase and map typed
	 * properties to numbered wire tags. A setter stores its value and sets a presence bit in the
	 * inherited has_field, indexed by slot. encode writes only the present fields, in ascending
	 * tag order, through the inherited serialize. The byte-array constructor passes the buffer to
	 * the base and then runs decode, which reads tags from the inherited deserialize until -1 and
	 * assigns each field through its setter, so presence bits match what arrived. Slot index and
	 * wire tag usually differ by one, but not in every message.
	 */
	namespace SprotoType 
{
	/// <summary>
	/// Holder with only a public empty constructor. The message lives in the nested request; there
	/// is no response type here.
	/// </summary>
	public class PayCheck
	{
public PayCheck ()
{
}
		/// <summary>
		/// Five fields in slots 0–4 travel as wire tags 1–5: platform and product_id are integers,
		/// and order_serial, order_data and device_id are strings.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Passed to the base as the field capacity. In every message in this namespace it is
			/// one more than the highest wire tag the type reads or writes: here 6, for tag 5.
			/// </summary>
			static int max_field_count = 6;
			/// <summary>
			/// Builds an empty message with no presence bits set, to be filled through the setters
			/// before encode.
			/// </summary>
			public request() : base(max_field_count) {
			}
			/// <summary>
			/// The base receives the buffer before decode runs, so deserialize is ready to read.
			/// Afterwards, each field that arrived reports true from its Has property.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _platform;
			public long platform{
				// Any assignment marks slot 0 present, including 0. Nothing in this type clears
				// the bit, so once set the field is always encoded.
				set{
					has_field.set_field (0, true);
					_platform = value;
				}
				get{
					return _platform;
				}
			}
			/// <summary>
			/// Tests the presence bit, not the value, so a field explicitly set to 0 can be told
			/// apart from one never set.
			/// </summary>
			public bool HasPlatform{
				get{
					return has_field.has_field(0);
				}
			}
			string _order_serial;
			public string order_serial{
				// Assigning null still marks slot 1 present. ToString calls
				// order_serial.ToString() directly, so a present string field must be non-null
				// there.
				set{
					has_field.set_field (1, true);
					_order_serial = value;
				}
				get{
					return _order_serial;
				}
			}
			public bool HasOrder_serial{
				get{
					return has_field.has_field(1);
				}
			}
			string _order_data;
			public string order_data{
				set{
					has_field.set_field (2, true);
					_order_data = value;
				}
				get{
					return _order_data;
				}
			}
			public bool HasOrder_data{
				get{
					return has_field.has_field(2);
				}
			}
			long _product_id;
			public long product_id{
				set{
					has_field.set_field (3, true);
					_product_id = value;
				}
				get{
					return _product_id;
				}
			}
			public bool HasProduct_id{
				get{
					return has_field.has_field(3);
				}
			}
			string _device_id;
			public string device_id{
				set{
					has_field.set_field (4, true);
					_device_id = value;
				}
				get{
					return _device_id;
				}
			}
			public bool HasDevice_id{
				get{
					return has_field.has_field(4);
				}
			}

			/// <summary>
			/// Loops until read_tag returns -1. Each known tag goes through its setter, which sets
			/// the presence bit. Any other tag's payload is consumed by read_unknow_data so the
			/// following tags stay aligned. If a tag repeats, the later value overwrites the
			/// earlier one.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						// Wire tag 1 fills slot 0. In this message every tag is slot + 1, matching
						// the tags encode writes below.
						case 1:
							platform = deserialize.read_integer();
							break;
						case 2:
							order_serial = deserialize.read_string();
							break;
						case 3:
							order_data = deserialize.read_string();
							break;
						case 4:
							product_id = deserialize.read_integer();
							break;
						case 5:
							device_id = deserialize.read_string();
							break;
						// Tags this type does not know, such as 6 or higher, are skipped rather
						// than rejected. That lets a newer sender add fields without breaking this
						// reader.
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Opens serialize on the caller's stream, writes present fields in ascending tag
			/// order, and returns what close returns. For example, with only platform and device_id
			/// set, tags 1 and 5 are written and tags 2–4 are left out.
			/// </summary>
			override public int encode (Sproto.SprotoStream stream)
			{
				// open comes before every write and close after the last one. New fields must be
				// written between them.
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (platform, 1);
				}
				if(has_field.has_field(1)) {
					serialize.write_string (order_serial, 2);
				}
				if(has_field.has_field(2)) {
					serialize.write_string (order_data, 3);
				}
				if(has_field.has_field(3)) {
					serialize.write_integer (product_id, 4);
				}
				if(has_field.has_field(4)) {
					serialize.write_string (device_id, 5);
				}
				return serialize.close ();
			}

			/// <summary>
			/// Builds "{name:value;...}" from present fields only, in slot order; an empty message
			/// yields "{}". For example, platform 2 and product_id 7 give
			/// "{platform:2;product_id:7;}".
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "platform:" + platform.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					ret += "order_serial:" + order_serial.ToString () + ";";
				}
				if(has_field.has_field(2)) {
					ret += "order_data:" + order_data.ToString () + ";";
				}
				if(has_field.has_field(3)) {
					ret += "product_id:" + product_id.ToString () + ";";
				}
				if(has_field.has_field(4)) {
					ret += "device_id:" + device_id.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
	public class PayConfirm
	{
public PayConfirm ()
{
}
		/// <summary>
		/// Carries an integer order_id in slot 0 (tag 1) and a nested common.Checksum message in
		/// slot 1 (tag 2).
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 3 is the highest tag, 2, plus one.
			/// </summary>
			static int max_field_count = 3;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _order_id;
			public long order_id{
				set{
					has_field.set_field (0, true);
					_order_id = value;
				}
				get{
					return _order_id;
				}
			}
			public bool HasOrder_id{
				get{
					return has_field.has_field(0);
				}
			}
			common.Checksum _checksum;
			public common.Checksum checksum{
				// Stores the object reference as given. Later changes to that Checksum instance
				// therefore show up when this message is encoded.
				set{
					has_field.set_field (1, true);
					_checksum = value;
				}
				get{
					return _checksum;
				}
			}
			public bool HasChecksum{
				get{
					return has_field.has_field(1);
				}
			}

			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							order_id = deserialize.read_integer();
							break;
						case 2:
							// The nested payload is decoded as common.Checksum. This type must
							// stay the same as the one write_obj sends under tag 2 in encode, or a
							// round trip fails.
							checksum = deserialize.read_obj<common.Checksum> ();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (order_id, 1);
				}
				if(has_field.has_field(1)) {
					// The nested message is serialized by its own encode logic and written under
					// tag 2.
					serialize.write_obj (checksum, 2);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "order_id:" + order_id.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					// Uses the nested type's own ToString, so a present but null checksum throws
					// here.
					ret += "checksum:" + checksum.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
	public class PayNotify
	{
public PayNotify ()
{
}
		/// <summary>
		/// Five fields in slots 0–4 travel as tags 1–5: four integers and the string order_serial.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 6 is the highest tag, 5, plus one.
			/// </summary>
			static int max_field_count = 6;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _platform;
			public long platform{
				set{
					has_field.set_field (0, true);
					_platform = value;
				}
				get{
					return _platform;
				}
			}
			public bool HasPlatform{
				get{
					return has_field.has_field(0);
				}
			}
			long _code;
			public long code{
				set{
					// code sits in slot 1 but travels as tag 2. The Has properties use slot
					// numbers, while encode and decode use tag numbers.
					has_field.set_field (1, true);
					_code = value;
				}
				get{
					return _code;
				}
			}
			public bool HasCode{
				get{
					return has_field.has_field(1);
				}
			}
			string _order_serial;
			public string order_serial{
				set{
					has_field.set_field (2, true);
					_order_serial = value;
				}
				get{
					return _order_serial;
				}
			}
			public bool HasOrder_serial{
				get{
					return has_field.has_field(2);
				}
			}
			/// <summary>
			/// product_id is an integer in this message but a string in PayProduct. Each message
			/// decodes independently, so the types need not agree.
			/// </summary>
			long _product_id;
			public long product_id{
				set{
					has_field.set_field (3, true);
					_product_id = value;
				}
				get{
					return _product_id;
				}
			}
			public bool HasProduct_id{
				get{
					return has_field.has_field(3);
				}
			}
			long _order_id;
			public long order_id{
				set{
					has_field.set_field (4, true);
					_order_id = value;
				}
				get{
					return _order_id;
				}
			}
			public bool HasOrder_id{
				get{
					return has_field.has_field(4);
				}
			}

			/// <summary>
			/// Same loop as the other messages: tags 1–5 fill slots 0–4, and anything else is
			/// skipped.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							platform = deserialize.read_integer();
							break;
						case 2:
							code = deserialize.read_integer();
							break;
						case 3:
							order_serial = deserialize.read_string();
							break;
						case 4:
							product_id = deserialize.read_integer();
							break;
						case 5:
							order_id = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Integers and the string are written in tag order 1 to 5, each only when its bit is
			/// set.
			/// </summary>
			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (platform, 1);
				}
				if(has_field.has_field(1)) {
					serialize.write_integer (code, 2);
				}
				if(has_field.has_field(2)) {
					serialize.write_string (order_serial, 3);
				}
				if(has_field.has_field(3)) {
					serialize.write_integer (product_id, 4);
				}
				if(has_field.has_field(4)) {
					serialize.write_integer (order_id, 5);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "platform:" + platform.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					ret += "code:" + code.ToString () + ";";
				}
				if(has_field.has_field(2)) {
					ret += "order_serial:" + order_serial.ToString () + ";";
				}
				if(has_field.has_field(3)) {
					ret += "product_id:" + product_id.ToString () + ";";
				}
				if(has_field.has_field(4)) {
					ret += "order_id:" + order_id.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
	/// <summary>
	/// Has both a request and a response type, each with its own field capacity and tag numbering
	/// starting at 1.
	/// </summary>
	public class PayProduct
	{
public PayProduct ()
{
}
		/// <summary>
		/// goods_id (integer) in slot 0 as tag 1, and product_id and receipt (strings) in slots 1
		/// and 2 as tags 2 and 3.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 4 is the highest tag, 3, plus one.
			/// </summary>
			static int max_field_count = 4;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _goods_id;
			public long goods_id{
				set{
					has_field.set_field (0, true);
					_goods_id = value;
				}
				get{
					return _goods_id;
				}
			}
			public bool HasGoods_id{
				get{
					return has_field.has_field(0);
				}
			}
			string _product_id;
			public string product_id{
				set{
					has_field.set_field (1, true);
					_product_id = value;
				}
				get{
					return _product_id;
				}
			}
			public bool HasProduct_id{
				get{
					return has_field.has_field(1);
				}
			}
			string _receipt;
			public string receipt{
				set{
					has_field.set_field (2, true);
					_receipt = value;
				}
				get{
					return _receipt;
				}
			}
			public bool HasReceipt{
				get{
					return has_field.has_field(2);
				}
			}

			/// <summary>
			/// Tags 1–3 fill slots 0–2 through the setters; other tags are skipped.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							goods_id = deserialize.read_integer();
							break;
						case 2:
							product_id = deserialize.read_string();
							break;
						case 3:
							receipt = deserialize.read_string();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// For example, with only goods_id and receipt set, the output carries tags 1 and 3,
			/// and HasProduct_id is false after decoding it.
			/// </summary>
			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (goods_id, 1);
				}
				if(has_field.has_field(1)) {
					serialize.write_string (product_id, 2);
				}
				if(has_field.has_field(2)) {
					serialize.write_string (receipt, 3);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "goods_id:" + goods_id.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					ret += "product_id:" + product_id.ToString () + ";";
				}
				if(has_field.has_field(2)) {
					// receipt must be non-null when present, because ToString is called on it
					// directly.
					ret += "receipt:" + receipt.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
		/// <summary>
		/// Reply type: an integer code in slot 0 (tag 1) and a string product_id in slot 1 (tag 2).
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 3 is the highest tag, 2, plus one.
			/// </summary>
			static int max_field_count = 3;
			public response() : base(max_field_count) {
			}
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _code;
			public long code{
				set{
					has_field.set_field (0, true);
					_code = value;
				}
				get{
					return _code;
				}
			}
			public bool HasCode{
				get{
					return has_field.has_field(0);
				}
			}
			string _product_id;
			public string product_id{
				set{
					has_field.set_field (1, true);
					_product_id = value;
				}
				get{
					return _product_id;
				}
			}
			public bool HasProduct_id{
				get{
					return has_field.has_field(1);
				}
			}

			/// <summary>
			/// Tag 2 is read as a string here, matching write_string in encode below.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							code = deserialize.read_integer();
							break;
						case 2:
							product_id = deserialize.read_string();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (code, 1);
				}
				if(has_field.has_field(1)) {
					serialize.write_string (product_id, 2);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "code:" + code.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					ret += "product_id:" + product_id.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
	public class Ping
	{
public Ping ()
{
}
		/// <summary>
		/// A single integer field, timestamp, in slot 0 as tag 1.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 2 is the highest tag, 1, plus one.
			/// </summary>
			static int max_field_count = 2;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _timestamp;
			public long timestamp{
				set{
					has_field.set_field (0, true);
					_timestamp = value;
				}
				get{
					return _timestamp;
				}
			}
			public bool HasTimestamp{
				get{
					return has_field.has_field(0);
				}
			}

			/// <summary>
			/// Only tag 1 is known; any other tag is consumed and discarded.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							timestamp = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (timestamp, 1);
				}
				return serialize.close ();
			}

			/// <summary>
			/// For example, timestamp 42 gives "{timestamp:42;}", and an unset message gives "{}".
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "timestamp:" + timestamp.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
		/// <summary>
		/// Reply type with one integer field, lag, in slot 0 as tag 1.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			static int max_field_count = 2;
			public response() : base(max_field_count) {
			}
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _lag;
			public long lag{
				set{
					has_field.set_field (0, true);
					_lag = value;
				}
				get{
					return _lag;
				}
			}
			public bool HasLag{
				get{
					return has_field.has_field(0);
				}
			}

			/// <summary>
			/// Tag 1 goes through the lag setter, so HasLag reports true only when the reply
			/// carried it.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							lag = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (lag, 1);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "lag:" + lag.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
	public class PlatformLogin
	{
public PlatformLogin ()
{
}
		/// <summary>
		/// Nine fields in slots 0–8. Tags 1–8 follow slot + 1, but client_channel in slot 8 uses
		/// tag 10. Tag 9 is neither read nor written, so an incoming tag 9 is skipped.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 11 is the highest tag, 10, plus one; it is not based on the nine properties.
			/// </summary>
			static int max_field_count = 11;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _platform;
			public long platform{
				set{
					has_field.set_field (0, true);
					_platform = value;
				}
				get{
					return _platform;
				}
			}
			public bool HasPlatform{
				get{
					return has_field.has_field(0);
				}
			}
			long _account_type;
			public long account_type{
				set{
					has_field.set_field (1, true);
					_account_type = value;
				}
				get{
					return _account_type;
				}
			}
			public bool HasAccount_type{
				get{
					return has_field.has_field(1);
				}
			}
			string _account_id;
			public string account_id{
				set{
					has_field.set_field (2, true);
					_account_id = value;
				}
				get{
					return _account_id;
				}
			}
			public bool HasAccount_id{
				get{
					return has_field.has_field(2);
				}
			}
			string _token;
			public string token{
				set{
					has_field.set_field (3, true);
					_token = value;
				}
				get{
					return _token;
				}
			}
			public bool HasToken{
				get{
					return has_field.has_field(3);
				}
			}
			string _pf;
			public string pf{
				set{
					has_field.set_field (4, true);
					_pf = value;
				}
				get{
					return _pf;
				}
			}
			public bool HasPf{
				get{
					return has_field.has_field(4);
				}
			}
			long _lang;
			public long lang{
				set{
					has_field.set_field (5, true);
					_lang = value;
				}
				get{
					return _lang;
				}
			}
			public bool HasLang{
				get{
					return has_field.has_field(5);
				}
			}
			/// <summary>
			/// ud holds a nested common.PlatformCommon message, decoded and encoded as an object
			/// rather than a scalar.
			/// </summary>
			common.PlatformCommon _ud;
			public common.PlatformCommon ud{
				set{
					has_field.set_field (6, true);
					_ud = value;
				}
				get{
					return _ud;
				}
			}
			public bool HasUd{
				get{
					return has_field.has_field(6);
				}
			}
			long _client_type;
			public long client_type{
				set{
					has_field.set_field (7, true);
					_client_type = value;
				}
				get{
					return _client_type;
				}
			}
			public bool HasClient_type{
				get{
					return has_field.has_field(7);
				}
			}
			string _client_channel;
			public string client_channel{
				set{
					// Slot 8 is the presence bit for tag 10. A new field must take the next free
					// slot and a tag both sides agree on.
					has_field.set_field (8, true);
					_client_channel = value;
				}
				get{
					return _client_channel;
				}
			}
			public bool HasClient_channel{
				get{
					return has_field.has_field(8);
				}
			}

			/// <summary>
			/// Dispatches tags 1–8 and 10. For example, a payload with tags 1, 3 and 10 sets
			/// HasPlatform, HasAccount_id and HasClient_channel and leaves the other six false.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							platform = deserialize.read_integer();
							break;
						case 2:
							account_type = deserialize.read_integer();
							break;
						case 3:
							account_id = deserialize.read_string();
							break;
						case 4:
							token = deserialize.read_string();
							break;
						case 5:
							pf = deserialize.read_string();
							break;
						case 6:
							lang = deserialize.read_integer();
							break;
						case 7:
							// Tag 7 is decoded as common.PlatformCommon, which must stay the same
							// as the type written by write_obj in encode.
							ud = deserialize.read_obj<common.PlatformCommon> ();
							break;
						case 8:
							client_type = deserialize.read_integer();
							break;
						// Tag 10, not 9, fills client_channel. This must match the tag written in
						// encode below.
						case 10:
							client_channel = deserialize.read_string();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Writes in ascending tag order, so client_channel comes last, under tag 10.
			/// </summary>
			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (platform, 1);
				}
				if(has_field.has_field(1)) {
					serialize.write_integer (account_type, 2);
				}
				if(has_field.has_field(2)) {
					serialize.write_string (account_id, 3);
				}
				if(has_field.has_field(3)) {
					serialize.write_string (token, 4);
				}
				if(has_field.has_field(4)) {
					serialize.write_string (pf, 5);
				}
				if(has_field.has_field(5)) {
					serialize.write_integer (lang, 6);
				}
				if(has_field.has_field(6)) {
					serialize.write_obj (ud, 7);
				}
				if(has_field.has_field(7)) {
					serialize.write_integer (client_type, 8);
				}
				if(has_field.has_field(8)) {
					// Tag 10 again; changing it here without changing decode breaks the round
					// trip.
					serialize.write_string (client_channel, 10);
				}
				return serialize.close ();
			}

			/// <summary>
			/// Renders present fields in slot order. The strings token, account_id, pf and
			/// client_channel, and the object ud, must be non-null when present, since ToString is
			/// called on each.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "platform:" + platform.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					ret += "account_type:" + account_type.ToString () + ";";
				}
				if(has_field.has_field(2)) {
					ret += "account_id:" + account_id.ToString () + ";";
				}
				if(has_field.has_field(3)) {
					ret += "token:" + token.ToString () + ";";
				}
				if(has_field.has_field(4)) {
					ret += "pf:" + pf.ToString () + ";";
				}
				if(has_field.has_field(5)) {
					ret += "lang:" + lang.ToString () + ";";
				}
				if(has_field.has_field(6)) {
					ret += "ud:" + ud.ToString () + ";";
				}
				if(has_field.has_field(7)) {
					ret += "client_type:" + client_type.ToString () + ";";
				}
				if(has_field.has_field(8)) {
					ret += "client_channel:" + client_channel.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
		/// <summary>
		/// Reply type with four integers, errcode, uid, timestamp and war_time, in slots 0–3 as
		/// tags 1–4.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 5 is the highest tag, 4, plus one.
			/// </summary>
			static int max_field_count = 5;
			public response() : base(max_field_count) {
			}
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _errcode;
			public long errcode{
				set{
					has_field.set_field (0, true);
					_errcode = value;
				}
				get{
					return _errcode;
				}
			}
			public bool HasErrcode{
				get{
					return has_field.has_field(0);
				}
			}
			long _uid;
			public long uid{
				set{
					has_field.set_field (1, true);
					_uid = value;
				}
				get{
					return _uid;
				}
			}
			public bool HasUid{
				get{
					return has_field.has_field(1);
				}
			}
			long _timestamp;
			public long timestamp{
				set{
					has_field.set_field (2, true);
					_timestamp = value;
				}
				get{
					return _timestamp;
				}
			}
			public bool HasTimestamp{
				get{
					return has_field.has_field(2);
				}
			}
			long _war_time;
			public long war_time{
				set{
					has_field.set_field (3, true);
					_war_time = value;
				}
				get{
					return _war_time;
				}
			}
			public bool HasWar_time{
				get{
					return has_field.has_field(3);
				}
			}

			/// <summary>
			/// Tags 1–4 fill slots 0–3; anything else is skipped.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							errcode = deserialize.read_integer();
							break;
						case 2:
							uid = deserialize.read_integer();
							break;
						case 3:
							timestamp = deserialize.read_integer();
							break;
						case 4:
							war_time = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (errcode, 1);
				}
				if(has_field.has_field(1)) {
					serialize.write_integer (uid, 2);
				}
				if(has_field.has_field(2)) {
					serialize.write_integer (timestamp, 3);
				}
				if(has_field.has_field(3)) {
					serialize.write_integer (war_time, 4);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "errcode:" + errcode.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					ret += "uid:" + uid.ToString () + ";";
				}
				if(has_field.has_field(2)) {
					ret += "timestamp:" + timestamp.ToString () + ";";
				}
				if(has_field.has_field(3)) {
					ret += "war_time:" + war_time.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
	public class PlatformRefresh
	{
public PlatformRefresh ()
{
}
		/// <summary>
		/// Three fields in slots 0–2 travel as tags 2, 4 and 5. Tags 1 and 3 are never written and
		/// are skipped if received.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 5 is the highest tag, 5, plus one would be 6, but here it is 5.
			/// </summary>
			static int max_field_count = 5;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _channel;
			public long channel{
				set{
					has_field.set_field (0, true);
					_channel = value;
				}
				get{
					return _channel;
				}
			}
			public bool HasChannel{
				get{
					return has_field.has_field(0);
				}
			}
			string _open_token;
			public string open_token{
				set{
					has_field.set_field (1, true);
					_open_token = value;
				}
				get{
					return _open_token;
				}
			}
			public bool HasOpen_token{
				get{
					return has_field.has_field(1);
				}
			}
			string _pf;
			public string pf{
				set{
					has_field.set_field (2, true);
					_pf = value;
				}
				get{
					return _pf;
				}
			}
			public bool HasPf{
				get{
					return has_field.has_field(2);
				}
			}

			/// <summary>
			/// For example, an incoming tag 4 fills open_token, which is slot 1, so HasOpen_token
			/// becomes true while HasChannel stays false.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						// Tag 2 maps to slot 0 (channel); slot and tag are not offset by a fixed
						// amount in this message.
						case 2:
							channel = deserialize.read_integer();
							break;
						case 4:
							open_token = deserialize.read_string();
							break;
						case 5:
							pf = deserialize.read_string();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Writes tag 2 for slot 0, tag 4 for slot 1 and tag 5 for slot 2. For example, with
			/// only pf set, the output carries tag 5 alone.
			/// </summary>
			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (channel, 2);
				}
				if(has_field.has_field(1)) {
					serialize.write_string (open_token, 4);
				}
				if(has_field.has_field(2)) {
					serialize.write_string (pf, 5);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "channel:" + channel.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					ret += "open_token:" + open_token.ToString () + ";";
				}
				if(has_field.has_field(2)) {
					ret += "pf:" + pf.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
	public class Praise
	{
public Praise ()
{
}
		/// <summary>
		/// A list of common.GiftReward in slot 0 (tag 1) and a common.Checksum object in slot 1
		/// (tag 2).
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			static int max_field_count = 3;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			/// <summary>
			/// The setter stores the list reference itself. Elements added to that list after
			/// assignment are therefore included when encoding.
			/// </summary>
			System.Collections.Generic.List<common.GiftReward> _gifts;
			public System.Collections.Generic.List<common.GiftReward> gifts{
				set{
					has_field.set_field (0, true);
					_gifts = value;
				}
				get{
					return _gifts;
				}
			}
			public bool HasGifts{
				get{
					return has_field.has_field(0);
				}
			}
			common.Checksum _checksum;
			public common.Checksum checksum{
				set{
					has_field.set_field (1, true);
					_checksum = value;
				}
				get{
					return _checksum;
				}
			}
			public bool HasChecksum{
				get{
					return has_field.has_field(1);
				}
			}

			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							// Tag 1 is read as a list of common.GiftReward and replaces any
							// previously assigned list.
							gifts = deserialize.read_obj_list<common.GiftReward> ();
							break;
						case 2:
							checksum = deserialize.read_obj<common.Checksum> ();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					// The whole list is written under tag 1 using the GiftReward element type,
					// mirroring read_obj_list in decode.
					serialize.write_obj<common.GiftReward> (gifts, 1);
				}
				if(has_field.has_field(1)) {
					serialize.write_obj (checksum, 2);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					// Each gift is appended as its own ToString plus ";" with no "gifts:" label.
					// An empty list adds nothing, and a null list with the bit set throws in the
					// foreach.
					foreach(common.GiftReward value in gifts) {
						ret += value.ToString () + ";";
					}
				}
				if(has_field.has_field(1)) {
					ret += "checksum:" + checksum.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
	public class PushBind
	{
public PushBind ()
{
}
		/// <summary>
		/// Two strings, device_addr and platform, in slots 0 and 1 as tags 1 and 2. platform is a
		/// string here, unlike the integer platform in other messages.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			static int max_field_count = 3;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			string _device_addr;
			public string device_addr{
				set{
					has_field.set_field (0, true);
					_device_addr = value;
				}
				get{
					return _device_addr;
				}
			}
			public bool HasDevice_addr{
				get{
					return has_field.has_field(0);
				}
			}
			string _platform;
			public string platform{
				set{
					has_field.set_field (1, true);
					_platform = value;
				}
				get{
					return _platform;
				}
			}
			public bool HasPlatform{
				get{
					return has_field.has_field(1);
				}
			}

			/// <summary>
			/// Both tags are read as strings; any other tag is skipped.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							device_addr = deserialize.read_string();
							break;
						case 2:
							platform = deserialize.read_string();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_string (device_addr, 1);
				}
				// platform is written as a string under tag 2, matching read_string in decode.
				if(has_field.has_field(1)) {
					serialize.write_string (platform, 2);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "device_addr:" + device_addr.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					ret += "platform:" + platform.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
	/// <summary>
	/// Holder with only a response type; there is no nested request here.
	/// </summary>
	public class QueryBossHp
	{
public QueryBossHp ()
{
}
		/// <summary>
		/// An integer boss_hp in slot 0 (tag 1) and a List&lt;long&gt; scores in slot 1 (tag 2).
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			static int max_field_count = 3;
			public response() : base(max_field_count) {
			}
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}

			long _boss_hp;
			public long boss_hp{
				set{
					has_field.set_field (0, true);
					_boss_hp = value;
				}
				get{
					return _boss_hp;
				}
			}
			public bool HasBoss_hp{
				get{
					return has_field.has_field(0);
				}
			}
			/// <summary>
			/// Like the gifts list, the stored reference is used as is, so later additions to it
			/// are encoded.
			/// </summary>
			System.Collections.Generic.List<long> _scores;
			public System.Collections.Generic.List<long> scores{
				set{
					has_field.set_field (1, true);
					_scores = value;
				}
				get{
					return _scores;
				}
			}
			public bool HasScores{
				get{
					return has_field.has_field(1);
				}
			}

			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
						case 1:
							boss_hp = deserialize.read_integer();
							break;
						case 2:
							// Tag 2 is read as a list of integers, matching the list overload of
							// write_integer in encode.
							scores = deserialize.read_integer_list ();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			override public int encode (Sproto.SprotoStream stream)
			{
				serialize.open (stream);
				if(has_field.has_field(0)) {
					serialize.write_integer (boss_hp, 1);
				}
				if(has_field.has_field(1)) {
					// The List<long> overload of write_integer sends all scores under the single
					// tag 2.
					serialize.write_integer (scores, 2);
				}
				return serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if(has_field.has_field(0)) {
					ret += "boss_hp:" + boss_hp.ToString () + ";";
				}
				if(has_field.has_field(1)) {
					// Scores are appended as bare values with no label. For example, boss_hp 5 and
					// scores [10, 20] give "{boss_hp:5;10;20;}".
					foreach(long value in scores) {
						ret += value.ToString () + ";";
					}
				}
				ret += "}";
				return ret;
			}
		}
	}
}
