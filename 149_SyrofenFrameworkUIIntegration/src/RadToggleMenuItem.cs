/*
 * Menu item that, when clicked, makes its own command the owner split button's default, then runs
 * the normal click; DoClick triggers this.
 */
using Telerik.Windows.Controls;


namespace Syrofen.Framework.UI.Integration
{
	public class RadToggleMenuItem : RadMenuItem
	{
		public RadToggleMenuItem(RadRibbonToggleSplitButton ownerButton)
			: base()
		{
			OwnerButton = ownerButton;
		}

		public void DoClick()
		{
			OnClick();
		}

		protected override void OnClick()
		{
			OwnerButton.SetDefaultCommand(Command as IRibbonUICommand);

			base.OnClick();
		}

		private RadRibbonToggleSplitButton OwnerButton { get; set; }
	}
}
