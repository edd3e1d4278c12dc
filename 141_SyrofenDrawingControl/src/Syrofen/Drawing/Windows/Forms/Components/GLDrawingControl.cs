/*
 * A Windows Forms user control that draws a graphical project through an OpenGL device and lets
 * the user pick elements and move the view. SelectOnLayer hit-tests one layer's unmanaged shape
 * and annotation buffers at a pixel position and returns matching element IDs. The zoom methods
 * (window, extents, selection, layer, center) all end in ZoomInWindow or a camera ZoomExtents call
 * and record results in a zoom history that ZoomPrevious and ZoomNext replay. Every camera change
 * first clears ValidDeviceToWorldRatio, and code that needs the ratio recalculates it lazily.
 * AcquireResourceContext is called before GL device work, and multi-step zooms are bracketed by
 * SuspendDrawing and ResumeDrawing in try/finally.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Tools;
using Syrofen.Support.Support;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsLibrary.OpenGL;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Control.Forms;

using System.Runtime.InteropServices;

namespace Syrofen.Drawing.Windows.Forms.Components
{
    public partial class GLDrawingControl : SyrofenUserControl, IGLDrawingControl, IDrawingControl,
        IPrintPreview, IPrint, IMetafile, IBitmap, IDXFExportable
    {
        /// <summary>
        /// Win32 multimedia timer import; it returns milliseconds since Windows started as a 32-bit
        /// value, so it wraps after about 49.7 days.
        /// </summary>
        [DllImport("winmm.dll")]
        static extern uint timeGetTime();

        #region Fields

        /// <summary>
        /// Designer component container; it is disposed in Dispose when it was created.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private DeviceBase m_device = null;
        /// <summary>
        /// The interaction that currently receives input. PushInteraction replaces it, and
        /// PopInteraction either restores it from InteractionStack or sets it to null.
        /// </summary>
        private IDrawingInteraction m_drawingInteraction = null;
        private System.Collections.ArrayList m_coordinateList = new ArrayList();
        private DrawingToolManager m_drawingToolManager = null;
        private IGraphicalProject m_project = null;
        private Syrofen.Support.Support.GeometryRectangle? m_viewRectangle;
        private PrintDocument m_printDocument = null;
        private bool m_blockContextMenu = false;

        private bool m_selectionRectangleVisible = false;
        private Syrofen.Support.Support.GeometryRectangle m_selectionRectangle;
        private bool m_forceDashedStyleSelectionRectangle = false;
        private Syrofen.Support.Support.GeometryPoint m_selectionOffset;
        private Syrofen.Support.Support.GeometryPoint m_lastMousePoint;
        /// <summary>
        /// Zoom history that ZoomPrevious and ZoomNext read through ZoomList and CurrentZoomIndex;
        /// valid indices run from 0 (oldest) to Count - 1.
        /// </summary>
        private ArrayList m_zoomList = null;
        private int m_currentZoomIndex = 0;
        /// <summary>
        /// Raised around nested ZoomInWindow calls in ZoomOutWindow, ZoomPrevious and ZoomNext,
        /// each of which would otherwise call AddZoom for a view that is intermediate or already in
        /// the history.
        /// </summary>
        private bool m_blockAddZoom = false;
        private bool m_canZoomPrevious = false;
        private bool m_canZoomNext = false;
        private bool m_panning = false;

        private Syrofen.Support.Support.GeometryPoint[][] m_temporaryPolylinePoints = null;
        
        /// <summary>
        /// Cached device-to-world scale. Camera changes clear the validity flag below, and
        /// SelectOnLayer and GetCurrentZoom call CalculateDeviceToWorldRatio before they read the
        /// scale when the flag is false.
        /// </summary>
        private Syrofen.Support.Support.GeometryPoint m_deviceToWorldRatio;
        private bool m_validDeviceToWorldRatio = false;
        private Syrofen.Support.Support.GeometryPoint m_panOffset;

        private bool m_bypassSelectionRectangle = false;

        private int m_suspendCount = 0;
        private bool m_redrawWaiting = false;
        private bool m_blockSelectionDrawing = false;
        private Syrofen.Support.Support.GeometryRectangle m_extentsBeforeLastFit = Syrofen.Support.Support.GeometryRectangle.Empty;

        /// <summary>
        /// Interactions saved by PushInteraction when makeCurrentInteractionRestorable is set. An
        /// entry can be null when no interaction was active at the time of the push.
        /// </summary>
        private Stack m_interactionStack = new Stack();
        /// <summary>
        /// When true, SelectOnLayer and SelectOnLayerForAnnotationLine pass a zero pointer in place
        /// of the offset or shape-record array.
        /// </summary>
        private bool m_ignoreActiveTopology = false;

        ///Fields for bounding rectangle of a current view window.
        private bool m_drawCurrentViewWindowDecoration = false;
        private Syrofen.Support.Support.GeometryPoint m_currentViewWindowDecorationLowerLeft = Syrofen.Support.Support.GeometryPoint.Empty;
        private Syrofen.Support.Support.GeometryPoint m_currentViewWindowDecorationUpperRight = Syrofen.Support.Support.GeometryPoint.Empty;

        private ProcessAnimationForm m_feedbackForm = null;
        private bool m_feedbackFormDisplayed = false;
        private Syrofen.Support.Support.HmCodeTimer m_feedbackFormOpenTime = new Syrofen.Support.Support.HmCodeTimer();
        private IList m_interactionRestoreList = null;
        private int m_drawingControlId;

        private bool m_blockClear = false;
        private bool m_boolHandleBackgroundLayerException = true;
        private bool m_updateBackgroundLayers;

        private int SCALED_PRINT_PAGE_TRESHOLD = 1000;

                private double m_maxCharWidth;
        private double m_maxCharHeight;

        private const double PAN_INCR_PER_DETENT = 0.00083;
        /// <summary>
        /// Used only for GIS-style annotation offsets in SelectOnLayerForAnnotationLine, where an
        /// offset is multiplied by 2.8 before it is converted from device to world distance.
        /// </summary>
        private const double PIXELS_PER_FOOT_AT_100_PERCENT = 2.8;
        private const int SHP_POINT_SYMBOL_WIDTH = 10;
        private const int SHP_POINT_SYMBOL_HEIGHT = 10;
        /// <summary>
        /// Fallback view used by the zoom methods through ZoomCenter whenever the extents they
        /// compute come back empty.
        /// </summary>
        private const double STARTING_CENTER_X = 0;
        private const double STARTING_CENTER_Y = 0;
        private const double STARTING_ZOOM = 1;
        private const double COLOR_CODING_LEGEND_PADDING = 10;

        /// <summary>
        /// 0.0104166… is 1/96 inch and 0.1875 is 3/16 inch.
        /// </summary>
        private const float CUT_LINE_PEN_WIDTH_IN_INCHES = 0.010416666666666666666666666666667F;
        private const float CUT_LINE_LENGTH_IN_INCHES = 0.1875F;


                #region Bing Maps Selection
                
        private bool m_useBingMapsDefinitionDataForSelection = false;
        private IBackgroundLayerBingMapsDefinitionData m_bingMapsDefinitionDataForSelection = null;

        #endregion

        #region VirtualMapDrawingCacheManager

        private VirtualMapDrawingCacheManager m_virtualMapDrawingCacheManager;

        #endregion
        #region Font Routines

        /// <summary>
        /// These values mirror the Win32 GDI font-creation constants: normal weight, default
        /// charset, TrueType-only output precision, and default clipping, quality, pitch and
        /// family.
        /// </summary>
        private const int FW_NORMAL = 400;
        private const int DEFAULT_CHARSET = 1;
        private const int OUT_TT_ONLY_PRECIS = 7;
        private const int CLIP_DEFAULT_PRECIS = 0;
        private const int DEFAULT_QUALITY = 0;
        private const int DEFAULT_PITCH = 0;
        private const int FF_DONTCARE = 0;

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Outside design mode this constructor sets nothing up. Runtime code has to call
        /// InitializeGLControl, or use the Form overload, before the control handles input or
        /// drawing.
        /// </summary>
        public GLDrawingControl()
        {
            // This call is required by the Windows.Forms Designer.
            if( this.DesignMode ) InitializeComponent();
        }

        /// <param name="parentForm"></param>
        public GLDrawingControl(Form parentForm)
        {
            // All runtime setup goes through InitializeGLControl.
            InitializeGLControl( parentForm );
        }

        /// <summary>
        /// The order matters. The parent form is set first, then the designer wiring attaches the
        /// handlers, then the wheel handler, then InitializeFields and the cache manager. Each call
        /// attaches the event handlers again, so calling this a second time would make every
        /// handler run twice.
        /// </summary>
        public void InitializeGLControl(Form parentForm)
        {
            this.ParentForm = parentForm;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // MouseWheel does not appear in the designer's event list, so it is attached here and
            // not in InitializeComponent.
            this.MouseWheel += new MouseEventHandler(GLDrawingControl_MouseWheel);


            // init fields.
            InitializeFields();

            //Initialize VirtualMap Drawing Cache Manager
            InitializeVirtualMapDrawingCacheManager();
        }

        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            // Managed cleanup runs only when called from Dispose(); base.Dispose runs in both
            // cases.
            if( disposing )
            {
                // Event handlers are detached first, so no handler runs while the project and
                // drawing are being torn down.
                DisposeEventsInternal();

                // The project's drawing is disposed only when a project is set, and then only if
                // it has a drawing.
                if (m_project != null)
                {
                    if (this.GraphicalProject.Drawing != null)
                        this.GraphicalProject.Drawing.Dispose();
                }

                // The project reference is cleared after its drawing is disposed.
                this.GraphicalProject = null;

                if(components != null)
                {
                    components.Dispose();
                }

                // FreeResources runs last, after the project and the designer components are
                // released.
                FreeResources();
            }
            base.Dispose( disposing );

        }

        /// <summary>
        /// Designer-generated wiring: it sets the white background and resources and attaches the
        /// load, mouse, resize and key handlers. The wheel handler is attached separately in
        /// InitializeGLControl.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GLDrawingControl));
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.White;
            this.Name = "GLDrawingControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.GLDrawingControl_Load);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GLDrawingControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GLDrawingControl_MouseDown);
            this.Resize += new System.EventHandler(this.GLDrawingControl_Resize);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GLDrawingControl_KeyPress);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GLDrawingControl_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GLDrawingControl_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion

        #region IDrawingControl Members

        /// <summary>
        /// Convenience overload that uses the layer's own selection buffer size for both width and
        /// height and always includes annotation. The cast truncates, so a buffer size of 4.7
        /// pixels becomes 4.
        /// </summary>
        public void SelectOnLayer( ILayerDefinition layerDefinition, int xInPixels, int yInPixels,
            out int[] domainElementIds, out System.Collections.IDictionary annotationIdToElementIdMap )
        {
            int pixelSelectionBufferSize = (int)layerDefinition.SelectionBufferSizeInPixels;
            SelectOnLayer( layerDefinition, xInPixels, yInPixels, 
                pixelSelectionBufferSize, pixelSelectionBufferSize, true,
                out domainElementIds, out annotationIdToElementIdMap );
        }

        public void SelectOnLayer( ILayerDefinition layerDefinition, int xInPixels, int yInPixels,
            int selectionBufferWidth, int selectionBufferHeight, bool includeAnnotation,
            out int[] domainElementIds, out System.Collections.IDictionary annotationIdToElementIdMap )
        {
            // Both outputs start empty and non-null, so the early return for a layer hidden at
            // this zoom still gives callers an empty array and an empty map.
            domainElementIds = new int[] { };
            annotationIdToElementIdMap = new Hashtable();

            AcquireResourceContext();

            // This return comes before LockView, so no UnlockView is needed on this path. After
            // LockView there is no return before the UnlockView at the end of the method.
            if( !( layerDefinition.IsVisibleAtZoom( GetCurrentZoom() ) ) ) return;

            // Defines the pick window of the given pixel size around the point and clips selection
            // to the control's client area.
            GLDevice.PrimitiveDrawing.SetSelectionBufferInPixels( selectionBufferWidth, selectionBufferHeight );
            GLDevice.PrimitiveDrawing.SetDeviceClippingRegion( this.ClientRectangle );

            if( !ValidDeviceToWorldRatio )
                CalculateDeviceToWorldRatio();
            GLDevice.PrimitiveDrawing.SetDeviceToWorldRatio( this.DeviceToWorldRatio.X, this.DeviceToWorldRatio.Y );

            GLDevice.PrimitiveDrawing.EnableClipping();
            GLDevice.PrimitiveDrawing.LockView();

            // Scale factors applied to the symbol size when hit-testing. Each branch below sets
            // both of them.
            double symbolXRatio = 1;
            double symbolYRatio = 1;
            bool isGISStyle = ( layerDefinition.SymbolStyle == SymbolStyle.GIS );
            double sizeMultiplier = GetSymbolSizeMultiplier( layerDefinition );

            int[] selectedIndices = null;

            // In GIS style the symbol keeps a fixed pixel size. Converting pixel (0,0) and the
            // symbol's pixel-size corner to world coordinates gives the symbol's current world
            // size. Example: a 10×10-pixel symbol where one pixel is 0.5 world units gives deltas
            // of 5; with a world symbol size of 2 the ratios are 2.5.
            if( isGISStyle )
            {
                Syrofen.Support.Support.GeometryPoint originPixels = new Syrofen.Support.Support.GeometryPoint( 0, 0 );
                double xInFeetAtOriginPixels, yInFeetAtOriginPixels;
                WindowToWorld( this.GLDevice, (int)originPixels.X, (int)originPixels.Y, out xInFeetAtOriginPixels, out yInFeetAtOriginPixels );

                double xInFeetAtSymbolPixels, yInFeetAtSymbolPixels;
                Syrofen.Support.Support.GeometryPoint symbolPixels = DrawingSymbolInfo.GetPixelSymbolSize( layerDefinition.Symbol );
                WindowToWorld( this.GLDevice, (int)symbolPixels.X, (int)symbolPixels.Y, out xInFeetAtSymbolPixels, out yInFeetAtSymbolPixels );

                // Math.Abs keeps the deltas positive even though window Y grows downward while
                // world Y may grow upward.
                double deltaX = Math.Abs( xInFeetAtSymbolPixels - xInFeetAtOriginPixels );
                double deltaY = Math.Abs( yInFeetAtSymbolPixels - yInFeetAtOriginPixels );

                Syrofen.Support.Support.GeometryPoint symbolWorld = DrawingSymbolInfo.GetWorldSymbolSize( layerDefinition.Symbol );
                GLDevice.PrimitiveDrawing.SetElementBaseSize( symbolWorld.X, symbolWorld.Y );

                symbolXRatio = deltaX / symbolWorld.X;
                symbolYRatio = deltaY / symbolWorld.Y;
            }
            else
            {
                // In non-GIS style the ratio is the layer's configured symbol size over the
                // symbol's base world size. For example, a SymbolWidth of 6 over a base width of 2
                // gives an X ratio of 3.
                Syrofen.Support.Support.GeometryPoint baseSize = DrawingSymbolInfo.GetWorldSymbolSize( layerDefinition.Symbol );
                GLDevice.PrimitiveDrawing.SetElementBaseSize( baseSize.X, baseSize.Y );
                symbolXRatio = layerDefinition.SymbolWidth / baseSize.X;
                symbolYRatio = layerDefinition.SymbolHeight / baseSize.Y;
            }

            // get shape info.   
            IntPtr globalPointArray, globalLineArray, globalStyleArray, offsetArray, fontSymbolArray, 
                globalStringDetailsArray, global24BitColorArray;
            // Returns the shape count and pointers into the layer's unmanaged drawing buffers.
            // With zero shapes, nothing but the view unlock below runs, and domainElementIds stays
            // empty.
            int numberOfShapes = layerDefinition.GetDrawingDataPointers(
                out globalPointArray, out globalStyleArray, out globalLineArray, out offsetArray,
                out fontSymbolArray, out globalStringDetailsArray, out global24BitColorArray );
            if( numberOfShapes > 0 )
            {
                if( this.IgnoreActiveTopology )
                {
                    // A zero pointer stands in for the offset array whenever topology is ignored.
                    offsetArray = new IntPtr( 0 );
                }

                // the foll. stmnt explicitly checks for a user-defined symbol.
                if( GLDevice.SymbologyManager.ElementSymbolExists( (int)layerDefinition.Symbol ) )
                {
                    GLDevice.PrimitiveDrawing.SelectElements( globalPointArray, numberOfShapes, offsetArray, fontSymbolArray,
                        sizeMultiplier * symbolXRatio , sizeMultiplier * symbolYRatio, xInPixels, yInPixels, out selectedIndices );
                }
                else if( layerDefinition.Symbol == DrawingSymbol.Polyline )
                {
                    // Arc shapes pass true for the boolean argument. MultiPatch and every other
                    // polyline shape type make the same call with false.
                    if( layerDefinition.ShapeType == ShapeType.Arc )
                        GLDevice.PrimitiveDrawing.SelectPolylines(
                            globalPointArray, globalLineArray, numberOfShapes, offsetArray, fontSymbolArray, true,
                            xInPixels, yInPixels, out selectedIndices );
                    else if( layerDefinition.ShapeType == ShapeType.MultiPatch )
                        GLDevice.PrimitiveDrawing.SelectPolylines(
                            globalPointArray, globalLineArray, numberOfShapes, offsetArray, fontSymbolArray, false,
                            xInPixels, yInPixels, out selectedIndices );
                    else
                        GLDevice.PrimitiveDrawing.SelectPolylines(
                            globalPointArray, globalLineArray, numberOfShapes, offsetArray, fontSymbolArray, false,
                            xInPixels, yInPixels, out selectedIndices );
                }
                else if( layerDefinition.ShapeType == ShapeType.Polygon )
                {
                    GLDevice.PrimitiveDrawing.SelectPolygons( globalPointArray, globalLineArray, 
                        numberOfShapes, offsetArray, fontSymbolArray, 
                        xInPixels, yInPixels, out selectedIndices );
                }
                else if( layerDefinition.ShapeType == ShapeType.Text )
                {
                    // Text is hit-tested with a base size equal to the largest character cell of
                    // the current font, scaled by the text multiplier and the symbol ratios.
                    double maxCharWidth, maxCharHeight;
                    GetMaxCharacterWidthAndHeight( this.FontInfo, out maxCharWidth, out maxCharHeight );
                    GLDevice.PrimitiveDrawing.SetElementBaseSize( maxCharWidth, maxCharHeight );

                    double sizeMult = GetTextScaleMultiplier( isGISStyle, this.FontInfo );

                    IntPtr foreColor24BitArray, currentCoordinates, characterArray, gapCount;

                    int numberOfRecords = 
                        layerDefinition.GetTextDrawingDataPointers( out foreColor24BitArray, out currentCoordinates, out characterArray, out gapCount );

                    GLDevice.PrimitiveDrawing.SelectStrings(globalPointArray,
                    fontSymbolArray, globalLineArray, numberOfShapes, offsetArray,
                    sizeMult * symbolXRatio, sizeMult * symbolYRatio, characterArray, null,
                    xInPixels, yInPixels, out selectedIndices);
                }
                else if( layerDefinition.ShapeType == ShapeType.MultiPatch )
                {
                    GLDevice.PrimitiveDrawing.SelectPolylines(
                        globalPointArray, globalLineArray, numberOfShapes, offsetArray, fontSymbolArray, false,
                        xInPixels, yInPixels, out selectedIndices );
                }

                // Native selection returns indices into the layer's shape arrays. The layer maps
                // these to domain element IDs, and when nothing is hit the output stays an empty
                // array.
                if( selectedIndices != null && selectedIndices.Length != 0 )
                    domainElementIds = layerDefinition.GetDomainElementIDs( selectedIndices );

                // Each visible annotation is tested line by line. The loop for an annotation stops
                // at the first line with no characters, where the helper returns false. The map
                // holds one entry per annotation ID, so a later line with hits replaces the entry
                // an earlier line wrote.
                if( includeAnnotation )
                {
                    IList annotationData = layerDefinition.GetAnnotationData();
                    for( int i = 0; i < annotationData.Count; i++ )
                    {
                        IAnnotationData dad = (IAnnotationData)annotationData[i];
                        if( !dad.IsVisible ) continue;
                        bool doneProcessingSelectedIndices = false;
                        for( int j = 0; j < dad.NumberOfLines; j++ )
                        {
                            doneProcessingSelectedIndices = !SelectOnLayerForAnnotationLine(
                                j, dad, symbolXRatio, symbolYRatio, xInPixels, yInPixels, isGISStyle,
                                ref selectedIndices );
                            if( doneProcessingSelectedIndices ) break;
                            if( selectedIndices != null && selectedIndices.Length != 0 )
                                annotationIdToElementIdMap[dad.AnnotationID] = dad.GetElementIDs( selectedIndices );
                        }
                    }
                }
            }

            GLDevice.PrimitiveDrawing.UnlockView();
        }

        /// <summary>
        /// Hit-tests one annotation line. It returns false when the line has no characters, which
        /// tells the caller to stop reading further lines of this annotation. Otherwise it sets
        /// selectedIndices, possibly to null or empty, from SelectStrings and returns true.
        /// </summary>
        private bool SelectOnLayerForAnnotationLine( int lineNumber, IAnnotationData annotationData,
            double symbolXRatio, double symbolYRatio, int xInPixels, int yInPixels, bool isGISStyle,
            ref int[] selectedIndices )
        {
            IntPtr cookieArray, fontSymbolArray,
                globalStyleArray, shapeRecordArray, globalPointArray, xAdvanceArray, yAdvanceArray;

            int numberOfCharacters = annotationData.GetDrawingDataPointers(
                lineNumber, out cookieArray, out fontSymbolArray,
                out globalStyleArray, out shapeRecordArray, out globalPointArray, out xAdvanceArray, out yAdvanceArray );
            // Any count of zero or less gives false, and selectedIndices is left untouched.
            if( !( numberOfCharacters > 0 ) ) return false;

            if( IgnoreActiveTopology )
            {
                shapeRecordArray = new IntPtr( 0 );
            }

            double maxCharWidth, maxCharHeight;
            GetMaxCharacterWidthAndHeight( this.FontInfo, out maxCharWidth, out maxCharHeight );
            GLDevice.PrimitiveDrawing.SetElementBaseSize( maxCharWidth, maxCharHeight );

            double sizeMult = GetTextScaleMultiplier( isGISStyle, this.FontInfo );

            IntPtr glyphArray, bitmaskArray, charArray, glyphRecordArray;
            int numberOfGlyphs = annotationData.GetCharacterDrawingPointers(
                lineNumber, out glyphArray, out bitmaskArray, out charArray, out glyphRecordArray );
            if( this.DrawingControlModel.InternationalTextSupportEnabled && this.GLDevice.UseReorderedInternationalCharacters )
                numberOfGlyphs = annotationData.GetReorderedCharacterDrawingPointers( lineNumber,
                out glyphArray );

            Syrofen.Support.Support.GeometryPoint[] offsetDrawingArray = null;

            // For GIS style each stored offset is scaled by 2.8 and converted from device to world
            // distance, and only the difference from the original is kept. Example: an offset of
            // (10, 0) becomes 28 pixels; if that maps to 14 world units, the stored X is 14 - 10 =
            // 4.
            if( isGISStyle )
            {
                int offsetCount = annotationData.GetOffsetDrawingArray( lineNumber, out offsetDrawingArray );
                for( int k = 0; k < offsetCount; k++ )
                {
                    Syrofen.Support.Support.GeometryPoint oldOffset = offsetDrawingArray[k];
                    Syrofen.Support.Support.GeometryPoint newOffset = new Syrofen.Support.Support.GeometryPoint(
                        oldOffset.X * PIXELS_PER_FOOT_AT_100_PERCENT, oldOffset.Y * PIXELS_PER_FOOT_AT_100_PERCENT );
                    Syrofen.Support.Support.GeometryPoint correctedOffset =
                        DeviceToWorldDistance( newOffset );
                    offsetDrawingArray[k].X = correctedOffset.X - oldOffset.X;
                    offsetDrawingArray[k].Y = correctedOffset.Y - oldOffset.Y;
                }
            }

            // Cleared before the native call so the caller never sees indices left over from the
            // layer's shape selection or an earlier line.
            selectedIndices = null;

            GLDevice.PrimitiveDrawing.SelectStrings( cookieArray, globalPointArray,
            globalStyleArray, numberOfCharacters, shapeRecordArray,
            sizeMult * symbolXRatio, sizeMult * symbolYRatio, charArray, offsetDrawingArray,
            xInPixels, yInPixels, out selectedIndices );

            return true;
        }


        /// <summary>
        /// The rectangle is anchored at left/top with width right - left and a negative height of
        /// -|top - bottom|, so it extends downward from top whichever of top and bottom is larger.
        /// Example: left 0, top 100, right 50, bottom 20 gives width 50 and height -80.
        /// </summary>
        public void ZoomInWindow( double left, double top, double right, double bottom )
        {
            if( this.Drawing == null ) return;

            AcquireResourceContext();
            
            // The camera is about to change, so the cached ratio must be recomputed on its next
            // use.
            ValidDeviceToWorldRatio = false;

            Syrofen.Support.Support.GeometryRectangle newRect =
                new Syrofen.Support.Support.GeometryRectangle( left, top, right - left, -1 * Math.Abs( top - bottom ) );

            newRect = ShapeExtentsToWindow( newRect );

            GLDevice.Camera.ZoomExtents( newRect.Left, newRect.Right, newRect.Bottom, newRect.Top );

            // Records the new window in the zoom history. Callers that replay history set
            // BlockAddZoom around this call.
            AddZoom( (ZoomState)newRect );

            this.Invalidate();
        }

        /// <summary>
        /// Zooms out so the current view fits inside the given box, then pans the view. Example: a
        /// view 100 world units wide and a box 25 wide give ratioX 0.25 and a half-width of 0.5 ×
        /// 100 / 0.25 = 200. The new view is therefore 400 wide, four times larger, centered on the
        /// screen center.
        /// </summary>
        public void ZoomOutWindow( double left, double top, double right, double bottom )
        {
            if( this.Drawing == null ) return;
            // Drawing stays suspended across the zoom and the pan, and ResumeDrawing in finally
            // releases it even if a step throws.
            this.SuspendDrawing();

            try
            {
                AcquireResourceContext();

                // get center of zooomed rectangle.
                Syrofen.Support.Support.GeometryPoint windowSize = DeviceToWorldDistance( new Syrofen.Support.Support.GeometryPoint( base.Width, base.Height ) );
                double boxWidth = right - left;
                double boxHeight = Math.Abs( top - bottom );
                double ratioX = boxWidth / windowSize.X;
                double ratioY = boxHeight / windowSize.Y;
                double newBoxWidth = 0.5 * ( windowSize.X / ratioX );
                double newBoxHeight = 0.5 * ( windowSize.Y / ratioY );
                double currentMidPointX = left + 0.5 * boxWidth;
                // Math.Min lets callers pass top and bottom in either order.
                double currentMidPointY = Math.Min( top, bottom ) + 0.5 * boxHeight;
                // The box center is kept in device coordinates, so it can be mapped back to world
                // after the camera moves.
                Syrofen.Support.Support.GeometryPoint currentMidPoint = WorldToDevice( new Syrofen.Support.Support.GeometryPoint( currentMidPointX, currentMidPointY ) );
                Syrofen.Support.Support.GeometryPoint screenMidPoint = new Syrofen.Support.Support.GeometryPoint( Width * 0.5, Height * 0.5 );

                // now zoom out. 
                Syrofen.Support.Support.GeometryPoint screenMidPointInWorld = DeviceToWorld( screenMidPoint );

                // The intermediate zoom is kept out of the history. The final Pan call passes
                // true, so the zoom and pan are recorded together.
                this.ValidDeviceToWorldRatio = false;
                this.BlockAddZoom = true;
                ZoomInWindow( screenMidPointInWorld.X - newBoxWidth,
                    screenMidPointInWorld.Y + newBoxHeight,
                    screenMidPointInWorld.X + newBoxWidth,
                    screenMidPointInWorld.Y - newBoxHeight );
                this.BlockAddZoom = false;

                // Both points are mapped to world under the new camera. The pan moves the view by
                // the difference between the screen center and the device point where the box
                // center was.
                screenMidPointInWorld = DeviceToWorld( screenMidPoint );
               
                Syrofen.Support.Support.GeometryPoint currentMidPointInWorld = DeviceToWorld( currentMidPoint );
                Pan( screenMidPointInWorld.X - currentMidPointInWorld.X, screenMidPointInWorld.Y - currentMidPointInWorld.Y, true );
            }
            finally
            {
                this.ResumeDrawing( true );
            }
        }

        public void ZoomIn()
        {
            if( this.Drawing == null ) return;
            ZoomIn( true );
        }

        /// <summary>
        /// Zooms to extents when the view-window decoration is shown or the model asks for extents
        /// on open. Otherwise it uses the drawing's stored starting window, and falls back to
        /// extents when both stored corners are empty.
        /// </summary>
        public void ZoomOnOpen()
        {
            if( this.Drawing == null ) return;
            if( this.DrawCurrentViewWindowDecoration ||
                this.DrawingControlModel.ZoomExtentsOnOpen )
                ZoomExtents();
            else
            {
                Syrofen.Support.Support.GeometryPoint lowerLeft;
                Syrofen.Support.Support.GeometryPoint upperRight;
                this.Drawing.GetStartingViewWindow( out lowerLeft, out upperRight );
                if( lowerLeft.IsEmpty && upperRight.IsEmpty ) ZoomExtents();
                else SetCurrentViewWindow( lowerLeft, upperRight );
            }
        }

        /// <summary>
        /// Uses up to three camera passes. If any layer is GIS-style, a first pass uses extents
        /// computed with false. A second pass uses extents computed with
        /// !DrawCurrentViewWindowDecoration. A third pass, which recomputes the ratio first, runs
        /// only when the first pass found empty GIS extents. The view then zooms out 5% and the
        /// extents are pushed to the history.
        /// </summary>
        public void ZoomExtents()
        {
            if( this.Drawing == null ) return;
            AcquireResourceContext();

            this.SuspendDrawing();
            try
            {
                Syrofen.Support.Support.GeometryRectangle extents;

                bool hasGISStyle = false;
                // The GIS scan is skipped while the view-window decoration is shown, so only the
                // second pass runs then.
                if( !this.DrawCurrentViewWindowDecoration )
                {
                    ILayerDefinition[] layerDefs = this.Drawing.GetLayerDefinitions();
                    foreach( ILayerDefinition layerDef in layerDefs )
                    {
                        if( layerDef.SymbolStyle == SymbolStyle.GIS )
                        {
                            hasGISStyle = true;
                            break;
                        }
                    }
                }

                // Set only when the GIS pass found empty extents and fell back to the starting
                // center. Only then does the third pass run.
                bool zoomedToAEGISContent = false;

                #region First pass at ZoomExtents for GIS content only

                if( hasGISStyle )
                {
                    ValidDeviceToWorldRatio = false;
                    extents = this.Drawing.GetExtents( this, false );
                    // The context is acquired again after GetExtents, which receives this control,
                    // before the next GL camera call.
                    AcquireResourceContext();

                    if( extents.IsEmpty )
                    {
                        ZoomCenter( STARTING_CENTER_X, STARTING_CENTER_Y, STARTING_ZOOM );
                        zoomedToAEGISContent = true;
                    }
                    else
                    {
                        extents = ShapeExtentsToWindow( extents );
                        GLDevice.Camera.ZoomExtents( extents.Left, extents.Right,
                            extents.Bottom, extents.Top );
                    }
                }

                #endregion

                #region Second pass at ZoomExtents for all content (that will forseeably show up on the drawing)

                // Extents below are computed against the camera left by the first pass, so the
                // ratio has to be recalculated first.
                ValidDeviceToWorldRatio = false;

                // Extents for this view.
                extents = this.Drawing.GetExtents( this, !this.DrawCurrentViewWindowDecoration );
                AcquireResourceContext();

                if( extents.IsEmpty ) ZoomCenter( STARTING_CENTER_X, STARTING_CENTER_Y, STARTING_ZOOM );
                else
                {
                    extents = ShapeExtentsToWindow( extents );

                    GLDevice.Camera.ZoomExtents( extents.Left, extents.Right,
                        extents.Bottom, extents.Top );

                    if( zoomedToAEGISContent )
                    {
                        #region fire off a 3rd extents call to fix fonts which might display at their maximum size.

                        ValidDeviceToWorldRatio = false;
                        this.CalculateDeviceToWorldRatio();
                        extents = this.Drawing.GetExtents( this, true );
                        AcquireResourceContext();

                        extents = ShapeExtentsToWindow( extents );

                        this.GLDevice.Camera.ZoomExtents( extents.Left,
                            extents.Right, extents.Bottom,
                            extents.Top );

                        #endregion
                    }

                    // Zoom out 5 percent.
                    ZoomPercent( -.05, false, false );

                    // Push zoom.
                    AddZoom( (ZoomState)extents );
                }

                #endregion                
            }
            finally
            {
                this.ResumeDrawing( true );
            }            
        }

        /// <summary>
        /// Follows the same three-pass pattern as ZoomExtents but uses the selection's extents. The
        /// GIS scan always runs here, because there is no decoration check, and the context is not
        /// acquired again after GetSelectionExtents.
        /// </summary>
        public void ZoomToSelection()
        {
            if( this.Drawing == null ) return;
            // With nothing selected, the user gets an information message and the camera is left
            // as it was.
            if( this.DrawingObjectSelection.Selection.Count == 0 )
            {
                Framework.Windows.Forms.Library.MessageBoxLibrary.ShowInfo( this, TextManager.Current[ "zoomToSelectionNoElementsSelected" ], this.DrawingControlModel.ApplicationDescription.Label );
                return;
            }
            AcquireResourceContext();

            this.SuspendDrawing();
            try
            {
                Syrofen.Support.Support.GeometryRectangle extents;

                bool hasGISStyle = false;
                ILayerDefinition[] layerDefs = this.Drawing.GetLayerDefinitions();
                foreach( ILayerDefinition layerDef in layerDefs )
                {
                    if( layerDef.SymbolStyle == SymbolStyle.GIS )
                    {
                        hasGISStyle = true;
                        break;
                    }
                }

                bool zoomedToAEGISContent = false;

                #region First pass at ZoomExtents for GIS content only

                if( hasGISStyle )
                {
                    ValidDeviceToWorldRatio = false;
                    extents = this.Drawing.GetSelectionExtents( this, false );

                    if( extents.IsEmpty )
                    {
                        ZoomCenter( STARTING_CENTER_X, STARTING_CENTER_Y, STARTING_ZOOM );
                        zoomedToAEGISContent = true;
                    }
                    else
                    {
                        extents = ShapeExtentsToWindow( extents );
                        GLDevice.Camera.ZoomExtents( extents.Left,
                            extents.Right, extents.Bottom, extents.Top );
                    }
                }

                #endregion

                #region Second pass at ZoomExtents for all content (that will forseeably show up on the drawing)

                ValidDeviceToWorldRatio = false;

                // Extents for this view.
                extents = this.Drawing.GetSelectionExtents( this, true );

                if( extents.IsEmpty ) ZoomCenter( STARTING_CENTER_X, STARTING_CENTER_Y, STARTING_ZOOM );
                else
                {
                    extents = ShapeExtentsToWindow( extents );

                    GLDevice.Camera.ZoomExtents( extents.Left, extents.Right,
                        extents.Bottom, extents.Top );

                    if( zoomedToAEGISContent )
                    {
                        #region fire off a 3rd extents call to fix fonts which might display at their maximum size.

                        ValidDeviceToWorldRatio = false;
                        this.CalculateDeviceToWorldRatio();
                        extents = this.Drawing.GetSelectionExtents( this, true );

                        extents = ShapeExtentsToWindow( extents );

                        this.GLDevice.Camera.ZoomExtents( extents.Left, extents.Right,
                            extents.Bottom, extents.Top );

                        #endregion
                    }

                    // Zoom out 5 percent.
                    ZoomPercent( -.05, false, false );

                    // Push zoom.
                    AddZoom( (ZoomState)extents );
                }

                #endregion                
            }
            finally
            {
                this.ResumeDrawing( true );
            }
        }

        /// <summary>
        /// Returns without any change when there is no drawing, no layer, or the layer has no
        /// objects. Only this layer's style decides the GIS passes.
        /// </summary>
        public void ZoomToLayer(ILayerDefinition layerDefinition)
        {
            if (this.Drawing == null || layerDefinition == null || layerDefinition.DrawingObjects.Count == 0) return;
            
            AcquireResourceContext();

            this.SuspendDrawing();
            try
            {
                Syrofen.Support.Support.GeometryRectangle extents;

                bool hasGISStyle = layerDefinition.SymbolStyle == SymbolStyle.GIS;

                #region First pass at ZoomExtents for GIS content only

                if (hasGISStyle)
                {
                    ValidDeviceToWorldRatio = false;
                    extents = this.Drawing.GetLayerExtents(layerDefinition, this, false);

                    if (extents.IsEmpty)
                    {
                        ZoomCenter(STARTING_CENTER_X, STARTING_CENTER_Y, STARTING_ZOOM);
                    }
                    else
                    {
                        extents = ShapeExtentsToWindow(extents);
                        GLDevice.Camera.ZoomExtents(extents.Left,
                            extents.Right, extents.Bottom, extents.Top);
                    }
                }

                #endregion

                #region Second pass at ZoomExtents for all content (that will forseeably show up on the drawing)

                ValidDeviceToWorldRatio = false;

                // Extents for this view.
                extents = this.Drawing.GetLayerExtents(layerDefinition, this, true);

                if (extents.IsEmpty) ZoomCenter(STARTING_CENTER_X, STARTING_CENTER_Y, STARTING_ZOOM);
                else
                {
                    extents = ShapeExtentsToWindow(extents);

                    GLDevice.Camera.ZoomExtents(extents.Left, extents.Right,
                        extents.Bottom, extents.Top);

                    // Unlike ZoomExtents and ZoomToSelection, the font-correcting third pass runs
                    // whenever the layer is GIS-style, not only after an empty first pass.
                    if (hasGISStyle)
                    {
                        #region fire off a 3rd extents call to fix fonts which might display at their maximum size.

                        ValidDeviceToWorldRatio = false;
                        this.CalculateDeviceToWorldRatio();
                        extents = this.Drawing.GetLayerExtents(layerDefinition, this, true);

                        extents = ShapeExtentsToWindow(extents);

                        this.GLDevice.Camera.ZoomExtents(extents.Left, extents.Right,
                            extents.Bottom, extents.Top);

                        #endregion
                    }

                    // Zoom out 5 percent.
                    ZoomPercent(-.05, false, false);

                    // Push zoom.
                    AddZoom((ZoomState)extents);
                }

                #endregion
            }
            finally
            {
                this.ResumeDrawing(true);
            }
        }

        /// <summary>
        /// The visible world size at 100% is the pixel size divided by the 100% zoom factor, then
        /// divided by zoom. Example: 800 pixels with a factor of 2 gives 400; at zoom 2 that
        /// becomes 200, so the window runs from x - 100 to x + 100.
        /// </summary>
        public void ZoomCenter( double x, double y, double zoom )
        {
            double extentWidth = base.Width / GetZoomFactorAt100Percent();
            double extentHeight = base.Height / GetZoomFactorAt100Percent();
            double referenceDelta = extentWidth / zoom;
            double heightDelta = extentHeight / zoom;

            double left = x - referenceDelta * 0.5;
            double right = x + referenceDelta * 0.5;
            double bottom = y - heightDelta * 0.5;
            double top = y + heightDelta * 0.5;

            ZoomInWindow( left, top, right, bottom );
        }

        /// <summary>
        /// Overload that passes true for ZoomPercent's third argument.
        /// </summary>
        public void ZoomPercent(double percent, bool pushZoomState)
        {
            ZoomPercent( percent, pushZoomState, true );
        }

        /// <summary>
        /// Records the camera's current extents in the zoom history without moving the view.
        /// </summary>
        public void PushZoomState()
        {
            AddZoom( (ZoomState)this.GLDevice.Camera.Extents );
        }

        /// <summary>
        /// Returns silently if the drawing, the layer for the type ID, or the object is missing.
        /// Otherwise it centers on the object's center point at the given zoom.
        /// </summary>
        public void CenterOn( int elementTypeId, int id, double zoom )
        {
            if( this.Drawing == null ) return;
            ILayerDefinition layerDef = this.Drawing.GetLayerDefinition( elementTypeId );
            if( layerDef == null ) return;
            IDrawingObject drawingObject = layerDef.GetDrawingObject( id );
            if( drawingObject == null ) return;
            Syrofen.Support.Support.GeometryPoint point = drawingObject.GetCenterPoint();
            ZoomCenter( point.X, point.Y, zoom );
        }

        /// <summary>
        /// Zoom is the X device-to-world ratio over the 100% factor; for example, a ratio of 4 with
        /// a factor of 2 gives 2. The Y ratio is never consulted.
        /// </summary>
        public double GetCurrentZoom()
        {
            AcquireResourceContext();

            if( !ValidDeviceToWorldRatio ) CalculateDeviceToWorldRatio();
            double xZoom = DeviceToWorldRatio.X / GetZoomFactorAt100Percent();
            return xZoom;
        }

        /// <summary>
        /// Reads the camera extents directly, so the result reflects any zoom or pan, recorded in
        /// the history or not.
        /// </summary>
        public void GetCurrentViewWindow( out Syrofen.Support.Support.GeometryPoint lowerLeft,
            out Syrofen.Support.Support.GeometryPoint upperRight )
        {
            AcquireResourceContext();
            Syrofen.Support.Support.GeometryRectangle extents = GLDevice.Camera.Extents;
            lowerLeft = new Syrofen.Support.Support.GeometryPoint( extents.Left, extents.Bottom );
            upperRight = new Syrofen.Support.Support.GeometryPoint( extents.Right, extents.Top );
        }

        /// <summary>
        /// Maps the two corners to ZoomInWindow's left, top, right, bottom order, which also pushes
        /// the window to the zoom history.
        /// </summary>
        public void SetCurrentViewWindow( Syrofen.Support.Support.GeometryPoint lowerLeft, Syrofen.Support.Support.GeometryPoint upperRight )
        {
            this.ZoomInWindow( lowerLeft.X, upperRight.Y, upperRight.X, lowerLeft.Y );
        }

        /// <summary>
        /// Moves back one history entry and replays it with BlockAddZoom raised, so replaying
        /// leaves the history unchanged. Example: with 3 entries at index 2, the index becomes 1,
        /// and both CanZoomPrevious and CanZoomNext are set true.
        /// </summary>
        public void ZoomPrevious()
        {
            this.BlockAddZoom = true;
            if( this.CurrentZoomIndex > 0 )
            {
                this.CurrentZoomIndex--;
                ZoomState zs = (ZoomState)this.ZoomList[this.CurrentZoomIndex];
                // The saved extents are converted from physical to world coordinates before being
                // replayed through ZoomInWindow.
                Syrofen.Support.Support.GeometryPoint lowerLeft = new Syrofen.Support.Support.GeometryPoint( zs.LeftExtent, zs.TopExtent );
                Syrofen.Support.Support.GeometryPoint upperRight = new Syrofen.Support.Support.GeometryPoint( zs.RightExtent, zs.BottomExtent );
                lowerLeft = this.Drawing.ConvertPhysicalToWorldCoordinate( lowerLeft );
                upperRight = this.Drawing.ConvertPhysicalToWorldCoordinate( upperRight );
                this.ZoomInWindow( lowerLeft.X, lowerLeft.Y, upperRight.X, upperRight.Y );

                if( this.CurrentZoomIndex > 0 ) this.CanZoomPreviousInternal = true;
            }
            // These flags are recomputed even when the index did not move, so at index 0 previous
            // is always reported false.
            if( this.CurrentZoomIndex == 0 ) this.CanZoomPreviousInternal = false;
            if( this.CurrentZoomIndex < this.ZoomList.Count - 1 ) this.CanZoomNextInternal = true;

            this.BlockAddZoom = false;
        }

        /// <summary>
        /// Moves forward one history entry. Example: with 3 entries at index 1, the index becomes
        /// 2, CanZoomNext becomes false and CanZoomPrevious becomes true.
        /// </summary>
        public void ZoomNext()
        {
            this.BlockAddZoom = true;
            if( this.CurrentZoomIndex < this.ZoomList.Count - 1 )
            {
                this.CurrentZoomIndex++;
                ZoomState zs = (ZoomState)this.ZoomList[this.CurrentZoomIndex];
                Syrofen.Support.Support.GeometryPoint lowerLeft = new Syrofen.Support.Support.GeometryPoint( zs.LeftExtent, zs.TopExtent );
                Syrofen.Support.Support.GeometryPoint upperRight = new Syrofen.Support.Support.GeometryPoint( zs.RightExtent, zs.BottomExtent );
                lowerLeft = this.Drawing.ConvertPhysicalToWorldCoordinate( lowerLeft );
                upperRight = this.Drawing.ConvertPhysicalToWorldCoordinate( upperRight );
                this.ZoomInWindow( lowerLeft.X, lowerLeft.Y, upperRight.X, upperRight.Y );
                if( this.CurrentZoomIndex < this.ZoomList.Count - 1 ) this.CanZoomNextInternal = true;
            }
            if( this.CurrentZoomIndex == this.ZoomList.Count - 1 ) this.CanZoomNextInternal = false;
            if( this.CurrentZoomIndex > 0 ) this.CanZoomPreviousInternal = true;

            this.BlockAddZoom = false;
        }

        /// <summary>
        /// Overload that passes true for Pan's fourth argument.
        /// </summary>
        public void Pan(double x, double y, bool pushZoomState)
        {
            Pan(x, y, pushZoomState, true);
        }

        /// <summary>
        /// The current interaction is pushed before it is cancelled, so when both flags are set the
        /// saved entry is the one that was just cancelled. The new interaction's cursor is taken at
        /// once.
        /// </summary>
        public void PushInteraction( IDrawingInteraction drawingInteraction,
            bool makeCurrentInteractionRestorable, bool cancelCurrentInteraction )
        {
            if( makeCurrentInteractionRestorable )
                this.InteractionStack.Push( this.m_drawingInteraction );
            if( this.m_drawingInteraction != null & cancelCurrentInteraction )
                this.m_drawingInteraction.CancelInteraction( this );
            this.m_drawingInteraction = drawingInteraction;
            this.Cursor = drawingInteraction.Cursor;
        }

        public void PushInteraction( IDrawingInteraction drawingInteraction )
        {
            this.PushInteraction( drawingInteraction, false, false );
        }

        public void PushInteraction( IDrawingInteraction drawingInteraction, bool makeCurrentInteractionRestorable )
        {
            this.PushInteraction( drawingInteraction, makeCurrentInteractionRestorable, false );
        }


        /// <summary>
        /// Restores the top of InteractionStack only when asked and the stack is not empty;
        /// otherwise no interaction stays active. The cursor always comes from the current tool,
        /// not from the restored interaction.
        /// </summary>
        public void PopInteraction( IDrawingInteraction drawingInteraction, bool restoreInteraction )
        {
            if( restoreInteraction && this.InteractionStack.Count > 0 ) this.m_drawingInteraction = (IDrawingInteraction)this.InteractionStack.Pop();
            else this.m_drawingInteraction = null;
            this.Cursor = this.CurrentTool.Cursor;
        }

        public void PopInteraction( IDrawingInteraction drawingInteraction )
        {
            this.PopInteraction( drawingInteraction, false );
        }

        /// <summary>
        /// Raises ToolCompleted with the finished tool as the sender; nothing happens when there
        /// are no subscribers.
        /// </summary>
        public void OnToolCompleted(IDrawingTool tool)
        {
            if (ToolCompleted != null) ToolCompleted(tool, EventArgs.Empty);
        }

        #endregion

        #region Events

        [Category( "Syrofen" )]
        public event MapSelectionChangedEventHandler MapSelectionChanged;

        [Category( "Syrofen" )]
        public event ElementDoubleClickedEventHandler ElementDoubleClicked;

		[Category( "Syrofen" )]
		public event CanZoomChangedEventHandler CanZoomPreviousChanged;

		[Category( "Syrofen" )]
		public event CanZoomChangedEventHandler CanZoomNextChanged;

		[Category( "Syrofen" )]
		public event CursorPositionChangedEventHandler CursorPositionChanged;

        public event ToolChangedEventHandler ToolChanged;

        [Category( "Syrofen" )]
        public event EventHandler ToolCompleted;

		[Category( "Syrofen" )]
		public event EventHandler ControlRedrawn;

		[Category( "Syrofen" )]
		public event ViewChangedEventHandler ViewChanged;

        [Category( "Syrofen" )]
        public event EventHandler BackgroundsModified;

        [Category( "Syrofen" )]
        public event CameraExtentsChangedEventHandler CameraExtentsChanged;

        #endregion
    }
}
