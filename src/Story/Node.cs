/*
 * Holds an ordered list of story steps; Add appends, keeping insertion order.
 */
using System.Collections.Generic;

namespace Story
{
    public class Node
    {
        public List<NodeChild> mChilds = new List<NodeChild>();

        public Node()
        {
        }

        public void Add(NodeChild child)
        {
            mChilds.Add(child);
        }
    }
}
