/*
 * Places a set of decorations along a polyline and keeps their positions, colors, rotations and
 * style flags as parallel arrays. Those arrays, along with the selection type, index group, scale
 * and active flag, live in a table module that the layer definition supplies for this object's
 * symbol, and they are read and written by ID. The object itself holds only the two margin
 * settings, which are also all that Read, Write, Clone and CopyDataFromDrawingObject carry.
 * UpdateLocationAndAngle turns a polyline into one location, angle and style for each entry of
 * Styles. The hit-test, bounding-box and handle members report no hit, no extent and no handles.
 */
using System;
using Syrofen.Framework;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    #region ControlStructureDecorationDrawingObject COM Support
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ControlStructureDecorationDrawingObject : CompositeDrawingObjectBase, IControlStructureDecorationDrawingObject
    {
        #region CTOR

        public ControlStructureDecorationDrawingObject(int id, LayerDefinition layerDefinition)
            : base(id, layerDefinition)
        {
            
        }

        internal ControlStructureDecorationDrawingObject(LayerDefinition layerDefinition)
            : base(layerDefinition)
        { }

        #endregion


        #region Public Properties

        /// <summary>
        /// Kept in the layer's table row for this ID rather than on the object. Entry i pairs with
        /// entry i of Colors, Angles and Styles, as UpdateLocationAndAngle writes them.
        /// </summary>
        public virtual GeometryPoint[] Points
        {
            get { return GetTableModule().GetCoordinatesAt(ID); }
            set { GetTableModule().SetCoordinatesAt(ID, value); }
        }

        /// <summary>
        /// One color per decoration; SetColor fills it with a single color, sized to Points.
        /// </summary>
        public virtual DrawingColor[] Colors
        {
            get { return GetTableModule().GetColorsAt(ID); }
            set { GetTableModule().SetColorsAt(ID, value); }
        }

        /// <summary>
        /// One rotation per decoration, taken from the polyline segment that its location falls on.
        /// </summary>
        public virtual Double[] Angles
        {
            get { return GetTableModule().GetRotationsAt(ID); }
            set { GetTableModule().SetRotationsAt(ID, value); }
        }

        /// <summary>
        /// Fraction of the polyline length used to inset the Left and end decorations from the
        /// ends; 0.2 puts them at 20% and 80% of the length before the MaxMarginLength limit
        /// applies.
        /// </summary>
        double m_percentMargin = .2;
        public Double PercentMargin
        {
            get { return m_percentMargin; }
            set { m_percentMargin = value; }
        }

        /// <summary>
        /// Limit, in the polyline's length units, on how far a Left or end decoration sits from its
        /// end of the polyline.
        /// </summary>
        double m_maxMarginLength = 10;
        public Double MaxMarginLength
        {
            get { return m_maxMarginLength; }
            set { m_maxMarginLength = value; }
        }

        /// <summary>
        /// Style bit flags, one per decoration. Before UpdateLocationAndAngle they are the
        /// requested placements; afterwards each entry keeps only the bits that the branch placing
        /// it retains.
        /// </summary>
        public int[] Styles
        {
            get { return GetTableModule().GetStylesAt(ID); }
            set { GetTableModule().SetStylesAt(ID, value); }
        }

        #endregion

        #region IDrawingObject Properties

        public override DrawingSelectionType DrawingSelectionType
        {
            get { return GetTableModule().GetSelectedTypeAt(ID); }
            set { GetTableModule().SetSelectedTypeAt(ID, value); }
        }

        public override IndexGroup CurrentIndexGroup
        {
            get
            { return GetTableModule().GetIndexGroupAt(ID); }
            set
            { GetTableModule().SetIndexGroupAt(ID, value); }
        }

        #endregion

        #region IDrawingObject Functions

        /// <summary>
        /// Builds new location, angle and style lists with one entry per current style, in the same
        /// order, and writes them back so the parallel arrays stay aligned.
        /// </summary>
        public void UpdateLocationAndAngle(GeometryPoint[] points)
        {
            GeometryPointCollection locations = new GeometryPointCollection();
            DoubleCollection angles = new DoubleCollection();
            Int32Collection styles = new Int32Collection();

            // The total length is needed for the margin-based offsets in the Left and end
            // branches.
            Double length = MathLibrary.CalculatePolylineLength(points);

            foreach (Int32 style in Styles)
            {
                // Center is tested first, so a style carrying both Center and Left is placed at
                // the middle.
                if ((style & (int)LinkDecorationStyles.Center) != 0)
                {
                    int index;
                    // The code treats index as the first vertex of the segment containing the
                    // point and reads index + 1 as that segment's end, so points needs at least
                    // two entries.
                    GeometryPoint loc = MathLibrary.CalculatePolylineCenterPoint(points, out index);
                    double angle = MathLibrary.CalculateAngleOfLine(points[index], points[index + 1]);
                    locations.Add(loc);
                    angles.Add(angle);
                    // Only the Center flag is stored; any other bits on the requested style are
                    // dropped.
                    styles.Add((Int32)LinkDecorationStyles.Center);
                }
                else if ((style & (int)LinkDecorationStyles.Left) != 0)
                {
                    // This is the distance from the start. For example, length 100 with margin 0.2
                    // gives 20, which the next line caps to 10 when MaxMarginLength is 10; length
                    // 30 gives 6, which is left alone.
                    Double offsetPointLocation = Math.Abs(length*PercentMargin);
                    offsetPointLocation = offsetPointLocation > MaxMarginLength ? MaxMarginLength : offsetPointLocation;
                    int index;
                    GeometryPoint loc = MathLibrary.GetPointAtDistanceIntoPolyline(points, offsetPointLocation, out index);
                    double angle = MathLibrary.CalculateAngleOfLine(points[index], points[index + 1]);
                    locations.Add(loc);
                    angles.Add(angle);
                    styles.Add((int)LinkDecorationStyles.Left);
                }
                else
                {
                    // Any style with neither Center nor Left lands here. It is measured from the
                    // start at (1 - margin) of the length, then raised to at least length -
                    // MaxMarginLength. Length 100 gives 80, which is raised to 90 so the
                    // decoration sits 10 from the end; length 30 gives 24, which already exceeds
                    // 20 and stays.
                    Double offsetPointLocation = Math.Abs(length*(1 - PercentMargin));
                    offsetPointLocation = offsetPointLocation < (length - MaxMarginLength) ? (length - MaxMarginLength) : offsetPointLocation;
                    int index;
                    GeometryPoint loc = MathLibrary.GetPointAtDistanceIntoPolyline(points, offsetPointLocation, out index);
                    double angle = MathLibrary.CalculateAngleOfLine(points[index], points[index + 1]);
                    locations.Add(loc);
                    angles.Add(angle);
                    // Keeps only the Upstream and Downstream bits of the requested style.
                    styles.Add(style & ((int) LinkDecorationStyles.Upstream | (int) LinkDecorationStyles.Downstream));
                }

            }

            // The three arrays are assigned in one place so that their indexes keep matching.
            Styles = styles.ToArray();
            Points = locations.ToArray();
            Angles = angles.ToArray();
        }

        /// <summary>
        /// Returns false for every point, so a click never hits this decoration.
        /// </summary>
        public override bool ContainsPoint(double x, double y,
            IDrawingControl drawingControl)
        {
            return false;
        }

        public override void MoveBy(double x, double y)
        {
            // Points is copied into a new array, shifted, then assigned back so the table row
            // receives the moved coordinates.
            GeometryPoint[] tempPoints = new GeometryPoint[Points.Length];
            Points.CopyTo(tempPoints, 0);
            for (int i = 0; i < tempPoints.Length; i++)
            {
                tempPoints[i].MoveBy(x, y);
            }
            Points = tempPoints;
        }

        /// <summary>
        /// Moves a single decoration. An index outside the array leaves the stored points untouched
        /// and writes nothing back.
        /// </summary>
        public override void MoveBy(double x, double y, int index)
        {
            GeometryPoint[] tempPoints = new GeometryPoint[Points.Length];
            Points.CopyTo(tempPoints, 0);
            if (index >= 0 && index < tempPoints.Length)
            {
                tempPoints[index].MoveBy(x, y);
                Points = tempPoints;
            }
        }

        public override void MoveTo(double x, double y)
        {
            // The copy only supplies the array length; every entry is then replaced, so all
            // decorations collapse onto (x, y).
            GeometryPoint[] tempPoints = new GeometryPoint[Points.Length];
            Points.CopyTo(tempPoints, 0);
            for (int i = 0; i < tempPoints.Length; i++)
            {
                tempPoints[i] = new GeometryPoint(x, y);
            }
            Points = tempPoints;
        }

        /// <summary>
        /// Sets one decoration's coordinates; an out-of-range index is ignored.
        /// </summary>
        public override void MoveTo(double x, double y, int index)
        {
            GeometryPoint[] tempPoints = new GeometryPoint[Points.Length];
            Points.CopyTo(tempPoints, 0);
            if (index >= 0 && index < tempPoints.Length)
            {
                tempPoints[index].X = x;
                tempPoints[index].Y = y;
                Points = tempPoints;
            }
        }

        public override bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl)
        {
            return false;
        }

        public override bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl)
        {
            return false;
        }

        public override IDrawingObjectHandle[] GetHandles()
        {
            return null;
        }

        public override bool GetHandleIndexInfo(out int startingIndex, out int length)
        {
            startingIndex = -1;
            length = 0;
            return false;
        }

        /// <summary>
        /// Defers to the == operator below, which compares ID and ElementTypeID rather than
        /// positions or styles.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ControlStructureDecorationDrawingObject))
            {
                return false;
            }
            return this == (ControlStructureDecorationDrawingObject)obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override object Clone()
        {
            // The clone gets the same ID and layer, so it reads and writes the same table row as
            // this object; only the two margins are copied onto it.
            ControlStructureDecorationDrawingObject drawingObject =
                new ControlStructureDecorationDrawingObject(this.ID, m_layerDefinition);
            drawingObject.m_percentMargin = this.m_percentMargin;
            drawingObject.m_maxMarginLength = this.m_maxMarginLength;
            return drawingObject;
        }

        /// <summary>
        /// Copy data from another drawing object
        /// </summary>
        /// <param name="drawingObject"></param>
        public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
        {
            // Base data is copied first. The margins are taken only when the source is the same
            // type; otherwise they keep their current values.
            base.CopyDataFromDrawingObject(drawingObject);
            ControlStructureDecorationDrawingObject obj = drawingObject as ControlStructureDecorationDrawingObject; 
            if(obj != null)
            {
                m_percentMargin = obj.m_percentMargin;
                m_maxMarginLength = obj.m_maxMarginLength;
            }
        }

        public override GeometryRectangle GetBoundingBox(IDrawingControl drawingControl)
        {
            return GeometryRectangle.Empty;
        }

        /// <summary>
        /// Zeroes the caller's rectangle, matching the empty box of the other overload.
        /// </summary>
        public override void GetBoundingBox(IDrawingControl drawingControl, ref GeometryRectangle result)
        {
            result.X = 0;
            result.Y = 0;
            result.Width = 0;
            result.Height = 0;
        }

        public override GeometryPoint GetCenterPoint()
        {
            return GeometryPoint.Empty;
        }

        /// <summary>
        /// Points are converted to physical coordinates with the old offset and back to world
        /// coordinates with the new one. They keep their physical position while their world values
        /// follow the new offset.
        /// </summary>
        public override void UpdateGeometryAfterDrawingOffsetChange(GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
        {
            GeometryPoint[] points = Points;
            points = LayerDefinition.Drawing.ConvertWorldToPhysicalCoordinates(points, oldDrawingOffset);
            points = LayerDefinition.Drawing.ConvertPhysicalToWorldCoordinates(points, newDrawingOffset);
            Points = points;
        }

        protected override GeometryPoint GetSelectionOffset(IDrawingControl drawingControl, bool includeBuffer)
        {
            return GeometryPoint.Empty;
        }

        protected override GeometryPoint GetWorldSymbolSize(IDrawingControl drawingControl)
        {
            return GeometryPoint.Empty;
        }

        #endregion

        #region ILayerObject Properties

        /// <summary>
        /// This property is here because the base class requires an implementation.  However, 
        /// it does not need to specifically support this feature.
        /// </summary>
        public override GeometryPoint Scale
        {
            get { return GetTableModule().GetScaleAt(ID); }
            set { GetTableModule().SetScaleAt(ID, value); }
        }

        #endregion

        #region ILayerObject Functions

        public override DrawingSymbol Symbol
        {
            // GetTableModule uses this symbol to find the table in the layer definition, so every
            // data property depends on it.
            get { return DrawingSymbol.ControlStructureDecoration; }
        }

        public override bool IsActive
        {
            get { return GetTableModule().GetIsActiveAt(ID); }
            set { GetTableModule().SetIsActiveAt(ID, value); }
        }

        public override bool IsVisible
        {
            // Visible only when this object is active and its layer is visible.
            get { return this.IsActive && m_layerDefinition.IsVisible; }
        }

        #endregion


        public override DrawingColor GetMainColor()
        {
                // Reports the first decoration's color, so Colors must hold at least one entry.
                return Colors[0];
        }

        /// <summary>
        /// Writes one copy of the color per point. With no points, the stored colors are left as
        /// they are.
        /// </summary>
        public virtual void SetColor(DrawingColor color)
        {
            if (Points != null && Points.Length > 0)
            {
                DrawingColorCollection colorCollection = new DrawingColorCollection(Points.Length);
                colorCollection.AddRange(color, Points.Length);
                Colors = colorCollection.ToArray();
            }
        }

        #region public overidden virtual
        public override DrawingObjectType StorageType
        {
            get { return DrawingObjectType.ControlStructureDecorationDrawingObject; }
        }
        #endregion

        #region operator ==/operator !=

        /// <summary>
        /// Two objects are equal when their ID and ElementTypeID match; two nulls are equal and one
        /// null is not. The casts to object keep the null checks from re-entering this operator.
        /// </summary>
        static public bool operator ==(ControlStructureDecorationDrawingObject lhs, ControlStructureDecorationDrawingObject rhs)
        {
            if ((object)lhs == null || (object)rhs == null)
            {
                if ((object)lhs == null && (object)rhs == null)  //Both null;
                    return true;
                return false;
            }

            bool areEqual = (lhs.ID == rhs.ID);
            areEqual &= (lhs.ElementTypeID == rhs.ElementTypeID);

            return areEqual;
        }

        static public bool operator !=(ControlStructureDecorationDrawingObject lhs, ControlStructureDecorationDrawingObject rhs)
        {
            bool areEqual = lhs == rhs;
            return !areEqual;
        }
        #endregion

        #region public override reading/writing
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            base.Read(astream, aiVersion);
            IStorageBinaryReadStream sBinaryStream = astream as IStorageBinaryReadStream;

            // Reads the two margins after the base data, in the same order that Write emits them.
            m_percentMargin = sBinaryStream.ReadDouble();
            m_maxMarginLength = sBinaryStream.ReadDouble();
        }

        public override void Write(IStorageWriteStream astream)
        {
            base.Write(astream);
            IStorageBinaryWriteStream sBinaryStream = astream as IStorageBinaryWriteStream;

            sBinaryStream.Write(m_percentMargin);
            sBinaryStream.Write(m_maxMarginLength);
        }
        #endregion

        internal virtual IMultiStyleDrawingObjectTableModule GetTableModule()
        {
            // The table module is looked up again on every call. The as cast yields null if the
            // module does not implement the multi-style interface.
            IDrawingObjectData drawingObjectData = m_layerDefinition.GetSubDrawingObjectDataFor(this.Symbol);
            return ((DrawingObjectData)drawingObjectData).TableModule as IMultiStyleDrawingObjectTableModule;
        }

        internal override IDrawingObjectTableModule GetTableModuleBasic()
        {
            return GetTableModule();
        }

        protected override GeometryPoint[] GetPolygonSelectionRegion(IDrawingControl drawingControl, bool includeBuffer)
        {
            // Builds a closed five-point ring from the bounding box that starts and ends at the
            // left-bottom corner.
            GeometryRectangle boundingBox = GetBoundingBox(drawingControl);
            GeometryPoint[] polygonSelectionRegion = new GeometryPoint[5];
            polygonSelectionRegion[0].X = polygonSelectionRegion[4].X = boundingBox.Left;
            polygonSelectionRegion[0].Y = polygonSelectionRegion[4].Y = boundingBox.Bottom;
            polygonSelectionRegion[1].X = boundingBox.Left;
            polygonSelectionRegion[1].Y = boundingBox.Top;
            polygonSelectionRegion[2].X = boundingBox.Right;
            polygonSelectionRegion[2].Y = boundingBox.Top;
            polygonSelectionRegion[3].X = boundingBox.Right;
            polygonSelectionRegion[3].Y = boundingBox.Bottom;
            return polygonSelectionRegion;
        }

    }
    #endregion
}
