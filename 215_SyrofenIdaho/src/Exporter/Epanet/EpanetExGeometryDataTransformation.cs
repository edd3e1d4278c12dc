#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Converts geometry to and from among various units.
	/// </summary>
	public sealed class EpanetExGeometryDataTransformation : EpanetExUnitizedDataTransformation
	{

		#region Constructors
		/// <param name="field"></param>
		/// <param name="fieldAttributes"></param>
        /// <param name="dataExchange"></param>
		public EpanetExGeometryDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field,fieldAttributes, dataExchange)
		{
		}

		/// <summary>
		/// A node's point as the X and Y of its COORDINATES line, in the file's length unit.
		/// </summary>
		protected sealed override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			if(!(sourceValue is GeometryPoint))
			{
				return null;
			}
			GeometryPoint point = (GeometryPoint)sourceValue;
			return new double[] { m_toUnit.ConvertFrom(point.X, m_fromUnit), m_toUnit.ConvertFrom(point.Y, m_fromUnit) };
		}
		#endregion
	}//End class
}//End namespace
