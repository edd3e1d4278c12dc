/*
 * Classifies EC types and properties as geometry and sorts them into point, linear, polygon or
 * unknown categories, each with a single or multi flag, unwrapping array types to their element
 * type. Each Is*GeometryType check tests ECChangeableGeometry first, using that object's own
 * category and multi flag, then the concrete types, then recurses into array elements.
 * GetGeometryDescriptor chains these checks in the order point, linear, polygon, unknown and packs
 * the result into a GeometryDescriptor. Class-level helpers walk a class's properties in
 * enumeration order. Category icons are loaded lazily from an embedded resource set and cached in
 * settable static fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;

using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Geometry
{
    /// <summary>
    /// Describes a geometry type. As filled by GetGeometryDescriptor, ECType has had one array
    /// level removed and IsMulti marks multi-geometries. Image looks up the icon for Category on
    /// every read.
    /// </summary>
    public class GeometryDescriptor
        {
        public IECType          ECType;
        public bool             IsMulti;
        public GeometryCategory Category;
        public Image Image
        {
            get {   return GeometryHelper.GetGeometryCategoryImage (Category);  }
        }
    }

    public class GeometryPropertyDescriptor : GeometryDescriptor
        {
        /// <summary>
        /// The property the descriptor was built from, set by GetGeometryPropertyDescriptor.
        /// </summary>
        public IECProperty  Property;
        }

    public class GeometryHelper
        {
        #region ECGeometryType helper methods
        // check if the property is a geometry
        public static bool IsGeometryProperty (IECProperty property)
            {
            // property.Type is read directly, so a null property throws.
            return IsGeometryType (property.Type);
            }
        /// <summary>
        /// Returns the first geometry property in the class's enumeration order, or null if there
        /// is none.
        /// </summary>
        public static IECProperty FindFirstGeometryProperty (IECClass ecClass)
            {
            foreach (IECProperty property in ecClass)
                {
                if (IsGeometryProperty (property))
                    return property;
                }
            return null;
            }
        public static bool HasGeometryProperties (IECClass classDef)
            {
            foreach (IECProperty property in classDef)
                if (IsGeometryProperty (property))
                    return true;

            return false;
            }
        /// <summary>
        /// Never returns null; a class with no geometry properties gives an empty list.
        /// </summary>
        public static IList<IECProperty> GetGeometryProperties (IECClass classDef)
            {
            List<IECProperty> geomProps = new List<IECProperty>();
            foreach (IECProperty property in classDef)
                {
                if (IsGeometryProperty (property))
                    geomProps.Add (property);
                }
            return geomProps;
            }

        public static bool IsGeometryType (IECType ecType)
            {
            IECArrayType    arrayType = ecType as IECArrayType;
            if (null != arrayType)
                ecType = arrayType.ElementType;

            // An ECChangeableGeometry counts as geometry through the explicit type test even when
            // its category is not point, linear or polygon.
            return  IsECGeometryType (ecType) || IsPointGeometryType (ecType) || IsLinearGeometryType (ecType) || IsPolygonGeometryType (ecType) || IsTopoComplexRef (ecType)
                || (ecType is ECChangeableGeometry)
                || ((ecType is IECPrimitiveType) && (((IECPrimitiveType)ecType).NativeCLRType == typeof(IOgcGeometry)));
            }
        private static bool IsECGeometryType (IECType ecType)
            {
            return null != ecType as ECGeometryType;
            }
        private static bool IsTopoComplexRef (IECType ecType)
            {
            return null != ecType as ECTopoComplexRef;
            }
        public static bool IsPointGeometryType (IECType ecType)
            {
            bool    isMulti;
            return IsPointGeometryType (ecType, out isMulti);
            }
        /// <summary>
        /// An ECChangeableGeometry answers by its Category alone, and isMulti is still copied from
        /// it. For example, a changeable polygon returns false here with isMulti taken from the
        /// geometry.
        /// </summary>
        public static bool IsPointGeometryType (IECType ecType, out bool isMulti)
            {
            if (null != ecType as ECChangeableGeometry)
                {
                ECChangeableGeometry    geom = (ECChangeableGeometry)ecType;
                isMulti = geom.IsMulti;
                return GeometryCategory.PointGeometry == geom.Category;
                }

            if (null != ecType as ECMultiPoint)
                {
                isMulti = true;
                return true;
                }
            if (null != ecType as ECPoint)
                {
                isMulti = false;
                return true;
                }
            // Arrays recurse to their element type, so an array of ECPoint reports a single point
            // with isMulti false. Nested arrays are unwrapped one level per call.
            IECArrayType    arrayType = ecType as IECArrayType;
            if (null != arrayType)
                return IsPointGeometryType (arrayType.ElementType, out isMulti);

            // Any non-geometry type leaves isMulti false, so callers may read it without checking
            // the result.
            isMulti = false;
            return false;
            }
        public static bool IsLinearGeometryType (IECType ecType)
            {
            bool    isMulti;
            return IsLinearGeometryType (ecType, out isMulti);
            }
        /// <summary>
        /// Follows the same order as the point check: changeable geometry by category, then
        /// ECMultiCurve as multi, then arc, curve and line string as single, then array elements.
        /// </summary>
        public static bool IsLinearGeometryType (IECType ecType, out bool isMulti)
            {
            if (null != ecType as ECChangeableGeometry)
                {
                ECChangeableGeometry    geom = (ECChangeableGeometry)ecType;
                isMulti = geom.IsMulti;
                return GeometryCategory.LinearGeometry == geom.Category;
                }

            if (null != ecType as ECMultiCurve)
                {
                isMulti = true;
                return true;
                }
            if ((null != ecType as ECArc) || (null != ecType as ECCurve) || (null != ecType as ECLineString))
                {
                isMulti = false;
                return true;
                }
            IECArrayType    arrayType = ecType as IECArrayType;
            if (null != arrayType)
                return IsLinearGeometryType (arrayType.ElementType, out isMulti);

            isMulti = false;
            return false;
            }
        public static bool IsPolygonGeometryType (IECType ecType)
            {
            bool    isMulti;
            return IsPolygonGeometryType (ecType, out isMulti);
            }
        public static bool IsPolygonGeometryType (IECType ecType, out bool isMulti)
            {
            if (null != ecType as ECChangeableGeometry)
                {
                ECChangeableGeometry    geom = (ECChangeableGeometry)ecType;
                isMulti = geom.IsMulti;
                return GeometryCategory.PolygonGeometry == geom.Category;
                }

            // Multi polygons and multi surfaces count as multi; the six surface-like types below
            // count as single polygons.
            if ((null != ecType as ECMultiPolygon) || (null != ecType as ECMultiSurface))
                {
                isMulti = true;
                return true;
                }
            if ((null != ecType as ECCompositeSurface) || (null != ecType as ECCurveRing) || (null != ecType as ECOrientableSurface)
                || (null != ecType as ECPolygon)       || (null != ecType as ECSolid)       || (null != ecType as ECSurface))
                {
                isMulti = false;
                return true;
                }
            IECArrayType    arrayType = ecType as IECArrayType;
            if (null != arrayType)
                return IsPolygonGeometryType (arrayType.ElementType, out isMulti);

            isMulti = false;
            return false;
            }
        public static bool IsPointGeometryProperty (IECProperty property)
            {
            return IsPointGeometryType (property.Type);
            }
        public static bool IsLinearGeometryProperty (IECProperty property)
            {
            return IsLinearGeometryType (property.Type);
            }
        public static bool IsPolygonGeometryProperty (IECProperty property)
            {
            return IsPolygonGeometryType (property.Type);
            }

        /// <summary>
        /// Returns NotGeometry when no descriptor can be built.
        /// </summary>
        public static GeometryCategory GetGeometryCategory (IECType ecType)
            {
            GeometryDescriptor  geomDescriptor = GetGeometryDescriptor (ecType);
            return (null == geomDescriptor) ? GeometryCategory.NotGeometry : geomDescriptor.Category;
            }
        public static GeometryDescriptor GetGeometryDescriptor (IECType ecType)
            {
            GeometryDescriptor  geomDescriptor = null;
            bool    isMulti;
            ECChangeableGeometry    geom;
            // A changeable geometry's category and multi flag are copied unchanged, whatever they
            // are.
            if (null != ecType as ECChangeableGeometry)
                {
                geom = (ECChangeableGeometry)ecType;
                geomDescriptor = new GeometryDescriptor();
                geomDescriptor.ECType = ecType;
                geomDescriptor.IsMulti = geom.IsMulti;
                geomDescriptor.Category = geom.Category;
                }
            else if (IsPointGeometryType (ecType, out isMulti))
                {
                geomDescriptor = new GeometryDescriptor();
                geomDescriptor.ECType = ecType;
                geomDescriptor.IsMulti = isMulti;
                geomDescriptor.Category = GeometryCategory.PointGeometry;
                }
            else if (IsLinearGeometryType (ecType, out isMulti))
                {
                geomDescriptor = new GeometryDescriptor();
                geomDescriptor.ECType = ecType;
                geomDescriptor.IsMulti = isMulti;
                geomDescriptor.Category = GeometryCategory.LinearGeometry;
                }
            else if (IsPolygonGeometryType (ecType, out isMulti))
                {
                geomDescriptor = new GeometryDescriptor();
                geomDescriptor.ECType = ecType;
                geomDescriptor.IsMulti = isMulti;
                geomDescriptor.Category = GeometryCategory.PolygonGeometry;
                }
            else if (IsECGeometryType (ecType) || IsTopoComplexRef (ecType))
                {
                geomDescriptor = new GeometryDescriptor();
                geomDescriptor.ECType = ecType;
                geomDescriptor.IsMulti = false;
                geomDescriptor.Category = GeometryCategory.UnknownGeometry;
                }
            else
                {
                // Arrays that matched nothing above are described by their element type through
                // recursion; anything else yields null.
                IECArrayType    arrayType = ecType as IECArrayType;
                if (null != arrayType)
                    geomDescriptor = GetGeometryDescriptor (arrayType.ElementType);
                }

            // Earlier branches store ecType as given, which may be an array, so one array level is
            // removed here. For example, an array of ECPoint gives ECType ECPoint, category
            // PointGeometry and IsMulti false.
            if ((null != geomDescriptor) && (null != geomDescriptor.ECType as IECArrayType))
                geomDescriptor.ECType = ((IECArrayType)geomDescriptor.ECType).ElementType;

            return geomDescriptor;
            }
        /// <summary>
        /// Copies the type descriptor's fields into a property descriptor, or returns null when the
        /// property's type is not geometry.
        /// </summary>
        public static GeometryPropertyDescriptor GetGeometryPropertyDescriptor (IECProperty property)
            {
            GeometryDescriptor geomDescriptor = GetGeometryDescriptor (property.Type);
            if (null == geomDescriptor)
                return null;

            return new GeometryPropertyDescriptor()
                {
                Property    = property,
                ECType      = geomDescriptor.ECType,
                Category    = geomDescriptor.Category,
                IsMulti     = geomDescriptor.IsMulti
                };
            }
        /// <summary>
        /// Returns the first property, in enumeration order, that yields a descriptor, or null if
        /// none does.
        /// </summary>
        public static GeometryPropertyDescriptor FindFirstGeometryPropertyDescriptor (IECClass ecClass)
            {
            foreach (IECProperty property in ecClass)
                {
                GeometryPropertyDescriptor geomPropertyDescr = GetGeometryPropertyDescriptor (property);
                if (null != geomPropertyDescr)
                    return geomPropertyDescr;
                }
            return null;
            }
        public static GeometryCategory FindFirstGeometryCategory (IECClass ecClass)
            {
            GeometryPropertyDescriptor geomPropertyDescr = FindFirstGeometryPropertyDescriptor (ecClass);
            return (null == geomPropertyDescr) ? GeometryCategory.NotGeometry : geomPropertyDescr.Category;
            }
        #endregion
        #region GeometryCategory help methods
    // Resource Manager to use
        private static ResourceManager      m_images;
        /// <summary>
        /// Icons come from the executing assembly's embedded GeometryHelperIcons resource set,
        /// created on first use.
        /// </summary>
        static private ResourceManager Images
            {
            get
                {
                if (null == m_images)
                    m_images = new ResourceManager ("Bentley.EngineeringContent.Geometry.GeometryHelperIcons", Assembly.GetExecutingAssembly());
                return m_images;
                }
            }   

    // Images
        private static Image        m_pointGeometryImage;
        /// <summary>
        /// Each image getter loads its resource on first read and caches it. A resource that is not
        /// an Image gives null. The setter replaces the cached image, and setting null makes the
        /// next read load from resources again.
        /// </summary>
        public static Image PointGeometryImage
            {
            get
                {
                if (null == m_pointGeometryImage)
                    m_pointGeometryImage = Images.GetObject ("FeaturePoint.gif") as Image;
                return m_pointGeometryImage;
                }
            set {m_pointGeometryImage = value;}
            }   
        private static Image        m_linearGeometryImage;
        public static Image LinearGeometryImage
            {
            get
                {
                if (null == m_linearGeometryImage)
                    m_linearGeometryImage = Images.GetObject ("FeatureLinear.gif") as Image;
                return m_linearGeometryImage;
                }
            set {m_linearGeometryImage = value;}
            }   
        private static Image        m_polygonGeometryImage;
        public static Image PolygonGeometryImage
            {
            get
                {
                if (null == m_polygonGeometryImage)
                    m_polygonGeometryImage = Images.GetObject ("FeaturePolygon.gif") as Image;
                return m_polygonGeometryImage;
                }
            set {m_polygonGeometryImage = value;}
            }   
        private static Image        m_unknownGeometryImage;
        public static Image UnknownGeometryImage
            {
            get
                {
                if (null == m_unknownGeometryImage)
                    m_unknownGeometryImage = Images.GetObject ("FeatureData.gif") as Image;
                return m_unknownGeometryImage;
                }
            set {m_unknownGeometryImage = value;}
            }   
        private static Image        m_multiGeometryImage;
        /// <summary>
        /// GetGeometryCategoryImage never returns this image; it is reached only through this
        /// property.
        /// </summary>
        public static Image MultiGeometryImage
            {
            get
                {
                if (null == m_multiGeometryImage)
                    m_multiGeometryImage = Images.GetObject ("FeatureMulti.bmp") as Image;
                return m_multiGeometryImage;
                }
            set {m_multiGeometryImage = value;}
            }   

        /// <summary>
        /// NotGeometry, UnknownGeometry and any other category all map to the unknown icon; the
        /// multi flag plays no part.
        /// </summary>
        public static Image GetGeometryCategoryImage (GeometryCategory geomCategory)
            {
            switch (geomCategory)
                {
                case GeometryCategory.PointGeometry:
                    return PointGeometryImage;

                case GeometryCategory.LinearGeometry:
                    return LinearGeometryImage;

                case GeometryCategory.PolygonGeometry:
                    return PolygonGeometryImage;

                default:
                    return UnknownGeometryImage;
                }
            }
    #endregion
        }
    }
