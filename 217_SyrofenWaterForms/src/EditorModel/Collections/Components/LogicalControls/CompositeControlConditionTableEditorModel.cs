/*
 * Edits a composite control condition as rows, each pairing a logical operator with a reference to
 * a control condition. InitializeFieldDefinitions wires both columns to choice delegates: the
 * first row may only use If, later rows And or Or, and the condition cell lists just the row's
 * current condition, with new picks made through a find-dialog command. Setting a condition on the
 * first row forces its operator to If. A dialog pick and any operator change both commit the table
 * at once, and an IsCommitting flag stops the operator handler from re-entering through that
 * commit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Forms.Components.LogicalControls;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls
{
    /// <summary>
    /// CompositeControlConditionTableEditorModel
    /// </summary>
    public class CompositeControlConditionTableEditorModel : CollectionElementTableEditorModelBase
    {
        /// <summary>
        /// Backing fields for the public delegate properties, filled from the constructor arguments
        /// and invoked only later, when choices are built or the find dialog runs.
        /// </summary>
        SupportElementManagerDelegate m_delegateControlConditionManager;
        ElementIdDelegate m_delegateElementId;
        FieldDelegate m_delegateControlConditionSummaryField;
        EditorModelDelegate m_delegateEditorModelDelegate;
        IEnumeratedField m_fieldLogicalOperator;
        /// <summary>
        /// Operator choice lists, built on first use and then reused, so each call returns the same
        /// list instance.
        /// </summary>
        IList m_listIfOperator;
        IList m_listAndOrOperator;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeControlConditionTableEditorModel"/> class.
        /// </summary>
        public CompositeControlConditionTableEditorModel(ICollectionFieldListManager aicflm,
            string stringName, NumericPresentationManager anpm, SupportElementManagerDelegate controlActionManagerDelegate,
            ElementIdDelegate parentElementIdDelegate, FieldDelegate controlActionSummaryField, EditorModelDelegate parentEditorModelDelegate,
            IProject assignedProject)
            : base(aicflm, stringName, anpm)
        {
            ControlConditionManagerDelegate = controlActionManagerDelegate;
            ParentElementIdDelegate = parentElementIdDelegate;
            ControlConditionSummaryField = controlActionSummaryField;
            ParentEditorModelDelegate = parentEditorModelDelegate;
            AssignedProject = assignedProject;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="ElementEditorModelBase"/>
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Gets or sets the current position.
        /// </summary>
        public override int Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                base.Position = value;
            }
        }

        /// <summary>
        /// Column headers are fixed, while rows may be added, edited and removed.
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

        public SupportElementManagerDelegate ControlConditionManagerDelegate
        {
            get { return m_delegateControlConditionManager; }
            set { m_delegateControlConditionManager = value; }
        }

        public ElementIdDelegate ParentElementIdDelegate
        {
            get { return m_delegateElementId; }
            set { m_delegateElementId = value; }
        }

        public FieldDelegate ControlConditionSummaryField
        {
            get { return m_delegateControlConditionSummaryField; }
            set { m_delegateControlConditionSummaryField = value; }
        }

        public EditorModelDelegate ParentEditorModelDelegate
        {
            get { return m_delegateEditorModelDelegate; }
            set { m_delegateEditorModelDelegate = value; }
        }

        #region CollectionElementTableEditorModelBase Implementation

        /// <summary>
        /// Must be implemented by derived classes to return a list of field definitions.
        /// Used in the base class constructors.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Condition column: the collection field is wrapped in a ReferenceField and offered as
            // a pick-only choice whose list comes from GetFilteredControlConditionList.
            IEditField fieldControlCondition = null;

            // FieldID
            fieldControlCondition = new ReferenceField(
                (IEditField)CollectionFieldListManager.Field("ControlConditionCollection_ControlCondition"));

            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, fieldControlCondition, fieldControlCondition.Name, fieldControlCondition.DefaultValue));
            // FieldDefinitions[Count - 1] is the definition added on the line above; the operator
            // setup below indexes the same way.
            ChoiceDomainFieldDefinition cdfdControlCondition = (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1];
            cdfdControlCondition.ChoiceDisplayMember = "Key";
            cdfdControlCondition.ChoiceValueMember = "Value";
            cdfdControlCondition.ChoicesDelegate = new ChoicesDelegate(this.GetFilteredControlConditionList);
            // This handler lets a condition change on the first row force that row's operator to
            // If.
            cdfdControlCondition.ValueSet += new EventHandler(this.CompositeControlConditionTableEditorModel_ValueSet);
            cdfdControlCondition.PickOnly = true;
            // Adds a find-condition command to the cell editor that runs FindCondition, since the
            // choice list holds only the row's current condition.
            cdfdControlCondition.ExtraEditCommands.Add(
                new CommandItem(
                    TextManager.Current["findCondition"], new SimpleCommand(this.FindCondition)));

            // LogicalOperator.
            fieldControlCondition = (IEditField)CollectionFieldListManager.Field("LogicalOperator");
            m_fieldLogicalOperator = (IEnumeratedField)fieldControlCondition;
            // Operator column: a pick-only choice filled by GetOperatorForRow, whose ValueSet
            // handler commits each change at once.
            FieldDefinitions.Add(
                new ChoiceDomainFieldDefinition(this, fieldControlCondition, fieldControlCondition.Name, fieldControlCondition.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
                new ChoicesDelegate(this.GetOperatorForRow);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(this.LogicalOperator_ValueSet);
        }

        /// <summary>
        /// InitializeColumnDefinitions
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // Columns are looked up by name, so the operator column (width 12) comes before the
            // condition column (width 33) whatever order the field definitions were added in.
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("LogicalOperator"), 12));
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("ControlConditionCollection_ControlCondition"), 33));
        }

        #endregion

        private IProject AssignedProject { get; set; }
        private bool IsCommitting { get; set; }
        private void CompositeControlConditionTableEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
        }

        /// <summary>
        /// Position -1, an empty table, and a position equal to Count all return an empty list.
        /// Example with 3 rows: positions 0 to 2 get a list, position 3 gets none.
        /// </summary>
        private IList GetFilteredControlConditionList(IFieldDefinition afd, int aintPositionId)
        {
            if (aintPositionId == -1)
            {
                return new ArrayList();
            }

            if (this.Count == 0)
            {
                return new ArrayList();
            }

            if (aintPositionId == this.Count)
            {
                return new ArrayList();
            }

            // Create choices list.
            IDomainFieldDefinition fd = (IDomainFieldDefinition)afd;
            // The cell value is cast straight to int.
            int currentControlConditionId = (int)fd.GetValue(aintPositionId);
            IList choices = new ArrayList();
            // An id of 0, or a positive id the manager no longer holds, shows as a single None
            // entry that still carries the stored id as its value.
            if (currentControlConditionId == 0 ||
                (currentControlConditionId > 0 && !this.ControlConditionManagerDelegate().Exists(currentControlConditionId)))
            {
                // Create simple choice.
                choices.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], currentControlConditionId, DictionaryEntryExStringType.Key));
            }
            else
            {
                // fetch expanded description for the condition into a field.
                IField descField = ControlConditionSummaryField("ControlConditionSummaryField");
                // IsComposite is set only while the summary text is read, and the finally sets it
                // back to false even if the read throws.
                try
                {
                    ((ControlSummaryFieldBase)descField).IsComposite = true;
                    // The entry shows the summary text, keeps the id as its value and is given
                    // GetFieldValue as its value delegate.
                    choices.Add(new VirtualDictionaryEntryEx(
                                    (string)descField.GetValue(currentControlConditionId),
                                    currentControlConditionId,
                                    new GetValueDelegate(GetFieldValue),
                                    DictionaryEntryExStringType.Key));
                }
                finally
                {
                    ((ControlSummaryFieldBase)descField).IsComposite = false;
                }
            }

            return choices;
        }

        /// <summary>
        /// Reads the summary field for an id without setting IsComposite, unlike the entry built in
        /// GetFilteredControlConditionList.
        /// </summary>
        private object GetFieldValue(IFieldDefinition fd, int id)
        {
            IField descField = ControlConditionSummaryField("ControlConditionSummaryField");
            return descField.GetValue(id);
        }

        private IList GetOperatorForRow(IFieldDefinition afd, int aintPosition)
        {
            // Row 0, or no position on an empty table, gets only If; every other case, including
            // -1 on a non-empty table, gets And and Or. Example with 2 rows: position 0 gives If,
            // while 1 or -1 gives And/Or.
            if ((aintPosition == -1 && this.Count == 0) || (aintPosition == 0))
            {
                return GetIfOperator();
            }
            return GetAndOrOperator();
        }

        private IList GetIfOperator()
        {
            // The display text is read from TextManager only when the list is first built.
            if (m_listIfOperator == null)
            {
                m_listIfOperator = new ArrayList(1);
                m_listIfOperator.Add(new DictionaryEntryEx(TextManager.Current["logicaloperator_operatoriftype"],
                                                            (int)LogicalOperatorEnum.OperatorIfType));
            }
            return m_listIfOperator;
        }

        private IList GetAndOrOperator()
        {
            if (m_listAndOrOperator == null)
            {
                m_listAndOrOperator = new ArrayList(2);
                m_listAndOrOperator.Add(new DictionaryEntryEx(TextManager.Current["logicaloperator_operatorandtype"],
                                                            (int)LogicalOperatorEnum.OperatorAndType));
                m_listAndOrOperator.Add(new DictionaryEntryEx(TextManager.Current["logicaloperator_operatorortype"],
                                                            (int)LogicalOperatorEnum.OperatorOrType));
            }
            return m_listAndOrOperator;
        }

        private void CompositeControlConditionTableEditorModel_ValueSet(object sender, EventArgs e)
        {
            // After a condition is set on the first row, that row's operator is set to If.
            if (Position == 0)
            {
                // Set the logical operator to if_
                IPositioningFieldDefinition fieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed("LogicalOperator");
                fieldDefinition.SetValueAt(Position, LogicalOperatorEnum.OperatorIfType);
            }
        }

        /// <summary>
        /// Lets the user pick the control condition referenced by the current row.
        /// </summary>
        private void FindCondition()
        {
            // Navigate to LogicalControl
            IPositioningFieldDefinition fieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed("ControlConditionCollection_ControlCondition");
            // -1 stands for no selection, both when there is no current row and when the stored
            // condition is no longer in the manager; the dialog model receives that value.
            int selectedConditionId = -1;
            int activePosition = Position;
            if (activePosition > -1)
            {
                selectedConditionId = (int)fieldDefinition.GetValueAt(activePosition);
            }

            // Validate
            if (selectedConditionId > 0 && !this.ControlConditionManagerDelegate().Exists(selectedConditionId))
            {
                selectedConditionId = -1;
            }

            // ParentElementIdDelegate is invoked here, so it must be set before the find command
            // runs.
            FindControlConditionFormModel findControlConditionFormModel = new FindControlConditionFormModel(
                AssignedProject.ProjectManager.ApplicationModel, AssignedProject, selectedConditionId, ParentElementIdDelegate(), true);
            FindControlConditionForm f = new FindControlConditionForm(findControlConditionFormModel);

            
            bool committed = false;
            try
            {
                // Get Parent Window
                System.Windows.Forms.IWin32Window parentWindow = ModelessFormRegistry.Current.GetForm(AssignedProject, typeof(LogicalControlsEditorForm));
                // The dialog is owned by the open LogicalControlsEditorForm for this project when
                // one is registered, and otherwise by the application's owner window.
                if (parentWindow == null)
                {
                    parentWindow = AssignedProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window;
                }

                if (FormLibrary.ShowDialog(f, parentWindow, false) == System.Windows.Forms.DialogResult.OK)
                {
                    // Commit model
                    if (activePosition == -1)
                    {
                        activePosition = this.AddNew();
                    }
                    fieldDefinition.SetValueAt(activePosition, findControlConditionFormModel.SelectedConditionID);
                    committed = true;
                }
            }
            finally
            {
                // The form is disposed whatever the dialog result; Commit runs after that and only
                // when a value was written.
                f.Dispose();
                if (committed)
                {
                    this.Commit();
                }
            }
        }

        /// <summary>
        /// Every operator change is committed at once. Commit can raise ValueSet again, so
        /// IsCommitting turns that nested call into a no-op, and the finally clears the flag even
        /// if Commit throws so later changes still commit.
        /// </summary>
        private void LogicalOperator_ValueSet(object sender, EventArgs e)
        {
            // Guard against recursive call due to commit.
            if (IsCommitting)
            {
                return;
            }

            try
            {
                IsCommitting = true;

                // Commit the change immediately so that the logica result is refreshed.
                this.Commit();
            }
            finally
            {
                IsCommitting = false;
            }
        }
    }
}
