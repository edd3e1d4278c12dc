using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///Transforms 2D point geometry into 3D IModel geometry with zero elevation.
	///</summary>
	class GeometryPoint3DZeroElevation : GeometryPoint3DDataTransformation
	{
		///<summary>
		///<see cref="IModelPlugIn.GeometryPoint3DDataTransformation"/>
		///</summary>
		///<param name="field">The OpenFlows field</param>
		///<param name="fieldAttributes">XML node attributes</param>
		///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
		public GeometryPoint3DZeroElevation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
		}

		#region Utilities

		/// <summary>
		/// Elevation is always zero, whatever is in the field attributes.
		/// </summary>
		override protected double GetElevation(DataTransformationContext context)
		{
			return 0.0;
		}

		/// <summary>
		/// Overridden so the base constructor never looks up an elevation field, leaving
		/// GetElevation as the only source of height.
		/// </summary>
		override protected void CacheElevationField(IDictionary fieldAttributes)
		{
			//No need for this does nothing 
		}

		#endregion
	}
}
