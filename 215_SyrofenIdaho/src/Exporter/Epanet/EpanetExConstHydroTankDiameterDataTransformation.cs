using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Exports an equivalent diameter for a constant-area hydropneumatic tank. It uses the
	/// effective volume and the RENDATIA off value.
	/// </summary>
	public sealed class EpanetExConstHydroTankDiameterDataTransformation : EpanetExTankDiameterFromNonCircularDataTransformation
	{
		
		protected IUnitizedField m_effectiveVolumeField;
		protected IUnitizedField m_rendatiaOffField;

		/// <summary>
		/// The diameter and the RENDATIA off value are set to meters or feet to match the target units,
		/// which overrides the inch unit set by the base.
		/// </summary>
		public EpanetExConstHydroTankDiameterDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			:base(field, fieldAttributes, dataExchange)
		{
			IAlternativeField alternativeField  = (IAlternativeField)field;
			m_effectiveVolumeField = (IUnitizedField)dataExchange.DomainDataSet.FieldManager.DomainElementField("ConstAreaApproxType_EffectiveVolume", 
				WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
			m_rendatiaOffField = (IUnitizedField)dataExchange.DomainDataSet.FieldManager.DomainElementField("ConstAreaApproxType_RENDATIAOff", 
				WaterDataExchangeConstants.kPhysical, alternativeField.DomainElementType.Id);
			EpanetExporterDataTarget edt = (EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget;
			if(edt.AreUnitsSI)
			{
				m_rendatiaOffField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
				((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
			}
			else
			{
				m_rendatiaOffField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			}
			// The effective volume is read in the EPANET volume unit, so that it matches the
			// length unit chosen above.
			Unit targetUnit = ((EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(Support.Units.Dimension.Volume);
			m_effectiveVolumeField.WorkingUnitIndex =UnitConversionManager.Current.UnitIndexFor(targetUnit);
		}
	}
}
