/*
 * A depth-flow control: it keeps the six shared ControlStructureBase attributes and adds one
 * child, a DepthFlows manager named DepthFlows that yields DepthFlow rows.
 */
using Syrofen.FenleLix.Domain.Xml;


namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    public class ControlDepthFlow : ControlStructureBase
    {
        #region Constants

        public const string DEPTHFLOWS = "DepthFlows";

        #endregion
        
        public ControlDepthFlow(string name)
            : base(name)
        { }

        protected override void InitializeChildElements()
        {
            AddChildElement(new DepthFlows(DEPTHFLOWS));
            
        }
    }
}
