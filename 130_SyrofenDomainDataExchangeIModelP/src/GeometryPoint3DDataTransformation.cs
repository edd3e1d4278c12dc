using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Domain;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///Handles exporting 3D point geometries to IModel format.
	///</summary>
	partial class GeometryPoint3DDataTransformation : GeometryPoint2DDataTransformation
	{
		private IUnitizedField m_elevationField;
		///<summary>
		///<see cref="IModelPlugIn.GeometryPoint3DDataTransformation"/>
		///</summary>
		///<param name="field">The OpenFlows field</param>
		///<param name="fieldAttributes">XML node attributes</param>
		///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
		public GeometryPoint3DDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
			// If caching the elevation field throws, the partly built object is disposed before
			// the exception leaves the constructor.
			bool disposeBase = true;
			try
			{
				CacheElevationField(fieldAttributes);
				disposeBase = false;
			}
			finally
			{
				if (disposeBase)
				{
					Dispose(true);
				}
			}
		}

		#region Utilities

		///<summary>
		///Gets the elevation value associated with the geometry.
		///</summary>
		///<param name="context"><see cref="Syrofen.Domain.DataExchange.IModelPlugIn.DataTransformationContext"/></param>
		///<returns>Elevation in OpenFlows storage units.</returns>
		protected override double GetElevation(DataTransformationContext context)
		{
			// With no elevation field, points sit at elevation zero instead of failing.
			if(m_elevationField != null)
			{
				// The value is read by the element's old id, in storage units; the caller converts
				// it to uors.
				return m_elevationField.GetDoubleValue(context.OldElementID);
			}
			return 0.0;
		}
		#endregion
	}
}
