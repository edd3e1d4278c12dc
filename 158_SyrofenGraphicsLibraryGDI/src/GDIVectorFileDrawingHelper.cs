/*
 * Draws background CAD and shapefile vector data stored by the base class under drawing ids:
 * points, polygons and text. It unpacks each stored record and passes its native buffers to a
 * GDIPrimitiveDrawing that this class creates from the shared GDI services. A point or polygon id
 * is looked up as both CAD and shapefile data, and each kind found is drawn. Color and line width
 * are shared state on the color state manager and line details, set just before the primitive
 * calls that use them. View settings such as clipping, the device-to-world ratio, element size and
 * view locking go first to the base class and then to the primitive drawer, so both stay in step.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	//===================================================================================
	// GDIVectorFileDrawingHelper
	//===================================================================================

	internal partial class GDIVectorFileDrawingHelper : VectorFileDrawingHelperBase, IDisposable
	{
		/// <summary>
		/// Created and disposed by this class, unlike the other fields, which only reference
		/// objects passed to the constructor.
		/// </summary>
		private GDIPrimitiveDrawing m_primitiveDrawing;
		private GDIColorStateManager m_colorStateManager;
		private GDILineDetails m_lineDetails;
		private GDISymbologyManager m_symbologyManager;

		public GDIVectorFileDrawingHelper(
			GraphicsWrapper graphicsWrapper,
			GDIDrawingResourceManager drawingResourceManager,
			GDIColorStateManager colorStateManager,
			GDIShadeModelManager shadeModelManager,
			GDIPointDetails pointDetails,
			GDILineDetails lineDetails,
			GDISymbologyManager symbologyManager)
		{
			m_primitiveDrawing = new GDIPrimitiveDrawing(graphicsWrapper, drawingResourceManager, colorStateManager, shadeModelManager, pointDetails, lineDetails, symbologyManager);
			m_colorStateManager = colorStateManager;
			m_lineDetails = lineDetails;
            m_symbologyManager = symbologyManager;
		}

		public override void Dispose()
		{
			base.Dispose();

			if (m_primitiveDrawing != null)
			{
				// Disposed through a runtime IDisposable check, and the reference is cleared in
				// either case.
				if (m_primitiveDrawing is IDisposable)
				{
					(m_primitiveDrawing as IDisposable).Dispose();
				}
				m_primitiveDrawing = null;
			}
			m_colorStateManager = null;
			m_lineDetails = null;
            m_symbologyManager = null;
		}

		#region Point Drawing

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override void DrawPoints(uint pointDrawingId, double scaleX, double scaleY)
		{
			// This pointDrawingId could represent a Background CAD Point.
			BackgroundCADPointDrawingData cadPointData = GetCADDrawingData(pointDrawingId) as BackgroundCADPointDrawingData;
			// Textured CAD points are not drawn by this method.
			if (cadPointData != null)
			{
				bool isTextured = cadPointData.IsTextured;
				if (!isTextured)
				{
					IntPtr coordinates = cadPointData.Coordinates;
					IntPtr colors = IntPtr.Zero;
					IntPtr isACI7s = IntPtr.Zero;
					DrawingColor solidColor = new DrawingColor(0, 0, 0, 0);
					// Without a per-point color buffer, one color is set on the shared color
					// state. Otherwise the per-point colors, the ACI7 flags and ACI7Color are
					// handed to the primitive drawer.
					if (cadPointData.Colors == IntPtr.Zero)
					{
						solidColor = cadPointData.Color;
						TargetColorStateManager.SetColor(solidColor);
					}
					else
					{
						colors = cadPointData.Colors;
						isACI7s = cadPointData.IsACI7s;
						solidColor = cadPointData.ACI7Color;
					}
					ISymbologyManager symbologyManager = cadPointData.SymbologyManager;
					uint listOrTextureId = cadPointData.ListOrTextureID;
					// The stored list or texture id is converted through the record's own
					// symbology manager before it is drawn.
					listOrTextureId = ConvertDrawingId(symbologyManager, listOrTextureId);
					double scaleMultiplier = cadPointData.ScaleMultiplier;
					int pointCount = cadPointData.PointCount;
					byte opacity = cadPointData.Opacity;
					// The overload without colors draws with the current color state. The one with
					// colors also takes the opacity, the flags and the solid color.
					if (colors == IntPtr.Zero)
					{
						// The record's multiplier scales the caller's scale; for example, scaleX 2
						// with multiplier 1.5 draws at 3.
						TargetPrimitiveDrawing.DrawElements(listOrTextureId, coordinates, IntPtr.Zero, pointCount,
							IntPtr.Zero, scaleX * scaleMultiplier, scaleY * scaleMultiplier, IntPtr.Zero);
					}
					else
					{
						TargetPrimitiveDrawing.DrawElements(listOrTextureId, coordinates, colors, pointCount,
							scaleX * scaleMultiplier, scaleY * scaleMultiplier, opacity, isACI7s, solidColor);
					}
				}
			}

			// Or this pointDrawingId could represent a Background ShapeFile Point.
			BackgroundShapeFilePointDrawingData shapeFilePointData = GetShapeFileDrawingData(pointDrawingId) as BackgroundShapeFilePointDrawingData;
			// This check does not depend on the CAD check above, so an id found in both stores is
			// drawn twice, once per kind.
			if (shapeFilePointData != null)
			{
				bool isTextured = shapeFilePointData.IsTextured;
				if (!isTextured)
				{
					IntPtr coordinates = shapeFilePointData.Coordinates;
					DrawingColor solidColor = shapeFilePointData.Color;
					TargetColorStateManager.SetColor(solidColor);
					ISymbologyManager symbologyManager = shapeFilePointData.SymbologyManager;
					uint listOrTextureId = shapeFilePointData.ListOrTextureID;
					listOrTextureId = ConvertDrawingId(symbologyManager, listOrTextureId);
					double scaleMultiplier = shapeFilePointData.ScaleMultiplier;
					int pointCount = shapeFilePointData.PointCount;
					TargetPrimitiveDrawing.DrawElements(listOrTextureId, coordinates, IntPtr.Zero, pointCount,
						IntPtr.Zero, scaleX * scaleMultiplier, scaleY * scaleMultiplier, IntPtr.Zero);
				}
			}
		}

		#endregion

		#region	Polygon Drawing

		public override void DrawPolygons(uint polygonDrawingId)
		{
			// Handle Background CAD Polygons.
			BackgroundShapeFilePolygonDrawingData shapeFilePolygonData = null;
			BackgroundCADPolygonDrawingData cadPolygonData = GetCADDrawingData(polygonDrawingId) as BackgroundCADPolygonDrawingData;
			if (cadPolygonData != null)
			{
				IntPtr colors = cadPolygonData.Colors;
				IntPtr lengths = cadPolygonData.Lengths;
				IntPtr coordinates = cadPolygonData.Coordinates;
                // CAD polygons are drawn as polylines with their stored per-polygon colors.
                TargetPrimitiveDrawing.DrawPolylinesBasic(coordinates, lengths, colors, cadPolygonData.PolygonCount, false, false);
			}

			// Handle Background ShapeFile Polygons.
			shapeFilePolygonData = GetShapeFileDrawingData(polygonDrawingId) as BackgroundShapeFilePolygonDrawingData;
			if (shapeFilePolygonData != null)
			{
				// The line width is set before both calls because the fill and outline passes
				// share the same line details.
				TargetLineDetails.LineWidth = shapeFilePolygonData.LineWidth;
				DrawingColor fillColor = shapeFilePolygonData.FillColor;
                TargetColorStateManager.SetColor(fillColor);
				IntPtr fillLengths = shapeFilePolygonData.Lengths;
				IntPtr fillCoordinates = shapeFilePolygonData.Coordinates;
                // The fill pass uses the fill color, then the outline pass redraws the same
                // lengths and coordinates in the line color.
                TargetPrimitiveDrawing.DrawTessellatedPolygons(fillCoordinates, IntPtr.Zero, fillLengths, shapeFilePolygonData.PolygonCount, IntPtr.Zero);

				DrawingColor lineColor = shapeFilePolygonData.LineColor;
				TargetColorStateManager.SetColor(lineColor);
				IntPtr lineLengths = shapeFilePolygonData.Lengths;
				IntPtr lineCoordinates = shapeFilePolygonData.Coordinates;
                TargetPrimitiveDrawing.DrawTessellatedPolygons(lineCoordinates, IntPtr.Zero, lineLengths, shapeFilePolygonData.PolygonCount,
                    IntPtr.Zero, IntPtr.Zero, true, 0, WindingRule.Odd, false, IntPtr.Zero);

				// The width is reset to the fixed value 1.0, not to whatever it was before this
				// method ran.
				TargetLineDetails.LineWidth = 1.0F;
			}
		}

		#endregion

		#region	Text Drawing

		public override void DrawStrings(uint textDrawingId, IFontInfo fontInfo, bool useReorderedCharactersIfAvailable)
		{
			// With no target font, nothing can be measured or drawn.
			if (fontInfo == null)
			{
				return;
			}

			// This textDrawingId could represent a Background CAD Text.
			BackgroundCADTextDrawingData cadTextData = GetCADDrawingData(textDrawingId) as BackgroundCADTextDrawingData;
			if (cadTextData != null)
			{
				IFontInfo srcFontInfo = cadTextData.FontInfo;
				// The ratio between the font stored with the data and the target font keeps glyphs
				// at their stored size.
				GeometryPoint glyphPointSize = GetScaleBetweenFonts(srcFontInfo, fontInfo);
				IntPtr characters = cadTextData.Characters;
				IntPtr coordinates = cadTextData.Coordinates;
				IntPtr rotations = cadTextData.Rotations;
				IntPtr scales = cadTextData.Scales;
				IntPtr colors = cadTextData.Colors;
				IntPtr lengths = cadTextData.Lengths;
				int numberOfStrings = cadTextData.StringCount;
				// Only CAD text data is drawn by this method.
				TargetPrimitiveDrawing.DrawStrings(fontInfo, characters, coordinates, rotations, scales, colors,
					lengths, numberOfStrings, IntPtr.Zero, glyphPointSize.X, glyphPointSize.Y, IntPtr.Zero, IntPtr.Zero);
			}
		}

		#endregion

		#region Misc

		public override void SetElementBaseSize(double width, double height)
		{
			// The base class is updated first, then the primitive drawer.
			base.SetElementBaseSize(width, height);
			this.TargetPrimitiveDrawing.SetElementBaseSize(width, height);
		}

		public override void SetDeviceClippingRegion(Rectangle region)
		{
			base.SetDeviceClippingRegion(region);
			this.TargetPrimitiveDrawing.SetDeviceClippingRegion(region);
		}

		public override void SetDeviceToWorldRatio(double ratioX, double ratioY)
		{
			base.SetDeviceToWorldRatio(ratioX, ratioY);
			this.TargetPrimitiveDrawing.SetDeviceToWorldRatio(ratioX, ratioY);
		}

		public override void EnableClipping()
		{
			base.EnableClipping();
			this.TargetPrimitiveDrawing.EnableClipping();
		}

		public override void DisableClipping()
		{
			base.DisableClipping();
			this.TargetPrimitiveDrawing.DisableClipping();
		}

		public override void LockView()
		{
			base.LockView();
			this.TargetPrimitiveDrawing.LockView();
		}

		public override void UnlockView()
		{
			base.UnlockView();
			this.TargetPrimitiveDrawing.UnlockView();
		}

		#endregion

		#region Enherited Members

		/// <summary>
		/// Exposes the primitive drawer that receives every draw call and view setting from this
		/// class.
		/// </summary>
		private GDIPrimitiveDrawing TargetPrimitiveDrawing
		{
			get
			{
				GDIPrimitiveDrawing primitiveDrawing = m_primitiveDrawing;
				return primitiveDrawing;
			}
		}

		private GDIColorStateManager TargetColorStateManager
		{
			get
			{
				GDIColorStateManager state = m_colorStateManager;
				return state;
			}
		}

		private GDILineDetails TargetLineDetails
		{
			get
			{
				GDILineDetails lineDetails = m_lineDetails;
				return lineDetails;
			}
		}

		private GDISymbologyManager TargetSymbologyManager
		{
			get
			{
				GDISymbologyManager symbologyManager = m_symbologyManager;
				return symbologyManager;
			}
		}

		/// <summary>
		/// A font's size is taken as the height of "M" plus the vertical origin difference between
		/// 'M' and 'q', and the ratio base / target is used for both axes. For example, a base font
		/// of 12 + 3 = 15 with a target font of 8 + 2 = 10 gives 1.5.
		/// </summary>
		private GeometryPoint GetScaleBetweenFonts(IFontInfo baseFontInfo, IFontInfo fontInfo)
		{
			GeometryPoint glyphPointSize;
			// This is a reference comparison, so only the same font object skips measuring; equal
			// but separate font objects are still measured.
			if (baseFontInfo != fontInfo)
			{
				double baseFontWidth = 0.0;
				double baseFontHeight = 0.0;
				baseFontInfo.GlyphMetrics.MeasureString("M", out baseFontWidth, out baseFontHeight);
				double baseFontXOffset = 0.0;
				double baseFontYOffset = 0.0;
				baseFontInfo.GlyphMetrics.GetDifferenceInGlyphOrigin('M', 'q', out baseFontXOffset, out baseFontYOffset);
				double baseFontSize = baseFontHeight + baseFontYOffset;

				double fontWidth = 0.0;
				double fontHeight = 0.0;
				fontInfo.GlyphMetrics.MeasureString("M", out fontWidth, out fontHeight);
				double fontXOffset = 0.0;
				double fontYOffset = 0.0;
				fontInfo.GlyphMetrics.GetDifferenceInGlyphOrigin('M', 'q', out fontXOffset, out fontYOffset);
				double fontSize = fontHeight + fontYOffset;

				double pointSize = baseFontSize/fontSize;
				glyphPointSize = new GeometryPoint(pointSize, pointSize);
			}
			else
			{
				glyphPointSize = new GeometryPoint(1.0f, 1.0f);
			}
			return glyphPointSize;
		}

		#endregion
	}
}
