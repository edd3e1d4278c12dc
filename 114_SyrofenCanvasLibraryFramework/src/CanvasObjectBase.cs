/*
 * Provides the shared core of every canvas object: its identity, selection and removal flags
 * combined with the owning layer's settings, binary persistence of those flags, a lazily cached
 * bounding box, and helpers that subclasses use to draw handles, hit-test them and export to DXF.
 * The constructor subscribes five virtual handlers to layer events and Dispose detaches them, so
 * an object dropped without Dispose stays referenced by its layer. Subclasses supply geometry
 * through CalculateBoundingBox, GetHandles, Draw and the MoveBy overloads, and call
 * InvalidateBoundingBox after changing geometry. Export helpers treat stored coordinates as feet.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    public abstract class CanvasObjectBase : ICanvasObject, IStorageAtom, INamable, IDisposable
    {
        #region Fields

        /// <summary>
        /// Written first by Write and overwritten by Read; GetSelectionOffset passes it to the
        /// layer.
        /// </summary>
        private CanvasObjectType m_type;
        private int m_id;
        /// <summary>
        /// Set only in the constructor and never replaced, so Dispose unsubscribes from the same
        /// layer the constructor subscribed to; Read leaves it unchanged.
        /// </summary>
        private ICanvasLayer m_canvasLayer;
        /// <summary>
        /// Object-level flag; the public property ANDs it with the layer's setting, so either side
        /// can switch selection off.
        /// </summary>
        private bool m_isSelectable = true;
        private bool m_isRemoveable = true;
        /// <summary>
        /// Null means the box has not been calculated yet or has been invalidated; filled on demand
        /// by GetBoundingBox.
        /// </summary>
        private GeometryRectangle? m_boundingBox;
        /// <summary>
        /// Raw flag as last set; IsSelected hides it while the object is unselectable, but Write
        /// still stores this raw value.
        /// </summary>
        private bool m_isSelected;

        #endregion Fields

        #region Constructors

        public CanvasObjectBase(CanvasObjectType type, int id, ICanvasLayer canvasLayer)
        {
            m_type = type;
            m_id = id;
            m_canvasLayer = canvasLayer;

            // The delegates bind to the most-derived overrides, so a subclass that overrides a
            // CanvasLayer_* handler receives layer changes with no extra registration.
            InitializeLayerEventHandlers(canvasLayer);
        }

        #endregion

        #region Properties

        public int ID
        {
            get { return m_id; }
        }

        public int LayerID
        {
            // Read from the layer on each call rather than stored, so it always reflects the
            // layer's current ID.
            get { return CanvasLayer.ID; }
        }

        public CanvasObjectType Type
        {
            get { return m_type; }
        }

        public bool IsSelectable
        {
            // Example: the layer allows selection but m_isSelectable is false, so the result is
            // false; both must be true.
            get { return CanvasLayer.AreCanvasObjectsSelectable && m_isSelectable; }
            set { m_isSelectable = value; }
        }

        public bool IsSelected
        {
            // Reports false whenever the object is unselectable, for instance after the layer
            // turns selection off, even if m_isSelected is still true.
            get { return IsSelectable && m_isSelected; }
            set { m_isSelected = value; }
        }

        public bool IsRemoveable
        {
            // Both the layer and the object must allow removal; RemoveFromLayer(true) ignores this
            // check.
            get { return CanvasLayer.AreCanvasObjectsRemoveable && m_isRemoveable; }
            set { m_isRemoveable = value; }
        }

        public abstract string Name { get; }

        protected ICanvasLayer CanvasLayer
        {
            get { return m_canvasLayer; }
        }

        protected ICanvas Canvas
        {
            get { return CanvasLayer.Canvas; }
        }

        #endregion Properties

        #region Methods

        public virtual void Dispose()
        {
            // Removes exactly the five handlers added in the constructor, from the layer held
            // since construction.
            DisposeLayerEventHandlers(CanvasLayer);
        }

        public virtual void Write(IStorageWriteStream stream)
        {
            // The cast throws InvalidCastException for a non-binary stream; the field order
            // written here must match the order Read uses.
            IStorageBinaryWriteStream binaryStream = (IStorageBinaryWriteStream)stream;

            // The type is stored as its int value and cast back to the enum in Read.
            binaryStream.Write((int)m_type);
            binaryStream.Write(m_id);
            binaryStream.Write(m_isSelectable);
            binaryStream.Write(m_isSelected);
            binaryStream.Write(m_isRemoveable);
        }

        public virtual void Read(IStorageReadStream stream, int version)
        {
            IStorageBinaryReadStream binaryStream = (IStorageBinaryReadStream)stream;

            // Reads in the same order Write used; the version argument is not consulted here.
            m_type = (CanvasObjectType)binaryStream.ReadInt();
            m_id = binaryStream.ReadInt();
            m_isSelectable = binaryStream.ReadBoolean();
            m_isSelected = binaryStream.ReadBoolean();
            m_isRemoveable = binaryStream.ReadBoolean();

            // Drops any box cached before loading so the next GetBoundingBox recomputes from the
            // loaded state.
            InvalidateBoundingBox();
        }

        public abstract void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset);

        public abstract bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle);

        public abstract void MoveBy(GeometryPoint offset);

        public abstract void MoveBy(GeometryPoint offset, int handleIndex);

        public CanvasObjectIdentifier GetCanvasObjectIdentifier()
        {
            // Pairs the layer's current ID with this object's ID; ReportGeometryChange sends this
            // pair to the canvas.
            return new CanvasObjectIdentifier(LayerID, ID);
        }

        public GeometryRectangle GetBoundingBox(ICanvasDriver canvasDriver)
        {
            // Lazy cache: the first call computes the box with the given driver, and later calls
            // return the stored box without using their driver until InvalidateBoundingBox clears
            // it.
            if (BoundingBox == null)
            {
                BoundingBox = CalculateBoundingBox(canvasDriver);
            }

            return BoundingBox.Value;
        }

        public virtual GeometryRectangle? GetVisibleBoundingBox(ICanvasDriver canvasDriver)
        {
            // A hidden layer yields null so callers can skip its objects.
            if (CanvasLayer.IsVisible)
            {
                return GetBoundingBox(canvasDriver);
            }
            else
            {
                return null;
            }
        }

        public bool RemoveFromLayer()
        {
            return RemoveFromLayer(false);
        }

        public bool RemoveFromLayer(bool forceRemove)
        {
            // forceRemove bypasses both the object's and the layer's removeable flags; true only
            // means the layer was asked to remove the object, not what the layer did.
            if (forceRemove || IsRemoveable)
            {
                CanvasLayer.RemoveCanvasObject(ID);

                return true;
            }

            return false;
        }

        public bool RestoreToLayer()
        {
            // Returns the layer's own result; removal and restore both key the object by ID.
            return CanvasLayer.RestoreCanvasObject(ID);
        }

        public abstract IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, 
                                                     Unit horizontalLengthUnit, Unit verticalLengthUnit);

        protected abstract GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver);

        protected virtual Support.Support.DrawingColor GetDrawColor()
        {
            return CanvasLayer.Color;
        }

        protected virtual Support.Support.DrawingColor GetSelectionColor()
        {
            return CanvasLayer.SelectionColor;
        }

        protected virtual double GetLineWidth()
        {
            return CanvasLayer.LineWidth;
        }

        protected virtual bool GetAntiAliasingEnabled()
        {
            return CanvasLayer.AntiAliasingEnabled;
        }

        protected virtual Font GetFont()
        {
            return CanvasLayer.Font;
        }

        protected void InvalidateBoundingBox()
        {
            // The next GetBoundingBox call recalculates; subclasses call this whenever their
            // geometry changes.
            BoundingBox = null;
        }

        protected GeometryPoint GetSelectionOffset(ICanvasDriver canvasDriver)
        {
            // The layer computes the offset from this object's type and the current driver.
            return CanvasLayer.GetSelectionOffset(Type, canvasDriver);
        }

        /// <summary>
        /// Positive widths are world lengths, optionally converted from feet to inches (0.5 becomes
        /// 6); zero and negative widths are pixel widths. Example: -2.3 becomes 2.3, is rounded up
        /// to 3, and a 3 by 3 pixel size is turned into world distances, of which the larger is
        /// returned, so such lines keep a fixed on-screen width at any zoom.
        /// </summary>
        protected double ConvertLineWidthToWorldUnits(double lineWidth, ICanvasDriver canvasDriver,
            bool convertFeetToInchesIfPositive)
        {

            if (lineWidth > 0)
            {
                if (convertFeetToInchesIfPositive)
                {
                    return Unit.Inches.ConvertFrom(lineWidth, Unit.Feet);
                }
                else
                {
                    return lineWidth;
                }
            }
            else if (lineWidth == 0)
            {
                // Zero is treated as one pixel wide.
                lineWidth = 1.0; //Stealth line width
            }
            else
            {
                lineWidth = Math.Abs(lineWidth);
            }

            // Both axes use the same pixel count; taking the larger world distance covers unequal
            // horizontal and vertical scales.
            GeometryPoint worldCoords = canvasDriver.TransformDriver.TransformWindowToWorldDistance(
                new System.Drawing.Size(
                    (int)Math.Ceiling(lineWidth),
                    (int)Math.Ceiling(lineWidth)));

            return Math.Max(worldCoords.X, worldCoords.Y);
        }

        protected double ConvertLineWidthToDXFWorldUnits(double lineWidth)
        {
            // Negative widths become 0 for export; zero and positive widths pass through
            // unchanged.
            if (lineWidth < 0.0)
            {
                lineWidth = 0.0;
            }

            return lineWidth;
        }

        /// <summary>
        /// Returns the first handle in array order whose box contains the point, so overlapping
        /// handles resolve to the lower index; null when there are no handles or none is hit.
        /// </summary>
        protected ICanvasObjectHandle GetHandleThatContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver)
        {
            ICanvasObjectHandle[] handles = GetHandles();

            if (handles == null || handles.Length == 0)
            {
                return null;
            }

            ICanvasObjectHandle foundHandle = null;

            for (int i = 0; i < handles.Length; ++i)
            {
                if (handles[i].ContainsPoint(point, canvasDriver))
                {
                    foundHandle = handles[i];

                    break;
                }
            }

            return foundHandle;
        }

        /// <summary>
        /// Draws every handle with the same selection offset the object was drawn with; a null or
        /// empty handle array draws nothing.
        /// </summary>
        protected void DrawHandles(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
        {
            ICanvasObjectHandle[] handles = GetHandles();

            if (handles != null && handles.Length > 0)
            {
                for (int i = 0; i < handles.Length; ++i)
                {
                    handles[i].Draw(canvasDriver, selectionOffset);
                }
            }
        }

        protected abstract ICanvasObjectHandle[] GetHandles();

        /// <summary>
        /// Anti-aliasing on maps to HighQuality and off to HighSpeed; the setting comes from the
        /// layer unless a subclass overrides GetAntiAliasingEnabled.
        /// </summary>
        protected SmoothingMode GetSmoothingMode()
        {
            return
                GetAntiAliasingEnabled() ? SmoothingMode.HighQuality : SmoothingMode.HighSpeed;
        }

        /// <summary>
        /// Delegates to the shared color lookup manager so every object maps colors the same way.
        /// </summary>
        protected int ConvertDrawingColorToDXFColor(Support.Support.DrawingColor drawingColor)
        {
            return ColorIndexLookupMapManager.Current.ConvertDrawingColorToDXFColor(drawingColor);
        }

        /// <summary>
        /// Maps the canvas enum to the DXF writer's numeric value; any value not listed falls back
        /// to Left.
        /// </summary>
        protected int ConvertHorizontalJustificationToDXFJustification(
                                      HorizontalJustification horizontalJustification)
        {
            switch (horizontalJustification)
            {
                case HorizontalJustification.Left:

                    return (int)DXFWriter.HorizontalJustification.Left;

                case HorizontalJustification.Center:

                    return (int)DXFWriter.HorizontalJustification.Center;

                case HorizontalJustification.Right:

                    return (int)DXFWriter.HorizontalJustification.Right;

                default:

                    return (int)DXFWriter.HorizontalJustification.Left;
            }
        }

        /// <summary>
        /// Any value not listed falls back to Bottom.
        /// </summary>
        protected int ConvertVerticalJustificationToDXFVerticalJustification(
                                        VerticalJustification verticalJustification)
        {
            switch (verticalJustification)
            {
                case VerticalJustification.Bottom:

                    return (int)DXFWriter.VerticalJustification.Bottom;

                case VerticalJustification.Middle:

                    return (int)DXFWriter.VerticalJustification.Middle;

                case VerticalJustification.Top:

                    return (int)DXFWriter.VerticalJustification.Top;

                default:

                    return (int)DXFWriter.VerticalJustification.Bottom;
            }
        }

        /// <summary>
        /// The input is taken as feet; for example, 2 converted to inches gives 24.
        /// </summary>
        protected double UnitizeDouble(double val, Unit unit)
        {
            return unit.ConvertFrom(val, Unit.Feet);
        }

        /// <summary>
        /// Horizontal and vertical axes may use different units, so X and Y are converted
        /// separately.
        /// </summary>
        protected GeometryPoint UnitizeGeometryPoint(GeometryPoint point, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            return new GeometryPoint(horizontalLengthUnit.ConvertFrom(point.X, Unit.Feet), 
                                     verticalLengthUnit.ConvertFrom(point.Y, Unit.Feet));
        }

        protected GeometryPoint[] UnitizeGeometryPoints(GeometryPoint[] points, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            // Null input returns null; otherwise a new array is built and the input array is not
            // modified.
            if (points == null)
            {
                return null;
            }

            GeometryPoint[] unitizedPoints = new GeometryPoint[points.Length];

            for (int i = 0; i < points.Length; ++i)
            {
                unitizedPoints[i] = UnitizeGeometryPoint(points[i], horizontalLengthUnit, verticalLengthUnit);
            }

            return unitizedPoints;
        }

        protected GeometryRectangle UnitizeGeometryRectangle(GeometryRectangle rectangle, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            // Each edge is converted on its own axis, so width and height scale by their own
            // axis's factor.
            return GeometryRectangle.FromLTRB(horizontalLengthUnit.ConvertFrom(rectangle.Left, Unit.Feet),
                                              verticalLengthUnit.ConvertFrom(rectangle.Top, Unit.Feet),
                                              horizontalLengthUnit.ConvertFrom(rectangle.Right, Unit.Feet),
                                              verticalLengthUnit.ConvertFrom(rectangle.Bottom, Unit.Feet));
        }

        protected GeometryPoint MoveGeometryPoint(GeometryPoint point, GeometryPoint offset)
        {
            // Example: (1, 2) moved by (3, -1) gives (4, 1).
            return new GeometryPoint(point.X + offset.X, point.Y + offset.Y);
        }

        protected GeometryPoint[] MoveGeometryPoints(GeometryPoint[] points, GeometryPoint offset)
        {
            // Null input returns null; the result is always a new array.
            if (points == null)
            {
                return null;
            }

            GeometryPoint[] newPoints = new GeometryPoint[points.Length];

            for (int i = 0; i < points.Length; ++i)
            {
                newPoints[i] = MoveGeometryPoint(points[i], offset);
            }

            return newPoints;
        }

        protected GeometryRectangle MoveGeometryRectangle(GeometryRectangle rectangle, GeometryPoint offset)
        {
            // Only the corner moves; width and height are kept.
            return new GeometryRectangle(rectangle.X + offset.X, rectangle.Y + offset.Y,
                                         rectangle.Width, rectangle.Height);
        }

        protected void ReportGeometryChange()
        {
            // Subclasses call this after moving or reshaping so the canvas learns of the change;
            // the identifier uses the layer's current ID.
            Canvas.ReportCanvasObjectGeometryChanged(GetCanvasObjectIdentifier());
        }

        /// <summary>
        /// Default handlers do nothing; subclasses override the ones whose layer setting affects
        /// their drawing or geometry.
        /// </summary>
        protected virtual void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, double oldLineWidth,
            double newLineWidth)
        {
        }

        protected virtual void CanvasLayer_AntiAliasingEnabledChanged(
                                    ICanvasLayer canvasLayer,
                                    bool oldAntiAliasingEnabled,
                                    bool newAntiAliasingEnabled)
        {
        }

        protected virtual void CanvasLayer_FontChanged(ICanvasLayer canvasLayer, Font oldFont, Font newFont)
        {
        }

        protected virtual void CanvasLayer_TextHeightMultiplierChanged(ICanvasLayer canvasLayer)
        {
        }

        protected virtual void CanvasLayer_CanvasScalesChanged(
                                    ICanvas canvas,
                                    double oldHorizontalScale,
                                    double oldVerticalScale,
                                    double newHorizontalScale,
                                    double newVerticalScale)
        {
        }

        private void InitializeLayerEventHandlers(ICanvasLayer canvasLayer)
        {
            canvasLayer.LineWidthChanged += CanvasLayer_LineWidthChanged;
            canvasLayer.AntiAliasingEnabledChanged += CanvasLayer_AntiAliasingEnabledChanged;
            canvasLayer.FontChanged += CanvasLayer_FontChanged;
            canvasLayer.TextHeightMultiplierChanged += CanvasLayer_TextHeightMultiplierChanged;
            canvasLayer.CanvasScalesChanged += CanvasLayer_CanvasScalesChanged;
        }

        private void DisposeLayerEventHandlers(ICanvasLayer canvasLayer)
        {
            canvasLayer.LineWidthChanged -= CanvasLayer_LineWidthChanged;
            canvasLayer.AntiAliasingEnabledChanged -= CanvasLayer_AntiAliasingEnabledChanged;
            canvasLayer.FontChanged -= CanvasLayer_FontChanged;
            canvasLayer.TextHeightMultiplierChanged -= CanvasLayer_TextHeightMultiplierChanged;
            canvasLayer.CanvasScalesChanged -= CanvasLayer_CanvasScalesChanged;
        }

        #endregion Methods

        /// <summary>
        /// Private wrapper over m_boundingBox; null means the cache is empty.
        /// </summary>
        private GeometryRectangle? BoundingBox
        {
            get { return m_boundingBox; }
            set { m_boundingBox = value; }
        }
    }
}
