/*
 * Normalizes an integer field to its plain text form by parsing the source's ToString as an Int32
 * and writing the number back out as text.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	public class FenleLixExIntToString : DataTransformationBase 
	{
		public FenleLixExIntToString(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		#region DataTransformationBase implementation

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) 
		{
			// Spaces, a plus sign and leading zeros drop out, so " +007" becomes "7"; "3.5" or
			// empty text throws FormatException.
			int i = Int32.Parse(sourceValue.ToString());

			return i.ToString();
		}

		#endregion
	}
}
