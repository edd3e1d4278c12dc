/*
 * Registers the updaters that move a Melrevik-schema data set to the Ixsalio schema. The old data
 * set given to the constructor is held only so it can be passed to the irregular conduit updater.
 * The other updaters receive just the data set type and progress indicator.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	/// <summary>
	/// Builds the Melrevik update chain. Updaters are added in the order they are expected to run.
	/// </summary>
	public class MelrevikToIxsalioSchemaUpdatePathBase : SchemaUpdatePath
	{
		private IDomainDataSet _OldDataSet;

		public MelrevikToIxsalioSchemaUpdatePathBase(SchemaVersion currentVersion, IDomainDataSet oldDataset) :
			base(currentVersion)
		{
			_OldDataSet = oldDataset;
		}

		public override void InitializeSchemaUpdaters()
		{
			AddSchemaUpdater(new MelrevikGutterUpdater(DataSetType, ProgressIndicator));
			AddSchemaUpdater(new MelrevikMissingSupportElementUpdater(DataSetType, ProgressIndicator));
			AddSchemaUpdater(new MelrevikEngineUpdater(DataSetType, ProgressIndicator));
			AddSchemaUpdater(new MelrevikConduitUpdater(DataSetType, ProgressIndicator));
			// Unlike the others, the shared catch basin updater is built with two versions, and it
			// sits between the conduit updaters and the manhole updater in the chain.
			AddSchemaUpdater(new SharedCatchBasinUpdater( new SchemaVersion(0, 0, 0, 0), new SchemaVersion(8, 10, 0, 0), DataSetType, ProgressIndicator));
			AddSchemaUpdater(new StmcAndSwrIrregularConduitUpdater( new SchemaVersion(8, 10, 0, 0), DataSetType, ProgressIndicator, _OldDataSet));
			AddSchemaUpdater(new MelrevikManholeUpdater(DataSetType, ProgressIndicator));
		}
	}
}
