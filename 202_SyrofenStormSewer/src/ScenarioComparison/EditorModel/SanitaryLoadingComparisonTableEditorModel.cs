/*
 * Sanitary version of the load comparison table, supplying the sanitary field names, the loading
 * alternative type and SanitaryHydrographListDomainFieldDefinition. For each load row it also
 * builds a nested table that sets one scenario's hydrograph for that load against the other's. To
 * do this it reads a single load collection field twice, switching its active alternative in
 * between.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.ScenarioComparison.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.ScenarioComparison.EditorModel
{
    public class SanitaryLoadingComparisonTableEditorModel : LoadingComparisonTableEditorModelBase
    {

        #region Constructors (1) 

        public SanitaryLoadingComparisonTableEditorModel(IScenarioComparisonAlternativeTypeReader comparisonAlternativeTypeReader, IFieldType collectionFieldType, ICollectionFieldListManager collMgr1, ICollectionFieldListManager collMgr2, int elementID, FieldTypeCollection fieldTypesDifferent, int? indexAtParentCollection, IScenario scenario1, IScenario scenario2, NumericPresentationManager numericPresentationManager, IsCollectionValueDifferentDelegate isValueDifferentDelegate, IApplicationModel applicationModel)
            : base(comparisonAlternativeTypeReader, collectionFieldType, collMgr1, collMgr2, elementID, fieldTypesDifferent, indexAtParentCollection, scenario1, scenario2, numericPresentationManager, isValueDifferentDelegate, applicationModel)
        {
        }

        #endregion Constructors 

        #region Methods (1) 

        // Protected Methods (1) 

        protected override ITableEditorModel NewCollectionComparisonTableEditorModel(IFieldType currentFieldType, int positionAtParent)
        {
            // Sub-collection field types are taken from the reader for this field type and parent
            // element, then passed to the nested table.
            FieldTypeCollection subCollectionFieldTypes = ComparisonAlternativeTypeReader.GetSubCollectionFieldTypes(currentFieldType, this.ParentElementID);

            int domainElementTypeID = DomainDataSet.DomainElementTypeID(this.ParentElementID);
          
            // Alternative ID 0 is only a placeholder; the active alternative is switched to each
            // scenario's sanitary loading alternative before every read.
            IField sanLoadCollectionField1 = DomainDataSet.FieldManager.AlternativeField("SanitaryLoads", (int)AlternativeType.SanitaryLoadingAlternative, domainElementTypeID, 0);
            IField sanHydCollectionField1 = DomainDataSet.FieldManager.AlternativeField("SanitaryInflowHydrographCurve", (int)AlternativeType.SanitaryLoadingAlternative, domainElementTypeID, 0);

            ((IAlternativeField)sanLoadCollectionField1).ActiveAlternativeID = Scenario1.AlternativeID((int)AlternativeType.SanitaryLoadingAlternative);
            // Read right after the active alternative is set to scenario 1's sanitary loading
            // alternative, so this is scenario 1's load list.
            ICollectionFieldListManager sanLoadColl1 = (ICollectionFieldListManager)sanLoadCollectionField1.GetValue(this.ParentElementID);
            ICollectionFieldListManager sanHydrographColl1;

            // A row missing from this scenario falls back to an empty list. For example, with 2
            // loads and positionAtParent 2, the nested table gets an empty side for scenario 1.
            if (sanLoadColl1.Count > positionAtParent)
            {
                IField hydrographIndexField = sanLoadColl1.Field("SanitaryHydrographType_HydrographIndex");
                int sanHydrographIndex = (int)hydrographIndexField.GetValue(positionAtParent);
                // A negative hydrograph index means the load has no hydrograph. The empty list
                // manager comes from the hydrograph curve field, so the side still has that
                // collection's shape.
                if (sanHydrographIndex < 0)
                {
                    sanHydrographColl1 = ((ICollectionField)sanHydCollectionField1).GetEmptyCollectionFieldListManager();
                }
                else
                {
                    // The loads field resolves which hydrograph field belongs to this element and
                    // hydrograph index, and its value is the list shown.
                    ISanitaryHydrographCollectionField sanHydCollectionField = ((ISanitaryLoadsCollectionField) sanLoadCollectionField1).GetHydrographFieldFor(ParentElementID, sanHydrographIndex);
                    sanHydrographColl1 = (ICollectionFieldListManager)sanHydCollectionField.GetValue(ParentElementID);
                }
            }
            else
            {
                sanHydrographColl1 = ((ICollectionField)sanHydCollectionField1).GetEmptyCollectionFieldListManager();
            }

            ((IAlternativeField)sanLoadCollectionField1).ActiveAlternativeID = Scenario2.AlternativeID((int)AlternativeType.SanitaryLoadingAlternative);
            // The same field object is switched to scenario 2's alternative before this read, so
            // the read must not move above the assignment.
            ICollectionFieldListManager sanLoadColl2 = (ICollectionFieldListManager)sanLoadCollectionField1.GetValue(this.ParentElementID);
            ICollectionFieldListManager sanHydrographColl2;
            // The steps mirror scenario 1: a missing row or a negative index yields an empty list,
            // and otherwise the load's own hydrograph list is used.
            if (sanLoadColl2.Count > positionAtParent)
            {
                IField hydrographIndexField = sanLoadColl2.Field("SanitaryHydrographType_HydrographIndex");
                int sanHydrographIndex = (int)hydrographIndexField.GetValue(positionAtParent);
                if (sanHydrographIndex < 0)
                {
                    sanHydrographColl2 = ((ICollectionField)sanHydCollectionField1).GetEmptyCollectionFieldListManager();
                }
                else
                {
                    ISanitaryHydrographCollectionField hydCollectionField = ((ISanitaryLoadsCollectionField) sanLoadCollectionField1).GetHydrographFieldFor(ParentElementID, sanHydrographIndex);
                    sanHydrographColl2 = (ICollectionFieldListManager)hydCollectionField.GetValue(ParentElementID);
                }
            }
            else
            {
                sanHydrographColl2 = ((ICollectionField)sanHydCollectionField1).GetEmptyCollectionFieldListManager();
            }

            // The nested table gets both hydrograph lists, the load row as its index at parent,
            // and the hydrograph index field name, which is the same string as
            // HydrographCollection_HydrographIndexFieldName.
            return new HydrographListComparisonTableEditorModel(ComparisonAlternativeTypeReader, currentFieldType, sanHydrographColl1, sanHydrographColl2, ParentElementID, subCollectionFieldTypes, positionAtParent, Scenario1, Scenario2, NumericPresentationManager, IsValueDifferentDelegate, ApplicationModel, "SanitaryInflowHydrographCurve_SanitaryHydIndex");
        }

		protected override FieldDefinitionBase NewHydrographListDomainFieldDefinition(IField field, IField fieldCount, IField inflowField)
		{
			// The parent element ID is passed along so the definition can read the load collection
			// for this element when counting rows.
			return new SanitaryHydrographListDomainFieldDefinition(this, field, fieldCount, NumericPresentationManager, inflowField, ParentElementID);
		}

		/// <summary>
		/// Sanitary loads live in the sanitary loading alternative type.
		/// </summary>
		protected override int LoadAlternativeType
		{
			get 
			{
				return (int)AlternativeType.SanitaryLoadingAlternative;
			}
		}
        
      
        /// <summary>
        /// The field names below are compared to domain field names by exact string equality, so
        /// they must match those names exactly.
        /// </summary>
        protected override string HydrographCollectionFieldName
        {
            get
            {
                return "SanitaryInflowHydrographCurve";
            }
        }

        protected override string HydrographCollection_HydrographIndexFieldName
        {
            get
            {
                return "SanitaryInflowHydrographCurve_SanitaryHydIndex";
            }
        }

        protected override string LoadCollectionFieldName
        {
            get
            {
                return "SanitaryLoads";
            }
        }

        protected override string LoadCollection_HydrographIndexFieldName
        {
            get
            {
                // This is the per-load index field that the base removes from the table and that
                // the nested lookups read to find each load's hydrograph.
                return "SanitaryHydrographType_HydrographIndex";
            }
        }

        protected override string HydrographCollectionFieldNameCount
        {
            get
            {
                return "SanitaryLoadsCount";
            }
        }
        
	    #endregion Methods 
    }

  
}
