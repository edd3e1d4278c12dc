using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Syrofen.Framework.Support;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Support;
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.OpenGL;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary;

namespace Syrofen.Drawing.Windows.Forms.Components
{
    /// <summary>
    /// GLDrawingControl
    /// </summary>
    public partial class GLDrawingControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl, IGLDrawingControl
    {
        #region Methods

        /// <summary>
        /// Code to backup and restore the current view and load background layer shapefile data into graphic drawings
        /// and draw.  
        /// </summary>
        protected bool LoadVectorBackgroundLayer(BackgroundLayerFileDefinitionData backgroundLayer, IDevice device, IFontInfo fontInfo)
        {
            // The window colours are read once. Every branch uses them to replace a line colour
            // that matches the background with the foreground colour, and CAD layers in
            // default-colour mode draw in the foreground colour.
            DrawingColor windowBackColor = WindowBackColor;
            DrawingColor windowForeColor = WindowForeColor;
            // Collects the IDs of the display lists built in this pass, in build order. It becomes
            // DisplayListIDs, so positions matter: the draw loop picks how to draw each list by
            // its index. The capacity of four matches the four CAD data sets.
            ArrayList displayListIDList = new ArrayList(4);
            // Stays -1 unless a CAD point list is built, so shapefile layers never get a
            // PointLayerIndex. The draw loop finds shapefile point lists by layer type instead.
            int nodeLayerIndex = -1;

            BackgroundLayerType layerType = backgroundLayer.BackgroundLayerType;

            // A GDI device needs shapefile lists in the GeoSpatial frame, and a GL device needs
            // them in CAD. The two branches call the same GLDevice helpers with the two offset
            // arguments in opposite order. ReferenceFrame records which frame the list is in, so
            // each switch of device shifts the list only once.
            if (device is GDIDevice)
            {
                if (backgroundLayer.ReferenceFrame == CoordinateReferenceFrame.CAD)
                {                                   
                    // The shift is the drawing offset plus any adjustment stored on the layer. For
                    // example, offset (1000, 2000) with adjustment (0, 0) gives (1000, 2000). A
                    // rebuild through the advanced helper resets the adjustment to zero.
                    GeometryPoint offsetDelta = new GeometryPoint(Drawing.DrawingOffset.X + backgroundLayer.OpenGLOffsetAdjustment.X,
                                                                  Drawing.DrawingOffset.Y + backgroundLayer.OpenGLOffsetAdjustment.Y);
                    
                    // Only the three shapefile types are shifted, and only their list at index 0,
                    // because a shapefile build adds one list.
                    switch (backgroundLayer.BackgroundLayerType)
                    {
                        case BackgroundLayerType.ShapeObjectPoint:
                            GLDevice.VectorFileDrawingHelper.UpdatePointDrawingToNewDrawingOffset(backgroundLayer.DisplayListIDs[0], GeometryPoint.Empty, offsetDelta);
                            break;

                        case BackgroundLayerType.ShapeObjectPolyline:
                            GLDevice.VectorFileDrawingHelper.UpdatePolylineDrawingToNewDrawingOffset(backgroundLayer.DisplayListIDs[0], GeometryPoint.Empty, offsetDelta);
                            break;

                        case BackgroundLayerType.ShapeObjectPolygon:
                            GLDevice.VectorFileDrawingHelper.UpdatePolygonDrawingToNewDrawingOffset(backgroundLayer.DisplayListIDs[0], GeometryPoint.Empty, offsetDelta);
                            break;

                        default:
                            Debug.Assert(false);
                            break;
                    }

                    // Recording the new frame stops the next call from applying the same shift
                    // again.
                    backgroundLayer.ReferenceFrame = CoordinateReferenceFrame.GeoSpatial;
                }
            }
            else if (device is GLDevice)
            {
                if (backgroundLayer.ReferenceFrame == CoordinateReferenceFrame.GeoSpatial)
                {
                    GeometryPoint offsetDelta = new GeometryPoint(Drawing.DrawingOffset.X + backgroundLayer.OpenGLOffsetAdjustment.X,
                                                                  Drawing.DrawingOffset.Y + backgroundLayer.OpenGLOffsetAdjustment.Y);

                    switch (backgroundLayer.BackgroundLayerType)
                    {
                        case BackgroundLayerType.ShapeObjectPoint:
                            GLDevice.VectorFileDrawingHelper.UpdatePointDrawingToNewDrawingOffset(backgroundLayer.DisplayListIDs[0], offsetDelta, GeometryPoint.Empty);
                            break;

                        case BackgroundLayerType.ShapeObjectPolyline:
                            GLDevice.VectorFileDrawingHelper.UpdatePolylineDrawingToNewDrawingOffset(backgroundLayer.DisplayListIDs[0], offsetDelta, GeometryPoint.Empty);
                            break;

                        case BackgroundLayerType.ShapeObjectPolygon:
                            GLDevice.VectorFileDrawingHelper.UpdatePolygonDrawingToNewDrawingOffset(backgroundLayer.DisplayListIDs[0], offsetDelta, GeometryPoint.Empty);
                            break;

                        default:
                            break;
                    }
                    
                    backgroundLayer.ReferenceFrame = CoordinateReferenceFrame.CAD;
                }
            }
            else
            {
                // Only GDIDevice and GLDevice are accepted; anything else fails before any layer
                // state changes.
                throw new Exception("Unexpected IDevice type in GLDrawingControl::LoadVectorBackgroundLayer().");
            }

            // The old display data is deleted before the rebuild below. This runs under the same
            // visible-state condition that opens the rebuild.
            if (backgroundLayer.IsVisibleStateModified && UpdateBackgroundLayers)
            {
                DeleteBackgroundLayerFileDefinitionData(backgroundLayer, device);
            }

            // True only on a GL device, for a layer that has a zoom-dependent buddy drawing, when
            // its stored ZoomLevel is not exactly equal to the current zoom. In that case the
            // point branch refreshes only the buddy drawing and keeps the existing base list.
            bool zoomLevelChanged = backgroundLayer.HasZoomDependentBuddyDrawing && device is GLDevice && !(backgroundLayer.ZoomLevel == GetCurrentZoom());

            // When neither condition holds, nothing is rebuilt, the layer is left as it is, and
            // the method returns false.
            if ((backgroundLayer.IsVisibleStateModified && UpdateBackgroundLayers)
                || zoomLevelChanged)
            {
                // Scale factor from the layer's length unit to feet, as Unit.Feet.ConvertFrom
                // computes it; it is 1 for a layer already in feet. Shapefile lists are built with
                // this factor applied, which is why the draw does not scale them again.
                double lengthMultiplier = Unit.Feet.ConvertFrom(1, backgroundLayer.LengthUnit);
                GeometryPoint drawingOffset = Drawing.DrawingOffset;
                IVectorFileDataSet[] dataSets = backgroundLayer.DataSets;

                if (layerType == BackgroundLayerType.ShapeObjectPoint)
                {
                    // A shapefile layer uses only the first data set. The as-cast yields null if
                    // that set is not a shapefile set.
                    IShapeFileDataSet shapeDataSet = dataSets[0] as IShapeFileDataSet;

                    int lineColor = backgroundLayer.LineColor;
                    
                    // The percentage is clamped to 0..100 and turned into an alpha byte as 255 ×
                    // (100 − p) / 100, truncated. For example, 0 gives 255 (opaque), 25 gives
                    // 191.25, truncated to 191, and 100 gives 0.
                    double transparencyPercent = backgroundLayer.Transparency;

                    //Flip the value so that it's in the range that GDIPlus wants.
                    if (transparencyPercent < 0)
                    {
                        transparencyPercent = 0;
                    }
                    else if (transparencyPercent > 100)
                    {
                        transparencyPercent = 100;
                    }

                    int transparency = (int)(255.0 * ((100.0 - transparencyPercent) * 0.01));

                    // LineColor is a packed ARGB integer. Its RGB part is kept and its alpha is
                    // replaced by the value computed from the transparency.
                    DrawingColor drawingColor = Color.FromArgb(transparency, Color.FromArgb(lineColor)).ToDrawingColor();
                    // Only red, green and blue are compared. On a match the RGB is swapped for the
                    // foreground colour and the computed alpha is kept.
                    if (windowBackColor.Red == drawingColor.Red &&
                        windowBackColor.Green == drawingColor.Green &&
                        windowBackColor.Blue == drawingColor.Blue)
                    {
                        drawingColor.Red = windowForeColor.Red;
                        drawingColor.Green = windowForeColor.Green;
                        drawingColor.Blue = windowForeColor.Blue;
                    }

                    double elementSymbolSize = backgroundLayer.SymbolSize;

                    DrawingSymbol elementSymbolId = backgroundLayer.Symbol;

                    //Go ahead and make sure the symbole has been setup.  Should still be here though unless
                    //the user purges them.
                    if (!device.SymbologyManager.ElementSymbolExists((Int32)elementSymbolId))
                    {
                        // If the chosen symbol is not registered on the device, the whole symbol
                        // library is set up again before its ID is looked up below.
                        InitializeSymbols(device);
                    }
                    // With an advanced helper, the base point list is built with the flag false,
                    // and only on a real rebuild, not on a zoom change. The offset adjustment is
                    // reset because the new list is built at the current offset. The zoom is
                    // recorded, and the layer is marked as zoom-dependent so that later zoom
                    // changes trigger the buddy refresh. Without an advanced helper, the flag is
                    // true and no buddy is made.
                    UInt32 displayListId = 0;
                    if (device.AdvancedVectorFileDrawingHelper != null)
                    {
                        if (!zoomLevelChanged)
                        {
                            displayListId = device.VectorFileDrawingHelper.GeneratePointDrawingFromShapeFile(shapeDataSet, drawingOffset, drawingColor, device.SymbologyManager.GetElementSymbolID((Int32)elementSymbolId), elementSymbolSize, device.SymbologyManager,
                                                                                                             false, lengthMultiplier);

                            backgroundLayer.OpenGLOffsetAdjustment = new GeometryPoint();
                            backgroundLayer.ZoomLevel = GetCurrentZoom();
                            backgroundLayer.HasZoomDependentBuddyDrawing = true;
                        }
                    }
                    else
                    {
                        displayListId = device.VectorFileDrawingHelper.GeneratePointDrawingFromShapeFile(shapeDataSet, drawingOffset, drawingColor, device.SymbologyManager.GetElementSymbolID((Int32)elementSymbolId), elementSymbolSize, device.SymbologyManager,
                                                                                                         true, lengthMultiplier);
                    }
                    
                    // On a zoom change no base list was built, so the 0 must not be stored. The
                    // existing ID is added back further down instead, so the layer keeps a single
                    // list.
                    if (!zoomLevelChanged)
                    {
                        displayListIDList.Add(displayListId);
                    }

                    //Based on the current zoom level, generate buddy drawings much like the main node drawings.
                    if (device.AdvancedVectorFileDrawingHelper != null)
                    {
                        // On a zoom change the buddy is rebuilt from the list the layer already
                        // has; otherwise it is built from the list just generated.
                        UInt32 basePointDrawingID = zoomLevelChanged ? backgroundLayer.DisplayListIDs[0] : displayListId;

                        if (zoomLevelChanged)
                        {
                            // The existing point drawing is passed to DeletePointDrawing with
                            // true, yet its ID is kept in the list and its buddy is regenerated
                            // just below. Storing the current zoom keeps zoomLevelChanged false
                            // until the zoom moves again.
                            device.AdvancedVectorFileDrawingHelper.DeletePointDrawing(basePointDrawingID, true);
                            displayListIDList.Add(basePointDrawingID);
                            backgroundLayer.ZoomLevel = GetCurrentZoom();
                        }
                        
                        // Uses the same offset-plus-adjustment sum as the frame shift. After a
                        // rebuild the adjustment is zero, so this equals the drawing offset.
                        GeometryPoint drawingOffsetDelta = new GeometryPoint(backgroundLayer.OpenGLOffsetAdjustment.X + drawingOffset.X,
                                                                             backgroundLayer.OpenGLOffsetAdjustment.Y + drawingOffset.Y);
                        double currentZoom = GetCurrentZoom();

                        // The buddy symbol size is 0.6 divided by the zoom, so it shrinks as the
                        // zoom grows. For example, a zoom of 2 gives 0.3 and a zoom of 0.5 gives
                        // 1.2.
                        device.AdvancedVectorFileDrawingHelper.GenerateBuddyDrawingForShapeFilePointDrawingId(basePointDrawingID, drawingOffsetDelta, .6 / currentZoom, .6 / currentZoom);
                    }
                }
                else if (layerType == BackgroundLayerType.ShapeObjectPolyline)
                {
                    IShapeFileDataSet shapeDataSet = dataSets[0] as IShapeFileDataSet;

                    int lineColor = backgroundLayer.LineColor;

                    double transparencyPercent = backgroundLayer.Transparency;

                    //Flip the value so that it's in the range that GDIPlus wants.
                    if (transparencyPercent < 0)
                    {
                        transparencyPercent = 0;
                    }
                    else if (transparencyPercent > 100)
                    {
                        transparencyPercent = 100;
                    }

                    int transparency = (int)(255.0 * ((100.0 - transparencyPercent) * 0.01));

                    DrawingColor drawingColor = Color.FromArgb(transparency, Color.FromArgb(lineColor)).ToDrawingColor();
                    if (windowBackColor.Red == drawingColor.Red &&
                        windowBackColor.Green == drawingColor.Green &&
                        windowBackColor.Blue == drawingColor.Blue)
                    {
                        drawingColor.Red = windowForeColor.Red;
                        drawingColor.Green = windowForeColor.Green;
                        drawingColor.Blue = windowForeColor.Blue;
                    }

                    // Line width is clamped to 1..10. For example, 0.5 becomes 1 and 12 becomes
                    // 10.
                    float width = (float)backgroundLayer.LineWidth;
                    
                    if (width < 1.0)
                    {
                        width = (float)1.0;
                    }
                    else if (width > 10.0)
                    {
                        width = (float)10.0;
                    }

                    UInt32 displayListId = 0;

                    // As in the point branch, the advanced helper builds with the flag false and
                    // resets the offset adjustment. This branch does not set ZoomLevel or
                    // HasZoomDependentBuddyDrawing.
                    if (device.AdvancedVectorFileDrawingHelper != null)
                    {
                        displayListId = device.VectorFileDrawingHelper.GeneratePolylineDrawingFromShapeFile(shapeDataSet, drawingOffset, drawingColor, width, false, lengthMultiplier);
                        
                        backgroundLayer.OpenGLOffsetAdjustment = new GeometryPoint();
                    }
                    else
                    {
                        displayListId = device.VectorFileDrawingHelper.GeneratePolylineDrawingFromShapeFile(shapeDataSet, drawingOffset, drawingColor, width, true, lengthMultiplier);
                    }

                    displayListIDList.Add(displayListId);

                    if (device.AdvancedVectorFileDrawingHelper != null)
                    {
                        // The polyline buddy drawing gets the new list ID, the plain drawing
                        // offset and the unit multiplier.
                        device.AdvancedVectorFileDrawingHelper.GenerateBuddyDrawingForShapeFilePolylineDrawingId(displayListId, drawingOffset, lengthMultiplier);
                    }
                }
                else if (layerType == BackgroundLayerType.ShapeObjectPolygon)
                {
                    IShapeFileDataSet shapeDataSet = dataSets[0] as IShapeFileDataSet;

                    int lineColor = backgroundLayer.LineColor;

                    double transparencyPercent = backgroundLayer.Transparency;

                    //Flip the value so that it's in the range that GDIPlus wants.
                    if (transparencyPercent < 0)
                    {
                        transparencyPercent = 0;
                    }
                    else if (transparencyPercent > 100)
                    {
                        transparencyPercent = 100;
                    }

                    int transparency = (int)(255.0 * ((100.0 - transparencyPercent) * 0.01));

                    DrawingColor drawingColor = Color.FromArgb(transparency, Color.FromArgb(lineColor)).ToDrawingColor();
                    if (windowBackColor.Red == drawingColor.Red &&
                        windowBackColor.Green == drawingColor.Green &&
                        windowBackColor.Blue == drawingColor.Blue)
                    {
                        drawingColor.Red = windowForeColor.Red;
                        drawingColor.Green = windowForeColor.Green;
                        drawingColor.Blue = windowForeColor.Blue;
                    }

                    float width = (float)backgroundLayer.LineWidth;
                    
                    if (width < 1.0)
                    {
                        width = (float)1.0;
                    }
                    else if (width > 10.0)
                    {
                        width = (float)10.0;
                    }

                    bool fillFigure = backgroundLayer.FillFigure;

                    int fillColor = backgroundLayer.FillColor;

                    // The fill uses the same alpha as the outline, or 0 when the layer is not
                    // filled, which makes the fill fully transparent.
                    int fillTransparency = transparency;
                    if (!fillFigure)
                    {
                        fillTransparency = 0;
                    }

                    DrawingColor drawingFillColor = Color.FromArgb(fillTransparency, Color.FromArgb(fillColor)).ToDrawingColor();

                    UInt32 displayListId = 0;
                    // Same advanced and plain split as the polyline branch: flag false and reset
                    // offset adjustment with the advanced helper, flag true without it.
                    if (device.AdvancedVectorFileDrawingHelper != null)
                    {
                        displayListId = device.VectorFileDrawingHelper.GeneratePolygonDrawingFromShapeFile(shapeDataSet,
                                                                                                           drawingOffset,
                                                                                                           drawingColor, width,
                                                                                                           drawingFillColor,
                                                                                                           false,
                                                                                                           lengthMultiplier);
                        backgroundLayer.OpenGLOffsetAdjustment = new GeometryPoint();

                    }
                    else
                    {
                        displayListId = device.VectorFileDrawingHelper.GeneratePolygonDrawingFromShapeFile(shapeDataSet,
                                                                                                           drawingOffset,
                                                                                                           drawingColor, width,
                                                                                                           drawingFillColor,
                                                                                                           true,
                                                                                                           lengthMultiplier);
                    }
                    displayListIDList.Add(displayListId);

                    
                    if (device.AdvancedVectorFileDrawingHelper != null)
                    {
                        // The polygon buddy drawing is built from the new list ID and the same
                        // offset and multiplier.
                        device.AdvancedVectorFileDrawingHelper.GenerateBuddyDrawingForShapeFilePolygonDrawingId(displayListId, drawingOffset, lengthMultiplier);
                    }
                }
                else if (layerType == BackgroundLayerType.DXF ||
                         layerType == BackgroundLayerType.DgnV8 ||
                         layerType == BackgroundLayerType.DXF ||
                         layerType == BackgroundLayerType.DXF)
                {
                    // CAD layers keep four data sets at fixed positions: point, polyline, polygon
                    // and text. A null or invalid set is skipped, so the list can hold fewer than
                    // four IDs and positions no longer match entity types. That is why
                    // PointLayerIndex is recorded and the draw checks each index.
                    ICADFileDataSet pointDataSet = dataSets[0] as ICADFileDataSet;
                    ICADFileDataSet polylineDataSet = dataSets[1] as ICADFileDataSet;
                    ICADFileDataSet polygonDataSet = dataSets[2] as ICADFileDataSet;
                    ICADFileDataSet textDataSet = dataSets[3] as ICADFileDataSet;
                    bool useDefaultColor = backgroundLayer.DefaultColor;
                    // Black is only a starting value. When the layer has its own colour it is
                    // replaced with LineColor and the computed alpha. In default-colour mode the
                    // helpers get the foreground colour and the alpha byte separately.
                    DrawingColor color = Color.Black.ToDrawingColor();
                    double transparencyPercent = backgroundLayer.Transparency;

                    //Flip the value so that it's in the range that GDIPlus wants.
                    if (transparencyPercent < 0)
                    {
                        transparencyPercent = 0;
                    }
                    else if (transparencyPercent > 100)
                    {
                        transparencyPercent = 100;
                    }

                    int transparency = (int) (255.0*((100.0 - transparencyPercent)*0.01));
                    if (!useDefaultColor)
                    {
                        int c = backgroundLayer.LineColor;
                        color = Color.FromArgb(transparency, Color.FromArgb(c)).ToDrawingColor();
                    }
                    // CAD polyline width is not taken from LineWidth; it is the feet-to-layer-unit
                    // conversion factor.
                    float widthInWorldUnits = (float)Unit.Feet.ConversionFactor(backgroundLayer.LengthUnit);

                    if (pointDataSet != null && pointDataSet.IsValid)
                    {
                        DrawingSymbol elementSymbolId = backgroundLayer.Symbol;
                        double elementSymbolSize = backgroundLayer.SymbolSize;

                        //Go ahead and make sure the symbole has been setup.  Should still be here though unless
                        //the user purges them.
                        if (!device.SymbologyManager.ElementSymbolExists((Int32)elementSymbolId))
                        {
                            InitializeSymbols(device);
                        }

                        if (useDefaultColor)
                        {
                            // ArrayList.Add returns the index of the new item, and that index
                            // becomes PointLayerIndex. Because points are added first, it is 0
                            // whenever a point list exists.
                            nodeLayerIndex =
                                displayListIDList.Add(
                                    device.VectorFileDrawingHelper.GeneratePointDrawingFromCADFile(
                                        pointDataSet, drawingOffset, (byte) transparency, windowForeColor,
                                        device.SymbologyManager.GetElementSymbolID((Int32) elementSymbolId),
                                        elementSymbolSize, device.SymbologyManager));
                        }
                        else
                        {
                            nodeLayerIndex =
                                displayListIDList.Add(
                                    device.VectorFileDrawingHelper.GeneratePointDrawingFromCADFile(
                                        pointDataSet, drawingOffset, color,
                                        device.SymbologyManager.GetElementSymbolID((Int32) elementSymbolId),
                                        elementSymbolSize, device.SymbologyManager));
                        }
                    }

                    // Polylines, polygons and text follow the same pattern: build only from a
                    // valid set, using the foreground colour with alpha or the layer's own colour.
                    if (polylineDataSet != null && polylineDataSet.IsValid)
                    {
                        if (useDefaultColor)
                        {
                            displayListIDList.Add(
                                device.VectorFileDrawingHelper.GeneratePolylineDrawingFromCADFile(
                                    polylineDataSet, drawingOffset, (byte) transparency, windowForeColor,
                                    widthInWorldUnits));
                        }
                        else
                        {
                            displayListIDList.Add(
                                device.VectorFileDrawingHelper.GeneratePolylineDrawingFromCADFile(
                                    polylineDataSet, drawingOffset, color,
                                    widthInWorldUnits));
                        }
                    }
                    if (polygonDataSet != null && polygonDataSet.IsValid)
                    {
                        if (useDefaultColor)
                        {
                            displayListIDList.Add(
                                device.VectorFileDrawingHelper.GeneratePolygonDrawingFromCADFile(
                                    polygonDataSet, drawingOffset, (byte) transparency, windowForeColor));
                        }
                        else
                        {
                            displayListIDList.Add(
                                device.VectorFileDrawingHelper.GeneratePolygonDrawingFromCADFile(
                                    polygonDataSet, drawingOffset, color));
                        }
                    }
                    // Text lists also take fontInfo, which the draw loop later uses to size and
                    // render the strings.
                    if (textDataSet != null && textDataSet.IsValid)
                    {
                        if (useDefaultColor)
                        {
                            displayListIDList.Add(
                                device.VectorFileDrawingHelper.GenerateTextDrawingFromCADFile(
                                    textDataSet, drawingOffset, (byte) transparency, windowForeColor, fontInfo));
                        }
                        else
                        {
                            displayListIDList.Add(
                                device.VectorFileDrawingHelper.GenerateTextDrawingFromCADFile(
                                    textDataSet, drawingOffset, color, fontInfo));
                        }
                    }
                }
                else if (layerType == BackgroundLayerType.Image)
                {
                    //There is nothing to do here for vector import.
                }
                else
                {
                    // Any layer type not handled above stops the load with an exception before the
                    // layer's state is changed.
                    throw new InvalidOperationException(
                        string.Format("BackgroundLayerType '{0}' not handled", layerType));
                }

                // Extents are computed from the data sets before DeleteVectorDataSets discards
                // them, so these two steps must stay in this order.
                backgroundLayer.Extents = GetExtents(backgroundLayer.DataSets);

                // ToArray(typeof(UInt32)) needs every stored item to be a UInt32.
                backgroundLayer.DisplayListIDs = (UInt32[])displayListIDList.ToArray(typeof(UInt32));
                backgroundLayer.PointLayerIndex = nodeLayerIndex;
                // Clearing the flag lets DrawVectorBackgroundLayers draw the new lists. It also
                // stops another rebuild unless the visible state changes again or the
                // zoom-dependent buddy goes stale.
                backgroundLayer.IsVisibleStateModified = false;

                //Delete vector file data sets
                backgroundLayer.DeleteVectorDataSets();
                // Returns true only when lists were rebuilt; DrawVectorBackgroundLayers ignores
                // this value.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads and draws a raster layer and adds its extents to the running background total.
        /// Returns false only when no drawing is attached. A hidden or inactive layer, or one whose
        /// visible state is still modified after loading, is skipped but still returns true.
        /// </summary>
        protected bool DrawImageBackgroundLayers(BackgroundLayerFileDefinitionData backgroundLayer, IDevice device)
        {
            if (Drawing == null)
            {
                return false;
            }

            if (backgroundLayer.Visible && backgroundLayer.Active)
            {
                LoadImageBackgroundLayer(backgroundLayer, device);
                if (!backgroundLayer.IsVisibleStateModified)
                {
                    // The bitmap is drawn only when loading has cleared the visible-state flag;
                    // otherwise no bitmap or extents are touched.
                    device.RasterFileDrawingHelper.DrawBitmap(backgroundLayer.ImageID);

                    GeometryRectangle backgroundExtents = backgroundLayer.Extents;

                    FixBackgroundBoundingRectangle(ref backgroundExtents);

                    // Also keep track of the total extents of all background layers here.
                    GeometryRectangle totalExtents;
                    // The first layer sets the total, and each later layer widens it to the
                    // bounding rectangle of both. Nothing in this method resets the total.
                    if (Drawing.BackgroundExtents.IsEmpty)
                        totalExtents = backgroundExtents;
                    else
                        totalExtents = GetBoundingRectangle(Drawing.BackgroundExtents, backgroundExtents);

                    Drawing.BackgroundExtents = totalExtents;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads the layer if needed, then draws each of its display lists under a temporary
        /// transform. Returns false only when no drawing is attached; a layer that was not drawn
        /// still returns true.
        /// </summary>
        protected bool DrawVectorBackgroundLayers(BackgroundLayerFileDefinitionData backgroundLayer, BackgroundLayerType layerType, IDevice device, IFontInfo fontInfo)
        {
            if (Drawing == null)
            {
                return false;
            }
            
            // The return value is not used; the visible-state flag checked next decides whether
            // drawing happens.
            LoadVectorBackgroundLayer(backgroundLayer, device, fontInfo);

            if (!backgroundLayer.IsVisibleStateModified && backgroundLayer.Visible && backgroundLayer.Active)
            {
                Unit lengthUnits = backgroundLayer.LengthUnit;
                // The same feet conversion used when shapefile lists were built. Here it scales
                // CAD lists and the layer's extents.
                double multiplier = Unit.Feet.ConvertFrom(1, lengthUnits);

                // The view is unlocked for drawing and locked again at the end. The matrix pushed
                // here is popped before the view is locked, so transform changes do not outlast
                // this layer.
                device.VectorFileDrawingHelper.UnlockView();
                device.WorldTransform.PushMatrix();

                //Compensate for the drawing being moved to offset.
                if (layerType != BackgroundLayerType.ShapeObjectPoint &&
                    layerType != BackgroundLayerType.ShapeObjectPolygon &&
                    layerType != BackgroundLayerType.ShapeObjectPolyline)
                {
                    // CAD lists were built without the unit multiplier, so they are scaled here by
                    // translating around the drawing offset, scaling, and translating back.
                    // Shapefile lists already have the multiplier and are left alone.
                    device.WorldTransform.Translate(-Drawing.DrawingOffset.X, -Drawing.DrawingOffset.Y);
                    device.WorldTransform.Scale(multiplier, multiplier);
                    device.WorldTransform.Translate(Drawing.DrawingOffset.X, Drawing.DrawingOffset.Y);
                }

                GeometryPoint oldBaseScale = new GeometryPoint(1, 1);

                // On a GDI device, BaseScale is multiplied by the same factor and the old value is
                // kept so it can be restored after drawing.
                if (device is IGDIDevice)
                {
                    oldBaseScale = ((IGDIDevice)device).BaseScale;
                    ((IGDIDevice)device).BaseScale = new GeometryPoint(oldBaseScale.X * multiplier, oldBaseScale.Y * multiplier);
                }

                // The device-to-world ratio is recalculated under the scaled transform so the
                // helper sizes points and text for this transform. It is calculated again after
                // the pop.
                CalculateDeviceToWorldRatio();
                device.VectorFileDrawingHelper.SetDeviceToWorldRatio(DeviceToWorldRatio.X, DeviceToWorldRatio.Y);

                for (int i = 0; i < backgroundLayer.DisplayListIDs.Length; i++)
                {
                    // A list is drawn as points if the whole layer is a shapefile point layer, or
                    // if this index is the recorded CAD point list.
                    if (backgroundLayer.BackgroundLayerType == BackgroundLayerType.ShapeObjectPoint ||
                        backgroundLayer.PointLayerIndex == i)
                    {
                        double minX;
                        double minY;
                        double maxX;
                        double maxY;

                        // Measures how much world space a 10 × 10 pixel area covers. Abs keeps
                        // both sizes positive whatever the axis directions.
                        WindowToWorld(device, 0, 0, out minX, out minY);
                        WindowToWorld(device, 10, 10, out maxX, out maxY);

                        double viewWidth = Math.Abs(maxX - minX);
                        double viewHeight = Math.Abs(minY - maxY);

                        GeometryPoint worldSymbolSizeInFeet = DrawingSymbolInfo.GetWorldSymbolSize(backgroundLayer.Symbol);
                        device.VectorFileDrawingHelper.SetElementBaseSize(worldSymbolSizeInFeet.X, worldSymbolSizeInFeet.Y);

                        // The multipliers are the view size divided by the symbol's world size.
                        // For example, 10 pixels spanning 5 ft with a 2.5 ft symbol gives 2.
                        double widthMultiplier = viewWidth / worldSymbolSizeInFeet.X;
                        double heightMultiplier = viewHeight / worldSymbolSizeInFeet.Y;

                        device.VectorFileDrawingHelper.DrawPoints(backgroundLayer.DisplayListIDs[i], widthMultiplier, heightMultiplier);
                    }
                    else if(AreLayerTypeAndEntityTypeMatching(CADEntityType.Polyline, backgroundLayer, i))
                    {
                        device.VectorFileDrawingHelper.DrawPolylines(backgroundLayer.DisplayListIDs[i]);
                    }
                    else if (AreLayerTypeAndEntityTypeMatching(CADEntityType.Area, backgroundLayer, i))
                    {
                        device.VectorFileDrawingHelper.DrawPolygons(backgroundLayer.DisplayListIDs[i]);
                    }
                    else if (AreLayerTypeAndEntityTypeMatching(CADEntityType.Text, backgroundLayer, i))
                    {
                        double maxCharWidth;
                        double maxCharHeight;

                        // For text, the base element size is the font's largest character width
                        // and height.
                        GetMaxCharacterWidthAndHeight(fontInfo, out maxCharWidth, out maxCharHeight);
                        device.VectorFileDrawingHelper.SetElementBaseSize(maxCharWidth, maxCharHeight);

                        // Reordered international characters are used only when both the model and
                        // the device enable them.
                        device.VectorFileDrawingHelper.DrawStrings(backgroundLayer.DisplayListIDs[i], fontInfo, DrawingControlModel.InternationalTextSupportEnabled && device.UseReorderedInternationalCharacters);
                    }
                    else
                    {

                        // A list that matches none of the kinds above is passed to the advanced
                        // helper's general Draw; without an advanced helper it is not drawn.
                        if (device.AdvancedVectorFileDrawingHelper != null)
                        {
                            device.AdvancedVectorFileDrawingHelper.Draw(backgroundLayer.DisplayListIDs[i]);
                        }
                    }
                }

                // The transform and the GDI BaseScale are restored before the ratio is
                // recalculated, so later drawing uses the unscaled values.
                device.WorldTransform.PopMatrix();
                if (device is IGDIDevice)
                {
                    ((IGDIDevice)device).BaseScale = oldBaseScale;
                }

                CalculateDeviceToWorldRatio();
                device.VectorFileDrawingHelper.SetDeviceToWorldRatio(DeviceToWorldRatio.X, DeviceToWorldRatio.Y);

                device.VectorFileDrawingHelper.LockView();

                // Only the upper-left corner is converted to physical coordinates. The rectangle
                // is adjusted there, and then its corner and size are multiplied by the unit
                // factor. For example, a physical X of 10 and width 4 with a factor of 2 become 20
                // and 8. The corner is then converted back to world coordinates.
                GeometryRectangle backgroundExtents = backgroundLayer.Extents;
                GeometryPoint ul = new GeometryPoint(backgroundExtents.X, backgroundExtents.Y);

                ul = Drawing.ConvertWorldToPhysicalCoordinate(ul);

                backgroundExtents.X = ul.X;
                backgroundExtents.Y = ul.Y;

                FixBackgroundBoundingRectangle(ref backgroundExtents);

                backgroundExtents.X *= multiplier;
                backgroundExtents.Y *= multiplier;
                backgroundExtents.Width *= multiplier;
                backgroundExtents.Height *= multiplier;

                ul.X = backgroundExtents.X;
                ul.Y = backgroundExtents.Y;
                ul = Drawing.ConvertPhysicalToWorldCoordinate(ul);

                backgroundExtents.X = ul.X;
                backgroundExtents.Y = ul.Y;

                // Also keep track of the total extents of all background layers here.
                GeometryRectangle totalExtents;
                // The scaled extents join the same running total as image layers: the first layer
                // sets it, and later layers widen it.
                if (Drawing.BackgroundExtents.IsEmpty)
                    totalExtents = backgroundExtents;
                else
                    totalExtents = GetBoundingRectangle(Drawing.BackgroundExtents, backgroundExtents);

                Drawing.BackgroundExtents = totalExtents;
            }

            return true;
        }

        protected void OnBackgroundsModified()
        {
            // The null-conditional call makes raising the event with no subscribers a no-op.
            BackgroundsModified?.Invoke(this, EventArgs.Empty);
        }
        #endregion Methods

        #region Member and Property Methods
        /// <summary>
        /// Together with the next method this forms a stack: push appends, pop removes the most
        /// recently pushed interaction, so each pop should follow a matching push.
        /// </summary>
        void PopInteractionRestoreList()
        {
            InteractionRestoreList.RemoveAt(InteractionRestoreList.Count - 1);
        }

        void PushInteractionRestoreList(IDrawingInteraction ainteraction)
        {
            InteractionRestoreList.Add(ainteraction);
        }
        #endregion Member and Protected Property Methods

        #region Initialization Methods

        /// <summary>
        /// Initializes member fields and properties to their default values.
        /// </summary>
        private void InitializeFields()
        {
            // Each control creates its own GLDevice; FreeResources disposes it.
            GLDevice = new GLDevice();
            m_drawingInteraction = null;
            m_printDocument = new PrintDocument();

            m_selectionRectangleVisible = false;
            m_selectionRectangle = GeometryRectangle.Empty;
            m_forceDashedStyleSelectionRectangle = false;
            m_selectionOffset = GeometryPoint.Empty;

            // The last mouse point starts with an X of double.MinValue instead of Empty.
            m_lastMousePoint = new GeometryPoint(double.MinValue, 0);

            // The zoom history starts empty, with the index at -1 and both next and previous zoom
            // disabled.
            m_zoomList = new System.Collections.ArrayList();
            m_currentZoomIndex = -1;
            m_canZoomNext = false;
            m_canZoomPrevious = false;
            m_blockAddZoom = false;

            m_panning = false;

            m_temporaryPolylinePoints = null;

            // The device-to-world ratio is marked invalid until CalculateDeviceToWorldRatio sets
            // it.
            m_deviceToWorldRatio = GeometryPoint.Empty;
            m_validDeviceToWorldRatio = false;

            m_panOffset = GeometryPoint.Empty;

            m_bypassSelectionRectangle = false;

            // Each control takes an ID from GetNextDrawingControlID.
            m_drawingControlId = GetNextDrawingControlID();

            // Starts false, so background layers are not rebuilt until it is turned on.
            m_updateBackgroundLayers = false;

            m_maxCharWidth = 0;
            m_maxCharHeight = 0;

            // The suspend count starts at zero and no redraw is waiting.
            m_suspendCount = 0;
            m_redrawWaiting = false;

            m_blockSelectionDrawing = false;
            m_extentsBeforeLastFit = GeometryRectangle.Empty;
        }


        private void InitializeSymbols(IDevice device)
        {
            // Symbol setup is delegated to the current DrawingSymbolLibrary for the given device;
            // LoadVectorBackgroundLayer calls it when a layer's symbol is missing.
            DrawingSymbolLibrary.Current.InitializeGLDrawingSymbols(device);
        }

        /// <summary>
        /// Free resource created during object construction or initialization.
        /// </summary>
        /// <remarks>
        /// This must be the last method in the object's initialization chain called
        /// from the constructor.
        /// </remarks>
        private void FreeResources()
        {
            // The null check and the reset to null make a second call harmless and let later
            // GLDevice null checks skip the disposed device.
            if (GLDevice != null)
            {
                // Dispose of the unmanaged resources here...
                GLDevice.Dispose();
                GLDevice = null;
            }
        }

        /// <summary>
        /// Initializes events for the object - implemented by inherited objects. 
        /// </summary>
        /// <remarks>
        /// Methods that subscribe to outside events can be added here.
        /// </remarks>
        private void InitializeEventsInternal()
        {
            // Events
            if (DrawingToolManager != null)
            {
                // Each event source is subscribed only if it exists when this method runs.
                DrawingToolManager.ToolChanged += new ToolChangedEventHandler(DrawingToolManager_ToolChanged);
                DrawingToolManager.CursorChanged += new CursorChangedEventHandler(DrawingToolManager_CursorChanged);
            }

            if (Drawing != null )
            {
                Drawing.DrawingChanged += new DrawingChangedEventHandler(Drawing_DrawingChanged);
                Drawing.DrawingInteractionCancelled +=
                    new DrawingInteractionCancelledEventHandler(Drawing_DrawingInteractionCancelled);
                Drawing.GeometryChanged += new GeometryChangedEventHandler(Drawing_GeometryChanged);

                // The map-selection handler is added only inside the Drawing null check.
                DrawingObjectSelection.MapSelectionChanged += new MapSelectionChangedEventHandler(DrawingObjectSelection_MapSelectionChanged);
            }

            if (PrintDocument != null)
                PrintDocument.PrintPage += new PrintPageEventHandler(this.PrintDocument_PrintPage);

            if (DrawingControlModel != null)
            {
                DrawingControlModel.DrawingObjectSelectionColorChanged +=
                    new EventHandler(DrawingControlModel_DrawingObjectSelectionColorChanged);
                DrawingControlModel.DrawingObjectSelectionHandleSizeInPixelsChanged +=
                    new EventHandler(DrawingControlModel_DrawingObjectSelectionHandleSizeInPixelsChanged);
                DrawingControlModel.WindowColorChanged +=
                    new EventHandler(DrawingControlModel_WindowColorChanged);
                DrawingControlModel.StickyToolPaletteChanged +=
                    new EventHandler(DrawingControlModel_StickyToolPaletteChanged);
                DrawingControlModel.DisplayStyleChanged +=
                    new Syrofen.Framework.Application.ApplicationChangedHandler(DrawingControlModel_DisplayStyleChanged);
                DrawingControlModel.SymbolSizeMultiplierChanged +=
                    new Syrofen.Framework.Application.ApplicationChangedHandler(DrawingControlModel_SymbolSizeMultiplierChanged);
                
                // unsubscribe
                DrawingControlModel.ApplicationEventChannel.ApplicationChanged -= ApplicationEventChannel_ApplicationChanged;

                DrawingControlModel.ApplicationEventChannel.ApplicationChanged +=
                    new Syrofen.Framework.Application.ApplicationChangedHandler(ApplicationEventChannel_ApplicationChanged);

                // The project-change handler is added without first being removed.
                DrawingControlModel.ProjectEventChannel.ProjectChanged += new Syrofen.Framework.Application.ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            }

            // This is needed so that we could tell when the current view changed.
            if (!DrawCurrentViewWindowDecoration && GLDevice != null && GLDevice.Camera != null)
                GLDevice.Camera.ExtentsChanged += Camera_ExtentsChanged;
        }
        #endregion Initialization Methods
    }
}
