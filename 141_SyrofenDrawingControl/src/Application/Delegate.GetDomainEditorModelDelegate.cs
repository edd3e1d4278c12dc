/*
 * Parameterless callback whose target returns an IDomainElementEditorModel when invoked.
 */
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Control.Application
{
	public delegate IDomainElementEditorModel GetDomainEditorModelDelegate();
}
