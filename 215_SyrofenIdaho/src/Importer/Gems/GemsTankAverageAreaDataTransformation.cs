/*
 * Converts a tank diameter into a circular area in the field's storage unit.
 */
using System;
using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Globalization;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsTankAverageAreaDataTransformation : Syrofen.Domain.DataExchange.Gems.GemsUnitizedDataTransformation
	{
		double m_diameterUnitFactor;

		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			// The diameter is scaled by m_diameterUnitFactor, squared, then multiplied by pi over
			// four. A scaled diameter of 10 gives about 78.54 square feet.
			double diameter = Convert.ToDouble( sourceValue, CultureInfo.InvariantCulture ) * m_diameterUnitFactor;
			double sqrt = Math.Pow( diameter, 2 );
			double totalArea = sqrt * Math.PI * .25;

			return m_toUnit.ConvertFrom( totalArea, Unit.SquareFeet );
		}

	}
}
