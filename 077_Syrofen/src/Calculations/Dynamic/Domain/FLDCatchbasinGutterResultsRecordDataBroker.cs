/*
 * Supplies gutter depth and spread results at catch basin nodes. It reads the inlet inflow at a
 * time step and linearly interpolates it against the node's catalog inlet rating curve. Both
 * public entry points return NaN, or a NaN series, when the scenario has no results, the field is
 * not depth or spread, or the element type ID is not 2. Series are built by calling the
 * single-step interpolation once for each slot of the scenario's NaN array. A non-positive inflow
 * always yields 0, and a negative interpolated result for a positive inflow is clamped to 0.
 */
using System;
using System.Linq;
using Syrofen.Domain;  //For ModelingObjectResult.
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Dynamic.Domain
{
	public class FLDCatchbasinGutterResultsRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		/// <summary>
		/// Passes the connection and the catch basin gutter entity name on to the base broker.
		/// </summary>
		public FLDCatchbasinGutterResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
			: base(resultDataConnection, CatchBasinGutterResults.ENTITY_NAME)
		{

		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			if (!FLDResultDataConnection.HasResults(scenarioID))
			{
				return Double.NaN;
			}

			int elementTypeID = FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

			switch (fieldTypeName)
			{
				case "CatchBasinGutterResults_Depth":
					// Only elements with type ID 2 are interpolated; any other type breaks out of
					// the switch and gets NaN.
					if (elementTypeID == 2)
					{
						//Interpolate catalog inlet data to find the gutter depth value.
						return GetInterpolatedInletResultAtTime(elementID, scenarioID, fieldTypeName, timeStep);
					}
					break;

				case CatchBasinGutterResults.SpreadFieldName:
					if (elementTypeID == 2)
					{
						//Need to interpolate catalog inlet data to find the spread value.
						return GetInterpolatedInletResultAtTime(elementID, scenarioID, fieldTypeName, timeStep);
					}
					break;
			}

			return Double.NaN;
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			// The array is pre-sized to the scenario's step count and filled in place; it is
			// returned as is, all NaN, when there are no results.
			double[] valuesOverTime = NaNDoubleArray(scenarioID);

			if (!FLDResultDataConnection.HasResults(scenarioID))
			{
				return valuesOverTime;
			}

			int elementTypeID = FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

			switch (fieldTypeName)
			{
				case "CatchBasinGutterResults_Depth":
					if (elementTypeID == 2)
					{
						//Interpolate catalog inlet data to find the gutter depth value.
						for (int i = 0; i < valuesOverTime.Length; i++)
						{
							// The loop index is passed as the time step, so this assumes one NaN
							// slot for each output time step.
							valuesOverTime[i] = GetInterpolatedInletResultAtTime(elementID, scenarioID, fieldTypeName, i);
						}
						return valuesOverTime;
					}
					break;

				case CatchBasinGutterResults.SpreadFieldName:
					if (elementTypeID == 2)
					{
						//Need to interpolate catalog inlet data to find the spread value.
						for (int i = 0; i < valuesOverTime.Length; i++)
						{
							valuesOverTime[i] = GetInterpolatedInletResultAtTime(elementID, scenarioID, fieldTypeName, i);
						}
						return valuesOverTime;
					}
					break;
			}

			// Unhandled fields or element types get a fresh NaN array, not the one allocated
			// above.
			return NaNDoubleArray(scenarioID);
		}

		/// <summary>
		/// Reads the node's InletFlow result, which serves as the interpolation input for the
		/// rating curves.
		/// </summary>
		private double GetInletInflowAtTime(int elementID, int scenarioID, int timeStep)
		{
			//GetValue from FLO-2D = flow.
			double inletInflow = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.InletFlow);
			return inletInflow;
		}

		private double[] GetInletInflowsOverTime(int elementID, int scenarioID)
		{
			double[] inletInflows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.InletFlow);
			return inletInflows;
		}

		private double GetInterpolatedInletResultAtTime(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			double maximumFlow = double.NaN;
			double result = double.NaN;
			CatalogInletRatingCurveDataType dataType = CatalogInletRatingCurveDataType.Inflows;

			//Get current flow value.
			double inletInflow = GetInletInflowAtTime(elementID, scenarioID, timeStep);

			// A NaN inflow exits before any rating-curve data is read.
			if (double.IsNaN(inletInflow))
			{
				return double.NaN;
			}

			//Look up flows from the inlet rating curves.
			double[] flows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetCatalogInletRatingCurveDataOfNode(elementID, CatalogInletRatingCurveDataType.Inflows);

			//Something went wrong -- return NaN.
			if (flows == null || flows.Length == 0)
			{
				// The inflow column is the x-axis of the interpolation, so without it no result
				// can be formed.
				return double.NaN;
			}

			// The field name selects which rating-curve column is the y-axis; names not listed
			// keep the Inflows default.
			switch (fieldTypeName)
			{
				case "CatchBasinGutterResults_Depth":
					dataType = CatalogInletRatingCurveDataType.TotalDepth;
					break;

				case CatchBasinGutterResults.SpreadFieldName:
					dataType = CatalogInletRatingCurveDataType.GutterSpreads;
					break;

				case CatchbasinNodeResults.GutterDepth:
					dataType = CatalogInletRatingCurveDataType.TotalDepth;
					break;

				case CatchbasinNodeResults.GutterSpread:
					dataType = CatalogInletRatingCurveDataType.GutterSpreads;
					break;

				case CatchbasinNodeResults.DitchTopWidth:
					dataType = CatalogInletRatingCurveDataType.DitchTopWidths;
					break;

				case CatchbasinNodeResults.DitchDepth:
					dataType = CatalogInletRatingCurveDataType.DitchDepths;
					break;
			}

			double[] values = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetCatalogInletRatingCurveDataOfNode(elementID, dataType);

			//Something went wrong -- return NaN.
			if (values == null || values.Length == 0)
			{
				// A missing or empty y column gives NaN even when the inflow is valid.
				return double.NaN;
			}

			// Example: with flows {0, 1, 2}, spreads {0, 3, 5} and an inflow of 1.5, linear
			// interpolation gives 4.
			bool capped = Interpolator.Linear(flows, values, inletInflow, ref result, ref maximumFlow, false);

			// Example: an inflow of 0 or less returns 0 whatever the curve says; a positive inflow
			// whose interpolated value is -0.2 returns 0.
			if (inletInflow > 0)
			{
				return Math.Max(result, 0);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Series variant that reads the whole inflow series once and reuses both rating columns
		/// for every step; it matches only the catch basin node field names.
		/// </summary>
		private double[] GetInterpolatedInletResultOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			double maximumFlow = double.NaN;

			double[] values = NaNDoubleArray(scenarioID);
			CatalogInletRatingCurveDataType dataType = CatalogInletRatingCurveDataType.Inflows;

			//GetValue from FLO-2D = flow.
			double[] inletInflows = GetInletInflowsOverTime(elementID, scenarioID);

			//Look up flows from the inlet rating curves.
			double[] flows = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetCatalogInletRatingCurveDataOfNode(elementID, CatalogInletRatingCurveDataType.Inflows);

			//Something went wrong -- return NaN.
			if (flows == null || flows.Length == 0)
			{
				return NaNDoubleArray(scenarioID);
			}

			switch (fieldTypeName)
			{
				case CatchbasinNodeResults.GutterDepth:
					dataType = CatalogInletRatingCurveDataType.TotalDepth;
					break;

				case CatchbasinNodeResults.GutterSpread:
					dataType = CatalogInletRatingCurveDataType.GutterSpreads;
					break;

				case CatchbasinNodeResults.DitchTopWidth:
					dataType = CatalogInletRatingCurveDataType.DitchTopWidths;
					break;

				case CatchbasinNodeResults.DitchDepth:
					dataType = CatalogInletRatingCurveDataType.DitchDepths;
					break;
			}

			double[] depths = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetCatalogInletRatingCurveDataOfNode(elementID, dataType);

			//Something went wrong -- return NaN.
			if (depths == null || depths.Length == 0)
			{
				return NaNDoubleArray(scenarioID);
			}

			// The loop runs over the NaN array's length and indexes inletInflows with the same
			// index, so the inflow series must be at least that long.
			for (int i = 0; i < values.Length; i++)
			{
				// The result is reset on each step so that a value from an earlier step cannot
				// carry over.
				double result = double.NaN;

				Interpolator.Linear(flows, depths, inletInflows[i], ref result, ref maximumFlow);

				// The same rule as the single-step path applies: a non-positive inflow gives 0,
				// and a positive inflow is clamped at 0.
				if (inletInflows[i] > 0)
				{
					values[i] = Math.Max(result, 0);
				}
				else
				{
					values[i] = 0;
				}
			}

			return values;
		}
	}
}
