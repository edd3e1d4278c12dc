using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Support;
using Syrofen.Framework.Support;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.OpenGL;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library;
using Syrofen.Support.Library;
using Syrofen.Framework.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Win32Api;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Array = System.Array;

namespace Syrofen.Drawing.Windows.Forms.Components
{
	/// <summary>
	/// OpenGL Drawing control for allowing controling the viewing
	/// and generating of drawings.
	/// </summary>
	public partial class GLDrawingControl : SyrofenUserControl, IGLDrawingControl, IDrawingControl, IPrintPreview, IPrint, IMetafile, IBitmap, Syrofen.Framework.Support.Export.DXFWriter.IDXFExportable
	{
		#region GLDrawingControl Private Methods

		private void ZoomIn(bool refresh)
		{
			AcquireResourceContext();

			// The cached device-to-world ratio no longer holds once the camera changes and must be
			// recomputed.
			ValidDeviceToWorldRatio = false;

			// Each zoom step goes into the history so previous and next zoom can return to it.
			GLDevice.Camera.ZoomIn(0.2);
			AddZoom((ZoomState)GLDevice.Camera.Extents);

			if (refresh)
			{
				Redraw();
			}
		}

		private void ZoomOut(bool refresh)
		{
			AcquireResourceContext();

			ValidDeviceToWorldRatio = false;

			GLDevice.Camera.ZoomOut(0.2);
			AddZoom((ZoomState)GLDevice.Camera.Extents);

			if (refresh)
			{
				Redraw();
			}
		}

		private void ZoomPercent(double percent, bool pushZoomState, bool refresh)
		{
			AcquireResourceContext();

			ValidDeviceToWorldRatio = false;

			if (percent >= 0.0)
			{
				// Values are clamped below 1.0 in each direction, which suggests a full 100% step
				// is not accepted by the camera.
				GLDevice.Camera.ZoomIn((percent >= 1.0) ? 0.999 : percent);
			}
			else
			{
				GLDevice.Camera.ZoomOut(-((percent <= -1.0) ? -0.999 : percent));
			}

			if (pushZoomState)
			{
				PushZoomState();
			}

			if (refresh)
			{
				Redraw();
			}
		}

		//pass pushZoomState = false and refresh = false to pan without repaint or changing the extents.
		private void Pan(double x, double y, bool pushZoomState, bool refresh)
		{
			AcquireResourceContext();

			GLDevice.Camera.Pan(x, y);

			// While a drag-pan is going on, no history entry is added per move. PanOffset is set
			// only for the length of AddZoom so the ViewChanged event carries the offset.
			if (!Panning)
			{
				PanOffset = new GeometryPoint(x, y);

				if (pushZoomState)
				{
					AddZoom((ZoomState)GLDevice.Camera.Extents);
				}

				PanOffset = GeometryPoint.Empty;
			}

			if (refresh)
			{
				Redraw();
			}
		}

		private void WriteFeedbackBuffer()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.AddExtension = false;
			saveFileDialog.CheckFileExists = false;
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.CreatePrompt = true;
			saveFileDialog.Filter = TextManager.Current["hdwfc.GLDrawingControlWriteFeedbackBufferSaveFileDialogFilterWithFileFormats", "(*.*)|*.*"];
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.RestoreDirectory = true;
			saveFileDialog.Title = TextManager.Current["hdwfc.GLDrawingControlWriteFeedbackBufferSaveFileDialgoDumpWithEllipsisTitle"];

			if (saveFileDialog.ShowDialog(this) == DialogResult.Cancel)
			{
				saveFileDialog.Dispose();
				return;
			}
			IFeedback feedback = ((GLDevice)GLDevice).Feedback;
			feedback.SetFeedbackBuffer(1024, FeedbackType.Tri);
			feedback.BeginFeedback();
			int nCount = feedback.EndFeedback();
			int x, y, v_width, v_height;
			GLDevice.Viewport.GetViewport(out x, out y, out v_width, out v_height);
			Bitmap tempImage = new Bitmap(v_width, v_height);
			Graphics gDisplay = System.Drawing.Graphics.FromImage(tempImage);
			IntPtr hdcDisplay = gDisplay.GetHdc();
			feedback.WriteFeedbackBuffer(saveFileDialog.FileName, hdcDisplay, FeedbackType.Tri);
			gDisplay.ReleaseHdc(hdcDisplay);
			feedback.ReleaseFeedbackBuffer();
			gDisplay.Dispose();
			tempImage.Dispose();
			saveFileDialog.Dispose();
		}

		private Metafile CreateMetafile()
		{
			Graphics graphics = this.CreateGraphics();
			Metafile metafile = null;

			try
			{
				IntPtr hdc = graphics.GetHdc();
				try
				{
					metafile = new Metafile(hdc, EmfType.EmfOnly);
				}
				finally
				{
					graphics.ReleaseHdc(hdc);
				}
			}
			finally
			{
				graphics.Dispose();
			}

			//Get feedback of the screen.
			IFeedback feedback = ((GLDevice)GLDevice).Feedback;
			feedback.SetFeedbackBuffer(10000, FeedbackType.Tri);
			feedback.BeginFeedback();

			// The feedback buffer is released in finally on every path, including the early return
			// for an empty capture.
			try 
			{
				Redraw();
				int nSize = feedback.EndFeedback();

				//Determine if any objects were drawn so we can transfer
				//the feedback buffer into a metafile.
				if(nSize <= 0)
				{
					//Clear the metafile, to white.
					using (graphics = System.Drawing.Graphics.FromImage(metafile))
					{
						graphics.FillRectangle(Brushes.White, 0, 0, base.ClientRectangle.Width, base.ClientRectangle.Height);
						feedback.ReleaseFeedbackBuffer();
						return metafile;
					}
				}

				IImageDrawingHelper imageDrawingHelper = ((GLDevice)GLDevice).ImageDrawingHelper;
				imageDrawingHelper.DrawTo(metafile, feedback, FeedbackType.Tri, GLDevice.Viewport);
			}
				//Resource Cleanup
			finally
			{
				feedback.ReleaseFeedbackBuffer();
			}
			
			return metafile;
		}

		private NetworkImage[] CreateMetafilesFromWorld(SizeF sizeInInches, bool scaleToFit, bool keepMetafilesOpen, IProcessInProgressEx processInProgress)
		{
			return CreateMetafiles(GLDevice.Camera.Extents, sizeInInches, scaleToFit, keepMetafilesOpen, processInProgress);
		}

		private NetworkImage[] CreateMetafileFromBoundingRegion( double BottomLeftX, double BottomLeftY, double TopRightX, double TopRightY, IProcessInProgressEx processInProgress,
			params object[] args)
		{
			NetworkImage[] networkImage;
			double left, top, width, height;

			// args must hold a SizeF, a bool and a bool in this order; the casts throw on anything
			// else.
			SizeF sizeInInches = (SizeF)args[0];
			bool scaleToFit = (bool)args[1];
			bool keepMetafilesOpen = (bool)args[2];

			//
			//Put rectange into proper cartesian coordinates.
			//
			GeometryPoint pt1 = GraphicalProject.Drawing.ConvertPhysicalToWorldCoordinate(new GeometryPoint(BottomLeftX, BottomLeftY));
			GeometryPoint pt2 = GraphicalProject.Drawing.ConvertPhysicalToWorldCoordinate(new GeometryPoint(TopRightX, TopRightY));

			height = System.Math.Abs(pt1.Y - pt2.Y);
			width = System.Math.Abs(pt1.X - pt2.X);

			left = pt1.X;
			// top comes from pt2, the top-right corner. The negative height follows this rectangle
			// convention, where Bottom is below Top.
			top = pt2.Y;

			GeometryRectangle geometryRectangleBounds = new GeometryRectangle(left, top, width, -height);

			//Create the metafiles.
			networkImage = CreateMetafiles(geometryRectangleBounds, sizeInInches, scaleToFit, keepMetafilesOpen, processInProgress);

			return networkImage;
		}

		/// <summary>
		/// Creates a rectangle using the specified dimensions.
		/// </summary>
		/// <param name="geometryRectangleBounds">The rectangle specifying the top, left, bottom and right coordinates of the rectangle.</param>
		/// <param name="sizeInInches">The size, in inches, to break the file into.</param>
		/// <param name="scaleToFit">A flag indicating whether to scale the output to fit optimally across the multiple pages indicated by sizeInInches.</param>
		/// <param name="keepMetafilesOpen">A flag indicating whether to keep the metafiles open after they are created.</param>
		/// <param name="processInProgress">The progress bar to use when creating the file.</param>
		/// <returns>The network images for the generated pages, or null if the user declined to create them.</returns>
		private NetworkImage[] CreateMetafiles(GeometryRectangle geometryRectangleBounds, SizeF sizeInInches, bool scaleToFit, bool keepMetafilesOpen, IProcessInProgressEx processInProgress)
		{
			using (Graphics graphics = this.CreateGraphics())
			{
				//
				//Calculate the density of the resulting metafile.
				//
				IntPtr hdc = graphics.GetHdc();
				float deviceResolutionX;
				float deviceResolutionY;

				try
				{
					float millimetersWidth = Gdi32Dll.GetDeviceCaps(hdc, Gdi32Dll.DeviceCapability.HorizontSize);
					float millimetersHeight = Gdi32Dll.GetDeviceCaps(hdc, Gdi32Dll.DeviceCapability.VerticalSize);
					float pixelWidth = Gdi32Dll.GetDeviceCaps(hdc, Gdi32Dll.DeviceCapability.HorizontRes);
					float pixelHeight = Gdi32Dll.GetDeviceCaps(hdc, Gdi32Dll.DeviceCapability.VerticalRes);

					// HorizontSize and VerticalSize are in millimetres, so they are turned into
					// inches to give pixels per inch.
					deviceResolutionX = pixelWidth / (float)Unit.Inches.ConvertFrom(millimetersWidth, Unit.Millimeters);
					deviceResolutionY = pixelHeight / (float)Unit.Inches.ConvertFrom(millimetersHeight, Unit.Millimeters);
				}
				finally
				{
					graphics.ReleaseHdc(hdc);
				}

				// Ratio of true device dots per inch (pixels over physical size) to the dpi GDI+
				// reports; the metafile transform is scaled by it so printed sizes come out true.
				float deviceScaleX = deviceResolutionX / graphics.DpiX;
				float deviceScaleY = deviceResolutionY / graphics.DpiY;

				//
				//Determine how many pages we're creating.
				//
				double renderWidth = Math.Abs(geometryRectangleBounds.Width);
				double renderHeight = Math.Abs(geometryRectangleBounds.Height);
				double drawingScale = Drawing.DrawingScaleInFeet;

				if (scaleToFit)
				{
					double xScale = renderWidth / sizeInInches.Width;
					double yScale = renderHeight / sizeInInches.Height;
					// The larger world-per-inch ratio wins so the whole region fits on the page in
					// both directions. Example: 200 wide by 50 high on a 10 by 8 in page gives
					// max(20, 6.25) = 20.
					drawingScale = Math.Max(xScale, yScale);
				}

				// World units divided by world-units-per-inch gives the printed size in inches at
				// this scale.
				double renderWidthInInches = renderWidth / drawingScale;
				double renderHeightInInches = renderHeight / drawingScale;
				// Ceiling rounds a partial page up to a whole page; the 0.0001 keeps float noise
				// from adding a page. Example: 20.0001 in over 10 in pages gives 3, but 20.00005
				// gives 2.
				int pageCountX = (int)Math.Ceiling((renderWidthInInches / sizeInInches.Width) - 0.0001);
				int pageCountY = (int)Math.Ceiling((renderHeightInInches / sizeInInches.Height) - 0.0001);
				int pageCount = pageCountX * pageCountY;
				// One page covers this much of the world, so each step in pageXIndex or pageYIndex
				// moves the origin by one of these sizes.
				SizeF worldPageSize = new SizeF(sizeInInches.Width * (float)drawingScale, sizeInInches.Height * (float)drawingScale);

				//Confirm page count is okay.
				if (pageCount > SCALED_PRINT_PAGE_TRESHOLD)
				{
					DialogResult result = MessageBoxLibrary.ShowQuestion(this, TextManager.Current["printOverPageLimitMessage", pageCount.ToString("n0", CultureInfo.CurrentCulture), SCALED_PRINT_PAGE_TRESHOLD.ToString("n0", CultureInfo.CurrentCulture)],
						TextManager.Current["printOverPageLimitCaption"], MessageBoxDefaultButton.Button1);

					if (result == DialogResult.No)
					{
						if (processInProgress != null) { processInProgress.CancelProcess(this, EventArgs.Empty); }
						return null;
					}
				}

				// Sizes the list and the progress text; it never exceeds the threshold that the
				// loop will actually produce.
				int suggestedPageCount = (pageCount <= SCALED_PRINT_PAGE_TRESHOLD) ? pageCount : SCALED_PRINT_PAGE_TRESHOLD;

				ArrayList networkImageList = new ArrayList(suggestedPageCount);

				try
				{
					//
					//Determine how much clipping will be needed for the outer pages.
					//
					double cappedPortionX = (pageCountX * worldPageSize.Width) - renderWidth;
					double cappedPortionY = (pageCountY * worldPageSize.Height) - renderHeight;

					//
					//Generate all the metafiles.
					//
					IList networkImageCollection = null;
					IDictionary backgroundMap = GetIdToActiveBackgroundImagesMap(out networkImageCollection);

					try
					{
						int pageIndex = 0;

						// Rows run from the top down and columns from left to right, so pages come
						// out in reading order; callers expect the list in this order.
						for (int pageYIndex = pageCountY - 1; pageYIndex >= 0; pageYIndex--)
						{
							for (int pageXIndex = 0; pageXIndex < pageCountX; pageXIndex++)
							{
								if (processInProgress != null)
								{
									processInProgress.UpdateProcess(TextManager.Current["generatingImageForPageXOfY", (pageIndex + 1).ToString(), suggestedPageCount.ToString()], (int)(100.0f * pageIndex / suggestedPageCount));
									// DoEvents keeps the progress UI alive and lets an abort
									// request be seen at the check below.
									Application.DoEvents();
								}
                                
								// When the user agrees to go past the threshold, only the first
								// SCALED_PRINT_PAGE_TRESHOLD pages are made, but the loop still
								// visits every cell.
								if (pageIndex < SCALED_PRINT_PAGE_TRESHOLD) // Protect against too many pages being generated.
								{
									//
									//Create the metafile.
									// 
									string filename = string.Format("Print{0}.emf", Path.GetRandomFileName());
									string path = Path.Combine(SyrofenContainerControlModel.ApplicationDescription.LocalUserTemporaryDirectory, filename);
									PointF location = PointF.Empty;
									RectangleF frameRect = new RectangleF(location, new SizeF(sizeInInches.Width, sizeInInches.Height));
									Metafile metafile = null;

									IntPtr metafileHdc = graphics.GetHdc();
									try
									{
										metafile = new Metafile(path, metafileHdc, frameRect, MetafileFrameUnit.Inch);
									}
										//Resource Cleanup
									finally
									{
										graphics.ReleaseHdc(metafileHdc);
									}

									if (metafile == null)
									{
										break;
									}

									try
									{
										//Initialize the GLDevice for rendering.
										using (Graphics metafileGraphics = Graphics.FromImage(metafile))
										{
											//Setup graphics and map (-1)'ed values back to their default state.
											Matrix matrix = new Matrix(1.0F, 0.0F, 0.0F, -1.0F, 0.0F, 0.0F);
											metafileGraphics.MultiplyTransform(matrix, MatrixOrder.Prepend);
											metafileGraphics.ScaleTransform(deviceScaleX, deviceScaleY, MatrixOrder.Append);
											metafileGraphics.TranslateTransform(0.0F, -(frameRect.Height * (float)drawingScale), MatrixOrder.Prepend);
											metafileGraphics.TranslateTransform((float)(-(geometryRectangleBounds.Left - (cappedPortionX / 2.0))), (float)(-(geometryRectangleBounds.Bottom - (cappedPortionY / 2.0))), MatrixOrder.Prepend);
											metafileGraphics.TranslateTransform((-pageXIndex * frameRect.Width * (float)drawingScale), (-pageYIndex * frameRect.Height * (float)drawingScale), MatrixOrder.Prepend);
											metafileGraphics.PageUnit = GraphicsUnit.Inch;
											// With inch units, one world unit prints as
											// 1/drawingScale inch, which matches the page count
											// worked out above.
											metafileGraphics.PageScale = 1.0f / (float)drawingScale;
											float currentRenderX = (float)(geometryRectangleBounds.Left - (cappedPortionX / 2.0)) + (pageXIndex * frameRect.Width * (float)drawingScale);
											float currentRenderY = (float)(geometryRectangleBounds.Bottom - (cappedPortionY / 2.0)) + (pageYIndex * frameRect.Height * (float)drawingScale);
											float currentRenderWidth = frameRect.Width * (float)drawingScale;
											float currentRenderHeight = frameRect.Height * (float)drawingScale;

											//Generate borders.
											if (suggestedPageCount > 1)
											{
												float pixelWidth = GetPenWidth(metafileGraphics, CUT_LINE_PEN_WIDTH_IN_INCHES, 1.0f) * 1.0f;
												Pen cutLinePen = new Pen(Color.Black, pixelWidth);
												DrawCutLines(metafileGraphics, currentRenderX, currentRenderX + currentRenderWidth - 1, currentRenderY, currentRenderY + currentRenderHeight - 1, CUT_LINE_LENGTH_IN_INCHES * (float)drawingScale, cutLinePen);
												cutLinePen.Dispose();
											}

											// The bottom row starts below the region because of
											// the centring offset, so the clip is raised to the
											// region bottom.
											if (pageYIndex == 0)
											{
												float amountToChop = (float)(geometryRectangleBounds.Bottom - currentRenderY);
												currentRenderY = (float)geometryRectangleBounds.Bottom;
												currentRenderHeight -= amountToChop;
											}

											// Outer pages are clipped at the region right and top
											// edges so nothing outside the requested bounds
											// prints.
											float amountPastRight = currentRenderX + currentRenderWidth - (float)geometryRectangleBounds.Right;
											float amountPastTop = currentRenderY + currentRenderHeight - (float)geometryRectangleBounds.Top;
											if (amountPastRight > 0.0f) { currentRenderWidth -= amountPastRight; }
											if (amountPastTop > 0.0f) { currentRenderHeight -= amountPastTop; }
											RectangleF pageWorldBounds = new RectangleF(currentRenderX, currentRenderY, currentRenderWidth, currentRenderHeight);
											metafileGraphics.SetClip(pageWorldBounds);

											//Initialize the device.
											GDIDevice device = new GDIDevice();
											try
											{
												// A false result ends page generation but keeps the
												// pages already made; this page's metafile is
												// disposed here.
												if (!device.InitializeDevice(metafileGraphics, frameRect))
												{
													//a.K.A. access is denied or printer doesn't have the correct format.
													metafile.Dispose();
													break;
												}

												device.BaseScale = new Syrofen.Support.Support.GeometryPoint(deviceScaleX, deviceScaleY);

												InitializeSymbols(device);

												IFontInfo fontInfo;
												device.FontManager.CreateFontInfo(FontInfo.Font, out fontInfo);

												try
												{
													LegendDrawingData[] legendDataItems = GLDevice.LegendDrawingHelper.GetDrawingDataForAllLegends();
													double textScaleMultiplier = GetTextScaleMultiplier(true, fontInfo);
													double gisTextScaleMultiplier = GetTextScaleMultiplier(false, fontInfo);

													// The GIS multiplier is not divided; only the
													// drawing-scale text is divided by
													// TextHeightMultiplier before it goes to the legend
													// helper.
													textScaleMultiplier /= Drawing.TextHeightMultiplier;

													device.LegendDrawingHelper.GenerateColorCodingLegendDrawings(legendDataItems, GLDevice.SymbologyManager, fontInfo, textScaleMultiplier, gisTextScaleMultiplier,
																												 Drawing.TextHeightMultiplier, new Syrofen.Support.Support.DrawingColor(255, 255, 255, 255), new Syrofen.Support.Support.DrawingColor(0, 0, 0, 255));
													CopyVectorBackgroundsFromDeviceToDevice(GLDevice, device);
													LoadVirtualMapsDrawingHelper(device.TiledRasterFileDrawingHelper, currentRenderX, currentRenderY, currentRenderWidth, currentRenderHeight);
													LoadRasterFileDrawingHelper(device.TiledRasterFileDrawingHelper, backgroundMap, currentRenderX, currentRenderY, currentRenderWidth, currentRenderHeight);

													try
													{
														// Printing uses a white background and black in
														// place of white foreground; both colours are
														// restored afterwards even if rendering throws.
														Syrofen.Support.Support.DrawingColor backup = WindowBackColor;
														Syrofen.Support.Support.DrawingColor foreBackup = WindowForeColor;

														try
														{
															WindowBackColor = ColorLibrary.ToDrawingColor(Color.White);
															// White foreground on the forced white background
															// would not show, so it becomes black.
															if (foreBackup == ColorLibrary.ToDrawingColor(Color.White)) {WindowForeColor = ColorLibrary.ToDrawingColor(Color.Black);}

															bool blockSelectionDrawing = BlockSelectionDrawing;
															bool blockClear = BlockClear;

															try
															{
																// Selection highlights and the background clear are
																// left out of the page; the old flags come back in
																// finally.
																BlockSelectionDrawing = true;
																BlockClear = true;

																RedrawCore(false, device, fontInfo);
															}
																//Resource Cleanup
															finally
															{
																BlockSelectionDrawing = blockSelectionDrawing;
																BlockClear = blockClear;
															}
														}
															//Resource Cleanup
														finally
														{
															WindowBackColor = backup;
															WindowForeColor = foreBackup;
														}
													}
														//Resource Cleanup
													finally
													{
														UnloadRasterFileDrawingHelper(device.TiledRasterFileDrawingHelper);
													}
												}
													//Resource Cleanup
												finally
												{
													device.FontManager.DeleteFontInfo(fontInfo);
												}
											}
												//Resource Cleanup
											finally
											{
												device.ReleaseDevice(false);
												device.Dispose();
											}
										}

										// When closed, the image is null and only the file path is
										// useful; NetworkImage is still added so page order stays
										// intact.
										if (!keepMetafilesOpen) { metafile.Dispose(); metafile = null; }
										//Pages and network images always have to be in the same order.
										networkImageList.Add(new NetworkImage(metafile, path, true));
										pageIndex++;
									}
									catch (Exception)
									{
										if (metafile != null)
											metafile.Dispose();
										throw;
									}
								}

								if (processInProgress != null)
								{
									Application.DoEvents();
									if (processInProgress.IsAborted)
									{
										break;
									}
								}
							}

							if (processInProgress != null && processInProgress.IsAborted)
							{
								break;
							}
						}
					}
					finally
					{
						// Bitmaps loaded with the background map are unloaded whether the loop
						// ends, breaks or throws.
						UnloadBitmaps(networkImageCollection);
					}
				}
				catch (Exception)
				{
					foreach (NetworkImage img in networkImageList)
					{
						if (img.Image != null)
							img.Image.Dispose();
					}
					networkImageList.Clear();
					throw;
				}

				return networkImageList.ToArray(typeof(NetworkImage)) as NetworkImage[];
			}
		}

		/// <summary>
		/// Copy all the vector backgrounds from one device to the other.
		/// </summary>
		/// <param name="sourceDevice">The source (containing background that will be copied)</param>
		/// <param name="destDevice">The destination device (backgrounds will be copied here)</param>
		private void CopyVectorBackgroundsFromDeviceToDevice(IDevice sourceDevice, IDevice destDevice)
		{
			IDictionary dictionary = sourceDevice.VectorFileDrawingHelper.GetAllCADPointDrawingData();
			destDevice.VectorFileDrawingHelper.GeneratePointCADDrawingsFromData(dictionary);
			dictionary = sourceDevice.VectorFileDrawingHelper.GetAllCADPolylineDrawingData();
			destDevice.VectorFileDrawingHelper.GeneratePolylineCADDrawingsFromData(dictionary);
			dictionary = sourceDevice.VectorFileDrawingHelper.GetAllCADPolygonDrawingData();
			destDevice.VectorFileDrawingHelper.GeneratePolygonCADDrawingsFromData(dictionary);
			dictionary = sourceDevice.VectorFileDrawingHelper.GetAllCADTextDrawingData();
			destDevice.VectorFileDrawingHelper.GenerateTextCADDrawingsFromData(dictionary);
			dictionary = sourceDevice.VectorFileDrawingHelper.GetAllShapeFilePointDrawingData();
			destDevice.VectorFileDrawingHelper.GeneratePointShapeFileDrawingsFromData(dictionary);
			dictionary = sourceDevice.VectorFileDrawingHelper.GetAllShapeFilePolylineDrawingData();
			destDevice.VectorFileDrawingHelper.GeneratePolylineShapeFileDrawingsFromData(dictionary);
			dictionary = sourceDevice.VectorFileDrawingHelper.GetAllShapeFilePolygonDrawingData();
			destDevice.VectorFileDrawingHelper.GeneratePolygonShapeFileDrawingsFromData(dictionary);
		}

		private Bitmap CreateBitmap()
		{
			// Selection is hidden during capture; AllowRefresh is off so no repaint overwrites the
			// framebuffer before it is read.
			BlockSelectionDrawing = true;

			Redraw();
			Drawing.AllowRefresh = false;

			Bitmap bitmap = CopyBitmapFromFramebuffer(Width, Height);

			Drawing.AllowRefresh = true;
			BlockSelectionDrawing = false;
			Redraw();

			return bitmap;
		}

		private Bitmap CreateBitmap(Size sizeInPixels)
		{
			//Exit if liike the -infamous- Architure casading series of methids
			//were called BEFORE a Drawing is created.
			if (Drawing == null)
				return null;

			BlockSelectionDrawing = true;
			Drawing.AllowRefresh = false;
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "CreateBitmap(Size)", String.Format("sizeWidth = {0}, sizeHeight = {1}", sizeInPixels.Width, sizeInPixels.Height));
			Bitmap bitmap = null;

			//Fit the extents to the size requested.
			FitView(sizeInPixels);
			//Make sure it doesn't exceed the screen size or we won't be able
			//to capture above the screen size.
			Size newSize = new Size((sizeInPixels.Width > ClientRectangle.Width) ? ClientRectangle.Width : sizeInPixels.Width,
									(sizeInPixels.Height > ClientRectangle.Height) ? ClientRectangle.Height : sizeInPixels.Height);

			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "CreateBitmap(Size)", String.Format("newSizeWidth = {0}, newSizeHeight = {1}", newSize.Width, newSize.Height));

			DrawingColor exportWindowBackColor = WindowBackColor;
			DrawingColor exportWindowForeColor = WindowForeColor;

			//hardcode back to white
			WindowBackColor = ColorLibrary.ToDrawingColor(Color.White);

			if (exportWindowForeColor == ColorLibrary.ToDrawingColor(Color.White))
				WindowForeColor = ColorLibrary.ToDrawingColor(Color.Black);

			// Refresh is turned on only for this one redraw in export colours, then off again so
			// the read below sees that frame.
			Drawing.AllowRefresh = true;
			Redraw();
			Drawing.AllowRefresh = false;

			WindowBackColor = exportWindowBackColor;
			WindowForeColor = exportWindowForeColor;

			int RectWidth = newSize.Width;
			int RectHeight = newSize.Height;

			bitmap = CopyBitmapFromFramebuffer(RectWidth, RectHeight);

			BlockSelectionDrawing = false;

			//Set the view back to how it was before we fit it to a new size
			//(in case someone "downsized" a bit to big on the bitmap).
			RestoreViewFromLastFit();
			Drawing.AllowRefresh = true;
			Redraw();
			return bitmap;
		}

		private Bitmap CopyBitmapFromFramebuffer(int width, int height)
		{
			Bitmap bitmap = null;
			//Get the bits and place them into a new bitmap.
			//24 was reccommended by the Open GL Programming Guide on p143 for glReadPixel.
			IntPtr pixels = ((GLDevice)GLDevice).FramebufferManager.ReadPixels(0, 0, width, height, ReadPixelsFormat.Rgb, ReadPixelsType.UnsignedByte);

			if (pixels != IntPtr.Zero)
			{
				// OpenGL rows start at the bottom and are RGB; a GDI+ 24bpp bitmap is top-down
				// BGR, hence the flip and the swap of components 0 and 2.
				RasterFileLibrary.FlipPixelDataY(width, height, 24, ref pixels);
				RasterFileLibrary.SwapComponents(0, 2, width, height, 24, ref pixels);
				bitmap = RasterFileLibrary.CreateBitmapFromRawData(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb,
																   24, pixels);
			}

			return bitmap;
		}

		/// <summary>
		/// Add extents to the zoom state buffer.
		/// </summary>
		/// <param name="zoomState">The extents to add.</param>
		private void AddZoom(ZoomState zoomState)
		{
			// While blocked, no history entry is added and no ViewChanged is raised.
			if (BlockAddZoom) { return; }

			//convert to Physical coordinate system
			GeometryPoint leftBottom = new GeometryPoint(zoomState.LeftExtent, zoomState.BottomExtent);
			GeometryPoint rightTop = new GeometryPoint(zoomState.RightExtent, zoomState.TopExtent);
			leftBottom = Drawing.ConvertWorldToPhysicalCoordinate(leftBottom);
			rightTop = Drawing.ConvertWorldToPhysicalCoordinate(rightTop);
			zoomState.LeftExtent = leftBottom.X;
			zoomState.RightExtent = rightTop.X;
			zoomState.BottomExtent = leftBottom.Y;
			zoomState.TopExtent = rightTop.Y;

			if (CurrentZoomIndex == (ZoomList.Count - 1))
			{
				ZoomList.Add(zoomState);
				CurrentZoomIndex++;
			}
			else
			{
				CurrentZoomIndex++;
				ZoomList.RemoveRange(CurrentZoomIndex, ZoomList.Count - CurrentZoomIndex);
				ZoomList.Add(zoomState);
			}

			if (CurrentZoomIndex == 0) { CanZoomPreviousInternal = false; }
			else { CanZoomPreviousInternal = true; }

			CanZoomNextInternal = false;

			if (PanOffset.IsEmpty) { OnViewChanged(new ViewChangedEventArgs(0, 0)); }
			else { OnViewChanged(new ViewChangedEventArgs(PanOffset.X, PanOffset.Y)); }
		}

		/// <summary>
		/// Method to calculate the device to world ration.
		/// </summary>
		private void CalculateDeviceToWorldRatio()
		{
			//convert the device (0,0) to world
			GeometryPoint zero = DeviceToWorld(GeometryPoint.Empty);
			//convert the device (1,1) to world
			GeometryPoint one = DeviceToWorld(new GeometryPoint(1, 1));

			//use Device(1,1) as a reference point and find the dx and dy
			//it's dependant on the angle of the camera.
			one -= zero;
			one.X = Math.Abs(one.X);
			one.Y = Math.Abs(one.Y);
			//convert the dx and dy to ratio
			GeometryPoint ratioDeviceToWorld = new GeometryPoint(1 / one.X, 1 / one.Y);

			//take into account the world advanced scaling factors
			// (the GDI device has no advanced world transform: no scaling factors)
			double scaleX = 1, scaleY = 1, scaleZ;
			if (GLDevice.AdvancedWorldTransform != null)
				GLDevice.AdvancedWorldTransform.GetScale(out scaleX, out scaleY, out scaleZ);
			ratioDeviceToWorld.X *= scaleX;
			ratioDeviceToWorld.Y *= scaleY;

			//set DeviceToWorldRatio
			DeviceToWorldRatio = ratioDeviceToWorld;

			//set flag
			if (MathLibrary.IsFinite(ratioDeviceToWorld.X) && MathLibrary.IsFinite(ratioDeviceToWorld.Y))
			{
				ValidDeviceToWorldRatio = true;
			}
			else
			{
				ValidDeviceToWorldRatio = false;
			}
		}

		/// <summary>
		/// Compare two different rectangles and find the best top, left,
		/// bottom, right that bounds the two rectangles.
		/// </summary>
		/// <param name="rect1">Geometry Rectangle 1.</param>
		/// <param name="rect2">Geometry Rectangle 2.</param>
		/// <returns>Returns the best shared rectangle between the two.</returns>
		private GeometryRectangle GetBoundingRectangle(GeometryRectangle rect1, GeometryRectangle rect2)
		{
			GeometryRectangle boundedRect = GeometryRectangle.FromLTRB(Math.Min(rect1.Left, rect2.Left),
																	   Math.Max(rect1.Top, rect2.Top),
																	   Math.Max(rect1.Right, rect2.Right),
																	   Math.Min(rect1.Bottom, rect2.Bottom)
				);

			return boundedRect;
		}

		/// <summary>
		/// There is a difference between Syrofen (pseudo-)cartesian system and the Divil cartesian system in that height units measure downwards
		/// instead of upwards.  RealWorksObjects are already unioned,  and therefore need to flip their Y dimension to be correct.
		/// </summary>
		private void FixBackgroundBoundingRectangle(ref GeometryRectangle rect)
		{
			// Makes the height zero or negative; a negative height is left alone, so calling this
			// twice changes nothing.
			if (rect.Height > 0)
				rect.Height = -rect.Height;
		}

		/// <summary>
		/// Returns the text size multiplier for text in the OpenGL window.
		/// For drawings, we need to increase the text size by a factor of 1.5 when the drawing scale
		/// increases by 1.0.  We need to account for this "increase rate" since the user-specified
		/// text size indicates the text height when drawing scale is 1.0.
		/// The other multiplier comes from conversion of coordinate scaling.
		/// For GIS symbols, the text size is not effected by the drawing scale, so we need to calculate
		/// the text size based on the DefaultDrawingScale property.
		/// </summary>
		private double GetTextScaleMultiplier(bool isGISStyle, IFontInfo fontInfo)
		{
			//Do a sanity check... This will happen if someone tries to draw
			//on the drawing before it has been created.
			if (Drawing == null)
				return 1.0;
			//From comment above... 1.5 times the diameter when the text scale doubles.
			const double INCREASE_RATE = 1.5;

			//Previously 0.1...  changed to a smaller natural formatting.
			const double BASE_MULTIPLIER = 0.08;
			// Example: 0.08 * multiplier 1 * 1.5 = 0.12 world feet per foot of drawing scale,
			// before dividing by the glyph height.
			double baseMultiplier = BASE_MULTIPLIER * Drawing.TextHeightMultiplier * INCREASE_RATE;

			//Conversion to world coordinate
			if (!isGISStyle)
				baseMultiplier *= Drawing.DrawingScaleInFeet;
			else
				baseMultiplier *= Drawing.DefaultDrawingScaleInFeet;
			//adjust the fontInfo delta since the height of M differs from q
			double width100 = 0;
			double height100 = 0;
			fontInfo.GlyphMetrics.MeasureString("M", out width100, out height100);
			double deltaX = 0;
			double deltaY = 0;
			// The glyph height of "M" plus the origin shift from M to q covers descenders, so the
			// divisor is the full line height.
			fontInfo.GlyphMetrics.GetDifferenceInGlyphOrigin('M', 'q', out deltaX, out deltaY);
			double height100Adjusted = height100 + deltaY;
			double textScaleMultiplier = baseMultiplier / height100Adjusted;

			return textScaleMultiplier;
		}

		private double GetSymbolSizeMultiplier(ILayerDefinition layerDefinition)
		{
			return GetSymbolSizeMultiplier(layerDefinition, true);
		}

		private double GetSymbolSizeMultiplier(ILayerDefinition layerDefinition, bool includeDrawingScale)
		{
			//Do a sanity check... This will happen if someone tries to draw
			//on the drawing before it has been created.
			if (Drawing == null)
				return 1.0;

			double symbolSizeMultiplier;
			if (includeDrawingScale)
			{
				// 0.025 turns the user multiplier into drawing inches; non-GIS symbols then grow
				// with the drawing scale and GIS ones use the default scale. Without the drawing
				// scale no 0.025 factor is applied.
				symbolSizeMultiplier = Drawing.SymbolSizeMultiplier * layerDefinition.SymbolSizeMultiplier * 0.025;
				//Conversion to world coordinate

				if (layerDefinition.SymbolStyle != SymbolStyle.GISStyle)
					symbolSizeMultiplier *= Drawing.DrawingScaleInFeet;
				else
					symbolSizeMultiplier *= Drawing.DefaultDrawingScaleInFeet;
			}
			else
				symbolSizeMultiplier = Drawing.SymbolSizeMultiplier * layerDefinition.SymbolSizeMultiplier;

			return symbolSizeMultiplier;
		}

		/// <summary>
		/// Extract cached maximum character width and maximum character height 
		/// values.
		/// </summary>
		/// <remarks>
		/// Values will be computed and cached if necessary.
		/// </remarks>
		/// <param name="fontInfo">IFontInfo interface instance.</param>
		/// <param name="width">Maximum character width.</param>
		/// <param name="height">Maximum character height.</param>
		private void GetMaxCharacterWidthAndHeight(IFontInfo fontInfo, out double width, out double height)
		{
			width = 0;
			height = 0;

			if (fontInfo == null)
				return;
			// The cache is filled once from the first non-null font and kept afterwards, even if
			// another font is passed later.
			if (m_maxCharWidth == 0 || m_maxCharHeight == 0)
				fontInfo.GlyphMetrics.GetMaxCharacterWidthAndHeight(out m_maxCharWidth, out m_maxCharHeight);

			width = m_maxCharWidth;
			height = m_maxCharHeight;
		}

		#endregion

		#region Helper Methods

		ICoordinateTransformer NewCoordinateTransformer()
		{
			ICoordinateTransformer coordinateTransformer = new CoordinateTransformer();
			coordinateTransformer.WorldToDevice = WorldToDevice;
			coordinateTransformer.DeviceToWorld = DeviceToWorld;
			coordinateTransformer.WorldToDeviceDistance = WorldToDeviceDistance;
			coordinateTransformer.DeviceToWorldDistance = DeviceToWorldDistance;
			return coordinateTransformer;
		}


		private GetBitmapCallback NewGetBitmapCallback()
		{
			return CreateBitmap;
		}

		private GetMetafilesCallback NewGetMetafilesCallback()
		{
			return CreateMetafilesFromWorld;
		}

		private GetMetafileFromBoundsCallback NewGetMetafileFromBoundsCallback()
		{
			return CreateMetafileFromBoundingRegion;
		}

		GetColorCodingLegendDrawingDataDelegate NewGetNewColorCodingLegendDrawingData()
		{
			return GetNewColorCodingLegendDrawingData;
		}

		UpdateDrawingOptionsCallback NewUpdateDrawingOptionsCallback()
		{
			return UpdateDrawingOptions;
		}

		GetCurrentViewWindowCallback NewGetCurrentViewWindowCallback()
		{
			return GetCurrentViewWindow;
		}

		SetCurrentViewWindowCallback NewSetCurrentViewWindowCallback()
		{
			return SetCurrentViewWindow;
		}

		#endregion
	}
}
