using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.User;
using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	/// <summary>
	/// Ribbon Command from the Tools menu to copy calculation files to the project directory
	/// </summary>
	public class CopyCalculationFilesToProjectDirectoryCommand : RibbonCommand
	{
		/// <summary>
		/// The ribbon builder argument is accepted but not used; all behaviour comes from the base
		/// command for this command type.
		/// </summary>
		public CopyCalculationFilesToProjectDirectoryCommand(SyrofenParentFormUIModelBase parentFormUIModel, TelerikWPFRibbonBuilder ribbonBuilder)
			: base("ToolsCopyCalculationFilesToProjectDirectory", parentFormUIModel, CommandType.CopyCalculationFilesToProjectDirectory, true)
		{
			
		}
	}
}
