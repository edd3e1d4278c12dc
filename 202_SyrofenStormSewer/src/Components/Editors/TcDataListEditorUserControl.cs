/*
 * Edits a list of Tc entries: a list view shows the entries, and a panel of field controls shows
 * only the inputs that the selected entry's method uses. InitializeBindings connects the list view
 * to the model's list and each field control to a binding field definition looked up by name.
 * UpdateUI hides every field control and then shows the set that matches the method value at a
 * list position, while RefreshBoundControls reloads the controls' values. Selection changes run
 * through both methods, new-item commands through UpdateUI, and list resets, format changes and
 * flow-type commits through RefreshBoundControls. InitializeEvents creates a Graphics whose
 * MeasureString the model uses until DisposeEvents clears that delegate and disposes the Graphics.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Application.Editors;
using Syrofen.StormSewer.Support.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Components.Editors
{
	// The Tc methods as the storm-sewer domain (139) numbers them; the data's TcMethodType holds these.
	using TcMethodTypeEnum = Syrofen.Domain.StormSewer.TcMethodTypeEnum;
	/// <summary>
	/// UI Control for Tc Data in the Storm Sewer DataList
	/// </summary>
	public class TcDataListEditorUserControl : SyrofenUserControl
	{
		/// <summary>
		/// Only builds the designer controls; binding, images, text and events are set up later by
		/// the base class's Initialize overrides.
		/// </summary>
		public TcDataListEditorUserControl()
		{
			InitializeComponent();
		}

		#region Properties

        /// <summary>
        /// The "as" cast gives null if the base model is some other type, and every member that
        /// reads the model would then throw on first use.
        /// </summary>
        private TcDataListEditorUserControlModel TcDataListEditorUserControlModel
        {
			get { return UserControlModel as TcDataListEditorUserControlModel;}
        }

		/// <summary>
		/// Backing for the Graphics that InitializeEvents creates and DisposeEvents disposes; it is
		/// null before the first call and after the second.
		/// </summary>
		private System.Drawing.Graphics Graphics
		{
			get { return m_graphics; }
			set { m_graphics = value; }
		}

	    /// <summary>
	    /// The getter reads only the button's visibility, while the setter also hides the separator
	    /// before it so the toolbar keeps no stray separator when reporting is off.
	    /// </summary>
	    public bool SupportsReporting
	    {
            get { return toolStripButtonReport.Visible; }
            set {
                toolStripButtonReport.Visible = value;
                toolStripSeparatorReport.Visible = value;
            }
	    }

	    #endregion

		#region Public & Protected Methods

		/// <summary>
		/// Reloads the field values only; which controls are visible is left as UpdateUI last set
		/// it.
		/// </summary>
		public override void RefreshUserControl()
		{
			RefreshBoundControls();
		}

		protected override void InitializeBindings()
		{
			// The list view needs its model assigned before BindToListViewModel, which binds to
			// whatever model it holds.
			listViewControlTcData.ListViewModel = TcDataListEditorUserControlModel.ListViewEditorModel;

			listViewControlTcData.BindToListViewModel();
			listViewControlTcData.ListView.FullRowSelect = true;

			// Each control gets the binding field definition with the given name from the Tc list;
			// a name the list lacks leaves that control with a null definition.
			fieldDefinitionControlChannelFactor.FieldDefinition =			TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("EspeyWinslowType_ChannelFactor");
			fieldDefinitionControlFlowArea.FieldDefinition =				TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("TcMethodType_FlowArea");
			fieldDefinitionControlHydraulicLength.FieldDefinition =			TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
			fieldDefinitionControlHydraulicRadius.FieldDefinition =			TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("TcMethodType_HydraulicRadius");
			fieldDefinitionControlImpervious.FieldDefinition =				TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("EspeyWinslowType_PercentImpervious");
			fieldDefinitionControlHortonsRoughness.FieldDefinition =		TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("FriendsType_HortonsRoughness");
		    fieldDefinitionControlHEC22InterceptCoeff.FieldDefinition =		TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("Hec22ShallowConcType_InterceptCoefficient");
            fieldDefinitionControlManningsN.FieldDefinition =				TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("TcMethodType_ManningsN");
			fieldDefinitionControlOverlandQLength.FieldDefinition =			TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("FaaType_OverlandQLength");
			fieldDefinitionControlP.FieldDefinition =						TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip");
			fieldDefinitionControlPaved.FieldDefinition =					TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("Tr55ShallowConcentratedFlowType_isPaved");
		    // Paved, FlowType and KCoeff are shown only when their definition exists, so a list
		    // offers either the paved flag or the flow-type and K pair. UpdateUI then hides them
		    // again and makes its own null test for the TR55ShallowConc case.
		    fieldDefinitionControlPaved.Visible = (fieldDefinitionControlPaved.FieldDefinition != null);
            fieldDefinitionControlFlowType.FieldDefinition =                TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("ShallowConcFlowType");
            fieldDefinitionControlFlowType.Visible = (fieldDefinitionControlFlowType.FieldDefinition != null);
            fieldDefinitionControlKCoeff.FieldDefinition =                  TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("OtherType_KCoefficient");
            fieldDefinitionControlKCoeff.Visible = (fieldDefinitionControlKCoeff.FieldDefinition != null);
			fieldDefinitionControlRationalMethodC.FieldDefinition =			TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("FaaType_RationalMethodC");
		    fieldDefinitionControlSCSRunoffCN.FieldDefinition =				TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("ScsLagType_ScsCN");
		    fieldDefinitionControlSlope.FieldDefinition =					TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("TcMethodType_Slope");
		    fieldDefinitionControlTcMultiplier.FieldDefinition =			TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("TcMethodType_TcMultiplier");
			fieldDefinitionControlUserDefinedTc.FieldDefinition =			TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("UserDefinedTcType_TcValue");
			fieldDefinitionControlVelocity.FieldDefinition =				TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("LengthAndVelocityType_Velocity");
			fieldDefinitionControlWettedPerimeter.FieldDefinition =			TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("TcMethodType_WettedPerimeter");
			fieldDefinitionControlWettedPerimeter.FieldDefinition = TcDataListEditorUserControlModel.TcDataList.BindingFieldDefinitionNamed("TcMethodType_WettedPerimeter");

			// With at least one entry, the first is selected and its method's inputs are shown and
			// filled. With an empty list, UpdateUI(-1) only hides every field control.
			if (listViewControlTcData.ListViewModel.Count > 0)
			{
				listViewControlTcData.ListViewModel.Position = 0;
				UpdateUI(0);
				RefreshBoundControls();
			}
			else
			{
				UpdateUI(-1);
			}

		}


		/// <summary>
		/// Asks every field control to reload its value from its binding; UpdateUI decides which of
		/// them the user actually sees.
		/// </summary>
		protected override void RefreshBoundControls()
		{
			fieldDefinitionControlChannelFactor.RefreshControls();
			fieldDefinitionControlComputedCompositeTc.RefreshControls();
			fieldDefinitionControlComputedTc.RefreshControls();
			fieldDefinitionControlFlowArea.RefreshControls();
			fieldDefinitionControlHydraulicLength.RefreshControls();
			fieldDefinitionControlHydraulicRadius.RefreshControls();
			fieldDefinitionControlImpervious.RefreshControls();
            fieldDefinitionControlHEC22InterceptCoeff.RefreshControls();
			fieldDefinitionControlHortonsRoughness.RefreshControls();
			fieldDefinitionControlManningsN.RefreshControls();
			fieldDefinitionControlOverlandQLength.RefreshControls();
			fieldDefinitionControlP.RefreshControls();
		    // Paved is refreshed only while it reads as visible; otherwise the flow-type and K
		    // coefficient pair is refreshed instead, matching the either/or set chosen in
		    // InitializeBindings.
		    if (fieldDefinitionControlPaved.Visible)
		    {
		        fieldDefinitionControlPaved.RefreshControls();
		    }
		    else
		    {
		        fieldDefinitionControlFlowType.RefreshControls();
		        fieldDefinitionControlKCoeff.RefreshControls();
		    }
			fieldDefinitionControlRationalMethodC.RefreshControls();
		    fieldDefinitionControlSCSRunoffCN.RefreshControls();
			fieldDefinitionControlSlope.RefreshControls();
			fieldDefinitionControlTcMultiplier.RefreshControls();
			fieldDefinitionControlUserDefinedTc.RefreshControls();
			fieldDefinitionControlVelocity.RefreshControls();
			fieldDefinitionControlWettedPerimeter.RefreshControls();

			// Delete is enabled only when a model exists, holds entries and has a selection. For
			// example, Count 3 with Position -1 leaves the button disabled.
			toolStripButtonDelete.Enabled = ((listViewControlTcData.ListViewModel != null) && (listViewControlTcData.ListViewModel.Count > 0) && (listViewControlTcData.ListViewModel.Position >= 0));
		}
		
		protected override void InitializeVisually()
		{
			// Icons are added in a fixed order, and the ImageIndex values 0 to 3 below depend on
			// it, so reordering the Add calls would put the wrong image on a button.
			ImageList imageList = new ImageList();
			imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
			imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
			imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
			imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["report"]);
			toolStripTcData.ImageList = imageList;
			toolStripDropDownButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonHelp.ImageIndex = 2;
			toolStripButtonReport.ImageIndex = 3;

			// Adds one drop-down item per command the model offers; the item's Tag carries the
			// command so TcItem_Clicked can run it without a lookup.
			var newItems = TcDataListEditorUserControlModel.NewTcCommands();
			for (int i = 0; i < newItems.Count; i++)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(newItems[i].Label, null, new EventHandler(TcItem_Clicked));
				item.Tag = newItems[i];
				toolStripDropDownButtonNew.DropDownItems.Add(item);
			}
		}

		protected override void InitializeText()
		{
			// Tooltips come from the text manager by key, so the wording lives outside this
			// control.
			toolStripDropDownButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["newToolBarButton"];
			toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["deleteToolBarButton"];
			toolStripButtonHelp.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipHelp"];
			toolStripButtonReport.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipReport"];
		}

		protected override void InitializeEvents()
		{
			// Subscribes to the list view's events; DisposeEvents removes the same four handlers.
			listViewControlTcData.ItemsChanged += new ItemsChangedEventHandler(listViewControlTcData_ItemsChanged);
			listViewControlTcData.MenuRequested += new ListViewControlMenuRequestedHandler(listViewControlTcData_MenuRequested);
			listViewControlTcData.FormatChanged += new FormatChangeHandler(listViewControlTcData_FormatChanged);

			//Fire PositionChanged so the form gets updated when the user makes a selection in the List
			listViewControlTcData.PositionChanged += new PositionChangeHandler(listViewControlTcData_PositionChanged);

			// The Graphics comes from this control, and the model measures strings through it, so
			// it has to exist before the model needs a measurement.
			Graphics = CreateGraphics();
			TcDataListEditorUserControlModel.MeasureStringDelegate = new Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate(Graphics.MeasureString);
		}

	    protected override void DisposeEvents()
	    {
			// The delegate is cleared before the Graphics is disposed, so the model cannot call
			// MeasureString on a disposed Graphics in between.
			TcDataListEditorUserControlModel.MeasureStringDelegate = null;
			if (Graphics != null)
			{
				Graphics.Dispose();
			}
			Graphics = null;

			// Removing a newly created delegate works because C# delegate equality compares the
			// target and the method, not the instance.
			listViewControlTcData.ItemsChanged -= new ItemsChangedEventHandler(listViewControlTcData_ItemsChanged);
			listViewControlTcData.MenuRequested -= new ListViewControlMenuRequestedHandler(listViewControlTcData_MenuRequested);
			listViewControlTcData.FormatChanged -= new FormatChangeHandler(listViewControlTcData_FormatChanged);
			listViewControlTcData.PositionChanged -= new PositionChangeHandler(listViewControlTcData_PositionChanged);

			// Unbinding last leaves the list view holding no binding to the model after disposal.
			listViewControlTcData.UnbindToListViewModel();
	    }

		/// <summary>
		/// p is a position in the list model. Below zero, every field control is hidden and the
		/// method switch is skipped, which is how an empty list or a cleared selection shows no
		/// inputs.
		/// </summary>
		private void UpdateUI(int p)
		{
			// Focus moves to buttonDummy (TabStop false) before the controls are hidden, so no
			// field control keeps focus while it is being hidden.
			buttonDummy.Select();
			// Reads the method of each entry through the TcMethodType field definition, which has
			// to support positioning for GetValueAt to be called.
			IPositioningFieldDefinition methodPositioningFieldDefinition = TcDataListEditorUserControlModel.TcDataList.FieldDefinitionNamed("TcMethodType") as IPositioningFieldDefinition;

			//Hide all of the controls
			fieldDefinitionControlChannelFactor.Visible = false;
			fieldDefinitionControlComputedCompositeTc.Visible = false;
			fieldDefinitionControlComputedTc.Visible = false;
			fieldDefinitionControlFlowArea.Visible = false;
			fieldDefinitionControlHydraulicLength.Visible = false;
			fieldDefinitionControlHydraulicRadius.Visible = false;
			fieldDefinitionControlImpervious.Visible = false;
			fieldDefinitionControlHortonsRoughness.Visible = false;
		    fieldDefinitionControlHEC22InterceptCoeff.Visible = false;
			fieldDefinitionControlManningsN.Visible = false;
			fieldDefinitionControlOverlandQLength.Visible = false;
			fieldDefinitionControlP.Visible = false;
            fieldDefinitionControlPaved.Visible = false;
            fieldDefinitionControlFlowType.Visible = false;
            fieldDefinitionControlKCoeff.Visible = false;
			fieldDefinitionControlRationalMethodC.Visible = false;
			fieldDefinitionControlSCSRunoffCN.Visible = false;
			fieldDefinitionControlSlope.Visible = false;
			fieldDefinitionControlTcMultiplier.Visible = false;
			fieldDefinitionControlUserDefinedTc.Visible = false;
			fieldDefinitionControlVelocity.Visible = false;
			fieldDefinitionControlWettedPerimeter.Visible = false;

			// An early return leaves everything hidden; no method value is read for a negative
			// position.
			if (p < 0)
			{
				return;
			}

			//Make the visible controls visible.
			switch ((TcMethodTypeEnum)methodPositioningFieldDefinition.GetValueAt(p))
			{
				// Each case shows its inputs and calls BringToFront in a set order. The last
				// control brought forward ends up frontmost, so for TR55SheetFlow the order is
				// Slope, then P, then HydraulicLength, then ManningsN, from front to back; when
				// siblings are docked, that z-order is the order WinForms lays them out in. A
				// method value that matches no case leaves every control hidden.
				case TcMethodTypeEnum.UserDefined:
					fieldDefinitionControlUserDefinedTc.Visible = true;
					fieldDefinitionControlUserDefinedTc.BringToFront();
					break;
				case TcMethodTypeEnum.Kerby:
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				case TcMethodTypeEnum.Chezy:
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlManningsN.Visible = true;
					fieldDefinitionControlHydraulicRadius.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlManningsN.BringToFront();
					fieldDefinitionControlHydraulicRadius.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				case TcMethodTypeEnum.FulfordTcSpreadSheetVersion:
					fieldDefinitionControlChannelFactor.Visible = true;
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlImpervious.Visible = true;
					fieldDefinitionControlChannelFactor.BringToFront();
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					fieldDefinitionControlImpervious.BringToFront();
					break;

				case TcMethodTypeEnum.Friends:
					fieldDefinitionControlOverlandQLength.Visible = true;
					fieldDefinitionControlHortonsRoughness.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlOverlandQLength.BringToFront();
					fieldDefinitionControlHortonsRoughness.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				case TcMethodTypeEnum.FriendsTcNrcs:
					fieldDefinitionControlOverlandQLength.Visible = true;
					fieldDefinitionControlManningsN.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlOverlandQLength.BringToFront();
					fieldDefinitionControlManningsN.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				case TcMethodTypeEnum.Giandotti:
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				case TcMethodTypeEnum.FAA:
					fieldDefinitionControlOverlandQLength.Visible = true;
					fieldDefinitionControlRationalMethodC.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlOverlandQLength.BringToFront();
					fieldDefinitionControlRationalMethodC.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				case TcMethodTypeEnum.KarafaSheetFlow:
					fieldDefinitionControlManningsN.Visible = true;
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlManningsN.BringToFront();
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

                case TcMethodTypeEnum.Hec22ShallowConc:
                    fieldDefinitionControlHEC22InterceptCoeff.Visible = true;
                    fieldDefinitionControlHydraulicLength.Visible = true;
                    fieldDefinitionControlSlope.Visible = true;
                    fieldDefinitionControlHEC22InterceptCoeff.BringToFront();
                    fieldDefinitionControlHydraulicLength.BringToFront();
                    fieldDefinitionControlSlope.BringToFront();
                    break;

				case TcMethodTypeEnum.Eagleson:
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlManningsN.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlManningsN.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				// Both Mannings variants show the same three inputs.
				case TcMethodTypeEnum.ManningsUserDefinedK:
				case TcMethodTypeEnum.ManningsKenPipeFull:
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlTcMultiplier.Visible = true;
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					fieldDefinitionControlTcMultiplier.BringToFront();
					break;

				case TcMethodTypeEnum.KirpichSpreadSheetVersion:
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlVelocity.Visible = true;
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlVelocity.BringToFront();
					break;

				case TcMethodTypeEnum.SCSLag:
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlSCSRunoffCN.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlSCSRunoffCN.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				case TcMethodTypeEnum.TR55SheetFlow:
					fieldDefinitionControlManningsN.Visible = true;
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlP.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlManningsN.BringToFront();
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlP.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				case TcMethodTypeEnum.TR55ShallowConc:
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
				    // Uses the same null test as InitializeBindings: the paved flag when the list
				    // defines it, otherwise the flow-type selector together with the K
				    // coefficient.
				    if (fieldDefinitionControlPaved.FieldDefinition != null)
				    {
				        fieldDefinitionControlPaved.Visible = true;
				        fieldDefinitionControlPaved.BringToFront();
				    }
				    else
				    {
				        fieldDefinitionControlFlowType.Visible = true;
                        fieldDefinitionControlKCoeff.Visible = true;
                        fieldDefinitionControlFlowType.BringToFront();
                        fieldDefinitionControlKCoeff.BringToFront();
				    }
					// Length and slope are brought forward after the paved or flow-type controls,
					// which puts them in front of those controls in the z-order.
					fieldDefinitionControlHydraulicLength.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					break;

				// Channel flow and ManningsN share the same five inputs.
				case TcMethodTypeEnum.TR55ChannelFlow:
				case TcMethodTypeEnum.ManningsN:
					fieldDefinitionControlFlowArea.Visible = true;
					fieldDefinitionControlWettedPerimeter.Visible = true;
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlManningsN.Visible = true;
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlFlowArea.BringToFront();
					fieldDefinitionControlWettedPerimeter.BringToFront();
					fieldDefinitionControlSlope.BringToFront();
					fieldDefinitionControlManningsN.BringToFront();
					fieldDefinitionControlHydraulicLength.BringToFront();
					break;

				case TcMethodTypeEnum.Kinematic:
					fieldDefinitionControlSlope.Visible = true;
					fieldDefinitionControlHydraulicLength.Visible = true;
					fieldDefinitionControlSlope.BringToFront();
					fieldDefinitionControlHydraulicLength.BringToFront();
					break;

			}
		}

		#endregion

		#region Private Methods and Event Handlers

		/// <summary>
		/// A new selection first picks the visible inputs for that entry, then loads their values,
		/// and then gives focus back to the list so keyboard navigation continues there.
		/// </summary>
		void listViewControlTcData_PositionChanged(object aobject, PositionEventArgs apea)
		{
			UpdateUI(apea.Position);
			RefreshBoundControls();
			listViewControlTcData.Focus();
			listViewControlTcData.Select();
		}

		/// <summary>
		/// A reset reloads the field values; a removal only returns focus to the list. Other change
		/// types are ignored here.
		/// </summary>
		void listViewControlTcData_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (e.ItemChangeType == ItemChangeType.ItemsReset)
			{
				RefreshBoundControls();
			}
			else if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
			{
				this.listViewControlTcData.Focus();
				this.listViewControlTcData.Select();
			}

		}

		/// <summary>
		/// A format change reloads the values so the field controls show them in the new format.
		/// </summary>
		void listViewControlTcData_FormatChanged(Object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls();
		}

		/// <summary>
		/// Clears the items of the list's context menu, so the list view offers no context-menu
		/// commands of its own.
		/// </summary>
		void listViewControlTcData_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			e.ContextMenu.MenuItems.Clear();
		}

		/// <summary>
		/// Deletion goes through the list view; focus handling afterwards is left to the
		/// ItemsRemoved branch of the ItemsChanged handler.
		/// </summary>
		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			this.listViewControlTcData.DeleteSelectedItems();
		}
		
		/// <summary>
		/// Raises HelpRequested with Point.Empty, since the request comes from a toolbar button and
		/// not from a screen location.
		/// </summary>
		private void toolStripButtonHelp_Click(object sender, EventArgs e)
		{
			OnHelpRequested(new HelpEventArgs(System.Drawing.Point.Empty));
		}

		/// <summary>
		/// Moves focus to buttonDummy as the New menu opens, the same focus step UpdateUI takes
		/// before it changes which controls are shown.
		/// </summary>
		private void toolStripDropDownButtonNew_DropDownOpening(object sender, EventArgs e)
		{
			buttonDummy.Select();
		}

		/// <summary>
		/// The position is saved and set to -1 before unbinding, so the list view is detached from
		/// the model while the report is open.
		/// </summary>
		private void toolStripButtonReport_Click(object sender, EventArgs e)
		{
			// Store current position, and then unbind from the listviewcontrol
			// so that we can switch to another view.
			int currentListPosition = listViewControlTcData.ListViewModel.Position;
			// The existing inline note holds: with no current position, the field controls have no
			// entry to update from.
			listViewControlTcData.ListViewModel.Position = -1;     // suppress field-view updating
			// Unbinding here lets OpenReport work with the model while the list view no longer
			// tracks it.
			listViewControlTcData.UnbindToListViewModel();

			try
			{
				// Open Report viewer
				TcDataListEditorUserControlModel.OpenReport(this);

			}
			finally
			{
				// Now finish the opening and rebind to list.
				listViewControlTcData.ListViewModel = TcDataListEditorUserControlModel.ListViewEditorModel;
				// The finally block rebinds in the same order as InitializeBindings even if
				// OpenReport throws, so the list view is never left unbound.
				listViewControlTcData.BindToListViewModel();
				listViewControlTcData.ListView.FullRowSelect = true;
				// Restoring the saved position reselects the entry that was current before the
				// report opened.
				listViewControlTcData.ListViewModel.Position = currentListPosition;
			}

		}

		/// <summary>
		/// The Tag was set to the command object in InitializeVisually; after Execute, the inputs
		/// shown are switched to the command's Position. Only UpdateUI is called here, so values
		/// are loaded later by the list's own events.
		/// </summary>
		private void TcItem_Clicked(object sender, EventArgs e)
		{
		    // The double cast throws if the sender is not a menu item or if its Tag holds
		    // something other than a Tc command.
		    var tcCommandItem = (ITcCommandItem) ((ToolStripMenuItem) sender).Tag;
            tcCommandItem.Execute();
			UpdateUI(tcCommandItem.Position);
		}

		/// <summary>
		/// A committed flow-type choice reloads all field values, since other inputs are bound to
		/// the same entry as that choice.
		/// </summary>
		private void fieldDefinitionControlFlowType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			RefreshBoundControls();
		}

		#endregion

		#region Designer Generated Code

		/// <summary>
		/// Disposes the designer container when it exists and then the base control, whose disposal
		/// takes care of the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated: creates the controls, applies localized layout from resources, adds
		/// the field controls to panelTcData and wires the toolbar clicks and the flow-type commit
		/// handler. Field definitions stay null here and are assigned in InitializeBindings.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TcDataListEditorUserControl));
			this.listViewControlTcData = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.toolStripTcData = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripDropDownButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparatorReport = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparatorHelp = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.fieldDefinitionControlUserDefinedTc = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlHydraulicLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlManningsN = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlHydraulicRadius = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlChannelFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlImpervious = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlHortonsRoughness = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlOverlandQLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlRationalMethodC = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlTcMultiplier = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlSCSRunoffCN = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlP = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPaved = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlWettedPerimeter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.panelTcData = new System.Windows.Forms.Panel();
			this.fieldDefinitionControlFlowType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlComputedTc = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlHEC22InterceptCoeff = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlKCoeff = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlComputedCompositeTc = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonDummy = new System.Windows.Forms.Button();
			this.toolStripTcData.SuspendLayout();
			this.panelTcData.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewControlTcData
			// 
			resources.ApplyResources(this.listViewControlTcData, "listViewControlTcData");
			this.listViewControlTcData.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlTcData.CanEditDelegate = null;
			this.listViewControlTcData.IncludeEditContextMenuItem = true;
			this.listViewControlTcData.ListViewLargeImageList = null;
			this.listViewControlTcData.ListViewModel = null;
			this.listViewControlTcData.ListViewSmallImageList = null;
			this.listViewControlTcData.Name = "listViewControlTcData";
			this.listViewControlTcData.OverrideDoubleClick = false;
			this.listViewControlTcData.Position = -1;
			// 
			// toolStripTcData
			// 
			this.toolStripTcData.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripTcData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripDropDownButtonNew,
				this.toolStripButtonDelete,
				this.toolStripSeparatorReport,
				this.toolStripButtonReport,
				this.toolStripSeparatorHelp,
				this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripTcData, "toolStripTcData");
			this.toolStripTcData.Name = "toolStripTcData";
			// 
			// toolStripDropDownButtonNew
			// 
			this.toolStripDropDownButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripDropDownButtonNew, "toolStripDropDownButtonNew");
			this.toolStripDropDownButtonNew.Name = "toolStripDropDownButtonNew";
			this.toolStripDropDownButtonNew.DropDownOpening += new System.EventHandler(this.toolStripDropDownButtonNew_DropDownOpening);
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
			// 
			// toolStripSeparatorReport
			// 
			this.toolStripSeparatorReport.Name = "toolStripSeparatorReport";
			resources.ApplyResources(this.toolStripSeparatorReport, "toolStripSeparatorReport");
			// 
			// toolStripButtonReport
			// 
			this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
			this.toolStripButtonReport.Name = "toolStripButtonReport";
			this.toolStripButtonReport.Tag = "Report";
			this.toolStripButtonReport.Click += new System.EventHandler(this.toolStripButtonReport_Click);
			// 
			// toolStripSeparatorHelp
			// 
			this.toolStripSeparatorHelp.Name = "toolStripSeparatorHelp";
			resources.ApplyResources(this.toolStripSeparatorHelp, "toolStripSeparatorHelp");
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
			this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
			// 
			// fieldDefinitionControlUserDefinedTc
			// 
			this.fieldDefinitionControlUserDefinedTc.ControlWidthPercent = 60;
			this.fieldDefinitionControlUserDefinedTc.FieldDefinition = null;
			this.fieldDefinitionControlUserDefinedTc.FieldDefinitionName = null;
			this.fieldDefinitionControlUserDefinedTc.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlUserDefinedTc.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlUserDefinedTc, "fieldDefinitionControlUserDefinedTc");
			this.fieldDefinitionControlUserDefinedTc.ManualSizing = true;
			this.fieldDefinitionControlUserDefinedTc.Name = "fieldDefinitionControlUserDefinedTc";
			this.fieldDefinitionControlUserDefinedTc.ReadOnlyDelegate = null;
			this.fieldDefinitionControlUserDefinedTc.StandardCheckBox = false;
			this.fieldDefinitionControlUserDefinedTc.SupportsTooltips = false;
			this.fieldDefinitionControlUserDefinedTc.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlUserDefinedTc.UseDropdownButton = false;
			this.fieldDefinitionControlUserDefinedTc.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlHydraulicLength
			// 
			this.fieldDefinitionControlHydraulicLength.ControlWidthPercent = 60;
			this.fieldDefinitionControlHydraulicLength.FieldDefinition = null;
			this.fieldDefinitionControlHydraulicLength.FieldDefinitionName = null;
			this.fieldDefinitionControlHydraulicLength.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlHydraulicLength.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlHydraulicLength, "fieldDefinitionControlHydraulicLength");
			this.fieldDefinitionControlHydraulicLength.ManualSizing = true;
			this.fieldDefinitionControlHydraulicLength.Name = "fieldDefinitionControlHydraulicLength";
			this.fieldDefinitionControlHydraulicLength.ReadOnlyDelegate = null;
			this.fieldDefinitionControlHydraulicLength.StandardCheckBox = false;
			this.fieldDefinitionControlHydraulicLength.SupportsTooltips = false;
			this.fieldDefinitionControlHydraulicLength.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlHydraulicLength.UseDropdownButton = false;
			this.fieldDefinitionControlHydraulicLength.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlSlope
			// 
			this.fieldDefinitionControlSlope.ControlWidthPercent = 60;
			this.fieldDefinitionControlSlope.FieldDefinition = null;
			this.fieldDefinitionControlSlope.FieldDefinitionName = null;
			this.fieldDefinitionControlSlope.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSlope.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlSlope, "fieldDefinitionControlSlope");
			this.fieldDefinitionControlSlope.ManualSizing = true;
			this.fieldDefinitionControlSlope.Name = "fieldDefinitionControlSlope";
			this.fieldDefinitionControlSlope.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSlope.StandardCheckBox = false;
			this.fieldDefinitionControlSlope.SupportsTooltips = false;
			this.fieldDefinitionControlSlope.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSlope.UseDropdownButton = false;
			this.fieldDefinitionControlSlope.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlManningsN
			// 
			this.fieldDefinitionControlManningsN.ControlWidthPercent = 60;
			this.fieldDefinitionControlManningsN.FieldDefinition = null;
			this.fieldDefinitionControlManningsN.FieldDefinitionName = null;
			this.fieldDefinitionControlManningsN.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlManningsN.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlManningsN, "fieldDefinitionControlManningsN");
			this.fieldDefinitionControlManningsN.ManualSizing = true;
			this.fieldDefinitionControlManningsN.Name = "fieldDefinitionControlManningsN";
			this.fieldDefinitionControlManningsN.ReadOnlyDelegate = null;
			this.fieldDefinitionControlManningsN.StandardCheckBox = false;
			this.fieldDefinitionControlManningsN.SupportsTooltips = false;
			this.fieldDefinitionControlManningsN.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlManningsN.UseDropdownButton = false;
			this.fieldDefinitionControlManningsN.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlHydraulicRadius
			// 
			this.fieldDefinitionControlHydraulicRadius.ControlWidthPercent = 60;
			this.fieldDefinitionControlHydraulicRadius.FieldDefinition = null;
			this.fieldDefinitionControlHydraulicRadius.FieldDefinitionName = null;
			this.fieldDefinitionControlHydraulicRadius.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlHydraulicRadius.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlHydraulicRadius, "fieldDefinitionControlHydraulicRadius");
			this.fieldDefinitionControlHydraulicRadius.ManualSizing = true;
			this.fieldDefinitionControlHydraulicRadius.Name = "fieldDefinitionControlHydraulicRadius";
			this.fieldDefinitionControlHydraulicRadius.ReadOnlyDelegate = null;
			this.fieldDefinitionControlHydraulicRadius.StandardCheckBox = false;
			this.fieldDefinitionControlHydraulicRadius.SupportsTooltips = false;
			this.fieldDefinitionControlHydraulicRadius.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlHydraulicRadius.UseDropdownButton = false;
			this.fieldDefinitionControlHydraulicRadius.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlChannelFactor
			// 
			this.fieldDefinitionControlChannelFactor.ControlWidthPercent = 60;
			this.fieldDefinitionControlChannelFactor.FieldDefinition = null;
			this.fieldDefinitionControlChannelFactor.FieldDefinitionName = null;
			this.fieldDefinitionControlChannelFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlChannelFactor.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlChannelFactor, "fieldDefinitionControlChannelFactor");
			this.fieldDefinitionControlChannelFactor.ManualSizing = true;
			this.fieldDefinitionControlChannelFactor.Name = "fieldDefinitionControlChannelFactor";
			this.fieldDefinitionControlChannelFactor.ReadOnlyDelegate = null;
			this.fieldDefinitionControlChannelFactor.StandardCheckBox = false;
			this.fieldDefinitionControlChannelFactor.SupportsTooltips = false;
			this.fieldDefinitionControlChannelFactor.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlChannelFactor.UseDropdownButton = false;
			this.fieldDefinitionControlChannelFactor.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlImpervious
			// 
			this.fieldDefinitionControlImpervious.ControlWidthPercent = 60;
			this.fieldDefinitionControlImpervious.FieldDefinition = null;
			this.fieldDefinitionControlImpervious.FieldDefinitionName = null;
			this.fieldDefinitionControlImpervious.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlImpervious.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlImpervious, "fieldDefinitionControlImpervious");
			this.fieldDefinitionControlImpervious.ManualSizing = true;
			this.fieldDefinitionControlImpervious.Name = "fieldDefinitionControlImpervious";
			this.fieldDefinitionControlImpervious.ReadOnlyDelegate = null;
			this.fieldDefinitionControlImpervious.StandardCheckBox = false;
			this.fieldDefinitionControlImpervious.SupportsTooltips = false;
			this.fieldDefinitionControlImpervious.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlImpervious.UseDropdownButton = false;
			this.fieldDefinitionControlImpervious.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlHortonsRoughness
			// 
			this.fieldDefinitionControlHortonsRoughness.ControlWidthPercent = 60;
			this.fieldDefinitionControlHortonsRoughness.FieldDefinition = null;
			this.fieldDefinitionControlHortonsRoughness.FieldDefinitionName = null;
			this.fieldDefinitionControlHortonsRoughness.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlHortonsRoughness.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlHortonsRoughness, "fieldDefinitionControlHortonsRoughness");
			this.fieldDefinitionControlHortonsRoughness.ManualSizing = true;
			this.fieldDefinitionControlHortonsRoughness.Name = "fieldDefinitionControlHortonsRoughness";
			this.fieldDefinitionControlHortonsRoughness.ReadOnlyDelegate = null;
			this.fieldDefinitionControlHortonsRoughness.StandardCheckBox = false;
			this.fieldDefinitionControlHortonsRoughness.SupportsTooltips = false;
			this.fieldDefinitionControlHortonsRoughness.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlHortonsRoughness.UseDropdownButton = false;
			this.fieldDefinitionControlHortonsRoughness.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlOverlandQLength
			// 
			this.fieldDefinitionControlOverlandQLength.ControlWidthPercent = 60;
			this.fieldDefinitionControlOverlandQLength.FieldDefinition = null;
			this.fieldDefinitionControlOverlandQLength.FieldDefinitionName = null;
			this.fieldDefinitionControlOverlandQLength.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlOverlandQLength.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlOverlandQLength, "fieldDefinitionControlOverlandQLength");
			this.fieldDefinitionControlOverlandQLength.ManualSizing = true;
			this.fieldDefinitionControlOverlandQLength.Name = "fieldDefinitionControlOverlandQLength";
			this.fieldDefinitionControlOverlandQLength.ReadOnlyDelegate = null;
			this.fieldDefinitionControlOverlandQLength.StandardCheckBox = false;
			this.fieldDefinitionControlOverlandQLength.SupportsTooltips = false;
			this.fieldDefinitionControlOverlandQLength.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlOverlandQLength.UseDropdownButton = false;
			this.fieldDefinitionControlOverlandQLength.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlRationalMethodC
			// 
			this.fieldDefinitionControlRationalMethodC.ControlWidthPercent = 60;
			this.fieldDefinitionControlRationalMethodC.FieldDefinition = null;
			this.fieldDefinitionControlRationalMethodC.FieldDefinitionName = null;
			this.fieldDefinitionControlRationalMethodC.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlRationalMethodC.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlRationalMethodC, "fieldDefinitionControlRationalMethodC");
			this.fieldDefinitionControlRationalMethodC.ManualSizing = true;
			this.fieldDefinitionControlRationalMethodC.Name = "fieldDefinitionControlRationalMethodC";
			this.fieldDefinitionControlRationalMethodC.ReadOnlyDelegate = null;
			this.fieldDefinitionControlRationalMethodC.StandardCheckBox = false;
			this.fieldDefinitionControlRationalMethodC.SupportsTooltips = false;
			this.fieldDefinitionControlRationalMethodC.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlRationalMethodC.UseDropdownButton = false;
			this.fieldDefinitionControlRationalMethodC.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlTcMultiplier
			// 
			this.fieldDefinitionControlTcMultiplier.ControlWidthPercent = 60;
			this.fieldDefinitionControlTcMultiplier.FieldDefinition = null;
			this.fieldDefinitionControlTcMultiplier.FieldDefinitionName = null;
			this.fieldDefinitionControlTcMultiplier.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlTcMultiplier.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlTcMultiplier, "fieldDefinitionControlTcMultiplier");
			this.fieldDefinitionControlTcMultiplier.ManualSizing = true;
			this.fieldDefinitionControlTcMultiplier.Name = "fieldDefinitionControlTcMultiplier";
			this.fieldDefinitionControlTcMultiplier.ReadOnlyDelegate = null;
			this.fieldDefinitionControlTcMultiplier.StandardCheckBox = false;
			this.fieldDefinitionControlTcMultiplier.SupportsTooltips = false;
			this.fieldDefinitionControlTcMultiplier.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlTcMultiplier.UseDropdownButton = false;
			this.fieldDefinitionControlTcMultiplier.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlVelocity
			// 
			this.fieldDefinitionControlVelocity.ControlWidthPercent = 60;
			this.fieldDefinitionControlVelocity.FieldDefinition = null;
			this.fieldDefinitionControlVelocity.FieldDefinitionName = null;
			this.fieldDefinitionControlVelocity.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlVelocity.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlVelocity, "fieldDefinitionControlVelocity");
			this.fieldDefinitionControlVelocity.ManualSizing = true;
			this.fieldDefinitionControlVelocity.Name = "fieldDefinitionControlVelocity";
			this.fieldDefinitionControlVelocity.ReadOnlyDelegate = null;
			this.fieldDefinitionControlVelocity.StandardCheckBox = false;
			this.fieldDefinitionControlVelocity.SupportsTooltips = false;
			this.fieldDefinitionControlVelocity.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlVelocity.UseDropdownButton = false;
			this.fieldDefinitionControlVelocity.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlSCSRunoffCN
			// 
			this.fieldDefinitionControlSCSRunoffCN.ControlWidthPercent = 60;
			this.fieldDefinitionControlSCSRunoffCN.FieldDefinition = null;
			this.fieldDefinitionControlSCSRunoffCN.FieldDefinitionName = null;
			this.fieldDefinitionControlSCSRunoffCN.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSCSRunoffCN.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlSCSRunoffCN, "fieldDefinitionControlSCSRunoffCN");
			this.fieldDefinitionControlSCSRunoffCN.ManualSizing = true;
			this.fieldDefinitionControlSCSRunoffCN.Name = "fieldDefinitionControlSCSRunoffCN";
			this.fieldDefinitionControlSCSRunoffCN.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSCSRunoffCN.StandardCheckBox = false;
			this.fieldDefinitionControlSCSRunoffCN.SupportsTooltips = false;
			this.fieldDefinitionControlSCSRunoffCN.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSCSRunoffCN.UseDropdownButton = false;
			this.fieldDefinitionControlSCSRunoffCN.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlP
			// 
			this.fieldDefinitionControlP.ControlWidthPercent = 60;
			this.fieldDefinitionControlP.FieldDefinition = null;
			this.fieldDefinitionControlP.FieldDefinitionName = null;
			this.fieldDefinitionControlP.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlP.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlP, "fieldDefinitionControlP");
			this.fieldDefinitionControlP.ManualSizing = true;
			this.fieldDefinitionControlP.Name = "fieldDefinitionControlP";
			this.fieldDefinitionControlP.ReadOnlyDelegate = null;
			this.fieldDefinitionControlP.StandardCheckBox = false;
			this.fieldDefinitionControlP.SupportsTooltips = false;
			this.fieldDefinitionControlP.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlP.UseDropdownButton = false;
			this.fieldDefinitionControlP.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlPaved
			// 
			this.fieldDefinitionControlPaved.ControlWidthPercent = 60;
			this.fieldDefinitionControlPaved.FieldDefinition = null;
			this.fieldDefinitionControlPaved.FieldDefinitionName = null;
			this.fieldDefinitionControlPaved.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPaved.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlPaved, "fieldDefinitionControlPaved");
			this.fieldDefinitionControlPaved.ManualSizing = true;
			this.fieldDefinitionControlPaved.Name = "fieldDefinitionControlPaved";
			this.fieldDefinitionControlPaved.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPaved.StandardCheckBox = false;
			this.fieldDefinitionControlPaved.SupportsTooltips = false;
			this.fieldDefinitionControlPaved.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPaved.UseDropdownButton = false;
			this.fieldDefinitionControlPaved.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlFlowArea
			// 
			this.fieldDefinitionControlFlowArea.ControlWidthPercent = 60;
			this.fieldDefinitionControlFlowArea.FieldDefinition = null;
			this.fieldDefinitionControlFlowArea.FieldDefinitionName = null;
			this.fieldDefinitionControlFlowArea.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFlowArea.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlFlowArea, "fieldDefinitionControlFlowArea");
			this.fieldDefinitionControlFlowArea.ManualSizing = true;
			this.fieldDefinitionControlFlowArea.Name = "fieldDefinitionControlFlowArea";
			this.fieldDefinitionControlFlowArea.ReadOnlyDelegate = null;
			this.fieldDefinitionControlFlowArea.StandardCheckBox = false;
			this.fieldDefinitionControlFlowArea.SupportsTooltips = false;
			this.fieldDefinitionControlFlowArea.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFlowArea.UseDropdownButton = false;
			this.fieldDefinitionControlFlowArea.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlWettedPerimeter
			// 
			this.fieldDefinitionControlWettedPerimeter.ControlWidthPercent = 60;
			this.fieldDefinitionControlWettedPerimeter.FieldDefinition = null;
			this.fieldDefinitionControlWettedPerimeter.FieldDefinitionName = null;
			this.fieldDefinitionControlWettedPerimeter.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlWettedPerimeter.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlWettedPerimeter, "fieldDefinitionControlWettedPerimeter");
			this.fieldDefinitionControlWettedPerimeter.ManualSizing = true;
			this.fieldDefinitionControlWettedPerimeter.Name = "fieldDefinitionControlWettedPerimeter";
			this.fieldDefinitionControlWettedPerimeter.ReadOnlyDelegate = null;
			this.fieldDefinitionControlWettedPerimeter.StandardCheckBox = false;
			this.fieldDefinitionControlWettedPerimeter.SupportsTooltips = false;
			this.fieldDefinitionControlWettedPerimeter.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlWettedPerimeter.UseDropdownButton = false;
			this.fieldDefinitionControlWettedPerimeter.UseExtraEditButton2 = false;
			// 
			// panelTcData
			// 
			this.panelTcData.Controls.Add(this.fieldDefinitionControlUserDefinedTc);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlVelocity);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlHydraulicLength);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlFlowType);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlComputedTc);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlOverlandQLength);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlWettedPerimeter);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlSlope);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlHEC22InterceptCoeff);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlChannelFactor);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlHortonsRoughness);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlPaved);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlSCSRunoffCN);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlManningsN);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlTcMultiplier);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlRationalMethodC);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlKCoeff);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlImpervious);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlFlowArea);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlP);
			this.panelTcData.Controls.Add(this.fieldDefinitionControlHydraulicRadius);
			resources.ApplyResources(this.panelTcData, "panelTcData");
			this.panelTcData.Name = "panelTcData";
			// 
			// fieldDefinitionControlFlowType
			// 
			this.fieldDefinitionControlFlowType.ControlWidthPercent = 60;
			this.fieldDefinitionControlFlowType.FieldDefinition = null;
			this.fieldDefinitionControlFlowType.FieldDefinitionName = null;
			this.fieldDefinitionControlFlowType.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFlowType.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlFlowType, "fieldDefinitionControlFlowType");
			this.fieldDefinitionControlFlowType.ManualSizing = true;
			this.fieldDefinitionControlFlowType.Name = "fieldDefinitionControlFlowType";
			this.fieldDefinitionControlFlowType.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFlowType, ((bool)(resources.GetObject("fieldDefinitionControlFlowType.ShowHelp"))));
			this.fieldDefinitionControlFlowType.StandardCheckBox = false;
			this.fieldDefinitionControlFlowType.SupportsTooltips = false;
			this.fieldDefinitionControlFlowType.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFlowType.UnitsContextMenu = false;
			this.fieldDefinitionControlFlowType.UnitWidth = 0;
			this.fieldDefinitionControlFlowType.UseDropdownButton = false;
			this.fieldDefinitionControlFlowType.UseExtraEditButton2 = false;
			this.fieldDefinitionControlFlowType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlFlowType_ComboSelectionCommitted);
			// 
			// fieldDefinitionControlComputedTc
			// 
			this.fieldDefinitionControlComputedTc.ControlWidthPercent = 60;
			this.fieldDefinitionControlComputedTc.FieldDefinition = null;
			this.fieldDefinitionControlComputedTc.FieldDefinitionName = null;
			this.fieldDefinitionControlComputedTc.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlComputedTc.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlComputedTc, "fieldDefinitionControlComputedTc");
			this.fieldDefinitionControlComputedTc.ManualSizing = true;
			this.fieldDefinitionControlComputedTc.Name = "fieldDefinitionControlComputedTc";
			this.fieldDefinitionControlComputedTc.ReadOnlyDelegate = null;
			this.fieldDefinitionControlComputedTc.StandardCheckBox = false;
			this.fieldDefinitionControlComputedTc.SupportsTooltips = false;
			this.fieldDefinitionControlComputedTc.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlComputedTc.UseDropdownButton = false;
			this.fieldDefinitionControlComputedTc.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlHEC22InterceptCoeff
			// 
			this.fieldDefinitionControlHEC22InterceptCoeff.ControlWidthPercent = 60;
			this.fieldDefinitionControlHEC22InterceptCoeff.FieldDefinition = null;
			this.fieldDefinitionControlHEC22InterceptCoeff.FieldDefinitionName = null;
			this.fieldDefinitionControlHEC22InterceptCoeff.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlHEC22InterceptCoeff.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlHEC22InterceptCoeff, "fieldDefinitionControlHEC22InterceptCoeff");
			this.fieldDefinitionControlHEC22InterceptCoeff.ManualSizing = true;
			this.fieldDefinitionControlHEC22InterceptCoeff.Name = "fieldDefinitionControlHEC22InterceptCoeff";
			this.fieldDefinitionControlHEC22InterceptCoeff.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHEC22InterceptCoeff, ((bool)(resources.GetObject("fieldDefinitionControlHEC22InterceptCoeff.ShowHelp"))));
			this.fieldDefinitionControlHEC22InterceptCoeff.StandardCheckBox = false;
			this.fieldDefinitionControlHEC22InterceptCoeff.SupportsTooltips = false;
			this.fieldDefinitionControlHEC22InterceptCoeff.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlHEC22InterceptCoeff.UseDropdownButton = false;
			this.fieldDefinitionControlHEC22InterceptCoeff.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlKCoeff
			// 
			this.fieldDefinitionControlKCoeff.ControlWidthPercent = 60;
			this.fieldDefinitionControlKCoeff.FieldDefinition = null;
			this.fieldDefinitionControlKCoeff.FieldDefinitionName = null;
			this.fieldDefinitionControlKCoeff.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlKCoeff.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlKCoeff, "fieldDefinitionControlKCoeff");
			this.fieldDefinitionControlKCoeff.ManualSizing = true;
			this.fieldDefinitionControlKCoeff.Name = "fieldDefinitionControlKCoeff";
			this.fieldDefinitionControlKCoeff.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlKCoeff, ((bool)(resources.GetObject("fieldDefinitionControlKCoeff.ShowHelp"))));
			this.fieldDefinitionControlKCoeff.StandardCheckBox = false;
			this.fieldDefinitionControlKCoeff.SupportsTooltips = false;
			this.fieldDefinitionControlKCoeff.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlKCoeff.UseDropdownButton = false;
			this.fieldDefinitionControlKCoeff.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlComputedCompositeTc
			// 
			this.fieldDefinitionControlComputedCompositeTc.ControlWidthPercent = 60;
			this.fieldDefinitionControlComputedCompositeTc.FieldDefinition = null;
			this.fieldDefinitionControlComputedCompositeTc.FieldDefinitionName = null;
			this.fieldDefinitionControlComputedCompositeTc.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlComputedCompositeTc.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlComputedCompositeTc, "fieldDefinitionControlComputedCompositeTc");
			this.fieldDefinitionControlComputedCompositeTc.ManualSizing = true;
			this.fieldDefinitionControlComputedCompositeTc.Name = "fieldDefinitionControlComputedCompositeTc";
			this.fieldDefinitionControlComputedCompositeTc.ReadOnlyDelegate = null;
			this.fieldDefinitionControlComputedCompositeTc.StandardCheckBox = false;
			this.fieldDefinitionControlComputedCompositeTc.SupportsTooltips = false;
			this.fieldDefinitionControlComputedCompositeTc.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlComputedCompositeTc.UseDropdownButton = false;
			this.fieldDefinitionControlComputedCompositeTc.UseExtraEditButton2 = false;
			// 
			// buttonDummy
			// 
			resources.ApplyResources(this.buttonDummy, "buttonDummy");
			this.buttonDummy.Name = "buttonDummy";
			this.buttonDummy.TabStop = false;
			this.buttonDummy.UseVisualStyleBackColor = true;
			// 
			// TcDataListEditorUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.fieldDefinitionControlComputedCompositeTc);
			this.Controls.Add(this.panelTcData);
			this.Controls.Add(this.toolStripTcData);
			this.Controls.Add(this.listViewControlTcData);
			this.Controls.Add(this.buttonDummy);
			this.Name = "TcDataListEditorUserControl";
			this.toolStripTcData.ResumeLayout(false);
			this.toolStripTcData.PerformLayout();
			this.panelTcData.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Fields
		/// <summary>
		/// Owned by this control: created in InitializeEvents and disposed and nulled in
		/// DisposeEvents.
		/// </summary>
		private System.Drawing.Graphics m_graphics;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Shows the Tc entries; its model's Position drives which entry the field controls
		/// display.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlTcData;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUserDefinedTc;
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripTcData;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHydraulicLength;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlManningsN;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHydraulicRadius;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlChannelFactor;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlImpervious;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHortonsRoughness;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlOverlandQLength;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRationalMethodC;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTcMultiplier;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSCSRunoffCN;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlP;
		/// <summary>
		/// Used only when the list defines the paved flag; otherwise FlowType and KCoeff take its
		/// place.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPaved;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFlowArea;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlWettedPerimeter;
		private System.Windows.Forms.Panel panelTcData;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlComputedTc;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlComputedCompositeTc;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		/// <summary>
		/// Never shown as a real action; the control selects it only to take focus away from the
		/// field controls.
		/// </summary>
		private System.Windows.Forms.Button buttonDummy;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private System.Windows.Forms.ToolStripButton toolStripButtonReport;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparatorReport;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparatorHelp;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHEC22InterceptCoeff;
		/// <summary>
		/// Shown together with FlowType, and only when the list has no paved flag definition.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlKCoeff;
		/// <summary>
		/// Its committed selection triggers a full value refresh through the handler wired in
		/// InitializeComponent.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFlowType;
		#endregion


	}
}
