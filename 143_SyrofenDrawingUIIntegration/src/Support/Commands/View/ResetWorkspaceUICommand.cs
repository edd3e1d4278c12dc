/*
 * Ribbon UI command that passes its constructor arguments to RibbonUICommand and overrides
 * AfterComplete to call ResetToDefaults on the ribbon services it was given.
 */
using Syrofen.Framework.UI.Integration;
using System.Windows.Input;
using System.Windows.Threading;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.View
{
	public class ResetWorkspaceUICommand : RibbonUICommand
	{
		private IRibbonServices RibbonServices { get; set; }

		public ResetWorkspaceUICommand(IRibbonServices ribbonServices, ICommand command, string name, string text,
		string toolTipTitle, string toolTipDescription, string graphicResourceName) :
			base(command, name, text, toolTipTitle, toolTipDescription, graphicResourceName)
		{
			// This must be non-null, because AfterComplete dereferences it without a check.
			RibbonServices = ribbonServices;
		}

		protected override void AfterComplete()
		{
			RibbonServices.ResetToDefaults();
		}
	}
}
