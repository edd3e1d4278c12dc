/*
 * Renders the control's drawing content through an IDevice. DrawLayer draws a layer's own geometry
 * by symbol and shape type, then hands its sub-objects to DrawDrawingObjectData and its
 * annotations to DrawAnnotationData, which draws them line by line through
 * DrawAnnotationDataSingleLine. Scale factors are worked out once per layer and passed down:
 * geographic symbols keep a fixed pixel size, while schematic symbols use the layer's symbol width
 * and height. Contour lines and after-draw overlay data from the Drawing are drawn by separate
 * methods that set and reset device line width, point size, stipple and shade state around each
 * pass. Flags shared across these methods (BlockSelectionDrawing, DrawCurrentViewWindowDecoration,
 * IgnoreActiveTopology, DisplayInactiveTopology) decide which selection and topology data reach
 * the device. The file also holds helpers that cancel interactions, detach event handlers and
 * widen bounds to the window's aspect ratio.
 */
using System;
using System.Collections;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using IFontInfo = Syrofen.GraphicsLibrary.Support.IFontInfo;


namespace Syrofen.Drawing.Windows.Forms.Components
{
	/// <summary>
	/// The main UI Component for displaying schematic drawings in OpenGL using ElementSymbols
	/// </summary>
	public partial class GLDrawingControl : SyrofenUserControl, IGLDrawingControl, IDrawingControl, IPrintPreview, IPrint,
		IMetafile, IBitmap, IDXFExportable
	{
		#region Methods

		#region Initialization / Loading / Disposal

		/// <summary>
		/// Calls interaction.Cancel with the current interaction, if there is one
		/// </summary>
		private void CancelInteraction()
		{
			// Does nothing when there is no current interaction; otherwise the control itself is
			// passed to the interaction's cancel call.
			if (CurrentInteraction != null)
				CurrentInteraction.CancelInteraction(this);
		}

		/// <summary>
		/// Calls interaction.Cancel with the current interaction, if there is one.  Also clears the list of interactions
		/// that ordinarily would be restored
		/// </summary>
		private void CancelAllInteractions()
		{
			// The restore list is emptied first, so when the current interaction is cancelled
			// there is nothing queued to come back afterwards.
			InteractionRestoreList.Clear();
			CancelInteraction();
		}

		/// <summary>
		/// Deregisters event handlers for this drawing control.  The UI needs to call this method to make sure
		/// event handlers get unregistered and for the GL Drawing Control to be disposed property.
		/// </summary>
		private void DisposeEventsInternal()
		{
			// Each removal here pairs with a handler attached elsewhere; a handler added to the
			// control later needs a matching removal in this method, or the event source keeps a
			// reference to the control.
			KeyPress -= GLDrawingControl_KeyPress;
			Resize -= GLDrawingControl_Resize;
			Load -= GLDrawingControl_Load;
			MouseUp -= GLDrawingControl_MouseUp;
			KeyDown -= GLDrawingControl_KeyDown;
			MouseMove -= GLDrawingControl_MouseMove;
			MouseDown -= GLDrawingControl_MouseDown;

			// The Drawing check also gates the selection unsubscription, so DrawingObjectSelection
			// is only touched when a drawing exists.
			if (Drawing != null)
			{
				Drawing.DrawingChanged -= Drawing_DrawingChanged;
				Drawing.GeometryChanged -= Drawing_GeometryChanged;

				DrawingObjectSelection.MapSelectionChanged -= DrawingObjectSelection_MapSelectionChanged;
			}

			if (DrawingToolManager != null)
			{
				DrawingToolManager.ToolChanged -= DrawingToolManager_ToolChanged;
				DrawingToolManager.CursorChanged -= DrawingToolManager_CursorChanged;
			}

			if (PrintDocument != null)
				PrintDocument.PrintPage -= PrintDocument_PrintPage;

			// All model-level subscriptions, including the application channel reached through the
			// model, are removed together under the single model check.
			if (DrawingControlModel != null)
			{
				DrawingControlModel.DrawingObjectSelectionColorChanged -=
					DrawingControlModel_DrawingObjectSelectionColorChanged;
				DrawingControlModel.DrawingObjectSelectionHandleSizeInPixelsChanged -=
					DrawingControlModel_DrawingObjectSelectionHandleSizeInPixelsChanged;
				DrawingControlModel.WindowColorChanged -= DrawingControlModel_WindowColorChanged;
				DrawingControlModel.StickyToolPaletteChanged -= DrawingControlModel_StickyToolPaletteChanged;
				DrawingControlModel.DisplayStyleChanged -= DrawingControlModel_DisplayStyleChanged;
				DrawingControlModel.SymbolSizeMultiplierChanged -= DrawingControlModel_SymbolSizeMultiplierChanged;
				DrawingControlModel.ApplicationEventChannel.ApplicationChanged -= ApplicationEventChannel_ApplicationChanged;
			}

			// The camera extents handler is only removed when the control is not in current-view
			// decoration mode and a device with a camera exists.
			if (!DrawCurrentViewWindowDecoration && GLDevice != null && GLDevice.Camera != null)
				GLDevice.Camera.ExtentsChanged -= Camera_ExtentsChanged;

			// The virtual map drawing cache manager is uninitialized last, after every event
			// source has been detached.
			UninitializeVirtualMapDrawingCacheManager();
		}

		#endregion

		#region Drawing Methods

		/// <summary>
		/// Draws a single layer of geometry of the drawing control
		/// </summary>
		/// <param name="layer">LayerDefinition to draw thats visible only</param>
		/// <param name="device">Device being used for drawing</param>
		/// <param name="fontInfo">Currently selected font information (size, height, etc)</param>
		private void DrawLayer(ILayerDefinition layer, IDevice device, IFontInfo fontInfo)
		{
			//don't need to draw these, not useful in Decoration mode
			if (DrawCurrentViewWindowDecoration)
			{
				// In decoration mode, point layers with geographic symbology return here before
				// anything is drawn, so their sub-objects and annotations are skipped as well.
				if (layer.ShapeType == ShapeType.Point &&
				    layer.SymbolStyle == SymbolStyle.Geographic)
					return;
			}

			// Both factors are overwritten by one of the two branches below and are then also
			// passed to sub-objects and annotations.
			double scaleX = 1;
			double scaleY = 1;

			bool isGISStyle = layer.SymbolStyle == SymbolStyle.Geographic;
			double symbolSizeMultiplier = GetSymbolSizeMultiplier(layer);

			// Geographic symbols keep a constant on-screen size. Example: a 20 by 20 pixel symbol
			// where one pixel spans 0.5 world units gives worldWidth 10; with a world symbol width
			// of 5, scaleX is 2, and zooming in so a pixel spans 0.25 units halves it to 1.
			if (isGISStyle)
			{
				//calculate the symbol size in world units based off of the pixel size
				double worldXFromWindowX0;
				double worldYFromWindowY0;
				// Converting the window origin and the window point at the symbol's pixel size,
				// then taking absolute differences, gives the symbol's span in world units
				// whatever the direction of each axis.
				WindowToWorld(GLDevice, 0, 0, out worldXFromWindowX0, out worldYFromWindowY0);
				GeometryPoint pixelSymbolSize  = DrawingSymbolInfo.GetPixelSymbolSize(layer.Symbol);
				double worldXFromWindowXOffset;
				double worldYFromWindowYOffset;
				WindowToWorld(GLDevice, (int) pixelSymbolSize.X, (int) pixelSymbolSize.Y, out worldXFromWindowXOffset,
				              out worldYFromWindowYOffset);

				double worldWidth =  Math.Abs(worldXFromWindowXOffset - worldXFromWindowX0);
				double worldHeight = Math.Abs(worldYFromWindowYOffset - worldYFromWindowY0);
				GeometryPoint worldSymbolSize = DrawingSymbolInfo.GetWorldSymbolSize(layer.Symbol);
				// The base element size is set on the device first, so the scale factors below are
				// ratios against this same world symbol size.
				device.PrimitiveDrawing.SetElementBaseSize(worldSymbolSize.X, worldSymbolSize.Y);


				scaleX = (worldWidth)/worldSymbolSize.X;
				scaleY = (worldHeight)/worldSymbolSize.Y;
			}
			else
			{
				// Schematic symbols are sized from the layer's own symbol width and height,
				// independent of zoom; for example SymbolWidth 10 over a world symbol width of 5
				// gives scaleX 2.
				GeometryPoint worldSymbolSize = DrawingSymbolInfo.GetWorldSymbolSize(layer.Symbol);
				device.PrimitiveDrawing.SetElementBaseSize(worldSymbolSize.X, worldSymbolSize.Y);
				
				scaleX =  layer.SymbolWidth / worldSymbolSize.X;
				scaleY = layer.SymbolHeight / worldSymbolSize.Y;
			}

			// Only the layer's own geometry is gated by the layer's zoom visibility; sub-objects
			// and annotations below are still drawn, each against its own zoom check.
			if (layer.IsVisibleAtZoom(GetCurrentZoom()))
			{
				IntPtr positionsBytePointer;
				IntPtr lengthsBytePointer;
				IntPtr rotationsBytePointer;
				IntPtr colorsBytePointer;
				IntPtr activeTopologyBytePointer;
				IntPtr selectionStatesBytePointer;
				IntPtr geometryTypesBytePointer;

				// The layer exposes its drawing data as unmanaged pointers plus a point count, and
				// every branch below passes these same pointers to the device.
				int numberPoints = layer.GetDrawingDataPointers(out positionsBytePointer, out lengthsBytePointer,
				                                                out rotationsBytePointer,
				                                                out activeTopologyBytePointer, out colorsBytePointer,
				                                                out selectionStatesBytePointer,
				                                                out geometryTypesBytePointer);

				// An empty layer returns here, which also skips its sub-objects and annotations.
				if (numberPoints <= 0)
					return;

				// With selection drawing blocked or in decoration mode, the device calls below
				// receive no selection state or geometry type data.
				if (BlockSelectionDrawing || DrawCurrentViewWindowDecoration)
				{
					selectionStatesBytePointer = IntPtr.Zero;
                    geometryTypesBytePointer = IntPtr.Zero;
				}

                // With IgnoreActiveTopology set, the device is given no per-point active-topology
                // flags for this layer.
                if (IgnoreActiveTopology)
                {
                    activeTopologyBytePointer = IntPtr.Zero;
                }

				// Element symbols take priority: if the device has one registered for the layer
				// symbol, the layer's symbol element data drives DrawElements and the shape type
				// is not examined.
				if (device.SymbologyManager.ElementSymbolExists((int) layer.Symbol))
				{
					IntPtr symbolElementDataBytePointer;
					layer.GetSymbolDrawingDataPointers(out symbolElementDataBytePointer);

					// The DrawingSymbol value is translated into the device's own symbol ID before
					// drawing.
					uint symbolID = device.SymbologyManager.GetElementSymbolID((int) layer.Symbol);
					// The layer's symbol size multiplier is applied on top of the geographic or
					// schematic scale on both axes.
					device.PrimitiveDrawing.DrawElements(symbolID, positionsBytePointer, lengthsBytePointer,
					                                     numberPoints, activeTopologyBytePointer,
					                                     symbolElementDataBytePointer, colorsBytePointer, symbolSizeMultiplier*scaleX,
					                                     symbolSizeMultiplier*scaleY,
					                                     selectionStatesBytePointer, GeometryPoint.Empty);

					// Now draw the selection if there is any to be drawn.
					device.PrimitiveDrawing.DrawSelectedPoints(positionsBytePointer, rotationsBytePointer,
					                                           numberPoints, activeTopologyBytePointer,
					                                           selectionStatesBytePointer, geometryTypesBytePointer, false, false);
				}
				else if (layer.Symbol == DrawingSymbol.Polyline)
				{
					// Polyline-symbol layers branch on shape type: polygons are drawn as closed
					// loops, selectable polylines without colors, and all other shapes as colored
					// polylines with the layer's line width multiplier.
					if (layer.ShapeType == ShapeType.Polygon)
					{
						//as opposed to PolygonLooped
						device.PrimitiveDrawing.DrawPolylineLoops(positionsBytePointer, lengthsBytePointer, rotationsBytePointer,
						                                          numberPoints,
						                                          activeTopologyBytePointer, selectionStatesBytePointer,
						                                          geometryTypesBytePointer);
						// Now draw the selection if there is any to be drawn.
						device.PrimitiveDrawing.DrawSelectedPoints(positionsBytePointer, rotationsBytePointer,
						                                           numberPoints, activeTopologyBytePointer,
						                                           selectionStatesBytePointer, geometryTypesBytePointer, false, false);
					}
                    else if (layer.ShapeType ==  ShapeType.PolylineSelectable)
                    {
						device.PrimitiveDrawing.DrawPolylines(positionsBytePointer, lengthsBytePointer, rotationsBytePointer,
						                                      numberPoints,
						                                      activeTopologyBytePointer, selectionStatesBytePointer,
						                                      geometryTypesBytePointer);

						// Now draw the selection if there is any to be drawn.
						device.PrimitiveDrawing.DrawSelectedPoints(positionsBytePointer, rotationsBytePointer,
						                                           numberPoints, activeTopologyBytePointer,
						                                           selectionStatesBytePointer, geometryTypesBytePointer, false, false);	
                    }
                    else //polyline 
					{
						//as opposed to Polyline
						device.PrimitiveDrawing.DrawPolylines(positionsBytePointer, lengthsBytePointer,
						                                      rotationsBytePointer,
						                                      numberPoints, activeTopologyBytePointer,
						                                      colorsBytePointer, selectionStatesBytePointer, geometryTypesBytePointer,
						                                      layer.LineWidthMultiplier);

						// Now draw the selection if there is any to be drawn.
						device.PrimitiveDrawing.DrawSelectedPoints(positionsBytePointer, rotationsBytePointer,
						                                           numberPoints, activeTopologyBytePointer,
						                                           selectionStatesBytePointer, geometryTypesBytePointer, true, true);
					}
				}
				else if (layer.ShapeType == ShapeType.Point)
				{
					// Point size is set on the device before drawing and not reset here, so later
					// point drawing on this device keeps 5 unless it sets its own size.
					device.PointDetails.PointSize = 5;

					device.PrimitiveDrawing.DrawPoints(positionsBytePointer, lengthsBytePointer, numberPoints,
					                                   activeTopologyBytePointer,
					                                   colorsBytePointer, selectionStatesBytePointer);
				}
				else if (layer.ShapeType == ShapeType.FilledPolygon)
				{
					// Filled polygons take two tessellated passes: a plain fill, then a pass with
					// selection geometry enabled, the odd winding rule, and the layer's colors and
					// selection states.
					device.PrimitiveDrawing.DrawTessellatedPolygons(positionsBytePointer, lengthsBytePointer, rotationsBytePointer,
					                                                numberPoints, activeTopologyBytePointer);

					// To draw selection we will have to call this function again with drawSelectionGeometry = true
					device.PrimitiveDrawing.DrawTessellatedPolygons(positionsBytePointer, lengthsBytePointer, rotationsBytePointer,
					                                                numberPoints, activeTopologyBytePointer, colorsBytePointer, true, 0,
					                                                WindingRule.Odd, true, selectionStatesBytePointer);

					// Now draw the selection if there is any to be drawn.
					device.PrimitiveDrawing.DrawSelectedPoints(positionsBytePointer, rotationsBytePointer,
					                                           numberPoints, activeTopologyBytePointer,
					                                           selectionStatesBytePointer, geometryTypesBytePointer, false, false);
				}
				else if (layer.ShapeType == ShapeType.Text)
				{
					// Text layers replace the symbol base size with the font's largest character
					// cell, so the text scale below is relative to one character rather than to a
					// symbol.
					GetMaxCharacterWidthAndHeight(fontInfo, out double maxWidth, out double maxHeight);

					device.PrimitiveDrawing.SetElementBaseSize(maxWidth, maxHeight);

					double textScale = GetTextScaleMultiplier(isGISStyle, fontInfo);

					//Get the supplemental drawing data, number of points should be the same as above
					IntPtr charactersBytePointer;
					IntPtr charLengthsBytePointer;
					IntPtr textElementDataBytePointer;
					//text rotations are handled by characters, not textstrings
					IntPtr characterRotationsBytePointer;
					var number = layer.GetTextDrawingDataPointers(out charactersBytePointer, out charLengthsBytePointer,
					                                          out textElementDataBytePointer,
					                                          out characterRotationsBytePointer);

					// When international text support is on and the device uses reordered
					// characters, only the character pointer is swapped for the reordered buffer;
					// the lengths, element data and rotations from the first call are kept.
					if (DrawingControlModel.InternationalTextSupportEnabled && device.UseReorderedInternationalCharacters)
						number = layer.GetReorderedCharacterDrawingPointers(out charactersBytePointer);

					// Positions, colors, lengths and rotations reuse the layer's main drawing
					// pointers, and each axis uses the text scale times the layer scale.
					device.PrimitiveDrawing.DrawStrings(fontInfo, charactersBytePointer, positionsBytePointer,
					                                    charLengthsBytePointer, colorsBytePointer, lengthsBytePointer,
					                                    rotationsBytePointer, numberPoints,
					                                    activeTopologyBytePointer, textScale*scaleX, textScale*scaleY,
					                                    textElementDataBytePointer, selectionStatesBytePointer);

					// Now draw the selection if there is any to be drawn.
					device.PrimitiveDrawing.DrawSelectedPoints(positionsBytePointer, IntPtr.Zero, numberPoints,
					                                           activeTopologyBytePointer, selectionStatesBytePointer,
					                                           geometryTypesBytePointer, false, false);
				}
                else if (layer.ShapeType == ShapeType.PolylineSelectable)
                {
                    // Reached only when the layer symbol is neither a device element symbol nor
                    // Polyline; selectable polylines are then drawn without colors or a width
                    // multiplier, followed by their selection.
                    device.PrimitiveDrawing.DrawPolylines(positionsBytePointer, lengthsBytePointer, rotationsBytePointer,
                        numberPoints, activeTopologyBytePointer, selectionStatesBytePointer, geometryTypesBytePointer);

                    // Now draw the selection if there is any to be drawn.
                    device.PrimitiveDrawing.DrawSelectedPoints(positionsBytePointer, rotationsBytePointer,
                        numberPoints, activeTopologyBytePointer,
                        selectionStatesBytePointer, geometryTypesBytePointer, false, false);
                }
			}
			// Sub-objects are drawn in normal mode, and in decoration mode only for schematic
			// layers; they reuse the layer's scale factors computed above.
			if (!DrawCurrentViewWindowDecoration || layer.SymbolStyle == SymbolStyle.Schematic)
			{
				IList subList;
				subList = layer.GetSubDrawingObjectData();
				// Entries that are not IDrawingObjectData are skipped, and each sub-object is
				// tested against the current zoom on its own.
				for (int i = 0; i < subList.Count; i++)
				{
					var subdata = subList[i] as IDrawingObjectData;
					if (subdata != null)
					{
						if (subdata.IsVisibleAtZoom(GetCurrentZoom()))
							DrawDrawingObjectData(subdata, layer, scaleX, scaleY, device, fontInfo);
					}
					else
						continue;
				}
			}
			IList annotationList;
			annotationList = layer.GetAnnotationData();
			// Visible, zoom-visible boxed annotations are collected keyed by AnnotationID;
			// Hashtable.Add throws on a duplicate key, so two boxed annotations in one layer must
			// not share an ID.
			Hashtable annotationToBeBoxed = new Hashtable();
			for (int i = 0; i < annotationList.Count; i++)
			{
				// Each annotation is drawn before the test below because DrawAnnotationData
				// applies the same visibility and zoom checks itself; the test here only decides
				// boxing.
				DrawAnnotationData(layer, annotationList[i] as IAnnotationData, scaleX, scaleY, isGISStyle, device, fontInfo);
				IAnnotationData annData = (IAnnotationData)annotationList[i];
				if (!annData.IsVisible || !annData.IsVisibleAtZoom(GetCurrentZoom()))
					continue;

				if (((IAnnotationData)annotationList[i]).IsBoxed)
					annotationToBeBoxed.Add(annData.AnnotationID, annotationList[i]);
			}

			// Boxes are requested only when at least one boxed annotation was collected.
			if (annotationToBeBoxed.Count > 0)
			{
				DrawAnnotationBoxes(layer, annotationToBeBoxed, isGISStyle, device);
			}
		}

		/// <summary>
		/// This method actually does the drawing of a single or sub-drawing data.  This method is recursive to sub-objects
		/// will be drawn.  When a sub-object is drawn, the DrawDrawingObjectData method is called recursively.
		/// </summary>
		/// <param name="drawingObjectData">drawingObjectData interface objectie that contains the drawing geometry information to be drawn</param>
		/// <param name="layerDefinition">layerDefinition being drawn</param>
		/// <param name="scaleX">Float that specifies scaling in X</param>
		/// <param name="scaleY">Float that specifies scaling in Y</param>
		/// <param name="device">Device being used for drawing</param>
		/// <param name="fontInfo">Currently selected font information (size, height, etc)</param>
		private void DrawDrawingObjectData(IDrawingObjectData drawingObjectData, ILayerDefinition layerDefinition,
		                                   double scaleX, double scaleY, IDevice device, IFontInfo fontInfo)
		{
			// The multiplier comes from the layer, not from the sub-object, so all sub-objects of
			// a layer share it.
			var symbolSizeMultiplier = GetSymbolSizeMultiplier(layerDefinition);

			IntPtr positionsBytePointer;
			IntPtr lengthsBytePointer;
			IntPtr rotationsBytePointer;
			IntPtr colorsBytePointer;
			IntPtr activeTopologyBytePointer;
			IntPtr selectionStatesBytePointer;
			IntPtr geometryTypesBytePointer;

			int numberPoints = drawingObjectData.GetDrawingDataPointers(out positionsBytePointer, out lengthsBytePointer,
			                                                            out rotationsBytePointer,
			                                                            out activeTopologyBytePointer,
			                                                            out colorsBytePointer,
			                                                            out selectionStatesBytePointer,
			                                                            out geometryTypesBytePointer);

			// A sub-object without points draws nothing.
			if (numberPoints <= 0)
				return;

			// Selection data is withheld from the device under the same flags as in DrawLayer.
			if (BlockSelectionDrawing || DrawCurrentViewWindowDecoration)
			{
				selectionStatesBytePointer = IntPtr.Zero;
                geometryTypesBytePointer = IntPtr.Zero;
			}

            // Unlike layers and annotations, flow-split objects keep their active-topology data
            // even when IgnoreActiveTopology is set.
            if (IgnoreActiveTopology && drawingObjectData.Symbol != DrawingSymbol.ControlStructureFlowSplit)
            {
                activeTopologyBytePointer = IntPtr.Zero;
            }

			// Element symbols known to the device go through DrawElements; the branches below
			// choose which symbol data, offset and coloring rules apply.
			if (device.SymbologyManager.ElementSymbolExists((int) drawingObjectData.Symbol))
			{
				//DEVICE SPECIFIC
				uint symbolID = device.SymbologyManager.GetElementSymbolID((int) drawingObjectData.Symbol);
                
                // This group is drawn with inactive-topology coloring suspended and the selection
                // offset forced to zero; the flow split body joins it only in polyline layers and
                // otherwise falls to its own branch below.
                if (drawingObjectData.Symbol == DrawingSymbol.ControlStructureFlowSplit ||
					drawingObjectData.Symbol == DrawingSymbol.LabelOnlyOrphan ||
					(layerDefinition.ShapeType == ShapeType.Polyline && drawingObjectData.Symbol == DrawingSymbol.ControlStructureFlowSplitBody) ||
					drawingObjectData.Symbol == DrawingSymbol.ControlStructureFlowSplitPump ||
					drawingObjectData.Symbol == DrawingSymbol.ControlStructurePropertiesWater)
				{
					//Disable coloring if currently enabled and the flag requires it
					if (DisplayInactiveTopology)
						device.PrimitiveDrawing.DisableInactiveColoring();

					IntPtr symbolElementDataBytePointer;
					drawingObjectData.GetSymbolDrawingPointers(out symbolElementDataBytePointer);

					//Temporarily disable selection offset so that body symbols do not draw offset
					device.PrimitiveDrawing.GetSelectionOffset(out double x, out double y);
					device.PrimitiveDrawing.SetSelectionOffset(0, 0);

					device.PrimitiveDrawing.DrawElements(symbolID, positionsBytePointer, lengthsBytePointer, numberPoints,
					                                     activeTopologyBytePointer,
					                                     symbolElementDataBytePointer, colorsBytePointer,
					                                     symbolSizeMultiplier*scaleX, symbolSizeMultiplier*scaleY,
					                                     selectionStatesBytePointer, GeometryPoint.Empty);

					//restore selection offset
					device.PrimitiveDrawing.SetSelectionOffset(x, y);

					//Reenable coloring if it was disabled
					if (DisplayInactiveTopology)
						device.PrimitiveDrawing.EnableInactiveColoring();
				}
				else if (drawingObjectData.Symbol == DrawingSymbol.ControlStructureProperties)
				{
					// Properties symbols pass no symbol element data; only their offset depends on
					// symbology style, and schematic layers keep an empty offset.
					IntPtr secondarySymbolElementDataBytePointer = IntPtr.Zero;

					var secondaryOffset = GeometryPoint.Empty;


					if (layerDefinition.SymbolStyle == SymbolStyle.Geographic)
					{
						// sizeAdjust is the drawing scale over its default, times the layer
						// multiplier; for example a drawing scale of 200 ft against a default of
						// 100 ft with multiplier 1 gives 2.
						var sizeAdjust = (Drawing.DrawingScaleInFeet/Drawing.DefaultDrawingScaleInFeet)*symbolSizeMultiplier;

						var scale = new GeometryPoint(sizeAdjust, sizeAdjust);

						secondaryOffset = ConstituentSourceDecorationDrawingObject.CalulateOffsetAboveDrawingObject(layerDefinition.Symbol,
							scale);

						// The offset is treated as feet at 100 percent, turned into pixels with
						// PIXELS_PER_FOOT_AT_100_PERCENT, then into a world distance for the
						// current device view.
						var secondaryOffsetPixels = new GeometryPoint(secondaryOffset.X*PIXELS_PER_FOOT_AT_100_PERCENT,
						                                              secondaryOffset.Y*PIXELS_PER_FOOT_AT_100_PERCENT);

						var secondaryOffsetWorld = DeviceToWorldDistance(device, secondaryOffsetPixels);

						// The world distance is rescaled by the inverse scale ratio (100/200 = 0.5
						// in the example above) and the original offset is subtracted, so
						// DrawElements receives the difference between the view-based offset and
						// the offset computed in drawing units.
						var scaler = Drawing.DefaultDrawingScaleInFeet/Drawing.DrawingScaleInFeet;
						secondaryOffset.X = scaler*secondaryOffsetWorld.X - secondaryOffset.X;
						secondaryOffset.Y = scaler*secondaryOffsetWorld.Y - secondaryOffset.Y;
					}
				
					device.PrimitiveDrawing.DrawElements(symbolID, positionsBytePointer, lengthsBytePointer, numberPoints, 
						activeTopologyBytePointer, secondarySymbolElementDataBytePointer, colorsBytePointer,
						symbolSizeMultiplier * scaleX, symbolSizeMultiplier * scaleY, selectionStatesBytePointer, secondaryOffset);

				}
                //Flow Split Body, disable inactive topology coloring
				else if (drawingObjectData.Symbol == DrawingSymbol.ControlStructureFlowSplitBody)
				{
					//Disable coloring if currently enabled and the flag requires it
					if (DisplayInactiveTopology)
						device.PrimitiveDrawing.DisableInactiveColoring();

					// Flow split bodies outside polyline layers still suspend inactive-topology
					// coloring but keep the current selection offset.
					IntPtr secondarySymbolElementDataBytePointer;
					drawingObjectData.GetSymbolDrawingPointers(out secondarySymbolElementDataBytePointer);

					device.PrimitiveDrawing.DrawElements(symbolID, positionsBytePointer, lengthsBytePointer, numberPoints,
					                                     activeTopologyBytePointer,
					                                     secondarySymbolElementDataBytePointer, colorsBytePointer,
					                                     symbolSizeMultiplier*scaleX, symbolSizeMultiplier*scaleY,
					                                     selectionStatesBytePointer, GeometryPoint.Empty);

					//Reenable coloring if it was disabled
					if (DisplayInactiveTopology)
						device.PrimitiveDrawing.EnableInactiveColoring();
				}
                else
                {
                    // Any other element symbol uses the overload without symbol element data or
                    // colors.
                    device.PrimitiveDrawing.DrawElements(symbolID, positionsBytePointer, lengthsBytePointer, numberPoints,
                                                         activeTopologyBytePointer,
                                                         symbolSizeMultiplier * scaleX, symbolSizeMultiplier * scaleY, selectionStatesBytePointer);
                }
			}
			else if (drawingObjectData.Symbol == DrawingSymbol.UltimateSourceContributingLink)
			{
				//Disable coloring if currently enabled and the flag requires it
				if (DisplayInactiveTopology)
					device.PrimitiveDrawing.DisableInactiveColoring();

				// Stippling is used only when the device has advanced line details and is switched
				// off again after the polylines; the stipple pattern itself stays as set.
				if (device.AdvancedLineDetails != null)
				{
					device.AdvancedLineDetails.SetLineStipplePattern(1, 50115);
					device.AdvancedLineDetails.LineStipple = true;
				}
				device.PrimitiveDrawing.DrawPolylines(positionsBytePointer, lengthsBytePointer, rotationsBytePointer,
				                                      numberPoints, activeTopologyBytePointer,
				                                      selectionStatesBytePointer, geometryTypesBytePointer);
				if (device.AdvancedLineDetails != null)
					device.AdvancedLineDetails.LineStipple = false;

				//Reenable coloring if it was disabled
				if (DisplayInactiveTopology)
					device.PrimitiveDrawing.EnableInactiveColoring();
			}
			else if (drawingObjectData.Symbol == DrawingSymbol.UltimateSourceContributingControlStructure)
			{
				IntPtr symbolElementDataBytePointer;
				IntPtr symbolRotationDataBytePointer;
				var numSymbols = drawingObjectData.GetSymbolDrawingPointers(out symbolElementDataBytePointer,
				                                                            out symbolRotationDataBytePointer);

				// The base size comes from the control structure type info for an undefined type,
				// not from the drawing symbol.
				GeometryPoint worldSymbolSize = ControlStructureTypeInfo.GetWorldSymbolSize(LinkControlStructureType.Undefined);
				device.PrimitiveDrawing.SetElementBaseSize(worldSymbolSize.X, worldSymbolSize.Y);

				//Temporarily disable selection offset so that body symbols do not draw offset
				device.PrimitiveDrawing.GetSelectionOffset(out double x, out double y);
				device.PrimitiveDrawing.SetSelectionOffset(0, 0);

				// Elements are drawn from a symbology group with per-symbol rotations; the count
				// passed is numSymbols from the symbol pointers rather than numberPoints, and the
				// scales are the layer scales without the symbol size multiplier.
				device.PrimitiveDrawing.DrawElementsFromSymbolGroup(symbolRotationDataBytePointer, device.SymbologyGroupManager.GetSymbologyGroup(23),
				                                                    rotationsBytePointer, positionsBytePointer, lengthsBytePointer,
				                                                    activeTopologyBytePointer,
				                                                    colorsBytePointer, symbolElementDataBytePointer, scaleX,
				                                                    scaleY, numSymbols, selectionStatesBytePointer);

				//Restore selection offset
				device.PrimitiveDrawing.SetSelectionOffset(x, y);
			}
 			else if (drawingObjectData.Symbol == DrawingSymbol.Polyline)
				device.PrimitiveDrawing.DrawPolylines(positionsBytePointer, lengthsBytePointer, rotationsBytePointer, numberPoints,
				                                      activeTopologyBytePointer, colorsBytePointer, selectionStatesBytePointer,
				                                      geometryTypesBytePointer);
			else if (drawingObjectData.Symbol == DrawingSymbol.Point)
			{
				// Point sub-objects use the same fixed point size of 5 as point layers.
				device.PointDetails.PointSize = 5;
				device.PrimitiveDrawing.DrawPoints(positionsBytePointer, lengthsBytePointer, numberPoints,
				                                   activeTopologyBytePointer, colorsBytePointer, selectionStatesBytePointer);
			}
			else if (drawingObjectData.Symbol == DrawingSymbol.Polygon)
				device.PrimitiveDrawing.DrawPolygons(positionsBytePointer, lengthsBytePointer, rotationsBytePointer, numberPoints,
				                                     activeTopologyBytePointer, selectionStatesBytePointer);
			else if (drawingObjectData.Symbol == DrawingSymbol.Text)
			{
				// Text sub-objects follow the layer text path, taking the geographic flag from the
				// layer style; unlike layers, no selection points are drawn afterwards.
				GetMaxCharacterWidthAndHeight(fontInfo, out double maxWidth, out double maxHeight);

				device.PrimitiveDrawing.SetElementBaseSize(maxWidth, maxHeight);

				double textScale = GetTextScaleMultiplier(layerDefinition.SymbolStyle == SymbolStyle.Geographic, fontInfo);

				//Get the supplemental drawing data, number of points should be the same as above
				IntPtr charactersBytePointer;
				IntPtr charLengthsBytePointer;
				IntPtr textElementDataBytePointer;
				//text rotations are handled by characters, not textstrings
				IntPtr characterRotationsBytePointer;
				var number = drawingObjectData.GetCharacterDrawingPointers(out charactersBytePointer, out charLengthsBytePointer,
					out textElementDataBytePointer,	out characterRotationsBytePointer);

				if (DrawingControlModel.InternationalTextSupportEnabled && device.UseReorderedInternationalCharacters)
					number = drawingObjectData.GetReorderedCharacterDrawingPointers(out charactersBytePointer);

				device.PrimitiveDrawing.DrawStrings(fontInfo, charactersBytePointer, positionsBytePointer,
				                                    charLengthsBytePointer, colorsBytePointer, lengthsBytePointer,
				                                    rotationsBytePointer, numberPoints,
				                                    activeTopologyBytePointer, textScale*scaleX, textScale*scaleY,
				                                    textElementDataBytePointer, selectionStatesBytePointer);
			}
		}

		/// <summary>
		/// This method actually does the drawing of a single labelData.
		/// </summary>
		/// <param name="layerDefinition">layerDefinition being drawn</param>
		/// <param name="annotationData">AnnotationData interface that contains the text geometry information to be drawn</param>
		/// <param name="scaleX">Currently scale in X</param>
		/// <param name="scaleY">Currently scale in Y</param>
		/// <param name="isGISStyle">Boolean that is true if geographic symbology</param>
		/// <param name="device">Device being used for drawing</param>
		/// <param name="fontInfo">Currently selected font information (size, height, etc)</param>
		private void DrawAnnotationData(ILayerDefinition layerDefinition, IAnnotationData annotationData, double scaleX,
		                                double scaleY, bool isGISStyle, IDevice device, IFontInfo fontInfo)
		{
			// Hidden annotations return before any line is drawn.
			if (!annotationData.IsVisible)
				return;

			if (!annotationData.IsVisibleAtZoom(GetCurrentZoom()))
				return;

			// Lines are drawn in index order from 0 to NumberOfLines - 1; an annotation with zero
			// lines draws nothing.
			for (int i = 0; i < annotationData.NumberOfLines; i++)
			{
				DrawAnnotationDataSingleLine(i, layerDefinition, annotationData, scaleX, scaleY, isGISStyle, device, fontInfo);
			}

		}

		/// <summary>
		/// This method actually does the drawing of a single labelData.
		/// </summary>
		/// <param name="lineNumber">Index of the annotation line being drawn</param>
		/// <param name="layerDefinition">layerDefinition being drawn</param>
		/// <param name="annotationData">AnnotationData interface that contains the text geometry information to be drawn</param>
		/// <param name="scaleX">Currently scale in X</param>
		/// <param name="scaleY">Currently scale in Y</param>
		/// <param name="isGISStyle">Boolean that is true if geographic symbology</param>
		/// <param name="device">Device being used for drawing</param>
		/// <param name="fontInfo">Currently selected font information (size, height, etc)</param>
		private void DrawAnnotationDataSingleLine(int lineNumber, ILayerDefinition layerDefinition, IAnnotationData annotationData, double scaleX,
			double scaleY, bool isGISStyle, IDevice device, IFontInfo fontInfo)
		{
			IntPtr positionsBytePointer;
			IntPtr lengthsBytePointer;
			IntPtr rotationsBytePointer;
			IntPtr colorsBytePointer;
			IntPtr activeTopologyBytePointer;
			IntPtr selectionStatesBytePointer;
			IntPtr geometryTypesBytePointer;

			// Pointers are fetched per line, so each line carries its own positions, colors and
			// selection states.
			int numberPoints = annotationData.GetDrawingDataPointers(lineNumber, out positionsBytePointer, out lengthsBytePointer, out rotationsBytePointer,
			                                                         out activeTopologyBytePointer, out colorsBytePointer, out selectionStatesBytePointer,
			                                                         out geometryTypesBytePointer);

			// A line without points draws nothing, including any selection handles it would carry.
			if (numberPoints <= 0)
				return;

			//The selection offset arrays will be set to null if the flags 
			//tell us that selection isn't supposed to be drawing

			if (BlockSelectionDrawing || DrawCurrentViewWindowDecoration)
			{
				// Selection data is withheld from this line under the same flags as layers.
				selectionStatesBytePointer = IntPtr.Zero;
				geometryTypesBytePointer = IntPtr.Zero;
			}

            if (IgnoreActiveTopology)
            {
                activeTopologyBytePointer = IntPtr.Zero;
            }

			// The base element size is the font's largest character cell, so textScale is relative
			// to one character.
			GetMaxCharacterWidthAndHeight(fontInfo, out var maxWidth, out var maxHeight);
			device.PrimitiveDrawing.SetElementBaseSize(maxWidth, maxHeight);

			double textScale = GetTextScaleMultiplier(isGISStyle, fontInfo);

			//Get the supplemental drawing data, number of points should be the same as above
			IntPtr charactersBytePointer;
			IntPtr charLengthsBytePointer;
			IntPtr shapeDataBytePointer;
			IntPtr textElementDataBytePointer;

			// The fourth output here is shape data, which is passed to both DrawStrings and
			// DrawSelectedPoints below.
			var numberOfChars = annotationData.GetCharacterDrawingPointers(lineNumber, out charactersBytePointer, out charLengthsBytePointer,
				out textElementDataBytePointer,
				                                              out shapeDataBytePointer);

			if (DrawingControlModel.InternationalTextSupportEnabled && device.UseReorderedInternationalCharacters)
				numberOfChars = annotationData.GetReorderedCharacterDrawingPointers(lineNumber, out charactersBytePointer);

			// Schematic annotations pass a null offset array to the device.
			GeometryPoint[] offsetDrawingPoints = null;

			// Geographic annotations convert per-point offsets from feet at 100 percent to world
			// units at the current view. Example: offset (2, 0) becomes (2 ×
			// PIXELS_PER_FOOT_AT_100_PERCENT, 0) pixels; with one pixel spanning 0.5 world units
			// the world offset is half that, and the entry becomes that value minus 2.
			if (isGISStyle)
			{
				// World size of one pixel on each axis, computed once for all offsets of this
				// line.
				var pixelsInWorld = DeviceToWorldDistance(GLDevice, new GeometryPoint(1, 1));
				var numsPoints = annotationData.GetOffsetDrawingArray(lineNumber, out offsetDrawingPoints);
				for (int i = 0; i < numsPoints; i++)
				{
					var offset = offsetDrawingPoints[i];
					var pixelOffset = new GeometryPoint(offset.X*PIXELS_PER_FOOT_AT_100_PERCENT,
						offset.Y*PIXELS_PER_FOOT_AT_100_PERCENT);

					var worldOffset = new GeometryPoint(pixelOffset.X*pixelsInWorld.X, pixelOffset.Y*pixelsInWorld.Y);

					// Entries in the array returned by GetOffsetDrawingArray are rewritten in
					// place with the difference between the view-based world offset and the raw
					// offset.
					offsetDrawingPoints[i].X = worldOffset.X - offset.X;
					offsetDrawingPoints[i].Y = worldOffset.Y - offset.Y;
				}
			}


			// True for polyline layers unless the selection holds exactly one item and
			// IsAllSubDrawingObjects(false) reports true.
			bool isControlStructure = layerDefinition.ShapeType == ShapeType.Polyline &&
			                       (DrawingObjectSelection.Selection.Count != 1 || !DrawingObjectSelection.IsAllSubDrawingObjects(false));

			device.PrimitiveDrawing.DrawStrings(fontInfo, charactersBytePointer, positionsBytePointer,
			                                    charLengthsBytePointer, colorsBytePointer, lengthsBytePointer, rotationsBytePointer,
			                                    numberPoints,
			                                    activeTopologyBytePointer, textScale*scaleX, textScale*scaleY,
			                                    textElementDataBytePointer, offsetDrawingPoints, selectionStatesBytePointer,
			                                    isControlStructure, shapeDataBytePointer);

			// Selection handles are drawn only with the first line, so a multi-line annotation
			// does not repeat them; they use the same offsets and shape data as the text.
			if (lineNumber == 0)
			{
				device.PrimitiveDrawing.DrawSelectedPoints(positionsBytePointer, IntPtr.Zero, numberPoints, activeTopologyBytePointer,
				                                           selectionStatesBytePointer, geometryTypesBytePointer, false,
				                                           false, offsetDrawingPoints, shapeDataBytePointer);
			}
		}

		/// <summary>
		/// Draw boxed white behind text in the same layer
		/// </summary>
		private void DrawAnnotationBoxes(ILayerDefinition layer, Hashtable isBoxedMap, bool isGISStyle, IDevice device)
		{
		}

		/// <summary>
		/// This method draws the contour lines into the device
		/// </summary>
		/// <param name="device">IDevice device that is being drawn into</param>
		/// <param name="fontInfo">Currently selected font information (size, height, etc)</param>
		private void DrawContourLines(IDevice device, IFontInfo fontInfo)
		{
			//retrieve all contour line drawing data
			var drawingData = Drawing.GetAllContourDrawingData();

			// Null or empty contour data returns before any device state changes, so the line
			// width reset at the end is skipped too.
			if (drawingData == null || drawingData.Length == 0)
				return;

			var isGISStyle = false;
			// Contour labels always use the non-geographic text scale, computed once for all
			// contours.
			double textScale = GetTextScaleMultiplier(isGISStyle, fontInfo);

			for (int i = 0; i < drawingData.Length; i++)
			{
				var currentData = drawingData[i];

				//skip a contour line that is not visible
				if (!currentData.Visible)
					continue;

                // Each visible contour sets its own line weight before its lines are drawn; its
                // labels follow in the same pass, one string per LabelLengths entry, scaled on
                // both axes by the text scale times the contour's TextHeightMultiplier.
                device.LineDetails.LineWidth = (float)currentData.LineWeight;
                device.PrimitiveDrawing.DrawPolylinesBasic(currentData.Points, currentData.Lengths, currentData.Colors);
                device.PrimitiveDrawing.DrawStringsBasic(fontInfo, currentData.LabelCharacters, currentData.LabelLengths, currentData.LabelPoints, 
					currentData.LabelRotations, currentData.LabelScales, currentData.LabelColors, currentData.LabelLengths.Length, textScale*currentData.TextHeightMultiplier, textScale*currentData.TextHeightMultiplier);
			}
            // Line width goes back to 1 after the loop, even when every contour was skipped as
            // invisible.
            device.LineDetails.LineWidth = 1.0f;
		}

		private void DrawAfterDrawData(IDevice device)
		{
			// Returns with device state untouched when there is no after-draw data.
			var drawingData = Drawing.GetAllAfterDrawData();
			if (drawingData == null || drawingData.Length == 0)
				return;

			// The shade model in effect before this pass is saved and put back in the finally
			// block even if drawing throws; it is also used for each entry's points.
			var oldShadeModel = device.ShadeModelManager.ShadeModel;
			try
			{
				// The stipple factor and pattern are saved here and restored after the loop, since
				// each entry installs its own pattern.
				device.AdvancedLineDetails.GetLineStipplePattern(out int oldLineStippleFactor, out ushort oldLinePattern);

				for (int i = 0; i < drawingData.Length; i++)
				{
					var currentData = drawingData[i];

					//Draw Polygons / Polylines 
					device.LineDetails.LineWidth = currentData.PolygonWidth;

					// Each geometry group picks Smooth shading for BlendedColor data and Flat
					// otherwise, so colors are interpolated along lines only when blending is
					// requested.
					device.ShadeModelManager.ShadeModel = currentData.PolygonColorDataStyle == AfterDrawColorDataStyle.BlendedColor
						                                      ? ShadeModel.Smooth
						                                      : ShadeModel.Flat;
					device.PrimitiveDrawing.DrawPolylinesBasic(currentData.PolygonGeometry, currentData.PolygonLengths, currentData.PolygonColors);

					device.LineDetails.LineWidth = currentData.PolylineWidth;
					device.ShadeModelManager.ShadeModel = currentData.PolylineColorDataStyle == AfterDrawColorDataStyle.BlendedColor
						                                      ? ShadeModel.Smooth
						                                      : ShadeModel.Flat;

					//Draw PolylineToBeDrawn
					device.PrimitiveDrawing.DrawPolylinesBasic(currentData.PolylineGeometry,
					                                           currentData.PolylineLengths, currentData.PolylineColors);

					//Draw StippledLines
					device.LineDetails.LineWidth = currentData.LineStippleWidth;

					device.ShadeModelManager.ShadeModel = currentData.StippledLineColorDataStyle == AfterDrawColorDataStyle.BlendedColor
						                                      ? ShadeModel.Smooth
						                                      : ShadeModel.Flat;
					// Stippling is on only for the stippled lines and is turned off before the
					// custom shapes.
					device.AdvancedLineDetails.LineStipple = true;
					device.AdvancedLineDetails.SetLineStipplePattern(currentData.StippledLineFactor,
					                                                 currentData.StippledLinePattern);

					device.PrimitiveDrawing.DrawPolylinesBasic(currentData.LineStippleGeometry,
					                                           currentData.LineStippleLengths, currentData.LineStippleColors);

					device.AdvancedLineDetails.LineStipple = false;

					//Draw Custom Shapes (Symbols)
					AfterDrawCustomShapes(device, currentData.CustomShapeType, currentData.CustomShapeGeometry,
					                      currentData.CustomShapeColor, currentData.CustomShapeLength,
					                      currentData.CustomShapeThinkness, currentData.CustomShapeScaleX, currentData.CustomShapeScaleY,
					                      currentData.CustomShapeColorDataStyle);

					// Line width returns to 1 after the custom shapes, which set their own
					// thickness per shape.
					device.LineDetails.LineWidth = 1f;

					//Draw Points
					device.ShadeModelManager.ShadeModel = oldShadeModel;
					// Points use the saved shade model, and point size is reset to 1 after each
					// entry.
					device.PointDetails.PointSize = currentData.PointSize;
					device.PrimitiveDrawing.DrawPointsBasic(currentData.PointGeometry, currentData.PointColors);

					device.PointDetails.PointSize = 1.0f;
				}
				device.AdvancedLineDetails.SetLineStipplePattern(oldLineStippleFactor, oldLinePattern);
			}
			finally
			{
				device.ShadeModelManager.ShadeModel = oldShadeModel;
			}

		}

		/// <summary>
		/// Draws each custom after-draw shape as an element symbol. Geometry and colors are flat
		/// per-point arrays shared by all shapes, while type, length, thickness and both scales are
		/// per shape; customShapeLength gives how many consecutive points each shape takes.
		/// </summary>
		private void AfterDrawCustomShapes(IDevice device, AfterDrawCustomShapeType[] customShapeType,
		                                   GeometryPoint[] customGeometry, DrawingColor[] customShapeColor,
		                                   int[] customShapeLength, float[] customShapeThickness, double[] customShapeScaleX,
		                                   double[] customShapeScaleY, AfterDrawColorDataStyle customShapeColorDataStyle)
		{
			// Any null or empty array, or a length mismatch within the per-point arrays or among
			// the per-shape arrays, returns silently without drawing. The sum of customShapeLength
			// is not checked; it must not exceed customGeometry.Length or the copy loop below
			// indexes past the end.
			if (device == null ||
			    customShapeType == null ||
			    customGeometry == null ||
			    customShapeColor == null ||
			    customShapeLength == null ||
			    customShapeThickness == null ||
			    customShapeScaleX == null ||
			    customShapeScaleY == null ||
			    customShapeType.Length == 0 ||
			    customGeometry.Length == 0 ||
			    customShapeColor.Length == 0 ||
			    customShapeLength.Length == 0 ||
			    customShapeThickness.Length == 0 ||
			    customShapeScaleX.Length == 0 ||
			    customShapeScaleY.Length == 0 ||
			    (customGeometry.Length != customShapeColor.Length) ||
			    ((customShapeType.Length   != customShapeLength.Length) ||
			     (customShapeType.Length   != customShapeThickness.Length) ||
			     (customShapeType.Length   != customShapeScaleX.Length) ||
			     (customShapeType.Length   != customShapeScaleY.Length)))
				return;

			// One shade model applies to every shape in this call and stays set afterwards;
			// DrawAfterDrawData resets it for the points and in its finally block.
			device.ShadeModelManager.ShadeModel = customShapeColorDataStyle == AfterDrawColorDataStyle.BlendedColor ? ShadeModel.Smooth : ShadeModel.Flat;

			// The window origin's world position is computed once and reused as the reference for
			// every shape's pixel-to-world size.
			WindowToWorld(GLDevice, 0, 0, out double worldXFromWindowX0, out double worldYFromWindowY0);

			// pointCounter runs across all shapes: with lengths [2, 3], shape 0 takes points 0 and
			// 1 and shape 1 takes points 2 to 4.
			int pointCounter = 0;
			for (var i = 0; i < customShapeType.Length; i++)
			{
				var drawingSymbolId = GetSymbolIdForAfterDrawShapeType(device, customShapeType[i]);
				var symbol = (DrawingSymbol) drawingSymbolId;

				var length = customShapeLength[i];
				var pos = new GeometryPoint[length];
				var clr = new DrawingColor[length];
				var numberOfPoints = pos.Length;
				var xScale = customShapeScaleX[i];
				double yScale = customShapeScaleY[i];

				// Every point is marked active and every selection byte stays 0 from array
				// initialization, so custom shapes pass no selection to the device.
				var customActiveTopologyBytePointer = new bool[numberOfPoints]; //all true
				var customSelectionStatesBytePointer = new byte[numberOfPoints]; //all false

				for (int j = 0; j < length; j++, pointCounter++)
				{
					pos[j] = customGeometry[pointCounter];
					clr[j] = customShapeColor[pointCounter];
					customActiveTopologyBytePointer[j] = true;
				}

				// As in DrawLayer's geographic path, the symbol's pixel size becomes a world span
				// so the requested scale holds at a fixed screen size; for example scale 1.5,
				// world width 10 and world symbol width 5 give xScale 3.
				var pixelSymbolSize = DrawingSymbolInfo.GetPixelSymbolSize(symbol);

				WindowToWorld(GLDevice, (int)pixelSymbolSize.X, (int)pixelSymbolSize.Y, out double worldXFromWindowXOffset2, out double worldYFromWindowYOffset2);

				var worldWidth = Math.Abs(worldXFromWindowXOffset2 - worldXFromWindowX0);
				var worldHeight = Math.Abs(worldYFromWindowYOffset2 - worldYFromWindowY0);
				GeometryPoint worldSymbolSize = DrawingSymbolInfo.GetWorldSymbolSize(symbol);
				device.PrimitiveDrawing.SetElementBaseSize(worldSymbolSize.X, worldSymbolSize.Y);

				xScale = xScale * (worldWidth / worldSymbolSize.X);
                yScale = yScale * (worldHeight / worldSymbolSize.Y);
				// Each shape sets its own line thickness; DrawAfterDrawData puts the width back to
				// 1 afterwards.
				device.LineDetails.LineWidth = customShapeThickness[i];
				// The device reads the arrays in place, so they stay pinned while it draws.
				unsafe
				{
					fixed (GeometryPoint* positions = pos)
					fixed (DrawingColor* colors = clr)
					fixed (bool* actives = customActiveTopologyBytePointer)
					fixed (byte* selections = customSelectionStatesBytePointer)
						device.PrimitiveDrawing.DrawElements(drawingSymbolId, (IntPtr)positions, (IntPtr)colors, numberOfPoints, (IntPtr)actives, xScale, yScale, (IntPtr)selections);
				}
			}
		}

		/// <summary>
		/// Maps the listed custom shape types to drawing symbols, falling back to Point for any
		/// other type; the result is the device's element symbol ID, not the enum value.
		/// </summary>
		private uint GetSymbolIdForAfterDrawShapeType(IDevice device, AfterDrawCustomShapeType customShapeType)
		{
			var symbol = DrawingSymbol.Point;
			switch (customShapeType)
			{
				case AfterDrawCustomShapeType.Line:
					symbol = DrawingSymbol.Arrow;
					break;
				case AfterDrawCustomShapeType.DefaultConduit:
					symbol = DrawingSymbol.Conduit;
					break;
				case AfterDrawCustomShapeType.Pump:
					symbol = DrawingSymbol.Pump;
					break;
				case AfterDrawCustomShapeType.UtilityFeature:
					symbol = DrawingSymbol.UtilityFeatureWater;
					break;
				case AfterDrawCustomShapeType.RoughnessWidthScale:
					symbol = DrawingSymbol.FluidMechanicsMannings;
					break;
				case AfterDrawCustomShapeType.ChannelA:
					symbol = DrawingSymbol.ChannelWidth;
					break;
				case AfterDrawCustomShapeType.FlowRate:
					symbol = DrawingSymbol.FlowLabelWater;
					break;
				case AfterDrawCustomShapeType.ThermalConductionCoefficient:
					symbol = DrawingSymbol.ThermalProperties;
					break;
				case AfterDrawCustomShapeType.HydraulicRadiusLength:
					symbol = DrawingSymbol.CircularRadius;
					break;
				case AfterDrawCustomShapeType.ChannelTotalDepth:
					symbol = DrawingSymbol.ChannelAreaDepth;
					break;
			}

			return device.SymbologyManager.GetElementSymbolID((int) symbol);
		}


		/// <summary>
		/// This computes the new world extent info to cover the entire window space in the world.  This can
		/// be thought of as a zoom extents call (either on the y-axis or the x-axis), depending on the aspect
		/// rations of the window and the shape graphic being drawn
		/// </summary>
		/// <param name="bounds">The rectangle geometry that describes the world to be displayed in the entire window</param>
		/// <returns>The bounds widened to the aspect ratio of the window</returns>
		private GeometryRectangle ShapeExtentsToWindow(GeometryRectangle bounds)
		{
			var newBounds = bounds;

			double windowWidth = ClientRectangle.Width;
			double windowHeight = ClientRectangle.Height;
			double aspectRatioWindow = windowWidth/windowHeight;

			double shapeWidth = bounds.Width;
			// Height is taken as an absolute value because these bounds carry a negative height;
			// the taller-window branch writes the height back as negative.
			double shapeHeight = Math.Abs(bounds.Height);
			double aspectRatioShape = shapeWidth/shapeHeight;
            
			// Ratios that already agree to the given precision return the bounds unchanged.
			if (MathLibrary.EqualsWithinPrecision(aspectRatioWindow, aspectRatioShape, 5))
				return newBounds;

			// Window wider than the shape: the width grows to match and X moves left by half the
			// added width to keep the shape centered. Example: window 800 by 400 (ratio 2), shape
			// 100 by 100 (ratio 1): desired width 200, X moves left by 50.
			if (aspectRatioWindow > aspectRatioShape)
			{
				var desiredShapeWidth = (aspectRatioWindow/aspectRatioShape)*shapeWidth;
				var widthAtDesiredAspectRatio = (desiredShapeWidth - shapeWidth)*0.5;

				newBounds.X -= widthAtDesiredAspectRatio;
				newBounds.Width = desiredShapeWidth;
			}
			else if (aspectRatioWindow < aspectRatioShape)
			{
				// Window taller than the shape: the height grows instead and Y moves up by half
				// the added height. Example: window 400 by 800 (ratio 0.5), shape 100 by 100:
				// desired height 200, Y increases by 50 and Height becomes -200.
				var desiredShapeHeight = (aspectRatioShape/aspectRatioWindow)*shapeHeight;
				var heightAtDesiredAspectRatio = (desiredShapeHeight - shapeHeight)*0.5;

				newBounds.Y += heightAtDesiredAspectRatio;
				newBounds.Height = -desiredShapeHeight;
			}

			return newBounds;
		}

		#endregion
        #endregion
	}
}
