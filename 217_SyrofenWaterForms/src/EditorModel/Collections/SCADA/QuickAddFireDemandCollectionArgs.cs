/*
 * Carries what a quick-add fire demand table needs beyond the application model given to the base:
 * the feature manager, the helper for selecting from the drawing, and an editor model. The editor
 * model stays private and is only read to expose its element ID as CalculationOptionsId.
 */
using Syrofen.Mapping.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
    public class QuickAddFireDemandCollectionArgs : Syrofen.Framework.Adapting.CollectionEventArgs
    {
        public QuickAddFireDemandCollectionArgs(Syrofen.Framework.Application.IApplicationModel applicationModel, IFeatureManager featureManager, DomainElementEditorModelBase editorModel,
                                                ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper)
            : base(applicationModel)
        {
            this.FeatureManager = featureManager;
            this.EditorModel = editorModel;
            this.SelectFromDrawingAssistanceFormHelper = selectFromDrawingAssistanceFormHelper;
        }

        public IFeatureManager FeatureManager { get; private set; }
        /// <summary>
        /// Read on every access, so the ID follows the element the editor model holds at that
        /// moment; a null editor model makes the getter throw.
        /// </summary>
        public int CalculationOptionsId { get { return this.EditorModel.ElementId; } }
        public ISelectFromDrawingAssistanceFormHelper SelectFromDrawingAssistanceFormHelper { get; private set; }

        private DomainElementEditorModelBase EditorModel { get; set; }

    }
}
