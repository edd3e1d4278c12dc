/*
 * Holds the IdahoTank minimum, maximum and base elevation fields for an EPANET export. Each is
 * taken from the Physical alternative at index 0 and given the export's length unit, so their
 * values share one unit. The element type is fixed to IdahoTank rather than taken from the bound
 * field. Value conversion is not overridden and follows DataTransformationBase.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExDepthRatioDataTransformation : DataTransformationBase
	{
		private IField m_minElevationFld;
		private IField m_maxElevationFld;
		private IField m_baseElevationFld;

		public EpanetExDepthRatioDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange)
		{
			// The export target decides the length unit applied to all three elevation fields
			// below.
			EpanetExporterDataTarget edt = (EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget;
			m_minElevationFld = m_importer.DomainDataSet.FieldManager.AlternativeField(
				"Physical_TankMinimumElevation", "Physical", "IdahoTank", 0);
			m_maxElevationFld = m_importer.DomainDataSet.FieldManager.AlternativeField(
				"Physical_TankMaximumElevation", "Physical", "IdahoTank", 0);
			m_baseElevationFld = m_importer.DomainDataSet.FieldManager.AlternativeField(
				"Physical_TankBaseElevation", "Physical", "IdahoTank", 0);
			
			((IUnitizedField)m_minElevationFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(edt.GetTargetUnit(Support.Units.Dimension.Length)); 
			((IUnitizedField)m_maxElevationFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(edt.GetTargetUnit(Support.Units.Dimension.Length));
			((IUnitizedField)m_baseElevationFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(edt.GetTargetUnit(Support.Units.Dimension.Length));
		}
	}
}
