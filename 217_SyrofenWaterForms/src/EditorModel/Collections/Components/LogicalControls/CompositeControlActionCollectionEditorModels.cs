/*
 * Builds the one-column grid in which a user edits the list of child actions held by a composite
 * control action. The field definition keeps four delegates and the project, and hands them to
 * each table editor model it creates. The table then reaches the control action manager,
 * summaries, parent element id and parent editor model through those delegates at the moment of
 * use. Each row holds one action id, shown as a pick-only choice whose list contains only that
 * row's current action, so a different action is chosen through the find dialog. That dialog
 * writes the id back and commits. Setting a value commits at once, and the table follows the
 * parent editor model's position changes from construction until Dispose.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Forms.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls
{
    /// <summary>
    /// Collection field definition for the actions of a composite control action.
    /// </summary>
    public class CompositeControlActionCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        #region Fields

        /// <summary>
        /// Delegates for the control action manager, the parent element id, named summary fields
        /// and the parent editor model; they are stored here only to be passed to each table editor
        /// model built by NewTableEditorModelFor.
        /// </summary>
        private SupportElementManagerDelegate m_controlActionManagerDelegate;
        private ElementIdDelegate m_parentElementIdDelegate;
        private FieldDelegate m_controlActionSummaryField;
        private EditorModelDelegate m_parentEditorModelDelegate;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CompositeControlActionCollectionFieldDefinition(string acollectionEditorModelName,
                                                               Type acollectionEditorType,
                                                               IElementEditorModel aeditormodel,
                                                               NumericPresentationManager anpm,
                                                               IField acollectionField,
                                                               string aname,
                                                               object aobjectDefaultValue,
                                                               SupportElementManagerDelegate controlActionManagerDelegate,
                                                               ElementIdDelegate parentElementIdDelegate,
                                                               FieldDelegate controlActionSummaryField,
                                                               EditorModelDelegate parentEditorModelDelegate,
                                                               IProject assignedProject)
            : base(acollectionEditorModelName,
                   acollectionEditorType,
                   aeditormodel,
                   anpm,
                   acollectionField,
                   aname,
                   aobjectDefaultValue)
        {
            m_controlActionManagerDelegate = controlActionManagerDelegate;
            m_parentElementIdDelegate = parentElementIdDelegate;
            m_controlActionSummaryField = controlActionSummaryField;
            m_parentEditorModelDelegate = parentEditorModelDelegate;
            AssignedProject = assignedProject;
        }

        #endregion

        #region Methods, protected

        /// <summary>
        /// Creates the table editor model for the given collection.
        /// </summary>
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            // The collection value must be an ICollectionFieldListManager or the cast throws;
            // every call builds a new table model that shares the same delegates and project.
            return new CompositeControlActionTableEditorModel((ICollectionFieldListManager)acollection,
                                                              Name,
                                                              NumericPresentationManager,
                                                              m_controlActionManagerDelegate,
                                                              m_parentElementIdDelegate,
                                                              m_controlActionSummaryField,
                                                              m_parentEditorModelDelegate,
                                                              AssignedProject);
        }

        #endregion

        #region Properties, private

        private IProject AssignedProject
        {
            get;
            set;
        }

        #endregion
    }

    /// <summary>
    /// Table editor model for the actions of a composite control action.
    /// </summary>
    public class CompositeControlActionTableEditorModel : CollectionElementTableEditorModelBase
    {
        #region Fields

        /// <summary>
        /// Backing stores for the public delegate properties; each delegate is invoked when needed,
        /// so the manager, summary field or editor model it returns is looked up at that moment.
        /// </summary>
        private SupportElementManagerDelegate m_delegateControlActionManager;
        private ElementIdDelegate m_delegateElementId;
        private FieldDelegate m_delegateControlActionSummaryField;
        private EditorModelDelegate m_delegateEditorModelDelegate;
        /// <summary>
        /// Manager fields fetched on first use and cached for the life of this model by the lazy
        /// properties at the end of the class.
        /// </summary>
        private IField m_fieldCompositeActionCount;
        private IField m_fieldActionCollection;
        private IField m_fieldControlActionType;
        /// <summary>
        /// Cache behind DefaultChoices: created empty on first read and reset to null whenever the
        /// parent editor model changes position.
        /// </summary>
        private IDictionary m_dictionaryDefaultValues;
        /// <summary>
        /// True while HandleAction_ValueSet is committing, so a ValueSet raised again during that
        /// commit does not start a second commit.
        /// </summary>
        private bool m_boolIsCommitting;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CompositeControlActionTableEditorModel(ICollectionFieldListManager aicflm,
                                                      string stringName,
                                                      NumericPresentationManager anpm,
                                                      SupportElementManagerDelegate controlActionManagerDelegate,
                                                      ElementIdDelegate parentElementIdDelegate,
                                                      FieldDelegate controlActionSummaryField,
                                                      EditorModelDelegate parentEditorModelDelegate,
                                                      IProject assignedProject)
            : base(aicflm,
                   stringName,
                   anpm)
        {
            ControlActionManagerDelegate = controlActionManagerDelegate;
            ParentElementIdDelegate = parentElementIdDelegate;
            ControlActionSummaryField = controlActionSummaryField;
            ParentEditorModelDelegate = parentEditorModelDelegate;
            AssignedProject = assignedProject;
            // Subscribes so that a change of the parent's position clears the cached default
            // choices; the handler stays attached, and the parent keeps a reference to this model,
            // until Dispose removes it.
            ParentEditorModelDelegate().PositionChanged += new PositionChangeHandler(CompositeControlActionTableEditorModel_PositionChanged);
        }

        #endregion

        #region Methods, public

        /// <summary>
        /// Releases the position change subscription on the parent editor model.
        /// </summary>
        public override void Dispose()
        {
            // A new delegate over the same target and method compares equal, so this removes the
            // handler added in the constructor, provided ParentEditorModelDelegate still returns
            // the same editor model it returned then.
            ParentEditorModelDelegate().PositionChanged -= new PositionChangeHandler(CompositeControlActionTableEditorModel_PositionChanged);
            base.Dispose();
        }

        #endregion

        #region Properties, public

        /// <summary>
        /// Rows may be added, edited and removed, but column header text cannot be edited.
        /// </summary>
        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public override bool AllowNew
        {
            get { return true; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }

        public SupportElementManagerDelegate ControlActionManagerDelegate
        {
            get { return m_delegateControlActionManager; }
            set { m_delegateControlActionManager = value; }
        }

        public ElementIdDelegate ParentElementIdDelegate
        {
            get { return m_delegateElementId; }
            set { m_delegateElementId = value; }
        }

        public FieldDelegate ControlActionSummaryField
        {
            get { return m_delegateControlActionSummaryField; }
            set { m_delegateControlActionSummaryField = value; }
        }

        /// <summary>
        /// Replacing this delegate after construction makes Dispose unsubscribe from whatever the
        /// new delegate returns, not from the model subscribed in the constructor.
        /// </summary>
        public EditorModelDelegate ParentEditorModelDelegate
        {
            get { return m_delegateEditorModelDelegate; }
            set { m_delegateEditorModelDelegate = value; }
        }

        #endregion

        #region Methods, protected

        /// <summary>
        /// Initialize all field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IEditField field = null;
            // The cell value is a control action id, as GetFilteredControlActionList and
            // FindAction read it.
            field = new ReferenceField((IEditField)CollectionFieldListManager.Field("ActionCollection_ControlAction"));
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            // The definition just added is the last one in FieldDefinitions, so it is fetched back
            // by index to be configured.
            ChoiceDomainFieldDefinition choiceFieldDefinition = (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1];
            // Choice entries are DictionaryEntryEx items: the Key text is displayed and the Value,
            // the action id, is stored.
            choiceFieldDefinition.ChoiceDisplayMember = "Key";
            choiceFieldDefinition.ChoiceValueMember = "Value";
            // Pick-only means nothing can be typed; since the choice list holds only the current
            // action, a different action must come from the find command added below.
            choiceFieldDefinition.PickOnly = true;
            choiceFieldDefinition.ChoicesDelegate = new ChoicesDelegate(GetFilteredControlActionList);
            // Every value set in the cell is committed immediately by HandleAction_ValueSet.
            choiceFieldDefinition.ValueSet += new EventHandler(HandleAction_ValueSet);
            choiceFieldDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["findAction"], new SimpleCommand(new CommandDelegate(FindAction))));
        }

        /// <summary>
        /// Initialize all column definitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // A single column of width 35 shows the action choice.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ActionCollection_ControlAction"), 35));
        }

        #endregion

        #region Methods, private

        /// <summary>
        /// Gives no entries for position -1, an empty table, or the new-row position equal to
        /// Count; otherwise gives exactly one entry for the row's current action id. An id of 0, or
        /// a positive id the manager no longer knows, shows the localized none text; any other id,
        /// negative ones included, shows its summary. For example, a row holding id 42 of an
        /// existing action yields one entry whose Key is that action's summary and whose Value is
        /// 42.
        /// </summary>
        private IList GetFilteredControlActionList(IFieldDefinition afd, int aintPositionId)
        {
            if (aintPositionId == -1)
            {
                return new ArrayList();
            }
            if (Count == 0)
            {
                return new ArrayList();
            }
            if (aintPositionId == Count)
            {
                return new ArrayList();
            }

            IDomainFieldDefinition domainFieldDefinition = (IDomainFieldDefinition)afd;
            // The row value is unboxed as an int, so the definition passed in must hold a non-null
            // int at that position.
            int actionId = (int)domainFieldDefinition.GetValue(aintPositionId);
            IList choices = new ArrayList();
            if (actionId == 0 || (actionId > 0 && !ControlActionManagerDelegate().Exists(actionId)))
            {
                choices.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], actionId, DictionaryEntryExStringType.Key));
            }
            else
            {
                // The summary field is looked up by name and must be a ControlSummaryFieldBase;
                // its composite mode is on only while this one value is read, and finally switches
                // it off again even if reading throws.
                IField summaryField = ControlActionSummaryField("ControlActionSummaryField");
                try
                {
                    ((ControlSummaryFieldBase)summaryField).IsComposite = true;
                    choices.Add(new DictionaryEntryEx((string)summaryField.GetValue(actionId), actionId, DictionaryEntryExStringType.Key));
                }
                finally
                {
                    ((ControlSummaryFieldBase)summaryField).IsComposite = false;
                }
            }
            return choices;
        }

        /// <summary>
        /// Reports whether composite action aintId lists aintParentId among its child actions. An
        /// action whose count field is zero is not scanned, null entries are skipped, and the scan
        /// stops at the first match. Example: if action 7 holds actions 3 and 12, IsReferenced(7,
        /// 12) is true and IsReferenced(7, 5) is false.
        /// </summary>
        private bool IsReferenced(int aintId, int aintParentId)
        {
            bool isReferenced = false;
            if ((int)CompositeActionCountField.GetValue(aintId) > 0)
            {
                ICollectionFieldListManager actionCollection = (ICollectionFieldListManager)ActionCollectionField.GetValue(aintId);
                IField actionField = actionCollection.Field("ActionCollection_ControlAction");
                // The values dictionary is indexed by row positions 0 to Count - 1, so its keys
                // must be those positions.
                IDictionary actionIds = actionField.GetValues();
                for (int i = 0; i < actionCollection.Count; i++)
                {
                    if (actionIds[i] != null)
                    {
                        int actionId = (int)actionIds[i];
                        if (actionId == aintParentId)
                        {
                            isReferenced = true;
                            break;
                        }
                    }
                }
            }
            return isReferenced;
        }

        /// <summary>
        /// Any move of the parent editor model invalidates the cached default choices.
        /// </summary>
        private void CompositeControlActionTableEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            m_dictionaryDefaultValues = null;
        }

        /// <summary>
        /// Commits the new value and raises ItemsModified for the current row only.
        /// </summary>
        private void HandleAction_ValueSet(object sender, EventArgs e)
        {
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;
                IList changedPositions = new ArrayList(1);
                changedPositions.Add(Position);
                Commit();
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, changedPositions));
                m_boolIsCommitting = false;
            }
        }

        /// <summary>
        /// Opens the find dialog with the current row's action preselected, and writes the chosen
        /// id back on OK. The preselection is -1 when no existing row is current, or when the row
        /// holds a positive id the manager no longer knows; an id of 0 is passed as 0.
        /// </summary>
        private void FindAction()
        {
            IPositioningFieldDefinition actionFieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed("ActionCollection_ControlAction");
            int selectedActionId = -1;
            if (Position > -1 && Position < Count)
            {
                selectedActionId = (int)actionFieldDefinition.GetValueAt(Position);
            }
            if (selectedActionId > 0 && !ControlActionManagerDelegate().Exists(selectedActionId))
            {
                selectedActionId = -1;
            }

            FindControlActionFormModel formModel = new FindControlActionFormModel(AssignedProject.ProjectManager.ApplicationModel,
                                                                                  AssignedProject,
                                                                                  selectedActionId,
                                                                                  ParentElementIdDelegate(),
                                                                                  true);
            FindControlActionForm form = new FindControlActionForm(formModel);
            try
            {
                // The dialog is owned by this project's open logical controls editor form when
                // there is one, otherwise by the application's owner window.
                IWin32Window owner = ModelessFormRegistry.Current.GetForm(AssignedProject, typeof(LogicalControlsEditorForm));
                if (owner == null)
                {
                    owner = AssignedProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow as IWin32Window;
                }
                if (FormLibrary.ShowDialog(form, owner, false) == DialogResult.OK)
                {
                    // With no current row, OK first adds a new row, so the chosen id lands in that
                    // row before it is committed.
                    if (Position == -1 || Position >= Count)
                    {
                        AddNew();
                    }
                    actionFieldDefinition.SetValueAt(Position, formModel.SelectedActionID);
                    Commit();
                }
            }
            finally
            {
                // The dialog form is disposed whether it closed with OK, was cancelled or threw.
                form.Dispose();
            }
        }

        #endregion

        #region Properties, private

        private IProject AssignedProject
        {
            get;
            set;
        }

        /// <summary>
        /// Fetched from the control action manager on first read and cached; replacing
        /// ControlActionManagerDelegate later does not refresh it.
        /// </summary>
        private IField CompositeActionCountField
        {
            get
            {
                if (m_fieldCompositeActionCount == null)
                {
                    m_fieldCompositeActionCount = ControlActionManagerDelegate().SupportElementField("ActionCollectionCount");
                }
                return m_fieldCompositeActionCount;
            }
        }

        private IField ActionCollectionField
        {
            get
            {
                if (m_fieldActionCollection == null)
                {
                    m_fieldActionCollection = ControlActionManagerDelegate().SupportElementField("ActionCollection");
                }
                return m_fieldActionCollection;
            }
        }

        private IField ControlActionTypeField
        {
            get
            {
                if (m_fieldControlActionType == null)
                {
                    m_fieldControlActionType = ControlActionManagerDelegate().SupportElementField("ControlActionType");
                }
                return m_fieldControlActionType;
            }
        }

        /// <summary>
        /// Recreated empty, with capacity equal to the row count at that moment, on the first read
        /// after construction or after a parent position change.
        /// </summary>
        private IDictionary DefaultChoices
        {
            get
            {
                if (m_dictionaryDefaultValues == null)
                {
                    m_dictionaryDefaultValues = new Hashtable(Count);
                }
                return m_dictionaryDefaultValues;
            }
        }

        #endregion
    }
}
