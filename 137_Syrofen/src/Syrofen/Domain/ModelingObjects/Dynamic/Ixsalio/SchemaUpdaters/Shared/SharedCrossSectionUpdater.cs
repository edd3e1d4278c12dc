/*
 * Upgrades a data set's cross section schema in two phases. RunPreUpdate creates a
 * SharedCrossSectionMap, runs its pre-update against the data set, then deletes six
 * physical-alternative cross section field types. RunPostUpdate hands the same map its post-update
 * step. The map lives in a field between the phases, so RunPreUpdate must run on the same instance
 * before RunPostUpdate.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
	public class SharedCrossSectionUpdater : SchemaUpdaterBase
	{
		/// <summary>
		/// Assigned only in RunPreUpdate and read again in RunPostUpdate; it stays null until
		/// RunPreUpdate has run.
		/// </summary>
		SharedCrossSectionMap cxMap;

		#region Constructors ========================================================

		/// <summary>
		/// Constructor.
		/// </summary>
		public SharedCrossSectionUpdater(SchemaVersion version, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
			: base(version, dataSetType, progressIndicator)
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
			// A fresh map on each pre-update, so calling RunPreUpdate twice replaces the earlier
			// map.
			cxMap = new SharedCrossSectionMap(DataSetType, ProgressIndicator);
			cxMap.RunPreUpdate(dataSet);

			// Delete old cross section fields
			DeleteFieldType(AlternativeType.PhysicalAlternative, "CxPhys_SingleNType_CxPhys_ManningsN");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "CxPhys_ManningsNDepthList");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "CxPhys_ManningsNFlowList");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "CxPhys_BankChannelType_CxPhys_LeftMannN");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "CxPhys_BankChannelType_CxPhys_ChanMannsN");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "CxPhys_BankChannelType_CxPhys_RightMannN");
		}

		/// <summary>
		/// Runs post-update operations.
		/// </summary>
		/// <param name="dataSet">Data set to update.</param>
		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			// Precondition: RunPreUpdate has already run on this instance, since it is the only
			// place cxMap is assigned.
			cxMap.RunPostUpdate(dataSet);
		}

		#endregion Interface Implementations
	}
}
