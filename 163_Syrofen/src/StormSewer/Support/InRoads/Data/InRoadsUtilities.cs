/*
 * Reads a utility line record from a recordset: identity and feature text, cross-section
 * dimensions and shape, an elevation-point byte, a 3D path and descriptive text. Initialize runs
 * only this class's BasicInitialize and reports success; the base link initialization is not
 * called, so only the columns read here are set. The path comes from a packed byte column when one
 * is present, and otherwise from five points built by MathLibrary.BuildPolygon from (0,0) and
 * (0,10). Length and both crown elevations are reported as 0.0.
 */
namespace Syrofen.StormSewer.Support.InRoads.Data
{
    using Syrofen.Domain.DaoInterop;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using System.IO;
    using System.Runtime.InteropServices;

    public class InRoadsUtilities : InRoadsLink
    {
        /// <summary>
        /// Shape texts for utilities; the round shape is 'Circle', not the 'Circular' used by
        /// InRoadsClosedLink and InRoadsInlet.
        /// </summary>
        public static string SHAPE_BOX = "Box";
        public static string SHAPE_CIRCLE = "Circle";
        public static string SHAPE_ELLIPTICAL = "Elliptical";
        public static string SHAPE_RECTANGULAR = "Rectangular";
        public static string SHAPE_TRIANGULAR = "Triangular";
        private string m_name;
        private string m_feature;
        private string m_featureStyle;
        private double m_xDimension;
        private double m_yDimension;
        private string m_shape;
        private byte m_elevationPoint;
        private GeometryPoint3D[] m_pPoints3d;
        private string m_description;
        /// <summary>
        /// Thickness is text here, unlike the double Thickness of InRoadsClosedLink.
        /// </summary>
        private string m_thickness;
        private string m_material;

        public InRoadsUtilities()
        {
        }

        public override void BasicInitialize()
        {
            // Text columns default to empty strings, but 'as string' still yields null for a
            // non-string value.
            this.m_name = this.GetRecordsetValue("ID", "", true) as string;
            this.m_feature = this.GetRecordsetValue("Feature", "", true) as string;
            this.m_featureStyle = this.GetRecordsetValue("FeatureStyle", "", true) as string;
            this.m_xDimension = (double)this.GetRecordsetValue("XDimension", 0.0, true);
            this.m_yDimension = (double)this.GetRecordsetValue("YDimension", 0.0, true);
            this.m_shape = this.GetRecordsetValue("Shape", "", true) as string;
            // The result is cast to byte. The default 0 is boxed as a byte so that it unboxes
            // cleanly when returned.
            this.m_elevationPoint = (byte)this.GetRecordsetValue("ElevationPoint", (byte)0, true);
            // The location column is a byte array of packed doubles; any other type makes 'as'
            // return null, and the fallback path is used.
            byte[] locationBytes = this.GetRecordsetValue("UtilityLocation", null, false) as byte[];
            if (locationBytes != null)
            {
                // BinaryReader reads each double as eight little-endian bytes.
                BinaryReader reader = new BinaryReader(new MemoryStream(locationBytes, false));
                // Each point takes three doubles, or 24 bytes: 48 bytes give 2 points, and 50
                // bytes also give 2 with the last 2 bytes ignored. An empty array gives an empty
                // point list, not the fallback.
                GeometryPoint3D[] pointsd2 = new GeometryPoint3D[(locationBytes.Length / 8) / 3];
                this.m_pPoints3d = pointsd2;
                for (int i = 0; i < this.m_pPoints3d.Length; i++)
                {
                    // Values are read in x, y, z order for each point.
                    double num2 = reader.ReadDouble();
                    double num3 = reader.ReadDouble();
                    double num4 = reader.ReadDouble();
                    GeometryPoint3D pointd = new GeometryPoint3D(num2, num3, num4);
                    this.m_pPoints3d[i] = pointd;
                }
            }
            else
            {
                // Fallback when the column is absent: BuildPolygon is given (0,0), (0,10) and 5,
                // and the loop copies five of its points with z set to 0.
                GeometryPoint point = new GeometryPoint(0.0, 0.0);
                GeometryPoint point2 = new GeometryPoint(point.x, point.y + 10.0);
                GeometryPoint[] pointArray2 = MathLibrary.BuildPolygon(point, point2, 5);
                this.m_pPoints3d = new GeometryPoint3D[5];
                // The loop assumes BuildPolygon returned at least five points; fewer would throw
                // IndexOutOfRangeException.
                for (int j = 0; j < 5; j++)
                {
                    GeometryPoint3D pointd2 = new GeometryPoint3D(pointArray2[j].X, pointArray2[j].Y, 0.0);
                    this.m_pPoints3d[j] = pointd2;
                }
            }
            this.m_description = this.GetRecordsetValue("Description", "", true) as string;
            this.m_thickness = this.GetRecordsetValue("Thickness", "", true) as string;
            this.m_material = this.GetRecordsetValue("Material", "", true) as string;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Initialize()
        {
            // Any cast failure in BasicInitialize throws instead of returning false.
            this.BasicInitialize();
            return true;
        }

        public string Name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }

        public string Feature
        {
            get
            {
                return this.m_feature;
            }
            set
            {
                this.m_feature = value;
            }
        }

        public string FeatureStyle
        {
            get
            {
                return this.m_featureStyle;
            }
            set
            {
                this.m_featureStyle = value;
            }
        }

        public double XDimension
        {
            get
            {
                return this.m_xDimension;
            }
            set
            {
                this.m_xDimension = value;
            }
        }

        public double YDimension
        {
            get
            {
                return this.m_yDimension;
            }
            set
            {
                this.m_yDimension = value;
            }
        }

        public string Shape
        {
            get
            {
                return this.m_shape;
            }
            set
            {
                this.m_shape = value;
            }
        }

        /// <summary>
        /// Kept as a raw byte; this class gives its values no meaning.
        /// </summary>
        public byte ElevationPoint
        {
            get
            {
                return this.m_elevationPoint;
            }
            set
            {
                this.m_elevationPoint = value;
            }
        }

        /// <summary>
        /// Setting replaces the array reference, and the getter returns that same array, so callers
        /// can change points in place.
        /// </summary>
        public GeometryPoint3D[] Points3d
        {
            get
            {
                return this.m_pPoints3d;
            }
            set
            {
                this.m_pPoints3d = value;
            }
        }

        public string Description
        {
            get
            {
                return this.m_description;
            }
            set
            {
                this.m_description = value;
            }
        }

        public string Thickness
        {
            get
            {
                return this.m_thickness;
            }
            set
            {
                this.m_thickness = value;
            }
        }

        public string Material
        {
            get
            {
                return this.m_material;
            }
            set
            {
                this.m_material = value;
            }
        }

        public override int DomainElementType()
        {
            return 3013;
        }

        public override string GetElementType()
        {
            return "Utilities";
        }

        /// <summary>
        /// Utilities report no length or crown elevation; all three are 0.0 whatever the path
        /// holds.
        /// </summary>
        public override double GetElementLength()
        {
            return 0.0;
        }

        public override double GetUpstreamCrownElevation()
        {
            return 0.0;
        }

        public override double GetDownstreamCrownElevation()
        {
            return 0.0;
        }

        public override void SetValuesToRecordSet(DaoRecordset pRecord)
        {
        }
    }
}
