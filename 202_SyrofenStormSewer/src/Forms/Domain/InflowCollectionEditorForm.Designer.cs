	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows.Forms;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Support.Support;

	namespace Syrofen.StormSewer.Forms.Domain
	{
		public class InflowCollectionEditorForm : SyrofenForm
		{
			//##########################################################
			// IDE Managed Components
			//##########################################################
			#region " Windows Form Designer generated code "
			private Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlHydrographLoad;
			private Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlInflow;
			private System.Windows.Forms.Button buttonHelp;
			private System.Windows.Forms.Button buttonCancel;
			private System.Windows.Forms.Button buttonOk;
			private Framework.Windows.Forms.Components.ListViewControl listViewControlInflow;
			private Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlInflow;
			private Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlHydrographLoad;
			private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFixedLoad;
			private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBaseLoad;
			private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPattern;
			private System.ComponentModel.Container components = null;

			public InflowCollectionEditorForm( Framework.Application.SyrofenFormModel formmodel ):
				base( formmodel )
			{
				//This call is required by the Windows Form Designer.
				InitializeComponent();

				this.collectionFieldDefinitionControlInflow.CollectionDomainFieldDefinition = this.InflowCollectionFieldDefinition;
				this.listViewControlInflow.ListViewModel = (Syrofen.Framework.Adapting.IListViewEditorModel)this.collectionFieldDefinitionControlInflow.FlexGridControl.TableModel;
				this.listViewControlInflow.ListView.FullRowSelect = true;
			}

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if( components != null )
						components.Dispose();
				}
				base.Dispose( disposing );
			}

			//##########################################################
			// Private Methods
			//##########################################################
			#region Private Methods

			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( InflowCollectionEditorForm ) );
				this.fieldDefinitionControlFixedLoad = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
				this.collectionFieldDefinitionControlHydrographLoad = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
				this.buttonHelp = new System.Windows.Forms.Button();
				this.buttonCancel = new System.Windows.Forms.Button();
				this.buttonOk = new System.Windows.Forms.Button();
				this.collectionFieldDefinitionControlInflow = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
				this.listViewControlInflow = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
				this.collectionEditorToolbarUserControlInflow = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
				this.collectionEditorToolbarUserControlHydrographLoad = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
				this.fieldDefinitionControlBaseLoad = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
				this.fieldDefinitionControlPattern = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
				this.SuspendLayout();
				// 
				// fieldDefinitionControlFixedLoad
				// 
				this.fieldDefinitionControlFixedLoad.BackColor = System.Drawing.SystemColors.Control;
				this.fieldDefinitionControlFixedLoad.FieldDefinition = null;
				this.fieldDefinitionControlFixedLoad.FieldDefinitionName = null;
				this.fieldDefinitionControlFixedLoad.InputBackColor = System.Drawing.Color.Empty;
				resources.ApplyResources( this.fieldDefinitionControlFixedLoad, "fieldDefinitionControlFixedLoad" );
				this.fieldDefinitionControlFixedLoad.Name = "fieldDefinitionControlFixedLoad";
				this.fieldDefinitionControlFixedLoad.ReadOnlyDelegate = null;
				this.fieldDefinitionControlFixedLoad.StandardCheckBox = false;
				// 
				// collectionFieldDefinitionControlHydrographLoad
				// 
				this.collectionFieldDefinitionControlHydrographLoad.CollectionDomainFieldDefinition = null;
				resources.ApplyResources( this.collectionFieldDefinitionControlHydrographLoad, "collectionFieldDefinitionControlHydrographLoad" );
				this.collectionFieldDefinitionControlHydrographLoad.Name = "collectionFieldDefinitionControlHydrographLoad";
				this.collectionFieldDefinitionControlHydrographLoad.NoCollectionDisplayText = "<No Collection>";
				// 
				// buttonHelp
				// 
				resources.ApplyResources(this.buttonHelp, "buttonHelp");
				this.buttonHelp.Name = "buttonHelp";
				// 
				// buttonCancel
				// 
				resources.ApplyResources( this.buttonCancel, "buttonCancel" );
				this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.buttonCancel.Name = "buttonCancel";
				// 
				// buttonOk
				// 
				resources.ApplyResources( this.buttonOk, "buttonOk" );
				this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.buttonOk.Name = "buttonOk";
				// 
				// collectionFieldDefinitionControlInflow
				// 
				this.collectionFieldDefinitionControlInflow.CollectionDomainFieldDefinition = null;
				resources.ApplyResources( this.collectionFieldDefinitionControlInflow, "collectionFieldDefinitionControlInflow" );
				this.collectionFieldDefinitionControlInflow.Name = "collectionFieldDefinitionControlInflow";
				this.collectionFieldDefinitionControlInflow.NoCollectionDisplayText = "<No Collection>";
				// 
				// listViewControlInflow
				// 
				this.listViewControlInflow.BackColor = System.Drawing.SystemColors.Window;
				this.listViewControlInflow.ListViewLargeImageList = null;
				this.listViewControlInflow.ListViewModel = null;
				this.listViewControlInflow.ListViewSmallImageList = null;
				resources.ApplyResources( this.listViewControlInflow, "listViewControlInflow" );
				this.listViewControlInflow.Name = "listViewControlInflow";
				this.listViewControlInflow.OverrideDoubleClick = false;
				// 
				// collectionEditorToolbarUserControlInflow
				// 
				this.collectionEditorToolbarUserControlInflow.DeleteStatusDelegate = null;
				this.collectionEditorToolbarUserControlInflow.SyrofenContainerControlModel = null;
				this.collectionEditorToolbarUserControlInflow.IsGraphable = false;
				this.collectionEditorToolbarUserControlInflow.IsReportable = true;
				this.collectionEditorToolbarUserControlInflow.IsTablable = false;
				resources.ApplyResources( this.collectionEditorToolbarUserControlInflow, "collectionEditorToolbarUserControlInflow" );
				this.collectionEditorToolbarUserControlInflow.Name = "collectionEditorToolbarUserControlInflow";
				// 
				// collectionEditorToolbarUserControlHydrographLoad
				// 
				this.collectionEditorToolbarUserControlHydrographLoad.DeleteStatusDelegate = null;
				this.collectionEditorToolbarUserControlHydrographLoad.SyrofenContainerControlModel = null;
				this.collectionEditorToolbarUserControlHydrographLoad.IsGraphable = false;
				this.collectionEditorToolbarUserControlHydrographLoad.IsReportable = true;
				this.collectionEditorToolbarUserControlHydrographLoad.IsTablable = false;
				resources.ApplyResources( this.collectionEditorToolbarUserControlHydrographLoad, "collectionEditorToolbarUserControlHydrographLoad" );
				this.collectionEditorToolbarUserControlHydrographLoad.Name = "collectionEditorToolbarUserControlHydrographLoad";
				// 
				// fieldDefinitionControlBaseLoad
				// 
				this.fieldDefinitionControlBaseLoad.BackColor = System.Drawing.SystemColors.Control;
				this.fieldDefinitionControlBaseLoad.FieldDefinition = null;
				this.fieldDefinitionControlBaseLoad.FieldDefinitionName = null;
				this.fieldDefinitionControlBaseLoad.InputBackColor = System.Drawing.Color.Empty;
				resources.ApplyResources( this.fieldDefinitionControlBaseLoad, "fieldDefinitionControlBaseLoad" );
				this.fieldDefinitionControlBaseLoad.Name = "fieldDefinitionControlBaseLoad";
				this.fieldDefinitionControlBaseLoad.ReadOnlyDelegate = null;
				this.fieldDefinitionControlBaseLoad.StandardCheckBox = false;
				// 
				// fieldDefinitionControlPattern
				// 
				this.fieldDefinitionControlPattern.BackColor = System.Drawing.SystemColors.Control;
				this.fieldDefinitionControlPattern.FieldDefinition = null;
				this.fieldDefinitionControlPattern.FieldDefinitionName = null;
				this.fieldDefinitionControlPattern.InputBackColor = System.Drawing.Color.Empty;
				resources.ApplyResources( this.fieldDefinitionControlPattern, "fieldDefinitionControlPattern" );
				this.fieldDefinitionControlPattern.Name = "fieldDefinitionControlPattern";
				this.fieldDefinitionControlPattern.ReadOnlyDelegate = null;
				this.fieldDefinitionControlPattern.StandardCheckBox = false;
				// 
				// InflowCollectionEditorForm
				// 
				resources.ApplyResources( this, "$this" );
				this.Controls.Add(this.fieldDefinitionControlPattern);
				this.Controls.Add(this.fieldDefinitionControlBaseLoad);
				this.Controls.Add(this.buttonHelp);
				this.Controls.Add(this.buttonCancel);
				this.Controls.Add(this.buttonOk);
				this.Controls.Add(this.collectionFieldDefinitionControlInflow);
				this.Controls.Add(this.listViewControlInflow);
				this.Controls.Add(this.collectionEditorToolbarUserControlInflow);
				this.Controls.Add(this.fieldDefinitionControlFixedLoad);
				this.Controls.Add(this.collectionEditorToolbarUserControlHydrographLoad);
				this.Controls.Add(this.collectionFieldDefinitionControlHydrographLoad);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "InflowCollectionEditorForm";
				this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
				this.ShowInTaskbar = false;
				this.ResumeLayout( false );
			}
			#endregion //Private Methods

			#endregion //Windows Form Designer generated code

			//##########################################################
			// Private Properties
			//##########################################################
			#region Private Properties

			private bool AllowRefresh = true;

			private Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel GenericFormModel
			{
				get
				{
					return (Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel)FormModel;
				}
			}

			private Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel GenericCollectionEditorFormModel
			{
				get
				{
					return (Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel)FormModel;
				}
			}

			private Framework.Adapting.CollectionDomainFieldDefinition InflowCollectionFieldDefinition
			{
				get
				{
					if( this.GenericFormModel.CollectionFieldDefinition == null )
					{
						this.GenericFormModel.CollectionFieldDefinition = (Framework.Adapting.CollectionDomainFieldDefinition)GenericFormModel.ElementEditorModel.FieldDefinitionNamed( "InflowList" );
					}

					return this.GenericFormModel.CollectionFieldDefinition;
				}
			}			

			private StormSewer.EditorModel.Collections.StormSewerCollectionElementTableEditorModelBase InflowTableModel
			{
				get
				{
					return (StormSewer.EditorModel.Collections.StormSewerCollectionElementTableEditorModelBase)
						this.collectionFieldDefinitionControlInflow.CollectionTableModel;
				}
			}

			private Framework.Adapting.CollectionDomainFieldDefinition hydrographload;
			private Framework.Adapting.CollectionDomainFieldDefinition HydrographLoadCollection
			{
				get
				{
					return this.hydrographload;
				}
			}

			#endregion Private Properties

			//##########################################################
			// Protected Methods
			//##########################################################
			#region Protected Methods

			protected override void InitializeBindings()
			{
				this.InitializeHelpEx(this.buttonHelp, "35017");
				this.hydrographload = (Framework.Adapting.CollectionDomainFieldDefinition)this.InflowTableModel.FieldDefinitionNamed("InflowHydrographList");
				this.collectionFieldDefinitionControlHydrographLoad.CollectionDomainFieldDefinition = this.HydrographLoadCollection;
				this.fieldDefinitionControlFixedLoad.FieldDefinition = this.InflowTableModel.BindingFieldDefinitionNamed( "FixedLoadType_FixedLoad" );

				if( this.IsSanitary )
				{
					this.fieldDefinitionControlBaseLoad.FieldDefinition = this.InflowTableModel.BindingFieldDefinitionNamed( "InflowPatternType_BaseInflow" );
					this.fieldDefinitionControlPattern.FieldDefinition = this.InflowTableModel.BindingFieldDefinitionNamed( "InflowPatternType_InflowPattern" );
					this.fieldDefinitionControlPattern.ActiveInputControl.Width = this.fieldDefinitionControlPattern.ActiveInputControl.Width + 75;
					this.fieldDefinitionControlPattern.ExtraEditButton.Left = this.fieldDefinitionControlPattern.ActiveInputControl.Left + this.fieldDefinitionControlPattern.ActiveInputControl.Width + 6;
					this.fieldDefinitionControlPattern.UnitLabel.Visible = false;
				}

				this.collectionEditorToolbarUserControlInflow.LoadToolbar( this.InflowTableModel, this.NewContextMenu() );

				this.collectionEditorToolbarUserControlInflow.ReportClicked += new EventHandler( collectionEditorToolbarUserControlInflow_ReportClicked );
				this.collectionEditorToolbarUserControlInflow.ToolbarHasFocus += new EventHandler( collectionEditorToolbarUserControlInflow_ToolbarHasFocus );
				this.collectionEditorToolbarUserControlInflow.DeleteClicked += new EventHandler( collectionEditorToolbarUserControlInflow_DeleteClicked );

				this.collectionEditorToolbarUserControlHydrographLoad.LoadToolbar( this.collectionFieldDefinitionControlHydrographLoad.FlexGridControl.TableModel );
				this.collectionEditorToolbarUserControlHydrographLoad.IsReportable = false;
				this.collectionEditorToolbarUserControlHydrographLoad.IsGraphable = true;

				this.collectionEditorToolbarUserControlHydrographLoad.GraphClicked += new EventHandler( collectionEditorToolbarUserControlHydrographLoad_GraphClicked );
				this.collectionEditorToolbarUserControlHydrographLoad.DeleteClicked += new EventHandler( collectionEditorToolbarUserControlHydrographLoad_DeleteClicked );
			}

			protected override void InitializeEvents()
			{
				this.listViewControlInflow.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler( listViewControlInflow_PositionChanged );
				this.listViewControlInflow.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler( listViewControlInflow_ItemsChanged );
				this.InflowTableModel.FormatChanged += new Framework.Support.FormatChangeHandler( InflowTableModel_FormatChanged );

				if( this.InflowTableModel.Count > 0 )
				{
					this.InflowTableModel.Position = 0;
					this.DisplayControl( this.InflowTableModel.Position );
					this.RefreshBoundControls( this, EventArgs.Empty );
				}

				this.buttonOk.Click += new EventHandler( buttonOk_Click );
				this.buttonCancel.Click += new EventHandler( buttonCancel_Click );
				this.listViewControlInflow.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler( listViewControlInflow_MenuRequested );
			}

			protected override void InitializeText()
			{
				this.Text = TextManager.Current[ this.InflowCollectionFieldDefinition.Name ];

				if( this.GenericCollectionEditorFormModel.DomainElementId > 0 )
				{
					this.Text = TextManager.Current[ "CollectionReportTitle",
						TextManager.Current[ this.InflowCollectionFieldDefinition.Name ],
						this.GenericCollectionEditorFormModel.DomainElementTypeName,
						this.GenericCollectionEditorFormModel.DomainElementLabel,
						this.GenericCollectionEditorFormModel.DomainElementId.ToString( CultureInfo.InvariantCulture ) ];
				}

				this.buttonOk.Text = TextManager.Current[ this.buttonOk.Name ];
				this.buttonCancel.Text = TextManager.Current[ this.buttonCancel.Name ];
				this.buttonHelp.Text = TextManager.Current[ this.buttonHelp.Name ];
			}

			protected override void DisposeEvents()
			{
				this.collectionEditorToolbarUserControlInflow.ReportClicked -= new EventHandler( collectionEditorToolbarUserControlInflow_ReportClicked );
				this.collectionEditorToolbarUserControlInflow.ToolbarHasFocus -= new EventHandler( collectionEditorToolbarUserControlInflow_ToolbarHasFocus );
				this.collectionEditorToolbarUserControlInflow.DeleteClicked -= new EventHandler( collectionEditorToolbarUserControlInflow_DeleteClicked );

				this.collectionEditorToolbarUserControlHydrographLoad.GraphClicked -= new EventHandler( collectionEditorToolbarUserControlHydrographLoad_GraphClicked );
				this.collectionEditorToolbarUserControlHydrographLoad.DeleteClicked -= new EventHandler( collectionEditorToolbarUserControlHydrographLoad_DeleteClicked );

				this.listViewControlInflow.PositionChanged -= new Syrofen.Framework.Adapting.PositionChangeHandler( listViewControlInflow_PositionChanged );
				this.listViewControlInflow.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler( listViewControlInflow_ItemsChanged );
				this.InflowTableModel.FormatChanged -= new Framework.Support.FormatChangeHandler( InflowTableModel_FormatChanged );
				this.listViewControlInflow.MenuRequested -= new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler( listViewControlInflow_MenuRequested );
			}

			protected override void RefreshBoundControls( object aoSender, EventArgs aea )
			{
				this.fieldDefinitionControlFixedLoad.RefreshControls();

				if( this.IsSanitary )
				{
					this.fieldDefinitionControlBaseLoad.RefreshControls();

					if( this.fieldDefinitionControlPattern.Visible )
					{
						this.fieldDefinitionControlPattern.RefreshControls();
					}
				}

				this.collectionFieldDefinitionControlHydrographLoad.RefeshControls();
				this.collectionFieldDefinitionControlInflow.RefeshControls();
			}

			#endregion //Protected Methods

			//##########################################################
			// Private Methods
			//##########################################################
			#region Private Methods
			private void DisplayControl( int position )
			{
				if( position > -1 && AllowRefresh )
				{
					Framework.Adapting.IBindingFieldDefinition inflowtype = this.InflowTableModel.BindingFieldDefinitionNamed( "InflowType" );

					if( inflowtype != null )
					{
						this.DisplayControl( ( StormSewer.InflowTypeEnum ) inflowtype.Value );
						this.RefreshBoundControls( this, EventArgs.Empty );
					}
				}
				else
				{
					this.fieldDefinitionControlFixedLoad.Visible = false;
					this.collectionEditorToolbarUserControlHydrographLoad.Visible = false;
					this.collectionFieldDefinitionControlHydrographLoad.Visible = false;
				}
			}

			private void DisplayControl( InflowTypeEnum inflowtype )
			{
				this.fieldDefinitionControlFixedLoad.Visible = false;
				this.collectionEditorToolbarUserControlHydrographLoad.Visible = false;
				this.collectionFieldDefinitionControlHydrographLoad.Visible = false;
				this.fieldDefinitionControlBaseLoad.Visible = false;
				this.fieldDefinitionControlPattern.Visible = false;

				switch( inflowtype )
				{
					case InflowTypeEnum.FixedLoadType:
						this.fieldDefinitionControlFixedLoad.Visible = true;
						this.collectionEditorToolbarUserControlHydrographLoad.Visible = false;
						this.collectionFieldDefinitionControlHydrographLoad.Visible = false;
						break;
					case InflowTypeEnum.HydrographLoadType:
						this.fieldDefinitionControlFixedLoad.Visible = false;
						this.collectionEditorToolbarUserControlHydrographLoad.Visible = true;
						this.collectionFieldDefinitionControlHydrographLoad.Visible = true;
						break;
					case InflowTypeEnum.InflowPatternType:
						this.collectionEditorToolbarUserControlHydrographLoad.Visible = false;
						this.collectionFieldDefinitionControlHydrographLoad.Visible = false;
						this.fieldDefinitionControlFixedLoad.Visible = false;
						this.fieldDefinitionControlBaseLoad.Visible = true;
						this.fieldDefinitionControlPattern.Visible = true;
						break;
				}
			}

			private ContextMenu NewContextMenu()
			{
				ContextMenu contextmenu = new ContextMenu();
				MenuItem menuitem = null;

				menuitem = new MenuItem( TextManager.Current[ "inflowtypeenum_fixedloadtype" ], new EventHandler( this.HandleAddFixedLoad ) );
				contextmenu.MenuItems.Add( menuitem );

				menuitem = new MenuItem( TextManager.Current[ "inflowtypeenum_hydrographloadtype" ], new EventHandler( this.HandleAddHydrographLoad ) );
				contextmenu.MenuItems.Add( menuitem );

				if( this.IsSanitary )
				{
					menuitem = new MenuItem( TextManager.Current[ "inflowtypeenum_patternloadtype" ], new EventHandler( this.HandleAddInflowPattern ) );
					contextmenu.MenuItems.Add( menuitem );
				}

				return contextmenu;
			}

			private void AddInflowType( InflowTypeEnum inflowtype )
			{
				this.buttonHelp.Focus();
				this.AllowRefresh = false;
				int position = this.InflowTableModel.AddNew();

				Framework.Adapting.IBindingFieldDefinition inflowtypefielddefinition = this.InflowTableModel.BindingFieldDefinitionNamed( "InflowType" );
				inflowtypefielddefinition.Value = inflowtype;

				this.InflowTableModel.EndEdit();
				this.InflowTableModel.BeginEdit();
				this.AllowRefresh = true;
				this.InflowTableModel.Position = position;
				this.DisplayControl( inflowtype );
				this.RefreshBoundControls( this, EventArgs.Empty );
				this.collectionFieldDefinitionControlHydrographLoad.ForceRefreshBindings();
			}

			#endregion //Private Methods

			//##########################################################
			// UI Events
			//##########################################################
			#region UI Events
			private void buttonOk_Click( object sender, EventArgs e )
			{
				this.collectionFieldDefinitionControlHydrographLoad.HandleLeave();
				this.collectionFieldDefinitionControlInflow.HandleLeave();
				( (StormSewer.Application.InflowCollectionEditorFormModel) this.GenericCollectionEditorFormModel ).Commit(
					this.collectionFieldDefinitionControlInflow.CollectionDomainFieldDefinition.GetAttribute(),
					( (Framework.Adapting.CollectionElementTableEditorModelBase) this.collectionFieldDefinitionControlInflow.CollectionTableModel ).CollectionFieldListManager,
					this.GenericFormModel.DomainElementId );

				this.GenericFormModel.ElementEditorModel.Commit();
			}

			private void buttonCancel_Click( object sender, EventArgs e )
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}

			private void listViewControlInflow_PositionChanged( object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea )
			{
				if( !this.AllowRefresh )
					return;
				this.DisplayControl( apea.Position );
				this.RefreshBoundControls( aobject, apea );
			}

			private void HandleAddFixedLoad( Object aobject, EventArgs e )
			{
				this.AddInflowType( InflowTypeEnum.FixedLoadType );
			}

			private void HandleAddHydrographLoad( Object aobject, EventArgs e )
			{
				this.AddInflowType( InflowTypeEnum.HydrographLoadType );
			}

			private void HandleAddInflowPattern( object sender, EventArgs e )
			{
				AddInflowType( InflowTypeEnum.InflowPatternType );
			}

			private void listViewControlInflow_ItemsChanged( object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e )
			{
				RefreshBoundControls( aobject, e );
			}

			private void collectionEditorToolbarUserControlHydrographLoad_GraphClicked( object sender, System.EventArgs e )
			{
				this.buttonOk.Select();
				this.collectionFieldDefinitionControlHydrographLoad.HandleLeave();

				Framework.Application.GenericGraphViewerFormModel formmodel =
					( Framework.Application.GenericGraphViewerFormModel )
					this.GenericCollectionEditorFormModel.NewGenericGraphViewerFormModel( this.HydrographLoadCollection );

				Syrofen.Drawing.Control.Forms.GenericGraphViewerForm form = new Syrofen.Drawing.Control.Forms.GenericGraphViewerForm( formmodel );

				Framework.Windows.Forms.Library.FormLibrary.Show( form, this.GenericCollectionEditorFormModel.OwnerWindow );
			}

			private void collectionEditorToolbarUserControlInflow_ReportClicked( object sender, System.EventArgs e )
			{
				this.buttonOk.Focus();
				this.collectionFieldDefinitionControlHydrographLoad.HandleLeave();
				this.collectionFieldDefinitionControlInflow.HandleLeave();

				Graphics graphics = null;

				try
				{
					if( this.GenericCollectionEditorFormModel.MeasureStringDelegate == null )
					{
						graphics = this.CreateGraphics();
						this.GenericCollectionEditorFormModel.MeasureStringDelegate = new Framework.Windows.Forms.Support.MeasureStringDelegate( graphics.MeasureString );
					}
					this.GenericCollectionEditorFormModel.OpenReport( this );
				}
				finally
				{
					if( graphics != null )
					{
						this.GenericCollectionEditorFormModel.MeasureStringDelegate = null;
						graphics.Dispose();
					}

					graphics = null;
				}
			}

			private void collectionEditorToolbarUserControlInflow_ToolbarHasFocus( object sender, System.EventArgs e )
			{
				this.buttonOk.Select();
			}

			private void InflowTableModel_FormatChanged( object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea )
			{
				RefreshBoundControls( aobject, afea );
			}

			private Boolean IsSanitary
			{
				get
				{
					return
						this.FormModel.ApplicationDescription.HmiProduct != (int)HmiProductBeta.CulvertMaster &&
						this.FormModel.ApplicationDescription.HmiProduct != HmiProduct.StormCAD &&
						this.SupportsPatternLoad( Syrofen.Domain.StandardDomainElementTypeName.GetStandardDomainElementTypeName( this.GenericCollectionEditorFormModel.DomainElementTypeId ) );
				}
			}

			private Boolean SupportsPatternLoad( String elementTypeName )
			{
				switch( elementTypeName )
				{
					case "Catchment":
					case "Outfall":
						return false;
				}

				return true;
			}

			private void collectionEditorToolbarUserControlInflow_DeleteClicked( object sender, System.EventArgs e )
			{
				if( this.InflowTableModel.Position > -1 )
				{
					( (StormSewer.EditorModel.Collections.InflowListCollectionFieldDefinition) this.collectionFieldDefinitionControlInflow.CollectionDomainFieldDefinition ).DeleteHydrograph( this.InflowTableModel.Position );

					this.listViewControlInflow.DeleteSelectedItems();
				}
			}

			private void collectionEditorToolbarUserControlHydrographLoad_DeleteClicked( object sender, System.EventArgs e )
			{
				this.collectionFieldDefinitionControlHydrographLoad.FlexGridControl.DeleteSelectedItems();
			}

			private void listViewControlInflow_MenuRequested( object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e )
			{
				e.ContextMenu.MenuItems.Clear();
			}
			#endregion //UI Events
		}
	}
