/*
 * Builds the control list of a control set. The set's old ID selects its control IDs from the data
 * source's map, each ID becomes a one-column row, and the rows go to the collection base.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Summary description for GemsControlSetItemsDataTransformation.
	/// </summary>
	public class GemsControlSetItemsDataTransformation : CollectionDataTransformationBase
	{
		public GemsControlSetItemsDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer )	{}

		#region IDataTransformation Implementation
		
		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			GemsImporterDataSource importerDataSource = (GemsImporterDataSource)m_importer.ImporterDataSource;

			int controlSetID = context.OldElementID;
			// The map must hold an entry for each control set transformed, because the entry's
			// Count is read right after this line to size the list.
			HmIDCollection controlIDs = (HmIDCollection)importerDataSource.m_controlSetIDTocontrolIDsMap[controlSetID];
			
			IList controlList = new ArrayList( controlIDs.Count );
			for( int i = 0; i < controlIDs.Count; i++ )
			{
				object[] control = new object[] { controlIDs[i] };
				controlList.Add( control );
			}

			return base.TransformValueImpl( context, controlList );
		}

		#endregion
	}
}
