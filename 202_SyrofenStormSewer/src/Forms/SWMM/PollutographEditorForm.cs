/*
 * Edits a list of pollutograph elements, each of which is either mass type or concentration type,
 * in a fixed dialog. The list view on the left picks the element, and position changes on the list
 * view editor model call DisplayData. DisplayData shows whichever of the two overlapping curve
 * panels matches the element's ConstituentInflowType, then refreshes the bound controls. Grid
 * edits, toolbar clicks and entering a grid all call UpdateValidationStatusBar, which asks the
 * form model to validate the visible curve and shows any message with an error icon. Closing and
 * reporting first flush pending grid edits with HandleLeave and then commit the list view editor
 * model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.StormSewer.Application.Support.SWMM;
using Syrofen.Drawing.Control.Application;

namespace Syrofen.StormSewer.Forms.SWMM
{
	public class PollutographEditorForm : SyrofenForm
	{
		private System.ComponentModel.Container components = null;
		private SupportElementListViewControl pollutographElementManagerListViewControl;
		private System.Windows.Forms.Panel panelMass;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlTimeMassRate;
		private FieldDefinitionControl fieldDefinitionControlConversionFactor;
		private FieldDefinitionControl fieldDefinitionControlPollutant;
		private System.Windows.Forms.Panel panelConcentration;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlConcentration;
		private CollectionEditorToolbarUserControl collectionEditorToolbarMassRate;
		private CollectionEditorToolbarUserControl collectionEditorToolbarConcentration;
		private System.Windows.Forms.StatusBar statusBarErrorProvider;
		private System.Windows.Forms.StatusBarPanel statusBarPanelError;
		/// <summary>
		/// True only inside HandleAddMass and HandleAddConcentration, between AddNew and setting
		/// the new row's ConstituentInflowType. While it is true, DisplayData treats the row as
		/// unselected and does not read a type that has not been set yet.
		/// </summary>
		private bool m_boolIsAdding = false;

		public PollutographEditorForm(SyrofenFormModel aformModel) : base(aformModel)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pollutographElementManagerListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
			this.panelMass = new System.Windows.Forms.Panel();
			this.fieldDefinitionControlConversionFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.collectionFieldDefinitionControlTimeMassRate = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.fieldDefinitionControlPollutant = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panelConcentration = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlConcentration = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.statusBarErrorProvider = new System.Windows.Forms.StatusBar();
			this.statusBarPanelError = new System.Windows.Forms.StatusBarPanel();
			this.collectionEditorToolbarMassRate = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.collectionEditorToolbarConcentration = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.panelMass.SuspendLayout();
			this.panelConcentration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelError)).BeginInit();
			this.SuspendLayout();
			// 
			// pollutographElementManagerListViewControl
			// 
			this.pollutographElementManagerListViewControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.pollutographElementManagerListViewControl.CanEditDelegate = null;
			this.pollutographElementManagerListViewControl.ClearContextMenu = true;
			this.pollutographElementManagerListViewControl.SyrofenContainerControlModel = null;
			this.pollutographElementManagerListViewControl.IsDuplicable = false;
			this.pollutographElementManagerListViewControl.IsEditable = false;
			this.pollutographElementManagerListViewControl.IsGraphable = false;
			this.pollutographElementManagerListViewControl.IsReportable = true;
			this.pollutographElementManagerListViewControl.IsSynchronizableObject = false;
			this.pollutographElementManagerListViewControl.Location = new System.Drawing.Point(2, 2);
			this.pollutographElementManagerListViewControl.Name = "pollutographElementManagerListViewControl";
			this.pollutographElementManagerListViewControl.Size = new System.Drawing.Size(264, 332);
			this.pollutographElementManagerListViewControl.SupportsBatchLibraryImport = false;
			this.pollutographElementManagerListViewControl.SupportsComputations = false;
			this.pollutographElementManagerListViewControl.SupportsHelpButton = true;
			this.pollutographElementManagerListViewControl.SupportsImport = false;
			this.pollutographElementManagerListViewControl.TabIndex = 0;
			this.pollutographElementManagerListViewControl.ReportClicked += new System.EventHandler(this.pollutographElementManagerListViewControl_ReportClicked);
			this.pollutographElementManagerListViewControl.HelpClicked += new System.EventHandler(this.pollutographElementManagerListViewControl_HelpClicked);
			// 
			// panelMass
			// 
			this.panelMass.Controls.Add(this.collectionEditorToolbarMassRate);
			this.panelMass.Controls.Add(this.fieldDefinitionControlConversionFactor);
			this.panelMass.Controls.Add(this.collectionFieldDefinitionControlTimeMassRate);
			this.panelMass.Location = new System.Drawing.Point(272, 35);
			this.panelMass.Name = "panelMass";
			this.panelMass.Size = new System.Drawing.Size(398, 298);
			this.panelMass.TabIndex = 2;
			// 
			// fieldDefinitionControlConversionFactor
			// 
			this.fieldDefinitionControlConversionFactor.FieldDefinition = null;
			this.fieldDefinitionControlConversionFactor.FieldDefinitionName = null;
			this.fieldDefinitionControlConversionFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlConversionFactor.Location = new System.Drawing.Point(3, 3);
			this.fieldDefinitionControlConversionFactor.Name = "fieldDefinitionControlConversionFactor";
			this.fieldDefinitionControlConversionFactor.ReadOnlyDelegate = null;
			this.fieldDefinitionControlConversionFactor.Size = new System.Drawing.Size(392, 22);
			this.fieldDefinitionControlConversionFactor.TabIndex = 0;
			// 
			// collectionFieldDefinitionControlTimeMassRate
			// 
			this.collectionFieldDefinitionControlTimeMassRate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.collectionFieldDefinitionControlTimeMassRate.CollectionDomainFieldDefinition = null;
			this.collectionFieldDefinitionControlTimeMassRate.Location = new System.Drawing.Point(3, 63);
			this.collectionFieldDefinitionControlTimeMassRate.Name = "collectionFieldDefinitionControlTimeMassRate";
			this.collectionFieldDefinitionControlTimeMassRate.NoCollectionDisplayText = "<No Collection>";
			this.collectionFieldDefinitionControlTimeMassRate.Size = new System.Drawing.Size(392, 232);
			this.collectionFieldDefinitionControlTimeMassRate.TabIndex = 2;
			this.collectionFieldDefinitionControlTimeMassRate.Enter += new System.EventHandler(this.collectionFieldDefinitionControlTimeMassRate_Enter);
			// 
			// fieldDefinitionControlPollutant
			// 
			this.fieldDefinitionControlPollutant.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlPollutant.FieldDefinition = null;
			this.fieldDefinitionControlPollutant.FieldDefinitionName = null;
			this.fieldDefinitionControlPollutant.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPollutant.Location = new System.Drawing.Point(275, 7);
			this.fieldDefinitionControlPollutant.Name = "fieldDefinitionControlPollutant";
			this.fieldDefinitionControlPollutant.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPollutant.Size = new System.Drawing.Size(392, 22);
			this.fieldDefinitionControlPollutant.TabIndex = 1;
			// 
			// panelConcentration
			// 
			this.panelConcentration.Controls.Add(this.collectionEditorToolbarConcentration);
			this.panelConcentration.Controls.Add(this.collectionFieldDefinitionControlConcentration);
			this.panelConcentration.Location = new System.Drawing.Point(272, 35);
			this.panelConcentration.Name = "panelConcentration";
			this.panelConcentration.Size = new System.Drawing.Size(398, 298);
			this.panelConcentration.TabIndex = 3;
			// 
			// collectionFieldDefinitionControlConcentration
			// 
			this.collectionFieldDefinitionControlConcentration.CollectionDomainFieldDefinition = null;
			this.collectionFieldDefinitionControlConcentration.Location = new System.Drawing.Point(3, 31);
			this.collectionFieldDefinitionControlConcentration.Name = "collectionFieldDefinitionControlConcentration";
			this.collectionFieldDefinitionControlConcentration.NoCollectionDisplayText = "<No Collection>";
			this.collectionFieldDefinitionControlConcentration.Size = new System.Drawing.Size(392, 267);
			this.collectionFieldDefinitionControlConcentration.TabIndex = 1;
			this.collectionFieldDefinitionControlConcentration.Enter += new System.EventHandler(this.collectionFieldDefinitionControlConcentration_Enter);
			// 
			// statusBarErrorProvider
			// 
			this.statusBarErrorProvider.Location = new System.Drawing.Point(0, 336);
			this.statusBarErrorProvider.Name = "statusBarErrorProvider";
			this.statusBarErrorProvider.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																									   this.statusBarPanelError});
			this.statusBarErrorProvider.ShowPanels = true;
			this.statusBarErrorProvider.Size = new System.Drawing.Size(672, 22);
			this.statusBarErrorProvider.SizingGrip = false;
			this.statusBarErrorProvider.TabIndex = 4;
			// 
			// statusBarPanelError
			// 
			this.statusBarPanelError.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanelError.Name = "statusBarPanelError";
			this.statusBarPanelError.Width = 672;
			// 
			// collectionEditorToolbarMassRate
			// 
			this.collectionEditorToolbarMassRate.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarMassRate.IsGraphable = true;
			this.collectionEditorToolbarMassRate.IsReportable = false;
			this.collectionEditorToolbarMassRate.IsTablable = false;
			this.collectionEditorToolbarMassRate.Location = new System.Drawing.Point(3, 36);
			this.collectionEditorToolbarMassRate.Name = "collectionEditorToolbarMassRate";
			this.collectionEditorToolbarMassRate.Size = new System.Drawing.Size(392, 25);
			this.collectionEditorToolbarMassRate.TabIndex = 1;
			this.collectionEditorToolbarMassRate.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarMassRate_DeleteClicked);
			this.collectionEditorToolbarMassRate.ReportClicked += new System.EventHandler(this.collectionEditorToolbarMassRate_ReportClicked);
			this.collectionEditorToolbarMassRate.GraphClicked += new System.EventHandler(this.collectionEditorToolbarMassRate_GraphClicked);
			this.collectionEditorToolbarMassRate.AddClicked += new System.EventHandler(this.collectionEditorToolbarMassRate_AddClicked);
			// 
			// collectionEditorToolbarConcentration
			// 
			this.collectionEditorToolbarConcentration.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarConcentration.IsGraphable = true;
			this.collectionEditorToolbarConcentration.IsReportable = false;
			this.collectionEditorToolbarConcentration.IsTablable = false;
			this.collectionEditorToolbarConcentration.Location = new System.Drawing.Point(3, 3);
			this.collectionEditorToolbarConcentration.Name = "collectionEditorToolbarConcentration";
			this.collectionEditorToolbarConcentration.Size = new System.Drawing.Size(392, 25);
			this.collectionEditorToolbarConcentration.TabIndex = 0;
			this.collectionEditorToolbarConcentration.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarConcentration_DeleteClicked);
			this.collectionEditorToolbarConcentration.ReportClicked += new System.EventHandler(this.collectionEditorToolbarConcentration_ReportClicked);
			this.collectionEditorToolbarConcentration.GraphClicked += new System.EventHandler(this.collectionEditorToolbarConcentration_GraphClicked);
			this.collectionEditorToolbarConcentration.AddClicked += new System.EventHandler(this.collectionEditorToolbarConcentration_AddClicked);
			// 
			// PollutographEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(672, 358);
			this.Controls.Add(this.statusBarErrorProvider);
			this.Controls.Add(this.fieldDefinitionControlPollutant);
			this.Controls.Add(this.pollutographElementManagerListViewControl);
			this.Controls.Add(this.panelMass);
			this.Controls.Add(this.panelConcentration);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PollutographEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PollutographEditorForm";
			this.panelMass.ResumeLayout(false);
			this.panelConcentration.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelError)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override void InitializeBindings()
		{
			// The grids are bound by field name, and the casts require those fields to be
			// CollectionDomainFieldDefinition instances; any other type throws
			// InvalidCastException here.
			collectionFieldDefinitionControlConcentration.CollectionDomainFieldDefinition = 
				(CollectionDomainFieldDefinition)PollutographEditorFormModel.PollutographListViewControlModel.
				PollutographElementEditorModel.FieldDefinitionNamed("TimeConcentrationCurve");

			collectionFieldDefinitionControlTimeMassRate.CollectionDomainFieldDefinition = 
				(CollectionDomainFieldDefinition)PollutographEditorFormModel.PollutographListViewControlModel.
				PollutographElementEditorModel.FieldDefinitionNamed("TimeMassCurve");
			
			// Pollutant and conversion factor use binding field definitions, so their values
			// follow the element editor model's current row rather than one fixed row.
			fieldDefinitionControlPollutant.FieldDefinition = 
				PollutographEditorFormModel.PollutographListViewControlModel.
				PollutographElementEditorModel.BindingFieldDefinitionNamed("Pollutograph_PollutantID");

			fieldDefinitionControlConversionFactor.FieldDefinition = 
				PollutographEditorFormModel.PollutographListViewControlModel.
				PollutographElementEditorModel.BindingFieldDefinitionNamed("MassType_MassUnitsConversionFactor");
			
			// Subscribed before the list control is loaded, so position changes from then on reach
			// DisplayData.
			PollutographEditorFormModel.PollutographListViewControlModel.
				ListViewEditorModel.PositionChanged += new PositionChangeHandler(ListViewEditorModel_PositionChanged); 

			//Add elementManagerLisControl
			pollutographElementManagerListViewControl.
				LoadUserControl(PollutographEditorFormModel.PollutographListViewControlModel, NewInsertMenu()); 

			// Each toolbar is loaded with the table model of the grid beside it, read after the
			// grid's collection definition has been assigned above, so Add and Delete act on the
			// rows that grid shows.
			collectionEditorToolbarMassRate.
				LoadToolbar(this.collectionFieldDefinitionControlTimeMassRate.CollectionTableModel);

			collectionEditorToolbarConcentration.
				LoadToolbar(this.collectionFieldDefinitionControlConcentration.CollectionTableModel);

			// Uses the same help topic id as
			// pollutographElementManagerListViewControl_HelpClicked; the two must change together.
			InitializeHelpEx(this, "40033");

			// Sets the toolbar state and status bar once, before any position change has fired.
			RefreshBoundControls(this, EventArgs.Empty);
		}

		protected override void InitializeText()
		{
			// The title is looked up by the form's Name, which InitializeComponent sets to
			// "PollutographEditorForm".
			Text = Syrofen.Support.Support.TextManager.Current[Name];
		}

		protected override void InitializeVisually()
		{
			this.Icon = ((System.Drawing.Icon)(Syrofen.Support.Support.GraphicResourceManager.Current["pollutograph"]));
		}		
		
		protected override void InitializeEvents()
		{
			// Every change to either grid's items revalidates, so the status bar tracks edits as
			// they are made.
			collectionFieldDefinitionControlTimeMassRate.FlexGridControl.ItemsChanged += new ItemsChangedEventHandler(MassFlexGridControl_ItemsChanged);
			collectionFieldDefinitionControlConcentration.FlexGridControl.ItemsChanged += new ItemsChangedEventHandler(ConcentrationFlexGridControl_ItemsChanged);
		}
		
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlConversionFactor.RefreshControls();
			fieldDefinitionControlPollutant.RefreshControls();
			// Both toolbars are enabled only when the element editor model has a row; Position -1
			// means nothing is selected.
			collectionEditorToolbarMassRate.Enabled = PollutographEditorFormModel.
				PollutographListViewControlModel.PollutographElementEditorModel.Position > -1;
			collectionEditorToolbarConcentration.Enabled = PollutographEditorFormModel.
				PollutographListViewControlModel.PollutographElementEditorModel.Position > -1;
			UpdateValidationStatusBar();
		}

		protected override void DisposeEvents()
		{
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// HandleLeave comes before Commit so that a cell still being edited in either grid is
			// written into the model and included in the commit.
			collectionFieldDefinitionControlTimeMassRate.HandleLeave();
			collectionFieldDefinitionControlConcentration.HandleLeave();
			PollutographEditorFormModel.PollutographListViewControlModel.ListViewEditorModel.Commit();
			
			base.SyrofenForm_Closing(sender,e);
		}

		#region Private Properties and Functions
		/// <summary>
		/// Reads the position from ListViewEditorModel, and only for a real row validates the one
		/// curve that matches the row's inflow type. For example, a MassType row validates the
		/// time/mass grid's list and ignores the concentration grid. A non-empty result becomes the
		/// text, the tooltip and the error icon; an empty result clears the icon.
		/// </summary>
		private void UpdateValidationStatusBar()
		{
			int lintPosition = PollutographEditorFormModel.PollutographListViewControlModel.ListViewEditorModel.Position;
			ConstituentInflowTypeEnum enuType;

			//This check is to take care of the InvalidArgumentException thrown if SelectedIndex is '-1'
			if (lintPosition != -1)
			{

				IPositioningFieldDefinition lifldType =
					(IPositioningFieldDefinition)PollutographEditorFormModel.PollutographListViewControlModel.
					PollutographElementEditorModel.BindingFieldDefinitionNamed("ConstituentInflowType");

				enuType = (ConstituentInflowTypeEnum)lifldType.GetValueAt(lintPosition);

			
				// Only the two handled types assign text; any other value leaves the previous
				// message in place.
				switch (enuType)
				{
					case ConstituentInflowTypeEnum.MassType:
						this.statusBarPanelError.Text = PollutographEditorFormModel.
							ValidateInput(((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlTimeMassRate.CollectionTableModel).CollectionFieldListManager,
							ConstituentInflowTypeEnum.MassType);
						break;
						
					case ConstituentInflowTypeEnum.ConcentrationType:
						this.statusBarPanelError.Text = PollutographEditorFormModel.
							ValidateInput(((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlConcentration.CollectionTableModel).CollectionFieldListManager,
							ConstituentInflowTypeEnum.ConcentrationType);
						break;
				}
			}
			else
			{
				this.statusBarPanelError.Text = String.Empty;
			}

			// The tooltip mirrors the text so that a message wider than the panel can still be
			// read.
			this.statusBarPanelError.ToolTipText = statusBarPanelError.Text;

			// Any non-empty message counts as an error. The early return keeps the icon from being
			// cleared by the line below.
			if (this.statusBarPanelError.Text != String.Empty)
			{
			this.statusBarPanelError.Icon = ((System.Drawing.Icon)(Syrofen.Support.Support.GraphicResourceManager.Current["error"]));
				return;
			}

			this.statusBarPanelError.Icon = null;
		}

		/// <summary>
		/// Builds the insert menu handed to the list control: one item per inflow type. Each text
		/// key is lowercased with the invariant culture before the TextManager lookup, e.g.
		/// "ConstituentInflowType_MassType" becomes "constituentinflowtype_masstype".
		/// </summary>
		private ToolStripDropDownMenu NewInsertMenu()
		{
			ToolStripDropDownMenu dropDown = new ToolStripDropDownMenu();
			ToolStripMenuItem menuItem = null;
			menuItem = new ToolStripMenuItem(Syrofen.Support.Support.TextManager.Current["ConstituentInflowType_MassType".ToLower(System.Globalization.CultureInfo.InvariantCulture)]);
			menuItem.Click += new EventHandler(HandleAddMass);

			dropDown.Items.Add(menuItem);

			menuItem = new ToolStripMenuItem(Syrofen.Support.Support.TextManager.Current["ConstituentInflowType_ConcentrationType".ToLower(System.Globalization.CultureInfo.InvariantCulture)]);
			menuItem.Click += new EventHandler(HandleAddConcentration);

			dropDown.Items.Add(menuItem);

			return dropDown;

		}

		/// <summary>
		/// With no selection (-1) or during an add, the toolbars and pollutant field are disabled
		/// and the panels keep their last visibility. The closing RefreshBoundControls call then
		/// sets both toolbars' Enabled again from the element editor model's position, so it is
		/// that position that finally decides their state.
		/// </summary>
		private void DisplayData(int aintPosition)
		{
			if (aintPosition == -1 || this.IsAdding == true)
			{
				this.collectionEditorToolbarMassRate.Enabled = false;
				this.collectionEditorToolbarConcentration.Enabled = false;
				this.fieldDefinitionControlPollutant.Enabled = false;
			}
			else
			{
				this.fieldDefinitionControlPollutant.Enabled = true;
				IPositioningFieldDefinition lifldType =
					(IPositioningFieldDefinition)PollutographEditorFormModel.PollutographListViewControlModel.PollutographElementEditorModel.
					BindingFieldDefinitionNamed("ConstituentInflowType");
				ConstituentInflowTypeEnum enuType = (ConstituentInflowTypeEnum)lifldType.GetValueAt(aintPosition);

				switch (enuType)
				{
					case ConstituentInflowTypeEnum.MassType:
						// Both panels share the same location and size, so hiding one and showing
						// the other swaps the curve editor in place.
						panelConcentration.Visible = false;
						panelMass.Visible = true;
						break;

					case ConstituentInflowTypeEnum.ConcentrationType:
						panelMass.Visible = false;
						panelConcentration.Visible = true;
						break;
				}
				
			}

			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Casts the base FormModel; the form has to be constructed with a
		/// PollutographEditorFormModel, otherwise every access here throws InvalidCastException.
		/// </summary>
		private Syrofen.StormSewer.Application.Support.SWMM.PollutographEditorFormModel PollutographEditorFormModel
		{
			get
			{
				return (Syrofen.StormSewer.Application.Support.SWMM.PollutographEditorFormModel)this.FormModel;
			}
		}

		private bool IsAdding
		{
			get
			{
				return m_boolIsAdding;
			}
			set
			{
				m_boolIsAdding = value;
			}
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Method executed when the form loads.
		/// </summary>
		/// <param name="sender">Object raising the event.</param>
		/// <param name="e">Event Parameters</param>
		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			base.SyrofenForm_Load(sender,e);
			
			// After the base load, the element whose id is in SelectedElementId becomes the
			// current row, so the dialog opens on the element the caller chose.
			PollutographEditorFormModel.PollutographListViewControlModel.PollutographElementEditorModel.Position = 
				PollutographEditorFormModel.PollutographListViewControlModel.PollutographElementEditorModel.
				InitializePositionFromID(PollutographEditorFormModel.SelectedElementId);
		}

		/// <summary>
		///Executed when element editor model position changes.
		/// </summary>
		private void ListViewEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			// After the display is updated, the new row's ElementId is written back so that
			// SelectedElementId always names the current selection.
			DisplayData(apea.Position);

			this.PollutographEditorFormModel.SelectedElementId = this.PollutographEditorFormModel.PollutographListViewControlModel.
				PollutographElementEditorModel.ElementId;
		}

		/// <summary>
		/// Executed when Add Time Mass menu is clicked
		/// </summary>
		private void HandleAddMass(object aobject, EventArgs e)
		{
			// IsAdding guards the window between AddNew and SetValueAt, during which the new row
			// has no inflow type yet.
			IsAdding = true;
			int lintNewIndex = PollutographEditorFormModel.PollutographListViewControlModel.
				PollutographElementEditorModel.AddNew();
			IPositioningFieldDefinition lifldConstituentInflowType = 
				(IPositioningFieldDefinition)PollutographEditorFormModel.PollutographListViewControlModel.PollutographElementEditorModel.
				FieldDefinitionNamed("ConstituentInflowType");
			lifldConstituentInflowType.SetValueAt(lintNewIndex, ConstituentInflowTypeEnum.MassType);
			IsAdding = false;

			// Setting -1 first makes the following assignment a real change to lintNewIndex, even
			// if the position already equals it. Position handlers therefore run after the type is
			// set and IsAdding is false, and the matching panel is shown.
			this.PollutographEditorFormModel.PollutographListViewControlModel.ListViewEditorModel.Position = -1;
			this.PollutographEditorFormModel.PollutographListViewControlModel.ListViewEditorModel.Position = lintNewIndex;

			// Starts label editing on the selected list item so the user can name the new element
			// at once; it is skipped when no item is selected.
			if (this.pollutographElementManagerListViewControl.ListViewControl.ListView.SelectedItems.Count > 0)
			{
				this.pollutographElementManagerListViewControl.ListViewControl.ListView.SelectedItems[0].BeginEdit();
			}		
		}

		/// <summary>
		/// Executed when Add Concentration menu is clicked
		/// </summary>
		private void HandleAddConcentration(object aobject, EventArgs e)
		{
			// Same sequence as HandleAddMass, except the new row's type is ConcentrationType.
			IsAdding = true;
			int lintNewIndex = PollutographEditorFormModel.PollutographListViewControlModel.
				PollutographElementEditorModel.AddNew();
			IPositioningFieldDefinition lifldConstituentInflowType = 
				(IPositioningFieldDefinition)PollutographEditorFormModel.PollutographListViewControlModel.PollutographElementEditorModel.
				FieldDefinitionNamed("ConstituentInflowType");
			lifldConstituentInflowType.SetValueAt(lintNewIndex, ConstituentInflowTypeEnum.ConcentrationType);
			IsAdding = false;

			this.PollutographEditorFormModel.PollutographListViewControlModel.ListViewEditorModel.Position = -1;
			this.PollutographEditorFormModel.PollutographListViewControlModel.ListViewEditorModel.Position = lintNewIndex;

			if (this.pollutographElementManagerListViewControl.ListViewControl.ListView.SelectedItems.Count > 0)
			{
				this.pollutographElementManagerListViewControl.ListViewControl.ListView.SelectedItems[0].BeginEdit();
			}
		}

		private void pollutographElementManagerListViewControl_ReportClicked(object sender, System.EventArgs e)
		{
			// Flushes both grids and commits before the report runs, so the report reflects edits
			// not yet committed.
			collectionFieldDefinitionControlConcentration.HandleLeave();
			collectionFieldDefinitionControlTimeMassRate.HandleLeave();
			PollutographEditorFormModel.PollutographListViewControlModel.ListViewEditorModel.Commit();
		}

		private void collectionEditorToolbarConcentration_GraphClicked(object sender, System.EventArgs e)
		{
			collectionFieldDefinitionControlConcentration.HandleLeave();
			// A fresh generic collection model is built from the concentration curve's definition
			// for each click and disposed as soon as OpenGraph returns.
			GenericCollectionEditorFormModel lobjModel = PollutographEditorFormModel.NewGenericCollectionEditorFormModelForTimeConcentration((CollectionDomainFieldDefinition)collectionFieldDefinitionControlConcentration.CollectionDomainFieldDefinition);
			lobjModel.OpenGraph(this, (CollectionDomainFieldDefinition)collectionFieldDefinitionControlConcentration.CollectionDomainFieldDefinition);
			lobjModel.Dispose();
		}

		private void collectionEditorToolbarConcentration_ReportClicked(object sender, System.EventArgs e)
		{
			// Flushes pending cell edits first, so the report model is built from current grid
			// data.
			collectionFieldDefinitionControlConcentration.HandleLeave();
			GenericCollectionEditorFormModel lobjModel = PollutographEditorFormModel.NewGenericCollectionEditorFormModelForTimeConcentration((CollectionDomainFieldDefinition)collectionFieldDefinitionControlConcentration.CollectionDomainFieldDefinition);
			lobjModel.OpenReport(this);
			lobjModel.Dispose();
		}

		private void collectionEditorToolbarMassRate_ReportClicked(object sender, System.EventArgs e)
		{
			collectionFieldDefinitionControlTimeMassRate.HandleLeave();
			// Same pattern as the concentration report, but uses the time/mass factory and the
			// mass-rate grid's definition.
			GenericCollectionEditorFormModel lobjModel = PollutographEditorFormModel.NewGenericCollectionEditorFormModelForTimeMass((CollectionDomainFieldDefinition)collectionFieldDefinitionControlTimeMassRate.CollectionDomainFieldDefinition);
			lobjModel.OpenReport(this);
			lobjModel.Dispose();
		}

		private void collectionEditorToolbarMassRate_GraphClicked(object sender, System.EventArgs e)
		{
			collectionFieldDefinitionControlTimeMassRate.HandleLeave();
			// Flushes the mass-rate grid, graphs its curve through a temporary model, then
			// disposes that model.
			GenericCollectionEditorFormModel lobjModel = PollutographEditorFormModel.NewGenericCollectionEditorFormModelForTimeMass((CollectionDomainFieldDefinition)collectionFieldDefinitionControlTimeMassRate.CollectionDomainFieldDefinition);
			lobjModel.OpenGraph(this, (CollectionDomainFieldDefinition)collectionFieldDefinitionControlTimeMassRate.CollectionDomainFieldDefinition);
			lobjModel.Dispose();
		}

		/// <summary>
		/// Executed when Delete button on collectionEditorToolbarMassRate is clicked.
		/// </summary>
		private void collectionEditorToolbarMassRate_DeleteClicked(object sender, System.EventArgs e)
		{		
			// Removes the selected grid rows, then revalidates because the curve may now be empty
			// or otherwise invalid.
			collectionFieldDefinitionControlTimeMassRate.FlexGridControl.DeleteSelectedItems();
			UpdateValidationStatusBar();
		}

		/// <summary>
		/// Executed when Delete button on collectionEditorToolbarConcentration is clicked.
		/// </summary>
		private void collectionEditorToolbarConcentration_DeleteClicked(object sender, System.EventArgs e)
		{				
			collectionFieldDefinitionControlConcentration.FlexGridControl.DeleteSelectedItems();
			UpdateValidationStatusBar();
		}

		/// <summary>
		/// Executed when Add button on collectionEditorToolbarMassRate is clicked.
		/// </summary>
		private void collectionEditorToolbarMassRate_AddClicked(object sender, System.EventArgs e)
		{
			// The handler adds no rows itself; it only revalidates after the toolbar's add.
			UpdateValidationStatusBar();
		}

		/// <summary>
		/// Executed when Add button on collectionEditorToolbarConcentration is clicked.
		/// </summary>
		private void collectionEditorToolbarConcentration_AddClicked(object sender, System.EventArgs e)
		{
			UpdateValidationStatusBar();
		}

		/// <summary>
		/// Executed when Concentration FlexGrid Entered.
		/// </summary>
		private void collectionFieldDefinitionControlConcentration_Enter(object sender, System.EventArgs e)
		{
			// Entering the grid refreshes the message so it matches the curve about to be edited.
			UpdateValidationStatusBar();
		}

		/// <summary>
		/// Executed when Time Mass FlexGrid Entered.
		/// </summary>
		private void collectionFieldDefinitionControlTimeMassRate_Enter(object sender, System.EventArgs e)
		{
			UpdateValidationStatusBar();
		}
	
		private void MassFlexGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{			
			UpdateValidationStatusBar();
		}

		private void ConcentrationFlexGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{			
			UpdateValidationStatusBar();
		}

		#endregion

		private void pollutographElementManagerListViewControl_HelpClicked(object sender, System.EventArgs e)
		{
			// Opens the tri-pane help at topic "40033", the same topic registered in
			// InitializeBindings.
			base.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, "40033");
		}
	}
}
