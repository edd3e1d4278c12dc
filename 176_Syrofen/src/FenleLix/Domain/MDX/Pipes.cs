/*
 * Manager for pipes; GetNewElement supplies a fresh Pipe whenever the manager needs a new element.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class Pipes : ElementManager
    {
        public Pipes()
            : base("Pipes")
        {
        }

        protected override Element GetNewElement()
        {
            return new Pipe();
        }
    }
}
