/*
 * Turns a simple control's record ID into the ID the importer assigned to that control's element.
 * The record's ElementID is queried from HMIControlRecord and mapped through the importer, and the
 * recordset is disposed afterwards.
 */
using System;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsSimpleControlElementIDDataTransformation: DataTransformationBase
	{
		public GemsSimpleControlElementIDDataTransformation(IField field, System.Collections.IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer)
		{
		}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{	
			DaoRecordset recordset = null;
			object idToVerify;
			GemsImporterDataSource importerDataSource = (GemsImporterDataSource)m_importer.ImporterDataSource;
			
			try
			{
				object[] item = new object[1]{ Convert.ToInt32( sourceValue, CultureInfo.InvariantCulture ) };
				// The one-element object array binds to Format's params argument, so {0} is the
				// integer itself. Converting first means only a number enters the query text.
				string sql = string.Format( "SELECT ElementID FROM HMIControlRecord WHERE RecordID = {0}", item);
				
				recordset = importerDataSource.GetFromQuery( sql );
				byte elementNotFound = recordset.EOF ? (byte)1 : (byte)0;
				System.Diagnostics.Debug.Assert( elementNotFound == 0 );

				idToVerify = m_importer.GetAssignedIDForSourceID( recordset.GetInt32FieldValue(0) );
				
			}
			finally
			{
				recordset.Dispose();
			}

			return idToVerify;
		}
	}
}
