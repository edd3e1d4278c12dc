using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///Converts 2D polyon geometry to IModel format.
	///</summary>
	public partial class GeometryPolygon2DDataTransformation : GeometryDataTransformationBase
	{
		///<summary>
		///<see cref="IModelPlugIn.GeometryPolygon2DDataTransformation"/>
		///</summary>
		///<param name="field">The OpenFlows field</param>
		///<param name="fieldAttributes">XML node attributes</param>
		///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
		public GeometryPolygon2DDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
		}

		#region Utilities

		///<param name="context"><see cref="Syrofen.Domain.DataExchange.IModelPlugIn.DataTransformationContext"/></param>
		///<param name="sourceValue">The IModel geometry.</param>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			// Vertices are converted in place, so the caller's source arrays are changed to uors.
			GeometryPoint[][] vertexCollection =  (GeometryPoint[][])sourceValue;
			// Rings are handled one by one; an empty collection or an empty ring simply passes
			// through unchanged.
			for (int i = 0; i < vertexCollection.Length; i++)
			{
				GeometryPoint[] vertices = vertexCollection[i];
				for (int j = 0; j < vertices.Length; j++)
				{
					vertices[j] = ConvertToUors(vertices[j]);
				}
			}
			// Elevation comes back in storage units and is converted with the same factor as X and
			// Y.
			return NewPolygon(vertexCollection, ConvertToUors(GetElevation(context)), context.OldElementID);
		}

		//Derived classes can override if elevation is needed.
		///<param name="context"><see cref="Syrofen.Domain.DataExchange.IModelPlugIn.DataTransformationContext"/></param>
		protected virtual double GetElevation(DataTransformationContext context)
		{
			return 0.0;
		}
		#endregion
	}
}
