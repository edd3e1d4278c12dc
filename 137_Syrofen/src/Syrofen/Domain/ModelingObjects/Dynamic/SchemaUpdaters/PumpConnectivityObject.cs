namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    /// <summary>
    /// This could be a struct too, especially if moved to a private nested class (for updating).
    /// </summary>
    public class PumpConnectivityObject
    {
        /// <summary>
        /// Declaration of a NonID value for use when we arn't sure whether we are able to determine a preexisting model connection.  
        /// Note that if we assign a value of -1 to any entity, we should treat it as stand alone, i.e. no special processing required.
        /// </summary>
        public const int NON_ID = -1;

        /// <summary>
        /// The PumpID.
        /// </summary>
        private int _PumpID = -1;
        
        /// <summary>
        /// The incoming link ID.
        /// </summary>
        private int _IncomingLinkID = -1;

        /// <summary>
        /// The downstream link ID.
        /// </summary>
        private int _DownstreamLinkID = -1;
        
        /// <summary>
        /// The downstream node (defaults to -1).
        /// </summary>
        private int _DownstreamNodeID = -1;
        
        /// <summary>
        /// The incoming node ID (defaults to -1).
        /// </summary>
        private int _IncomingNodeID = -1;
        
        /// <summary>
        /// The old downstream link ID
        /// </summary>
        private int _OldDownstreamLinkID = -1;

        /// <summary>
        /// Creates the connectivity object for a pump and the downstream link it had before the update.
        /// </summary>
        /// <param name="pumpID">The pump ID.</param>
        /// <param name="oldDownstreamLinkID">The old downstream link ID.</param>
        public PumpConnectivityObject(int pumpID, int oldDownstreamLinkID)
        {
            // Only the pump and its old downstream link are known when the object is built. The
            // incoming and downstream link and node IDs stay at NON_ID until SetValue fills them.
            _PumpID = pumpID;
            _OldDownstreamLinkID = oldDownstreamLinkID;
        }

        /// <summary>
        /// A parameterized method to set an ID value for one of four, unspecified connection connection elements.
        /// </summary>
        /// <param name="pumpElementType">The type of element that we're setting the value for.</param>
        /// <param name="id">The identifier for the element in question</param>
        public void SetValue(PumpConnectivityElementEnum pumpElementType, int id)
        {
            // An enum value outside the five listed cases matches no branch, so the call changes
            // nothing and raises no error.
            switch (pumpElementType)
            {
                    case PumpConnectivityElementEnum.DownstreamLink:
                    _DownstreamLinkID = id;
                    break;

                    case PumpConnectivityElementEnum.DownstreamNode:
                    _DownstreamNodeID = id;
                    break;

                    case PumpConnectivityElementEnum.IncomingLink:
                    _IncomingLinkID = id;
                    break;

                    case PumpConnectivityElementEnum.IncomingNodeID:
                    _IncomingNodeID = id;
                    break;

                    // PumpID can be reassigned here after construction. The OldDownstreamLinkID
                    // has no setter, so it always keeps the value given to the constructor.
                    case PumpConnectivityElementEnum.PumpID:
                    _PumpID = id;
                    break;

            }
        }

        /// <summary>
        /// A parameterized method to get an ID value for one of four unspecified connection elements.
        /// </summary>
        /// <param name="pumpElementType">The target pump element that we want to retrieve an ID for.</param>
        /// <returns>An ID value for the relevant element.</returns>
        public int GetValue(PumpConnectivityElementEnum pumpElementType)
        {
            switch (pumpElementType)
            {
                case PumpConnectivityElementEnum.DownstreamLink:
                    return _DownstreamLinkID;

                case PumpConnectivityElementEnum.DownstreamNode:
                    return _DownstreamNodeID;

                case PumpConnectivityElementEnum.IncomingLink:
                    return _IncomingLinkID; 

                case PumpConnectivityElementEnum.IncomingNodeID:
                    return _IncomingNodeID;

                case PumpConnectivityElementEnum.PumpID:
                    return _PumpID;

                // This branch is reached only by an enum value outside the five declared members.
                // Returning NON_ID makes the caller treat that element as stand alone.
                default:
                    return NON_ID;

            }
        }

        /// <summary>
        /// Gets the incoming node ID.
        /// </summary>
        public int IncomingNodeID
        {
            get
            {
                return _IncomingNodeID;
            }
        }

        /// <summary>
        /// Gets the incoming link ID.
        /// </summary>
        public int IncomingLinkID
        {
            get
            {
                return _IncomingLinkID;
            }
        }

        /// <summary>
        /// Gets the downstream link ID
        /// </summary>
        public int DownstreamLinkID
        {
            get
            {
                return _DownstreamLinkID;
            }
        }

        /// <summary>
        /// Gets the downstream Node ID.
        /// </summary>
        public int DownstreamNodeID
        {
            get
            {
                return _DownstreamNodeID;
            }
        }

        /// <summary>
        /// Gets old downstream link ID.
        /// </summary>
        public int OldDownstreamLinkID
        {
            get
            {
                return _OldDownstreamLinkID;
            }
        }

        /// <summary>
        /// Gets the pump ID.
        /// </summary>
        public int PumpID
        {
            get
            {
                return _PumpID;
            }
        }

        /// <summary>
        /// An enumerated type to drive our data object interface.
        /// </summary>
        public enum PumpConnectivityElementEnum {
            /// <summary>
            /// GetValue and SetValue switch on these members by name and not by position, so
            /// reordering the members does not change their behaviour.
            /// </summary>
            IncomingNodeID,
            IncomingLink,
            DownstreamLink,
            DownstreamNode,
            PumpID
        }
    }
}
