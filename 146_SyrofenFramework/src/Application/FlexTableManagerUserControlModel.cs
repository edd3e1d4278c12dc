#region


using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Layer to manage building Flex Tables for whole Model.
    /// This class will manage tree editor and will provide a flex table UI.
    /// </summary>
    public class FlexTableManagerUserControlModel : 
        SyrofenDockingUserControlModel, IMessageHandler
    {
        #region data
        /// <summary>
        /// Flex table definition event channel.
        /// </summary>
        private FlexTableDefinitionEventChannel m_flexTableDefinitionEventChannel;

        /// <summary>
        /// SelectionSet Interaction object
        /// </summary>
        private ISelectionSetInteraction m_selectionSetInteraction;

        /// <summary>
        /// Selected Elements Provider
        /// </summary>
        private ISelectedElementsProvider m_selectedElementsProvider;
        
        /// <summary>
        /// Global SelectionInteraction object
        /// </summary>
        private ISelectionInteraction m_selectionInteraction;

        /// <summary>
        /// Editor Model for Flex Table Manager Tree.
        /// </summary>
        private FlexTableManagerTreeEditorModel m_treeModelFlexTableManager;

        /// <summary>
        /// Global definition of Duration field name.  This is designed
        /// to be used only if the flex table design time status can not
        /// determined simply by looking at the table columns.  This occurs
        /// when a table contains 0 columns because none of its criteria is
        /// live but the status should be determined by check if the duration
        /// field is live.
        /// This is used by flextable that contains things like pipe age or
        /// pump status.
        /// </summary>
        private string m_stringDurationFieldName;

        /// <summary>
        /// Indicates this model supports design time status based on
        /// pipe AND node criteria in a flextable.  It does not support
        /// other mixed criteria such as valve, junction, or reservoir.
        /// </summary>
        private bool m_boolSupportsPipeNodeFlexTable;

        #endregion

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="astringName">
        /// FlexTableManagerUserControlModel's display name.
        /// </param>
        /// <param name="amodel">
        /// The application-level object containing command pointers for the nav tree;
        /// </param>
        public FlexTableManagerUserControlModel(string astringName,
            IDomainApplicationModel amodel,
            FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
            ISelectionSetInteraction aselectionSetInteraction,
            ISelectedElementsProvider selectedElementsProvider,
            ISelectionInteraction selectionInteraction)
            : this(
                astringName,
                amodel,
                flexTableDefinitionEventChannel,
                aselectionSetInteraction,
                selectedElementsProvider,
                selectionInteraction,
                null, false)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="astringName">
        /// FlexTableManagerUserControlModel's display name.
        /// </param>
        /// <param name="amodel">
        /// The application-level object containing command pointers for the nav tree;
        /// </param>
        /// <param name="durationFieldName">
        /// This is an optional feature that will allow a model to define
        /// it's own design time option.  This can be left null if not needed.
        /// Really it will be passed in when the pre-existing common field does
        /// not work for you so you can define how to treat the status of those
        /// flextables that have no live, valid, subject elements.
        /// </param>
        /// <param name="supportsPipeNodeFlexTable">
        /// Indicates this model supports design time status based on
        /// pipe AND node criteria in a flextable.  It does not support
        /// other mixed criteria such as valve, junction, or reservoir.
        /// </param>
        public FlexTableManagerUserControlModel(string astringName,
            IDomainApplicationModel amodel,
            FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
            ISelectionSetInteraction aselectionSetInteraction,
            ISelectedElementsProvider selectedElementsProvider,
            ISelectionInteraction selectionInteraction,
            string durationFieldName, bool supportsPipeNodeFlexTable)
            : base(astringName, amodel)
        {
            // The channels and interaction objects are stored as given; nothing here checks them
            // for null, so failures show up only when a command uses them.
            m_flexTableDefinitionEventChannel = flexTableDefinitionEventChannel;
            m_selectionSetInteraction = aselectionSetInteraction;
            m_selectedElementsProvider = selectedElementsProvider;
            m_selectionInteraction = selectionInteraction;
            // A null duration field name is the normal case from the shorter constructor and is
            // passed on unchanged to each flex table form.
            m_stringDurationFieldName = durationFieldName;
            m_boolSupportsPipeNodeFlexTable = supportsPipeNodeFlexTable;
        }

        #endregion

        #region other members

        /// <summary>
        /// Builds specific flex table manager tree model.
        /// </summary>
        public virtual FlexTableManagerTreeEditorModel NewTreeEditorModel(
            object tableEditorModelProvider)
        {
            // Created once; later calls return the same tree model and ignore the new provider
            // argument.
            if (m_treeModelFlexTableManager == null)
            {
                m_treeModelFlexTableManager =
                    new FlexTableManagerTreeEditorModel(
                    this.DomainApplicationModel,
                    ProjectEventChannel,
                    FlexTableDefinitionEventChannel,
                    this,
                    tableEditorModelProvider,
                    SupportsPipeNodeFlexTable,
                    new DomainElementAvailabilityContext((IDomainProjectManager)this.DomainApplicationModel.ProjectManager));
            }

            // Until this has been called, both duplicate commands do nothing because the tree
            // model is still null.
            return m_treeModelFlexTableManager;
        }

        #endregion  
        #region base model method overrides

        /// <summary>
        /// This event handler method is invoked when the current
        /// SyrofenProject changes.
        /// </summary>
        public override void  HandleProjectChanged(ProjectEventArgs e)
        {
                
        }

        /// <summary>
        /// This event handler method is invoked when a SyrofenProject
        /// is closed.
        /// </summary>
        public override void  HandleProjectClosed(ProjectEventArgs e)
        {
                
        }

        /// <summary>
        /// This event handler method is invoked when a SyrofenProject
        /// open.
        /// </summary>
        public override void  HandleProjectOpened(ProjectEventArgs e)
        {
                
        }

        /// <summary>
        /// Create a FlexTableFormModel object with a specified TableEditorModel.
        /// </summary>
        public FlexTableFormModel NewFlexTableFormModel(ITableEditorModel tablemodel, string ahelpId)
        {
            // Each call builds a new form model that shares this control's channels and selection
            // objects and passes on the duration field and pipe/node setting.
            return new FlexTableFormModel(this.DomainApplicationModel,
                tablemodel, FlexTableDefinitionEventChannel,
                SelectionSetInteraction, ahelpId, SelectionInteraction, this.DurationFieldName, this.SupportsPipeNodeFlexTable);
        }

        /// <summary>
        /// Overrides SyrofenUserControlModel's GetActiveSelectionEditorModel() method
        /// to return the current editor model based on the child model's selection.
        /// </summary>
        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            // This form model has no properties grid therefore
            // we do not want to treat a child selection as a selection
            // on this form...
            return null;
        }
        #endregion

        #region IDisposable

        public override void Dispose()
        {
            // The tree model is disposed and cleared so a later NewTreeEditorModel call builds a
            // new one.
            if (m_treeModelFlexTableManager != null)
            {
                m_treeModelFlexTableManager.Dispose();
            }
            m_treeModelFlexTableManager = null;

            base.Dispose();
        }

        #endregion
        #region commands

        /// <summary>
        /// Duplicate flex table to project file as a project specific
        /// flex table.
        /// </summary>
        public void DuplicateAsProjectFlexTable()
        {
            // The command acts on the node selected in the tree; it is skipped silently before the
            // tree model exists.
            if (FlexTableManagerTreeEditorModel != null)
            {
                FlexTableManagerTreeEditorModel.DuplicateAsProjectFlexTable(FlexTableManagerTreeEditorModel.SelectedNodeModel);
            }
        }

        /// <summary>
        /// Duplicate flex table to a common shared location as a shared
        /// flex table.
        /// </summary>
        public void DuplicateAsSharedFlexTable()
        {
            if (FlexTableManagerTreeEditorModel != null)
            {
                FlexTableManagerTreeEditorModel.DuplicateAsSharedFlexTable(FlexTableManagerTreeEditorModel.SelectedNodeModel);
            }
        }

        #endregion

        #region properties


        /// <summary>
        /// Returns the active windows pointer.
        /// </summary>
        public object OwnerWindow
        {
            // Read on every access, so it follows the current owner window.
            get { return this.ApplicationModel.UserInterface.OwnerWindow; }
        }

        /// <summary>
        /// Flex table definition event channel.
        /// </summary>
        public FlexTableDefinitionEventChannel FlexTableDefinitionEventChannel
        {
            get { return m_flexTableDefinitionEventChannel; }
        }
        /// <summary>
        /// Model of the Flex Table Manager Tree in question.
        /// </summary>
        private FlexTableManagerTreeEditorModel FlexTableManagerTreeEditorModel
        {
            get { return m_treeModelFlexTableManager; }
        }


        public bool SupportsPipeNodeFlexTable
        {
            get { return m_boolSupportsPipeNodeFlexTable; }
        }


        #endregion

        #region SelectedElements properties

        /// <summary>
        /// Returns the global selection set interface.
        /// </summary>
        private ISelectionSetInteraction SelectionSetInteraction
        {
            get { return m_selectionSetInteraction; }
        }

        public ISelectedElementsProvider SelectedElementsProvider
        {
            get { return m_selectedElementsProvider; }
        }

        /// <summary>
        /// Returns the global selection interface.
        /// </summary>
        private ISelectionInteraction SelectionInteraction
        {
            get { return m_selectionInteraction; }
        }

        private string DurationFieldName
        {
            get { return m_stringDurationFieldName; }
        }

        #endregion
        #region IMessageHandler Members

        /// <summary>
        /// Warnings sent to this handler are discarded.
        /// </summary>
        public void ShowWarning(string astringMessage)
        {
        }
        #endregion
    }
}
