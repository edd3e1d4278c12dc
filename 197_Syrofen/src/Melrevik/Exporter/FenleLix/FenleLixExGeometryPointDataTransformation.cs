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
		public override Syrofen.Support.Units.Unit GetDisplayUnit()
		{
            return Unit.Feet;
		}

		#endregion
	}
}
