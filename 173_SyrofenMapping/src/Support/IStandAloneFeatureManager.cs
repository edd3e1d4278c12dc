/*
 * Extends the feature manager with a single element pick, a layer options refresh for a project,
 * and selecting a point through a world-location delegate.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	public interface IStandAloneFeatureManager : IFeatureManager, ISelectedElementsProvider
	{
		void DoSingleElementPick(ISinglePick asinglePick);

		void UpdateLayerOptions(IDomainProject domainProject);
		
		void DoSelectPointInDrawing(GetWorldLocationDelegate worldLocationDelegate);
	}
}
