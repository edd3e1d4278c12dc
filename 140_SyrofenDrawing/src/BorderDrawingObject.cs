using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// A four-corner border whose coordinates, colors and state live in the layer's table module,
    /// keyed by ID. Only the bounding box and center are cached on the instance.
    /// </summary>
    public class BorderDrawingObject : CompositeDrawingObjectBase, IBorderDrawingObject
    {
        #region Fields 

        private static int m_nextId = 1;
        private bool m_smartHandleUpdatesEnabled;
        private const double EPSILON = 0.001;
        protected GeometryPoint m_centerPoint = GeometryPoint.Empty;
        private GeometryRectangle m_boundingBox = GeometryRectangle.Empty;

        #endregion Fields 

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="BorderDrawingObject"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="layerDefinition">The layer definition.</param>
        public BorderDrawingObject(int id, LayerDefinition layerDefinition)
            : base(id, layerDefinition)
        {
            // m_nextId is shared by every border object. Creating one with an explicit id raises
            // it past that id, so NextID does not hand the id out again. Example: id 7 makes the
            // next id 8.
            if (m_nextId <= id)
            {
                m_nextId = id + 1;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BorderDrawingObject"/> class.
        /// </summary>
        /// <param name="layerDefinition">The layer definition.</param>
        internal BorderDrawingObject(LayerDefinition layerDefinition)
            : base(layerDefinition)
        { }

        #endregion Constructors 

        #region Properties 

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>The points.</value>
        public GeometryPoint[] Points
        {
            get
            {
                return GetTableModule().GetCoordinatesAt(ID);
            }
            set
            {
                // The old center must be captured before ConstructBoundingBox and
                // CalculateCenterPoint overwrite it. The child moves below depend on the
                // difference between the two centers.
                GeometryPoint oldCenterPoint = CenterPoint;

                GetTableModule().SetCoordinatesAt(ID, value);

                ConstructBoundingBox(null, value);
                CalculateCenterPoint(value);

                GeometryPoint newCenterPoint = CenterPoint;

                // Children follow the change in the bounding-box center. Example: a center moving
                // from (5,5) to (7,8) shifts text and other children by (2,3). Point decorations
                // are instead re-placed on the new outline.
                for (int i = 0; i < DrawingObjects.Count; i++)
                {
                    if (DrawingObjects[i] is ITextDrawingObject)
                    {
                        ITextDrawingObject textDrawingObject = DrawingObjects[i] as ITextDrawingObject;
                        textDrawingObject.MoveBy(newCenterPoint.X - oldCenterPoint.X, newCenterPoint.Y - oldCenterPoint.Y);
                    }
                    else if (DrawingObjects[i] is IPointDecorationDrawingObject)
                    {
                        IPointDecorationDrawingObject pointDecorationDrawingObject = DrawingObjects[i] as IPointDecorationDrawingObject;
                        pointDecorationDrawingObject.CenterAndRotateOnPolyline(value);
                    }
                    else
                    {
                        ((IDrawingObject)DrawingObjects[i]).MoveBy(newCenterPoint.X - oldCenterPoint.X, newCenterPoint.Y - oldCenterPoint.Y);
                    }
                }

                // Annotation gets the same center delta, so labels keep their offset from the
                // border.
                for (int i = 0; i < Annotation.Count; i++)
                {
                    ITextDrawingObject textDrawingObject = Annotation[i] as ITextDrawingObject;
                    textDrawingObject.MoveBy(newCenterPoint.X - oldCenterPoint.X, newCenterPoint.Y - oldCenterPoint.Y);
                }
            }
        }

        /// <summary>
        /// Gets or sets the colors.
        /// </summary>
        /// <value>The colors.</value>
        public DrawingColor[] Colors
        {
            get
            {
                return GetTableModule().GetColorsAt(ID);
            }
            set
            {
                GetTableModule().SetColorsAt(ID, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public override bool IsActive
        {
            get
            {
                return GetTableModule().GetIsActiveAt(ID);
            }
            set
            {
                // Active state is pushed to sub-objects and annotation so they show or hide with
                // the border.
                GetTableModule().SetIsActiveAt(ID, value);
                SetIsActiveValueForSubDrawingObjects(value);
                SetIsActiveValueForAnnotation(value);
            }
        }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        /// <value>The scale.</value>
        public override GeometryPoint Scale
        {
            get
            {
                // The border is never scaled, and the setter ignores any value given.
                return new GeometryPoint(1, 1);
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the type of the drawing selection.
        /// </summary>
        /// <value>The type of the drawing selection.</value>
        public override DrawingSelectionType DrawingSelectionType
        {
            get
            {
                return GetTableModule().GetSelectedTypeAt(this.ID);
            }
            set
            {
                GetTableModule().SetSelectedTypeAt(this.ID, value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the index group.
        /// </summary>
        /// <value>The type of the index group.</value>
        public override IndexGroup CurrentIndexGroup
        {
            get
            {
                return GetTableModule().GetIndexGroupAt(ID);
            }
            set
            {
                GetTableModule().SetIndexGroupAt(ID, value);
            }
        }

        public override DrawingObjectType StorageType
        {
            get { return DrawingObjectType.BorderDrawingObject; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [smart handle updates enabled].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [smart handle updates enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool SmartHandleUpdatesEnabled
        {
            get
            {
                return m_smartHandleUpdatesEnabled;
            }
            set
            {
                m_smartHandleUpdatesEnabled = value;
            }
        }

        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        /// <value>The bounding box.</value>
        protected GeometryRectangle BoundingBox
        {
            get
            {
                return m_boundingBox;
            }
        }

        /// <summary>
        /// Gets the center point.
        /// </summary>
        /// <value>The center point.</value>
        protected GeometryPoint CenterPoint
        {
            get
            {
                return m_centerPoint;
            }
        }

        #endregion Properties 

        #region Methods 

        // Public Methods 

        /// <summary>
        /// Contains the point.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="drawingControl">The drawing control.</param>
        /// <param name="segmentNumber">The segment number.</param>
        /// <returns></returns>
        public bool ContainsPoint(double x,
                                  double y,
                                  IDrawingControl drawingControl,
                                  out int segmentNumber)
        {
            // First see if the point is inside the bounding box for the object
            if (GetBoundingBox(drawingControl, true).Contains(x, y))
            {
                // Point is within the bounding box.  Now calculate the distance
                // from the mouse to the polyline of the border
                GeometryPoint distance = GetSelectionOffset(drawingControl, true);

                // The outline is closed by repeating corner 0, so the segment back to the start is
                // also hit-tested. Only the first four points are used.
                GeometryPoint[] polyline = new GeometryPoint[5];
                Array.Copy(Points, 0, polyline, 0, 4);
                polyline[4] = polyline[0];

                return MathLibrary.IsPointOnPolyline(
                    new GeometryPoint(x, y),
                    polyline,
                    distance,
                    out segmentNumber);
            }

            segmentNumber = -1;
            return false;
        }

        /// <summary>
        /// Contains the point.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="drawingControl">The drawing control.</param>
        /// <returns></returns>
        public override bool ContainsPoint(double x, double y, IDrawingControl drawingControl)
        {
            int segmentNumber;
            return ContainsPoint(x, y, drawingControl, out segmentNumber);
        }

        /// <summary>
        /// Moves the by.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public override void MoveBy(double x, double y)
        {
            // Assigning the copy through the Points setter is what stores the coordinates,
            // refreshes the cached box and center, and moves the children. Editing the returned
            // array alone would do none of that.
            GeometryPoint[] newPoints = new GeometryPoint[Points.Length];
            Points.CopyTo(newPoints, 0);

            for (int i = 0; i < newPoints.Length; i++)
            {
                newPoints[i].MoveBy(x, y);
            }

            Points = newPoints;
        }

        /// <summary>
        /// Moves the by.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="index">Index of the handle.</param>
        public override void MoveBy(double x, double y, int index)
        {
            GeometryPoint[] newPoints = new GeometryPoint[Points.Length];
            Points.CopyTo(newPoints, 0);

            // An index outside the corner range leaves the object unchanged, and nothing is
            // written back.
            if (index < 0 || index >= newPoints.Length)
            {
                return;
            }

            newPoints[index].MoveBy(x, y);

            // With smart updates on, the neighbours that share an edge coordinate are dragged too,
            // so the four corners stay axis-aligned. Corners 0/1 and 2/3 share X, while 1/2 and
            // 3/0 share Y. Example: corners (0,10),(0,0),(10,0),(10,10) and handle 0 moved by
            // (2,3) give corner 0 at (2,13), corner 3 at (10,13) and corner 1 at (2,0).
            if (SmartHandleUpdatesEnabled)
            {
                // Vertical handle means move on x axis
                if (MathLibrary.IsEven(index))
                {
                    if (index == 0)
                    {
                        newPoints[3].MoveBy(0, y);
                    }
                    else
                    {
                        newPoints[index - 1].MoveBy(0, y);
                    }
                    newPoints[index + 1].MoveBy(x, 0);
                }
                else // Horizontal handle means move on the y axis
                {
                    newPoints[index - 1].MoveBy(x, 0);
                    if (index == 3)
                    {
                        newPoints[0].MoveBy(0, y);
                    }
                    else
                    {
                        newPoints[index + 1].MoveBy(0, y);
                    }
                }
            }

            Points = newPoints;
        }

        /// <summary>
        /// Moves to.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public override void MoveTo(double x, double y)
        {
            GeometryRectangle oldBoundingBox = BoundingBox;
            GeometryPoint oldCenterPoint = oldBoundingBox.Center;
            // x and y are the new center of the bounding box. Y is the top edge, so it sits half a
            // height above the center. Example: a box centered at (5,5) sent to MoveTo(20,10)
            // moves every corner by (15,5).
            oldBoundingBox.X = x - (oldBoundingBox.Width * .5);
            oldBoundingBox.Y = y - (oldBoundingBox.Height * .5);

            GeometryPoint newCenterPoint = oldBoundingBox.Center;

            double movementX = newCenterPoint.X - oldCenterPoint.X;
            double movementY = newCenterPoint.Y - oldCenterPoint.Y;

            GeometryPoint[] newPoints = new GeometryPoint[Points.Length];
            Points.CopyTo(newPoints, 0);

            for (int i = 0; i < newPoints.Length; i++)
            {
                newPoints[i].MoveBy(movementX, movementY);
            }

            Points = newPoints;
        }

        /// <summary>
        /// Moves to.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="index">The index.</param>
        public override void MoveTo(double x, double y, int index)
        {
            GeometryPoint[] newPoints = new GeometryPoint[Points.Length];
            Points.CopyTo(newPoints, 0);

            if (index < 0 || index >= newPoints.Length)
            {
                return;
            }

            newPoints[index].X = x;
            newPoints[index].Y = y;

            // Same pairing as the relative MoveBy, but neighbours take the absolute coordinate
            // rather than a delta. Example: MoveTo(2,13,0) on corners (0,10),(0,0),(10,0),(10,10)
            // sets corner 3's Y to 13 and corner 1's X to 2.
            if (SmartHandleUpdatesEnabled)
            {
                // Vertical handle means move on x axis
                if (MathLibrary.IsEven(index))
                {
                    if (index == 0)
                    {
                        newPoints[3].Y = y;
                    }
                    else
                    {
                        newPoints[index - 1].Y = y;
                    }
                    newPoints[index + 1].X = x;
                }
                else // Horizontal handle means move on the y axis
                {
                    newPoints[index - 1].X = x;
                    if (index == 3)
                    {
                        newPoints[0].Y = y;
                    }
                    else
                    {
                        newPoints[index + 1].Y = y;
                    }
                }
            }

            Points = newPoints;
        }

        /// <summary>
        /// Returns true if any portion of the object and rectangle intersect.
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="drawingControl"></param>
        /// <returns></returns>
        public override bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl)
        {
            // quick test for the easy cases
            if (RectangleLibrary.Intersects(rectangle.CreatePositiveCopy(), GetBoundingBox(drawingControl).CreatePositiveCopy()))
            {
                GeometryPoint[] border = Points;

                GeometryPoint movementPointForIntersect = GetSelectionOffset(drawingControl, false);

                // see if any segment crosses the rectangle
                GeometryPoint[] rect = new GeometryPoint[5];

                rect[0].X = rectangle.Left;
                rect[0].Y = rectangle.Top;

                rect[1].X = rectangle.Right;
                rect[1].Y = rectangle.Top;

                rect[2].X = rectangle.Right;
                rect[2].Y = rectangle.Bottom;

                rect[3].X = rectangle.Left;
                rect[3].Y = rectangle.Bottom;

                rect[4].X = rectangle.Left;
                rect[4].Y = rectangle.Top;

                // The loop runs to border.Length so the last pass pairs the final corner with
                // corner 0 and tests the closing edge.
                for (int index = 1; index <= border.Length; index++)
                {
                    GeometryPoint p1 = border[index - 1];
                    GeometryPoint p2;

                    if (index == border.Length)
                    {
                        p2 = border[0];
                    }
                    else
                    {
                        p2 = border[index];
                    }

                    double differenceInY = Math.Abs(p2.Y - p1.Y);
                    double differenceInX = Math.Abs(p2.X - p1.X);

                    // Construct a rectangle around the segment
                    GeometryPoint[] segment = new GeometryPoint[5];
                    // A band is built around the edge, widened across its dominant direction by
                    // the selection offset. In this class the offset is GeometryPoint.Empty when
                    // no buffer is asked for, so the band collapses onto the edge itself.
                    if (differenceInX > differenceInY)
                    {
                        segment[0].X = p1.X;
                        segment[0].Y = p1.Y + movementPointForIntersect.Y;

                        segment[1].X = p1.X;
                        segment[1].Y = p1.Y - movementPointForIntersect.Y;

                        segment[2].X = p2.X;
                        segment[2].Y = p2.Y - movementPointForIntersect.Y;

                        segment[3].X = p2.X;
                        segment[3].Y = p2.Y + movementPointForIntersect.Y;

                        segment[4].X = p1.X;
                        segment[4].Y = p1.Y + movementPointForIntersect.Y;
                    }
                    else
                    {
                        segment[0].X = p1.X - movementPointForIntersect.X;
                        segment[0].Y = p1.Y;

                        segment[1].X = p1.X + movementPointForIntersect.X;
                        segment[1].Y = p1.Y;

                        segment[2].X = p2.X + movementPointForIntersect.X;
                        segment[2].Y = p2.Y;

                        segment[3].X = p2.X - movementPointForIntersect.X;
                        segment[3].Y = p2.Y;

                        segment[4].X = p1.X - movementPointForIntersect.X;
                        segment[4].Y = p1.Y;
                    }

                    if (MathLibrary.DoPolygonsIntersect(segment, rect))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if the object lies entirely within the rectangle.
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="drawingControl"></param>
        /// <returns></returns>
        public override bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl)
        {
            // Only the unbuffered box is tested. The object counts as contained when all four of
            // its corners lie in the rectangle.
            GeometryRectangle boundingBox = GetBoundingBox(drawingControl);

            bool isContainedBy = rectangle.Contains(new GeometryPoint(boundingBox.Left, boundingBox.Top));
            isContainedBy &= rectangle.Contains(new GeometryPoint(boundingBox.Left, boundingBox.Bottom));
            isContainedBy &= rectangle.Contains(new GeometryPoint(boundingBox.Right, boundingBox.Top));
            isContainedBy &= rectangle.Contains(new GeometryPoint(boundingBox.Right, boundingBox.Bottom));

            return isContainedBy;
        }

        /// <summary>
        /// Gets the handles.
        /// </summary>
        /// <returns></returns>
        public override IDrawingObjectHandle[] GetHandles()
        {
            // Without an index group, or with fewer than four points, no handles exist. Handle i
            // wraps point i, which is the index MoveBy and MoveTo expect.
            IndexGroup indexGroup = CurrentIndexGroup;
            if (indexGroup == IndexGroup.None)
            {
                return null;
            }

            GeometryPoint[] points = Points;
            if ((points == null) || (points.Length < 4))
            {
                return null;
            }

            DrawingObjectHandle[] handles = new DrawingObjectHandle[4];

            int i;

            for (i = 0; i < handles.Length; i++)
            {
                handles[i] = new DrawingObjectHandle(this, points[i], i);
            }

            IDrawingObjectHandle[] returnArray = handles;

            return returnArray;
        }

        /// <summary>
        /// Gets the handle index info.
        /// </summary>
        /// <param name="startingIndex">The starting index.</param>
        /// <param name="length">The length.</param>
        /// <returns></returns>
        public override bool GetHandleIndexInfo(out int startingIndex,
                                                out int length)
        {
            IDrawingObjectHandle[] handles = GetHandles();

            if (handles == null)
            {
                startingIndex = -1;
                length = 0;
                return false;
            }

            // When handles exist they are always the four corners, starting at index 0.
            startingIndex = 0;
            length = 4;
            return true;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is BorderDrawingObject))
            {
                return false;
            }

            BorderDrawingObject lhs = (BorderDrawingObject)obj;

            return (lhs == this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The clone keeps the same ID and layer. Coordinates, colors and state are read from
            // the table module by ID, so it sees the same stored values. The cached box and center
            // are not set here.
            BorderDrawingObject borderDrawingObject = new BorderDrawingObject(ID, m_layerDefinition);

            return borderDrawingObject;
        }

        /// <summary>
        /// Copies the data from drawing object.
        /// </summary>
        /// <param name="drawingObject">The drawing object.</param>
        public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
        {
            base.CopyDataFromDrawingObject(drawingObject);

            BorderDrawingObject borderDrawingObject = drawingObject as BorderDrawingObject;
            if (borderDrawingObject != null)
            {
                // The cached box and center are copied directly, because they are not rebuilt from
                // the table module until Points is set or Read runs.
                this.m_boundingBox = borderDrawingObject.m_boundingBox;
                this.m_centerPoint = borderDrawingObject.m_centerPoint;
            }
        }

        public override GeometryPoint GetCenterPoint()
        {
            return CenterPoint;
        }

        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        /// <param name="drawingControl">The drawing control.</param>
        /// <returns></returns>
        public override GeometryRectangle GetBoundingBox(IDrawingControl drawingControl)
        {
            return BoundingBox;
        }

        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        /// <param name="drawingControl">The drawing control.</param>
        /// <param name="result">The result.</param>
        public override void GetBoundingBox(IDrawingControl drawingControl, ref GeometryRectangle result)
        {
            // Fills the caller's rectangle from the cached box. The drawing control is not used
            // and no buffer is added.
            result.X = m_boundingBox.X;
            result.Y = m_boundingBox.Y;
            result.Width = m_boundingBox.Width;
            result.Height = m_boundingBox.Height;
        }

        /// <summary>
        /// Updates the geometry after drawing offset change.
        /// </summary>
        /// <param name="oldDrawingOffset">The old drawing offset.</param>
        /// <param name="newDrawingOffset">The new drawing offset.</param>
        public override void UpdateGeometryAfterDrawingOffsetChange(GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
        {
            GeometryPoint[] p = Points;
            // Points go from world to physical coordinates with the old offset, then back to world
            // with the new one. Assigning through the setter also moves the attached children.
            p = LayerDefinition.Drawing.ConvertWorldToPhysicalCoordinates(p, oldDrawingOffset);
            p = LayerDefinition.Drawing.ConvertPhysicalToWorldCoordinates(p, newDrawingOffset);
            Points = p;
        }

        public static int NextID()
        {
            int nextId = m_nextId;
            m_nextId++;
            return nextId;
        }

        /// <summary>
        /// Gets the main color of the drawing object.
        /// </summary>
        /// <returns></returns>
        public override DrawingColor GetMainColor()
        {
            // The first stored color is treated as the main color.
            return Colors[0];
        }

        public static bool operator ==(BorderDrawingObject lhs, BorderDrawingObject rhs)
        {
            // The casts to object keep the null checks from calling this operator again. Two nulls
            // are equal, and one null is not.
            if ((object)lhs == null || (object)rhs == null)
            {
                if ((object)lhs == null && (object)rhs == null)
                {
                    return true;
                }
                return false;
            }

            // Equality is by ID and ElementTypeID only. Geometry and colors are ignored.
            bool equal = (lhs.ID == rhs.ID);
            equal &= (lhs.ElementTypeID == rhs.ElementTypeID);

            return equal;
        }

        public static bool operator !=(BorderDrawingObject lhs, BorderDrawingObject rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Reads the specified astream.
        /// </summary>
        /// <param name="astream">The astream.</param>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            base.Read(astream, aiVersion);

            IStorageBinaryReadStream operandIn = astream as IStorageBinaryReadStream;
            // The four doubles must be consumed in the order Write emits them to keep the stream
            // aligned. The box is then rebuilt from Points, so the stored values are replaced.
            m_boundingBox = new GeometryRectangle(operandIn.ReadDouble(), operandIn.ReadDouble(), operandIn.ReadDouble(), operandIn.ReadDouble());

            ConstructBoundingBox(null, this.Points);
            CalculateCenterPoint(this.Points);

            // Loading applies the same rule as the constructor, so ids read from storage are not
            // reissued by NextID.
            if (m_nextId <= m_id)
            {
                m_nextId = m_id + 1;
            }
        }

        /// <summary>
        /// Writes the specified astream.
        /// </summary>
        /// <param name="astream">The astream.</param>
        public override void Write(IStorageWriteStream astream)
        {
            base.Write(astream);

            IStorageBinaryWriteStream operandOut = astream as IStorageBinaryWriteStream;
            operandOut.Write(m_boundingBox.X);
            operandOut.Write(m_boundingBox.Y);
            operandOut.Write(m_boundingBox.Width);
            operandOut.Write(m_boundingBox.Height);
        }

        // Protected Methods 

        /// <summary>
        /// Constructs the bounding box.
        /// </summary>
        /// <param name="drawingControl">The drawing control.</param>
        /// <param name="points">The points.</param>
        protected virtual void ConstructBoundingBox(IDrawingControl drawingControl, GeometryPoint[] points)
        {
            double[] xValues = new double[points.Length];
            double[] yValues = new double[points.Length];

            for (int i = 0; i < points.Length; i++)
            {
                xValues[i] = points[i].X;
                yValues[i] = points[i].Y;
            }

            // Top is taken from the largest Y and bottom from the smallest, so larger Y is treated
            // as further up. GetBoundingBox and MoveTo rely on this when adjusting Y.
            m_boundingBox = GeometryRectangle.FromLTRB(
                MathLibrary.Min(xValues),
                MathLibrary.Max(yValues),
                MathLibrary.Max(xValues),
                MathLibrary.Min(yValues));
        }

        /// <summary>
        /// Gets the polygon selection region.
        /// </summary>
        /// <param name="drawingControl">The drawing control.</param>
        /// <param name="includeBuffer">if set to <c>true</c> [include buffer].</param>
        /// <returns></returns>
        protected override GeometryPoint[] GetPolygonSelectionRegion(
            IDrawingControl drawingControl,
            bool includeBuffer)
        {
            GeometryRectangle boundingBox = GetBoundingBox(drawingControl, includeBuffer);

            GeometryPoint[] polygon = new GeometryPoint[5];
            // The ring is closed by repeating the bottom-left corner at the end. It runs
            // left-bottom, left-top, right-top, right-bottom.
            polygon[0].X = polygon[4].X = boundingBox.Left;
            polygon[0].Y = polygon[4].Y = boundingBox.Bottom;
            polygon[1].X = boundingBox.Left;
            polygon[1].Y = boundingBox.Top;
            polygon[2].X = boundingBox.Right;
            polygon[2].Y = boundingBox.Top;
            polygon[3].X = boundingBox.Right;
            polygon[3].Y = boundingBox.Bottom;

            return polygon;
        }

        /// <summary>
        /// Gets the selection offset.
        /// </summary>
        /// <param name="drawingControl">The drawing control.</param>
        /// <param name="includeBuffer">if set to <c>true</c> [include buffer].</param>
        /// <returns></returns>
        protected override GeometryPoint GetSelectionOffset(IDrawingControl drawingControl, bool includeBuffer)
        {
            if (includeBuffer)
            {
                return drawingControl.DeviceToWorldDistance(new GeometryPoint(4, 4));
            }

            return GeometryPoint.Empty;
        }

        /// <summary>
        /// Gets the size of the world symbol.
        /// </summary>
        /// <param name="drawingControl">The drawing control.</param>
        /// <returns></returns>
        protected override GeometryPoint GetWorldSymbolSize(IDrawingControl drawingControl)
        {
            // Without a drawing control, the layer's symbol size is returned in device units,
            // unconverted.
            if (drawingControl != null)
            {
                return drawingControl.DeviceToWorldDistance(new GeometryPoint(m_layerDefinition.SymbolWidth, m_layerDefinition.SymbolHeight));
            }

            return new GeometryPoint(m_layerDefinition.SymbolWidth, m_layerDefinition.SymbolHeight);
        }

        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        /// <param name="drawingControl">The drawing control.</param>
        /// <param name="includeBuffer">if set to <c>true</c> [include buffer].</param>
        /// <returns></returns>
        protected virtual GeometryRectangle GetBoundingBox(IDrawingControl drawingControl, bool includeBuffer)
        {
            GeometryPoint offset = GetSelectionOffset(drawingControl, includeBuffer);

            GeometryRectangle boundingBox = BoundingBox;

            boundingBox.X -= offset.X;
            boundingBox.Y += offset.Y;
            boundingBox.Width += offset.X * 2;
            boundingBox.Height -= offset.Y * 2;

            return boundingBox;
        }

        /// <summary>
        /// Calculates the center point.
        /// </summary>
        /// <param name="points">The points.</param>
        protected virtual void CalculateCenterPoint(GeometryPoint[] points)
        {
            // Uses only the first four points, so at least four are required. Example: x from 0 to
            // 10 and y from 0 to 6 give a center of (5,3).
            double left = MathLibrary.Min(new double[] {points[0].X,points[1].X,points[2].X,points[3].X});
            double right = MathLibrary.Max(new double[] { points[0].X, points[1].X, points[2].X, points[3].X });
            double top = MathLibrary.Min(new double[] { points[0].Y, points[1].Y, points[2].Y, points[3].Y });
            double bottom = MathLibrary.Max(new double[] { points[0].Y, points[1].Y, points[2].Y, points[3].Y });


            m_centerPoint = new GeometryPoint(
                left + (0.5 * (right - left)),
                top + (0.5 * (bottom - top)));
        }

        // Internal Methods 

        /// <summary>
        /// Gets the table module.
        /// </summary>
        /// <returns></returns>
        internal virtual IBorderDrawingObjectTableModule GetTableModule()
        {
            return m_layerDefinition.TableModule as IBorderDrawingObjectTableModule;
        }

        #endregion Methods 
    }

}
