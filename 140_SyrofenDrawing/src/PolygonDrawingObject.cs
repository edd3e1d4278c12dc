/*
 * A closed polygon drawing object whose vertices, colors, scale, active flag and index group are
 * held in the layer's table module under the object's ID, while the object itself caches a center
 * point and a bounding box. The stored ring repeats its first vertex as its last point, and the
 * move, handle and bounding-box code all keep or skip that closing point. Every coordinate change
 * goes through the Points setter, which stores the ring, recomputes the center, shifts child
 * objects and annotation by how far the center moved, and rebuilds the box. Hit tests check the
 * box first, then a buffered copy of the ring, then the vertex handles. Attached links are fetched
 * from the link end data before a move and moved after it.
 */
using System;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Drawing
{
    public class PolygonDrawingObject : CompositeDrawingObjectBase, IPolygonDrawingObject, ILinkEndDrawingObject, IDrawingObject
    {
        #region Constants
        /// <summary>
        /// Tracks the links whose ends attach to this polygon. Both constructors create a fresh
        /// instance, while Clone and CopyDataFromDrawingObject replace it with whatever
        /// DuplicateLinkEndData returns.
        /// </summary>
        protected LinkEndElementData m_linkEndElementData;

        private const double EPSILON = .001;
        #endregion

        #region Constructors

        /// <summary>
        /// Both constructors leave the cached center and box empty; they are only filled once
        /// Points is set or RecalculateBoundingBox runs.
        /// </summary>
        public PolygonDrawingObject(int id, LayerDefinition layerDefinition)
            : base(id, layerDefinition)
        {
            m_linkEndElementData = new LinkEndElementData();
        }

        internal PolygonDrawingObject(LayerDefinition layerDefinition)
            : base(layerDefinition)
        {
            m_linkEndElementData = new LinkEndElementData();
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Cached center of the ring, overwritten by CalculateCenterPoint. The Points setter reads
        /// it before and after recomputing to get the distance children must move.
        /// </summary>
        protected GeometryPoint m_centerPoint = GeometryPoint.Empty;

        /// <summary>
        /// Cached box built by ConstructBoundingBox from the ring without the closing point, with
        /// Top at the largest Y. It is also written to and read from the stream.
        /// </summary>
        private GeometryRectangle m_boundingBox = GeometryRectangle.Empty;

        #endregion

        #region Methods

        protected GeometryRectangle BoundingBox { get { return m_boundingBox; } }

        protected GeometryPoint CenterPoint { get { return m_centerPoint; } }

        /// <summary>
        /// Comes from the layer definition; the Colors setter uses it to read
        /// ApplyColorCodingToText.
        /// </summary>
        protected IDrawing Drawing { get { return m_layerDefinition.Drawing; } }

        /// <summary>
        /// The buffered bounding box acts as a quick reject: a point outside it returns false
        /// without any polygon math.
        /// </summary>
        public override bool ContainsPoint(double x, double y, IDrawingControl drawingControl)
        {
            if (GetBoundingBox(drawingControl, true).Contains(x, y))
            {
                GeometryPoint[] bufferPoints = new GeometryPoint[Points.Length];
                Array.Copy(Points, 0, bufferPoints, 0, bufferPoints.Length);
                GeometryPoint centerPoint = CenterPoint;

                GeometryPoint selectionOffset = this.GetSelectionOffset(drawingControl, true);
                // Length of the selection offset used as a negative distance; an offset of (3, 4)
                // gives dist = -5.
                double dist = -Math.Sqrt((double)selectionOffset.X * (double)selectionOffset.X + (double)selectionOffset.Y * (double)selectionOffset.Y);

                GeometryPoint[] selectedPoints = new GeometryPoint[Points.Length];
                Array.Copy(Points, 0, selectedPoints, 0, selectedPoints.Length);

                // The last point is left out because it repeats the first; it is re-closed right
                // after.
                for (int i = 0; i < bufferPoints.Length - 1; i++)
                {
                    bufferPoints[i] = MathLibrary.GetPointAtDistanceIntoLine(bufferPoints[i], centerPoint, dist);
                }

                bufferPoints[bufferPoints.Length - 1] = bufferPoints[0];

                // A buffered vertex is put back to the real vertex when the real vertex falls
                // outside the buffered ring, or when the buffered vertex falls inside the real
                // ring, so only vertices that widen the shape keep their shift.
                for (int i = 0; i < selectedPoints.Length - 1; i++)
                {
                    if (!MathLibrary.IsPointInPolygon(selectedPoints[i], bufferPoints)) // If the point is outside the buffered polygon
                    {
                        bufferPoints[i] = selectedPoints[i];
                    }
                    else if (MathLibrary.IsPointInPolygon(bufferPoints[i], selectedPoints)) // If the buffered point is inside the real polygon
                    {
                        bufferPoints[i] = selectedPoints[i] ;
                    }
                }

                // The loop may have changed vertex 0, so the ring is closed again before the final
                // test.
                bufferPoints[bufferPoints.Length - 1] = bufferPoints[0];

                if (MathLibrary.IsPointInPolygon(new GeometryPoint(x, y), bufferPoints))
                {
                    return true;
                }

                // A point that misses the ring can still hit a vertex handle. A selected polygon
                // uses GetHandles, which depends on the index group, while an unselected one
                // builds the same per-vertex handles without that check.
                IDrawingObjectHandle[] handles;
                if (IsSelected)
                {
                    handles = GetHandles();
                }
                else
                {
                    handles = GetConnectedHandles();
                }
                for (int i = 0; i < handles.Length; i++)
                {
                    if (handles[i].ContainsPoint(x, y, drawingControl))
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        public bool IsPointOnEdge(double x, double y, IDrawingControl drawingControl)
        {
            int segmentNumber;
            return IsPointOnEdge(x, y, drawingControl, out segmentNumber);
        }

        /// <summary>
        /// The test is against the polyline of stored points, which includes the closing segment,
        /// with the buffered selection offset as tolerance; segmentNumber reports which segment was
        /// hit.
        /// </summary>
        public bool IsPointOnEdge(double x, double y, IDrawingControl drawingControl, out int segmentNumber)
        {
            GeometryPoint point = new GeometryPoint(x, y);
            return MathLibrary.IsPointOnPolyline(point, Points, GetSelectionOffset(drawingControl, true), out segmentNumber);
        }

        public bool IntersectsWithEdges(GeometryRectangle rectangle, IDrawingControl drawingControl)
        {
            // The rectangle is turned into a closed five-point ring in the same first-equals-last
            // form the polygon uses.
            GeometryPoint[] edgePoints = new GeometryPoint[5];

            edgePoints[0].X = rectangle.Left;
            edgePoints[0].Y = rectangle.Top;
            edgePoints[1].X = rectangle.Right;
            edgePoints[1].Y = rectangle.Top;
            edgePoints[2].X = rectangle.Right;
            edgePoints[2].Y = rectangle.Bottom;
            edgePoints[3].X = rectangle.Left;
            edgePoints[3].Y = rectangle.Bottom;
            edgePoints[4].X = rectangle.Left;
            edgePoints[4].Y = rectangle.Top;

            if (MathLibrary.DoPolygonEdgesIntersect(edgePoints, Points))
            {
                return true;
            }

            // With no edge crossing, the polygon can still lie wholly inside the rectangle, so the
            // result falls back to the containment check.
            return IsContainedBy(rectangle, drawingControl);
        }

        public override void MoveBy(double x, double y)
        {
            // First check and see if there are links connected to this polygon.
            // It's important we handle those first.
            int[] indexes;
            // Links are collected before the points change, each paired with the index it is
            // attached at.
            ILinkDrawingObject[] connectedLinks = m_linkEndElementData.GetLinksConnectedTo(this, out indexes);



            // Move the polygon
            GeometryPoint[] points = Points;
            // The closing point is moved too, so the ring stays closed without re-copying vertex
            // 0.
            for (int i = 0; i < points.Length; i++)
            {
                points[i].MoveBy(x, y);
            }
            // Writing back through the setter stores the points in the table module, moves child
            // objects and annotation, and rebuilds the bounding box.
            this.Points = points;


            // Move connected links.
            // This is important so they are moved before their associated index is
            // potentially invalidated from a deleted point.
            for (int i = 0; i < connectedLinks.Length; i++)
            {
                ILinkDrawingObject connectedLink = connectedLinks[i];
                int index = indexes[i];

                connectedLink.MoveBy(x, y, index);
            }
        }

        public override void MoveBy(double x, double y, int index)
        {
            // First check and see if there are links connected to this polygon.
            // It's important we handle those first.
            int[] indexes;
            ILinkDrawingObject[] connectedLinks = m_linkEndElementData.GetLinksConnectedTo(this, out indexes);
             

            // Move the polygon
            GeometryPoint[] points = Points;
            // An index outside the array is ignored, but the links were already fetched before
            // this return.
            if (index < 0 || index >= points.Length)
            {
                return;
            }
            points[index].MoveBy(x, y);
            // Moving vertex 0 or the closing point copies the result to both ends so the ring
            // stays closed.
            if (index == 0 || index == points.Length - 1)
            {
                points[0] = points[index];
                points[points.Length - 1] = points[index];
            }
            this.Points = points;


            // Move connected links.
            // This is important so they are moved before their associated index is
            // potentially invalidated from a highlighted point.
            for (int i = 0; i < connectedLinks.Length; i++)
            {
                ILinkDrawingObject connectedLink = connectedLinks[i];
                int linkIndex = indexes[i];

                connectedLink.MoveBy(x, y, linkIndex);
            }
        }

        public override void MoveTo(double x, double y)
        {
            // The target is treated as the new box center. Example: a box at X = 0 with Width = 10
            // has center 5; MoveTo(20, …) sets X = 15, center 20, so every point moves by 15.
            GeometryPoint bufferCenter = m_boundingBox.Center;
            m_boundingBox.X = x - m_boundingBox.Width * 0.5;
            m_boundingBox.Y = y - m_boundingBox.Height * 0.5;
            GeometryPoint finalCenter = m_boundingBox.Center;

            double moveByX = finalCenter.X - bufferCenter.X;
            double moveByY = finalCenter.Y - bufferCenter.Y;

            GeometryPoint[] points = Points;
            for (int i = 0; i < points.Length; i++)
            {
                points[i].MoveBy(moveByX, moveByY);
            }
            // The setter rebuilds the box from the moved points, replacing the values set on
            // m_boundingBox above.
            Points = points;
        }

        public override void MoveTo(double x, double y, int index)
        {
            GeometryPoint[] points = Points;
            // An out-of-range index is ignored. The stored vertex at that index is replaced, and
            // the first and closing points are kept equal so the ring stays closed.
            if (index < 0 || index >= points.Length)
            {
                return;
            }
            points[index].X = x;
            points[index].Y = y;
            if (index == 0 || index == points.Length - 1)
            {
                points[0] = points[index];
                points[points.Length - 1] = points[index];
            }
            Points = points;            
        }

        public override bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl)
        {
            // Both rectangles are compared in their positive-copy form before the costlier polygon
            // test runs.
            if (RectangleLibrary.Intersects(rectangle.CreatePositiveCopy(), this.GetBoundingBox(drawingControl).CreatePositiveCopy()))
            {
                // The rectangle becomes a closed five-point ring so the polygon routine can
                // compare the two shapes.
                GeometryPoint[] searchRectPoints = new GeometryPoint[5];

                searchRectPoints[0].X = rectangle.Left;
                searchRectPoints[0].Y = rectangle.Top;
                searchRectPoints[1].X = rectangle.Right;
                searchRectPoints[1].Y = rectangle.Top;
                searchRectPoints[2].X = rectangle.Right;
                searchRectPoints[2].Y = rectangle.Bottom;
                searchRectPoints[3].X = rectangle.Left;
                searchRectPoints[3].Y = rectangle.Bottom;
                searchRectPoints[4].X = rectangle.Left;
                searchRectPoints[4].Y = rectangle.Top;

                if (MathLibrary.DoPolygonsIntersect(Points, searchRectPoints))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        public override bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl)
        {
            // The stored box is used without buffer; all four of its corners must lie in the
            // rectangle, so any corner outside gives false.
            GeometryRectangle boundingBox = this.GetBoundingBox(drawingControl);

            bool contained = rectangle.Contains(new GeometryPoint(boundingBox.Left, boundingBox.Top));
            contained = contained && rectangle.Contains(new GeometryPoint(boundingBox.Left, boundingBox.Bottom));
            contained = contained && rectangle.Contains(new GeometryPoint(boundingBox.Right, boundingBox.Top));
            contained = contained && rectangle.Contains(new GeometryPoint(boundingBox.Right, boundingBox.Bottom));

            return contained;
        }

        public override IDrawingObjectHandle[] GetHandles()
        {
            // With no index group the polygon offers no handles and returns null.
            IndexGroup indexGroup = CurrentIndexGroup;
            if (indexGroup == IndexGroup.None)
            {
                return null;
            }

            GeometryPoint[] positiveDisplayPoints = this.Points;
            // One handle per distinct vertex, leaving out the closing point, with the vertex index
            // as the handle index; a square stored as 5 points yields handles 0 to 3.
            DrawingObjectHandle[] handles = new DrawingObjectHandle[positiveDisplayPoints.Length - 1];
            for(int i = 0; i < handles.Length; i++)
            {
                handles[i] = new DrawingObjectHandle(this, positiveDisplayPoints[i], i);
            }

            return handles;
        }

        public override bool GetHandleIndexInfo(out int startingIndex, out int length)
        {
            IDrawingObjectHandle[] handles = GetHandles();
            if (handles == null)
            {
                startingIndex = -1;
                length = 0;
                return false;
            }

            // Finds the smallest handle index and counts the handles. With GetHandles numbering 0
            // to n−1, the result is start 0 and length n.
            startingIndex = handles[0].Index;
            length = 1;

            for(int i = 1; i < handles.Length; i++)
            {
                startingIndex = handles[i].Index < startingIndex ? handles[i].Index : startingIndex;
                length++;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PolygonDrawingObject))
            {
                return false;
            }
            // Delegates to the == operator below, so equality means the same ID and ElementTypeID.
            return (PolygonDrawingObject)obj == this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override object Clone()
        {
            // The clone gets the same ID and layer, so its Points, Colors and other table-module
            // values resolve to the same stored rows as this object.
            PolygonDrawingObject clonedDrawingObject = new PolygonDrawingObject(ID, m_layerDefinition);
            clonedDrawingObject.m_linkEndElementData = DuplicateLinkEndData(m_linkEndElementData);
            return clonedDrawingObject;
        }

        /// <summary>
        /// Copy the data from another object.
        /// </summary>        
        /// <param name="drawingObject">
        /// The source drawing object of the data you want to copy.
        /// </param>
        public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
        {
            base.CopyDataFromDrawingObject(drawingObject);

            // Center and link data are only taken over when the source is also a polygon; other
            // types copy just the base data.
            PolygonDrawingObject polygon = drawingObject as PolygonDrawingObject;
            if (polygon != null)
            {
                m_centerPoint = polygon.m_centerPoint;
                m_linkEndElementData = DuplicateLinkEndData(polygon.m_linkEndElementData);
            }
        }

        /// <summary>
        /// Grows the stored box by the selection offset: the left edge moves left by offset X and
        /// the width grows by twice that. Top rises by offset Y and height is reduced by twice
        /// offset Y, matching a box whose Top is the largest Y.
        /// </summary>
        protected virtual GeometryRectangle GetBoundingBox(IDrawingControl drawingControl, bool includeBuffer)
        {
            GeometryPoint selectionOffset = this.GetSelectionOffset(drawingControl, includeBuffer);

            GeometryRectangle constructedBoundingBox = this.BoundingBox;
            constructedBoundingBox.X -= selectionOffset.X;
            constructedBoundingBox.Y += selectionOffset.Y;
            constructedBoundingBox.Width += selectionOffset.X * 2;
            constructedBoundingBox.Height -= selectionOffset.Y * 2;

            return constructedBoundingBox;
        }

        public override GeometryPoint GetCenterPoint()
        {
            return this.CenterPoint;
        }

        /// <summary>
        /// Returns the cached box without any buffer; the control argument is not used.
        /// </summary>
        public override GeometryRectangle GetBoundingBox(IDrawingControl drawingControl)
        {
            return m_boundingBox;
        }

        public override void GetBoundingBox(IDrawingControl drawingControl, ref GeometryRectangle result)
        {
            result.X = m_boundingBox.X;
            result.Y = m_boundingBox.Y;
            result.Width = m_boundingBox.Width;
            result.Height = m_boundingBox.Height;
        }

        public override void UpdateGeometryAfterDrawingOffsetChange(GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
        {
            GeometryPoint[] points = this.Points;
            // Points are converted to physical coordinates with the old offset, then back to world
            // coordinates with the new one. The setter then moves children and rebuilds the box.
            points = this.LayerDefinition.Drawing.ConvertWorldToPhysicalCoordinates(points, oldDrawingOffset);
            points = this.LayerDefinition.Drawing.ConvertPhysicalToWorldCoordinates(points, newDrawingOffset);
            this.Points = points;
        }

        public override DrawingColor GetMainColor()
        {
            // The main color is the first entry from the table module.
            return this.Colors[0];
        }

        #region Link connectivity

        /// <summary>
        /// These members pass straight through to the link end data; the directional overload also
        /// supplies this object's ID.
        /// </summary>
        public virtual void AddAttachedLink(ILinkDrawingObject linkDrawingObject)
        {
            m_linkEndElementData.AddAttachedLink(linkDrawingObject);
        }

        public virtual void RemoveAttachedLink(ILinkDrawingObject linkDrawingObject)
        {
            m_linkEndElementData.RemoveAttachedLink(linkDrawingObject);
        }

        public virtual ILinkDrawingObject[] GetAttachedLinks()
        {
            return m_linkEndElementData.GetAttachedLinks();
        }

        public virtual void GetAttachedLinks(out ILinkDrawingObject[] incomingLinks,
                                             out ILinkDrawingObject[] outgoingLinks)
        {
            m_linkEndElementData.GetAttachedLinks(ID, out incomingLinks, out outgoingLinks);
        }
        public virtual Int32 AttachedLinkCount { get { return m_linkEndElementData.AttachedLinkCount; } }

        #endregion

        #endregion

        #region Properties
        public GeometryPoint[] Points
        {
            get
            {
                return this.GetTableModule().GetCoordinatesAt(ID); 
            }
            set
            {
                // The old center must be read before CalculateCenterPoint overwrites it; otherwise
                // the delta would be zero.
                GeometryPoint oldCenter = CenterPoint;
                
                GetTableModule().SetCoordinatesAt(ID, value);
                CalculateCenterPoint(value);

                GeometryPoint newCenter = CenterPoint;
                // Child objects follow the center's movement, not each vertex. A center moving
                // from (5, 5) to (8, 9) moves each child by (3, 4).
                for (int i = 0; i < this.DrawingObjects.Count; i++)
                {
                    // Special code to handle moving drawing objects, since they 
                    // are not considered part of the polygon
                    if (this.DrawingObjects[i] is ITextDrawingObject)
                    {
                        ITextDrawingObject textDrawingObject =
                            (ITextDrawingObject)this.DrawingObjects[i];
                        textDrawingObject.MoveBy(newCenter.X - oldCenter.X,
                                                 newCenter.Y - oldCenter.Y);
                    }
                    else if (this.DrawingObjects[i] is IConnectionDecorationDrawingObject)
                    {
                        // A decoration moves its end at index 0 when this polygon is its start
                        // object and its end at index 1 when it is the stop object. If neither
                        // matches, it is not moved.
                        IConnectionDecorationDrawingObject connectionDecoration =
                            (IConnectionDecorationDrawingObject)this.DrawingObjects[i];
                        // The drawing object is also a decoration..it the start object
                        // is this drawing object then move the drawing object.
                        if (connectionDecoration.StartDrawingObject.ID == this.ID)
                        {
                            connectionDecoration.MoveBy(newCenter.X - oldCenter.X,
                                                        newCenter.Y - oldCenter.Y, 0);
                        }
                        else if (connectionDecoration.StopDrawingObject.ID == this.ID)
                        {
                            connectionDecoration.MoveBy(newCenter.X - oldCenter.X,
                                                        newCenter.Y - oldCenter.Y, 1);
                        }

                    }
                    else
                    {
                        ((IDrawingObject)this.DrawingObjects[i]).MoveBy(newCenter.X - oldCenter.X, newCenter.Y - oldCenter.Y);
                    }
                }

                // Each annotation entry is cast to a text object and shifted by the same center
                // delta.
                for (int i = 0; i < this.Annotation.Count; i++)
                {
                    ITextDrawingObject textDrawingObject = (ITextDrawingObject)Annotation[i];
                    textDrawingObject.MoveBy(newCenter.X - oldCenter.X, newCenter.Y - oldCenter.Y);
                }

                // The box is rebuilt last, from the array just stored, excluding the closing
                // point.
                ConstructBoundingBox(null, value);
            }
        }

        public DrawingColor[] Colors
        {
            get
            {
                return this.GetTableModule().GetColorsAt(ID);
            }
            set
            {
                this.GetTableModule().SetColorsAt(ID, value);

                // Special case code to enforce the color coding allowed settings
                if (value != null
                    && value.Length > 0
                    && Drawing.ApplyColorCodingToText == true)
                {
                    // When color coding applies to text, annotation takes the first color with
                    // alpha forced to 255, so it is fully opaque.
                    DrawingColor enforcedTextColor = value[0];
                    enforcedTextColor.Alpha = 255;
                    for (int i = 0; i < Annotation.Count; i++)
                    {
                        ((ITextDrawingObject)Annotation[i]).Color = enforcedTextColor;
                    }
                }
            }
        }

        public override bool IsActive
        {
            get 
            {
                return GetTableModule().GetIsActiveAt(ID);
            }
            set
            {
                // The flag is stored first, then passed on to sub drawing objects and annotation.
                GetTableModule().SetIsActiveAt(ID, value);

                //If this polygon is being deactivated, set the inactive values
                //for sub drawing objects and annotation. This will not make them 
                //inactive if this polygon was already active. This is done because
                //it is easier if there is no dependency for setting those to active.
                //It usually occurs during a scenario being loaded.
                SetIsActiveValueForSubDrawingObjects(value);
                SetIsActiveValueForAnnotation(value);
            }
        }

        public override GeometryPoint Scale
        {
            get
            {
                // Scale feeds GetSelectionOffset, so a larger scale widens the hit buffer.
                return GetTableModule().GetScaleAt(ID);
            }
            set
            {
                GetTableModule().SetScaleAt(ID, value);
            }
        }

        public override IndexGroup CurrentIndexGroup
        {
            get
            {
                // GetHandles reads this to decide whether handles exist at all.
                return GetTableModule().GetIndexGroupAt(ID);
            }
            set
            {
                GetTableModule().SetIndexGroupAt(ID, value);
            }
        }

        public override DrawingObjectType StorageType
        {
            get { return DrawingObjectType.PolygonDrawingObject; }
        }

        /// <summary>
        /// Used to access the table module for the specific polygon type.
        /// </summary>
        /// <returns> 
        /// Returns the table module that the polygon was created from.
        /// </returns>
        internal virtual IPolygonDrawingObjectTableModule GetTableModule()
        {
            // The "as" cast yields null when the layer's table module is not a polygon table
            // module.
            return m_layerDefinition.TableModule as IPolygonDrawingObjectTableModule;
        }
        #endregion

        #region Streaming

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            base.Read(astream, aiVersion);

            IStorageBinaryReadStream binaryStream = astream as IStorageBinaryReadStream;
            // The four doubles are read in the order Write emits them: X, Y, Width, Height.
            m_boundingBox = new GeometryRectangle(
                binaryStream.ReadDouble(),
                binaryStream.ReadDouble(),
                binaryStream.ReadDouble(),
                binaryStream.ReadDouble());

            // The streamed bounding box values are rebuilt from the
            // points after streaming in and the actual boundingbox
            // member is set.
            RecalculateBoundingBox();


            // Link the current polygon with its stream node
            ((LinkNodeResolver)astream.Tag).AddEndElement(this);
        }

        public override void Write(IStorageWriteStream astream)
        {
            base.Write(astream);

            IStorageBinaryWriteStream binaryStream = astream as IStorageBinaryWriteStream;

            // Only the cached box is written here; Read must read the same four values in the same
            // order.
            binaryStream.Write(m_boundingBox.X);
            binaryStream.Write(m_boundingBox.Y);
            binaryStream.Write(m_boundingBox.Width);
            binaryStream.Write(m_boundingBox.Height);
        }

        internal virtual void RecalculateBoundingBox()
        {
            // The center is computed before the box, from the points in the table module.
            GeometryPoint[] points = this.Points;

            CalculateCenterPoint(points);
            ConstructBoundingBox(null, points);
        }
        #endregion
    
        #region Utilitites

        protected override GeometryPoint GetSelectionOffset(IDrawingControl drawingControl, bool includeBuffer)
        {
            // The buffer is 4 device units plus the scale's excess over 1, converted to world
            // distance. A scale of 1 gives 4 units and a scale of 3 gives 6. Without buffer the
            // offset is empty.
            if (includeBuffer)
            {
                GeometryPoint scale = this.Scale;
                return drawingControl.DeviceToWorldDistance(new GeometryPoint(4 + (scale.X - 1), 4 + (scale.Y - 1)));
            }
            return GeometryPoint.Empty;
        }

        protected override GeometryPoint GetWorldSymbolSize(IDrawingControl drawingControl)
        {
            // Without a control, the layer's symbol size is returned in its raw, unconverted
            // units.
            return drawingControl != null ? drawingControl.DeviceToWorldDistance(
                                    new GeometryPoint(m_layerDefinition.SymbolWidth, m_layerDefinition.SymbolHeight)) :
                                    new GeometryPoint(m_layerDefinition.SymbolWidth, m_layerDefinition.SymbolHeight);

        }

        /// <summary>
        /// The control argument is not used. The closing point is skipped, and FromLTRB takes min
        /// X, max Y, max X, min Y. Example: (0,0), (4,0), (4,2), (0,0) gives left 0, top 2, right
        /// 4, bottom 0.
        /// </summary>
        protected virtual void ConstructBoundingBox(IDrawingControl drawingControl, GeometryPoint[] points)
        {
            double[] xs = new double[points.Length - 1];
            double[] ys = new double[points.Length - 1];

            // Copy the points to separate arrays so we can utilize the min/max functions
            for (int i = 0; i < points.Length - 1; i++)
            {
                xs[i] = points[i].X;
                ys[i] = points[i].Y;
            }

            m_boundingBox = GeometryRectangle.FromLTRB(MathLibrary.Min(xs), MathLibrary.Max(ys), MathLibrary.Max(xs), MathLibrary.Min(ys));
        }

        protected virtual void CalculateCenterPoint(GeometryPoint[] points)
        {
            // The full stored array, closing point included, is passed to the library routine.
            m_centerPoint = MathLibrary.CalculatePolygonCenterPoint(points);
        }

        protected override GeometryPoint[] GetPolygonSelectionRegion(IDrawingControl drawingControl, bool includeBuffer)
        {
            // The selection region is the raw ring; neither the control nor the buffer flag
            // changes it.
            return this.Points;
        }

        private IDrawingObjectHandle[] GetConnectedHandles()
        {
            GeometryPoint[] positiveDisplayPoints = this.Points;
            // Builds the same per-vertex handles as GetHandles but without checking the index
            // group, so it never returns null.
            DrawingObjectHandle[] handles = new DrawingObjectHandle[positiveDisplayPoints.Length - 1];
            for (int i = 0; i < handles.Length; i++)
            {
                handles[i] = new DrawingObjectHandle(this, positiveDisplayPoints[i], i);
            }
            return handles;
        }

        private LinkEndElementData DuplicateLinkEndData(LinkEndElementData source)
        {
            return source;
        }
        #endregion

        #region Equality overrides
        public static bool operator ==(PolygonDrawingObject lhs, PolygonDrawingObject rhs)
        {
            // Two nulls compare equal and a single null compares unequal. The casts to object
            // avoid calling this operator recursively.
            if ((object)lhs == null || (object)rhs == null)
            {
                if ((object)lhs == null && (object)rhs == null)
                {
                    return true;
                }
                return false;
            }
            // Geometry is not compared; two polygons match on ID and ElementTypeID alone.
            bool equals = lhs.ID == rhs.ID;
            equals = equals && lhs.ElementTypeID == rhs.ElementTypeID;

            return equals;
        }

        public static bool operator !=(PolygonDrawingObject lhs, PolygonDrawingObject rhs)
        {
            return !(lhs == rhs);
        }
        #endregion
    }
}
