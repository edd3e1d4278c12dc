/*
 * Exports a constant-area hydropneumatic tank's elevation as a level, measured from the
 * hydropneumatic tank's own base elevation, which is passed to the elevation-to-level base. The
 * constructor also fetches the tank's total volume, effective volume and RENDATIA off fields for
 * the bound field's element type, and sets their working units to the export's volume and length
 * units. GetMinimumElevation turns those three quantities and a RENDATIA on value into an
 * elevation with plain arithmetic and keeps no state of its own.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public class EpanetExConstHydroTankMinLevelDataTransformation : EpanetExElevationToLevelDataTransformation
	{
		protected IUnitizedField m_TotalVolumeField;
		protected IUnitizedField m_effectiveVolumeField;
		protected IUnitizedField m_rendatiaOffField;

        /// <summary>
        /// All volumes are read in the EPANET volume unit and the RENDATIA off value in the EPANET
        /// length unit, so the formula below mixes no units.
        /// </summary>
        public EpanetExConstHydroTankMinLevelDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			:base(field, fieldAttributes, dataExchange, "Physical_HydroTankBaseElevation")
		{
				IAlternativeField alternativeField  = (IAlternativeField)field;
				// All three lookups use the bound field's element type, so they read the same kind
				// of tank as the exported value.
				m_TotalVolumeField = (IUnitizedField)dataExchange.DomainDataSet.FieldManager.DomainElementField("Physical_HydropneumaticTankVolume", 
					WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
				
				m_effectiveVolumeField = (IUnitizedField)dataExchange.DomainDataSet.FieldManager.DomainElementField("ConstAreaApproxType_EffectiveVolume", 
					WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
				m_rendatiaOffField =(IUnitizedField)dataExchange.DomainDataSet.FieldManager.DomainElementField("ConstAreaApproxType_RENDATIAOff", 
					WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);

				Unit targetUnit = ((EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(Support.Units.Dimension.Length);
				m_rendatiaOffField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(targetUnit);
				targetUnit = ((EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(Support.Units.Dimension.Volume);
				m_effectiveVolumeField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(targetUnit);
				// Total and effective volume share one unit, which keeps their quotient in
				// GetMinimumElevation unit-free.
				m_TotalVolumeField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(targetUnit);
		}

		/// <summary>
		/// Computes the minimum elevationg from the effective volume.
		/// </summary>
		protected double GetMinimumElevation(double effectiveVolume, double totalVolume, double rendatiaOn, double rendatiaOff)
		{
			// Fraction of the tank volume that is effective; a zero total volume yields infinity
			// or NaN, since double division does not throw.
			double percentageVolume = effectiveVolume / totalVolume;
			// Example: effective 50 and total 100 give 0.5; with on 10 and off 20 the result is
			// (30 × 0.5 + 10 − 20) / 1 = 5. A zero effective volume makes the divisor zero.
			return ((rendatiaOn + rendatiaOff) * percentageVolume + rendatiaOn - rendatiaOff) / (percentageVolume * 2);
		}
	}
}
