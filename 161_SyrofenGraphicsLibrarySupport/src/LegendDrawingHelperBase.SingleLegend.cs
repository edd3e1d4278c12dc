using System.Collections;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// The rest of LegendDrawingHelperBase: a single legend generated from its parts, and the
	/// symbol ids of legends taken over from another device.
	/// </summary>
	public abstract partial class LegendDrawingHelperBase
	{
		/// <summary>
		/// Lays out one legend, generates its drawing and stores it; width and height give the
		/// legend's outer size.
		/// </summary>
		public virtual uint GenerateColorCodingLegendDrawing(string title, string description, DrawingColor[] colors, double[] multipliers,
			string inrangeRelationalSymbol, string aboverangeRelationalSymbol, string[] values, uint colorSymbolDrawingId,
			double colorSymbolWidth, double colorSymbolHeight, double padding, IFontInfo fontInfo, double baseTextMultiplier,
			double textMultiplier, double textHeightMultiplier, [MarshalAs(UnmanagedType.U1)] bool multiplierAsLineWidth,
			DrawingColor colorKey, DrawingColor colorValue, out double width, out double height)
		{
			LegendDefinitionData legendDefinitionData = new LegendDefinitionData(title, description, colors, multipliers,
				inrangeRelationalSymbol, aboverangeRelationalSymbol, values, colorSymbolDrawingId, colorSymbolWidth,
				colorSymbolHeight, padding, fontInfo, baseTextMultiplier, textMultiplier, textHeightMultiplier, multiplierAsLineWidth);
			LegendDrawingData legendDrawingData = CreateLegendDrawingData(legendDefinitionData);

			uint drawingId = GenerateColorCodingLegendDrawing(legendDrawingData, colorKey, colorValue);
			legendDefinitionData.SetDrawingId(drawingId);
			AddLegendDrawingData(drawingId, legendDrawingData);

			width = legendDrawingData.Width;
			height = legendDrawingData.Height;
			return drawingId;
		}

		/// <summary>
		/// A legend laid out on another device names that device's symbol. The symbol is found by
		/// its element type in baseSymbologyManager, and the same element type's symbol of this
		/// helper's SymbologyManager is put in its place; without a match the id stays.
		/// </summary>
		private void UpdateColorSymbolDrawingIds(LegendDrawingData legendDrawingData, ISymbologyManager baseSymbologyManager)
		{
			if (baseSymbologyManager == null || SymbologyManager == null || baseSymbologyManager == SymbologyManager)
			{
				return;
			}

			IDictionary elementSymbolIdToElementTypeIdMap;
			baseSymbologyManager.GetData(out elementSymbolIdToElementTypeIdMap);
			LegendDefinitionData legendDefinitionData = legendDrawingData.LegendDefinitionData;
			uint oldSymbolId = legendDefinitionData.ColorSymbolDrawingId;
			if (elementSymbolIdToElementTypeIdMap == null || !elementSymbolIdToElementTypeIdMap.Contains(oldSymbolId))
			{
				return;
			}

			int elementTypeId = (int)elementSymbolIdToElementTypeIdMap[oldSymbolId];
			if (!SymbologyManager.ElementSymbolExists(elementTypeId))
			{
				return;
			}

			uint newSymbolId = SymbologyManager.GetElementSymbolID(elementTypeId);
			legendDefinitionData.SetColorSymbolDrawingId(newSymbolId);
			LegendDrawingData.ColorSymbolDrawingData[] colorSymbols = legendDrawingData.Body.ColorSymbolDrawingData;
			for (int i = 0; i < colorSymbols.Length; i++)
			{
				colorSymbols[i].ColorSymbolDrawingId = newSymbolId;
			}
		}
	}
}
