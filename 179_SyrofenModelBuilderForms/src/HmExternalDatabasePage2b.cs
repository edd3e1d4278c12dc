/*
 * Wizard page that edits the sync options of one external database link: the scenario that
 * receives incoming data, how elements are matched (by key field or by spatial join with a
 * tolerance), and the cascade and GISID options. On a forward activation, OnPreActivate refreshes
 * which controls are enabled and reloads the current project. OnPostActivate then fills the combo
 * boxes, the tolerance text and the check boxes from the link's SyncOptions. Each control handler
 * writes its value straight back into those SyncOptions, so there is no separate commit step.
 * Handlers whose value other controls depend on call UpdateStatus to re-enable or disable those
 * controls.
 */
namespace Syrofen.ModelBuilder.Forms
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Support.Support;

	/// <summary> Used if the datatypes are different. </summary>
	public class HmExternalDatabasePage2b : UserControl,  Syrofen.Framework.Windows.Forms.Components.IWizardPageControl
	{
		#region Private fields

		/// <summary>
		/// Set by LoadProject; the key field combo reads its domain dataset to get field display
		/// labels.
		/// </summary>
		IDomainProject m_iproject = null;

		IProjectManager m_iprojectManager = null;

		/// <summary>
		/// Link whose SyncOptions every handler reads and writes; set once in the constructor.
		/// </summary>
		IExternalDatabaseLink m_externalDatabaseLink = null;

		#endregion

		#region Constructors

		/// <summary> Constructor for the page. </summary>
        public HmExternalDatabasePage2b(IProjectManager projectManager, IExternalDatabaseLink aexdblink, bool supportScenario)
		{
            
			// This call is required by the Windows.Forms Designer.

			InitializeComponent();

            // The scenario combo can be used only when the caller supports scenarios, but it is
            // still filled and selected on every forward activation.
            m_comboBoxScenarioIncomingData.Enabled = supportScenario;
			m_externalDatabaseLink = aexdblink;
			
			m_iprojectManager = projectManager;
            // Loading here means m_iproject is already set when OnPreActivate calls UpdateStatus,
            // which may rebuild the key field combo before LoadProject runs again.
            LoadProject();
		}

		#endregion

        #region IWizardPageControl Members

        /// <summary>
        /// The page never blocks leaving it or going back.
        /// </summary>
        public bool QueryDeactivate()
		{
			return true;
		}

		public bool QueryBackButtonEnable()
		{
			return true;
		}

		/// <summary>
		/// The page has no separate model (as the other model builder pages), so this always throws.
		/// </summary>
		public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
		{
			get { throw new System.NotSupportedException(); }
		}

		/// <summary>
		/// Nothing to save on leaving, because each control wrote its value into SyncOptions when
		/// it changed.
		/// </summary>
		public void OnPreDeactivate()
		{
		}

		public void OnPreActivate(bool forward)
		{
			if (forward)
			{
				// UpdateStatus runs before LoadProject, so any combo rebuild here uses the project
				// loaded earlier; LoadProject then refreshes it.
				UpdateStatus();
				LoadProject();
			}
		}

		public void OnPostActivate(bool forward)
		{
			// Setting Checked below raises the CheckedChanged handlers, which write the same
			// values back and, for cascade and spatial join, rerun UpdateStatus. The combo
			// handlers ignore the programmatic selections because the combos are not focused.
			if (forward)
			{
				// Update combobox that needs updating
				m_comboBoxScenarioIncomingData_Update();
				m_comboBoxInternalKeyField_Update();
				m_textBoxTolerance_Update();

				// Update single control stuffs
				m_checkBoxCascadeOneToMany.Checked = m_externalDatabaseLink.SyncOptions.CascadeUpdatesOnOneToManyMappings;
				m_checkBoxPromptBeforeCascading.Checked = m_externalDatabaseLink.SyncOptions.PromptBeforeCascadingUpdates;
				m_checkBoxRecreateElementsOnGISID.Checked = m_externalDatabaseLink.SyncOptions.RecreateDeletedGISIDs;
				m_checkBoxRemoveGISIDOnly.Checked = m_externalDatabaseLink.SyncOptions.RemoveMappedGISIDElementsOnly;

				// Map Elements
				if (m_externalDatabaseLink.SyncOptions.SpatialJoin)
				{
					m_radioButtonSpatialJoin.Checked = true;
				} 
				else
				{
					// Both radio buttons sit in one panel, so checking this one unchecks spatial
					// join; if spatial join was checked, its handler then stores SpatialJoin false
					// and reruns UpdateStatus.
					m_radioButtonKeyField.Checked = true;
				}

				// Tolerance
				m_labelToleranceUnit.Text =
					m_externalDatabaseLink.SpatialOptions.CoordinateUnit.ShortLabel;
			}
		}

        #endregion

        #region IHelpInfoProvider Members

        public string HelpKeyword
        {
            // Fixed keyword that does not depend on the link or the project.
            get { return "40014"; }
        }

        #endregion

		#region Private methods


		/// <summary> Update controls so that it matches show the current status of the link. </summary> 
		private void UpdateStatus()
		{
			// General page
			bool greyed = m_externalDatabaseLink.SyncOptions.CascadeUpdatesOnOneToManyMappings;
			// Here greyed true means enabled. The GISID test at the end assigns this checkbox's
			// Enabled again, and that later value is the one that stays.
			m_checkBoxPromptBeforeCascading.Enabled = greyed;

			// Spatial page
			greyed = m_externalDatabaseLink.SyncOptions.SpatialJoin;
			m_textBoxTolerance.Enabled = greyed;
			m_labelTolerance.Enabled = greyed;
			m_labelToleranceUnit.Enabled = greyed;
			// Spatial join forces the key field to Label and rebuilds the combo so it shows index
			// 0, then disables it. Example: key HMIModelingElementGISIDs plus spatial join on
			// gives key Label, and the GISID controls below become disabled.
			if (greyed) 
			{
				m_externalDatabaseLink.SyncOptions.InternalKeyField = "Label";
				m_comboBoxInternalKeyField_Update();
			}
			m_comboBoxInternalKeyField.Enabled = !greyed;

			// These controls are enabled only when the key field is exactly
			// HMIModelingElementGISIDs; any other value, including an empty string, disables them.
			greyed = m_externalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs";
			m_checkBoxRecreateElementsOnGISID.Enabled = greyed;
			m_checkBoxRemoveGISIDOnly.Enabled = greyed;
			m_labelAddRemoveGISIDOptions.Enabled = greyed;

			m_checkBoxCascadeOneToMany.Enabled = greyed;
			m_checkBoxPromptBeforeCascading.Enabled = greyed;
		}

		#endregion

		#region Private Methods

		private void LoadProject()
		{
			// The cast throws InvalidCastException if the current project is not an
			// IDomainProject.
			m_iproject = (IDomainProject)m_iprojectManager.CurrentProject;
		}

		#endregion

		#region Event handlers

		private void m_checkBoxCascadeOneToMany_CheckedChanged(object sender, EventArgs e)
		{
			m_externalDatabaseLink.SyncOptions.CascadeUpdatesOnOneToManyMappings =
				m_checkBoxCascadeOneToMany.Checked;
			// Cascade decides whether the prompt checkbox is enabled, so the enabled states are
			// recomputed.
			UpdateStatus();
		}

		private void m_checkBoxPromptBeforeCascading_CheckedChanged(object sender, EventArgs e)
		{
			m_externalDatabaseLink.SyncOptions.PromptBeforeCascadingUpdates =
				m_checkBoxPromptBeforeCascading.Checked;
		}

		private void m_checkBoxRecreateElementsOnGISID_CheckedChanged(object sender, EventArgs e)
		{
			m_externalDatabaseLink.SyncOptions.RecreateDeletedGISIDs =
				m_checkBoxRecreateElementsOnGISID.Checked;
		}

		private void m_checkBoxRemoveGISIDOnly_CheckedChanged(object sender, EventArgs e)
		{
			m_externalDatabaseLink.SyncOptions.RemoveMappedGISIDElementsOnly = 
				m_checkBoxRemoveGISIDOnly.Checked;
		}

		private void m_comboBoxInternalKeyField_Update()
		{
			// Populate
			IList comboSource = new ArrayList();
			// Display labels come from the domain element type: the Label field, and the GISID
			// field inside the HMIModelingElementGISIDs collection field.
			IFieldType labelFieldType = m_iproject.DomainDataSet.DomainDataSetType().ModelingElementType(
				ModelingElementType.DomainElement).ModelingElementFieldType("Label");
			IFieldType gisidFieldType = m_iproject.DomainDataSet.DomainDataSetType().ModelingElementType(
				ModelingElementType.DomainElement).ModelingElementFieldType("HMIModelingElementGISIDs");
			IFieldType gisidCollectionFieldType = gisidFieldType.CollectionFieldType("GISID");
			// Each Pair holds display text and the value stored in InternalKeyField; the third
			// entry stores an empty string.
			comboSource.Add(new Pair(labelFieldType.Label, "Label"));
			comboSource.Add(new Pair(gisidCollectionFieldType.Label, "HMIModelingElementGISIDs"));
			comboSource.Add(new Pair(TextManager.Current["MBCustomInternalKeyField"],string.Empty));
			// Selection maps Label to 0, HMIModelingElementGISIDs to 1 and any other value to 2,
			// so a stored name such as Diameter shows the third entry. These selections do not
			// reach SyncOptions, because the handler ignores an unfocused combo.
			m_comboBoxInternalKeyField.BeginUpdate();
			m_comboBoxInternalKeyField.DataSource = comboSource;
			m_comboBoxInternalKeyField.DisplayMember = "Key";

			// Select
			if (m_externalDatabaseLink.SyncOptions.InternalKeyField == "Label")
			{
				m_comboBoxInternalKeyField.SelectedIndex = 0;
			}
			else if (m_externalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")
			{
				m_comboBoxInternalKeyField.SelectedIndex = 1;
			}
			else
			{
				m_comboBoxInternalKeyField.SelectedIndex = 2;
			}
			m_comboBoxInternalKeyField.EndUpdate();
		}

		private void m_comboBoxScenarioIncomingData_Update()
		{
			// Populate
			IList comboSource = new ArrayList();
			comboSource.Add(new Pair(TextManager.Current["MBCurrentScenario"], 
				TargetScenarioOnSyncIn.CurrentScenario));
			comboSource.Add(new Pair(TextManager.Current["MBNewChildScenario"], 
				TargetScenarioOnSyncIn.NewChildScenario));

			// Only CurrentScenario selects index 0; any other TargetScenarioOnSyncIn value shows
			// as the new child scenario entry.
			m_comboBoxScenarioIncomingData.BeginUpdate();
			m_comboBoxScenarioIncomingData.DataSource = comboSource;
			m_comboBoxScenarioIncomingData.DisplayMember = "Key";

			// Select
			if (m_externalDatabaseLink.SyncOptions.TargetScenarioOnSyncIn == 
				TargetScenarioOnSyncIn.CurrentScenario)
			{
				m_comboBoxScenarioIncomingData.SelectedIndex = 0;
			}
			else
			{
				m_comboBoxScenarioIncomingData.SelectedIndex = 1;
			}

			m_comboBoxScenarioIncomingData.EndUpdate();
		}

		private void m_comboBoxScenarioIncomingData_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only do if user changed control
			if (!((ComboBox)sender).Focused)
				return;

			// SelectedItem is one of the Pairs built by the update method, and its Second holds
			// the enum value.
			Pair pair = (Pair)m_comboBoxScenarioIncomingData.SelectedItem;
			m_externalDatabaseLink.SyncOptions.TargetScenarioOnSyncIn =
				(TargetScenarioOnSyncIn)pair.Second;
		}

		private void m_comboBoxInternalKeyField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only do if user changed control
			if (!((ComboBox)sender).Focused)
				return;


			Pair pair = (Pair)m_comboBoxInternalKeyField.SelectedItem;
			m_externalDatabaseLink.SyncOptions.InternalKeyField = (string)pair.Second;
			// The chosen key decides whether the GISID and cascade controls are enabled.
			UpdateStatus();

		}

		private void m_textBoxTolerance_TextChanged(object sender, System.EventArgs e)
		{
			// Every edit is stored at once. Text that does not parse in the current culture,
			// including an empty box, stores 0; for example "abc" stores 0, and the box shows 0
			// after it loses focus.
			double tolerance;
			try
			{
				tolerance = Convert.ToDouble(m_textBoxTolerance.Text, 
					System.Globalization.CultureInfo.CurrentCulture);
			}
			catch
			{
				tolerance = 0;
			}

			m_externalDatabaseLink.SyncOptions.SpatialJoinTolerance = tolerance;
		}

		private void m_textBoxTolerance_Leave(object sender, System.EventArgs e)
		{
			// Rewriting the text drops input that did not parse; setting Text raises TextChanged,
			// which parses the formatted value back into SpatialJoinTolerance.
			m_textBoxTolerance_Update();
		}

		private void m_textBoxTolerance_Update()
		{
			m_textBoxTolerance.Text = m_externalDatabaseLink.SyncOptions.SpatialJoinTolerance.ToString(
				"G", System.Globalization.CultureInfo.CurrentCulture);
			// Selecting all the text lets the user type over the value at once.
			m_textBoxTolerance.SelectAll();
		}


		/// <summary>
		/// Only this radio button has a handler; checking the key field button unchecks this one,
		/// so this handler also runs, with Checked false.
		/// </summary>
		private void m_radioButtonSpatialJoin_CheckedChanged(object sender, System.EventArgs e)
		{
			m_externalDatabaseLink.SyncOptions.SpatialJoin = m_radioButtonSpatialJoin.Checked;
			UpdateStatus();
		}
		#endregion


		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label m_labelScenarioIncomingData;
		private System.Windows.Forms.ComboBox m_comboBoxScenarioIncomingData;
		private System.Windows.Forms.ComboBox m_comboBoxInternalKeyField;
		private System.Windows.Forms.CheckBox m_checkBoxCascadeOneToMany;
		private System.Windows.Forms.CheckBox m_checkBoxPromptBeforeCascading;
		private System.Windows.Forms.Label m_labelAddRemoveGISIDOptions;
		private System.Windows.Forms.CheckBox m_checkBoxRecreateElementsOnGISID;
		private System.Windows.Forms.CheckBox m_checkBoxRemoveGISIDOnly;
		private System.Windows.Forms.Label m_labelTolerance;
		private System.Windows.Forms.TextBox m_textBoxTolerance;
		private System.Windows.Forms.Label m_labelToleranceUnit;
		private System.Windows.Forms.Label m_labelMapElements;
		private System.Windows.Forms.RadioButton m_radioButtonKeyField;
		private System.Windows.Forms.RadioButton m_radioButtonSpatialJoin;
		private System.Windows.Forms.Panel m_panelMapElements;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Child components are released only on explicit disposal, not when called from a
			// finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HmExternalDatabasePage2b));
			this.m_labelScenarioIncomingData = new System.Windows.Forms.Label();
			this.m_comboBoxScenarioIncomingData = new System.Windows.Forms.ComboBox();
			this.m_comboBoxInternalKeyField = new System.Windows.Forms.ComboBox();
			this.m_checkBoxCascadeOneToMany = new System.Windows.Forms.CheckBox();
			this.m_checkBoxPromptBeforeCascading = new System.Windows.Forms.CheckBox();
			this.m_labelAddRemoveGISIDOptions = new System.Windows.Forms.Label();
			this.m_checkBoxRecreateElementsOnGISID = new System.Windows.Forms.CheckBox();
			this.m_checkBoxRemoveGISIDOnly = new System.Windows.Forms.CheckBox();
			this.m_labelTolerance = new System.Windows.Forms.Label();
			this.m_textBoxTolerance = new System.Windows.Forms.TextBox();
			this.m_labelToleranceUnit = new System.Windows.Forms.Label();
			this.m_labelMapElements = new System.Windows.Forms.Label();
			this.m_radioButtonKeyField = new System.Windows.Forms.RadioButton();
			this.m_radioButtonSpatialJoin = new System.Windows.Forms.RadioButton();
			this.m_panelMapElements = new System.Windows.Forms.Panel();
			this.m_panelMapElements.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_labelScenarioIncomingData
			// 
			resources.ApplyResources(this.m_labelScenarioIncomingData, "m_labelScenarioIncomingData");
			this.m_labelScenarioIncomingData.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_labelScenarioIncomingData.Name = "m_labelScenarioIncomingData";
			// 
			// m_comboBoxScenarioIncomingData
			// 
			this.m_comboBoxScenarioIncomingData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_comboBoxScenarioIncomingData, "m_comboBoxScenarioIncomingData");
			this.m_comboBoxScenarioIncomingData.FormattingEnabled = true;
			this.m_comboBoxScenarioIncomingData.Name = "m_comboBoxScenarioIncomingData";
			this.m_comboBoxScenarioIncomingData.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxScenarioIncomingData_SelectedIndexChanged);
			// 
			// m_comboBoxInternalKeyField
			// 
			this.m_comboBoxInternalKeyField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_comboBoxInternalKeyField, "m_comboBoxInternalKeyField");
			this.m_comboBoxInternalKeyField.FormattingEnabled = true;
			this.m_comboBoxInternalKeyField.Name = "m_comboBoxInternalKeyField";
			this.m_comboBoxInternalKeyField.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxInternalKeyField_SelectedIndexChanged);
			// 
			// m_checkBoxCascadeOneToMany
			// 
			resources.ApplyResources(this.m_checkBoxCascadeOneToMany, "m_checkBoxCascadeOneToMany");
			this.m_checkBoxCascadeOneToMany.Name = "m_checkBoxCascadeOneToMany";
			this.m_checkBoxCascadeOneToMany.UseVisualStyleBackColor = true;
			this.m_checkBoxCascadeOneToMany.CheckedChanged += new System.EventHandler(this.m_checkBoxCascadeOneToMany_CheckedChanged);
			// 
			// m_checkBoxPromptBeforeCascading
			// 
			resources.ApplyResources(this.m_checkBoxPromptBeforeCascading, "m_checkBoxPromptBeforeCascading");
			this.m_checkBoxPromptBeforeCascading.Name = "m_checkBoxPromptBeforeCascading";
			this.m_checkBoxPromptBeforeCascading.UseVisualStyleBackColor = true;
			this.m_checkBoxPromptBeforeCascading.CheckedChanged += new System.EventHandler(this.m_checkBoxPromptBeforeCascading_CheckedChanged);
			// 
			// m_labelAddRemoveGISIDOptions
			// 
			resources.ApplyResources(this.m_labelAddRemoveGISIDOptions, "m_labelAddRemoveGISIDOptions");
			this.m_labelAddRemoveGISIDOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_labelAddRemoveGISIDOptions.Name = "m_labelAddRemoveGISIDOptions";
			// 
			// m_checkBoxRecreateElementsOnGISID
			// 
			resources.ApplyResources(this.m_checkBoxRecreateElementsOnGISID, "m_checkBoxRecreateElementsOnGISID");
			this.m_checkBoxRecreateElementsOnGISID.Name = "m_checkBoxRecreateElementsOnGISID";
			this.m_checkBoxRecreateElementsOnGISID.UseVisualStyleBackColor = true;
			this.m_checkBoxRecreateElementsOnGISID.CheckedChanged += new System.EventHandler(this.m_checkBoxRecreateElementsOnGISID_CheckedChanged);
			// 
			// m_checkBoxRemoveGISIDOnly
			// 
			resources.ApplyResources(this.m_checkBoxRemoveGISIDOnly, "m_checkBoxRemoveGISIDOnly");
			this.m_checkBoxRemoveGISIDOnly.Name = "m_checkBoxRemoveGISIDOnly";
			this.m_checkBoxRemoveGISIDOnly.UseVisualStyleBackColor = true;
			this.m_checkBoxRemoveGISIDOnly.CheckedChanged += new System.EventHandler(this.m_checkBoxRemoveGISIDOnly_CheckedChanged);
			// 
			// m_labelTolerance
			// 
			resources.ApplyResources(this.m_labelTolerance, "m_labelTolerance");
			this.m_labelTolerance.Name = "m_labelTolerance";
			this.m_labelTolerance.UseMnemonic = false;
			// 
			// m_textBoxTolerance
			// 
			resources.ApplyResources(this.m_textBoxTolerance, "m_textBoxTolerance");
			this.m_textBoxTolerance.Name = "m_textBoxTolerance";
			this.m_textBoxTolerance.TextChanged += new System.EventHandler(this.m_textBoxTolerance_TextChanged);
			// 
			// m_labelToleranceUnit
			// 
			resources.ApplyResources(this.m_labelToleranceUnit, "m_labelToleranceUnit");
			this.m_labelToleranceUnit.Name = "m_labelToleranceUnit";
			// 
			// m_labelMapElements
			// 
			resources.ApplyResources(this.m_labelMapElements, "m_labelMapElements");
			this.m_labelMapElements.Name = "m_labelMapElements";
			// 
			// m_radioButtonKeyField
			// 
			resources.ApplyResources(this.m_radioButtonKeyField, "m_radioButtonKeyField");
			this.m_radioButtonKeyField.Name = "m_radioButtonKeyField";
			this.m_radioButtonKeyField.TabStop = true;
			this.m_radioButtonKeyField.UseVisualStyleBackColor = true;
			// 
			// m_radioButtonSpatialJoin
			// 
			resources.ApplyResources(this.m_radioButtonSpatialJoin, "m_radioButtonSpatialJoin");
			this.m_radioButtonSpatialJoin.Name = "m_radioButtonSpatialJoin";
			this.m_radioButtonSpatialJoin.TabStop = true;
			this.m_radioButtonSpatialJoin.UseVisualStyleBackColor = true;
			this.m_radioButtonSpatialJoin.CheckedChanged += new System.EventHandler(this.m_radioButtonSpatialJoin_CheckedChanged);
			// 
			// m_panelMapElements
			// 
			this.m_panelMapElements.Controls.Add(this.m_radioButtonKeyField);
			this.m_panelMapElements.Controls.Add(this.m_radioButtonSpatialJoin);
			this.m_panelMapElements.Controls.Add(this.m_comboBoxInternalKeyField);
			this.m_panelMapElements.Controls.Add(this.m_checkBoxCascadeOneToMany);
			this.m_panelMapElements.Controls.Add(this.m_checkBoxPromptBeforeCascading);
			this.m_panelMapElements.Controls.Add(this.m_labelToleranceUnit);
			this.m_panelMapElements.Controls.Add(this.m_labelAddRemoveGISIDOptions);
			this.m_panelMapElements.Controls.Add(this.m_textBoxTolerance);
			this.m_panelMapElements.Controls.Add(this.m_checkBoxRecreateElementsOnGISID);
			this.m_panelMapElements.Controls.Add(this.m_labelTolerance);
			this.m_panelMapElements.Controls.Add(this.m_checkBoxRemoveGISIDOnly);
			resources.ApplyResources(this.m_panelMapElements, "m_panelMapElements");
			this.m_panelMapElements.Name = "m_panelMapElements";
			// 
			// HmExternalDatabasePage2b
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_panelMapElements);
			this.Controls.Add(this.m_labelMapElements);
			this.Controls.Add(this.m_comboBoxScenarioIncomingData);
			this.Controls.Add(this.m_labelScenarioIncomingData);
			this.Name = "HmExternalDatabasePage2b";
			this.m_panelMapElements.ResumeLayout(false);
			this.m_panelMapElements.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
  
	}
}
