/*
 * Parses the source text into a double and hands it to the base's unitized conversion.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExStringToUnitizedDataTransformation.
	/// </summary>
	public sealed class EpanetExStringToUnitizedDataTransformation : EpanetExUnitizedDataTransformation
	{
		public EpanetExStringToUnitizedDataTransformation(IField field, IDictionary fieldAttributes, 
			DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
        }

        protected sealed override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            // A non-string source makes the cast throw, and since the base always receives a
            // double, its null and DBNull check never returns null here.
            double doubleDataTotransform = StringLibrary.ParseDoubleAny((string)sourceValue, 0);
            return base.TransformValueImpl(context, doubleDataTotransform);
        }
	}
}
