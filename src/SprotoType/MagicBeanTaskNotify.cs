/*
 * Defines the MagicBeanTaskNotify request, which pairs an integer tid with a list of
 * stat.MagicBeanTask entries. tid uses presence bit 0 and wire tag 1; tasks uses bit 1 and tag 2.
 * Setters mark the bits, encode writes only marked fields in tag order, and the byte[] constructor
 * decodes at once.
 */
using Sproto;
using System.Collections.Generic;
namespace SprotoType
{
	public class MagicBeanTaskNotify
	{

		public class request : SprotoTypeBase
		{
			/// <summary>
			/// One more than the two fields declared below.
			/// </summary>
			static protected int max_field_count = 3;

			public request() : base(max_field_count)
			{

			}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field tid
			private long _tid;
			public long tid
			{
				get
				{
					return _tid;
				}
				set
				{
					has_field.set_field(0, true);
					_tid = value;
				}
			}
			
			public bool HasTid
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
			#region Field tasks
			private List<stat.MagicBeanTask> _tasks;
			public List<stat.MagicBeanTask> tasks
			{
				get
				{
					return _tasks;
				}
				set
				{
					// Storing the list marks bit 1 even if the list has no items, so encode still
					// writes tag 2.
					has_field.set_field(1, true);
					_tasks = value;
				}
			}
			
			public bool HasTasks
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
						tid = deserialize.read_integer();
						break;
					case 2:
						// A repeated tag 2 replaces the earlier list rather than extending it.
						tasks = deserialize.read_obj_list<stat.MagicBeanTask>();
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
	        	       serialize.write_integer(tid, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       // The task list goes out as one tag 2 value after tid.
	        	       serialize.write_obj<stat.MagicBeanTask>(tasks, 2);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        _str_ += "tid:" + tid.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        // Tasks print without a label, each followed by ';'.
	        	        foreach(var item in tasks)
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
