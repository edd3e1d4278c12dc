/*
 * Abstract base for drawing objects on a layer: it stores an integer id and a layer definition,
 * and subclasses supply the geometry (hit tests, moves, bounding boxes and a selection polygon).
 * On top of that selection polygon the base builds polygon intersection and containment tests,
 * derives a total scale factor from the drawing and layer settings, and merges rectangles into one
 * bounding box. The static New method maps a stored DrawingObjectType to a concrete subclass bound
 * to a layer. The id doubles as the hash code and is the only value this class writes and reads.
 */
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Drawing

{

    public abstract class DrawingObjectBase : IDrawingObject, ICloneable, IStorageAtom
    {
        public abstract bool ContainsPoint(double x, double y, IDrawingControl drawingControl);

        public abstract void MoveBy(double x, double y);

        /// <summary>
        /// The index picks which part of the object moves; DrawingObjectHandle passes its own Index
        /// here when it is dragged.
        /// </summary>
        public abstract void MoveBy(double x, double y, int index);

        public abstract void MoveTo(double x, double y);

        public abstract void MoveTo(double x, double y, int index);

        public abstract bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl);

        public abstract IDrawingObjectHandle[] GetHandles();

        public abstract bool GetHandleIndexInfo(out int startingIndex, out int length);

        public abstract bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl);

        public abstract GeometryPoint GetCenterPoint();

        public abstract GeometryRectangle GetBoundingBox(IDrawingControl drawingControl);

        /// <summary>
        /// Writes the box into the caller's rectangle instead of returning a new one.
        /// </summary>
        public abstract void GetBoundingBox(IDrawingControl drawingControl, ref  GeometryRectangle result);

        public abstract GeometryRectangle GetDrawingRegion(IDrawingControl drawingControl);

        public abstract void UpdateGeometryAfterDrawingOffsetChange(
                                                                  GeometryPoint oldDrawingOffset,
                                                                  GeometryPoint newDrawingOffset);

        public abstract DrawingObjectType StorageType { get; }

        public abstract bool IsActive { get; set; }

        /// <summary>
        /// Looks only at the layer, unlike IsVisible, which also requires IsActive.
        /// </summary>
        public virtual bool IsLayerVisible { get { return m_layerDefinition.IsVisible; } }

        public abstract GeometryPoint Scale { get; set; }

        public abstract DrawingSelectionType DrawingSelectionType { get; set; }

        public abstract IndexGroup CurrentIndexGroup { get; set; }

        public abstract object Clone();

        // Low Level Drawing Functions.

        protected abstract GeometryPoint GetSelectionOffset(IDrawingControl drawingControl, bool includeBuffer);

        protected abstract GeometryPoint GetWorldSymbolSize(IDrawingControl drawingControl);

        /// <summary>
        /// Both polygon tests below call this with includeBuffer false, so they compare against the
        /// outline without the pixel selection buffer.
        /// </summary>
        protected abstract GeometryPoint[] GetPolygonSelectionRegion(IDrawingControl drawingControl, bool includeBuffer);

        /// <summary>
        /// Cheap test first: if the two bounding boxes do not overlap, the method returns false
        /// without building the selection polygon or running the exact polygon test.
        /// </summary>
        public virtual bool IntersectsWith(GeometryPoint[] polygon, IDrawingControl drawingControl)
        {
            GeometryRectangle thisRectangle = GetBoundingBox(drawingControl);

            bool boundingBoxesIntersect = RectangleLibrary.Intersects(
                polygon.GetPolygonBoundingBox().CreatePositiveCopy(), thisRectangle.CreatePositiveCopy());

            if (boundingBoxesIntersect)
            {
                GeometryPoint[] thisPoints = GetPolygonSelectionRegion(drawingControl, false);

                bool polygonsIntersect = MathLibrary.DoPolygonsIntersect(thisPoints, polygon);

                if (polygonsIntersect)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        public virtual bool IsContainedBy(GeometryPoint[] polygon, IDrawingControl drawingControl)
        {
            GeometryPoint[] points = GetPolygonSelectionRegion(drawingControl, false);

            bool isEnclosed = true;

            // The empty loop does all its work in the iterator: after each index it tests that
            // vertex and stops at the first one outside the polygon. With vertices A inside and B
            // outside, isEnclosed is true after A and false after B, so the result is false. Only
            // vertices are tested, and an empty vertex array returns true.
            for (int i = 0; i < points.Length && isEnclosed; isEnclosed = MathLibrary.IsPointInPolygon(points[i], polygon), i++) ;

            return isEnclosed;
        }

        /// <summary>
        /// By default this is the same vertex test as IsContainedBy; subclasses can override it
        /// with a stricter rule.
        /// </summary>
        public virtual bool IsStrictlyContainedBy(GeometryPoint[] polygon, IDrawingControl drawingControl)
        {
            return IsContainedBy(polygon, drawingControl);
        }

        public virtual GeometryPoint GetTotalScaleFactor()
        {
            // NOTE:  This function is used to get the total scale factor from a scale given
            //        a drawing object and its layer.

            // We need to get the scale we should use from Independent scale or Global scale

            double conversion;

            IDrawing drawing = m_layerDefinition.Drawing;

            // Example: drawing multiplier 1, layer multiplier 2, non-annotative style,
            // DrawingScaleInFeet 100 and Scale (1, 1) give 1 × 2 × 0.025 × 100 = 5, so the result
            // is (5, 5).
            conversion = drawing.SymbolSizeMultiplier * m_layerDefinition.SymbolSizeMultiplier * 0.025;

            if (m_layerDefinition.SymbolStyle == SymbolStyle.Annotative)   // use IndependentSymbolScale
            {
                conversion *= drawing.DefaultDrawingScaleInFeet;
            }
            else
            {

                conversion *= drawing.DrawingScaleInFeet;
            }

            GeometryPoint result = Scale;

            return new GeometryPoint(result.X * conversion, result.Y * conversion);
        }

        /// <summary>
        /// Merges rectangles into one box covering all of them: null or empty input gives
        /// GeometryRectangle.Empty, a single rectangle is returned as is, and otherwise the first
        /// rectangle is widened edge by edge by each later one.
        /// </summary>
        protected virtual GeometryRectangle GetBoundingRect(GeometryRectangle[] rects)
        {
            if (rects == null || rects.Length == 0)
            {
                return GeometryRectangle.Empty;
            }
            else if (rects.Length == 1)
            {
                return rects[0];
            }

            GeometryRectangle retVal = rects[0];

            for (int j = 1; j < rects.Length; j++)
            {
                if (rects[j].Left < retVal.Left)
                {
                    double oldRight = retVal.Right;

                    // Moving X also moves the right edge, so the Width change on the next line
                    // puts the right edge back where it was. Example: X 10, Width 5, Right 15 and
                    // a new left of 4 make X 4, and Width grows until Right is 15 again.
                    retVal.X = rects[j].Left;

                    retVal.Width += oldRight - retVal.Right;
                }

                if (rects[j].Right > retVal.Right)
                {
                    retVal.Width += rects[j].Right - retVal.Right;
                }

                if (rects[j].Bottom < retVal.Bottom)
                {
                    // Here Top lies above Bottom, so a lower bottom edge extends the box downward
                    // through Height alone.
                    retVal.Height += rects[j].Bottom - retVal.Bottom;
                }

                if (rects[j].Top > retVal.Top)
                {
                    double oldBottom = retVal.Bottom;

                    retVal.Y = rects[j].Top;

                    // Moving Y shifts the bottom edge as well; this Height change puts the bottom
                    // edge back where it was before Y moved.
                    retVal.Height -= retVal.Bottom - oldBottom;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Creates an empty object of the concrete class for a stored type, bound to the given
        /// layer; any type not listed returns null, so callers must check the result.
        /// </summary>
        internal static DrawingObjectBase New(DrawingObjectType atype, LayerDefinition alayerdefinition)
        {
            switch (atype)
            {
                case DrawingObjectType.LinkDrawingObject:
                    return new LinkDrawingObject(alayerdefinition);

                case DrawingObjectType.NodeDrawingObject:
                    return new NodeDrawingObject(alayerdefinition);

                case DrawingObjectType.PointDrawingObject:
                    return new PointDrawingObject(alayerdefinition);

                case DrawingObjectType.PolygonDrawingObject:
                    return new PolygonDrawingObject(alayerdefinition);

                case DrawingObjectType.PolylineDrawingObject:
                    return new PolylineDrawingObject(alayerdefinition);

                case DrawingObjectType.TextDrawingObject:
                    return new TextDrawingObject(alayerdefinition);

                case DrawingObjectType.MultiLineTextDrawingObject:
                    return new MultiLineTextDrawingObject(alayerdefinition);

                case DrawingObjectType.FlowArrowDrawingObject:
                    return new FlowArrowDrawingObject(alayerdefinition);

                case DrawingObjectType.ConnectionDecorationDrawingObject:
                    return new ConnectionDecorationDrawingObject(alayerdefinition);

                case DrawingObjectType.BorderDrawingObject:
                    return new BorderDrawingObject(alayerdefinition);

                case DrawingObjectType.TextPrimitiveDrawingObject:
                    return new TextPrimitiveDrawingObject(alayerdefinition);

                case DrawingObjectType.LinePrimitiveDrawingObject:
                    return new LinePrimitiveDrawingObject(alayerdefinition);

                case DrawingObjectType.DirectedNodeDrawingObject:
                    return new DirectedNodeDrawingObject(alayerdefinition);

                case DrawingObjectType.ColorCodingLegendDrawingObject:
                    return new ColorCodingLegendDrawingObject(alayerdefinition);

                case DrawingObjectType.ControlStructureDecorationDrawingObject:
                    return new ControlStructureDecorationDrawingObject(alayerdefinition);

                case DrawingObjectType.CheckValveDrawingObject:
                    return new CheckValveDrawingObject(alayerdefinition);

                case DrawingObjectType.ConstituentSourceDecorationDrawingObject:
                    return new ConstituentSourceDecorationDrawingObject(alayerdefinition);

                case DrawingObjectType.ControlledElementDecorationDrawingObject:
                    return new ControlledElementDecorationDrawingObject(alayerdefinition);

                case DrawingObjectType.ClosedPipeDecorationDrawingObject:
                    return new ClosedPipeDecorationDrawingObject(alayerdefinition);

                case DrawingObjectType.DiversionLinkDecorationDrawingObject:
                    return new DiversionLinkDecorationDrawingObject(alayerdefinition);

                default:
                    return null;
            }
        }

        internal DrawingObjectBase(int id, LayerDefinition layerDefinition)
        {
            m_id = id;
            m_layerDefinition = layerDefinition;
        }

        /// <summary>
        /// Leaves the id at 0 until SetID, Read or CopyDataFromDrawingObject assigns one.
        /// </summary>
        internal DrawingObjectBase(LayerDefinition layerDefinition)
        {
            m_id = 0;
            m_layerDefinition = layerDefinition;
        }

        /// <summary>
        /// The hash is the raw id, so every object still at id 0 shares a hash, and changing the id
        /// via SetID, Read or CopyDataFromDrawingObject changes the hash of an object already
        /// stored in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return m_id;
        }

        /// <summary>
        /// Copies only the id and the layer, and only when the source derives from
        /// DrawingObjectBase; any other source leaves this object unchanged.
        /// </summary>
        public virtual void CopyDataFromDrawingObject(IDrawingObject drawingObject)
        {
            DrawingObjectBase drawingObjectBase = drawingObject as DrawingObjectBase;

            if (drawingObjectBase != null)
            {
                m_id = drawingObjectBase.m_id;
                m_layerDefinition = drawingObjectBase.m_layerDefinition;
            }
        }

        /// <summary>
        /// Empty hook that subclasses can override; the base object holds nothing to detach.
        /// </summary>
        public virtual void RemoveReferences()
        {
        }

        public virtual void RestoreReferences()
        {
        }

        public int ID
        {
            get
            {
                return m_id;
            }
        }

        public virtual int ElementID { get { return ID; } }

        public int ElementTypeID { get { return m_layerDefinition.ElementTypeID; } }

        /// <summary>
        /// Visible only when the object is active and its layer is visible.
        /// </summary>
        public virtual bool IsVisible { get { return IsActive && m_layerDefinition.IsVisible; } }

        public virtual DrawingSymbol Symbol { get { return m_layerDefinition.Symbol; } }

        /// <summary>
        /// Any selection type other than None counts as selected.
        /// </summary>
        public bool IsSelected { get { return DrawingSelectionType != DrawingSelectionType.None; } }

        /// <summary>
        /// Defaults to BUFFER_IN_PIXELS (4); subclasses can override it per object.
        /// </summary>
        public virtual double SelectionBufferSizeInPixels { get { return DefaultSelectionBufferSizeInPixels; } }

        public static double DefaultSelectionBufferSizeInPixels { get { return BUFFER_IN_PIXELS; } }

        public virtual bool StillExists { get { return true; } }

        /// <summary>
        /// The stream is cast with "as", so it must be a binary write stream. Only the id is
        /// written here, and Read must consume fields in the same order.
        /// </summary>
        public virtual void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream writeStream = astream as IStorageBinaryWriteStream;

            writeStream.Write(m_id);
        }

        /// <summary>
        /// aiVersion is not used at this level; the id is read back as written by Write.
        /// </summary>
        public virtual void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageBinaryReadStream readStream = astream as IStorageBinaryReadStream;

            m_id = readStream.ReadInt();
        }

        public string Name
        {
            get
            {
                return "DrawingObjectBase";
            }
        }

        /// <summary>
        /// Table module of the object's layer.
        /// </summary>
        internal virtual IDrawingObjectTableModule GetTableModuleBasic()
        {
            return LayerDefinition.TableModule;
        }

        protected void SetID(int id)
        {
            m_id = id;
        }

        internal LayerDefinition LayerDefinition { get { return m_layerDefinition; } }

        protected int m_id;

        protected LayerDefinition m_layerDefinition;

        /// <summary>
        /// Default selection tolerance in pixels, exposed through
        /// DefaultSelectionBufferSizeInPixels.
        /// </summary>
        protected const double BUFFER_IN_PIXELS = 4.0;
    }

} //#End Namespace
