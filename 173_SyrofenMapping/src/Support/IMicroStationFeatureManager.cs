/*
 * Adds multi-view support to the feature manager. Events report a changed active view index, or a
 * view index with its new project association. Both can also be queried directly.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	public interface IMicroStationFeatureManager : IFeatureManager, ISelectedElementsProvider
	{
		// Project Selection Changed
		event GenericTwoParameterEventHandler<int, int> ActiveViewIndexChanged;

		event GenericTwoParameterEventHandler<int, IDomainProject> ProjectAssociationChanged;

		int GetActiveViewIndex();

		IDomainProject GetProjectAssociation(int viewIndex);
	}
}
