/*
 * Holds the IdahoTank total active volume field from the Physical alternative at index 0, with its
 * working unit set to the export's volume unit. Value conversion is inherited unchanged from
 * DataTransformationBase.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExVolumeRatioDataTransformation : DataTransformationBase
	{
		private IField m_totalActiveVolumeFld;
		public EpanetExVolumeRatioDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange)
		{
			// The export target supplies the volume unit.
			EpanetExporterDataTarget edt = (EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget;
			m_totalActiveVolumeFld = m_importer.DomainDataSet.FieldManager.AlternativeField(
				"VariableAreaTankSectionType_TotalActiveVolume", "Physical", "IdahoTank", 0);
			((IUnitizedField)m_totalActiveVolumeFld).WorkingUnitIndex = Support.Units.UnitConversionManager.Current.UnitIndexFor(edt.GetTargetUnit(Support.Units.Dimension.Volume));
		}
	}
}
