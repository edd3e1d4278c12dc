using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// The rest of GDILegendDrawingHelper: drawing the stored legends where the drawing places
	/// them.
	/// </summary>
	internal partial class GDILegendDrawingHelper
	{
		/// <summary>
		/// Legend i is the legend generated under idToDrawingIdMap[ids[i]] (ids are int element
		/// ids), drawn with its centre at coordinates[i] (GeometryPoint), turned by rotations[i]
		/// (double degrees) and scaled by scales[i] (GeometryPoint) times globalScale. Frame and
		/// text take colors[i] (DrawingColor; the current colour without colours), with colorValue
		/// in place of a colour that matches colorKey. Legends whose isActives byte is 0 are not
		/// drawn; a selected one (isSelecteds byte not 0) is first drawn in selectionColor moved by
		/// the selection offset.
		/// </summary>
		public override unsafe void Draw(IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, IntPtr colors,
			IntPtr isActives, IntPtr scales, IntPtr rotations, DrawingColor colorKey, DrawingColor colorValue, IntPtr isSelecteds,
			DrawingColor selectionColor, double selectionOffsetX, double selectionOffsetY, double globalScale)
		{
			if (idToDrawingIdMap == null || ids == IntPtr.Zero || coordinates == IntPtr.Zero)
			{
				return;
			}

			for (int i = 0; i < numLegends; i++)
			{
				int id = ((int*)ids.ToPointer())[i];
				if (!idToDrawingIdMap.Contains(id))
				{
					continue;
				}
				LegendDrawingData legendDrawingData = GetDrawingData(Convert.ToUInt32(idToDrawingIdMap[id]));
				if (legendDrawingData == null)
				{
					continue;
				}
				if (isActives != IntPtr.Zero && ((byte*)isActives.ToPointer())[i] == 0)
				{
					continue;
				}

				GeometryPoint location = ((GeometryPoint*)coordinates.ToPointer())[i];
				GeometryPoint scale = scales == IntPtr.Zero ? new GeometryPoint(1.0, 1.0) : ((GeometryPoint*)scales.ToPointer())[i];
				double rotation = rotations == IntPtr.Zero ? 0.0 : ((double*)rotations.ToPointer())[i];
				DrawingColor color = colors == IntPtr.Zero ? TargetColorStateManager.TargetColor : ((DrawingColor*)colors.ToPointer())[i];
				if (color.Red == colorKey.Red && color.Green == colorKey.Green && color.Blue == colorKey.Blue)
				{
					color = new DrawingColor(colorValue.Red, colorValue.Green, colorValue.Blue, color.Alpha);
				}

				if (isSelecteds != IntPtr.Zero && ((byte*)isSelecteds.ToPointer())[i] != 0)
				{
					DrawLegend(legendDrawingData, location.X + selectionOffsetX, location.Y + selectionOffsetY, rotation,
						scale.X * globalScale, scale.Y * globalScale, ToColor(selectionColor));
				}
				DrawLegend(legendDrawingData, location.X, location.Y, rotation, scale.X * globalScale, scale.Y * globalScale, ToColor(color));
			}
		}

		private void DrawLegend(LegendDrawingData legendDrawingData, double x, double y, double rotation, double scaleX, double scaleY, Color color)
		{
			TargetGraphics.PushMatrix();
			try
			{
				TargetGraphics.TranslateTransform((float)x, (float)y, MatrixOrder.Prepend);
				if (rotation != 0.0)
				{
					TargetGraphics.RotateTransform((float)rotation, MatrixOrder.Prepend);
				}
				TargetGraphics.ScaleTransform((float)scaleX, (float)scaleY, MatrixOrder.Prepend);

				DrawBorder(legendDrawingData.Border, color);
				DrawTextLine(legendDrawingData.Title, color);
				DrawTextLine(legendDrawingData.Description, color);
				DrawSeperator(legendDrawingData.Seperator, color);
				DrawBody(legendDrawingData.Body, color);
			}
			finally
			{
				TargetGraphics.PopMatrix();
			}
		}

		private static Color ToColor(DrawingColor color)
		{
			return Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
		}
	}
}
