/*
 * Implements the drawing-control interface members of an OpenGL-backed control. It converts
 * between device pixels and world coordinates, edits the selection held by the current Drawing and
 * reports each change to DrawingControlModel, and draws XOR overlays such as selection rectangles
 * and temporary polylines. It also hit-tests nodes, links and polygons by picking candidates on
 * each layer with SelectOnLayer and then filtering them, limits redraws to a scissor box, forwards
 * display settings to DrawingControlModel, and exports through printing, metafiles and bitmaps.
 * Drawing is reached through GraphicalProject, and the selection is reached through Drawing, so
 * both are null until a project with a drawing is loaded. Most methods that touch GLDevice call
 * AcquireResourceContext first.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Drawing.Tools;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.GraphicsLibrary.OpenGL;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Drawing.Control.Application;


namespace Syrofen.Drawing.Windows.Forms.Components
{
	public partial class GLDrawingControl : SyrofenUserControl, IGLDrawingControl, IDrawingControl, IPrintPreview, IPrint, IMetafile, IBitmap, Syrofen.Framework.Support.Export.DXFWriter.IDXFExportable
	{  
		#region IDrawingControl Members

		/// <summary>
		/// Maps a pixel to world coordinates linearly from the camera extents, using only x2 and y2
		/// from the viewport as its size. Device y grows downward, so it is flipped against y2 - 1.
		/// Example: viewport 800x600 and extents Left 100, Width 400, Bottom 0, Height 300. Pixel
		/// (200, 0) then maps to x = 200*400/800 + 100 = 200 and y = 599*0.5 + 0 = 299.5.
		/// </summary>
		public GeometryPoint DeviceToWorld(GeometryPoint aptf)
		{
			AcquireResourceContext();

			GeometryRectangle extents = GLDevice.Camera.Extents;

			int x1, y1, x2, y2;
			GetViewport(out x1, out y1, out x2, out y2);

			double xWorld = aptf.X*extents.Width/x2 + extents.Left;
			// Math.Abs keeps the y scale positive even if the extents report a negative height.
			double yWorld = (y2 - aptf.Y - 1)*Math.Abs(extents.Height/y2) + extents.Bottom;

			return new GeometryPoint(xWorld, yWorld);
		}

		/// <summary>
		/// DeviceToWorldRatio is in device units per world unit, so dividing by it converts pixels
		/// to world units. Example: with a ratio of 2, a 10 pixel distance becomes 5 world units.
		/// The ratio is recomputed lazily, only when ValidDeviceToWorldRatio is false.
		/// </summary>
		public GeometryPoint DeviceToWorldDistance(GeometryPoint aptf)
		{        
			AcquireResourceContext();

			if (!ValidDeviceToWorldRatio) CalculateDeviceToWorldRatio();
			GeometryPoint worldDistance = new GeometryPoint(aptf.X / DeviceToWorldRatio.X, aptf.Y / DeviceToWorldRatio.Y);

			return worldDistance;
		}

		/// <summary>
		/// Converts both the window origin and the offset point through WindowToWorld and subtracts
		/// them, so the translation cancels and only the scale remains. The distance components are
		/// truncated to whole pixels before conversion.
		/// </summary>
		private GeometryPoint DeviceToWorldDistance(IDevice device, GeometryPoint distance)
		{
			double ox, oy;
			WindowToWorld(device, 0, 0, out ox, out oy);

			double wx, wy;
			WindowToWorld(device, (int)distance.X, (int)distance.Y, out wx, out wy);

			return new GeometryPoint(wx - ox, wy - oy);
		}

		/// <summary>
		/// Inverse of the public DeviceToWorldDistance: it multiplies by the same cached ratio,
		/// which is refreshed first if it is invalid.
		/// </summary>
		public GeometryPoint WorldToDeviceDistance(GeometryPoint aptf)
		{ 
			AcquireResourceContext();

			if (!ValidDeviceToWorldRatio) CalculateDeviceToWorldRatio();

			GeometryPoint deviceDistance = new GeometryPoint(
				aptf.X * DeviceToWorldRatio.X, aptf.Y * DeviceToWorldRatio.Y);

			return deviceDistance;
		}


		/// <summary>
		/// The selection argument is not used; the whole control is redrawn.
		/// </summary>
		public void DrawSelection(IDrawingObjectSelection selection)
		{
			this.Redraw();
		}


		/// <summary>
		/// Does nothing without a drawing. It passes the DisplayInactiveTopology setting to the
		/// selection and then notifies the model. Unlike SelectElementType, it does not redraw.
		/// </summary>
		public void SelectAll()
		{
			if (Drawing == null || DrawingObjectSelection == null)
				return;

			DrawingObjectSelection.SelectAll(Drawing, true, this.DisplayInactiveTopology);

			this.DrawingControlModel.OnSelectionChanged (DrawingObjectSelection.GetProperSelection());
		}




		/// <summary>
		/// Clears the selection and then toggles every object of the layer, so the result comes
		/// from an empty selection and holds only this layer's objects. An unknown element type
		/// leaves the selection untouched.
		/// </summary>
		public void SelectElementType(int elementTypeId)
		{
			if (Drawing == null || DrawingObjectSelection == null) return;

			ILayerDefinition layerDefinition = Drawing.GetLayerDefinition(elementTypeId);
			if (layerDefinition == null) return;

			DrawingObjectSelection.ClearSelection(false);
			DrawingObjectSelection.ToggleSelection(layerDefinition.DrawingObjects);
			DrawingControlModel.OnSelectionChanged(DrawingObjectSelection.GetProperSelection());

			this.Redraw();
		}


		/// <summary>
		/// Searches every layer for the id. The model is notified only when the selection changed,
		/// that is, when an object was added or the selection was cleared. An unknown id with
		/// clearSelection false is a silent no-op, and no redraw happens here.
		/// </summary>
		public void SelectElement(int id, bool clearSelection)
		{
			if (Drawing == null || DrawingObjectSelection == null) return;

			if (clearSelection) DrawingObjectSelection.ClearSelection(false);

			IDrawingObject drawingObject = Drawing.FindDrawingObjectInLayers(id);
			if (drawingObject != null)
			{
				ArrayList selections = new ArrayList(1);
				selections.Add(drawingObject);

				DrawingObjectSelection.AddSelection(selections);
				DrawingControlModel.OnSelectionChanged(DrawingObjectSelection.GetProperSelection());   
			}
			else if (clearSelection) DrawingControlModel.OnSelectionChanged(DrawingObjectSelection.GetProperSelection());   
		}


		/// <summary>
		/// Same as the overload above, except that the lookup is limited to the given layer. An
		/// unknown layer or id notifies the model only if the selection was cleared.
		/// </summary>
		public void SelectElement(int elementTypeId, int id, bool clearSelection)
		{
			if (Drawing == null || DrawingObjectSelection == null) return;

            // Prevents the selection occurring through the shadow drawing, which is used to drive highlight efficiency.
            if (this.GraphicalProject != this.GraphicalProject.ProjectManager.CurrentProject)
			    return;

			// Clearing happens after the project check, so a call on a non-current project never
			// clears anything.
			if (clearSelection) DrawingObjectSelection.ClearSelection(false);

			ILayerDefinition layerDefinition = Drawing.GetLayerDefinition(elementTypeId);
			if (layerDefinition != null)
			{
				IDrawingObject drawingObject = layerDefinition.GetDrawingObject(id);
				if (drawingObject != null)
				{
					ArrayList selections = new ArrayList(1);
					selections.Add(drawingObject);

					DrawingObjectSelection.AddSelection(selections);
					DrawingControlModel.OnSelectionChanged(DrawingObjectSelection.GetProperSelection());   
				}
				else if (clearSelection) 
					DrawingControlModel.OnSelectionChanged(DrawingObjectSelection.GetProperSelection());   
			}
			else if (clearSelection) 
				DrawingControlModel.OnSelectionChanged(DrawingObjectSelection.GetProperSelection());            
		}


		/// <summary>
		/// The map's keys must be boxed ints and its values HmIDCollection instances; anything else
		/// fails on the casts below. Unknown types and ids are skipped.
		/// </summary>
		public void SelectElements (Hashtable elementTypeIdToElementIdsMap, bool clearSelection)
		{
            if (Drawing == null || DrawingObjectSelection == null) 
                return;

			if (clearSelection) DrawingObjectSelection.ClearSelection(false);

			// The capacity is just the type count; the list grows as ids are found.
			ArrayList drawingObjectsToBeSelected = new ArrayList(elementTypeIdToElementIdsMap.Count);
			IDictionaryEnumerator typeEnumerator = elementTypeIdToElementIdsMap.GetEnumerator();
			while (typeEnumerator.MoveNext())
			{
				int typeId = (int)typeEnumerator.Key;
				HmIDCollection ids = (HmIDCollection)typeEnumerator.Value;

				ILayerDefinition layerDefinition = Drawing.GetLayerDefinition(typeId);
				if (layerDefinition != null)
				{
					for (int idIndex = 0; idIndex < ids.Count; idIndex++)
					{
						IDrawingObject drawingObject = layerDefinition.GetDrawingObject(ids[idIndex]);
						if (drawingObject != null) drawingObjectsToBeSelected.Add(drawingObject);
					}
				}
			}

			if (drawingObjectsToBeSelected.Count > 0)
			{
				// Uses ToggleSelection rather than AddSelection as SelectElement does, so all
				// found objects go through one call and one notification.
				DrawingObjectSelection.ToggleSelection(drawingObjectsToBeSelected);
				DrawingControlModel.OnSelectionChanged(DrawingObjectSelection.GetProperSelection());   
			}
			else if (clearSelection) DrawingControlModel.OnSelectionChanged(DrawingObjectSelection.GetProperSelection());   

		}


		public bool SelectionRectangleVisible
		{
			get{return m_selectionRectangleVisible;}
			set{m_selectionRectangleVisible = value;}
		}


		public GeometryRectangle SelectionRectangle
		{
			get{return m_selectionRectangle;}
			set{m_selectionRectangle = value;}
		}


		public bool ForceDashedStyleSelectionRectangle
		{
			get{return m_forceDashedStyleSelectionRectangle;}
			set{m_forceDashedStyleSelectionRectangle = value;}
		}


		public GeometryPoint SelectionOffset
		{
			get{return m_selectionOffset;}
			set{m_selectionOffset = value;}
		}


		/// <summary>
		/// Each inner array is drawn as a separate polyline by DrawTemporaryXORSegments.
		/// </summary>
		public GeometryPoint[][] TemporaryPolylinePoints
		{
			get{return m_temporaryPolylinePoints;}
			set{m_temporaryPolylinePoints = value;}
		}


		/// <summary>
		/// The selection belongs to the Drawing, so this is null whenever Drawing is null. That is
		/// why the selection methods test both before doing anything.
		/// </summary>
		public IDrawingObjectSelection DrawingObjectSelection
		{
			get
			{
				if (Drawing != null)
					return Drawing.DrawingObjectSelection;
				else
					return null; 
			}
		}
        
        /// <summary>
        /// Exposes the static Control.ModifierKeys state as an instance member for callers that
        /// only hold the interface.
        /// </summary>
        public Keys ModifierKeys 
        { 
            get { return System.Windows.Forms.Control.ModifierKeys; }
        }


        /// <summary>
        /// Unlike the Select methods, this always notifies the model and redraws whenever a
        /// selection exists.
        /// </summary>
        public void ClearSelection()
        {
            if (DrawingObjectSelection == null) return;

            DrawingObjectSelection.ClearSelection(false);
            this.DrawingControlModel.OnSelectionChanged(DrawingObjectSelection.GetProperSelection());   
            Redraw();
        }


        /// <summary>
        /// Presents the result immediately by swapping buffers.
        /// </summary>
        public void DrawTemporaryXORSegments()
        {
            DrawTemporaryXORSegments(true);
        }


        /// <summary>
        /// Draws in white with the XOR logic op. Because XOR is its own inverse, drawing the same
        /// segments a second time restores the pixels beneath. Passing false for swapBuffers lets a
        /// caller add more drawing before presenting.
        /// </summary>
        public void DrawTemporaryXORSegments(bool swapBuffers)
        {
            // Without points, or without a draw style manager to set the XOR logic op, nothing is
            // drawn.
            if (TemporaryPolylinePoints == null || GLDevice.DrawStyleManager == null) return;

            AcquireResourceContext();

            GLDevice.BeginRender(false);

            GLDevice.ColorStateManager.SetColor(Color.White);
            GLDevice.DrawStyleManager.LogicOp = LogicOp.Xor;
            GLDevice.DrawStyleManager.LogicOpEnabled = true;

            for (int drawIndex=0; drawIndex<TemporaryPolylinePoints.Length; drawIndex++)
                GLDevice.PrimitiveDrawing.DrawPolyline(TemporaryPolylinePoints[drawIndex]);

            // Disables XOR and restores the foreground color, so later normal drawing is not
            // inverted or white.
            GLDevice.DrawStyleManager.LogicOpEnabled = false;
            GLDevice.ColorStateManager.SetColor(this.WindowForeColor);

            ((GLDevice)GLDevice).EndRender(swapBuffers);
        }

        public bool BlockSelectionDrawing
        {
            get { return m_blockSelectionDrawing; }
            set { m_blockSelectionDrawing = value; }
        }

		public void Deactivate()
		{
            CancelInteraction();            
        }

        public void Restore()
        {
            Redraw();
        }

        /// <summary>
        /// Arguments are window pixels with a top-left origin. A width or height that is negative
        /// or larger than the control, or the absence of fragment tests, falls back to an
        /// unscissored Redraw(false). Only width and height are range-checked, not x or y.
        /// </summary>
        public void InvalidateRect(int x, int y, int width, int height)
        {
            if (   width  < 0  ||  width  > this.Width 
                || height < 0  ||  height > this.Height || this.GLDevice.FragmentTests == null)
            {
                this.Redraw(false);
            }
            else
            {
                this.AcquireResourceContext();
                // OpenGL scissor boxes use a bottom-left origin, so y is flipped. Example: client
                // height 600, y 100, height 50 gives 600 - 150 - 1 = 449. The box is grown by one
                // pixel each way.
                this.GLDevice.FragmentTests.SetScissorBox(x, this.ClientRectangle.Height - (y + height) - 1, width+1, height+1);
                this.Redraw(true);
            }
        }


        /// <summary>
        /// Builds the union of the world drawing regions of every id found in the layer. It then
        /// converts that union to device pixels and invalidates it with a margin. Ids without an
        /// object are ignored.
        /// </summary>
        public void InvalidateElements(int elementTypeId, int[] elementIds)
        {
            if (Drawing == null || elementIds == null || elementIds.Length == 0) return;

            ILayerDefinition layerDefinition = Drawing.GetLayerDefinition(elementTypeId);
            if (layerDefinition == null) return;

            AcquireResourceContext();

            // An id with no drawing object in this layer is skipped.
            int firstIndex = 0;
            // Searches forward for the first id that has an object, so the loop below starts after
            // it. If none is found, the method returns without invalidating.
            IDrawingObject drawingObject = layerDefinition.GetDrawingObject(elementIds[0]);
            while (drawingObject == null && ++firstIndex < elementIds.Length) drawingObject = layerDefinition.GetDrawingObject(elementIds[firstIndex]);
            if (drawingObject == null) return;
            GeometryRectangle invalidRegion = drawingObject.GetDrawingRegion(this);

            for (int idIndex = firstIndex + 1; idIndex < elementIds.Length; idIndex++)
            {
                drawingObject = layerDefinition.GetDrawingObject(elementIds[idIndex]);
                if (drawingObject == null) continue;
                GeometryRectangle additionalRegion = drawingObject.GetDrawingRegion(this);

                // Each edge adjustment keeps the opposite edge fixed. Example: the region has X 10
                // and Width 20, so Right is 30, and the added region's left is 5. X becomes 5,
                // Right momentarily becomes 25, and Width grows by 30 - 25 to 25, so Right is back
                // at 30.
                if (additionalRegion.Left < invalidRegion.Left)
                {
                    double oldRight = invalidRegion.Right;
                    invalidRegion.X = additionalRegion.Left;
                    invalidRegion.Width += oldRight - invalidRegion.Right;
                }

                if (additionalRegion.Right > invalidRegion.Right)
                {
                    invalidRegion.Width += additionalRegion.Right - invalidRegion.Right;
                }

                if (additionalRegion.Bottom < invalidRegion.Bottom)
                {
                    // The difference is negative here, so subtracting it grows the height and
                    // lowers the bottom edge to the added region's bottom.
                    invalidRegion.Height -= additionalRegion.Bottom - invalidRegion.Bottom;
                }

                if (additionalRegion.Top > invalidRegion.Top)
                {
                    // Raising Y moves the bottom edge up too; shrinking the height by that shift
                    // puts the bottom back where it was.
                    double oldBottom = invalidRegion.Bottom;
                    invalidRegion.Y = additionalRegion.Top;
                    invalidRegion.Height -= invalidRegion.Bottom - oldBottom;
                }
            }

            // The y flip means either corner may be the upper one on screen, so the size below
            // uses absolute differences.
            GeometryPoint deviceCorner1 = WorldToDevice(new GeometryPoint(invalidRegion.Left, invalidRegion.Top));
            GeometryPoint deviceCorner2 = WorldToDevice(new GeometryPoint(invalidRegion.Right, invalidRegion.Bottom));

            // Offsetting by 5 and adding 10 leaves a 5 pixel margin on every side, which also
            // covers the truncation of the corners to ints.
            InvalidateRect((int)deviceCorner1.X - 5, (int)deviceCorner1.Y - 5, (int)Math.Abs(deviceCorner1.X - deviceCorner2.X) + 10, (int)Math.Abs(deviceCorner1.Y - deviceCorner2.Y) + 10);
        }

        /// <summary>
        /// Removes any context menu and takes the cursor from the running interaction, or else from
        /// the current tool. Unlike ResetToAppropriateCursor, it keeps the existing cursor when
        /// neither is set.
        /// </summary>
        public void Activate()
        {
            AcquireResourceContext();

            this.ContextMenu = null;

            if (CurrentInteraction != null)
            {
                Cursor = CurrentInteraction.Cursor;
            }
            else if (CurrentTool != null)
            {
                Cursor = CurrentTool.Cursor;
            }
        }

        /// <summary>
        /// Delegates to the device coordinate system, whereas DeviceToWorld computes its result
        /// from the camera extents and viewport.
        /// </summary>
        public GeometryPoint WorldToDevice(GeometryPoint aptf)
		{
			AcquireResourceContext();

		    double x, y;
			GLDevice.CoordinateSystem.WorldToWindow(aptf.X, aptf.Y, out x, out y);

			return new GeometryPoint(x, y);
		}

		/// <summary>
		/// Unhooks events from the previous manager before replacing it and hooks the new one
		/// afterwards. Reassigning the same instance therefore leaves it subscribed once, and
		/// assigning null only unhooks.
		/// </summary>
		public DrawingToolManager DrawingToolManager
		{
			get{return m_drawingToolManager;}
			set
			{
				if (m_drawingToolManager != null) DisposeEventsInternal();

				m_drawingToolManager = value;

				if (m_drawingToolManager != null) InitializeEventsInternal();
			}
		}

        public void ZoomOut()
		{        
			this.ZoomOut (true);
		}

		/// <summary>
		/// Null until a graphical project is attached.
		/// </summary>
		public Drawing Drawing
		{
            get
            {
                if (GraphicalProject == null)
                    return null;
                return GraphicalProject.Drawing;
            }
		}

		/// <summary>
		/// Takes window pixels and converts both ends to world coordinates, because the primitive
		/// draws in world space. The current color and draw state are used as they stand.
		/// </summary>
		public void DrawLine(Point point1, Point point2)
		{
			AcquireResourceContext();

			double x1, y1, x2, y2;
			GLDevice.CoordinateSystem.WindowToWorld(point1.X, point1.Y, out x1, out y1);
			GLDevice.CoordinateSystem.WindowToWorld(point2.X, point2.Y, out x2, out y2);

			GLDevice.BeginRender(false);
			GLDevice.PrimitiveDrawing.DrawLine(x1, y1, x2, y2);
			GLDevice.EndRender();
		}

		/// <summary>
		/// Each rectangle is given in window pixels. Its top converts to world y2 and its bottom to
		/// world y1, because the y axis flips. The returned rectangle comes from the last array
		/// entry only, and it is all zeros for an empty array.
		/// </summary>
		public GeometryRectangle DrawXORSelectionRects (Rectangle [] rects)
		{
			double x1 = 0;
			double x2 = 0;
			double y1 = 0;
			double y2 = 0;

			AcquireResourceContext();

			GLDevice.BeginRender(false);


			for (int rectIndex=0; rectIndex<rects.Length; rectIndex++)
			{
				Rectangle rect = rects[rectIndex];

				GLDevice.CoordinateSystem.WindowToWorld(rect.Left, rect.Top, out x1, out y2);
				GLDevice.CoordinateSystem.WindowToWorld(rect.Right, rect.Bottom, out x2, out y1);

                // Conversion happens before this check, so the return value still reflects the
                // last rectangle even when drawing is bypassed.
                if (BypassSelectionRectangle || GLDevice.DrawStyleManager == null)
                {
                    continue;
                }

				// The outline is stippled when forced, or when the right edge maps left of the
				// left edge, as with a rectangle of negative width.
				if (      ForceDashedStyleSelectionRectangle
					|| x2 < x1)
				{
					GLDevice.AdvancedLineDetails.SetLineStipplePattern(2, 0xAAAA);
					GLDevice.AdvancedLineDetails.LineStipple = true;
				}

				GLDevice.ColorStateManager.SetColor(Color.White);
				GLDevice.DrawStyleManager.LogicOp = LogicOp.Xor;
				GLDevice.DrawStyleManager.LogicOpEnabled = true;

				GLDevice.PrimitiveDrawing.DrawOutlineRect(x1, x2, y1, y2);

				// Logic op and stipple are switched off after each rectangle, so the next one and
				// later drawing start plain. The color is left white.
				GLDevice.DrawStyleManager.LogicOpEnabled = false;
				GLDevice.AdvancedLineDetails.LineStipple = false;
			}

			GLDevice.EndRender();

			return GeometryRectangle.FromLTRB (x1, y2, x2, y1);
		}


		public GeometryRectangle DrawXORSelectionRect (Rectangle rect)
		{
			Rectangle [] rects = new Rectangle [1];
			rects[0] = rect;

			return DrawXORSelectionRects (rects);
		}


		/// <summary>
		/// Includes nodes of every connectivity.
		/// </summary>
		public ElementIdentifier FindNode(ref GeometryPoint worldPoint)
		{
			return FindNode (ref worldPoint, false);
		}

		/// <summary>
		/// Scans Point layers in layer order. Each layer's pixel buffer size sets a pick box around
		/// the point. The first active, or displayed inactive, node whose shape contains the point
		/// wins, and worldPoint is snapped to that node's location. With no match, it returns null
		/// and leaves worldPoint unchanged.
		/// </summary>
		public ElementIdentifier FindNode(ref GeometryPoint worldPoint, bool excludeNonConnective)
		{
			if (Drawing == null) return null;

			GeometryPoint devicePoint = WorldToDevice(worldPoint);

			ILayerDefinition[] layerDefinitions = Drawing.GetLayerDefinitions();
			for (int layerIndex = 0; layerIndex < layerDefinitions.Length; layerIndex++)
			{
				ILayerDefinition layerDefinition = layerDefinitions[layerIndex];

				if (layerDefinition.ShapeType != ShapeType.Point) continue;

				if (excludeNonConnective && layerDefinition.HasNonConnectiveNodes) continue;

				int bufferSize = (int)layerDefinition.SelectionBufferSizeInPixels;
				int[] ids;
				IDictionary originalDrawingObjectColors;
				// The picked ids are only candidates, which are then confirmed by type, activity
				// and ContainsPoint. The colors output is not used.
				SelectOnLayer(layerDefinition, (int)devicePoint.X, (int)devicePoint.Y, bufferSize, bufferSize, false, out ids, out originalDrawingObjectColors);
				if (ids == null) continue;

				for (int selectedObjectIndex = 0; selectedObjectIndex < ids.Length; selectedObjectIndex++)
				{
					IPointDrawingObject drawingObject = layerDefinition.GetDrawingObject(ids[selectedObjectIndex]) as IPointDrawingObject;
					if (drawingObject == null) continue;

					if (drawingObject is INodeDrawingObject && (drawingObject.IsActive || DisplayInactiveTopology) && drawingObject.ContainsPoint(worldPoint.X, worldPoint.Y, this))
					{
						worldPoint = drawingObject.Location;

						return new ElementIdentifier(drawingObject.ElementTypeID, drawingObject.ID);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Works like FindNode over LinePrimitive layers and also reports the link's start and stop
		/// nodes. worldPoint is passed by reference but is not changed. Both outputs are null when
		/// nothing matches.
		/// </summary>
		public ElementIdentifier FindLink(ref GeometryPoint worldPoint, out ElementIdentifier startIdentifier, out ElementIdentifier stopIdentifier)
		{
			if (Drawing != null)
			{
				GeometryPoint devicePoint = WorldToDevice(worldPoint);

				ILayerDefinition[] layerDefinitions = Drawing.GetLayerDefinitions();
				for (int layerIndex = 0; layerIndex < layerDefinitions.Length; layerIndex++)
				{
					ILayerDefinition layerDefinition = layerDefinitions[layerIndex];

					if (layerDefinition.ShapeType != ShapeType.LinePrimitive) continue;

					int bufferSize = (int)layerDefinition.SelectionBufferSizeInPixels;
					int[] ids;
					IDictionary originalDrawingObjectColors;
					SelectOnLayer(layerDefinition, (int)devicePoint.X, (int)devicePoint.Y, bufferSize, bufferSize, false, out ids, out originalDrawingObjectColors);
					if (ids == null) continue;

					for (int selectedObjectIndex = 0; selectedObjectIndex < ids.Length; selectedObjectIndex++)
					{
						IPolylineDrawingObject polylineObject = layerDefinition.GetDrawingObject(ids[selectedObjectIndex]) as IPolylineDrawingObject;
						if (polylineObject == null) continue;

						if (polylineObject is ILinkDrawingObject && (polylineObject.IsActive || DisplayInactiveTopology) && polylineObject.ContainsPoint(worldPoint.X, worldPoint.Y, this))
						{
							ILinkDrawingObject drawingObject = (ILinkDrawingObject)polylineObject;

							startIdentifier = new ElementIdentifier(drawingObject.StartNode.ElementTypeID, drawingObject.StartNode.ID);
							stopIdentifier = new ElementIdentifier(drawingObject.StopNode.ElementTypeID, drawingObject.StopNode.ID);

							return new ElementIdentifier(polylineObject.ElementTypeID, polylineObject.ID);
						}
					}
				}
			}

			startIdentifier = null;
			stopIdentifier = null;

			return null;
		}

		/// <summary>
		/// Works like FindNode over Polygon layers and returns the first polygon containing the
		/// point. worldPoint is not snapped.
		/// </summary>
		public ElementIdentifier FindPolygon(ref GeometryPoint worldPoint)
		{
			if (Drawing != null)
			{
				GeometryPoint devicePoint = WorldToDevice(worldPoint);

				ILayerDefinition[] layerDefinitions = Drawing.GetLayerDefinitions();
				for (int layerIndex = 0; layerIndex < layerDefinitions.Length; layerIndex++)
				{
					ILayerDefinition layerDefinition = layerDefinitions[layerIndex];

					if (layerDefinition.ShapeType != ShapeType.Polygon) continue;

					int bufferSize = (int)layerDefinition.SelectionBufferSizeInPixels;
					int[] ids;
					IDictionary originalDrawingObjectColors;
					SelectOnLayer(layerDefinition, (int)devicePoint.X, (int)devicePoint.Y, bufferSize, bufferSize, false, out ids, out originalDrawingObjectColors);
					if (ids == null) continue;

					for (int selectedObjectIndex = 0; selectedObjectIndex < ids.Length; selectedObjectIndex++)
					{
						IPolygonDrawingObject drawingObject = layerDefinition.GetDrawingObject(ids[selectedObjectIndex]) as IPolygonDrawingObject;
						if (drawingObject == null) continue;

						if (drawingObject != null && (drawingObject.IsActive || DisplayInactiveTopology) && drawingObject.ContainsPoint(worldPoint.X, worldPoint.Y, this))
						{
							return new ElementIdentifier(drawingObject.ElementTypeID, drawingObject.ID);
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Collects every matching node instead of stopping at the first one. It returns an empty
		/// collection, never null, when there is no drawing. The inactive-display setting is read
		/// once before the loop.
		/// </summary>
		public ElementIdentifierCollection FindNodes(GeometryPoint worldPoint)
		{
			ElementIdentifierCollection ids = new ElementIdentifierCollection();

			if (Drawing == null) return ids;

			GeometryPoint devicePoint = WorldToDevice(worldPoint);

			ILayerDefinition[] layerDefinitions = Drawing.GetLayerDefinitions();

			bool displayInactiveTopology = this.DisplayInactiveTopology;

			for (int layerIndex = 0; layerIndex < layerDefinitions.Length; layerIndex++)
			{
				ILayerDefinition layerDefinition = layerDefinitions[layerIndex];

				if (layerDefinition.ShapeType != ShapeType.Point) continue;

				int bufferSize = (int)layerDefinition.SelectionBufferSizeInPixels;
				int[] objectIds;
				IDictionary originalDrawingObjectColors;
				SelectOnLayer(layerDefinition, (int)devicePoint.X, (int)devicePoint.Y, bufferSize, bufferSize, false, out objectIds, out originalDrawingObjectColors);
				if (objectIds == null) continue;

				for (int selectedObjectIndex = 0; selectedObjectIndex < objectIds.Length; selectedObjectIndex++)
				{
					INodeDrawingObject drawingObject = layerDefinition.GetDrawingObject(objectIds[selectedObjectIndex]) as INodeDrawingObject;
					if (drawingObject == null) continue;

					if ((displayInactiveTopology || drawingObject.IsActive) && drawingObject.ContainsPoint(worldPoint.X, worldPoint.Y, this)) ids.Add(new ElementIdentifier(drawingObject.ElementTypeID, drawingObject.ID));
				}
			}

			return ids;
		}

		/// <summary>
		/// The three collections are parallel: entry i of startIdentifiers and stopIdentifiers
		/// belongs to link i of the returned ids. All three are empty when there is no drawing.
		/// </summary>
		public ElementIdentifierCollection FindLinks(GeometryPoint worldPoint, out ElementIdentifierCollection startIdentifiers, out ElementIdentifierCollection stopIdentifiers)
		{
			ElementIdentifierCollection ids = new ElementIdentifierCollection();
			startIdentifiers = new ElementIdentifierCollection();
			stopIdentifiers = new ElementIdentifierCollection();

			if (Drawing == null) return ids;

			GeometryPoint devicePoint = WorldToDevice(worldPoint);

			ILayerDefinition[] layerDefinitions = Drawing.GetLayerDefinitions();

			bool displayInactiveTopology = this.DisplayInactiveTopology;

			for (int layerIndex = 0; layerIndex < layerDefinitions.Length; layerIndex++)
			{
				ILayerDefinition layerDefinition = layerDefinitions[layerIndex];

				if (layerDefinition.ShapeType != ShapeType.LinePrimitive) continue;

				int bufferSize = (int)layerDefinition.SelectionBufferSizeInPixels;
				int[] objectIds;
				IDictionary originalDrawingObjectColors;
				SelectOnLayer(layerDefinition, (int)devicePoint.X, (int)devicePoint.Y, bufferSize, bufferSize, false, out objectIds, out originalDrawingObjectColors);
				if (objectIds == null) continue;

				for (int selectedObjectIndex = 0; selectedObjectIndex < objectIds.Length; selectedObjectIndex++)
				{
					ILinkDrawingObject drawingObject = layerDefinition.GetDrawingObject(objectIds[selectedObjectIndex]) as ILinkDrawingObject;
					if (drawingObject == null) continue;

					if ((displayInactiveTopology || drawingObject.IsActive) && drawingObject.ContainsPoint(worldPoint.X, worldPoint.Y, this))
					{
						startIdentifiers.Add(new ElementIdentifier(drawingObject.StartNode.ElementTypeID, drawingObject.StartNode.ID));
						stopIdentifiers.Add(new ElementIdentifier(drawingObject.StopNode.ElementTypeID, drawingObject.StopNode.ID));

						ids.Add(new ElementIdentifier(drawingObject.ElementTypeID, drawingObject.ID));
					}
				}
			}

			return ids;
		}


		/// <summary>
		/// Sets the clear and draw colors from the model, then runs BeginRender(true) and EndRender
		/// with nothing drawn in between.
		/// </summary>
		public void RefreshBackground()
		{
            AcquireResourceContext();
			GLDevice.ColorStateManager.SetClearColor(WindowBackColor);
			GLDevice.ColorStateManager.SetColor(WindowForeColor);

            GLDevice.BeginRender(true);
            GLDevice.EndRender();
		}


		/// <summary>
		/// The flag is raised only for this one Redraw. finally lowers it again even if the redraw
		/// throws.
		/// </summary>
		public void RefreshBackgroundLayers()
		{
			UpdateBackgroundLayers = true;
			try
			{
				Redraw();
			}
			finally
			{
				UpdateBackgroundLayers = false;
			}
		}

        #endregion

        /// <summary>
        /// Pans so that (x, y) lands at the control's center before zooming. Example: if the center
        /// shows world (50, 50) and the target is (80, 40), the pan is (30, -10). BlockAddZoom is
        /// raised only around the pan and is off again when ZoomIn runs.
        /// </summary>
        public void ZoomInAndCenterOn(double x, double y)
        {
            GeometryPoint center = new GeometryPoint(Width*0.5, Height*0.5);

            GeometryPoint worldCenter = DeviceToWorld(center);

            BlockAddZoom = true;

            Pan(x - worldCenter.X, y - worldCenter.Y, false, false);

            BlockAddZoom = false;

            ZoomIn();
        }

        /// <summary>
        /// Same centering pan as ZoomInAndCenterOn, followed by ZoomOut.
        /// </summary>
        public void ZoomOutAndCenterOn(double x, double y)
        {
            GeometryPoint center = new GeometryPoint(Width*0.5, Height*0.5);

            GeometryPoint worldCenter = DeviceToWorld(center);

            BlockAddZoom = true;

            Pan(x - worldCenter.X, y - worldCenter.Y, false, false);

            BlockAddZoom = false;

            ZoomOut();
        }

        /// <summary>
        /// The center of the camera extents, in world coordinates.
        /// </summary>
        public GeometryPoint GetCenterPointOfCurrentView()
        {
            GLDevice.AcquireResourceContext();

            return GLDevice.Camera.Extents.Center;
        }

        /// <summary>
        /// Priority is the running interaction, then the current tool, then the default cursor.
        /// </summary>
        public void ResetToAppropriateCursor()
        {
            if (CurrentInteraction != null)
            {
                Cursor = CurrentInteraction.Cursor;
                return;
            }

            if (CurrentTool != null)
            {
                Cursor = CurrentTool.Cursor;
                return;
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returns the stored m_project, which is separate from GraphicalProject, the source of
        /// Drawing.
        /// </summary>
        public IProject Project
        {
            get
            {
                return m_project;
            }
        }

		#region IGLDrawingControl Members

		
		/// <summary>
		/// These settings live on DrawingControlModel. Without a model, setters are ignored and
		/// getters return a default value.
		/// </summary>
		public DrawingColor DrawingObjectSelectionColor
		{ 
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.DrawingObjectSelectionColor;
				return default(DrawingColor);
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.DrawingObjectSelectionColor = value;
			}
		}

		public int DrawingObjectSelectionHandleSizeInPixels
		{
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.DrawingObjectSelectionHandleSizeInPixels;
				return 0;
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.DrawingObjectSelectionHandleSizeInPixels = value;
			}
		}


		/// <summary>
		/// NaN marks the absence of a model, as distinct from a real multiplier.
		/// </summary>
		public double DrawingObjectSelectionSizeMultiplier
		{
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.DrawingObjectSelectionSizeMultiplier;
				return double.NaN;
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.DrawingObjectSelectionSizeMultiplier = value;
			}
		}

		public DrawingColor WindowBackColor
		{ 
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.WindowBack;
				return default(DrawingColor);
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.WindowBack = value;
			}
		}

		public DrawingColor WindowForeColor
		{ 
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.WindowFore;
				return default(DrawingColor);
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.WindowFore = value;
			}
		}

		public bool StickyToolPalette
		{ 
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.StickyToolPalette;
				return false;
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.StickyToolPalette = value;
			}
		}


		/// <summary>
		/// Defaults to true without a model, so hit tests then accept inactive objects too.
		/// </summary>
		public bool DisplayInactiveTopology
		{
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.DisplayInactiveTopology;
				return true;
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.DisplayInactiveTopology = value;
			}
		}

		
		public DrawingColor InactiveTopologyLineColor
		{
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.InactiveTopologyLineColor;
				return default(DrawingColor);
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.InactiveTopologyLineColor = value;
			}
		}

		public DrawingColor AfterDrawDefaultColor
		{
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.AfterDrawDefaultColor;
				return default(DrawingColor);
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.AfterDrawDefaultColor = value;
			}
		}

		public bool SelectPolygonsByEdge
		{
			get
			{
				if (DrawingControlModel != null) return DrawingControlModel.SelectPolygonsByEdge;
				return false;
			}
			set
			{
				if (DrawingControlModel != null) DrawingControlModel.SelectPolygonsByEdge = value;
			}
		}

        public bool AllowPartialRedraw
        {
            get
            {
                if (DrawingControlModel != null) return DrawingControlModel.AllowPartialRedraw;
                return false;
            }
            set
            {
                if (DrawingControlModel != null) DrawingControlModel.AllowPartialRedraw = value;
            }
        }

		#endregion


		/// <summary>
		/// Runs only when the model asks for partial-draw preparation. The copy is skipped when
		/// GLDevice is not the concrete GLDevice type.
		/// </summary>
		public void EnsureBuffersForPartialDraw()
		{
			if (DrawingControlModel.DoPartialDrawPreparation)
			{
				AcquireResourceContext();

				// At this point, the back buffer contains the newly-drawn XOR stuff.
				// copy it to the front buffer so that the restored back buffer will
				// contain the XOR stuff.
				(GLDevice as GLDevice)?.CopyFrontBufferToBackBuffer();				
			}
		}



        /// <summary>
        /// Turning the flag on snapshots the drawing's current view window into the decoration
        /// corners. Later view changes are picked up only when it is set to true again. Turning it
        /// off leaves the stored corners as they were.
        /// </summary>
        public bool DrawCurrentViewWindowDecoration
        {
            get
            {
                return m_drawCurrentViewWindowDecoration;
            }
            set
            {
                m_drawCurrentViewWindowDecoration = value;

                if (value && GraphicalProject != null && GraphicalProject.Drawing != null)
                {
                    GeometryPoint lowerLeft, upperRight;
                    Drawing.GetCurrentViewWindow(out lowerLeft, out upperRight);
                    CurrentViewWindowDecorationLowerLeft = lowerLeft;
                    CurrentViewWindowDecorationUpperRight = upperRight;
                }
            }
        }

        /// <summary>
        /// Uses the shared PrintDocument with selection and page-range printing disabled. Any
        /// dialog result other than Cancel prints.
        /// </summary>
        public void Print(string documentName)
		{
			PrintDialog printDialog = new PrintDialog();
			printDialog.Document = PrintDocument;
			printDialog.AllowSelection = false;
			printDialog.AllowSomePages = false;

			if (printDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel) return;

			PrintDocument.DocumentName = documentName;
			PrintDocument.Print();
		}


		public void PrintPreview(string documentName)
		{
			PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();
			// The name is set before the dialog takes the document, so the preview shows it.
			PrintDocument.DocumentName = documentName;
			printPreviewDialog.Document = PrintDocument;
			printPreviewDialog.ShowDialog();
		}


        /// <summary>
        /// Null in design mode; otherwise each read builds a new metafile.
        /// </summary>
        public Metafile Metafile
        {
            get
            {
                if (DesignMode) return null;

                return CreateMetafile();
            }
        }


        /// <summary>
        /// Builds a fresh metafile and returns the helper's result for copying it to the clipboard
        /// with this control's window handle.
        /// </summary>
        public bool CopyMetafileToClipboard()
        {
            Metafile clipboardMetafile = CreateMetafile();

            return ((GLDevice)GLDevice).ImageDrawingHelper.CopyToClipboard(clipboardMetafile, Handle);               
        }

        /// <summary>
        /// Each read builds a new bitmap. Unlike Metafile, there is no design-mode check.
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                return CreateBitmap();                
            }
        }

        /// <summary>
        /// Builds a fresh bitmap and returns the helper's result for the clipboard copy.
        /// </summary>
        public bool CopyBitmapToClipboard()
        {
            Bitmap clipboardBitmap = CreateBitmap();

            return ((GLDevice)GLDevice).ImageDrawingHelper.CopyToClipboard(clipboardBitmap, Handle);        
        }
    }
}
