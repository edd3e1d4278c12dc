/*
 * Tests unit conversion, numeric and elapsed-time formatting, and text lookup. Unit objects are
 * shared instances looked up by serialized string or enum value, and formatters convert a value
 * stored in one unit into the display unit of the chosen unit system. The text tests cover lookups
 * with and without format arguments, the key-as-fallback rule, and an assembly-loading event that
 * can keep an assembly's texts out of a new text manager. The constructor sets the invariant
 * culture so formatted numbers use a dot, and Dispose puts back the culture that was there before.
 */
using System;
using System.Globalization;
using System.Threading;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Support.Tests
{
    public class UnitsAndTextTests : IDisposable
    {
        private readonly CultureInfo m_culture = Thread.CurrentThread.CurrentCulture;

        public UnitsAndTextTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = m_culture;
        }

        [Fact]
        public void FormatterShowsStoredValueInTheUnitSystemsDisplayUnitAndReadsItBack()
        {
            // Values are stored in meters; ResetDefault chooses feet or meters for display
            // according to the unit system.
            NumericFormatter formatter = new NumericFormatter(1, "elevation", "f", 2, Unit.Meters, Unit.Feet, true, "Elevation");

            formatter.ResetDefault(UnitSystem.UsCustomary);
            // 1 m is 3.2808 ft, which the "f" format with 2 decimals shows as "3.28"; reading "1"
            // as feet gives 0.3048 m.
            Assert.Equal("3.28", formatter.StringFromDoubleUnit(1.0, Unit.Meters));
            Assert.Equal(0.3048, formatter.DoubleUnitFromString(Unit.Meters, "1"), 6);

            formatter.ResetDefault(UnitSystem.Si);
            Assert.Equal("1.00", formatter.StringFromDoubleUnit(1.0, Unit.Meters));
        }

        [Fact]
        public void ConverterUnitsAndFactorsConvertBothWays()
        {
            // Temperature needs an offset as well as a factor: 100 °C is 212 °F, and 32 °F is 0
            // °C.
            Assert.Equal(212.0, Unit.Fahrenheit.ConvertFrom(100.0, Unit.Celsius), 9);
            Assert.Equal(0.0, Unit.Celsius.ConvertFrom(32.0, Unit.Fahrenheit), 9);
            // ConversionFactor gives meters per foot here, 0.3048.
            Assert.Equal(0.3048, Unit.Feet.ConversionFactor(Unit.Meters), 9);
            Assert.Equal(60.0, Unit.Minutes.ConvertFrom(1.0, Unit.Hours), 9);
        }

        [Fact]
        public void DerivedUnitsConvertWithTheirOwnFactors()
        {
            // 1000 per meter equals 1 per millimeter.
            Assert.Equal(1.0, Unit.PerMillimeter.ConvertFrom(1000.0, Unit.PerMeter), 9);
            // 1 in/h/°F is 25.4 mm/h for each 1/1.8 °C, which is 25.4 × 1.8 mm/h/°C.
            Assert.Equal(1.0, Unit.InchesPerHourPerDegreeFahrenheit.ConvertFrom(25.4 * 1.8, Unit.MillimetersPerHourPerDegreeCelsius), 9);
            Assert.Equal(1.0, Unit.PoundSecondPerSquareFoot.ConvertFrom(47.8831726, Unit.KilogramsPerMeterPerSecond), 9);
            // 100 mi is 160.9344 km, so 1 break per year per km is 160.9344 breaks per year per
            // 100 mi.
            Assert.Equal(160.9344, Unit.BreaksPerYrPer100Mi.ConvertFrom(1.0, Unit.BreaksPerYrPerKm), 9);
        }

        [Fact]
        public void UnitsRoundTripThroughTheirStoredForms()
        {
            // Assert.Same requires the very same shared Unit object back, not just an equal one.
            Assert.Same(Unit.CFS, Unit.FromSerializedString(Unit.CFS.ToSerializedString()));
            Assert.Same(Unit.Feet, Unit.FromDimensionEnum(Unit.Feet.Dimension, Unit.Feet.EnumValue));
            Assert.Same(Dimension.Length, Dimension.FromEnum((int)DimensionType.Length));
        }

        [Fact]
        public void UnknownUnitGivesUnknownIndex()
        {
            Unit unit = Unit.FromSerializedString("noSuchUnit");

            Assert.Null(unit);
            // A null unit maps to UnitIndex.None, while a known unit such as feet has a real
            // index.
            Assert.Equal(UnitConversionManager.UnitIndex.None, UnitConversionManager.Current.UnitIndexFor(unit));
            Assert.NotEqual(UnitConversionManager.UnitIndex.None, Unit.Feet.UnitIndex);
        }

        [Fact]
        public void ElapsedTimeUsesTheFormatTextsOfTheStringTable()
        {
            DateTimeFormatter formatter = new DateTimeFormatter(2, "time", Unit.Hours, "f", 2, null);
            formatter.SetDateTimeFormat(DateTimeFormats.ElapsedTimeLong);

            // 26.5 h is 1 day, 2 hours and 30 minutes, shown as days:hours:minutes:seconds with
            // the ":" separator taken from the string table.
            Assert.Equal("1:02:30:00", formatter.StringFromDoubleUnit(26.5, Unit.Hours));
            Assert.Equal(26.5, formatter.DoubleUnitFromString(Unit.Hours, "1:02:30:00"), 9);
        }

        [Fact]
        public void TextIsLookedUpWithAndWithoutArguments()
        {
            // The indexer with an argument formats the stored text "{0}.bak" with "model.stsw";
            // GetStringWithoutParameterLookup returns the raw format text.
            Assert.Equal("model.stsw.bak", TextManager.Current["hslBackupFileName", "model.stsw"]);
            Assert.Equal(":", TextManager.Current["DateTimeFormatter_ElapsedLongSeperator"]);
            Assert.Equal("{0}.bak", TextManager.Current.GetStringWithoutParameterLookup("hslBackupFileName"));
        }

        [Fact]
        public void MissingKeyGivesTheKeyItself()
        {
            Assert.Equal("noSuchTextKey", TextManager.Current["noSuchTextKey"]);
            // The key is also returned when arguments are given, so the missing text is never
            // formatted.
            Assert.Equal("noSuchTextKey", TextManager.Current["noSuchTextKey", "value"]);
        }

        [Fact]
        public void AssemblyLeftOutByTheLoadingHandlerAddsNoTexts()
        {
            TextManagerAssemblyLoadingDelegate handler = delegate(TextManagerEventArgs e)
            {
                if (e.Assembly == typeof(TextManager).Assembly)
                {
                    // Setting IncludeAssembly to false keeps this assembly's texts out of any
                    // TextManager built while the handler is attached.
                    e.IncludeAssembly = false;
                }
            };
            // The shared manager is built before the handler is attached, so it keeps its texts.
            Assert.NotNull(TextManager.Current);
            TextManager.TextManagerAssemblyLoading += handler;
            try
            {
                // The new manager is built without this assembly's texts, so the lookup falls back
                // to the key itself.
                Assert.Equal("hslBackupFileName", new TextManager()["hslBackupFileName"]);
            }
            finally
            {
                // The event is static, so the handler is removed in finally to stop it affecting
                // other tests and managers.
                TextManager.TextManagerAssemblyLoading -= handler;
            }
        }
    }
}
