/*
 * Factory used while reading schemas that replaces array properties of polygons, points or curves
 * with the default instance of ECMultiPolygon, ECMultiPoint or ECMultiCurve. Every other property
 * type passes to the base factory unchanged.
 */
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
    {
    public class GeometrySchemaFactory : ECSchemaDefaultFactory
        {
        #region ECSchemaFactory method overrides
        public GeometrySchemaFactory() : base()
            {
            }
        public override IECProperty CreateProperty (IECClass ecClass, string propertyName, IECType propertyType)
            {
            IECArrayType    arrayType = propertyType as IECArrayType;
            if (arrayType != null)
                {
                // The tests use `is`, so subclasses of these element types are converted too.
                // Arrays of other geometry types, such as line strings, keep their array type.
                if (arrayType.ElementType is ECPolygon)
                    return base.CreateProperty (ecClass, propertyName, ECMultiPolygon.DefaultInstance);
                if (arrayType.ElementType is ECPoint)
                    return base.CreateProperty (ecClass, propertyName, ECMultiPoint.DefaultInstance);
                if (arrayType.ElementType is ECCurve)
                    return base.CreateProperty (ecClass, propertyName, ECMultiCurve.DefaultInstance);
                }
            return base.CreateProperty (ecClass, propertyName, propertyType);
            }
        #endregion
        }
    }
