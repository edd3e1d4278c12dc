using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExUnitizedDataTransformation.
	/// </summary>
	public class EpanetExUnitizedToStringDataTransformation : EpanetExUnitizedDataTransformation
	{
		/// <summary>
		/// Adds nothing to the base class, so unit selection is the same.
		/// </summary>
		public EpanetExUnitizedToStringDataTransformation(IField field, IDictionary fieldAttributes, 
			DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
		}

		/// <summary>
		/// The converted value as the text of a keyword line.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			object value = base.TransformValueImpl(context, sourceValue);
			return value == null ? null : ((double)value).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
