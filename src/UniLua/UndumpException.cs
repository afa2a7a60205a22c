/*
 * Exception whose reason text is kept only in Why, not in Message.
 */
using System;

namespace UniLua
{
    internal class UndumpException : Exception
    {
        public string Why;

        public UndumpException(string why)
        {
            Why = why;
        }
    }
}
