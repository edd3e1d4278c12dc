/*
 * Carries outfall data across the update with two alternators. The boundary-condition alternator
 * renames the user-defined tailwater field, remaps the BoundaryConditionType choices and converts
 * the elevation-flow curve collection into ElevationFlowCurveList. The physical alternator copies
 * Physical_InvertElevation. These source names match the boundary fields that
 * MelrevikManholeUpdater deletes after this map's pre-update step.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	public class MelrevikOutfallMap :	DomainElementMap
	{
		public MelrevikOutfallMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base((int)DomainElementType.OutfallElementManager, (int)DomainElementType.OutfallElementManager, dataSetType, progressIndicator)
		{
		}

		protected override void InitializeAlternators()
		{
			DynamicAlternator dynamicAlternator = new DynamicAlternator(DataSet, (int)AlternativeType.BoundaryConditionAlternative,
			    (int)AlternativeType.BoundaryConditionAlternative, ProgressIndicator, "Outfall Boundary");
			dynamicAlternator.AddFieldMap( "UserDefinedTailwaterType_UserDefinedTailwaterElevation", "UserDefinedTwType_UserDefinedTailwater");
		    dynamicAlternator.AddFieldMap(GetBoundaryChoiceMap());
		    dynamicAlternator.AddFieldMap(GetElevationFlowCurveMap());
			Alternators.Add(dynamicAlternator);

		    DynamicAlternator dynamicAlternator2 = new  DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative,
						(int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Outfall Physical" );
			dynamicAlternator2.AddFieldMap("Physical_InvertElevation");
			Alternators.Add(dynamicAlternator2);
		}

		private DynamicAlternatorFieldMap GetBoundaryChoiceMap()
		{
		    ChoiceToChoiceMap choiceMap = new ChoiceToChoiceMap(0);
		    // Source 1 becomes 2 and source 2 becomes 3, while 0 and 10 keep their values.
		    choiceMap.AddChoiceForSourceChoice(0, 0);
		    choiceMap.AddChoiceForSourceChoice(1, 2);
		    choiceMap.AddChoiceForSourceChoice(2, 3);
            choiceMap.AddChoiceForSourceChoice(10, 10);

		    // This map and the collection map below are both returned as
		    // DynamicAlternatorFieldMap, so overload resolution picks the same AddFieldMap
		    // overload for each.
		    DynamicAlternatorEnumeratedFieldMap boundaryMap = new DynamicAlternatorEnumeratedFieldMap("BoundaryConditionType", "BoundaryConditionType", choiceMap);
		    
		    return boundaryMap;
		}

		private DynamicAlternatorFieldMap GetElevationFlowCurveMap()
		{
		    // Each AddFieldMap pairs a source column with its target, so curve elevation and flow
		    // become outlet elevation and outlet flow.
		    DynamicAlternatorCollectionFieldMap collectionMap = new DynamicAlternatorCollectionFieldMap("BoundaryElevationFlowCurve", "ElevationFlowCurveList");
		    collectionMap.AddFieldMap("BoundaryElevationFlowCurve_Elevation", "ElevationFlowCurveList_OutletElevation");
		    collectionMap.AddFieldMap("BoundaryElevationFlowCurve_Flow", "ElevationFlowCurveList_OutletFlow" );

		    return collectionMap;
		}

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeFieldMaps()
		{
		}

	}
}
