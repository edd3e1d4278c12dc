/*
 * Answers "ElementResults_SubnetworkID" with a one-based subnetwork number taken from the
 * element's pressure result file index on the connection. Example: index 0 gives 1 and index 2
 * gives 3. A negative index, a null connection, or any other field gives -1.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;

using Syrofen.Support.Support;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	#region public class SewerElementNetworkResultsDataBroker
	
	public class SewerElementNetworkResultsDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region constructors
		
		public SewerElementNetworkResultsDataBroker( IResultDataConnection resultDataConnection )
			: base(resultDataConnection, "ElementResults")
		{
		}
		
		#endregion
		
		#region public methods
		
		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			int pressureResultFileIndex = -1;
			if ( null != StormSewerResultDataConnection )
			{
				// The connection must be a ZendadexResultDataConnection, or this cast throws.
				pressureResultFileIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetPressureResultFileIndexGivenElementID( scenarioID, elementID );			
			}

			if ( fieldTypeName == "ElementResults_SubnetworkID" )
			{
				if ( pressureResultFileIndex >= 0 )
				{
					return ( 1 + pressureResultFileIndex );
				}

				return -1;
			}
			return -1;
		}
		#endregion
	}
	
	#endregion public class SewerElementNetworkResultsDataBroker
}
