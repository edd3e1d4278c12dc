/*
 * Supplies the control's private state accessors and the helpers that turn background raster data
 * into tiles for a tiled raster drawing helper. Most properties wrap a single field; a few create
 * their value on demand (the interaction restore list, the drawing's font info) or fall back to
 * another source (the view rectangle). For raster files, GetIdToActiveBackgroundImagesMap loads
 * the bitmaps of shown image layers and returns them by image ID. LoadRasterFileDrawingHelper then
 * clips each of those images against the view window and hands the visible part to the helper, and
 * UnloadBitmaps can release just the bitmaps that the map call loaded.
 * LoadVirtualMapsDrawingHelper instead fetches map tiles for the view, caches them and passes each
 * tile that intersects the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;


using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Tools;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.GraphicsLibrary.OpenGL;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Maps.Domain;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Windows.Forms.Components
{
	using IBitmap = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap;
    /// <summary>
    /// Displays the contents of a graphical project (<see cref="IDrawing"/>.
    /// </summary>
    public partial class GLDrawingControl : SyrofenUserControl, IGLDrawingControl
    {
        /// <summary>
        /// Holds one zoom extent as four separate edges rather than as a corner plus a size.
        /// </summary>
        private struct ZoomState
        {
            private double m_leftExtent,
                m_rightExtent,
                m_bottomExtent,
                m_topExtent;

            /// <summary>
            /// Maps Left, Right, Bottom and Top onto the constructor's left, right, bottom, top
            /// order, so the rectangle's X/Y/Width/Height layout is not carried over.
            /// </summary>
            public static explicit operator ZoomState(GeometryRectangle rectangle)
            { return new ZoomState(rectangle.Left,
                                   rectangle.Right,
                                   rectangle.Bottom,
                                   rectangle.Top); }

            /// <summary>
            /// Argument order is left, right, bottom, top; swapping bottom and right would still
            /// compile, because all four are doubles.
            /// </summary>
            public ZoomState(double leftExtent,
                             double rightExtent,
                             double bottomExtent,
                             double topExtent)
            {
                m_leftExtent = leftExtent;
                m_rightExtent = rightExtent;
                m_bottomExtent = bottomExtent;
                m_topExtent = topExtent;
            }

            /// <summary>
            /// Setters change only the copy they are called on, since ZoomState is a struct; a
            /// value read out of a collection must be stored back for an edit to last.
            /// </summary>
            public double LeftExtent
            {
                get { return m_leftExtent; }
                set { m_leftExtent = value; }
            }
            public double RightExtent
            {
                get { return m_rightExtent; }
                set { m_rightExtent = value; }
            }
            public double BottomExtent
            {
                get { return m_bottomExtent; }
                set { m_bottomExtent = value; }
            }
            public double TopExtent
            {
                get { return m_topExtent; }
                set { m_topExtent = value; }
            }
        }

        #region Fields
        /// <summary>
        /// Static, so one counter is shared by every instance of the control rather than kept per
        /// control; its first value is 1.
        /// </summary>
        private static int m_nextDrawingControlId = 1;
        /// <summary>
        /// Static like the ID counter above, so every control in the process shares it; it starts
        /// at 0.
        /// </summary>
        private static int m_lastResourceContextId = 0;
        #endregion // Fields

        #region IDrawingControl implementation
        /// <summary>
        /// Explicit interface members forward to the control's own members, so code that holds only
        /// an IDrawingControl can still reach the size, screen mapping and invalidation.
        /// </summary>
        int IDrawingControl.Width { get { return Width; } }
        int IDrawingControl.Height{ get { return Height; } }
        Point IDrawingControl.PointToScreen(Point apt) { return PointToScreen(apt); }
        void IDrawingControl.Invalidate() { Invalidate(); }
        #endregion

        #region Properties
        /// <summary>
        /// Moves only the rectangle's X/Y corner: the corner goes to physical coordinates under the
        /// old offset and back to world coordinates under the new one. Width and height are copied
        /// unchanged, so the rectangle keeps its size and only shifts.
        /// </summary>
        private GeometryRectangle UpdateRectangleToNewDrawingOffset(GeometryRectangle rectangle, IDrawing drawing, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
        {
            // With no drawing there is nothing to convert against, so the rectangle comes back
            // unchanged.
            if (null == drawing)
            {
                return rectangle;
            }

            // Update the view rectangle to the new drawing offset
            GeometryPoint tempGeometryPoint = drawing.ConvertWorldToPhysicalCoordinate(
                        new GeometryPoint(rectangle.X, rectangle.Y),
                        oldDrawingOffset);
            // Order matters here: the physical point must come from the old offset before the new
            // offset is applied, otherwise the rectangle is not moved.
            tempGeometryPoint = drawing.ConvertPhysicalToWorldCoordinate(tempGeometryPoint, newDrawingOffset);
            rectangle = new GeometryRectangle(tempGeometryPoint.X,
                        tempGeometryPoint.Y,
                        rectangle.Width,
                        rectangle.Height );

            return rectangle;
        }

        private DeviceBase GLDevice
        {
            get { return m_device; }
            set { m_device = value; }
        }

        private IDrawingInteraction CurrentInteraction
        {
            get { return m_drawingInteraction; }
        }

        /// <summary>
        /// Null when no tool manager exists, so callers must check for null before using the tool.
        /// </summary>
        private IDrawingTool CurrentTool
        {
            get
            {
                if (null == DrawingToolManager) { return null; }
                return DrawingToolManager.CurrentTool;
            }
        }

        /// <summary>
        /// Created on first read, so this property never returns null and callers need no null
        /// check before adding to it.
        /// </summary>
        private IList InteractionRestoreList
        {
            get
            {
                if (null == m_interactionRestoreList)
                { m_interactionRestoreList = new ArrayList(); }
                return m_interactionRestoreList;
            }
        }

        /// <summary>
        /// Reads the last entry as the top of a stack without removing it; an empty list gives
        /// null.
        /// </summary>
        private IDrawingInteraction InteractionToRestore
        {
            get
            {
                if (0 == InteractionRestoreList.Count) { return null; }
                return (IDrawingInteraction)InteractionRestoreList[InteractionRestoreList.Count - 1];
            }
        }

        /// <summary>
        /// Falls back to the camera extents until a rectangle has been assigned (the field is
        /// nullable: a rectangle is a value, which is never null).
        /// </summary>
        private GeometryRectangle ViewRectangle
        {
            // Until a rectangle has been assigned, the getter reads GLDevice.Camera.Extents, so
            // the device must already exist at that point.
            get
            {
                if (null == m_viewRectangle)
                {
                    return GLDevice.Camera.Extents;
                }
                return m_viewRectangle.Value;
            }
            set
            {
                // Once a value is assigned, the getter stops following the camera; nothing in this
                // property sets it back to null.
                m_viewRectangle = value;
            }
        }

        private PrintDocument PrintDocument
        {
            get { return m_printDocument; }
        }

        private ArrayList ZoomList
        {
            get { return m_zoomList; }
        }

        private int CurrentZoomIndex
        {
            get { return m_currentZoomIndex; }
            set { m_currentZoomIndex = value; }
        }

        private bool BlockAddZoom
        {
            get { return m_blockAddZoom; }
            set { m_blockAddZoom = value; }
        }

        private bool BlockContextMenu
        {
            get { return m_blockContextMenu; }
            set { m_blockContextMenu = value; }
        }

        /// <summary>
        /// The changed event is raised only when the value really flips, so assigning the same
        /// value again raises nothing.
        /// </summary>
        private bool CanZoomPreviousInternal
        {
            get { return m_canZoomPrevious; }
            set
            {
                if (m_canZoomPrevious != value)
                {
                    m_canZoomPrevious = value;
                    OnCanZoomPreviousChanged(new CanZoomChangedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Same rule as CanZoomPreviousInternal: OnCanZoomNextChanged fires only on a real change
        /// of value.
        /// </summary>
        private bool CanZoomNextInternal
        {
            get { return m_canZoomNext; }
            set
            {
                if (m_canZoomNext != value)
                {
                    m_canZoomNext = value;
                    OnCanZoomNextChanged(new CanZoomChangedEventArgs(value));
                }
            }
        }

        private bool Panning
        {
            get { return m_panning; }
            set { m_panning = value; }
        }

        /// <summary>
        /// Builds the drawing's font info only when the drawing has none or has a NullFontInfo;
        /// once built, later reads return the stored object. Returns null when there is no drawing.
        /// </summary>
        private IFontInfo FontInfo
        {
            get
            {
                if (null == this.Drawing) { return null; }
                if (null == this.Drawing.FontInfo
                    || this.Drawing.FontInfo is NullFontInfo)
                {
                    // An empty family name is replaced by the generic sans-serif name and written
                    // back to the model, so later calls and other readers of the model see the
                    // stored name.
                    if (DrawingControlModel.GraphicalEditorFontFamilyName.Length ==0)
                    {
                        DrawingControlModel.GraphicalEditorFontFamilyName = FontFamily.GenericSansSerif.Name;
                    }

                    // Size and style come from the model; the integer style is cast straight to
                    // FontStyle, so its bit values must match that enum.
                    Font font = new Font(DrawingControlModel.GraphicalEditorFontFamilyName,
                                         DrawingControlModel.GraphicalEditorFontSize,
                                         (FontStyle)DrawingControlModel.GraphicalEditorFontStyle);

                    // The GDI device's HDC would keep its Graphics busy while it is held; its font info measures the text.
                    this.Drawing.Hdc = GLDevice is GLDevice ? GLDevice.GetHDC() : IntPtr.Zero;
                    // The model is handed to the drawing as its text options source before the
                    // font info is created, together with the handle set just above.
                    this.Drawing.TextOptionsQuery = DrawingControlModel;
                    // Uses an outline font info when the device has an outline font manager and a
                    // GDI font info otherwise; storing it on the drawing is what lets later reads
                    // skip this branch.
                    this.Drawing.FontInfo = GLDevice.OutlineFontManager != null ? CreateAndInitializeFontInfo(font) : CreateGDIFontInfo(font);
                }
                return this.Drawing.FontInfo;
            }
        }

        private GeometryPoint DeviceToWorldRatio
        {
            get { return m_deviceToWorldRatio; }
            set { m_deviceToWorldRatio = value; }
        }

        private bool ValidDeviceToWorldRatio
        {
            get { return m_validDeviceToWorldRatio; }
            set { m_validDeviceToWorldRatio = value; }
        }

        private GeometryPoint PanOffset
        {
            get { return m_panOffset; }
            set { m_panOffset = value; }
        }

        /// <summary>
        /// Reference cast: a model of another type throws InvalidCastException, while a null model
        /// comes back as null.
        /// </summary>
        private GLDrawingControlModelBase DrawingControlModel
        {
            get { return (GLDrawingControlModelBase)UserControlModel; }
        }

        private bool UpdateBackgroundLayers
        {
            get { return m_updateBackgroundLayers; }
            set { m_updateBackgroundLayers = value; }
        }

        private bool HandleBackgroundLayerException
        {
            get { return m_boolHandleBackgroundLayerException; }
            set { m_boolHandleBackgroundLayerException = value; }
        }

        private int SuspendCount
        {
            get { return m_suspendCount; }
            set { m_suspendCount = value; }
        }

        /// <summary>
        /// Any positive suspend count blocks drawing; zero or a negative count does not.
        /// </summary>
        private bool BlockDrawing
        {
            get { return 0 < SuspendCount; }
        }

        private bool RedrawWaiting
        {
            get { return m_redrawWaiting; }
            set { m_redrawWaiting = value; }
        }

        private bool BlockClear
        {
            get { return m_blockClear; }
            set { m_blockClear = value; }
        }

        private GeometryRectangle ExtentsBeforeLastFit
        {
            get { return m_extentsBeforeLastFit; }
            set { m_extentsBeforeLastFit = value; }
        }

        private Stack InteractionStack
        {
            get { return m_interactionStack; }
        }
        private GeometryPoint CurrentViewWindowDecorationLowerLeft
        {
            get { return m_currentViewWindowDecorationLowerLeft; }
            set { m_currentViewWindowDecorationLowerLeft = value; }
        }

        private GeometryPoint CurrentViewWindowDecorationUpperRight
        {
            get { return m_currentViewWindowDecorationUpperRight; }
            set { m_currentViewWindowDecorationUpperRight = value; }
        }

        private VirtualMapDrawingCacheManager VirtualMapDrawingCacheManager
        {
            get { return m_virtualMapDrawingCacheManager; }
        }

        private Form ParentForm { get; set; }

        private bool UseBingMapsDefinitionDataForSelection
        {
            get { return m_useBingMapsDefinitionDataForSelection; }
            set { m_useBingMapsDefinitionDataForSelection = value; }
        }

        private IBackgroundLayerBingMapsDefinitionData BingMapsDefinitionDataForSelection
        {
            get { return m_bingMapsDefinitionDataForSelection; }
            set { m_bingMapsDefinitionDataForSelection = value; }
        }
        #endregion // Properties

        #region Methods

        /// <summary>
        /// Draws eight strokes, two at each corner of the given box. Horizontal strokes run from
        /// each side toward the opposite side. Vertical strokes go from top by minus length and
        /// from bottom by plus length, so whether they point inward or outward depends on which way
        /// y grows in the current transform.
        /// </summary>
        private void DrawCutLines(Graphics graphics,
                                  float left,
                                  float right,
                                  float bottom,
                                  float top,
                                  float length,
                                  Pen pen)
        {
            graphics.DrawLine(pen, left, top, left + length, top);
            graphics.DrawLine(pen, left, top, left, top - length);
            graphics.DrawLine(pen, left, bottom, left + length, bottom);
            graphics.DrawLine(pen, left, bottom, left, bottom + length);
            graphics.DrawLine(pen, right, top, right - length, top);
            graphics.DrawLine(pen, right, top, right, top - length);
            graphics.DrawLine(pen, right, bottom, right - length, bottom);
            graphics.DrawLine(pen, right, bottom, right, bottom + length);
        }

        /// <summary>
        /// The first expression simplifies to baseWidthInInches times multiplier; for example, 0.01
        /// and 2 give 0.02 page units. That width is mapped from page space into world space, and
        /// only the X difference is used, then divided by PageScale. A world transform that doubles
        /// scale therefore halves the result.
        /// </summary>
        private float GetPenWidth(Graphics graphics,
                                  float baseWidthInInches,
                                  float multiplier)
        {
            float penWidth = 1f / (1f / baseWidthInInches / multiplier);

            PointF[] points = new PointF[] {PointF.Empty, new PointF(penWidth, penWidth)};
            graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Page, points);
            return Math.Abs(points[1].X - points[0].X) / graphics.PageScale;
        }

        /// <summary>
        /// Linear search that returns the first loaded image layer whose ImageID matches, or null.
        /// Every element is cast to BackgroundLayerFileDefinitionData, so an element of any other
        /// type throws.
        /// </summary>
        private BackgroundLayerFileDefinitionData GetImageBackgroundLayerDefinition(uint imageId)
        {
            BackgroundLayerDefinitionManager layerDefinitionManager = GraphicalProject.BackgroundLayerManager;
            IList layers = layerDefinitionManager.Elements();
            for (int i = 0; i < layers.Count; ++i)
            {
                BackgroundLayerFileDefinitionData layer = (BackgroundLayerFileDefinitionData)layers[i];
                // if match, return it
                if ((BackgroundLayerType.Image == layer.BackgroundLayerType) &&
                    layer.BackgroundLoaded && (imageId == layer.ImageID))
                {
                    return layer;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns image ID to bitmap for image layers that are loaded, visible, active and have a
        /// valid path. Through the out list it also reports only the bitmaps that this call had to
        /// load, so a caller can release those without touching bitmaps that were already resident.
        /// </summary>
        private IDictionary GetIdToActiveBackgroundImagesMap(out IList bitmapsThatWereLoaded)
        {
            bitmapsThatWereLoaded = new ArrayList();
            IDictionary idToBitmapMap = new Hashtable();
            BackgroundLayerDefinitionManager layerDefinitionManager = GraphicalProject.BackgroundLayerManager;

            IList layers = layerDefinitionManager.Elements();
            for (int nLayerIndex = 0; nLayerIndex < layers.Count; nLayerIndex++)
            {
                BackgroundLayerFileDefinitionData layer = (BackgroundLayerFileDefinitionData)layers[nLayerIndex];
                if (!layer.BackgroundLoaded || !layer.Visible || !layer.Active || !layer.IsFilePathValid) { continue; }

                if (BackgroundLayerType.Image == layer.BackgroundLayerType)
                {
                    uint imageID = layer.ImageID;
                    // Direct cast: a layer image that is not an IBitmapFromFile throws
                    // InvalidCastException here.
                    IBitmapFromFile bitmap = (IBitmapFromFile)layer.Image;
                    // An image ID of zero or a missing bitmap leaves the layer out of the map.
                    if (0 < imageID && bitmap != null)
                    {
                        // Load this bitmap if it is needed
                        // ...and if not yet loaded
                        bool bitmapLoaded = true;
                        // A bitmap that is already loaded is not reloaded; bitmapLoaded stays
                        // true, so it still enters the map below.
                        if (!bitmap.BitmapLoaded && layer.IsFilePathValid)
                        {
                            // Do we have resolutions?
                            if (null != layer.ImageResolutions && 1 < layer.ImageResolutions.Length
                                && 0 <= layer.CurrentResolution && layer.CurrentResolution < layer.ImageResolutions.Length)
                            {
                                ImageSize desiredDimensions = layer.ImageResolutions[layer.CurrentResolution];
                                bitmapLoaded = bitmap.LoadFromFileForTiling32(layer.Filename,desiredDimensions.Width, desiredDimensions.Height);
                            }
                            // No resolutions available, just load the whole file (as is)
                            else
                            {
                                bitmapLoaded = bitmap.LoadFromFileForTiling32(layer.Filename);
                            }
                            // Only bitmaps loaded by this call are recorded, so a later unload
                            // does not release images that other code loaded.
                            if (bitmapLoaded)
                            {
                                bitmapsThatWereLoaded.Add(bitmap);
                            }
                        }
                        // A failed load keeps the layer out of the map, so no tile is made from an
                        // empty bitmap.
                        if (bitmapLoaded)
                        {
                            // The indexer overwrites, so if two layers share an image ID the later
                            // layer's bitmap wins.
                            idToBitmapMap[imageID] = bitmap;
                        }
                    }
                }
            }
            return idToBitmapMap;
        }

        /// <summary>
        /// Each item is cast to IBitmap by the foreach loop. The list is cleared after unloading,
        /// so passing the same list again unloads nothing twice.
        /// </summary>
        private void UnloadBitmaps(IList bitmaps)
        {
            foreach (IBitmap bitmap in bitmaps)
            {
                bitmap.Unload();
            }
            bitmaps.Clear();
        }

        /// <summary>
        /// The view window is given as left, bottom, width and height in world coordinates. For
        /// each mapped image, the method finds its layer, works out the image's world extents from
        /// the layer's control points, cuts away the part outside the window, and passes the
        /// remaining pixel and world rectangles to the helper.
        /// </summary>
        private void LoadRasterFileDrawingHelper(ITiledRasterFileDrawingHelper tiledRasterFileDrawingHelper,
                                                 IDictionary idToBitmapMap,
                                                 double left,
                                                 double bottom,
                                                 double width,
                                                 double height)
        {
            // A missing helper or map means there is nothing to draw into or nothing to draw, so
            // the method returns without any work.
            if (null == tiledRasterFileDrawingHelper || null == idToBitmapMap) { return; }

            double viewWindowRight = left + width;
            double viewWindowTop = bottom + height;

            // Process each of the bitmaps in the collection of bitmaps
            IDictionaryEnumerator bitmapsEnumerator = idToBitmapMap.GetEnumerator();
            while (bitmapsEnumerator.MoveNext())
            {
                uint imageID = (uint)bitmapsEnumerator.Key;
                IBitmap bitmap = bitmapsEnumerator.Value as IBitmap;
                if (null == bitmap) { continue; }

                BackgroundLayerFileDefinitionData layer = GetImageBackgroundLayerDefinition(imageID);
                // A bitmap whose image ID no longer matches a loaded image layer is skipped.
                if (null == layer) { continue; }
                IList imageMapList = layer.BackgroundLayerImageManager.Elements();
                // The extents below read indexes 0 to 3, so a layer needs at least four map
                // points; with fewer, indexing throws.
                int nUsefulConnectionPoints = imageMapList.Count;
                GeometryPoint[] worldSpaceCoordinates = new GeometryPoint[nUsefulConnectionPoints];
                GeometryPoint[] bitmapSpaceCoordinates = new GeometryPoint[nUsefulConnectionPoints];
                for (int i = 0; i < nUsefulConnectionPoints; ++i)
                {
                    ImagePointMap imagePointMap = (ImagePointMap)imageMapList[i];
                    worldSpaceCoordinates[i] = new GeometryPoint(imagePointMap.WorldX, imagePointMap.WorldY);
                    bitmapSpaceCoordinates[i] = new GeometryPoint(imagePointMap.ImageX, imagePointMap.ImageY);
                }
                // Transform the project physical coordinates into world coordinates
                worldSpaceCoordinates = this.Drawing.ConvertPhysicalToWorldCoordinates(worldSpaceCoordinates);

                // Extents of the image in world coordinates
                double leftWorldX = Math.Min(worldSpaceCoordinates[0].X, worldSpaceCoordinates[1].X);
                // The Min/Max pairs assume points 0 to 3 are bottom-left, top-left, top-right and
                // bottom-right in that order.
                double rightWorldX = Math.Max(worldSpaceCoordinates[2].X, worldSpaceCoordinates[3].X);
                double bottomWorldY = Math.Min(worldSpaceCoordinates[0].Y, worldSpaceCoordinates[3].Y);
                double topWorldY = Math.Max(worldSpaceCoordinates[1].Y, worldSpaceCoordinates[2].Y);
                double worldImageWidth = rightWorldX - leftWorldX;
                double worldImageHeight = topWorldY - bottomWorldY;

                double leftBitmapX = 0.0;
                double bottomBitmapY = 0.0;
                double bitmapWidth = bitmap.Width;
                double bitmapHeight = bitmap.Height;

                // Strict comparisons mean an image that only touches the window edge still counts
                // as intersecting.
                bool imageIntersects = !(rightWorldX < left || leftWorldX > viewWindowRight
                                         || topWorldY < bottom || bottomWorldY > viewWindowTop);

                if (imageIntersects)
                {
                    // Calculations for tiling
                    double leftCutAmount = 0.0;
                    // Each cut amount is the fraction of the image outside the window on that
                    // side. For example, an image spanning x 0 to 100 in a window from 25 to 75
                    // gives 0.25 on the left and 0.25 on the right.
                    if (leftWorldX < left)
                    {
                        leftCutAmount = (left - leftWorldX) / worldImageWidth;
                    }

                    double rightCutAmount = 0.0;
                    if (rightWorldX > viewWindowRight)
                    {
                        rightCutAmount = (rightWorldX - viewWindowRight) / worldImageWidth;
                    }

                    double bottomCutAmount = 0.0;
                    if (bottomWorldY < bottom)
                    {
                        bottomCutAmount = (bottom - bottomWorldY) / worldImageHeight;
                    }

                    double topCutAmount = 0.0;
                    if (topWorldY > viewWindowTop)
                    {
                        topCutAmount = (topWorldY - viewWindowTop) / worldImageHeight;
                    }

                    // Pixel dimensions of tile we will draw
                    int pixelSourceLeft = (int)Math.Floor(leftCutAmount * bitmapWidth + leftBitmapX);
                    int pixelSourceBottom = (int)Math.Floor(bottomCutAmount * bitmapHeight + bottomBitmapY);
                    int pixelWidth = (int)Math.Ceiling((1.0 - (leftCutAmount + rightCutAmount)) * bitmapWidth);
                    int pixelHeight = (int)Math.Ceiling((1.0 - (bottomCutAmount + topCutAmount)) * bitmapHeight);

                    // Skips the tile when its starting pixel lies outside the bitmap, which keeps
                    // the clamping below from producing a negative size.
                    if (pixelSourceLeft >= 0 && pixelSourceLeft < bitmap.Width
                        && pixelSourceBottom >= 0 && pixelSourceBottom < bitmap.Height)
                    {
                        // Since the last pixel was truncated
                        // The width and height must be increased or decreased to take up the rest of the hole
                        if (pixelSourceLeft + pixelWidth > bitmap.Width) { pixelWidth = bitmap.Width - pixelSourceLeft; }
                        if (pixelSourceBottom + pixelHeight > bitmap.Height) { pixelHeight = bitmap.Height - pixelSourceBottom; }

                        // The layer's Transparency value is passed as the alpha without any
                        // change.
                        double bitmapAlpha = layer.Transparency;
                        // 4 coordinates for tile
                        GeometryPoint[] bitmapPortion = new GeometryPoint[4];
                        // 4 coordinate for world
                        GeometryPoint[] worldPortion = new GeometryPoint[4];

                        // Calculated tile world portion
                        double worldPortionLeft = leftCutAmount * worldImageWidth + leftWorldX;
                        double worldPortionBottom = bottomCutAmount * worldImageHeight + bottomWorldY;
                        double worldPortionWidth = (1.0 - (leftCutAmount + rightCutAmount)) * worldImageWidth;
                        double worldPortionHeight = (1.0 - (bottomCutAmount + topCutAmount)) * worldImageHeight;
                        // World corners are listed bottom-left, top-left, top-right, bottom-right,
                        // the same order the control points are read in above.
                        worldPortion[0] = new GeometryPoint(worldPortionLeft, worldPortionBottom);
                        worldPortion[1] = new GeometryPoint(worldPortionLeft, worldPortionBottom + worldPortionHeight);
                        worldPortion[2] = new GeometryPoint(worldPortionLeft + worldPortionWidth,
                                                                worldPortionBottom + worldPortionHeight);
                        worldPortion[3] = new GeometryPoint(worldPortionLeft + worldPortionWidth, worldPortionBottom);
                        // Pixel corners are inclusive, so the last index is the start plus the
                        // count minus one. A left of 100 with a width of 200 covers pixels 100 to
                        // 299.
                        bitmapPortion[0] = new GeometryPoint(pixelSourceLeft, pixelSourceBottom);
                        bitmapPortion[1] = new GeometryPoint(pixelSourceLeft, pixelSourceBottom + (pixelHeight - 1));
                        bitmapPortion[2] = new GeometryPoint(pixelSourceLeft + (pixelWidth - 1),
                                                                 pixelSourceBottom + (pixelHeight - 1));
                        bitmapPortion[3] = new GeometryPoint(pixelSourceLeft + (pixelWidth - 1), pixelSourceBottom);
                        tiledRasterFileDrawingHelper.GenerateDrawingFromBitmapTile(imageID, bitmap, bitmapAlpha,
                                                                                   bitmapPortion, worldPortion,
                                                                                   pixelSourceLeft, pixelSourceBottom,
                                                                                   pixelWidth, pixelHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches map tiles for the window from the Bing Maps background, adds them to the cache,
        /// and passes each tile that intersects the window to the helper. It returns early when
        /// there is no helper or when the definition is missing or hidden.
        /// </summary>
        private void LoadVirtualMapsDrawingHelper(ITiledRasterFileDrawingHelper tiledRasterFileDrawingHelper,
                         double left,
                         double bottom,
                         double width,
                         double height)
        {
            if (null == tiledRasterFileDrawingHelper) { return; }

            // Early exit if any of these conditions are true
            if (null == GraphicalProject.BingMapsBackgroundDefinition ||
                !GraphicalProject.BingMapsBackgroundDefinition.Visible) { return; }

            IVirtualMaps virtualMaps = GraphicalProject.BingMapsBackgroundDefinition.VirtualMaps;
            Size screenSize = new Size(this.Width, this.Height);
            // Stores the window with its top as Y and a negative height. For example, left 0,
            // bottom 10, width 100 and height 50 give (0, 60, 100, -50). Storing it also stops
            // ViewRectangle from falling back to the camera.
            this.ViewRectangle = new GeometryRectangle(left, bottom + height, width, -height);
            virtualMaps.QueryForTiles(this.ViewRectangle,
                                      screenSize,
                                      Drawing.DrawingOffset);

            // Block draw
            this.SuspendDrawing();

            IDictionary<IVirtualTileInformation, IVirtualTile> virtualMapTiles;
            try
            {
                virtualMaps.RequestForTilesSynchronous();

                virtualMapTiles = virtualMaps.GetAvailableTiles();
            }
            finally
            {
                this.ResumeDrawing();
            }

            // Every returned tile is added to the cache, and its key is collected, so the cache
            // can then supply an image ID and bitmap for each tile.
            IList<IVirtualTileInformation> tileInformation = new List<IVirtualTileInformation>(virtualMapTiles.Count);
            // Add tiles to map
            foreach (KeyValuePair<IVirtualTileInformation, IVirtualTile> pair in virtualMapTiles)
            {
                VirtualMapDrawingCacheManager.AddTileToCache(pair.Key, pair.Value);
                tileInformation.Add(pair.Key);
            }

            IDictionary<IVirtualTileInformation, KeyValuePair<uint, IBitmap>> imageIDToBitmap = VirtualMapDrawingCacheManager.GetImageIDToBitMap(tileInformation);

            double viewWindowRight = left + width;
            double viewWindowTop = bottom + height;

            // Process each of the bitmaps in the collection of bitmaps
            IEnumerator<KeyValuePair<IVirtualTileInformation, KeyValuePair<uint, IBitmap>>> bitmapsEnumerator =
                 imageIDToBitmap.GetEnumerator();
            while (bitmapsEnumerator.MoveNext())
            {
                IVirtualTileInformation tileInfo = bitmapsEnumerator.Current.Key;
                uint imageId = bitmapsEnumerator.Current.Value.Key;
                IBitmap bitmap = bitmapsEnumerator.Current.Value.Value;
                if (null == bitmap) { continue; }

                // TileVertices give the extents tested against the window. In the call below,
                // ImageVertices take the argument position that the raster path fills with bitmap
                // corners, and TileVertices take the world-corner position.
                GeometryPoint[] bitmapSpaceCoordinates = tileInfo.TileVertices;
                GeometryPoint[] worldSpaceCoordinates = tileInfo.ImageVertices;

                // Extents of the tile
                double leftWorldX = Math.Min(bitmapSpaceCoordinates[0].X, bitmapSpaceCoordinates[1].X);
                double rightWorldX = Math.Max(bitmapSpaceCoordinates[2].X, bitmapSpaceCoordinates[3].X);
                double bottomWorldY = Math.Min(bitmapSpaceCoordinates[0].Y, bitmapSpaceCoordinates[3].Y);
                double topWorldY = Math.Max(bitmapSpaceCoordinates[1].Y, bitmapSpaceCoordinates[2].Y);

                bool imageIntersects = !(rightWorldX < left
                                         || leftWorldX > viewWindowRight
                                         || topWorldY < bottom
                                         || bottomWorldY > viewWindowTop);

                if (!imageIntersects) { continue; }

                // Alpha is fixed at 0. The pixel origin is taken from the first image vertex,
                // truncated to int, and the full bitmap size is used, so no clipping happens here.
                tiledRasterFileDrawingHelper.GenerateDrawingFromBitmapTile(imageId, bitmap,
                                                      0,
                                                      worldSpaceCoordinates,
                                                      bitmapSpaceCoordinates,
                                                      (int)worldSpaceCoordinates[0].X,
                                                      (int)worldSpaceCoordinates[0].Y,
                                                      bitmap.Width, bitmap.Height);
            }
        }

        /// <summary>
        /// Null is allowed; otherwise every bitmap drawing the helper holds is deleted.
        /// </summary>
        private void UnloadRasterFileDrawingHelper(ITiledRasterFileDrawingHelper tiledRasterFileDrawingHelper)
        {
            if (null != tiledRasterFileDrawingHelper)
            {
                tiledRasterFileDrawingHelper.DeleteAllBitmapDrawings();
            }
        }

        /// <summary>
        /// Arc and circle vector layers match one fixed entity type and ignore datasetIndex. DXF
        /// and the CAD product layers compare the entity type of the data set at datasetIndex,
        /// which is cast to ICADFileDataSet. Ellipse and image layers throw
        /// InvalidEnumArgumentException, and any other type throws InvalidOperationException.
        /// </summary>
        private bool AreLayerTypeAndEntityTypeMatching(CADEntityType entityType,
                                                       BackgroundLayerFileDefinitionData layer,
                                                       int datasetIndex)
        {
            switch (layer.BackgroundLayerType)
            {
                case BackgroundLayerType.VectorArc: return entityType == CADEntityType.Arc;
                case BackgroundLayerType.VectorCircle: return entityType == CADEntityType.Circle;
                case BackgroundLayerType.DXF:
                case BackgroundLayerType.SewerCAD:
                case BackgroundLayerType.WaterCAD:
                case BackgroundLayerType.StormCAD: return ((ICADFileDataSet)layer.DataSets[datasetIndex]).EntityType == entityType;
                case BackgroundLayerType.VectorEllipse:
                case BackgroundLayerType.Image: throw new InvalidEnumArgumentException(string.Format("Method not intended to handle BackgroundLayerType '{0}' ", layer.BackgroundLayerType));
                default: throw new InvalidOperationException(string.Format("BackgroundLayerType '{0}' not handled", layer.BackgroundLayerType));
            }
        }
        #endregion // Methods
    }
}
