/*
 * Hosts one field definition as a row made of a label, an input control, a unit label and up to
 * three small buttons, and keeps the input tied to the definition's Value, Enabled and ReadOnly
 * properties through Windows Forms data binding. Assigning FieldDefinition drives the whole setup:
 * InitializeBindings clears the old bindings, lays out the buttons and widths, lets
 * AddDynamicControl swap the text box for a combo box, check box or date picker, and then binds
 * whichever control is active. RefreshControls and RefreshNonBoundState re-read the bound values
 * and reapply state that binding does not cover, such as colors, tab stop and which buttons are
 * enabled. Text box validation goes through the definition's Validate method and its Validated
 * event, and errors are shown by an ErrorProvider. The extra edit buttons run the definition's
 * extra edit commands, and the drop-down button asks listeners for a menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

using Syrofen.Framework.Windows.Forms.Library;
using System.Globalization;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// A FieldDefinitionControl is the Windows Forms UI representation
	/// of IFieldDefinition. It knows how to read and write the value of the
	/// field definition from an underlying datasource (usually an object in a managed
	/// collection).
	/// 
	/// To use, set the FieldDefinition property to an IFieldDefinition and the control
	/// keeps instant track of the actual value of the field definition.
	/// </summary>
	public class FieldDefinitionControl : UserControl
	{
		public FieldDefinitionControl()
		{
			InitializeComponent();
		}

		#region Private variables.
		private bool m_supportsToolTips;
		private ToolTip   m_toolTip;
		/// <summary>
		/// Color.Empty by default. RefreshNonBoundState applies it to the active input control, and
		/// BindCheckBox and BindComboBox apply it to the dynamic control.
		/// </summary>
		private Color	  m_colorInputBack = Color.Empty;
		private bool	  m_boolStandardCheckBox = true;
		private bool	  m_boolUnitsContextMenu = true;
		private ReadOnlyDelegate m_readOnlyDelegate;
		private Label labelLabel;
		private TextBox textBoxValue;
		private Label labelUnit;
		private ContextMenu contextMenuUnits;
		private MenuItem menuItemUnits;
		private Button buttonExtraEdit;
		private ErrorProvider errorProvider1;
		private Button buttonDropdown;
		private IContainer components;
		#endregion

		#region Properties

		/// <summary>
		/// Gets and sets the routine that helps determine when a field is or is not read-only.
		/// Mostly used by field definition-based extra edit buttons to figure out when
		/// their commands should be enabled or disabled, etc.
		/// </summary>
		[Category("Syrofen (internal)")]
		public ReadOnlyDelegate ReadOnlyDelegate
		{
			get { return m_readOnlyDelegate; }
			set { m_readOnlyDelegate = value; }
		}

		/// <summary>
		/// The active editing control, either the native textbox or a drop-down selector.
		/// </summary>
		[Category("Syrofen (internal)")]
		public Control ActiveInputControl
		{
			// Once AddDynamicControl has created a combo box, check box or date picker, that
			// control is returned. Otherwise the text box is returned, even when no
			// FieldDefinition has been assigned yet.
			get { return HasDynamicControl ? DynamicControl : textBoxValue; }
		}

		[Category("Syrofen (internal)")]
		public Label FieldLabel
		{
			get { return labelLabel; }
		}

		[Category("Syrofen (internal)")]
		public Label UnitLabel
		{
			get { return labelUnit; }
		}

		/// <summary>
		/// The two percentages start as a pair that sums to 100, and each setter below recomputes
		/// the other one so they stay complementary.
		/// </summary>
		private int m_intLabelWidthPercent = 54;
		private int m_intControlWidthPercent = 46;

		/// <summary>
		/// Gets and sets the IFieldDefinition that this control represents.
		/// </summary>
		[Category("Syrofen (internal)")]
		public IBindingFieldDefinition FieldDefinition
		{
			get { return m_fielddefinition; }
			set {
				// Detaches the handler from an outgoing definition. When the same instance is
				// assigned again this is skipped, but ClearDataBindings in InitializeBindings
				// detaches it before the text-box path attaches it again, so the handler is never
				// attached twice.
				if ((m_fielddefinition != null) && (m_fielddefinition != value))
				{
					m_fielddefinition.Validated -= FieldDefinition_Validated;
				}

				m_fielddefinition = value;

				// Drops a name override that does not match the new definition. Example: the
				// override is "Total" and the new definition is named "Sum", so the override
				// becomes null and FieldDefinitionName reports "Sum". Assigning null leaves any
				// override in place.
				if (m_fielddefinition != null &&
					m_stringFieldDefinitionName != value.Name)
				{
					m_stringFieldDefinitionName = null;
				}

				// Bindings must come first, because RefreshNonBoundState colors
				// ActiveInputControl, and which control that is only settles after
				// AddDynamicControl runs inside InitializeBindings.
				InitializeBindings();
				RefreshNonBoundState();
			}
		}

		[Category("Syrofen (internal)")]
		public bool SupportsTooltips 
		{
			get { return m_supportsToolTips; }
			set 
			{ 
				// The tooltip text is read from Notes only at this moment, and the FieldDefinition
				// setter does not touch it. Assign FieldDefinition first if the notes should show.
				m_supportsToolTips = value;

				if (SupportsTooltips)
				{
					ToolTip.SetToolTip(this.FieldLabel, this.FieldDefinition != null ? this.FieldDefinition.Notes : string.Empty);
				}
				else
				{
					ToolTip.SetToolTip(this.FieldLabel, string.Empty);
				}			  
			}
		}

		/// <summary>
		/// Gets and sets the amount of time in milliseconds that a tooltip for
		/// this FieldDefinitionControl stays visible for.  Returns zero
		/// if SupportsToolTips is false.
		/// </summary>
		[Category("Syrofen (internal)")]
		public int TooltipAutoPopDelay 
		{
			// When tooltips are off, the getter reports 0 and the setter discards the value, so a
			// delay set before enabling tooltips is lost.
			get	
			{
				if (SupportsTooltips)
				{
					return ToolTip.AutoPopDelay;
				}
				else
				{
					return 0;
				}
			}
			set 
			{
				if (SupportsTooltips)
				{
					ToolTip.AutoPopDelay = value;
				}
			}
		}


		/// <summary>
		/// Internal ToolTip that gets created when a ToolTip is needed.
		/// </summary>
		private ToolTip ToolTip 
		{
			get 
			{
				if (m_toolTip == null)
				{
					// The tooltip is created lazily on first use with a 15000 ms display time, and
					// the same instance is reused after that.
					m_toolTip = new ToolTip();
					m_toolTip.AutoPopDelay = 15000;
				}
				return m_toolTip;
			}
		}

		private IBindingFieldDefinition m_fielddefinition;

		/// <summary>
		/// The combo box, check box or date picker that currently replaces the text box, or null
		/// when the text box is used. It is disposed and replaced each time InitializeBindings
		/// runs.
		/// </summary>
		private Control m_controlDynamic;

		private bool DoingValueMapping
		{
			get
			{
				IChoiceFieldDefinition c = DynamicChoiceFieldDefinition;
				// True only for a choice definition whose ChoiceValueMember is non-null. An empty
				// string counts, so "" still switches the combo box to SelectedValue binding.
				return (c != null) && (c.ChoiceValueMember != null);
			}
		}

		private CheckBox DynamicCheckBox
		{
			// These casting accessors throw if the dynamic control is of another kind, so every
			// caller checks the control's type first.
			get { return (CheckBox)DynamicControl; }
		}

		private IChoiceFieldDefinition DynamicChoiceFieldDefinition
		{
			get { return FieldDefinition as IChoiceFieldDefinition; }
		}

		private ComboBox DynamicComboBox
		{
			get { return (ComboBox)DynamicControl; }
		}

		private Control DynamicControl
		{
			get { return m_controlDynamic; }
		}

		private Control DynamicDateTimePicker
		{
			// Although typed as Control, the value is always a DateTimePicker, so callers cast it
			// again to reach Value.
			get { return (DateTimePicker)DynamicControl; }
		}

		private bool HasDynamicControl
		{
			get { return DynamicControl != null; }
		}
		
		/// <summary>
		/// Gets and sets the name of the FieldDefinition that this control represents.
		/// 
		/// There's an ugly hack in here that allows you set re-write an existing 
		/// FieldDefinition's name after it's assigned to a FieldDefinitionControl.
		/// </summary>
		[Category("Syrofen (internal)")]
		public string FieldDefinitionName
		{
			get 
			{
				// Returns the override set through the setter if there is one, otherwise the
				// definition's own Name, and null when both are missing.
				if (m_stringFieldDefinitionName == null && FieldDefinition != null)
				{
					return FieldDefinition.Name;
				}

				return m_stringFieldDefinitionName;
			}
			set {m_stringFieldDefinitionName = value;}
		}

		private string m_stringFieldDefinitionName;

		[Category("Syrofen")]
		[DefaultValue(false)]
		public bool HighReadOnlyColor
		{
			get { return m_boolHighReadOnlyColor; }
			set { m_boolHighReadOnlyColor = value; }
		}
		private bool m_boolHighReadOnlyColor;

		[Category("Syrofen")]
		public Color InputBackColor
		{
			get { return m_colorInputBack; }
			set { m_colorInputBack = value; }
		}

		[Category("Syrofen")]
		[DefaultValue(true)]
		public bool StandardCheckBox
		{
			get { return m_boolStandardCheckBox; }
			set { m_boolStandardCheckBox = value; }
		}

		[Category("Syrofen")]
		[DefaultValue(true)]
		public bool UnitsContextMenu
		{
			get { return m_boolUnitsContextMenu; }
			set { m_boolUnitsContextMenu = value; }
		}

		[Category("Syrofen (internal)")]
		public Button ExtraEditButton
		{
			get { return buttonExtraEdit; }
		}

		[Category("Syrofen (internal)")]
		public Button ExtraEditButton2
		{
			get { return buttonExtraEdit2; }
		}

		[Category("Syrofen (internal)")]
		public Button DropdownButton
		{
			get { return buttonDropdown; }
		}

		private bool m_boolUseDropDownButton;
		/// <summary>
		/// Set to true to display the dropdown button.  Pressing this button
		/// will fire an event to get the ContextMenu this button displays.
		/// </summary>
		public bool UseDropdownButton
		{
			get { return m_boolUseDropDownButton; }
			set { m_boolUseDropDownButton = value; }
		}

		private Button buttonExtraEdit2;

		private bool m_boolUseExtraEditButton2;

		/// <summary>
		/// Set to true to display the second extra edit button
		/// </summary>
		public bool UseExtraEditButton2
		{
			get { return m_boolUseExtraEditButton2; }
			set { m_boolUseExtraEditButton2 = value; }
		}

		private bool m_boolOverrideExtraEditButton;
		/// <summary>
		/// Set to true if you want to handle the buttonExtraEdit_Click externally
		/// from this control, for custom event dispatching.
		/// </summary>
		[Category("Syrofen")]
		[DefaultValue(false)]
		public bool OverrideExtraEditButton
		{
			get { return m_boolOverrideExtraEditButton; }
			set { m_boolOverrideExtraEditButton = value; }
		}

		private bool m_boolOverrideExtraEdit2Button;
		[Category("Syrofen")]
		[DefaultValue(false)]
		public bool OverrideExtraEdit2Button
		{
			get { return m_boolOverrideExtraEdit2Button; }
			set { m_boolOverrideExtraEdit2Button = value; }
		}

		/// <summary>
		/// Set when the text box is entered or left, and consumed by the next mouse down, which
		/// selects all the text once.
		/// </summary>
		private bool ShouldSelect
		{
			get { return m_boolShouldSelect; }
			set { m_boolShouldSelect = value; }
		}

		private bool m_boolShouldSelect;

		/// <summary>
		/// Set by FieldDefinition_Validated when the definition reports a message.
		/// textBoxValue_Validating reads it and then clears it, so each reported failure cancels
		/// one validation pass.
		/// </summary>
		private bool ValidationFailed
		{
			get; set;
		}

		private bool m_boolUseManualSizing;

		/// <summary>
		/// Indicate whether the control uses the manual width percentages for sizing
		/// the control. If false, the label takes its appropriate width, 54% of the field
		/// definition remaining space, and the control+unit area takes up the other 46%.
		/// If true, ManualSizing must be true to use the percentage values
		/// </summary>
		[Category("Syrofen")]
		[Description("Enable if you wish to use the ControlWidthPercent and LabelWidthPercent values to configure the relative control widths for the control. If disabled, the standard field definition control sizing will be used.")]
		[DefaultValue(false)]
		public bool ManualSizing
		{
			get { return m_boolUseManualSizing; }
			set { m_boolUseManualSizing = value; }
		}

		private bool m_boolUseExtraEditButton;

		private bool m_boolExpandInputOverUnit;
		/// <summary>
		/// The number of pixels the extra edit button was moved right by
		/// ExpandInputControlOverUnitLabel. InitializeBindings subtracts it before laying out
		/// again, so repeated assignments do not keep pushing the button further right.
		/// </summary>
		private int m_intExpandButtonShift;
		/// <summary>
		/// Indicate whether the textbox expands over the unit label area.
		/// </summary>
		[Category("Syrofen")]
		[Description("Expand the input control over the area occupied by the units label. Can be used for combo box or unitless textual field definitions.")]
		[DefaultValue(false)]
		public bool ExpandInputControlOverUnitLabel
		{
			get { return m_boolExpandInputOverUnit; }
			set { m_boolExpandInputOverUnit = value; }
		}

		/// <summary>
		/// Set to true to mask entry like a password.
		/// </summary>
		[Category("Syrofen")]
		[Description("Set to true to mask entry like a password.")]
		[DefaultValue(false)]
		public bool UseMask
		{
			get; set;
		}

		/// <summary>
		/// The width percent that the Label portion of the field definition control
		/// takes.  This percentage is split between the Label and Control+Unit portions
		/// of the field definition control, so increasing the Label width decreases the
		/// Control's width
		/// </summary>
		[Category("Syrofen")]
		[Description("The width percent that the Label portion of the field definition control takes. This percentage is split between the Label and Control+Unit portions of the field definition control, so increasing the Label width decreases the Control's width")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(54)]
		public int LabelWidthPercent
		{
			get { return m_intLabelWidthPercent; }
			set
			{
				m_intLabelWidthPercent = value;
				// Example: setting 60 makes ControlWidthPercent 40. Setting 120 makes it 0,
				// because Math.Max clamps it, while the label percentage stays 120.
				m_intControlWidthPercent = Math.Max(100 - value, 0);
			}
		}

		/// <summary>
		/// The width percent that the Control AND Unit portions of the field definition control
		/// takes.  This percentage is split between the Label and Control+Unit portions
		/// of the field definition control, so increasing the Control width decreases the
		/// Label's width
		/// </summary>
		[Category("Syrofen")]
		[Description("The width percent that the Control AND Unit portions of the field definition control takes. This percentage is split between the Label and Control+Unit portions of the field definition control, so increasing the Control width decreases the Label's width")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(46)]
		public int ControlWidthPercent
		{
			get { return m_intControlWidthPercent; }
			set
			{
				m_intControlWidthPercent = value;
				// The mirror of LabelWidthPercent: setting 30 gives the label 70, and values above
				// 100 leave the label at 0.
				m_intLabelWidthPercent = Math.Max(100 - value, 0);
			}
		}

		/// <summary>
		/// Read only by ReconfigureControls, so it has an effect only when ManualSizing is on.
		/// </summary>
		private int m_intUnitWidth = 94;
		/// <summary>
		/// The constant width of the Unit portion of the field definition control, in
		/// pixels
		/// </summary>
		[Category("Syrofen")]
		[Description("The constant width of the Unit portion of the field definition control, in pixels")]
		[DefaultValue(94)]
		public int UnitWidth
		{
			get { return m_intUnitWidth; }
			set { m_intUnitWidth = value; }
		}
		#endregion

		[Category("Syrofen")]
		public event ComboSelectionCommittedHandler ComboSelectionCommitted;

		[Category("Syrofen")]
		public event EventHandler BeforeExtraEditCommandExecuted;

		[Category("Syrofen")]
		public event EventHandler ExtraEditCommandExecuted;

		[Category("Syrofen")]
		public event EventHandler BeforeExtraEdit2CommandExecuted;

		[Category("Syrofen")]
		public event EventHandler ExtraEdit2CommandExecuted;

		public event ListViewControlMenuRequestedHandler DropDownMenuRequested;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldDefinitionControl));
			this.labelLabel = new System.Windows.Forms.Label();
			this.textBoxValue = new System.Windows.Forms.TextBox();
			this.labelUnit = new System.Windows.Forms.Label();
			this.menuItemUnits = new System.Windows.Forms.MenuItem();
			this.buttonExtraEdit = new System.Windows.Forms.Button();
			this.buttonExtraEdit2 = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.buttonDropdown = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelLabel
			// 
			resources.ApplyResources(this.labelLabel, "labelLabel");
			this.labelLabel.Name = "labelLabel";
			// 
			// textBoxValue
			// 
			resources.ApplyResources(this.textBoxValue, "textBoxValue");
			this.textBoxValue.Name = "textBoxValue";
			this.textBoxValue.Enter += new System.EventHandler(this.textBoxValue_Enter);
			this.textBoxValue.Leave += new System.EventHandler(this.textBoxValue_Leave);
			this.textBoxValue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxValue_MouseDown);
			this.textBoxValue.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxValue_Validating);
			this.textBoxValue.Validated += new System.EventHandler(this.textBoxValue_Validated);
			// 
			// labelUnit
			// 
			resources.ApplyResources(this.labelUnit, "labelUnit");
			this.labelUnit.Name = "labelUnit";
			// 
			// menuItemUnits
			// 
			this.menuItemUnits.Index = -1;
			resources.ApplyResources(this.menuItemUnits, "menuItemUnits");
			this.menuItemUnits.Click += new System.EventHandler(this.menuItemUnits_Click);
			// 
			// buttonExtraEdit
			// 
			resources.ApplyResources(this.buttonExtraEdit, "buttonExtraEdit");
			this.buttonExtraEdit.Name = "buttonExtraEdit";
			this.buttonExtraEdit.TabStop = false;
			this.buttonExtraEdit.EnabledChanged += new System.EventHandler(this.buttonExtraEdit_EnabledChanged);
			this.buttonExtraEdit.Click += new System.EventHandler(this.buttonExtraEdit_Click);
			// 
			// buttonExtraEdit2
			// 
			resources.ApplyResources(this.buttonExtraEdit2, "buttonExtraEdit2");
			this.buttonExtraEdit2.Name = "buttonExtraEdit2";
			this.buttonExtraEdit2.TabStop = false;
			this.buttonExtraEdit2.Click += new System.EventHandler(this.buttonExtraEdit2_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			// 
			// buttonDropdown
			// 
			resources.ApplyResources(this.buttonDropdown, "buttonDropdown");
			this.buttonDropdown.Name = "buttonDropdown";
			this.buttonDropdown.TabStop = false;
			this.buttonDropdown.Click += new System.EventHandler(this.buttonDropdown_Click);
			// 
			// FieldDefinitionControl
			// 
			this.Controls.Add(this.buttonDropdown);
			this.Controls.Add(this.buttonExtraEdit2);
			this.Controls.Add(this.buttonExtraEdit);
			this.Controls.Add(this.textBoxValue);
			this.Controls.Add(this.labelLabel);
			this.Controls.Add(this.labelUnit);
			this.Name = "FieldDefinitionControl";
			resources.ApplyResources(this, "$this");
			this.Resize += new System.EventHandler(this.FieldDefinitionControl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Pushes the definition's current values into the active control, then reapplies the state
		/// that binding does not cover. This does nothing when no definition is assigned.
		/// </summary>
		public virtual void RefreshControls()
		{
			if (FieldDefinition != null)
			{
				// The check box handler is detached while values are read back, so writing Checked
				// from the source does not trigger a write to FieldDefinition.Value again.
				this.RemoveCheckChanged();
				try
				{
					if (this.ActiveInputControl != null)
					{
						// The binding manager for the definition comes from the input control's
						// BindingContext. Resuming it and calling ReadValue on each binding
						// refreshes Text, Checked, SelectedItem and the other bound properties
						// from the source.
						BindingManagerBase mgr = this.ActiveInputControl.BindingContext[FieldDefinition];

						if (mgr != null)
						{
							mgr.ResumeBinding(); foreach (Binding binding in this.ActiveInputControl.DataBindings) { binding.ReadValue(); }
						}
					}
					RefreshNonBoundState();
				}
				finally
				{
					// The handler is attached again in finally, so an exception during the refresh
					// does not leave the check box disconnected from the definition.
					AddCheckChanged();
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Without this line, the definition would keep a delegate to this disposed control
				// through its Validated event.
				if (m_fielddefinition != null)
				{
					m_fielddefinition.Validated -= FieldDefinition_Validated;
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Only a check box has a write-back handler. For every other control this and
		/// RemoveCheckChanged do nothing.
		/// </summary>
		private void AddCheckChanged()
		{
			if (DynamicControl is CheckBox)
			{
				DynamicCheckBox.CheckedChanged += DynamicCheckBox_CheckChanged;
			}
		}

		private void AddDynamicControl()
		{
			Control ctl = null;
			// The choice test comes before the data type tests, so a Boolean or DateTime
			// definition that is also a choice definition gets a combo box.
			if (FieldDefinition is IChoiceFieldDefinition)
			{
				ctl = new ComboBoxHfwf
						  {
							  Anchor =
								  ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right),
							  Location = textBoxValue.Location,
							  Name = "comboboxDynamic",
							  Size = textBoxValue.Size,
							  TabIndex = 1
						  };
				((ComboBox)ctl).SelectionChangeCommitted += DynamicComboBox_SelectionChangeCommitted;
			}
				
			else if (this.FieldDefinition.FieldDataType == FieldDataType.Boolean)
			{
	
				// A standard check box takes the label's place, 3 px to its right, and shows the
				// field label as its own text. Otherwise it sits where the text box would.
				ctl = new CheckBox
						  {
							  Location = StandardCheckBox
											 ? new System.Drawing.Point(this.labelLabel.Location.X + 3,
																		this.labelLabel.Location.Y)
											 : this.textBoxValue.Location,
							  Name = "checkBoxDynamic",
							  TabIndex = 1,
							  FlatStyle = FlatStyle.System,
							  Width = this.Width
						  };
			}
			else if (this.FieldDefinition.FieldDataType == FieldDataType.DateTime)
			{
				ctl = new DateTimePicker
						  {
							  Format = DateTimePickerFormat.Short,
							  Anchor =
								  ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right)
						  };
				// Only an IDateTimeFieldDefinition can change the picker. Time and Custom formats
				// switch to an up-down spinner, and Custom also uses the definition's CustomFormat
				// string.
				if (this.FieldDefinition is IDateTimeFieldDefinition)
				{
					switch (((IDateTimeFieldDefinition)this.FieldDefinition).Format)
					{
						// Date keeps the Short format set in the initializer above.
						case Framework.Adapting.DateTimeFormat.Date:
							break;
						case Framework.Adapting.DateTimeFormat.Time:
							((DateTimePicker)ctl).Format = DateTimePickerFormat.Time;
							((DateTimePicker)ctl).ShowUpDown = true;
							break;
						case Framework.Adapting.DateTimeFormat.Custom:
							((DateTimePicker)ctl).Format = DateTimePickerFormat.Custom;
							((DateTimePicker)ctl).CustomFormat = ((IDateTimeFieldDefinition)this.FieldDefinition).CustomFormat;
							((DateTimePicker)ctl).ShowUpDown = true;
							break;
					}
				}
				((DateTimePicker)ctl).Location = textBoxValue.Location;
				((DateTimePicker)ctl).Name = "dateTimePickerDynamic";
				((DateTimePicker)ctl).Size = textBoxValue.Size;
				((DateTimePicker)ctl).TabIndex = 1;
			}

			// The previous dynamic control is removed from Controls, unhooked and disposed before
			// its replacement, whether or not a new one is being created.
			if (HasDynamicControl)
			{
				Controls.Remove(this.m_controlDynamic);
				// This runs while m_controlDynamic still points at the old check box, so its
				// CheckedChanged handler is actually removed.
				RemoveCheckChanged();
				this.m_controlDynamic.Dispose();
				m_controlDynamic = null;
			}
			if (ctl != null)
			{
				// The text box field stays alive but leaves Controls while a dynamic control is
				// shown, and is added back when a later definition needs plain text entry.
				if (this.Controls.Contains(this.textBoxValue))
				{
					this.Controls.Remove(this.textBoxValue);
				}
				Controls.Add(ctl);
				m_controlDynamic = ctl;
			}
			else if (!this.Controls.Contains(this.textBoxValue))
			{
				this.Controls.Add(this.textBoxValue);
			}
		}

		private void BindCheckBox()
		{
			// The handler is detached first so that attaching it again at the end does not
			// subscribe it twice.
			RemoveCheckChanged();
			Binding binding = new Binding("Checked", this.FieldDefinition, "Value");
			this.DynamicCheckBox.DataBindings.Add(binding);

			binding = new Binding("Enabled", this.FieldDefinition, "Enabled");
			this.DynamicCheckBox.DataBindings.Add(binding);
			if (this.StandardCheckBox)
			{
				this.DynamicCheckBox.Text = this.FieldDefinition.Label;
			}
			// The check box text is never left empty: when there is no label, or StandardCheckBox
			// is off, a single space is used.
			if (this.DynamicCheckBox.Text.Length == 0)
			{
				this.DynamicCheckBox.Text = " ";
			}
			AddCheckChanged();
			DynamicCheckBox.BackColor = InputBackColor;
		}

		/// <summary>
		/// Sets up the combo box with these steps in order: style, then display and value members,
		/// then the Choices list as DataSource, then the binding for the value, then the binding
		/// for Enabled.
		/// </summary>
		private void BindComboBox()
		{		    
            IChoiceFieldDefinition fd = this.DynamicChoiceFieldDefinition;
			// Pick-only definitions get a DropDownList, which rejects typed text. The others allow
			// free entry.
			DynamicComboBox.DropDownStyle = fd.PickOnly
                                            ? ComboBoxStyle.DropDownList
                                            : ComboBoxStyle.DropDown;
            DynamicComboBox.DropDown += DynamicComboBox_DropDown;

            if (fd.ChoiceDisplayMember != null)
            {
            	DynamicComboBox.DisplayMember = fd.ChoiceDisplayMember;
            }
            if (DoingValueMapping)
            {
            	DynamicComboBox.ValueMember = fd.ChoiceValueMember;
            }
            // Binding DataSource to Choices lets the list follow the definition whenever the
            // binding re-reads Choices.
            Binding b = new Binding("DataSource", FieldDefinition, "Choices");
            DynamicComboBox.DataBindings.Add(b);
            // Free text binding is used only when entry is editable and both members are exactly
            // empty strings. Example: PickOnly false, members "" and "" binds Text. Value member
            // "Id" binds SelectedValue. A null value member binds SelectedItem.
            if (!fd.PickOnly && 
                (fd.ChoiceDisplayMember == string.Empty) && 
                (fd.ChoiceValueMember == string.Empty))
            {
                b = new Binding("Text", FieldDefinition, "Value");
                DynamicComboBox.DataBindings.Add(b);
            }
            else
            {
                if (DoingValueMapping)
                {
                	b = new Binding("SelectedValue", FieldDefinition, "Value");
                }
                else
                {
                	b = new Binding("SelectedItem", FieldDefinition, "Value");
                }
                DynamicComboBox.DataBindings.Add(b);
            }
			
			b = new Binding("Enabled", FieldDefinition, "Enabled");
			DynamicComboBox.DataBindings.Add(b);			
			DynamicComboBox.BackColor = InputBackColor;
		}

		private void DynamicComboBox_DropDown(object sender, EventArgs e)
		{
			ComboBoxLibrary.UpdateDropDownWidth(this.DynamicComboBox);
		}

		private void BindDateTimePicker()
		{
			Binding binding = new Binding("Value", this.FieldDefinition, "Value");
			this.DynamicDateTimePicker.DataBindings.Add(binding);

			binding = new Binding("Enabled", this.FieldDefinition, "Enabled");
			this.DynamicDateTimePicker.DataBindings.Add(binding);
		}

		/// <summary>
		/// Picks the binding routine for the dynamic control's concrete type. A null dynamic
		/// control matches no branch.
		/// </summary>
		private void BindDynamicControl()
		{
			if (DynamicControl is ComboBox)
			{
				this.BindComboBox();
			}
			else if (DynamicControl is CheckBox)
			{
				this.BindCheckBox();
			}
			else if (DynamicControl is DateTimePicker)
			{
				this.BindDateTimePicker();
			}
		}

		/// <summary>
		/// Non-collection fields bind Text and ReadOnly to the definition and set up the unit
		/// label. Collection fields instead show a read-only summary text and return no binding.
		/// </summary>
		private void BindTextBoxAndUnitLabel()
		{
			if (this.FieldDefinition.FieldDataType != FieldDataType.Collection)
			{
				Binding binding = new Binding("Text", this.FieldDefinition, "Value");
				this.textBoxValue.DataBindings.Add(binding);
				binding = new Binding("ReadOnly", this.FieldDefinition, "ReadOnly");
				this.textBoxValue.DataBindings.Add(binding);

				if (this.FieldDefinition is IUnitizedFieldDefinition)
				{
					binding = new Binding("Text", this.FieldDefinition, "DisplayUnitLabel");
					this.labelUnit.DataBindings.Add(binding);
					this.labelUnit.Visible = true;

					if (this.UnitsContextMenu)
					{
						this.labelUnit.ContextMenu = NewContextMenuUnits();
					}
					else
					{
						this.labelUnit.ContextMenu = null;
					}
				}
				else
				{
					this.labelUnit.Visible = false;
					// Cleared before UseMask is checked, so turning masking off takes effect the
					// next time a definition is assigned. The unitized branch above leaves this
					// setting as it was.
					textBoxValue.UseSystemPasswordChar = false;
					if (UseMask)
					{
						//Masking defaults to the system password char.
						textBoxValue.UseSystemPasswordChar = true;
					}
				}
				return;
			}

			// A collection is not edited in the text box: it shows a display value for the editor
			// model's current position, and editing goes through the extra edit button, which is
			// enabled here.
			this.labelUnit.Visible = false;
			this.textBoxValue.ReadOnly = true;
			this.textBoxValue.Text = ((CollectionDomainFieldDefinitionBase)this.FieldDefinition).GetTabularReportDisplayValue(((FieldDefinitionBase)this.FieldDefinition).EditorModel.Position);
			this.ExtraEditButton.Enabled = true;
		}

		/// <summary>
		/// Every binding on the label, text box, unit label and dynamic control is removed, along
		/// with the Validated subscription. This keeps a new definition from adding bindings on top
		/// of old ones.
		/// </summary>
		private void ClearDataBindings()
		{
			labelLabel.DataBindings.Clear();
			textBoxValue.DataBindings.Clear();
			labelUnit.DataBindings.Clear();
			if (HasDynamicControl)
			{
				DynamicControl.DataBindings.Clear();
			}
			if (FieldDefinition != null)
			{
				FieldDefinition.Validated -= FieldDefinition_Validated;
			}
		}

		private void DynamicCheckBox_CheckChanged(object sender, EventArgs e)
		{
			// Requires the definition's Value to hold a boolean. The value is written only when it
			// differs from the check box, which avoids redundant sets when binding has already
			// updated it.
			if ((bool)FieldDefinition.Value != DynamicCheckBox.Checked)
			{
				FieldDefinition.Value = DynamicCheckBox.Checked;
			}
		}

		private void DynamicComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox c = sender as ComboBox;

			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "DynamicComboBox_SelectionChangeCommitted",
								   c.SelectedIndex.ToString(CultureInfo.InvariantCulture));

			// Writes the committed choice to the definition right away, without waiting for
			// validation: the mapped value when a value member exists, otherwise the whole item.
			// The event then carries the value read back from FieldDefinition.Value.
			FieldDefinition.Value = DoingValueMapping ? c.SelectedValue : c.SelectedItem;
			OnComboSelectionCommitted(new ComboSelectionCommittedEventArgs(FieldDefinition.Value));
		}

		/// <summary>
		/// Protected and virtual so that subclasses can intercept the event before subscribers see
		/// it.
		/// </summary>
		protected virtual void OnComboSelectionCommitted(ComboSelectionCommittedEventArgs e)
		{
			if (ComboSelectionCommitted != null)
			{
				ComboSelectionCommitted(this, e);
			}
		}

		/// <summary>
		/// Both "before" events use the field definition as sender, while the "after" events use
		/// this control.
		/// </summary>
		private void OnBeforeExtraEditCommandExecuted()
		{
			if (BeforeExtraEditCommandExecuted != null)
			{
				BeforeExtraEditCommandExecuted(FieldDefinition, EventArgs.Empty);
			}
		}

		private void OnExtraEditCommandExecuted()
		{
			if (ExtraEditCommandExecuted != null)
			{
				ExtraEditCommandExecuted(this, EventArgs.Empty);
			}
		}

		private void OnBeforeExtraEdit2CommandExecuted()
		{
			if (BeforeExtraEdit2CommandExecuted != null)
			{
				BeforeExtraEdit2CommandExecuted(FieldDefinition, EventArgs.Empty);
			}
		}

		private void OnExtraEdit2CommandExecuted()
		{
			if (ExtraEdit2CommandExecuted != null)
			{
				ExtraEdit2CommandExecuted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Listeners get the field definition as sender, and the event arguments let them fill or
		/// replace the context menu.
		/// </summary>
		private void OnDropDownMenuRequested(ListViewControlMenuEventArgs args)
		{
			if (DropDownMenuRequested != null)
			{
				DropDownMenuRequested(FieldDefinition, args);
			}
		}

		/// <summary>
		/// Rebuilds everything for the current definition. The steps run in this order: clear the
		/// bindings, undo any earlier button shift, size the text box for the buttons, apply manual
		/// sizing and expansion, create the dynamic control, and bind last.
		/// </summary>
		private void InitializeBindings()
		{
			ClearDataBindings();
			if (FieldDefinition != null)
			{
				m_boolUseExtraEditButton = false;
				// Puts the extra edit button back where it was before an earlier
				// ExpandInputControlOverUnitLabel shift.
				buttonExtraEdit.Left -= m_intExpandButtonShift;
				m_intExpandButtonShift = 0;

				if ((FieldDefinition.ExtraEditCommands != null) && (FieldDefinition.ExtraEditCommands.Count > 0))
				{
					// extra edit commands require a toolbar button. shrink inputbox to allow room
					textBoxValue.Size = new Size(this.buttonExtraEdit.Location.X - this.textBoxValue.Location.X, this.textBoxValue.Size.Height);
					buttonExtraEdit2.Visible = false;

					// Without the drop-down button, up to two extra edit buttons are shown: the
					// second appears only when there are at least two commands, and the text box
					// is narrowed again to end at its left edge.
					if (!UseDropdownButton)
					{
						buttonExtraEdit.Visible = true;
						m_boolUseExtraEditButton = true;
						// When override is on, the internal click handler is removed, so only
						// handlers attached outside this control respond to the button.
						if (OverrideExtraEditButton)
						{
							buttonExtraEdit.Click -= new EventHandler(buttonExtraEdit_Click);
						}

						if(FieldDefinition.ExtraEditCommands.Count > 1)
						{
							textBoxValue.Size = new Size(this.buttonExtraEdit2.Location.X - this.textBoxValue.Location.X, this.textBoxValue.Size.Height);
							buttonExtraEdit2.Visible = true;
							if(OverrideExtraEdit2Button)
							{
								this.buttonExtraEdit2.Click -= this.buttonExtraEdit2_Click;
							}
							buttonExtraEdit2.Location = new Point(this.buttonExtraEdit.Left + this.buttonExtraEdit.Width, this.buttonExtraEdit.Top);

						}
					}
					else
					{
						// In drop-down mode, the first button and the drop-down button are always
						// shown, and the second extra edit button depends on UseExtraEditButton2
						// rather than on the number of commands.
						buttonExtraEdit.Visible = true;
						m_boolUseExtraEditButton = true;
						buttonDropdown.Visible = true;
						buttonDropdown.Location = new Point(this.buttonExtraEdit.Left + this.buttonExtraEdit.Width, this.buttonExtraEdit.Top);
						if (UseExtraEditButton2)
						{
							buttonExtraEdit2.Visible = true;
							buttonExtraEdit2.Location = new Point(buttonDropdown.Right, buttonDropdown.Top);
						}
					}
				}
				else
				{
					// With no commands, the text box stretches over the space the hidden button
					// would occupy, up to the button's right edge.
					textBoxValue.Size = new Size(this.buttonExtraEdit.Location.X + this.buttonExtraEdit.Size.Width - this.textBoxValue.Location.X, this.textBoxValue.Size.Height);
					buttonExtraEdit.Visible = false;
					buttonExtraEdit2.Visible = false;
				}

				// Runs before AddDynamicControl because the dynamic control copies the text box's
				// location and size when it is created.
				if ( ManualSizing )
				{
					ReconfigureControls();
				}
				
				if (ExpandInputControlOverUnitLabel)
				{
					textBoxValue.Size = new Size(textBoxValue.Size.Width + UnitLabel.Size.Width + 3, textBoxValue.Size.Height);
					// Example: the button's left edge is at 300 and the widened text box ends at
					// 397, so the shift is 97 and the button moves to 397.
					m_intExpandButtonShift = textBoxValue.Right - buttonExtraEdit.Left;
					buttonExtraEdit.Left = textBoxValue.Right;;
				}

				AddDynamicControl();
				// The separate label is hidden only for a standard check box, which shows the
				// definition's Label text itself. Every other case binds the label to FormLabel.
				if (!(DynamicControl is CheckBox) || !StandardCheckBox)
				{
					labelLabel.Visible = true;
					Binding binding = new Binding("Text", FieldDefinition, "FormLabel");
					labelLabel.DataBindings.Add(binding);
				}
				else
				{
					labelLabel.Visible = false;
				}

				if (HasDynamicControl)
				{
					labelUnit.Visible = false;

					BindDynamicControl();
				}
				else
				{

					BindTextBoxAndUnitLabel();
					// Only the text box path listens for the definition's validation results,
					// because the Validated handlers ignore dynamic controls.
					FieldDefinition.Validated += FieldDefinition_Validated;
				}
			}
		}

		/// <summary>
		/// Example with Width 400 and only the extra edit button (20 px) showing: 394 px remain,
		/// the label gets round(394×54/100) = 213, and the text box gets 394−213−20−94 = 67. The
		/// text box starts 3 px after the label, and the unit label starts after the text box, the
		/// button and a 3 px gap.
		/// </summary>
		private void ReconfigureControls()
		{
			int leftControlPad = 3;
			int rightControlPad = 3;
			int totalControlWidthRemaining = Width - ( leftControlPad + rightControlPad );
			int extraButtonWidth = m_boolUseExtraEditButton ? buttonExtraEdit.Size.Width : 0;
			int buttonDropdownWidth = buttonDropdown.Visible ? buttonDropdown.Size.Width : 0;
			// A visible second button reserves its width whether or not UseExtraEditButton2 moves
			// it below.
			int button2GapWidth = buttonExtraEdit2.Visible ? buttonExtraEdit2.Size.Width : 0;

			labelLabel.Size = new Size(
				(int) Math.Round( totalControlWidthRemaining*LabelWidthPercent/100d ),
				labelLabel.Size.Height );
			textBoxValue.Size = new Size(
				totalControlWidthRemaining - labelLabel.Size.Width - extraButtonWidth - buttonDropdownWidth - button2GapWidth - UnitWidth,
				textBoxValue.Size.Height );
			labelUnit.Size = new Size( UnitWidth, labelUnit.Size.Height );

			textBoxValue.Location = new Point(
				labelLabel.Location.X + labelLabel.Size.Width + leftControlPad,
				textBoxValue.Location.Y );
			labelUnit.Location = new Point(
				textBoxValue.Location.X + textBoxValue.Size.Width + extraButtonWidth + buttonDropdownWidth + button2GapWidth + rightControlPad,
				labelUnit.Location.Y );
			if( m_boolUseExtraEditButton)
			{
				buttonExtraEdit.Location = new Point(
					textBoxValue.Location.X + textBoxValue.Width,
					buttonExtraEdit.Location.Y );
			}
			if (UseDropdownButton)
			{
				buttonDropdown.Location = new Point(this.buttonExtraEdit.Left + this.buttonExtraEdit.Width, this.buttonExtraEdit.Top);
			}
			if(UseExtraEditButton2)
			{
				if(UseDropdownButton)
				{
					buttonExtraEdit2.Location = new Point(this.buttonDropdown.Left + this.buttonDropdown.Width, this.buttonDropdown.Top);
				}
				else
				{
					buttonExtraEdit2.Location = new Point(this.buttonExtraEdit.Left + this.buttonExtraEdit.Width, this.buttonExtraEdit.Top);
				}
			}
		}

		/// <summary>
		/// Moving focus away from the form's active control raises its Leave and Validating events,
		/// which lets bindings that update on validation push typed text into the source. Focus is
		/// then moved back to the first control inside this one.
		/// </summary>
		private void ForceCommitPendingEdits()
		{
			System.Windows.Forms.Form f = this.FindForm();

			if (f == null) { return; }

			try
			{
				// A failure from either focus move is swallowed, so opening the units editor is
				// not blocked by it.
				f.SelectNextControl(f.ActiveControl, true, false, true, true);
			}
			catch { }
			try
			{
				this.SelectNextControl(null, true, true, true, true);
			}
			catch { }
		}

		private void menuItemUnits_Click(object sender, EventArgs e)
		{
			IUnitizedFieldDefinition fd = FieldDefinition as IUnitizedFieldDefinition;

			if (fd == null)
				return;

			// Committing first means the formatter editor works from the value the user just
			// typed, not from a stale bound value.
			ForceCommitPendingEdits();

			FormLibrary.ShowNumericFormatterEditorForm((NumericFormatterFormModel)
							   ControlLibrary.NewSyrofenFormModel(
								   "NumericFormatter",
								   this,
								   typeof(NumericFormatterFormModel),
								   fd.NumericFormatterEditorModel()),FormLibrary.GetOwnerForm(this));
		}

		/// <summary>
		/// The menu is built once and reused after that. Its single item takes its caption from the
		/// text resource key "unitsContextMenuItem".
		/// </summary>
		public ContextMenu NewContextMenuUnits()
		{
			if (contextMenuUnits == null)
			{
				contextMenuUnits = new ContextMenu();
				contextMenuUnits.MenuItems.AddRange(new[] { menuItemUnits });
				menuItemUnits.Text = TextManager.Current["unitsContextMenuItem"];
			}
			return contextMenuUnits;
		}

		/// <summary>
		/// Reapplies state that no binding covers: input colors, tab stop, button enablement, the
		/// placeholder date for a disabled picker, and the collection summary text.
		/// </summary>
		private void RefreshNonBoundState()
		{
			if ((FieldDefinition != null))
			{
				// The foreground color is changed only in the high read-only branch, and the other
				// branch sets only the background.
				if (FieldDefinition.ReadOnly && HighReadOnlyColor)
				{
					ActiveInputControl.BackColor = ColorLibrary.HighReadOnlyBackColor;
					ActiveInputControl.ForeColor = ColorLibrary.HighReadOnlyForeColor;
				}
				else
				{
					ActiveInputControl.BackColor = InputBackColor;
				}
				// A read-only field is taken out of tab navigation.
				this.TabStop = !FieldDefinition.ReadOnly;

				if (buttonExtraEdit.Visible)
				{
					// Without a delegate, the button is enabled only for an editable field whose
					// first command is enabled. The button becomes visible in InitializeBindings
					// only when at least one command exists.
					if (ReadOnlyDelegate == null)
					{
						buttonExtraEdit.Enabled = ((!FieldDefinition.ReadOnly) && FieldDefinition.ExtraEditCommands[0].Enabled);
					}
					else
					{
						// With a delegate, its answer replaces the field's own ReadOnly flag. It
						// is called with -1 as its second argument, and a false result enables the
						// button.
						if (!ReadOnlyDelegate(FieldDefinition, -1))
						{
							buttonExtraEdit.Enabled = true;
						}
						else
						{
							buttonExtraEdit.Enabled = false;
						}
					}
				}
				// The second button follows the first, just as buttonExtraEdit_EnabledChanged
				// makes it do on every change.
				if(FieldDefinition.ExtraEditCommands != null && FieldDefinition.ExtraEditCommands.Count > 1)
				{
					this.buttonExtraEdit2.Enabled = this.buttonExtraEdit.Enabled;
				}

				// A disabled picker is set to today's date at midnight.
				if ((DynamicControl is DateTimePicker) && !((DateTimePicker)DynamicDateTimePicker).Enabled)
				{
					((DateTimePicker)DynamicDateTimePicker).Value = new DateTime(DateTime.Now.Year,
																				 DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, 0, CultureInfo.InvariantCulture.Calendar);
				}

				// The collection summary is recomputed here because it is plain text and not
				// bound, so it would otherwise go stale when the editor model's position changes.
				if ((FieldDefinition.FieldDataType == FieldDataType.Collection) && FieldDefinition is CollectionDomainFieldDefinition)
				{
					this.textBoxValue.Text = ((CollectionDomainFieldDefinitionBase)FieldDefinition).GetTabularReportDisplayValue(((FieldDefinitionBase)this.FieldDefinition).EditorModel.Position);
					this.ExtraEditButton.Enabled = true;
				}
			}
		}

		private void RemoveCheckChanged()
		{
			if (DynamicControl is CheckBox)
			{
				DynamicCheckBox.CheckedChanged -= DynamicCheckBox_CheckChanged;
			}
		}

		/// <summary>
		/// Selects all text on entry and arms ShouldSelect, so the mouse click that caused the
		/// entry also selects all instead of only placing the caret.
		/// </summary>
		private void textBoxValue_Enter(object sender, EventArgs aea)
		{
			if ((!HasDynamicControl) && (FieldDefinition != null) && (textBoxValue != null))
			{
				ShouldSelect = true;
				textBoxValue.SelectAll();
			}
		}

		/// <summary>
		/// Clears the error icon after a successful pass unless the definition reported a failure.
		/// </summary>
		private void textBoxValue_Validated(object sender, EventArgs aea)
		{
			if (!HasDynamicControl)
			{
				if (!ValidationFailed)
				{
					errorProvider1.SetError(this, string.Empty);
				}
			}
		}

		/// <summary>
		/// Only the first mouse down after entry selects all, and later clicks place the caret
		/// normally.
		/// </summary>
		private void textBoxValue_MouseDown(object sender, MouseEventArgs e)
		{
			if (ShouldSelect)
			{
				textBoxValue.SelectAll();
				ShouldSelect = false;
			}
		}

		private void textBoxValue_Leave(object sender, EventArgs e)
		{
			ShouldSelect = true;
		}

		/// <summary>
		/// Read-only fields skip validation. ValidationFailed is then cleared whatever the outcome,
		/// so each failure reported by the definition blocks only one attempt to leave.
		/// </summary>
		private void textBoxValue_Validating(object sender, CancelEventArgs acea)
		{
			if ((!HasDynamicControl) && (FieldDefinition != null) && (textBoxValue != null))
			{
				if (!FieldDefinition.ReadOnly)
				{
					// The definition's message decides the result: a non-empty string shows the
					// error and keeps focus in the text box by cancelling.
					string s = FieldDefinition.Validate(textBoxValue.Text);

					acea.Cancel = ValidationFailed;
					if (!(ValidationFailed) && (!string.IsNullOrEmpty(s)))
					{
						errorProvider1.SetError(this, s);
						acea.Cancel = true;
					}
				}
				ValidationFailed = false;
			}
		}

		/// <summary>
		/// A message that is not blank sets the error and ValidationFailed, and a blank one clears
		/// both. Dynamic controls are ignored because they get no validation display.
		/// </summary>
		private void FieldDefinition_Validated(string message)
		{
			if (!HasDynamicControl)
			{
				if (!(StringLibrary.IsBlank(message)))
				{
					errorProvider1.SetError(this, message);
					ValidationFailed = true;
				}
				else
				{
					errorProvider1.SetError(this, string.Empty);
					ValidationFailed = false;
				}
			}
		}

		/// <summary>
		/// Raises the before event, runs the first extra edit command with this form as its parent
		/// if the command shows a form, returns focus to the input, refreshes from the definition
		/// in case the command changed it, and raises the after event.
		/// </summary>
		private void buttonExtraEdit_Click(object sender, EventArgs e)
		{
			OnBeforeExtraEditCommandExecuted();

			ICommandItem ci = FieldDefinition.ExtraEditCommands[0];

			if (ci is IShowFormCommandItem)
			{
				((IShowFormCommandItem)ci).ParentForm = FindForm();
			}
			ci.Execute();
			ActiveInputControl.Focus();
			RefreshControls();

			OnExtraEditCommandExecuted();
		}

		/// <summary>
		/// Same sequence as the first button, but runs the second extra edit command, at index 1.
		/// </summary>
		private void buttonExtraEdit2_Click(object sender, EventArgs e)
		{
			OnBeforeExtraEdit2CommandExecuted();

			ICommandItem ci = FieldDefinition.ExtraEditCommands[1];

			if (ci is IShowFormCommandItem)
			{
				((IShowFormCommandItem)ci).ParentForm = FindForm();
			}
			ci.Execute();
			ActiveInputControl.Focus();
			RefreshControls();

			OnExtraEdit2CommandExecuted();
		}

		/// <summary>
		/// Keeps the second extra edit button's enabled state the same as the first one's whenever
		/// the first changes.
		/// </summary>
		private void buttonExtraEdit_EnabledChanged(object sender, EventArgs e)
		{
			this.buttonExtraEdit2.Enabled = this.buttonExtraEdit.Enabled;
		}

		/// <summary>
		/// Only manual sizing reacts to resizing. The dynamic control is placed again over the text
		/// box bounds, since it was created to cover them.
		/// </summary>
		private void FieldDefinitionControl_Resize(object sender, EventArgs e)
		{
			if (ManualSizing)
			{
				ReconfigureControls();

				if (HasDynamicControl)
				{
					DynamicControl.Size = textBoxValue.Size;
					DynamicControl.Location = textBoxValue.Location;
				}
			}
		}

		private void buttonDropdown_Click(object sender, EventArgs e)
		{
			ContextMenu cm = new ContextMenu();

			ListViewControlMenuEventArgs ea = new ListViewControlMenuEventArgs(cm);

			OnDropDownMenuRequested(ea);

			// The menu appears below the extra edit button only if, after listeners have run, the
			// arguments still hold a menu and the menu created here has items.
			if (ea.ContextMenu != null && cm.MenuItems.Count > 0)
			{
				ea.ContextMenu.Show(this, new Point(buttonExtraEdit.Left, buttonExtraEdit.Top + buttonExtraEdit.Height));
			}
		}
	}
}
