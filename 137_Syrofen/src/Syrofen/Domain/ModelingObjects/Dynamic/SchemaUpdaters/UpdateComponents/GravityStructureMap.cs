/*
 * Maps gravity structures, adding shape fields to the inherited physical alternator and keeping a
 * second alternator for headloss data outside the Alternators list. Because that alternator is not
 * registered, this class drives it itself: RunPreUpdate reads its data after the base pre-update,
 * and RunPostUpdate writes it after the base post-update using the map set through
 * SetPhysToHeadlossAlternativeMap. That map has to be set before RunPostUpdate runs.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
 
 
namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class GravityStructureMap : GravityNodeMap
    {
        #region Private Variables
 
        /// <summary>
        /// Created in InitializeAlternators, so RunPreUpdate and RunPostUpdate depend on that
        /// method having run.
        /// </summary>
        private DynamicAlternator _HeadlossAlternator;
        /// <summary>
        /// Map passed to SetData; null until SetPhysToHeadlossAlternativeMap is called.
        /// </summary>
        private IDictionary<int, int> _PhysToHeadlossMap = null;
 
        #endregion
        #region Constructor
 
        public GravityStructureMap(int sourceElementType, int elementType, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet) 
            : base(sourceElementType, elementType, dataSetType, progressIndicator, preNanjingDataSet)
        {
        }
        
        #endregion
        #region Overrides
 
        protected override void InitializeAlternators()
        {
            base.InitializeAlternators();

            PhysAlter.AddFieldMap(GetStructureTypeMap());
            PhysAlter.AddFieldMap("CircularStructureType_Diameter");
            PhysAlter.AddFieldMap("BoxStructureType_Length");
            PhysAlter.AddFieldMap("BoxStructureType_Width");
 
            // Source type is the physical alternative and target type the headloss alternative, so
            // headloss fields move from physical alternatives into headloss alternatives.
            _HeadlossAlternator = new DynamicAlternator(DataSet, 
                (int)AlternativeType.PhysicalAlternative, 
                (int)AlternativeType.HeadlossAlternative, 
                ProgressIndicator, "Gravity Structure Physical");
 
            //Alternator used in Dynamic element 'GravityHeadloss':
            _HeadlossAlternator.AddFieldMap("HeadlossMethodType", "HeadlossMethod");
            _HeadlossAlternator.AddFieldMap("AbsoluteHeadlossTypeType_AbsoluteHeadloss", "AbsoluteType_AbsoluteHeadloss");
            _HeadlossAlternator.AddFieldMap("GenericHeadlossTypeType_DownstreamCoefficient", "GenericType_DownstreamHeadlossCoefficient");
            _HeadlossAlternator.AddFieldMap("GenericHeadlossTypeType_UpstreamCoefficient", "GenericType_UpstreamHeadlossCoefficient");
            _HeadlossAlternator.AddFieldMap("StandardHeadlossType_HeadlossCoefficient", "StandardType_StandardHeadlossCoefficient");
        }
 
        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            base.RunPreUpdate(dataSet);
            // Reads headloss values for SourceElementType and SourceIDs once the base pre-update
            // has run.
            _HeadlossAlternator.GetData(SourceElementType, SourceIDs);
        }
 
        public void SetPhysToHeadlossAlternativeMap(IDictionary<int, int> map)
        {
            _PhysToHeadlossMap = map;
        }
 

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            base.RunPostUpdate(dataSet);
            // SourceIDs is passed as both the source and the target IDs, so each structure keeps
            // its ID; the dictionary from SetPhysToHeadlossAlternativeMap goes along as the last
            // argument.
            _HeadlossAlternator.SetData(SourceIDs, ElementType, SourceIDs, _PhysToHeadlossMap);
        }
        #endregion
        #region Private Methods
 
        private DynamicAlternatorEnumeratedFieldMap GetStructureTypeMap()
        {
            // Circular is passed to the constructor; the two explicit entries map the circular
            // source shape to Circular and the box shape to Box.
            ChoiceToChoiceMap choiceMap = new ChoiceToChoiceMap((int)GravityStructureType.Circular);

            choiceMap.AddChoiceForSourceChoice((int)StructureShapeTypeEnum.CircularStructureType, (int)GravityStructureType.Circular);
            choiceMap.AddChoiceForSourceChoice((int)StructureShapeTypeEnum.BoxStructureType, (int)GravityStructureType.Box);
 
            DynamicAlternatorEnumeratedFieldMap alternative = new DynamicAlternatorEnumeratedFieldMap(
                "StructureShapeType",
                "GravityStructureType",
                choiceMap
                );

            return alternative;
        }
        #endregion
    }
}
