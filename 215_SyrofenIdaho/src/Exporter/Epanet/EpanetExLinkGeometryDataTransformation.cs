#region Imports

using System;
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
	public sealed class EpanetExLinkGeometryDataTransformation : EpanetExUnitizedDataTransformation
	{

		#region Constructors
		/// <param name="field"></param>
		/// <param name="fieldAttributes"></param>
		/// <param name="dataExchange"></param>
		public EpanetExLinkGeometryDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field,fieldAttributes, dataExchange)
		{
		}

		/// <exclude></exclude>
		protected sealed override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			int i;
			GeometryPoint[] gpg = (GeometryPoint[])sourceValue;
			double[] coordsArray;
			int gpgLength = gpg.Length;
			// Two or fewer points hold only the end nodes, so there are no vertices to write and
			// null is returned.
			if(gpgLength <= 2)
			{
				return null;
			}
			// Each interior point adds X and Y; five points give three vertices and six values.
			coordsArray = new double[(gpgLength - 2) * 2];
			//Convert all points except the first and the last, which belong to the nodes.
			for(i = 1; i < gpgLength - 1; i++)
			{
				coordsArray[(i - 1) * 2] = 
					m_toUnit.ConvertFrom(gpg[i].X, m_fromUnit); 
				coordsArray[((i - 1) * 2) + 1] = 
					m_toUnit.ConvertFrom(gpg[i].Y, m_fromUnit);
			}
			return coordsArray;
		}
		#endregion
	}//End class
}//End namespace
