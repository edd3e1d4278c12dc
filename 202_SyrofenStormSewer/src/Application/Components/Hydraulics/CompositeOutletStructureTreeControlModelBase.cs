/*
 * Abstract base for the composite outlet structure tree control. It keeps the pond maker flag,
 * owner window and pond maker handler given at construction, and builds the tree editor model
 * lazily through a subclass factory. Computing, validation and status form handling are left to
 * subclasses. Ok commits the tree model before the base Ok handling, and Dispose releases it.
 * Subclasses report results through ShowUserNotifications, which skips the dialog during test runs
 * and batch runs.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.EditorModel.Components;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Support;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewer.Application.Components.Hydraulics
{
    public abstract class CompositeOutletStructureTreeControlModelBase : SyrofenUserControlModel, IMessageHandler
    {
        #region Constructors
        /// <summary>
        /// The three values are stored once and exposed only through read-only protected
        /// properties, so subclasses cannot replace them later.
        /// </summary>
        public CompositeOutletStructureTreeControlModelBase(IApplicationModel aapplicationModel, bool isPondMaker, object ownerWindow, IPondMakerHandler pondMakerHandler)
            : base("CompositeOutletStructureTreeControlModel", aapplicationModel)
        {
            m_boolIsPondMaker = isPondMaker;
            m_ownerWindow = ownerWindow;
            m_pondMakerHandler = pondMakerHandler;
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Commit the composite structure tree model, then complete the base Ok handling.
        /// </summary>
        public override void Ok()
        {
            // Because of the null check, Ok commits only a tree model already built through the
            // property; it does not create one just to commit it.
            if (m_treeModelCompositeStructures != null)
            {
                m_treeModelCompositeStructures.Commit();
            }
            base.Ok();
        }
        public abstract bool Compute(bool isBatchrun, object ownerWindow);
        /// <summary>
        /// This overload targets a single outlet structure by id, while the other overload takes no
        /// id.
        /// </summary>
        public abstract bool Compute(int outletStructureId, bool isBatchrun, object ownerWindow);
        public abstract bool Validate(ITreeNodeModel node, bool isComputing, bool isBatchrun, object ownerWindow);

        protected abstract void SetOwnerSize(INumericalEngine numericalEngine);
        protected abstract Object SetupStatusForm(INumericalEngine numericalEngine);

        protected abstract void TearDownStatusForm(INumericalEngine numericalEngine, object statusForm);

        public abstract void ComputeAll(object ownerWindow);


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public override void Dispose()
        {
            if (m_treeModelCompositeStructures != null)
            {
                m_treeModelCompositeStructures.Dispose();
            }
            m_treeModelCompositeStructures = null;

            base.Dispose();
        }

        public void ShowWarning(string astringMessage)
        {
        }

        /// <summary>
        /// Goes up one level only. A node with a parent yields that parent, while a node with no
        /// parent, or null, is returned unchanged. For a node three levels deep, the result is its
        /// direct parent, not the top of the tree.
        /// </summary>
        public IStructureTreeNodeModel GetRootNodeFor(IStructureTreeNodeModel structureNode)
        {
            IStructureTreeNodeModel root = structureNode;
            if ((structureNode != null) && structureNode.Parent != null)
            {
                root = structureNode.Parent;
            }
            return root;
        }

        #endregion //Methods

        #region Properties

        /// <summary>
        /// Created on the first read through NewCompositeOutletStructureTreeModel and kept until
        /// Dispose, so Ok and Dispose act on the same instance.
        /// </summary>
        public CompositeOutletStructureTreeEditorModelBase CompositeOutletStructureTreeEditorModel
        {
            get
            {
                if (m_treeModelCompositeStructures == null)
                {
                    m_treeModelCompositeStructures = NewCompositeOutletStructureTreeModel();
                }
                return m_treeModelCompositeStructures;
            }
        }
        protected bool IsPondMaker
        {
            get { return m_boolIsPondMaker; }
        }
        protected Object OwnerWindow
        {
            get { return m_ownerWindow; }
        }
        protected IPondMakerHandler PondMakerHandler
        {
            get { return m_pondMakerHandler; }
        }
        #endregion //Properties

        #region Private Methods

        protected abstract CompositeOutletStructureTreeEditorModelBase NewCompositeOutletStructureTreeModel();

        /// <summary>
        /// Returns before building anything when a test unit is running or during a batch run.
        /// Otherwise it gathers the notifications into a new manager for the current project and
        /// wraps them in the no-lock control and form models. It then shows the detail form
        /// non-modally over the given owner window.
        /// </summary>
        protected void ShowUserNotifications(IUserNotification[] un, object ownerWindow, bool isBatchrun)
        {
            if (Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning()) { return; }
            if (isBatchrun) { return; }
            IUserNotificationManager userNotificationManager = new UserNotificationManager(this.DomainApplicationModel.ProjectManager, this.DomainApplicationModel.ProjectManager.CurrentProject);
            userNotificationManager.AddRange(un);
            StandardUserNotificationUserControlModel standardUserNotificationUserControlModel = new StandardUserNotificationNoLockUserControlModel(this.DomainApplicationModel, userNotificationManager, null);
            UserNotificationDetailEditorFormModel userNotificationDetailEditorFormModel = new UserNotificationDetailEditorNoLockFormModel(standardUserNotificationUserControlModel, userNotificationManager, null);
            UserNotificationDetailEditorForm userNotificationDetailEditorForm = new UserNotificationDetailEditorForm(userNotificationDetailEditorFormModel);
            FormLibrary.Show(userNotificationDetailEditorForm, ownerWindow);
        }
        #endregion //Private Methods

        #region Fields

        private CompositeOutletStructureTreeEditorModelBase m_treeModelCompositeStructures;
        private bool m_boolIsPondMaker;
        private IPondMakerHandler m_pondMakerHandler;
        private object m_ownerWindow;

        #endregion //Fields
    }
}
