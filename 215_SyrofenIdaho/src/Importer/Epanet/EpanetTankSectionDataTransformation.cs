using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Transforms a tank section field value based on the value of a tank curve.
	/// 
	/// </summary>
	public class EpanetTankSectionDataTransformation : EpanetEnumeratedDataTransformation
	{
		/// <summary>
		/// Any non-null source value is read as the tank having a curve.
		/// </summary>
		public EpanetTankSectionDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{}

		/// <summary>
		/// A tank with a curve maps to enumerated value 2 and a tank without one maps to 0. The
		/// enumerated base then resolves these numbers.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			// the following code will determine if the Epanet tank is a steady level or non-steady level tank
			if (sourceValue != null)
				sourceValue = 2;
			else
				sourceValue = 0;

			return base.TransformValueImpl(context, sourceValue);
		}
	}
}
