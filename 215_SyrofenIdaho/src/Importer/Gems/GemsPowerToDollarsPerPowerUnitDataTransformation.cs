/*
 * Replaces the power units chosen by the inherited unitized transformation with matching
 * cost-per-power units, so values are read as prices per kilowatt or per horsepower.
 */
using System;
using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataExchange.Gems;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsPowerToDollarsPerPowerUnitDataTransformation : GemsUnitizedDataTransformation
	{
		public GemsPowerToDollarsPerPowerUnitDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer )
		{
			// Runs after the base constructor has set m_fromUnit and m_displayUnit, and replaces
			// both.
			m_fromUnit = GetDollarPerPowerUnitForPowerUnit( m_fromUnit.EnumValue );
			m_displayUnit = GetDollarPerPowerUnitForPowerUnit( m_displayUnit.EnumValue );
		}

		private Unit GetDollarPerPowerUnitForPowerUnit( int enumValue )
		{
			switch( enumValue )
			{
				case (int)Unit.KilowattsValue: return Unit.DollarsPerKiloWatt;
				case (int)Unit.HorsepowerValue: return Unit.DollarsPerHorsepower;
			}
			// Any unit other than kilowatts or horsepower throws IndexOutOfRangeException, so
			// construction fails.
			throw new IndexOutOfRangeException();
		}
	}
}
