/*
 * Declares what a drawing control offers to tools, interactions and host code. It raises events
 * for selection, zoom history, cursor position, view and background changes. It converts between
 * device and world coordinates and handles selection and hit-testing. It also covers invalidation
 * and redraw, display and colour settings, zoom, pan and view-window control, and a push/pop stack
 * of drawing interactions. Only signatures are declared here, so all behaviour belongs to the
 * implementing class. Several members come in matching pairs, such as
 * SuspendDrawing/ResumeDrawing, PushInteraction/PopInteraction and
 * GetCurrentViewWindow/SetCurrentViewWindow.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Drawing.Tools;

namespace Syrofen.Drawing
{

    /// <summary>
    /// The main drawing control interface.
    /// </summary>
    public interface IDrawingControl
    {

        #region Events
        event MapSelectionChangedEventHandler MapSelectionChanged;
        event ElementDoubleClickedEventHandler ElementDoubleClicked;
        event CanZoomChangedEventHandler CanZoomPreviousChanged;
        event CanZoomChangedEventHandler CanZoomNextChanged;
        event CursorPositionChangedEventHandler CursorPositionChanged;
        event EventHandler ToolCompleted;
        event EventHandler ControlRedrawn;
        event ViewChangedEventHandler ViewChanged;
        event EventHandler BackgroundsModified;
        #endregion

        #region Misc.

        bool StickyToolPalette { get; set; }
        void OpenQuickGraph();
        /// <summary>
        /// Point and distance conversions have identical GeometryPoint signatures, so the type does
        /// not say whether a value is a position or a length; the member chosen decides.
        /// </summary>
        GeometryPoint DeviceToWorld(GeometryPoint aptf);
        GeometryPoint WorldToDevice(GeometryPoint aptf);
        GeometryPoint DeviceToWorldDistance(GeometryPoint aptf);
        GeometryPoint WorldToDeviceDistance(GeometryPoint aptf);
        Keys ModifierKeys { get; }
        bool InLockDownMode { get; }
        bool SupportsOpenQuickGraph { get; }

        #endregion

        #region Selection related
        /// <summary>
        /// The overloads differ only in whether an element type id goes with the element id; each
        /// takes clearSelection.
        /// </summary>
        void SelectElement(int id, bool clearSelection);
        void SelectElement(int elementTypeId, int id, bool clearSelection);
        /// <summary>
        /// The map is a non-generic Hashtable, so the types of its keys and values are not checked
        /// at compile time.
        /// </summary>
        void SelectElements(Hashtable elementTypeIdToElementIdMap, bool clearSelection);
        void SelectElementType(int elementTypeId);
        void SelectAll();
        void ClearSelection();
        void DrawSelection(IDrawingObjectSelection selection);
        /// <summary>
        /// This is matched by two ResumeDrawing overloads; one takes doRedraw, so the caller can
        /// choose whether resuming comes with a redraw.
        /// </summary>
        void SuspendDrawing();
        void ResumeDrawing();
        void ResumeDrawing(bool doRedraw);
        bool SelectionRectangleVisible { get; set; }
        bool ForceDashedStyleSelectionRectangle { get; set; }
        GeometryRectangle SelectionRectangle { get; set; }
        GeometryPoint SelectionOffset { get; set; }
        /// <summary>
        /// The array is jagged, an outer array of point arrays, so several separate point sequences
        /// can be set in one assignment.
        /// </summary>
        GeometryPoint[][] TemporaryPolylinePoints { get; set; }
        /// <summary>
        /// The shorter overload omits the buffer sizes and the annotation flag. Both return their
        /// results only through the two out parameters: an array of domain element ids and a
        /// dictionary keyed by annotation id.
        /// </summary>
        void SelectOnLayer(ILayerDefinition layerDefinition, int xInPixels, int yInPixels, out int[] domainElementIds, out IDictionary annotationIdToElementIdMap);
        void SelectOnLayer(ILayerDefinition layerDefinition, int xInPixels, int yInPixels, int selectionBufferWidth, int selectionBufferHeight, bool includeAnnotation, out int[] domainElementIds, out IDictionary annotationIdToElementIdMap);
        /// <summary>
        /// worldPoint is passed by ref, so the implementation may overwrite the caller's point as
        /// well as return an identifier.
        /// </summary>
        ElementIdentifier FindNode(ref GeometryPoint worldPoint);
        ElementIdentifier FindNode(ref GeometryPoint worldPoint, bool excludeNonConnective);
        /// <summary>
        /// Besides the returned link identifier, the start and stop identifiers come back through
        /// out parameters.
        /// </summary>
        ElementIdentifier FindLink(ref GeometryPoint worldPoint, out ElementIdentifier startIdentifier, out ElementIdentifier stopIdentifier);
        ElementIdentifier FindPolygon(ref GeometryPoint worldPoint);

        /// <summary>
        /// Unlike the singular Find methods, these take the point by value and return collections,
        /// so the caller's point is never changed.
        /// </summary>
        ElementIdentifierCollection FindNodes(GeometryPoint worldPoint);
        ElementIdentifierCollection FindLinks(GeometryPoint worldPoint, out ElementIdentifierCollection startIdentifiers, out ElementIdentifierCollection stopIdentifiers);
        
        #endregion

        #region Drawing.
        void Invalidate();
        void Restore();
        void InvalidateRect(int x, int y, int width, int height);
        void InvalidateElements(int elementTypeId, int[] elementIds);
        void RefreshBackgroundLayers();
        /// <summary>
        /// The overload exposes swapBuffers, which the parameterless form does not let the caller
        /// choose.
        /// </summary>
        void DrawTemporaryXORSegments();
        void DrawTemporaryXORSegments(bool swapBuffers);
        System.Drawing.Point PointToScreen(System.Drawing.Point apt);

        #endregion

        #region Color settings & UI.
        DrawingColor DrawingObjectSelectionColor { get; set; }
        int DrawingObjectSelectionHandleSizeInPixels { get; set; }
        double DrawingObjectSelectionSizeMultiplier { get; set; }

        DrawingColor WindowBackColor { get; set; }
        DrawingColor WindowForeColor { get; set; }

        int Width { get; }
        int Height { get; }
        #endregion

        #region Drawing Control / Display Settings

        bool DisplayInactiveTopology { get; set; }
        DrawingColor InactiveTopologyLineColor { get; set; }
        bool SelectPolygonsByEdge { get; set; }
        bool IgnoreActiveTopology { get; set; }
        bool DrawCurrentViewWindowDecoration { get; set; }
        #endregion

        #region Partial Drawing
        bool BlockSelectionDrawing { get; set; }
        bool AllowPartialRedraw { get; set; }
        #endregion

        #region Properties / Objects
        IProject Project { get; }
        Drawing Drawing { get; }
        IDrawingObjectSelection DrawingObjectSelection { get; }
        /// <summary>
        /// Unlike the other objects here, this one has a setter, so the tool manager can be
        /// replaced from outside.
        /// </summary>
        DrawingToolManager DrawingToolManager { get; set; }
        #endregion

        #region Tool Activity
        void Activate();
        void Deactivate();
        void ResetToAppropriateCursor();
        #endregion

        #region Zoom Related

        void ZoomIn();
        void ZoomOut();
        void ZoomInWindow(double left, double top, double right, double bottom);
        void ZoomOutWindow(double left, double top, double right, double bottom);
        void ZoomExtents();
        void ZoomToSelection();
        void ZoomToLayer(ILayerDefinition layerDefinition);
        void ZoomCenter(double x, double y, double zoom);
        void ZoomPrevious();
        void ZoomNext();
        void ZoomInAndCenterOn(double x, double y);
        void ZoomOutAndCenterOn(double x, double y);
        /// <summary>
        /// pushZoomState is shared with Pan; PushZoomState lets a caller record the state on its
        /// own, without moving the view.
        /// </summary>
        void ZoomPercent(double percent, bool pushZoomState);
        void ZoomOnOpen();

        void CenterOn(int elementTypeId, int id, double zoom);

        double GetCurrentZoom();
        GeometryPoint GetCenterPointOfCurrentView();
        void Pan(double x, double y, bool pushZoomState);
        void PushZoomState();
        /// <summary>
        /// The view window comes back as two out corners, which is the same pair
        /// SetCurrentViewWindow accepts.
        /// </summary>
        void GetCurrentViewWindow(out GeometryPoint lowerLeft, out GeometryPoint upperRight);
        void SetCurrentViewWindow(GeometryPoint lowerLeft, GeometryPoint upperRight);
        void EnsureBuffersForPartialDraw();
        /// <summary>
        /// These match the CanZoomPreviousChanged and CanZoomNextChanged events declared above.
        /// </summary>
        bool CanZoomPrevious { get; }
        bool CanZoomNext { get; }
        #endregion

        #region Interactions
        void PushInteraction(IDrawingInteraction drawingInteraction);
        void PushInteraction(IDrawingInteraction drawingInteraction, bool makeCurrentInteractionRestorable);
        /// <summary>
        /// Each longer overload adds one flag to the previous one: first whether the current
        /// interaction can be restored, then whether it is cancelled.
        /// </summary>
        void PushInteraction(IDrawingInteraction drawingInteraction, bool makeCurrentInteractionRestorable, bool cancelCurrentInteraction);

        void PopInteraction(IDrawingInteraction drawingInteraction);
        /// <summary>
        /// restoreInteraction is the counterpart of makeCurrentInteractionRestorable on
        /// PushInteraction.
        /// </summary>
        void PopInteraction(IDrawingInteraction drawingInteraction, bool restoreInteraction);

        #endregion

        #region Misc. events/actions
        /// <summary>
        /// Declared alongside the ToolCompleted event, and it takes the tool that finished.
        /// </summary>
        void OnToolCompleted(IDrawingTool tool);
        void NotifyDoubleClick(int aintElementTypeId, int aintElementId);
        #endregion
    }
}
