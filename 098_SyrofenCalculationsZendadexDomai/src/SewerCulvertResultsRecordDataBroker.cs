/*
 * Reports a conduit's culvert control type code from the gravity output reader, at one reporting
 * step or over the uber timeline. Only "CulvertControlType" is answered. At one step, a code of -1
 * becomes NaN and any other code is returned as a boxed int. The over-time series is an int array
 * in which unmapped uber steps get 0, while other failures return the base class's NaN double
 * array.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
	public class SewerCulvertResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region constructors
	
		public SewerCulvertResultsRecordDataBroker( GravityResultDataConnectionBase resultDataConnection )
			: base(resultDataConnection, "CulvertResults")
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
				// -1 means the reporting step has no hydraulic step.
				int ts = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex( scenarioID, timeStep );
				if ( -1 == ts )
				{
					return Double.NaN;
				}

				if ( fieldTypeName == "CulvertControlType" && outputReader.IsConduitValid(elementID) )
				{
					int culvertControlType = outputReader.GetInt32Result(ts, ElementResultType.Conduit, elementID, fieldTypeName);
					if (culvertControlType == -1)
					{
						return Double.NaN;
					}
					// The code is returned as a boxed int, so callers must convert it rather than
					// unbox it as a double.
					return culvertControlType;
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
				if ( !(outputReader is SewerGravityEPSOutputReader) )
				{
					return new double[] {Convert.ToDouble(GetValue( elementID, scenarioID, fieldTypeName, 0 ))};
				}
				if ( outputReader.IsConduitValid(elementID) )
				{
					double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds( scenarioID );
					int uberTimeStepCount = uberTimeSteps.Length;
					// The series is an int array, so callers may receive either int[] or the
					// double[] NaN array from this method.
					int[] resultsByUberTimeStep = new int[uberTimeStepCount];

					int hydraulicTimeStepCount = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;

					int[] values = null;
					if( fieldTypeName == "CulvertControlType" )
					{
						values = outputReader.GetInt32sOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
					}
					else
					{
						return NaNDoubleArray(scenarioID);
					}

					if ( null == values )
					{
						return NaNDoubleArray(scenarioID);
					}

					//convert hyd values to uber values
					for ( int uberTimeStepIndex = 0; uberTimeStepIndex < uberTimeStepCount; uberTimeStepIndex++ )
					{
						int hydTimeStepIdx = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
						if ( -1 == hydTimeStepIdx )
						{
							// An int array cannot hold NaN, so uber steps with no hydraulic step
							// are filled with 0.
							resultsByUberTimeStep[uberTimeStepIndex] = 0;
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
