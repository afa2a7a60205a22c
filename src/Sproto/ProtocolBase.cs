/*
 * Abstract base in which each instance creates its own ProtocolFunctionDictionary at construction
 * and exposes it through the get-only Protocol property.
 */
namespace Sproto
{
    public abstract class ProtocolBase
    {
        protected ProtocolBase()
        {
        }
        private ProtocolFunctionDictionary _Protocol = new ProtocolFunctionDictionary();

        public ProtocolFunctionDictionary Protocol
        {
            get
            {
                return _Protocol;
            }
        }
    }
}
