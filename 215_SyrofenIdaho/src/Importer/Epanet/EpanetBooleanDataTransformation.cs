/*
 * Reads a boolean field: null and bool values pass through, a string is parsed as a boolean, and
 * any other type is returned unchanged.
 */
using System;
using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Epanet
{
	public class EpanetBooleanDataTransformation : DataTransformationBase
	{
		public EpanetBooleanDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer )
		{}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			if( sourceValue == null )
				return sourceValue;

			Type sourceValType = sourceValue.GetType();

			if( sourceValType == typeof(bool) )
				return sourceValue;

			// need this for unit test... db is being passed in as a string
			if( sourceValType == typeof(string) )
			{
				bool newVal = false;
				// bool.TryParse accepts only "true" or "false" in any letter case, so text such as
				// "1" or "yes" fails and leaves newVal false.
				bool.TryParse( (string)sourceValue, out newVal );
				return newVal;
			}

			return sourceValue;
		}
	}
}
