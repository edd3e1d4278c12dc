/*
 * Computes the flow leaving a pond at one time step, or at every step, from dynamic simulation
 * output. It first gathers the pond outlet structures, headwalls and outfalls tied to the pond ID
 * through an upstream-pond or boundary-element field. For each of these it picks one active, valid
 * link, or failing that a virtual link leading to a pump station. It then sums the flows that head
 * away from the pond. Both Solve overloads bind the scenario's alternatives first, then the
 * fields, then resolve the links, because each step reads state the previous step set. The
 * resolved link sets are cached per scenario and pond pair.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Support
{
	public class CalculatedPondOutflowResult
	{
		/// <summary>
		/// The same data set, cast so topology searches for incoming and outgoing links can run
		/// against it.
		/// </summary>
		private IDomainDataSetSearch m_Searcher;

		private IDomainDataSet m_domainDataSet;

		/// <summary>
		/// Supplies link, gutter, node and pump results and validity checks; each Solve call
		/// replaces it with the reader passed in.
		/// </summary>
		private DWOutputReader m_outReader;

		/// <summary>
		/// These four fields are bound to specific alternative IDs, so InitializeFields must
		/// rebuild them after the scenario's alternatives change.
		/// </summary>
		private IField m_HeadwallUpstreamPondField;

		private IField m_UpstreamPondField;

		private IField m_BoundaryOutfallField;

		private IField m_HeadwallBoundaryOutfallField;

		private IDomainElementManager m_PondOutletStructureManager;

		private IDomainElementManager m_HeadwallManager;

		private IDomainElementManager m_OutfallManager;

		/// <summary>
		/// Alternative IDs of the current scenario; they stay zero until InitalizeAlternativeIDs
		/// runs.
		/// </summary>
		private int m_intPhysAltID;

		private int m_intBoundaryAltID;

		private int m_intTopAltID;

		/// <summary>
		/// Handle of one cached field that is retargeted to each link's element type before it is
		/// read.
		/// </summary>
		private readonly int IS_LINK_ACTIVE_ID;

		/// <summary>
		/// Cache tables keyed by the scenario and pond pair, each holding the link or pump ID list
		/// found for that pair.
		/// </summary>
		private Hashtable m_IncomingConnectedLinks;

		private Hashtable m_OutgoingConnectedLinks;

		private Hashtable m_virtualLinkConnectedPumps;

		private FieldCache m_FieldCache;

		/// <summary>
		/// Link types passed to the topology searcher to limit which candidate links are returned
		/// at a structure.
		/// </summary>
		private HmIDCollection m_DownstreamLinkTypes = new HmIDCollection();

		/// <summary>
		/// Current cache key. It starts as (0, 0) and is replaced by a new Pair, not mutated, so
		/// keys already stored in the tables never change.
		/// </summary>
		private Pair m_Pair = new Pair(0, 0);

		/// <summary>
		/// Created on first access, so the cache tables exist only once GetBoundingLinks is used.
		/// </summary>
		private Hashtable IncomingConnectedLinks
		{
			get
			{
				if (m_IncomingConnectedLinks == null)
				{
					m_IncomingConnectedLinks = new Hashtable();
				}
				return m_IncomingConnectedLinks;
			}
		}

		private Hashtable OutgoingConnectedLinks
		{
			get
			{
				if (m_OutgoingConnectedLinks == null)
				{
					m_OutgoingConnectedLinks = new Hashtable();
				}
				return m_OutgoingConnectedLinks;
			}
		}

		private Hashtable VirtualLinkConnectedPumps
		{
			get
			{
				if (m_virtualLinkConnectedPumps == null)
				{
					m_virtualLinkConnectedPumps = new Hashtable();
				}
				return m_virtualLinkConnectedPumps;
			}
		}

		/// <summary>
		/// Write-only; both Solve overloads overwrite this reader with their own argument.
		/// </summary>
		public DWOutputReader DWOutReader
		{
			set
			{
				m_outReader = value;
			}
		}

		public CalculatedPondOutflowResult(IDomainDataSet dataSet)
		{
			m_domainDataSet = dataSet;
			// Registers the is-active field once under the conduit element type; FindActiveLink
			// and FindPumpConnectedVirtualLink switch its domain type per link.
			m_FieldCache = new FieldCache(dataSet.FieldManager);
			// The cast throws if the data set does not also implement the search interface.
			m_Searcher = (IDomainDataSetSearch)dataSet;
			m_PondOutletStructureManager = dataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
			m_HeadwallManager = dataSet.DomainElementManager((int)DomainElementType.Headwall);
			m_OutfallManager = dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
			m_DownstreamLinkTypes.Add(3);
			m_DownstreamLinkTypes.Add(4);

			IS_LINK_ACTIVE_ID = m_FieldCache.AddField("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.ConduitElementManager);
		}

		/// <summary>
		/// Returns the total outflow at one time index. On the first call for a scenario and pond
		/// pair it resolves the links; later calls reuse the cached lists.
		/// </summary>
		public double Solve(int elementID, int scenarioID, int timeIndex, DWOutputReader outputReader)
		{
            m_outReader = outputReader;
            InitalizeAlternativeIDs(scenarioID);
			InitializeFields();
			HmIDCollection incomingLinks;
			HmIDCollection outgoingLinks;
			HmIDCollection virtualLinkConnectedPumps;
			GetBoundingLinks(elementID, scenarioID, out incomingLinks, out outgoingLinks, out virtualLinkConnectedPumps);
			double result = SolveForFlow(elementID, incomingLinks, outgoingLinks, virtualLinkConnectedPumps, timeIndex, outputReader);
			return result;
		}
		
		/// <summary>
		/// Returns one outflow value per time step, using the same link resolution as the
		/// single-step overload.
		/// </summary>
		public double[] Solve(Int32 elementID, Int32 scenarioID, DWOutputReader outputReader ) {
			
			m_outReader = outputReader;
			InitalizeAlternativeIDs( scenarioID );
			InitializeFields();
			HmIDCollection incomingLinks;
			HmIDCollection outgoingLinks;
            HmIDCollection virtualLinkConnectedPumps;

            GetBoundingLinks(elementID, scenarioID, out incomingLinks, out outgoingLinks, out virtualLinkConnectedPumps);

			return SolveForFlows(elementID, incomingLinks, outgoingLinks, virtualLinkConnectedPumps, outputReader);
		}

		private double SolveForFlow(int pondID, HmIDCollection incomingLinks, HmIDCollection outgoingLinks, HmIDCollection virtualLinkConnectedPumps, int timeIndex, DWOutputReader outputReader)
		{
			// Starts at zero, so a pond with no resolved links or pumps yields 0.0.
			double oflow = 0.0;
			
			//incoming
			for (int i = 0; i < incomingLinks.Count; i++)
			{
				int id = incomingLinks[i];
                // Gutters are read through the gutter result set, as SolveForFlows reads them.
                // A negative flow at the end section of a link entering the outlet node means the
                // water runs back, away from the pond side, so it is counted as outflow with its
                // sign flipped. For example, -2.5 adds 2.5.
                double dFlow;
                if (m_domainDataSet.DomainElementTypeID(id) != (int)DomainElementType.GutterLinkElementManager)
                    dFlow = m_outReader.LinkResults.GetDoubleLinkResult(timeIndex, id, SectionResultFields.Flow, SectionPositions.EndSection);
                else
                    dFlow = m_outReader.LinkResults.GetDoubleGutterResult(timeIndex, id, GutterResultFields.Flow);
				if (dFlow < 0)
				{
					oflow += -dFlow;
				}
			}

			//outgoing
			for (int i = 0; i < outgoingLinks.Count; i++)
			{
				int id = outgoingLinks[i];
                double dFlow;
                if (m_domainDataSet.DomainElementTypeID(id) != (int)DomainElementType.GutterLinkElementManager)
                    dFlow = m_outReader.LinkResults.GetDoubleLinkResult(timeIndex, id, SectionResultFields.Flow, SectionPositions.StartSection);
                else
                    dFlow = m_outReader.LinkResults.GetDoubleGutterResult(timeIndex, id, GutterResultFields.Flow);
				// Only positive start-section flow on a link leaving the outlet node counts. For
				// example, outgoing flows of 3.0 and -1.0 add 3.0, and reverse flow back toward
				// the pond is ignored.
				if (dFlow > 0)
					oflow += dFlow;
			}

            // virtual conduit pumps
			for (int i = 0; i < virtualLinkConnectedPumps.Count; i++) {
				int pumpId	= virtualLinkConnectedPumps[i];
				double flow	= m_outReader.NodeResults.GetDoublePumpResult(timeIndex, pumpId , PumpResultFields.Flow );
				// Pump flow is counted by magnitude whatever its sign. A pump reading of -4.0 adds
				// 4.0.
				oflow += System.Math.Abs(flow);
			}			
			return oflow;
		}

		/// <summary>
		/// Same rule as SolveForFlow, applied over every time step at once. Gutter links are read
		/// from gutter results, as there.
		/// </summary>
		private double[] SolveForFlows(int pondID, HmIDCollection incomingLinks, HmIDCollection outgoingLinks, HmIDCollection virtualLinkConnectedPumps, DWOutputReader outputReader)
		{
			// The array is sized from the reader footer. Each result series is added index by
			// index over its own length, so a shorter series leaves the later steps untouched.
			double[] oflow = new double[outputReader.Footer.NumberOfTimeSteps];
			for (int i = 0; i < incomingLinks.Count; i++)
			{
				int id = incomingLinks[i];
                DomainElementType test = (DomainElementType)m_domainDataSet.DomainElementTypeID(id);
				double[] dFlow;

		        if (test != DomainElementType.GutterLinkElementManager)
		            dFlow = m_outReader.LinkResults.GetDoubleLinkResultOverTime(id, SectionResultFields.Flow, SectionPositions.EndSection);
		        else
		            dFlow = m_outReader.LinkResults.GetDoubleGutterResultOverTime(id, GutterResultFields.Flow);

		        for (int j = 0; j < dFlow.Length; j++)
				{
					double zz = dFlow[j];
					if (zz < 0)
					{
						// A negative end-section flow on an incoming link is added as a positive
						// value, matching the single-step rule.
						oflow[j] += -zz;
					}
				}
			}

			for (int i = 0; i < outgoingLinks.Count; i++)
			{
				int id = outgoingLinks[i];
				double[] dFlow;
                DomainElementType test = (DomainElementType)m_domainDataSet.DomainElementTypeID(id);
                if (test != DomainElementType.GutterLinkElementManager)
                    dFlow = m_outReader.LinkResults.GetDoubleLinkResultOverTime(id, SectionResultFields.Flow, SectionPositions.StartSection);
                else
                    dFlow = m_outReader.LinkResults.GetDoubleGutterResultOverTime(id, GutterResultFields.Flow);
                
                for (int j = 0; j < dFlow.Length; j++)
				{
					double ff = dFlow[j];
					if (ff > 0)
						oflow[j] += ff;
				}
			}

			for (int i = 0; i < virtualLinkConnectedPumps.Count; i++) {
				int pumpId			= virtualLinkConnectedPumps[i];
				double[] dFlow		= m_outReader.NodeResults.GetDoublePumpResultOverTime( pumpId , PumpResultFields.Flow );
				// Pump series are summed by absolute value at each step, as in SolveForFlow.
				for (int j = 0; j < dFlow.Length; j++) {
					double flow		= dFlow[j];
					oflow[j]		+= System.Math.Abs( flow );
				}
			}

			return oflow;
		}

        /// <summary>
        /// Must run before InitializeFields and GetBoundingLinks. The physical and boundary IDs
        /// bind the fields, the topology ID drives link searches, and the field cache alternatives
        /// decide which active-topology values are read.
        /// </summary>
        public void InitalizeAlternativeIDs(int scenarioID)
        {
            IScenario scenario = (IScenario)m_domainDataSet.ScenarioManager.Element(scenarioID);
            m_intPhysAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
            m_intTopAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            m_intBoundaryAltID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
            m_FieldCache.SetCurrentAlternativeID(AlternativeType.PhysicalAlternative, m_intPhysAltID);
            m_FieldCache.SetCurrentAlternativeID(AlternativeType.HMIActiveTopologyAlternative, scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative));
            m_FieldCache.SetCurrentAlternativeID(AlternativeType.BoundaryConditionAlternative, m_intBoundaryAltID);

        }

		/// <summary>
		/// Both pond outlet structures and headwalls carry an upstream-pond field, and both
		/// outfalls and headwalls carry a boundary element field. Headwalls are therefore queried
		/// under both relations.
		/// </summary>
		public void InitializeFields()
		{
			//Initialize fields
			m_UpstreamPondField = m_domainDataSet.FieldManager.AlternativeField("Physical_UpstreamPondID", (int)AlternativeType.PhysicalAlternative, 8, m_intPhysAltID);
			m_HeadwallUpstreamPondField = m_domainDataSet.FieldManager.AlternativeField("Physical_UpstreamPondID", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.Headwall, m_intPhysAltID);
			m_BoundaryOutfallField = m_domainDataSet.FieldManager.AlternativeField("BoundaryElementType_ElementID", (int)AlternativeType.BoundaryConditionAlternative, 5, m_intBoundaryAltID);
			m_HeadwallBoundaryOutfallField = m_domainDataSet.FieldManager.AlternativeField("BoundaryElementType_ElementID", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.Headwall, m_intBoundaryAltID);
		}

		public void GetBoundingLinks(int pondID, int scenarioID, out HmIDCollection incomingLinks, out HmIDCollection outgoingLinks, out HmIDCollection virtualLinkConnectedPumps )
		{

			// A new Pair is built only when the scenario or pond changes; otherwise the existing
			// key object is reused for the lookup.
			if( (int)this.m_Pair.First != scenarioID || (int)this.m_Pair.Second != pondID ) {
				m_Pair = new Pair( scenarioID, pondID );
			}

			// check to see if we have already done these calculations, if so use this already calculated values
			if( IncomingConnectedLinks.Contains( m_Pair ) ) {
				incomingLinks = (HmIDCollection)IncomingConnectedLinks[ m_Pair ];
				outgoingLinks = (HmIDCollection)OutgoingConnectedLinks[ m_Pair ];
				virtualLinkConnectedPumps = (HmIDCollection)VirtualLinkConnectedPumps[ m_Pair ];
				return;
			}

			//First go get the pond outlet structures
			HmIDCollection bondingOutletStructures = GetBoundingOutlets(pondID);
			
			incomingLinks = new HmIDCollection();
			outgoingLinks = new HmIDCollection();
			virtualLinkConnectedPumps = new HmIDCollection();

			HmIDCollection incomingLinkCandidates = null;
			HmIDCollection outgoingLinkCandidates = null;
			
			int activeLinkId;
			// For each structure, an active outgoing link is preferred. An incoming link is
			// searched only when no outgoing one qualifies, so each structure adds at most one
			// link.
			for( int i = 0; i < bondingOutletStructures.Count; i++ ) {
				int outletNodeId = bondingOutletStructures[i];

				outgoingLinkCandidates = m_Searcher.GetOutcomingLinkIDsFromNode( outletNodeId , m_intTopAltID , m_DownstreamLinkTypes );
				if( FindActiveLink( outgoingLinkCandidates , scenarioID , out activeLinkId ) ) {
					outgoingLinks.Add( activeLinkId );
				} else {
					incomingLinkCandidates = m_Searcher.GetIncomingLinkIDsToNode( outletNodeId , m_intTopAltID , m_DownstreamLinkTypes );
					if( FindActiveLink( incomingLinkCandidates , scenarioID , out activeLinkId ) ) {
						incomingLinks.Add( activeLinkId );
					}
				}

				// This is reached only when neither search found a link, because the else branch
				// reassigns activeLinkId. In that case incomingLinkCandidates was refreshed for
				// this structure. Incoming candidates are tried for a pump before outgoing ones.
				if( activeLinkId == -1 ) {
					int pumpConnectedVirtualLinkId = -1;
					if(  incomingLinkCandidates != null && FindPumpConnectedVirtualLink( outletNodeId , incomingLinkCandidates , scenarioID , out pumpConnectedVirtualLinkId ) ) {
						virtualLinkConnectedPumps.Add( pumpConnectedVirtualLinkId );
					} else if( outgoingLinkCandidates != null && FindPumpConnectedVirtualLink( outletNodeId , outgoingLinkCandidates , scenarioID, out pumpConnectedVirtualLinkId ) ) {
						virtualLinkConnectedPumps.Add( pumpConnectedVirtualLinkId );							
					}
				}
			}

			// Save the computed results so we don't have to do this over and over for each time step.
			IncomingConnectedLinks[ m_Pair ] = incomingLinks;
			OutgoingConnectedLinks[ m_Pair ] = outgoingLinks;
			VirtualLinkConnectedPumps[ m_Pair ] = virtualLinkConnectedPumps;
			
		}

		/// <summary>
		/// Returns the first link in collection order that is both flagged active in the active
		/// topology and valid in the output reader. Links that fail either test are skipped, and
		/// activeLinkID stays -1 when none qualifies.
		/// </summary>
		private bool FindActiveLink( HmIDCollection linkIDs, int scenarioID, out int activeLinkID ) {
			activeLinkID = -1;

			for (int i = 0; i < linkIDs.Count; i++)
			{
				int result = linkIDs[i];
                DomainElementType type = (DomainElementType)m_domainDataSet.DomainElementTypeID(result);
                // The single cached field is retargeted to this link's element type before its
                // value is read.
                m_FieldCache.ChangeFieldDomainType(IS_LINK_ACTIVE_ID, type);
				bool isActive = (bool)m_FieldCache[IS_LINK_ACTIVE_ID].GetValue(result);
				if( !isActive ) {
					continue;
				}

				if( !m_outReader.IsLinkValid( result ) ) {
					continue;
				}
				activeLinkID = result;
				break;
			}
			return activeLinkID >= 0;
		}

		/// <summary>
		/// Looks at active conduits with shape code 11 and channels flagged virtual, and takes the
		/// node at the far end from nodeId. For example, a link running from outlet 10 to node 20
		/// yields 20. The first such node that is a pump station becomes pumpId.
		/// </summary>
		private bool FindPumpConnectedVirtualLink( int nodeId, HmIDCollection linkIDs, int scenarioID, out int pumpId ) {
			pumpId = -1;

			//loop over all links
			for( int j = 0; j < linkIDs.Count; j++ ) {
				int id					= linkIDs[j];
				DomainElementType type	= (DomainElementType)m_domainDataSet.DomainElementTypeID(id);
				m_FieldCache.ChangeFieldDomainType(IS_LINK_ACTIVE_ID, type);
				bool isActive			= (bool)m_FieldCache[IS_LINK_ACTIVE_ID].GetValue( id );
				if( !isActive ) {
					continue;
				}
				
				if( type == DomainElementType.ConduitElementManager ) {
					// check if this is a virtual link
					IField conduitShape		= m_domainDataSet.FieldManager.DomainElementField("ConduitShape", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);

					if( (int)conduitShape.GetValue( id ) == 11 ) {
						IField startNode	= m_domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
						int virtualNodeID	= (int)startNode.GetValue( id );
						// If the start node is the structure itself, the stop node is the far end
						// instead.
						if( virtualNodeID == nodeId ) {
							IField endNode	= m_domainDataSet.FieldManager.DomainElementField( "HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager );
							virtualNodeID	= (int)endNode.GetValue( id );
						}

						// at this point, check to see if the virtual node is actually a pump station node
						if( m_domainDataSet.DomainElementTypeID( virtualNodeID ) == (int)DomainElementType.PumpStationElementManager ) {
							pumpId			= virtualNodeID;
							break;
						}
					}
				} else if( type == DomainElementType.ChannelElementManager ) {
					// check if this is a virtual link
					IField isVirtual		= m_domainDataSet.FieldManager.DomainElementField("Physical_IsVirtual", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ChannelElementManager );

					if( (bool) isVirtual.GetValue( id ) ) {
						IField startNode	= m_domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ChannelElementManager );
						int virtualNodeID	= (int)startNode.GetValue( id );
						
						if( virtualNodeID == nodeId ) {
							IField endNode	= m_domainDataSet.FieldManager.DomainElementField( "HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ChannelElementManager );
							virtualNodeID	= (int)endNode.GetValue( id );
						}

						// at this point, check to see if the virtual node is actually a pump station node
						if( m_domainDataSet.DomainElementTypeID( virtualNodeID ) == (int)DomainElementType.PumpStationElementManager ) {
							pumpId			= virtualNodeID;
							break;
						}
					}
				}
			}

			// A pump found in the model but missing from the output results is rejected, so its
			// flow is never read.
			if( pumpId < 0 || !m_outReader.IsNodeValid( pumpId ) ) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Runs four filtered selections, one per element and field pairing, and copies their IDs
		/// into a single list. The order is pond outlet structures, then headwalls by upstream
		/// pond, then outfalls, then headwalls by boundary element.
		/// </summary>
		private HmIDCollection GetBoundingOutlets(int pondID)
		{
			FilterContextCollection filter = new FilterContextCollection();
			filter.Add(m_UpstreamPondField, ComparisonOperator.EqualTo, pondID);
			
			FilterContextCollection filterForHeadwall = new FilterContextCollection();
			filterForHeadwall.Add(m_HeadwallUpstreamPondField, ComparisonOperator.EqualTo, pondID);
			
			SortContextCollection sorter = new SortContextCollection();
			
			IHmIDDelayedCollection pondOutletStructure = m_PondOutletStructureManager.SelectElementIDs(sorter, filter);
			IHmIDDelayedCollection pondOutletStructureHeadWall = m_HeadwallManager.SelectElementIDs(sorter, filterForHeadwall);

            FilterContextCollection filter2 = new FilterContextCollection();
            filter2.Add(m_BoundaryOutfallField, ComparisonOperator.EqualTo, pondID);
            IHmIDDelayedCollection outfallStructure = m_OutfallManager.SelectElementIDs(sorter, filter2);

            FilterContextCollection filter2HeadWall = new FilterContextCollection();
            filter2HeadWall.Add(m_HeadwallBoundaryOutfallField, ComparisonOperator.EqualTo, pondID);
            IHmIDDelayedCollection outfallStructureHeadWall = m_HeadwallManager.SelectElementIDs(sorter, filter2HeadWall);

            // The capacity is presized to the total count of all four selections.
            HmIDCollection result = new HmIDCollection(pondOutletStructure.Count + pondOutletStructureHeadWall.Count + outfallStructure.Count + outfallStructureHeadWall.Count);
			for (int i = 0; i < pondOutletStructure.Count; i++) result.Add(pondOutletStructure[i]);
			for (int i = 0; i < pondOutletStructureHeadWall.Count; i++) result.Add(pondOutletStructureHeadWall[i]);
            for (int i = 0; i < outfallStructure.Count; i++) result.Add(outfallStructure[i]);
            for (int i = 0; i < outfallStructureHeadWall.Count; i++) result.Add(outfallStructureHeadWall[i]);

            // The delayed selections are disposed only after every ID has been copied out.
            outfallStructure.Dispose();
            pondOutletStructure.Dispose();
            outfallStructureHeadWall.Dispose();
			pondOutletStructureHeadWall.Dispose();
            return result;
		}



		private double GetPondInfiltrationResult(int pondID, int timeIndex, DWOutputReader outputReader)
		{
			double results = outputReader.NodeResults.GetDoubleNodeResult(timeIndex, pondID, NodeResultFields.InfiltrationRateDischarge);
			// A NaN infiltration result is reported as zero.
			if (Double.IsNaN(results))
				results = 0.0;

			return results;
		}

		private double[] GetPondInfiltrationResultsOverTime(int pondID, DWOutputReader outputReader)
		{
			// Each NaN entry in the series is replaced in place with zero, and the same array is
			// returned.
			double[] results = outputReader.NodeResults.GetDoubleNodeResultOverTime(pondID, NodeResultFields.InfiltrationRateDischarge);
			for (int i = 0; i < results.Length; i++)
			{
				if (Double.IsNaN(results[i]))
					results[i] = 0.0;
			}
			return results;
		}

	}
}
