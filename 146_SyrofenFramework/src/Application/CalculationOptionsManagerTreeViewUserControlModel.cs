/*
 * Docking user-control model that holds a lazily created tree editor model for calculation option
 * managers. The constructor subscribes to the modeling element channel, and when a single
 * calculation-options element is modified the tree refreshes its labels. The project opened,
 * changed and closed handlers are overridden to do nothing, so project events do not affect this
 * panel.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using ModelingElementTypeEnum = Syrofen.Domain.ModelingElementType;

namespace Syrofen.Framework.Application
{
    public abstract class CalculationOptionsManagerTreeViewUserControlModel : SyrofenDockingUserControlModel
    {
        #region fields

        /// <summary>
        /// Created by the editor model factory on first access and cleared in Dispose.
        /// </summary>
        CalculationOptionsManagerTreeViewEditorModel m_treeEditorModel;
        #endregion fields

        #region constructor

        public CalculationOptionsManagerTreeViewUserControlModel(IDomainApplicationModel applicationModel)
            : base("CalculationOptionsManagerTreeViewUserControlModel", applicationModel)
        {
            InitializeEvents();
        }

        #endregion constructor

        #region public methods

        public override void Dispose()
        {
            if (m_treeEditorModel != null) { m_treeEditorModel.Dispose(); }
            m_treeEditorModel = null;
            base.Dispose();
        }

        // Don't allow hide or close - This need to be open all the time as it (currently) is the only way to edit calc option managers

        public override void HandleProjectOpened(ProjectEventArgs e)
        { 
        }

        public override void HandleProjectChanged(ProjectEventArgs e)
        { 
        }

        public override void HandleProjectClosed(ProjectEventArgs e)
        {         
        }
        #endregion

        #region public properties

        public CalculationOptionsManagerTreeViewEditorModel CalculationOptionsManagerTreeViewEditorModel 
        {
            get
            {
                // The casts require the application model to be a DomainApplicationModel and its
                // factory a SyrofenEditorModelFactory.
                if (m_treeEditorModel == null) { m_treeEditorModel = ((SyrofenEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewCalculationOptionsManagerTreeViewEditorModel(); }
                return m_treeEditorModel;
            }
        }


        /// <summary>
        /// Refreshes only when exactly one CalculationOptions element is modified; a change
        /// touching two or more ids is ignored. Reading the property here creates the tree model if
        /// it does not exist yet.
        /// </summary>
        void ModelingElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (e.ElementChangeType == ElementChangeType.ElementsModified &&
                e.ElementTypeID == (int)ModelingElementTypeEnum.CalculationOptions &&
                e.ElementIds.Count == 1)
            {
                CalculationOptionsManagerTreeViewEditorModel.Refresh(TreeNodeChangedType.LabelChanged);
            }
        }
        #endregion public properties

        void InitializeEvents()
        {
            DomainApplicationModel.ModelingElementEventChannel.ElementsChanged += new Support.DomainElementsChangeHandler(ModelingElementEventChannel_ElementsChanged);
        }
    }
}
