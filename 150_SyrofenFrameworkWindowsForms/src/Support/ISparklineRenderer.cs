/*
 * Declares what a flex table needs from a sparkline renderer: drawing a cell's sparkline into
 * given bounds with the max and min colours, the text of a cell's tool tip, and a column's
 * properties dialog. Each call is handed the column definition and the flex table form model.
 */
using System.Drawing;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Support
{
	/// <summary>
	/// Draws a flex table cell's sparkline, gives its tool tip and shows its properties dialog.
	/// </summary>
	public interface ISparklineRenderer
	{
		bool DrawSparkline(Graphics graphics, Rectangle bounds, int rowIndex, SparklineSettings sparklineSettings, bool ifShowOutOfRangeSparkline,
			IDomainElementEditorModel tableModel, ColumnDefinition colDef, FlexTableFormModel flexTableFormModel,
			DrawingColor sparklineMaxColor, DrawingColor sparklineMinColor);

		string HandleSparklineCellToolTip(int colIndex, int rowIndex, ColumnDefinition colDef, IDomainElementEditorModel tableModel, FlexTableFormModel flexTableFormModel);

		void ShowSparklinePropertiesForm(ColumnDefinition acolumnDef, bool isResetRange, int elementTypeID, FlexTableFormModel flexTableFormModel);
	}
}
