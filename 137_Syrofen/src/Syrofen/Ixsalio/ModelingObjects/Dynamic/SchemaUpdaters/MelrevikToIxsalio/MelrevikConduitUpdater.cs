/*
 * Pre-update builds the conduit map, lets it run and then deletes two physical field types;
 * post-update delegates to the same map instance.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	/// <summary>
	/// Wraps MelrevikConduitMap as an updater targeting schema 8.10.0.0.
	/// </summary>
	public class MelrevikConduitUpdater : SchemaUpdaterBase
	{
		private MelrevikConduitMap _ConduitMap;

		public MelrevikConduitUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base(new SchemaVersion(8, 10, 0, 0), dataSetType, progressIndicator)
		{
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			_ConduitMap.RunPostUpdate(dataSet);
		}

		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
			_ConduitMap = new MelrevikConduitMap(DataSetType, ProgressIndicator);
			_ConduitMap.RunPreUpdate(dataSet);

			// The deletions come after the map's pre-update step, and Physical_IsDivertedLink is
			// one of the fields that the map's alternator names.
			DeleteFieldType(AlternativeType.PhysicalAlternative, "CatalogPipeType_CatalogPipeID");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "Physical_IsDivertedLink");
		}
	}
}
