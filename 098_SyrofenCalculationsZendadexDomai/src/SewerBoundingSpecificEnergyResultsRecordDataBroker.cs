/*
 * Computes specific energy at the inlet or outlet end of a conduit or gravity node as depth plus
 * velocity squared over twice gravitational acceleration, without reading a stored specific-energy
 * field. Both the single-step and the over-time paths ask the connection's
 * "BoundingVelocityResults" and "BoundingDepthResults" brokers for the matching In or Out field
 * and combine their answers. Each path first gets the scenario's output reader from the connection
 * and returns NaN, or a NaN array, when it isn't open. A gravity node with no gravity pipe
 * connection also yields NaN before either sub-broker is asked.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	public class SewerBoundingSpecificEnergyResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region constructors

		/// <summary>
		/// Passes "BoundingSpecificEnergyResults" to the base as the record name; the two field
		/// names handled below carry that prefix.
		/// </summary>
		public SewerBoundingSpecificEnergyResultsRecordDataBroker( GravityResultDataConnectionBase resultDataConnection )
			: base(resultDataConnection, "BoundingSpecificEnergyResults" )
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
				// The translated index only gates the request here: -1 means the reporting step
				// has no hydraulic step, so NaN is returned. The sub-brokers still receive the
				// untranslated timeStep.
				int hydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex( scenarioID, timeStep );
				if ( -1 == hydraulicTimeStep )
				{
					return Double.NaN;
				}
				// An ID that is neither a valid conduit nor a valid gravity node falls through to
				// the NaN at the end.
				if ( outputReader.IsConduitValid(elementID) || outputReader.IsGravityNodeValid(elementID) )
				{
					double velocity = Double.NaN;
					double depth = Double.NaN;

					if ( outputReader.IsGravityNodeValid( elementID ) && !((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
					{
						return Double.NaN;
					}

					// Any field name other than the In and Out specific-energy fields returns NaN.
					switch(fieldTypeName)
					{
						case "BoundingSpecificEnergyResults_SpecificEnergyIn":
							IResultRecordDataBroker velocityResultBroker = ResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
							// The reporting index is passed on, and the velocity broker
							// translates it in its own GetValue.
							velocity = (double)velocityResultBroker.GetValue( elementID, scenarioID, "BoundingVelocityResults_VelocityIn", timeStep );
		
							IResultRecordDataBroker depthResultBroker = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");
							depth = (double)depthResultBroker.GetValue( elementID, scenarioID, "BoundingDepthResults_DepthIn", timeStep );
							
							break;
						case "BoundingSpecificEnergyResults_SpecificEnergyOut":
							IResultRecordDataBroker velocityResultBroker2 = ResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
							velocity = (double)velocityResultBroker2.GetValue( elementID, scenarioID, "BoundingVelocityResults_VelocityOut", timeStep );
		
							IResultRecordDataBroker depthResultBroker2 = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");
							depth = (double)depthResultBroker2.GetValue( elementID, scenarioID, "BoundingDepthResults_DepthOut", timeStep );
							break;

						default:
							return Double.NaN;
					}

					// Example: depth 2.0 and velocity 4.0 give 2.0 + 16.0 / (2 *
					// GRAVITY_ACCELERATION_US). A NaN from either sub-broker carries through to
					// the result.
					return (depth) + (velocity * velocity)/(2.0f * GRAVITY_ACCELERATION_US);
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
				// Non-EPS readers hold a single result, so it is wrapped in a one-element array
				// taken from GetValue at step 0.
				if ( !(outputReader is SewerGravityEPSOutputReader) )
				{
					return new double[] {(double)GetValue( elementID, scenarioID, fieldTypeName, 0 )};
				}
				// The result array has one slot per uber time step of the scenario.
				double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds( scenarioID );
				int uberTimeStepCount = uberTimeSteps.Length;
				double[] resultsByUberTimeStep = new double[uberTimeStepCount];

				int hydraulicTimeStepCount = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;

				double[] velocityValues = null;
				double[] depthValues = null;
				if ( outputReader.IsGravityNodeValid(elementID) && !((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID) )
				{
					return NaNDoubleArray(scenarioID);
				}

				// There is no default case. An unknown field leaves both arrays null and is
				// answered with the NaN array below.
				switch(fieldTypeName)
				{
					case "BoundingSpecificEnergyResults_SpecificEnergyIn":
						IResultRecordDataBroker velocityInResultBroker = ResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
						velocityValues = (double[])velocityInResultBroker.GetValuesOverTime( elementID, scenarioID, "BoundingVelocityResults_VelocityIn" );
		
						IResultRecordDataBroker depthInResultBroker = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");
						depthValues = (double[])depthInResultBroker.GetValuesOverTime( elementID, scenarioID, "BoundingDepthResults_DepthIn" );
						break;
					case "BoundingSpecificEnergyResults_SpecificEnergyOut":
						IResultRecordDataBroker velocityOutResultBroker = ResultDataConnection.ResultRecordDataBroker("BoundingVelocityResults");
						velocityValues = (double[])velocityOutResultBroker.GetValuesOverTime( elementID, scenarioID, "BoundingVelocityResults_VelocityOut" );
		
						IResultRecordDataBroker depthOutResultBroker = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");
						depthValues = (double[])depthOutResultBroker.GetValuesOverTime( elementID, scenarioID, "BoundingDepthResults_DepthOut" );
						break;

				}

				if ( null == velocityValues || null == depthValues )
				{
					return NaNDoubleArray(scenarioID);
				}

				// Each velocity is overwritten in place with v*v/(2g) + depth, so the array
				// returned by the velocity broker becomes the result. depthValues must be at least
				// as long as velocityValues, or the indexing throws.
				for (int i = 0; i < velocityValues.Length; i++)
				{
					velocityValues[i] = velocityValues[i]*velocityValues[i];
					velocityValues[i] = velocityValues[i]/(2.0f* GRAVITY_ACCELERATION_US);
					velocityValues[i] += depthValues[i];
				}
				double[] values = velocityValues;

				if ( null == values )
				{
					return NaNDoubleArray(scenarioID);
				}

				//convert hyd values to uber values
				for ( int uberTimeStepIndex = 0; uberTimeStepIndex < uberTimeStepCount; uberTimeStepIndex++ )
				{
					int hydTimeStepIdx = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
					// An uber step with no hydraulic counterpart gets NaN even though the value
					// itself is read by uber index.
					if ( -1 == hydTimeStepIdx )
					{
						resultsByUberTimeStep[uberTimeStepIndex] = Double.NaN;
					}
					else
					{
						// Both input arrays come from GetValuesOverTime on the velocity and depth
						// brokers, so they already follow the reporting timeline and are indexed
						// here by reporting step.
						resultsByUberTimeStep[uberTimeStepIndex] = values[uberTimeStepIndex];
					}
				}
				return resultsByUberTimeStep;
			}

			return NaNDoubleArray(scenarioID);
		}

		#endregion
	}
}
