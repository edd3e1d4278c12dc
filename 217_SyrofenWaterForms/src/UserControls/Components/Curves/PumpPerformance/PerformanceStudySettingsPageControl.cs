/*
 * Wizard page that binds a performance study's flow, suction, discharge, efficiency and power
 * settings to field editors, through the editor model held by the page model. InitializeBindings
 * looks up each binding field definition by name, wires the Find and "..." buttons of the signal
 * fields, and uses the two data-type values to decide which suction and discharge controls are
 * shown. Find opens a signal search dialog and writes the chosen ID back into the bound field.
 * Signal, efficiency and model changes call RefreshBoundControls, and most signal and efficiency
 * changes set the model's NeedsResetting flag. ItemsChanged and FormatChanged subscriptions are
 * dropped when the page is left with valid data and restored when the wizard steps back onto it.
 */
using System;

using Syrofen.Framework.Windows.Forms.Components;
namespace Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance
{
	public class PerformanceStudySettingsPageControl : WizardPageControlBase
	{
		/// <summary>
		/// Disposed in Dispose only when not null; nothing in InitializeComponent assigns it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFlowSignalID;
		/// <summary>
		/// Placed at the same spot as fieldDefinitionControlDischargeLevelSignals;
		/// ShowDischargeDataTypeField shows exactly one of the two.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDischargePressureSignalID;
		/// <summary>
		/// Placed at the same spot as fieldDefinitionControlSuctionLevelSignals;
		/// ShowSuctionDataTypeField shows exactly one of the two.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSuctionPressureSignalID;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPowerSignalID;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlComputeEfficiency;
		/// <summary>
		/// Shares its location with fieldDefinitionControlSuctionGaugeElevation, and the two are
		/// swapped by ShowSuctionDataTypeField.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSuctionReferenceElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSuctionGaugeElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSuctionDataType;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDischargeDataType;
		/// <summary>
		/// Shares its location with fieldDefinitionControlDischargeGaugeElevation, and the two are
		/// swapped by ShowDischargeDataTypeField.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDischargeReferenceElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDischargeGaugeElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDischargeLevelSignals;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSuctionLevelSignals;
		private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlFlowSignal;
		private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlSuctionData;
		private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlDischargeData;
		/// <summary>
		/// Its label is set to empty in InitializeText, so it acts as a separator line above the
		/// efficiency and power fields.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlEfficiency;

		// Constructors -------------------------------------------------------

		public PerformanceStudySettingsPageControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Called by the wizard before it leaves this page; returning false keeps the user on the
		/// page.
		/// </summary>
		public override bool QueryDeactivate()
		{
			// A null or empty message means the settings are valid; any other text is shown to the
			// user as the reason.
			string errorMessage = PerformanceStudySettingsPageControlModel.Validate();

			if (!String.IsNullOrEmpty(errorMessage))
			{
				Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowInfo(this, errorMessage, PerformanceStudySettingsPageControlModel.Title);

				return false;
			}

			// Once the page is left, model changes no longer refresh its controls; OnPreActivate
			// adds these handlers back when the wizard returns here.
			PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);
			PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(PerformanceStudyEditorModel_FormatChanged);

			return true;
		}

		/// <summary>
		/// aboolforward is false when the wizard steps back onto this page; only then are the
		/// handlers removed in QueryDeactivate added again.
		/// </summary>
		public override void OnPreActivate(bool aboolforward)
		{
			if (!aboolforward)
			{
				// Entering forward adds nothing here, since InitializeEvents already subscribes
				// these handlers.
				PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);
				PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(PerformanceStudyEditorModel_FormatChanged);
			}
		}

		public override string HelpKeyword
		{
			get
			{
				// Returned as a fixed help key for this page; the number is used as is.
				return "81750";
			}
		}

		// Protected Methods --------------------------------------------------

		protected override void InitializeBindings()
		{
			//Flow signal
			Syrofen.Framework.Adapting.IBindingFieldDefinition bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_FlowSignalID");

			// Clearing first keeps the commands from piling up if bindings are initialized more
			// than once for the same definition.
			bindingFieldDefinition.ExtraEditCommands.Clear();
			// The first extra command becomes ExtraEditButton and opens the signal search; the
			// second, ExtraEditButton2, opens the signal editor.
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("Find", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(FindFlowSignal))));
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("...", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(EditSignals))));

			fieldDefinitionControlFlowSignalID.FieldDefinition = bindingFieldDefinition;

			// Places the second button right after the first; for example a first button at Left
			// 400 and Width 20 puts the second at Left 420.
			fieldDefinitionControlFlowSignalID.ExtraEditButton2.Left = fieldDefinitionControlFlowSignalID.ExtraEditButton.Left + fieldDefinitionControlFlowSignalID.ExtraEditButton.Width;
			fieldDefinitionControlFlowSignalID.ExtraEditButton.Text = String.Empty;
			fieldDefinitionControlFlowSignalID.ExtraEditButton.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			// The first button shows the find icon from the graphic resources instead of its
			// "Find" text.
			fieldDefinitionControlFlowSignalID.ExtraEditButton.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["find12"]).ToBitmap();



			//Suction data type                        
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("SuctionDataType");

			fieldDefinitionControlSuctionDataType.FieldDefinition = bindingFieldDefinition;

			// The unboxing cast needs the bound value to be a boxed int, or it throws
			// InvalidCastException.
			int suctionDataType = (int)bindingFieldDefinition.Value;

			//Suction pressure signal
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("SuctionPressureType_GaugeElevation");

			fieldDefinitionControlSuctionGaugeElevation.FieldDefinition = bindingFieldDefinition;

			//Suction level signal                                   
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("SuctionLevelType_ReferenceElevation");

			// Both elevation controls are bound before ShowSuctionDataTypeField, so either can be
			// shown at once.
			fieldDefinitionControlSuctionReferenceElevation.FieldDefinition = bindingFieldDefinition;

			//Set the correct suction data type field visible
			ShowSuctionDataTypeField(suctionDataType);

			//Suction pressure signal
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_SuctionPressureSignalID");

			// Same Find and "..." setup as the flow signal, but Find writes into the suction
			// pressure field.
			bindingFieldDefinition.ExtraEditCommands.Clear();
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("Find", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(SelectSuctionPressureSignal))));
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("...", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(EditSignals))));

			fieldDefinitionControlSuctionPressureSignalID.FieldDefinition = bindingFieldDefinition;

			fieldDefinitionControlSuctionPressureSignalID.ExtraEditButton2.Left = fieldDefinitionControlSuctionPressureSignalID.ExtraEditButton.Left + fieldDefinitionControlSuctionPressureSignalID.ExtraEditButton.Width;
			fieldDefinitionControlSuctionPressureSignalID.ExtraEditButton.Text = String.Empty;
			fieldDefinitionControlSuctionPressureSignalID.ExtraEditButton.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			fieldDefinitionControlSuctionPressureSignalID.ExtraEditButton.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["find12"]).ToBitmap();



			//Suction level
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_SuctionLevelSignalID");

			bindingFieldDefinition.ExtraEditCommands.Clear();
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("Find", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(SelectSuctionLevelSignal))));
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("...", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(EditSignals))));

			fieldDefinitionControlSuctionLevelSignals.FieldDefinition = bindingFieldDefinition;

			fieldDefinitionControlSuctionLevelSignals.ExtraEditButton2.Left = fieldDefinitionControlSuctionLevelSignals.ExtraEditButton.Left + fieldDefinitionControlSuctionLevelSignals.ExtraEditButton.Width;
			fieldDefinitionControlSuctionLevelSignals.ExtraEditButton.Text = String.Empty;
			fieldDefinitionControlSuctionLevelSignals.ExtraEditButton.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			fieldDefinitionControlSuctionLevelSignals.ExtraEditButton.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["find12"]).ToBitmap();




			// Discharge data type                        
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("DischargeDataType");

			fieldDefinitionControlDischargeDataType.FieldDefinition = bindingFieldDefinition;

			// Read before the next definitions replace bindingFieldDefinition, and passed to
			// ShowDischargeDataTypeField below.
			int dischargeDataType = (int)bindingFieldDefinition.Value;

			//Discharge pressure signal
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("DischargePressureType_GaugeElevation");

			fieldDefinitionControlDischargeGaugeElevation.FieldDefinition = bindingFieldDefinition;

			//Discharge level signal                                   
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("DischargeLevelType_ReferenceElevation");

			fieldDefinitionControlDischargeReferenceElevation.FieldDefinition = bindingFieldDefinition;

			// Set the correct dischagre data type field visible
			ShowDischargeDataTypeField(dischargeDataType);

			//Discharge pressure signal
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_DischargePressureSignalID");

			bindingFieldDefinition.ExtraEditCommands.Clear();
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("Find", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(SelectDischargePressureSignal))));
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("...", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(EditSignals))));

			fieldDefinitionControlDischargePressureSignalID.FieldDefinition = bindingFieldDefinition;

			fieldDefinitionControlDischargePressureSignalID.ExtraEditButton2.Left = fieldDefinitionControlDischargePressureSignalID.ExtraEditButton.Left + fieldDefinitionControlDischargePressureSignalID.ExtraEditButton.Width;
			fieldDefinitionControlDischargePressureSignalID.ExtraEditButton.Text = String.Empty;
			fieldDefinitionControlDischargePressureSignalID.ExtraEditButton.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			fieldDefinitionControlDischargePressureSignalID.ExtraEditButton.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["find12"]).ToBitmap();




			//Discharge level
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_DischargeLevelSignalID");

			bindingFieldDefinition.ExtraEditCommands.Clear();
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("Find", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(SelectDischargeLevelSignal))));
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("...", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(EditSignals))));

			fieldDefinitionControlDischargeLevelSignals.FieldDefinition = bindingFieldDefinition;

			fieldDefinitionControlDischargeLevelSignals.ExtraEditButton2.Left = fieldDefinitionControlDischargeLevelSignals.ExtraEditButton.Left + fieldDefinitionControlDischargeLevelSignals.ExtraEditButton.Width;
			fieldDefinitionControlDischargeLevelSignals.ExtraEditButton.Text = String.Empty;
			fieldDefinitionControlDischargeLevelSignals.ExtraEditButton.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			fieldDefinitionControlDischargeLevelSignals.ExtraEditButton.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["find12"]).ToBitmap();


			//Compute Efficiency check
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_ComputeEfficiency");
			// Changing the compute-efficiency value marks the study for resetting and refreshes
			// all bound controls.
			bindingFieldDefinition.ValueSet += new EventHandler(PerformanceStudySettingsPageControl_ValueSet);
			fieldDefinitionControlComputeEfficiency.FieldDefinition = bindingFieldDefinition;


			//Power
			bindingFieldDefinition = PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_PowerSignalID");

			bindingFieldDefinition.ExtraEditCommands.Clear();
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("Find", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(SelectPowerSignal))));
			bindingFieldDefinition.ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem("...", new Syrofen.Framework.Support.SimpleCommand(new Syrofen.Framework.Support.CommandDelegate(EditSignals))));

			fieldDefinitionControlPowerSignalID.FieldDefinition = bindingFieldDefinition;

			fieldDefinitionControlPowerSignalID.ExtraEditButton2.Left = fieldDefinitionControlPowerSignalID.ExtraEditButton.Left + fieldDefinitionControlPowerSignalID.ExtraEditButton.Width;
			fieldDefinitionControlPowerSignalID.ExtraEditButton.Text = String.Empty;
			fieldDefinitionControlPowerSignalID.ExtraEditButton.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			fieldDefinitionControlPowerSignalID.ExtraEditButton.Image = ((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["find12"]).ToBitmap();


		}

		/// <summary>
		/// Group headers get their labels from the text manager, keyed by each control's Name,
		/// replacing the bracketed designer placeholders.
		/// </summary>
		protected override void InitializeText()
		{
			groupHeaderUserControlFlowSignal.GroupLabel = Syrofen.Support.Support.TextManager.Current[groupHeaderUserControlFlowSignal.Name];
			groupHeaderUserControlSuctionData.GroupLabel = Syrofen.Support.Support.TextManager.Current[groupHeaderUserControlSuctionData.Name];
			groupHeaderUserControlDischargeData.GroupLabel = Syrofen.Support.Support.TextManager.Current[groupHeaderUserControlDischargeData.Name];
			groupHeaderUserControlEfficiency.GroupLabel = String.Empty;
		}

		/// <summary>
		/// Re-reads every bound value into its control. Of each pressure and level signal pair only
		/// the one on show is refreshed, chosen by the pressure control's Visible flag.
		/// </summary>
		protected override void RefreshBoundControls()
		{
			fieldDefinitionControlFlowSignalID.RefreshControls();

			fieldDefinitionControlSuctionGaugeElevation.RefreshControls();
			fieldDefinitionControlSuctionReferenceElevation.RefreshControls();

			// Pressure visible means the suction data type is 0; otherwise the level signal
			// control is the one on show.
			if (fieldDefinitionControlSuctionPressureSignalID.Visible)
			{
				fieldDefinitionControlSuctionPressureSignalID.RefreshControls();
			}
			else
			{
				fieldDefinitionControlSuctionLevelSignals.RefreshControls();
			}

			fieldDefinitionControlDischargeGaugeElevation.RefreshControls();
			fieldDefinitionControlDischargeReferenceElevation.RefreshControls();

			if (fieldDefinitionControlDischargePressureSignalID.Visible)
			{
				fieldDefinitionControlDischargePressureSignalID.RefreshControls();
			}
			else
			{
				fieldDefinitionControlDischargeLevelSignals.RefreshControls();
			}

			fieldDefinitionControlComputeEfficiency.RefreshControls();

			fieldDefinitionControlPowerSignalID.RefreshControls();
		}

		/// <summary>
		/// Subscribes to the page model's SelectionEnded and to the editor model's change events;
		/// DisposeEvents removes the same three.
		/// </summary>
		protected override void InitializeEvents()
		{
			PerformanceStudySettingsPageControlModel.SelectionEnded += new Syrofen.Mapping.Support.SelectionEndedEventHandler(PerformanceStudySettingsPageControlModel_SelectionEnded);

			PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);
			PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(PerformanceStudyEditorModel_FormatChanged);
		}

		protected override void DisposeEvents()
		{
			PerformanceStudySettingsPageControlModel.SelectionEnded -= new Syrofen.Mapping.Support.SelectionEndedEventHandler(PerformanceStudySettingsPageControlModel_SelectionEnded);

			PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);
			PerformanceStudySettingsPageControlModel.PerformanceStudyEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(PerformanceStudyEditorModel_FormatChanged);
		}

		/// <summary>
		/// Opens a modal search filtered by the page model and returns the chosen signal ID, or 0
		/// if the dialog does not end with OK.
		/// </summary>
		private int SelectSignal()
		{
			// The search is limited to the one element type ID given here.
			var searchFormModel = new Syrofen.Framework.Application.SupportElementSearchFormModel(new Syrofen.Support.Support.HmIDCollection(new int[] { 257 }));

			// The type IDs passed in are ignored; the result list is narrowed only by the page
			// model's FilterSignalIDs.
			searchFormModel.ApplyFilter += delegate(Syrofen.Support.Support.HmIDCollection elementTypeIDs, Syrofen.Support.Support.HmIDCollection results)
			{
				return PerformanceStudySettingsPageControlModel.FilterSignalIDs(results);
			};

			using (var domainElementSearchForm = new Syrofen.Framework.Windows.Forms.Grid.Forms.DomainElementSearchForm(searchFormModel))
			{
				int selectedSignal = 0;

				// On Cancel or close selectedSignal stays 0, and the caller writes that 0 into its
				// field.
				if (Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(domainElementSearchForm, this, false) == System.Windows.Forms.DialogResult.OK)
				{
					selectedSignal = searchFormModel.SelectedItem;
				}

				domainElementSearchForm.Dispose();

				return selectedSignal;
			}
		}

		// Private Properties -------------------------------------------------

		private Water.Forms.Application.Components.Curves.PumpPerformance.PerformanceStudySettingsPageControlModel PerformanceStudySettingsPageControlModel
		{
			get
			{
				// The as-cast yields null when the wizard model is of another type, and every
				// member use on this page would then throw NullReferenceException.
				return WizardPageControlModel as Water.Forms.Application.Components.Curves.PumpPerformance.PerformanceStudySettingsPageControlModel;
			}
		}

		// Private Methods ----------------------------------------------------

		private void ShowDischargeDataTypeField(int dischargeDataType)
		{
			// Type 0 shows the gauge elevation and pressure signal controls; any other value, such
			// as 1, shows the reference elevation and level signal controls.
			if (dischargeDataType == 0)
			{
				fieldDefinitionControlDischargeReferenceElevation.Visible = false;
				// Each pair shares one location in the designer layout, so BringToFront puts the
				// shown control on top of the hidden one.
				fieldDefinitionControlDischargeGaugeElevation.BringToFront();
				fieldDefinitionControlDischargeGaugeElevation.Visible = true;

				fieldDefinitionControlDischargeLevelSignals.Visible = false;
				fieldDefinitionControlDischargePressureSignalID.Visible = true;
				fieldDefinitionControlDischargePressureSignalID.BringToFront();
			}
			else
			{
				fieldDefinitionControlDischargeGaugeElevation.Visible = false;
				fieldDefinitionControlDischargeReferenceElevation.BringToFront();
				fieldDefinitionControlDischargeReferenceElevation.Visible = true;

				fieldDefinitionControlDischargePressureSignalID.Visible = false;
				fieldDefinitionControlDischargeLevelSignals.Visible = true;
				fieldDefinitionControlDischargeLevelSignals.BringToFront();
			}
		}

		private void ShowSuctionDataTypeField(int suctionDataType)
		{
			// Same rule as the discharge side: 0 selects the pressure-based pair, every other
			// value the level-based pair.
			if (suctionDataType == 0)
			{
				fieldDefinitionControlSuctionReferenceElevation.Visible = false;
				fieldDefinitionControlSuctionGaugeElevation.BringToFront();
				fieldDefinitionControlSuctionGaugeElevation.Visible = true;

				fieldDefinitionControlSuctionLevelSignals.Visible = false;
				fieldDefinitionControlSuctionPressureSignalID.Visible = true;
				fieldDefinitionControlSuctionPressureSignalID.BringToFront();
			}
			else
			{
				fieldDefinitionControlSuctionGaugeElevation.Visible = false;
				fieldDefinitionControlSuctionReferenceElevation.BringToFront();
				fieldDefinitionControlSuctionReferenceElevation.Visible = true;

				fieldDefinitionControlSuctionPressureSignalID.Visible = false;
				fieldDefinitionControlSuctionLevelSignals.Visible = true;
				fieldDefinitionControlSuctionLevelSignals.BringToFront();
			}
		}

		/// <summary>
		/// Runs for every "..." button. It opens the model's signal editor and then refreshes the
		/// bound controls, since the signals may have changed.
		/// </summary>
		private void EditSignals()
		{
			PerformanceStudySettingsPageControlModel.EditSignals();

			//refresh controls
			RefreshBoundControls();
		}

		/// <summary>
		/// With no parent form nothing happens. Otherwise the form is hidden while the model picks
		/// a pump, and the SelectionEnded handler shows it again.
		/// </summary>
		private void DoSinglePickPump()
		{
			if (ParentForm != null)
			{
				ParentForm.Hide();
				PerformanceStudySettingsPageControlModel.DoSinglePickPump();
			}
		}

		// Event Handlers -----------------------------------------------------

		private void PerformanceStudySettingsPageControlModel_SelectionEnded(object sender, Syrofen.Mapping.Support.SelectionEndedEventArgs e)
		{
			// Shows the form again after a pick from the map ended and reloads the controls, which
			// may now hold new values.
			if (ParentForm != null)
			{
				ParentForm.Show();
				RefreshBoundControls();
			}
		}

		/// <summary>
		/// Any change to the editor model's items reloads every bound control.
		/// </summary>
		private void PerformanceStudyEditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
		{
			RefreshBoundControls();
		}

		/// <summary>
		/// Committing a new flow signal from the combo marks the study for resetting.
		/// </summary>
		private void fieldDefinitionControlFlowSignalID_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
		{
			PerformanceStudySettingsPageControlModel.NeedsResetting = true;
		}

		/// <summary>
		/// Committing a new suction pressure signal marks the study for resetting, the same as a
		/// flow signal change.
		/// </summary>
		private void fieldDefinitionControlSuctionPressureSignalID_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
		{
			PerformanceStudySettingsPageControlModel.NeedsResetting = true;
		}



		/// <summary>
		/// Committing a new discharge pressure signal marks the study for resetting.
		/// </summary>
		private void fieldDefinitionControlDischargePressureSignalID_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
		{
			PerformanceStudySettingsPageControlModel.NeedsResetting = true;
		}


		/// <summary>
		/// Committing a new power signal marks the study for resetting.
		/// </summary>
		private void fieldDefinitionControlPowerSignalID_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
		{
			PerformanceStudySettingsPageControlModel.NeedsResetting = true;
		}


		/// <summary>
		/// Subscribed to the compute-efficiency definition's ValueSet in InitializeBindings, not
		/// through the designer.
		/// </summary>
		private void PerformanceStudySettingsPageControl_ValueSet(object sender, EventArgs e)
		{
			PerformanceStudySettingsPageControlModel.NeedsResetting = true;
			RefreshBoundControls();
		}

		/// <summary>
		/// A format change, such as new units, reloads the controls so that the values are
		/// redisplayed.
		/// </summary>
		void PerformanceStudyEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
		{
			RefreshBoundControls();
		}


		/// <summary>
		/// Only switches which suction controls are shown; unlike the signal combos it leaves
		/// NeedsResetting untouched.
		/// </summary>
		private void fieldDefinitionControlSuctionDataType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
		{
			// The committed value must be a boxed int for this cast, as with the initial read in
			// InitializeBindings.
			int suctionDataType = (int)e.Value;
			ShowSuctionDataTypeField(suctionDataType);
		}

		/// <summary>
		/// Switches the discharge controls to match the newly committed data type.
		/// </summary>
		private void fieldDefinitionControlDischargeDataType_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
		{
			int dischargeDataType = (int)e.Value;
			ShowDischargeDataTypeField(dischargeDataType);
		}

		/// <summary>
		/// Find command for the flow signal; the search result, or 0 on cancel, becomes the field's
		/// value.
		/// </summary>
		private void FindFlowSignal()
		{
			fieldDefinitionControlFlowSignalID.FieldDefinition.Value = SelectSignal();
		}

		/// <summary>
		/// Find command for the suction pressure signal, writing SelectSignal's result into its
		/// field.
		/// </summary>
		private void SelectSuctionPressureSignal()
		{
			fieldDefinitionControlSuctionPressureSignalID.FieldDefinition.Value = SelectSignal();
		}

		/// <summary>
		/// Find command for the suction level signal, writing SelectSignal's result into its field.
		/// </summary>
		private void SelectSuctionLevelSignal()
		{
			fieldDefinitionControlSuctionLevelSignals.FieldDefinition.Value = SelectSignal();
		}

		/// <summary>
		/// Find command for the discharge pressure signal, writing SelectSignal's result into its
		/// field.
		/// </summary>
		private void SelectDischargePressureSignal()
		{
			fieldDefinitionControlDischargePressureSignalID.FieldDefinition.Value = SelectSignal();
		}

		/// <summary>
		/// Find command for the discharge level signal, writing SelectSignal's result into its
		/// field.
		/// </summary>
		private void SelectDischargeLevelSignal()
		{
			fieldDefinitionControlDischargeLevelSignals.FieldDefinition.Value = SelectSignal();
		}

		/// <summary>
		/// Find command for the power signal, writing SelectSignal's result into its field.
		/// </summary>
		private void SelectPowerSignal()
		{
			fieldDefinitionControlPowerSignalID.FieldDefinition.Value = SelectSignal();
		}

		// Overrides (Disposal and Component Designer) ------------------------

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// The model is unsubscribed from while still alive and only then disposed, because
				// DisposeEvents goes through it.
				if (WizardPageControlModel != null)
				{
					DisposeEvents();
					WizardPageControlModel.Dispose();
				}
			}
			// Base disposal runs last, after the model's handlers are gone.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the 13 field controls and 4 group headers and lays them out. All four pressure
		/// and level signal controls and all four elevation controls start hidden until
		/// ShowSuctionDataTypeField or ShowDischargeDataTypeField runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.fieldDefinitionControlSuctionDataType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlFlowSignalID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlSuctionGaugeElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlSuctionLevelSignals = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlDischargeGaugeElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlDischargeLevelSignals = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlSuctionPressureSignalID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlSuctionReferenceElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlDischargeDataType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlDischargePressureSignalID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlDischargeReferenceElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPowerSignalID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlComputeEfficiency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupHeaderUserControlFlowSignal = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.groupHeaderUserControlSuctionData = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.groupHeaderUserControlDischargeData = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.groupHeaderUserControlEfficiency = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlSuctionDataType
			// 
			this.fieldDefinitionControlSuctionDataType.ControlWidthPercent = 50;
			this.fieldDefinitionControlSuctionDataType.FieldDefinition = null;
			this.fieldDefinitionControlSuctionDataType.FieldDefinitionName = null;
			this.fieldDefinitionControlSuctionDataType.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSuctionDataType.LabelWidthPercent = 50;
			this.fieldDefinitionControlSuctionDataType.Location = new System.Drawing.Point(3, 83);
			this.fieldDefinitionControlSuctionDataType.ManualSizing = true;
			this.fieldDefinitionControlSuctionDataType.Name = "fieldDefinitionControlSuctionDataType";
			this.fieldDefinitionControlSuctionDataType.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSuctionDataType.Size = new System.Drawing.Size(420, 24);
			this.fieldDefinitionControlSuctionDataType.SupportsTooltips = false;
			this.fieldDefinitionControlSuctionDataType.TabIndex = 3;
			this.fieldDefinitionControlSuctionDataType.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSuctionDataType.UnitsContextMenu = false;
			this.fieldDefinitionControlSuctionDataType.UnitWidth = 0;
			this.fieldDefinitionControlSuctionDataType.UseDropdownButton = false;
			this.fieldDefinitionControlSuctionDataType.UseExtraEditButton2 = false;
			this.fieldDefinitionControlSuctionDataType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlSuctionDataType_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlFlowSignalID
			// 
			this.fieldDefinitionControlFlowSignalID.ControlWidthPercent = 58;
			this.fieldDefinitionControlFlowSignalID.FieldDefinition = null;
			this.fieldDefinitionControlFlowSignalID.FieldDefinitionName = null;
			this.fieldDefinitionControlFlowSignalID.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFlowSignalID.LabelWidthPercent = 42;
			this.fieldDefinitionControlFlowSignalID.Location = new System.Drawing.Point(3, 22);
			this.fieldDefinitionControlFlowSignalID.ManualSizing = true;
			this.fieldDefinitionControlFlowSignalID.Name = "fieldDefinitionControlFlowSignalID";
			this.fieldDefinitionControlFlowSignalID.ReadOnlyDelegate = null;
			this.fieldDefinitionControlFlowSignalID.Size = new System.Drawing.Size(500, 24);
			this.fieldDefinitionControlFlowSignalID.SupportsTooltips = false;
			this.fieldDefinitionControlFlowSignalID.TabIndex = 1;
			this.fieldDefinitionControlFlowSignalID.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFlowSignalID.UnitsContextMenu = false;
			this.fieldDefinitionControlFlowSignalID.UnitWidth = 0;
			this.fieldDefinitionControlFlowSignalID.UseDropdownButton = false;
			this.fieldDefinitionControlFlowSignalID.UseExtraEditButton2 = false;
			this.fieldDefinitionControlFlowSignalID.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlFlowSignalID_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlSuctionGaugeElevation
			// 
			this.fieldDefinitionControlSuctionGaugeElevation.ControlWidthPercent = 51;
			this.fieldDefinitionControlSuctionGaugeElevation.FieldDefinition = null;
			this.fieldDefinitionControlSuctionGaugeElevation.FieldDefinitionName = null;
			this.fieldDefinitionControlSuctionGaugeElevation.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSuctionGaugeElevation.LabelWidthPercent = 49;
			this.fieldDefinitionControlSuctionGaugeElevation.Location = new System.Drawing.Point(3, 143);
			this.fieldDefinitionControlSuctionGaugeElevation.ManualSizing = true;
			this.fieldDefinitionControlSuctionGaugeElevation.Name = "fieldDefinitionControlSuctionGaugeElevation";
			this.fieldDefinitionControlSuctionGaugeElevation.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSuctionGaugeElevation.Size = new System.Drawing.Size(429, 24);
			this.fieldDefinitionControlSuctionGaugeElevation.SupportsTooltips = false;
			this.fieldDefinitionControlSuctionGaugeElevation.TabIndex = 5;
			this.fieldDefinitionControlSuctionGaugeElevation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSuctionGaugeElevation.UnitsContextMenu = false;
			this.fieldDefinitionControlSuctionGaugeElevation.UseDropdownButton = false;
			this.fieldDefinitionControlSuctionGaugeElevation.UseExtraEditButton2 = false;
			this.fieldDefinitionControlSuctionGaugeElevation.Visible = false;
			// 
			// fieldDefinitionControlSuctionLevelSignals
			// 
			this.fieldDefinitionControlSuctionLevelSignals.ControlWidthPercent = 58;
			this.fieldDefinitionControlSuctionLevelSignals.FieldDefinition = null;
			this.fieldDefinitionControlSuctionLevelSignals.FieldDefinitionName = null;
			this.fieldDefinitionControlSuctionLevelSignals.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSuctionLevelSignals.LabelWidthPercent = 42;
			this.fieldDefinitionControlSuctionLevelSignals.Location = new System.Drawing.Point(3, 113);
			this.fieldDefinitionControlSuctionLevelSignals.ManualSizing = true;
			this.fieldDefinitionControlSuctionLevelSignals.Name = "fieldDefinitionControlSuctionLevelSignals";
			this.fieldDefinitionControlSuctionLevelSignals.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSuctionLevelSignals.Size = new System.Drawing.Size(500, 24);
			this.fieldDefinitionControlSuctionLevelSignals.SupportsTooltips = false;
			this.fieldDefinitionControlSuctionLevelSignals.TabIndex = 4;
			this.fieldDefinitionControlSuctionLevelSignals.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSuctionLevelSignals.UnitsContextMenu = false;
			this.fieldDefinitionControlSuctionLevelSignals.UnitWidth = 0;
			this.fieldDefinitionControlSuctionLevelSignals.UseDropdownButton = false;
			this.fieldDefinitionControlSuctionLevelSignals.UseExtraEditButton2 = false;
			this.fieldDefinitionControlSuctionLevelSignals.Visible = false;
			// 
			// fieldDefinitionControlDischargeGaugeElevation
			// 
			this.fieldDefinitionControlDischargeGaugeElevation.ControlWidthPercent = 51;
			this.fieldDefinitionControlDischargeGaugeElevation.FieldDefinition = null;
			this.fieldDefinitionControlDischargeGaugeElevation.FieldDefinitionName = null;
			this.fieldDefinitionControlDischargeGaugeElevation.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlDischargeGaugeElevation.LabelWidthPercent = 49;
			this.fieldDefinitionControlDischargeGaugeElevation.Location = new System.Drawing.Point(3, 261);
			this.fieldDefinitionControlDischargeGaugeElevation.ManualSizing = true;
			this.fieldDefinitionControlDischargeGaugeElevation.Name = "fieldDefinitionControlDischargeGaugeElevation";
			this.fieldDefinitionControlDischargeGaugeElevation.ReadOnlyDelegate = null;
			this.fieldDefinitionControlDischargeGaugeElevation.Size = new System.Drawing.Size(429, 24);
			this.fieldDefinitionControlDischargeGaugeElevation.SupportsTooltips = false;
			this.fieldDefinitionControlDischargeGaugeElevation.TabIndex = 9;
			this.fieldDefinitionControlDischargeGaugeElevation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDischargeGaugeElevation.UseDropdownButton = false;
			this.fieldDefinitionControlDischargeGaugeElevation.UseExtraEditButton2 = false;
			this.fieldDefinitionControlDischargeGaugeElevation.Visible = false;
			// 
			// fieldDefinitionControlDischargeLevelSignals
			// 
			this.fieldDefinitionControlDischargeLevelSignals.ControlWidthPercent = 58;
			this.fieldDefinitionControlDischargeLevelSignals.FieldDefinition = null;
			this.fieldDefinitionControlDischargeLevelSignals.FieldDefinitionName = null;
			this.fieldDefinitionControlDischargeLevelSignals.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlDischargeLevelSignals.LabelWidthPercent = 42;
			this.fieldDefinitionControlDischargeLevelSignals.Location = new System.Drawing.Point(3, 231);
			this.fieldDefinitionControlDischargeLevelSignals.ManualSizing = true;
			this.fieldDefinitionControlDischargeLevelSignals.Name = "fieldDefinitionControlDischargeLevelSignals";
			this.fieldDefinitionControlDischargeLevelSignals.ReadOnlyDelegate = null;
			this.fieldDefinitionControlDischargeLevelSignals.Size = new System.Drawing.Size(500, 24);
			this.fieldDefinitionControlDischargeLevelSignals.SupportsTooltips = false;
			this.fieldDefinitionControlDischargeLevelSignals.TabIndex = 8;
			this.fieldDefinitionControlDischargeLevelSignals.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDischargeLevelSignals.UnitsContextMenu = false;
			this.fieldDefinitionControlDischargeLevelSignals.UnitWidth = 0;
			this.fieldDefinitionControlDischargeLevelSignals.UseDropdownButton = false;
			this.fieldDefinitionControlDischargeLevelSignals.UseExtraEditButton2 = false;
			this.fieldDefinitionControlDischargeLevelSignals.Visible = false;
			// 
			// fieldDefinitionControlSuctionPressureSignalID
			// 
			this.fieldDefinitionControlSuctionPressureSignalID.ControlWidthPercent = 58;
			this.fieldDefinitionControlSuctionPressureSignalID.FieldDefinition = null;
			this.fieldDefinitionControlSuctionPressureSignalID.FieldDefinitionName = null;
			this.fieldDefinitionControlSuctionPressureSignalID.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSuctionPressureSignalID.LabelWidthPercent = 42;
			this.fieldDefinitionControlSuctionPressureSignalID.Location = new System.Drawing.Point(3, 113);
			this.fieldDefinitionControlSuctionPressureSignalID.ManualSizing = true;
			this.fieldDefinitionControlSuctionPressureSignalID.Name = "fieldDefinitionControlSuctionPressureSignalID";
			this.fieldDefinitionControlSuctionPressureSignalID.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSuctionPressureSignalID.Size = new System.Drawing.Size(500, 24);
			this.fieldDefinitionControlSuctionPressureSignalID.SupportsTooltips = false;
			this.fieldDefinitionControlSuctionPressureSignalID.TabIndex = 4;
			this.fieldDefinitionControlSuctionPressureSignalID.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSuctionPressureSignalID.UnitsContextMenu = false;
			this.fieldDefinitionControlSuctionPressureSignalID.UnitWidth = 0;
			this.fieldDefinitionControlSuctionPressureSignalID.UseDropdownButton = false;
			this.fieldDefinitionControlSuctionPressureSignalID.UseExtraEditButton2 = false;
			this.fieldDefinitionControlSuctionPressureSignalID.Visible = false;
			this.fieldDefinitionControlSuctionPressureSignalID.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlSuctionPressureSignalID_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlSuctionReferenceElevation
			// 
			this.fieldDefinitionControlSuctionReferenceElevation.ControlWidthPercent = 51;
			this.fieldDefinitionControlSuctionReferenceElevation.FieldDefinition = null;
			this.fieldDefinitionControlSuctionReferenceElevation.FieldDefinitionName = null;
			this.fieldDefinitionControlSuctionReferenceElevation.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSuctionReferenceElevation.LabelWidthPercent = 49;
			this.fieldDefinitionControlSuctionReferenceElevation.Location = new System.Drawing.Point(3, 143);
			this.fieldDefinitionControlSuctionReferenceElevation.ManualSizing = true;
			this.fieldDefinitionControlSuctionReferenceElevation.Name = "fieldDefinitionControlSuctionReferenceElevation";
			this.fieldDefinitionControlSuctionReferenceElevation.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSuctionReferenceElevation.Size = new System.Drawing.Size(429, 24);
			this.fieldDefinitionControlSuctionReferenceElevation.SupportsTooltips = false;
			this.fieldDefinitionControlSuctionReferenceElevation.TabIndex = 5;
			this.fieldDefinitionControlSuctionReferenceElevation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSuctionReferenceElevation.UseDropdownButton = false;
			this.fieldDefinitionControlSuctionReferenceElevation.UseExtraEditButton2 = false;
			this.fieldDefinitionControlSuctionReferenceElevation.Visible = false;
			// 
			// fieldDefinitionControlDischargeDataType
			// 
			this.fieldDefinitionControlDischargeDataType.ControlWidthPercent = 50;
			this.fieldDefinitionControlDischargeDataType.FieldDefinition = null;
			this.fieldDefinitionControlDischargeDataType.FieldDefinitionName = null;
			this.fieldDefinitionControlDischargeDataType.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlDischargeDataType.LabelWidthPercent = 50;
			this.fieldDefinitionControlDischargeDataType.Location = new System.Drawing.Point(3, 201);
			this.fieldDefinitionControlDischargeDataType.ManualSizing = true;
			this.fieldDefinitionControlDischargeDataType.Name = "fieldDefinitionControlDischargeDataType";
			this.fieldDefinitionControlDischargeDataType.ReadOnlyDelegate = null;
			this.fieldDefinitionControlDischargeDataType.Size = new System.Drawing.Size(420, 24);
			this.fieldDefinitionControlDischargeDataType.SupportsTooltips = false;
			this.fieldDefinitionControlDischargeDataType.TabIndex = 7;
			this.fieldDefinitionControlDischargeDataType.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDischargeDataType.UnitsContextMenu = false;
			this.fieldDefinitionControlDischargeDataType.UnitWidth = 0;
			this.fieldDefinitionControlDischargeDataType.UseDropdownButton = false;
			this.fieldDefinitionControlDischargeDataType.UseExtraEditButton2 = false;
			this.fieldDefinitionControlDischargeDataType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlDischargeDataType_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlDischargePressureSignalID
			// 
			this.fieldDefinitionControlDischargePressureSignalID.ControlWidthPercent = 58;
			this.fieldDefinitionControlDischargePressureSignalID.FieldDefinition = null;
			this.fieldDefinitionControlDischargePressureSignalID.FieldDefinitionName = null;
			this.fieldDefinitionControlDischargePressureSignalID.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlDischargePressureSignalID.LabelWidthPercent = 42;
			this.fieldDefinitionControlDischargePressureSignalID.Location = new System.Drawing.Point(3, 231);
			this.fieldDefinitionControlDischargePressureSignalID.ManualSizing = true;
			this.fieldDefinitionControlDischargePressureSignalID.Name = "fieldDefinitionControlDischargePressureSignalID";
			this.fieldDefinitionControlDischargePressureSignalID.ReadOnlyDelegate = null;
			this.fieldDefinitionControlDischargePressureSignalID.Size = new System.Drawing.Size(500, 24);
			this.fieldDefinitionControlDischargePressureSignalID.SupportsTooltips = false;
			this.fieldDefinitionControlDischargePressureSignalID.TabIndex = 8;
			this.fieldDefinitionControlDischargePressureSignalID.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDischargePressureSignalID.UnitsContextMenu = false;
			this.fieldDefinitionControlDischargePressureSignalID.UnitWidth = 0;
			this.fieldDefinitionControlDischargePressureSignalID.UseDropdownButton = false;
			this.fieldDefinitionControlDischargePressureSignalID.UseExtraEditButton2 = false;
			this.fieldDefinitionControlDischargePressureSignalID.Visible = false;
			this.fieldDefinitionControlDischargePressureSignalID.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlDischargePressureSignalID_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlDischargeReferenceElevation
			// 
			this.fieldDefinitionControlDischargeReferenceElevation.ControlWidthPercent = 51;
			this.fieldDefinitionControlDischargeReferenceElevation.FieldDefinition = null;
			this.fieldDefinitionControlDischargeReferenceElevation.FieldDefinitionName = null;
			this.fieldDefinitionControlDischargeReferenceElevation.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlDischargeReferenceElevation.LabelWidthPercent = 49;
			this.fieldDefinitionControlDischargeReferenceElevation.Location = new System.Drawing.Point(3, 261);
			this.fieldDefinitionControlDischargeReferenceElevation.ManualSizing = true;
			this.fieldDefinitionControlDischargeReferenceElevation.Name = "fieldDefinitionControlDischargeReferenceElevation";
			this.fieldDefinitionControlDischargeReferenceElevation.ReadOnlyDelegate = null;
			this.fieldDefinitionControlDischargeReferenceElevation.Size = new System.Drawing.Size(429, 24);
			this.fieldDefinitionControlDischargeReferenceElevation.SupportsTooltips = false;
			this.fieldDefinitionControlDischargeReferenceElevation.TabIndex = 9;
			this.fieldDefinitionControlDischargeReferenceElevation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDischargeReferenceElevation.UseDropdownButton = false;
			this.fieldDefinitionControlDischargeReferenceElevation.UseExtraEditButton2 = false;
			this.fieldDefinitionControlDischargeReferenceElevation.Visible = false;
			// 
			// fieldDefinitionControlPowerSignalID
			// 
			this.fieldDefinitionControlPowerSignalID.ControlWidthPercent = 58;
			this.fieldDefinitionControlPowerSignalID.FieldDefinition = null;
			this.fieldDefinitionControlPowerSignalID.FieldDefinitionName = null;
			this.fieldDefinitionControlPowerSignalID.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPowerSignalID.LabelWidthPercent = 42;
			this.fieldDefinitionControlPowerSignalID.Location = new System.Drawing.Point(3, 327);
			this.fieldDefinitionControlPowerSignalID.ManualSizing = true;
			this.fieldDefinitionControlPowerSignalID.Name = "fieldDefinitionControlPowerSignalID";
			this.fieldDefinitionControlPowerSignalID.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPowerSignalID.Size = new System.Drawing.Size(500, 24);
			this.fieldDefinitionControlPowerSignalID.SupportsTooltips = false;
			this.fieldDefinitionControlPowerSignalID.TabIndex = 11;
			this.fieldDefinitionControlPowerSignalID.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPowerSignalID.UnitsContextMenu = false;
			this.fieldDefinitionControlPowerSignalID.UnitWidth = 0;
			this.fieldDefinitionControlPowerSignalID.UseDropdownButton = false;
			this.fieldDefinitionControlPowerSignalID.UseExtraEditButton2 = false;
			this.fieldDefinitionControlPowerSignalID.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPowerSignalID_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlComputeEfficiency
			// 
			this.fieldDefinitionControlComputeEfficiency.ControlWidthPercent = 100;
			this.fieldDefinitionControlComputeEfficiency.FieldDefinition = null;
			this.fieldDefinitionControlComputeEfficiency.FieldDefinitionName = null;
			this.fieldDefinitionControlComputeEfficiency.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlComputeEfficiency.LabelWidthPercent = 0;
			this.fieldDefinitionControlComputeEfficiency.Location = new System.Drawing.Point(3, 297);
			this.fieldDefinitionControlComputeEfficiency.ManualSizing = true;
			this.fieldDefinitionControlComputeEfficiency.Name = "fieldDefinitionControlComputeEfficiency";
			this.fieldDefinitionControlComputeEfficiency.ReadOnlyDelegate = null;
			this.fieldDefinitionControlComputeEfficiency.Size = new System.Drawing.Size(125, 24);
			this.fieldDefinitionControlComputeEfficiency.SupportsTooltips = false;
			this.fieldDefinitionControlComputeEfficiency.TabIndex = 10;
			this.fieldDefinitionControlComputeEfficiency.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlComputeEfficiency.UnitsContextMenu = false;
			this.fieldDefinitionControlComputeEfficiency.UnitWidth = 0;
			this.fieldDefinitionControlComputeEfficiency.UseDropdownButton = false;
			this.fieldDefinitionControlComputeEfficiency.UseExtraEditButton2 = false;
			// 
			// groupHeaderUserControlFlowSignal
			// 
			this.groupHeaderUserControlFlowSignal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupHeaderUserControlFlowSignal.GroupLabel = "[Flow Data]";
			this.groupHeaderUserControlFlowSignal.Location = new System.Drawing.Point(3, 0);
			this.groupHeaderUserControlFlowSignal.Name = "groupHeaderUserControlFlowSignal";
			this.groupHeaderUserControlFlowSignal.Size = new System.Drawing.Size(500, 16);
			this.groupHeaderUserControlFlowSignal.TabIndex = 0;
			this.groupHeaderUserControlFlowSignal.TabStop = false;
			// 
			// groupHeaderUserControlSuctionData
			// 
			this.groupHeaderUserControlSuctionData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupHeaderUserControlSuctionData.GroupLabel = "[Suction Data]";
			this.groupHeaderUserControlSuctionData.Location = new System.Drawing.Point(3, 61);
			this.groupHeaderUserControlSuctionData.Name = "groupHeaderUserControlSuctionData";
			this.groupHeaderUserControlSuctionData.Size = new System.Drawing.Size(500, 16);
			this.groupHeaderUserControlSuctionData.TabIndex = 2;
			this.groupHeaderUserControlSuctionData.TabStop = false;
			// 
			// groupHeaderUserControlDischargeData
			// 
			this.groupHeaderUserControlDischargeData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupHeaderUserControlDischargeData.GroupLabel = "[Discharge Data]";
			this.groupHeaderUserControlDischargeData.Location = new System.Drawing.Point(3, 179);
			this.groupHeaderUserControlDischargeData.Name = "groupHeaderUserControlDischargeData";
			this.groupHeaderUserControlDischargeData.Size = new System.Drawing.Size(500, 16);
			this.groupHeaderUserControlDischargeData.TabIndex = 6;
			this.groupHeaderUserControlDischargeData.TabStop = false;
			// 
			// groupHeaderUserControlEfficiency
			// 
			this.groupHeaderUserControlEfficiency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupHeaderUserControlEfficiency.GroupLabel = "";
			this.groupHeaderUserControlEfficiency.Location = new System.Drawing.Point(3, 302);
			this.groupHeaderUserControlEfficiency.Name = "groupHeaderUserControlEfficiency";
			this.groupHeaderUserControlEfficiency.Size = new System.Drawing.Size(500, 16);
			this.groupHeaderUserControlEfficiency.TabIndex = 8;
			this.groupHeaderUserControlEfficiency.TabStop = false;
			// 
			// PerformanceStudySettingsPageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.fieldDefinitionControlComputeEfficiency);
			this.Controls.Add(this.fieldDefinitionControlPowerSignalID);
			this.Controls.Add(this.groupHeaderUserControlEfficiency);
			this.Controls.Add(this.groupHeaderUserControlDischargeData);
			this.Controls.Add(this.fieldDefinitionControlDischargeDataType);
			this.Controls.Add(this.fieldDefinitionControlSuctionDataType);
			this.Controls.Add(this.groupHeaderUserControlSuctionData);
			this.Controls.Add(this.groupHeaderUserControlFlowSignal);
			this.Controls.Add(this.fieldDefinitionControlFlowSignalID);
			this.Controls.Add(this.fieldDefinitionControlSuctionGaugeElevation);
			this.Controls.Add(this.fieldDefinitionControlDischargeGaugeElevation);
			this.Controls.Add(this.fieldDefinitionControlSuctionLevelSignals);
			this.Controls.Add(this.fieldDefinitionControlDischargeLevelSignals);
			this.Controls.Add(this.fieldDefinitionControlSuctionPressureSignalID);
			this.Controls.Add(this.fieldDefinitionControlSuctionReferenceElevation);
			this.Controls.Add(this.fieldDefinitionControlDischargePressureSignalID);
			this.Controls.Add(this.fieldDefinitionControlDischargeReferenceElevation);
			this.Name = "PerformanceStudySettingsPageControl";
			this.Size = new System.Drawing.Size(640, 360);
			this.ResumeLayout(false);

		}
	}
}
