/*
 * A collection of Network elements: each new item the manager creates is a fresh Network.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class Networks : ElementManager
    {
        public Networks() : base("Networks"){}
        protected override Element GetNewElement()
        {
            return new Network();
        }
    }
}
