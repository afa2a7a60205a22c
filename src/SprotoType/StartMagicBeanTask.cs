/*
 * Encodes a request to start a magic-bean task with two integer ids: ubid in slot 0 (tag 1) and
 * task_id in slot 1 (tag 2). Setters record presence bits, and decode, encode and ToString skip
 * any field whose bit is clear.
 */
using Sproto;

namespace SprotoType
{
	public class StartMagicBeanTask
	{
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Three slots are allocated; two are used.
			/// </summary>
			private static int max_field_count = 3;
			public request() : base(max_field_count) {}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private long _ubid;
			public long ubid
			{
				get {
					return _ubid;
				}
				set {
					// Assigning 0 still marks ubid present.
					base.has_field.set_field(0, true);
					_ubid = value;
				}
			}
			public bool HasUbid
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			private long _task_id;
			public long task_id
			{
				get {
					return _task_id;
				}
				set {
					base.has_field.set_field(1, true);
					_task_id = value;
				}
			}
			public bool HasTask_id
			{
				get {
					return base.has_field.has_field(1);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				// Reads tags until -1. Unknown tags are skipped, and a repeated tag keeps its last
				// value.
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						ubid = base.deserialize.read_integer ();
						break;
					case 2:
						task_id = base.deserialize.read_integer ();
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
					base.serialize.write_integer (ubid, 1);
				}
				if (base.has_field.has_field (1)) {
					base.serialize.write_integer (task_id, 2);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				// With ubid 12 and task_id 4 set this returns {ubid:12;task_id:4;}, and with
				// neither set it returns {}.
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "ubid" + ":" + ubid.ToString () + ";";
				}
				if (base.has_field.has_field (1)) {
					result += "task_id" + ":" + task_id.ToString () + ";";
				}
				result += "}";
				return result;
			}
		}
	}
}
