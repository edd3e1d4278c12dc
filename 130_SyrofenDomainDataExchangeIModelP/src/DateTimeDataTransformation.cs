/*
 * Turns a field value into export text. A boxed DateTime becomes its Ticks count as a decimal
 * string, and null or a value of any other type becomes an empty string, so the result is always a
 * string.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.DataExchange.IModelPlugIn {
	public class DateTimeDataTransformation : DataTransformationBase {
		#region Constructors

		public DateTimeDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange )
			: base( field, fieldAttributes, dataExchange ) { }

		#endregion

		#region DataTransformationBase overrides

		protected override Object TransformValueImpl(DataTransformationContext context,
			Object sourceValue ) {
			Object returnValue = null;

			if (sourceValue != null && sourceValue.GetType() == typeof(DateTime)) {
				DateTime dateTimeValue = (DateTime)sourceValue;
				// Ticks counts 100-nanosecond intervals, so the text keeps full precision and
				// holds only digits.
				returnValue = dateTimeValue.Ticks.ToString();
			}
			else {
				returnValue = String.Empty;
			}

			return returnValue;
		}

		#endregion

	}

}
