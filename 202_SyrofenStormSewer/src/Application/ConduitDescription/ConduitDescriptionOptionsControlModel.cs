/*
 * Hosts the conduit description options dialog by lazily building two child editor models: one
 * over a fresh options element and one over the shape grid table. Each child gets its own local
 * undo manager and is put into edit mode as soon as it is built. Ok ends the edits on both
 * children and commits them before the base Ok. Cancel cancels both edits, then undoes every
 * recorded change on both undo managers before the base Cancel. Dispose releases whichever child
 * models exist.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.ConduitDescription;
using Syrofen.StormSewer.Manager.ConduitDescription;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.Application.ConduitDescription
{
    public class ConduitDescriptionOptionsControlModel : SyrofenUserControlModel		
    {
        #region Fields

        /// <summary>
        /// Each child model is created on first read of its matching property, so Dispose checks
        /// for null in case a property was never read.
        /// </summary>
        ConduitDescriptionOptionsEditorModel m_conduitDescriptionOptionsEditorModel;
        ConduitDescriptionOptionsShapeGridTableEditorModel m_conduitDescriptionOptionsShapeGridTableEditorModel;

        /// <summary>
        /// These undo managers are created together with the table and options editor models
        /// respectively, stay null until that model is first built, and are dropped by Dispose.
        /// </summary>
        UndoManager m_undomanagerLocalTable;
        UndoManager m_undomanagerLocal;

        #endregion

        #region C'Tor/D'tor

        public ConduitDescriptionOptionsControlModel(IApplicationModel aapplicationModel)
            : base("ConduitDescriptionOptionsControlModel", aapplicationModel)
        {
        }

        #endregion

        #region Public Methods

        public IApplicationModel AppModel
        {
            get { return ApplicationModel; }
        }

        #endregion 

        #region Override Methods

        public override void Dispose()
        {
            if (null != m_conduitDescriptionOptionsEditorModel)
                m_conduitDescriptionOptionsEditorModel.Dispose();
            if (null != m_conduitDescriptionOptionsShapeGridTableEditorModel)
                m_conduitDescriptionOptionsShapeGridTableEditorModel.Dispose();
            m_undomanagerLocal = null;
            m_undomanagerLocalTable = null;
            
            base.Dispose();
        }

        public override void Ok()
        {
            // Reading each property here creates the child if it was never opened, so even an
            // unopened child runs BeginEdit, EndEdit and Commit in that order. Edits are ended on
            // both children before either one commits.
            ConduitDescriptionOptionsEditorModel.EndEdit();
            ConduitDescriptionOptionsShapeGridTableEditorModel.EndEdit();

            ConduitDescriptionOptionsEditorModel.Commit();
            ConduitDescriptionOptionsShapeGridTableEditorModel.Commit();


            base.Ok();
        }

        public override void Cancel()
        {
            // Touching the editor model properties first matters because their getters create the
            // undo managers, so both managers are non-null by the time the undo loops read them.
            ConduitDescriptionOptionsEditorModel.CancelEdit();
            ConduitDescriptionOptionsShapeGridTableEditorModel.CancelEdit();           
            // Undo repeats while CanUndo is true, reversing the recorded table changes newest
            // first.
            while(TableLocalUndoManager.CanUndo())
            {
                TableLocalUndoManager.Undo();
            }
            // Every recorded options change is undone, as for the table.
            while(LocalUndoManager.CanUndo())
            {
                LocalUndoManager.Undo();
            }


            base.Cancel();
        }

        #endregion 

        #region Child Editor Models

        public ConduitDescriptionOptionsEditorModel ConduitDescriptionOptionsEditorModel
        {
            get
            {
                if (null == m_conduitDescriptionOptionsEditorModel)
                {
                    m_conduitDescriptionOptionsEditorModel = NewConduitDescriptionOptionsEditorModel();
                }

                return m_conduitDescriptionOptionsEditorModel;
            }
        }

        public ConduitDescriptionOptionsShapeGridTableEditorModel ConduitDescriptionOptionsShapeGridTableEditorModel
        {
            get
            {
                if (null == m_conduitDescriptionOptionsShapeGridTableEditorModel)
                {
                    m_conduitDescriptionOptionsShapeGridTableEditorModel = NewConduitDescriptionOptionsShapeGridTableEditorModel();
                }

                return m_conduitDescriptionOptionsShapeGridTableEditorModel;
            }
        }
        #endregion
        
        #region Element Factories

        /// <summary>
        /// Each read builds a new element, so the options editor model and the table editor model
        /// each receive their own instance rather than a shared one. Because the property is
        /// virtual, a subclass can return a different element.
        /// </summary>
        public virtual ConduitDescriptionOptionsElement ConduitDescriptionOptionsElement
        {
            get
            {
                ConduitDescriptionOptionsElement conduitDescriptionOptionsElement = new ConduitDescriptionOptionsElement();
                return conduitDescriptionOptionsElement;
            }
        }
        public virtual ConduitDescriptionOptionsShapeGridManager ConduitDescriptionOptionsShapeGridManager
        {
            get
            {
                // The manager is built over the associated project's domain data set, so
                // AssociatedProject must implement IDomainProject for the cast to succeed.
                ConduitDescriptionOptionsShapeGridManager conduitDescriptionOptionsShapeGridManager = new ConduitDescriptionOptionsShapeGridManager(((IDomainProject)AssociatedProject).DomainDataSet);

                return conduitDescriptionOptionsShapeGridManager;
            }
        }
        #endregion
        
        #region Private Methods

        private ConduitDescriptionOptionsEditorModel NewConduitDescriptionOptionsEditorModel()
        {
            ConduitDescriptionOptionsEditorModel conduitDescriptionOptionsEditorModel = new ConduitDescriptionOptionsEditorModel(this.ConduitDescriptionOptionsElement);
            // The undo manager is created and attached before BeginEdit, so changes from the start
            // of the edit are recorded and Cancel can roll them back.
            m_undomanagerLocal = new UndoManager(1000);
            conduitDescriptionOptionsEditorModel.UndoManager = LocalUndoManager;
            conduitDescriptionOptionsEditorModel.BeginEdit();
            return conduitDescriptionOptionsEditorModel;
        }

        private ConduitDescriptionOptionsShapeGridTableEditorModel NewConduitDescriptionOptionsShapeGridTableEditorModel()
        {
            // The table editor model gets the project's domain data set, a new shape grid manager,
            // the current numeric presentation manager and its own fresh options element.
            ConduitDescriptionOptionsShapeGridTableEditorModel conduitDescriptionOptionsShapeGridTableEditorModel = new ConduitDescriptionOptionsShapeGridTableEditorModel(((IDomainProject)AssociatedProject).DomainDataSet, this.ConduitDescriptionOptionsShapeGridManager, CurrentNumericPresentationManager, this.ConduitDescriptionOptionsElement);
            m_undomanagerLocalTable = new UndoManager(1000);
            conduitDescriptionOptionsShapeGridTableEditorModel.UndoManager = TableLocalUndoManager;
            conduitDescriptionOptionsShapeGridTableEditorModel.BeginEdit();
            return conduitDescriptionOptionsShapeGridTableEditorModel;
        }
        #endregion 

        #region Properties

        UndoManager TableLocalUndoManager
        {
            get { return m_undomanagerLocalTable; }
        }

        UndoManager LocalUndoManager
        {
            get { return m_undomanagerLocal; }
        }
        #endregion

    }
}
