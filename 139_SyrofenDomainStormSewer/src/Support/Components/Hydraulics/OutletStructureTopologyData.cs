/*
 * Holds the topology identifiers of one outlet structure: its pond outlet structure node,
 * composite outlet structure, a link with its element type, the pond, start and stop nodes, plus
 * two flags. The two shorter constructors chain to the full one, filling the link and pond with
 * -1, the type with Unknown and the node IDs with 0. Clone rebuilds an instance from the
 * properties through that same constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Domain.StormSewer.Support.Components.Hydraulics
{
    public class OutletStructureTopologyData : IOutletStructureTopologyData, ICloneable
    {
        #region Constructors

        /// <summary>
        /// Topology without a link: link and pond -1, type Unknown, start and stop node 0.
        /// </summary>
        public OutletStructureTopologyData(bool hasTopology, bool isCulvertOnly, int pondOutletStructureNodeId,
                                          int compositeOutletStructureId)
            : this(hasTopology, isCulvertOnly, pondOutletStructureNodeId, compositeOutletStructureId,
                  -1, DomainElementType.Unknown, -1, 0, 0)
        {
        }

        /// <summary>
        /// Same as the full constructor, with the start and stop node both 0.
        /// </summary>
        public OutletStructureTopologyData(bool hasTopology, bool isCulvertOnly, int pondOutletStructureNodeId,
                                   int compositeOutletStructureId, int aintLinkId, DomainElementType atypeDomainElement, 
                                   int aintPondId)
            : this(hasTopology, isCulvertOnly, pondOutletStructureNodeId, compositeOutletStructureId,
                  aintLinkId, atypeDomainElement, aintPondId, 0, 0)
        {
        }

        public OutletStructureTopologyData(bool hasTopology, bool isCulvertOnly, int pondOutletStructureNodeId,
                                    int compositeOutletStructureId, int aintLinkId,
                                    DomainElementType atypeDomainElement, int aintPondId, int aintStartNodeID, int aintStopNodeID)
        {
            // Stores every argument as given, with no range checks; -1 and Unknown act as the
            // no-link values that the shorter constructors pass.
            m_boolHasTopology = hasTopology;
            m_boolIsCulvertOnly = isCulvertOnly;
            m_intPondOutletStructureNodeId = pondOutletStructureNodeId;
            m_intCompositeOutletStructureId = compositeOutletStructureId;
            m_intLinkId = aintLinkId;
            m_typeDomainElement = atypeDomainElement;
            m_intPondId = aintPondId;
            m_intStartNodeID = aintStartNodeID;
            m_intStopNodeID = aintStopNodeID;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Copies only the values the constructor takes; OutletStructureData is not passed, so the
        /// clone's starts null. The result is typed as object per ICloneable, so callers cast it
        /// back.
        /// </summary>
        public object Clone()
        {
            var newOsData = new OutletStructureTopologyData(HasTopology, IsCulvertOnly, PondOutletStructureNodeId,
                                                            CompositeOutletStructureId, LinkId, LinkType, PondId, StartNodeID, StopNodeID);
            return newOsData;
        }

        #endregion Public Methods

        #region Private Variables

        private Boolean m_boolHasTopology;

        private int m_intPondOutletStructureNodeId;

        private int m_intCompositeOutletStructureId;

        /// <summary>
        /// The initializers here match the values that the shorter constructors pass in.
        /// </summary>
        private int m_intLinkId = -1;

        private DomainElementType m_typeDomainElement = DomainElementType.Unknown;

        private int m_intPondId = -1;

        private int m_intStartNodeID;

        private int m_intStopNodeID;

        private Boolean m_boolIsCulvertOnly;

        #endregion Private Variables

        #region Public Properties

        public Boolean HasTopology
        {
            get
            {
                return m_boolHasTopology;
            }
            set
            {
                m_boolHasTopology = value;
            }
        }

        public Boolean IsCulvertOnly
        {
            get
            {
                return m_boolIsCulvertOnly;
            }
            set
            {
                m_boolIsCulvertOnly = value;
            }
        }

        /// <summary>
        /// Read-only: the node ID can be set only through a constructor.
        /// </summary>
        public int PondOutletStructureNodeId
        {
            get
            {
                return m_intPondOutletStructureNodeId;
            }
        }

        public int CompositeOutletStructureId
        {
            get
            {
                return m_intCompositeOutletStructureId;
            }
            set
            {
                m_intCompositeOutletStructureId = value;
            }
        }

        public int LinkId
        {
            get
            {
                return m_intLinkId;
            }
            set
            {
                m_intLinkId = value;
            }
        }

        /// <summary>
        /// The element type of the link named by LinkId, given as atypeDomainElement in the
        /// constructor.
        /// </summary>
        public DomainElementType LinkType
        {
            get
            {
                return m_typeDomainElement;
            }
            set
            {
                m_typeDomainElement = value;
            }
        }

        public int PondId
        {
            get
            {
                return m_intPondId;
            }
            set
            {
                m_intPondId = value;
            }
        }

        public int StartNodeID
        {
            get
            {
                return m_intStartNodeID;
            }
            set
            {
                m_intStartNodeID = value;
            }
        }

        public int StopNodeID
        {
            get
            {
                return m_intStopNodeID;
            }
            set
            {
                m_intStopNodeID = value;
            }
        }

        /// <summary>
        /// Typed as object, so callers must cast it back to whatever they stored.
        /// </summary>
        public object OutletStructureData
        {
            get;
            set;
        }

        #endregion Public Properties
    }
}
