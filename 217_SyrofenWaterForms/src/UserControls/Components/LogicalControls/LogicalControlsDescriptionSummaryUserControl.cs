/*
 * A Windows Forms user control that edits a logical control's description text, a "define
 * description" flag and a summary note, each through a field definition taken from its model.
 * InitializeBindings attaches those field definitions to the three child controls and adjusts
 * their layout. A mask button offers tokens that are inserted into the description text. Leaving
 * the description box writes its text back to the model and raises DescriptionChanged. Setting the
 * define flag refreshes the view, enables or disables the mask button, may restore the default
 * description, and raises DefineDescriptionChanged. UnloadUserControl clears every binding and
 * sets the disposed flag that DisposeEvents checks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
    public partial class LogicalControlsDescriptionSummaryUserControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl
    {
        # region Constructors.
        /// <summary>
        /// Only builds the designer layout; nothing is bound until a model is loaded.
        /// </summary>
        public LogicalControlsDescriptionSummaryUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Events
        /// <summary>
        /// Occurs when the define description value changes.
        /// </summary>
        public event EventHandler DefineDescriptionChanged;

        /// <summary>
        /// Occurs when the description text changes.
        /// </summary>
        public event EventHandler DescriptionChanged;

        #endregion

        #region Private members

        /// <summary>
        /// Casts the base model to this control's model type. A model of any other type makes every
        /// member that reads this property throw InvalidCastException.
        /// </summary>
        private Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlsDescriptionSummaryUserControlModel DescriptionSummaryControlModel
        {
            get { return (Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlsDescriptionSummaryUserControlModel)base.UserControlModel; }
        }

        /// <summary>
        /// Guards DisposeEvents so that handlers are detached at most once per load;
        /// LoadUserControl clears it and UnloadUserControl sets it.
        /// </summary>
        private bool m_boolIsControlDisposed;
        private bool IsControlDisposed
        {
            get { return m_boolIsControlDisposed; }
            set { m_boolIsControlDisposed = value; }
        }

        /// <summary>
        /// Holds the most recently built mask menu. InitializeVisually builds one and every click
        /// of the mask button replaces it with a new one.
        /// </summary>
        ContextMenu m_menuMasks;
        private ContextMenu MaskMenu
        {
            get { return m_menuMasks; }
        }

        #endregion

        #region Public members

        /// <summary>
        /// Load the user interface logic control into parent control.
        /// </summary>
        /// <param name="amodelUserControl">User Interface model for the User Control.</param>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            // The flag is cleared before the base load so that handlers hooked for this model can
            // be detached again by DisposeEvents.
            IsControlDisposed = false;
            base.LoadUserControl(amodelUserControl);
            // The mask button is hidden whenever the model reports IsControlDescription;
            // RefreshBoundControls applies the same rule again.
            this.buttonMasks.Visible = !this.DescriptionSummaryControlModel.IsControlDescription;
        }

        /// <summary>
        /// Unload the current user control; perform cleanup. To be called by all parent container controls as controls are switched.
        /// </summary>
        public override void UnloadUserControl()
        {
            base.UnloadUserControl(); //Must be called before ControlModel is set to null.
            // Walks the whole child tree and nulls each field definition, so no child control
            // keeps a reference to the unloaded model's data.
            ResetFieldDefinitions(this); //this removes all data associations so Garbage collection comes sooner.
            // With the flag set, any later DisposeEvents call returns at once without touching the
            // cleared field definitions.
            IsControlDisposed = true;
        }

        /// <summary>Returns the value in the Description box regardless of whether it's the actual value or not.</summary>
        public string CurrentDescription()
        {
            // Refreshes the description control first, so the text read afterwards reflects the
            // current state of the bound field definition.
            fieldDefinitionControlDescription.RefreshControls();
            return fieldDefinitionControlDescription.ActiveInputControl.Text;
        }

        /// <summary>Returns the actual value in the Description box as represented by the Field Definition,  which is bound to the database.</summary>
        public string CurrentDescriptionFD()
        {
            // Reads the bound value instead of the text box. A null value comes back as null, and
            // a value of any other type makes the cast throw.
            return (string)fieldDefinitionControlDescription.FieldDefinition.Value;
        }

        /// <summary>
        /// Refreshes the user control state and bound controls, including things such as grids.
        /// </summary>
        public override void RefreshUserControl()
        {
            // refresh
            RefreshBoundControls();

            // refresh user control
            base.RefreshUserControl();
        }

        /// <summary>
        /// Gets/Sets if text of FieldDefinitionControl to be populated with default value when DefineDescription is unchecked 
        /// </summary>
        public bool ResetToDefaultValue
        {
            get { return m_boolResetToDefaultValue; }
            set { m_boolResetToDefaultValue = value; }
        }
        /// <summary>
        /// Defaults to true, so unchecking the define flag restores the default description unless
        /// a caller turns this off.
        /// </summary>
        bool m_boolResetToDefaultValue = true;

        #endregion

        #region Non Realistic Method Portions & Operator Overloads

        #region Methods

        #region Overridden Methods

        /// <summary>
        /// Initializes the bindings based on the UserControlModel.  Called automatically when UserControlModel is set.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Assigns the field definitions from the model. InitializeEvents and
            // CustomInitializeControls both depend on these assignments being made.
            this.fieldDefinitionControlDefineDescription.FieldDefinition = this.DescriptionSummaryControlModel.DefineDescriptionFieldDefinition;
            this.fieldDefinitionControlDescription.FieldDefinition = this.DescriptionSummaryControlModel.DescriptionFieldDefinition;
            this.notesFieldDefinitionControlSummary.FieldDefinition = this.DescriptionSummaryControlModel.SummaryFieldDefinition;

            // Runs after the assignments because it resizes and hooks the input controls that the
            // bound field definitions supply.
            this.CustomInitializeControls();
        }

        /// <summary>
        /// Subscribes to ValueSet on the define-description field definition, which therefore must
        /// already be assigned. The subscription is what drives
        /// LogicalControlsDescriptionSummaryUserControl_ValueSet.
        /// </summary>
        protected override void InitializeEvents()
        {
            ((FieldDefinitionBase)this.fieldDefinitionControlDefineDescription.FieldDefinition).ValueSet += new EventHandler(this.LogicalControlsDescriptionSummaryUserControl_ValueSet);
        }

        /// <summary>
        /// Initializes the text of all controls in the User Control.
        /// </summary>
        protected override void InitializeText()
        {
        }

        /// <summary>
        /// Initializes the look of all visual controls the User Control.
        /// </summary>
        protected override void InitializeVisually()
        {
            // A composite model gets a menu with only the value token "%v". Any other model gets
            // six tokens: "%#", "%e", "%a", "%o", "%v" and "%u". Each item's Tag holds the token
            // that HandleMask inserts.
            ContextMenu menuMasks = new ContextMenu();
            TaggedMenuItem[] menuitemMasks = null;
            if (this.DescriptionSummaryControlModel.IsComposite)
            {
                menuitemMasks = new TaggedMenuItem[] {new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["ValueMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%v"} };
            }
            else
            {
                menuitemMasks = new TaggedMenuItem[] {new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["IDMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%#"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["ElementMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%e"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["ActionMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%a"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["OperatingMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%o"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["ValueMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%v"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["UnitMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%u"} };
            }

            menuMasks.MenuItems.AddRange(menuitemMasks);
            m_menuMasks = menuMasks;
        }

        /// <summary>
        /// Disposes of the User Control event handlers.
        /// </summary>
        protected override void DisposeEvents()
        {
            //Dispose of the user control event handlers here.
            if (this.IsControlDisposed != false)
            {
                // Returns early when handlers were already detached or the control was unloaded,
                // so the field definitions are not touched twice.
                return;
            }

            // The field definition may already be null after unloading, so it is checked before
            // the ValueSet handler is removed.
            if (this.fieldDefinitionControlDefineDescription.FieldDefinition != null)
            {
                ((FieldDefinitionBase)this.fieldDefinitionControlDefineDescription.FieldDefinition).ValueSet -= new System.EventHandler(this.LogicalControlsDescriptionSummaryUserControl_ValueSet);
            }


            // Detaches the LostFocus handler that CustomInitializeControls attached to the
            // description text box.
            if (this.fieldDefinitionControlDescription.ActiveInputControl != null)
            {
                (this.fieldDefinitionControlDescription.ActiveInputControl as TextBox).LostFocus -= new System.EventHandler(this.ControlDescription_TextChanged);
            }
            
            
            this.IsControlDisposed = true;
        }

        /// <summary>
        /// Refreshes the bindings of the controls with the associated objects.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            // Each RefreshControl call refreshes only a visible control and traces any exception
            // instead of throwing, so a failure in one control does not stop the refresh of the
            // others.
            this.RefreshControl(this.fieldDefinitionControlDefineDescription);
            this.RefreshControl(this.fieldDefinitionControlDescription);
            this.RefreshControl(this.notesFieldDefinitionControlSummary);

            this.buttonMasks.Visible = !this.DescriptionSummaryControlModel.IsControlDescription;
            // The mask button is enabled only while the description text box is writable. The cast
            // assumes that the active input control is a TextBox.
            this.buttonMasks.Enabled = !((TextBox)this.fieldDefinitionControlDescription.ActiveInputControl).ReadOnly;
        }



        /// <summary>
        /// Refreshes the bindings of the controls with the associated objects.
        /// </summary>
        private void LimitedRefreshBoundControls()
        {
            // Differs from RefreshBoundControls by skipping the define-description control. It is
            // used from that control's own ValueSet handler, so the control that just raised the
            // event is not refreshed again.
            this.RefreshControl(this.fieldDefinitionControlDescription);
            this.RefreshControl(this.notesFieldDefinitionControlSummary);

            this.buttonMasks.Visible = !this.DescriptionSummaryControlModel.IsControlDescription;
            this.buttonMasks.Enabled = !((TextBox)this.fieldDefinitionControlDescription.ActiveInputControl).ReadOnly;
        }

        #endregion

        #region Custom Methods

        private void CustomInitializeControls()
        {
            // Hides the description label and stretches the input from the label's left edge
            // across the full width of the control.
            this.fieldDefinitionControlDescription.ActiveInputControl.Left = this.fieldDefinitionControlDescription.FieldLabel.Left;
            this.fieldDefinitionControlDescription.ActiveInputControl.Width = this.fieldDefinitionControlDescription.Width;
            this.fieldDefinitionControlDescription.FieldLabel.Visible = false;

            // The define-description input is widened to the full width of its own control.
            this.fieldDefinitionControlDefineDescription.ActiveInputControl.Width = this.fieldDefinitionControlDefineDescription.Width;
                   
            (this.fieldDefinitionControlDescription.ActiveInputControl as TextBox).LostFocus += new System.EventHandler(this.ControlDescription_TextChanged);

            // The stretched description input is anchored to Top, Left and Right, so it keeps the
            // full width when the control is resized.
            fieldDefinitionControlDescription.ActiveInputControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

            // The notes control's input is 150's rich text box, so it is reached as a TextBoxBase.
            ((TextBoxBase)this.notesFieldDefinitionControlSummary.ActiveInputControl).Multiline = true;
        }

        /// <summary>
        /// Exceptions are traced together with the field definition's name. If the field definition
        /// itself is null, building that message would throw again inside the catch block.
        /// </summary>
        private void RefreshControl(FieldDefinitionControl afieldDefinitionControl)
        {
            try
            {
                if (afieldDefinitionControl.Visible)
                {
                    afieldDefinitionControl.RefreshControls();
                }
            }
            catch (Exception aexception)
            {
                TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel,
                                       this,
                                       "RefreshControl(FieldDefinitionControl)",
                                       aexception.ToString() + "\n" + afieldDefinitionControl.FieldDefinition.Name);
            }
        }

        private void RefreshControl(NotesFieldDefinitionControl anotesFieldDefinitionControl)
        {
            try
            {
                if (anotesFieldDefinitionControl.Visible)
                {
                    anotesFieldDefinitionControl.RefreshControls();
                }
            }
            catch (Exception aexception)
            {
                TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel,
                                       this,
                                       "RefreshControl(NotesFieldDefinitionControl)",
                                       aexception.ToString() + "\n" + anotesFieldDefinitionControl.FieldDefinition.Name);
            }
        }

        /// <summary>
        /// Recurses depth-first into every child, including the ones just cleared, so field
        /// definition controls nested inside panels or other containers are also reset.
        /// </summary>
        private void ResetFieldDefinitions(Control acontrol) 
        {
            foreach(Control childcontrol in acontrol.Controls)
            {
                if (childcontrol is FieldDefinitionControl)
                {
                    ((FieldDefinitionControl)childcontrol).FieldDefinition = null;
                }
                else if (childcontrol is NotesFieldDefinitionControl)
                {
                    ((NotesFieldDefinitionControl)childcontrol).FieldDefinition = null;
                }

                this.ResetFieldDefinitions(childcontrol);
            }
        }

        #endregion

        # region Event Handlers

        private void HandleMask(object sender, EventArgs e)
        {
            // Only items built with this handler reach it, and each of them carries a string token
            // in its Tag.
            TaggedMenuItem item = (TaggedMenuItem)sender;

            // A disabled mask button means the description is read-only or not defined, so menu
            // clicks are ignored in that case.
            if (this.buttonMasks.Enabled == true)
            {
                string prefix = "";

                string item_tag = (string)item.Tag;
                // Only the element token is wrapped in double quotes. For example, "%e" is
                // inserted with a quote on each side, while "%#" is inserted bare.
                if (item_tag == "%e")
                {
                    prefix = "\"";
                }

                ControlLibrary.AddStringToTextBox((TextBox)this.fieldDefinitionControlDescription.ActiveInputControl, 
                                                         prefix + (string)item.Tag + prefix, true);

                // Writes the edited text into the bound field definition at once, because
                // inserting text does not go through the LostFocus path that normally saves it.
                this.fieldDefinitionControlDescription.FieldDefinition.Value = ((TextBox)this.fieldDefinitionControlDescription.ActiveInputControl).Text;

                // The full refresh re-reads the text box's ReadOnly state and sets the mask
                // button's visibility and enabled state again.
                this.RefreshBoundControls();
            }
        }

        /// <summary>
        /// Hooked to LostFocus rather than TextChanged, so the model is written once when the user
        /// leaves the box and not on every keystroke.
        /// </summary>
        private void ControlDescription_TextChanged(object sender, EventArgs e)
        {
            IEditField descriptionFieldModel = this.DescriptionSummaryControlModel.DescriptionField;
            // If the model already holds this exact text for the element, nothing is written and
            // no event is raised. This keeps repeated focus changes from firing
            // DescriptionChanged.
            if (((string)descriptionFieldModel.GetValue(this.DescriptionSummaryControlModel.ElementId) == this.fieldDefinitionControlDescription.ActiveInputControl.Text) == true)
            {
                return;
            }
            // Updates the model field for the current element first, then mirrors the same text
            // into the field definition so that both stay equal.
            descriptionFieldModel.SetValue(this.DescriptionSummaryControlModel.ElementId,
                                           this.fieldDefinitionControlDescription.ActiveInputControl.Text);
            this.fieldDefinitionControlDescription.FieldDefinition.Value =
                                                                this.fieldDefinitionControlDescription.ActiveInputControl.Text;

            if (DescriptionChanged != null)
            {
                // The sender argument carries the current description string, not this control.
                this.DescriptionChanged(CurrentDescription(), EventArgs.Empty);
            }
        }

        private void LogicalControlsDescriptionSummaryUserControl_ValueSet(object sender, System.EventArgs e)
        {

            // Refreshes the description and summary controls before reading the flag, so the mask
            // button state below overrides what the refresh set.
            this.LimitedRefreshBoundControls();
            bool isDefineDescription = (bool)this.fieldDefinitionControlDefineDescription.FieldDefinition.Value;

            if (isDefineDescription == false)
            {
                // With the define flag cleared, the user may not insert masks; the button is
                // enabled again when the flag is set.
                this.buttonMasks.Enabled = false;
                if (ResetToDefaultValue)
                {
                    ((ControlDescriptionFieldBase)this.DescriptionSummaryControlModel.DescriptionField).SetTempId(this.DescriptionSummaryControlModel.ElementId);
                    // The default value is read while the model field's temporary id is set to
                    // this element's id, and the temporary id is reset right after the read. Only
                    // the text box is changed here; the model and field definition keep their
                    // values.
                    this.fieldDefinitionControlDescription.ActiveInputControl.Text = (string)this.DescriptionSummaryControlModel.DescriptionField.DefaultValue;
                    ((ControlDescriptionFieldBase)this.DescriptionSummaryControlModel.DescriptionField).ResetTempId();
                }
                // DescriptionChanged is raised whenever the flag is cleared, even when
                // ResetToDefaultValue left the text unchanged.
                if (DescriptionChanged != null)
                {
                    this.DescriptionChanged(CurrentDescription(), EventArgs.Empty);
                }
            }
            else
            {
                this.buttonMasks.Enabled = true;
            }

            if (DefineDescriptionChanged != null)
            {
                // The sender argument carries the new boxed flag value, so handlers can read the
                // flag without going through the control.
                this.DefineDescriptionChanged((bool)this.fieldDefinitionControlDefineDescription.FieldDefinition.Value, EventArgs.Empty);
            }

        }

        # endregion

        #endregion

        #endregion

        #region Event Handlers

        private void buttonMasks_Click(object sender, EventArgs e)
        {
            // The menu is rebuilt on every click, so it always matches the model's current
            // IsComposite value. The result replaces the menu that InitializeVisually stored.
            ContextMenu menuMasks = new ContextMenu();
            TaggedMenuItem[] menuitemMasks = null;
            if (this.DescriptionSummaryControlModel.IsComposite)
            {
                menuitemMasks = new TaggedMenuItem[] {new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["ValueMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%v"} };
            }
            else
            {
                menuitemMasks = new TaggedMenuItem[] {new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["IDMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%#"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["ElementMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%e"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["ActionMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%a"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["OperatingMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%o"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["ValueMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%v"}, 
                                                      new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["UnitMaskMenuItem"], new EventHandler(HandleMask))
                                                            {Tag = "%u"} };
            }

            menuMasks.MenuItems.AddRange(menuitemMasks);
            m_menuMasks = menuMasks;

            // Opens the menu at the button's top-right corner, in this control's coordinates.
            MaskMenu.Show(this, new Point(buttonMasks.Left + buttonMasks.Width, buttonMasks.Top));
        }
        #endregion
    }
}
