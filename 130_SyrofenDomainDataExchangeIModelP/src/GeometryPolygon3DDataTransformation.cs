using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///Converts 2D surfaces to IModel format.
	///</summary>
	///<remarks>
	///Derived classes can override if elevation is needed.
	///</remarks>
	public class GeometryPolygon3DDataTransformation : GeometryPolygon2DDataTransformation
	{
		///<summary>
		///<see cref="IModelPlugIn.GeometryPolygon3DDataTransformation"/>
		///</summary>
		///<param name="field">The OpenFlows field</param>
		///<param name="fieldAttributes">XML node attributes</param>
		///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
		public GeometryPolygon3DDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
		}

		#region Utilities

		///<param name="context"><see cref="Syrofen.Domain.DataExchange.IModelPlugIn.DataTransformationContext"/></param>
		protected override double GetElevation(DataTransformationContext context)
		{
			// Returns zero here; subclasses supply real elevations.
			return 0.0;
		}
		#endregion
	}
}
