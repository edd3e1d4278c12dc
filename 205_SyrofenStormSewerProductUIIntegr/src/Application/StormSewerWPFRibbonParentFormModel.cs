/*
 * Ties the storm sewer WPF ribbon parent form model to the graphical drawing ribbon base and
 * passes the application model through unchanged.
 */
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.UI.Integration.Application
{
	public class StormSewerWPFRibbonParentFormModel : GraphicalDrawingRibbonParentFormModelBase
	{
		public StormSewerWPFRibbonParentFormModel( IApplicationModel applicationModel )
			: base( applicationModel )
		{
		}
	}
}
