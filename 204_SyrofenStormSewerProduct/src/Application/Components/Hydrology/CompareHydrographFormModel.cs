/*
 * Supplies the form that compares hydrographs with two lazily built editor models: a list-view
 * model over the current project's hydrograph support element manager, and a table model over a
 * new collection field list manager built from the project's domain data set. Each model is
 * created on the first read of its property and reused until Dispose, which disposes the table
 * model, then the list-view model, then the base form model. ResetTableModel reads the table
 * property, so calling it first also creates the table model.
 */
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Components.Hydrology;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydrology;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydrology;

namespace Syrofen.StormSewerProduct.Application.Components.Hydrology
{
    /// <summary>
    /// Model of the form used to compare Hydrographs.
    /// </summary>
    public class CompareHydrographFormModel : SyrofenFormModel
    {
        #region Private Data

        //Private instance of the model.  
        private CompareHydrographListViewEditorModel m_editorModel; 
        private CompareHydrographTableEditorModel m_tableModel;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor of the form's model.
        /// </summary>
        /// <param name="aapplicationModel">IApplicationModel</param>
        public CompareHydrographFormModel(IApplicationModel aapplicationModel)
            : base("CompareHydrographFormModel", aapplicationModel)
		{
		}

        #endregion

        #region Methods

        /// <summary>
        /// Event to fire when the form is being disposed.
        /// </summary>
        public override void Dispose()
        {
            // Either field may still be null here because the models are only created when their
            // properties are read; each is set to null after disposal, so a later property read
            // would build a new one.
            if (m_tableModel != null)
            {
                m_tableModel.Dispose();
            }
            m_tableModel = null;
            

            if (m_editorModel != null)
            {
                m_editorModel.Dispose();
            }
            m_editorModel = null;
             

            base.Dispose();
        }

        public void ResetTableModel()
        {
            // Hands the table model's own CollectionFieldListManager back to its ResetEditorModel,
            // so the reset starts again from the same collection.
            CompareHydrographTableModel.ResetEditorModel(CompareHydrographTableModel.CollectionFieldListManager);
        }
        
        /// <summary>
        /// Editor model of compare hydrograph.
        /// </summary>
        public CompareHydrographListViewEditorModel CompareHydrographListViewEditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
                    ISupportElementManager compareHydroListManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
                    // The list-view model gets its own new SupportElementEventChannel and an
                    // UndoManager constructed with 1, not the project's event channel or undo
                    // manager.
                    m_editorModel = new CompareHydrographListViewEditorModel(compareHydroListManager, CurrentNumericPresentationManager, new SupportElementEventChannel(), new UndoManager(1), DomainApplicationModel);
                }

                return m_editorModel;
            }
        }

        /// <summary>
        /// Editor model of the Table.
        /// </summary>
        public CompareHydrographTableEditorModel CompareHydrographTableModel
        {
            get
            {
                if (m_tableModel == null)
                {
                    // Each table model starts from a new collection field list manager from
                    // NewCompareHydrographCollection, registered under the name
                    // HydrographCollection, with the application model passed in through
                    // CollectionEventArgs.
                    m_tableModel = new CompareHydrographTableEditorModel(NewCompareHydrographCollection(), "HydrographCollection", CurrentNumericPresentationManager, new CollectionEventArgs(ApplicationModel));
                }

                return m_tableModel;
            }
        }

        #endregion

        #region Private methods

        /// <summary>  
        /// Returns a new ICollectionFieldListManager for the collection.
        /// </summary>
        /// <returns></returns>
        private ICompareHydrographCollectionFieldListManager NewCompareHydrographCollection()
        {
            // Builds a new manager on every call, so the table model's contents come from the
            // current project's domain data set as it stands when the table model is first
            // created.
            return new CompareHydrographCollectionFieldListManager((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
        }

        #endregion
    }
}
