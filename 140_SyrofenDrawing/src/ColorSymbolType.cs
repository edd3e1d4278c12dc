/*
 * Declares a three-value node, link or polygon symbol kind and the delegate signature that builds
 * a color-coding legend's drawing data from parallel arrays.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	public enum ColorSymbolType : int
	{
		Node,
		Link,
		Polygon,
	}

	public delegate ColorCodingLegendDrawingData GetColorCodingLegendDrawingDataDelegate(
		ILayerDefinition layerDefinition,
		DrawingSymbol symbol,
		string title,
		string description,
		DrawingColor[] colors,
		double[] multipliers,
		string[] values,
		string inrangeOperator,
		string aboverangeOperator,
		bool includeAboveRangeValue,
		IFontInfo fontInfo
		);
}
