/*
 * Implements the drawing-control interface for tool tests over a fixed 200 by 200 pixel device
 * that maps onto a world window whose Y axis runs opposite to the device's. Tools convert points
 * through DeviceToWorld and WorldToDevice, which read the two stored corners set by SetView,
 * ZoomExtents, ZoomInWindow or SetCurrentViewWindow. Picking in SelectOnLayer asks each drawing
 * object on a layer for its own hit test, passing this control as the view. PushInteraction and
 * PopInteraction keep only the latest interaction rather than a stack. Settable display flags only
 * store what is written, repaint calls do nothing, and the members grouped at the end throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Tests
{
    /// <summary>
    /// The drawing control's part, as the network view (part 141) plays it for the tools: a
    /// 200 by 200 pixel window onto a world rectangle (Y up), the interaction stack, and picking
    /// by the drawing objects' own hit tests. What the tools don't ask for is not supported.
    /// </summary>
    internal sealed class TestDrawingControl : IDrawingControl
    {
        /// <summary>
        /// Device width and height in pixels; the world-per-pixel factors divide the view's span by
        /// it, so a view 400 units wide gives 2 world units per pixel.
        /// </summary>
        public const int Size = 200;

        /// <summary>
        /// The drawing whose extents ZoomExtents fits and whose selection DrawingObjectSelection
        /// exposes; it is set once, by the constructor.
        /// </summary>
        private readonly Drawing m_drawing;
        /// <summary>
        /// World corners of the visible window. With these defaults device and world X coincide,
        /// while Y is flipped, so pixel row 0 is world Y 200 and row 200 is world Y 0.
        /// </summary>
        private GeometryPoint m_lowerLeft = new GeometryPoint(0, 0);
        private GeometryPoint m_upperRight = new GeometryPoint(Size, Size);

        public TestDrawingControl(Drawing drawing)
        {
            m_drawing = drawing;
        }

        /// <summary>
        /// The interaction pushed last and not popped since, or null; only the push and pop methods
        /// set it.
        /// </summary>
        public IDrawingInteraction CurrentInteraction { get; private set; }

        /// <summary>
        /// Edges come in left, bottom, right, top order and are stored as given, with no reordering
        /// or check; equal left and right make WorldPerPixelX zero, and WorldToDevice then divides
        /// by zero, yielding infinity or NaN.
        /// </summary>
        public void SetView(double left, double bottom, double right, double top)
        {
            m_lowerLeft = new GeometryPoint(left, bottom);
            m_upperRight = new GeometryPoint(right, top);
        }

        #region Events
#pragma warning disable 67
        /// <summary>
        /// Nothing in this class raises these events; they exist to satisfy the interface, which is
        /// why warning 67 (event never used) is turned off around them.
        /// </summary>
        public event MapSelectionChangedEventHandler MapSelectionChanged;
        public event ElementDoubleClickedEventHandler ElementDoubleClicked;
        public event CanZoomChangedEventHandler CanZoomPreviousChanged;
        public event CanZoomChangedEventHandler CanZoomNextChanged;
        public event CursorPositionChangedEventHandler CursorPositionChanged;
        public event EventHandler ToolCompleted;
        public event EventHandler ControlRedrawn;
        public event ViewChangedEventHandler ViewChanged;
        public event EventHandler BackgroundsModified;
#pragma warning restore 67
        #endregion

        #region Coordinates and view
        /// <summary>
        /// X is measured from the left edge, and Y downward from the top edge because device Y
        /// grows downward. With the default view, pixel (10, 30) gives world (10, 170); with a view
        /// of (0, 0) to (400, 100), the factors are 2 and 0.5, so the same pixel gives (20, 85).
        /// </summary>
        public GeometryPoint DeviceToWorld(GeometryPoint aptf)
        {
            return new GeometryPoint(m_lowerLeft.X + aptf.X * WorldPerPixelX, m_upperRight.Y - aptf.Y * WorldPerPixelY);
        }

        /// <summary>
        /// Exact inverse of DeviceToWorld: in the 400 by 100 view, world (20, 85) gives ((20 - 0) /
        /// 2, (100 - 85) / 0.5) = (10, 30).
        /// </summary>
        public GeometryPoint WorldToDevice(GeometryPoint aptf)
        {
            return new GeometryPoint((aptf.X - m_lowerLeft.X) / WorldPerPixelX, (m_upperRight.Y - aptf.Y) / WorldPerPixelY);
        }

        /// <summary>
        /// Distances are only scaled, with no offset and no Y flip, so a positive height stays
        /// positive; 3 pixels across in the 400-wide view are 6 world units.
        /// </summary>
        public GeometryPoint DeviceToWorldDistance(GeometryPoint aptf)
        {
            return new GeometryPoint(aptf.X * WorldPerPixelX, aptf.Y * WorldPerPixelY);
        }

        /// <summary>
        /// Inverse scaling of DeviceToWorldDistance: 6 world units across in the 400-wide view are
        /// 3 pixels.
        /// </summary>
        public GeometryPoint WorldToDeviceDistance(GeometryPoint aptf)
        {
            return new GeometryPoint(aptf.X / WorldPerPixelX, aptf.Y / WorldPerPixelY);
        }

        /// <summary>
        /// X and Y scales are computed separately, so a view that is not square stretches one axis
        /// instead of adding margins.
        /// </summary>
        private double WorldPerPixelX { get { return (m_upperRight.X - m_lowerLeft.X) / Size; } }
        private double WorldPerPixelY { get { return (m_upperRight.Y - m_lowerLeft.Y) / Size; } }

        /// <summary>
        /// Extents are taken with this control as the view and normalized with CreatePositiveCopy.
        /// Its Top fills SetView's bottom parameter and its Bottom fills the top parameter. No
        /// margin is added, so objects on the extents' edge map to pixel 0 or 200.
        /// </summary>
        public void ZoomExtents()
        {
            GeometryRectangle extents = m_drawing.GetExtents(this).CreatePositiveCopy();
            SetView(extents.Left, extents.Top, extents.Right, extents.Bottom);
        }

        /// <summary>
        /// Only reorders the arguments into SetView's left, bottom, right, top order; no zoom state
        /// is pushed, in line with CanZoomPrevious being false.
        /// </summary>
        public void ZoomInWindow(double left, double top, double right, double bottom)
        {
            SetView(left, bottom, right, top);
        }

        /// <summary>
        /// Returns the corners as last stored, without normalizing them.
        /// </summary>
        public void GetCurrentViewWindow(out GeometryPoint lowerLeft, out GeometryPoint upperRight)
        {
            lowerLeft = m_lowerLeft;
            upperRight = m_upperRight;
        }

        /// <summary>
        /// Counterpart of GetCurrentViewWindow, so a tool can save the window and put it back in a
        /// round trip.
        /// </summary>
        public void SetCurrentViewWindow(GeometryPoint lowerLeft, GeometryPoint upperRight)
        {
            SetView(lowerLeft.X, lowerLeft.Y, upperRight.X, upperRight.Y);
        }

        public int Width { get { return Size; } }
        public int Height { get { return Size; } }
        #endregion

        #region Picking
        /// <summary>
        /// Converts the pixel to one world point and collects the ID of each object on the layer
        /// whose ContainsPoint accepts it, in the layer's enumeration order. An empty layer or a
        /// miss gives an empty array. The annotation map is always a new, empty Hashtable.
        /// </summary>
        public void SelectOnLayer(ILayerDefinition layerDefinition, int xInPixels, int yInPixels, out int[] domainElementIds, out IDictionary annotationIdToElementIdMap)
        {
            GeometryPoint point = DeviceToWorld(new GeometryPoint(xInPixels, yInPixels));
            ArrayList ids = new ArrayList();
            foreach (IDrawingObject drawingObject in layerDefinition.DrawingObjects)
            {
                if (drawingObject.ContainsPoint(point.X, point.Y, this))
                    ids.Add(drawingObject.ID);
            }
            // ToArray(typeof(int)) copies the boxed IDs into an int[]; this needs every ID to be
            // boxed as an int.
            domainElementIds = (int[])ids.ToArray(typeof(int));
            annotationIdToElementIdMap = new Hashtable();
        }

        public void SelectOnLayer(ILayerDefinition layerDefinition, int xInPixels, int yInPixels, int selectionBufferWidth, int selectionBufferHeight, bool includeAnnotation, out int[] domainElementIds, out IDictionary annotationIdToElementIdMap)
        {
            // The pick window spans the buffer on each side of the pixel; its lower-left comes
            // from the pixel below and left (device y plus the buffer) because device Y grows
            // downward. With the default view, pixel (50, 50) and buffers of 5 give lowerLeft (45,
            // 145) and upperRight (55, 155).
            GeometryPoint lowerLeft = DeviceToWorld(new GeometryPoint(xInPixels - selectionBufferWidth, yInPixels + selectionBufferHeight));
            GeometryPoint upperRight = DeviceToWorld(new GeometryPoint(xInPixels + selectionBufferWidth, yInPixels - selectionBufferHeight));
            // In that example the rectangle receives 45, 155, width 10 and height 145 - 155 = -10;
            // the height is the lower Y minus the upper Y, so it is negative whenever the buffer
            // height is positive.
            GeometryRectangle window = new GeometryRectangle(lowerLeft.X, upperRight.Y, upperRight.X - lowerLeft.X, lowerLeft.Y - upperRight.Y);
            ArrayList ids = new ArrayList();
            foreach (IDrawingObject drawingObject in layerDefinition.DrawingObjects)
            {
                // An object is picked when its own IntersectsWith accepts the window, evaluated
                // with this control as the view.
                if (drawingObject.IntersectsWith(window, this))
                    ids.Add(drawingObject.ID);
            }
            domainElementIds = (int[])ids.ToArray(typeof(int));
            annotationIdToElementIdMap = new Hashtable();
        }
        #endregion

        #region Interactions
        /// <summary>
        /// Both short overloads forward to the full one with false for the omitted flags.
        /// </summary>
        public void PushInteraction(IDrawingInteraction drawingInteraction)
        {
            PushInteraction(drawingInteraction, false, false);
        }

        public void PushInteraction(IDrawingInteraction drawingInteraction, bool makeCurrentInteractionRestorable)
        {
            PushInteraction(drawingInteraction, makeCurrentInteractionRestorable, false);
        }

        /// <summary>
        /// Replaces the current interaction outright; both flags have no effect, so no earlier
        /// interaction is kept to come back to after a pop.
        /// </summary>
        public void PushInteraction(IDrawingInteraction drawingInteraction, bool makeCurrentInteractionRestorable, bool cancelCurrentInteraction)
        {
            CurrentInteraction = drawingInteraction;
        }

        public void PopInteraction(IDrawingInteraction drawingInteraction)
        {
            PopInteraction(drawingInteraction, false);
        }

        /// <summary>
        /// Clears the current interaction only when the one given is current; popping any other
        /// interaction leaves the state unchanged, and restoreInteraction changes nothing because
        /// no earlier interaction was kept.
        /// </summary>
        public void PopInteraction(IDrawingInteraction drawingInteraction, bool restoreInteraction)
        {
            if (CurrentInteraction == drawingInteraction)
                CurrentInteraction = null;
        }
        #endregion

        #region State the tools read
        /// <summary>
        /// Tools always see no modifier keys held and lock-down mode always off.
        /// </summary>
        public Keys ModifierKeys { get { return Keys.None; } }
        public bool InLockDownMode { get { return false; } }
        public bool SupportsOpenQuickGraph { get { return false; } }
        /// <summary>
        /// These auto-properties only store what tools write, so a test can read it back; setting
        /// them triggers no repaint.
        /// </summary>
        public bool StickyToolPalette { get; set; }
        public bool SelectionRectangleVisible { get; set; }
        public bool ForceDashedStyleSelectionRectangle { get; set; }
        public GeometryRectangle SelectionRectangle { get; set; }
        public GeometryPoint SelectionOffset { get; set; }
        public GeometryPoint[][] TemporaryPolylinePoints { get; set; }
        public DrawingColor DrawingObjectSelectionColor { get; set; }
        public int DrawingObjectSelectionHandleSizeInPixels { get; set; }
        public double DrawingObjectSelectionSizeMultiplier { get; set; }
        public DrawingColor WindowBackColor { get; set; }
        public DrawingColor WindowForeColor { get; set; }
        public bool DisplayInactiveTopology { get; set; }
        public DrawingColor InactiveTopologyLineColor { get; set; }
        public bool SelectPolygonsByEdge { get; set; }
        public bool IgnoreActiveTopology { get; set; }
        public bool DrawCurrentViewWindowDecoration { get; set; }
        public bool BlockSelectionDrawing { get; set; }
        public bool AllowPartialRedraw { get; set; }
        /// <summary>
        /// Always null; a tool that reads the project here gets nothing.
        /// </summary>
        public IProject Project { get { return null; } }
        public Drawing Drawing { get { return m_drawing; } }
        /// <summary>
        /// Read from the drawing on each call, so it always reflects selection changes made through
        /// the drawing.
        /// </summary>
        public IDrawingObjectSelection DrawingObjectSelection { get { return m_drawing.DrawingObjectSelection; } }
        public DrawingToolManager DrawingToolManager { get; set; }
        /// <summary>
        /// Always false because no zoom history is kept; PushZoomState below does nothing.
        /// </summary>
        public bool CanZoomPrevious { get { return false; } }
        public bool CanZoomNext { get { return false; } }
        #endregion

        #region Repainting (nothing is painted)
        /// <summary>
        /// Repaint and cursor requests are accepted and ignored, so tests check the drawing's state
        /// rather than pixels.
        /// </summary>
        public void SuspendDrawing() { }
        public void ResumeDrawing() { }
        public void ResumeDrawing(bool doRedraw) { }
        public void Invalidate() { }
        public void Restore() { }
        public void InvalidateRect(int x, int y, int width, int height) { }
        public void InvalidateElements(int elementTypeId, int[] elementIds) { }
        public void DrawSelection(IDrawingObjectSelection selection) { }
        public void ResetToAppropriateCursor() { }
        /// <summary>
        /// Does not raise ToolCompleted.
        /// </summary>
        public void OnToolCompleted(IDrawingTool tool) { }
        public void PushZoomState() { }
        #endregion

        #region Not asked for by the tools under test
        /// <summary>
        /// A tool that calls any member from here on ends the test with NotSupportedException.
        /// </summary>
        public void OpenQuickGraph() { throw new NotSupportedException(); }
        public void SelectElement(int id, bool clearSelection) { throw new NotSupportedException(); }
        public void SelectElement(int elementTypeId, int id, bool clearSelection) { throw new NotSupportedException(); }
        public void SelectElements(Hashtable elementTypeIdToElementIdMap, bool clearSelection) { throw new NotSupportedException(); }
        public void SelectElementType(int elementTypeId) { throw new NotSupportedException(); }
        public void SelectAll() { throw new NotSupportedException(); }
        public void ClearSelection() { throw new NotSupportedException(); }
        /// <summary>
        /// Element finding is not modelled; the only picking this control offers is SelectOnLayer.
        /// </summary>
        public ElementIdentifier FindNode(ref GeometryPoint worldPoint) { throw new NotSupportedException(); }
        public ElementIdentifier FindNode(ref GeometryPoint worldPoint, bool excludeNonConnective) { throw new NotSupportedException(); }
        public ElementIdentifier FindLink(ref GeometryPoint worldPoint, out ElementIdentifier startIdentifier, out ElementIdentifier stopIdentifier) { throw new NotSupportedException(); }
        public ElementIdentifier FindPolygon(ref GeometryPoint worldPoint) { throw new NotSupportedException(); }
        public ElementIdentifierCollection FindNodes(GeometryPoint worldPoint) { throw new NotSupportedException(); }
        public ElementIdentifierCollection FindLinks(GeometryPoint worldPoint, out ElementIdentifierCollection startIdentifiers, out ElementIdentifierCollection stopIdentifiers) { throw new NotSupportedException(); }
        public void RefreshBackgroundLayers() { throw new NotSupportedException(); }
        public void DrawTemporaryXORSegments() { throw new NotSupportedException(); }
        public void DrawTemporaryXORSegments(bool swapBuffers) { throw new NotSupportedException(); }
        /// <summary>
        /// There is no screen, so converting to screen coordinates is refused as well.
        /// </summary>
        public Point PointToScreen(Point apt) { throw new NotSupportedException(); }
        public void Activate() { throw new NotSupportedException(); }
        public void Deactivate() { throw new NotSupportedException(); }
        public void ZoomIn() { throw new NotSupportedException(); }
        public void ZoomOut() { throw new NotSupportedException(); }
        public void ZoomOutWindow(double left, double top, double right, double bottom) { throw new NotSupportedException(); }
        public void ZoomToSelection() { throw new NotSupportedException(); }
        public void ZoomToLayer(ILayerDefinition layerDefinition) { throw new NotSupportedException(); }
        public void ZoomCenter(double x, double y, double zoom) { throw new NotSupportedException(); }
        public void ZoomPrevious() { throw new NotSupportedException(); }
        public void ZoomNext() { throw new NotSupportedException(); }
        public void ZoomInAndCenterOn(double x, double y) { throw new NotSupportedException(); }
        public void ZoomOutAndCenterOn(double x, double y) { throw new NotSupportedException(); }
        public void ZoomPercent(double percent, bool pushZoomState) { throw new NotSupportedException(); }
        public void ZoomOnOpen() { throw new NotSupportedException(); }
        public void CenterOn(int elementTypeId, int id, double zoom) { throw new NotSupportedException(); }
        public double GetCurrentZoom() { throw new NotSupportedException(); }
        public GeometryPoint GetCenterPointOfCurrentView() { throw new NotSupportedException(); }
        public void Pan(double x, double y, bool pushZoomState) { throw new NotSupportedException(); }
        public void EnsureBuffersForPartialDraw() { throw new NotSupportedException(); }
        public void NotifyDoubleClick(int aintElementTypeId, int aintElementId) { throw new NotSupportedException(); }
        #endregion
    }
}
