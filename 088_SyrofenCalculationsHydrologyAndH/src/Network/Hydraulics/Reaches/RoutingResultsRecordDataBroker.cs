/*
 * Serves Muskingum-style routing results for reaches from the opened results file for a scenario.
 * GetValue casts the reaches section to the Muskingum reader, fetches the reach section for the
 * element, and dispatches on the field name. Most fields use general routing getters that take the
 * reach section and the element id. Subreach count, K per subreach and the lower and upper
 * increments use Muskingum getters that take only the element id. A missing reader, an element
 * absent from the header, or an unknown field yields Double.NaN.
 */
using System;

using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Hydraulics.Reaches
{
	/// <summary>
	/// Result Record Data Broker for Routing Results.
	/// </summary>
	public class RoutingResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resultDataConnection">A Result Data Connection.</param>
		public RoutingResultsRecordDataBroker( IResultDataConnection resultDataConnection )
			: base( resultDataConnection, "RoutingResults" )
		{
		}

		#endregion Constructors

		public override Object GetValue( Int32 elementID, Int32 scenarioID, String fieldTypeName,
			Int32 timeStep )
		{
			var returnVal = ( Object )Double.NaN;
			var resultsFileReader = GetOpenedResultsFileReaderFor( scenarioID );
			if( resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement( elementID ) )
			{
				// The Muskingum-cast section is stored as the more general
				// IRoutingFileSectionReader, so this one object serves both kinds of getter.
				IRoutingFileSectionReader routingFileSection = resultsFileReader.GetSectionOfType( OutputSectionType.Reaches )
					as IMuskingumRoutingFileSectionReader;

				// This refers to the same object as routingFileSection, typed so the
				// Muskingum-only getters can be called.
				var musKingumSection = routingFileSection as IMuskingumRoutingFileSectionReader;

				// The reach section is looked up once here and passed, together with the element
				// id, to each general getter below.
				var reachSection = routingFileSection.GetReachSection( elementID );

				switch( fieldTypeName )
				{
					case "RoutingResults_BaseFlowVh":
						returnVal = routingFileSection.GetBaseFlowVh( reachSection, elementID );
						break;
					case "RoutingResults_InfiltrationVh":
						returnVal = routingFileSection.GetInfiltrationVh( reachSection, elementID );
						break;
					case "RoutingResults_InflowEndTime":
						returnVal = routingFileSection.GetInflowEndTime( reachSection, elementID );
						break;
					case "RoutingResults_InflowIncrement":
						returnVal = routingFileSection.GetInflowIncrementTime( reachSection, elementID );
						break;
					case "RoutingResults_InflowStartTime":
						returnVal = routingFileSection.GetInflowStartTime( reachSection, elementID );
						break;
					case "RoutingResults_InflowQp":
						returnVal = routingFileSection.GetInflowQp( reachSection, elementID );
						break;
					case "RoutingResults_InflowTp":
						returnVal = routingFileSection.GetInflowTp( reachSection, elementID );
						break;
					case "RoutingResults_InflowVh":
						returnVal = routingFileSection.GetInflowVh( reachSection, elementID );
						break;
					// These four Muskingum fields use only the element id and ignore reachSection.
					case "RoutingResults_KPerSubreach":
						returnVal = musKingumSection.GetKPerSubreach( elementID );
						break;
					case "RoutingResults_LowerIncrement":
						returnVal = musKingumSection.GetLowerIncrement( elementID );
						break;
					case "RoutingResults_NumberOfSubreaches":
						returnVal = musKingumSection.GetNumberOfSubreaches( elementID );
						break;
					case "RoutingResults_OutflowEndTime":
						returnVal = routingFileSection.GetOutflowEndTime( reachSection, elementID );
						break;
					case "RoutingResults_OutflowIncrement":
						returnVal = routingFileSection.GetOutflowIncrement( reachSection, elementID );
						break;
					case "RoutingResults_OutflowQp":
						returnVal = routingFileSection.GetOutflowQp( reachSection, elementID );
						break;
					case "RoutingResults_OutflowStartTime":
						returnVal = routingFileSection.GetOutflowStartTime( reachSection, elementID );
						break;
					case "RoutingResults_OutflowTp":
						returnVal = routingFileSection.GetOutflowTp( reachSection, elementID );
						break;
					case "RoutingResults_OutflowVh":
						returnVal = routingFileSection.GetOutflowVh( reachSection, elementID );
						break;
					case "RoutingResults_UnroutedVh":
						returnVal = routingFileSection.GetUnroutedVh( reachSection, elementID );
						break;
					case "RoutingResults_UpperIncrement":
						returnVal = musKingumSection.GetUpperIncrement( elementID );
						break;
				}
			}
			return returnVal;
		}
	}
}
