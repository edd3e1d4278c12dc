/*
 * Runs MelrevikCatchmentMap as a schema updater, creating the map during the pre-update step and
 * reusing that same instance for the post-update step.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	/// <summary>
	/// Wraps MelrevikCatchmentMap as an updater targeting schema 8.10.0.0.
	/// </summary>
	public class MelrevikCatchmentUpdater : SchemaUpdaterBase
	{
		private MelrevikCatchmentMap _CatchmentMap;

		public MelrevikCatchmentUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base(new SchemaVersion(8, 10, 0, 0), dataSetType, progressIndicator)
		{
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			// _CatchmentMap is assigned only in RunPreUpdate, so this throws a
			// NullReferenceException if post-update runs first.
			_CatchmentMap.RunPostUpdate(dataSet);
		}

		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
			_CatchmentMap = new MelrevikCatchmentMap(DataSetType, ProgressIndicator);
			_CatchmentMap.RunPreUpdate(dataSet);
		}

	}
}
