/*
 * Collects a scaled profile drawing as flat, parallel lists of primitives: polylines, polygons,
 * text and annotation-table row headers. It also holds chart settings such as titles, grid
 * increments, axis minimums and drawing scales. Each Add call converts incoming coordinates from
 * the original horizontal and vertical axis units into StorageUnit, stores them, and widens a
 * running bounding box, so Extents follows the converted values. The unit properties must be set
 * before data is added, because changing them later does not touch what is already stored. The
 * Get...Data methods hand the lists back as arrays, and ClearAllData empties the content for
 * reuse.
 */
namespace Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling
{
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    public class ScaledProfileDrawingData
    {
        private static readonly double DEFAULT_HORIZONTAL_DRAWING_SCALE_US = 40;
        private static readonly double DEFAULT_VERTICAL_DRAWING_SCALE_US = 40;
        /// <summary>
        /// The SI defaults differ from the 40 used for the other system. Which pair applies is
        /// chosen only by the isSI flag.
        /// </summary>
        private static readonly double DEFAULT_HORIZONTAL_DRAWING_SCALE_SI = 41.6666429600128;
        private static readonly double DEFAULT_VERTICAL_DRAWING_SCALE_SI = 41.6666429600128;
        /// <summary>
        /// Polylines are stored flattened. All their points go end to end in this list, while the
        /// color, length and width lists below get one entry per polyline, so an index into those
        /// three lists is the polyline number.
        /// </summary>
        private GeometryPointCollection m_polylineGeometry = new GeometryPointCollection();
        private DrawingColorCollection m_polylineColors = new DrawingColorCollection();
        private Int32Collection m_polylineLengths = new Int32Collection();
        private Int32Collection m_polylineWidths = new Int32Collection();
        private GeometryPointCollection m_polygonGeometry = new GeometryPointCollection();
        private DrawingColorCollection m_polygonColors = new DrawingColorCollection();
        private Int32Collection m_polygonLengths = new Int32Collection();
        private Int32Collection m_polygonWidths = new Int32Collection();
        /// <summary>
        /// Text uses the same layout, except that the characters of all strings are concatenated in
        /// one char list and m_textLengths holds each string's length. E.g. adding "AB" then "XYZ"
        /// gives characters ABXYZ with lengths 2, 3, so the second string starts at offset 2.
        /// </summary>
        private GeometryPointCollection m_textGeometry = new GeometryPointCollection();
        private DrawingColorCollection m_textColors = new DrawingColorCollection();
        private CharCollection m_textCharacters = new CharCollection();
        private Int32Collection m_textLengths = new Int32Collection();
        private GeometryPointCollection m_annotationTableRowHeaderTextGeometry = new GeometryPointCollection();
        private DrawingColorCollection m_annotationTableRowHeaderTextColors = new DrawingColorCollection();
        private CharCollection m_annotationTableRowHeaderTextCharacters = new CharCollection();
        private Int32Collection m_annotationTableRowHeaderTextLengths = new Int32Collection();
        /// <summary>
        /// Meaningful only while m_hasLastGroundLinePoint is true. The property setter raises that
        /// flag, and only ClearAllData lowers it again.
        /// </summary>
        private GeometryPoint m_lastGroundLinePoint = GeometryPoint.Empty;
        private bool m_hasLastGroundLinePoint = false;
        private double m_horizontalDrawingScale;
        private double m_verticalDrawingScale;
        /// <summary>
        /// Bounding box of all added points, in storage units. m_isExtentsEmpty stays true until
        /// the first point arrives, which tells UpdateExtents to seed the box instead of widening
        /// it.
        /// </summary>
        private GeometryRectangle m_extents = GeometryRectangle.Empty;
        private bool m_isExtentsEmpty = true;
        private string m_title;
        private double m_horizontalGridLineIncrement;
        private double m_verticalGridLineIncrement;
        private string m_horizontalAxisTitle;
        private string m_verticalAxisTitle;
        /// <summary>
        /// Starts at 10, and ClearAllData restores the same 10.
        /// </summary>
        private double m_annotationTableRowHeightIncrement = 10;
        private GeometryPointCollection m_bottomLinePoints = new GeometryPointCollection();
        private DoubleCollection m_nodeStructureCenterXs = new DoubleCollection();
        private double m_horizontalAxisMinimum;
        private double m_verticalAxisMinimum;
        /// <summary>
        /// Incoming values are read as being in the two original axis units and converted into
        /// m_storageUnit. All three units start at Feet.
        /// </summary>
        private Unit m_storageUnit = Unit.Feet;
        private Unit m_originalHorizontalAxisUnit = Unit.Feet;
        private Unit m_originalVerticalAxisUnit = Unit.Feet;
        private bool m_isSI;
        
        /// <summary>
        /// Both scales start from the default for the chosen system. The vertical one is also read
        /// through GetDefaultHorizontalDrawingScale; the horizontal and vertical constants are
        /// equal within each system, so the starting value is the same.
        /// </summary>
        public ScaledProfileDrawingData(bool isSI)
        {
            this.m_isSI = isSI;
            this.m_horizontalDrawingScale = GetDefaultHorizontalDrawingScale(isSI);
            this.m_verticalDrawingScale = GetDefaultHorizontalDrawingScale(isSI);
        }
        
        public bool IsSI
        {
            get
            {
                return m_isSI;
            }
        }
        
        /// <summary>
        /// Assigning any value, even GeometryPoint.Empty, makes HasLastGroundLinePoint true. The
        /// point is stored as given, with no unit conversion.
        /// </summary>
        public GeometryPoint LastGroundLinePoint
        {
            get
            {
                return this.m_lastGroundLinePoint;
            }
            set
            {
                this.m_lastGroundLinePoint = value;
                this.m_hasLastGroundLinePoint = true;
            }
        }
        
        public bool HasLastGroundLinePoint
        {
            get
            {
                return this.m_hasLastGroundLinePoint;
            }
        }
        
        public double HorizontalDrawingScale
        {
            get
            {
                return this.m_horizontalDrawingScale;
            }
            set
            {
                this.m_horizontalDrawingScale = value;
            }
        }
        
        public double VerticalDrawingScale
        {
            get
            {
                return this.m_verticalDrawingScale;
            }
            set
            {
                this.m_verticalDrawingScale = value;
            }
        }
        
        /// <summary>
        /// Only the Add methods for polylines, polygons, text and row-header text grow this; node
        /// centers and BottomLinePoints do not. Check IsExtentsEmpty first, because before any
        /// point it still holds GeometryRectangle.Empty.
        /// </summary>
        public GeometryRectangle Extents
        {
            get
            {
                return this.m_extents;
            }
        }
        
        public bool IsExtentsEmpty
        {
            get
            {
                return this.m_isExtentsEmpty;
            }
        }
        
        public string Title
        {
            get
            {
                return this.m_title;
            }
            set
            {
                this.m_title = value;
            }
        }
        
        public double HorizontalGridLineIncrement
        {
            get
            {
                return this.m_horizontalGridLineIncrement;
            }
            set
            {
                this.m_horizontalGridLineIncrement = value;
            }
        }
        
        public double VerticalGridLineIncrement
        {
            get
            {
                return this.m_verticalGridLineIncrement;
            }
            set
            {
                this.m_verticalGridLineIncrement = value;
            }
        }
        
        public string HorizontalAxisTitle
        {
            get
            {
                return this.m_horizontalAxisTitle;
            }
            set
            {
                this.m_horizontalAxisTitle = value;
            }
        }
        
        public string VerticalAxisTitle
        {
            get
            {
                return this.m_verticalAxisTitle;
            }
            set
            {
                this.m_verticalAxisTitle = value;
            }
        }
        
        public double AnnotationTableRowHeightIncrement
        {
            get
            {
                return this.m_annotationTableRowHeightIncrement;
            }
            set
            {
                this.m_annotationTableRowHeightIncrement = value;
            }
        }
        
        /// <summary>
        /// The setter replaces the collection itself, so a caller keeping the reference shares it
        /// with this object. These points bypass unit conversion and Extents. ClearAllData clears
        /// whichever collection is current at that time.
        /// </summary>
        public GeometryPointCollection BottomLinePoints
        {
            get
            {
                return m_bottomLinePoints;
            }
            set
            {
                m_bottomLinePoints = value;
            }
        }
        
        public DoubleCollection NodeStructureCenterXs
        {
            get
            {
                return this.m_nodeStructureCenterXs;
            }
        }
        
        /// <summary>
        /// Assigned only through SetHorizontalAxisMinimum, which converts the value into storage
        /// units.
        /// </summary>
        public double HorizontalAxisMinimum
        {
            get
            {
                return this.m_horizontalAxisMinimum;
            }
        }
        
        public double VerticalAxisMinimum
        {
            get
            {
                return this.m_verticalAxisMinimum;
            }
        }
        
        public Unit StorageUnit
        {
            get
            {
                return this.m_storageUnit;
            }
            set
            {
                this.m_storageUnit = value;
            }
        }
        
        public Unit OriginalHorizontalAxisUnit
        {
            get
            {
                return this.m_originalHorizontalAxisUnit;
            }
            set
            {
                this.m_originalHorizontalAxisUnit = value;
            }
        }
        
        public Unit OriginalVerticalAxisUnit
        {
            get
            {
                return this.m_originalVerticalAxisUnit;
            }
            set
            {
                this.m_originalVerticalAxisUnit = value;
            }
        }
        
        /// <summary>
        /// Public and static, so the default can be read without an instance, for example to
        /// restore HorizontalDrawingScale from GetDefaultHorizontalDrawingScale(IsSI).
        /// </summary>
        public static double GetDefaultHorizontalDrawingScale(bool isSI)
        {
            if (!isSI)
            {
                return DEFAULT_HORIZONTAL_DRAWING_SCALE_US;
            }
            else
            {
                return DEFAULT_HORIZONTAL_DRAWING_SCALE_SI;
            }
        }
        
        public static double GetDefaultVerticalDrawingScale(bool isSI)
        {
            if (!isSI)
            {
                return DEFAULT_VERTICAL_DRAWING_SCALE_US;
            }
            else
            {
                return DEFAULT_VERTICAL_DRAWING_SCALE_SI;
            }
        }
        
        /// <summary>
        /// Returns the number of polylines, counted from the lengths list. When each stored length
        /// equals its geometry's point count, polyline k uses the next lengths[k] points with
        /// colors[k] and widths[k]. E.g. lengths {3, 2} mean geometry[0..2] is the first line and
        /// geometry[3..4] the second.
        /// </summary>
        public int GetPolylineData(out GeometryPoint[] geometry, out DrawingColor[] colors, out int[] lengths, out int[] widths)
        {
            geometry = m_polylineGeometry.ToArray();
            colors = m_polylineColors.ToArray();
            lengths = m_polylineLengths.ToArray();
            widths = m_polylineWidths.ToArray();
            return lengths.Length;
        }
        
        /// <summary>
        /// Same layout and return value as GetPolylineData, applied to polygons.
        /// </summary>
        public int GetPolygonData(out GeometryPoint[] geometry, out DrawingColor[] colors, out int[] lengths, out int[] widths)
        {
            geometry = m_polygonGeometry.ToArray();
            colors = m_polygonColors.ToArray();
            lengths = m_polygonLengths.ToArray();
            widths = m_polygonWidths.ToArray();
            return lengths.Length;
        }
        
        /// <summary>
        /// Returns the number of text items. Item k has one anchor point and one color, and its
        /// characters are the next lengths[k] entries of characters.
        /// </summary>
        public int GetTextData(out GeometryPoint[] geometry, out DrawingColor[] colors, out char[] characters, out int[] lengths)
        {
            geometry = m_textGeometry.ToArray();
            colors = m_textColors.ToArray();
            characters = m_textCharacters.ToArray();
            lengths = m_textLengths.ToArray();
            return lengths.Length;
        }
        
        public int GetAnnotationTableRowHeaderTextData(out GeometryPoint[] geometry, out DrawingColor[] colors, out char[] characters, out int[] lengths)
        {
            geometry = m_annotationTableRowHeaderTextGeometry.ToArray();
            colors = m_annotationTableRowHeaderTextColors.ToArray();
            characters = m_annotationTableRowHeaderTextCharacters.ToArray();
            lengths = m_annotationTableRowHeaderTextLengths.ToArray();
            return lengths.Length;
        }
        
        /// <summary>
        /// length is stored as given and is never compared with geometry.Length, so the flat layout
        /// only stays readable when the two match. The converted copy is what gets stored and
        /// measured for extents; the caller's array is left as it was.
        /// </summary>
        public void AddPolyline(GeometryPoint[] geometry, DrawingColor color, int length, int width)
        {
            geometry = ConvertGeometryToStorageUnit(geometry);
            m_polylineGeometry.AddRange(geometry);
            m_polylineColors.Add(color);
            m_polylineLengths.Add(length);
            m_polylineWidths.Add(width);
            UpdateExtents(geometry);
        }
        
        public void AddPolygon(GeometryPoint[] geometry, DrawingColor color, int length, int width)
        {
            geometry = ConvertGeometryToStorageUnit(geometry);
            m_polygonGeometry.AddRange(geometry);
            m_polygonColors.Add(color);
            m_polygonLengths.Add(length);
            m_polygonWidths.Add(width);
            UpdateExtents(geometry);
        }
        
        /// <summary>
        /// Each text has one anchor point. The whole characters array is appended while length is
        /// recorded separately, so the two must agree for the text to be read back correctly.
        /// </summary>
        public void AddText(GeometryPoint geometry, DrawingColor color, char[] characters, int length)
        {
            geometry = ConvertGeometryToStorageUnit(geometry);
            m_textGeometry.Add(geometry);
            m_textColors.Add(color);
            m_textCharacters.AddRange(characters);
            m_textLengths.Add(length);
            UpdateExtents(geometry);
        }
        
        /// <summary>
        /// Takes the first length characters of textString. A length past the end of the string
        /// makes ToCharArray throw ArgumentOutOfRangeException before anything is stored, and a
        /// null string throws NullReferenceException.
        /// </summary>
        public void AddText(GeometryPoint geometry, DrawingColor color, string textString, int length)
        {
            AddText(geometry, color, textString.ToCharArray(0, length), length);
        }
        public void AddAnnotationTableRowHeaderText(GeometryPoint geometry, DrawingColor color, char[] characters, int length)
        {
            geometry = ConvertGeometryToStorageUnit(geometry);
            m_annotationTableRowHeaderTextGeometry.Add(geometry);
            m_annotationTableRowHeaderTextColors.Add(color);
            m_annotationTableRowHeaderTextCharacters.AddRange(characters);
            m_annotationTableRowHeaderTextLengths.Add(length);
            UpdateExtents(geometry);
        }
        
        /// <summary>
        /// Same truncation and exception behaviour as the string overload of AddText.
        /// </summary>
        public void AddAnnotationTableRowHeaderText(GeometryPoint geometry, DrawingColor color, string textString, int length)
        {
            AddAnnotationTableRowHeaderText(geometry, color, textString.ToCharArray(0, length), length);
        }
        
        /// <summary>
        /// Converted with the horizontal axis unit only, and not added to Extents.
        /// </summary>
        public void AddNodeStructureCenterX(double xValue)
        {
            xValue = StorageUnit.ConvertFrom(xValue, OriginalHorizontalAxisUnit);
            m_nodeStructureCenterXs.Add(xValue);
        }
        
        /// <summary>
        /// Unlike the geometry helpers, these setters call StorageUnit.ConvertFrom with no null
        /// check. StorageUnit and the matching original axis unit must therefore be set before they
        /// are used.
        /// </summary>
        public void SetHorizontalAxisMinimum(double val)
        {
            val = StorageUnit.ConvertFrom(val, OriginalHorizontalAxisUnit);
            m_horizontalAxisMinimum = val;
        }
        
        public void SetVerticalAxisMinimum(double val)
        {
            val = StorageUnit.ConvertFrom(val, OriginalVerticalAxisUnit);
            m_verticalAxisMinimum = val;
        }
        
        /// <summary>
        /// Resets collected content and chart labels to their initial values. It leaves the drawing
        /// scales, StorageUnit, both original axis units and IsSI untouched, so a reused instance
        /// keeps its unit and scale setup.
        /// </summary>
        public void ClearAllData()
        {
            m_polylineGeometry.Clear();
            m_polylineColors.Clear();
            m_polylineLengths.Clear();
            m_polylineWidths.Clear();
            m_polygonGeometry.Clear();
            m_polygonColors.Clear();
            m_polygonLengths.Clear();
            m_polygonWidths.Clear();
            m_textGeometry.Clear();
            m_textColors.Clear();
            m_textCharacters.Clear();
            m_textLengths.Clear();
            m_annotationTableRowHeaderTextGeometry.Clear();
            m_annotationTableRowHeaderTextColors.Clear();
            m_annotationTableRowHeaderTextCharacters.Clear();
            m_annotationTableRowHeaderTextLengths.Clear();
            m_lastGroundLinePoint = GeometryPoint.Empty;
            m_hasLastGroundLinePoint = false;
            m_extents = GeometryRectangle.Empty;
            m_isExtentsEmpty = true;
            m_title = null;
            m_horizontalGridLineIncrement = 0;
            m_verticalGridLineIncrement = 0;
            m_horizontalAxisTitle = null;
            m_verticalAxisTitle = null;
            m_annotationTableRowHeightIncrement = 10;
            m_bottomLinePoints.Clear();
            m_nodeStructureCenterXs.Clear();
            m_horizontalAxisMinimum = 0;
            m_verticalAxisMinimum = 0;
        }

        private void UpdateExtents(GeometryPoint point)
        {
            UpdateExtents(new GeometryPoint[] { point });
        }

        /// <summary>
        /// Treats Top as the largest Y and Bottom as the smallest, so Y grows upward. Each point is
        /// tested on X against Left and Right, and on Y against Bottom and Top. Only the side it
        /// passes is moved, by rebuilding the rectangle with FromLTRB.
        /// </summary>
        private void UpdateExtents(GeometryPoint[] points)
        {
            if (points == null || points.Length == 0)
            {
                return;
            }
            
            for (int i = 0; i < points.Length; i++)
            {
                GeometryPoint point = points[i];
                
                // The first point after construction or ClearAllData seeds the box position
                // instead of being compared.
                if (IsExtentsEmpty)
                {
                    m_extents.X = point.X;
                    m_extents.Y = point.Y;
                    m_isExtentsEmpty = false;
                }
                else
                {
                    // E.g. with Left 0 and Right 10, X = -3 moves Left to -3, X = 12 moves Right
                    // to 12, and X = 5 changes nothing.
                    if (point.X < m_extents.Left)
                    {
                        m_extents = GeometryRectangle.FromLTRB(point.X, m_extents.Top, m_extents.Right, m_extents.Bottom);
                    }
                    else if (point.X > m_extents.Right)
                    {
                        m_extents = GeometryRectangle.FromLTRB(m_extents.Left, m_extents.Top, point.X, m_extents.Bottom);
                    }
                    
                    // E.g. with Bottom 0, Y = -2 moves Bottom to -2, while a Y above Top raises
                    // Top.
                    if (point.Y < m_extents.Bottom)
                    {
                        m_extents = GeometryRectangle.FromLTRB(m_extents.Left, m_extents.Top, m_extents.Right, point.Y);
                    }
                    else if (point.Y > m_extents.Top)
                    {
                        m_extents = GeometryRectangle.FromLTRB(m_extents.Left, point.Y, m_extents.Right, m_extents.Bottom);
                    }

                }
            }
        }
        
        /// <summary>
        /// A null StorageUnit leaves the point unchanged. A null original unit skips only its own
        /// axis, so X and Y are converted independently.
        /// </summary>
        private GeometryPoint ConvertGeometryToStorageUnit(GeometryPoint point)
        {
            if (StorageUnit != null)
            {
                if (OriginalHorizontalAxisUnit != null)
                {
                    point.X = StorageUnit.ConvertFrom(point.X, OriginalHorizontalAxisUnit);
                }
                if (OriginalVerticalAxisUnit != null)
                {
                    point.Y = StorageUnit.ConvertFrom(point.Y, OriginalVerticalAxisUnit);
                }
            }
            return point;
        }
        
        /// <summary>
        /// Fills a new array rather than writing into points, so the caller's array slots are not
        /// replaced. Null or empty input, or a null StorageUnit, returns the input array itself.
        /// </summary>
        private GeometryPoint[] ConvertGeometryToStorageUnit(GeometryPoint[] points)
        {
            if ((points == null) || (points.Length == 0) || (StorageUnit == null))
            {
                return points;
            }
            
            GeometryPoint[] geometryPointArray = new GeometryPoint[points.Length];
            
            for (int i = 0; i < points.Length; i++)
            {
                geometryPointArray[i] = points[i];
                if (OriginalHorizontalAxisUnit != null)
                {
                    geometryPointArray[i].X = StorageUnit.ConvertFrom(points[i].X, OriginalHorizontalAxisUnit);
                }
                
                if (OriginalVerticalAxisUnit != null)
                {
                    geometryPointArray[i].Y = StorageUnit.ConvertFrom(points[i].Y, OriginalVerticalAxisUnit);
                }
            }
            
            return geometryPointArray;
        }
    }
}
