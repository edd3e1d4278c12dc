/*
 * Telerik collapsible panel subtype with no added members or behavior.
 */
using Telerik.Windows.Controls;


namespace Syrofen.Framework.UI.Integration
{
	public class RadRibbonButtonGroup : RadCollapsiblePanel
	{
		public RadRibbonButtonGroup()
			: base()
		{
		}
	}
}
