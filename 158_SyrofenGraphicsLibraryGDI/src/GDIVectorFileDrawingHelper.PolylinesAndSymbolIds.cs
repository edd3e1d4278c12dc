using System;
using System.Collections;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// The rest of GDIVectorFileDrawingHelper: background polylines, and symbol ids of point
	/// drawings taken over from another device.
	/// </summary>
	internal partial class GDIVectorFileDrawingHelper
	{
		/// <summary>
		/// CAD polylines are drawn in their per-polyline colours with the line width scaled by
		/// their multiplier; shapefile polylines in their one colour and width. The line width is
		/// put back afterwards.
		/// </summary>
		public override void DrawPolylines(uint polylineDrawingId)
		{
			float lineWidth = TargetLineDetails.LineWidth;

			BackgroundCADPolylineDrawingData cadPolylineData = GetCADDrawingData(polylineDrawingId) as BackgroundCADPolylineDrawingData;
			if (cadPolylineData != null)
			{
				TargetLineDetails.LineWidth = lineWidth * cadPolylineData.LineWidthMultiplier;
				try
				{
					TargetPrimitiveDrawing.DrawPolylinesBasic(cadPolylineData.Coordinates, cadPolylineData.Lengths, cadPolylineData.Colors,
						cadPolylineData.PolylineCount, false, false);
				}
				finally
				{
					TargetLineDetails.LineWidth = lineWidth;
				}
			}

			BackgroundShapeFilePolylineDrawingData shapeFilePolylineData = GetShapeFileDrawingData(polylineDrawingId) as BackgroundShapeFilePolylineDrawingData;
			if (shapeFilePolylineData != null)
			{
				TargetLineDetails.LineWidth = shapeFilePolylineData.LineWidth;
				TargetColorStateManager.SetColor(shapeFilePolylineData.Color);
				try
				{
					TargetPrimitiveDrawing.DrawPolylinesBasic(shapeFilePolylineData.Coordinates, shapeFilePolylineData.Lengths, IntPtr.Zero,
						shapeFilePolylineData.PolylineCount, false, false);
				}
				finally
				{
					TargetLineDetails.LineWidth = lineWidth;
				}
			}
		}

		/// <summary>
		/// A point drawing names the symbol of the symbology manager it was generated with. The
		/// same element type's symbol of this device is used; without a match the id stays.
		/// </summary>
		private uint ConvertDrawingId(ISymbologyManager symbologyManager, uint drawingId)
		{
			if (symbologyManager == null || symbologyManager == TargetSymbologyManager)
			{
				return drawingId;
			}

			IDictionary elementSymbolIdToElementTypeIdMap;
			symbologyManager.GetData(out elementSymbolIdToElementTypeIdMap);
			if (elementSymbolIdToElementTypeIdMap == null || !elementSymbolIdToElementTypeIdMap.Contains(drawingId))
			{
				return drawingId;
			}

			int elementTypeId = (int)elementSymbolIdToElementTypeIdMap[drawingId];
			if (!TargetSymbologyManager.ElementSymbolExists(elementTypeId))
			{
				return drawingId;
			}
			return TargetSymbologyManager.GetElementSymbolID(elementTypeId);
		}
	}
}
