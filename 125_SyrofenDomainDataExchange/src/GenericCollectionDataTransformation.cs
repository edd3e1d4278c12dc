/*
 * A concrete collection transformation that adds nothing of its own; all row and column handling
 * comes from CollectionDataTransformationBase.
 */
using System.Collections;
using Syrofen.Support.Support ;

namespace Syrofen.Domain.DataExchange{
	public class GenericCollectionDataTransformation : CollectionDataTransformationBase {
		#region Fields
		#endregion

		public GenericCollectionDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange )
			: base( field, fieldAttributes, dataExchange )
		{}
		
	}
}
