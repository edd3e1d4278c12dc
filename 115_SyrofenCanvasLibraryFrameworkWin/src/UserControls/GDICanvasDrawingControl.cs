/*
 * Hosts a drawing canvas in a WinForms control: the canvas model draws through a GDI driver into
 * an off-screen buffer, and each paint copies that buffer onto the screen. A camera sets the
 * visible world window, and zoom, pan and window-zoom calls change it. Each change is recorded in
 * a zoom-state history for previous and next navigation unless a counter blocks recording. Mouse
 * and key input goes first to the current interaction, otherwise to the current tool, and a stack
 * lets a suspended interaction return after a temporary tool. The same driver can be rebound to a
 * metafile's graphics to record the canvas as EMF for export or print preview, then bound back to
 * the screen buffer.
 */
using System;
using Syrofen.Drawing;
using Syrofen.Framework.Windows.Forms.Components;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Win32Api;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.CanvasLibrary.Drivers.GDI;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Resources.Cursors;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.UserControls
{
	/// <summary>
	/// Owns the back buffer, the GDI canvas driver and the zoom history. Gets the canvas and tool
	/// manager from the control model set by LoadUserControl, so members that reach the model need
	/// it to be loaded.
	/// </summary>
	public class GDICanvasDrawingControl : SyrofenUserControl, ICanvasDrawingControl
	{
		private System.Drawing.BufferedGraphicsContext m_backBufferGraphicsManager;
		private System.Drawing.BufferedGraphics m_backBufferGraphics;
		/// <summary>
		/// Graphics created from the control itself; it is the target that the back buffer is
		/// allocated against, so it must exist before any buffer allocation.
		/// </summary>
		private System.Drawing.Graphics m_referenceGraphics;
		private GDICanvasDriver m_canvasDriver;
		private bool m_fitOnResize;
		/// <summary>
		/// Interaction that receives input ahead of the current tool while it is non-null.
		/// </summary>
		private ICanvasInteraction m_currentInteraction;
		/// <summary>
		/// True between a middle-button press and release; while set, Pan does not record zoom
		/// states, so a whole drag adds one entry at EndPan.
		/// </summary>
		private bool m_panning;
		/// <summary>
		/// Set only while DrawToMetafile records, so BackgroundColor returns white whatever the
		/// delegates say.
		/// </summary>
		private bool m_forceBackgroundToBeWhite;

		/// <summary>
		/// Fraction passed to ZoomOut after a zoom to extents, leaving a margin around the visible
		/// content.
		/// </summary>
		private const double ZOOM_EXTENTS_BUFFER_PERCENTAGE = 0.05;
		/// <summary>
		/// Zoom limits are compared against GetCurrentZoom, the pixels-per-world-unit ratio divided
		/// by PIXELS_PER_FOOT_AT_100_PERCENT.
		/// </summary>
		private const double ZOOM_OUT_PERCENT_LIMIT = 1e-05;
		private const double ZOOM_IN_PERCENT_LIMIT = 1e+06;
		private const double PIXELS_PER_FOOT_AT_100_PERCENT = 2.8;

		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Keeps track of the interactions while pushing and popping them on the stack.
        /// </summary>
        private Stack<ICanvasInteraction> m_interactionStack = new Stack<ICanvasInteraction>();

		public event CanvasDrawingControlEventHandler ControlRedrawn;
        public event CanvasDrawingControlEventHandler ViewChanged;
		public event ToolCompletedEventHandler ToolCompleted;
		public event CanZoomChangedEventHandler CanZoomPreviousChanged;
		public event CanZoomChangedEventHandler CanZoomNextChanged;
		public event EventHandler<CursorPositionChangedEventArgs> CursorPositionChanged;
		public event EventHandler<CameraExtentsChangedEventArgs> CameraExtentsChanged;

		/// <summary>
		/// While this counter is above zero, AddZoomState discards states; calls may nest, so every
		/// increment needs a matching decrement, done in finally blocks here.
		/// </summary>
		private StateCounter m_blockAddZoomCounter = new StateCounter();
		private ZoomStateCollection m_zoomStateCollection = new ZoomStateCollection();
		/// <summary>
		/// X equal to Int32.MinValue marks that no previous middle-drag point exists, so the first
		/// move of a drag does not pan.
		/// </summary>
		private Point m_lastPanMousePoint = new Point(Int32.MinValue, 0);
		private bool m_allowMouseWheelNavigation = true;

        /// <summary>
        /// When true, DrawToMetafile calls DrawCanvas directly before Redraw while recording.
        /// </summary>
        public bool GeneratingPrintPreview { get; set; }


		/// <summary>
		/// Order matters: the reference graphics and buffer context must both be set before
		/// ReInitializeBackBufferGraphicsAndDriver allocates the buffer and creates the driver.
		/// </summary>
		public GDICanvasDrawingControl()
		{
			InitializeComponent();

			InitializeReferenceGraphics();
			BackBufferGraphicsManager = BufferedGraphicsManager.Current;
			ReInitializeBackBufferGraphicsAndDriver();
		}

		/// <summary>
		/// Null in the designer or before a CanvasDrawingControlModel is loaded, so callers must
		/// check it.
		/// </summary>
		public ICanvas Canvas
		{
			get
			{
				if (!DesignMode && CanvasDrawingControlModel != null)
				{
					return CanvasDrawingControlModel.Canvas;
				}

				return null;
			}
		}

		public ICanvasDriver CanvasDriver
		{
			get
			{
				return m_canvasDriver;
			}
		}

		public bool FitOnResize
		{
			get
			{
				return m_fitOnResize;
			}
			set
			{
				m_fitOnResize = value;
			}
		}

		public bool AllowMouseWheelNavigation
		{
			get
			{
				return m_allowMouseWheelNavigation;
			}
			set
			{
				m_allowMouseWheelNavigation = value;
			}
		}

		public bool CanZoomPrevious
		{
			get
			{
				return this.ZoomStateCollection.CanZoomPrevious;
			}
		}

		public bool CanZoomNext
		{
			get
			{
				return this.ZoomStateCollection.CanZoomNext;
			}
		}


		/// <summary>
		/// Fallback colors used when no color delegate has been supplied.
		/// </summary>
		private readonly DrawingColor DEFAULT_BACKGROUND_COLOR = new DrawingColor(255, 255, 255, 255);
		private readonly DrawingColor DEFAULT_FOREGROUND_COLOR = new DrawingColor(0, 0, 0, 255);
		private readonly DrawingColor DEFAULT_SELECTION_COLOR = new DrawingColor(255, 0, 0, 255);
		private readonly DrawingColor DRAWINGCOLOR_WHITE = new DrawingColor(255, 255, 255, 255);
		/// <summary>
		/// Camera window used by ZoomExtents when the canvas reports empty visible extents, so an
		/// empty drawing still gets a finite view.
		/// </summary>
		private readonly GeometryRectangle STARTING_EMPTY_CANVAS_EXTENTS = GeometryRectangle.FromLTRB(0d, 100d, 100d, 0d);

		/// <summary>
		/// Priority is forced white (metafile recording), then the supplied delegate, then the
		/// default.
		/// </summary>
		public DrawingColor BackgroundColor
		{
			get
			{
				if (ForceBackgroundToBeWhite)
				{
					return DRAWINGCOLOR_WHITE;
				}

				if (BackgroundColorDelegate != null)
				{
                    return BackgroundColorDelegate();
				}

				return DEFAULT_BACKGROUND_COLOR;
			}
		}

		public DrawingColor ForegroundColor
		{
			get
			{
				if (ForegroundColorDelegate != null)
				{
                    return ForegroundColorDelegate();
				}

				return DEFAULT_FOREGROUND_COLOR;
			}
        }

		public DrawingColor SelectionColor
		{
			get
			{
				if (SelectionColorDelegate != null)
				{
                    return SelectionColorDelegate();
				}

				return DEFAULT_SELECTION_COLOR;
			}
        }

        /// <summary>
        /// Reads straight from the model, so this throws if no model is loaded.
        /// </summary>
        public bool StickyToolPalette
        {
            get { return CanvasDrawingControlModel.StickyToolPalette; }
        }


        /// <summary>
        /// Delegates set before the model existed could not be forwarded, because the setters only
        /// pass them on when Canvas is non-null; this forwards them once loading has made the
        /// canvas available.
        /// </summary>
        public override void LoadUserControl(Syrofen.Framework.Application.SyrofenContainerControlModel controlModel)
        {
            base.LoadUserControl(controlModel);

            if(this.Canvas != null)
            {
                if(SelectionColorDelegate != null)
                {
                    this.Canvas.SetSelectionColorDelegate(SelectionColorDelegate);
                }

                if(SelectionHandleSizeInPixelsDelegate != null)
                {
                    this.Canvas.SetSelectionHandleSizeInPixelsDelegate(SelectionHandleSizeInPixelsDelegate);
                }
            }
        }

		/// <summary>
		/// Makes the first tool in the manager's list current; OnToolCompleted relies on this to
		/// return to it after every tool finishes.
		/// </summary>
		public void ResetDefaultTool()
		{
			CanvasToolManager.SetCurrentTool(CanvasToolManager.Tools[0]);
		}

		public void Redraw()
		{
			// Refresh paints synchronously, so OnPaint redraws the canvas into the buffer before
			// this returns.
			Refresh();
        }

		/// <summary>
		/// Applies the canvas scales to the coordinate system and registers fonts with the driver
		/// before measuring extents, since visible extents may depend on text sizes.
		/// </summary>
		public void ZoomInitial()
		{
			SetupCoordinateSystem();
            CanvasDrawingControlModel.Canvas.EnsureAllFontsAreRegistered(GDICanvasDriver);
			ZoomExtents();
		}

		/// <summary>
		/// Public zoom and pan entry points always rebuild the coordinate system and repaint; the
		/// private overloads let internal callers chain several camera changes and repaint once.
		/// </summary>
		public void ZoomExtents()
		{
			ZoomExtents(true, true);
		}

		public void ZoomIn(double percent)
		{
			ZoomIn(percent, true, true);
		}

		public void ZoomInAndCenterOn(double percent, double x, double y)
		{
			ZoomInAndCenterOn(percent, x, y, true, true);
		}

		public void ZoomInWindow(double left, double right, double bottom, double top)
		{
			ZoomInWindow(left, right, bottom, top, true, true);
		}

		public void ZoomOut(double percent)
		{
			ZoomOut(percent, true, true);
		}

		public void ZoomOutAndCenterOn(double percent, double x, double y)
		{
			ZoomOutAndCenterOn(percent, x, y, true, true);
		}

		public void ZoomOutWindow(double left, double right, double bottom, double top)
		{
			ZoomOutWindow(left, right, bottom, top, true, true);
		}

		public void Pan(double x, double y)
		{
			Pan(x, y, true, true);
		}

		/// <summary>
		/// Moves the history cursor first, then applies the stored rectangle with recording
		/// blocked, so replaying history does not push a new entry and cut off the forward states.
		/// </summary>
		public void ZoomPrevious()
		{
			if (!CanZoomPrevious)
				return;

			GeometryRectangle toZoomState = ZoomStateCollection.ZoomPrevious();

			BlockAddZoomCounter.IncrementCounter();
			try
			{
				ZoomInWindow(toZoomState.Left, toZoomState.Right, toZoomState.Bottom, toZoomState.Top);
			}
			finally
			{
				BlockAddZoomCounter.DecrementCounter();
			}
		}

		public void ZoomNext()
		{
			if (!CanZoomNext)
				return;

			GeometryRectangle toZoomState = ZoomStateCollection.ZoomNext();

			BlockAddZoomCounter.IncrementCounter();
			try
			{
				ZoomInWindow(toZoomState.Left, toZoomState.Right, toZoomState.Bottom, toZoomState.Top);
			}
			finally
			{
				BlockAddZoomCounter.DecrementCounter();
			}
		}

		/// <summary>
		/// Conversions use the driver's current transform, so results change after any zoom, pan or
		/// resize.
		/// </summary>
		public GeometryPoint TransformWindowToWorld(Point windowPoint)
		{
			return GDICanvasDriver.TransformDriver.TransformWindowToWorldPoint(windowPoint);
		}

		public Point TransformWorldToWindow(GeometryPoint worldPoint)
		{
			return GDICanvasDriver.TransformDriver.TransformWorldToWindowPoint(worldPoint);
		}

		/// <summary>
		/// Hides the base member so the context menu can be set through this control's own method;
		/// base WndProc then shows it on a context-menu request.
		/// </summary>
		public new void SetContextMenu(ContextMenu contextMenu)
		{
			ContextMenu = contextMenu;
		}

		/// <summary>
		/// With makeCurrentInteractionRestorable the current interaction is pushed even when it is
		/// null, so a later PopInteraction(true) can restore "no interaction". The old interaction
		/// is cancelled only on request, and the cursor takes the new interaction's cursor.
		/// </summary>
		public void PushInteraction(
			ICanvasInteraction canvasInteraction,
			bool makeCurrentInteractionRestorable,
			bool cancelCurrentInteraction)
		{
			if (makeCurrentInteractionRestorable)
			{
				InteractionStack.Push(CurrentInteraction);
			}

            if (CurrentInteraction != null && cancelCurrentInteraction)
			{
				CurrentInteraction.CancelInteraction(this);
			}

			CurrentInteraction = canvasInteraction;
			Cursor = canvasInteraction.Cursor;
		}
       
        /// <summary>
        /// Pops the last interation off the stack and restores it if needed.
        /// </summary>
        /// <param name="restoreInteraction"></param>
		public void PopInteraction(bool restoreInteraction)
		{
            // A false flag or an empty stack both clear the current interaction; the cursor then
            // falls back to the interaction, the current tool, or the default cursor, in that
            // order.
            if (restoreInteraction && this.InteractionStack.Count > 0)
            {
                CurrentInteraction = this.InteractionStack.Pop();
            }
            else
            {
                CurrentInteraction = null;
            }

            if (this.CurrentInteraction != null)
            {
                this.Cursor = CurrentInteraction.Cursor;
            }
            else if (this.CurrentTool != null)
            {
                this.Cursor = this.CurrentTool.Cursor;
            }
			else
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Draws outlines straight on the window DC with an XOR pen, so drawing the same rectangles
		/// a second time restores the pixels beneath. This is used for rubber-band feedback without
		/// repainting the back buffer.
		/// </summary>
		public void DrawXORSelectionRectangles(GeometryRectangle[] rectangles)
		{
			using (var g = CreateGraphics())
			{
				var hdc = g.GetHdc();
				try
				{
					// Each finally block undoes one step in reverse order (brush, pen, pen
					// deletion, raster mode, DC release), so the DC is returned unchanged even if
					// drawing throws.
					var previousOp = Gdi32Dll.SetROP2(hdc, Gdi32Dll.MixMode.XOR_PEN);
					try
					{
						var hPenDot = Gdi32Dll.CreatePen(Gdi32Dll.PenStyle.DOT, 0, Color.White.ToArgb());
						try
						{
							var hPenDotOld = Gdi32Dll.SelectObject(hdc, hPenDot);
							try
							{
								// Hollow stock brush so Rectangle draws only the outline; stock
								// objects are selected but not deleted.
								var hFill = Gdi32Dll.GetStockObject(Gdi32Dll.StockObjectType.HOLLOW_BRUSH);
								var hFillOld = Gdi32Dll.SelectObject(hdc, hFill);
								try
								{
									foreach (var rectangle in rectangles)
									{
										var deviceRectangle = TransformWorldToWindowRectangle(rectangle);

										Gdi32Dll.Rectangle(hdc,
											deviceRectangle.Left, deviceRectangle.Top,
											deviceRectangle.Right, deviceRectangle.Bottom);
									}
								}
								finally
								{
									Gdi32Dll.SelectObject(hdc, hFillOld);
								}
							}
							finally
							{
								Gdi32Dll.SelectObject(hdc, hPenDotOld);
							}
						}
						finally
						{
							Gdi32Dll.DeleteObject(hPenDot);
						}
					}
					finally
					{
						Gdi32Dll.SetROP2(hdc, previousOp);
					}
				}
				finally
				{
					g.ReleaseHdc(hdc);
				}
			}
		}

		/// <summary>
		/// Same XOR setup as DrawXORSelectionRectangles, but each polyline is drawn as connected
		/// segments.
		/// </summary>
		public void DrawXORPolylines(GeometryPoint[][] polylines)
		{
			using (var g = CreateGraphics())
			{
				var hdc = g.GetHdc();
				try
				{
					var previousOp = Gdi32Dll.SetROP2(hdc, Gdi32Dll.MixMode.XOR_PEN);
					try
					{
						var hPenDot = Gdi32Dll.CreatePen(Gdi32Dll.PenStyle.DOT, 0, Color.White.ToArgb());
						try
						{
							var hPenDotOld = Gdi32Dll.SelectObject(hdc, hPenDot);
							try
							{
								var hFill = Gdi32Dll.GetStockObject(Gdi32Dll.StockObjectType.HOLLOW_BRUSH);
								var hFillOld = Gdi32Dll.SelectObject(hdc, hFill);
								try
								{
									for (int j = 0; j < polylines.Length; j++)
									{
										// Entries that are null or have fewer than two points are
										// skipped, since they have no segment to draw.
										if (polylines[j] == null || polylines[j].Length < 2)
											continue;

										var devicePolyline = TransformWorldToWindowPolyline(polylines[j]);

										System.Drawing.Point previousPoint;
										// MoveToEx sets the starting point without drawing; each
										// LineTo then draws from the last point.
										Gdi32Dll.MoveToEx(hdc, devicePolyline[0].X, devicePolyline[0].Y, out previousPoint);

										for (int i = 1; i < devicePolyline.Length; i++)
										{
											Gdi32Dll.LineTo(hdc, devicePolyline[i].X, devicePolyline[i].Y);
										}
									}
								}
								finally
								{
									Gdi32Dll.SelectObject(hdc, hFillOld);
								}
							}
							finally
							{
								Gdi32Dll.SelectObject(hdc, hPenDotOld);
							}
						}
						finally
						{
							Gdi32Dll.DeleteObject(hPenDot);
						}
					}
					finally
					{
						Gdi32Dll.SetROP2(hdc, previousOp);
					}
				}
				finally
				{
					g.ReleaseHdc(hdc);
				}
			}
		}

		/// <summary>
		/// Listeners see the finished tool before the control switches back to the first tool in
		/// the list.
		/// </summary>
		public void OnToolCompleted(ICanvasTool canvasTool)
		{
			if (ToolCompleted != null)
			{
				ToolCompleted(canvasTool);
			}

			ResetDefaultTool();
		}

		/// <summary>
		/// Suspend and Resume adjust the shared block counter and must be paired; nested
		/// suspensions stay in force until every one is resumed.
		/// </summary>
		public void SuspendZoomStateCapturing()
		{
			this.BlockAddZoomCounter.IncrementCounter();
		}

		public void ResumeZoomStateCapturing()
		{
			this.BlockAddZoomCounter.DecrementCounter();
		}

		/// <summary>
		/// Records the current camera extents, unless recording is currently blocked.
		/// </summary>
		public void PushZoomState()
		{
			AddZoomState(GDICanvasDriver.CameraDriver.Extents);
		}

		/// <summary>
		/// Divides horizontal pixels per world unit by the 100% factor. Example: if one pixel spans
		/// 0.125 world units, the ratio is 8 and the result is 8 / 2.8, about 2.86.
		/// </summary>
		public double GetCurrentZoom()
		{
			GeometryPoint deviceToWorldRatio = CalculateDeviceToWorldRatio();

			return deviceToWorldRatio.X / this.GetZoomFactorAt100Percent();
		}

		/// <summary>
		/// Uses a 1 x 1 inch page and discards the page count.
		/// </summary>
		public bool CreateMetafileOnDisk(string filePath, bool scaleToFit, bool isLandscape)
		{
			int totalNumberOfPages;
			return CreateMetafileOnDisk(filePath, 1, 1, scaleToFit, isLandscape, out totalNumberOfPages);
		}

		/// <summary>
		/// A control-derived DC provides the reference device for the EMF file; with scaleToFit the
		/// frame is the page size in inches, otherwise the frame is left to GDI+. Any exception
		/// during creation or drawing makes the method return false instead of throwing.
		/// </summary>
		public bool CreateMetafileOnDisk(string filePath, double pageWidthInInches, double pageHeightInInches, bool scaleToFit, bool isLandscape, out int totalNumberOfPages)
		{
			totalNumberOfPages = 0;
			bool returnBoolean = true;


			try
			{
				Metafile metafile = null;
				using (var graphics = CreateGraphics())
				{
					// http://msdn.microsoft.com/en-us/library/3az0z2c6.aspx
					var hdc = graphics.GetHdc();
					try
					{
						PointF upperLeft = PointF.Empty;
						var rectF = new RectangleF(upperLeft,new SizeF(
							Convert.ToSingle( pageWidthInInches),
							Convert.ToSingle( pageHeightInInches )));

						if ( scaleToFit )
						{
							metafile = new Metafile( filePath, hdc, rectF, MetafileFrameUnit.Inch, EmfType.EmfOnly );
						}
						else
						{
							metafile = new Metafile( filePath, hdc, EmfType.EmfOnly );
						}
					}
					finally
					{
						// The DC is only needed while the Metafile is constructed and must be
						// released before Graphics.FromImage is used on the metafile.
						graphics.ReleaseHdc(hdc);
				    }
				}

				if (metafile == null)
				{
					return false;
				}

				// The file-backed metafile is disposed once drawing ends, which closes the file;
				// the in-memory variant hands its metafile to the caller instead.
				using (metafile)
				{
					DrawToMetafile(metafile, pageWidthInInches, pageHeightInInches, scaleToFit, isLandscape, out totalNumberOfPages);
				}
			}
			catch( Exception )
			{
				returnBoolean = false;
			}

			return returnBoolean;
		}

		public bool CreateMetafileInMemory(bool scaleToFit, bool isLandscape, out Metafile metafile)
		{
			int totalNumberOfPages;
			return CreateMetafileInMemory(1, 1, scaleToFit, isLandscape, out metafile, out totalNumberOfPages);
		}

		/// <summary>
		/// Same as CreateMetafileOnDisk but records into a MemoryStream; on success the caller owns
		/// the returned metafile and must dispose it.
		/// </summary>
		public bool CreateMetafileInMemory(double pageWidthInInches, double pageHeightInInches, bool scaleToFit, bool isLandscape, out Metafile metafile, out int totalNumberOfPages)
		{
			metafile = null;
			totalNumberOfPages = 0;
			bool returnBoolean = true;

			try
			{
				using (var graphics = CreateGraphics())
				{
					// http://msdn.microsoft.com/en-us/library/3az0z2c6.aspx
					var hdc = graphics.GetHdc();
					try
					{
						PointF upperLeft = PointF.Empty;
						var rectF = new RectangleF(
							upperLeft,
							new SizeF(
								Convert.ToSingle(pageWidthInInches),
								Convert.ToSingle(pageHeightInInches)));

						if (scaleToFit)
						{
							metafile = new Metafile(new System.IO.MemoryStream(), hdc, rectF, MetafileFrameUnit.Inch, EmfType.EmfOnly);
						}
						else
						{
							metafile = new Metafile(new System.IO.MemoryStream(), hdc, EmfType.EmfOnly);
						}
					}
					finally
					{
						graphics.ReleaseHdc(hdc);
					}
				}

				if (metafile == null)
				{
					return false;
				}

				DrawToMetafile(metafile, pageWidthInInches, pageHeightInInches, scaleToFit, isLandscape, out totalNumberOfPages);
			}
			catch( Exception )
			{
				returnBoolean = false;
			}

			return returnBoolean;
		}

		/// <summary>
		/// Null when the loaded model is of another type or no model is loaded.
		/// </summary>
		protected CanvasDrawingControlModel CanvasDrawingControlModel
		{
			get
			{
				return UserControlModel as CanvasDrawingControlModel;
			}
		}

        private GenericGetOneObjectEventHandler<DrawingColor> m_backgroundColorDelegate;
        protected GenericGetOneObjectEventHandler<DrawingColor> BackgroundColorDelegate
        {
            get { return m_backgroundColorDelegate; }
        }

        private GenericGetOneObjectEventHandler<DrawingColor> m_foregroundColorDelegate;
        protected GenericGetOneObjectEventHandler<DrawingColor> ForegroundColorDelegate 
        {
            get { return m_foregroundColorDelegate; }
        }

        private GenericGetOneObjectEventHandler<DrawingColor> m_selectionColorDelegate;
        protected GenericGetOneObjectEventHandler<DrawingColor> SelectionColorDelegate
        {
            get { return m_selectionColorDelegate; }
        }

        private GenericGetOneObjectEventHandler<int> m_selectionHandleSizeInPixelsDelegate;
        protected GenericGetOneObjectEventHandler<int> SelectionHandleSizeInPixelsDelegate
        {
            get { return m_selectionHandleSizeInPixelsDelegate; }
        }

        public void SetBackgroundColorDelegate(GenericGetOneObjectEventHandler<DrawingColor> backgroundColorDelegate)
        {
            m_backgroundColorDelegate = backgroundColorDelegate;
        }

        public void SetForegroundColorDelegate(GenericGetOneObjectEventHandler<DrawingColor> foregroundColorDelegate)
        {
            m_foregroundColorDelegate = foregroundColorDelegate;
        }

        /// <summary>
        /// Stored for later use by LoadUserControl, and forwarded at once when a canvas already
        /// exists.
        /// </summary>
        public void SetSelectionColorDelegate(GenericGetOneObjectEventHandler<DrawingColor> selectionColorDelegate)
        {
            m_selectionColorDelegate = selectionColorDelegate;
            if(this.Canvas != null)
            {
                this.Canvas.SetSelectionColorDelegate(selectionColorDelegate);
            }
        }

        public void SetSelectionHandleSizeInPixelsDelegate(GenericGetOneObjectEventHandler<int> selectionHandleSizeInPixelsDelegate)
        {
            m_selectionHandleSizeInPixelsDelegate = selectionHandleSizeInPixelsDelegate;
            if(this.Canvas != null)
            {
                this.Canvas.SetSelectionHandleSizeInPixelsDelegate(selectionHandleSizeInPixelsDelegate);
            }
        }

		/// <summary>
		/// Releases the driver, the reference graphics and the buffer; the buffer context came from
		/// BufferedGraphicsManager.Current and is only referenced here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();

				DisposeLibrary.SafeDispose(ref m_canvasDriver);
				DisposeLibrary.SafeDispose(ref m_referenceGraphics);
				DisposeLibrary.SafeDispose(ref m_backBufferGraphics);
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Resize and MouseWheel are wired here, and the other mouse, key and visibility handlers
		/// in InitializeComponent. Canvas and tool-manager subscriptions are only made when the
		/// model and its parts exist at this point.
		/// </summary>
		protected override void InitializeEvents()
		{
			base.InitializeEvents();

			this.Resize += new EventHandler(GDICanvasDrawingControl_Resize);
			this.MouseWheel += new MouseEventHandler(GDICanvasDrawingControl_MouseWheel);
            if(CanvasDrawingControlModel != null)
            {
                if(CanvasDrawingControlModel.Canvas != null)
                {
                    CanvasDrawingControlModel.Canvas.CanvasScalesChanged += Canvas_CanvasScalesChanged;
                }

                if(CanvasToolManager != null)
                {
                    CanvasToolManager.CursorChanged += new CursorChangedEventHandler(CanvasToolManager_CursorChanged);
                    CanvasToolManager.ToolChanged += new ToolChangedEventHandler(CanvasToolManager_ToolChanged);
                }
            }

			ZoomStateCollection.CanZoomPreviousChanged += new EventHandler(ZoomStateCollection_CanZoomPreviousChanged);
			ZoomStateCollection.CanZoomNextChanged += new EventHandler(ZoomStateCollection_CanZoomNextChanged);
		}

		/// <summary>
		/// Mirrors InitializeEvents; removing a newly created delegate works because delegates
		/// compare equal by target and method.
		/// </summary>
		protected override void DisposeEvents()
		{
			base.DisposeEvents();

			this.Resize -= new EventHandler(GDICanvasDrawingControl_Resize);
			this.MouseWheel -= new MouseEventHandler(GDICanvasDrawingControl_MouseWheel);
			if (CanvasDrawingControlModel != null)
			{
                if(CanvasDrawingControlModel.Canvas != null)
                {
                    CanvasDrawingControlModel.Canvas.CanvasScalesChanged -= Canvas_CanvasScalesChanged;
                }

                if(CanvasToolManager != null)
                {
                    CanvasToolManager.CursorChanged -= new CursorChangedEventHandler(CanvasToolManager_CursorChanged);
                    CanvasToolManager.ToolChanged -= new ToolChangedEventHandler(CanvasToolManager_ToolChanged);
                }
			}

			ZoomStateCollection.CanZoomPreviousChanged -= new EventHandler(ZoomStateCollection_CanZoomPreviousChanged);
			ZoomStateCollection.CanZoomNextChanged -= new EventHandler(ZoomStateCollection_CanZoomNextChanged);

		}

		/// <summary>
		/// Without a model or in the designer, the base paint runs; otherwise the canvas is redrawn
		/// into the back buffer, presented in one copy, and ControlRedrawn is raised.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (DesignMode || this.CanvasDrawingControlModel == null)
			{
				base.OnPaint(e);
				return;
			}
			DrawCanvas();

			CopyBackBufferToGraphics(e.Graphics);

			OnControlRedrawn();
		}

        /// <summary>
        /// Redraws the underlying canvas without repainting the entire control.
        /// This allows for a smoothwer refresh.
        /// </summary>
        public void RedrawCanvas()
        {
            DrawCanvas();
        }

		protected override void WndProc(ref Message m)
		{
			// WM_CONTEXTMENU
			if (m.Msg == 0x007b)
			{
				// Builds a synthetic right-click at the cursor's client position so interactions
				// and tools can handle keyboard- and mouse-triggered menu requests the same way;
				// base WndProc still runs afterwards.
				var screen = PointToClient(Cursor.Position);
				var mouseEventArgs = new MouseEventArgs(MouseButtons.Right, 1, screen.X, screen.Y, 0);

                if (CurrentInteraction != null)
                {
                    CurrentInteraction.HandleMenuRequest(this, mouseEventArgs);
                }
                else if (this.CurrentTool != null)
                {
                   this.CurrentTool.HandleMenuRequest(this, mouseEventArgs);
                }
            }


			base.WndProc(ref m);
		}


		private System.Drawing.Graphics ReferenceGraphics
		{
			get
			{
				return m_referenceGraphics;
			}
			set
			{
				m_referenceGraphics = value;
			}
		}


		private System.Drawing.BufferedGraphicsContext BackBufferGraphicsManager
		{
			get
			{
				return m_backBufferGraphicsManager;
			}
			set
			{
				m_backBufferGraphicsManager = value;
			}
		}

		private System.Drawing.BufferedGraphics BackBufferGraphics
		{
			get
			{
				return m_backBufferGraphics;
			}
			set
			{
				m_backBufferGraphics = value;
			}
		}

		private GDICanvasDriver GDICanvasDriver
		{
			get
			{
				return m_canvasDriver;

			}
			set
			{
				m_canvasDriver = value;
			}
		}

		private ICanvasInteraction CurrentInteraction
		{
			get
			{
				return m_currentInteraction;
			}
			set
			{
				m_currentInteraction = value;
			}
		}

        private Stack<ICanvasInteraction> InteractionStack
        {
            get
            {
                return m_interactionStack;
            }
        }

        /// <summary>
        /// Null when the tool manager is absent, so input handlers fall through to no tool.
        /// </summary>
        private ICanvasTool CurrentTool
        {
            get
            {
                if (CanvasToolManager != null)
                {
                    return CanvasToolManager.CurrentTool;
                }
                return null;
            }
        }

		private ICanvasToolManager CanvasToolManager
		{
			get
			{
				return CanvasDrawingControlModel.CanvasToolManager;
			}
		}

        /// <summary>
        /// Peeks without removing; null when nothing is saved.
        /// </summary>
        private ICanvasInteraction InteractionToRestore
        {
            get
            {
                if (this.InteractionStack.Count == 0)
                {
                    return null;
                }
                return this.InteractionStack.Peek();
            }
        }

		private StateCounter BlockAddZoomCounter
		{
			get
			{
				return m_blockAddZoomCounter;
			}
		}

		private ZoomStateCollection ZoomStateCollection
		{
			get
			{
				return m_zoomStateCollection;
			}
		}

		private bool Panning
		{
			get
			{
				return m_panning;
			}
			set
			{
				m_panning = value;
			}
		}

		private bool ForceBackgroundToBeWhite
		{
			get
			{
				return m_forceBackgroundToBeWhite;
			}
			set
			{
				m_forceBackgroundToBeWhite = value;
			}
		}


		private void InitializeReferenceGraphics()
		{
			ReferenceGraphics = this.CreateGraphics();
		}

		/// <summary>
		/// Subscribes to camera changes before setting up coordinates, so extents changes raised
		/// during setup already reach the handler, which checks for the driver field not being
		/// assigned yet.
		/// </summary>
		private GDICanvasDriver NewGDICanvasDriver(System.Drawing.Graphics graphics)
		{
			var gdiCanvasDriver = new GDICanvasDriver(graphics, false);

			gdiCanvasDriver.CameraDriver.ExtentsChanged += CameraDriver_ExtentsChanged;

            if(CanvasDrawingControlModel != null && CanvasDrawingControlModel.Canvas != null)
            {
                SetupCoordinateSystem(gdiCanvasDriver, CanvasDrawingControlModel.Canvas.HorizontalScale, CanvasDrawingControlModel.Canvas.VerticalScale, false);
            }

			return gdiCanvasDriver;
		}

		private void SetupCoordinateSystem()
		{
			SetupCoordinateSystem(false);
		}
		private void SetupCoordinateSystem(bool forMetafile)
		{
			this.SetupCoordinateSystem(this.GDICanvasDriver,
                CanvasDrawingControlModel.Canvas.HorizontalScale,
                CanvasDrawingControlModel.Canvas.VerticalScale, 
                forMetafile);
		}
		private void SetupCoordinateSystem(bool forMetafile, double horizontalScale, double verticalScale)
		{
			this.SetupCoordinateSystem(this.GDICanvasDriver, horizontalScale, verticalScale, forMetafile);
		}

		/// <summary>
		/// Keeps the world-per-pixel scale constant across size changes when FitOnResize is off.
		/// Example: growing from 400 to 800 pixels wide doubles the camera width, so content keeps
		/// its size and more becomes visible. The zero checks avoid dividing by a zero old size and
		/// collapsing the view to a zero size.
		/// </summary>
		private void SetupCoordinateSystem(ICanvasDriver canvasDriver, double horizontalDrawingScale, double verticalDrawingScale, bool forMetafile)
		{
			GeometryRectangle cameraExtents = canvasDriver.CameraDriver.Extents;

			if (!this.FitOnResize)
			{
				// scale the extents to correspond to the drawing control size
				// leave cameraExtents intact so that the points in the center of the current control view stay the same
				double oldWidth = canvasDriver.ViewportWidth;
				double oldHeight = canvasDriver.ViewportHeight;
				double newWidth = this.ClientRectangle.Width;
				double newHeight = this.ClientRectangle.Height;
				if (oldWidth != 0 && oldHeight != 0 && newWidth != 0 && newHeight != 0)
				{
					double widthRatio = newWidth / oldWidth;
					double heightRatio = newHeight / oldHeight;
					cameraExtents.Width *= widthRatio;
					cameraExtents.Height *= heightRatio;
					canvasDriver.CameraDriver.ZoomExtents(cameraExtents.Left, cameraExtents.Right, cameraExtents.Bottom, cameraExtents.Top);
				}

			}

			// Metafile setup uses the same camera extents and client size but the driver's
			// metafile variant of the mapping.
			if (forMetafile)
			{
				canvasDriver.SetupCoordinateSystemForMetafile(cameraExtents, this.ClientRectangle.Width, this.ClientRectangle.Height,
																	horizontalDrawingScale, verticalDrawingScale);

				return;
			}

			canvasDriver.SetupCoordinateSystem(cameraExtents, this.ClientRectangle.Width, this.ClientRectangle.Height,
												horizontalDrawingScale, verticalDrawingScale);
		}

		/// <summary>
		/// Frees any old buffer, then allocates one matching the client area; MaximumBuffer is set
		/// one pixel larger than the control so the allocation fits within it. An existing driver
		/// is rebound to the new buffer graphics, otherwise a new one is created on it.
		/// </summary>
		private void ReInitializeBackBufferGraphicsAndDriver()
		{
			if (BackBufferGraphics != null)
			{
				DisposeLibrary.SafeDispose(ref m_backBufferGraphics);
			}

			BackBufferGraphicsManager.MaximumBuffer = new Size(Width + 1, Height + 1);
			BackBufferGraphics = BackBufferGraphicsManager.Allocate(ReferenceGraphics, this.ClientRectangle);

			if (GDICanvasDriver != null)
			{
				GDICanvasDriver.ReInitializeOnGraphics(BackBufferGraphics.Graphics, false);

                if(CanvasDrawingControlModel != null && CanvasDrawingControlModel.Canvas != null)
                {
                    SetupCoordinateSystem();
                }
			}
			else
			{
				GDICanvasDriver = NewGDICanvasDriver(BackBufferGraphics.Graphics);
			}
		}

		/// <summary>
		/// Sets color keying from the current background and foreground colors before clearing,
		/// then makes sure fonts are registered before the canvas draws through the driver.
		/// </summary>
		private void DrawCanvas()
		{
            this.GDICanvasDriver.DrawDriver.SetColorKeyData(this.BackgroundColor, this.ForegroundColor);
            this.GDICanvasDriver.DrawDriver.SetIsColorKeyingEnabled(true);

			this.GDICanvasDriver.DrawDriver.Clear(this.BackgroundColor);

            this.CanvasDrawingControlModel.Canvas.EnsureAllFontsAreRegistered(this.GDICanvasDriver);
			this.CanvasDrawingControlModel.Canvas.Draw(this.GDICanvasDriver);
		}

		private void CopyBackBufferToGraphics(Graphics graphics)
		{
			BackBufferGraphics.Render(graphics);
		}

		/// <summary>
		/// Fits the camera to the visible content, or to the default box when there is none, then
		/// widens it by 5% through ZoomOut. That ZoomOut call is what records the zoom state, and
		/// only the flags given here trigger coordinate setup and repaint.
		/// </summary>
		private void ZoomExtents(bool resetCoordinateSystem, bool forceRedraw)
		{

			GeometryRectangle visibleExtents = CanvasDrawingControlModel.Canvas.GetVisibleExtents(GDICanvasDriver, GeometryPoint.Empty);

			if (visibleExtents.IsEmpty)
			{
				visibleExtents = STARTING_EMPTY_CANVAS_EXTENTS;
			}

			GDICanvasDriver.CameraDriver.ZoomExtents(visibleExtents.Left, visibleExtents.Right, visibleExtents.Bottom, visibleExtents.Top);
			ZoomOut(ZOOM_EXTENTS_BUFFER_PERCENTAGE, false, false);

			if (resetCoordinateSystem)
			{
				SetupCoordinateSystem();
			}

			if (forceRedraw)
			{
				this.Refresh();
			}
		}

		/// <summary>
		/// The limit is checked before zooming, so the last allowed step may end beyond the limit;
		/// further steps are then refused.
		/// </summary>
		private void ZoomIn(double percent, bool resetCoordinateSystem, bool forceRedraw)
		{
			if (GetCurrentZoom() > ZOOM_IN_PERCENT_LIMIT)
			{
				return;
			}

			GDICanvasDriver.CameraDriver.ZoomIn(percent);
			AddZoomState(GDICanvasDriver.CameraDriver.Extents);

			if (resetCoordinateSystem)
			{
				SetupCoordinateSystem();
			}

			if (forceRedraw)
			{
				this.Refresh();
			}
		}

		/// <summary>
		/// Shifts the camera by the offset from the world point now at the window center to (x, y),
		/// with recording blocked, so only the following zoom adds a history entry.
		/// </summary>
		private void ZoomInAndCenterOn(double percent, double x, double y, bool resetCoordinateSystem, bool forceRedraw)
		{
			Point windowCenter = new Point(Width / 2, Height / 2);
			GeometryPoint worldCenter = TransformWindowToWorld(windowCenter);
			BlockAddZoomCounter.IncrementCounter();
			try
			{
				Pan((x - worldCenter.X), (y - worldCenter.Y), false, false);
			}
			finally
			{
				BlockAddZoomCounter.DecrementCounter();
			}
			ZoomIn(percent, resetCoordinateSystem, forceRedraw);
		}

		private void ZoomInWindow(double left, double right, double bottom, double top, bool resetCoordinateSystem, bool forceRedraw)
		{
			if (GetCurrentZoom() > ZOOM_IN_PERCENT_LIMIT)
			{
				return;
			}

			// The window is rebuilt as a GeometryRectangle and its edges are passed back to the
			// camera, instead of passing the raw arguments through.
			GeometryRectangle ourRectangle = GeometryRectangle.FromLTRB(left, top, right, bottom);
			GDICanvasDriver.CameraDriver.ZoomExtents(ourRectangle.Left, ourRectangle.Right, ourRectangle.Bottom, ourRectangle.Top);


			AddZoomState(GDICanvasDriver.CameraDriver.Extents);

			if (resetCoordinateSystem)
			{
				SetupCoordinateSystem();
			}

			if (forceRedraw)
			{
				this.Refresh();
			}
		}

		private void ZoomOut(double percent, bool resetCoordinateSystem, bool forceRedraw)
		{
			if (GetCurrentZoom() < ZOOM_OUT_PERCENT_LIMIT)
			{
				return;
			}

			GDICanvasDriver.CameraDriver.ZoomOut(percent);
			AddZoomState(GDICanvasDriver.CameraDriver.Extents);

			if (resetCoordinateSystem)
			{
				SetupCoordinateSystem();
			}

			if (forceRedraw)
			{
				this.Refresh();
			}
		}

		private void ZoomOutAndCenterOn(double percent, double x, double y, bool resetCoordinateSystem, bool forceRedraw)
		{
			Point windowCenter = new Point(Width / 2, Height / 2);
			GeometryPoint worldCenter = TransformWindowToWorld(windowCenter);
			BlockAddZoomCounter.IncrementCounter();
			try
			{
				Pan((x - worldCenter.X), (y - worldCenter.Y), false, false);
			}
			finally
			{
				BlockAddZoomCounter.DecrementCounter();
			}
			ZoomOut(percent, resetCoordinateSystem, forceRedraw);
		}

		/// <summary>
		/// Zooms out so that the current view fits inside the given box. Example: a 100-unit-wide
		/// view and a 50-unit box give zoomRatioX 0.5 and newHalfWidth 0.5 * 100 / 0.5 = 100, so
		/// the new view is 200 wide, larger by the ratio of view to box.
		/// </summary>
		private void ZoomOutWindow(double left, double right, double bottom, double top, bool resetCoordinateSystem, bool forceRedraw)
		{
			if (GetCurrentZoom() < ZOOM_OUT_PERCENT_LIMIT)
			{
				return;
			}

			var worldDistance = GDICanvasDriver.TransformDriver.TransformWindowToWorldDistance(this.Size);
			var desiredWidth = right - left;
			var desiredHeight = Math.Abs(top - bottom);
			var zoomRatioX = desiredWidth / worldDistance.X;
			var zoomRatioY = desiredHeight / worldDistance.Y;
			var newHalfWidth = 0.5 * (worldDistance.X / zoomRatioX);
			var newHalfHeight = 0.5 * (worldDistance.Y / zoomRatioY);
			var centerX = left + 0.5 * desiredWidth;
			var centerY = Math.Min(top, bottom) + 0.5 * desiredHeight;
			var targetWorldPoint = new GeometryPoint(centerX, centerY);
			// The box center's window position is captured before zooming, so after the zoom the
			// world point now under that pixel can be compared with the view center.
			var targetWindowPoint = GDICanvasDriver.TransformDriver.TransformWorldToWindowPoint(targetWorldPoint);
			var centerWindowPoint = new Point(Width / 2, Height / 2);
			var centerPoint = GDICanvasDriver.TransformDriver.TransformWindowToWorldPoint(centerWindowPoint);

			BlockAddZoomCounter.IncrementCounter();
			try
			{
				// The zoom keeps the current center and is applied with recording blocked; the
				// final Pan records the one history entry for the whole operation.
				ZoomInWindow(centerPoint.X - newHalfWidth, centerPoint.X + newHalfWidth, centerPoint.Y - newHalfHeight, centerPoint.Y + newHalfHeight, true, false);
			}
			finally
			{
				BlockAddZoomCounter.DecrementCounter();
			}

			centerPoint = GDICanvasDriver.TransformDriver.TransformWindowToWorldPoint(centerWindowPoint);
			var targetPoint = GDICanvasDriver.TransformDriver.TransformWindowToWorldPoint(targetWindowPoint);

			Pan(centerPoint.X - targetPoint.X, centerPoint.Y - targetPoint.Y, resetCoordinateSystem, forceRedraw);
		}

		/// <summary>
		/// Pans during a middle-button drag are not recorded; EndPan records the final position
		/// once.
		/// </summary>
		private void Pan(double x, double y, bool resetCoordinateSystem, bool forceRedraw)
		{
			GDICanvasDriver.CameraDriver.Pan(x, y);

			if (!Panning)
			{
				AddZoomState(GDICanvasDriver.CameraDriver.Extents);
			}

			if (resetCoordinateSystem)
			{
				SetupCoordinateSystem();
			}

			if (forceRedraw)
			{
				this.Refresh();
			}
		}

		/// <summary>
		/// Measures the world size of one pixel, ignoring axis direction, and inverts it to pixels
		/// per world unit. Example: a pixel of 0.5 world units gives 2.
		/// </summary>
		private GeometryPoint CalculateDeviceToWorldRatio()
		{
			GeometryPoint worldDistance = GDICanvasDriver.TransformDriver.TransformWindowToWorldDistance(new System.Drawing.Size(1, 1));

			worldDistance.X = Math.Abs(worldDistance.X);
			worldDistance.Y = Math.Abs(worldDistance.Y);

			return (new GeometryPoint(1 / worldDistance.X, 1 / worldDistance.Y));
		}

		private double GetZoomFactorAt100Percent()
		{
			return PIXELS_PER_FOOT_AT_100_PERCENT;
		}

		/// <summary>
		/// Skips work in the designer, before the handle exists, without a parent form, and while
		/// minimized. A zero dimension is forced to 1 so the buffer is never allocated at zero
		/// size.
		/// </summary>
		private void GDICanvasDrawingControl_Resize(object sender, EventArgs e)
		{
			if (DesignMode)
			{
				return;
			}

			if (!Created)
			{
				return;
			}

			var form = FindForm();

			// this shouldn't have to happen
			if (form == null)
			{
				return;
			}

			if (form.WindowState == FormWindowState.Minimized)
			{
				return;
			}

			if (Width == 0)
			{
				Width = 1;
			}

			if (Height == 0)
			{
				Height = 1;
			}

			ReInitializeBackBufferGraphicsAndDriver();

			if (GDICanvasDriver != null && this.CanvasDrawingControlModel != null && this.CanvasDrawingControlModel.Canvas != null)
			{
				SetupCoordinateSystem();
			}

			Refresh();
		}

		/// <summary>
		/// Visibility changes go through the resize path so the buffer and coordinates match the
		/// size the control has when shown.
		/// </summary>
		private void GDICanvasDrawingControl_VisibleChanged(object sender, EventArgs e)
		{
			GDICanvasDrawingControl_Resize(this, EventArgs.Empty);
		}

		/// <summary>
		/// Uses the new scales from the event arguments and rebuilds coordinates without
		/// repainting.
		/// </summary>
		private void Canvas_CanvasScalesChanged(ICanvas canvas,
                                                double oldHorizontalScale, 
                                                double oldVerticalScale,
                                                double newHorizontalScale, 
                                                double newVerticalScale)
		{
			if (GDICanvasDriver != null)
			{
				SetupCoordinateSystem(GDICanvasDriver, newHorizontalScale, newVerticalScale, false);
			}
		}

		/// <summary>
		/// Converts the lower-left and upper-right corners, then takes minimum and absolute
		/// differences, because the window Y axis may run opposite to world Y. Example: window
		/// points (10, 90) and (50, 20) give a rectangle at (10, 20) with size 40 x 70.
		/// </summary>
		private Rectangle TransformWorldToWindowRectangle(GeometryRectangle worldRectangle)
		{
			var profileLineLowerLeft = GDICanvasDriver.TransformDriver.TransformWorldToWindowPoint(new GeometryPoint(worldRectangle.Left, worldRectangle.Bottom));
			var profileLineUpperRight = GDICanvasDriver.TransformDriver.TransformWorldToWindowPoint(new GeometryPoint(worldRectangle.Right, worldRectangle.Top));

			var left = Math.Min(profileLineLowerLeft.X, profileLineUpperRight.X);
			var top = Math.Min(profileLineLowerLeft.Y, profileLineUpperRight.Y);
			var width = Math.Abs(profileLineLowerLeft.X - profileLineUpperRight.X);
			var height = Math.Abs(profileLineLowerLeft.Y - profileLineUpperRight.Y);

			return new Rectangle(left, top, width, height);
		}

		private Point[] TransformWorldToWindowPolyline(GeometryPoint[] worldPolyline)
		{
			var polylineView = new Point[worldPolyline.Length];
			for (int i = 0; i < worldPolyline.Length; i++)
			{
				polylineView[i] = GDICanvasDriver.TransformDriver.TransformWorldToWindowPoint(worldPolyline[i]);
			}

			return polylineView;
		}

		private void CancelInteraction()
		{
			if (CurrentInteraction != null)
			{
				CurrentInteraction.CancelInteraction(this);
			}
		}

		/// <summary>
		/// The single place that writes zoom history; while the block counter is non-zero the state
		/// is dropped and ViewChanged is not raised.
		/// </summary>
		private void AddZoomState(GeometryRectangle zoomState)
		{
			if (!BlockAddZoomCounter.IsZero())
				return;

			ZoomStateCollection.AddZoomState(zoomState);

            OnViewChanged();
		}

		private void BeginPan()
		{
			Panning = true;
		}

		private void EndPan()
		{
			Panning = false;
			AddZoomState(GDICanvasDriver.CameraDriver.Extents);
		}

		/// <summary>
		/// Rebinds the screen driver to the metafile's graphics, records the canvas, and in the
		/// finally block binds the driver back to its previous graphics and screen coordinates.
		/// Inch page units with a page scale of 1 / horizontal scale, plus a Y flip, map drawing
		/// units onto the page.
		/// </summary>
		private void DrawToMetafile(Metafile metafile, 
                                    double pageWidthInInches, 
                                    double pageHeightInInches, 
                                    bool scaleToFit, 
                                    bool isLandscape, 
                                    out int totalNumberOfPages)
		{
			var horizontalDrawingScale = CanvasDrawingControlModel.Canvas.HorizontalScale;
			var verticalDrawingScale = CanvasDrawingControlModel.Canvas.VerticalScale;

			using (Graphics graphics = Graphics.FromImage(metafile))
			{
				graphics.PageUnit = GraphicsUnit.Inch;
			    graphics.PageScale = 1f / (float)horizontalDrawingScale;

				graphics.ScaleTransform(1, -1, MatrixOrder.Prepend);

                // The driver's current graphics is kept so the finally block can rebind it; its
                // pixel offset mode is set to Half here.
                var graphicsBackup = this.GDICanvasDriver.Graphics; // back up other graphics.
                graphicsBackup.PixelOffsetMode = PixelOffsetMode.Half;
				try
				{
				GDICanvasDriver.ReInitializeOnGraphics(graphics, false);
			    SetupCoordinateSystem(true, horizontalDrawingScale, verticalDrawingScale);

				var extents = this.Canvas.GetVisibleExtents(this.CanvasDriver, GeometryPoint.Empty);

				#region scale to fit
				if (scaleToFit)
				{
					ApplyScaleAndTranslationTransformationForScaleToFit(graphics, 
                        extents, 
                        isLandscape, 
                        horizontalDrawingScale, 
                        verticalDrawingScale, 
                        pageWidthInInches, 
                        pageHeightInInches);
				}
				else
				{
					// Without scale-to-fit, the drawing is only shifted so the extents' left and
					// top edges fall at the page origin, in drawing units.
					graphics.TranslateTransform(((float)(-extents.Left / this.CanvasDriver.HorizontalDrawingScale)),
												((float)(-extents.Top / this.CanvasDriver.VerticalDrawingScale)));
				}
				#endregion

				// Page count is the tiled grid over the extents. Example: extents 1000 wide at
				// horizontal scale 100 are 10 units, and with 8.5-inch pages that is ceiling(1.18)
				// = 2 across; 500 high at vertical scale 100 on 11-inch pages is 1 down, so 2
				// pages in total.
				double totalPageWidthInUnits = Math.Abs(extents.Width) / this.CanvasDriver.HorizontalDrawingScale;
				double totalPageHeightInUnits = Math.Abs(extents.Height) / this.CanvasDriver.VerticalDrawingScale;
				int numberOfPagesWidth = (int)Math.Ceiling(totalPageWidthInUnits / pageWidthInInches);
				int numberOfPagesHeight = (int)Math.Ceiling(totalPageHeightInUnits / pageHeightInInches);
				totalNumberOfPages = numberOfPagesWidth * numberOfPagesHeight;

                // Print Preview
                this.ForceBackgroundToBeWhite = true;
                try
                {
                    if (GeneratingPrintPreview)
                    {
                        this.DrawCanvas();
                    }

                    // Redraw paints synchronously, and OnPaint draws through the driver, which is
                    // now bound to the metafile graphics, so this records the canvas into the
                    // metafile.
                    this.Redraw();
                    // A fully transparent outline of the extents makes the recorded drawing cover
                    // the whole extents without adding visible lines.
                    this.DrawInvisibleRectangle(extents);
                }
                finally
                {
                    this.ForceBackgroundToBeWhite = false;
                }
				}
				finally
				{
                this.GDICanvasDriver.ReInitializeOnGraphics(graphicsBackup, false);
                SetupCoordinateSystem(false);
				}
            }
        }

		/// <summary>
		/// Both branches yield width = W / horizontal scale and height = H / vertical scale in page
		/// units. The longer side, or the width when portrait and the sizes match within 0.01, is
		/// fitted to the page and the other follows the aspect ratio, so the scale is uniform.
		/// Example: 20 x 10 units on an 8 x 10 page gives final size 8 x 4, scale 2.5 on both axes,
		/// and a 0.4 transform.
		/// </summary>
		private void ApplyScaleAndTranslationTransformationForScaleToFit(Graphics graphics, 
            GeometryRectangle extents, 
            bool isLandscape, 
            double horizontalDrawingScale, 
            double verticalDrawingScale,
			double pageWidthInInches,
			double pageHeightInInches)
		{
	        double scaledWidth = 0;
	        double scaledHeight = 0;
	        var extentsAdjustedWidth = Math.Abs(extents.Width);
	        var extentsAdjustedHeight = Math.Abs(extents.Height);

	        var scale1 = horizontalDrawingScale/verticalDrawingScale;
	        var widthInUnits1 = extentsAdjustedWidth/horizontalDrawingScale;
	        var heightInUnits1 = extentsAdjustedHeight/horizontalDrawingScale*scale1;

			if (isLandscape)
			{
				scale1 = verticalDrawingScale/horizontalDrawingScale;
				widthInUnits1 = extentsAdjustedWidth/verticalDrawingScale*scale1;
				heightInUnits1 = extentsAdjustedHeight/verticalDrawingScale;
			}

	        double pageFinalWidth = 0;
	        double pageFinalHeight = 0;
	        if (widthInUnits1 > heightInUnits1 ||
               (isLandscape  == false &&  
                MathLibrary.EqualsWithinAbsoluteTolerance(Math.Round(widthInUnits1, 2), Math.Round(heightInUnits1, 2), 0.01)))
            {
                pageFinalWidth = pageWidthInInches;
                scaledWidth = widthInUnits1/pageFinalWidth;
	            pageFinalHeight = heightInUnits1/widthInUnits1*pageFinalWidth;
	            scaledHeight = heightInUnits1/pageFinalHeight;
	        }
	        else
	        {
		        pageFinalHeight = pageHeightInInches;
                scaledHeight = heightInUnits1/pageFinalHeight;
				pageFinalWidth = widthInUnits1/heightInUnits1*pageFinalHeight;
	            scaledWidth = widthInUnits1/pageFinalWidth;
	        }

			var inverseScaledWidth = 1f / ((float)scaledWidth);
			var inverseScaledHeight = 1f / ((float)scaledHeight);
			graphics.ScaleTransform(inverseScaledWidth, inverseScaledHeight);

			// Leftover page space, converted to drawing units and halved, centers the fitted
			// drawing. In the example, 6 inches of spare height times 2.5 gives 15 units, shifting
			// the drawing by 7.5.
			double differenceWidth = pageWidthInInches - pageFinalWidth;
            double differenceHeight = pageHeightInInches - pageFinalHeight;
            double extraSpaceWidth = (differenceWidth) * scaledWidth;
            double extraSpaceHeight = (differenceHeight) * scaledHeight;

            float yTranslationFactor = ((float)extraSpaceHeight) * ((float)0.5);
            float xTranslationFactor = ((float)extraSpaceWidth) * ((float)0.5);

            float xTranslate = (float)(-extents.Left / horizontalDrawingScale) + xTranslationFactor;
            float yTranslate = (float)(-extents.Top / verticalDrawingScale) - yTranslationFactor;

            graphics.TranslateTransform(xTranslate, yTranslate);
        }

        private void DrawInvisibleRectangle(GeometryRectangle rectangle)
        {
            GeometryPoint[] points = new GeometryPoint[]
            {
                new GeometryPoint(rectangle.Left, rectangle.Top),
                new GeometryPoint(rectangle.Right, rectangle.Top),
                new GeometryPoint(rectangle.Right, rectangle.Bottom),
                new GeometryPoint(rectangle.Left, rectangle.Bottom),
            };

            GDICanvasDriver.DrawDriver.DrawPolyline(points, new DrawingColor(255, 255, 255, 0), 0, true);
        }

        #region Event Processing

        /// <summary>
        /// A temporary tool pushed onto the restore stack saves and suspends an active interaction,
        /// unless one is already saved. When a tool change is not a push, a saved interaction comes
        /// back unless the new tool is a navigation tool, which leaves it suspended; a finished
        /// interaction is dropped rather than restored. Without a saved interaction, the current
        /// one is cancelled but stays set. The cursor then follows the interaction, the tool, or
        /// the default.
        /// </summary>
        private void CanvasToolManager_ToolChanged(object sender, ICanvasTool canvasTool, bool toolPushedToRestoreStack)
        {
            if (toolPushedToRestoreStack)
            {
                if (this.InteractionToRestore == null && this.CurrentInteraction != null)
                {
                    this.InteractionStack.Push(this.CurrentInteraction);
                    this.PopInteraction(false);
                    this.Refresh();
                }
            }
            else
            {
                if (this.InteractionToRestore != null)
                {
                    if (canvasTool == null || canvasTool.IsNavigation == false)
                    {
                        this.CancelInteraction();
                        if (this.InteractionToRestore.IsDone == false)
                        {
                            this.PushInteraction(this.InteractionToRestore, false, false);
                        }
                        this.InteractionStack.Pop();
                    }
                }
                else
                {
                    this.CancelInteraction();
                }
            }

            if (CurrentInteraction == null)
            {
                Cursor = (canvasTool == null) ? Cursors.Default : canvasTool.Cursor;
            }
            else
            {
                this.Cursor = CurrentInteraction.Cursor;
            }
        }

        private void CanvasToolManager_CursorChanged(object sender, Cursor cursor)
        {
            this.Cursor = cursor;
        }

        #endregion


        /// <summary>
        /// Double-clicks are ignored. The middle button always records the pan start point, but
        /// shows the grab cursor and starts panning only when wheel navigation is allowed.
        /// </summary>
        private void GDICanvasDrawingControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Clicks != 1)
				return;

            if (this.CurrentInteraction != null)
            {
                this.CurrentInteraction.HandleMouseDown(this, e, ModifierKeys);
            }
			else if (this.CurrentTool != null)
			{
                this.CurrentTool.HandleMouseDown(this, e, ModifierKeys);
			}

			#region handle wheel navigation
			if (e.Button == MouseButtons.Middle)
			{
				m_lastPanMousePoint = new Point(e.X, e.Y);
				if (AllowMouseWheelNavigation)
				{
					Cursor = CanvasCursorManager.Current.GrabHand;
					BeginPan();
				}
			}
			#endregion

        }

		private void GDICanvasDrawingControl_MouseUp(object sender, MouseEventArgs e)
		{
            if (this.CurrentInteraction != null)
            {
                this.CurrentInteraction.HandleMouseUp(this, e, ModifierKeys);
            }
			else if (this.CurrentTool != null)
			{
                this.CurrentTool.HandleMouseUp(this, e, ModifierKeys);
			}

			#region handle wheel navigation
			// On middle release the cursor reverts in the same priority order as elsewhere, and
			// the sentinel is restored so the next drag starts without a jump.
			if (e.Button == MouseButtons.Middle)
			{
                if (this.CurrentInteraction != null)
                {
					Cursor = CurrentInteraction.Cursor;
				}
				else if (this.CurrentTool != null)
				{
					Cursor = CurrentTool.Cursor;
				}
				else
				{
					Cursor = Cursors.Default;
				}

				m_lastPanMousePoint.X = Int32.MinValue;
				if (AllowMouseWheelNavigation)
				{
					EndPan();
				}
			}
			#endregion
        }

		private void GDICanvasDrawingControl_MouseMove(object sender, MouseEventArgs e)
		{
            if (this.CurrentInteraction != null)
            {
                this.CurrentInteraction.HandleMouseMove(this, e, ModifierKeys);
            }
            else if (this.CurrentTool != null)
			{
                this.CurrentTool.HandleMouseMove(this, e, ModifierKeys);
			}

			#region wheel navigation
			// The world position is computed on every move, so CursorPositionChanged fires even
			// when no button is pressed.
			var mousePoint = new Point(e.X, e.Y);
			var mousePointInWorldCoordinates = TransformWindowToWorld(mousePoint);
			if (e.Button == MouseButtons.Middle)
			{
				if (m_lastPanMousePoint.X != Int32.MinValue && AllowMouseWheelNavigation)
				{
					var point = TransformWindowToWorld(m_lastPanMousePoint);
					// Pans by the world distance between the previous and current mouse points, so
					// the content follows the mouse during a drag.
					Pan(point.X - mousePointInWorldCoordinates.X, point.Y - mousePointInWorldCoordinates.Y, true, true);
				}
				m_lastPanMousePoint = mousePoint;
			}
			#endregion

			OnCursorPositionChanged(mousePointInWorldCoordinates.X, mousePointInWorldCoordinates.Y);

		}

		/// <summary>
		/// Each 120-unit notch zooms by 20%, with recording blocked, then a pan puts the world
		/// point that was under the cursor back under it and records one state. Tracing the loops:
		/// a delta of 120 gives one zoom, and a delta of 240 sets zooming to 2 and runs the outer
		/// loop twice, giving four zooms.
		/// </summary>
		private void GDICanvasDrawingControl_MouseWheel(object sender, MouseEventArgs e)
		{
			if (!AllowMouseWheelNavigation)
			{
				return;
			}

			var mousePoint = new Point(e.X, e.Y);
			var mousePointInWorldCoordinates = TransformWindowToWorld(mousePoint);

			BlockAddZoomCounter.IncrementCounter();
			try
			{
				var delta = e.Delta;
				var zooming = Math.Abs(e.Delta) / 120;
				if (delta > 0)
				{
					while (delta > 0)
					{
						for (int j = 0; j < zooming; j++)
						{
							ZoomIn(0.2, true, false);
						}
						delta -= 120;
					}
				}
				else // Wheel Down -> Zoom Out
				{
					while (delta < 0)
					{
						for (int j = 0; j < zooming; j++)
						{
							ZoomOut(0.2, true, false);
						}
						delta += 120;
					}
				}
			}
			finally
			{
				BlockAddZoomCounter.DecrementCounter();
			}

			var mousePointInWorldCoordinatesAfterTransform = TransformWindowToWorld(mousePoint);
			Pan(mousePointInWorldCoordinates.X - mousePointInWorldCoordinatesAfterTransform.X, 
                mousePointInWorldCoordinates.Y - mousePointInWorldCoordinatesAfterTransform.Y, 
                true, true);
		}

		/// <summary>
		/// An active interaction consumes key presses; the tool only sees keys when there is no
		/// interaction.
		/// </summary>
		private void GDICanvasDrawingControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (CurrentInteraction != null)
			{
				CurrentInteraction.HandleKeyDown(this, e);
				return;
			}

            if (this.CurrentTool != null)
            {
                this.CurrentTool.HandleKeyDown(this, e);
            }
        }

		private void ZoomStateCollection_CanZoomPreviousChanged(object sender, EventArgs e)
		{
			OnCanZoomPreviousChanged();
		}

		private void ZoomStateCollection_CanZoomNextChanged(object sender, EventArgs e)
		{
			OnCanZoomNextChanged();
		}

		/// <summary>
		/// The driver can be null while NewGDICanvasDriver is still building it, because coordinate
		/// setup may raise this event before the field is assigned.
		/// </summary>
		private void CameraDriver_ExtentsChanged(object sender, EventArgs e)
		{
			if (GDICanvasDriver != null)
			{
				OnCameraExtentsChanged(GDICanvasDriver.CameraDriver.Extents, GetCurrentZoom());
			}
		}

		private void OnControlRedrawn()
		{
			if (ControlRedrawn != null)
			{
				ControlRedrawn(this);
			}
        }

        private void OnViewChanged()
        {
            if (this.ViewChanged != null)
            {
                this.ViewChanged(this);
            }
        }

		private void OnCanZoomPreviousChanged()
		{
			if (CanZoomPreviousChanged != null)
			{
				CanZoomPreviousChanged(this, CanZoomPrevious);
			}
		}

		private void OnCanZoomNextChanged()
		{
			if (CanZoomNextChanged != null)
			{
				CanZoomNextChanged(this, CanZoomNext);
			}
		}

		private void OnCursorPositionChanged(double worldMousePositionX, double worldMousePositionY)
		{
			if (CursorPositionChanged != null)
			{
				CursorPositionChanged(this, new CursorPositionChangedEventArgs(worldMousePositionX, worldMousePositionY));
			}
		}

		private void OnCameraExtentsChanged(GeometryRectangle extents, double zoomPercent)
		{
			if (CameraExtentsChanged != null)
			{
				CameraExtentsChanged(this, new CameraExtentsChangedEventArgs(extents, zoomPercent));
			}
		}

		/// <summary>
		/// Double buffering is enabled on the control as well as the manual back buffer; the mouse,
		/// key and visibility handlers are wired here for the control's whole lifetime.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			this.DoubleBuffered = true;
			this.Name = "GDICanvasDrawingControl";
			this.VisibleChanged += new EventHandler(this.GDICanvasDrawingControl_VisibleChanged);
			this.MouseDown += new MouseEventHandler(this.GDICanvasDrawingControl_MouseDown);
			this.MouseMove += new MouseEventHandler(this.GDICanvasDrawingControl_MouseMove);
			this.MouseUp += new MouseEventHandler(this.GDICanvasDrawingControl_MouseUp);
			this.KeyDown += new KeyEventHandler(this.GDICanvasDrawingControl_KeyDown);
			this.ResumeLayout(false);
		}
	}
}
