/*
 * Passes one demand adjustment row, read as an object array, to the collection base as a list that
 * holds only that row.
 */
using System.Collections;

using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	/// <summary>
	/// Summary description for GemsDemandAdjustmentDataTransformation.
	/// </summary>
	public class GemsDemandAdjustmentDataTransformation : CollectionDataTransformationBase
	{
		public GemsDemandAdjustmentDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer ){}

		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			IList adjustmentList;
			
			// The source value must be an object array, and each call yields a one-row collection.
			object[] adjustment = (object[])sourceValue;
			adjustmentList = new ArrayList();			
			adjustmentList.Add( adjustment );

			return base.TransformValueImpl( context, adjustmentList );
		}
	}
}
