using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.WaterUtility;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public class EpanetExReferencedDataTransformation : DataTransformationBase
	{
		private EpanetExporterDataSource m_dataSource;

		//==================================================
		public EpanetExReferencedDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange ) : base( field, fieldAttributes, dataExchange )
		{
			// The cast throws if the exchange's importer data source is not an
			// EpanetExporterDataSource.
			m_dataSource = (EpanetExporterDataSource)dataExchange.ImporterDataSource;
		}
	}
}
