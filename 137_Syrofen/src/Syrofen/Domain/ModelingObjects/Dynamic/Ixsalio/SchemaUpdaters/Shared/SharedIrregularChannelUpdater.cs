/*
 * Upgrades irregular channel data within a schema version range given by a minimum and a maximum
 * version. RunPreUpdate creates a SharedChannelIrregularChannelMap, runs its pre-update, then
 * calls DeleteFields to remove the old irregular cross section field types. RunPostUpdate passes
 * the data set to the same map's post-update. The map is kept in a field between the phases, so
 * RunPreUpdate must come first on the same instance.
 */
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
	public class SharedIrregularChannelUpdater : SchemaUpdaterBase
	{
		/// <summary>
		/// Assigned only in RunPreUpdate and used again in RunPostUpdate.
		/// </summary>
		SharedChannelIrregularChannelMap channelMap;

		#region Constructors ========================================================

		/// <summary>
		/// Constructor.
		/// </summary>
		public SharedIrregularChannelUpdater(Syrofen.Domain.DataObjects.SchemaVersion minVersion, Syrofen.Domain.DataObjects.SchemaVersion maxVersion, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
			: base(minVersion, maxVersion, dataSetType, progressIndicator)
		{
		}

		#endregion Constructors

		#region Interface Implementations ===========================================

		/// <summary>
		/// Runs pre-update operations.
		/// </summary>
		/// <param name="dataSet">Data set to update.</param>
		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
			channelMap = new SharedChannelIrregularChannelMap(DataSetType, ProgressIndicator);
      channelMap.RunPreUpdate(dataSet);

			// Runs only after the map's pre-update has been called.
			DeleteFields();
		}

		/// <summary>
		/// Virtual, so a derived updater can change which field types are removed. Here it deletes
		/// six physical-alternative field types.
		/// </summary>
		protected virtual void DeleteFields()
		{
			// Remove old Irreg Xs
			DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelType_LeftBankStation");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelType_RightBankStation");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelType_StationsModifier");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelType_ElevationsModifier");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelCollection");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "IrregularChannelCollectionCount");
		}

		/// <summary>
		/// Runs post-update operations.
		/// </summary>
		/// <param name="dataSet">Data set to update.</param>
		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			// Requires channelMap, which is set only by RunPreUpdate.
			channelMap.RunPostUpdate(dataSet);
		}

		#endregion Interface Implementations
	}
}
