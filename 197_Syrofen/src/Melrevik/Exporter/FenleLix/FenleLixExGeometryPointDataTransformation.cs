using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	public class FenleLixExGeometryPointDataTransformation : DataTransformationBase, IUnitizedDataTransformation
	{
		public FenleLixExGeometryPointDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}


		#region IUnitizedDataTransformation Members

		/// <summary>
		/// The geometry values are treated as feet, with no explicit transformation of their own.
		/// </summary>
		public Syrofen.Support.Units.Unit GetDisplayUnit()
		{
            return Unit.Feet;
		}

		#endregion

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			return sourceValue;
		}
	}
}
