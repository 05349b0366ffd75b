// Stand-in for the network library's NetObj (an object with named properties), written for this project
// from the callers in Helper.cs.
using System.Collections.Generic;

namespace MyNet
{
    public class NetObj
    {
        private Dictionary<string, Mars> m_Props = new Dictionary<string, Mars>();

        internal NetObj()
        {
        }

        internal void SetProp(string name, Mars value)
        {
            m_Props[name] = value;
        }

        /// <summary>
        /// Copies the property into value; false, with value untouched, when there is none.
        /// </summary>
        public bool QueryProp(string name, ref Mars value)
        {
            Mars stored;
            if (!m_Props.TryGetValue(name, out stored))
            {
                return false;
            }
            value = new Mars(stored);
            return true;
        }
    }
}
