/*
 * Edits one control action of a logical control in one of two modes: a simple action or a
 * composite action. A simple action is laid out on panelSimpleAction as an element selector
 * followed by attribute, operator and value rows, chosen by the selected element's type. A
 * composite action is shown on panelActionComposite as a collection grid with New and Delete
 * buttons. UpdateUI reads the action type and element type from ControlActionListViewControlModel,
 * brings the matching panel and rows to the front, and gives only those rows tab stops;
 * RefreshBoundControls then refreshes the visible, tab-stopped rows. User edits come back through
 * combo commits and field ValueSet events, which write or commit the action editor model and then
 * raise SummaryRefreshed. While that event and grid commits run, m_boolIsRefreshing is set so
 * model ItemsChanged notifications raised meanwhile are not turned back into refreshes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Library.Components.LogicalControls;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
	/// <summary>
	/// Both panels dock Fill over the same area, so which one is seen is decided by Visible and
	/// BringToFront in ShowActionUI, not by layout.
	/// </summary>
	public class ControlActionEditorUserControl : SyrofenUserControl
	{
		#region Private Members

		private const int WIDTH = 75;
		/// <summary>
		/// Stays true until CustomInitializeControls has sized the controls once; after that, the
		/// method returns at once on any later binding pass.
		/// </summary>
		private bool m_boolCustomSizeControls = true;
		/// <summary>
		/// Backs RefreshCollection. True makes RefreshBoundControls rebind and refresh the
		/// composite grid; false only repaints the grid.
		/// </summary>
		private bool m_boolRefreshCollection = true;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds only the designer controls here; field bindings and event hookup are done in the
		/// InitializeBindings and InitializeEvents overrides.
		/// </summary>
		public ControlActionEditorUserControl()
		{
			this.InitializeComponent();
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// Uses an as cast on the base UserControlModel, so it yields null when a model of another
		/// type is assigned, and every member that reaches the models through it would then throw.
		/// </summary>
		private ControlActionEditorUserControlModel ControlActionEditorUserControlModel
		{
			get { return this.UserControlModel as ControlActionEditorUserControlModel; }
		}

		private bool CustomSizeControls
		{
			get { return m_boolCustomSizeControls; }
			set { m_boolCustomSizeControls = value; }
		}

		#endregion

		#region Events

		#region Pipe

		/// <summary>
		/// Stores the chosen pipe attribute, then re-runs UpdateUI so the panel, element rows and
		/// bound values follow the new selection; the position passed is not read by UpdateUI.
		/// </summary>
		private void fieldDefinitionControlActionPipeAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("PipeAttribute", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		/// <summary>
		/// Same flow for the pipe status combo: write the value under ActionPipeStatus, then
		/// rebuild and refresh.
		/// </summary>
		private void fieldDefinitionControlActionPipeStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("ActionPipeStatus", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		#endregion

		#region Pump

		/// <summary>
		/// The pump attribute decides which value row ShowActionElementUI shows third (status,
		/// relative speed factor, target pressure or target head), so the layout must be rebuilt
		/// after the value is stored.
		/// </summary>
		private void fieldDefinitionControlActionPumpAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("PumpAttribute", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		/// <summary>
		/// Writes the pump status and refreshes; the status does not change which rows are shown,
		/// but UpdateUI also reloads the bound values.
		/// </summary>
		private void fieldDefinitionControlActionPumpStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("ActionPumpStatus", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		#endregion

		#region Element

		/// <summary>
		/// Storing a new element changes what GetElementType returns, so the element rows are
		/// rebuilt from the new type and all bound controls refreshed right after the write.
		/// </summary>
		private void fieldDefintiionControlActionElement_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("SimpleActionType_Element", e, false);

			this.ShowActionElementUI(this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetElementType());
			this.RefreshBoundControls();
		}

		#endregion

		#region Composite Toolbar

		/// <summary>
		/// The button Tag, set to New or Delete in InitializeComponent, selects the grid operation;
		/// a click on any other button skips the switch but still runs the HandleLeave and Commit
		/// below.
		/// </summary>
		private void toolBarActionComposite_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			switch ((string)e.Button.Tag)
			{
				case "New":
					this.collectionFieldDefinitionControlComposite.CollectionTableModel.AddNew();
					break;
				case "Delete":
					this.collectionFieldDefinitionControlComposite.FlexGridControl.DeleteSelectedItems();
					break;
			}

			// Ends any grid edit first, then commits the action editor model, so the commit
			// follows the row just added or deleted; the Commit method keeps the same order.
			this.collectionFieldDefinitionControlComposite.HandleLeave();
			this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Commit();
		}

		/// <summary>
		/// A move to another grid row only raises SummaryRefreshed; nothing is committed here.
		/// </summary>
		void collectionFieldDefinitionControlComposite_PositionChanged(object aobject, PositionEventArgs apea)
		{
			this.OnSummaryRefreshed();
		}

		/// <summary>
		/// Delete is enabled from the row count on every notification, even during a refresh: Count
		/// 0 disables it, Count 1 or more enables it.
		/// </summary>
		private void CollectionTableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			this.toolBarButtonActionCompositeDelete.Enabled = this.collectionFieldDefinitionControlComposite.CollectionTableModel.Count > 0;

			// Guards against reentry, because writing the collection back into the model can raise
			// further item notifications that would come back here or reach
			// ControlActionEditorModel_ItemsChanged.
			if (!m_boolIsRefreshing)
			{
				m_boolIsRefreshing = true;

				try
				{
					// Only ItemsModified is written back here; other change types leave the model
					// as it is apart from the Delete button state.
					switch (e.ItemChangeType)
					{
						case ItemChangeType.ItemsModified:
							this.collectionFieldDefinitionControlComposite.HandleLeave();
							this.collectionFieldDefinitionControlComposite.CollectionTableModel.Commit();
							// Stores the grid's list manager under the collection field's own
							// name, so the action's collection field holds the edited list after
							// the grid and its table model have committed.
							this.ControlActionEditorUserControlModel.ControlActionEditorModel.SetField(this.collectionFieldDefinitionControlComposite.CollectionDomainFieldDefinition.Name, ((CollectionFieldListManagerEditorModelBase)this.collectionFieldDefinitionControlComposite.CollectionTableModel).CollectionFieldListManager);
							this.OnSummaryRefreshed();
							break;
					}
				}
				finally
				{
					// Cleared in finally so a failing commit does not leave the control stuck in
					// the refreshing state, which would silence
					// ControlActionEditorModel_ItemsChanged for good.
					m_boolIsRefreshing = false;
				}
			}
		}

		#endregion

		#region CollectionElementControlActionModel Events

		/// <summary>
		/// A format change, such as a unit change, needs only the bound values redrawn, not a new
		/// layout.
		/// </summary>
		private void ControlActionEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			this.RefreshUnitizedFields();
		}

		private void ControlActionEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Ignores notifications raised while this control is itself committing or raising
			// SummaryRefreshed, and ignores added items; any other change refreshes the bound
			// controls and is forwarded to this control's own ItemsChanged subscribers.
			if (!m_boolIsRefreshing && e.ItemChangeType != ItemChangeType.ItemsAdded)
			{
				this.RefreshBoundControls();

				this.OnItemsChanged(e);
			}
		}

		#endregion

		#region FieldDefinitionControl Events

		/// <summary>
		/// Writes the GPV attribute and rebuilds; for GPV elements the status row is shown whatever
		/// the attribute is.
		/// </summary>
		private void fieldDefinitionControlGPVAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("GPVAttribute", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		/// <summary>
		/// Writes the GPV status under GPVStatus, then rebuilds and refreshes.
		/// </summary>
		private void fieldDefinitionControlGPVStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("GPVStatus", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		#endregion

		#region FlowControlValve

		/// <summary>
		/// The FCV attribute picks between the discharge row (setting) and the status row, so the
		/// rows are rebuilt after the write.
		/// </summary>
		private void fieldDefinitionControlFCVAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("FCVAttribute", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		/// <summary>
		/// Writes the FCV status and refreshes the layout and values.
		/// </summary>
		private void fieldDefinitionControlFCVStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("FCVStatus", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		/// <summary>
		/// Hooked to the discharge field definition's ValueSet, not to the control. It ends any
		/// grid edit, commits the model, rebuilds the layout and values, and raises the summary
		/// event, in that order.
		/// </summary>
		private void fieldDefinitionControlFCVDischarge_ValueSet(object sender, EventArgs e)
		{
            this.LooseFocus();
			this.ControlActionEditorUserControlModel.ControlActionEditorModel.Commit();
			this.UpdateUI(new PositionEventArgs(0));

            this.OnSummaryRefreshed();
		}

		#endregion

		#region ThrottleControlValve

		/// <summary>
		/// The TCV attribute picks between the status row and the headloss coefficient row, so the
		/// rows are rebuilt after the value is stored.
		/// </summary>
		private void fieldDefinitionControlTCVAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("TCVAttribute", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		/// <summary>
		/// Writes the TCV status and refreshes the layout and values.
		/// </summary>
		private void fieldDefinitionControlTCVStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("TCVStatus", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		#endregion

		#region PressureValve

		/// <summary>
		/// Shared by PRV, PSV and PBV elements; the attribute picks among the hydraulic grade,
		/// pressure and status rows.
		/// </summary>
		private void fieldDefinitionControlPressureValveAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("PRVAttribute", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		/// <summary>
		/// Writes the pressure valve status under ActionPressureValveStatus, then rebuilds.
		/// </summary>
		private void fieldDefinitionControlPressureValveStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
            this.RefreshFromComboBox("ActionPressureValveStatus", e, false);

			this.UpdateUI(new PositionEventArgs(0));
		}

		/// <summary>
		/// Shared by the hydraulic grade and pressure fields' ValueSet events. After committing, it
		/// rebuilds only the element rows, without UpdateUI's panel switch and without
		/// RefreshBoundControls.
		/// </summary>
		private void fieldDefinitionControlPressureValveHydraulicGrade_ValueSet(object sender, EventArgs e)
		{
            this.LooseFocus();
			this.ControlActionEditorUserControlModel.ControlActionEditorModel.Commit();
			this.ShowActionElementUI(this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetElementType());

            this.OnSummaryRefreshed();
		}

		#endregion

		/// <summary>
		/// Hooked to the relative speed factor field's ValueSet and, when the project supports
		/// them, to the target pressure and target head fields' ValueSet events.
		/// </summary>
		private void SimpleActionTypeElement_ValueSet(object sender, EventArgs e)
		{
			this.LooseFocus();
			this.ControlActionEditorUserControlModel.ControlActionEditorModel.Commit();
			this.UpdateUI(new PositionEventArgs(0));

			this.OnSummaryRefreshed();
		}

		private void PumpAttribute_ValueSet(object sender, EventArgs e)
		{
			this.LooseFocus();
			this.ControlActionEditorUserControlModel.ControlActionEditorModel.Commit();
			this.UpdateUI(new PositionEventArgs(0));

			this.OnSummaryRefreshed();
		}

		/// <summary>
		/// Handled like a combo commit on the selector: the element type is read again, the rows
		/// are rebuilt for it, and the bound values are refreshed.
		/// </summary>
		private void fieldDefintiionControlActionElement_ExtraEditCommandExecuted(object sender, EventArgs e)
		{
			this.ShowActionElementUI(this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetElementType());
			this.RefreshBoundControls();
		}

		/// <summary>
		/// Used for the TCV headloss coefficient. It only commits and notifies, because
		/// ShowActionElementUI picks TCV rows from the TCV attribute, not from this value.
		/// </summary>
		private void ControlActionTabPageUserControl_ValueSet(object sender, EventArgs e)
		{
			this.ControlActionEditorUserControlModel.ControlActionEditorModel.Commit();
			this.OnSummaryRefreshed();
		}
		
		#endregion

		#region Events and Methods

		/// <summary>
		/// Overload that passes true for the refresh flag.
		/// </summary>
		void RefreshFromComboBox(string astringFieldName, ComboSelectionCommittedEventArgs e)
		{
            RefreshFromComboBox(astringFieldName, e, true);
		}

		/// <summary>
		/// Writes the committed combo value under the given field name through the list view
		/// model's editor, then hands the flag on to OnSummaryRefreshed. Rebuilding the layout is
		/// left to the caller, as each combo handler does with UpdateUI.
		/// </summary>
		void RefreshFromComboBox(string astringFieldName, ComboSelectionCommittedEventArgs e, bool refresh)
		{
            this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.SetField(astringFieldName, e.Value);
            this.OnSummaryRefreshed(refresh);
		}

		/// <summary>
		/// Makes the selector's two extra edit buttons follow the simple panel's Enabled state;
		/// ShowActionUI disables that panel for an action type it does not recognise.
		/// </summary>
		public void SetExtraEditEnableStatus()
		{
			this.fieldDefintiionControlActionElement.ExtraEditButton.Enabled = panelSimpleAction.Enabled;
			this.fieldDefintiionControlActionElement.ExtraEditButton2.Enabled = panelSimpleAction.Enabled;
		}

        /// <summary>
        /// Sets both extra edit buttons of the element selector to the given state, whatever the
        /// panel state is.
        /// </summary>
        public void SetExtraEditEnableStatus(bool enabled)
        {
            this.fieldDefintiionControlActionElement.ExtraEditButton.Enabled = enabled;
            this.fieldDefintiionControlActionElement.ExtraEditButton2.Enabled = enabled;
        }

		/// <summary>
		/// Lays out every simple-action row on a common column scheme given by the caller and hides
		/// each field label, so a row's label is only shown through the tooltips set at the end of
		/// the loop.
		/// </summary>
		public void AdjustInputControls(int controlWidth, int activeInputControlLeft, int activeInputControlWidth, int extraEditButton1Left, int extraEditButton2Left)
		{
			// Resize All Controls
			IList<FieldDefinitionControl> controlList = new List<FieldDefinitionControl>();

			controlList.Add(this.fieldDefintiionControlActionElement);
			controlList.Add(this.fieldDefinitionControlActionPumpAttribute);
			controlList.Add(this.fieldDefinitionControlActionPumpOperator);
			controlList.Add(this.fieldDefinitionControlActionPumpStatus);
			controlList.Add(this.fieldDefinitionControlActionPumpRelativeSpeedFactor);

			// The target pressure and head rows are bound only when the project supports them, and
			// SetToolTip reads FieldDefinition, so these rows must stay out of the list in the
			// same case.
			if (this.SupportsPumpPressureSettingTargetPressure)
			{
				controlList.Add(this.fieldDefinitionControlActionPumpTargetPressure);
				controlList.Add(this.fieldDefinitionControlActionPumpTargetHead);
			}

			controlList.Add(this.fieldDefinitionControlActionPipeAttribute);
			controlList.Add(this.fieldDefinitionControlActionPipeOperator);
			controlList.Add(this.fieldDefinitionControlActionPipeStatus);
			controlList.Add(this.fieldDefinitionControlFCVAttribute);
			controlList.Add(this.fieldDefinitionControlFCVOperator);
			controlList.Add(this.fieldDefinitionControlFCVStatus);
			controlList.Add(this.fieldDefinitionControlFCVDischarge);
			controlList.Add(this.fieldDefinitionControlGPVAttribute);
			controlList.Add(this.fieldDefinitionControlGPVOperator);
			controlList.Add(this.fieldDefinitionControlGPVStatus);
			controlList.Add(this.fieldDefinitionControlTCVAttribute);
			controlList.Add(this.fieldDefinitionControlTCVOperator);
			controlList.Add(this.fieldDefinitionControlTCVStatus);
			controlList.Add(this.fieldDefinitionControlTCVHeadlessCoefficient);
			controlList.Add(this.fieldDefinitionControlPressureValveAttribute);
			controlList.Add(this.fieldDefinitionControlPressureValveOperator);
			controlList.Add(this.fieldDefinitionControlPressureValveStatus);
			controlList.Add(this.fieldDefinitionControlPressureValveHydraulicGrade);
			controlList.Add(this.fieldDefinitionControlPressureValvePressure);

			// Applies the same width, input position, extra edit button positions and tooltips to
			// every listed row; rows not in the list keep their earlier layout.
			for (int i = 0; i < controlList.Count; ++i)
			{
				controlList[i].Width = controlWidth;

				controlList[i].FieldLabel.Visible = false;

				controlList[i].ActiveInputControl.Left = activeInputControlLeft;
				controlList[i].ActiveInputControl.Width = activeInputControlWidth;
				controlList[i].UnitLabel.AutoSize = true;
				// The unit label is placed 6 px right of the input's right edge. For example, left
				// 100 and width 120 put it at 226.
				controlList[i].UnitLabel.Left = controlList[i].ActiveInputControl.Left + controlList[i].ActiveInputControl.Width + 6;
				controlList[i].ExtraEditButton.Left = extraEditButton1Left;
				controlList[i].ExtraEditButton2.Left = extraEditButton2Left;
				// Only the second extra edit button gets its image aligned left; the first keeps
				// its own alignment.
				controlList[i].ExtraEditButton2.ImageAlign = ContentAlignment.MiddleLeft;

				this.SetToolTip(controlList[i]);
			}
		}

		/// <summary>
		/// Gives the input, label and unit label the field's label as tooltip. The extra edit
		/// buttons get the labels of the first and second extra edit commands: with no commands
		/// neither button gets one, and with a single command only the first does.
		/// </summary>
		void SetToolTip(FieldDefinitionControl control)
		{
			this.toolTipAction.SetToolTip(control.ActiveInputControl, control.FieldDefinition.Label);
			this.toolTipAction.SetToolTip(control.FieldLabel, control.FieldDefinition.Label);
			this.toolTipAction.SetToolTip(control.UnitLabel, control.FieldDefinition.Label);

			if (control.FieldDefinition.ExtraEditCommands.Count > 0)
			{
				this.toolTipAction.SetToolTip(control.ExtraEditButton, control.FieldDefinition.ExtraEditCommands[0].Label);

				if (control.FieldDefinition.ExtraEditCommands.Count > 1)
				{
					this.toolTipAction.SetToolTip(control.ExtraEditButton2, control.FieldDefinition.ExtraEditCommands[1].Label);
				}
			}
		}

		#endregion

		#region Action UI

        /// <summary>
        /// Ends any grid edit before the editor model commits, the same order as the toolbar
        /// handler, so a pending grid value is part of the commit.
        /// </summary>
        public void Commit()
        {
            this.collectionFieldDefinitionControlComposite.HandleLeave();
            this.ControlActionEditorUserControlModel.ControlActionEditorModel.Commit();
        }

		/// <summary>
		/// Sets NewControlAction before AddNew so the type is in place when AddNew runs, then
		/// returns the model's ElementId as read after AddNew.
		/// </summary>
		public int AddSimpleAction()
		{
			this.ControlActionEditorUserControlModel.ControlActionEditorModel.NewControlAction = ControlActionTypeEnum.SimpleActionType;
			this.ControlActionEditorUserControlModel.ControlActionEditorModel.AddNew();

			return this.ControlActionEditorUserControlModel.ControlActionEditorModel.ElementId;
		}

		/// <summary>
		/// Same sequence as AddSimpleAction, with the composite action type.
		/// </summary>
		public int AddCompositeAction()
		{
			this.ControlActionEditorUserControlModel.ControlActionEditorModel.NewControlAction = ControlActionTypeEnum.CompositeActionType;
			this.ControlActionEditorUserControlModel.ControlActionEditorModel.AddNew();

			return this.ControlActionEditorUserControlModel.ControlActionEditorModel.ElementId;
		}

		/// <summary>
		/// Position -1 leaves no grid row current; HandleLeave then closes any open edit.
		/// </summary>
		public void RefreshConditions()
		{
			this.collectionFieldDefinitionControlComposite.CollectionTableModel.Position = -1;
			this.collectionFieldDefinitionControlComposite.HandleLeave();
		}

        /// <summary>
        /// Main refresh path for layout: it picks the panel from the action type and, when a panel
        /// is showing, rebuilds the element rows and reloads the bound values.
        /// </summary>
        public void UpdateUI(PositionEventArgs apea)
		{
			try
			{
				// The wait cursor is reset in finally, so an exception in the rebuild still
				// restores the default cursor.
				Cursor = Cursors.WaitCursor;

                this.ShowActionUI(this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetActionType());

                // Control.Visible reads false while this control or a parent is hidden, so a
                // hidden editor skips the row rebuild and the value refresh.
                if (panelSimpleAction.Visible || panelActionComposite.Visible)
                {
                    this.ShowActionElementUI(this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetElementType());
                    this.RefreshBoundControls();
                }
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Re-enables both panels first, because the default branch below may have disabled the
		/// simple panel on an earlier call.
		/// </summary>
		public void ShowActionUI(ControlActionTypeEnum atypeControlAction)
		{
			if (!panelSimpleAction.Enabled)
			{
				panelSimpleAction.Enabled = true;
			}

			if (!panelActionComposite.Enabled)
			{
				panelActionComposite.Enabled = true;
			}

			switch (atypeControlAction)
			{
				// Neither branch hides the other panel; since both fill the control, BringToFront
				// decides which one is seen.
				case ControlActionTypeEnum.SimpleActionType:
					panelSimpleAction.Visible = true;
					panelSimpleAction.BringToFront();
					break;
				case ControlActionTypeEnum.CompositeActionType:
					panelActionComposite.Visible = true;
					panelActionComposite.BringToFront();

					// Insert is enabled here because InitializeEvents starts both buttons
					// disabled; Delete follows the grid, so 0 rows keep it off.
					this.toolBarButtonActionCompositeInsert.Enabled = true;
					this.toolBarButtonActionCompositeDelete.Enabled = this.collectionFieldDefinitionControlComposite.FlexGridControl.RowCount > 0;
					break;
				// For any other action type, the simple panel is shown but disabled and the
				// composite panel is hidden, so nothing can be edited until a type is set.
				default:
					panelActionComposite.Visible = false;
					panelSimpleAction.Visible = true;
					panelSimpleAction.Enabled = false;
					break;
			}
		}

		#endregion

		#region System Element Action UI

		/// <summary>
		/// For any positive type, every element row is first made visible. Rows share positions
		/// (attribute at y 30, operator at y 54, value at y 78), so BringToFront picks the row that
		/// is seen, and the tab stop marks the rows that RefreshControl will refresh.
		/// </summary>
		public void ShowActionElementUI(int aintDomainElementType)
		{
			this.fieldDefinitionControlActionPumpAttribute.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlActionPumpOperator.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlActionPumpStatus.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlActionPumpTargetPressure.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlActionPumpTargetHead.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlActionPipeAttribute.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlActionPipeOperator.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlActionPipeStatus.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlFCVAttribute.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlFCVOperator.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlFCVStatus.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlFCVDischarge.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlGPVAttribute.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlGPVOperator.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlGPVStatus.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlTCVAttribute.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlTCVOperator.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlTCVStatus.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlTCVHeadlessCoefficient.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlPressureValveAttribute.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlPressureValveOperator.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlPressureValveStatus.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlPressureValveHydraulicGrade.Visible = aintDomainElementType > 0;
			this.fieldDefinitionControlPressureValvePressure.Visible = aintDomainElementType > 0;

			// Clears every tab stop before the switch sets new ones, so rows from a previously
			// selected element type are no longer refreshed or reachable by Tab.
			this.ResetTabStop();

			// The selector always keeps TabIndex 0 and its tab stop, whatever the element type.
			this.fieldDefintiionControlActionElement.TabIndex = 0;
			this.SetTabStop(this.fieldDefintiionControlActionElement);

			switch (aintDomainElementType)
			{
				// Both pump kinds share the same rows: attribute at index 1, operator at 2, and a
				// third row chosen by the stored pump attribute.
				case (int)DomainElementType.StandardPumpElementManager:
				case (int)DomainElementType.VariableSpeedPumpBatteryElementManager:
					this.fieldDefinitionControlActionPumpAttribute.BringToFront();
					this.fieldDefinitionControlActionPumpAttribute.TabIndex = 1;
					this.SetTabStop(this.fieldDefinitionControlActionPumpAttribute);
					this.fieldDefinitionControlActionPumpOperator.BringToFront();
					this.fieldDefinitionControlActionPumpOperator.TabIndex = 2;
					this.SetTabStop(this.fieldDefinitionControlActionPumpOperator);

					// A pump attribute outside these four cases leaves no value row in front or
					// tab-stopped, so only the attribute and operator rows are refreshed.
					switch (this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetPumpAttribute())
					{
						case PumpAttributeEnum.ActionPumpStatusType:
							this.fieldDefinitionControlActionPumpStatus.BringToFront();
							this.fieldDefinitionControlActionPumpStatus.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlActionPumpStatus);
							break;
						case PumpAttributeEnum.ActionPumpSettingType:
							this.fieldDefinitionControlActionPumpRelativeSpeedFactor.BringToFront();
							this.fieldDefinitionControlActionPumpRelativeSpeedFactor.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlActionPumpRelativeSpeedFactor);
							break;
						case PumpAttributeEnum.ActionPumpPressureSetting:
							this.fieldDefinitionControlActionPumpTargetPressure.BringToFront();
							this.fieldDefinitionControlActionPumpTargetPressure.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlActionPumpTargetPressure);
							break;
						case PumpAttributeEnum.ActionPumpHeadSetting:
							this.fieldDefinitionControlActionPumpTargetHead.BringToFront();
							this.fieldDefinitionControlActionPumpTargetHead.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlActionPumpTargetHead);
							break;
					}
					break;
				// Pipes and check valves use a fixed three-row layout: attribute, operator and
				// status, with no choice by attribute.
				case (int)DomainElementType.IdahoPipeElementManager:
				case (int)DomainElementType.CheckValve:
					this.fieldDefinitionControlActionPipeAttribute.BringToFront();
					this.fieldDefinitionControlActionPipeAttribute.TabIndex = 1;
					this.SetTabStop(this.fieldDefinitionControlActionPipeAttribute);
					this.fieldDefinitionControlActionPipeOperator.BringToFront();
					this.fieldDefinitionControlActionPipeOperator.TabIndex = 2;
					this.SetTabStop(this.fieldDefinitionControlActionPipeOperator);
					this.fieldDefinitionControlActionPipeStatus.BringToFront();
					this.fieldDefinitionControlActionPipeStatus.TabIndex = 3;
					this.SetTabStop(this.fieldDefinitionControlActionPipeStatus);
					break;
				// For FCV elements, the setting attribute brings up the discharge row and the
				// status attribute brings up the status row; any other attribute leaves no third
				// row.
				case (int)DomainElementType.FCVElementManager:
					this.fieldDefinitionControlFCVAttribute.BringToFront();
					this.fieldDefinitionControlFCVAttribute.TabIndex = 1;
					this.SetTabStop(this.fieldDefinitionControlFCVAttribute);
					this.fieldDefinitionControlFCVOperator.BringToFront();
					this.fieldDefinitionControlFCVOperator.TabIndex = 2;
					this.SetTabStop(this.fieldDefinitionControlFCVOperator);

					FCVAttributeEnum ltypeFCV = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetFCVAttribute();
					
					switch (ltypeFCV)
					{
						case FCVAttributeEnum.ActionFCVSettingType:
							this.fieldDefinitionControlFCVDischarge.BringToFront();
							this.fieldDefinitionControlFCVDischarge.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlFCVDischarge);
							break;
						case FCVAttributeEnum.ActionFCVStatusType:
							this.fieldDefinitionControlFCVStatus.BringToFront();
							this.fieldDefinitionControlFCVStatus.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlFCVStatus);
							break;
					}
					break;
				// GPV elements always get the status row as the third row; the attribute does not
				// change the layout.
				case (int)DomainElementType.GPVElementManager:
					this.fieldDefinitionControlGPVAttribute.BringToFront();
					this.fieldDefinitionControlGPVAttribute.TabIndex = 1;
					this.SetTabStop(this.fieldDefinitionControlGPVAttribute);
					this.fieldDefinitionControlGPVOperator.BringToFront();
					this.fieldDefinitionControlGPVOperator.TabIndex = 2;
					this.SetTabStop(this.fieldDefinitionControlGPVOperator);
						this.fieldDefinitionControlGPVStatus.BringToFront();
						this.fieldDefinitionControlGPVStatus.TabIndex = 3;
						this.SetTabStop(this.fieldDefinitionControlGPVStatus);
					break;
				// For TCV elements, besides bringing the chosen value row forward, the other TCV
				// value row is sent to the back so it cannot cover the chosen row at the same
				// position.
				case (int)DomainElementType.TCVElementManager:
					this.fieldDefinitionControlTCVAttribute.BringToFront();
					this.fieldDefinitionControlTCVAttribute.TabIndex = 1;
					this.SetTabStop(this.fieldDefinitionControlTCVAttribute);
					this.fieldDefinitionControlTCVOperator.BringToFront();
					this.fieldDefinitionControlTCVOperator.TabIndex = 2;
					this.SetTabStop(this.fieldDefinitionControlTCVOperator);

					TCVAttributeEnum ltypeTCV = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetTCVAttribute();
					
					switch (ltypeTCV)
					{
						case TCVAttributeEnum.ActionTCVStatusType:
							this.fieldDefinitionControlTCVStatus.BringToFront();
							this.fieldDefinitionControlTCVStatus.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlTCVStatus);
							this.fieldDefinitionControlTCVHeadlessCoefficient.SendToBack();							
							break;
						case TCVAttributeEnum.ActionTCVSettingType:
							this.fieldDefinitionControlTCVHeadlessCoefficient.BringToFront();
							this.fieldDefinitionControlTCVHeadlessCoefficient.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlTCVHeadlessCoefficient);
							this.fieldDefinitionControlTCVStatus.SendToBack();
							break;
					}
					break;
				// PRV, PSV and PBV elements share one set of pressure valve rows; the third row is
				// chosen by the pressure valve attribute.
				case (int)DomainElementType.PRVElementManager:
				case (int)DomainElementType.PSVElementManager:
				case (int)DomainElementType.PBVElementManager:
					this.fieldDefinitionControlPressureValveAttribute.BringToFront();
					this.fieldDefinitionControlPressureValveAttribute.TabIndex = 1;
					this.SetTabStop(this.fieldDefinitionControlPressureValveAttribute);
					this.fieldDefinitionControlPressureValveOperator.BringToFront();
					this.fieldDefinitionControlPressureValveOperator.TabIndex = 2;
					this.SetTabStop(this.fieldDefinitionControlPressureValveOperator);

					// Setting maps to hydraulic grade, pressure setting to pressure, and status to
					// status; any other value leaves no third row.
					switch (this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetPressureValveAttribute())
					{
						case PRVAttributeEnum.ActionPressureValveSettingType:
							this.fieldDefinitionControlPressureValveHydraulicGrade.BringToFront();
							this.fieldDefinitionControlPressureValveHydraulicGrade.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlPressureValveHydraulicGrade);
							break;
						case PRVAttributeEnum.ActionPressureValveSettingPressure:
							this.fieldDefinitionControlPressureValvePressure.BringToFront();
							this.fieldDefinitionControlPressureValvePressure.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlPressureValvePressure);
							break;
						case PRVAttributeEnum.ActionPressureValveStatusType:
							this.fieldDefinitionControlPressureValveStatus.BringToFront();
							this.fieldDefinitionControlPressureValveStatus.TabIndex = 3;
							this.SetTabStop(this.fieldDefinitionControlPressureValveStatus);
							break;
					}
					break;
				// For any other type, including zero or less, only the pump and pipe controls are
				// hidden here. The element selector keeps its tab stop, so a first element can
				// still be chosen and is still refreshed.
				default:
					this.fieldDefinitionControlActionPumpAttribute.Visible = false;
					this.fieldDefinitionControlActionPumpOperator.Visible = false;
					this.fieldDefinitionControlActionPumpStatus.Visible = false;
					this.fieldDefinitionControlActionPumpRelativeSpeedFactor.Visible = false;
					this.fieldDefinitionControlActionPumpTargetPressure.Visible = false;
					this.fieldDefinitionControlActionPumpTargetHead.Visible = false;
					this.fieldDefinitionControlActionPipeAttribute.Visible = false;
					this.fieldDefinitionControlActionPipeOperator.Visible = false;
					this.fieldDefinitionControlActionPipeStatus.Visible = false;
					break;
			}
		}

		/// <summary>
		/// Only direct children of the simple panel are cleared, which is where the selector and
		/// every element row live; filter toolbar controls are skipped.
		/// </summary>
		private void ResetTabStop()
		{
			foreach (Control control in this.panelSimpleAction.Controls)
			{
				if (control is ControlFilterToolbarControl)
				{
					continue;
				}

				if (control is FieldDefinitionControl)
				{
					control.TabStop = false;
					(control as FieldDefinitionControl).ActiveInputControl.TabStop = false;
				}
			}
		}

		/// <summary>
		/// Sets both the row and its input, since RefreshControl tests the row's TabStop and
		/// keyboard focus moves to the input.
		/// </summary>
		private void SetTabStop(FieldDefinitionControl control)
		{
			control.TabStop = true;
			control.ActiveInputControl.TabStop = true;
		}

		#endregion

		#region Initialization and Cleanup

		/// <summary>
		/// One-time sizing based on ScaleFactor. The selector is sized first, and every other row
		/// then copies the selector's final measurements.
		/// </summary>
		private void CustomInitializeControls()
		{
			if (!this.CustomSizeControls)
			{
				return;
			}

			// Convert.ToInt32 rounds to the nearest integer, with ties to even. A scale of 1.0
			// gives 131.25 and so 131; 1.25 gives 164.0625 and so 164; 1.5 gives 196.875 and so
			// 197.
			this.fieldDefintiionControlActionElement.ActiveInputControl.Width = Convert.ToInt32(this.ScaleFactor * 131.25);

			// The first button's gap from the input is scaled, while the second button's gap below
			// stays at a fixed 6 px.
			this.fieldDefintiionControlActionElement.ExtraEditButton.Left = this.fieldDefintiionControlActionElement.ActiveInputControl.Left + this.fieldDefintiionControlActionElement.ActiveInputControl.Width + Convert.ToInt32(this.ScaleFactor * 6);
			this.fieldDefintiionControlActionElement.ExtraEditButton.Text = string.Empty;
			this.fieldDefintiionControlActionElement.ExtraEditButton.FlatStyle = FlatStyle.Standard;

			this.fieldDefintiionControlActionElement.ExtraEditButton2.Left = this.fieldDefintiionControlActionElement.ExtraEditButton.Left + this.fieldDefintiionControlActionElement.ExtraEditButton.Width + 6;
			this.fieldDefintiionControlActionElement.ExtraEditButton2.Text = string.Empty;
			this.fieldDefintiionControlActionElement.ExtraEditButton2.FlatStyle = FlatStyle.Standard;

			// Both buttons share one 12 by 12 image list: index 0 holds find12 and index 1 holds
			// selectbyelement12, so the first button shows index 1 and the second shows index 0.
			ImageList lImageListRowImages = new ImageList();
			lImageListRowImages.ImageSize = new Size(12, 12);
			lImageListRowImages.Images.Add(new Icon((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["find12"], new Size(12, 12)));
			lImageListRowImages.Images.Add(new Icon((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectbyelement12"], new Size(12, 12)));
			
			this.fieldDefintiionControlActionElement.ExtraEditButton.ImageList = lImageListRowImages;
			this.fieldDefintiionControlActionElement.ExtraEditButton.ImageIndex = 1;
			this.fieldDefintiionControlActionElement.ExtraEditButton.ImageAlign = ContentAlignment.MiddleCenter;
			
			this.fieldDefintiionControlActionElement.ExtraEditButton2.ImageList = lImageListRowImages;
			this.fieldDefintiionControlActionElement.ExtraEditButton2.ImageIndex = 0;
			this.fieldDefintiionControlActionElement.ExtraEditButton2.ImageAlign = ContentAlignment.MiddleCenter;
		
			// Every other field row found under Panel children takes the selector's input width
			// and left, its label width and its unit label position; the selector is excluded by
			// name because it was just sized above.
			this.SetupPanelControls(this, this.fieldDefintiionControlActionElement.ActiveInputControl.Width, this.fieldDefintiionControlActionElement.ActiveInputControl.Left, this.fieldDefintiionControlActionElement.FieldLabel.Width, this.fieldDefintiionControlActionElement.UnitLabel.Left);
			// Applies the same sizing directly to the pressure valve pressure row as well.
			this.SetupFieldDefinition(this.fieldDefinitionControlPressureValvePressure, this.fieldDefintiionControlActionElement.ActiveInputControl.Width, this.fieldDefintiionControlActionElement.ActiveInputControl.Left, this.fieldDefintiionControlActionElement.FieldLabel.Width, this.fieldDefintiionControlActionElement.UnitLabel.Left);

			// Cleared last, so an exception above leaves the flag set and the sizing runs again on
			// the next binding pass.
			this.CustomSizeControls = false;
		}

		private void RefreshControl(FieldDefinitionControl afieldDefinitionControl)
		{
			RefreshControl(afieldDefinitionControl, false);
		}

		/// <summary>
		/// Refreshes a row only while it is visible and tab-stopped, so only the rows
		/// ShowActionElementUI chose for the current element are reloaded.
		/// </summary>
		private void RefreshControl(FieldDefinitionControl afieldDefinitionControl, bool unitizedOnly)
		{
			try
			{
				if (afieldDefinitionControl.Visible && afieldDefinitionControl.TabStop)
				{
					// With unitizedOnly set, rows whose field definition is not an
					// IUnitizedFieldDefinition return without refreshing.
					if (unitizedOnly && !(afieldDefinitionControl.FieldDefinition is IUnitizedFieldDefinition))
					{
						return;
					}

					afieldDefinitionControl.RefreshControls();
				}
			}
			catch (Exception e)
			{
				// Failures are traced together with the field name and not rethrown, so one
				// failing row does not stop RefreshControls from reaching the rest.
				Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.TraceLibrary.CurrentTraceLevel, this, "RefreshControl(FieldDefinitionControl)", e.ToString() + "\n" + afieldDefinitionControl.FieldDefinition.Name);
			}
		}

		/// <summary>
		/// Notes controls have only the visibility test; there is no tab-stop or unitized filter
		/// here.
		/// </summary>
		private void RefreshControl(NotesFieldDefinitionControl anotesFieldDefinitionControl)
		{
			try
			{
				if (anotesFieldDefinitionControl.Visible)
				{
					anotesFieldDefinitionControl.RefreshControls();
				}
			}
			catch (Exception e)
			{
				Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.TraceLibrary.CurrentTraceLevel, this, "RefreshControl(NotesFieldDefinitionControl)", e.ToString() + "\n" + anotesFieldDefinitionControl.FieldDefinition.Name);
			}
		}

		private void CheckControls(Control acontrol)
		{
			foreach (Control ctl in acontrol.Controls)
			{
				if (ctl is ControlFilterToolbarControl)
				{
					continue;
				}

				if (ctl is FieldDefinitionControl)
				{
					if (ctl.Visible)
					{
					}
				}

				if (ctl is ControlFilterToolbarControl)
				{
					continue;
				}

				CheckControls(ctl);
			}
		}

		/// <summary>
		/// Recursively clears FieldDefinition on field and notes controls, skipping filter toolbar
		/// controls and everything under them.
		/// </summary>
		private void ResetFieldDefinitions(Control acontrol)
		{
			foreach (Control ctl in acontrol.Controls)
			{
				if (ctl is ControlFilterToolbarControl)
				{
					continue;
				}

				if (ctl is FieldDefinitionControl)
				{
					(ctl as FieldDefinitionControl).FieldDefinition = null;
				}
				else if (ctl is NotesFieldDefinitionControl)
				{
					(ctl as NotesFieldDefinitionControl).FieldDefinition = null;
				}

				ResetFieldDefinitions(ctl);
			}
		}
		
		/// <summary>
		/// Copies the input width, label width and input left. The unit label and the extra edit
		/// button both go 6 px right of the input, so left 120 and width 131 put both at 257.
		/// </summary>
		private void SetupFieldDefinition(FieldDefinitionControl fdc, int activeInputControlwidth, int activeInputControlLeft, int fieldLabelWidth, int unitLabelLeft)
		{
			fdc.ActiveInputControl.Width = activeInputControlwidth;
			fdc.FieldLabel.Width = fieldLabelWidth;
			fdc.ActiveInputControl.Left = activeInputControlLeft;
			fdc.UnitLabel.Left = fdc.ActiveInputControl.Left + fdc.ActiveInputControl.Width + 6;
			fdc.ExtraEditButton.Left = fdc.ActiveInputControl.Left + fdc.ActiveInputControl.Width + 6;
			// The unit label is brought forward because it shares its left position with the extra
			// edit button.
			fdc.UnitLabel.BringToFront();
		}

		/// <summary>
		/// Recurses only into Panel children, so a field row inside a container of another type is
		/// not reached.
		/// </summary>
		private void SetupPanelControls(Control parentCtrl, int activeInputControlwidth, int activeInputControlLeft, int fieldLabelWidth, int unitLabelLeft)
		{
			for (int i = 0; i < parentCtrl.Controls.Count; i++)
			{
				Control ctrl = parentCtrl.Controls[i];

                if (ctrl is Panel)
				{
					SetupPanelControls(ctrl, activeInputControlwidth, activeInputControlLeft, fieldLabelWidth, unitLabelLeft);
				}
                else if (ctrl is FieldDefinitionControl && ctrl.Name != this.fieldDefintiionControlActionElement.Name)
				{
					SetupFieldDefinition((ctrl as FieldDefinitionControl), activeInputControlwidth, activeInputControlLeft, fieldLabelWidth, unitLabelLeft);
				}
			}
		}

		/// <summary>
		/// Only ends the composite grid's current edit; callers commit the model themselves
		/// afterwards.
		/// </summary>
		public void LooseFocus()
		{
			this.collectionFieldDefinitionControlComposite.HandleLeave();
		}

		/// <summary>
		/// Passes the model's current Position to UpdateUI, then calls RefreshBoundControls, which
		/// also refreshes the composite grid when the action is composite.
		/// </summary>
		public override void RefreshUserControl()
		{
            this.UpdateUI(new PositionEventArgs(ControlActionEditorUserControlModel.ControlActionEditorModel.Position));
            this.RefreshBoundControls();
		}
	 
		/// <summary>
		/// Read by RefreshBoundControls on each refresh; set it to false to repaint the composite
		/// grid instead of rebinding it.
		/// </summary>
		public bool RefreshCollection
		{
			get { return m_boolRefreshCollection; }
			set { m_boolRefreshCollection = value; }
		}

		/// <summary>
		/// Set while SummaryRefreshed is being raised and while CollectionTableModel_ItemsChanged
		/// writes the grid back to the model.
		/// </summary>
		private bool m_boolIsRefreshing;

		/// <summary>
		/// Lets outside code tell whether a change is coming from this control's own summary event
		/// or grid write-back.
		/// </summary>
		public bool IsRefreshing
		{
			get { return m_boolIsRefreshing; }
		}

		#region Initialization

		/// <summary>
		/// Binds each row to its field definition by name. The simple rows are bound through
		/// BindingFieldDefinitionNamed, and the collection grid through FieldDefinitionNamed.
		/// </summary>
		protected override void InitializeBindings()
		{
			fieldDefintiionControlActionElement.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("SimpleActionType_Element");
			fieldDefinitionControlActionPipeAttribute.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("PipeAttribute");
			fieldDefinitionControlActionPipeStatus.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionPipeStatus");
			fieldDefinitionControlActionPipeOperator.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ControlActionOperatorField");
			// Every operator row, for pumps, pipes, GPV, FCV, TCV and pressure valves, binds to
			// the same ControlActionOperatorField.
			fieldDefinitionControlActionPumpOperator.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ControlActionOperatorField");
			fieldDefinitionControlActionPumpAttribute.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("PumpAttribute");
			fieldDefinitionControlActionPumpStatus.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionPumpStatus");
			fieldDefinitionControlActionPumpRelativeSpeedFactor.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionPumpSettingType_RelativeSpeedFactor");
			
			// Left unbound when the project lacks pump pressure settings; AdjustInputControls,
			// InitializeEvents and DisposeEvents test the same cached flag, so they never reach
			// these rows.
			if (this.SupportsPumpPressureSettingTargetPressure)
			{
				fieldDefinitionControlActionPumpTargetPressure.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionPumpPressureSettingType_TargetPressure");
				fieldDefinitionControlActionPumpTargetHead.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionPumpHeadSettingType_TargetHead");
			}
			 
			fieldDefinitionControlGPVAttribute.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("GPVAttribute");
			fieldDefinitionControlGPVOperator.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ControlActionOperatorField");
			fieldDefinitionControlGPVStatus.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("GPVStatus");
			fieldDefinitionControlFCVAttribute.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("FCVAttribute");
			fieldDefinitionControlFCVOperator.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ControlActionOperatorField");
			fieldDefinitionControlFCVStatus.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("FCVStatus");
			fieldDefinitionControlFCVDischarge.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionFCVSettingType_Discharge");
			fieldDefinitionControlTCVAttribute.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("TCVAttribute");
			fieldDefinitionControlTCVOperator.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ControlActionOperatorField");
			fieldDefinitionControlTCVStatus.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("TCVStatus");
			fieldDefinitionControlTCVHeadlessCoefficient.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionTCVSettingType_HeadlossCoefficient");
			fieldDefinitionControlPressureValveAttribute.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("PRVAttribute");
			fieldDefinitionControlPressureValveOperator.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ControlActionOperatorField");
			fieldDefinitionControlPressureValveStatus.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionPressureValveStatus");
			fieldDefinitionControlPressureValveHydraulicGrade.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionPressureValveSettingType_HydraulicGrade");
			fieldDefinitionControlPressureValvePressure.FieldDefinition = this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionPressureValveSettingType_Pressure");

			// Cast directly, so a field named ActionCollection of another type throws
			// InvalidCastException here.
			this.collectionFieldDefinitionControlComposite.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.FieldDefinitionNamed("ActionCollection");
			this.collectionFieldDefinitionControlComposite.ForceRefreshBindings();
			// Turns off grid-wide editing on the composite grid.
			this.collectionFieldDefinitionControlComposite.FlexGridControl.AllowGlobalEdit = false;

			// Sizing runs after binding; its flag limits it to one pass.
			this.CustomInitializeControls();

			this.CheckControls(this);
		}

		/// <summary>
		/// Hooks model, grid and field events. The ValueSet subscriptions below read each control's
		/// FieldDefinition, so InitializeBindings must already have run, or those lines throw.
		/// </summary>
		protected override void InitializeEvents()
		{
            // The model's ItemsChanged and FormatChanged are the only model events this control
            // reacts to; both are detached in DisposeEvents while the list view model is not
            // disposed.
            this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.ItemsChanged += new ItemsChangedEventHandler(this.ControlActionEditorModel_ItemsChanged);
            this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(this.ControlActionEditorModel_FormatChanged);

			// The grid's row-position changes and item changes come from different sources: the
			// table model raises PositionChanged, while the grid control itself raises
			// ItemsChanged.
			this.collectionFieldDefinitionControlComposite.CollectionTableModel.PositionChanged += new PositionChangeHandler(this.collectionFieldDefinitionControlComposite_PositionChanged);
			this.collectionFieldDefinitionControlComposite.ItemsChanged += new ItemsChangedEventHandler(this.CollectionTableModel_ItemsChanged);
            
			((FieldDefinitionBase)this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.FieldDefinitionNamed("ActionPumpSettingType_RelativeSpeedFactor")).ValueSet += new EventHandler(this.SimpleActionTypeElement_ValueSet);

			// Same cached support test as InitializeBindings, so ValueSet is only hooked on fields
			// that are bound.
			if (this.SupportsPumpPressureSettingTargetPressure)
			{
				((FieldDefinitionBase)this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.FieldDefinitionNamed("ActionPumpPressureSettingType_TargetPressure")).ValueSet += new EventHandler(this.SimpleActionTypeElement_ValueSet);
				((FieldDefinitionBase)this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.FieldDefinitionNamed("ActionPumpHeadSettingType_TargetHead")).ValueSet += new EventHandler(this.SimpleActionTypeElement_ValueSet);
			}

			// Element changes arrive from two places, the extra edit command and the combo commit,
			// and both rebuild the element rows.
			this.fieldDefintiionControlActionElement.ExtraEditCommandExecuted += new EventHandler(this.fieldDefintiionControlActionElement_ExtraEditCommandExecuted);
			this.fieldDefintiionControlActionElement.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefintiionControlActionElement_ComboSelectionCommitted);

			this.fieldDefinitionControlActionPipeAttribute.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlActionPipeAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlActionPipeStatus.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlActionPipeStatus_ComboSelectionCommitted);
			this.fieldDefinitionControlActionPumpAttribute.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlActionPumpAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlActionPumpStatus.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlActionPumpStatus_ComboSelectionCommitted);
			this.fieldDefinitionControlGPVAttribute.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlGPVAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlGPVStatus.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlGPVStatus_ComboSelectionCommitted);
			this.fieldDefinitionControlFCVAttribute.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlFCVAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlFCVStatus.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlFCVStatus_ComboSelectionCommitted);
			// Value fields hook the field definition's ValueSet, so they react when a value is
			// stored rather than when a combo closes.
			this.fieldDefinitionControlFCVDischarge.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlFCVDischarge_ValueSet);

			this.fieldDefinitionControlTCVAttribute.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlTCVAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlTCVStatus.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlTCVStatus_ComboSelectionCommitted);
			// The TCV headloss coefficient uses the lighter handler, which commits and notifies
			// without a row rebuild.
			this.fieldDefinitionControlTCVHeadlessCoefficient.FieldDefinition.ValueSet += new EventHandler(ControlActionTabPageUserControl_ValueSet);
			
			this.fieldDefinitionControlPressureValveAttribute.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlPressureValveAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlPressureValveStatus.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControlPressureValveStatus_ComboSelectionCommitted);
			// The hydraulic grade and pressure fields share one handler, which rebuilds only the
			// pressure valve rows.
			this.fieldDefinitionControlPressureValveHydraulicGrade.FieldDefinition.ValueSet += new EventHandler(this.fieldDefinitionControlPressureValveHydraulicGrade_ValueSet);
			this.fieldDefinitionControlPressureValvePressure.FieldDefinition.ValueSet += new EventHandler(this.fieldDefinitionControlPressureValveHydraulicGrade_ValueSet);
			
			// disable buttons.
			this.toolBarButtonActionCompositeDelete.Enabled = false;
			// Both toolbar buttons start disabled; ShowActionUI enables them when a composite
			// action is shown.
			this.toolBarButtonActionCompositeInsert.Enabled = false;
		}

		/// <summary>
		/// Detaches in the reverse pairing of InitializeEvents. The model events are skipped once
		/// the list view model is disposed.
		/// </summary>
		protected override void DisposeEvents()
		{
            if (!this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.IsDisposed)
            {
                this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.ItemsChanged -= new ItemsChangedEventHandler(this.ControlActionEditorModel_ItemsChanged);
                this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(this.ControlActionEditorModel_FormatChanged);
            }

			this.collectionFieldDefinitionControlComposite.CollectionTableModel.PositionChanged -= new PositionChangeHandler(this.collectionFieldDefinitionControlComposite_PositionChanged);
			this.collectionFieldDefinitionControlComposite.ItemsChanged -= new ItemsChangedEventHandler(this.CollectionTableModel_ItemsChanged);
			
			// The pump field lookups go through the model, so they are skipped once the user
			// control model is disposed.
			if (!this.ControlActionEditorUserControlModel.IsDisposed)
			{
				((FieldDefinitionBase)this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.FieldDefinitionNamed("ActionPumpSettingType_RelativeSpeedFactor")).ValueSet -= new EventHandler(this.SimpleActionTypeElement_ValueSet);

				if (this.SupportsPumpPressureSettingTargetPressure)
				{
					((FieldDefinitionBase)this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.FieldDefinitionNamed("ActionPumpPressureSettingType_TargetPressure")).ValueSet -= new EventHandler(this.SimpleActionTypeElement_ValueSet);
					((FieldDefinitionBase)this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.ControlActionEditorModel.FieldDefinitionNamed("ActionPumpHeadSettingType_TargetHead")).ValueSet -= new EventHandler(this.SimpleActionTypeElement_ValueSet);
				}
			}

			this.fieldDefintiionControlActionElement.ExtraEditCommandExecuted -= new EventHandler(this.fieldDefintiionControlActionElement_ExtraEditCommandExecuted);
			this.fieldDefintiionControlActionElement.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefintiionControlActionElement_ComboSelectionCommitted);

			this.fieldDefinitionControlActionPipeAttribute.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlActionPipeAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlActionPipeStatus.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlActionPipeStatus_ComboSelectionCommitted);
			this.fieldDefinitionControlActionPumpAttribute.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlActionPumpAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlActionPumpStatus.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlActionPumpStatus_ComboSelectionCommitted);
			this.fieldDefinitionControlGPVAttribute.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlGPVAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlGPVStatus.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlGPVStatus_ComboSelectionCommitted);
			this.fieldDefinitionControlFCVAttribute.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlFCVAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlFCVStatus.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlFCVStatus_ComboSelectionCommitted);
			// FieldDefinition can already be null here, for example after an earlier
			// ResetFieldDefinitions pass, so each ValueSet detach is guarded.
			if (this.fieldDefinitionControlFCVDischarge.FieldDefinition != null)
				this.fieldDefinitionControlFCVDischarge.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlFCVDischarge_ValueSet);

			this.fieldDefinitionControlTCVAttribute.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlTCVAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlTCVStatus.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlTCVStatus_ComboSelectionCommitted);
			if (this.fieldDefinitionControlTCVHeadlessCoefficient.FieldDefinition != null)
				this.fieldDefinitionControlTCVHeadlessCoefficient.FieldDefinition.ValueSet -= new EventHandler(ControlActionTabPageUserControl_ValueSet);

			this.fieldDefinitionControlPressureValveAttribute.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlPressureValveAttribute_ComboSelectionCommitted);
			this.fieldDefinitionControlPressureValveStatus.ComboSelectionCommitted -= new ComboSelectionCommittedHandler(this.fieldDefinitionControlPressureValveStatus_ComboSelectionCommitted);
			if (this.fieldDefinitionControlPressureValveHydraulicGrade.FieldDefinition != null)
				this.fieldDefinitionControlPressureValveHydraulicGrade.FieldDefinition.ValueSet -= new EventHandler(this.fieldDefinitionControlPressureValveHydraulicGrade_ValueSet);
			if (this.fieldDefinitionControlPressureValvePressure.FieldDefinition != null)
				this.fieldDefinitionControlPressureValvePressure.FieldDefinition.ValueSet -= new EventHandler(this.fieldDefinitionControlPressureValveHydraulicGrade_ValueSet);

			// Bindings are cleared only after every handler has been detached, because the detach
			// lines above reach each field through its control's FieldDefinition.
			this.collectionFieldDefinitionControlComposite.CollectionDomainFieldDefinition = null;
			this.ResetFieldDefinitions(this);
		}

		/// <summary>
		/// Only the two toolbar buttons get text, as tooltips from the text manager.
		/// </summary>
		protected override void InitializeText()
		{
			this.toolBarButtonActionCompositeInsert.ToolTipText = TextManager.Current["toolBarButtonNew"];
			this.toolBarButtonActionCompositeDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
		}

		/// <summary>
		/// The images are added in the order new, delete, refresh; Insert uses index 0 and Delete
		/// uses index 1.
		/// </summary>
		protected override void InitializeVisually()
		{
			ImageList images = new ImageList();

			images.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
			images.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
			images.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["refresh"]);

			this.toolBarActionComposite.ImageList = images;
			this.toolBarButtonActionCompositeInsert.ImageIndex = 0;
			this.toolBarButtonActionCompositeDelete.ImageIndex = 1;
		}

		/// <summary>
		/// Called on model format changes; it walks the whole control tree with unitizedOnly set.
		/// </summary>
		private void RefreshUnitizedFields()
		{
			this.RefreshControls(this, true);
		}

		/// <summary>
		/// Refreshes every qualifying row, then handles the composite grid, which is rebound or
		/// only repainted according to RefreshCollection.
		/// </summary>
		protected override void RefreshBoundControls()
		{
			this.RefreshControls(this, false);

			// The action type is read again here, so the grid is skipped while a simple action is
			// being edited.
			if (this.ControlActionEditorUserControlModel.ControlActionListViewControlModel.GetActionType() == ControlActionTypeEnum.CompositeActionType)
			{
				if (this.RefreshCollection)
				{
					this.collectionFieldDefinitionControlComposite.ForceRefreshBindings();
					this.collectionFieldDefinitionControlComposite.RefeshControls();
				}
				else
				{
					this.collectionFieldDefinitionControlComposite.FlexGridControl.FullRefresh();
				}
			}
		}

		/// <summary>
		/// Walks the tree depth first, descending into every child, panels included, and passes
		/// unitizedOnly down the recursion; filter toolbar controls and their children are skipped.
		/// </summary>
		void RefreshControls(Control acontrol, bool unitizedOnly)
		{
			foreach (Control ctl in acontrol.Controls)
			{
				if (ctl is ControlFilterToolbarControl)
				{
					continue;
				}

				if (ctl is FieldDefinitionControl)
				{
					RefreshControl((FieldDefinitionControl) ctl);
				}
				else if (ctl is NotesFieldDefinitionControl)
				{
					RefreshControl((NotesFieldDefinitionControl) ctl);
				}

				RefreshControls(ctl, unitizedOnly);
			}
		}

		#endregion

		#region Action Control Events and Methods

        /// <summary>
        /// Raised after edits and commits so the owner can update its summary of the action.
        /// </summary>
        public event EventHandler SummaryRefreshed;

		private void OnSummaryRefreshed()
		{
            OnSummaryRefreshed(true);
		}

        private void OnSummaryRefreshed(bool refresh)
        {
            // Set for the whole time the event is raised, so model ItemsChanged notifications
            // caused by subscribers are not turned back into refreshes here.
            m_boolIsRefreshing = true;

            try
            {
                if (SummaryRefreshed != null)
                {
                    SummaryRefreshed(this, EventArgs.Empty);
                }
            }
            finally
            {
                m_boolIsRefreshing = false;
            }
        }

        /// <summary>
        /// Carries the model's item changes outward, apart from added items and changes raised
        /// while this control is refreshing.
        /// </summary>
        public event ItemsChangedEventHandler ItemsChanged;

        private void OnItemsChanged(ItemsChangedEventArgs e)
        {
            if (ItemsChanged != null)
            {
                ItemsChanged(this, e);
            }
        }

		#endregion

		#region Private Helpers

		/// <summary>
		/// Computed from the active project's domain data set on first read and cached for the
		/// control's lifetime, so bindings, events, layout and disposal all see the same answer.
		/// </summary>
		private bool SupportsPumpPressureSettingTargetPressure
		{
			get
			{
				if (!m_supportsPumpPressureSettingTargetPressure.HasValue)
				{
					m_supportsPumpPressureSettingTargetPressure = LogicalControlLibrary.SupportsPumpPressureSettingTargetPressure(ControlActionEditorUserControlModel.ControlActionEditorModel.ActiveProject().DomainDataSet);
				}

				return m_supportsPumpPressureSettingTargetPressure.Value;
			}
		}

		/// <summary>
		/// Null until SupportsPumpPressureSettingTargetPressure is first read.
		/// </summary>
		private bool? m_supportsPumpPressureSettingTargetPressure;

		#endregion
		#endregion

        #region Component Designer generated code

        /// <summary>
        /// Container for designer components; the tooltip is created with it, so disposing the
        /// container disposes the tooltip.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the element selector and every element row, with rows for different element types
        /// overlapping at the same positions.
        /// </summary>
        private System.Windows.Forms.Panel panelSimpleAction;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPressureValvePressure;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFCVOperator;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActionPipeOperator;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActionPipeAttribute;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActionPumpAttribute;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActionPumpOperator;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPressureValveHydraulicGrade;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPressureValveStatus;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTCVHeadlessCoefficient;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTCVStatus;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlGPVStatus;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFCVDischarge;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFCVStatus;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActionPipeStatus;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActionPumpStatus;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActionPumpRelativeSpeedFactor;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActionPumpTargetPressure;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActionPumpTargetHead;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPressureValveOperator;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTCVOperator;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlGPVOperator;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPressureValveAttribute;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTCVAttribute;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlGPVAttribute;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFCVAttribute;
        /// <summary>
        /// The element selector; it is always tab-stopped with TabIndex 0 and is excluded by name
        /// from the shared sizing in SetupPanelControls.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefintiionControlActionElement;
        /// <summary>
        /// Holds the composite grid under its toolbar; it fills the same area as panelSimpleAction.
        /// </summary>
        private System.Windows.Forms.Panel panelActionComposite;
        private System.Windows.Forms.ToolBar toolBarActionComposite;
        private System.Windows.Forms.ToolBarButton toolBarButtonActionCompositeInsert;
        private System.Windows.Forms.ToolBarButton toolBarButtonActionCompositeDelete;
        /// <summary>
        /// Grid of the composite action's collection, bound to ActionCollection in
        /// InitializeBindings and cleared in DisposeEvents.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlComposite;
        /// <summary>
        /// Balloon tooltip carrying the row labels that AdjustInputControls hides.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTipAction;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit dispose, not from a finalizer
            // path.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // The base class disposal always runs, whether or not disposing is true.
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelSimpleAction = new System.Windows.Forms.Panel();
			this.fieldDefinitionControlPressureValvePressure = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlFCVOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActionPipeOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActionPipeAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActionPumpAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActionPumpOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPressureValveHydraulicGrade = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPressureValveStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlTCVHeadlessCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlTCVStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlGPVStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlFCVDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlFCVStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActionPipeStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActionPumpStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActionPumpTargetPressure = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlActionPumpTargetHead = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPressureValveOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlTCVOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlGPVOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPressureValveAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlTCVAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlGPVAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlFCVAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefintiionControlActionElement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panelActionComposite = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlComposite = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.toolBarActionComposite = new System.Windows.Forms.ToolBar();
			this.toolBarButtonActionCompositeInsert = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonActionCompositeDelete = new System.Windows.Forms.ToolBarButton();
			this.toolTipAction = new System.Windows.Forms.ToolTip(this.components);
			this.panelSimpleAction.SuspendLayout();
			this.panelActionComposite.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSimpleAction
			// 
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlPressureValvePressure);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlFCVOperator);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlActionPipeOperator);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlActionPipeAttribute);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlActionPumpAttribute);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlActionPumpOperator);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlPressureValveHydraulicGrade);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlPressureValveStatus);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlTCVHeadlessCoefficient);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlTCVStatus);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlGPVStatus);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlFCVDischarge);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlFCVStatus);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlActionPipeStatus);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlActionPumpStatus);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlActionPumpRelativeSpeedFactor);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlActionPumpTargetPressure);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlActionPumpTargetHead);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlPressureValveOperator);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlTCVOperator);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlGPVOperator);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlPressureValveAttribute);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlTCVAttribute);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlGPVAttribute);
			this.panelSimpleAction.Controls.Add(this.fieldDefinitionControlFCVAttribute);
			this.panelSimpleAction.Controls.Add(this.fieldDefintiionControlActionElement);
			this.panelSimpleAction.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSimpleAction.Location = new System.Drawing.Point(0, 0);
			this.panelSimpleAction.Name = "panelSimpleAction";
			helpProviderSyrofenForm.SetShowHelp(this.panelSimpleAction, false);
			this.panelSimpleAction.Size = new System.Drawing.Size(355, 200);
			this.panelSimpleAction.TabIndex = 1;
			// 
			// fieldDefinitionControlPressureValvePressure
			// 
			this.fieldDefinitionControlPressureValvePressure.FieldDefinition = null;
			this.fieldDefinitionControlPressureValvePressure.FieldDefinitionName = null;
			this.fieldDefinitionControlPressureValvePressure.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPressureValvePressure.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlPressureValvePressure.Name = "fieldDefinitionControlPressureValvePressure";
			this.fieldDefinitionControlPressureValvePressure.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPressureValvePressure, false);
			this.fieldDefinitionControlPressureValvePressure.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlPressureValvePressure.StandardCheckBox = false;
			this.fieldDefinitionControlPressureValvePressure.SupportsTooltips = false;
			this.fieldDefinitionControlPressureValvePressure.TabIndex = 26;
			this.fieldDefinitionControlPressureValvePressure.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPressureValvePressure.Visible = false;
			// 
			// fieldDefinitionControlFCVOperator
			// 
			this.fieldDefinitionControlFCVOperator.FieldDefinition = null;
			this.fieldDefinitionControlFCVOperator.FieldDefinitionName = null;
			this.fieldDefinitionControlFCVOperator.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFCVOperator.Location = new System.Drawing.Point(6, 54);
			this.fieldDefinitionControlFCVOperator.Name = "fieldDefinitionControlFCVOperator";
			this.fieldDefinitionControlFCVOperator.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFCVOperator, false);
			this.fieldDefinitionControlFCVOperator.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlFCVOperator.StandardCheckBox = false;
			this.fieldDefinitionControlFCVOperator.SupportsTooltips = false;
			this.fieldDefinitionControlFCVOperator.TabIndex = 2;
			this.fieldDefinitionControlFCVOperator.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFCVOperator.Visible = false;
			// 
			// fieldDefinitionControlActionPipeOperator
			// 
			this.fieldDefinitionControlActionPipeOperator.FieldDefinition = null;
			this.fieldDefinitionControlActionPipeOperator.FieldDefinitionName = null;
			this.fieldDefinitionControlActionPipeOperator.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlActionPipeOperator.Location = new System.Drawing.Point(6, 54);
			this.fieldDefinitionControlActionPipeOperator.Name = "fieldDefinitionControlActionPipeOperator";
			this.fieldDefinitionControlActionPipeOperator.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActionPipeOperator, false);
			this.fieldDefinitionControlActionPipeOperator.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlActionPipeOperator.StandardCheckBox = false;
			this.fieldDefinitionControlActionPipeOperator.SupportsTooltips = false;
			this.fieldDefinitionControlActionPipeOperator.TabIndex = 2;
			this.fieldDefinitionControlActionPipeOperator.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActionPipeOperator.Visible = false;
			// 
			// fieldDefinitionControlActionPipeAttribute
			// 
			this.fieldDefinitionControlActionPipeAttribute.FieldDefinition = null;
			this.fieldDefinitionControlActionPipeAttribute.FieldDefinitionName = null;
			this.fieldDefinitionControlActionPipeAttribute.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlActionPipeAttribute.Location = new System.Drawing.Point(6, 30);
			this.fieldDefinitionControlActionPipeAttribute.Name = "fieldDefinitionControlActionPipeAttribute";
			this.fieldDefinitionControlActionPipeAttribute.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActionPipeAttribute, false);
			this.fieldDefinitionControlActionPipeAttribute.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlActionPipeAttribute.StandardCheckBox = false;
			this.fieldDefinitionControlActionPipeAttribute.SupportsTooltips = false;
			this.fieldDefinitionControlActionPipeAttribute.TabIndex = 1;
			this.fieldDefinitionControlActionPipeAttribute.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActionPipeAttribute.Visible = false;
			// 
			// fieldDefinitionControlActionPumpAttribute
			// 
			this.fieldDefinitionControlActionPumpAttribute.FieldDefinition = null;
			this.fieldDefinitionControlActionPumpAttribute.FieldDefinitionName = null;
			this.fieldDefinitionControlActionPumpAttribute.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlActionPumpAttribute.Location = new System.Drawing.Point(6, 30);
			this.fieldDefinitionControlActionPumpAttribute.Name = "fieldDefinitionControlActionPumpAttribute";
			this.fieldDefinitionControlActionPumpAttribute.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActionPumpAttribute, false);
			this.fieldDefinitionControlActionPumpAttribute.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlActionPumpAttribute.StandardCheckBox = false;
			this.fieldDefinitionControlActionPumpAttribute.SupportsTooltips = false;
			this.fieldDefinitionControlActionPumpAttribute.TabIndex = 1;
			this.fieldDefinitionControlActionPumpAttribute.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActionPumpAttribute.Visible = false;
			// 
			// fieldDefinitionControlActionPumpOperator
			// 
			this.fieldDefinitionControlActionPumpOperator.FieldDefinition = null;
			this.fieldDefinitionControlActionPumpOperator.FieldDefinitionName = null;
			this.fieldDefinitionControlActionPumpOperator.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlActionPumpOperator.Location = new System.Drawing.Point(6, 54);
			this.fieldDefinitionControlActionPumpOperator.Name = "fieldDefinitionControlActionPumpOperator";
			this.fieldDefinitionControlActionPumpOperator.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActionPumpOperator, false);
			this.fieldDefinitionControlActionPumpOperator.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlActionPumpOperator.StandardCheckBox = false;
			this.fieldDefinitionControlActionPumpOperator.SupportsTooltips = false;
			this.fieldDefinitionControlActionPumpOperator.TabIndex = 2;
			this.fieldDefinitionControlActionPumpOperator.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActionPumpOperator.Visible = false;
			// 
			// fieldDefinitionControlPressureValveHydraulicGrade
			// 
			this.fieldDefinitionControlPressureValveHydraulicGrade.FieldDefinition = null;
			this.fieldDefinitionControlPressureValveHydraulicGrade.FieldDefinitionName = null;
			this.fieldDefinitionControlPressureValveHydraulicGrade.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPressureValveHydraulicGrade.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlPressureValveHydraulicGrade.Name = "fieldDefinitionControlPressureValveHydraulicGrade";
			this.fieldDefinitionControlPressureValveHydraulicGrade.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPressureValveHydraulicGrade, false);
			this.fieldDefinitionControlPressureValveHydraulicGrade.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlPressureValveHydraulicGrade.StandardCheckBox = false;
			this.fieldDefinitionControlPressureValveHydraulicGrade.SupportsTooltips = false;
			this.fieldDefinitionControlPressureValveHydraulicGrade.TabIndex = 3;
			this.fieldDefinitionControlPressureValveHydraulicGrade.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPressureValveHydraulicGrade.Visible = false;
			// 
			// fieldDefinitionControlPressureValveStatus
			// 
			this.fieldDefinitionControlPressureValveStatus.FieldDefinition = null;
			this.fieldDefinitionControlPressureValveStatus.FieldDefinitionName = null;
			this.fieldDefinitionControlPressureValveStatus.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPressureValveStatus.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlPressureValveStatus.Name = "fieldDefinitionControlPressureValveStatus";
			this.fieldDefinitionControlPressureValveStatus.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPressureValveStatus, false);
			this.fieldDefinitionControlPressureValveStatus.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlPressureValveStatus.StandardCheckBox = false;
			this.fieldDefinitionControlPressureValveStatus.SupportsTooltips = false;
			this.fieldDefinitionControlPressureValveStatus.TabIndex = 25;
			this.fieldDefinitionControlPressureValveStatus.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPressureValveStatus.Visible = false;
			// 
			// fieldDefinitionControlTCVHeadlessCoefficient
			// 
			this.fieldDefinitionControlTCVHeadlessCoefficient.FieldDefinition = null;
			this.fieldDefinitionControlTCVHeadlessCoefficient.FieldDefinitionName = null;
			this.fieldDefinitionControlTCVHeadlessCoefficient.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlTCVHeadlessCoefficient.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlTCVHeadlessCoefficient.Name = "fieldDefinitionControlTCVHeadlessCoefficient";
			this.fieldDefinitionControlTCVHeadlessCoefficient.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTCVHeadlessCoefficient, false);
			this.fieldDefinitionControlTCVHeadlessCoefficient.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlTCVHeadlessCoefficient.StandardCheckBox = false;
			this.fieldDefinitionControlTCVHeadlessCoefficient.SupportsTooltips = false;
			this.fieldDefinitionControlTCVHeadlessCoefficient.TabIndex = 22;
			this.fieldDefinitionControlTCVHeadlessCoefficient.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlTCVHeadlessCoefficient.Visible = false;
			// 
			// fieldDefinitionControlTCVStatus
			// 
			this.fieldDefinitionControlTCVStatus.FieldDefinition = null;
			this.fieldDefinitionControlTCVStatus.FieldDefinitionName = null;
			this.fieldDefinitionControlTCVStatus.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlTCVStatus.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlTCVStatus.Name = "fieldDefinitionControlTCVStatus";
			this.fieldDefinitionControlTCVStatus.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTCVStatus, false);
			this.fieldDefinitionControlTCVStatus.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlTCVStatus.StandardCheckBox = false;
			this.fieldDefinitionControlTCVStatus.SupportsTooltips = false;
			this.fieldDefinitionControlTCVStatus.TabIndex = 21;
			this.fieldDefinitionControlTCVStatus.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlTCVStatus.Visible = false;
			// 
			// fieldDefinitionControlGPVStatus
			// 
			this.fieldDefinitionControlGPVStatus.FieldDefinition = null;
			this.fieldDefinitionControlGPVStatus.FieldDefinitionName = null;
			this.fieldDefinitionControlGPVStatus.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlGPVStatus.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlGPVStatus.Name = "fieldDefinitionControlGPVStatus";
			this.fieldDefinitionControlGPVStatus.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGPVStatus, false);
			this.fieldDefinitionControlGPVStatus.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlGPVStatus.StandardCheckBox = false;
			this.fieldDefinitionControlGPVStatus.SupportsTooltips = false;
			this.fieldDefinitionControlGPVStatus.TabIndex = 18;
			this.fieldDefinitionControlGPVStatus.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlGPVStatus.Visible = false;
			// 
			// fieldDefinitionControlFCVDischarge
			// 
			this.fieldDefinitionControlFCVDischarge.FieldDefinition = null;
			this.fieldDefinitionControlFCVDischarge.FieldDefinitionName = null;
			this.fieldDefinitionControlFCVDischarge.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFCVDischarge.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlFCVDischarge.Name = "fieldDefinitionControlFCVDischarge";
			this.fieldDefinitionControlFCVDischarge.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFCVDischarge, false);
			this.fieldDefinitionControlFCVDischarge.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlFCVDischarge.StandardCheckBox = false;
			this.fieldDefinitionControlFCVDischarge.SupportsTooltips = false;
			this.fieldDefinitionControlFCVDischarge.TabIndex = 15;
			this.fieldDefinitionControlFCVDischarge.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFCVDischarge.Visible = false;
			// 
			// fieldDefinitionControlFCVStatus
			// 
			this.fieldDefinitionControlFCVStatus.FieldDefinition = null;
			this.fieldDefinitionControlFCVStatus.FieldDefinitionName = null;
			this.fieldDefinitionControlFCVStatus.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFCVStatus.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlFCVStatus.Name = "fieldDefinitionControlFCVStatus";
			this.fieldDefinitionControlFCVStatus.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFCVStatus, false);
			this.fieldDefinitionControlFCVStatus.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlFCVStatus.StandardCheckBox = false;
			this.fieldDefinitionControlFCVStatus.SupportsTooltips = false;
			this.fieldDefinitionControlFCVStatus.TabIndex = 14;
			this.fieldDefinitionControlFCVStatus.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFCVStatus.Visible = false;
			// 
			// fieldDefinitionControlActionPipeStatus
			// 
			this.fieldDefinitionControlActionPipeStatus.FieldDefinition = null;
			this.fieldDefinitionControlActionPipeStatus.FieldDefinitionName = null;
			this.fieldDefinitionControlActionPipeStatus.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlActionPipeStatus.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlActionPipeStatus.Name = "fieldDefinitionControlActionPipeStatus";
			this.fieldDefinitionControlActionPipeStatus.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActionPipeStatus, false);
			this.fieldDefinitionControlActionPipeStatus.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlActionPipeStatus.StandardCheckBox = false;
			this.fieldDefinitionControlActionPipeStatus.SupportsTooltips = false;
			this.fieldDefinitionControlActionPipeStatus.TabIndex = 3;
			this.fieldDefinitionControlActionPipeStatus.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActionPipeStatus.Visible = false;
			// 
			// fieldDefinitionControlActionPumpStatus
			// 
			this.fieldDefinitionControlActionPumpStatus.FieldDefinition = null;
			this.fieldDefinitionControlActionPumpStatus.FieldDefinitionName = null;
			this.fieldDefinitionControlActionPumpStatus.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlActionPumpStatus.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlActionPumpStatus.Name = "fieldDefinitionControlActionPumpStatus";
			this.fieldDefinitionControlActionPumpStatus.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActionPumpStatus, false);
			this.fieldDefinitionControlActionPumpStatus.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlActionPumpStatus.StandardCheckBox = false;
			this.fieldDefinitionControlActionPumpStatus.SupportsTooltips = false;
			this.fieldDefinitionControlActionPumpStatus.TabIndex = 11;
			this.fieldDefinitionControlActionPumpStatus.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActionPumpStatus.Visible = false;
			// 
			// fieldDefinitionControlActionPumpRelativeSpeedFactor
			// 
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.FieldDefinition = null;
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.FieldDefinitionName = null;
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.Name = "fieldDefinitionControlActionPumpRelativeSpeedFactor";
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActionPumpRelativeSpeedFactor, false);
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.StandardCheckBox = false;
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.SupportsTooltips = false;
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.TabIndex = 4;
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActionPumpRelativeSpeedFactor.Visible = false;
			// 
			// fieldDefinitionControlActionPumpTargetPressure
			// 
			this.fieldDefinitionControlActionPumpTargetPressure.FieldDefinition = null;
			this.fieldDefinitionControlActionPumpTargetPressure.FieldDefinitionName = null;
			this.fieldDefinitionControlActionPumpTargetPressure.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlActionPumpTargetPressure.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlActionPumpTargetPressure.Name = "fieldDefinitionControlActionPumpTargetPressure";
			this.fieldDefinitionControlActionPumpTargetPressure.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActionPumpTargetPressure, false);
			this.fieldDefinitionControlActionPumpTargetPressure.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlActionPumpTargetPressure.StandardCheckBox = false;
			this.fieldDefinitionControlActionPumpTargetPressure.SupportsTooltips = false;
			this.fieldDefinitionControlActionPumpTargetPressure.TabIndex = 4;
			this.fieldDefinitionControlActionPumpTargetPressure.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActionPumpTargetPressure.Visible = false;
			// 
			// fieldDefinitionControlActionPumpTargetHead
			// 
			this.fieldDefinitionControlActionPumpTargetHead.FieldDefinition = null;
			this.fieldDefinitionControlActionPumpTargetHead.FieldDefinitionName = null;
			this.fieldDefinitionControlActionPumpTargetHead.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlActionPumpTargetHead.Location = new System.Drawing.Point(6, 78);
			this.fieldDefinitionControlActionPumpTargetHead.Name = "fieldDefinitionControlActionPumpTargetHead";
			this.fieldDefinitionControlActionPumpTargetHead.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActionPumpTargetHead, false);
			this.fieldDefinitionControlActionPumpTargetHead.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlActionPumpTargetHead.StandardCheckBox = false;
			this.fieldDefinitionControlActionPumpTargetHead.SupportsTooltips = false;
			this.fieldDefinitionControlActionPumpTargetHead.TabIndex = 4;
			this.fieldDefinitionControlActionPumpTargetHead.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlActionPumpTargetHead.Visible = false;
			// 
			// fieldDefinitionControlPressureValveOperator
			// 
			this.fieldDefinitionControlPressureValveOperator.FieldDefinition = null;
			this.fieldDefinitionControlPressureValveOperator.FieldDefinitionName = null;
			this.fieldDefinitionControlPressureValveOperator.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPressureValveOperator.Location = new System.Drawing.Point(6, 54);
			this.fieldDefinitionControlPressureValveOperator.Name = "fieldDefinitionControlPressureValveOperator";
			this.fieldDefinitionControlPressureValveOperator.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPressureValveOperator, false);
			this.fieldDefinitionControlPressureValveOperator.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlPressureValveOperator.StandardCheckBox = false;
			this.fieldDefinitionControlPressureValveOperator.SupportsTooltips = false;
			this.fieldDefinitionControlPressureValveOperator.TabIndex = 2;
			this.fieldDefinitionControlPressureValveOperator.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPressureValveOperator.Visible = false;
			// 
			// fieldDefinitionControlTCVOperator
			// 
			this.fieldDefinitionControlTCVOperator.FieldDefinition = null;
			this.fieldDefinitionControlTCVOperator.FieldDefinitionName = null;
			this.fieldDefinitionControlTCVOperator.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlTCVOperator.Location = new System.Drawing.Point(6, 54);
			this.fieldDefinitionControlTCVOperator.Name = "fieldDefinitionControlTCVOperator";
			this.fieldDefinitionControlTCVOperator.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTCVOperator, false);
			this.fieldDefinitionControlTCVOperator.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlTCVOperator.StandardCheckBox = false;
			this.fieldDefinitionControlTCVOperator.SupportsTooltips = false;
			this.fieldDefinitionControlTCVOperator.TabIndex = 2;
			this.fieldDefinitionControlTCVOperator.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlTCVOperator.Visible = false;
			// 
			// fieldDefinitionControlGPVOperator
			// 
			this.fieldDefinitionControlGPVOperator.FieldDefinition = null;
			this.fieldDefinitionControlGPVOperator.FieldDefinitionName = null;
			this.fieldDefinitionControlGPVOperator.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlGPVOperator.Location = new System.Drawing.Point(6, 54);
			this.fieldDefinitionControlGPVOperator.Name = "fieldDefinitionControlGPVOperator";
			this.fieldDefinitionControlGPVOperator.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGPVOperator, false);
			this.fieldDefinitionControlGPVOperator.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlGPVOperator.StandardCheckBox = false;
			this.fieldDefinitionControlGPVOperator.SupportsTooltips = false;
			this.fieldDefinitionControlGPVOperator.TabIndex = 2;
			this.fieldDefinitionControlGPVOperator.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlGPVOperator.Visible = false;
			// 
			// fieldDefinitionControlPressureValveAttribute
			// 
			this.fieldDefinitionControlPressureValveAttribute.FieldDefinition = null;
			this.fieldDefinitionControlPressureValveAttribute.FieldDefinitionName = null;
			this.fieldDefinitionControlPressureValveAttribute.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPressureValveAttribute.Location = new System.Drawing.Point(6, 30);
			this.fieldDefinitionControlPressureValveAttribute.Name = "fieldDefinitionControlPressureValveAttribute";
			this.fieldDefinitionControlPressureValveAttribute.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPressureValveAttribute, false);
			this.fieldDefinitionControlPressureValveAttribute.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlPressureValveAttribute.StandardCheckBox = false;
			this.fieldDefinitionControlPressureValveAttribute.SupportsTooltips = false;
			this.fieldDefinitionControlPressureValveAttribute.TabIndex = 1;
			this.fieldDefinitionControlPressureValveAttribute.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPressureValveAttribute.Visible = false;
			// 
			// fieldDefinitionControlTCVAttribute
			// 
			this.fieldDefinitionControlTCVAttribute.FieldDefinition = null;
			this.fieldDefinitionControlTCVAttribute.FieldDefinitionName = null;
			this.fieldDefinitionControlTCVAttribute.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlTCVAttribute.Location = new System.Drawing.Point(6, 30);
			this.fieldDefinitionControlTCVAttribute.Name = "fieldDefinitionControlTCVAttribute";
			this.fieldDefinitionControlTCVAttribute.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTCVAttribute, false);
			this.fieldDefinitionControlTCVAttribute.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlTCVAttribute.StandardCheckBox = false;
			this.fieldDefinitionControlTCVAttribute.SupportsTooltips = false;
			this.fieldDefinitionControlTCVAttribute.TabIndex = 1;
			this.fieldDefinitionControlTCVAttribute.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlTCVAttribute.Visible = false;
			// 
			// fieldDefinitionControlGPVAttribute
			// 
			this.fieldDefinitionControlGPVAttribute.FieldDefinition = null;
			this.fieldDefinitionControlGPVAttribute.FieldDefinitionName = null;
			this.fieldDefinitionControlGPVAttribute.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlGPVAttribute.Location = new System.Drawing.Point(6, 30);
			this.fieldDefinitionControlGPVAttribute.Name = "fieldDefinitionControlGPVAttribute";
			this.fieldDefinitionControlGPVAttribute.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGPVAttribute, false);
			this.fieldDefinitionControlGPVAttribute.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlGPVAttribute.StandardCheckBox = false;
			this.fieldDefinitionControlGPVAttribute.SupportsTooltips = false;
			this.fieldDefinitionControlGPVAttribute.TabIndex = 1;
			this.fieldDefinitionControlGPVAttribute.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlGPVAttribute.Visible = false;
			// 
			// fieldDefinitionControlFCVAttribute
			// 
			this.fieldDefinitionControlFCVAttribute.FieldDefinition = null;
			this.fieldDefinitionControlFCVAttribute.FieldDefinitionName = null;
			this.fieldDefinitionControlFCVAttribute.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFCVAttribute.Location = new System.Drawing.Point(6, 30);
			this.fieldDefinitionControlFCVAttribute.Name = "fieldDefinitionControlFCVAttribute";
			this.fieldDefinitionControlFCVAttribute.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFCVAttribute, false);
			this.fieldDefinitionControlFCVAttribute.Size = new System.Drawing.Size(348, 22);
			this.fieldDefinitionControlFCVAttribute.StandardCheckBox = false;
			this.fieldDefinitionControlFCVAttribute.SupportsTooltips = false;
			this.fieldDefinitionControlFCVAttribute.TabIndex = 1;
			this.fieldDefinitionControlFCVAttribute.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFCVAttribute.Visible = false;
			// 
			// fieldDefintiionControlActionElement
			// 
			this.fieldDefintiionControlActionElement.FieldDefinition = null;
			this.fieldDefintiionControlActionElement.FieldDefinitionName = null;
			this.fieldDefintiionControlActionElement.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefintiionControlActionElement.Location = new System.Drawing.Point(6, 6);
			this.fieldDefintiionControlActionElement.Name = "fieldDefintiionControlActionElement";
			this.fieldDefintiionControlActionElement.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fieldDefintiionControlActionElement, false);
			this.fieldDefintiionControlActionElement.Size = new System.Drawing.Size(348, 22);
			this.fieldDefintiionControlActionElement.StandardCheckBox = false;
			this.fieldDefintiionControlActionElement.SupportsTooltips = false;
			this.fieldDefintiionControlActionElement.TabIndex = 0;
			this.fieldDefintiionControlActionElement.TooltipAutoPopDelay = 0;
			// 
			// panelActionComposite
			// 
			this.panelActionComposite.Controls.Add(this.collectionFieldDefinitionControlComposite);
			this.panelActionComposite.Controls.Add(this.toolBarActionComposite);
			this.panelActionComposite.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelActionComposite.Location = new System.Drawing.Point(0, 0);
			this.panelActionComposite.Name = "panelActionComposite";
			helpProviderSyrofenForm.SetShowHelp(this.panelActionComposite, false);
			this.panelActionComposite.Size = new System.Drawing.Size(355, 200);
			this.panelActionComposite.TabIndex = 14;
			// 
			// collectionFieldDefinitionControlComposite
			// 
			this.collectionFieldDefinitionControlComposite.CollectionDomainFieldDefinition = null;
			this.collectionFieldDefinitionControlComposite.Dock = System.Windows.Forms.DockStyle.Fill;
			this.collectionFieldDefinitionControlComposite.Location = new System.Drawing.Point(0, 26);
			this.collectionFieldDefinitionControlComposite.Name = "collectionFieldDefinitionControlComposite";
			this.collectionFieldDefinitionControlComposite.NoCollectionDisplayText = "<No Collection>";
			helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlComposite, false);
			this.collectionFieldDefinitionControlComposite.Size = new System.Drawing.Size(355, 174);
			this.collectionFieldDefinitionControlComposite.TabIndex = 5;
			// 
			// toolBarActionComposite
			// 
			this.toolBarActionComposite.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarActionComposite.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonActionCompositeInsert,
            this.toolBarButtonActionCompositeDelete});
			this.toolBarActionComposite.ButtonSize = new System.Drawing.Size(23, 22);
			this.toolBarActionComposite.Divider = false;
			this.toolBarActionComposite.DropDownArrows = true;
			this.toolBarActionComposite.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.toolBarActionComposite.Location = new System.Drawing.Point(0, 0);
			this.toolBarActionComposite.Name = "toolBarActionComposite";
			helpProviderSyrofenForm.SetShowHelp(this.toolBarActionComposite, false);
			this.toolBarActionComposite.ShowToolTips = true;
			this.toolBarActionComposite.Size = new System.Drawing.Size(355, 26);
			this.toolBarActionComposite.TabIndex = 0;
			this.toolBarActionComposite.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarActionComposite_ButtonClick);
			// 
			// toolBarButtonActionCompositeInsert
			// 
			this.toolBarButtonActionCompositeInsert.Name = "toolBarButtonActionCompositeInsert";
			this.toolBarButtonActionCompositeInsert.Tag = "New";
			// 
			// toolBarButtonActionCompositeDelete
			// 
			this.toolBarButtonActionCompositeDelete.Name = "toolBarButtonActionCompositeDelete";
			this.toolBarButtonActionCompositeDelete.Tag = "Delete";
			// 
			// toolTipAction
			// 
			this.toolTipAction.AutoPopDelay = 8000;
			this.toolTipAction.InitialDelay = 100;
			this.toolTipAction.IsBalloon = true;
			this.toolTipAction.ReshowDelay = 100;
			this.toolTipAction.ShowAlways = true;
			this.toolTipAction.StripAmpersands = true;
			this.toolTipAction.UseAnimation = false;
			this.toolTipAction.UseFading = false;
			// 
			// ControlActionEditorUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelSimpleAction);
			this.Controls.Add(this.panelActionComposite);
			this.Name = "ControlActionEditorUserControl";
			this.Size = new System.Drawing.Size(355, 200);
			this.panelSimpleAction.ResumeLayout(false);
			this.panelActionComposite.ResumeLayout(false);
			this.panelActionComposite.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

	 #endregion
	 }
}
