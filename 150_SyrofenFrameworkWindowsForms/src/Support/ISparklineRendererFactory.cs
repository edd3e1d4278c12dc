/*
 * Picks a sparkline renderer for a given column of a flex table form and element type.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public interface ISparklineRendererFactory
	{
		ISparklineRenderer GetRendererFor(FlexTableFormModel flexTableFormModel, int elementTypeID, ColumnDefinition columnDef);
	}
}
