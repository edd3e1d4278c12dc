/*
 * Maps conduit elements from a source data set onto the current conduit schema through one
 * physical alternator. InitializeAlternators builds that alternator from plain field renames, an
 * enumerated shape map, collection maps for curves and tables, and a conditional map for
 * trapezoidal depth. The two control-structure reference maps are kept in fields so that
 * SetValidControlStructureIDs can pass them the set of valid IDs later, so that method must run
 * after InitializeAlternators. The extra data set given to the constructor goes only to the
 * non-cached alternator.
 */
using System;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
 
 
namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class ConduitMap : DomainElementMap
    {
        #region Private Fields
 
        /// <summary>
        /// Source data set given to the constructor; its only use here is as the last argument of
        /// the non-cached physical alternator.
        /// </summary>
        private IDomainDataSet _PreNanjingDataSet;
        /// <summary>
        /// Reference maps kept after InitializeAlternators so SetValidControlStructureIDs can reach
        /// them; both stay null until that method runs.
        /// </summary>
        private ConduitControlStructureReferenceMap _StartStructureMap;
        private ConduitControlStructureReferenceMap _StopStructureMap;
 
        #endregion
 
        #region Constructor
 
        /// <summary>
        /// Source and target element type are both the conduit element manager, so records keep
        /// their type and only their fields are remapped.
        /// </summary>
        public ConduitMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet) : base((int) DomainElementType.ConduitElementManager, (int) DomainElementType.ConduitElementManager, dataSetType, progressIndicator)
        {
            _PreNanjingDataSet = preNanjingDataSet;
        }
 
        #endregion
 
        #region Overrides
 
        protected override void InitializeFieldRenamers()
        {
 
        }
 
        protected override void InitializeFieldMaps()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        protected override void InitializeAlternators()
        {
            // The only alternator for conduits; it reads and writes the physical alternative type
            // and is the non-cached variant, which is the one place _PreNanjingDataSet is used.
            DynamicAlternator physAlter = new DynamicAlternatorNonCached(DataSet, (int) AlternativeType.PhysicalAlternative, (int) AlternativeType.PhysicalAlternative, ProgressIndicator, "Conduit Physical", _PreNanjingDataSet);

            physAlter.AddFieldMap("Physical_IsUserDefinedLength");
            physAlter.AddFieldMap("Physical_UserDefinedLength");

            // Two-argument calls name the source field first and the target field second, so the
            // source's single Mannings N lands in Physical_ManningsN.
            physAlter.AddFieldMap("ConduitPhysical_SingleNType_ConduitPhysical_ManningsN", "Physical_ManningsN");
            physAlter.AddFieldMap("CircularConduitType_CircularDiameter", "ConduitDiameter");

            physAlter.AddFieldMap("ConduitNumberOfBarrels", "Physical_NumberOfBarrels");

            physAlter.AddFieldMap("Physical_SetInvertToUpstream");
            physAlter.AddFieldMap("Physical_SetInvertToDownstream");
            physAlter.AddFieldMap("Physical_LinkUpstreamInvert", "Physical_UpstreamInvert");
            physAlter.AddFieldMap("Physical_LinkDownstreamInvert", "Physical_DownstreamInvert");

            physAlter.AddFieldMap(@"ConduitPhysical_RoughnessType", "RoughnessType");

            // Source ConduitShape is translated into the target ConduitType through the choice
            // map; the same source field is also copied unchanged into ConduitShape further down,
            // so it feeds two target fields.
            DynamicAlternatorEnumeratedFieldMap shapeMap = new DynamicAlternatorEnumeratedFieldMap("ConduitShape", "ConduitType", GetConduitTypeChoiceMap());
            physAlter.AddFieldMap(shapeMap);

            // Station and modifier settings of the generic conduit go to the irregular channel
            // fields of the target.
            physAlter.AddFieldMap("GenericConduitType_LeftBankStation", "IrregularChannelType_LeftBankStation");
            physAlter.AddFieldMap("GenericConduitType_RightBankStation", "IrregularChannelType_RightBankStation");
            physAlter.AddFieldMap("GenericConduitType_StationsModifier", "IrregularChannelType_StationsModifier");
            physAlter.AddFieldMap("GenericConduitType_ElevationsModifier", "IrregularChannelType_ElevationsModifier");

            // Curve and table data are copied as whole collections, each with its own column maps.
            physAlter.AddFieldMap(GetStationElevationMap());
            physAlter.AddFieldMap(GetElevationWidthCurve());
            physAlter.AddFieldMap(GetRoughnessDepthMap());
            physAlter.AddFieldMap(GetRoughnessFlowMap());

            // The shape map is passed in so the trapezoidal depth condition is checked against the
            // mapped shape; see GetTrapezoidalConditionalAlternator.
            physAlter.AddFieldMap(GetTrapezoidalConditionalAlternator(shapeMap));

            physAlter.AddFieldMap("TrapezoidalConduitType_TrapBaseWidth", "TrapezoidalChannelType_BaseWidth");
            // Side slopes cross over: the source left slope is written to the target right slope
            // and the source right slope to the target left, so a change to one line must keep the
            // other in step.
            physAlter.AddFieldMap("TrapezoidalConduitType_TrapLeftSideSlope", "TrapezoidalChannelType_RightSideSlope");
            physAlter.AddFieldMap("TrapezoidalConduitType_TrapRightSideSlope", "TrapezoidalChannelType_LeftSideSlope");

            physAlter.AddFieldMap("ConduitShape", "ConduitShape");

            physAlter.AddFieldMap("PipeCatalogConduitType_CatalogPipe", "CatalogPipeType_CatalogPipeID");

            // Control structure references use dedicated maps so their IDs can be checked against
            // the set passed to SetValidControlStructureIDs; the Physical_HasStopControlStructure
            // flag between them is copied as a plain field.
            _StartStructureMap = new ConduitControlStructureReferenceMap("Physical_StartControlStructureID");
            physAlter.AddFieldMap(_StartStructureMap);
            physAlter.AddFieldMap("Physical_HasStopControlStructure");
            _StopStructureMap = new ConduitControlStructureReferenceMap("Physical_StopControlStructure");
            physAlter.AddFieldMap(_StopStructureMap);
            
            physAlter.AddFieldMap(GetWeirDepthTableMap());

            // Only this alternator is registered; without this Add none of the maps above would
            // take part in the update.
            Alternators.Add(physAlter);
        }
        #endregion
 
        #region Private Methods
 
        private ChoiceToChoiceMap GetConduitTypeChoiceMap()
        {
            // Only source choice 9 gets an explicit target, GenericConduitType;
            // CircularConduitType goes to the constructor, which the comment in GutterMap
            // describes as the result for any source choice without an entry.
            ChoiceToChoiceMap typeMap = new ChoiceToChoiceMap((int)ConduitShapeEnum.CircularConduitType);
            typeMap.AddChoiceForSourceChoice(9, (int)ConduitShapeEnum.GenericConduitType);
            return typeMap;
        }

        private ChoiceToChoiceMap GetConduitShapeChoiceToChoiceMap()
        {
            // Maps each old shape value to the new shape value of the same name, one for one;
            // GenericConduitType is passed to the constructor.
            ChoiceToChoiceMap choiceMap = new ChoiceToChoiceMap((int)ConduitShapeEnum.GenericConduitType);
 
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.PipeArchConduitType, (int)ConduitShapeEnum.PipeArchConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.BasketHandleConduitType, (int)ConduitShapeEnum.BasketHandleConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.BoxConduitType, (int)ConduitShapeEnum.BoxConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.CircularConduitType, (int)ConduitShapeEnum.CircularConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.EggConduitType, (int)ConduitShapeEnum.EggConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.HorseshoeConduitType, (int)ConduitShapeEnum.HorseshoeConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.ModBasketHandleConduitType, (int)ConduitShapeEnum.ModBasketHandleConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.SemiCircularConduitType, (int)ConduitShapeEnum.SemiCircularConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.SemiEllipseConduitType, (int)ConduitShapeEnum.SemiEllipseConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.TrapezoidalConduitType, (int)ConduitShapeEnum.TrapezoidalConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.EllipseConduitType, (int)ConduitShapeEnum.EllipseConduitType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.TriangularChannelType, (int)ConduitShapeEnum.TriangularChannelType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.ParabolicChannelType, (int)ConduitShapeEnum.ParabolicChannelType);
            choiceMap.AddChoiceForSourceChoice((int)OldConduitShapeEnum.RectangularChannelType, (int)ConduitShapeEnum.RectangularChannelType);
 
            return choiceMap;
        }
        private DynamicAlternatorCollectionFieldMap GetWeirDepthTableMap()
        {
            // Weir coefficient rows keep their column name, while the source DepthN column becomes
            // Depth in the target table.
            DynamicAlternatorCollectionFieldMap alternativeMap = new DynamicAlternatorCollectionFieldMap("WeirCDepthTable", "WeirCDepthTable");

            alternativeMap.AddFieldMap("WeirCDepthTable_WeirCoefficient", "WeirCDepthTable_WeirCoefficient");
            alternativeMap.AddFieldMap("WeirCDepthTable_DepthN", "WeirCDepthTable_Depth");

            return alternativeMap;
        }

        public DynamicAlternatorCollectionFieldMap GetStationElevationMap()
        {
            // Rows of the source generic conduit curve become rows of the target irregular channel
            // collection, with station, elevation and Mannings N copied column by column.
            DynamicAlternatorCollectionFieldMap alternatorCollectionMap = new DynamicAlternatorCollectionFieldMap("GenericConduitCurve", "IrregularChannelCollection");

            alternatorCollectionMap.AddFieldMap("GenericConduitCurve_ConduitCurveStation", "IrregularChannelCollection_Station");
            alternatorCollectionMap.AddFieldMap("GenericConduitCurve_ConduitCurveElevation", "IrregularChannelCollection_Elevation");
            alternatorCollectionMap.AddFieldMap("GenericConduitCurve_ConduitCurveManningsN", "IrregularChannelCollection_ManningsN");

            return alternatorCollectionMap;
        }

        public DynamicAlternatorCollectionFieldMap GetRoughnessDepthMap()
        {
            // Depth-based roughness list; the source column names carry a repeated ConduitPhysical
            // prefix that the target curve drops.
            DynamicAlternatorCollectionFieldMap alternatorCollectionMap = new DynamicAlternatorCollectionFieldMap("ConduitPhysical_ManningsNDepthList", "RoughnessDepthCurve");

            alternatorCollectionMap.AddFieldMap("ConduitPhysical_ManningsNDepthList_ConduitPhysical_Depth", "RoughnessDepthCurve_Depth");
            alternatorCollectionMap.AddFieldMap("ConduitPhysical_ManningsNDepthList_ConduitPhysical_ManningsN", "RoughnessDepthCurve_ManningsN");

            return alternatorCollectionMap;
        }
        
        public DynamicAlternatorCollectionFieldMap GetRoughnessFlowMap()
        {
            // Flow-based roughness list; the source Discharge column becomes the target's Flow
            // column.
            DynamicAlternatorCollectionFieldMap alternatorCollectionMap = new DynamicAlternatorCollectionFieldMap("ConduitPhysical_ManningsNFlowList", "RoughnessFlowCurve");

            alternatorCollectionMap.AddFieldMap("ConduitPhysical_ManningsNFlowList_ConduitPhysical_ManningsN", "RoughnessFlowCurve_ManningsN");
            alternatorCollectionMap.AddFieldMap("ConduitPhysical_ManningsNFlowList_ConduitPhysical_Discharge", "RoughnessFlowCurve_Flow");

            return alternatorCollectionMap;
        }
        
        public DynamicAlternatorCollectionFieldMap GetElevationWidthCurve()
        {
            // Closed irregular elevation-width curve, copied with identical collection and column
            // names on both sides.
            DynamicAlternatorCollectionFieldMap alternatorCollectionMap = new DynamicAlternatorCollectionFieldMap("ElevationWidthCurve", "ElevationWidthCurve");

            alternatorCollectionMap.AddFieldMap("ElevationWidthCurve_IrregClosedElevation", "ElevationWidthCurve_IrregClosedElevation");
            alternatorCollectionMap.AddFieldMap("ElevationWidthCurve_IrregClosedWidth", "ElevationWidthCurve_IrregClosedWidth");

            return alternatorCollectionMap;
        }

        public DynamicAlternatorConditionFieldMap GetTrapezoidalConditionalAlternator(DynamicAlternatorFieldMap conduitShapeMap)
        {
            // The arguments pair the source TrapDepth with the target ConduitRise and name the
            // ConduitShape field, the trapezoidal shape value and the shape map, so the depth copy
            // is tied to the conduit being trapezoidal instead of being applied to every conduit.
            DynamicAlternatorConditionFieldMap conditionalFieldMap = new DynamicAlternatorConditionFieldMap(
                "TrapezoidalConduitType_TrapDepth",
                "ConduitRise",
                "ConduitShape",
                (int)ConduitShapeEnum.TrapezoidalConduitType, 
                conduitShapeMap);

            return conditionalFieldMap;
        }
        public void SetValidControlStructureIDs(Syrofen.Support.Support.Hashset validIDs)
        {
            // Both reference maps receive the same ID set; calling this before
            // InitializeAlternators would dereference the two null fields.
            _StartStructureMap.SetValidControlStructureIDs(validIDs);
            _StopStructureMap.SetValidControlStructureIDs(validIDs);
        }
        #endregion
    }
}
