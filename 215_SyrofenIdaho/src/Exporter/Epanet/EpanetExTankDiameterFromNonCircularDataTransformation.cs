/*
 * Sets up a unitized conversion from square feet to the export's length unit and gives the bound
 * field an inch working unit. The constant-area hydropneumatic subclass replaces that working unit
 * with meters or feet after this constructor runs.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Transforms the non circular tank cross sectional area or perimeter into into a diameter,feet or meters
	/// </summary>
	public class EpanetExTankDiameterFromNonCircularDataTransformation : EpanetExUnitizedDataTransformation
	{
		public EpanetExTankDiameterFromNonCircularDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			:base(field, fieldAttributes, dataExchange)
		{	
			((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
			m_fromUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.SquareFeet);
			EpanetExporterDataTarget target = (EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget;
			// The target length unit follows the export's unit system.
			m_toUnit = target.GetTargetUnit(Support.Units.Dimension.Length);
		}
	}
}
