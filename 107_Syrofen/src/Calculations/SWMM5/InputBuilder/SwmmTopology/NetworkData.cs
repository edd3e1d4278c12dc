/*
 * Builds an in-memory graph of nodes and links and checks that every node is connected. NetworkMap
 * stores nodes and links by ID. Nodes must be added before any link that refers to them, because
 * AddLink looks up both ends at that moment and attaches the link only to the nodes it finds. A
 * node may name a target node by ID; it resolves that target through the NetworkMap of the shared
 * SwmmDataHelper instance and reports the target's label in place of its own. Validation is
 * sticky: once an element fails, it stays invalid.
 */
using Syrofen.Domain;
using Syrofen.SwmmInputBuilder;
using System.Collections.Generic;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    /// <summary>
    /// Equality and hash code depend on ID alone, so elements of different types that share an ID
    /// compare equal.
    /// </summary>
    public abstract class NetworkElement
    {
        private DomainElementType _DomType;
        private int _ID;

        protected abstract bool IsValidImpl();

        /// <summary>
        /// Starts true and can only go from true to false, because Validate stops calling
        /// IsValidImpl once it is false.
        /// </summary>
        bool _IsValid = true;

        public NetworkElement(int elementID, DomainElementType domType)
        {
            _DomType = domType;
            _ID = elementID;
        }

        /// <summary>
        /// After the first failure this returns the cached false without checking again, so a node
        /// that gains links later still reports invalid.
        /// </summary>
        public bool Validate()
        {
            if (_IsValid)
            {
                _IsValid = IsValidImpl();
            }

            return _IsValid;
        }

        public virtual int ID
        {
            get
            {
                return _ID;
            }
        }

        public string Label { get; set; }

        public virtual DomainElementType DomType
        {
            get
            {
                return _DomType;
            }
        }

        public override bool Equals(object obj)
        {
            NetworkElement element = obj as NetworkElement;
            if (element == null)
                return false;

            return ID == element.ID;
        }

        public override int GetHashCode()
        {
            return _ID.GetHashCode(); 
        }

        public override string ToString()
        {
            // The text is the type followed by the ID, for example "ConduitElementManager: 17".
            return string.Format("{0}: {1}", _DomType.ToString(), this.ID);
        }
    }

    public class NetworkLink : NetworkElement
    {
        private NetworkNode _StartNode;
        private NetworkNode _StopNode;

        /// <summary>
        /// Either node may be null when the map held no node with that ID at the time the link was
        /// added.
        /// </summary>
        public NetworkLink(int elementID, DomainElementType domType, NetworkNode startNode, NetworkNode stopNode)
            :base(elementID, domType) 
        {
            _StartNode = startNode;
            _StopNode = stopNode;
        }

        /// <summary>
        /// Links always pass; only node validity depends on connections.
        /// </summary>
        protected override bool IsValidImpl()
        {
            return true;
        }

        public NetworkNode StartNode
        {
            get { return _StartNode; }
        }

        public NetworkNode StopNode
        {
            get { return _StopNode; }
        }
    }

    public class NetworkMap
    {
        private Dictionary<int, NetworkNode> _NodeMap = new Dictionary<int, NetworkNode>();
        private Dictionary<int, NetworkLink> _LinkMap = new Dictionary<int, NetworkLink>();

        public void AddNode(NetworkNode node)
        {
            // Indexer assignment replaces any node already stored under the same ID; links
            // attached to the old node stay with it.
            _NodeMap[node.ID] = node;
        }

        /// <summary>
        /// An unknown start or stop ID leaves that end null and the link unattached there.
        /// Dictionary.Add throws ArgumentException on a repeated link ID.
        /// </summary>
        public void AddLink(int elementID, DomainElementType domType, int startID, int stopID)
        {
            var startNode = GetNodeIfExists(startID);
            var stopNode = GetNodeIfExists(stopID);

            NetworkLink link = new NetworkLink(elementID, domType, startNode, stopNode);

            if(startNode != null)
               startNode.AddOutgoingLink(link);
            if(stopNode != null)
               stopNode.AddIncomingLink(link);

            _LinkMap.Add(link.ID, link);
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public NetworkLink GetLinkIfExists(int linkID)
        {
            NetworkLink link;
            if (_LinkMap.TryGetValue(linkID, out link))
            {
                return link;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null for an unknown ID; AddLink depends on this for ends that are missing.
        /// </summary>
        public NetworkNode GetNodeIfExists(int nodeID)
        {
            NetworkNode node;
            if (_NodeMap.TryGetValue(nodeID, out node))
            {
                return node;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Checks only nodes, and each result stays in that node's cached flag rather than being
        /// returned here.
        /// </summary>
        public void ValidateTopology()
        {
            var nodes = _NodeMap.Values;
            foreach (var node in nodes)
            {
                node.Validate();
            }
        }

    }

   public class NetworkNode : NetworkElement
   {
      private List<NetworkLink> _IncomingLinks = new List<NetworkLink>();
      private List<NetworkLink> _OutgoingLinks = new List<NetworkLink>();

      /// <summary>
      /// When targetNodeID is given, this node stands in for that other node, and GetElementLabel
      /// reports the target's label.
      /// </summary>
      public NetworkNode(int elementID, string connectingLabel, DomainElementType domType, int? targetNodeID = null)
         : base(elementID, domType)
      {
         Label = connectingLabel;
         TargetNodeID = targetNodeID;
      }

      /// <summary>
      /// Follows targets recursively. For example, if A targets B and B has no target, A returns
      /// B's Label. Every target ID in the chain must exist in the shared map.
      /// </summary>
      public string GetElementLabel()
      {
         if (HasATarget)
            return GetTargetNode().GetElementLabel();
         else
            return Label; 
      }

      private int? TargetNodeID { get; set; }

      public bool HasATarget
      {
         get
         {
            return TargetNodeID.HasValue;
         }
      }


      /// <summary>
      /// Looks in the shared SwmmDataHelper map, not in whichever NetworkMap this node was added
      /// to; returns null when there is no target or the ID is unknown.
      /// </summary>
      public NetworkNode GetTargetNode()
      {
         if (TargetNodeID.HasValue)
         {
            return SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists(TargetNodeID.Value);
         }
         return null;
      }


      /// <summary>
      /// Top minus bottom elevation: 105.5 and 100.0 give 5.5, and the result is negative if the
      /// top lies below the bottom.
      /// </summary>
      public double MaxDepth
      {
         get
         {
            double val = TopElevation - BottomElevation;
            return val;
         }
      }


      public double BottomElevation { get; set; }
      public double TopElevation { get; set; }

      /// <summary>
      /// A node with no incoming and no outgoing link fails.
      /// </summary>
      protected override bool IsValidImpl()
      {
         if (this.AdjacentLinkCount == 0)
         {
            return false;
         }

         return true;
      }

      protected int AdjacentLinkCount
      {
         get
         {
            return _IncomingLinks.Count + _OutgoingLinks.Count;
         }
      }

      public void AddIncomingLink(NetworkLink link)
      {
         _IncomingLinks.Add(link);
      }

      public void AddOutgoingLink(NetworkLink link)
      {
         _OutgoingLinks.Add(link);
      }

    }

    /// <summary>
    /// Created without a target, so its label is always its own.
    /// </summary>
    public class NetworkPropertyConnection : NetworkNode
    {
        public NetworkPropertyConnection(int elementID, string label)
           : base(elementID, label, DomainElementType.PropertyConnectionElementManager)
        {
        }

        protected override bool IsValidImpl()
        {
            return base.IsValidImpl();
        }
    }
}
