/*
 * Prefixes a control set label with the element ID and a colon, so equal labels on different
 * elements differ: element 12 with "Night" gives "12:Night".
 */
using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsLogicalControlSetLabelDataTransformation : DataTransformationBase
	{
		public GemsLogicalControlSetLabelDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer ){}

		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			string label = (string)sourceValue;
			// A null label passes through unchanged.
			if( label == null )
				return sourceValue;

			return context.ElementID.ToString() + ":" + label;
		}
	}
}
