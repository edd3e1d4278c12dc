/*
 * Keeps a collection field definition of water quality results and turns one of its rows into a
 * graph viewer form model. NewGenericGraphViewerFormModel points the collection at the current
 * project's data set, fetches the row's table editor model, and forces its field and column
 * definitions to be built when it has none. It then passes the time-concentration curve at the
 * table's current position to GenericGraphViewerFormModel. SetDomainDataSet applies the same
 * data-set-then-initialize sequence to a table model supplied by the caller.
 */
using Syrofen.Framework.Application;
using EditorModel=Syrofen.StormSewer.EditorModel;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Application.Support
{
    public class WaterQualityResultsGraphFormModel : SyrofenFormModel
    {
        #region Constructors
        public WaterQualityResultsGraphFormModel(IApplicationModel aapplicationModel, int aintPosition, CollectionDomainFieldDefinition acfdWQ)
            : base("WaterQualityResultsGraphFormModel", aapplicationModel)
        {
            m_cfdWaterQualityResults = acfdWQ;
            m_intPosition = aintPosition;
        }
        #endregion

        #region Private Members
        private CollectionDomainFieldDefinition m_cfdWaterQualityResults;

        #endregion

        #region Public Methods

        /// <summary>
        /// The data set is assigned before ForceInitializeFieldDefinitions and
        /// ForceInitializeColumnDefinitions, the same order NewGenericGraphViewerFormModel uses.
        /// </summary>
        public void SetDomainDataSet(EditorModel.Collections.SWMM.WaterQualityResultsTableEditorModel atableModel)
        {
            atableModel.DomainDataSet = ((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject)).DomainDataSet;
            atableModel.ForceInitializeFieldDefinitions();
            atableModel.ForceInitializeColumnDefinitions();
        }

        public GenericGraphViewerFormModel NewGenericGraphViewerFormModel(int aintPosition)
        {
            // Throws InvalidCastException if WaterQualityResults is not a
            // WaterQualityResultsCollectionFieldDefinition. The data set is set on the collection
            // before its row value is read.
            EditorModel.Collections.SWMM.WaterQualityResultsCollectionFieldDefinition wqCFD 
                = (EditorModel.Collections.SWMM.WaterQualityResultsCollectionFieldDefinition)WaterQualityResults;
            wqCFD.DomainDataSet = ((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject)).DomainDataSet;

            // aintPosition selects the row of the results collection whose table editor model is
            // graphed; the cast throws if that value is not a table editor model.
            CollectionElementTableEditorModelBase tableModel 
                = (CollectionElementTableEditorModelBase)WaterQualityResults.GetValueAt(aintPosition);
            
            // Something wrong with init the fields if we haven't shown the element yet.
            if (tableModel.FieldDefinitions.Count == 0)
            {
                ((EditorModel.Collections.SWMM.WaterQualityResultsTableEditorModel)tableModel).DomainDataSet = ((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject)).DomainDataSet;
                ((EditorModel.Collections.SWMM.WaterQualityResultsTableEditorModel)tableModel).ForceInitializeFieldDefinitions();                
                ((EditorModel.Collections.SWMM.WaterQualityResultsTableEditorModel)tableModel).ForceInitializeColumnDefinitions();
            }

            // The curve is read at the table model's own Position, not at aintPosition, and the
            // graph is labelled with the table's Label.
            CollectionDomainFieldDefinition resultCurveFieldDefinition = (CollectionDomainFieldDefinition)tableModel.FieldDefinitionNamed(EditorModel.ElementEditorModelPropertyNames.ResultTimeConcentrationCurve);
            GenericGraphViewerFormModel graphFormModel = new GenericGraphViewerFormModel("GenericGraphViewerFormModel", tableModel.Label,
                (CollectionElementTableEditorModelBase)resultCurveFieldDefinition.GetValueAt(tableModel.Position)); 
            
            return graphFormModel;
        }


        #endregion

        #region Properties
        ///<summary>
        ///Loads the water quality results table field definition to provide to the result graphing form.
        ///We could have it provide just the grahing field definition (but then we would need intermediate
        ///editor models, and the only savings would be in the event propagation)
        ///</summary>
        public CollectionDomainFieldDefinition WaterQualityResults
        {
            get { return m_cfdWaterQualityResults; }
        }
     
        public override string HelpId
        {
            // Fixed help topic id returned for this form.
            get { return "40036"; }
        }

        int m_intPosition = -1;
        int Position
        {
            get { return m_intPosition; }
        }

      
        #endregion
    }
}
