/*
 * Turns the energy pricing a pump refers to into ENERGY rows added directly to the data target. It
 * returns null, so the pump's mapped value itself is empty. The price curve is read in hours and
 * price per kilowatt-hour. Its first price becomes the pump's PRICE, and the whole curve becomes a
 * Patterns row of multipliers relative to that price, built with
 * EpanetExPatternCurveDataTransformation.Sample. Two static flags, reset in the
 * EpanetExDirectedNodeToLinkTrigger constructor, ensure that only the first pump with a demand
 * charge writes one and that the rest produce a single warning.
 */
#region Imports
using System;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExPumpEnergyPricingPatternDataTransformation.
	/// </summary>
	public sealed class EpanetExPumpEnergyPricingPatternDataTransformation : DataTransformationBase
	{
		private double m_timeStep;
		private		System.DateTime		m_analysisStartTime;

		internal static bool DemandChargeExported				    = false;
		internal static bool OnlyOneDemandChargeExportedWarningShown 	= false;

		private IField m_includeDemandChargeFld;
		private IField m_demandChargeFld;
		private IField m_priceCurveFld;
		private EpanetExporterDataSource m_dataSource;
		private EpanetExporterDataTarget m_dataTarget;

		public EpanetExPumpEnergyPricingPatternDataTransformation(IField field, System.Collections.IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange)
		{
			m_dataSource = (EpanetExporterDataSource)m_importer.ImporterDataSource;
			m_dataTarget = (EpanetExporterDataTarget)((Domain.DataExchange.Exporter)m_importer).ExporterDataTarget;
			int pricingType = (int)SupportElementType.EnergyPricingElementManager;
			m_includeDemandChargeFld = m_importer.DomainDataSet.FieldManager.SupportElementField("EnergyPricing_IncludePeakDemandCharge", pricingType);
			m_demandChargeFld = m_importer.DomainDataSet.FieldManager.SupportElementField("EnergyPricing_PeakDemandCharge", pricingType);
			((IUnitizedField)m_demandChargeFld).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.DollarsPerKiloWatt;
			m_priceCurveFld = m_importer.DomainDataSet.FieldManager.SupportElementField("EnergyPriceCurve", pricingType);
			// Captured when the transformation is built. The pattern curve transformation's
			// constructor resets this static to 0 and its first pattern sets it, so 0 here means
			// no step had been set yet and the curve's own step is used.
			m_timeStep = EpanetExPatternCurveDataTransformation.PatternTimeStepInHours;
		}

		/// <summary>
		/// A pump's energy pricing as ENERGY lines: the first price of its curve as the pump's
		/// PRICE and the curve, on the pattern time step (or its own first step), as a price
		/// pattern of the pricing's label relative to that price. Only one peak demand charge can
		/// be written: the first pump's, with one warning when another pump has one too.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			// No pricing means no ENERGY rows.
			if (sourceValue == null || sourceValue == DBNull.Value || (int)sourceValue == 0)
				return null;
			int pricingID = (int)sourceValue;
			string pumpLabel = m_dataSource.GetElementLabel(context.OldElementID);

			ICollectionFieldListManager points = (ICollectionFieldListManager)m_priceCurveFld.GetValue(pricingID);
			IUnitizedField times = (IUnitizedField)points.Field("EnergyPriceCurve_TimeFromStart");
			times.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;
			IUnitizedField prices = (IUnitizedField)points.Field("EnergyPriceCurve_EnergyPrice");
			prices.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.DollarsPerKiloWattHour;
			// With no price points, neither PRICE nor PATTERN is written, but the demand charge
			// below is still handled.
			if (points.Count > 0)
			{
				double[] pointTimes = new double[points.Count];
				double[] pointPrices = new double[points.Count];
				for (int point = 0; point < points.Count; point++)
				{
					pointTimes[point] = Convert.ToDouble(times.GetValue(point));
					pointPrices[point] = Convert.ToDouble(prices.GetValue(point));
				}
				double price = pointPrices[0];
				AddEnergyLine(context.OldElementID, "PUMP", pumpLabel + " PRICE " + Format(price));
				// Uses the pattern step if set, else the gap between the first two points, else 0.
				// With no pattern step and points at 0, 6, 12 and 24 hours, the step is 6.
				double step = m_timeStep > 0 ? m_timeStep : pointTimes.Length > 1 ? pointTimes[1] - pointTimes[0] : 0;
				// A zero price would be a divisor below, and a zero step leaves nothing to sample.
				if (step > 0 && price != 0)
				{
					// Worked example: times 0, 6, 12, 24 with prices 0.10, 0.20, 0.15, 0.10 and
					// step 6 give the values 0.10, 0.20, 0.15, 0.15. Divided by the price, these
					// become 1, 2, 1.5, 1.5.
					double[] multipliers = EpanetExPatternCurveDataTransformation.Sample(pointTimes, pointPrices, price, step);
					for (int index = 0; index < multipliers.Length; index++)
						multipliers[index] /= price;
					string patternLabel = m_dataSource.GetElementLabel(pricingID);
					System.Collections.IDictionary patternAttributes = new System.Collections.Hashtable();
					patternAttributes["sourcesection"] = "Patterns";
					// Add comes first with only sourcesection set; the two set calls then name
					// their column through sourcefield.
					m_dataTarget.Add(null, patternAttributes, pricingID);
					patternAttributes["sourcefield"] = "PatternID";
					m_dataTarget.SetSupportElementFieldValue(pricingID, patternLabel, patternAttributes);
					patternAttributes["sourcefield"] = "Multipliers";
					m_dataTarget.SetSupportElementFieldValue(pricingID, multipliers, patternAttributes);
					AddEnergyLine(context.OldElementID, "PUMP", pumpLabel + " PATTERN " + patternLabel);
				}
			}

			if (Convert.ToBoolean(m_includeDemandChargeFld.GetValue(pricingID)))
			{
				// Only the first pump with a demand charge writes DEMAND CHARGE; later ones raise
				// a single warning.
				if (!DemandChargeExported)
				{
					AddEnergyLine(context.OldElementID, "DEMAND", "CHARGE " + Format(((IUnitizedField)m_demandChargeFld).GetDoubleValue(pricingID)));
					DemandChargeExported = true;
				}
				else if (!OnlyOneDemandChargeExportedWarningShown)
				{
					m_importer.AddWarningUserNotification(context.OldElementID, "hwde.warning.OnlyOneDemandChargeExported", "hwde.info.SourceKey");
					OnlyOneDemandChargeExportedWarningShown = true;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds one Energy row for the element and fills its Keyword and Parameters, for example
		/// PUMP and "P1 PRICE 0.1".
		/// </summary>
		private void AddEnergyLine(int elementID, string keyword, string parameters)
		{
			System.Collections.IDictionary attributes = new System.Collections.Hashtable();
			attributes["sourcesection"] = "Energy";
			m_dataTarget.Add(null, attributes, elementID);
			attributes["sourcefield"] = "Keyword";
			m_dataTarget.SetModelingElementFieldValue(elementID, keyword, attributes);
			attributes["sourcefield"] = "Parameters";
			m_dataTarget.SetModelingElementFieldValue(elementID, parameters, attributes);
		}

		/// <summary>
		/// Uses invariant culture, so prices keep '.' as the decimal separator.
		/// </summary>
		private static string Format(double value)
		{
			return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}//end class EpanetExPumpEnergyPricingPatternDataTransformation

}//end namespace Syrofen.Idaho.Exporter.Epanet
