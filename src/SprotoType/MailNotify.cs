/*
 * Defines the MailNotify request, whose only field is a list of stat.Mail under tag 1 and presence
 * bit 0. Assigning the list marks it present, encode writes it only then, and the byte[]
 * constructor decodes it immediately.
 */
using Sproto;
using System.Collections.Generic;
namespace SprotoType
{
	public class MailNotify
	{

		public class request : SprotoTypeBase
		{
			static protected int max_field_count = 2;

			public request() : base(max_field_count)
			{

			}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field mails
			private List<stat.Mail> _mails;
			public List<stat.Mail> mails
			{
				get
				{
					return _mails;
				}
				set
				{
					has_field.set_field(0, true);
					_mails = value;
				}
			}
			
			public bool HasMails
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
						// Only tag 1 is known; the default branch skips every other tag.
						mails = deserialize.read_obj_list<stat.Mail>();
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
	        	       // Nothing but tag 1 is ever written, so a request with no list set encodes
	        	       // no fields.
	        	       serialize.write_obj<stat.Mail>(mails, 1);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        // A notify holding two mails prints as {M1;M2;}, where each part is that
	        	        // mail's own ToString.
	        	        foreach(var item in mails)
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
