/*
 * Converts a stored element reference, an integer ID, into the label the exporter data source
 * knows that element by. The data source is read from the exchange once, in the constructor.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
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
			m_dataSource = (EpanetExporterDataSource)dataExchange.ImporterDataSource;
		}

		/// <summary>
		/// The label the file knows the referenced element by; none when nothing is referenced.
		/// </summary>
		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			// Null, DBNull and 0 all count as no reference; any other value must be a boxed int,
			// or the cast throws.
			if( sourceValue == null || sourceValue == System.DBNull.Value || (int)sourceValue == 0 )
				return null;
			return m_dataSource.GetElementLabel( (int)sourceValue );
		}
	}
}
