using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace  Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Summary description for EpanetIntegerDataTransformation.
	/// </summary>
	public class EpanetIntegerDataTransformation : DataTransformationBase
	{
		/// <summary>
		/// Adds no conversion of its own beyond the base transformation.
		/// </summary>
		public EpanetIntegerDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer )
		{}

		/// <summary>
		/// A number of the file as a whole number (a decimal one is cut, as EPANET does).
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			if( sourceValue == null )
				return null;
			string text = sourceValue as string;
			double value = text != null ? Syrofen.Support.Library.StringLibrary.ParseDoubleAny( text, 0 ) : System.Convert.ToDouble( sourceValue, System.Globalization.CultureInfo.InvariantCulture );
			return (int)value;
		}
	}
}
