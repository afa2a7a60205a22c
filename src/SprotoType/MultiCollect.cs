/*
 * Defines the MultiCollect request. It carries a list of town.CollectUnit under tag 1 and one
 * common.Checksum object under tag 2. Setters mark presence bits 0 and 1, and encode writes only
 * marked fields in tag order. The byte[] constructor decodes immediately, reading the list with
 * read_obj_list and the checksum with read_obj.
 */
using Sproto;
using System.Collections.Generic;
namespace SprotoType
{
	public class MultiCollect
	{

		public class request : SprotoTypeBase
		{
			/// <summary>
			/// One more than the two fields below.
			/// </summary>
			static protected int max_field_count = 3;

			public request() : base(max_field_count)
			{

			}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field units
			private List<town.CollectUnit> _units;
			public List<town.CollectUnit> units
			{
				get
				{
					return _units;
				}
				set
				{
					has_field.set_field(0, true);
					_units = value;
				}
			}
			
			public bool HasUnits
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
			#region Field checksum
			private common.Checksum _checksum;
			public common.Checksum checksum
			{
				get
				{
					return _checksum;
				}
				set
				{
					has_field.set_field(1, true);
					_checksum = value;
				}
			}
			
			public bool HasChecksum
			{
				get
				{
					return has_field.has_field(1);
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
						units = deserialize.read_obj_list<town.CollectUnit>();
						break;
					case 2:
						// Tag 2 holds a single nested common.Checksum object, unlike the list
						// under tag 1.
						checksum = deserialize.read_obj<common.Checksum>();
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
	        	       // The unit list is written with the generic write_obj, and the single
	        	       // checksum with the non-generic overload below.
	        	       serialize.write_obj<town.CollectUnit>(units, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       serialize.write_obj(checksum, 2);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        // Units print unlabelled, each followed by ';', before any checksum:
	        	        // entry.
	        	        foreach(var item in units)
	        	        {
	        	            _str_ += item.ToString() + ";";
	        	        }
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        _str_ += "checksum:" + checksum.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};
	}

}
