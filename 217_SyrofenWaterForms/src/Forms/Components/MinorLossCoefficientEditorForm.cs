/*
 * Hosts a fixed dialog for editing minor loss coefficient records. A list control picks the
 * current record, and three tabs show that record's type and coefficient fields, its library
 * synchronization details and its notes. InitializeBindings binds the field controls to
 * definitions taken from the editor model behind the list, so they follow whatever record that
 * model is positioned on. List position, item and format changes all lead to RefreshBoundControls,
 * which is skipped while a synchronization is running. Toolbar, report, duplicate, sync,
 * tab-change and close actions each move focus away first, then commit the editor model.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.Application.Components;

namespace Syrofen.Water.Forms.Forms.Components
{
	public class MinorLossCoefficientEditorForm : SyrofenForm
	{
		private TabPage tabPageLibrary;
		private ListViewControl listViewControlLibrary;
		private TabPage tabPageNotes;
		private NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
		private TabControl tabControlML;
		private TabPage tabPageMinorLoss;
		private FieldDefinitionControl fieldDefinitionControlMinorLossType;
		private FieldDefinitionControl fieldDefinitionControlMinorLossCoefficient;
		private SupportElementListViewControl supportElementListViewControlMinorLoss;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonHelp;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts true. It is cleared when a synchronization starts and set again when it finishes,
		/// and it gates RefreshBoundControls through ShouldRefresh.
		/// </summary>
		bool m_boolShouldRefresh = true;

		public MinorLossCoefficientEditorForm( SyrofenFormModel formModel )
			: base(formModel)
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MinorLossCoefficientEditorForm));
			this.supportElementListViewControlMinorLoss = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
			this.tabControlML = new System.Windows.Forms.TabControl();
			this.tabPageMinorLoss = new System.Windows.Forms.TabPage();
			this.fieldDefinitionControlMinorLossCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlMinorLossType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabPageLibrary = new System.Windows.Forms.TabPage();
			this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.tabPageNotes = new System.Windows.Forms.TabPage();
			this.notesFieldDefinitionControlNotes = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.tabControlML.SuspendLayout();
			this.tabPageMinorLoss.SuspendLayout();
			this.tabPageLibrary.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
			this.SuspendLayout();
			// 
			// supportElementListViewControlMinorLoss
			// 
			this.supportElementListViewControlMinorLoss.CanEditDelegate = null;
			this.supportElementListViewControlMinorLoss.ClearContextMenu = true;
			this.supportElementListViewControlMinorLoss.SyrofenContainerControlModel = null;
			this.supportElementListViewControlMinorLoss.IsDuplicable = true;
			this.supportElementListViewControlMinorLoss.IsEditable = false;
			this.supportElementListViewControlMinorLoss.IsGraphable = false;
			this.supportElementListViewControlMinorLoss.IsReportable = true;
			this.supportElementListViewControlMinorLoss.IsSynchronizableObject = true;
			resources.ApplyResources(this.supportElementListViewControlMinorLoss, "supportElementListViewControlMinorLoss");
			this.supportElementListViewControlMinorLoss.Name = "supportElementListViewControlMinorLoss";
			this.helpProviderSyrofenForm.SetShowHelp(this.supportElementListViewControlMinorLoss, ((bool)(resources.GetObject("supportElementListViewControlMinorLoss.ShowHelp"))));
			this.supportElementListViewControlMinorLoss.SupportsBatchLibraryImport = true;
			this.supportElementListViewControlMinorLoss.SupportsComputations = false;
			this.supportElementListViewControlMinorLoss.SupportsHelpButton = false;
			this.supportElementListViewControlMinorLoss.SupportsImport = false;
			this.supportElementListViewControlMinorLoss.ReportClicked += new System.EventHandler(this.supportElementListViewControlMinorLoss_ReportClicked);
			this.supportElementListViewControlMinorLoss.ToolbarClicked += new System.EventHandler(this.supportElementListViewControlMinorLoss_ToolbarClicked);
			this.supportElementListViewControlMinorLoss.SynchronizationStarted += new System.EventHandler(this.supportElementListViewControlMinorLoss_SynchronizationStarted);
			this.supportElementListViewControlMinorLoss.SynchronizationExecuted += new System.EventHandler(this.supportElementListViewControlMinorLoss_SynchronizationExecuted);
			this.supportElementListViewControlMinorLoss.DuplicateClicked += new System.EventHandler(this.supportElementListViewControlMinorLoss_DuplicateClicked);
			// 
			// tabControlML
			// 
			this.tabControlML.Controls.Add(this.tabPageMinorLoss);
			this.tabControlML.Controls.Add(this.tabPageLibrary);
			this.tabControlML.Controls.Add(this.tabPageNotes);
			resources.ApplyResources(this.tabControlML, "tabControlML");
			this.tabControlML.Name = "tabControlML";
			this.tabControlML.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlML, ((bool)(resources.GetObject("tabControlML.ShowHelp"))));
			this.tabControlML.SelectedIndexChanged += new System.EventHandler(this.tabControlML_SelectedIndexChanged);
			// 
			// tabPageMinorLoss
			// 
			this.tabPageMinorLoss.Controls.Add(this.fieldDefinitionControlMinorLossCoefficient);
			this.tabPageMinorLoss.Controls.Add(this.fieldDefinitionControlMinorLossType);
			resources.ApplyResources(this.tabPageMinorLoss, "tabPageMinorLoss");
			this.tabPageMinorLoss.Name = "tabPageMinorLoss";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageMinorLoss, ((bool)(resources.GetObject("tabPageMinorLoss.ShowHelp"))));
			// 
			// fieldDefinitionControlMinorLossCoefficient
			// 
			this.fieldDefinitionControlMinorLossCoefficient.FieldDefinition = null;
			this.fieldDefinitionControlMinorLossCoefficient.FieldDefinitionName = null;
			this.fieldDefinitionControlMinorLossCoefficient.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlMinorLossCoefficient, "fieldDefinitionControlMinorLossCoefficient");
			this.fieldDefinitionControlMinorLossCoefficient.Name = "fieldDefinitionControlMinorLossCoefficient";
			this.fieldDefinitionControlMinorLossCoefficient.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinorLossCoefficient, ((bool)(resources.GetObject("fieldDefinitionControlMinorLossCoefficient.ShowHelp"))));
			this.fieldDefinitionControlMinorLossCoefficient.StandardCheckBox = false;
			this.fieldDefinitionControlMinorLossCoefficient.SupportsTooltips = false;
			this.fieldDefinitionControlMinorLossCoefficient.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlMinorLossCoefficient.UseDropdownButton = false;
			this.fieldDefinitionControlMinorLossCoefficient.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlMinorLossType
			// 
			this.fieldDefinitionControlMinorLossType.FieldDefinition = null;
			this.fieldDefinitionControlMinorLossType.FieldDefinitionName = null;
			this.fieldDefinitionControlMinorLossType.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlMinorLossType, "fieldDefinitionControlMinorLossType");
			this.fieldDefinitionControlMinorLossType.Name = "fieldDefinitionControlMinorLossType";
			this.fieldDefinitionControlMinorLossType.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinorLossType, ((bool)(resources.GetObject("fieldDefinitionControlMinorLossType.ShowHelp"))));
			this.fieldDefinitionControlMinorLossType.StandardCheckBox = false;
			this.fieldDefinitionControlMinorLossType.SupportsTooltips = false;
			this.fieldDefinitionControlMinorLossType.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlMinorLossType.UseDropdownButton = false;
			this.fieldDefinitionControlMinorLossType.UseExtraEditButton2 = false;
			// 
			// tabPageLibrary
			// 
			this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
			resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
			this.tabPageLibrary.Name = "tabPageLibrary";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, ((bool)(resources.GetObject("tabPageLibrary.ShowHelp"))));
			// 
			// listViewControlLibrary
			// 
			this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
			this.listViewControlLibrary.ListViewLargeImageList = null;
			this.listViewControlLibrary.ListViewModel = null;
			this.listViewControlLibrary.ListViewSmallImageList = null;
			this.listViewControlLibrary.Name = "listViewControlLibrary";
			this.listViewControlLibrary.OverrideDoubleClick = false;
			this.listViewControlLibrary.Position = -1;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, ((bool)(resources.GetObject("listViewControlLibrary.ShowHelp"))));
			// 
			// tabPageNotes
			// 
			this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
			resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
			this.tabPageNotes.Name = "tabPageNotes";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
			// 
			// notesFieldDefinitionControlNotes
			// 
			resources.ApplyResources(this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes");
			this.notesFieldDefinitionControlNotes.FieldDefinition = null;
			this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
			this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
			this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlNotes, ((bool)(resources.GetObject("notesFieldDefinitionControlNotes.ShowHelp"))));
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// MinorLossCoefficientEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.tabControlML);
			this.Controls.Add(this.supportElementListViewControlMinorLoss);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MinorLossCoefficientEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.tabControlML.ResumeLayout(false);
			this.tabPageMinorLoss.ResumeLayout(false);
			this.tabPageLibrary.ResumeLayout(false);
			this.tabPageNotes.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		protected override void InitializeBindings()
		{
			// The list control is loaded first. The field controls below then bind to definitions
			// looked up by name on that list's editor model, so they show the record the model is
			// positioned on.
			supportElementListViewControlMinorLoss.LoadUserControl(MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel);
            this.fieldDefinitionControlMinorLossType.FieldDefinition = this.MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.BindingFieldDefinitionNamed("HmiMinorLossType");
            this.fieldDefinitionControlMinorLossCoefficient.FieldDefinition = this.MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.BindingFieldDefinitionNamed("HmiMinorLossCoefficient");
            this.notesFieldDefinitionControlNotes.FieldDefinition = this.MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.BindingFieldDefinitionNamed("Notes");
            // The library tab lists the editor model's synchronization details, and
            // BindToListViewModel is called only after that model is assigned.
            this.listViewControlLibrary.ListViewModel = this.MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.SynchronizationDetails;
			this.listViewControlLibrary.BindToListViewModel();

			// Hooks the help button to its help topic.
			InitializeHelpEx(this.buttonHelp, "9062");
		}

		protected override void InitializeEvents()
		{
            // Subscribes to the inner list view of the list control. DisposeEvents removes these
            // same three handlers.
            supportElementListViewControlMinorLoss.ListViewControl.PositionChanged += new PositionChangeHandler(ListViewControl_PositionChanged);
            supportElementListViewControlMinorLoss.ListViewControl.ItemsChanged += new ItemsChangedEventHandler(ListViewControl_ItemsChanged);
            supportElementListViewControlMinorLoss.ListViewControl.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(ListViewControl_FormatChanged);
		}

        protected override void DisposeEvents()
        {
            // Removing new delegate instances works here because delegate equality compares the
            // target and the method, not the instance.
            supportElementListViewControlMinorLoss.ListViewControl.PositionChanged -= new PositionChangeHandler(ListViewControl_PositionChanged);
            supportElementListViewControlMinorLoss.ListViewControl.ItemsChanged -= new ItemsChangedEventHandler(ListViewControl_ItemsChanged);
            supportElementListViewControlMinorLoss.ListViewControl.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(ListViewControl_FormatChanged);
        }

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// While a synchronization is running, refreshes from position, item or format events
			// are dropped. SynchronizationExecuted re-enables them and refreshes once.
			if (!ShouldRefresh)
			{
				return;
			}

            this.fieldDefinitionControlMinorLossType.RefreshControls();
            this.fieldDefinitionControlMinorLossCoefficient.RefreshControls();
            this.notesFieldDefinitionControlNotes.RefreshControls();
		}

        protected override void InitializeText()
        {
            // The window caption is looked up in the text manager by the form's Name, which
            // InitializeComponent sets to the class name.
            this.Text = TextManager.Current[Name];
        }

        protected override void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["minorloss"];
        }

		#region Properties

		/// <summary>
		/// Property MinorLossCoefficientEditorFormModel
		/// </summary>
		MinorLossCoefficientEditorFormModel MinorLossCoefficientEditorFormModel
		{
			get
			{
				// Casts the base form's model. It throws InvalidCastException if the form was
				// built with a different model type.
				return (MinorLossCoefficientEditorFormModel)FormModel;
			}
		}

		private Boolean ShouldRefresh
		{
			get
			{
				return m_boolShouldRefresh;
			}
			set
			{
				m_boolShouldRefresh = value;
			}
		}

		#endregion Properties

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);

            // After the base load runs, the editor model is moved to the record whose ID the form
            // model holds as selected, so the dialog opens on that element.
            MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.Position = MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.InitializePositionFromID(MinorLossCoefficientEditorFormModel.SelectedElementId);
        }

		private void ListViewControl_PositionChanged(Object aobject, PositionEventArgs apea)
		{	
            // A new current record in the list means the bound fields must redraw from it.
            RefreshBoundControls(this, EventArgs.Empty);
		}

		private void supportElementListViewControlMinorLoss_ReportClicked(object sender, System.EventArgs e)
		{
            // Moving focus forward makes the field being edited give up focus, so its pending
            // value can be handed over before the commit.
            SelectNextControl(this, true, true, false, true);

			// Report button executed, commit changes
			MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.Commit();
		}

		private void supportElementListViewControlMinorLoss_DuplicateClicked(object sender, System.EventArgs e)
		{
            SelectNextControl(this, true, true, false, true);

			// Duplicate button executed, commit changes
			MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.Commit();
		}

		private void supportElementListViewControlMinorLoss_SynchronizationStarted(object sender, System.EventArgs e)
		{
			// Suppresses refreshes until SynchronizationExecuted.
			ShouldRefresh = false;
		}

		private void supportElementListViewControlMinorLoss_SynchronizationExecuted(object sender, System.EventArgs e)
		{
			// Refresh is re-enabled before the explicit refresh below, because that call would
			// otherwise return early.
			ShouldRefresh = true;
            SelectNextControl(this, true, true, false, true);

			// Sync button executed, commit changes
			MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.Commit();

			// Refresh the fields
			RefreshBoundControls( this, EventArgs.Empty );
		}

		private void supportElementListViewControlMinorLoss_ToolbarClicked(object sender, System.EventArgs e)
		{
            // Each toolbar action follows the same focus-then-commit order as the report and
            // duplicate handlers.
            SelectNextControl(this, true, true, false, true);

			// Toolbar button executed, commit changes
			MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.Commit();
		}

		private void ListViewControl_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
		{
            // Items added, removed or changed may alter the current record, so the fields are
            // redrawn.
            RefreshBoundControls(this, EventArgs.Empty);
		}

		private void ListViewControl_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
		{
            // A format change, such as different units or display settings, needs the shown values
            // redrawn.
            RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Executed to handle change in the selected tab
		/// </summary>
		private void tabControlML_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Leaving the previous tab's field by moving focus comes before the commit, so its
            // edit is included.
            SelectNextControl(this, true, true, false, true);

			// Selected tab changed, commit changes
			MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.Commit();
			// Refreshing after the commit makes the newly shown tab reflect the committed values.
			RefreshBoundControls( this, EventArgs.Empty );
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
            // Focus moves away first so that a value still being typed is part of the final
            // commit.
            SelectNextControl(this, true, true, false, true);

			MinorLossCoefficientEditorFormModel.MinorLossCoefficientListViewControlModel.MinorLossCoefficientListViewEditorModel.Commit();

			// Close runs only after the commit, so edits are not left pending when the dialog goes
			// away.
			Close();
		}
	}
}
