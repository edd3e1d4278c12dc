/*
 * Maps the unit names stored in a LandXML Units element to UnitConversionManager.UnitIndex values
 * and back. InitializeTable declares one string column per measured quantity, with linearUnit
 * defaulting to "foot" and every other column to "none". Each unit property reads its column
 * through GetValue and passes the text to GetUnitIndex. Diameter, elevation, width and height fall
 * back to LinearUnit when their column holds "none", area falls back to Acres, and flow has no
 * fallback. GetUnitLabel is the reverse lookup, used to turn a UnitIndex back into the label text.
 */
using System;
using Syrofen.Support.Units;
using System.Xml.XPath;

namespace Syrofen.Support.LandXML.Data
{
    public class UnitsLandXmlElement : LandXmlDataTableElement
	{
        public UnitsLandXmlElement() : base("Units")
        {
        }

		protected override void InitializeTable()
		{
			// This is the only column with a real unit as its default, so LinearUnit resolves to
			// Feet unless the element supplies another linearUnit. Every length property that
			// falls back to LinearUnit gets Feet the same way.
			AddColumn("linearUnit", typeof(string), "foot");
			// The remaining thirteen columns default to "none", which the properties below read as
			// "no unit given".
			AddColumn("volumeUnit", typeof(string), "none");
			AddColumn("diameterUnit", typeof(string), "none");
			AddColumn("elevationUnit", typeof(string), "none");
			AddColumn("areaUnit", typeof(string), "none");
			AddColumn("pressureUnit", typeof(string), "none");
			AddColumn("temperatureUnit", typeof(string), "none");
			AddColumn("widthUnit", typeof(string), "none");
			AddColumn("heightUnit", typeof(string), "none");
			AddColumn("velocityUnit", typeof(string), "none");
			AddColumn("flowUnit", typeof(string), "none");
			AddColumn("directionUnit", typeof(string), "none");
			AddColumn("angularUnit", typeof(string), "none");
			AddColumn("latLongAngularUnit", typeof(string), "none");

			// AddElement is called only after all fourteen columns have been declared.
			AddElement();
		}

		public UnitConversionManager.UnitIndex LinearUnit
		{
			// With the column default "foot" this returns Feet. There is no fallback here, so
			// "none" gives UnitIndex.None and an unknown label throws from GetUnitIndex.
			get {return GetUnitIndex((string)GetValue("linearUnit"));}
		}

		/// <summary>
		/// Example: with diameterUnit "none" and linearUnit "meter", the check below returns
		/// LinearUnit, so diameters are read in Meters. Any other label is looked up directly.
		/// </summary>
		public UnitConversionManager.UnitIndex DiameterUnit
		{
			get 
			{
				string diameterUnit = (string)GetValue("diameterUnit");
				if(diameterUnit == "none")
					return LinearUnit;

				return GetUnitIndex(diameterUnit);
			}
		}

		/// <summary>
		/// Uses the same fallback as DiameterUnit: an elevation with no unit of its own is taken in
		/// the linear unit.
		/// </summary>
		public UnitConversionManager.UnitIndex ElevationUnit
		{
			get 
			{
				string elevUnit = (string)GetValue("elevationUnit");
				if(elevUnit == "none")
					return LinearUnit;

				return GetUnitIndex(elevUnit);
			}
		}

		/// <summary>
		/// Width and height follow the same rule, replacing "none" with LinearUnit.
		/// </summary>
		public UnitConversionManager.UnitIndex WidthUnit
		{
			get 
			{
				string unit = (string)GetValue("widthUnit");
				if(unit == "none")
					return LinearUnit;

				return GetUnitIndex(unit);
			}
		}

		public UnitConversionManager.UnitIndex HeightUnit
		{
			get 
			{
				string unit = (string)GetValue("heightUnit");
				if(unit == "none")
					return LinearUnit;

				return GetUnitIndex(unit);
			}
		}


		/// <summary>
		/// Unlike the length properties, "none" is not replaced here. The column default goes
		/// through GetUnitIndex and yields UnitIndex.None, so callers receive that value whenever
		/// no flow unit is set.
		/// </summary>
		public UnitConversionManager.UnitIndex FlowUnit
		{
			get 
			{
				string flowUnit = (string)GetValue("flowUnit");
				return GetUnitIndex(flowUnit);
			}
		}

		/// <summary>
		/// The fallback is fixed at Acres and does not follow LinearUnit. A file with linearUnit
		/// "meter" and no areaUnit still reports areas in Acres.
		/// </summary>
		public UnitConversionManager.UnitIndex AreaUnit
		{
			get 
			{
				string areaUnit = (string)GetValue("areaUnit");
				if(areaUnit == "none")
					return UnitConversionManager.UnitIndex.Acres;

				return GetUnitIndex(areaUnit);
			}
		}

		/// <summary>
		/// Matching is exact and case-sensitive, so "Meter" or "meters" reach the default branch
		/// and throw an IndexOutOfRangeException carrying the label. A null label takes the same
		/// path. Both "foot" and "feet" give Feet.
		/// </summary>
		public UnitConversionManager.UnitIndex GetUnitIndex(string unitLabel)
		{
			switch(unitLabel)
			{
				case "none":
					return UnitConversionManager.UnitIndex.None;
					
				case "hectare":
					return UnitConversionManager.UnitIndex.Hectares;
					
				case "squareMeter":
					return UnitConversionManager.UnitIndex.SquareMeters;
					
				case "squareMillimeter":
					return UnitConversionManager.UnitIndex.SquareMillimeters;
					
				case "squareCentimeter":
					return UnitConversionManager.UnitIndex.SquareCentimeters;
					
				case "acre":
					return UnitConversionManager.UnitIndex.Acres;
					
				case "squareFoot":
					return UnitConversionManager.UnitIndex.SquareFeet;
					
				case "squareInch":
					return UnitConversionManager.UnitIndex.SquareInches;
					
				case "squareMiles":
					return UnitConversionManager.UnitIndex.SquareMiles;
					
				case "millimeter":
					return UnitConversionManager.UnitIndex.Millimeters;
					
				case "centimeter":
					return UnitConversionManager.UnitIndex.Centimeters;				
					
				case "meter":
					return UnitConversionManager.UnitIndex.Meters;
					
				case "kilometer":
					return UnitConversionManager.UnitIndex.Kilometers;
					
				case "foot":
				case "feet":
					return UnitConversionManager.UnitIndex.Feet;
					
				case "USSurveyFoot":
					return UnitConversionManager.UnitIndex.USSurveyFoot;
					
				case "inch":
					return UnitConversionManager.UnitIndex.Inches;
				
				case "mile":
					return UnitConversionManager.UnitIndex.Miles;
					
				case "cubicMeter":
					return UnitConversionManager.UnitIndex.CubicMeters;
					
				case "liter":
					return UnitConversionManager.UnitIndex.Liters;
					
				case "USGallon":
					return UnitConversionManager.UnitIndex.Gallons;
					
				case "IMP_gallon":
					return UnitConversionManager.UnitIndex.ImpGallons;
					
				case "cubicInch":
					return UnitConversionManager.UnitIndex.CubicInches;
					
				case "cubicFeet":
					return UnitConversionManager.UnitIndex.CubicFeet;
					
				case "cubicYard":
					return UnitConversionManager.UnitIndex.CubicYards;
					
				case "acreFeet":
					return UnitConversionManager.UnitIndex.AcreFeet;
					
				case "celsius":
					return UnitConversionManager.UnitIndex.Celsius;
					
				case "fahrenheit":
					return UnitConversionManager.UnitIndex.Fahrenheit;
					
				case "metersPerSecond":
					return UnitConversionManager.UnitIndex.MetersPerSecond;
					
				case "kilometersPerHour":
					return UnitConversionManager.UnitIndex.VelocityKilometersPerHour;
					
				case "feetPerSecond":
					return UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
					
				case "milesPerHour":
					return UnitConversionManager.UnitIndex.VelocityMilePerHour;
					
				case "cubicMeterSecond":
					return UnitConversionManager.UnitIndex.CubicMetersPerSecond;
					
				case "literPerSecond":
					return UnitConversionManager.UnitIndex.LitersPerSecond;
					
				case "literPerMinute":
					return UnitConversionManager.UnitIndex.LitersPerMinute;
					
				case "gallonPerDay":
					return UnitConversionManager.UnitIndex.GallonsPerDay;
					
				case "cubicFeetDay":
					return UnitConversionManager.UnitIndex.CubicFeetPerDay;
					
				case "US_gallonPerMinute":
					return UnitConversionManager.UnitIndex.GallonsPerMinute;
					
				case "IMP_gallonPerMinute":
					return UnitConversionManager.UnitIndex.ImperialGallonsPerMinute;
					
				case "acreFeetDay":
					return UnitConversionManager.UnitIndex.AcreFeetPerDay;
					
				case "cubicFeetSecond":
					return UnitConversionManager.UnitIndex.CubicFeetPerSecond;
					
				case "radians":
					return UnitConversionManager.UnitIndex.AngleRadians;
					
				// This label contains a space, unlike the camel-case names above, and it must
				// match exactly.
				case "decimal degrees":
					return UnitConversionManager.UnitIndex.AngleDegrees;

				default:
					throw new IndexOutOfRangeException(unitLabel);
			}
		}

		/// <summary>
		/// This reverses GetUnitIndex for every value that method can return except None, which has
		/// no case here and throws. Where two labels share an index, only one label comes back:
		/// Feet becomes "foot", so reading "feet" and writing it back gives "foot".
		/// </summary>
		public string GetUnitLabel(UnitConversionManager.UnitIndex index)
		{
			switch(index)
			{
				case UnitConversionManager.UnitIndex.Hectares:
					return "hectare";

				case UnitConversionManager.UnitIndex.SquareMeters:
					return "squareMeter";

				case UnitConversionManager.UnitIndex.SquareMillimeters:
					return "squareMillimeter"; 

				case UnitConversionManager.UnitIndex.SquareCentimeters:
					return "squareCentimeter";

				case UnitConversionManager.UnitIndex.Acres:
					return "acre";

				case UnitConversionManager.UnitIndex.SquareFeet:
					return "squareFoot";

				case UnitConversionManager.UnitIndex.SquareInches:
					return "squareInch";

				case UnitConversionManager.UnitIndex.SquareMiles:
					return "squareMiles";

				case UnitConversionManager.UnitIndex.Millimeters:
					return "millimeter";

				case UnitConversionManager.UnitIndex.Centimeters:
					return "centimeter";

				case UnitConversionManager.UnitIndex.Meters:
					return "meter";

				case UnitConversionManager.UnitIndex.Kilometers:
					return "kilometer";

				case UnitConversionManager.UnitIndex.Feet:
					return "foot";

				case UnitConversionManager.UnitIndex.USSurveyFoot:
					return "USSurveyFoot";

				case UnitConversionManager.UnitIndex.Inches:
					return "inch";

				case UnitConversionManager.UnitIndex.Miles:
					return "mile";
					
				case UnitConversionManager.UnitIndex.CubicMeters:
					return "cubicMeter";

				case UnitConversionManager.UnitIndex.Liters:
					return "liter";

				case UnitConversionManager.UnitIndex.Gallons:
					return "USGallon";

				case UnitConversionManager.UnitIndex.ImpGallons:
					return "IMP_gallon";

				case UnitConversionManager.UnitIndex.CubicInches:
					return "cubicInch";

				case UnitConversionManager.UnitIndex.CubicFeet:
					return "cubicFeet";

				case UnitConversionManager.UnitIndex.CubicYards:
					return "cubicYard";

				case UnitConversionManager.UnitIndex.AcreFeet:
					return "acreFeet";

				case UnitConversionManager.UnitIndex.Celsius:
					return "celsius";

				case UnitConversionManager.UnitIndex.Fahrenheit:
					return "fahrenheit";

				case UnitConversionManager.UnitIndex.MetersPerSecond:
					return "metersPerSecond";

				case UnitConversionManager.UnitIndex.VelocityKilometersPerHour:
					return "kilometersPerHour";

				case UnitConversionManager.UnitIndex.VelocityFeetPerSecond:
					return "feetPerSecond";

				case UnitConversionManager.UnitIndex.VelocityMilePerHour:
					return "milesPerHour";

				case UnitConversionManager.UnitIndex.CubicMetersPerSecond:
					return "cubicMeterSecond";

				case UnitConversionManager.UnitIndex.LitersPerSecond:
					return "literPerSecond";

				case UnitConversionManager.UnitIndex.LitersPerMinute:
					return "literPerMinute";

				case UnitConversionManager.UnitIndex.GallonsPerDay:
					return "gallonPerDay";
					
				case UnitConversionManager.UnitIndex.CubicFeetPerDay:
					return "cubicFeetDay";

				case UnitConversionManager.UnitIndex.GallonsPerMinute:
					return "US_gallonPerMinute";
					
				case UnitConversionManager.UnitIndex.ImperialGallonsPerMinute:
					return "IMP_gallonPerMinute";

				case UnitConversionManager.UnitIndex.AcreFeetPerDay:
					return "acreFeetDay";
					
				case UnitConversionManager.UnitIndex.CubicFeetPerSecond:
					return "cubicFeetSecond";

				case UnitConversionManager.UnitIndex.AngleRadians:
					return "radians";

				case UnitConversionManager.UnitIndex.AngleDegrees:
					return "decimal degrees";

				default:
					throw new IndexOutOfRangeException(index.ToString());
			}
		}
    }
    
    
}
