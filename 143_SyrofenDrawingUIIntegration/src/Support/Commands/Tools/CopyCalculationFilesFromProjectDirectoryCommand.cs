/*
 * Declares an internal class with no members and no behavior.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
	internal class CopyCalculationFilesFromProjectDirectoryCommand
	{
	}
}
