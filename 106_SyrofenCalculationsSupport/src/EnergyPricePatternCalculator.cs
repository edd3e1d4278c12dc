/*
 * Builds energy price patterns for tariff calculations, reusing the pattern machinery of
 * IdahoPatternCalculator but filling each IdahoPattern with prices instead of multipliers.
 * LoadPattern reads a tariff type for the pattern id and, from it, adds a flat one-day price, a
 * starting price followed by the rows of a price curve, or a day of NaN values. Day and month
 * multipliers are all set to 1.0, so queries return the stored prices unscaled. Loaded patterns
 * are cached by id in the shared Patterns dictionary.
 */
using System;
using System.Linq;

using Syrofen.Domain;

namespace Syrofen.Calculations.Support
{
	public class EnergyPricePatternCalculator : IdahoPatternCalculator
	{
		const int SECONDS_PER_DAY = 86400;

		#region Constructors
        public EnergyPricePatternCalculator(IDomainDataSet domainDataSet) : base(domainDataSet) { }

		public EnergyPricePatternCalculator(INumericalEngineInput numericalEngineInput)
			: base(numericalEngineInput)
		{
		}
		#endregion

		#region PatternCalculatorBase Members

		protected override void LoadPattern(int patternId)
		{
			if (!Patterns.ContainsKey(patternId))
			{
				int analysisStartTime = GetAnalysisStartTimeInSeconds();
				// Stepwise, with the pattern start equal to the analysis start, so curve offsets
				// count from the analysis start time.
				IdahoPattern idahoPattern = new IdahoPattern(true, analysisStartTime, analysisStartTime, BaseDate);

				Patterns[patternId] = idahoPattern;

				for (int i = 0; i < 7; ++i)
					idahoPattern.DailyMultipliers[i] = 1.0;

				for (int i = 0; i < 12; ++i)
					idahoPattern.MonthlyMultipliers[i] = 1.0;

				int energyPriceTariffType = (int)GetSupportElementValue(SupportElementTypeName, "TariffType", patternId);

				double startingEnergyValue;
				switch (energyPriceTariffType)
				{
					case 0:   // Constant
						startingEnergyValue = (double)GetSupportElementValue(SupportElementTypeName, "EnergyPricing_EnergyPrice", patternId);
						idahoPattern.AddPoint(0, startingEnergyValue);
						// A second point one day later closes the cycle at the same price, giving
						// a flat pattern that repeats every 86400 seconds.
						idahoPattern.AddPoint(SECONDS_PER_DAY, startingEnergyValue);
						return;
					case 1:   // Time of Day
						startingEnergyValue = (double)GetSupportElementValue(SupportElementTypeName, "EnergyPricing_StartEnergyPrice", patternId);
						idahoPattern.AddPoint(0, startingEnergyValue);
						break;
					// Any other tariff type gives a day of NaN, so prices read from such a pattern
					// are NaN rather than a default.
					default:
						idahoPattern.AddPoint(0, double.NaN);
						idahoPattern.AddPoint(SECONDS_PER_DAY, double.NaN);
						return;
				}

				ICollectionFieldListManager timeMultiplierListManager = (ICollectionFieldListManager)GetSupportElementValue(SupportElementTypeName, "EnergyPriceCurve", patternId);

				// Time-of-day rows are added in row order after the starting price; with no rows,
				// a closing point at one day keeps the starting price flat.
				if (energyPriceTariffType != 0 && timeMultiplierListManager.Count != 0)
				{
					IUnitizedField timeFromStartField = (IUnitizedField)timeMultiplierListManager.Field("EnergyPriceCurve_TimeFromStart");
					IUnitizedField multiplierField = (IUnitizedField)timeMultiplierListManager.Field("EnergyPriceCurve_EnergyPrice");

					timeFromStartField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Seconds;
					multiplierField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.None;

					int count = timeMultiplierListManager.Count;
					for (int row = 0; row < count; ++row)
					{
						// Convert.ToInt32 rounds to the nearest integer, with halves going to
						// even, so 1800.5 becomes 1800.
						int seconds = Convert.ToInt32((double)timeFromStartField.GetValue(row));
						double energyPrice = (double)multiplierField.GetValue(row);
						idahoPattern.AddPoint(seconds, energyPrice);
					}
				}
				else
				{
					idahoPattern.AddPoint(SECONDS_PER_DAY, startingEnergyValue);
				}
			}
		}

		// Each engine class that derives from this sets the supportelement field names to use and the TADA support element to query.
		// This class also sets the name of the support element type because tariff calculations use the EnergyPricing support element type.
		protected override string SupportElementTypeName
		{
			get { return "EnergyPricing"; }
		}
		#endregion

		/// <summary>
		/// Selects the support element manager that the base class reads when no engine input was
		/// given.
		/// </summary>
		protected override int SupportElementManagerType
		{
			get { return 61; }
		}
	}
}
