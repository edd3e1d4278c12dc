/*
 * Tests angle parsing and wrapping, a quantity limited in master-base units while its value is set
 * in feet, and an alias map that, once filled with identifier pairs, adds aliases to described
 * objects looked up from either side of a pair.
 */
using System;
using Bentley.Ogc;
using Xunit;

namespace Bentley.Geospatial.Tests
{
	public class OgcBaseTests
	{
		[Fact]
		public void ConvertsDegreesMinutesSecondsAndNormalisesAngles()
		{
			// Packed as DD.MMSS: 10.3030 is 10 + 30/60 + 30/3600 = 10.508333 degrees, checked to 9
			// decimals.
			Assert.Equal(10.0 + 30.0 / 60 + 30.0 / 3600, OgcUnitConversion.dmsToDegree(10.3030), 9);
			// The sign covers the whole value, minutes and seconds included: -45.5959 gives
			// -45.999722.
			Assert.Equal(-(45.0 + 59.0 / 60 + 59.0 / 3600), OgcUnitConversion.dmsToDegree(-45.5959), 9);
			// Packed as DD.MM: -10.30 is -(10 + 30/60) = -10.5.
			Assert.Equal(-10.5, OgcUnitConversion.dmToDegree(-10.30), 9);
			Assert.Equal(1.5 * Math.PI, OgcAngle.CalculateNormalizedTrigoValue(-0.5 * Math.PI), 12);
			Assert.Equal(Math.PI, OgcAngle.CalculateNormalizedTrigoValue(5 * Math.PI), 12);
		}

		/// <summary>
		/// A length in feet is checked against its quantity type's limitation in metres, the master base.
		/// </summary>
		[Fact]
		public void QuantityIsLimitedInMasterBaseUnits()
		{
			CUnit metre = new CUnit();
			metre.SetUnitType(IOgcUnit.OgcUnitType.Linear);
			CUnit foot = new CUnit();
			foot.SetUnitType(IOgcUnit.OgcUnitType.Linear);
			// The ratio set is 1/0.3048 ≈ 3.28084, yet the ratio to master base asserted below is
			// its reciprocal, 0.3048.
			foot.SetRatio(1 / 0.3048);
			foot.SetTargetUnit(metre);
			foot.SetMasterBase(false);
			CQuantityType lengthType = new CQuantityType();
			lengthType.SetUnitType(IOgcUnit.OgcUnitType.Linear);
			lengthType.SetValueLimitation(new CDoubleValueLimitation(0.0, 5.0));
			CQuantity length = new CQuantity();
			length.SetQuantityType(lengthType);
			length.SetUnit(foot);

			Assert.Equal(0.3048, foot.GetRatioToMasterBase(), 12);
			// 10 ft × 0.3048 = 3.048 m fits the 0 to 5 limit; 20 ft = 6.096 m does not, and the
			// refused value leaves 10 in place, as the string read back shows.
			Assert.True(length.SetValue(10));
			Assert.False(length.SetValue(20));
			Assert.Equal("10", length.GetStringValue());
			// Parsed from text: 15 ft = 4.572 m passes, while 16.5 ft = 5.0292 m exceeds 5 m.
			Assert.True(length.SetStringValue("15"));
			Assert.Equal(15, length.GetValue());
			Assert.False(length.SetStringValue("16.5"));
			Assert.False(foot.IsEquivalentTo(metre));
		}

		private static CIdentifier Id(string key)
		{
			CIdentifier id = new CIdentifier();
			id.SetKey(key);
			return id;
		}

		[Fact]
		public void AliasMapDecoratesObjectsFromEitherSide()
		{
			CGenericAliasMap map = new CGenericAliasMap();
			Assert.True(map.AddAlias(Id("EPSG:6326"), Id("Bentley:WGS84")));
			// Adding the same pair a second time is refused.
			Assert.False(map.AddAlias(Id("EPSG:6326"), Id("Bentley:WGS84")));

			CDescribedObject datum = new CDescribedObject();
			datum.SetKey("EPSG:6326");
			map.DecorateObjectWithAliases(datum, false);
			Assert.Equal(1u, datum.CountAlias());
			Assert.Equal("Bentley:WGS84", datum.GetAlias(0).GetKey());

			// Looked up from its alias, an object gets the identifier it is an alias of.
			CDescribedObject named = new CDescribedObject();
			named.SetAuthorityName("Bentley");
			named.SetAuthorityCode("WGS84");
			map.DecorateObjectWithAliases(named, true);
			Assert.Equal("EPSG:6326", named.GetAlias(0).GetKey());

			// Without an authority name match, identifiers match by their codes.
			CDescribedObject other = new CDescribedObject();
			other.SetKey("OGC:6326");
			// Returns the number of aliases added; here 0, as the authority names differ.
			Assert.Equal(0u, map.DecorateObjectWithAliases(other, false));
			map.SetAuthorityNameMatchRequired(false);
			map.DecorateObjectWithAliases(other, false);
			Assert.Equal("Bentley:WGS84", other.GetAlias(0).GetKey());
		}
	}
}
