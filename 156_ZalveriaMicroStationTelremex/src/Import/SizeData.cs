/*
 * Plain data holder for one conduit size: shape, material, label, dimensions, friction
 * coefficients, catalog class and a native id pointer.
 */
namespace Zalveria.MicroStation.Telremex.Import
{
    public class SizeData
    {
        public string shape, material, label;
        public double rise, span, topRadius, bottomRadius, bottomDistance, cornerRadius, fullArea;
        public double mannings, kutters, darcy, hazen;
        public unsafe sbyte* id;
        public int CatalogConduitClassID, shapeType;
        public System.ValueType Size;
    }
}
