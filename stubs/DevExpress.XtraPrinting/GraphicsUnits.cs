// Stand-in for DevExpress.XtraPrinting.GraphicsDpi and GraphicsUnitConverter: the resolutions of
// the measuring units (units per inch) and conversion between them.
using System;
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public static class GraphicsDpi
    {
        public const float Pixel = 96f;
        public const float Inch = 1f;
        public const float Point = 72f;
        public const float Document = 300f;
        public const float Millimeter = 25.4f;
        public const float HundredthsOfAnInch = 100f;
        public const float TenthsOfAMillimeter = 254f;
        public const float HundredthsOfAMillimeter = 2540f;

        public static float UnitToDpi(GraphicsUnit unit)
        {
            switch (unit)
            {
                case GraphicsUnit.Display:
                    return HundredthsOfAnInch;
                case GraphicsUnit.Pixel:
                    return Pixel;
                case GraphicsUnit.Point:
                    return Point;
                case GraphicsUnit.Inch:
                    return Inch;
                case GraphicsUnit.Document:
                    return Document;
                case GraphicsUnit.Millimeter:
                    return Millimeter;
                default:
                    throw new ArgumentException("Unsupported unit: " + unit);
            }
        }
    }

    public static class GraphicsUnitConverter
    {
        public static float Convert(float value, float fromDpi, float toDpi)
        {
            return value * toDpi / fromDpi;
        }

        public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit)
        {
            return Convert(value, GraphicsDpi.UnitToDpi(fromUnit), GraphicsDpi.UnitToDpi(toUnit));
        }
    }
}
