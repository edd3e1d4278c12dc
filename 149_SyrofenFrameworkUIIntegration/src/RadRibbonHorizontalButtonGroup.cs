/*
 * Telerik button group subtype with no added members or behavior.
 */
using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
	public class RadRibbonHorizontalButtonGroup : RadButtonGroup
	{
		public RadRibbonHorizontalButtonGroup()
			: base()
		{
		}
	}
}
