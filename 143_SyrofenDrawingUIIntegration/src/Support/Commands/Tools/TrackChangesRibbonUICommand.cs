using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using System.Windows.Input;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Track Changes Check Menu Ribbon UI Command
	/// </summary>
	public class TrackChangesRibbonUICommand : CheckedMenuRibbonUICommand
	{
		#region Constructors

		/// <summary>
		/// Track Changes Check Menu Ribbon UI Command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="name"></param>
		/// <param name="labelKey"></param>
		/// <param name="toolTipTitleKey"></param>
		/// <param name="toolTipDescriptionKey"></param>
		/// <param name="graphicResourceKey"></param>
		/// <param name="applicationModel"></param>
		public TrackChangesRibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey,
			string toolTipDescriptionKey, string graphicResourceKey, IApplicationModel applicationModel) : 
			base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey)
		{
			// This handler is never removed, so the application model holds this command for as
			// long as the model lives.
			applicationModel.ApplicationEventChannel.ApplicationChanged += ApplicationEventChannel_ApplicationChanged;
		}
		#endregion

		#region Event Handlers

		private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea)
		{
			// Only lock change notifications matter here.
			if (aaea.ChangeType != ApplicationChangeType.TrackChangesLocked)
			{
				return;
			}
			// Lock notifications without data are ignored; otherwise the data must be a bool or
			// the cast throws.
			if (aaea.Data == null)
			{
				return;
			}
			SetIsChecked((bool)aaea.Data);
		}
		#endregion
	}
}
