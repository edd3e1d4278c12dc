/*
 * Shared base for the network builders. It holds the data set, the network under construction and
 * collections of element IDs that could not be connected. CreateNetwork calls BuildVertexes and
 * then BuildEdges, which subclasses implement, and returns the network. Subclasses fill the
 * collections as they find problems.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
namespace Syrofen.NetworkBuilder
{
    using Syrofen.Network;
    
    public abstract class NetworkBuilderBase
    {
        protected HmiNetwork network;
        
        protected IDomainDataSet dataSet;
        
        protected HmIDCollection edgesWithoutEndNode;
        
        protected HmIDCollection edgesWithSameStartStopNode;
        
        protected HmIDCollection tapNodeWithoutReferencedElement;
        
        protected HmIDCollection tapNodesReferencePressurePipe;
        
        public NetworkBuilderBase(IDomainDataSet dataSet)
        {
            this.dataSet = dataSet;
        }
        
        public virtual HmiNetwork CreateNetworkForProfiling()
        {
            return this.CreateNetwork();
        }
        
        /// <summary>
        /// Vertices come first, because edge building in the subclasses checks link ends against
        /// the vertices already added.
        /// </summary>
        public virtual HmiNetwork CreateNetwork()
        {
            this.BuildVertexes();
            this.BuildEdges();
            return this.Network;
        }
        
        public abstract void BuildVertexes();
        
        public abstract void BuildEdges();
        
        public HmIDCollection EdgesWithoutEndNode
        {
            get
            {
                return this.edgesWithoutEndNode;
            }
        }
        
        public HmIDCollection EdgesWithSameStartStopNode
        {
            get
            {
                return this.edgesWithSameStartStopNode;
            }
        }
        
        /// <summary>
        /// This is the only problem collection created on first read. The others stay null until a
        /// subclass records an entry, so callers must handle null.
        /// </summary>
        public HmIDCollection TapNodeWithoutReferencedElement
        {
            get
            {
                if ((this.tapNodeWithoutReferencedElement == null)) {
                    this.tapNodeWithoutReferencedElement = new HmIDCollection();
                }
                return this.tapNodeWithoutReferencedElement;
            }
        }
        
        public HmIDCollection TapNodesReferencePressurePipe
        {
            get
            {
                return this.tapNodesReferencePressurePipe;
            }
        }
        
        /// <summary>
        /// Creates a plain HmiNetwork if no subclass has set network. A subclass that needs its own
        /// network type must assign it before this property is first read.
        /// </summary>
        protected HmiNetwork Network
        {
            get
            {
                if ((this.network == null)) {
                    this.network = new HmiNetwork();
                }
                return this.network;
            }
        }
        
        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return this.dataSet;
            }
        }
    }
}
