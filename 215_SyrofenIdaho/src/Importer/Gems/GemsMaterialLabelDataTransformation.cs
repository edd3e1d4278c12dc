/*
 * At construction, builds a table from pipe material IDs to labels. Each HMIPipeMaterial row's
 * first column is the ID. The HMIModelingElement row found by that ID supplies the label, and the
 * pair goes into m_materialLabelsDic.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsMaterialLabelDataTransformation : DataTransformationBase
	{
		private IHmIDToObjectDictionary m_materialLabelsDic;

		public GemsMaterialLabelDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer ) 
		{
			GemsImporterDataSource importerDataSource = (GemsImporterDataSource)importer.ImporterDataSource;
			DaoRecordset modelingRecordset = importerDataSource.GetTable( "HMIModelingElement" );
			DaoRecordset pipeMaterialRecordset = importerDataSource.GetTable( "HMIPipeMaterial" );

			m_materialLabelsDic = new HmIDToObjectHashtable();
			// Starts at the first row and advances until EOF, so each material row is read once.
			pipeMaterialRecordset.MoveFirst();
			while( !pipeMaterialRecordset.EOF )
			{
				int modelingElementID = pipeMaterialRecordset.GetInt32FieldValue( 0 );
				modelingRecordset.Seek( modelingElementID );
				object label = modelingRecordset.GetFieldValue( "Label" );

				m_materialLabelsDic.Add( modelingElementID, label );
				pipeMaterialRecordset.MoveNext();
			}
		}
	}
}
