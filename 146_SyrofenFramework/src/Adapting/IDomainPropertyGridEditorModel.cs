/*
 * Property grid model that gives its domain project and tests whether a given project is the one
 * it is associated with.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Adapting
{
	public interface IDomainPropertyGridEditorModel : IPropertyGridEditorModel
	{
		IDomainProject GetProject();
		bool IsAssociatedProject ( IProject project );
	}
}
