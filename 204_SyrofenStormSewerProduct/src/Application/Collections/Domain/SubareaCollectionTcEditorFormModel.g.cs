namespace Syrofen.StormSewerProduct.Application.Collections.Domain {
    
    using Syrofen.Framework.Application;
    using Syrofen.StormSewerProduct.EditorModel.Collections;
    /// <remarks>
    /// This class code has been auto-generated, any changes will be lost upon regeneration.
    /// </remarks>
    public class SubareaCollectionTcEditorFormModel : SyrofenFormModel {
        public SubareaCollectionTcEditorFormModel(IApplicationModel applicationModel, 
                StormSewerProductCollectionElementTableEditorModelBase collectionTableModel) : 
                base("SubareaCollectionTcEditorFormModel", applicationModel) {
            this.CollectionTableModel = collectionTableModel;
        }
        
        public StormSewerProductCollectionElementTableEditorModelBase CollectionTableModel {
            get;
            private set;
        }
        
        public override string HelpId {
            get {
                return "81220";
            }
        }
    }
}
