/*
 * Hosts a WPF ribbon inside a Windows Forms MDI parent form for graphical drawing documents, and
 * routes ribbon, backstage and quick access toolbar actions to the form's UI model and drawing
 * control. Construction creates the ribbon host and the title bar extender, while the command
 * factory and QAT button manager are created lazily on first use. LayoutRibbon then builds the
 * quick access toolbar, the backstage and each tab, leaving product-specific groups to virtual
 * hooks that subclasses fill in; some of these hooks throw unless overridden. New documents get a
 * GL hydraulic model control whose layout and drawing stay suspended until OpenMdiDrawingDocument
 * resumes them. Lockdown, selection, scenario and project events adjust ribbon enablement, the
 * status bar, checked menu states and the external tools menu, which is rebuilt whenever an
 * ExternalUpdate application change is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Tools;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Tools;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Drawing.UI.Integration.Controls;
using Syrofen.Drawing.UI.Integration.Support.Commands;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Storage;
using Syrofen.ProjectWiseFacade;
using Telerik.Windows;
using WPFControls = System.Windows.Controls;
using WPFThickness = System.Windows.Thickness;
using WPFTextWrapping = System.Windows.TextWrapping;
using WPFTextAlignment = System.Windows.TextAlignment;
using WPFStyle = System.Windows.Style;
using WPFControlTemplate = System.Windows.Controls.ControlTemplate;
using RadControls = Telerik.Windows.Controls;
using MessageBox = System.Windows.Forms.MessageBox; // Remove ambiguous MessageBox reference
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Cursors = System.Windows.Forms.Cursors;
using Control = System.Windows.Forms.Control;
using UserControl = System.Windows.Forms.UserControl;

namespace Syrofen.Drawing.UI.Integration.Forms {
	/// <summary>
	/// GraphicalDrawingRibbonParentForm is the parent form for the main products.
	/// The Telerik's WPF ribbon control is embedded as the ribbon user interface.
	/// </summary>
	public class GraphicalDrawingRibbonParentForm : GraphicalDrawingParentForm, IRibbonCallbacks {

		#region Constructors

		/// <summary>
		/// InitializeWPFRibbonParentForm runs after the base constructor and reaches virtual
		/// members such as NewTelerikWPFRibbonHost and GetProductIcon21. Overrides of these run
		/// before any derived constructor body, so they must not rely on fields a subclass sets in
		/// its own constructor. GraphicalRibbonParentFormModel stays null on a form built this way.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public GraphicalDrawingRibbonParentForm() {
			InitializeWPFRibbonParentForm();
		}
		
		/// <summary>
		/// The ribbon model is assigned before InitializeWPFRibbonParentForm runs, so virtual
		/// members reached from that initialization already see it; the base constructor receives
		/// only the UI model.
		/// </summary>
		public GraphicalDrawingRibbonParentForm(GraphicalParentFormUIModelBase parentFormUIModel,
												GraphicalDrawingRibbonParentFormModelBase graphicalRibbonParentFormModel) :
												base(parentFormUIModel) {
			GraphicalRibbonParentFormModel = graphicalRibbonParentFormModel;

			InitializeWPFRibbonParentForm();
		}

		#endregion //End of Constructors
	

		#region IRibbonDocking implementation (not active)


		/// <summary>
		/// Reading Handle creates the native window handle if it does not exist yet.
		/// </summary>
		public IntPtr ParentFormHandle {
			get { return Handle; }
		}


		/// <summary>
		/// Reports the lock state that LockDownForm maintains.
		/// </summary>
		public bool IsParentFormInLockDown {
			get { return IsLockedDown; }
		}


		#endregion //IRibbonDocking implementation


		#region IRibbonCallback implementation

		/// <summary>
		/// Help is resolved through the same command factory as every other ribbon button, under
		/// the fixed name HelpProductHelp.
		/// </summary>
		public System.Windows.Input.ICommand GetProductHelpCommand() {
			return RibbonCommandFactory.GetUICommand("HelpProductHelp");
		}


		/// <summary>
		/// Every ribbon command in this form is looked up by name through RibbonCommandFactory,
		/// which is created on its first read.
		/// </summary>
		public IRibbonUICommand GetUICommand(string commandName) {
			return RibbonCommandFactory.GetUICommand(commandName);
		}


		/// <summary>
		/// The resource is looked up by name and explicitly cast to Icon, so a resource of another
		/// type makes the cast throw InvalidCastException.
		/// </summary>
		public Icon GetIcon(string standardGraphicResourceName) {
			return (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[standardGraphicResourceName];
		}


		/// <summary>
		/// Gets the collection of storage elements, due to serialization, 
		/// for this parent form.
		/// </summary>
		public IList<IStorageElement> GetRibbonStorageElements() {
			// A new list is built on every call and holds only the QAT button manager, so the
			// quick access toolbar layout is the only ribbon state handed back for storage.
			List<IStorageElement> storedItems = new List<IStorageElement>();

			storedItems.Add(QATButtonManager);

			return storedItems;
		}


		public IStorageWriteContext GetStorageWriteContext() {
			IApplicationDescription appDesc = ParentFormModel.ApplicationDescription;

			// The write context carries the product id cast to int and the application version;
			// the third argument is always the empty string here.
			return new StorageWriteContext((int) appDesc.ProductId, appDesc.Version, string.Empty);
		}


		public string LocalUserSettingsDirectory {
			get { return ParentFormModel.ApplicationDescription.LocalUserSettingsDirectory; }
		}


		/// <summary>
		/// LayoutRibbon calls virtual members, some of which a subclass overrides; the suppression
		/// covers the case where this runs during construction.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public void LayoutRibbon() {
			// Order matters: the quick access toolbar is filled first, then the backstage, then
			// the tabs in the sequence shown, and the advisor button last. The base versions of
			// AddProductSelectByElementButtons, AddProductSelectByAttributeButtons,
			// Home_AddToolsGroup_ProductButtons, AddFlexTableDropDownMenuItems,
			// Layout_AddLinkGroup and Layout_AddNodeGroup throw NotImplementedException. A
			// subclass must override each one that this sequence reaches, or the layout stops part
			// way.
			AddQuickAccessToolbarButtons();
			AddFileApplicationMenu();
			AddHomeTab();
			AddLayoutTab();
			AddAnalysisTab();
			AddComponentsTab();
			AddReviewTab();
			AddViewTab();
			AddToolsTab();
			AddReportTab();
			AddBentleyCloudServicesTab();
			AddCONNECTAdvisorCommand();
		}


		/// <summary>
		/// The project event handlers raise ExternalUpdate on this channel, and
		/// ApplicationEventChannel_ApplicationChanged turns that into a rebuild of the external
		/// tools menu.
		/// </summary>
		public ApplicationEventChannel ApplicationEventChannel {
			get { return ParentFormUIModel.ApplicationModel.ApplicationEventChannel; }
		}


		public void InitializeLayout() {
			// This goes through the overridden DoLazyInitialization, so the backstage is closed
			// before the base initialization runs.
			DoLazyInitialization(true);
		}


		public void OpenRecentDocument(object sender) {
			// The sender is passed through to the base OpenRecentFile as the recent-file menu
			// item, with empty event arguments.
			OpenRecentFile(sender, EventArgs.Empty);
		}


		/// <summary>
		/// Ribbon backstage calls to open the seed file prompt.
		/// </summary>
		public void FileNewFromSeedFile() {
			// Lazy initialization runs first, which also closes the backstage before the seed file
			// command executes.
			DoLazyInitialization(true);

			try {
				ParentFormUIModel.ExecuteCommand(CommandType.NewFromSeedFile, null);
			} finally {
				// The finally block restores the default cursor on both the form and the global
				// Cursor.Current even if the command throws. It then zooms to extents when a
				// drawing control exists, that is, when the active document hosts exactly one
				// control.
				Cursor = Cursors.Default;
				System.Windows.Forms.Cursor.Current = Cursors.Default;

				if (DrawingControl != null) {
					DrawingControl.ZoomExtents();
				}
			}
		}


		public bool ExportDXFBackgroundPrompt(ref string strFileName, object param, SaveOptions options) {
			IDXFExportSettings exportSettings = null;
			// The DXF layer settings dialog fills exportSettings. Export happens only on OK, and
			// the returned bool tells the caller whether the user confirmed; strFileName is taken
			// by ref but not changed here.
			DialogResult result = GraphicalParentFormUIModel.GetUserDXFLayerSettings(out exportSettings);

			if (result == DialogResult.OK) {
				DrawingControl.ExportToDXF(strFileName, exportSettings);
			}

			return (result == DialogResult.OK);
		}


		public void ZoomOnOpen() {
			// DrawingControl is null when the active document does not host exactly one control,
			// and then only the cursor reset runs. The reset clears the wait cursor that
			// OpenMdiDrawingDocument leaves set.
			if (DrawingControl != null) {
				DrawingControl.ZoomOnOpen();
			}

			Cursor = Cursors.Default;
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		#endregion IRibbonCallback


		protected override void CreateAndSuspendCachedDrawingControl() {
			// The cached control is created only once; while CachedHydraulicModelControl is
			// non-null, later calls do nothing. Its drawing is suspended immediately, drag and
			// drop is wired the same way as in GetNewDocumentControl, and the Tag records how many
			// projects the project manager held when the control was created.
			if (CachedHydraulicModelControl == null) {
				CachedHydraulicModelControl = new GLHydraulicModelControl();
				CachedHydraulicModelControl.InitializeGLControl(this, ParentFormUIModel);
				CachedHydraulicModelControl.ActiveDrawingControl.AllowDrop = true;
				CachedHydraulicModelControl.ActiveDrawingControl.DragEnter += DragEnterHandler;
				CachedHydraulicModelControl.ActiveDrawingControl.DragDrop += DragDropHandler;
				CachedHydraulicModelControl.ActiveDrawingControl.SuspendDrawing();
				CachedHydraulicModelControl.Tag = ParentFormUIModel.ApplicationModel.ProjectManager.Count;
			}
		}


		protected override System.Windows.Forms.Control GetNewDocumentControl() {
			GLHydraulicModelControl hydraulicModelControl;

			// The cached control already has its GL setup and drag and drop handlers, so only a
			// freshly built control needs them wired here.
			if (CachedHydraulicModelControl != null) {
				hydraulicModelControl = CachedHydraulicModelControl;
			} else {
				hydraulicModelControl = new GLHydraulicModelControl();
				hydraulicModelControl.InitializeGLControl(this, ParentFormUIModel);
				hydraulicModelControl.ActiveDrawingControl.AllowDrop = true;
				hydraulicModelControl.ActiveDrawingControl.DragEnter += DragEnterHandler;
				hydraulicModelControl.ActiveDrawingControl.DragDrop += DragDropHandler;
			}

			// The control starts out suspended: its layout is suspended, the project's drawing
			// refresh is turned off and drawing is suspended. OpenMdiDrawingDocument resumes
			// layout on the active document's control, sets AllowRefresh back to true and resumes
			// drawing, so these steps must stay paired.
			hydraulicModelControl.ActiveDrawingControl.BorderStyle = BorderStyle.None;
			hydraulicModelControl.SuspendLayout();
			CurrentGraphicalProject.Drawing.AllowRefresh = false;
			hydraulicModelControl.ActiveDrawingControl.SuspendDrawing();
			hydraulicModelControl.ActiveDrawingControl.BackColor = Color.White;
			hydraulicModelControl.Location = new Point(0, 0);
			hydraulicModelControl.Name = "documentControl";

			// A fresh MDI drawing form model supplies the GL drawing control model that the
			// control loads.
			MDIDrawingFormModelBase mdiDrawingFormModel = GraphicalParentFormModel.
															GraphicalEditorFormModelFactory.NewMDIDrawingFormModel() as MDIDrawingFormModelBase;
			hydraulicModelControl.LoadUserControl(mdiDrawingFormModel.GLDrawingControlModel);
			// The control is bound to the current project and shares the layout controller's
			// drawing tool manager, whose ToolChanged event is hooked each time a control is
			// prepared here.
			hydraulicModelControl.ActiveDrawingControl.GraphicalProject = CurrentGraphicalProject;
			hydraulicModelControl.ActiveDrawingControl.DrawingToolManager = LayoutController.DrawingToolManager;
			hydraulicModelControl.ActiveDrawingControl.DrawingToolManager.ToolChanged +=
																	DrawingToolManager_ToolChanged;

			return hydraulicModelControl;
		}


		protected override void OpenMdiDrawingDocument(IProject aproject) {
			// The following calls reach the control through the GLHydraulicModelControl and
			// DrawingControl properties, so they act on the active document's single hosted
			// control.
			AddDocument(aproject);
			GLHydraulicModelControl.ResumeLayout();

			GLHydraulicModelControl.ConfigureZoomToolbar();
			// The zoom buttons are configured with the default command of the ViewZoomInOut
			// drop-down, the name View_AddZoomGroup gives that button, so the two names must stay
			// in step.
			GLHydraulicModelControl.ConfigureZoomWindowZoomInButtons(
				RibbonServices.GetDefaultCommandNameForDropDownToggleButton("ViewZoomInOut")
			);
			CurrentGraphicalProject.Drawing.AllowRefresh = true;
			DrawingControl.ResumeDrawing(true);

			// Outside unit test runs, the drawing control cache is refreshed and pending Windows
			// messages are processed with DoEvents, which can run other event handlers before this
			// method returns.
			if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning()) {
				RefreshDrawingControlCache();
				System.Windows.Forms.Application.DoEvents();
			}

            // The wait cursor is still set when this method returns; ZoomOnOpen and the seed file
            // paths reset it to Default.
            Cursor = Cursors.WaitCursor;
		}


		protected override UnhandledExceptionHandlerModel NewUnhandledExceptionHandlerFormModel() {
			// The model receives the HandleUnhandledExceptions callback, the log, the owner window
			// as IWin32Window and the application description.
			return new WPFUnhandledExceptionHandlerModel(HandleUnhandledExceptions, ParentFormModel.SyrofenLog,
														(IWin32Window)ParentFormModel.OwnerWindow,
														ParentFormModel.ApplicationDescription);
		}

		
		protected override IMenuItemEditor NewMenuItemEditor() {
			// The editor is taken from the FileOpen backstage user control on the first call and
			// cached in MenuButtonItemEditor, so later calls return the same instance.
			if (MenuButtonItemEditor == null) {
				WPFOpenRibbonBackstageUserControl openControl = (RibbonCommandFactory.GetUICommand("FileOpen")
										as IRibbonBackstageUICommand).GetBackstageUserControl() as WPFOpenRibbonBackstageUserControl;

				MenuButtonItemEditor = openControl.MenuItemEditor;
			}
			
			return MenuButtonItemEditor;
		}


		protected override object GetMenuItemTag(object menu) {
			// Recent-document menu items carry an IRecentDocument, and its DocumentSpecification
			// becomes the tag; any other item type makes the cast throw.
			return ((Support.IRecentDocument) menu).DocumentSpecification;
		}


		protected override bool IsManagingRecentFiles {
			get { return false; }
		}


		/// <summary>
		/// Recent documents, not recent files, are managed, which matches the IRecentDocument cast
		/// in GetMenuItemTag.
		/// </summary>
		protected override bool IsManagingRecentDocuments {
			get { return true; }
		}


		protected void AssignSelectByElementTag(System.Windows.Controls.Control control, Guid guid, DomainElementType domainElementType) {
			// The tag pairs the element's GUID with its domain element type, so a
			// select-by-element control carries both values.
			control.Tag = new GenericPair<Guid, DomainElementType>(guid, domainElementType);
		}


		/// <summary>
		///  Overides the lazy initialization to close the backstage.
		/// </summary>
		protected override void DoLazyInitialization(bool lazyInitialization) {
			//First close the backstage.
			RibbonHost.IsBackstageOpen = false;
			// Every lazy-initialization path in this form, including InitializeLayout, the seed
			// file handlers and submodel import, therefore closes the backstage.
			base.DoLazyInitialization(lazyInitialization);
		}


		protected void AddQuickAccessToolbarButtons() {
			// Each button the QAT manager holds is added in the order Elements yields it;
			// RibbonServices_OnResetRibbonSettings later updates the same buttons in place.
			foreach (IRibbonUIButton qatButton in QATButtonManager.Elements()) {
				RibbonBuilder.AddQuickAccessToolbarButton(qatButton);
			}
		}


		protected virtual void AddFileApplicationMenu() {
			// Tab-type items go through AddBackstageItem, whose first flag asks for a separator
			// after the item, while button-type items are added straight to the builder. FileOpen
			// is the only item marked as the default backstage page.
			AddBackstageItem("FileInfo", true, false);
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("FileNew"), false);
			AddBackstageItem("FileOpen", true, true);
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("FileClose"), false);
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("FileCloseAll"), true);
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("FileSave"), false);
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("FileSaveAs"), false);
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("FileSaveAll"), false);
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("FileSaveToPackageFile"), true);
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("FileUpdateServerCopy"), true);
			AddBackstageItem("FilePrint", true, false);
			AddBackstageItem("FileImport", false, false);
			AddBackstageItem("FileExport", false, false);
			AddBackstageItem("FileSeed", false, false);
			AddBackstageItem("FileRepositoryManagement", true, false);
			AddBackstageItem("ToolsDatabaseUtilities", true, false);
			// The options command is created with UpdateOptions as its handler, which re-syncs the
			// auto refresh and zoom toolbar check marks.
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("ToolsOptions", new object[] { new EventHandler(UpdateOptions) }), true);
			AddBackstageItem("FileHelp", true, false);
			RibbonBuilder.AddBackStageItemButtonType(RibbonCommandFactory.GetUICommand("FileExit"), false);
		}


		private void AddBackstageItem(string name, bool separatorAfter, bool isDefault) {
			// The as-cast gives null for a command that is not a backstage command, and such a
			// name is skipped without error, so no tab is added for it.
			IRibbonBackstageUICommand command = RibbonCommandFactory.GetUICommand(name) as IRibbonBackstageUICommand;

			if (command != null) {
				var item = RibbonBuilder.AddBackStageItemTabType(command, separatorAfter);
				item.IsDefault = isDefault;
			}
		}


		protected void AddHomeTab() {
			// Groups are added to the Home tab in the order called. Home_AddSelectGroup reaches
			// the two select-by overrides and Home_AddCommonToolsGroup reaches
			// Home_AddToolsGroup_ProductButtons; the base versions of all three throw.
			RadControls.RadRibbonTab homeTab = RibbonBuilder.AddTabToRibbonBar("HomeTab", TextManager.Current["HomeTab"]);

			Home_CalculationGroup(homeTab);
			Home_AddSelectGroup(homeTab);
			Home_AddTransientGroup(homeTab);
			Home_CommonComponentsGroup(homeTab);
			Home_AddCommonViewsGroup(homeTab);
			Home_AddCommonToolsGroup(homeTab);
		}



		private void Home_CalculationGroup(RadControls.RadRibbonTab homeTab) {
			// The Scenarios drop-down's menu repeats the Scenarios command and adds scenario
			// comparison, and Calculation Options uses a short label passed through Strip. The
			// drop-down name Home_ScenariosSplit differs from the Analysis tab's, because menu
			// items are attached by button name.
			RadControls.RadRibbonGroup computeGroup = RibbonBuilder.AddRibbonGroupToTab(homeTab, "Home_ComputeGroup", TextManager.Current["ComputeGroup"], "compute");
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup(computeGroup, "Home_Analysis_Group1");

			{
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("AnalysisScenarios"), ButtonSize.Large,
					ButtonStyle.DropDown, "Home_ScenariosSplit");
				RibbonBuilder.AddMenuItemToDropDownButton("Home_ScenariosSplit", RibbonCommandFactory.GetUICommand("AnalysisScenarios"), false);
				RibbonBuilder.AddMenuItemToDropDownButton("Home_ScenariosSplit", RibbonCommandFactory.GetUICommand("ToolsScenarioComparison"), false);

				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("AnalysisAlternatives"),
					ButtonSize.Medium, ButtonStyle.Regular);

				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("AnalysisCalculationOptions"),
					Strip(TextManager.Current["AnalysisCalculationOptionsShort"]),
					ButtonSize.Medium,
					ButtonStyle.Regular);
			}

			// The second button group is left entirely to the two virtual hooks below, which are
			// empty in this class.
			RadRibbonButtonGroup group2 = RibbonBuilder.AddButtonGroupToRibbonGroup(computeGroup, "Home_Analysis_Group2", true);
			Home_AddAnalysisGroup_ComputeButton(group2);
			Home_AddAnalysisGroup_ButtonGroup2(group2);
		}


		/// <summary>
		/// Overigin this method by passing in the compute button.  The compute
		/// button is usually in the calculations group on the home tab.
		/// </summary>
		protected virtual void Home_AddAnalysisGroup_ComputeButton(RadRibbonButtonGroup group1) {
		}


		/// <summary>
		/// Overriding this method allows you to add a group 2 buttons and dropdowns.
		/// Group 2 is usually views to the drawing and calculations.
		/// </summary>
		protected virtual void Home_AddAnalysisGroup_ButtonGroup2(RadRibbonButtonGroup group2) {
		}


		/// <summary>
		/// Overriding this method allows you to add a Draw tool button to the
		/// Select group.  The draw tool depends on the licensing.
		/// </summary>
		protected virtual void Home_AddLayoutGroupButton(RadControls.RadRibbonGroup layoutGroup) {
		}


		/// <summary>
		/// Overriding this method allows you to add the transient buttons to the
		/// Home tab.
		/// </summary>
		protected virtual void Home_AddTransientGroup(RadControls.RadRibbonTab homeTab) {
		}


		/// <summary>
		/// Common components group for the home tab.
		/// </summary>
		protected void Home_CommonComponentsGroup(RadControls.RadRibbonTab homeTab) {
			// The group is created here, but its buttons come from Home_CommonComponentsGroupImpl,
			// which is empty in this class, so the group stays empty unless a subclass fills it.
			RadControls.RadRibbonGroup componentsGroup = RibbonBuilder.AddRibbonGroupToTab(homeTab, "CommonComponentsGroup", TextManager.Current["CommonComponentsGroup"], "timeseriesdata");
			Home_CommonComponentsGroupImpl(componentsGroup);
		}


		/// <summary>
		/// Overriding this method allows you to implement the buttons on the components
		/// group for the home tab.
		/// </summary>
		/// <param name="componentsGroup"></param>
		protected virtual void Home_CommonComponentsGroupImpl(RadControls.RadRibbonGroup componentsGroup) {}


		protected void Home_AddSelectGroup(RadControls.RadRibbonTab homeTab) {
			// Home_AddLayoutGroupButton is called before the select button groups are added, so
			// any draw button a subclass supplies enters the Select group first.
			RadControls.RadRibbonGroup selectGroup = RibbonBuilder.AddRibbonGroupToTab(homeTab, "Home_SelectGroup", TextManager.Current["SelectGroup"], "select");

			Home_AddLayoutGroupButton(selectGroup);

			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup(selectGroup, "Home_SelectGroup1", true);

			{
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("PaletteSelect"), ButtonSize.Large, 
					ButtonStyle.DropDown, "PaletteSelectSplit");
				RibbonBuilder.AddMenuItemToDropDownButton("PaletteSelectSplit", RibbonCommandFactory.GetUICommand("PaletteSelect"), false);
				RibbonBuilder.AddMenuItemToDropDownButton("PaletteSelectSplit", RibbonCommandFactory.GetUICommand("EditSelectAll"), false);
				RibbonBuilder.AddMenuItemToDropDownButton("PaletteSelectSplit", RibbonCommandFactory.GetUICommand("EditSelectionInvert"), false);
				RibbonBuilder.AddMenuItemToDropDownButton("PaletteSelectSplit", RibbonCommandFactory.GetUICommand("EditClearSelection"), false);

				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("EditSelectByPolygon"), 
					TextManager.Current["EditSelectByPolygonShort"], ButtonSize.Medium, ButtonStyle.Regular);
					
				// The select-by-element and select-by-attribute drop-downs are created under their
				// own names, then filled by the product overrides, which receive those names to
				// address the buttons.
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("EditSelectByElement"), 
					TextManager.Current["EditSelectByElementShort"], ButtonSize.Medium, ButtonStyle.DropDown,
					"EditSelectByElement");
				AddProductSelectByElementButtons("EditSelectByElement");
	
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("EditSelectByAttribute"), 
					TextManager.Current["EditSelectByAttributeShort"], ButtonSize.Medium, ButtonStyle.DropDown,
					"EditSelectByAttribute");
				AddProductSelectByAttributeButtons("EditSelectByAttribute");
						}

			RadRibbonButtonGroup group2 = RibbonBuilder.AddButtonGroupToRibbonGroup(selectGroup, "Home_SelectGroup2", true);

			{
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("EditDelete"), ButtonSize.Medium, ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("EditFindElement"), ButtonSize.Medium, ButtonStyle.Regular);
                RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("EditClearHighlight"), ButtonSize.Medium, ButtonStyle.Regular);
			}
		}


		/// <summary>
		/// Overrigin this method to add product elements to the select by element control
		/// and context menus.
		/// </summary>
		/// <param name="buttonName">Name of the button object.</param>
		protected virtual void AddProductSelectByElementButtons(string buttonName) {
			// Home_AddSelectGroup calls this during LayoutRibbon, so every subclass that keeps the
			// Home tab must override it.
			throw new NotImplementedException("Subclass should override");
		}


		/// <summary>
		/// Overriding this method to add product parameters to the select by attribute
		/// controls and context menus.
		/// </summary>
		/// <param name="buttonName">Name of the button object.</param>
		protected virtual void AddProductSelectByAttributeButtons(string buttonName) {
			// Also called from Home_AddSelectGroup with the EditSelectByAttribute drop-down name,
			// so it must be overridden as well.
			throw new NotImplementedException("Subclass should override");
		}


		/// <summary>
		/// Called from View_AddResultsViewsGroup with the flex tables drop-down name, after the
		/// default ViewFlexTables item has been added.
		/// </summary>
		protected virtual void AddFlexTableDropDownMenuItems(string menuButtonName) {
			throw new NotImplementedException("Subclass should override");
		}


		protected virtual void AddProductButtonsToTablesGroup(RadControls.RadRibbonGroup tablesGroup) {
		}


		protected virtual void Home_AddCommonViewsGroup(RadControls.RadRibbonTab homeTab) {
		}


		private void Home_AddCommonToolsGroup(RadControls.RadRibbonTab homeTab) {
			RadControls.RadRibbonGroup commonToolsGroup = RibbonBuilder.AddRibbonGroupToTab(homeTab, "Home_CommonToolsGroup", TextManager.Current["CommonToolsGroup"], "options");
			Home_AddToolsGroup_ProductButtons(commonToolsGroup);
		}


		/// <summary>
		/// Called for the common tools group on the Home tab; the base throws
		/// NotImplementedException.
		/// </summary>
		protected virtual void Home_AddToolsGroup_ProductButtons(RadControls.RadRibbonGroup toolsGroup) {
			throw new NotImplementedException();
		}


		protected virtual void AddAnalysisTab() {
			// The compute group is shared: Analysis_AddScenarioGroup and Analysis_AddComputeGroup
			// both add to the same ribbon group. Separate tools, views and SCADA groups follow.
			RadControls.RadRibbonTab analysisTab = RibbonBuilder.AddTabToRibbonBar("AnalysisTab",
				TextManager.Current["AnalysisTab"]);
			RadControls.RadRibbonGroup computeGroup = RibbonBuilder.AddRibbonGroupToTab(analysisTab, "Analysis_ComputeGroup",
				TextManager.Current["ComputeGroup"], "compute");

			Analysis_AddScenarioGroup(computeGroup);
			Analysis_AddComputeGroup(computeGroup);
			Analysis_AddCommonComponentsGroup(analysisTab);
			Analysis_AddAnalysisToolsGroup(analysisTab);

			RadControls.RadRibbonGroup resultsGroup = RibbonBuilder.AddRibbonGroupToTab(analysisTab, "Analysis_ViewsGroup",
				TextManager.Current["Analysis_ViewsGroup"], "results");
			Analysis_AddAnalysisViewsGroup(resultsGroup);
			Analysis_AddSCADAGroup_ProductButtons(analysisTab);
		}

		
		protected void Analysis_AddScenarioGroup(RadControls.RadRibbonGroup computeGroup) {
			// This mirrors the Home tab's scenario buttons under its own drop-down name,
			// Analysis_ScenariosSplit, so the menu items attach to this tab's button.
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup(computeGroup, "Analysis_Scenarios_Group1");

			{
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("AnalysisScenarios"), ButtonSize.Large, 
					ButtonStyle.DropDown, "Analysis_ScenariosSplit");

				RibbonBuilder.AddMenuItemToDropDownButton("Analysis_ScenariosSplit", RibbonCommandFactory.GetUICommand("AnalysisScenarios"), false);
				RibbonBuilder.AddMenuItemToDropDownButton("Analysis_ScenariosSplit", RibbonCommandFactory.GetUICommand("ToolsScenarioComparison"), false);
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("AnalysisAlternatives"), ButtonSize.Medium,
						ButtonStyle.Regular);

				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("AnalysisCalculationOptions"),
					Strip(TextManager.Current["AnalysisCalculationOptionsShort"]),
					ButtonSize.Medium,
					ButtonStyle.Regular);
			}
		}


		/// <summary>
		/// Overriding this method allows you to add the include inactive and new
		/// simulation buttons.
		/// </summary>
		protected virtual void Analysis_AddComputeGroup(RadControls.RadRibbonGroup computeGroup) {
		}


		protected virtual void Analysis_AddCommonComponentsGroup(RadControls.RadRibbonTab analysisTab) {
		}


		/// <summary>
		/// Overriding this method allws you to add the time series, COM and 
		/// transient buttons to the analysis tab.
		/// </summary>
		/// <param name="analysisTab">Radribbon tab.</param>
		protected virtual void Analysis_AddAnalysisToolsGroup(RadControls.RadRibbonTab analysisTab) {
			// The group is created here, and its buttons are left to
			// Analysis_AddAnalysisToolsGroupImpl, which is empty in this class.
			RadControls.RadRibbonGroup analysisGroup = RibbonBuilder.AddRibbonGroupToTab(analysisTab, "Analysis_AnalysisGroup", TextManager.Current["Analysis_AnalysisGroup"], "compute");
			Analysis_AddAnalysisToolsGroupImpl(analysisGroup);
		}


		/// <summary>
		/// Overriding this method allows you to implement the Time Series, COM and
		/// Transient buttons to the given group.
		/// </summary>
		/// <param name="analysisGroup">Radribbon group.</param>
		protected virtual void Analysis_AddAnalysisToolsGroupImpl(RadControls.RadRibbonGroup analysisGroup) {}

		
		/// <summary>
		/// Overriding this method allows you to add the files of create analysis views 
		/// buttons to the analysis tab.
		/// </summary>
		/// <param name="resultsGroup">Radribbon group.</param>
		protected virtual void Analysis_AddAnalysisViewsGroup(RadControls.RadRibbonGroup resultsGroup) {
		}


		protected virtual void Analysis_AddSCADAGroup_ProductButtons(RadControls.RadRibbonTab analysisTab) {
			// The SCADA group is always created on the Analysis tab, even when the Impl hook adds
			// nothing to it.
			RadControls.RadRibbonGroup SCADAGroup = RibbonBuilder.AddRibbonGroupToTab(analysisTab, "Analysis_SCADA", TextManager.Current["SCADAGroup"], "controlroom");
			Analysis_AddSCADAGroup_ProductButtonsImpl(SCADAGroup);
		}


		protected virtual void Analysis_AddSCADAGroup_ProductButtonsImpl(RadControls.RadRibbonGroup scadaGroup) {}

		private void AddComponentsTab() {
			// This class adds no groups to the Components tab itself;
			// Components_AddComponentButtons is empty here.
			RadControls.RadRibbonTab componentsTab = RibbonBuilder.AddTabToRibbonBar("ComponentsTab", TextManager.Current["ComponentsTab"]);
			Components_AddComponentButtons(componentsTab);
		}


		protected virtual void Components_AddComponentButtons(RadControls.RadRibbonTab componentsTab) {
		}
		

		protected virtual void Components_AddTimeSeriesGroup_ProductButtonsImpl(RadControls.RadRibbonGroup componentsGroup) {
			// A single large time series field data button goes into its own button group.
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup(componentsGroup, "Analysis_TimeSeriesGroup_Group1", true);
			RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ComponentsTimeSeriesFieldData"), ButtonSize.Large, ButtonStyle.Regular);
		}


		private void AddReviewTab() {
			// The dialog launcher is attached by group name, so the string must match the name
			// passed to AddRibbonGroupToTab just above.
			RadControls.RadRibbonTab reviewTab = RibbonBuilder.AddTabToRibbonBar("ReviewTab", TextManager.Current["ReviewTab"]);
			RadControls.RadRibbonGroup reviewGroup = RibbonBuilder.AddRibbonGroupToTab(reviewTab, "ReviewTab_ReviewGroup",
													TextManager.Current["ReviewTab_ReviewGroup"], "scenariocomparison");

			RibbonBuilder.AddDialogLauncherToRibbonGroup("ReviewTab_ReviewGroup", RibbonCommandFactory.GetUICommand("ToolsDefaultChangeTracking"));
			
			RadRibbonButtonGroup buttonGroup1 = RibbonBuilder.AddButtonGroupToRibbonGroup(
															reviewGroup, "Review_ReviewGroup_ButtonGroup1");

			RibbonBuilder.AddButtonToButtonGroup(buttonGroup1,
				RibbonCommandFactory.GetUICommand("ToolsScenarioComparison"), ButtonSize.Large, 
				ButtonStyle.Regular);
			RibbonBuilder.AddButtonToButtonGroup(buttonGroup1,
				RibbonCommandFactory.GetUICommand("ToolsChangeLog"), TextManager.Current["ToolsChangeLogSplit"],
				ButtonSize.Large, ButtonStyle.DropDown, "ToolsChangeLogSplit");
						
			RibbonBuilder.AddMenuItemToDropDownButton("ToolsChangeLogSplit", RibbonCommandFactory.GetUICommand("ToolsChangeLog"), true);
			// The check state of ToolsTrackChanges is set from the project's change tracking flag
			// in ProjectEventChannel_ProjectOpened and ProjectEventChannel_ProjectChanged.
			RibbonBuilder.AddCheckedMenuItemToDropDownButton("ToolsChangeLogSplit", RibbonCommandFactory.GetUICommand("ToolsTrackChanges"), false);
			RibbonBuilder.AddMenuItemToDropDownButton("ToolsChangeLogSplit", RibbonCommandFactory.GetUICommand("ToolsTrackChangesLock"), false);
		}


		protected void AddViewTab() {
			RadControls.RadRibbonTab viewTab = RibbonBuilder.AddTabToRibbonBar("ViewTab",
				TextManager.Current["ViewTab"]);

			// All view groups come from View_AddViewTabGroups, so a subclass can replace the whole
			// set.
			View_AddViewTabGroups(viewTab);
		}


		/// <summary>
		/// Overriing this method allows you to add the zoom, drawing views, results views,
		/// selection views and element views groups to the view tab.
		/// </summary>
		/// <param name="viewTab"></param>
		protected virtual void View_AddViewTabGroups(RadControls.RadRibbonTab viewTab) {
			// The default set adds six groups in this order. View_AddResultsViewsGroup calls
			// AddFlexTableDropDownMenuItems, so an override that leaves out that group also avoids
			// the throwing base hook.
			View_AddZoomGroup(viewTab);
			View_AddDrawingViewsGroup(viewTab);
			View_AddResultsViewsGroup(viewTab);
			View_AddSelectionGroup(viewTab);
			View_AddElementViewsGroup(viewTab);
			View_AddSurfaceViewsGroup(viewTab);
		}


		protected void View_AddZoomGroup(RadControls.RadRibbonTab viewTab) {
			// The drop-down names given here are looked up elsewhere; OpenMdiDrawingDocument asks
			// the ribbon for the default command of ViewZoomInOut.
			RadControls.RadRibbonGroup zoomGroup = RibbonBuilder.AddRibbonGroupToTab(viewTab, "Home_ZoomGroup", TextManager.Current["ZoomGroup"], "zoomextents");
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup(zoomGroup, "Home_Zoom_Group1");

			{
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewZoomExtents"), ButtonSize.Large, 
					ButtonStyle.DropDown, "ViewZoomExtentsSplit");
				RibbonBuilder.AddMenuItemToDropDownButton("ViewZoomExtentsSplit", RibbonCommandFactory.GetUICommand("ViewZoomExtents"), false);
				RibbonBuilder.AddMenuItemToDropDownButton("ViewZoomExtentsSplit", RibbonCommandFactory.GetUICommand("ViewZoomCenter"), false);
			}

			RadRibbonButtonGroup group2 = RibbonBuilder.AddButtonGroupToRibbonGroup(zoomGroup, "Home_Zoom_Group2", false);

			{
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ViewZoomIn"), ButtonSize.Small, 
					ButtonStyle.DropDown, "ViewZoomInOut");
				RibbonBuilder.AddMenuItemToDropDownButton("ViewZoomInOut", RibbonCommandFactory.GetUICommand("ViewZoomIn"), false);
				RibbonBuilder.AddMenuItemToDropDownButton("ViewZoomInOut", RibbonCommandFactory.GetUICommand("ViewZoomWindow"), false);
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ViewZoomRealtime"), ButtonSize.Small,
													ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ViewZoomSelection"), ButtonSize.Small, ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ViewZoomOut"), ButtonSize.Small, ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ViewZoomPrevious"), ButtonSize.Small,
								ButtonStyle.DropDown, "ViewZoomNextPrevious");
				RibbonBuilder.AddMenuItemToDropDownButton("ViewZoomNextPrevious", RibbonCommandFactory.GetUICommand("ViewZoomPrevious"), false);
				RibbonBuilder.AddMenuItemToDropDownButton("ViewZoomNextPrevious", RibbonCommandFactory.GetUICommand("ViewZoomNext"), false);
				
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ViewPan"), ButtonSize.Small,
								ButtonStyle.Regular);
				
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ViewNamedViews"), ButtonSize.Medium,
							ButtonStyle.Regular);
				
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ViewAerialView"), ButtonSize.Medium,
								ButtonStyle.Regular);

				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("ViewZoomSettings"), ButtonSize.Small,
								ButtonStyle.DropDown, "ViewZoomSettings");
				// The show-zoom-toolbar check is synced from the global user options on load and
				// in UpdateOptions. The reset docking item is created with
				// ViewResetWorkspace_Click as its handler.
				RibbonBuilder.AddCheckedMenuItemToDropDownButton("ViewZoomSettings", RibbonCommandFactory.GetUICommand("ViewShowZoomToolbar"), false);
				RibbonBuilder.AddMenuItemToDropDownButton("ViewZoomSettings", RibbonCommandFactory.GetUICommand("ToolsResetDocking",
								new object[] { new RoutedEventHandler(ViewResetWorkspace_Click) }), false);
			}
		}


		private void View_AddDrawingViewsGroup(RadControls.RadRibbonTab viewTab) {
			// The returned group is not stored; the button group is added by group name instead,
			// so both strings must be equal.
			RibbonBuilder.AddRibbonGroupToTab(viewTab, "View_DrawingViewsGroup",
														TextManager.Current["View_DrawingViewsGroup"], "elementsymbology");
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup("View_DrawingViewsGroup", "View_Drawing_Group1");

			{
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewElementSymbology"),
															TextManager.Current["ViewElementSymbologyShort"], ButtonSize.Medium,
															ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewBackgroundLayers"), 
														TextManager.Current["ViewBackgroundLayersShort"], ButtonSize.Medium,
														ButtonStyle.Regular);
				
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewRefreshDrawing"), 
															TextManager.Current["ViewRefreshDrawingShort"],
															ButtonSize.Medium, ButtonStyle.DropDown, "View_DrawingViews_Refresh");
				RibbonBuilder.AddMenuItemToDropDownButton("View_DrawingViews_Refresh", RibbonCommandFactory.GetUICommand("ViewRefreshDrawing"), false);
				RibbonBuilder.AddCheckedMenuItemToDropDownButton("View_DrawingViews_Refresh", RibbonCommandFactory.GetUICommand("ViewAutoRefresh"), false);
			}
		}
		
		
		private void View_AddResultsViewsGroup(RadControls.RadRibbonTab viewTab) {
			RibbonBuilder.AddRibbonGroupToTab(viewTab, "View_ResultsGroup", 
														TextManager.Current["View_ResultsGroup"], "graph");
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup("View_ResultsGroup", "View_Results_Group1");

			{
				// The graphs button appears only when the model supports extended period
				// simulation; profiles and flex tables are always added.
				if (this.GraphicalParentFormUIModel.SupportExtendedPeriodSimulation) {
					RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewGraphs"), ButtonSize.Large, ButtonStyle.Regular);
				}

				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewProfiles"), ButtonSize.Large, ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewFlexTables"), ButtonSize.Large, 
										ButtonStyle.DropDown, "View_Results_FlexTables");

				RibbonBuilder.AddMenuItemToDropDownButton("View_Results_FlexTables", RibbonCommandFactory.GetUICommand("ViewFlexTables"), true);
				AddFlexTableDropDownMenuItems("View_Results_FlexTables");
			}
		}


		protected virtual void View_AddSurfaceViewsGroup(RadControls.RadRibbonTab viewTab) {
			// The group is created only when contouring or DTM is supported, and each button is
			// then added for its own capability, so the group never ends up empty.
			if (GraphicalParentFormUIModel.SupportsContouring || GraphicalParentFormUIModel.SupportDTM) {
				RibbonBuilder.AddRibbonGroupToTab(viewTab, "View_SurfaceGroup", TextManager.Current["View_SurfaceGroup"], "contours");
				RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup("View_SurfaceGroup", "View_Surface_Group1");


				if (GraphicalParentFormUIModel.SupportsContouring) {
					RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewContours"), ButtonSize.Medium,
							ButtonStyle.Regular);
				}

				if (GraphicalParentFormUIModel.SupportDTM) {
					RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewDTM"), ButtonSize.Medium, 
							ButtonStyle.Regular);
				}
			}
		}


		protected void View_AddSelectionGroup(RadControls.RadRibbonTab viewTab) {
			RibbonBuilder.AddRibbonGroupToTab(viewTab, "View_SelectionQueryGroup",
													TextManager.Current["View_SelectionQueryGroup"], "selectionsets");
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup("View_SelectionQueryGroup", "View_SelectionQuery_Group1");

			{
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewSelectionSets"), ButtonSize.Large, 
									ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewQueries"), ButtonSize.Medium, 
									ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewNetworkNavigator"), 
									TextManager.Current["ViewNetworkNavigatorShort"], ButtonSize.Medium, ButtonStyle.Regular);
			}
		}
		
		
		private void View_AddElementViewsGroup(RadControls.RadRibbonTab viewTab) {
			RibbonBuilder.AddRibbonGroupToTab(viewTab, "View_ElementViewsGroup",
														TextManager.Current["View_ElementViewsGroup"], "properties");
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup("View_ElementViewsGroup", "View_ElementViews_Group1");

			{
				if (this.GraphicalParentFormUIModel.SupportsQuickGraph) {
					RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewQuickGraph"), ButtonSize.Large, ButtonStyle.Regular);
				}
								
				// The properties button is a drop-down with properties and customizations items
				// only when workspace management is supported. Otherwise a regular button is added
				// under the same name and no items are attached.
				ButtonStyle style = ButtonStyle.DropDown;
				
				if(!this.GraphicalParentFormUIModel.SupportsWorkspaceManagement) {				
					style = ButtonStyle.Regular;
				}

				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewProperties"), ButtonSize.Large, 
								style, "ViewProperties");
				
				if(style == ButtonStyle.DropDown) {
					RibbonBuilder.AddMenuItemToDropDownButton("ViewProperties", RibbonCommandFactory.GetUICommand("ViewProperties"), false);
					RibbonBuilder.AddMenuItemToDropDownButton("ViewProperties", RibbonCommandFactory.GetUICommand("ViewCustomizations"), false);
				}
				
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewPrototypes"), ButtonSize.Large, ButtonStyle.Regular);
			}
		}

		protected void AddToolsTab() {
            // The tool groups come entirely from Tools_AddToolsTabGroups, which is empty in this
            // class.
            RadControls.RadRibbonTab toolsTab = RibbonBuilder.AddTabToRibbonBar("ToolsTab",TextManager.Current["ToolsTab"]);
            Tools_AddToolsTabGroups(toolsTab);
        }


        /// <summary>
        /// Overriding this method allows you to add tools tab groups and buttons
        /// to the tools tab.
        /// </summary>
        protected virtual void Tools_AddToolsTabGroups(RadControls.RadRibbonTab toolsTab) {
        }


		protected void AddLayoutTab() {
			// Layout groups are added in this order. Layout_AddLinkGroup and Layout_AddNodeGroup
			// throw in this class, the other product hooks are empty, and the select, drawing and
			// properties groups are built here.
			RadControls.RadRibbonTab layoutTab = RibbonBuilder.AddTabToRibbonBar("LayoutTab",
				TextManager.Current["LayoutTab"]);

			Layout_AddSelectGroup(layoutTab);
			Layout_AddLinkGroup(layoutTab);
			Layout_AddNodeGroup(layoutTab);
			Layout_AddPumpGroup(layoutTab);
			Layout_AddValveGroup(layoutTab);
			Layout_AddRunoffPondGroup(layoutTab);
			Layout_AddPressureGroup(layoutTab);
			Layout_AddSCADAGroup(layoutTab);
			Layout_AddTransientGroup(layoutTab);
			Layout_AddOtherGroup(layoutTab);
			Layout_AddDrawingGroup(layoutTab);
			Layout_AddPropertiesGroup(layoutTab);
		}


		private void Layout_AddSelectGroup(RadControls.RadRibbonTab layoutTab) {
			// This select group is reduced to a single large select button plus medium delete and
			// find buttons, without the selection drop-down the Home tab has.
			RadControls.RadRibbonGroup selectGroup = RibbonBuilder.AddRibbonGroupToTab(layoutTab, "Layout_Select", TextManager.Current["SelectGroup"], "select");
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup(selectGroup, "Layout_Select_Group1");

			{
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("PaletteSelect"), 
								ButtonSize.Large, ButtonStyle.Regular);
			}

			RadRibbonButtonGroup group2 = RibbonBuilder.AddButtonGroupToRibbonGroup(selectGroup, "Layout_Select_Group2");

			{
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("EditDelete"), ButtonSize.Medium, ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group2, RibbonCommandFactory.GetUICommand("EditFindElement"), ButtonSize.Medium, ButtonStyle.Regular);
			}
		}


		protected virtual void Layout_AddLinkGroup(RadControls.RadRibbonTab layoutTab) {
			// AddLayoutTab calls this, so subclasses must override it or LayoutRibbon throws.
			throw new NotImplementedException();
		}


		protected virtual void Layout_AddNodeGroup(RadControls.RadRibbonTab layoutTab) {
			// Same rule as Layout_AddLinkGroup: AddLayoutTab reaches it, and the base throws.
			throw new NotImplementedException();
		}


		protected virtual void Layout_AddPumpGroup(RadControls.RadRibbonTab layoutTab) {
		}


		protected virtual void Layout_AddValveGroup(RadControls.RadRibbonTab layoutTab) {
		}


		protected virtual void Layout_AddOtherGroup(RadControls.RadRibbonTab layoutTab) {
		}


		protected virtual void Layout_AddRunoffPondGroup(RadControls.RadRibbonTab layoutTab) {
		}


		protected virtual void Layout_AddPressureGroup(RadControls.RadRibbonTab layoutTab) {
		}


		protected virtual void Layout_AddSCADAGroup(RadControls.RadRibbonTab layoutTab) {
		}


		protected virtual void Layout_AddTransientGroup(RadControls.RadRibbonTab layoutTab) {
		}


		private void Layout_AddDrawingGroup(RadControls.RadRibbonTab layoutTab) {
			// The drawing group holds the non-domain border, text and line palette tools, all as
			// medium buttons.
			RadControls.RadRibbonGroup layoutGroup = RibbonBuilder.AddRibbonGroupToTab(layoutTab, "Layout_Drawing", TextManager.Current["Layout_Drawing"], "border");
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup(layoutGroup, "Layout_Drawing_Group1");


			{
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("PaletteNonDomainElementsBorder"), 
									ButtonSize.Medium, ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("PaletteNonDomainElementsText"), 
									ButtonSize.Medium, ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("PaletteNonDomainElementsLine"), 
									ButtonSize.Medium, ButtonStyle.Regular);
			}
		}


		private void Layout_AddPropertiesGroup(RadControls.RadRibbonTab layoutTab) {
			RadControls.RadRibbonGroup layoutGroup = RibbonBuilder.AddRibbonGroupToTab(layoutTab, "Layout_PropertiesGroup", 
														TextManager.Current["PropertiesGroup"], "properties");
			RadRibbonButtonGroup group1 = RibbonBuilder.AddButtonGroupToRibbonGroup(layoutGroup, "Layout_Properties_Group1");

			{
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewProperties"), ButtonSize.Large, ButtonStyle.Regular);
				RibbonBuilder.AddButtonToButtonGroup(group1, RibbonCommandFactory.GetUICommand("ViewPrototypes"), ButtonSize.Large, ButtonStyle.Regular);
			}
		}
		

		protected void AddReportTab() {
			// Report tab content comes from AddReportTabImpl, which is empty in this class.
			RadControls.RadRibbonTab reportTab = RibbonBuilder.AddTabToRibbonBar("ReportTab",
				TextManager.Current["ReportTab"]);

			AddReportTabImpl(reportTab);
		}


		protected virtual void AddReportTabImpl(RadControls.RadRibbonTab reportTab) {}
		

		protected virtual void AddProductElementTablesButtons(RadControls.RadRibbonGroup elementTablesGroup) {
			throw new NotImplementedException("Subclass should override");
		}


		protected virtual void AddProductSpecificReportButtons(RadControls.RadRibbonTab reportTab) {}

	
		private void AddBentleyCloudServicesTab() {
			// The cloud services tab has a projects group and a portal group. The projects group's
			// dialog launcher is attached by the name BCS_ProjectsGroup, and each large button is
			// given its command name as its button name.
			RadControls.RadRibbonTab cloudServicesTab = RibbonBuilder.AddTabToRibbonBar("BentleyCloudServicesTab",
				TextManager.Current["BentleyCloudServicesTab"]);
			RadControls.RadRibbonGroup projectsGroup = RibbonBuilder.AddRibbonGroupToTab(cloudServicesTab, "BCS_ProjectsGroup",
															TextManager.Current["BCS_ProjectsGroup"], "bentley16");
			RibbonBuilder.AddDialogLauncherToRibbonGroup("BCS_ProjectsGroup", RibbonCommandFactory.GetUICommand("CONNECTProjectOptionsMenu"));
			RadRibbonButtonGroup projectButtonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(projectsGroup, "BCS_ProjectButtonGroup");

			{
				RibbonBuilder.AddButtonToButtonGroup(projectButtonGroup,
					RibbonCommandFactory.GetUICommand("CONNECTAssociateProjectMenu"),
					ButtonSize.Large, ButtonStyle.Regular, "CONNECTAssociateProjectMenu");
				
				RibbonBuilder.AddButtonToButtonGroup(projectButtonGroup,
					RibbonCommandFactory.GetUICommand("CONNECTDisassociateProjectMenu"),
					ButtonSize.Large, ButtonStyle.Regular, "CONNECTDisassociateProjectMenu");
			}

			RadControls.RadRibbonGroup portalGroup = RibbonBuilder.AddRibbonGroupToTab(cloudServicesTab, "BCS_PortalGroup",
															TextManager.Current["BCS_PortalGroup"], "bentley16");
			RadRibbonButtonGroup portalButtonGroup = RibbonBuilder.AddButtonGroupToRibbonGroup(portalGroup, "BCS_PortalButtonGroup");

			{
				RibbonBuilder.AddButtonToButtonGroup(portalButtonGroup,
					RibbonCommandFactory.GetUICommand("CONNECTPersonalPortalMenu"),
					ButtonSize.Large, ButtonStyle.Regular, "CONNECTPersonalPortalMenu");

				RibbonBuilder.AddButtonToButtonGroup(portalButtonGroup,
					RibbonCommandFactory.GetUICommand("CONNECTProjectPortalMenu"),
					ButtonSize.Large, ButtonStyle.Regular, "CONNECTProjectPortalMenu");
			}
		}


		private void AddCONNECTAdvisorCommand() {
			// The advisor command goes on the top tab strip rather than onto any tab.
			RibbonBuilder.AddButtonToTopTabStrip(RibbonCommandFactory.GetUICommand("CONNECTAdvisor"), ButtonSize.Medium, ButtonStyle.Regular, "CONNECTAdvisor", true);
		}


		protected virtual TelerikWPFRibbonHost NewTelerikWPFRibbonHost() {
			// This form is passed to the host twice, once in each of two positions, together with
			// the application label and the ApplicationUIContainer; the form itself implements
			// IRibbonCallbacks. The RibbonHost getter calls this during construction.
			return new TelerikWPFRibbonHost(this,
				ParentFormModel.ApplicationDescription.Label, this, ApplicationUIContainer);
		}


		protected virtual void InitializePanelFiller() {
			// Index 0 is the front of the z-order, and WinForms lays out docked controls starting
			// from the back, so the control at index 0 is docked last and gets the space that
			// remains.
			Controls.SetChildIndex(panelFiller, 0);
		}


		protected virtual void HookControlAddedEvent() {
			// Each call adds the handler again, so calling this twice makes the handler run twice
			// per added control.
			ControlAdded += new ControlEventHandler(GraphicalDrawingParentForm_ControlAdded);
		}


		protected override void UpdateTitle() {
			// The base sets the form's Text first. Because InitializeWPFRibbonParentForm removes
			// the native border, that text is then pushed to the ribbon's window title.
			base.UpdateTitle();
			RibbonBuilder.UpdateWindowTitle(this.Text);
		}


		protected override void SetupForm(bool enabled) {
			// The enabled flag is ignored; the ribbon and backstage are always enabled here.
			EnableRibbon();
		}


		protected override void UpdateTheUpdateServerCopyMenuitem() {
		}


		/// <summary>
		/// Example: with IsLockedDown true and enabled false the form is already locked, so nothing
		/// changes; IsLockedDown false with enabled true is likewise already unlocked. Only a real
		/// transition reaches the code past the two early returns.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		protected override void LockDownForm(bool enabled) {
			//From lock down to lock down.
			if (IsLockedDown && !enabled) {
				return;
			}

			//From not lock down to not lock down.
			if (!IsLockedDown & enabled) {
				return;
			}

			//Set the form lock down property here.
			IsLockedDown = !enabled;
			// EnableForm runs on both transitions, so a lockdown starts from a fully enabled form
			// and each Lockdown method then disables only what its lock type needs. For
			// DrawingSelection, this leaves the ribbon enabled and blocks only the backstage.
			EnableForm();

			if (enabled) {
				RibbonServices.EnableHotKeys(true);

				// The tool saved before the lockdown is restored on the tool manager and in the UI
				// through SelectTool, then forgotten, so a later unlock does not apply it again.
				IDrawingTool previousTool = PreviousDrawingTool;

				if (previousTool != null) {
					LayoutController.DrawingToolManager.CurrentTool = previousTool;
					SelectTool(previousTool);
					PreviousDrawingTool = null;
				}
				
				//Put the grid in edit status bar mode so users can enter valid values
				//when unlock is activated.
				if (ApplicationLockType == ApplicationLockType.DrawingSelection) {
					this.UpdateStatusBar(StatusbarUpdateType.Progress, string.Empty);
					// Here enabled is true, so AllowModelChange becomes true, and
					// DomainSelectionEventChannel_SelectionChanged checks that flag before
					// processing any selection.
					PropertyGridControl.AllowModelChange = enabled;
				}
				
				if (DocumentContainer != null) {
					DocumentContainer.Enabled = true;
				}
			} else {
				// Lock types without a dedicated case fall back to disabling the ribbon and leave
				// hot keys as they were.
				switch (ApplicationLockType) {
					case ApplicationLockType.DrawingSelection:
						LockdownDrawingSelection();
						break;
					case ApplicationLockType.FileOperations:
						LockdownFileOperations();
						break;
					case ApplicationLockType.ComputeModel:
						LockdownCompute();
						break;
					case ApplicationLockType.ScenarioAnimation:
						LockdownScenarioAnimation();
						break;
					case ApplicationLockType.Skeletonize:
						LockdownSkeletonize();
						break;
					default:
						DisableRibbon();
						break;
				}
			}
		}


		protected virtual void LockdownFileOperations() {
			// File operation and compute lockdowns disable both hot keys and the ribbon; the
			// unlock branch of LockDownForm turns hot keys back on.
			RibbonServices.EnableHotKeys(false);
			DisableRibbon();
		}


		protected virtual void LockdownCompute() {
			RibbonServices.EnableHotKeys(false);
			DisableRibbon();
		}


		protected void LockdownDrawingSelection() {
			// The drawing selection lockdown leaves the ribbon usable. It only shows the
			// DoneWhenComplete text in the status bar and stops the backstage from opening.
			this.UpdateStatusBar(StatusbarUpdateType.Progress, TextManager.Current["hdcf.DoneWhenComplete"]);
			RibbonServices.CanBackStageBeOpened = false;
		}


		protected virtual void LockdownScenarioAnimation() {
			// The scenario animation lockdown disables the ribbon but leaves hot keys enabled.
			DisableRibbon();
		}


		protected virtual void LockdownSkeletonize() {
			// The skeletonize lockdown disables the document area and the backstage but leaves the
			// ribbon enabled; unlocking re-enables DocumentContainer.
			if (DocumentContainer != null) {
				DocumentContainer.Enabled = false;
			}

			RibbonServices.CanBackStageBeOpened = false;
		}


		protected override void EnableForm() {
			// This re-enables the form, the ribbon and backstage, and the document container, then
			// focuses the form if it is not already focused.
			Enabled = true;
			EnableRibbon();
			
			if (DocumentContainer != null) {
				DocumentContainer.Enabled = true;
			}
			
			if (!Focused) {
				Focus();
			}
		}


		protected void EnableRibbon() {
			// EnableRibbon and DisableRibbon always set the ribbon and backstage flags together.
			// The lockdowns that affect only the backstage set CanBackStageBeOpened directly.
			RibbonHost.IsRibbonEnabled = true;
			RibbonServices.CanBackStageBeOpened = true;
		}


		protected void DisableRibbon() {
			RibbonHost.IsRibbonEnabled = false;
			RibbonServices.CanBackStageBeOpened = false;
		}


		protected override void UpdateUndoUIStatus(UndoManager undoManager) {}


		protected override void ConfigureBentleyServicesMenu() {
		}


		protected void BackstageControl_LazyInitializationRequested(object sender, EventArgs e) {
			// Backstage lazy-initialization requests go through DoLazyInitialization(true), which
			// closes the backstage first.
			DoLazyInitialization(true);
		}


		/// <summary>
		/// Strips the menu text of new line, ampersand and ellipsis.
		/// </summary>
		protected string Strip(string text) {
			// Ampersands are removed first, and the ellipsis is then stripped from that result.
			return StringLibrary.StripEllipsis(StringLibrary.StripAmpersands(text));
		}


		protected virtual RibbonUICommandFactoryBase NewRibbonUICommandFactory() {
			// RibbonCommandFactory calls this on first use, and nearly every ribbon method reads
			// that property, so subclasses must supply a factory.
			throw new NotImplementedException();
		}		


		protected override void LoadScenarioList() {
			// All the scenario list overrides below do nothing, and GetIndexOfScenario always
			// returns -1, so this form keeps no scenario list.
			return;
		}


		protected override void LoadScenarioList(int aintExcludeid) {
			return;
		}


		protected int GetIndexOfScenario(int scenarioId) {
			return -1;
		}


		protected override void UpdateScenarioListForRenamedScenario(int scenarioId) {
			return;
		}


		protected override void UpdateScenarioListForGivenScenario(int aintDirtyScenarioID) {
			return;
		}


		protected override string GenerateScenarioTooltip(int scenarioID) {
			return string.Empty;
		}


		protected virtual Icon GetProductIcon() {
			// The product icon object from the application description is cast to Icon.
			return (Icon)ParentFormModel.ApplicationDescription.ProductIcon;
		}


		protected virtual Icon GetProductIcon21() {
			// ProductIcon21 is read after casting the description to ApplicationDescriptionBase;
			// InitializeParentFormExtender calls this during construction.
			return (Icon)((ApplicationDescriptionBase)ParentFormModel.ApplicationDescription).ProductIcon21;
		}


		///////////////////////////////////////////////////////////////////
		//
		// Events - Initialize, Load, Populate
		// 
		///////////////////////////////////////////////////////////////////

		#region Events - Initialize, Load, Populate

		protected override void InitializeEvents() {
			// The base events are hooked first, then the ApplicationChanged subscription that
			// drives external tool menu rebuilds.
			base.InitializeEvents();

			ParentFormUIModel.ApplicationModel.ApplicationEventChannel.ApplicationChanged += ApplicationEventChannel_ApplicationChanged;
		}


		protected override void DisposeEvents() {
			base.DisposeEvents();
			// This removes the same handler InitializeEvents added, after the base events are
			// released.
			ParentFormUIModel.ApplicationModel.ApplicationEventChannel.ApplicationChanged -= ApplicationEventChannel_ApplicationChanged;
		}


		#endregion //End of Events - Initialize, Load, Populate

		///////////////////////////////////////////////////////////////////
		//
		// Properties
		// 
		///////////////////////////////////////////////////////////////////

		#region Properties

		protected override GLDrawingControl DrawingControl {
			get { 
				// The drawing control is returned only when the active document hosts exactly one
				// control, which is cast to GLHydraulicModelControl. With no active document, or
				// with zero or several children, the result is null.
				if (ActiveDocument != null && ActiveDocument.Controls.Count == 1) {
					return ((GLHydraulicModelControl)ActiveDocument.Controls[0]).ActiveDrawingControl;
				} else {
					return null;
				}
			}
		}


		protected GLHydraulicModelControl GLHydraulicModelControl {
			get {
				// The same single-child rule as DrawingControl applies, but the hosting control
				// itself is returned.
				if (ActiveDocument != null && ActiveDocument.Controls.Count == 1) {
					return (GLHydraulicModelControl)ActiveDocument.Controls[0];
				} else {
					return null;
				} 
			}
		}

	
		protected TelerikWPFRibbonHost RibbonHost {
			get {
				// The host is created on first access through the virtual NewTelerikWPFRibbonHost;
				// that first access happens in the constructor, through InitializeRibbon.
				if (m_ribbonHost == null) {
					m_ribbonHost = NewTelerikWPFRibbonHost();
				}

				return m_ribbonHost;
			}
		}


		protected TelerikWPFRibbonBuilder RibbonBuilder {
			// The builder and the services both come from the host, so reading either one creates
			// the host if needed.
			get { return RibbonHost.RibbonBuilder; }
		}


		protected IRibbonServices RibbonServices {
			get { return RibbonHost; }
		}


		protected override UserControl ApplicationUIContainer {
			get {
				// The container is created on first access; NewTelerikWPFRibbonHost passes it to
				// the ribbon host.
				if (m_applicationUI == null) {
					m_applicationUI = new ApplicationUIContainer();
				}

				return m_applicationUI;
			}
		}


		protected virtual RibbonUICommandFactoryBase RibbonCommandFactory {
			get {
				// The factory is created once and reused, so every lookup by name shares one
				// factory's registrations, including the external tool commands that
				// ClearExternalToolCommands unregisters.
				if (m_ribbonCommandFactory == null) {
					m_ribbonCommandFactory = NewRibbonUICommandFactory();
				}

				return m_ribbonCommandFactory;
			}
		}
		
		/// <summary>
		/// Set only by the two-argument constructor; it stays null on a form built with the
		/// parameterless constructor.
		/// </summary>
		protected GraphicalDrawingRibbonParentFormModelBase GraphicalRibbonParentFormModel {
			get;
			private set;
		}


		#endregion //End of Properties

		///////////////////////////////////////////////////////////////////
		//
		// Methods - Private
		// 
		///////////////////////////////////////////////////////////////////
	
		#region Methods - Private

		private RibbonParentFormExtender m_ribbonParentFormExtender = null;
		/// <summary>
		/// These back the lazily created properties; each field is null until its getter first
		/// runs.
		/// </summary>
		private TelerikWPFRibbonHost m_ribbonHost = null;
		private System.Windows.Forms.UserControl m_applicationUI = null;
		private RibbonUICommandFactoryBase m_ribbonCommandFactory = null;
		private QATButtonManager m_qatButtonManager = null;
		/// <summary>
		/// Maps each external tool command name to its command, so ClearExternalToolCommands can
		/// remove the menu items and unregister the commands.
		/// </summary>
		private IDictionary<string, IRibbonUICommand> m_externalToolCommandNames;
		private IContainer components = null;

		/// <summary>
		/// This method does anymore necessary initializations once all the form
		/// and controls are initialized.
		/// </summary>
		private void InitializeWPFRibbonParentForm() {
			// The native border is removed and double buffering turned on before the ribbon host
			// is added. The title bar extender is created next, and the reset and tab-change
			// events are hooked once for the form's lifetime.
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			DoubleBuffered = true;
			InitializeRibbon();
			InitializeParentFormExtender();
			RibbonServices.OnResetRibbonSettings += RibbonServices_OnResetRibbonSettings;
			RibbonServices.RibbonTabChanged += RibbonServices_RibbonTabChanged;
		}


		void RibbonServices_OnResetRibbonSettings(object sender, EventArgs e) {
			// After the ribbon settings are reset, each stored QAT button is updated in place
			// rather than added again.
			foreach (IRibbonUIButton qatButton in QATButtonManager.Elements()) {
				RibbonBuilder.UpdateQuickAccessToolbarButton(qatButton);
			}
		}


		private System.Guid GetFeatureTrackingGuidForRibbonTab(string ribbonTabLabel) {
			// Maps a ribbon tab name to a feature tracking id. Any other name gives Guid.Empty,
			// which RibbonServices_RibbonTabChanged still passes to the tracking calls.
			switch (ribbonTabLabel) {
				case "HomeTab":
					return FeatureTrackingGUIDs.RibbonHome;
				case "LayoutTab":
					return FeatureTrackingGUIDs.RibbonLayout;
				case "AnalysisTab":
					return FeatureTrackingGUIDs.RibbonAnalysis;
				case "ComponentsTab":
					return FeatureTrackingGUIDs.RibbonComponents;
				case "ViewTab":
					return FeatureTrackingGUIDs.RibbonView;
				case "ToolsTab":
					return FeatureTrackingGUIDs.RibbonTools;
				case "ReportTab":
					return FeatureTrackingGUIDs.RibbonReport;
				case "BentleyCloudServicesTab":
					return FeatureTrackingGUIDs.RibbonBentleyCloudServices;
				case "ReviewTab":
					return FeatureTrackingGUIDs.RibbonReview;
				default:
					return Guid.Empty;
			}
			
		}


		void RibbonServices_RibbonTabChanged(object sender, TabChangeEventArgs e) {
			// Example: moving from HomeTab to ViewTab stops tracking for the Home id and starts it
			// for the View id. When the previous label is None, only the start call runs.
			if (e.PreviousTabLabel != "None") {
				ParentFormModel.LicensedFeatureSet.StopFeatureTracking(ParentFormModel.CurrentProject,
					GetFeatureTrackingGuidForRibbonTab(e.PreviousTabLabel));
			}

			if (e.NewTabLabel != "None") {
				ParentFormModel.LicensedFeatureSet.StartFeatureTracking(ParentFormModel.CurrentProject,
					GetFeatureTrackingGuidForRibbonTab(e.NewTabLabel));
			}
		}
		

		private void InitializeRibbon() {
			// Adding the host between SuspendLayout and ResumeLayout lays the form out once, after
			// the host has joined Controls.
			SuspendLayout();
			RibbonHost.Name = "ribbonHost";
			Controls.Add(RibbonHost);
			ResumeLayout();
		}


		private void InitializeParentFormExtender() {
			// The product icon is put into a 32-bit, 21 by 21 image list, so Images[0] is that
			// icon converted by the ImageList into an image of that size, and this image is handed
			// to the extender.
			ImageList smallListImages = new ImageList();
			smallListImages.ColorDepth = ColorDepth.Depth32Bit;
			smallListImages.ImageSize = new System.Drawing.Size(21, 21);
			Icon productIconSmall = GetProductIcon21();
			smallListImages.Images.Add(productIconSmall);

			m_ribbonParentFormExtender = new RibbonParentFormExtender(this, RibbonHost, smallListImages.Images[0]);
		}


		private QATButtonManager InitializeQATButtonManager() {
			//IRibbonUIButton Constructor will throw when trying to force add the Qat Buttons.
			QATButtonManager qatButtonList = new QATButtonManager(RibbonCommandFactory);
			
			// Each entry names a ribbon command resolved through the shared command factory, and
			// all are small regular buttons. The list is built on the first read of
			// QATButtonManager.
			qatButtonList.AddRibbonUIButton("FileNew", true, false, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("FileOpen", true, true, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("FileSave", true, false, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("FileSaveAs", false, true, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("FileClose", false, false, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("FileCloseAll", false, true, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("EditUndo", true, false, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("EditRedo", true, true, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("FilePrintPreview", true, true, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("PaletteSelect", false, false, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("EditDelete", false, false, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("EditFindElement", false, true, ButtonSize.Small, ButtonStyle.Regular);
			qatButtonList.AddRibbonUIButton("HelpWelcomeDialog", false, false, ButtonSize.Small, ButtonStyle.Regular);
			
			return qatButtonList;
		}


		private void UpdateExternalToolCommands(IProject project) {
			// A null project falls back to the current project. The old entries are always cleared
			// first, so when no project is open the menu ends up with neither tool entries nor the
			// customize item.
			if (project == null) {
				project = ParentFormUIModel.SyrofenParentFormModel.CurrentProject;
			}

			ClearExternalToolCommands();
			
			if (project == null || (project != null && !project.IsOpen)) {
				return;
			}

			ExternalToolElementManager externalToolManager = ((DomainApplicationModel)ParentFormUIModel.ApplicationModel).ExternalToolManager;
			
			// Each tool becomes a menu item on ToolsExternalTools named ToolsExternalTool plus its
			// ID; for example, ID 12 gives ToolsExternalTool12. With three tools, only i == 2 is
			// added with the separator flag set. Two tools sharing an ID would make Dictionary.Add
			// throw ArgumentException.
			for (int i = 0; i < externalToolManager.Count; i++) {
				ExternalToolElement externalTool = externalToolManager.ElementAt(i) as ExternalToolElement;

				bool separator = (i == externalToolManager.Count - 1);
				string commandName = "ToolsExternalTool" + externalTool.ID.ToString();
				IRibbonUICommand externalToolCommand = RibbonCommandFactory.GetUICommand("ToolsExternalTool", new object[] { commandName, externalTool });

				RibbonBuilder.AddMenuItemToDropDownButton("ToolsExternalTools", externalToolCommand, separator, commandName);
				ExternalToolCommandNames.Add(commandName, externalToolCommand);
			}

			// The customize item is added last on every rebuild; ClearExternalToolCommands removes
			// and unregisters it before the next rebuild.
			RibbonBuilder.AddMenuItemToDropDownButton("ToolsExternalTools", GetUICommand("ToolsExternalToolsCustomize"), false, "ToolsExternalToolsCustomize");
		}


		private void ClearExternalToolCommands() {
			// The dictionary is only read during the loop and cleared after it, so removing ribbon
			// items never modifies the collection while it is being enumerated.
			IEnumerator<KeyValuePair<string, IRibbonUICommand>> enumerator = ExternalToolCommandNames.GetEnumerator();

			while(enumerator.MoveNext()) {
				RibbonBuilder.RemoveMenuItemFromDropDownButton("ToolsExternalTools", enumerator.Current.Key, enumerator.Current.Value);
				RibbonCommandFactory.UnRegisterRibbonCommand(enumerator.Current.Key);
			}

			// The customize item is removed and unregistered separately, since it is not stored in
			// ExternalToolCommandNames.
			RibbonBuilder.RemoveMenuItemFromDropDownButton("ToolsExternalTools", "ToolsExternalToolsCustomize", GetUICommand("ToolsExternalToolsCustomize"));
			RibbonCommandFactory.UnRegisterRibbonCommand("ToolsExternalToolsCustomize");
			ExternalToolCommandNames.Clear();
		}

		#endregion //End of Methods - Private

		///////////////////////////////////////////////////////////////////
		//
		// Methods - Protected
		// 
		///////////////////////////////////////////////////////////////////

		#region Methods - Protected

		private IDictionary<string, IRibbonUICommand> ExternalToolCommandNames {
			get {
				// The dictionary is created on first use, so the clear path also works before any
				// tool command has been added.
				if (m_externalToolCommandNames == null) {
					m_externalToolCommandNames = new Dictionary<string, IRibbonUICommand>();
				}

				return m_externalToolCommandNames;
			}
		}


		private QATButtonManager QATButtonManager {
			get {
				// The manager is built once by InitializeQATButtonManager; the same instance is
				// laid out, updated on reset and handed to storage.
				if (m_qatButtonManager == null) {
					m_qatButtonManager = InitializeQATButtonManager();
				}

				return m_qatButtonManager;
			}
		}

		/// <summary>
		/// Called by the backstage when file new is selected.  Overrides the parent
		/// Window call.
		/// </summary>
		protected void FileNew_Click(object sender, RoutedEventArgs e) {
			// The click is ignored while a document is opening; otherwise the backstage is closed
			// before FileNew runs. The open, close and save handlers below follow the same
			// close-then-call pattern without the opening check.
			if (IsOpening) {
				return;
			}

			if (RibbonHost.IsBackstageOpen) {
				RibbonHost.IsBackstageOpen = false;
			}
			
			FileNew();
		}


		/// <summary>
		/// Overrides the parent windows call to File Open to close the 
		/// backstage after a selection.
		/// </summary>
		protected void FileOpen_Click(object sender, RoutedEventArgs e) {
			if (RibbonHost.IsBackstageOpen) {
				RibbonHost.IsBackstageOpen = false;
			}

			FileOpen();
		}


		/// <summary>
		/// Overrides the parent windows call to File Close to close the 
		/// backstage after a selection.
		/// </summary>
		protected void FileClose_Click(object sender, RoutedEventArgs e) {
			if (RibbonHost.IsBackstageOpen) {
				RibbonHost.IsBackstageOpen = false;
			}

			FileClose();
		}


		/// <summary>
		/// Overrides the parent windows call to Close the 
		/// backstage after a selection.
		/// </summary>
		protected void FileCloseAll_Click(object sender, RoutedEventArgs e) {
			if (RibbonHost.IsBackstageOpen) {
				RibbonHost.IsBackstageOpen = false;
			}

			FileCloseAll();
		}


		private void FileSaveAs_Click(object sender, RoutedEventArgs e) {
			if (RibbonHost.IsBackstageOpen) {
				RibbonHost.IsBackstageOpen = false;
			}

			FileSaveAs();
		}


		protected void FileSave_Click(object sender, RoutedEventArgs e) {
			if (RibbonHost.IsBackstageOpen) {
				RibbonHost.IsBackstageOpen = false;
			}

			FileSave();
		}


		private void FileSaveAll_Click(object sender, RoutedEventArgs e) {
			if (RibbonHost.IsBackstageOpen) {
				RibbonHost.IsBackstageOpen = false;
			}

			FileSaveAll();
		}


		protected void FileImportSubmodels_Click(object sender, RadRoutedEventArgs e) {
			// Import runs lazy initialization first, which also closes the backstage; the export
			// handlers below call their commands directly.
			DoLazyInitialization(true);
			ParentFormUIModel.ExecuteCommand(CommandType.SubmodelsImport);
		}


		protected void FileExportSubmodels_Click(object sender, RadRoutedEventArgs e) {
			ParentFormUIModel.ExecuteCommand(CommandType.SubmodelsExport);
		}


		protected void FileExportPublishIModel_Click(object sender, RadRoutedEventArgs e) {
			ParentFormUIModel.ExecuteCommand(CommandType.PublishIModel);
		}


		protected void FileExportPublishMapMobileIModel_Click(object sender, RadRoutedEventArgs e) {
			ParentFormUIModel.ExecuteCommand(CommandType.PublishMapMobileIModel);
		}


		protected void FileExportToExcel_Click(object sender, RadRoutedEventArgs e) {
			ParentFormUIModel.ExecuteCommand(CommandType.ExportToExcel);
		}


		private void FileNewFromSeed_Click(object sender, RadRoutedEventArgs e) {
			// This follows the same sequence as FileNewFromSeedFile: lazy initialization, the seed
			// command, then a finally that resets both cursors and zooms to extents when a drawing
			// control exists.
			DoLazyInitialization(true);

			try {
				ParentFormUIModel.ExecuteCommand(CommandType.NewFromSeedFile, null);
			} finally {
				Cursor = Cursors.Default;
				System.Windows.Forms.Cursor.Current = Cursors.Default;

				if (DrawingControl != null) {
					DrawingControl.ZoomExtents();
				}
			}
		}


		private void FileSaveToSeed_Click(object sender, RadRoutedEventArgs e) {
			ParentFormUIModel.ExecuteCommand(CommandType.SavePackageFile);
		}


		private void FileCreateRepository_Click(object sender, RadRoutedEventArgs e) {
			ParentFormUIModel.ExecuteCommand(CommandType.CreateRepository);
		}


		private void FileUpdateRepository_Click(object sender, RadRoutedEventArgs e) {
			ParentFormUIModel.ExecuteCommand(CommandType.UpdateRepository);
		}


		private void FileUpdateServerCopy_Click(object sender, RoutedEventArgs e) {
			// The server copy update is ignored while a document is opening.
			if (IsOpening) {
				return;
			}
			
			ParentFormUIModel.ExecuteCommand(CommandType.SaveAndUpdateProjectWiseServerCopy);
		}


		protected void FileProperties_Click(object sender, RoutedEventArgs e) {
			// Unlike the other handlers, this one closes the backstage without first checking
			// whether it is open.
			RibbonHost.IsBackstageOpen = false;
			ParentFormUIModel.ExecuteCommand(CommandType.ProjectProperties);
		}


		protected void FileExit_Click(object sender, RoutedEventArgs e) {
			Close();
		}


		protected void ViewResetWorkspace_Click(object sender, RoutedEventArgs e) {
			// Usage is recorded before the question is asked, so a reset the user declines is
			// still tracked. Answering No returns; any other result resets docking through the
			// base class.
			GraphicalParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewResetWorkspace);

			if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["ResetTheDockingWindowsToTheDefaultLayout"], TextManager.Current["ResetDockingLayout"], MessageBoxDefaultButton.Button1) == DialogResult.No) {
				return;
			}

			base.ResetDocking();
		}


		protected void PaletteTool_Click(object sender, RoutedEventArgs e) {
		}


		#endregion //End of Methods - Private

		///////////////////////////////////////////////////////////////////
		//
		// Event Handlers
		// 
		///////////////////////////////////////////////////////////////////
		#region Event Handlers

		private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea) {
			// Only ExternalUpdate changes rebuild the external tools menu. Data that is not an
			// IProject becomes null, which UpdateExternalToolCommands replaces with the current
			// project.
			if (aaea.ChangeType == ApplicationChangeType.ExternalUpdate) {
				UpdateExternalToolCommands(aaea.Data as IProject);
			}
		}


		protected override void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea) {
			base.ProjectEventChannel_ProjectOpened(aobject, apea);

			// After the base opens the project, the track changes check mark follows the project's
			// change tracking flag, with the project cast to IDomainProject.
			CheckedMenuRibbonUICommand commandTrackChanges = RibbonCommandFactory.GetUICommand("ToolsTrackChanges") as CheckedMenuRibbonUICommand;

			if (commandTrackChanges != null) {
				commandTrackChanges.SetIsChecked(((IDomainProject)apea.Project).DomainDataSet.ChangeTrackingEnabled);
			}

			// Raising ExternalUpdate here makes ApplicationEventChannel_ApplicationChanged rebuild
			// the external tools menu for the opened project.
			ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExternalUpdate, apea.Project);
		}


		protected override void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea) {
			base.ProjectEventChannel_ProjectChanged(aobject, apea);
			// Switching projects resets the tool to select and makes WPF re-query CanExecute for
			// every command, so the ribbon buttons refresh their enabled state.
			SetCurrentTool("PaletteSelect");
			CommandManager.InvalidateRequerySuggested();

			// The check mark is synced only for an open project, but ExternalUpdate is raised
			// either way, so a project that is not open leaves the external tools menu cleared.
			if (apea.Project != null && apea.Project.IsOpen) {
				CheckedMenuRibbonUICommand commandTrackChanges = RibbonCommandFactory.GetUICommand("ToolsTrackChanges") as CheckedMenuRibbonUICommand;

				if (commandTrackChanges != null) {
					commandTrackChanges.SetIsChecked(((IDomainProject)apea.Project).DomainDataSet.ChangeTrackingEnabled);
				}
			}

			ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExternalUpdate, apea.Project);
		}


		protected override void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea) {
			base.ProjectEventChannel_ProjectClosed(aobject, apea);

			// If the project reports IsOpen false by now, UpdateExternalToolCommands clears the
			// external tools menu and returns.
			ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExternalUpdate, apea.Project);
		}


		#region drawingControl_SelectionChanged and Helper Methods
		protected override void DomainSelectionEventChannel_SelectionChanged(object sender, DomainSelectionChangedEventArgs e) {
			// Nothing happens while the property grid refuses model changes; LockDownForm sets
			// AllowModelChange back to true when a drawing selection lock ends.
			if (PropertyGridControl != null && !PropertyGridControl.AllowModelChange) {
				return;
			}

			//During open do not process selection since the drawing is not
			//loaded into MDI Form - thus the drawing is not yet avaialble.
			//On Lockdown, the TCF is not visible.
			if (IsOpening || ClosingProject || (IsLockedDown && ApplicationLockType != ApplicationLockType.DrawingSelection)) {
				ClearSelection();
				return;
			}

			//For now, just select the first object.
			if(e.SelectionSetItems.Count == 1 && e.SelectionSetItems[0].Ids.Count == 1) {
				// Exactly one item with one id selects that element in the form. An empty
				// selection clears it, except during a drawing selection lock, where the selection
				// is not cleared.
				SelectElement(e.SelectionSetItems[0].ElementTypeId, e.SelectionSetItems[0].Ids[0], true);
			} else if(e.SelectionSetItems.Count == 0 
				&& ApplicationLockType != ApplicationLockType.DrawingSelection) {

					ClearSelection();
			}

			// In layout mode the status bar is left untouched.
			if (IsLayoutMode) {
				return;
			}


			if (e.SelectionSetItems.Count == 1 && e.SelectionSetItems[0].Ids.Count == 1) {
				// A negative element type id returns before any label lookup or status bar update.
				if (e.SelectionSetItems[0].ElementTypeId < 0) {
					return;
				}

				// Example: a single element with id 42 shows the localized type name, a colon and
				// two spaces, its Label field value, then (42).
				string label = (string) CurrentGraphicalProject.GetDomainManager(e.SelectionSetItems[0].ElementTypeId).ModelingElementField("Label").GetValue(e.SelectionSetItems[0].Ids[0]);

				statusBarPanelGeneralStatus.ToolTipText = "General Status"; 
		
				this.UpdateStatusBar(
					StatusbarUpdateType.Progress, 
					TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(e.SelectionSetItems[0].ElementTypeId)] + ":  " + label + " (" + e.SelectionSetItems[0].Ids[0].ToString() + ")");
			}
			else if (e.SelectionSetItems.Count > 0) {
				// For several items, the form's single-element selection is cleared and the
				// property grid editor detached; the status bar then shows a total with a per-type
				// tooltip.
				ClearSelection();

				//Set statusbar messaging for multi-selections
				IList selection = DrawingControl.DrawingObjectSelection.GetProperSelection();
				IDictionary<int, int> buckets = new Dictionary<int, int>(selection.Count);

				for (int i = 0; i < selection.Count; i++) {
					IDrawingObject drawingObject = (IDrawingObject)selection[i];
					int key = drawingObject.ElementTypeID; 
					
					// All negative type ids share the bucket -1. Example: objects of types 3, 3
					// and -5 give the buckets {3: 2, -1: 1}.
					if (key < 0) {
						key = -1;
					}

					if (!buckets.ContainsKey(key)) {
						buckets.Add(key, 1);
					} else {
						buckets[key] = buckets[key] + 1;
					}
				}

				StringBuilder tooltipBuilder = new StringBuilder();
				
				int counter = 0;
				// Each bucket contributes one localized line. Type ids above zero use their
				// standard type name, and everything else, including 0 and the -1 bucket, uses
				// OtherElementType; a newline goes between lines but not after the last one.
				foreach(var item in buckets) {
					int typeId = item.Key;

					counter++;
					string elementName = string.Empty;

					if(typeId > 0) {
						elementName = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(typeId)];
					} else {
						elementName = TextManager.Current["OtherElementType"];
					}

					tooltipBuilder.Append(TextManager.Current["SelectedItemsTooltip", elementName, item.Value.ToString()]);

					if (counter < buckets.Count) {
						tooltipBuilder.Append("\n");
					}
				}

				statusBarPanelGeneralStatus.ToolTipText = tooltipBuilder.ToString();
				
				// The total counts the drawing objects from GetProperSelection, not the selection
				// set items, so three objects in one set item show 3.
				int count = selection.Count;
				string messageText = count.ToString() + TextManager.Current["statusbar_totalnumberofelementsselected"];
				this.UpdateStatusBar(StatusbarUpdateType.Progress, messageText);				

				PropertyGridControl.ElementEditorModel = null;
			}
			else {
				// With no selection, both the tooltip and the status text are blanked.
				statusBarPanelGeneralStatus.ToolTipText = string.Empty;
				this.UpdateStatusBar(StatusbarUpdateType.Progress, "");				
			}
		}
		
		#endregion //End of drawingControl_SelectionChanged and Helper Methods

		protected override void SyrofenForm_Load(object sender, EventArgs e) {
			base.SyrofenForm_Load(sender, e);
			// After the base load, the select tool becomes current and the auto refresh and zoom
			// toolbar check marks are read from the global user options.
			SetCurrentTool("PaletteSelect");

			CheckedMenuRibbonUICommand viewAutoRefreshCommand = RibbonCommandFactory.GetUICommand("ViewAutoRefresh") as CheckedMenuRibbonUICommand;
			
			if (viewAutoRefreshCommand != null) {
				viewAutoRefreshCommand.SetIsChecked(((IGraphicalGlobalUserOptions)ParentFormModel.LazyGlobalUserOptions).AutoRefresh);
			}

			CheckedMenuRibbonUICommand viewShowZoomToolbarCommand = RibbonCommandFactory.GetUICommand("ViewShowZoomToolbar") as CheckedMenuRibbonUICommand;

			if (viewShowZoomToolbarCommand != null) {
				viewShowZoomToolbarCommand.SetIsChecked(((IGraphicalGlobalUserOptions)ParentFormModel.LazyGlobalUserOptions).ShowZoomToolbar);
			}
		}


		protected override void UpdateOptions(object aobject, EventArgs e) {
			// This is registered as the ToolsOptions handler in AddFileApplicationMenu, and it
			// repeats the load-time check mark sync after the base has applied the options.
			base.UpdateOptions(aobject, e);

			CheckedMenuRibbonUICommand viewAutoRefreshCommand = RibbonCommandFactory.GetUICommand("ViewAutoRefresh") as CheckedMenuRibbonUICommand;

			if (viewAutoRefreshCommand != null) {
				viewAutoRefreshCommand.SetIsChecked(((IGraphicalGlobalUserOptions)ParentFormModel.LazyGlobalUserOptions).AutoRefresh);
			}

			CheckedMenuRibbonUICommand viewShowZoomToolbarCommand = RibbonCommandFactory.GetUICommand("ViewShowZoomToolbar") as CheckedMenuRibbonUICommand;
			
			if (viewShowZoomToolbarCommand != null) {
				viewShowZoomToolbarCommand.SetIsChecked(((IGraphicalGlobalUserOptions)ParentFormModel.LazyGlobalUserOptions).ShowZoomToolbar);
			}
		}


		private void SetCurrentTool(string toolName) {
			// Resetting to null before assigning makes the final assignment a change from null,
			// even when the named tool was already current.
			LayoutController.DrawingToolManager.CurrentTool = null;
			LayoutController.DrawingToolManager.CurrentTool = LayoutController.DrawingToolManager.ToolNamed(toolName);
		}


		protected override void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e) {
			// Drawing is suspended for the whole switch and resumed in finally, so a single redraw
			// follows the change even if a case throws.
			if (DrawingControl != null) {
				DrawingControl.SuspendDrawing();
			}

			try {
				switch (e.ScenarioChangeType) {
					case ScenarioChangeType.SetCurrent:
						// A new current scenario marks a refresh as needed, reselects the
						// project's stored selected element and refreshes the scenario status
						// panel. A rename only refreshes the panel, and additions and deletions
						// only mark a refresh.
						SetRefreshNeeded(true);
						DrawingControl.SelectElement(CurrentGraphicalProject.SelectedElementTypeId,
							CurrentGraphicalProject.SelectedElementId, false);

						this.UpdateStatusBar(StatusbarUpdateType.Scenario, "");
						break;
					case ScenarioChangeType.Renamed:
						this.UpdateStatusBar(StatusbarUpdateType.Scenario, string.Empty);
						break;
					case ScenarioChangeType.Added:
					case ScenarioChangeType.Deleted:
						SetRefreshNeeded(true);
						break;
				}
			} finally {
				if (DrawingControl != null) {
					DrawingControl.ResumeDrawing(true);
				}
			}
		}

		#endregion  //End of Event Handlers

		///////////////////////////////////////////////////////////////////
		//
		// Form Methods
		// 
		///////////////////////////////////////////////////////////////////
		#region Form Methods

		/// <summary>
		/// This method disposes the class and therefore should be called by
		/// the inheriting class for proper cleanup.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)  {
			// components is disposed only when disposing is true and the field is set;
			// base.Dispose always runs afterwards.
			if (disposing && components != null) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}


		/// <summary>
		/// Designer layout: font-based autoscaling on a 6 by 13 base and a 784 by 561 client area.
		/// ResumeLayout(false) resumes layout without forcing an immediate layout pass.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.Name = "GraphicalDrawingRibbonParentForm";
			this.Text = "GraphicalDrawingRibbonParentForm";
			this.ResumeLayout(false);
		}
		
		#endregion //End of Form Methods

	}

}
