/*
 * Serves tractive stress results for conduits and maps each requested time step through the result
 * connection before reading the output. A mapped index of -1 is handled first: the exceeded flags
 * give false and numeric fields give NaN, while the ever-exceeded flag first retries at step 0.
 * With more than one time step, ever-exceeded comes from the summary statistics. Otherwise it
 * reuses the target-exceeded reading for the single step.
 */
using System;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.Domain
{
	public class GravityConduitTractiveStressResultsDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region Constructor/destructor
		/// <summary>
		/// Registers this broker with the base class under the GVFTractiveStressResults record
		/// name.
		/// </summary>
		public GravityConduitTractiveStressResultsDataBroker(GravityResultDataConnectionBase resultDataConnection)
			: base(resultDataConnection, "GVFTractiveStressResults")
		{
		}
		#endregion
		#region FieldItemDataBroker Implementation

		/// <summary>
		/// For an Element.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <param name="fieldTypeName">Name of the row field.</param>
		/// <param name="timeStep">The time step.</param>
		/// <returns></returns>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper) StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
			
			if (outputReader.IsOpen() && outputReader.IsConduitValid(elementID))
			{
				// The requested step is mapped through the connection first, and every read below
				// uses the mapped index.
				int translatedTimeStepIndex = ((IDynamicTimeStepsResultDataConnection) StormSewerResultDataConnection).GetTranslatedTimeStepIndex(scenarioID, elementID, timeStep);

				switch (fieldTypeName)
				{
					case StandardResultFieldName.GVFTractiveStressResults_TractiveStressEverExceeded:
						if (translatedTimeStepIndex == -1)
						{
							// Retries at step 0. If step 0 also translates to -1, reports not exceeded.
							if (timeStep == 0)
							{
								return false;
							}
							return GetValue(elementID, scenarioID, fieldTypeName, 0);
						}
						break;
					case StandardResultFieldName.GVFTractiveStressResults_TractiveStressTargetExceeded:
						if (translatedTimeStepIndex == -1)
						{
							return false;
						}
						break;
					default:
						if (translatedTimeStepIndex == -1)
						{
							return Double.NaN;
						}
						break;
				}

				// Reached only when the mapped index is not -1, since each -1 case above returns.
				switch (fieldTypeName)
				{
					case StandardResultFieldName.GVFTractiveStressResults_TractiveStressEverExceeded:
						// Take advantage of summarized statistics.
						if (StormSewerResultDataConnection.TimeStepsInSeconds(scenarioID).Length > 1)
						{
							// The statistic is stored as an int, and 1 means the stress was
							// exceeded at some step.
							return ((GravityOutputStatisticsReaderBase) outputReader.Statistics).StatisticsIntResultFor(ElementResultType.Conduit, elementID, fieldTypeName) == 1;
						}
						else
						{
							return GetValue(elementID, scenarioID, StandardResultFieldName.GVFTractiveStressResults_TractiveStressTargetExceeded, translatedTimeStepIndex);
						}
					case StandardResultFieldName.GVFTractiveStressResults_TractiveStressTargetExceeded:
						// An output int of 1 maps to true and any other value to false.
						return outputReader.GetInt32Result(translatedTimeStepIndex, ElementResultType.Conduit, elementID, fieldTypeName) == 1;
					default:
						return outputReader.GetDoubleResult(translatedTimeStepIndex, ElementResultType.Conduit, elementID, fieldTypeName);
				}
			}

		    // A closed reader or unknown conduit gives NaN, even for the boolean fields.
		    return Double.NaN;
		}
		#endregion
	}
}
