/*
 * Reports control structure results for conduits at one reporting step: whether the control is
 * submerged, whether it was ever submerged, and any other field as a double read straight from the
 * output reader. An unopened reader, an invalid conduit, or a step with no hydraulic counterpart
 * gives NaN.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;

using Syrofen.Support.Support;

using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	public class SewerControlStructureResultsDataBroker : StormSewerResultRecordDataBrokerBase
	{
		
		#region constructors
		
		public SewerControlStructureResultsDataBroker( IResultDataConnection resultDataConnection )
			: base(resultDataConnection, "ControlStructureResults")
		{
		}
		
		#endregion

		#region public  methods

		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor( scenarioID );
			
			if ( outputReader.IsOpen() && outputReader.IsConduitValid(elementID) )
			{
				// Kept so the fallback after the switch can re-enter GetValue with the
				// untranslated step.
				int requestedTimeStep = timeStep;
				timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex( scenarioID, timeStep );
				if ( -1 == timeStep )
				{
					return Double.NaN;
				}

				switch(fieldTypeName)
				{
					case "ControlStructureResults_IsControlSubmerged":
						// A flag of 1 becomes true; any other integer becomes false.
						int isSubmerged = outputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
						return (isSubmerged == 1);
					case "ControlStructureResults_IsControlEverSubmerged":
						// The ever-submerged flag comes from reader statistics only for EPS
						// readers. Other readers break out of the switch and answer with the
						// submerged flag at the requested step.
						if ( outputReader is SewerGravityEPSOutputReader )
						{
							isSubmerged = ((GravityOutputStatisticsReaderBase)outputReader.Statistics).StatisticsIntResultFor(ElementResultType.Conduit, elementID, fieldTypeName);
							return (isSubmerged == 1);
						}
						break;
					default:
						return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);						
				}
				// The recursive call gets the caller's time step and translates it itself.
				return GetValue( elementID, scenarioID, "ControlStructureResults_IsControlSubmerged", requestedTimeStep );
			}
			return Double.NaN;
		}

		#endregion
	}
}
