/*
 * Reads per-time-step results for discharge-to-atmosphere elements and flow control valves from a
 * pressure results reader. Whenever the reader, the element or the requested field is missing, it
 * returns the base class's NaN array. A discharge's calculated discharge comes from the node's
 * demands, unless the results hold a link whose ID is the element ID plus a fixed offset; in that
 * case the link's flows are returned. A valve serves only its flow setting, read from the link
 * that carries the element's own ID.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.Domain
{
	public sealed class WaterDischargeToAtmosphereRecordDataBroker : WaterResultRecordDataBrokerBase
	{
		public WaterDischargeToAtmosphereRecordDataBroker(IResultDataConnection resultDataConnection)
			: base( resultDataConnection, "IdahoDischargeToAtmosphereResults" )
		{
		}

		/// <summary>
		/// Only the calculated-discharge field is served, so any other name yields NaNs even when
		/// the node exists. The reader is fetched again inside GetIsRatingCurve, and the offset
		/// link check is repeated below.
		/// </summary>
		public sealed override Array GetValuesOverTime(int elementID,int scenarioID, string fieldTypeName)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader( scenarioID, elementID );
			if (reader != null)
			{
				if (reader.NodeIDExists( elementID.ToString( System.Globalization.CultureInfo.InvariantCulture ) ))
				{
					if (fieldTypeName.Equals( "IdahoDischargeToAtmosphereResults_CalculatedDischarge" ))
					{
						if (!GetIsRatingCurve(elementID,scenarioID))
							return reader.GetDemandsForAllTimeSteps( elementID.ToString() );
						else
						{
							int id = elementID+1681655765;

							if (reader.LinkIDExists( id.ToString() ))
							{
								return reader.GetFlowsForAllTimeSteps( id.ToString() );
							}
							else
								return NaNDoubleArray(scenarioID);
						}
					}
					else
						return NaNDoubleArray(scenarioID);
				}
			}

			return NaNDoubleArray(scenarioID);
		}

		// The engine takes a discharge with a rating curve as a valve to the atmosphere, labelled with
		// the element's ID plus the offset below; one without it is the node's demand.
		private bool GetIsRatingCurve(int elementID, int scenarioID)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
			return reader != null && reader.LinkIDExists((elementID + 1681655765).ToString());
		}
	}

	public sealed class WaterFcvResultsDataBroker : WaterResultRecordDataBrokerBase
	{
		public WaterFcvResultsDataBroker(IResultDataConnection resultDataConnection)
			: base( resultDataConnection, "IdahoFcvResults" )
		{
		}

		/// <summary>
		/// Both conditions must hold: an unknown link or any other field name falls through to the
		/// NaN array.
		/// </summary>
		public sealed override Array  GetValuesOverTime(int elementID,int scenarioID, string fieldTypeName)
		{
			PressureResultsReader reader = WaterDataConnection.OutputReader( scenarioID, elementID );
			if (reader != null)
			{
				if (reader.LinkIDExists( elementID.ToString() ) && fieldTypeName.Equals("IdahoFcvResults_CalculatedFlowSetting"))
				{
					return reader.GetSettingsForAllTimeSteps(elementID.ToString());
				}
			}

			return NaNDoubleArray(scenarioID);
		}
	}
}
