namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    using System;   
    using Syrofen.Domain;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Domain.StormSewer.Library.DataLoaders;
    using Syrofen.Domain.StormSewer.Library;

    /// <summary>
    /// Tap node element.
    /// </summary>
    public class TapNode : NetworkNode, ITapNodeData , IComparable
    {
        #region Wrapped Properties

        /// <summary>
        /// Gets the reference reference link data.
        /// </summary>
        /// <value>
        /// The reference reference link data.
        /// </value>
        public ILinkData ReferenceLinkData { get; private set; }

        /// <summary>
        /// Gets the type of the tap connection.
        /// </summary>
        /// <value>
        /// The type of the tap connection.
        /// </value>
        public TapConnectionTypeEnum TapConnectionType { get; private set; }

        /// <summary>
        /// Gets the length from start node.
        /// </summary>
        /// <value>
        /// The length from start node.
        /// </value>
        public double LengthFromStartNode { get; private set; }

        /// <summary>
        /// Gets the reference conduit ID.
        /// </summary>
        /// <value>
        /// The reference conduit ID.
        /// </value>
        public int? ReferenceConduitID { get; private set; }
        
        /// <summary>
        /// Gets the delta between the connection invert elevation
        /// and ground.
        /// </summary>
        /// <value>
        /// The delta between the connection invert elevation
        /// and ground.
        /// </value>
        public double ConnectionDelta { get; private set; }

        /// <summary>
        /// Gets the elevation.
        /// </summary>
        /// <value>The elevation.</value>
        public double Elevation
        {
            get { return BottomElevation;}
         
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TapNode"/> class.
        /// </summary>
        /// <param name="tapID">The tap ID.</param>
        /// <param name="label">The label.</param>       
        /// <param name="conduitData">The conduit data.</param>
        /// <param name="connectionElevation">The connection elevation.</param>
        /// <param name="lengthFromStart">The length from start.</param>
        public TapNode(int tapID, string label, ILinkData conduitData,
            double connectionElevation, double
            lengthFromStart)
            : base(tapID, label, DomainElementType.TapNodeElementManager, default(int?))
        {         
            ReferenceLinkData = conduitData;            
            LengthFromStartNode = lengthFromStart;

            // Top and bottom are the same elevation, so the tap is modelled with no depth at the
            // connection point.
            BottomElevation = this.TopElevation = connectionElevation;

            // ReferenceConduitID stays null when no conduit data is given; ReferenceLinkData is
            // then null too.
            if (conduitData != null)
            {
                ReferenceConduitID = conduitData.ID;
            }
        }
        #endregion
       
        #region IComparable Members

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Negated so that sorting puts taps in descending distance from the start node,
            // farthest first. The cast throws if obj is not a TapNode and a null obj also throws.
            return -this.LengthFromStartNode.CompareTo(((TapNode)obj).LengthFromStartNode);
        }

        #endregion

        #region ITapNodeData Members

        /// <summary>
        /// Compute elevation for tap nodes.
        /// </summary>
        public void ComputeElevation()
        {
        }

        /// <summary>
        /// Compute link invert at pipe location.
        /// </summary>
        /// <returns></returns>
        public double ComputeLinkInvertAtPipeLocation()
        {
            // Calls the domain library's TapNode computation, not this class, passing this node as
            // the tap data.
            return Syrofen.Domain.StormSewer.Library.TapNode.TapNodeElevationComputater.ComputeLinkInvertAtTapLocation(this);
        }

        #endregion
    }
}
