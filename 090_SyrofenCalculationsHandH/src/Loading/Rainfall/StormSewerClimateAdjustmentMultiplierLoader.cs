/*
 * Works out the climate multiplier for one storm sewer scenario by reading the adjustment type
 * and, for a constant adjustment, its percentage through p. GetMultiplier computes the value on
 * its first call and keeps it, so ClimateAdjustmentType holds its default until GetMultiplier has
 * run once.
 */
using System;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;

namespace Syrofen.Calculations.HandH.Loading.Rainfall
{
	public class StormSewerClimateAdjustmentMultiplierLoader : IClimateMultiplierLoader
	{
		#region Private Fields

		private int _ScenarioID;
		private IDomainDataSet _DataSet;
		/// <summary>
		/// NaN marks "not yet computed"; GetMultiplier replaces it on first use.
		/// </summary>
		private double _Multiplier = Double.NaN;
		#endregion

		#region Constructors

		public StormSewerClimateAdjustmentMultiplierLoader(int scenarioID, IDomainDataSet dataSet)
		{
			_ScenarioID = scenarioID;
			_DataSet = dataSet;
		}

		#endregion

		#region IClimateMultiplierLoader Members

		public double GetMultiplier()
		{
			if (Double.IsNaN(_Multiplier))
			{
				InitializeMultiplier();
			}

			return _Multiplier;
		}

		private void InitializeMultiplier()
		{
			ClimateAdjustmentType = p<ClimateAdjustmentType>("ClimateAdjustmentType");

			switch (ClimateAdjustmentType)
			{
				// A constant adjustment (ConstantClimateType_ClimateAdjustment) is a percentage.
				case ClimateAdjustmentType.Constant:
					// For example, 10 gives 1 + 10/100 = 1.1 and -5 gives 0.95.
					_Multiplier = 1 + p<double>("ConstantClimateType_ClimateAdjustment")/100;
					break;

				case ClimateAdjustmentType.None:
				case ClimateAdjustmentType.Annual:
				default:
					// None, Annual and any unrecognised type all leave rainfall unscaled.
					_Multiplier = 1;

					break;
			}
		}

		/// <summary>
		/// Set only inside InitializeMultiplier, so read it after calling GetMultiplier.
		/// </summary>
		public ClimateAdjustmentType ClimateAdjustmentType { get; private set; }

		#endregion

		#region Private Methods

		// The climate fields are system fields of the rainfall-runoff alternative, beside the scenario's storm event.
		private T p<T>(string fieldLabel)
		{
			return StormSewerHelperLibrary.GetSystemAlternativeValue<T>(_DataSet, _ScenarioID, AlternativeType.RainfallRunoffAlternative, fieldLabel);
		}

		#endregion
	}
}
