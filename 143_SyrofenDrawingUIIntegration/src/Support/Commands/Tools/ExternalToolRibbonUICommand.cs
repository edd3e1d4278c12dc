using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.UI.Integration;
using Syrofen.Support.Library;
using System.Windows.Input;
using Syrofen.ProjectWiseFacade;
using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// RibbonUICommand class which can execute external tools.
	/// </summary>
	public class ExternalToolRibbonUICommand : RibbonUICommand
	{
		#region Properties

		private ExternalToolElement ExternalTool { get; set; }
		#endregion

		/// <summary>
		/// RibbonUICommand whose label is taken from the external tool
		/// </summary>
		/// <param name="command"></param>
		/// <param name="name"></param>
		/// <param name="labelKey"></param>
		/// <param name="toolTipTitleKey"></param>
		/// <param name="toolTipDescriptionKey"></param>
		/// <param name="graphicResourceKey"></param>
		/// <param name="externalTool"></param>
		public ExternalToolRibbonUICommand(ICommand command, string name, string labelKey, string toolTipTitleKey,
			string toolTipDescriptionKey, string graphicResourceKey, ExternalToolElement externalTool) :
			base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey)
		{
			ExternalTool = externalTool;
		}

		/// <summary>
		/// Get label
		/// </summary>
		/// <param name="labelKey"></param>
		/// <returns></returns>
		protected override string GetLabel(string labelKey)
		{
			// The label key is ignored; the tool's own label is shown.
			return ExternalTool.Label;
		}
	}
}
