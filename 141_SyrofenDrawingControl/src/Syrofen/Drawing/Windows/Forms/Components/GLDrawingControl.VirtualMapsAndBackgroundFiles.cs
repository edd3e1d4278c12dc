/*
 * Keeps the OpenGL drawing control's background layers in step with the drawing: file-based raster
 * and vector layers, and a tiled virtual map with its logo. When the drawing offset changes, every
 * loaded layer's display lists and extents are re-expressed against the new offset. Loading a file
 * layer shows a progress form for at least half a second, and deleting a layer frees its device
 * drawings by kind. Virtual map tiles are fetched per frame and drawn through a texture cache.
 * Neighbouring helpers cover fit and restore view, color-coding legends, drawing scale options and
 * the outline font.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using System.Linq;

using Ionic.Zip;
using Ionic.Zlib;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Components;
//WAITUSING using Syrofen.Framework.ChangeLog;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Export.DXFWriter;

using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.OpenGL;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.Drawing.Domain;
using Syrofen.Maps.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Support.Units;

namespace Syrofen.Drawing.Windows.Forms.Components
{
	public partial class GLDrawingControl : SyrofenUserControl, IGLDrawingControl
	{
		#region Dxf Export


		/// <summary>
		/// Returns the zoom factor at which the drawing displays at 100 percent. With no drawing it
		/// falls back to 1. For example, a symbol multiplier of 1 and a scale of 40 feet give a
		/// denominator of 1 × 40 × 0.025 = 1, so the factor equals PIXELS_PER_FOOT_AT_100_PERCENT.
		/// </summary>
		private double GetZoomFactorAt100Percent()
		{
			if (Drawing == null) return 1;

			return PIXELS_PER_FOOT_AT_100_PERCENT / (Drawing.SymbolSizeMultiplier * Drawing.DrawingScaleInFeet * 0.025);
		}

		#endregion Dxf Export

		#region Background file layer methods

		/// <summary>
		/// Moves one loaded file layer's device drawings and stored extents from the old drawing
		/// offset to the new one. Layers that are not loaded are left untouched. Display lists are
		/// updated in place per layer type, and any type not listed throws
		/// InvalidOperationException.
		/// </summary>
		private void UpdateOffsetOfFileTypeLayerDefinition(
			BackgroundLayerFileDefinitionData backgroundLayerDefinition, IDrawing drawing, DrawingOffsetChangedEventArgs e)
		{
			if (backgroundLayerDefinition.BackgroundLoaded)
			{
				switch (backgroundLayerDefinition.BackgroundLayerType)
				{
					case BackgroundLayerType.Image:
						GLDevice.RasterFileDrawingHelper.UpdateDrawingOffset(backgroundLayerDefinition.ImageID, e.OldDrawingOffset, e.NewDrawingOffset);

						break;

					case BackgroundLayerType.VectorFile:
					case BackgroundLayerType.DXF:
					case BackgroundLayerType.DgnV8:
					case BackgroundLayerType.iModel:
						// Each data set has a display list at the same index. The point layer slot
						// is moved as points, and the others go by their CAD entity type.
						for (int i = 0; i < backgroundLayerDefinition.DataSets.Length; i++)
						{
							if (backgroundLayerDefinition.PointLayerIndex == i)
							{
								GLDevice.VectorFileDrawingHelper.UpdatePointDrawingToNewDrawingOffset(
									backgroundLayerDefinition.DisplayListIDs[i],
									e.OldDrawingOffset,
									e.NewDrawingOffset);
							}
							else
							{
								var rootLayer = backgroundLayerDefinition.DataSets[i];
								// This cast assumes every non-point data set of these layer types
								// is an ICADFileDataSet.
								var rootDataSet = (ICADFileDataSet)rootLayer;
								var entityType = rootDataSet.EntityType;

								// Entity types other than polyline, area and text have no offset
								// update here, so their display lists stay where they were.
								switch (entityType)
								{
									case CADEntityType.Polyline:
										GLDevice.VectorFileDrawingHelper.UpdatePolylineDrawingToNewDrawingOffset(
											backgroundLayerDefinition.DisplayListIDs[i], e.OldDrawingOffset, e.NewDrawingOffset);

										break;

									case CADEntityType.Area:
										GLDevice.VectorFileDrawingHelper.UpdatePolygonDrawingToNewDrawingOffset(
											backgroundLayerDefinition.DisplayListIDs[i], e.OldDrawingOffset, e.NewDrawingOffset);

										break;

									case CADEntityType.Text:
										GLDevice.VectorFileDrawingHelper.UpdateTextDrawingToNewDrawingOffset(
											backgroundLayerDefinition.DisplayListIDs[i], e.OldDrawingOffset, e.NewDrawingOffset);

										break;
								}
							}
						}

						break;

					case BackgroundLayerType.Shapefile:
						// On the first offset change a shapefile still drawn in world coordinates
						// is moved from the old offset to the empty point. It is then flagged as
						// local, so later changes skip this conversion step.
						if (backgroundLayerDefinition.ReferenceFrame == CoordinateReferenceFrame.WorldCoordinates)
						{
							// make the drawing at the world coordinate
							GLDevice.VectorFileDrawingHelper.UpdatePointDrawingToNewDrawingOffset(
								backgroundLayerDefinition.DisplayListIDs[0], e.OldDrawingOffset, GeometryPoint.Empty);

							backgroundLayerDefinition.ReferenceFrame = CoordinateReferenceFrame.GLDeviceLocalCoordinates;
						}

						// Accumulates the total shift applied so far. For example, old (100, 50)
						// and new (120, 40) add (-20, +10) to the adjustment.
						backgroundLayerDefinition.OpenGLOffsetAdjustment = new GeometryPoint(
							backgroundLayerDefinition.OpenGLOffsetAdjustment.X + (e.OldDrawingOffset.X - e.NewDrawingOffset.X),
							backgroundLayerDefinition.OpenGLOffsetAdjustment.Y + (e.OldDrawingOffset.Y - e.NewDrawingOffset.Y));

						GLDevice.VectorFileDrawingHelper.UpdatePointDrawingToNewDrawingOffset(
							backgroundLayerDefinition.DisplayListIDs[0], e.OldDrawingOffset, e.NewDrawingOffset);

						break;

					case BackgroundLayerType.ShpLine:
						if (backgroundLayerDefinition.ReferenceFrame == CoordinateReferenceFrame.WorldCoordinates)
						{
							GLDevice.VectorFileDrawingHelper.UpdatePolylineDrawingToNewDrawingOffset(
								backgroundLayerDefinition.DisplayListIDs[0], e.OldDrawingOffset, GeometryPoint.Empty);

							backgroundLayerDefinition.ReferenceFrame = CoordinateReferenceFrame.GLDeviceLocalCoordinates;
						}

						backgroundLayerDefinition.OpenGLOffsetAdjustment = new GeometryPoint(
							backgroundLayerDefinition.OpenGLOffsetAdjustment.X + (e.OldDrawingOffset.X - e.NewDrawingOffset.X),
							backgroundLayerDefinition.OpenGLOffsetAdjustment.Y + (e.OldDrawingOffset.Y - e.NewDrawingOffset.Y));

						GLDevice.VectorFileDrawingHelper.UpdatePolylineDrawingToNewDrawingOffset(
							backgroundLayerDefinition.DisplayListIDs[0], e.OldDrawingOffset, e.NewDrawingOffset);

						break;

					case BackgroundLayerType.ShpPolygon:
						if (backgroundLayerDefinition.ReferenceFrame == CoordinateReferenceFrame.WorldCoordinates)
						{
							GLDevice.VectorFileDrawingHelper.UpdatePolygonDrawingToNewDrawingOffset(
								backgroundLayerDefinition.DisplayListIDs[0], e.OldDrawingOffset, GeometryPoint.Empty);

							backgroundLayerDefinition.ReferenceFrame = CoordinateReferenceFrame.GLDeviceLocalCoordinates;
						}

						backgroundLayerDefinition.OpenGLOffsetAdjustment = new GeometryPoint(
							backgroundLayerDefinition.OpenGLOffsetAdjustment.X + (e.OldDrawingOffset.X - e.NewDrawingOffset.X),
							backgroundLayerDefinition.OpenGLOffsetAdjustment.Y + (e.OldDrawingOffset.Y - e.NewDrawingOffset.Y));

						GLDevice.VectorFileDrawingHelper.UpdatePolygonDrawingToNewDrawingOffset(
							backgroundLayerDefinition.DisplayListIDs[0], e.OldDrawingOffset, e.NewDrawingOffset);

						break;
					default:
						throw new InvalidOperationException(string.Format(
							"BackgroundLayerType '{0}' not handled", backgroundLayerDefinition.BackgroundLayerType));
				}

				// Update the extents
				GeometryRectangle extents = backgroundLayerDefinition.Extents;
				var extentsPoint = new GeometryPoint(extents.X, extents.Y);

				extentsPoint = drawing.ConvertWorldToPhysicalCoordinate(extentsPoint, e.OldDrawingOffset);
				extentsPoint = drawing.ConvertPhysicalToWorldCoordinate(extentsPoint, e.NewDrawingOffset);

				extents.X = extentsPoint.X;
				extents.Y = extentsPoint.Y;

				backgroundLayerDefinition.Extents = extents;
			}
		}
		
		#endregion

		#region Background virtual map layer methods

		/// <summary>
		/// Draws the virtual map tiles for the current view. GL devices query by camera extents and
		/// other devices by ViewRectangle. Tiles are requested and drawn only when QueryForTiles
		/// returns true.
		/// </summary>
		private void DrawVirtualMap(IDevice device)
		{
			if (!ShouldShowBingMaps()) return;

			// Get the control from the drawing file
			IBackgroundLayerVirtualMapsDefinitionData backgroundDefinition = GetBackgroundLayerBingMapsDefinitionData();
			IVirtualMaps controlBackground = backgroundDefinition.VirtualMaps;

			// control dimensions
			var controlDimensions = new Size(Width, Height);

			if (controlBackground.QueryForTiles(device is IGLDevice ? GLDevice.Camera.Extents : ViewRectangle, controlDimensions, Drawing.DrawingOffset))
			{
				// Make a request for any bing tiles.
				controlBackground.RequestForTiles();

				foreach (KeyValuePair<IVirtualTileInformation, IVirtualTile> virtualTilePair in controlBackground.GetAvailableTiles())
				{
					// The cache manager turns each tile into a bitmap drawing ID that the raster
					// helper can draw.
					uint backgroundID = VirtualMapDrawingCacheManager.AddTileToCache(virtualTilePair.Key, virtualTilePair.Value);

					if (device is IGLDevice)
					{
						// On GL devices the optimal raster mode is switched off before each tile
						// is drawn.
						device.AdvancedRasterFileDrawingHelper.UseOptimalRasterMode = false;
					}

					device.RasterFileDrawingHelper.DrawBitmap(backgroundID);
				}
			}
		}

		/// <summary>
		/// Rebuilds the map logo for the current view and draws it. GDI devices and a logo without
		/// a bitmap are skipped. The ImagePointMap is read at indexes 0 to 3, so it needs at least
		/// four entries.
		/// </summary>
		private void DrawBingMapsLogo(IDevice device)
		{
			if (!ShouldShowBingMaps()) return;
			if (device is IGDIDevice) return;

			// Get the control from the drawing file
			IBackgroundLayerVirtualMapsLogo bingMapsLogo = GetBackgroundLayerBingMapsDefinitionData().VirtualMapLogo;
			Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap bitmap = bingMapsLogo.Bitmap;

			// I am not sure if we can get here without the bitmap but 
			// it does not hurt to check
			if (bitmap == null) return;

			// A logo drawn before is deleted first, so only the drawing generated below stays on
			// the device.
			if (bingMapsLogo.IsGeneratered)
			{
				// Delete the previous logo;
				device.RasterFileDrawingHelper.DeleteBitmapDrawing(bingMapsLogo.ImageID);
			}

			int count = bingMapsLogo.ImagePointMap.Length;

			var playingPoints = new GeometryPoint[count];
			var bitmapPoints = new GeometryPoint[count];

			for (int i = 0; i < count; i++)
			{
				var imagePointMap = bingMapsLogo.ImagePointMap[i];

				playingPoints[i] = new GeometryPoint(imagePointMap.WorldX, imagePointMap.WorldY);
				bitmapPoints[i] = new GeometryPoint(imagePointMap.ImageX, imagePointMap.ImageY);
			}

			// Get the window coordinates of the logo reference point.
			var bitmapReferencePoint = bitmapPoints[2];
			// Image point 2 serves as the logo's reference corner. Its image coordinates are used
			// as window pixel coordinates.
			int logoReferencePointX = (int)bitmapReferencePoint.x;
			int logoReferencePointY = (int)bitmapReferencePoint.y;

			// Get the world coordinates of the logo reference point.
			double origin_WorldX, origin_WorldY;
			WindowToWorld(GLDevice, 0, 0, out origin_WorldX, out origin_WorldY);

			double logoReferencePoint_WorldX, logoReferencePoint_WorldY;
			WindowToWorld(GLDevice, logoReferencePointX, logoReferencePointY, out logoReferencePoint_WorldX, out logoReferencePoint_WorldY);

			// Get the distance delta values in world coordinates.
			double deltaX = Math.Abs(logoReferencePoint_WorldX - origin_WorldX);
			// The reference corner's distance from the window origin, in world units.
			double deltaY = Math.Abs(origin_WorldY - logoReferencePoint_WorldY);

			// store the old world coordinates
			double oldReferencePointWorldX = playingPoints[2].x;
			double oldReferencePointWorldY = playingPoints[2].y;

			// Get scale value
			double scaleX = deltaX / oldReferencePointWorldX;
			// Multiplying the old reference coordinates by these scales below gives back deltaX
			// and deltaY. So the logo spans the same world size as the reference point's pixel
			// offset from the window origin.
			double scaleY = deltaY / oldReferencePointWorldY;

			// Convert the window points that make up the bounding rectnagle of the bitmap points
			double originWorldX, originWorldY;
			WindowToWorld(GLDevice, 0, 0, out originWorldX, out originWorldY);

			// Scale the logo distances.
			double logoWorldX = oldReferencePointWorldX * scaleX;
			double logoWorldY = oldReferencePointWorldY * scaleY;

			// Get the effective size of the logo based off the new scale values
			playingPoints[0].x = originWorldX;
			playingPoints[0].y = originWorldY;

			playingPoints[1].x = originWorldX;
			playingPoints[1].y = originWorldY + logoWorldY;

			playingPoints[2].x = originWorldX + logoWorldX;
			playingPoints[2].y = originWorldY + logoWorldY;

			playingPoints[3].x = originWorldX + logoWorldX;
			playingPoints[3].y = originWorldY;

			uint imageID = device.RasterFileDrawingHelper.GenerateDrawingFromBitmap(bitmap, bitmapPoints, playingPoints);

			// Store the image ID in the bitmap
			bingMapsLogo.SetImageID(imageID);

			device.RasterFileDrawingHelper.DrawBitmap(imageID);
		}

		/// <summary>
		/// The map shows only when a definition exists, is visible and active, and has a virtual
		/// map that is initialized along with its provider.
		/// </summary>
		private bool ShouldShowBingMaps()
		{
			// Get the control from the drawing file
			IBackgroundLayerVirtualMapsDefinitionData backgroundDefinition = GetBackgroundLayerBingMapsDefinitionData();

			if (backgroundDefinition == null ||
				!backgroundDefinition.Visible ||
				!backgroundDefinition.Active ||
				backgroundDefinition.VirtualMaps == null ||
				!backgroundDefinition.VirtualMaps.IsInitialized ||
				!backgroundDefinition.VirtualMaps.VirtualMapsProvider.IsInitialized)
			{
				return false;
			}

			return true;
		}

		private void UpdateOffsetOfVirtualMapLayerDefinition(DrawingOffsetChangedEventArgs e)
		{
			GeometryPoint oldOffset = e.OldDrawingOffset;
			GeometryPoint newOffset = e.NewDrawingOffset;

			// Tiles already in the cache are moved from the old offset to the new one.
			VirtualMapDrawingCacheManager.UpdateDrawingOffset(oldOffset, newOffset);
		}

		private void InitializeVirtualMapDrawingCacheManager()
		{
			// The upper limit on textures handed to the cache manager.
			int maxTextures = 2048;

			m_virtualMapDrawingCacheManager = new VirtualMapDrawingCacheManager(GLDevice, maxTextures);

			// Initialize events
			m_virtualMapDrawingCacheManager.InitializeEvents();
		}

		private void UninitializeVirtualMapDrawingCacheManager()
		{
			m_virtualMapDrawingCacheManager.UnitializeEvents();
		}

		/// <summary>
		/// Reacts to virtual map selection changes. A start carrying data switches the map source
		/// to that definition. A finish switches back to the project's own definition.
		/// </summary>
		private void HandleChangeInVirualMap(ApplicationChangedArgs aaea)
		{
			if (aaea == null) return;

			switch (aaea.ChangeType)
			{
				case ApplicationChangeType.VirtualSelectionStarted:
					if (aaea.Data != null)
					{
						var imageData = aaea.Data as IBackgroundLayerBingMapsDefinitionData;

						// Sets the selection map to one control point, then makes it the active
						// source and resets it.
						imageData.VirtualMaps.SetNumberOfControlPoints(1);

						SetBingMapsDefinitionDataForSelection(imageData, true);

						// Doing this will regenerate and reset the virtual map for selection.
						ResetVirtualMaps(imageData.VirtualMaps);
					}

					break;

				case ApplicationChangeType.VirtualSelectionFinished:
					SetBingMapsDefinitionDataForSelection(null, false);
					break;
			}
		}

		private void SetBingMapsDefinitionDataForSelection(IBackgroundLayerBingMapsDefinitionData definitiondata, bool isSelectionStarted)
		{
			BingMapsDefinitionDataForSelection = definitiondata;
			UseBingMapsDefinitionDataForSelection = isSelectionStarted;
		}

		/// <summary>
		/// While a selection is running, the selection definition replaces the project's definition
		/// for every map lookup and draw in this file.
		/// </summary>
		private IBackgroundLayerBingMapsDefinitionData GetBackgroundLayerBingMapsDefinitionData()
		{
			return UseBingMapsDefinitionDataForSelection ?
				BingMapsDefinitionDataForSelection :
				GraphicalProject.BingMapsBackgroundDefinition;
		}

		#endregion

		/// <summary>
		/// Splits one image filter into texture magnification and minification filters. Unknown
		/// filter values get the same pair as Point.
		/// </summary>
		private void SplitImageFilter(ImageFilter imageFilter, out MagnificationFilter magFilter, out MinificationFilter minFilter)
		{
			switch (imageFilter)
			{
				case ImageFilter.Bilinear:
					magFilter = MagnificationFilter.Linear;
					minFilter = MinificationFilter.LinearNearest;
					break;

				case ImageFilter.Trilinear:
					magFilter = MagnificationFilter.Linear;
					minFilter = MinificationFilter.LinearLinear;
					
					break;

				case ImageFilter.Point:
					magFilter = MagnificationFilter.Nearest;
					minFilter = MinificationFilter.NearestNearest;
					break;

				default:
					magFilter = MagnificationFilter.Nearest;
					minFilter = MinificationFilter.NearestNearest;
					break;
			}
		}

		/// <summary>
		/// Shrinks the view to a pixel area of the client. The camera's left and bottom edges are
		/// kept, and right and top are pulled in by the size ratio. For example, a 400-pixel width
		/// on an 800-pixel client gives a ratio of 0.5, so right moves in by half the width.
		/// </summary>
		private void FitView(Size sizeInPixels)
		{
			GeometryRectangle currentExtents = GLDevice.Camera.Extents;

			double widthRatio = sizeInPixels.Width / (double)ClientRectangle.Width;
			double heightRatio = sizeInPixels.Height / (double)ClientRectangle.Height;

			double left = currentExtents.Left;
			double right = currentExtents.Right - (currentExtents.Width - (currentExtents.Width * widthRatio));
			double botton = currentExtents.Bottom;
			double top = currentExtents.Top - (Math.Abs(currentExtents.Height) - (Math.Abs(currentExtents.Height) * heightRatio));

			// A ratio above 1 would push the edges outward, so right and top are clamped to the
			// current extents.
			right = right > currentExtents.Right ? currentExtents.Right : right;
			top = top > currentExtents.Top ? currentExtents.Top : top;

			// Saved so RestoreViewFromLastFit can return to the view as it was before this fit.
			ExtentsBeforeLastFit = currentExtents;

			ZoomOutWindow(left, top, right, botton);
		}

		private void RestoreViewFromLastFit()
		{
			GLDevice.Camera.ZoomExtents(
				ExtentsBeforeLastFit.Left, ExtentsBeforeLastFit.Right, 
				ExtentsBeforeLastFit.Bottom, ExtentsBeforeLastFit.Top);

			// The camera changed, so the cached device-to-world ratio is marked invalid before
			// redrawing.
			ValidDeviceToWorldRatio = false;

			Redraw();
		}

		/// <summary>
		/// Builds a color-coding legend display list centred on the current view. It returns the
		/// list ID, the centre and the legend's size. The caller's multipliers array is cloned, so
		/// it is never changed.
		/// </summary>
		private ColorCodingLegendDrawingData GetNewColorCodingLegendDrawingData(
			ILayerDefinition layerDefinition, DrawingSymbol symbol, string title, string description, DrawingColor[] colors, 
			double[] multipliers, string[] values, string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue, IFontInfo fontInfo)
		{
			GLDevice.AcquireResourceContext();

			// Update the symbol size of the legend to the symbol that is being color coded.
			var newMultipliers = (double[])multipliers.Clone();

			uint elementSymbolID = 0;
			double width = 0;
			double height = 0;

			bool isFilled = false;

			// An existing element symbol takes precedence, so Triangle and Square reach their own
			// branches only when they have no element symbol. Any other symbol leaves ID 0, a size
			// of 0 and no fill.
			if (GLDevice.SymbologyManager.ElementSymbolExists((int)symbol))
			{
				elementSymbolID = GLDevice.SymbologyManager.GetElementSymbolID((int)symbol);

				GeometryPoint dimensions = DrawingSymbolInfo.GetWorldSymbolSize(symbol);
				width = dimensions.X;
				height = dimensions.Y;

				// Scale the color code legend size as well.
				double symbolMultiplier = GetSymbolSizeMultiplier(layerDefinition, false);

				for (int i = 0; i < newMultipliers.Length; i++)
				{
					newMultipliers[i] *= symbolMultiplier;
				}
			}
			else if (symbol == DrawingSymbol.Triangle)
			{
				elementSymbolID = GLDevice.SymbologyManager.GetElementSymbolID((int)DrawingSymbol.FilledTriangle);
				GeometryPoint dimensions = DrawingSymbolInfo.GetWorldSymbolSize(DrawingSymbol.FilledTriangle);
				width = dimensions.X;
				height = dimensions.Y;
				isFilled = true;

				// Scale up the legend since the triangles are a little smaller.
				double multiplier = layerDefinition.LineWidthMultiplier;

				for (int i = 0; i < newMultipliers.Length; i++)
				{
					newMultipliers[i] *= multiplier;
				}
			}
			else if (symbol == DrawingSymbol.Square)
			{
				elementSymbolID = GLDevice.SymbologyManager.GetElementSymbolID((int)DrawingSymbol.FilledSquare);
				GeometryPoint dimensions = DrawingSymbolInfo.GetWorldSymbolSize(DrawingSymbol.FilledSquare);
				width = dimensions.X;
				height = dimensions.Y;
				isFilled = true;
			}

			GeometryPoint centerPoint = GetCenterPointOfCurrentView();

			double colorCodingLegendWidth;
			double colorCodingLegendHeight;

			// Padding grows with the drawing scale. For example, a scale of 80 feet against a
			// default of 40 doubles COLOR_CODING_LEGEND_PADDING.
			uint colorCodingDisplayListID = GLDevice.LegendDrawingHelper.GenerateColorCodingLegendDrawing(
				title, description, colors, newMultipliers, inrangeOperator, aboverangeOperator, values, elementSymbolID, width, height, 
				COLOR_CODING_LEGEND_PADDING * Drawing.DrawingScaleInFeet / Drawing.DefaultDrawingScaleInFeet, fontInfo, 
				GetTextScaleMultiplier(true, fontInfo) / Drawing.TextHeightMultiplier, GetTextScaleMultiplier(false, fontInfo), 
				Drawing.TextHeightMultiplier, isFilled, DrawingControlModel.WindowBack, DrawingControlModel.WindowFore,
				out colorCodingLegendWidth, out colorCodingLegendHeight);

			return new ColorCodingLegendDrawingData(colorCodingDisplayListID, centerPoint, colorCodingLegendWidth, colorCodingLegendHeight);
		}		

		/// <summary>
		/// Unions the extents of all non-null data sets with non-empty extents. The first such
		/// extent is taken as is, and later ones are merged through GetBoundingRectangle. If none
		/// qualify, the result starts from GeometryRectangle.Empty.
		/// </summary>
		private GeometryRectangle GetExtents(IVectorFileDataSet[] dataSets)
		{
			var extents = GeometryRectangle.Empty;
			var setCount = 0;

			for (int i = 0; i < dataSets.Length; i++)
			{
				if (dataSets[i] == null) continue;

				ICADFileDataSet dataSet = null;

				if (dataSets[i] is ICADFileDataSet)
				{
					dataSet = (ICADFileDataSet)dataSets[i];

					// CAD data sets are opened if needed to read Extent. The finally block closes
					// each one, also when reading throws or the extent is empty.
					if (!dataSet.IsOpen) dataSet.Open();
				}

				try
				{
					var currentExtents = dataSets[i].Extent;

					if (currentExtents.IsEmpty) continue;

					if (setCount == 0)
					{
						extents = currentExtents;
					}
					else
					{
						extents = GetBoundingRectangle(extents, currentExtents);
					}

					++setCount;
				}
				finally
				{
					if (dataSet != null) dataSet.Close();
				}
			}

			// Convert physical coordinates of the extent to world coordinates
			if (Drawing != null)
			{
				var extentsOrigin = new GeometryPoint(extents.X, extents.Y);
				extentsOrigin = Drawing.ConvertPhysicalToWorldCoordinate(extentsOrigin);

				extents.X = extentsOrigin.X;
				extents.Y = extentsOrigin.Y;
			}

			return extents;
		}

		// This method will update the drawing options of the drawing based on the graphical project settings.
		private void UpdateDrawingOptions()
		{
			// Nothing happens until both the project and the drawing exist.
			if (GraphicalProject == null || Drawing == null) return;

			DrawingOptions drawingOptions = GraphicalProject.DrawingOptions;

			Drawing.AlignTextWithPipes = drawingOptions.AlignTextWithPipes;

			// The length display unit picks the source of the drawing scale. US customary converts
			// Scale from inches to feet. Otherwise ScaleSI is converted from centimetres to feet
			// and divided by one centimetre expressed in inches.
			if (Project.NumericPresentationManager["length"].DisplayUnit.UnitSystem == UnitSystem.UsCustomary)
			{
				Drawing.DrawingScaleInFeet = Unit.Feet.ConvertFrom(drawingOptions.Scale, Unit.Inches);
			}
			else
			{
				Drawing.DrawingScaleInFeet = Unit.Feet.ConvertFrom(drawingOptions.ScaleSI, Unit.Centimeters) / Unit.Inches.ConvertFrom(1, Unit.Centimeters);
			}

			Drawing.SymbolSizeMultiplier = drawingOptions.SymbolSizeMultiplier;
			Drawing.TextHeightMultiplier = drawingOptions.TextHeightMultiplier;
		}

		// 1. We can have multiple background layers.
		// 2. Each background layer has an extent that we track and possibly recalculate.
		// 3. When the drawing control gets a new extends, that extents will be the combination of the union
		//		of all the background layers extents plus the drawing objects like the network, overlays etc.
		private void SetToUnion(ref GeometryRectangle rect, ref GeometryRectangle extents)
		{
			// A NaN field in extents marks it as unset, and it takes rect's value. Otherwise
			// extents only grows. For example, Left 10 against rect.Left 4 gives leftMove 6: X
			// becomes 4 and Width grows by 6, so X + Width is unchanged.
			if (double.IsNaN(extents.X)) extents.X = rect.Left;
			else
				if (extents.Left > rect.Left)
				{
					double leftMove = extents.Left - rect.Left;

					extents.X = rect.Left;
					extents.Width = extents.Width + leftMove;
				}

			if (double.IsNaN(extents.Width)) extents.Width = rect.Width;
			else
				if (extents.Right < rect.Right) extents.Width = rect.Right - extents.Left;

			if (double.IsNaN(extents.Y)) extents.Y = rect.Y;
			else
				if (extents.Top < rect.Top)
				{
					// The signed shift extents.Top - rect.Top is added to Height as Y moves to
					// rect's top edge.
					double upMove = extents.Top - rect.Top;
					extents.Y = rect.Top;
					extents.Height = extents.Height + upMove;
				}

			if (double.IsNaN(extents.Height)) extents.Height = rect.Height;
			else
				if (extents.Bottom > rect.Bottom) extents.Height = -1 * (extents.Top - rect.Bottom);
		}

		/// <summary>
		/// Shows the progress form, creating it on first use. It also sets the wait cursor and
		/// pumps messages so the form paints. A form that is already displayed is not shown again,
		/// and its timer is not restarted.
		/// </summary>
		private void StartAnimation(string currentTask)
		{
			if (m_feedbackForm == null)
			{
				m_feedbackForm = new ProcessAnimationForm(null, currentTask);
				m_feedbackForm.StartPosition = FormStartPosition.CenterScreen;
			}

			if (!m_feedbackFormDisplayed)
			{
				FormLibrary.Show(m_feedbackForm, Parent, FormStartPosition.CenterScreen);

				m_feedbackFormDisplayed = true;
				m_feedbackFormOpenTime.Start();
			}

			m_feedbackForm.Cursor = Cursors.WaitCursor;

			System.Windows.Forms.Application.DoEvents();

			Cursor.Current = Cursors.WaitCursor;
		}

		private void StopAnimation()
		{
			if (m_feedbackForm != null)
			{
				// Keeps the form up until its stopwatch reaches 500 ms, pumping messages meanwhile
				// so the UI stays responsive. After that the form is disposed and the state is
				// reset for the next StartAnimation.
				while (m_feedbackFormOpenTime.ElapsedMilliseconds < 500d)
				{
					Thread.Sleep(1);
					System.Windows.Forms.Application.DoEvents();
				}

				m_feedbackForm.Dispose();
				Cursor.Current = Cursors.Default;
				System.Windows.Forms.Application.DoEvents();
				m_feedbackForm = null;
				m_feedbackFormDisplayed = false;
			}
		}

		/// <summary>
		/// Loads an image or vector file layer into the GL device, with the progress form shown. It
		/// returns false when loading fails. UpdateBackgroundLayers is true only during the load,
		/// and HandleBackgroundLayerException is false only during the load.
		/// </summary>
		private bool LoadBackgroundLayerFileDefinitionData(BackgroundLayerFileDefinitionData backgroundLayer)
		{
			bool loadedBackgroundLayer = true;

			try
			{
				HandleBackgroundLayerException = false;
				StartAnimation(TextManager.Current["hdwf.LoadingBackground"]);
				UpdateBackgroundLayers = true;

				switch (backgroundLayer.BackgroundLayerType)
				{
					case BackgroundLayerType.Image:
						loadedBackgroundLayer = LoadImageBackgroundLayer(backgroundLayer, GLDevice);
						break;

					default:
						loadedBackgroundLayer = LoadVectorBackgroundLayer(backgroundLayer, GLDevice, FontInfo);
						break;
				}
			}
			catch (OutOfMemoryException)
			{
				// When memory runs out on a visible layer, the layer is hidden, a warning is shown
				// and false is returned. A layer that is already hidden counts as loaded.
				if (backgroundLayer.Visible)
				{
					backgroundLayer.Visible = false;

					UpdateBackgroundLayers = false;
					MessageBoxLibrary.ShowWarning(this, TextManager.Current["notEnoughMemoryForImageBackground"],
						DrawingControlModel.ApplicationDescription.Label);

					loadedBackgroundLayer = false;
				}
				else
				{
					loadedBackgroundLayer = true;
				}
			}
			catch (Exception e)
			{
				UpdateBackgroundLayers = false;
				MessageBoxLibrary.ShowWarning(this, e.Message, DrawingControlModel.ApplicationDescription.Label);
				loadedBackgroundLayer = false;
			}
			finally
			{
				// Runs on every path, so the flags are restored and the progress form is closed
				// even after an error.
				UpdateBackgroundLayers = false;
				StopAnimation();
				HandleBackgroundLayerException = true;
			}

			return loadedBackgroundLayer;
		}

		/// <summary>
		/// Sends deletion to the handler for the layer's data type. Any other data type returns
		/// false.
		/// </summary>
		private bool DeleteBackgroundLayerData(IBackgroundLayerDefinitionData backgroundLayerDefinitionData, IDevice device)
		{
			bool backgroundLayerDeleted = false;

			switch (backgroundLayerDefinitionData.LayerDefinitionDataType)
			{
				case EnumBackgoundLayerDefinitionDataType.File:
					backgroundLayerDeleted = DeleteBackgroundLayerFileDefinitionData(
						(BackgroundLayerFileDefinitionData)backgroundLayerDefinitionData, device);
					break;

				case EnumBackgoundLayerDefinitionDataType.VirtualMaps:
					backgroundLayerDeleted = DeleteBackgroundLayerVirtualMapDefinitionData(
						(IBackgroundLayerVirtualMapsDefinitionData)backgroundLayerDefinitionData, device);
					break;
			}

			return backgroundLayerDeleted;
		}

		private bool DeleteBackgroundLayerVirtualMapDefinitionData(
			IBackgroundLayerVirtualMapsDefinitionData backgroundLayerDefinitionData, IDevice device)
		{
			var controlMaps = backgroundLayerDefinitionData.VirtualMaps;

			// Clear the content of the virtual map
			controlMaps.Clear();

			return true;
		}

		/// <summary>
		/// Frees one file layer's device drawings. Images delete a single bitmap, and other types
		/// delete each display list by kind. It always returns true.
		/// </summary>
		private bool DeleteBackgroundLayerFileDefinitionData(BackgroundLayerFileDefinitionData backgroundLayer, IDevice device)
		{
			if (backgroundLayer.BackgroundLayerType == BackgroundLayerType.Image)
			{
				device.RasterFileDrawingHelper.DeleteBitmapDrawing(backgroundLayer.ImageID);
			}
			else
			{
				uint[] displayListArray = backgroundLayer.DisplayListIDs;

				if (displayListArray != null)
				{
					for (int i = 0; i < displayListArray.Length; i++)
					{
						// Shapefile lists and the point layer slot are deleted as points, which
						// also clears the zoom-dependent buddy drawing flag.
						if (backgroundLayer.BackgroundLayerType == BackgroundLayerType.Shapefile || backgroundLayer.PointLayerIndex == i)
						{
							device.VectorFileDrawingHelper.DeletePointDrawing(displayListArray[i], false);
							backgroundLayer.HasZoomDependentBuddyDrawing = false;
						}
						else if (backgroundLayer.BackgroundLayerType == BackgroundLayerType.ShpLine ||
							(backgroundLayer.BackgroundLayerType == BackgroundLayerType.VectorFile && ((ICADFileDataSet)(backgroundLayer.DataSets[i])).EntityType == CADEntityType.Polyline))
						{
							device.VectorFileDrawingHelper.DeletePolylineDrawing(displayListArray[i]);
						}
						else if (backgroundLayer.BackgroundLayerType == BackgroundLayerType.ShpPolygon ||
							(backgroundLayer.BackgroundLayerType == BackgroundLayerType.VectorFile && ((ICADFileDataSet)(backgroundLayer.DataSets[i])).EntityType == CADEntityType.Area))
						{
							device.VectorFileDrawingHelper.DeletePolygonDrawing(displayListArray[i]);
						}
						else if (backgroundLayer.BackgroundLayerType == BackgroundLayerType.VectorFile && ((ICADFileDataSet)(backgroundLayer.DataSets[i])).EntityType == CADEntityType.Text)
						{
							device.VectorFileDrawingHelper.DeleteTextDrawing(displayListArray[i]);
						}
						else
						{
							// A list of no known kind is deleted through the advanced helper, but
							// only when the device has one.
							if (device.AdvancedVectorFileDrawingHelper != null)
							device.AdvancedVectorFileDrawingHelper.DeleteDrawing(displayListArray[i]);
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Prepares a linear outline font from the given font. It creates outlines for the
		/// character codes 0 to 255, taken from a 256-entry array.
		/// </summary>
		private IOutlineFontInfo CreateAndInitializeFontInfo(Font font)
		{
			IOutlineFontInfo fontInfo;
			bool success = GLDevice.OutlineFontManager.PrepareFontListsUnicode(font, 0, 0, FontOutlineFormat.Linear, out fontInfo);

			char[] chars = new char[Byte.MaxValue + 1];

			for (int i = 0; i <= Byte.MaxValue; i++)
			{
				chars[i] = Convert.ToChar(i);
			}

			fontInfo.CreateFontOutlineForChars(chars);
			return fontInfo;
		}

		private void ChangeFont()
		{
			FontDialog fontDialog = new FontDialog();

			if (FontInfo != null) fontDialog.Font = FontInfo.Font;

			fontDialog.FontMustExist = true;
			fontDialog.ShowEffects = false;

			// A cancelled dialog leaves the font and the stored settings unchanged.
			if (fontDialog.ShowDialog() != DialogResult.OK) return;

			// Delete the current font
			GLDevice.OutlineFontManager.DeleteFont(((IOutlineFontInfo)Drawing.FontInfo));

			// Family, size and style are stored on the model as the graphical editor font
			// settings.
			DrawingControlModel.GraphicalEditorFontFamilyName = fontDialog.Font.FontFamily.Name;
			DrawingControlModel.GraphicalEditorFontSize = fontDialog.Font.SizeInPoints;
			DrawingControlModel.GraphicalEditorFontStyle = (int)fontDialog.Font.Style;

			var fontInfo = CreateAndInitializeFontInfo(fontDialog.Font);

			Drawing.FontInfo = fontInfo;
		}
	}
}
