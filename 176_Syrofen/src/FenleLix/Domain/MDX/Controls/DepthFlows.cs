/*
 * Manager of depth-flow rows; each new element it supplies is a DepthFlow named DepthFlow.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    public class DepthFlows : ElementManager
    {
        public DepthFlows(string name)
            : base(name)
        {
        }

        protected override Element GetNewElement()
        {
            return new DepthFlow("DepthFlow");
        }

    }
}
