/*
 * Parameterless callback whose target hands back a QuickGraphViewerFormModelBase instance.
 */
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Application
{
	public delegate QuickGraphViewerFormModelBase NewQuickGraphViewerFormModelDelegate();
}
