/*
 * Imports a tank curve as a collection. It keeps a fixed attribute map that points at the X,Y
 * fields of the Curves section, and the total active volume field of element type 52, whose
 * working unit is the source file's storage volume unit.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Transforms the tank curve
	/// 
	/// </summary>
	public class EpanetTankCurveDataTransformation : EpanetCollectionDataTransformation
	{
		private const int kTankElementTypeID = 52;

		/// <summary>
		/// Built once in the constructor and not changed afterwards: Curves section, X,Y fields,
		/// marked as a collection.
		/// </summary>
		private IDictionary m_curveFieldAttributes;
		private IAlternativeField m_totalVolumeFld;

		public EpanetTankCurveDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
			m_curveFieldAttributes = new Hashtable();
			m_curveFieldAttributes["sourcesection"] = "Curves";
			m_curveFieldAttributes["sourcefield"] = "X,Y";
			m_curveFieldAttributes["sourcecollection"] = "true";

			m_totalVolumeFld = (IAlternativeField)m_importer.DomainDataSet.FieldManager.AlternativeField("VariableAreaTankSectionType_TotalActiveVolume", WaterDataExchangeConstants.kPhysical, kTankElementTypeID, 0);
			((IUnitizedField)m_totalVolumeFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(((EpanetImporterDataSource) m_importer.ImporterDataSource).GetStorageUnit(Dimension.Volume));
		}
	}
}
