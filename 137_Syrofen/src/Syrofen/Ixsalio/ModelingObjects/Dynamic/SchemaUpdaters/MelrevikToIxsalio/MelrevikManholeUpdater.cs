/*
 * Coordinates four element maps (outfall, catch basin, junction chamber and manhole) as one
 * updater. RunPreUpdate creates and runs each map in a fixed order, renames the manhole element
 * type between the junction chamber and manhole maps, and finally deletes three boundary-condition
 * field types. RunPostUpdate calls the same four instances, so it depends on pre-update having
 * run.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	public class MelrevikManholeUpdater : SchemaUpdaterBase
	{
		private MelrevikOutfallMap _OutfallMap;
		private MelrevikCatchBasinMap _CatchBasinMap;
		private MelrevikManholeMap _ManholeMap;
		private MelrevikJunctionChamberMap _JunctionChamberMap;

		public MelrevikManholeUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base(new SchemaVersion(8, 10, 0, 0), dataSetType, progressIndicator)
		{
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			// Post-update runs outfall, catch basin, manhole, then junction chamber. This differs
			// from pre-update, where the junction chamber map runs before the manhole map.
			_OutfallMap.RunPostUpdate(dataSet);
			_CatchBasinMap.RunPostUpdate(dataSet);
			_ManholeMap.RunPostUpdate(dataSet);
			_JunctionChamberMap.RunPostUpdate(dataSet);
		}

		public override void RunPreUpdate(IDomainDataSet dataSet)
		{
			// N.B. THE ORDER OF THESE STATEMENTS IS IMPORTANT.  CATCH BASINS AND OUTFALLS MUST
			// BE MOVED OUT OF THE WAY BEFORE WE CAN RENAME MANHOLES TO NODES.
			_OutfallMap = new MelrevikOutfallMap(DataSetType, ProgressIndicator);
			_OutfallMap.RunPreUpdate(dataSet);

			_CatchBasinMap = new MelrevikCatchBasinMap(DataSetType, ProgressIndicator);
			_CatchBasinMap.RunPreUpdate(dataSet);

			_JunctionChamberMap = new MelrevikJunctionChamberMap(DataSetType, ProgressIndicator);
			_JunctionChamberMap.RunPreUpdate(dataSet);

				// Now go ahead and update the Manhole Type name.
			IDomainElementType manholeType = DataSetType.DomainElementType((int) DomainElementType.ManholeElementManager);
			((IElementTypeUpdatable)(object)manholeType).SetName("Manhole");

			_ManholeMap = new MelrevikManholeMap(DataSetType, ProgressIndicator);
			_ManholeMap.RunPreUpdate(dataSet);

			// These three field names are the sources in MelrevikOutfallMap's boundary alternator,
			// and they are deleted only after that map's pre-update step.
			DeleteFieldType(AlternativeType.BoundaryConditionAlternative, "UserDefinedTailwaterType_UserDefinedTailwaterElevation");
			DeleteFieldType(AlternativeType.BoundaryConditionAlternative, "BoundaryElevationFlowCurve");
			DeleteFieldType(AlternativeType.BoundaryConditionAlternative, "BoundaryConditionType");
		}
	}
}
