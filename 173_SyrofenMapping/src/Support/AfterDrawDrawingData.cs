/*
 * Keeps extra drawing data of five kinds (points, polylines, polygons, stippled lines and custom
 * shapes) as parallel arrays that callers store with the Set methods and read back with the Get
 * methods. Multi-part kinds share one flat point array, cut into elements by a lengths array whose
 * entries give each element's point count in order. Each Get method asks the matching Has method
 * first, then returns the stored arrays and the element count, or zero with null outputs and
 * default values. The Set methods store the caller's array references, not copies. The Explode
 * methods rewrite per-vertex coloured polylines or polygons in place as two-point segments, so
 * later Get calls see per-element data.
 */
namespace Syrofen.Mapping.Support
{
    using Syrofen.Support.Support;

    public class AfterDrawDrawingData
    {
        /// <summary>
        /// Point size used by the two-argument SetPointData; the Get fallback and the clamp in the
        /// setter use 1 instead.
        /// </summary>
        public const float DEFAULT_AFTER_DRAW_POINT_SIZE = 12f;
        public const float DEFAULT_AFTER_DRAW_POLYLINE_WIDTH = 5f;
        public const float DEFAULT_AFTER_DRAW_POLYGON_WIDTH = 5f;
        public const float DEFAULT_AFTER_DRAW_STIPPLEDLINE_WIDTH = 5f;
        public const float DEFAULT_CUSTOM_SHAPE_THICKNESS = 5f;
        /// <summary>
        /// Scale defaults fill the per-shape scale arrays when a SetCustomShapeData overload does
        /// not receive them.
        /// </summary>
        public const double DEFAULT_CUSTOM_SHAPE_SCALE_X = 1.0;
        public const double DEFAULT_CUSTOM_SHAPE_SCALE_Y = 1.0;
        /// <summary>
        /// Flat point array for all custom shapes; the lengths array below splits it into shapes,
        /// one entry per shape type.
        /// </summary>
        private Syrofen.Support.Support.GeometryPoint[] m_customShapeGeometry;
        private int[] m_customShapeLength;
        private Syrofen.Support.Support.DrawingColor[] m_customShapeColor;
        private float[] m_customShapeThickness;
        private double[] m_customShapeScaleX;
        private double[] m_customShapeScaleY;
        /// <summary>
        /// Set only through the full SetCustomShapeData overload; the shorter overloads pass
        /// ColorPerElement.
        /// </summary>
        private AfterDrawColorDataStyle m_customShapeColorDataStyle;
        private Syrofen.Framework.Support.AfterDrawCustomShapeType[] m_customShapeType;
        private Syrofen.Support.Support.DrawingColor[] m_pointColors;
        private Syrofen.Support.Support.GeometryPoint[] m_pointGeometry;
        /// <summary>
        /// Starts at 1 so a point size is never zero or negative, even before SetPointData runs.
        /// </summary>
        private float m_pointSize = 1f;
        private Syrofen.Support.Support.DrawingColor[] m_polygonColors;
        private AfterDrawColorDataStyle m_polygonColorDataStyle;
        private Syrofen.Support.Support.GeometryPoint[] m_polygonGeometry;
        /// <summary>
        /// Entry i is the number of consecutive points in the polygon geometry that form polygon i,
        /// so the entries walk the flat array in order.
        /// </summary>
        private int[] m_polygonLengths;
        private float m_polygonWidth = 1f;
        private Syrofen.Support.Support.DrawingColor[] m_polylineColors;
        /// <summary>
        /// Either ColorPerElement or ColorPerVertex; only ColorPerVertex lets
        /// ExplodePolylineDataIntoSegments rewrite the data.
        /// </summary>
        private AfterDrawColorDataStyle m_polylineColorDataStyle;
        private Syrofen.Support.Support.GeometryPoint[] m_polylineGeometry;
        private int[] m_polylineLengths;
        private float m_polylineWidth = 1f;
        private Syrofen.Support.Support.DrawingColor[] m_stippledLineColor;
        private AfterDrawColorDataStyle m_stippledLineColorDataStyle;
        private Syrofen.Support.Support.GeometryPoint[] m_stippledLineGeometry;
        private int[] m_stippledLineLength;
        /// <summary>
        /// The stippled setter stores its width exactly as passed; only the point, polyline and
        /// polygon setters replace a non-positive value with 1.
        /// </summary>
        private float m_stippledLineWidth = 1f;

        /// <summary>
        /// Every array starts null, so each Has method returns false and each Get method returns 0
        /// until the matching setter runs.
        /// </summary>
        public AfterDrawDrawingData()
        {
        }

        public AfterDrawColorDataStyle GetPolylineColorDataStyle()
        {
            return this.m_polylineColorDataStyle;
        }

        public AfterDrawColorDataStyle GetPolygonColorDataStyle()
        {
            return this.m_polygonColorDataStyle;
        }

        /// <summary>
        /// Returns the number of points; the out arrays are the stored references, so writing to
        /// them changes this object's data.
        /// </summary>
        public int GetPointData(out Syrofen.Support.Support.GeometryPoint[] geometry, out Syrofen.Support.Support.DrawingColor[] colors, out float size)
        {
            if (this.HasPointData())
            {
                geometry = this.m_pointGeometry;
                colors = this.m_pointColors;
                size = this.m_pointSize;
                // HasPointData has already required the colour array to be the same length as the
                // geometry, so this count also indexes the colours.
                return this.m_pointGeometry.Length;
            }
            geometry = null;
            colors = null;
            size = 1f;
            return 0;
        }

        /// <summary>
        /// Returns the number of polylines, not points: geometry of 5 points with lengths {2, 3}
        /// returns 2.
        /// </summary>
        public int GetPolylineData(out Syrofen.Support.Support.GeometryPoint[] geometry, out int[] lengths, out Syrofen.Support.Support.DrawingColor[] colors, out float width, out AfterDrawColorDataStyle colorDataStyle)
        {
            // HasPolylineData checks only for non-null, non-empty arrays and never compares their
            // sizes, so a consumer cannot assume that the colour count matches the elements or the
            // vertices.
            if (this.HasPolylineData())
            {
                geometry = this.m_polylineGeometry;
                lengths = this.m_polylineLengths;
                colors = this.m_polylineColors;
                width = this.m_polylineWidth;
                colorDataStyle = this.m_polylineColorDataStyle;
                return lengths.Length;
            }
            geometry = null;
            lengths = null;
            colors = null;
            width = 1f;
            // The fallback style is ColorPerElement, the same default the short setters use.
            colorDataStyle = AfterDrawColorDataStyle.ColorPerElement;
            return 0;
        }

        public int GetPolygonData(out Syrofen.Support.Support.GeometryPoint[] geometry, out int[] lengths, out Syrofen.Support.Support.DrawingColor[] colors, out float width, out AfterDrawColorDataStyle colorDataStyle)
        {
            if (this.HasPolygonData())
            {
                geometry = this.m_polygonGeometry;
                lengths = this.m_polygonLengths;
                colors = this.m_polygonColors;
                width = this.m_polygonWidth;
                colorDataStyle = this.m_polygonColorDataStyle;
                return lengths.Length;
            }
            geometry = null;
            lengths = null;
            colors = null;
            width = 1f;
            colorDataStyle = AfterDrawColorDataStyle.ColorPerElement;
            return 0;
        }

        /// <summary>
        /// Follows GetPolylineData; the stippled setter is the only place that compares these sizes
        /// before storing.
        /// </summary>
        public int GetStippledLineData(out Syrofen.Support.Support.GeometryPoint[] geometry, out int[] lengths, out Syrofen.Support.Support.DrawingColor[] colors, out float width, out AfterDrawColorDataStyle colorDataStyle)
        {
            if (this.HasStippledLineData())
            {
                geometry = this.m_stippledLineGeometry;
                lengths = this.m_stippledLineLength;
                colors = this.m_stippledLineColor;
                width = this.m_stippledLineWidth;
                colorDataStyle = this.m_stippledLineColorDataStyle;
                return lengths.Length;
            }
            geometry = null;
            lengths = null;
            colors = null;
            width = 1f;
            colorDataStyle = AfterDrawColorDataStyle.ColorPerElement;
            return 0;
        }

        /// <summary>
        /// Returns the shape count; the lengths, thickness and scale arrays hold one entry per
        /// shape, and the colours hold one entry per geometry point.
        /// </summary>
        public int GetCustomShapeData(out Syrofen.Framework.Support.AfterDrawCustomShapeType[] shapeType, out Syrofen.Support.Support.GeometryPoint[] geometry, out int[] lengths, out Syrofen.Support.Support.DrawingColor[] colors, out float[] thickness, out double[] scaleX, out double[] scaleY, out AfterDrawColorDataStyle colorDataStyle)
        {
            if (this.HasCustomShapeData())
            {
                shapeType = this.m_customShapeType;
                geometry = this.m_customShapeGeometry;
                lengths = this.m_customShapeLength;
                colors = this.m_customShapeColor;
                thickness = this.m_customShapeThickness;
                scaleX = this.m_customShapeScaleX;
                scaleY = this.m_customShapeScaleY;
                colorDataStyle = this.m_customShapeColorDataStyle;
                return lengths.Length;
            }
            shapeType = null;
            geometry = null;
            lengths = null;
            colors = null;
            thickness = null;
            scaleX = null;
            scaleY = null;
            colorDataStyle = AfterDrawColorDataStyle.ColorPerElement;
            return 0;
        }

        /// <summary>
        /// Uses the default point size of 12.
        /// </summary>
        public void SetPointData(Syrofen.Support.Support.GeometryPoint[] geometry, Syrofen.Support.Support.DrawingColor[] colors)
        {
            this.SetPointData(geometry, colors, DEFAULT_AFTER_DRAW_POINT_SIZE);
        }

        /// <summary>
        /// Array sizes are not checked here; if the colour and geometry counts differ, HasPointData
        /// returns false and GetPointData returns 0.
        /// </summary>
        public void SetPointData(Syrofen.Support.Support.GeometryPoint[] geometry, Syrofen.Support.Support.DrawingColor[] colors, float size)
        {
            this.m_pointGeometry = geometry;
            this.m_pointColors = colors;
            // Any size that is not above zero becomes 1, so 0 and -3 both give 1, and so does NaN,
            // because NaN > 0 is false.
            this.m_pointSize = (size > 0f) ? size : 1f;
        }

        /// <summary>
        /// Defaults to width 5 and one colour per element.
        /// </summary>
        public void SetPolylineData(Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors)
        {
            this.SetPolylineData(geometry, lengths, colors, DEFAULT_AFTER_DRAW_POLYLINE_WIDTH, AfterDrawColorDataStyle.ColorPerElement);
        }

        public void SetPolylineData(Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors, float width)
        {
            this.SetPolylineData(geometry, lengths, colors, width, AfterDrawColorDataStyle.ColorPerElement);
        }

        /// <summary>
        /// Stores the arrays without checking their sizes; HasPolylineData only rejects null or
        /// empty arrays later.
        /// </summary>
        public void SetPolylineData(Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors, float width, AfterDrawColorDataStyle colorDataStyle)
        {
            this.m_polylineGeometry = geometry;
            this.m_polylineLengths = lengths;
            this.m_polylineColors = colors;
            // A non-positive width such as 0 is stored as 1.
            this.m_polylineWidth = (width > 0f) ? width : 1f;
            this.m_polylineColorDataStyle = colorDataStyle;
        }

        public void SetPolygonData(Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors)
        {
            this.SetPolygonData(geometry, lengths, colors, DEFAULT_AFTER_DRAW_POLYGON_WIDTH, AfterDrawColorDataStyle.ColorPerElement);
        }

        public void SetPolygonData(Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors, float width)
        {
            this.SetPolygonData(geometry, lengths, colors, width, AfterDrawColorDataStyle.ColorPerElement);
        }

        public void SetPolygonData(Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors, float width, AfterDrawColorDataStyle colorDataStyle)
        {
            this.m_polygonGeometry = geometry;
            this.m_polygonLengths = lengths;
            this.m_polygonColors = colors;
            // A non-positive width is stored as 1, as in the polyline setter.
            this.m_polygonWidth = (width > 0f) ? width : 1f;
            this.m_polygonColorDataStyle = colorDataStyle;
        }

        public void SetStippledLineData(Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors)
        {
            // Defaults to width 5 (the polygon width constant) and one colour per element.
            this.SetStippledLineData(geometry, lengths, colors, DEFAULT_AFTER_DRAW_POLYGON_WIDTH, AfterDrawColorDataStyle.ColorPerElement);
        }

        public void SetStippledLineData(Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors, float width)
        {
            this.SetStippledLineData(geometry, lengths, colors, width, AfterDrawColorDataStyle.ColorPerElement);
        }

        /// <summary>
        /// For lengths {3, 2} and 5 geometry points, either 2 or 5 colours are accepted, but 3
        /// colours are rejected.
        /// </summary>
        public void SetStippledLineData(Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors, float width, AfterDrawColorDataStyle colorDataStyle)
        {
            // The data are kept when the colour count matches either the element count or the
            // geometry length. When the data are rejected, the previous stippled data stay in
            // place and the error is only traced, never thrown. Null arrays throw here, before
            // anything is checked.
            if ((lengths.Length != colors.Length) && (geometry.Length != colors.Length))
            {
                Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, "AfterDrawArgs: SetStippledLines() arguments are not valid.");
            }
            else
            {
                this.m_stippledLineGeometry = geometry;
                this.m_stippledLineLength = lengths;
                this.m_stippledLineColor = colors;
                // The width is not clamped here, so zero or negative values reach
                // GetStippledLineData unchanged.
                this.m_stippledLineWidth = width;
                this.m_stippledLineColorDataStyle = colorDataStyle;
            }
        }

        /// <summary>
        /// Builds per-shape arrays sized by the shape-type count: 3 shapes give thickness {5, 5, 5}
        /// and both scales {1.0, 1.0, 1.0}. A null shapeType throws at its Length before anything
        /// is stored.
        /// </summary>
        public void SetCustomShapeData(Syrofen.Framework.Support.AfterDrawCustomShapeType[] shapeType, Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors)
        {
            int length = shapeType.Length;
            float[] thickness = new float[length];
            double[] scaleX = new double[length];
            double[] scaleY = new double[length];
            for (int i = 0; i < length; i++)
            {
                thickness[i] = DEFAULT_CUSTOM_SHAPE_THICKNESS;
                scaleX[i] = DEFAULT_CUSTOM_SHAPE_SCALE_X;
                scaleY[i] = DEFAULT_CUSTOM_SHAPE_SCALE_Y;
            }
            this.SetCustomShapeData(shapeType, geometry, lengths, colors, thickness, scaleX, scaleY, AfterDrawColorDataStyle.ColorPerElement);
        }

        /// <summary>
        /// The caller's thickness array is kept, and only the scales are filled with 1.0 per shape;
        /// its size is checked by the full overload.
        /// </summary>
        public void SetCustomShapeData(Syrofen.Framework.Support.AfterDrawCustomShapeType[] shapeType, Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors, float[] thickness)
        {
            int length = shapeType.Length;
            double[] scaleX = new double[length];
            double[] scaleY = new double[length];
            for (int i = 0; i < length; i++)
            {
                scaleX[i] = DEFAULT_CUSTOM_SHAPE_SCALE_X;
                scaleY[i] = DEFAULT_CUSTOM_SHAPE_SCALE_Y;
            }
            this.SetCustomShapeData(shapeType, geometry, lengths, colors, thickness, scaleX, scaleY, AfterDrawColorDataStyle.ColorPerElement);
        }

        /// <summary>
        /// The same as the full overload, with one colour per element.
        /// </summary>
        public void SetCustomShapeData(Syrofen.Framework.Support.AfterDrawCustomShapeType[] shapeType, Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors, float[] thickness, double[] scaleX, double[] scaleY)
        {
            this.SetCustomShapeData(shapeType, geometry, lengths, colors, thickness, scaleX, scaleY, AfterDrawColorDataStyle.ColorPerElement);
        }

        public void SetCustomShapeData(Syrofen.Framework.Support.AfterDrawCustomShapeType[] shapeType, Syrofen.Support.Support.GeometryPoint[] geometry, int[] lengths, Syrofen.Support.Support.DrawingColor[] colors, float[] thickness, double[] scaleX, double[] scaleY, AfterDrawColorDataStyle colorDataStyle)
        {
            // Requires lengths, thickness and both scale arrays to have one entry per shape type,
            // and exactly one colour per geometry point. For 2 shapes with lengths {3, 4} and 7
            // points, 7 colours are accepted, while 2 colours are rejected. The sum of lengths is
            // not compared with the geometry size.
            if ((((shapeType.Length != lengths.Length) || (geometry.Length != colors.Length)) || ((shapeType.Length != thickness.Length) || (shapeType.Length != scaleX.Length))) || (shapeType.Length != scaleY.Length))
            {
                // On rejection the previously stored custom shapes stay in place; the failure is
                // only traced.
                Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, "AfterDrawArgs: SetCustomShapes() arguments are not valid.");
            }
            else
            {
                this.m_customShapeType = shapeType;
                this.m_customShapeGeometry = geometry;
                this.m_customShapeLength = lengths;
                this.m_customShapeColor = colors;
                this.m_customShapeThickness = thickness;
                this.m_customShapeScaleX = scaleX;
                this.m_customShapeScaleY = scaleY;
                this.m_customShapeColorDataStyle = colorDataStyle;
            }
        }

        /// <summary>
        /// Point data count as present only when both arrays are set, not empty and of equal
        /// length; unlike the other kinds, the sizes are compared here because SetPointData does
        /// not compare them.
        /// </summary>
        public bool HasPointData()
        {
            return (((this.m_pointGeometry != null) && (this.m_pointColors != null)) && ((this.m_pointGeometry.Length != 0) && (this.m_pointGeometry.Length == this.m_pointColors.Length)));
        }

        public bool HasPolylineData()
        {
            // Requires only that all three arrays are non-null and non-empty; no sizes are
            // compared.
            return true && ((((this.m_polylineGeometry != null) && (this.m_polylineLengths != null)) && (this.m_polylineColors != null)) && (((this.m_polylineGeometry.Length != 0) && (this.m_polylineLengths.Length != 0)) && (this.m_polylineColors.Length != 0)));
        }

        public bool HasPolygonData()
        {
            return true && ((((this.m_polygonGeometry != null) && (this.m_polygonLengths != null)) && (this.m_polygonColors != null)) && (((this.m_polygonGeometry.Length != 0) && (this.m_polygonLengths.Length != 0)) && (this.m_polygonColors.Length != 0)));
        }

        public bool HasStippledLineData()
        {
            return true && ((((this.m_stippledLineGeometry != null) && (this.m_stippledLineLength != null)) && (this.m_stippledLineColor != null)) && (((this.m_stippledLineGeometry.Length != 0) && (this.m_stippledLineLength.Length != 0)) && (this.m_stippledLineColor.Length != 0)));
        }

        public bool HasCustomShapeData()
        {
            // Repeats the size rules of the full SetCustomShapeData and adds null and non-empty
            // checks, so a shape set with zero shapes passes the setter but still counts as
            // absent.
            return (((((((true && (this.m_customShapeType != null)) && (this.m_customShapeGeometry != null)) && (this.m_customShapeLength != null)) && (this.m_customShapeColor != null)) && ((this.m_customShapeThickness != null) && (this.m_customShapeScaleX != null))) && (this.m_customShapeScaleY != null)) && ((((((this.m_customShapeType.Length != 0) && (this.m_customShapeGeometry.Length != 0)) && (this.m_customShapeLength.Length != 0)) && ((this.m_customShapeColor.Length != 0) && (this.m_customShapeThickness.Length != 0))) && ((this.m_customShapeScaleX.Length != 0) && (this.m_customShapeScaleY.Length != 0))) && (((this.m_customShapeGeometry.Length == this.m_customShapeColor.Length) && (this.m_customShapeType.Length == this.m_customShapeLength.Length)) && ((((this.m_customShapeType.Length == this.m_customShapeThickness.Length) && (this.m_customShapeType.Length == this.m_customShapeScaleX.Length)) && (this.m_customShapeType.Length == this.m_customShapeScaleY.Length)) && (this.m_customShapeType.Length == this.m_customShapeScaleY.Length)))));
        }

        /// <summary>
        /// Acts only on present per-vertex data. Afterwards the style is ColorPerElement, so a
        /// second call returns false. Returns true only when the stored arrays were replaced.
        /// </summary>
        public bool ExplodePolylineDataIntoSegments()
        {
            if (this.HasPolylineData() && (this.GetPolylineColorDataStyle() == AfterDrawColorDataStyle.ColorPerVertex))
            {
                Syrofen.Support.Support.GeometryPoint[] geometryPointArray;
                int[] numArray;
                Syrofen.Support.Support.DrawingColor[] drawingColorArray;
                this.ExplodeDataIntoSegments(this.m_polylineGeometry, this.m_polylineLengths, this.m_polylineColors, out geometryPointArray, out numArray, out drawingColorArray);
                this.m_polylineGeometry = geometryPointArray;
                this.m_polylineLengths = numArray;
                this.m_polylineColors = drawingColorArray;
                // The new colours hold one entry per segment, so the style must switch for
                // GetPolylineData callers to read them correctly.
                this.m_polylineColorDataStyle = AfterDrawColorDataStyle.ColorPerElement;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same conversion for polygons; no closing segment from a polygon's last point back to
        /// its first is produced.
        /// </summary>
        public bool ExplodePolygonDataIntoSegments()
        {
            if (this.HasPolygonData() && (this.GetPolygonColorDataStyle() == AfterDrawColorDataStyle.ColorPerVertex))
            {
                Syrofen.Support.Support.GeometryPoint[] geometryPointArray;
                int[] numArray;
                Syrofen.Support.Support.DrawingColor[] drawingColorArray;
                this.ExplodeDataIntoSegments(this.m_polygonGeometry, this.m_polygonLengths, this.m_polygonColors, out geometryPointArray, out numArray, out drawingColorArray);
                this.m_polygonGeometry = geometryPointArray;
                this.m_polygonLengths = numArray;
                this.m_polygonColors = drawingColorArray;
                this.m_polygonColorDataStyle = AfterDrawColorDataStyle.ColorPerElement;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each element of n points becomes n-1 two-point segments, each taking the colour of its
        /// first vertex. For lengths {3, 2}, points P0 to P4 and colours C0 to C4, the segments are
        /// (P0,P1) with C0, (P1,P2) with C1 and (P3,P4) with C3, with new lengths {2, 2, 2}. C2 and
        /// C4 are dropped. A colour array shorter than the vertices it is indexed by throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void ExplodeDataIntoSegments(Syrofen.Support.Support.GeometryPoint[] oldGeometry, int[] oldLengths, Syrofen.Support.Support.DrawingColor[] oldColors, out Syrofen.Support.Support.GeometryPoint[] newGeometry, out int[] newLengths, out Syrofen.Support.Support.DrawingColor[] newColors)
        {
            Syrofen.Support.Support.GeometryPointCollection points = new Syrofen.Support.Support.GeometryPointCollection();
            Syrofen.Support.Support.Int32Collection lengths = new Syrofen.Support.Support.Int32Collection();
            Syrofen.Support.Support.DrawingColorCollection colors = new Syrofen.Support.Support.DrawingColorCollection();
            // Offset in the flat geometry of the current element's first point.
            int index = 0;
            for (int i = 0; i < oldLengths.Length; i++)
            {
                int length = oldLengths[i];
                // Starting at 1 pairs each point with the one before it, so an element of length 0
                // or 1 adds no segment.
                for (int j = 1; j < length; j++)
                {
                    points.Add(oldGeometry[(index + j) - 1]);
                    points.Add(oldGeometry[index + j]);
                    lengths.Add(2);
                    colors.Add(oldColors[(index + j) - 1]);
                }
                // Advances by the whole element length even when no segment was added, keeping
                // later elements aligned with their points.
                index += length;
            }
            newGeometry = points.ToArray();
            newLengths = lengths.ToArray();
            newColors = colors.ToArray();
        }
    }
}
