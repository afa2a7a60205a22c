/*
 * Defines the MsgNotify request, whose only field is a list of guild.MsgData under tag 1 and
 * presence bit 0. Assigning the list marks it present, encode writes it only then, and the byte[]
 * constructor decodes it immediately.
 */
using Sproto;
using System.Collections.Generic;
namespace SprotoType
{
	public class MsgNotify
	{

		public class request : SprotoTypeBase
		{
			/// <summary>
			/// One more than the single list field below.
			/// </summary>
			static protected int max_field_count = 2;

			public request() : base(max_field_count)
			{

			}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field msgs
			private List<guild.MsgData> _msgs;
			public List<guild.MsgData> msgs
			{
				get
				{
					return _msgs;
				}
				set
				{
					has_field.set_field(0, true);
					_msgs = value;
				}
			}
			
			public bool HasMsgs
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
						
			
			
			protected override void decode()
			{
				int _n = -1;
				while((_n = deserialize.read_tag()) != -1)
				{
				   switch(_n)
				   {
				      case 1:
						// The full message list comes from one tag 1 value; any other tag is
						// skipped.
						msgs = deserialize.read_obj_list<guild.MsgData>();
						break;
				      default:
						deserialize.read_unknow_data();
						break;
				   }
				}
			}

			public override int encode(SprotoStream stream)
			{
			   serialize.open(stream);
	        	   if(has_field.has_field(0))
	        	   {
	        	       serialize.write_obj<guild.MsgData>(msgs, 1);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        // Messages print unlabelled, each followed by ';', as in {A;B;}.
	        	        foreach(var item in msgs)
	        	        {
	        	            _str_ += item.ToString() + ";";
	        	        }
				}
				_str_ += "}";
				return _str_;
			}

		};
	}

}
