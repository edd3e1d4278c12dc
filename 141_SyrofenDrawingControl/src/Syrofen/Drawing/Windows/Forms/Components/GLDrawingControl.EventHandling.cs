/*
 * Routes the control's Windows Forms events, and the notifications of its drawing, tool manager,
 * selection, control model, project and application lock, into view updates and public events.
 * Most mouse and key input goes first to CurrentInteraction and, only when none is active, to
 * CurrentTool. After that the control does its own navigation: middle-button pan, wheel zoom and
 * key pans. Most of this is skipped when DrawCurrentViewWindowDecoration is set, meaning the
 * control is the aerial view that draws the main view's window as a decoration. Drawing runs
 * through Redraw, then RedrawCore, then ShowBackBuffer, and coordinate conversions acquire the
 * device's resource context first. m_paintGraphics is set only while OnPaint runs, and
 * m_lastMousePoint.X holding Double.MinValue marks "no previous pan point".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Resources;
using Syrofen.Drawing.Support;
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsLibrary.OpenGL;
using Syrofen.Maps;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using GeometryPoint = Syrofen.Support.Support.GeometryPoint;
using GeometryRectangle = Syrofen.Support.Support.GeometryRectangle;
using Point = System.Drawing.Point;

namespace Syrofen.Drawing.Windows.Forms.Components
{
	/// <summary>
	/// Windows Forms component for drawing InfoMapBase graphics.
	/// </summary>
	public partial class GLDrawingControl : SyrofenUserControl, IGLDrawingControl
	{
		#region IDXFExportable Members

		/// <summary>
		/// Returns without writing anything when there is no drawing or project. Block definitions
		/// are put on the writer before any layer's entities, and writer.Write is called once,
		/// after every layer has been added.
		/// </summary>
		public void ExportToDXF(string aFilePath, IDXFExportSettings settings)
		{
			if (Drawing == null || Project == null)
				return;

			// The formatter is found by the name of the standard DXF export formatter, so numbers
			// in the file follow the project's presentation settings for that formatter.
			NumericFormatter numberFormatter = Project.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.DXF_Export)];
			Cursor.Current = Cursors.WaitCursor;
			ILayerDefinition[] layerDefinitions = Drawing.GetLayerDefinitions();
			DXFWriter writer = new DXFWriter(aFilePath);
			ColorIndexLookupMap map = new ColorIndexLookupMap();
			HashSet<Pair> blocksToAdd = new HashSet<Pair>();
			ExportBlocksToDXF(writer);

            // The colour lookup map and the blocksToAdd set are shared by all layers. Each
            // definition is cast to the concrete LayerDefinition, so a definition of any other
            // type throws InvalidCastException.
            for (int x = 0; x < layerDefinitions.Length; x++)
            {
                ((LayerDefinition)(layerDefinitions[x])).ExportToDXF(writer, numberFormatter, 
                    map, settings, blocksToAdd);
            }
			writer.Write();
		}

		#endregion


        /// <summary>
        /// Registers the symbol library's block definitions on the writer; ExportToDXF calls it
        /// before the layers so their entities can refer to those blocks.
        /// </summary>
        public  void ExportBlocksToDXF(DXFWriter aWriter)
        {
            DrawingSymbolLibrary.Current.InitializeDXFBlockDrawingSymbols(aWriter);
        }
            


		#region Event handling

		protected override void OnPaint(PaintEventArgs e)
		{
			// Since this is a user control and the OnPaint happens when the control is
			//	first loaded, we don't want to redraw since the device or drawing have not yet been
			//	created and would fail.
			//
			if (DesignMode)
				return;
			// The paint Graphics is exposed only while Redraw runs; the finally clears it so it
			// never outlives the paint event.
			m_paintGraphics = e.Graphics;
			try { Redraw(); }
			finally { m_paintGraphics = null; }
		}

		/// <summary>
		/// Outside the designer the background is not erased here; the whole view comes from Redraw
		/// in OnPaint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
            if (DesignMode)
                base.OnPaintBackground(pevent);
		}

		/// <summary>
		/// Each of these On… helpers raises its public event with this control as sender, and
		/// raises nothing when there are no subscribers.
		/// </summary>
		private void OnMapSelectionChanged(MapSelectionChangedEventArgs e)
		{
			if (MapSelectionChanged != null)
				MapSelectionChanged(this, e);
		}

		private void OnElementDoubleClicked(ElementDoubleClickedEventArgs e)
		{
			if (ElementDoubleClicked != null)
				ElementDoubleClicked(this, e);
		}

		private void OnCanZoomPreviousChanged(CanZoomChangedEventArgs e)
		{
			if (CanZoomPreviousChanged != null)
				CanZoomPreviousChanged(this, e);
		}

		private void OnCanZoomNextChanged(CanZoomChangedEventArgs e)
		{
			if (CanZoomNextChanged != null)
				CanZoomNextChanged(this, e);
		}

		private void OnCursorPositionChanged(CursorPositionChangedEventArgs e)
		{
			if (CursorPositionChanged != null)
				CursorPositionChanged(this, e);
		}

		private void OnCameraExtentsChanged(CameraExtentsChangedEventArgs e)
		{
			if (CameraExtentsChanged != null)
				CameraExtentsChanged(this, e);
		}

		private void OnControlRedrawn()
		{
			if (ControlRedrawn != null)
				ControlRedrawn(this, EventArgs.Empty);
		}

		private void OnViewChanged(ViewChangedEventArgs e)
		{
			if (ViewChanged != null)
				ViewChanged(this, e);
		}

		/// <summary>
		/// In the main view (no decoration) the drawing is told its view window moved, so aerial
		/// views can update. CameraExtentsChanged is raised in both cases with the new extents and
		/// zoom.
		/// </summary>
		private void Camera_ExtentsChanged(object sender, EventArgs e)
		{
			if (DrawCurrentViewWindowDecoration == false && Drawing != null)
			{
				Drawing.NotifyCurrentViewWindowChanged();
			}

			OnCameraExtentsChanged(new CameraExtentsChangedEventArgs(GLDevice.Camera.Extents, GetCurrentZoom()));
		}

		/// <summary>
		/// Only the aerial control redraws on this request, and only while it is visible and has a
		/// drawing.
		/// </summary>
		private void HandleRedrawAerialViewWindowRequested(
			object sender, EventArgs e)
		{
			if ((Drawing != null) && DrawCurrentViewWindowDecoration && Visible)
				Redraw();
		}

		private void HandleCurrentViewWindowChanged(
			object sender, EventArgs e)
		{
            // Only a control that draws the view-window decoration acts on this; others ignore it.
            if (Drawing == null)
                return;

            if (DrawCurrentViewWindowDecoration)
            {   
                Drawing.GetCurrentViewWindow(
                    out GeometryPoint newLowerLeft, out GeometryPoint newUpperRight);

                // While hidden, the new corners are only stored; they are drawn on the next
                // visible render.
                if (!Visible)
                {
                    this.CurrentViewWindowDecorationLowerLeft = newLowerLeft;
                    this.CurrentViewWindowDecorationUpperRight = newUpperRight;
                    return;
                }

                AcquireResourceContext();
                // Control pixels (0,0) and (Width,Height) are mapped to world. localUR and localLR
                // pair the x of one corner with the y of the other, giving the x and y limits used
                // in the test below.
                GeometryPoint ll = DeviceToWorld(GeometryPoint.Empty);
                GeometryPoint ur = DeviceToWorld(new GeometryPoint(
                    this.Width, this.Height));

                GeometryPoint localUR = new GeometryPoint(ll.X, ur.Y);
                GeometryPoint localLR = new GeometryPoint(ur.X, ll.Y);

                AerialViewControlModel viewControlModel = DrawingControlModel
                    as AerialViewControlModel;

                // True when realtime zoom is on and the new window sticks out of the aerial's
                // world area on any side. For example, if ll.X is 0 and the new window's
                // lower-left x is -5, the first test holds and the aerial zooms out.
                if ((viewControlModel != null) && viewControlModel.RealtimeZoom &&
                    ((newLowerLeft.X < localUR.X) || (newLowerLeft.Y < localUR.Y) ||
                    (newUpperRight.X > localLR.X) || (newUpperRight.Y > localLR.Y)))
                {
                    // After SetToUnion, newCurrentRect is the rectangle the aerial zooms to, so
                    // the new main-view window fits inside it.
                    GeometryRectangle updateRect = GeometryRectangle.FromLTRB(
                        newLowerLeft.X, newUpperRight.Y, newUpperRight.X, newLowerLeft.Y);
                    GeometryRectangle newCurrentRect 
                        = GeometryRectangle.FromLTRB(localUR.X, localLR.Y,
                        localLR.X, localUR.Y);
                    SetToUnion(ref updateRect, ref newCurrentRect);

                    CurrentViewWindowDecorationLowerLeft = newLowerLeft;
                    CurrentViewWindowDecorationUpperRight = newUpperRight;
                    
                    // Drawing is held during the zoom, and the finally resumes it even if
                    // ZoomInWindow throws.
                    this.SuspendDrawing();
                    try
                    {   // Switch the coordinates by LEFT, TOP, RIGHT, BOTTOM.
                        this.ZoomInWindow(newCurrentRect.Left, newCurrentRect.Top, 
                            newCurrentRect.Right, newCurrentRect.Bottom);
                    }
                    finally
                    {
                        this.ResumeDrawing(true);
                    }
                }
                else
                {
                    // BeginRender(false) keeps the current frame, so only the two decoration
                    // passes change it. The old corners must still be in the properties while it
                    // draws, which is why they are updated only after EndRender.
                    if (AllowPartialRedraw)
                    {
                        EnsureBuffersForPartialDraw();
                        GLDevice.BeginRender(false);

                        // First clear the old decoration
                        GLDevice.PrimitiveDrawing.DrawViewWindowDecoration(
                            CurrentViewWindowDecorationLowerLeft,
                            CurrentViewWindowDecorationUpperRight,
                            localUR, localLR);

                        // Then draw the new decoration
                        GLDevice.PrimitiveDrawing.DrawViewWindowDecoration(
                            newLowerLeft, newUpperRight,
                            localUR, localLR);

                        GLDevice.EndRender();
                    }
                    
                    CurrentViewWindowDecorationLowerLeft = newLowerLeft;
                    CurrentViewWindowDecorationUpperRight = newUpperRight;
                    // Without partial redraw, Restore repaints the whole view using the corners
                    // just stored.
                    if (!AllowPartialRedraw)
                        Restore();
                }
            }
		}

		private void GLDrawingControl_Load(object sender, EventArgs e)
		{
			if (DesignMode)
				return;


			// Where the OpenGL device can't be made on the window, the view draws through the GDI device.
			if (!((GLDevice)GLDevice).InitializeDevice(this.Handle))
				BindGDIDevice();

			AcquireResourceContext();
			GLDevice.ColorStateManager.SetClearColor(Color.White);
			GLDevice.ColorStateManager.SetColor(Color.Black);
			GLDevice.ShadeModelManager.ShadeModel = ShadeModel.Smooth;

			InitializeSymbols(GLDevice);

			// The aerial control starts zoomed to the drawing's extents. BlockAddZoom is set only
			// around this call.
			if (DrawCurrentViewWindowDecoration)
			{
				BlockAddZoom = true;
				ZoomExtents();
				BlockAddZoom = false;
			}
		}

		private void GLDrawingControl_Resize(object sender, EventArgs e)
		{
            // Resizes are ignored in the designer, before the handle exists, with no owning form,
            // or while the form is minimized.
            if (DesignMode || !Created)
                return;
            
            Form form = FindForm();
	        Form parentForm = (form == null) ? this.ParentForm : form;
			if (parentForm == null || parentForm.WindowState == FormWindowState.Minimized)
				return;

			// A zero width or height is raised to 1 so the viewport and the scale sampled below
			// are never degenerate.
			if (Width == 0)
				Width = 1;
	
			if (Height == 0)
				Height = 1;

			AcquireResourceContext();

			// remember the scale, but ger sure we are zoomed into the inverted y-axis 
			// coordinate system managed by the device so that pixels are 1x1.
			double worldX1;
			double worldY1;
			// Sampling three pixels 10 apart gives the world size of 10 pixels in x and in y
			// before the viewport changes. The y difference is taken top minus bottom because
			// window y grows downward.
			GLDevice.CoordinateSystem.WindowToWorld(10, 10, out worldX1, out worldY1);
			double worldX2;
			double worldY2;
			GLDevice.CoordinateSystem.WindowToWorld(20, 10, out worldX2, out worldY2);
			double worldX3;
			double worldY3;
			GLDevice.CoordinateSystem.WindowToWorld(10, 20, out worldX3, out worldY3);

			// Window size probably changed 
			GeometryRectangle old_rect = GLDevice.Camera.Extents;
			double xScaleOld  = worldX2 - worldX1;
			double yScaleOld = worldY1 - worldY3;

			// A GDI device has no viewport, so it is rebound instead of resized.
			if (GLDevice.Viewport != null)
				GLDevice.Viewport.SetViewport(0, 0, ClientRectangle.Width, ClientRectangle.Height);
			else
				BindGDIDevice();
			// get current world scale at this new view size
			GLDevice.CoordinateSystem.WindowToWorld(10, 10, out worldX1, out worldY1);
			GLDevice.CoordinateSystem.WindowToWorld(20, 10, out worldX2, out worldY2);
			GLDevice.CoordinateSystem.WindowToWorld(10, 20, out worldX3, out worldY3);

			double xScaleNew = worldX2 - worldX1;
			double yScaleNew = worldY1 - worldY3;

			// Example: before the resize 10 pixels span 5 world units; after the viewport doubles
			// in width with the same extents, they span 2.5. xRatio is 2, the extents width
			// doubles, and the scale stays at 0.5 units per pixel, so the view reveals more area
			// instead of stretching.
			double xRatio = xScaleOld / xScaleNew;
			double yRatio = yScaleOld / yScaleNew;

			// We need to zoom in by x and y ratios 
			old_rect.Width *= xRatio;
			old_rect.Height *= yRatio;

			ZoomInWindow(old_rect.Left, old_rect.Top, old_rect.Right, old_rect.Bottom);
			
			// Delayed drawing operations run only once both a drawing and font info exist.
			if (this.Drawing != null && this.FontInfo != null)
				Drawing.PerformDelayedOperations();

			Invalidate();
		}

		private void GLDrawingControl_MouseDown(object sender, MouseEventArgs e)
		{
			// A middle-button double click zooms to extents in the main view. It returns early, so
			// tools never see it and the Clicks == 2 branch below handles only the other buttons.
			if (e.Clicks == 2 && e.Button == MouseButtons.Middle)
			{
				if (DrawCurrentViewWindowDecoration == false)
				{
					Cursor = Cursors.WaitCursor;
					try
					{
						ZoomExtents();
					}
					finally
					{
						// The finally restores the default cursor even if ZoomExtents throws, then
						// lets ResetToAppropriateCursor choose the tool's cursor.
						Cursor = Cursors.Default;
						Cursor.Current = Cursors.Default;
						ResetToAppropriateCursor();
					}
				}
				return;
			}			
			else if (e.Clicks == 1)
			{
				if (CurrentInteraction != null)
					CurrentInteraction.HandleMouseDown(this, e, ModifierKeys);
				else if (CurrentTool != null)
					CurrentTool.HandleMouseDown(this, e, ModifierKeys);
                
				if (DrawCurrentViewWindowDecoration == false)
				{
					// The tool sees the middle press first; the control then starts its own pan
					// with the grab-hand cursor.
					if (e.Button == MouseButtons.Middle)
					{
						Cursor = new CursorFactory().GrabHand;
						BeginPan();
					}
				}
			}
			else if (e.Clicks == 2) // Raise double click events.
			{
				if (DrawCurrentViewWindowDecoration == false)
				{
					GeometryPoint mousePoint = new GeometryPoint(e.X, e.Y);
					GeometryPoint worldPoint = DeviceToWorld(mousePoint);
					// Selected node objects are hit-tested before selected objects, so a node wins
					// over the object that owns it. No event is raised while an interaction is
					// running or for the ConveyanceElementPreExisting symbol.
					IDrawingObject drawingObject =
						DrawingObjectSelection.GetSelectedNodeObjectAt(
						worldPoint.X, worldPoint.Y, this);

					if (drawingObject == null)
						drawingObject = DrawingObjectSelection.GetSelectedObjectAt(
							worldPoint.X, worldPoint.Y, this);
				
					if (CurrentInteraction == null && drawingObject != null)
					{
						ElementDoubleClickedEventArgs args = new
							ElementDoubleClickedEventArgs(drawingObject.ElementTypeID, drawingObject.ID);
						DrawingSymbol drawingObjectSym = drawingObject.Symbol;
						if (drawingObjectSym != DrawingSymbol.ConveyanceElementPreExisting)
							OnElementDoubleClicked(args);
					}
				}
			}
		}

		private void GLDrawingControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (CurrentInteraction != null)
				CurrentInteraction.HandleMouseUp(this, e, ModifierKeys);
			else if (CurrentTool != null)
				CurrentTool.HandleMouseUp(this, e, ModifierKeys);

			if (DrawCurrentViewWindowDecoration == false)
			{
				if (e.Button == MouseButtons.Middle)
				{
					// On middle release the cursor goes back to the interaction's, else the
					// tool's, else the arrow.
					if (CurrentInteraction != null)
						Cursor = CurrentInteraction.Cursor;
					else if (CurrentTool != null)
						Cursor = CurrentTool.Cursor;
					else
						Cursor = Cursors.Arrow;

					// Writing the Double.MinValue marker makes the next pan start fresh instead of
					// jumping from a stale point.
					m_lastMousePoint.X = Double.MinValue;
					EndPan();
				}
			}
		}

		protected override void WndProc(ref Message m)
		{
			// The context-menu message becomes a single right-click MouseEventArgs at the cursor's
			// client position and goes to the interaction or tool. base.WndProc still runs
			// afterwards in every case.
			if (m.Msg == 0x007B) // WM_CONTEXTMENU
			{
				if (!BlockContextMenu)
				{
					// Get local client location of cursor.
					Point localCursPos = PointToClient(Cursor.Position);
					MouseEventArgs args = new MouseEventArgs(
						MouseButtons.Right, 1, localCursPos.X, localCursPos.Y, 0);

					if (CurrentInteraction != null)
						CurrentInteraction.HandleMenuRequest(this, args);
					else if (CurrentTool != null)
						CurrentTool.HandleMenuRequest(this, args);
				}
			}

			base.WndProc(ref m);
		}

		private void GLDrawingControl_MouseMove(object sender,  MouseEventArgs e)
		{
			if (CurrentInteraction != null)
				CurrentInteraction.HandleMouseMove(this, e, ModifierKeys);
			else if (CurrentTool != null)
				CurrentTool.HandleMouseMove(this, e, ModifierKeys);

			GeometryPoint mousePoint = new GeometryPoint(e.X, e.Y);
			GeometryPoint coordinates = DeviceToWorld(mousePoint);

			if (DrawCurrentViewWindowDecoration == false)
			{
				if (e.Button == MouseButtons.Middle)
				{
					// The first move after the marker only records the point. Later moves pan by
					// last minus current world position. For example, last x 100 and current x 90
					// pass +10, so the point under the cursor follows the mouse.
					if (m_lastMousePoint.X != Double.MinValue)
					{
						GeometryPoint last = DeviceToWorld(m_lastMousePoint);
						Pan(
							last.X - coordinates.X,
							last.Y - coordinates.Y,
							true);
					}

					m_lastMousePoint.X = e.X;
					m_lastMousePoint.Y = e.Y;
				}
			}

			// Raised on every move, in world coordinates, whether or not a pan happened.
			OnCursorPositionChanged(new CursorPositionChangedEventArgs(
				coordinates.X, coordinates.Y));
		}

		private void GLDrawingControl_MouseWheel(
			object sender, MouseEventArgs e)
		{
			if (DrawCurrentViewWindowDecoration)
				return;

			int screenX = e.X;
			int screenY = e.Y;
			GeometryPoint beforeZoom =
				DeviceToWorld(new GeometryPoint(screenX, screenY));

			// One wheel notch is 120. For Delta 240, count is 2 and the loop runs twice, giving
			// four ZoomIn calls. For Delta 120 there is one zoom. For Delta 60, count is 0 and the
			// loop runs once with no zoom.
			int zoomAmount = e.Delta;
			int count = Math.Abs(e.Delta) / 120;

			if (zoomAmount > 0)
			{
				do
				{
					for (int i = 0 ; i < count; i++)
						ZoomIn(false);
					zoomAmount -= 120;
				}
				while (zoomAmount > 0);
			}
			else
			{
				do
				{
					for (int i = 0 ; i < count; i++)
						ZoomOut(false);
					zoomAmount += 120;
				}
				while (zoomAmount < 0);
			}

			// The world point that was under the cursor before zooming is panned back under it.
			// The zooms and this pan are passed false, and the view is drawn once by the closing
			// Redraw.
			GeometryPoint afterZoom =
				DeviceToWorld(new GeometryPoint(screenX, screenY));
			Pan(beforeZoom.X - afterZoom.X,
				beforeZoom.Y - afterZoom.Y, true, false);

			Redraw();
		}

		private void GLDrawingControl_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
					// Pan:
				case Keys.Left:
					// Arrow keys pan by 10 in x or y. Plus and minus zoom only with Ctrl held.
					// Every key is then passed to the interaction or tool.
					Pan(-10, 0, true);
					break;
				case Keys.Right:
					Pan(10, 0, true);
					break;
				case Keys.Down:
					Pan(0, -10, true);
					break;
				case Keys.Up:
					Pan(0, 10, true);
					break;
				case Keys.Add:
				case Keys.Oemplus:
					if ((e.Modifiers & Keys.Control) == Keys.Control)
						ZoomIn();
					break;
				case Keys.Subtract:
				case Keys.OemMinus:
					if ((e.Modifiers & Keys.Control) == Keys.Control)
						ZoomOut();
					break;
			}

			if (CurrentInteraction != null)
				CurrentInteraction.HandleKeyDown(this, e);
			else if (CurrentTool != null)
				CurrentTool.HandleKeyDown(this, e);
		}

		private void GLDrawingControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyChar is case-sensitive, so only these exact characters act, and none of them is
			// passed on to the interaction or tool here.
			switch (e.KeyChar)
			{
					// Zoom:
				case '+':
					ZoomIn();
					break;
				case '-':
					ZoomOut();
					break;

				// Change Font
				case 'F':
					ChangeFont();
					Redraw();
					break;
				case 'E':
					ZoomExtents();
					break;

				// Pan:
				case 'A':
					Pan(-10, 0, true);
					break;
				case 'D':
					Pan(10, 0, true);
					break;
				case 'S':
					Pan(0, -10, true);
					break;
				case 'W':
					Pan(0, 10, true);
					break;

				// Redraw:
				case 'R':
					Redraw();
					break;

				// Print:
				case 'P':
					Bitmap bitmap = CreateBitmap();
					if (bitmap != null)
					{
						string path = System.IO.Path.GetTempPath();
						// CreateDirectory does nothing when the folder already exists. Each P
						// press overwrites PrintPreview.bmp in that fixed folder under the temp
						// path.
						System.IO.Directory.CreateDirectory(System.IO.Path.Combine(path, "Bentley"));

						bitmap.Save(System.IO.Path.Combine(path, "Bentley\\PrintPreview.bmp"));
					}
					break;
			}
		}

		private void DrawingToolManager_ToolChanged(object aobject, ToolChangedEventArgs e)
		{
			// When a tool is pushed onto the restore list and nothing is saved yet, the running
			// interaction is saved and popped. NullDrawingInteraction marks that there was none.
			if (e.ToolPushedToRestoreList)
			{
				if (this.InteractionToRestore == null)
				{
					if (this.CurrentInteraction == null)
						this.PushInteractionRestoreList(new NullDrawingInteraction());
					else
					{
						this.PushInteractionRestoreList(this.CurrentInteraction);
						this.PopInteraction(this.CurrentInteraction);
						TemporaryPolylinePoints = null;
						this.Redraw();
					}
				}
			}
			else if (this.InteractionToRestore != null)
			{
				// Navigation tools leave the saved interaction waiting. Any other tool, or none,
				// cancels the current interaction and reinstates the saved one unless it is the
				// null marker or already done.
				if ((e.Tool == null) || (!(e.Tool.IsNavigation)))
				{
					this.CancelInteraction();
					if (!(this.InteractionToRestore is NullDrawingInteraction) && (!(this.InteractionToRestore.IsDone)))
						this.PushInteraction(this.InteractionToRestore);
					this.PopInteractionRestoreList();
				}
			}
			else
			{
				this.CancelInteraction();
				if ((e.Tool != null) && (e.Tool.ClearSelectionOnFinish))
					DrawingObjectSelection.ClearSelection(true);
			}

			// The cursor comes from the active interaction if there is one, else the new tool,
			// else the default. The event is forwarded with the original sender.
			if (CurrentInteraction == null)
				Cursor = (e.Tool == null) ? Cursors.Default : e.Tool.Cursor;
			else
				Cursor = CurrentInteraction.Cursor;

			if (ToolChanged != null)
				ToolChanged(aobject, e);
		}

		private void DrawingToolManager_CursorChanged(object sender, CursorChangedEventArgs e)
		{
			Cursor = e.Cursor;
		}

		private void DrawingObjectSelection_MapSelectionChanged(object sender,
																MapSelectionChangedEventArgs e)
		{
			// The control is invalidated only when the event asks for it; subscribers are notified
			// in every case.
			if (e.Refresh)
				((IDrawingControl)this).Invalidate();

			OnMapSelectionChanged(e);
		}

		private void Drawing_DrawingChanged(object sender, DrawingChangedEventArgs e)
		{
			// The selection is cleared before Redraw so the redrawn view already shows it cleared.
			if (e.ClearSelection)
				DrawingObjectSelection.ClearSelection(false);

			Redraw();			

			// Don't try to redraw the aerial if we're drawing the aerial 
			// or there isn't a current drawing.
			if (!DrawCurrentViewWindowDecoration && Drawing != null)
				Drawing.NotifyRedrawAerialViewWindowRequested();
		}

		private void	Drawing_DrawingInteractionCancelled(object sender, DrawingInteractionCancelledEventArgs e)
		{
			CancelAllInteractions();
		}
		private void Drawing_GeometryChanged(object sender, GeometryChangedEventArgs e)
        {
		}
		private void Drawing_DrawingOffsetChanged(object sender, DrawingOffsetChangedEventArgs e)
		{
			// This event will be raised by the Drawing when its DrawingOffset
			// is set.  We have to handle it in a special way because our
			// control code sometimes makes use of DeviceToWorld, which is
			// not useful during this handler because the drawing offset
			// isn't actually updated until after this function completes.
			// We can't aggregate this event call with DrawingChanged by
			// calling a common function, because the offset update needs
			// to be done before any of the operations that use DeviceToWorld.
			if (Visible == false)
				return;

			IDrawing drawing = (IDrawing)sender;

			this.AcquireResourceContext();
			// The device-to-world ratio is marked invalid while offsets move and is recalculated
			// at the end.
			ValidDeviceToWorldRatio = false;

			// No need to mess with the view window decoration offset - it's
			// always correct for the actual view window, no matter what the
			// current drawing offset.

			if (DrawCurrentViewWindowDecoration == false)
			{
				// The camera pans by old minus new offset. For example, an offset moving from x
				// 1000 to 1200 pans by -200.
				GLDevice.Camera.Pan(
					e.OldDrawingOffset.X - e.NewDrawingOffset.X,
					e.OldDrawingOffset.Y - e.NewDrawingOffset.Y);

				if (CurrentTool != null)
					CurrentTool.HandleDrawingOffsetChanged(drawing, e);
				if (CurrentInteraction != null)
					CurrentInteraction.HandleDrawingOffsetChanged(drawing, e);

				SelectionRectangle = UpdateRectangleToNewDrawingOffset(
					SelectionRectangle, drawing, e.OldDrawingOffset, e.NewDrawingOffset);

				if (TemporaryPolylinePoints != null)
				{
					// Each point is turned back into physical coordinates with the old offset,
					// then into world coordinates with the new one, so it keeps its physical
					// position.
					for (int i = 0; i < TemporaryPolylinePoints.Length; i++)
					{
						TemporaryPolylinePoints[i] =
							drawing.ConvertWorldToPhysicalCoordinates(
							TemporaryPolylinePoints[i], e.OldDrawingOffset);
						TemporaryPolylinePoints[i] =
							drawing.ConvertPhysicalToWorldCoordinates(
							TemporaryPolylinePoints[i], e.NewDrawingOffset);
					}
				}

				ExtentsBeforeLastFit = UpdateRectangleToNewDrawingOffset(
					ExtentsBeforeLastFit, drawing, e.OldDrawingOffset, e.NewDrawingOffset);

				BackgroundLayerDefinitionManager backgroundDefinitionManager =
					GraphicalProject.BackgroundLayerManager;
				IList backgroundLayerDefinitions = backgroundDefinitionManager.Elements();

				for (int i = 0; i < backgroundLayerDefinitions.Count; i++)
				{
					IBackgroundLayerDefinitionData backgroundLayerDefinition =
						(IBackgroundLayerDefinitionData)backgroundLayerDefinitions[i];
					EnumBackgoundLayerDefinitionDataType type =
						backgroundLayerDefinition.LayerDefinitionDataType;
					// Only file-backed background layers are shifted; any other type throws
					// NotImplementedException out of this handler.
					switch (type)
					{
							// Handles all file types.
						case EnumBackgoundLayerDefinitionDataType.File:
							UpdateOffsetOfFileTypeLayerDefinition(
								(BackgroundLayerFileDefinitionData)backgroundLayerDefinition,
								drawing, e);
							break;
						default:
							throw new NotImplementedException(
								"backgoundLayerDefinition.LayerDefinitionDataType is not handled.");
					}
				}

                if (GraphicalProject.BingMapsBackgroundDefinition != null)
                {
                    UpdateOffsetOfVirtualMapLayerDefinition(e);
                }
			}
			else
			{
				// The aerial view only moves its camera. SuppressEvents stops that pan raising
				// camera events, and the finally switches them back on even if Pan throws.
				GLDevice.Camera.SuppressEvents = true;
				try
				{
					GLDevice.Camera.Pan(
						e.OldDrawingOffset.X - e.NewDrawingOffset.X,
						e.OldDrawingOffset.Y - e.NewDrawingOffset.Y);
				}
				finally
				{
					GLDevice.Camera.SuppressEvents = false;
				}
			}

			CalculateDeviceToWorldRatio();
		}

		private void PrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			GeometryRectangle bounds;
			// A negative clip X leaves the margins as they are. Otherwise they are moved into
			// printable-area coordinates by half the non-printable width and height. For example,
			// a page 850 wide with an 800-wide clip and a left margin of 100 gives 75.
			if (g.VisibleClipBounds.X < 0)
				bounds = RectangleLibrary.ToGeometryRectangle(e.MarginBounds);
			else
				bounds = new GeometryRectangle(
					e.MarginBounds.Left - (e.PageBounds.Width - g.VisibleClipBounds.Width) / 2,
					e.MarginBounds.Top - (e.PageBounds.Height - g.VisibleClipBounds.Height) / 2,
					e.MarginBounds.Width,
					e.MarginBounds.Height);

			Bitmap bitmap = CreateBitmap();

			// The bitmap is drawn at its own pixel size at the bounds' top-left, and only one page
			// is printed.
			g.Clear(Color.White);
			if (bitmap != null)
				g.DrawImage(bitmap, (float)bounds.Left, (float)bounds.Top, bitmap.Width, bitmap.Height);

			e.HasMorePages = false;
		}

		private void DrawingControlModel_DrawingObjectSelectionColorChanged(object sender, EventArgs e)
		{
		}

		private void DrawingControlModel_DrawingObjectSelectionHandleSizeInPixelsChanged(object sender, EventArgs e)
		{
		}

		private void DrawingControlModel_WindowColorChanged(object sender, EventArgs e)
		{
			Redraw();
		}

		private void DrawingControlModel_StickyToolPaletteChanged(object sender, EventArgs e)
		{
		}

		private void DrawingControlModel_DisplayStyleChanged(object aobject, ApplicationChangedArgs aaea)
		{
			if (Drawing == null)
				return;
			// Only the control showing the project manager's current project applies style
			// changes.
			if (!(Project.ProjectManager.CurrentProject == Project))
				return;
			
			Cursor oldCursor = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// Data must be a pair whose Second maps layer numbers to SymbolStyle values; other
				// shapes throw on the casts. Layers that cannot change style are skipped, and
				// Redraw runs only if the map is non-empty.
				GenericPair<int, IDictionary> symbolStyleInfo
					= (GenericPair<int, IDictionary>)aaea.Data;
				IDictionary symbolInfo = symbolStyleInfo.Second;
				IDictionaryEnumerator enumerator = symbolInfo.GetEnumerator();
					
				while (enumerator.MoveNext())
				{
					int layerNumber = (int)enumerator.Key;
					SymbolStyle symbolStyle = (SymbolStyle)enumerator.Value;
						
					ILayerDefinition layerDefinition = Drawing.GetLayerDefinition(layerNumber);
					if (layerDefinition.CanChangeSymbolStyle)
						layerDefinition.SymbolStyle = symbolStyle;
				}

				if (symbolInfo.Count > 0)
					Redraw();
			}
			finally
			{					
				// The cursor in use before the wait cursor is put back even if a cast or lookup
				// throws.
				Cursor.Current = oldCursor;
			}
		}

		private void DrawingControlModel_SymbolSizeMultiplierChanged(object aobject, ApplicationChangedArgs aaea)
		{
			if (Drawing == null)
				return;

			// Here Data itself is the map of layer keys to multipliers. Each key goes to
			// GetLayerDefinitionAt, and Restore runs even for an empty map.
			IDictionary symbolInfo = (IDictionary)aaea.Data;
			IDictionaryEnumerator enumerator = symbolInfo.GetEnumerator();
					
			while (enumerator.MoveNext())
			{
				int layerNumber = (int)enumerator.Key;
				double symbolSizeMultiplier = (double)enumerator.Value;
						
				ILayerDefinition layerDefinition = Drawing.GetLayerDefinitionAt(layerNumber);
				layerDefinition.SymbolSizeMultiplier = symbolSizeMultiplier;
			}

			Restore();
		}

		protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
		{
			// The menu block is reset first, so each lock reflects only its own type.
			BlockContextMenu = false;

			switch (e.ApplicationLockType)
			{
				case ApplicationLockType.CannotInteractWithUI:
					BlockContextMenu = true;
					ContextMenu = null;
					break;
				case ApplicationLockType.LockDown:
					// Only the first lockdown records its sender; a later lockdown leaves that
					// owner in place.
					if (!InLockDownMode)
					{
						ApplicationLockContext = e.OriginalSender;
						InLockDownMode = true;
					};
					break;
			}
		}

		protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
		{
			BlockContextMenu = false;
			// The context menu is always unblocked, but lockdown ends only when the unlock comes
			// from the sender that started it.
			if (ApplicationLockContext == e.OriginalSender)
			{
				ApplicationLockContext = null;
				InLockDownMode = false;
			}
		}

		private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea)
        {
            HandleChangeInVirualMap(aaea);
        }

		private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
            // Virtual maps are reset only for an open project whose virtual map definition exists
            // and is visible.
            if (apea.Project != null && apea.Project.IsOpen)
            {
                IGraphicalProject graphicalProject = apea.Project as IGraphicalProject;
                if (graphicalProject.BingMapsBackgroundDefinition != null &&
                    graphicalProject.BingMapsBackgroundDefinition.Visible)
                {
                    ResetVirtualMaps(graphicalProject.BingMapsBackgroundDefinition.VirtualMaps);
                }
            }
		}
		#endregion
        #region IGLDrawingControl Members

		public bool EditTextDrawingObject()
		{
			// Acts only when exactly one non-domain object is selected and it is a text object. It
			// returns true in that case even if the dialog is cancelled, and false otherwise.
			IList drawingObjectSelection = DrawingObjectSelection.GetNonDomainSelection();
			if (drawingObjectSelection != null && drawingObjectSelection.Count == 1)
			{
				if (drawingObjectSelection[0] is ITextDrawingObject)
				{
					ITextDrawingObject textDrawingObject = (ITextDrawingObject)
						drawingObjectSelection[0];
					TextEditorForm textEditorForm = new TextEditorForm(textDrawingObject.Text);

					if (textEditorForm.ShowDialog(this) == DialogResult.OK)
					{    
                        string user_text = textEditorForm.Text;
						UndoableTextElementUpdateTextAction action = new
							UndoableTextElementUpdateTextAction(Project, this,
							                                    textDrawingObject, user_text);
						// The change is recorded through the undo manager before the object's text
						// is set and the view restored.
						action.DoAction(Project.UndoManager);
						
                        // Update that user text
                        textDrawingObject.Text = user_text;
						Restore();
					}
					return true;
				}
			}
			return false;
		}
        public bool LoadBackgroundLayer(IBackgroundLayerDefinitionData backgroundLayer)
        {
            bool isSuccess = false;            
            // Only file-backed definitions can be loaded; any other type returns false.
            switch (backgroundLayer.LayerDefinitionDataType)
            {
                  //  Handles all file types.
				case EnumBackgoundLayerDefinitionDataType.File:  
                    isSuccess = LoadBackgroundLayerFileDefinitionData(
                        (BackgroundLayerFileDefinitionData) backgroundLayer);
                    break;
                default:
                    break;
            }

            return isSuccess;
        }
        public bool RemoveBackgroundLayer(IBackgroundLayerDefinitionData backgroundLayer)
        {
            return DeleteBackgroundLayerData(backgroundLayer, GLDevice);
        }

		public void Redraw()
		{
			Redraw(false);
		}

		public void Redraw(bool useScissorBox)
		{
            try
            {
                // If drawing throws, ShowBackBuffer is skipped. The message is shown only when
                // HandleBackgroundLayerException is set; otherwise nothing is reported.
                RedrawCore(useScissorBox, GLDevice, FontInfo);
                ShowBackBuffer();
            }
            catch (Exception ex)
            {
                if (this.HandleBackgroundLayerException)
                {
                    MessageBox.Show(ex.Message);
                }
            }
		}

		/// <summary>
		/// Draws the view: the background colour (unless BlockClear), the background layers with the
		/// virtual map under them, each visible layer of the drawing in its order, the contour lines
		/// and the after-draw highlights and the map logo on top, then shows it. The GDI device behind the drawing
		/// draws the whole view, so the scissor box is not needed.
		/// </summary>
		private void RedrawCore(bool useScissorBox, IDevice device, IFontInfo fontInfo)
		{
			// Nothing is drawn, and no context is acquired, without both a drawing and a device.
			if (Drawing == null || device == null)
				return;
			device.AcquireResourceContext();
			device.ColorStateManager.SetClearColor(WindowBackColor);
			device.ColorStateManager.SetColor(WindowForeColor);
			// The frame is cleared to the window colour unless BlockClear is set. Because layers
			// draw in the order GetLayerDefinitions returns them, later ones paint over earlier
			// ones.
			device.BeginRender(!BlockClear);
			DrawBackgroundLayers(device, fontInfo);
			foreach (ILayerDefinition layer in Drawing.GetLayerDefinitions())
			{
				if (layer.IsVisible)
					DrawLayer(layer, device, fontInfo);
			}
			DrawContourLines(device, fontInfo);
			DrawAfterDrawData(device);
			DrawBingMapsLogo(device);
			device.EndRender();
		}

		/// <summary>
		/// Each conversion acquires the resource context first, so the device's coordinate system
		/// answers for this control.
		/// </summary>
		public void WorldToWindow(IDevice device, double worldX, double worldY,
				double worldZ, out double winX, out double winY, out double winZ)
		{
			AcquireResourceContext();
			device.CoordinateSystem.WorldToWindow(worldX, worldY, worldZ, out winX, out winY, out winZ);
		}

		public void WorldToWindow(IDevice device, double worldX, double worldY,
				out double winX, out double winY)
		{
			AcquireResourceContext();
			device.CoordinateSystem.WorldToWindow(worldX, worldY, out winX, out winY);
		}

		public void WindowToWorld(IDevice device, int winX, int winY, out double worldX,
				out double worldY, out double worldZ)
		{
			AcquireResourceContext();
			if (device.Viewport != null)
			{
				int vTop, vLeft, vWidth, vHeight;
				device.Viewport.GetViewport(out vTop, out vLeft, out vWidth, out vHeight);
				// Window y counts down from the top, so it is flipped to the viewport's bottom-up
				// rows. With a viewport height of 600, winY 0 becomes 599 and 599 becomes 0. Only
				// the height from GetViewport is used.
				device.CoordinateSystem.WindowToWorld(winX, vHeight - winY - 1,
						out worldX, out worldY, out worldZ);
			}
			else
			{
				// The GDI device has no viewport, and its coordinates are passed through
				// unflipped.
				device.CoordinateSystem.WindowToWorld(winX, winY, out worldX, out worldY, out worldZ);
			}
		}

		#endregion
	}
}
