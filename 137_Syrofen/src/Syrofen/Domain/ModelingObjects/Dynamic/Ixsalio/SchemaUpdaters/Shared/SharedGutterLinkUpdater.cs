/*
 * Upgrades gutter link data in two phases around the base class's update. RunPreUpdate creates a
 * SharedGutterLinkMap, runs its pre-update, then removes five physical-alternative gutter field
 * types. RunPostUpdate sets the gutter link gutter type field to 0 and then runs the map's
 * post-update. The map is held in a field between the two calls, so they must run in that order on
 * the same instance.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
	public class SharedGutterLinkUpdater : SchemaUpdaterBase
	{
		/// <summary>
		/// Created in RunPreUpdate and reused in RunPostUpdate; null until RunPreUpdate has run.
		/// </summary>
		SharedGutterLinkMap _GutterLinkMap;

		#region Constructors ========================================================

		/// <summary>
		/// Constructor.
		/// </summary>
		public SharedGutterLinkUpdater(SchemaVersion maxVersion, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
			: base(maxVersion, dataSetType, progressIndicator)
		{
		}

		#endregion Constructors

		#region Interface Implementations ===========================================

		/// <summary>
		/// The map's pre-update is called before the field deletions below.
		/// </summary>
		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
			_GutterLinkMap = new SharedGutterLinkMap(DataSetType, ProgressIndicator);
			_GutterLinkMap.RunPreUpdate(dataSet);

			//  Cleanup unwanted fields
			DeleteFieldType(AlternativeType.PhysicalAlternative, "GutterPhysical_TrapezoidType_GutterPhysical_BottomWidth");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "GutterPhysical_TrapezoidType_GutterPhysical_Depth");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "GutterPhysical_TrapezoidType_GutterPhysical_LeftSideSlope");
			DeleteFieldType(AlternativeType.PhysicalAlternative, "GutterPhysical_TrapezoidType_GutterPhysical_RightSideSlope");
      DeleteFieldType(AlternativeType.PhysicalAlternative, "GutterPhysical_GenericChannelList"); 
		}


		/// <summary>
		/// Depends on _GutterLinkMap having been created by RunPreUpdate.
		/// </summary>
		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			// The gutter type field is set to 0 for gutter link elements in the physical
			// alternative before the map's post-update runs.
			SchemaUpdateHelper.SetValueForField(dataSet, "GutterLinkGutterType", AlternativeType.PhysicalAlternative, DomainElementType.GutterLinkElementManager, 0);
			_GutterLinkMap.RunPostUpdate(dataSet);
		}

		#endregion Interface Implementations
	}
}
