/*
 * Form model that reports whether a selection set id has a query set in the current project's
 * query set element manager.
 */
using System.Windows.Forms;

namespace Syrofen.Framework.Application
{
	public class AddToSelectionSetFormModel : SyrofenFormModel
	{
		public AddToSelectionSetFormModel(string astringName, IApplicationModel aapplicationModel)
			: base(astringName, aapplicationModel) { }

		public bool IsQuerySelectionSet(int aintSelectionSetId)
		{
			Syrofen.Framework.Manager.QuerySetElementManager querySetElementManager = ((DomainProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).QuerySetElementManager;
			// True only when QuerySetFor returns a non-null query set for the id; the cast throws
			// if the current project is not a DomainProjectBase.
			return (querySetElementManager.QuerySetFor(aintSelectionSetId) != null);
		}

	}
}
