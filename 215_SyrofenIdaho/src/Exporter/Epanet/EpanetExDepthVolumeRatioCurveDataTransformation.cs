/*
 * Exports a tank's volume curve in two steps. First the collection base runs with its section set
 * to Curves. Then the export target sets the tank's VolumeCurveID in the Tanks section to the
 * element's label.
 */
using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExDepthVolumeRatioCurveDataTransformation : EpanetExCollectionDataTransformation
	{
		public EpanetExDepthVolumeRatioCurveDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange)
		{}

		protected override sealed object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			m_collectionFldAttributes["sourcesection"] = "Curves";
			base.TransformValueImpl(context, sourceValue);
			
			// sumit the curve id to the tank
			string elementLabel = m_dataSource.GetElementLabel(context.OldElementID);
			EpanetExporterDataTarget edt = (EpanetExporterDataTarget)((Syrofen.Domain.DataExchange.Exporter)m_importer).ExporterDataTarget;
			// These writes change the shared attribute map in place, so it keeps Tanks and
			// VolumeCurveID on later calls.
			m_fieldAttributes["sourcesection"] = "Tanks";
			m_fieldAttributes["sourcefield"] = "VolumeCurveID";
			edt.SetModelingElementFieldValue(context.OldElementID, elementLabel, m_fieldAttributes);

			// The label reaches the target only through SetModelingElementFieldValue above; the
			// returned value carries nothing.
			return null;
		}
	}
}
