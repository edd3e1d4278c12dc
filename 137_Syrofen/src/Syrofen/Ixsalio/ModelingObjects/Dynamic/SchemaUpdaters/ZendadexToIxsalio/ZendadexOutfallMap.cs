/*
 * Moves outfall boundary-condition data within boundary condition alternatives through one
 * alternator with three field maps. The user-defined tailwater elevation is mapped to a
 * differently named field, and the boundary condition type passes through a choice map. The
 * elevation-flow curve collection is moved with both of its columns renamed. No field renamers or
 * plain field maps are added.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    public class ZendadexOutfallMap : DomainElementMap
    {
        #region Constructors (1) 

        public ZendadexOutfallMap( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( (int) DomainElementType.OutfallElementManager, (int) DomainElementType.OutfallElementManager, dataSetType, progressIndicator )
        { }

        #endregion Constructors 

        #region Methods (5) 

        // Protected Methods (5) 

        protected override void InitializeAlternators()
        {
            DynamicAlternator alternator = new DynamicAlternator( DataSet, (int) AlternativeType.BoundaryConditionAlternative, (int) AlternativeType.BoundaryConditionAlternative, ProgressIndicator,
                "Outfall Boundary" );

            alternator.AddFieldMap( "UserDefinedTailwaterType_UserDefinedTailwaterElevation", "UserDefinedTwType_UserDefinedTailwater" );
            alternator.AddFieldMap( GetBoundaryChoiceMap() );
            alternator.AddFieldMap( GetElevationFlowCurveMap() );

            Alternators.Add( alternator );
        }

        private DynamicAlternatorFieldMap GetBoundaryChoiceMap()
        {
            // Four boundary types map one-to-one onto themselves: user-defined tailwater, free
            // outfall, normal and elevation-flow curve. UserDefinedTwType is also passed to the
            // constructor.
            ChoiceToChoiceMap boundaryChoiceMap = new ChoiceToChoiceMap( (int) BoundaryConditionTypeEnum.UserDefinedTwType );
            boundaryChoiceMap.AddChoiceForSourceChoice( (int) BoundaryConditionTypeEnum.UserDefinedTwType, (int) BoundaryConditionTypeEnum.UserDefinedTwType );
            boundaryChoiceMap.AddChoiceForSourceChoice( (int) BoundaryConditionTypeEnum.FreeOutfallType, (int) BoundaryConditionTypeEnum.FreeOutfallType );
            boundaryChoiceMap.AddChoiceForSourceChoice( (int) BoundaryConditionTypeEnum.BoundaryNormalType, (int) BoundaryConditionTypeEnum.BoundaryNormalType );
            boundaryChoiceMap.AddChoiceForSourceChoice( (int) BoundaryConditionTypeEnum.ElevationFlowCurveType, (int) BoundaryConditionTypeEnum.ElevationFlowCurveType );
            
            DynamicAlternatorEnumeratedFieldMap fieldMap = new DynamicAlternatorEnumeratedFieldMap( "BoundaryConditionType", "BoundaryConditionType", boundaryChoiceMap );

            return fieldMap;
        }

        private DynamicAlternatorFieldMap GetElevationFlowCurveMap()
        {
            // The BoundaryElevationFlowCurve collection maps to ElevationFlowCurveList; its
            // elevation column maps to the outlet elevation column, and its flow column to the
            // outlet flow column.
            DynamicAlternatorCollectionFieldMap curveMap = new DynamicAlternatorCollectionFieldMap( "BoundaryElevationFlowCurve", "ElevationFlowCurveList" );
            curveMap.AddFieldMap( "BoundaryElevationFlowCurve_Elevation", "ElevationFlowCurveList_OutletElevation" );
            curveMap.AddFieldMap( "BoundaryElevationFlowCurve_Flow", "ElevationFlowCurveList_OutletFlow" );
            return curveMap;
        }

        protected override void InitializeFieldRenamers()
        {
        }

        protected override void InitializeFieldMaps()
        {
        }

        #endregion Methods 
    }
}
