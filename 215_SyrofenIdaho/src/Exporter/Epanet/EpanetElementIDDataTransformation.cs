/*
 * Writes, for each element, the label the exporter data source holds for the element's old ID,
 * ignoring the incoming value. The data source is taken from the exchange once, when the
 * transformation is built.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public class EpanetElementIDDataTransformation : DataTransformationBase
	{
		private EpanetExporterDataSource m_dataSource;

		//==================================================
		public EpanetElementIDDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange ) : base( field, fieldAttributes, dataExchange )
		{
			// Throws if the exchange's importer data source is not an EpanetExporterDataSource.
			m_dataSource = (EpanetExporterDataSource)dataExchange.ImporterDataSource;
		}

		//==================================================
		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			return m_dataSource.GetElementLabel( context.OldElementID );
		}
	}
}
