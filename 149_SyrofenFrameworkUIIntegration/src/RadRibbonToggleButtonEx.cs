/*
 * Ribbon toggle button that raises an internal click event on every click. When its command is a
 * toggle command with at least one other button in its group, it runs that command and skips the
 * base click. Buttons without a command, or with one that fails either check, keep the standard
 * click behavior.
 */
using System.Windows;

using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
	public class RadRibbonToggleButtonEx : RadRibbonToggleButton, IRibbonLinkedUIElement
	{
		internal event RoutedEventHandler InternalClick;

		public RadRibbonToggleButtonEx()
			: base()
		{
		}

		public IRibbonUICommand LinkedRibbonUICommand
		{
			get { return Command as IRibbonUICommand; }
		}

		protected override void OnClick()
		{
			if (InternalClick != null)
			{
				InternalClick(this, new RoutedEventArgs());
			}

			if (GetShouldPreventClick())
			{
				Command.Execute(null);
				return;
			}

			base.OnClick();
		}

		private bool GetShouldPreventClick()
		{
			if (GetThisButtonIsInAFunctionalToggleGroup())
			{
				return true;
			}

			return false;
		}

		private bool GetThisButtonIsInAFunctionalToggleGroup()
		{
			if (LinkedRibbonUICommand == null)
			{
				return false;
			}

			if (!(LinkedRibbonUICommand is ToggleButtonRibbonUICommand))
			{
				return false;
			}

			if (!((ToggleButtonRibbonUICommand)LinkedRibbonUICommand).GetIsAtLeastOneOtherToggleButtonInToggleButtonGroup())
			{
				return false;
			}

			return true;
		}
	}
}
