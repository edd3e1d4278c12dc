/*
 * Narrows a list of reference rows to one referenced ID. A list of exactly one row passes that
 * row's first column to the base class's ID transformation, and an empty list or one with several
 * rows gives null.
 */
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
	public class GemsManyToManyReferencedDataTransformation : GenericReferencedIDDataTransformation
	{
		#region Constructors
		public GemsManyToManyReferencedDataTransformation(IField field, IDictionary fieldAttributes, 
            DataExchangeBase importer) : 
                base(field, fieldAttributes, importer)
		{

		}
		#endregion

		#region Overrides
		protected override object TransformValueImpl(DataTransformationContext context, 
			object sourceValue)
		{
			// A source that is not an IList throws InvalidCastException here, and a null source
			// throws at Count.
			IList originalRIDList = (IList)sourceValue;

			if (originalRIDList.Count == 1)
			{
				object[] picked = (object[])(originalRIDList[0]);
				object originalRID = picked[0];

				return base.TransformValueImpl(context, originalRID);
			}

			return null;
		}
		#endregion
	}
}
