/*
 * Shows customer external data in a flex grid inside a modeless window, with a toolbar for
 * copying, re-running the setup dialog, reloading data from an external database, zooming the map
 * to a customer, and help. The constructor stores the models and binds them to the grid. Event
 * setup hooks the quit signal and the grid's row menu. Load builds the toolbar images and fills
 * the status bar count. Edit swaps in new form and table models from the setup dialog. Refresh
 * reloads rows for the customer IDs that ShowCustomerExtDTable.GetSelectedElements returns, and
 * that class also opens the form through the modeless form registry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.ModelBuilder;
using Syrofen.ModelBuilder.Forms;
using Syrofen.ModelBuilder.Support;
using Syrofen.Domain;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

namespace Syrofen.Drawing.Control.Forms
{
	public class CustomerExtDForm : SyrofenModelessForm
	{

		#region Fields

		private FlexGridControl flexGridControlCustomers;
		private ToolBar toolBar;
		private ToolBarButton toolBarButtonCopy;
		private ToolBarButton toolBarButtonEdit;
		private ToolBarButton toolBarButtonRefresh;
		private ToolBarButton toolBarButtonZoomTo;
		private ToolBarButton toolBarButtonHelp;
        private ToolBarButton toolBarButtonSep1;
        private ToolBarButton toolBarButtonSep2;
        private ToolBarButton toolBarButtonSep3;
        private ToolBarButton toolBarButtonSep4;

		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.StatusBar statusBar;
		protected System.Windows.Forms.StatusBarPanel statusBarPanel;

		/// <summary>
		/// EditorModel reads through this field, so after a successful Edit both zooming and
		/// refreshing use the element manager of the new setup.
		/// </summary>
		private CustomerExtDFormModel m_formModel = null;

		private IProjectApplicationModel m_applicationModel;
		/// <summary>
		/// Bound to the grid, and its Count is the visible figure in the status bar; Edit replaces
		/// it with a new table model.
		/// </summary>
		private ITableEditorModel m_tableModel;
		private ISyrofenArcGisHelper m_arcGisHelper;

		#endregion

		/// <summary>
		/// The application model is cast to IProjectApplicationModel, so callers must pass one.
		/// InitializeComponent must run first because it creates the grid that is bound below, and
		/// the header row is resized only after a table model is attached.
		/// </summary>
		public CustomerExtDForm( CustomerExtDFormModel formModel, CustomerExtDTableModel tableModel, IApplicationModel aAplicationModel, ISyrofenArcGisHelper arcGisHelper )
			: base( formModel )
		{
			m_applicationModel = (IProjectApplicationModel)aAplicationModel;
			m_formModel = formModel;
			m_tableModel = tableModel;
			m_arcGisHelper = arcGisHelper;
			
			InitializeComponent();

			flexGridControlCustomers.TableModel = m_tableModel;
			flexGridControlCustomers.ApplicationModel = aAplicationModel;
			flexGridControlCustomers.ResizeHeaderRow();
		}

		protected override void InitializeEvents()
		{
			// On Quit the form closes itself.
			if ( FormModel != null )
				FormModel.Quit += FormModel_Quit;
			
			base.InitializeEvents();

			flexGridControlCustomers.FlexGridRowMenuRequested += HandleRowMenuRequested;
		}

		protected override void DisposeEvents()
		{
			// Unhooks the row-menu handler before the base class removes its own events, but only
			// when the form model is a FlexTableFormModel.
			if ( FormModel is FlexTableFormModel )
			{
				flexGridControlCustomers.FlexGridRowMenuRequested -=
					new FlexGridRowMenuRequestedHandler( HandleRowMenuRequested );
			}

			base.DisposeEvents();
		}

		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			// The container may still be null here. Creating it lets the image list be disposed
			// along with the form's other components.
			if ( components == null )
				components = new System.ComponentModel.Container();

			// Images are added in the order that the ImageIndex values 0 to 4 below expect;
			// reordering them would show the wrong icon on each button.
			ImageList imageList = new ImageList( components );

			imageList.Images.Add( Syrofen.Support.Support.GraphicResourceManager.Current["copy"] as Icon );
			imageList.Images.Add( Syrofen.Support.Support.GraphicResourceManager.Current["edit"] as Icon );
			imageList.Images.Add( Syrofen.Support.Support.GraphicResourceManager.Current["refresh"] as Icon );
			imageList.Images.Add( Syrofen.Support.Support.GraphicResourceManager.Current["zoomin"] as Icon );
			imageList.Images.Add( Syrofen.Support.Support.GraphicResourceManager.Current["help"] as Icon );

			this.toolBar.ImageList     = imageList;
			this.toolBarButtonCopy.ImageIndex      = 0;
			this.toolBarButtonEdit.ImageIndex      = 1;
			this.toolBarButtonRefresh.ImageIndex   = 2;
			this.toolBarButtonZoomTo.ImageIndex    = 3;
			this.toolBarButtonHelp.ImageIndex      = 4;

			// The base load runs after the toolbar images exist, and the status bar is filled
			// last.
			base.SyrofenForm_Load( sender, e );

			UpdateStatusBar();
		}

		protected override void InitializeBindings()
		{
			this.InitializeHelpEx(this, this.FormModel.HelpId );
		}

		/// <summary>
		/// Counts the grid's rows against every customer in the current project. With 12 rows shown
		/// out of 40 customers, the "statusBarElementCount" text receives "12" and "40".
		/// </summary>
		protected void UpdateStatusBar()
		{
			int visibleCustomerCount = m_tableModel.Count;
			IDomainElementManager customers =
				( (IDomainProject)m_applicationModel.ProjectManager.CurrentProject ).DomainDataSet.DomainElementManager( (int)ElementTypes.Customer );
			int customerCount = customers.Count;

			statusBarPanel.Text = TextManager.Current["statusBarElementCount",
				visibleCustomerCount.ToString(), customerCount.ToString()];
		}

		private void HandleRowMenuRequested( object aobject, FlexGridMenuEventArgs e )
		{
			MenuItem menuItem = new MenuItem( TextManager.Current["ZoomToElementLabel"],
				new EventHandler( HandleZoomToElement ) );
			// The grid row is one-based, so grid row 3 is stored as 2. HandleZoomToElement does
			// not read this Tag; it uses the grid's current cell instead.
			menuItem.Tag = e.Row - 1;	// convert (1) index to (0) index
			e.ContextMenu.MenuItems.Add( menuItem );
		}

		/// <summary>
		/// Centers the map on the customer in the grid's current row and keeps the present zoom
		/// level. The row index goes straight to ElementAt, so it selects the element at that
		/// position in the editor model's element manager. Nothing happens unless the form model is
		/// a FlexTableFormModel whose current project is associated.
		/// </summary>
		private void HandleZoomToElement( object aobject, EventArgs e )
		{
			if ( FormModel is FlexTableFormModel )
			{
				if ( ( (FlexTableFormModel)FormModel ).IsCurrentProjectAssociated )
				{
					IMappingApplicationModel mappingApplicationModel =
						flexGridControlCustomers.ApplicationModel as IMappingApplicationModel;
					IFeatureManager featureManager = mappingApplicationModel.FeatureManager;

					int CurrentRow = flexGridControlCustomers.GridCurrentCellAddress.Y;

					if ( CurrentRow > -1 ) // (CurrentRow == -1) true if nothing has been clicked.
					{
						double currentZoom = featureManager.GetCurrentZoom();

						int customerId = this.EditorModel.CustomerElementManager.ElementAt( CurrentRow ).ID;

						featureManager.CenterOn(
							(IDomainProject)m_applicationModel.ProjectManager.CurrentProject,
							(int)ElementTypes.Customer, customerId,
							currentZoom );
					}
				}
			}
		}

		/// <summary>
		/// Hooked to Load in InitializeComponent, so bound controls refresh when the form opens.
		/// </summary>
		private void CustomerExtDForm_load(object sender, EventArgs e)
		{
			this.RefreshBoundControls(this, new EventArgs());
		}

		/// <summary>
		/// Always reads through m_formModel, so it follows model swaps made by Edit.
		/// </summary>
		private CustomerExtDEditorModel EditorModel
		{
			get
			{
				return m_formModel.CustomerExtDEditorModel; 
			}
		}

		#region Designer Members

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerExtDForm));
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRefresh = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonZoomTo = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep4 = new System.Windows.Forms.ToolBarButton();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).BeginInit();
			this.flexGridControlCustomers = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.panelTopLevelClientArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTopLevelClientArea
			// 
			this.panelTopLevelClientArea.Controls.Add(this.flexGridControlCustomers);
			this.panelTopLevelClientArea.Controls.Add(this.statusBar);
			this.panelTopLevelClientArea.Controls.Add(this.toolBar);
			this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
			resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
			this.panelTopLevelClientArea.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// toolBar
			// 
			resources.ApplyResources(this.toolBar, "toolBar");
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonCopy,
            this.toolBarButtonSep1,
            this.toolBarButtonEdit,
			this.toolBarButtonSep2,
			this.toolBarButtonRefresh,
			this.toolBarButtonSep3,
			this.toolBarButtonZoomTo,
			this.toolBarButtonSep4,
			this.toolBarButtonHelp});
			this.toolBar.Divider = true;
			this.toolBar.Name = "toolBar";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBar, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonSep1
			// 
            this.toolBarButtonSep1.Name = "toolBarButtonSep1";
            this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSep2
			// 
            this.toolBarButtonSep2.Name = "toolBarButtonSep2";
            this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSep3
			// 
            this.toolBarButtonSep3.Name = "toolBarButtonSep3";
            this.toolBarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSep4
			// 
            this.toolBarButtonSep4.Name = "toolBarButtonSep4";
            this.toolBarButtonSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonCopy
			// 
			this.toolBarButtonCopy.Name = "toolBarButtonCopy";
			this.toolBarButtonCopy.Tag = "Copy";
			// 
			// toolBarButtonEdit
			// 
			this.toolBarButtonEdit.Name = "toolBarButtonEdit";
			this.toolBarButtonEdit.Tag = "Edit";
			resources.ApplyResources(this.toolBarButtonEdit, "toolBarButtonEdit");
			// 
			// toolBarButtonRefresh
			// 
			this.toolBarButtonRefresh.Name = "toolBarButtonRefresh";
			this.toolBarButtonRefresh.Tag = "Refresh";
			// 
			// toolBarButtonZoomTo
			// 
			this.toolBarButtonZoomTo.Name = "toolBarButtonZoomTo";
			this.toolBarButtonZoomTo.Tag = "ZoomTo";
			// 
			// toolBarButtonHelp
			// 
			this.toolBarButtonHelp.Name = "toolBarButtonHelp";
			this.toolBarButtonHelp.Tag = "Help";
			resources.ApplyResources(this.toolBarButtonHelp, "toolBarButtonHelp");
			// 
			// flexGridControlCustomers
			// 
			this.flexGridControlCustomers.AllowGlobalEdit = false;
			this.flexGridControlCustomers.AllowQueryBasedFiltering = false;
			this.flexGridControlCustomers.ApplicationModel = null;
			resources.ApplyResources(this.flexGridControlCustomers, "flexGridControlCustomers");
			this.flexGridControlCustomers.IsDockingWindow = false;
			this.flexGridControlCustomers.Name = "flexGridControlCustomers";
			this.flexGridControlCustomers.RefreshAfterGlobalEdit = false;
			this.flexGridControlCustomers.TableModel = null;
			this.flexGridControlCustomers.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// statusBar
			// 
			resources.ApplyResources(this.statusBar, "statusBar");
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel});
			this.statusBar.ShowPanels = true;
			// 
			// statusBarPanel
			// 
			this.statusBarPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			resources.ApplyResources(this.statusBarPanel, "statusBarPanel");
			// 
			// CustomerExtDForm
			// 
			resources.ApplyResources(this, "$this");
       
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MaximizeBox = true;
			this.MinimizeBox = true;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			if ( FormModel is FlexTableFormModel )
			{
				string lbl = ( (ILabeled)((FlexTableFormModel) FormModel).CurrentProject).Label;
				this.Text += " (" + lbl + ")";
			}
			this.Name = "CustomerExtDForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["customerexternaldatatable"];
			this.ShowIcon = true;
			this.ShowInTaskbar = true;
            this.Load += CustomerExtDForm_load;
 			this.Controls.SetChildIndex(this.panelTopLevelClientArea, 0);
			this.panelTopLevelClientArea.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		protected override void InitializeText()
		{
			// The title is the table caption followed by the current project label in parentheses.
			this.Text = Syrofen.Support.Support.TextManager.Current["hdwf.custTable"] + " (" + m_applicationModel.ProjectManager.CurrentProject.Label + ")";
			this.toolBarButtonCopy.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonCopy"];
			this.toolBarButtonEdit.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonEdit"];
			this.toolBarButtonRefresh.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonRefresh"];
			this.toolBarButtonZoomTo.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonZoomTo"];
		}

		#region Event Handlers

		private void FormModel_Quit(object sender, EventArgs e)
		{
			this.Close();
		}

		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Buttons are matched by the Tag strings set in InitializeComponent. Separators have
			// no Tag, so they match no case and do nothing.
			switch( (string)e.Button.Tag)
			{
				case "Copy":
					// Copying to the clipboard, including headers, happens only when the licensed
					// feature set allows it.
					if(FormModel.LicensedFeatureSet.AllowCopyToClipboard(this))
					{
						flexGridControlCustomers.CopyToClipboard(FlexGridControl.FlexGridControlCopyBehaviors.IncludeHeaders);
					}
					break;
				case "Edit":
					if (FormModel is FlexTableFormModel && ((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
					{
						IFeatureManager featureManager = ((IMappingApplicationModel)m_applicationModel).FeatureManager;
						// When no feature manager is available, the manual DLL loading flag
						// defaults to false.
						bool shouldManuallyLoadDlls = featureManager != null ? featureManager.ShouldManuallyLoadBentleyDlls : false;
						IShowCustomerExtDForm showDForm = new ShowCustomerExtDTable();
						CustomerExtSetupForm setupForm = new CustomerExtSetupForm(m_applicationModel.ProjectManager, showDForm, m_arcGisHelper, shouldManuallyLoadDlls);
						// If the dialog returns false, the current models stay as they are.
						bool result = setupForm.ShowSetupDialog();
						if (result)
						{
							// The form model, the table model and the grid binding are all
							// replaced, and then the status bar is recounted against the new table
							// model.
							m_formModel = setupForm.CustomerExtDFormModel;
							CustomerExtDElementManager rainGaugeManager = m_formModel.CustomerExtDEditorModel.CustomerElementManager;
							m_tableModel = new CustomerExtDTableModel(rainGaugeManager, "Customer Ext Data Form", (IDomainApplicationModel)m_applicationModel);
							flexGridControlCustomers.TableModel = this.m_tableModel;
							UpdateStatusBar();
						}
					}
					break;
				case "Refresh":
					// here we need to refresh the data in the grid
					if (FormModel is FlexTableFormModel && ((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
					{
						ShowCustomerExtDTable show = new ShowCustomerExtDTable();
						// Returns the selected customer IDs, or every customer ID when nothing is
						// selected on the map.
						List<int> list = show.GetSelectedElements(m_applicationModel);

						CustomerExtDElementManager elementManager = this.EditorModel.CustomerElementManager;
						IDomainProject domainProject = (IDomainProject)m_applicationModel.ProjectManager.CurrentProject;   
						// The external database link is built from the customer setup stored in
						// the project's lead settings file, and the element manager then pulls
						// data for the listed IDs.
						CustomerExtSetupManager setupManager = ((DomainSettingsFile)((ProjectBase)domainProject).LeadProjectFile).CustomerExtSetupManager;
						CustomerDBLink dbLink = new CustomerDBLink();
						IExternalDatabaseLink externalDBLink = dbLink.ElementToDBLink(m_arcGisHelper, setupManager);
						elementManager.GetDataFromTable(externalDBLink, list);
						// The grid is repainted only after the element manager has been filled, so
						// the new data appears.
						this.flexGridControlCustomers.ForceRefreshIfNeeded();
						UpdateStatusBar();
					}
					break;
				case "ZoomTo":
					if ( FormModel is FlexTableFormModel && ( (FlexTableFormModel)FormModel ).IsCurrentProjectAssociated )
					{
						// Reuses the context-menu zoom with null arguments, since the handler
						// reads only the grid's current cell.
						HandleZoomToElement( null, null );
					}
					break;
				case "Help":
					HandleShowHelp(this, EventArgs.Empty);
					break;
					
			}
		}

		private void HandleShowHelp(object sender, EventArgs e)
		{
			// Opens a single fixed help topic, shown without navigation panes.
			HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "80004" );
		}

		#endregion
	}

	public class ShowCustomerExtDTable : IShowCustomerExtDForm
	{
        #region IShowCustomerExtDForm Members

		/// <summary>
		/// Translates the map selection into customer IDs. If 3 elements are selected and 2 are
		/// customers, the list holds those 2 IDs. With no selection, it returns every customer ID.
		/// If the selection has elements but no customers, it returns an empty list rather than all
		/// customers.
		/// </summary>
		public List<int> GetSelectedElements( IProjectApplicationModel appModel )
		{
			IProjectApplicationModel projectApplicationModel = appModel;
			ElementIdentifier[] selectedElements;
			( (IMappingApplicationModel)projectApplicationModel ).FeatureManager.GetSelectedElementIdentifiers(
				(IDomainProject)projectApplicationModel.ProjectManager.CurrentProject, out selectedElements );

			// Sized to the selection length, which is an upper bound only when something is
			// selected.
			List<int> list = new List<int>(selectedElements.Length);
			if ( selectedElements.Length == 0 )
			{
				IDomainElementManager customers = ( (IDomainProject)projectApplicationModel.ProjectManager.CurrentProject ).DomainDataSet.DomainElementManager( (int)ElementTypes.Customer );
				foreach ( int elemId in customers.ElementIDs() )
				{
					list.Add( elemId );
				}
			}
			else
			{
				for ( int i = 0; i < selectedElements.Length; i++ )
				{
					if ( selectedElements[i].ElementTypeID == (int)ElementTypes.Customer )
					{
						list.Add( selectedElements[i].ID );
					}
				}
			}
			return list;
		}

		public void ShowCustomerExtDForm( SyrofenFormModel formModel, ITableEditorModel tableModel, IApplicationModel aApplicationModel, ISyrofenArcGisHelper arcGisHelper )
		{
			// The registry receives the current project, the form type, a factory and the owner
			// window. The casts inside the lambda run only when the factory is invoked.
			ModelessFormRegistry.Current.ShowForm(
				( (IProjectApplicationModel)aApplicationModel ).ProjectManager.CurrentProject,
					typeof( CustomerExtDForm ),
					() =>
					{
						return new CustomerExtDForm( (CustomerExtDFormModel)formModel, (CustomerExtDTableModel)tableModel, aApplicationModel, arcGisHelper );
					},
				aApplicationModel.UserInterface.OwnerWindow );
		}

		#endregion
	}
}
