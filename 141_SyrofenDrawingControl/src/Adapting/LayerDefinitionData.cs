using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Adapting
{
	/// <summary>
	/// One row of the layer definitions list (LayerDefinitionModelManager): how the elements of a
	/// layer are drawn. Its fields are read and written by name.
	/// </summary>
	public class LayerDefinitionData
	{
		public LayerDefinitionData(int id)
		{
			Id = id;
			Label = string.Empty;
			IsVisible = true;
		}

		public LayerDefinitionData(int id, string label, DrawingSymbol symbol, bool isVisible, SymbolStyle symbolStyle, double symbolWidth, double symbolHeight, int symbolPixelWidth, int symbolPixelHeight)
		{
			Id = id;
			Label = label;
			Symbol = symbol;
			IsVisible = isVisible;
			SymbolStyle = symbolStyle;
			SymbolWidth = symbolWidth;
			SymbolHeight = symbolHeight;
			SymbolPixelWidth = symbolPixelWidth;
			SymbolPixelHeight = symbolPixelHeight;
		}

		public int Id { get; set; }

		public string Label { get; set; }

		public DrawingSymbol Symbol { get; set; }

		public bool IsVisible { get; set; }

		public SymbolStyle SymbolStyle { get; set; }

		public double SymbolWidth { get; set; }

		public double SymbolHeight { get; set; }

		public int SymbolPixelWidth { get; set; }

		public int SymbolPixelHeight { get; set; }
	}
}
