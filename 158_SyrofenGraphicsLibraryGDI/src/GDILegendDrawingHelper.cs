/*
 * Draws map legends onto a GDI+ surface through a GraphicsWrapper. It borrows a resource manager
 * for pens and brushes, line details for the stroke width, and the symbology manager held by the
 * base class. The short Draw overload forwards to the wider Draw overload with a transparent color
 * and zeroed extra arguments. The private helpers draw a legend's border, separator, text lines
 * and body rows. Each one pairs PushMatrix with PopMatrix and each resource it creates with its
 * release inside finally blocks, so a failed draw call leaves the transform and the resource
 * manager balanced. Drawing ids come from a counter that only moves forward, past any id already
 * in use.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	//===================================================================================
	// GDILegendDrawingHelper
	//===================================================================================

	internal partial class GDILegendDrawingHelper : LegendDrawingHelperBase
	{
		/// <summary>
		/// Next drawing id to hand out. It starts at 1 because GenerateColorCodingLegendDrawing
		/// treats a stored id of 0 as "not yet assigned".
		/// </summary>
		private uint m_nextId;
		private GraphicsWrapper m_graphicsWrapper;
		private GDIDrawingResourceManager m_drawingResourceManager;
		private GDIColorStateManager m_colorStateManager;
		private GDILineDetails m_lineDetails;

		public GDILegendDrawingHelper(
			GraphicsWrapper graphicsWrapper,
			GDIDrawingResourceManager drawingResourceManager,
			GDIColorStateManager colorStateManager,
			GDILineDetails lineDetails,
			GDISymbologyManager symbologyManager)
			: base(symbologyManager)
		{
			m_nextId = 1;
			m_graphicsWrapper = graphicsWrapper;
			m_drawingResourceManager = drawingResourceManager;
			m_colorStateManager = colorStateManager;
			m_lineDetails = lineDetails;
		}

		public override void Dispose()
		{
			base.Dispose();

			// Only the references are cleared; the objects passed to the constructor are not
			// disposed here.
			m_graphicsWrapper = null;
			m_drawingResourceManager = null;
			m_colorStateManager = null;
			m_lineDetails = null;
		}

		public override void Draw(IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, IntPtr colors,
			IntPtr isActives, IntPtr scales, IntPtr rotations, DrawingColor colorKey, DrawingColor colorValue, double globalScale)
		{
			// A color with all four channels at 0 has alpha 0, which makes it fully transparent.
			// It is passed on with IntPtr.Zero and two zero values for the extra parameters of the
			// wider overload.
			DrawingColor transparentColor = new DrawingColor(0, 0, 0, 0);
			Draw(idToDrawingIdMap, ids, numLegends, coordinates, colors, isActives, scales, rotations, 
				colorKey, colorValue, IntPtr.Zero, transparentColor, 0.0, 0.0, globalScale);
		}

		public override void DeleteDrawing(uint drawingId)
		{
			base.DeleteDrawing(drawingId);
		}

		#region EnData Members

		protected GraphicsWrapper TargetGraphics
		{
			get
			{
				GraphicsWrapper graphicsWrapper = m_graphicsWrapper;
				return graphicsWrapper;
			}
		}

		protected GDIDrawingResourceManager TargetDrawingResourceManager
		{
			get
			{
				GDIDrawingResourceManager drawingResourceManager = m_drawingResourceManager;
				return drawingResourceManager;
			}
		}

		protected GDIColorStateManager TargetColorStateManager
		{
			get
			{
				GDIColorStateManager colorStateManager = m_colorStateManager;
				return colorStateManager;
			}
		}

		protected GDILineDetails TargetLineDetails
		{
			get
			{
				GDILineDetails lineDetails = m_lineDetails;
				return lineDetails;
			}
		}

		protected GDISymbologyManager TargetSymbologyManager
		{
			get
			{
				// The `as` cast yields null when the base class holds a symbology manager of
				// another type.
				GDISymbologyManager symbologyManager = SymbologyManager as GDISymbologyManager;
				return symbologyManager;
			}
		}

		#endregion

		#region Member Functions

		[SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods")]
		protected override uint GenerateColorCodingLegendDrawing(LegendDrawingData legendDrawingData, DrawingColor colorKey, DrawingColor colorValue)
		{
			// A stored id is kept, and a new one is taken only when it is 0. For example, with
			// m_nextId = 5 a stored 0 becomes 5 and the counter moves to 6. A stored 9 stays 9 and
			// AdjustNextIDIfNecessary raises the counter to 10, so a later generated id cannot
			// repeat it.
			uint id = legendDrawingData.LegendDefinitionData.DrawingId;
			if (id == 0)
			{
				id = GetNextID();
			}
			AdjustNextIDIfNecessary(id);
			uint drawingId = id;
			return drawingId;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private uint GetNextID()
		{
			// Post-increment: the current value is returned and the counter moves one ahead.
			uint id = m_nextId;
			m_nextId++;
			uint nextId = id;
			return nextId;
		}

		/// <summary>
		/// Keeps the rule that m_nextId is greater than every id seen so far. Ids below the counter
		/// leave it unchanged.
		/// </summary>
		private void AdjustNextIDIfNecessary(uint currentDrawingId)
		{
			if (currentDrawingId >= m_nextId)
			{
				m_nextId = currentDrawingId + 1;
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
		private void DrawBorder(LegendDrawingData.BorderDrawingData borderDrawingData, Color color)
		{
			if (borderDrawingData != null)
			{
				GeometryPoint ll = borderDrawingData.LowerLeft;
				GeometryPoint ul = borderDrawingData.UpperLeft;
				GeometryPoint lr = borderDrawingData.LowerRight;
				GeometryPoint ur = borderDrawingData.UpperRight;
				// Five points trace ll → ul → ur → lr and back to ll. DrawLines draws an open
				// polyline, so repeating the first point closes the rectangle.
				PointF[] points = new PointF[5];
				points[0] = new PointF((float)ll.X, (float)ll.Y);
				points[1] = new PointF((float)ul.X, (float)ul.Y);
				points[2] = new PointF((float)ur.X, (float)ur.Y);
				points[3] = new PointF((float)lr.X, (float)lr.Y);
				points[4] = points[0];
				Pen pen = TargetDrawingResourceManager.CreatePen(TargetGraphics, color, TargetLineDetails.LineWidth);
				try
				{
					TargetGraphics.DrawLines(pen, points);
				}
				finally
				{
					TargetDrawingResourceManager.ReleasePen(pen);
				}
			}
		}

		private void DrawTextLine(LegendDrawingData.StringDrawingData stringDrawingData, Color color)
		{
			if (stringDrawingData != null)
			{
				IFontInfo fontInfo = stringDrawingData.FontInfo;
				string text = stringDrawingData.Text;
				GeometryPoint location = stringDrawingData.Location;
				GeometryPoint scale = stringDrawingData.Scale;
				// With a point origin, Near/Far alignment places the text's left edge and its
				// bottom at the drawing origin. The transforms below then move that origin to the
				// location.
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Far;
				// The matrix is pushed before the transforms and popped in finally, so the
				// transforms never leak into later drawing even if DrawString throws.
				TargetGraphics.PushMatrix();
				try
				{
					// Prepend order applies the scale in the frame already moved to the location,
					// so the text is scaled about its own anchor point rather than the world
					// origin.
					TargetGraphics.TranslateTransform((float)location.X, (float)location.Y, MatrixOrder.Prepend);
					TargetGraphics.ScaleTransform((float)scale.X, (float)scale.Y, MatrixOrder.Prepend);
					TargetGraphics.FlipYAxis();
					Brush brush = TargetDrawingResourceManager.CreateBrush(color);
					try
					{
						TargetGraphics.DrawString(text, fontInfo.Font, brush, PointF.Empty, stringFormat);
					}
					finally
					{
						TargetDrawingResourceManager.ReleaseBrush(brush);
					}
				}
				finally
				{
					TargetGraphics.PopMatrix();
				}
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
		private void DrawSeperator(GeometryPoint[] points, Color color)
		{
			// Fewer than two points cannot form a line, so the separator is then skipped without
			// error.
			if (points != null && points.Length >= 2)
			{
				PointF[] pointsArray = new PointF[points.Length];
				for (int i = 0; i < points.Length; i++)
				{
					pointsArray[i] = new PointF((float)points[i].X, (float)points[i].Y);
				}
				Pen pen = TargetDrawingResourceManager.CreatePen(TargetGraphics, color, TargetLineDetails.LineWidth);
				try
				{
					TargetGraphics.DrawLines(pen, pointsArray);
				}
				finally
				{
					TargetDrawingResourceManager.ReleasePen(pen);
				}
			}
		}

		private void DrawBody(LegendDrawingData.BodyDrawingData bodyDrawingData, Color color)
		{
			if (bodyDrawingData != null)
			{
				LegendDrawingData.ColorSymbolDrawingData[] colors = bodyDrawingData.ColorSymbolDrawingData;
				LegendDrawingData.StringDrawingData[] relationals = bodyDrawingData.RelationalSymbolDrawingData;
				LegendDrawingData.StringDrawingData[] values = bodyDrawingData.ValueDrawingData;
				// The three arrays are parallel, with one row per index. Unless all are non-null
				// and of the same non-zero length, the whole body is skipped. Each row draws its
				// color symbol, then its relational text, then its value text.
				if (colors != null && relationals != null && values != null && colors.Length > 0 &&
					colors.Length == relationals.Length && relationals.Length == values.Length)
				{
					for (int i = 0; i < values.Length; i++)
					{
						DrawColorSymbol(colors[i]);
						DrawTextLine(relationals[i], color);
						DrawTextLine(values[i], color);
					}
				}
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
		private void DrawColorSymbol(LegendDrawingData.ColorSymbolDrawingData colorSymbolDrawingData)
		{
			IPlayableRecording record = null;
			float lineWidth = 1;
			Brush brush = null;
			Pen pen = null;
			if (colorSymbolDrawingData != null)
			{
				GeometryPoint location = colorSymbolDrawingData.Location;
				DrawingColor color = colorSymbolDrawingData.Color;
				uint colorSymbolDrawingId = colorSymbolDrawingData.ColorSymbolDrawingId;
				double multiplier = colorSymbolDrawingData.Multiplier;
				bool multiplierAsLineWidth = colorSymbolDrawingData.MultiplierAsLineWidth;
				double widthMultiplier = colorSymbolDrawingData.WidthMultiplier;
				// Maps the channels of DrawingColor onto a GDI+ Color, with alpha first.
				Color colorGdi = Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
				lineWidth = TargetLineDetails.LineWidth;
				// An unknown symbol id leaves nothing to play. The method returns before
				// PushMatrix, so no matching PopMatrix is needed.
				record = TargetSymbologyManager.GetPlayableRecordingFromSymbolId(colorSymbolDrawingId);
				if (record == null)
				{
					return;
				}
				TargetGraphics.PushMatrix();
				try
				{
					TargetGraphics.TranslateTransform((float)location.X, (float)location.Y, MatrixOrder.Prepend);
					// The multiplier either thickens the stroke or scales the symbol geometry.
					// With LineWidth 2 and multiplier 3, the first path draws with width 6 and no
					// scaling; the second keeps width 2 and scales the symbol 3×. widthMultiplier
					// scales the symbol in both cases.
					if (multiplierAsLineWidth)
					{
						lineWidth = (float)(lineWidth*(float)multiplier);
					}
					else
					{
						TargetGraphics.ScaleTransform((float)multiplier, (float)multiplier, MatrixOrder.Prepend);
					}
					TargetGraphics.ScaleTransform((float)widthMultiplier, (float)widthMultiplier, MatrixOrder.Prepend);
					// Brush and pen are created in nested try blocks and released in reverse
					// order, so each is returned even when PlayRecording throws.
					brush = TargetDrawingResourceManager.CreateBrush(colorGdi);
					try
					{
						pen = TargetDrawingResourceManager.CreatePen(TargetGraphics, colorGdi, lineWidth);
						try
						{
							record.PlayRecording(TargetGraphics, pen, brush);
						}
						finally
						{
							TargetDrawingResourceManager.ReleasePen(pen);
						}
					}
					finally
					{
						TargetDrawingResourceManager.ReleaseBrush(brush);
					}
				}
				finally
				{
					TargetGraphics.PopMatrix();
				}
			}
		}

		#endregion
	}
}
