/*
 * Hosts a condition picker field above a nested condition editor and keeps both in step with one
 * shared model. Choosing, adding or finding a condition writes its id into the field definition,
 * commits the models and refreshes both controls. RefreshUserControl turns the field's current int
 * value into the editor model's element id, or sets the position to -1 when no int is selected.
 * Model ItemsChanged and PositionChanged events are attached in InitializeEvents and detached once
 * in DisposeEvents; their refreshes are guarded by m_boolRefreshing against re-entry and filtered
 * by m_boolItemsModifiedOnly while an add is running. Summary and item changes from the nested
 * editor are re-raised to this control's own subscribers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Forms.Components.LogicalControls;


using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
	public partial class LogicalControlConditionEditorUserControl : SyrofenUserControl
	{
        #region Delegates and Events

        /// <summary>
        /// Raised after the nested editor refreshes its summary, after a combo selection is
        /// committed and after any add or find completes.
        /// </summary>
        public event EventHandler SummaryRefreshed;
        /// <summary>
        /// Relays the nested editor's ItemsChanged with its original sender and arguments.
        /// </summary>
        public event ItemsChangedEventHandler ItemsChanged;
        #endregion

        #region Fields

        /// <summary>
        /// Re-entrancy guard set while a model ItemsChanged event is being handled. While it is
        /// true, PositionChanged events also trigger RefreshUserControl.
        /// </summary>
        private bool m_boolRefreshing;
        /// <summary>
        /// True only for the duration of an add-condition handler. While set, model ItemsChanged
        /// events other than ItemsModified are ignored.
        /// </summary>
        private bool m_boolItemsModifiedOnly;

        #endregion  //Fields

        #region Construction and Destruction

        public LogicalControlConditionEditorUserControl()
        {
            InitializeComponent();
        }

        #endregion  //Construction and Destruction

        #region Private Methods
        #endregion  //Private Methods

        #region Event Handlers
        #endregion  //Event Handlers

        #region Public Methods

        public void Commit() {
            // Pushes pending edits in the nested condition editor into its model.
            controlConditionEditorUserControl.Commit();
        }

        #endregion  //Public Methods : SyrofenUserControl

        #region Properties : SyrofenUserControl

        public override void RefreshUserControl()
        {
            // Reads the condition currently selected in the picker field; anything other than an
            // int counts as no selection.
            object rawIndex = fieldDefintiionControlCondition.FieldDefinition.Value;

            if (rawIndex != null && rawIndex is int)
            {
                // Example: value 7 with ElementId 5 calls UpdateElementID(7). Value 5 with
                // ElementId 5 and Position 2 changes nothing. Value 5 with Position -1 reloads
                // element 5 so a cleared position is restored.
                if ((int)rawIndex != LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.ElementId ||
                    LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Position == -1)
                {
                    LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.UpdateElementID((int)rawIndex);
                }
            }
            else
            {
                // No int selected, so the editor model's position is set to -1.
                LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Position = -1;
            }

            // Runs in every case, so the field and the nested editor redraw even when the model
            // was left unchanged.
            RefreshBoundControls();
        }

        #endregion  //Properties : SyrofenUserControl

        #region Public Member Definitions
        #endregion  //Public Member Definitions

        #region Public Member Declarations
        #endregion  //Public Member Declarations

        #region Properties

        public Boolean IsControlEditing
        {
            // Passes straight through to the nested editor; this control keeps no editing state of
            // its own.
            get { return controlConditionEditorUserControl.IsControlEditing; }
            set { controlConditionEditorUserControl.IsControlEditing = value; }
        }

        public bool RefreshCollection
        {
            // Reads false in design mode or when no model of the expected type is loaded, without
            // consulting the nested editor.
            get { return !DesignMode && LogicalControlConditionEditorUserControlModel != null && controlConditionEditorUserControl.RefreshCollection;}
            set
            {
                // Under the same conditions the setter does nothing.
                if ( !DesignMode && LogicalControlConditionEditorUserControlModel != null)
                {
                    controlConditionEditorUserControl.RefreshCollection = value;
                }
            }
        }

        #endregion  //Properties

        //-----------------------------
        #region Public method overrides
        //-----------------------------

        #endregion


        #region Protected method overrides

        protected override void InitializeBindings()
        {
            // The read-only delegate and field definition must be set before SetToolTip, which
            // reads FieldDefinition.Label and its ExtraEditCommands.
            fieldDefintiionControlCondition.ReadOnlyDelegate = ControlConditionReadOnly;
            fieldDefintiionControlCondition.FieldDefinition = LogicalControlConditionEditorUserControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("IdahoControl_ControlCondition");
            // One image list is shared by both extra buttons: index 0 holds the find12 icon and
            // index 1 the selectbyelement12 icon.
            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(12, 12);
            imageList.Images.Add(new Icon((Icon) Syrofen.Support.Support.GraphicResourceManager.Current["find12"], new Size(12, 12)));
            imageList.Images.Add(new Icon((Icon) Syrofen.Support.Support.GraphicResourceManager.Current["selectbyelement12"], new Size(12, 12)));
            fieldDefintiionControlCondition.ExtraEditButton.Text = string.Empty;
            fieldDefintiionControlCondition.ExtraEditButton.FlatStyle = FlatStyle.Standard;
            fieldDefintiionControlCondition.ExtraEditButton.ImageList = imageList;
            // The first extra button shows the selectbyelement12 icon.
            fieldDefintiionControlCondition.ExtraEditButton.ImageIndex = 1;
            fieldDefintiionControlCondition.ExtraEditButton.ImageAlign = ContentAlignment.MiddleCenter;

            fieldDefintiionControlCondition.ExtraEditButton2.Text = string.Empty;
            fieldDefintiionControlCondition.ExtraEditButton2.FlatStyle = FlatStyle.Standard;
            fieldDefintiionControlCondition.ExtraEditButton2.ImageList = imageList;
            // The second extra button shows the find12 icon; the designer wires its command to
            // HandleFindCondition.
            fieldDefintiionControlCondition.ExtraEditButton2.ImageIndex = 0;
            fieldDefintiionControlCondition.ExtraEditButton2.ImageAlign = ContentAlignment.MiddleCenter;

            SetToolTip(fieldDefintiionControlCondition);


            // The nested editor is loaded before AdjustInputControls, which lines its inputs up
            // with the picker's input box, extra button and dropdown button positions.
            controlConditionEditorUserControl.LoadUserControl(LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel);
            controlConditionEditorUserControl.AdjustInputControls(fieldDefintiionControlCondition.ActiveInputControl.Left,
                                                                        fieldDefintiionControlCondition.ActiveInputControl.Width,
                                                                        fieldDefintiionControlCondition.ExtraEditButton.Left,
                                                                        fieldDefintiionControlCondition.DropdownButton.Left);
        }

        protected override void InitializeEvents()
		{
            // Both handlers attach to the inner editor model and are removed in DisposeEvents.
            LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.ItemsChanged += ControlConditionEditorModel_ItemsChanged;
            LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.PositionChanged += ControlConditionEditorModel_PositionChanged;
		}

		#region DisposeEvents Members
			
		/// <summary>
		/// Master disposable flag
		/// </summary>
		private bool m_boolEventsDisposed = false;

		protected override void DisposeEvents()
		{
			// Detaching runs at most once, however many times DisposeEvents is called.
			if(!EventsDisposed)
			{
				// Handlers are detached only while the model is not yet disposed.
				if(!LogicalControlConditionEditorUserControlModel.IsDisposed)
				{
					LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.ItemsChanged -= ControlConditionEditorModel_ItemsChanged;
					LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.PositionChanged -= ControlConditionEditorModel_PositionChanged;
				}

				 // Set even when the model was already disposed, so later calls do nothing.
				 EventsDisposed = true;
			}
		}

		#endregion

		protected override void InitializeText()
		{
			// Adds nothing beyond the base behaviour.
			base.InitializeText();
		}

		protected override void InitializeVisually()
		{
			base.InitializeVisually(); 
		}

		/// <summary>
		/// Redraws the picker from its field definition, then tells the nested editor the inner
		/// model's current position, which may be -1.
		/// </summary>
		protected override void RefreshBoundControls()
		{
            fieldDefintiionControlCondition.RefreshControls();
            controlConditionEditorUserControl.UpdateUI(new PositionEventArgs(LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Position));
		}

         #endregion

        #region Private Properties

        /// <summary>
        /// Shortcut that raises SummaryRefreshed with commit set to true.
        /// </summary>
        private void OnSummaryRefreshed()
        {
            OnSummaryRefreshed(true);
        }

        private void OnItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            // The null check skips the call when nothing is subscribed.
            if (ItemsChanged != null)
            {
                ItemsChanged(sender, e);
            }
        }

        /// <summary>
        /// The commit argument is not read; the event is raised with this control as sender and
        /// empty arguments.
        /// </summary>
        private void OnSummaryRefreshed(bool commit)
        {
            if (SummaryRefreshed != null)
            {
                SummaryRefreshed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gives the input box, field label and unit label the field definition's label as their
        /// tooltip text.
        /// </summary>
        private void SetToolTip(FieldDefinitionControl control)
        {
            toolTipCondition.SetToolTip(control.ActiveInputControl, control.FieldDefinition.Label);
            toolTipCondition.SetToolTip(control.FieldLabel, control.FieldDefinition.Label);
            toolTipCondition.SetToolTip(control.UnitLabel, control.FieldDefinition.Label);
            // The extra buttons take their tooltips from the labels of extra edit commands 0 and
            // 2.
            if (control.FieldDefinition.ExtraEditCommands.Count > 0)
            {
                toolTipCondition.SetToolTip(control.ExtraEditButton, control.FieldDefinition.ExtraEditCommands[0].Label);
                toolTipCondition.SetToolTip(control.ExtraEditButton2, control.FieldDefinition.ExtraEditCommands[2].Label);
            }
        }
        
        #endregion  //Private Properties

        #region Model

        private Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlConditionEditorUserControlModel LogicalControlConditionEditorUserControlModel
        {
            // The `as` cast yields null when no model is loaded or it has another type;
            // RefreshCollection checks for this.
            get { return UserControlModel as Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlConditionEditorUserControlModel; }
        }

        #endregion  //Model

        #region Toolbar/Command Access
        #endregion  //Toolbar/Command Access

        #region UserControl-specific Overrides
        #endregion  //UserControl-specific Overrides

        #region EventHandlers
        #endregion  //EventHandlers

        #region Private Properties
        #endregion  //Private Properties

        #region AppBar Private Properties
        /// <summary>
        /// Indicates whether the model event handlers have been detached.
        /// </summary>
        private bool EventsDisposed
        {
            // Backing accessors for m_boolEventsDisposed.
            get
            {
                return m_boolEventsDisposed;
            }
            set
            {
                m_boolEventsDisposed = value;
            }
        }
        #endregion  //AppBar Private Properties

        #region AppBar Private Methods
        #endregion  //AppBar Private Methods

        #region AppBar Methods
        #endregion  //AppBar Methods

        //********************************
        #region Form/Control Event Handlers : LogicalControlConditionEditorUserControl
        //********************************

        private void ControlConditionEditorModel_ItemsChanged(Object aobject, ItemsChangedEventArgs e)
        {
            // Passes ItemsModified events always and other change types only when no add is
            // running. Example: an ItemsAdded event raised during an add is dropped, while an
            // ItemsModified event still refreshes the bound controls.
            if (e.ItemChangeType == ItemChangeType.ItemsModified || !m_boolItemsModifiedOnly)
            {

                // Skipped while this control or the nested editor is already refreshing, so a
                // refresh that raises further model events does not recurse.
                if (!m_boolRefreshing && !controlConditionEditorUserControl.IsRefreshing) 
                {
                    m_boolRefreshing = true;
                    
                    try
	                {
                        // Only item additions, or position changes outside an add, re-sync the
                        // picker value with the model before the redraw.
                        if (e.ItemChangeType == ItemChangeType.ItemsAdded ||  (e.ItemChangeType == ItemChangeType.PositionChanged && !m_boolItemsModifiedOnly) )
	                    {
                            RefreshUserControl();
                            // The nested editor is given the position read through
                            // ControlConditionListViewControlModel.
                            controlConditionEditorUserControl.UpdateUI(new PositionEventArgs(LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.Position));
		                }
	                    
                        // Runs for every event that passes the guards, including after the re-sync
                        // above.
                        RefreshBoundControls();
	                }
	                finally
	                {
		                // Cleared in finally so an exception during refresh does not block later
		                // events.
		                m_boolRefreshing = false;
	                }
	            }
	        }
        }

        private void LogicalControlConditionEditorUserControl_EnabledChanged(object sender, EventArgs e)
        {
            // Passes this control's enabled state on to the nested editor.
            controlConditionEditorUserControl.Enabled = Enabled;
        }

        //********************************
        #endregion  //Form Event Handlers : LogicalControlConditionEditorUserControl
        //********************************

        #region Designer generated code \ Control Event Handlers

        private void controlConditionEditorUserControl_SummaryRefreshed(object sender, EventArgs e)
        {
            // The picker is redrawn first so its shown value matches the summary before
            // subscribers are told.
            fieldDefintiionControlCondition.RefreshControls();
            OnSummaryRefreshed();
        }


        private void fieldDefintiionControlCondition_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            // The nested editor's edits are committed before the list view editor model commits
            // the new selection. RefreshUserControl then loads the chosen element.
            controlConditionEditorUserControl.Commit();
            LogicalControlConditionEditorUserControlModel.ControlListViewEditorModel.Commit();
            RefreshUserControl();
            OnSummaryRefreshed();
        }

        private void controlConditionEditorUserControl_ItemsChanged(Object aobject, ItemsChangedEventArgs e)
        {
            // The picker and the nested editor are redrawn before the change is relayed to
            // subscribers.
            RefreshBoundControls();
            OnItemsChanged(aobject, e);
        }

        private void fieldDefintiionControlCondition_ExtraEditCommandExecuted(object sender, EventArgs e)
        {
            // Suppresses the ItemsAdded event from the add, so the model handler does not re-run
            // RefreshUserControl during the insertion.
            m_boolItemsModifiedOnly = true;
            try
            {
                // The id returned by AddSimpleCondition becomes the picker's value. It is
                // committed to the list view editor model before the nested editor commits.
                fieldDefintiionControlCondition.FieldDefinition.Value = controlConditionEditorUserControl.AddSimpleCondition();
                LogicalControlConditionEditorUserControlModel.ControlListViewEditorModel.Commit();
                controlConditionEditorUserControl.Commit();
                RefreshBoundControls();
                OnSummaryRefreshed();
            }
            finally
            {
                // Reset in finally so a failed add does not leave later events filtered.
                m_boolItemsModifiedOnly = false;
            }
        }

        /// <summary>
        /// Same sequence as the simple add, but creates a composite condition. It is reached from
        /// the dropdown menu.
        /// </summary>
        private void ExtraEditButton2_Click(object sender, EventArgs e)
        {
            m_boolItemsModifiedOnly = true;
            try
            {
                fieldDefintiionControlCondition.FieldDefinition.Value = controlConditionEditorUserControl.AddCompositeCondition();
                LogicalControlConditionEditorUserControlModel.ControlListViewEditorModel.Commit();
                controlConditionEditorUserControl.Commit();
                RefreshBoundControls();
                OnSummaryRefreshed();
            }
            finally
            {
                m_boolItemsModifiedOnly = false;
            }


        }

        private void ControlConditionEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            if (m_boolRefreshing)
            {
                // Only position changes raised during an items-changed refresh re-sync the
                // picker's value with the model.
                RefreshUserControl();
            }
        }

        #endregion

        private bool ControlConditionReadOnly(IFieldDefinition fd, int id)
        {
            // Returns false for every field definition and id, so the picker is never read-only.
            return false;
        }

        #region Designer generated code \ Additional Control Event Handlers

        private void fieldDefintiionControlCondition_DropDownMenuRequested(Object aobject, ListViewControlMenuEventArgs e)
        {
            // The sender is taken to be the field definition whose extra edit commands label the
            // menu.
            IFieldDefinition fieldDefinition = (IFieldDefinition)aobject;
            // Menu entries call the same handlers as the buttons: command 0 adds a simple
            // condition, command 1 a composite one, and command 2 opens the find dialog.
            TaggedMenuItem menuItem = new TaggedMenuItem(fieldDefinition.ExtraEditCommands[0].Label, fieldDefintiionControlCondition_ExtraEditCommandExecuted);
            // Only this entry is tagged with its command; the others are tagged with the field
            // definition.
            menuItem.Tag = fieldDefinition.ExtraEditCommands[0];
            e.ContextMenu.MenuItems.Add(menuItem);

            menuItem = new TaggedMenuItem(fieldDefinition.ExtraEditCommands[1].Label, ExtraEditButton2_Click);
            menuItem.Tag = fieldDefinition;
            e.ContextMenu.MenuItems.Add(menuItem);

            // A "-" caption adds a separator line between the add entries and the find entry.
            menuItem = new TaggedMenuItem("-");
            e.ContextMenu.MenuItems.Add(menuItem);

            menuItem = new TaggedMenuItem(fieldDefinition.ExtraEditCommands[2].Label, HandleFindCondition);
            menuItem.Tag = fieldDefinition;
            e.ContextMenu.MenuItems.Add(menuItem);
        }
        private void HandleFindCondition(Object aobject, EventArgs e)
        {
            // The dialog gets a fresh form model from this control's model, and the chosen id is
            // read back from it.
            FindControlConditionFormModel formModel = LogicalControlConditionEditorUserControlModel.NewFindControlConditionFormModel();
            FindControlConditionForm form = new FindControlConditionForm(formModel);
            try
            {
                // Nothing changes unless the dialog returns OK.
                if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK)
                {
                    // Pending edits in the nested editor are committed before the picker's value
                    // is replaced by the found condition's id.
                    Commit();
                    fieldDefintiionControlCondition.FieldDefinition.Value = formModel.SelectedConditionID;
                    LogicalControlConditionEditorUserControlModel.ControlListViewEditorModel.Commit();
                    controlConditionEditorUserControl.Commit();
                    RefreshBoundControls();
                    OnSummaryRefreshed();
                }
            }
            finally
            {
                // The form is disposed in finally, whether the dialog was accepted, cancelled or
                // threw an exception.
                form.Dispose();
            }

        }


        #endregion

    }
}
