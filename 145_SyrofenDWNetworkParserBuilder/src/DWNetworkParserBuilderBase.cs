/*
 * Defines the result codes and the shared base for builders that fill a dynamic-wave network
 * parser from a domain data set. CreateNetworkParser drives the work: it calls the subclass's
 * BuildVertexes, then BuildEdges, then asks the lazily created network to parse itself. Subclasses
 * read scenario data through the alternative helpers and the cached dictionaries. Each dictionary
 * is loaded on first access and then reused for the builder's lifetime, so later data changes are
 * not seen.
 */
using Syrofen.Calculations.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Collections;

namespace Syrofen.DWNetworkParserBuilder
{
    /// <summary>
    /// Members without explicit values take 0 to 4 in declaration order, so CorrectParsing is 0.
    /// The later members sit at 76000 and up, with gaps at 76003, 76004 and 76008.
    /// </summary>
    public enum ParsingResultTypeEnum
    {
        CorrectParsing,
        NoLinkOnlyOutfall,
        NoOutfallOrStorage,
        NoOutfallForSubnetwork,
        PumpConnectionNotSupported,
        // Members that 076's input creators and validation name.
        InvalidNode = 76000,
        InvalidNetworkLines = 76001,
        UnConnectedNetwork = 76002,
        NetworkBuildFailed = 76005,
        TooFewOutfalls = 76006,
        TooFewNodes = 76007,
        NetworkParseFailed = 76009,
        ParsingResultType_Parsing_Not_Even_Attempted = 76010,
        ParsingResultType_Parsing_Done_Successfully_With_Discovered_Isolated_Nodes = 76011,
        ParsingResultType_Topology_Generated_With_Errors = 76012,
        // The failure value 170's flow-monitoring distribution engine starts from before it parses.
        CriticalError = 76013
    }

    public abstract class DWNetworkParserBuilderBase
    {
        public abstract void BuildVertexes();

        public abstract void BuildEdges();

        /// <summary>
        /// Only stores the data set; nothing is read from it until a lazy property or helper is
        /// first used.
        /// </summary>
        public DWNetworkParserBuilderBase(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
        }

        /// <summary>
        /// Vertexes are built first because subclasses check edge end nodes against what
        /// BuildVertexes recorded. Only two results come back: CorrectParsing when ParseNetwork
        /// returns true, and NoOutfallForSubnetwork for any false, whatever the actual cause.
        /// </summary>
        public ParsingResultTypeEnum CreateNetworkParser(out IHFLDNetworkParser networkParser)
        {
            BuildVertexes();
            BuildEdges();

            // The cast succeeds only if the object FldNetwork creates also implements
            // IHFLDNetworkParser; otherwise an InvalidCastException is thrown. The caller receives
            // the same instance the builders filled.
            networkParser = (IHFLDNetworkParser)FldNetwork;
            if (networkParser.ParseNetwork()) 
                return ParsingResultTypeEnum.CorrectParsing;
            else
                return ParsingResultTypeEnum.NoOutfallForSubnetwork;
        }

        /// <summary>
        /// Looks up the active scenario on each call and returns the id of the alternative of the
        /// given type that this scenario uses.
        /// </summary>
        protected int GetAlternativeId(string alternativeTypeName)
        {
            return ((IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID)).AlternativeID(alternativeTypeName);
        }

        protected int GetAlternativeId(AlternativeType alternativeType)
        {
            return ((IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID)).AlternativeID((int)alternativeType);
        }

        /// <summary>
        /// Resolves a field bound to the active scenario's alternative of the named type, so values
        /// read through it reflect that scenario.
        /// </summary>
        protected IField GetAlternativeField(string fieldName, string alternativeTypeName, string domainElementTypeName)
        {
            return DomainDataSet.FieldManager.AlternativeField(fieldName, alternativeTypeName, domainElementTypeName, GetAlternativeId(alternativeTypeName));
        }

        protected IField GetAlternativeField(string fieldName, AlternativeType alternativeType, DomainElementType domainElementType)
        {
            return DomainDataSet.FieldManager.AlternativeField(fieldName, (int)alternativeType, (int)domainElementType, GetAlternativeId(alternativeType));
        }

        /// <summary>
        /// Created empty on first access. Subclasses add the ids of links whose end nodes are
        /// missing, so the ids can be read back after building.
        /// </summary>
        public HmIDCollection EdgesWithoutEndNodes
        {
            get
            {
                if (m_edgesWithoutEndNodes == null)
                    m_edgesWithoutEndNodes = new HmIDCollection();
                return m_edgesWithoutEndNodes;
            }
        }

        /// <summary>
        /// Maps node id to its active flag in the active topology alternative; read once and
        /// cached.
        /// </summary>
        protected IDictionary NodeIdIsActiveDic
        {
            get
            {
                if (m_nodeIdIsActiveDic == null)
                {
                    IField ff = GetAlternativeField("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.BaseNodeElementManager);
                    m_nodeIdIsActiveDic = ff.GetValues();
                }
                return m_nodeIdIsActiveDic;
            }
        }

        protected IDictionary LinkIdIsActiveDic
        {
            get
            {
                if (m_linkIdIsActiveDic == null)
                {
                    // Unlike the node flags, the link flags come straight from the base link
                    // element manager's field rather than through GetAlternativeField.
                    IField @field = DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                    m_linkIdIsActiveDic = @field.GetValues();
                }
                return m_linkIdIsActiveDic;
            }
        }

        /// <summary>
        /// Maps element id to its domain element type id, which subclasses use to classify nodes
        /// and links.
        /// </summary>
        protected IDictionary ElementIdElementTypeDic
        {
            get
            {
                if (m_idElementTypeDic == null)
                    m_idElementTypeDic = DomainDataSet.DomainElementTypeIDs();

                return m_idElementTypeDic;
            }
        }

        /// <summary>
        /// Created on first use and then kept, so every AddNode and AddEdge call from a subclass
        /// goes to the same network.
        /// </summary>
        protected IHFLDNetwork FldNetwork
        {
            get
            {
                if (m_fldNetwork == null)
                {
                    m_fldNetwork = new DWNetworkParser();
                }
                return m_fldNetwork;
            }
        }

        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        private IDomainDataSet m_domainDataSet;
        private IHFLDNetwork m_fldNetwork;
        private HmIDCollection m_edgesWithoutEndNodes;
        private IDictionary m_nodeIdIsActiveDic;
        private IDictionary m_linkIdIsActiveDic;
        private IDictionary m_idElementTypeDic;
    }
}
