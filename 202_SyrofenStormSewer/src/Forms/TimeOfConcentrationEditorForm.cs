/*
 * A Windows Forms dialog for editing a list of time-of-concentration entries. A list view shows
 * the entries, and five field-definition slots below it are rebound to the inputs of the selected
 * entry's method. A toolbar drop-down adds rows: each menu item calls AddTcMethod with one method
 * type, which appends a row, stamps its TcMethodType and shows that method's inputs. Changing the
 * selection in the list goes through FlexGridControl_PositionChanged into DisplayData(int), which
 * reads the row's TcMethodType and picks a layout in DisplayData(TcMethodTypeEnum). OK commits the
 * element editor model before closing, and Cancel discards its edits and reopens them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Drawing.Control.Application;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Forms
{
	// The Tc methods as the storm-sewer domain (139) numbers them; the data's TcMethodType holds these.
	using TcMethodTypeEnum = Syrofen.Domain.StormSewer.TcMethodTypeEnum;
	/// <summary>
	/// Overrides the base form's binding, event, text and disposal hooks. EditorModel and
	/// CollectionFormModel are read through the list control and FormModel each time they are used.
	/// </summary>
	public class TimeOfConcentrationEditorForm : SyrofenForm
	{
		/// <summary>
		/// Five generic input slots that are filled in order from slot 1. Depending on the method,
		/// one to five of them are bound and shown, and the rest are hidden.
		/// </summary>
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControl5;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControl4;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControl3;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControl2;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControl1;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl toolBarTimeOfConcentration;
		private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlTc;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlTcList;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Gate checked by DisplayData(int). AddTcMethod sets it to false while the new row is
		/// created and typed, so any display request in that window hides the slots rather than
		/// reading a half-built row.
		/// </summary>
		private bool m_boolAllowRefresh = true;

		/// <summary>
		/// InitializeComponent must run first because it creates every control used below.
		/// </summary>
		public TimeOfConcentrationEditorForm(SyrofenFormModel formmodel) : base(formmodel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// EditorModel is read from this control's CollectionTableModel, so the collection
			// definition is handed to the control before EditorModel is used on the next lines.
			collectionFieldDefinitionControlTcList.CollectionDomainFieldDefinition = CollectionFormModel.CollectionFieldDefinition;

			// If EditorModel is null, casting it gives null. A non-null model that does not
			// implement IListViewEditorModel throws InvalidCastException here.
			listViewControlTc.ListViewModel = (IListViewEditorModel)EditorModel;
			listViewControlTc.ListView.FullRowSelect = true;

			// The help key is passed through as given.
			InitializeHelpEx( buttonHelp, "9099" );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Events are unhooked and the form model is disposed only on explicit disposal.
			// base.Dispose runs in both cases.
			if (disposing)
			{
				// Detaches the toolbar, list and format handlers hooked in InitializeBindings and
				// InitializeEvents.
				DisposeEvents();
				if( base.FormModel != null)
                {
                	base.FormModel.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeOfConcentrationEditorForm));
			this.fieldDefinitionControl5 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControl4 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControl3 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControl2 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControl1 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.toolBarTimeOfConcentration = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.listViewControlTc = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.collectionFieldDefinitionControlTcList = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.SuspendLayout();
			// 
			// fieldDefinitionControl5
			// 
			this.fieldDefinitionControl5.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControl5.FieldDefinition = null;
			this.fieldDefinitionControl5.FieldDefinitionName = null;
			this.fieldDefinitionControl5.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControl5, "fieldDefinitionControl5");
			this.fieldDefinitionControl5.Name = "fieldDefinitionControl5";
			this.fieldDefinitionControl5.ReadOnlyDelegate = null;
			this.fieldDefinitionControl5.StandardCheckBox = false;
			// 
			// fieldDefinitionControl4
			// 
			this.fieldDefinitionControl4.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControl4.FieldDefinition = null;
			this.fieldDefinitionControl4.FieldDefinitionName = null;
			this.fieldDefinitionControl4.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControl4, "fieldDefinitionControl4");
			this.fieldDefinitionControl4.Name = "fieldDefinitionControl4";
			this.fieldDefinitionControl4.ReadOnlyDelegate = null;
			this.fieldDefinitionControl4.StandardCheckBox = false;
			// 
			// fieldDefinitionControl3
			// 
			this.fieldDefinitionControl3.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControl3.FieldDefinition = null;
			this.fieldDefinitionControl3.FieldDefinitionName = null;
			this.fieldDefinitionControl3.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControl3, "fieldDefinitionControl3");
			this.fieldDefinitionControl3.Name = "fieldDefinitionControl3";
			this.fieldDefinitionControl3.ReadOnlyDelegate = null;
			this.fieldDefinitionControl3.StandardCheckBox = false;
			// 
			// fieldDefinitionControl2
			// 
			this.fieldDefinitionControl2.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControl2.FieldDefinition = null;
			this.fieldDefinitionControl2.FieldDefinitionName = null;
			this.fieldDefinitionControl2.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControl2, "fieldDefinitionControl2");
			this.fieldDefinitionControl2.Name = "fieldDefinitionControl2";
			this.fieldDefinitionControl2.ReadOnlyDelegate = null;
			this.fieldDefinitionControl2.StandardCheckBox = false;
			// 
			// fieldDefinitionControl1
			// 
			this.fieldDefinitionControl1.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControl1.FieldDefinition = null;
			this.fieldDefinitionControl1.FieldDefinitionName = null;
			this.fieldDefinitionControl1.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControl1, "fieldDefinitionControl1");
			this.fieldDefinitionControl1.Name = "fieldDefinitionControl1";
			this.fieldDefinitionControl1.ReadOnlyDelegate = null;
			this.fieldDefinitionControl1.StandardCheckBox = false;
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Name = "buttonOk";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			// 
			// toolBarTimeOfConcentration
			// 
			this.toolBarTimeOfConcentration.DeleteStatusDelegate = null;
			resources.ApplyResources(this.toolBarTimeOfConcentration, "toolBarTimeOfConcentration");
			this.toolBarTimeOfConcentration.SyrofenContainerControlModel = null;
			this.toolBarTimeOfConcentration.IsGraphable = false;
			this.toolBarTimeOfConcentration.IsReportable = true;
			this.toolBarTimeOfConcentration.IsTablable = false;
			this.toolBarTimeOfConcentration.Name = "toolBarTimeOfConcentration";
			// 
			// listViewControlTc
			// 
			this.listViewControlTc.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlTc.ListViewLargeImageList = null;
			this.listViewControlTc.ListViewModel = null;
			this.listViewControlTc.ListViewSmallImageList = null;
			resources.ApplyResources(this.listViewControlTc, "listViewControlTc");
			this.listViewControlTc.Name = "listViewControlTc";
			this.listViewControlTc.OverrideDoubleClick = false;
			// 
			// collectionFieldDefinitionControlTcList
			// 
			this.collectionFieldDefinitionControlTcList.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlTcList, "collectionFieldDefinitionControlTcList");
			this.collectionFieldDefinitionControlTcList.Name = "collectionFieldDefinitionControlTcList";
			this.collectionFieldDefinitionControlTcList.NoCollectionDisplayText = "<No Collection>";
			// 
			// TimeOfConcentrationEditorForm
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.toolBarTimeOfConcentration);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.fieldDefinitionControl5);
			this.Controls.Add(this.fieldDefinitionControl4);
			this.Controls.Add(this.fieldDefinitionControl3);
			this.Controls.Add(this.fieldDefinitionControl2);
			this.Controls.Add(this.fieldDefinitionControl1);
			this.Controls.Add(this.listViewControlTc);
			this.Controls.Add(this.collectionFieldDefinitionControlTcList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.FormHelpButton = this.buttonHelp;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TimeOfConcentrationEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Sets the help keyword on the help button only. The form's own help string is set
		/// separately in InitializeBindings.
		/// </summary>
		protected void SetHelpId(string helpid)
		{
			helpProviderSyrofenForm.SetHelpKeyword(buttonHelp, helpid);
		}

		#region Initialization Code
		/// <summary>
		/// Loads the toolbar with the collection's value cast to ITableEditorModel (null if it is
		/// some other type) and with a freshly built add menu, then hooks delete and report.
		/// </summary>
		protected override void InitializeBindings()
		{
			toolBarTimeOfConcentration.LoadToolbar( CollectionFormModel.CollectionFieldDefinition.Value as ITableEditorModel, BuildTcMethodTypeDropDownMenu() );
			toolBarTimeOfConcentration.DeleteClicked += new EventHandler(toolBarTimeOfConcentration_DeleteClicked);
			toolBarTimeOfConcentration.ReportClicked += new EventHandler(toolBarTimeOfConcentration_ReportClicked);
			InitializeHelp(buttonHelp);
			helpProviderSyrofenForm.SetHelpString(this, "35006");
		}

		/// <summary>
		/// Subscribes to list selection, list item and model format changes before picking the
		/// first row. With zero rows, nothing is selected and the slots keep their designer
		/// visibility.
		/// </summary>
		protected override void InitializeEvents()
		{
			listViewControlTc.PositionChanged += new PositionChangeHandler(FlexGridControl_PositionChanged);
			listViewControlTc.ItemsChanged += new ItemsChangedEventHandler(listViewControlTc_ItemsChanged);

			EditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(EditorModel_FormatChanged);

			if ( EditorModel.Count > 0 )
			{
				// Selects row 0 explicitly and displays it directly, without relying on a
				// position-change event to do so.
				EditorModel.Position = 0;
				DisplayData( EditorModel.Position );
				// This refresh runs again after the one inside DisplayData(int). It also covers
				// the case where no TcMethodType binding exists and DisplayData skips its own
				// refresh.
				RefreshBoundControls( this, EventArgs.Empty );
			}

			buttonOk.Click += new EventHandler(buttonOk_Click);
			buttonCancel.Click += new EventHandler(buttonCancel_Click);

		}

		/// <summary>
		/// The caption defaults to the localized collection name. When a domain element id is
		/// positive, it becomes the formatted "CollectionReportTitle" text built from the
		/// collection name, element type name, label and id.
		/// </summary>
		protected override void InitializeText()
		{
			Text = TextManager.Current [ CollectionFormModel.CollectionFieldDefinition.Name  ];
			if ( CollectionFormModel.DomainElementId > 0 )
			{
				// The id is formatted with the invariant culture, so 1234 stays "1234" in every
				// locale.
				Text = TextManager.Current [ "CollectionReportTitle",
											 TextManager.Current [ CollectionFormModel.CollectionFieldDefinition.Name ],
											 CollectionFormModel.DomainElementTypeName,
											 CollectionFormModel. DomainElementLabel,
											 CollectionFormModel.DomainElementId.ToString( CultureInfo.InvariantCulture)
											 ];
			}

			// Button captions are looked up by each control's Name.
			buttonOk.Text = TextManager.Current[ buttonOk.Name ];
			buttonCancel.Text = TextManager.Current [ buttonCancel.Name ];
			buttonHelp.Text = TextManager.Current [ buttonHelp.Name ];
		}

		/// <summary>
		/// Removing with new delegate instances works because delegates compare equal when they
		/// have the same target and method.
		/// </summary>
		protected override void DisposeEvents()
		{
			toolBarTimeOfConcentration.DeleteClicked -= new EventHandler(toolBarTimeOfConcentration_DeleteClicked);
			toolBarTimeOfConcentration.ReportClicked -= new EventHandler(toolBarTimeOfConcentration_ReportClicked);

			listViewControlTc.ItemsChanged -= new ItemsChangedEventHandler(listViewControlTc_ItemsChanged);
			listViewControlTc.PositionChanged -= new PositionChangeHandler(FlexGridControl_PositionChanged);

			EditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(EditorModel_FormatChanged);
		}

		/// <summary>
		/// Shared refresh used by several event handlers. Hidden slots are skipped, so only the
		/// fields of the current layout are redrawn, while the collection grid is always refreshed.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			if (fieldDefinitionControl1.Visible)
			{
				fieldDefinitionControl1.RefreshControls();
			}
			if (fieldDefinitionControl2.Visible)
			{
				fieldDefinitionControl2.RefreshControls();
			}
			if (fieldDefinitionControl3.Visible)
			{
				fieldDefinitionControl3.RefreshControls();
			}
			if (fieldDefinitionControl4.Visible)
			{
				fieldDefinitionControl4.RefreshControls();
			}
			if (fieldDefinitionControl5.Visible)
			{
				fieldDefinitionControl5.RefreshControls();
			}
			collectionFieldDefinitionControlTcList.RefeshControls();
		}
		#endregion

		/// <summary>
		/// Null when FormModel is not a GenericCollectionEditorFormModel. Callers dereference it
		/// without a null check.
		/// </summary>
		protected GenericCollectionEditorFormModel CollectionFormModel
		{
			get
			{
				return base.FormModel as GenericCollectionEditorFormModel;
			}
		}

		/// <summary>
		/// Null if the grid's table model is not a CollectionElementTableEditorModelBase.
		/// </summary>
		protected CollectionElementTableEditorModelBase  EditorModel
		{
			get
			{
				return collectionFieldDefinitionControlTcList.CollectionTableModel
					as CollectionElementTableEditorModelBase;
			}
		}

		/// <summary>
		/// Read only by DisplayData(int) and written only by AddTcMethod.
		/// </summary>
		private bool AllowRefresh 
		{
			get 
			{
				return m_boolAllowRefresh;
			}
			set 
			{
				m_boolAllowRefresh = value;
			}
		}
		
		/// <summary>
		/// Clears all five bindings first, so a slot that stays hidden never keeps a field from the
		/// previous method. Each case then binds its fields in slot order, shows them through
		/// CheckVisible and hides the rest. For example, Carter puts HydraulicLength in slot 1 and
		/// Slope in slot 2 and hides slots 3 to 5, while Eagleson puts Slope in slot 4. A value
		/// that matches no case leaves every binding cleared and every slot's visibility unchanged.
		/// </summary>
		protected virtual void DisplayData(TcMethodTypeEnum tcMethodType)
		{
			fieldDefinitionControl1.FieldDefinition = null;
			fieldDefinitionControl2.FieldDefinition = null;
			fieldDefinitionControl3.FieldDefinition = null;
			fieldDefinitionControl4.FieldDefinition = null;
			fieldDefinitionControl5.FieldDefinition = null;

			switch (tcMethodType)
			{
				case TcMethodTypeEnum.UserDefined:
					// UserDefined takes only a Tc value, so just slot 1 is shown.
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("UserDefinedTcType_TcValue");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.Visible = false;
					fieldDefinitionControl3.Visible = false;
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.Carter:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.Visible = false;
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.Eagleson:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_ManningsN");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicRadius");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl4);
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.EspeyWinslow:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("EspeyWinslowType_ChannelFactor");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("EspeyWinslowType_PercentImpervious");
					CheckVisible(fieldDefinitionControl4);
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.FAA:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("FaaType_OverlandQLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("FaaType_RationalMethodC");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.Hec22ShallowConc:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("Hec22ShallowConcType_InterceptCoefficient");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.Hec22Sheet:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_ManningsN");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.KerbyHathaway:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_ManningsN");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.KirpichPA:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_TcMultiplier");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.KirpichTN:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_TcMultiplier");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.LengthVelocity:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("LengthAndVelocityType_Velocity");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.Visible = false;
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.SCSLag:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("ScsLagType_ScsCN");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.TR55SheetFlow:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_ManningsN");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip");
					CheckVisible(fieldDefinitionControl4);
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.TR55ShallowConc:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("Tr55ShallowConcentratedFlowType_isPaved");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				// Both channel-flow types share the one layout that fills all five slots, adding
				// flow area and wetted perimeter.
				case TcMethodTypeEnum.TR55ChannelFlow:
				case TcMethodTypeEnum.Hec22ChannelFlow:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_FlowArea");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_ManningsN");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl4);
					fieldDefinitionControl5.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_WettedPerimeter");
					CheckVisible(fieldDefinitionControl5);
					break;
				// Friends and Kinematic reuse the FAA overland length field in slot 1.
				case TcMethodTypeEnum.Friends:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("FaaType_OverlandQLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("FriendsType_HortonsRoughness");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				case TcMethodTypeEnum.Kinematic:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("FaaType_OverlandQLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_ManningsN");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl3.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl3);
					fieldDefinitionControl4.Visible = false;
					fieldDefinitionControl5.Visible = false;
					break;
				// None binds length and slope and then hides both slots. Slots 3 to 5 keep
				// whatever visibility they had before.
				case TcMethodTypeEnum.None:
					fieldDefinitionControl1.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_HydraulicLength");
					CheckVisible(fieldDefinitionControl1);
					fieldDefinitionControl2.FieldDefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType_Slope");
					CheckVisible(fieldDefinitionControl2);
					fieldDefinitionControl1.Visible = false;
					fieldDefinitionControl2.Visible = false;
					break;
			}
		}

		/// <summary>
		/// A position of -1 (no selection), or a refresh that AddTcMethod has suppressed, hides all
		/// five slots. Otherwise the row's TcMethodType is read by index through
		/// IPositioningFieldDefinition and cast to the enum to choose the layout. If the model has
		/// no "TcMethodType" binding, nothing changes.
		/// </summary>
		private void DisplayData(int position)
		{
			if (position > -1 && AllowRefresh == true)
			{
				IBindingFieldDefinition bindingdefinition = EditorModel.BindingFieldDefinitionNamed("TcMethodType");
				if (bindingdefinition != null)
				{
					DisplayData((TcMethodTypeEnum)(((IPositioningFieldDefinition)bindingdefinition).GetValueAt( position )));
					RefreshBoundControls( this, EventArgs.Empty );
				}
			}
			else
			{
				fieldDefinitionControl1.Visible = false;
				fieldDefinitionControl2.Visible = false;
				fieldDefinitionControl3.Visible = false;
				fieldDefinitionControl4.Visible = false;
				fieldDefinitionControl5.Visible = false;
			}
		}

		/// <summary>
		/// Builds the add menu with one item per method, each wired to a handler that passes one
		/// enum value to AddTcMethod. There is no item for None. The item order here sets the menu
		/// order and is independent of the switch in DisplayData. Because the method is virtual, a
		/// derived form can return a different menu.
		/// </summary>
		protected virtual ContextMenu BuildTcMethodTypeDropDownMenu()
		{
			ContextMenu contextMenu1 = new ContextMenu();
			MenuItem menuitem = null;

			menuitem = new MenuItem( TextManager.Current[ "tcmethodtypeenum_userdefinedtctype"], new EventHandler ( HandleAddUserDefined ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_cartertype" ], new EventHandler( HandleAddCarter ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_eaglesontype" ], new EventHandler( HandleAddEagleson ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_espeywinslowtype" ], new EventHandler( HandleAddEspeyWinslow ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_faatype" ], new EventHandler( HandleAddFAA ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_kerbyhathawaytype" ], new EventHandler( HandleAddKerbyHathaway ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current[ "tcmethodtypeenum_kirpichpatype" ], new EventHandler( HandleAddKirpichPA ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_kirpichtntype" ], new EventHandler( HandleAddKirpichTN ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_lengthandvelocitytype" ], new EventHandler( HandleAddLengthVelocity ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_scslagtype" ], new EventHandler( HandleAddSCS ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_tr55sheetflowtype" ], new EventHandler( HandleAddTr55Sheet ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_tr55shallowconcentratedflowtype" ], new EventHandler( HandleAddTr55Shallow ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_tr55channelflowtype" ], new EventHandler( HandleAddTr55Channel ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_friends" ], new EventHandler( HandleAddFriends ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtypeenum_kinematicwave" ], new EventHandler( HandleAddKinematicWave ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtype_hec22sheetflowtype" ], new EventHandler( HandleAddHEC22Sheet ) );
			contextMenu1.MenuItems.Add( menuitem );

			menuitem = new MenuItem( TextManager.Current [ "tcmethodtype_hec22shallowconcentratedflowtype" ], new EventHandler( HandleAddHEC22Conc ) );
			contextMenu1.MenuItems.Add( menuitem );

			// The HEC-22 open channel/pipe item adds Hec22ChannelFlow, which shares the TR-55
			// channel layout.
			menuitem = new MenuItem( TextManager.Current [ "tcmethodtype_hec22openchannelpipeflowtype" ], new EventHandler( HandleAddHEC22PipeFlow ) );
			contextMenu1.MenuItems.Add( menuitem );

			return contextMenu1;
		}

		/// <summary>
		/// Writes Visible only when the control is hidden, so an already visible slot is left
		/// untouched.
		/// </summary>
		protected void CheckVisible(FieldDefinitionControl fdc)
		{
			if (!fdc.Visible)
			{
				fdc.Visible = true;
			}
		}

		/// <summary>
		/// Adds a row of the given method and puts the caret in its first input.
		/// </summary>
		protected void AddTcMethod(TcMethodTypeEnum tcMethod)
		{
			// Moves focus off any slot input before the collection changes.
			buttonHelp.Focus();
			// Suppresses DisplayData(int) until the new row has its TcMethodType, because that
			// method reads the type from the row.
			AllowRefresh = false;
			// AddNew returns the new row's position, which is reselected further down.
			int position = EditorModel.AddNew();
			IBindingFieldDefinition bindingdefinitionTcMethodType = EditorModel.BindingFieldDefinitionNamed("TcMethodType");
			// Stamps the method on the row just added.
			bindingdefinitionTcMethodType.Value = tcMethod;
			// EndEdit commits the new row, and BeginEdit reopens editing so the user's input lands
			// in an open edit.
			EditorModel.EndEdit();
			EditorModel.BeginEdit();
			// Refreshes the grid so the new row is listed before it is selected.
			collectionFieldDefinitionControlTcList.RefeshControls();
			AllowRefresh = true;
			// Refresh is re-enabled before Position is set, so the selection change is no longer
			// suppressed.
			EditorModel.Position = position;
			// Uses the known method directly instead of reading it back from the row.
			DisplayData(tcMethod);
			RefreshBoundControls( this, EventArgs.Empty );

			// Selects slot 1's input and all of its text, treating the input as a TextBox, so the
			// first keystroke replaces the default value.
			fieldDefinitionControl1.ActiveInputControl.Select();
			((System.Windows.Forms.TextBox)fieldDefinitionControl1.ActiveInputControl).SelectionStart = 0;
			((System.Windows.Forms.TextBox)fieldDefinitionControl1.ActiveInputControl).SelectionLength = ((System.Windows.Forms.TextBox)fieldDefinitionControl1.ActiveInputControl).Text.Length;
		}

		#region Event Handlers
		/// <summary>
		/// Each handler below maps one menu item to one enum value, for example HandleAddSCS to
		/// SCSLag and HandleAddHEC22PipeFlow to Hec22ChannelFlow.
		/// </summary>
		private void HandleAddUserDefined(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.UserDefined);
		}

		private void HandleAddCarter(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.Carter);
		}

		private void HandleAddEagleson(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.Eagleson);
		}

		private void HandleAddFAA(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.FAA);
		}

		private void HandleAddKerbyHathaway(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.KerbyHathaway);
		}

		private void HandleAddKirpichTN(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.KirpichTN);
		}

		private void HandleAddLengthVelocity(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.LengthVelocity);
		}

		private void HandleAddSCS(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.SCSLag);
		}

		private void HandleAddTr55Sheet(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.TR55SheetFlow);
		}

		private void HandleAddTr55Shallow(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.TR55ShallowConc);
		}

		private void HandleAddTr55Channel(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.TR55ChannelFlow);
		}

		private void HandleAddEspeyWinslow(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.EspeyWinslow);
		}

		private void HandleAddFriends(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.Friends);
		}

		private void HandleAddKinematicWave(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.Kinematic);
		}

		private void HandleAddHEC22Sheet(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.Hec22Sheet);
		}

		private void HandleAddHEC22Conc(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.Hec22ShallowConc);
		}

		private void HandleAddHEC22PipeFlow(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.Hec22ChannelFlow);
		}

		private void HandleAddKirpichPA(object aobject, EventArgs e)
		{
			AddTcMethod(TcMethodTypeEnum.KirpichPA);
		}

		/// <summary>
		/// Rebinds the layout for the new selection and then refreshes. The refresh also runs when
		/// DisplayData has hidden every slot for position -1.
		/// </summary>
		private void FlexGridControl_PositionChanged(object aobject, PositionEventArgs apea)
		{
			DisplayData(apea.Position);
			RefreshBoundControls(aobject, apea);
		}

		/// <summary>
		/// Item changes only redraw the current layout and do not rebind it.
		/// </summary>
		private void listViewControlTc_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			RefreshBoundControls(aobject, e);
		}

		/// <summary>
		/// DialogResult is set before Close. The grid's leave handling runs before the element
		/// editor model is committed, and the commit is skipped when there is no element editor
		/// model.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			collectionFieldDefinitionControlTcList.HandleLeave();
			if (CollectionFormModel.ElementEditorModel != null)
			{
				CollectionFormModel.ElementEditorModel.Commit();
			}
			this.Close();
		}
		
		/// <summary>
		/// The designer also gives this button DialogResult.Cancel and makes it the form's
		/// CancelButton. CancelEdit discards pending element edits, and BeginEdit reopens editing
		/// so the model stays in an edit state.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			if (CollectionFormModel.ElementEditorModel != null)
			{
				CollectionFormModel.ElementEditorModel.CancelEdit();
				CollectionFormModel.ElementEditorModel.BeginEdit();
			}
			this.Close();
			
		}

		/// <summary>
		/// Format changes, such as units or display precision reported by the model, only redraw
		/// the bound controls.
		/// </summary>
		private void EditorModel_FormatChanged( object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea )
		{
			RefreshBoundControls( aobject, afea );
		}
		#endregion

		#region Toolbar events

		/// <summary>
		/// Takes the same commit steps as OK, with focus first moved to the OK button, but the form
		/// stays open while the report opens with this form passed to it.
		/// </summary>
		private void toolBarTimeOfConcentration_ReportClicked(object sender, EventArgs e)
		{
			buttonOk.Select();
			collectionFieldDefinitionControlTcList.HandleLeave();
			if (CollectionFormModel.ElementEditorModel != null)
			{
				CollectionFormModel.ElementEditorModel.Commit();
			}

			( FormModel as GenericCollectionEditorFormModel ).OpenReport( this );
		}

		/// <summary>
		/// Acts only when a row is selected. The list view deletes its selected items.
		/// </summary>
		private void toolBarTimeOfConcentration_DeleteClicked(object sender, EventArgs e)
		{
			if( EditorModel.Position > -1 )
				listViewControlTc.DeleteSelectedItems();
		}
		#endregion

	}
}
