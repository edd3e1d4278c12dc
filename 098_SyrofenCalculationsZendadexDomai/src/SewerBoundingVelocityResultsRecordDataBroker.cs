/*
 * Reads inlet and outlet velocities for conduits and gravity nodes from the scenario's gravity
 * output reader, either at one reporting step or across the uber timeline. Only the VelocityIn and
 * VelocityOut fields are answered; all others give NaN. A gravity node must have a gravity pipe
 * connection. When a node's single-step value comes back NaN, it falls back to the
 * "BasicVelocityResults" broker. The over-time path reads the hydraulic series once and remaps it
 * onto uber steps through the connection's index mapping; the specific-energy broker consumes this
 * array directly.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;


namespace Syrofen.Calculations.Zendadex.Domain
{
	public class SewerBoundingVelocityResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region constructors

		public SewerBoundingVelocityResultsRecordDataBroker( GravityResultDataConnectionBase resultDataConnection )
			: base(resultDataConnection, "BoundingVelocityResults")
		{
		}

		#endregion constructors

		#region public methods

		/// <summary>
		/// Gets the value.
		/// </summary>
		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper = (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
			Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor( scenarioID );
			if ( outputReader.IsOpen() )
			{
				// The untranslated step is kept for the fallback below, because timeStep is
				// overwritten with the hydraulic index.
				int requestedTimeStep = timeStep;
				timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex( scenarioID, timeStep );
				if ( -1 == timeStep )
				{
					return Double.NaN;
				}
				if ( fieldTypeName == "BoundingVelocityResults_VelocityIn" ||
					fieldTypeName == "BoundingVelocityResults_VelocityOut" )
				{
					// Node validity is tested before conduit validity, so an ID valid as both is
					// read as a gravity node.
					if ( outputReader.IsGravityNodeValid(elementID) )
					{
						if ( !((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID) )
						{
							return Double.NaN;
						}
						double result = outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
						
						if(Double.IsNaN(result))
						{
							// we may have an epsilonized node, try getting results from the system (ie. basic results node)
							IResultRecordDataBroker velocityResultBroker = ResultDataConnection.ResultRecordDataBroker("BasicVelocityResults");
							// The caller's time step goes into the basic broker, which translates it
							// itself.
							result = (double)velocityResultBroker.GetValue(elementID, scenarioID, "BasicVelocityResults_Velocity", requestedTimeStep);
						}
						return result;
					}
					else if ( outputReader.IsConduitValid(elementID) )
					{
						// Conduits have no fallback; a NaN from the reader is returned as it is.
						return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
					}
				}
			}

			return Double.NaN;
		}

		/// <summary>
		/// Gets an array of values over time for the specified hydrologic scenario.
		/// </summary>
		public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
		{
			Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper = (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
			Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor( scenarioID );
			if ( outputReader.IsOpen() )
			{
				if ( fieldTypeName == "BoundingVelocityResults_VelocityIn" ||
					fieldTypeName == "BoundingVelocityResults_VelocityOut" )
				{
					if ( !(outputReader is SewerGravityEPSOutputReader) )
					{
						// Non-EPS readers answer with a one-element array from GetValue at step 0.
						return new double[] {(double)GetValue( elementID, scenarioID, fieldTypeName, 0 )};
					}
					double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds( scenarioID );
					int uberTimeStepCount = uberTimeSteps.Length;
					double[] resultsByUberTimeStep = new double[uberTimeStepCount];

					int hydraulicTimeStepCount = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;

					double[] values = null;
					// If the ID is neither a valid node nor a valid conduit, values stays null and
					// the NaN array is returned.
					if ( outputReader.IsGravityNodeValid(elementID) )
					{
						if ( !((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID) )
						{
							return NaNDoubleArray(scenarioID);
						}
						values = outputReader.GetDoublesOverTime(ElementResultType.GravityNode, elementID, fieldTypeName);
					}
					else if ( outputReader.IsConduitValid(elementID) )
					{
						values = outputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
					}

					if ( null == values )
					{
						return NaNDoubleArray(scenarioID);
					}

					//convert hyd values to uber values
					for ( int uberTimeStepIndex = 0; uberTimeStepIndex < uberTimeStepCount; uberTimeStepIndex++ )
					{
						// Maps each uber index to a hydraulic index. For example, if uber step 3
						// maps to hydraulic step 1, the output at 3 is values[1]; a -1 mapping
						// gives NaN.
						int hydTimeStepIdx = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
						if ( -1 == hydTimeStepIdx )
						{
							resultsByUberTimeStep[uberTimeStepIndex] = Double.NaN;
						}
						else
						{
							resultsByUberTimeStep[uberTimeStepIndex] = values[hydTimeStepIdx];
						}
					}
					return resultsByUberTimeStep;
				}
			}

			return NaNDoubleArray(scenarioID);
		}

		#endregion
	}
}
