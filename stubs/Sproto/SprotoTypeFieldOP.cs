// Stands in for the sproto runtime's SprotoTypeFieldOP: which fields of a message have been set.
namespace Sproto
{
    public class SprotoTypeFieldOP
    {
        private readonly bool[] fields;

        public SprotoTypeFieldOP(int max_field_count)
        {
            fields = new bool[max_field_count];
        }

        public bool has_field(int idx)
        {
            return fields[idx];
        }

        public void set_field(int idx, bool value)
        {
            fields[idx] = value;
        }
    }
}
