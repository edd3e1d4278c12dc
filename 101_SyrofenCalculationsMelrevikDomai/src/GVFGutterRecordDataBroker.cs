/*
 * Serves gutter results by reading gravity node results at each gutter's start node. A gutter
 * inactive in the scenario's active topology, a closed reader or an invalid start node yields NaN.
 * Total flow is the sum of two bypassed flow results.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFGutterRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		/// <summary>
		/// Start node ID field, looked up on first use by GutterStartIdField.
		/// </summary>
		private IField m_gutterStartIdField;
		#region Constructors and Destructor

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="resultDataConnection">The <see cref="IResultDataConnection"/> that serves this object.</param>
		public GVFGutterRecordDataBroker( MelrevikResultDataConnection resultDataConnection )
		: base( resultDataConnection, "GVFGutterResults" )
		{		
		}

		#endregion

		#region IResultRecordDataBroker Members

		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			// The active-topology check uses the requested scenario's topology.
			IScenario scenario = ( IScenario )StormSewerResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			int activeTopologyId = scenario.AlternativeID( "HMIActiveTopology" );
			IField isActiveNodeIdField = StormSewerResultDataConnection.DomainDataSet.FieldManager.AlternativeField( "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.GutterLinkElementManager, activeTopologyId );
			bool isActive = ( bool )isActiveNodeIdField.GetValue( elementID );

			// The inactive check comes before the reader is fetched, so inactive gutters never
			// touch the output.
			if ( !isActive )
				return double.NaN;

			IGravityOutputReaderWrapper gravityOutputReaderWrapper = ( IGravityOutputReaderWrapper )StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
			GravityOutputReaderBase outputReader = gravityOutputReaderWrapper.GetOutputReaderFor( scenarioID );

			// The start node ID is read from the HMIDataSetTopology field, not from the
			// scenario-specific topology alternative.
			int gutterStartId = ( int )this.GutterStartIdField.GetValue( elementID );

			if ( outputReader.IsOpen() && outputReader.IsGravityNodeValid( gutterStartId ) )
			{
				switch ( fieldTypeName )
				{
					case "GVFGutterResults_GutterTotalFlow":
						// Sum of bypassed rational flow and bypassed fixed flow at the start node.
						// For example, 2.0 plus 0.5 gives 2.5.
						return ( outputReader.GetDoubleResult( timeStep, ElementResultType.GravityNode, gutterStartId, "GVFBypassedFlowResults_BypassedRationalFlow" )
							   +  outputReader.GetDoubleResult( timeStep, ElementResultType.GravityNode, gutterStartId, "GVFBypassedFlowResults_BypassedFixedFlow" ) );
					default:
                        // Any other field name is read directly as a gravity node result under the
                        // start node ID.
                        return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, gutterStartId, fieldTypeName);
				}
			}

			return double.NaN;
		}

		#endregion

		/// <summary>
		/// Looks the field up on first access and caches it, so later calls skip the domain manager
		/// lookup.
		/// </summary>
		private IField GutterStartIdField
		{
			get
			{
				if ( m_gutterStartIdField == null )
				{
					IDomainElementManager gutterDomainManager = StormSewerResultDataConnection.DomainDataSet.DomainElementManager( (int)DomainElementType.GutterLinkElementManager );
					this.m_gutterStartIdField = gutterDomainManager.DomainElementField( "HMITopologyStartNodeID", "HMIDataSetTopology" );
				}
				return m_gutterStartIdField;
			}
		}		
	}
}
