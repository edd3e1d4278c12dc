/*
 * Hosts a GL drawing control under a zoom toolbar, and adds a scenario picker whose drop-down is a
 * tree view. Clicks on toolbar items are routed by each item's Tag string: names in ToggleTools
 * become the drawing tool manager's current tool, and the other names run one-shot zoom commands.
 * The combo box is built at runtime, inserted at toolbar index 0 and bound to the model's
 * AvailableScenarioCollection. Picking an entry calls DoScenarioChange, while the model's
 * ScenarioChanged and CollectionChanged events rebuild the list. Application lock and unlock
 * events disable and re-enable the drawing control and toolbar, keyed to the sender that took the
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataExchange;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Reporting;
using Syrofen.Support.Library;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Drawing;
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping;
using Syrofen.GraphicsLibrary;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Components
{
	public class GLHydraulicModelControl : SyrofenDockingUserControl
	{
		public GLHydraulicModelControl()
		{
			// Created before any initialization hook runs, because InitializeBindings adds to this
			// dictionary and the click and tool-changed handlers read it.
			ToggleTools = new Dictionary<string, ToolStripButton>();

			InitializeComponent();
		}

		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			// The direct cast means a model that is not a GLDrawingControlModelBase throws
			// NullReferenceException here, before the drawing control or base class see it.
			ZoomToolbar.Visible = (amodelUserControl as GLDrawingControlModelBase).ShowZoomToolbar;
			ActiveDrawingControl.LoadUserControl(amodelUserControl);

			base.LoadUserControl(amodelUserControl);
		}

		/// <summary>
		/// Must run before InitializeBindings, which casts ParentFormUIModel to
		/// GraphicalParentFormUIModelBase and reads it; while it is null that access throws.
		/// </summary>
		public void InitializeGLControl(Form parentForm, IParentFormUIModel parentFormUIModel)
		{
			ParentFormUIModel = parentFormUIModel;
			ActiveDrawingControl.InitializeGLControl(parentForm);
		}

		/// <summary>
		/// EnableZoomToolbar turns every item back on, including the scenario host and Scenarios
		/// button that HandleApplicationLock disabled, so callers rely on this to restore them.
		/// Previous/Next enablement is then read from the drawing control, because the can-zoom
		/// events only report changes.
		/// </summary>
		public void ConfigureZoomToolbar()
		{
			EnableZoomToolbar();
			zoomPreviousToolStripMenuItem.Enabled = ActiveDrawingControl.CanZoomPrevious;
			zoomNextToolStripMenuItem.Enabled = ActiveDrawingControl.CanZoomNext;

			bool zoomBarCurrentlyVisible = ZoomToolbar.Visible;
			// Visibility comes from the model on every call, so a change to ShowZoomToolbar takes
			// effect the next time any project, lock or preference event reconfigures the bar.
			ZoomToolbar.Visible = GLDrawingControlModel.ShowZoomToolbar;
			if (!zoomBarCurrentlyVisible) ActiveDrawingControl.BringToFront();
		}

		/// <summary>
		/// Shows exactly one of the Zoom Window and Zoom In buttons. A name other than these two
		/// leaves both buttons as they are.
		/// </summary>
		public void ConfigureZoomWindowZoomInButtons(string defaultCommandName)
		{
			if (defaultCommandName == "ViewZoomWindow")
			{
				toolStripButtonZoomWindow.Visible = true;
				toolStripButtonZoomIn.Visible = false;
			}
			else if (defaultCommandName == "ViewZoomIn")
			{
				toolStripButtonZoomWindow.Visible = false;
				toolStripButtonZoomIn.Visible = true;
			}
		}

		/// <summary>
		/// All zoom, tool and project calls in this control go through this accessor to the
		/// designer-created glDrawingControl.
		/// </summary>
		public GLDrawingControl ActiveDrawingControl
		{
			get { return glDrawingControl; }
		}

		public ToolStrip ZoomToolbar
		{
			get { return toolStripZoom; }
		}

		public IProject Project
		{
			// Delegates to the drawing control, so it reflects whatever project that control
			// holds.
			get { return ActiveDrawingControl.Project; }
		}

		#region SyrofenUserControlMethods
		/// <summary>
		/// Tooltips have ampersands stripped because they show text literally. Menu items keep the
		/// raw text, which WinForms uses for access-key markers.
		/// </summary>
		protected override void InitializeText()
		{
			toolStripButtonZoomExtents.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["ViewZoomExtents"]);
			toolStripButtonZoomWindow.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["ViewZoomWindow"]);
			toolStripButtonZoomIn.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["ViewZoomIn"]);
			toolStripButtonZoomOut.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["ViewZoomOut"]);
			toolStripButtonZoomRealtime.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["ViewZoomRealtime"]);
			toolStripButtonZoomSelection.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["ViewZoomSelection"]);
			toolStripSplitButtonZoomPrevNext.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["ViewZoomPrevious"]);
			toolStripButtonPan.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["ViewPan"]);
			toolStripButtonScenarios.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["AnalysisScenarios"]);
			toolStripButtonSelect.ToolTipText = StringLibrary.StripAmpersands(TextManager.Current["PaletteSelect"]);
			zoomExtentsToolStripMenuItem.Text = TextManager.Current["ViewZoomExtents"];
			zoomCenterToolStripMenuItem.Text = TextManager.Current["ViewZoomCenter"];
			zoomPreviousToolStripMenuItem.Text = TextManager.Current["ViewZoomPrevious"];
			zoomNextToolStripMenuItem.Text = TextManager.Current["ViewZoomNext"];
		}

		/// <summary>
		/// Image indices follow the order of the Add calls below, so inserting or reordering an Add
		/// shifts every later index. Entries 5 (zoomcenter), 8 (zoomnext) and 10 (refresh) are not
		/// assigned to toolbar buttons.
		/// </summary>
		protected override void InitializeVisually()
		{
			ImageList zoomImageList = new ImageList();
			zoomImageList.Images.Add(GraphicResourceManager.Current["zoomextents"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["zoomwindow"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["zoomin"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["zoomout"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["zoomrealtime"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["zoomcenter"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["zoomtoselection"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["zoomprevious"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["zoomnext"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["pan"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["refresh"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["select"] as Icon);
			zoomImageList.Images.Add(GraphicResourceManager.Current["scenarios16"] as Icon);
			this.toolStripZoom.ImageList = zoomImageList;
			toolStripButtonZoomExtents.ImageIndex = 0;
			toolStripButtonZoomWindow.ImageIndex = 1;
			toolStripButtonZoomIn.ImageIndex = 2;
			toolStripButtonZoomOut.ImageIndex = 3;
			toolStripButtonZoomRealtime.ImageIndex = 4;
			toolStripButtonZoomSelection.ImageIndex = 6;
			toolStripSplitButtonZoomPrevNext.ImageIndex = 7;
			toolStripButtonPan.ImageIndex = 9;
			toolStripButtonSelect.ImageIndex = 11;
			toolStripButtonScenarios.ImageIndex = 12;

			// These drop-down menu items are not part of the toolbar's ImageList, so each is given
			// its own bitmap.
			zoomExtentsToolStripMenuItem.Image = (GraphicResourceManager.Current["zoomextents"] as Icon).ToBitmap();
			zoomCenterToolStripMenuItem.Image = (GraphicResourceManager.Current["zoomcenter"] as Icon).ToBitmap();
			zoomPreviousToolStripMenuItem.Image = (GraphicResourceManager.Current["zoomprevious"] as Icon).ToBitmap();
			zoomNextToolStripMenuItem.Image = (GraphicResourceManager.Current["zoomnext"] as Icon).ToBitmap();

			// Select starts checked. DrawingToolManager_ToolChanged moves the check once a tool
			// changes.
			toolStripButtonSelect.Checked = true;
		}

		protected override void InitializeBindings()
		{
			// Keys must equal the Tag strings set in InitializeComponent, because
			// toolStripZoom_ItemClicked and DrawingToolManager_ToolChanged look buttons up by
			// them. Dictionary.Add throws ArgumentException on an existing key, so running this
			// method twice on one instance fails here.
			ToggleTools.Add("PaletteSelect", toolStripButtonSelect);
			ToggleTools.Add("ViewZoomWindow", toolStripButtonZoomWindow);
			ToggleTools.Add("ViewZoomIn", toolStripButtonZoomIn);
			ToggleTools.Add("ViewZoomOut", toolStripButtonZoomOut);
			ToggleTools.Add("ViewZoomRealtime", toolStripButtonZoomRealtime);
			ToggleTools.Add("ViewPan", toolStripButtonPan);

			// A split button's button part raises its DefaultItem's Click, so Zoom Extents and
			// Zoom Previous run through their menu-item handlers when the main part is pressed.
			toolStripButtonZoomExtents.DefaultItem = zoomExtentsToolStripMenuItem;
			toolStripSplitButtonZoomPrevNext.DefaultItem = zoomPreviousToolStripMenuItem;

			var imageList = new ImageList();
			var scenarioFolderClosedIcon = GraphicResourceManager.Current["scenariofolderclosed"] as Icon;
			imageList.Images.Add(scenarioFolderClosedIcon);
			var scenarioFolderClosedCurrentIcon = GraphicResourceManager.Current["scenariofolderclosedcurrent"] as Icon;
			imageList.Images.Add(scenarioFolderClosedCurrentIcon);

			// Reads ParentFormUIModel, which only InitializeGLControl sets.
			var treeEditorModel = ((GraphicalParentFormUIModelBase)ParentFormUIModel).ToolStripDropDownScenarioManagerControlModel.NewScenarioTreeEditorModel();
			treeEditorModel.SetAllowStatus(false, false, false, false);
			var treeViewControl = new TreeViewControl()
									  {
										  Size = new System.Drawing.Size(275, 350),
										  TreeViewImageList = imageList
									  };
			treeViewControl.InitializeTree(treeEditorModel);
			treeViewControl.TreeView.BeforeSelect += TreeView_BeforeSelect;
			treeViewControl.TreeView.AfterSelect += TreeView_AfterSelect;

			var toolStripComboBoxScenarios = new ComboBoxControl()
			                                 	{
			                                 		Size = new System.Drawing.Size(200, 23),
													DropDownSizeMode = ComboBoxControl.SizeMode.FitHeightToMinimum,
			                                 		DropDownStyle = ComboBoxStyle.DropDownList,
			                                 		DisplayMember = "Label",
			                                 		ValueMember = "Id",
			                                 	};
			toolStripComboBoxScenarios.SelectedIndexChanged += AvailableScenarios_SelectedIndexChanged;
			toolStripComboBoxScenarios.DropDown += AvailableScenarios_DropDown;
			toolStripComboBoxScenarios.DropDownClosed += AvailableScenarios_DropDownClosed;
			toolStripComboBoxScenarios.VisibleChanged += AvailableScenarios_VisibleChanged;
			toolStripComboBoxScenarios.DropDownControl = treeViewControl;
			// Width follows the combo's 200-pixel width, so the tree drop-down is never narrower
			// than the box. The height floor is 106.
			toolStripComboBoxScenarios.DropDownControl.MinimumSize = new System.Drawing.Size(toolStripComboBoxScenarios.Width, 106);
			var availableScenarioToolStrip = new ToolStripControlHost(toolStripComboBoxScenarios, "toolStripComboBoxAvailableScenarios");
			// Index 0 is required: ScenariosComboBox and toolStripComboBoxAvailableScenarios both
			// read Items[0] and assume it is this host.
			toolStripZoom.Items.Insert(0, availableScenarioToolStrip);

			// Any change to the scenario collection rebinds the combo through
			// RefreshAvailableScenarios.
			GLDrawingControlModel.AvailableScenarioCollection.CollectionChanged += GLHydraulicModelControl_CollectionChanged;
		}


		/// <summary>
		/// Each subscription here has a matching removal in DisposeEvents.
		/// </summary>
		protected override void InitializeEvents()
		{
			ActiveDrawingControl.ToolChanged += new ToolChangedEventHandler(DrawingToolManager_ToolChanged);
			ActiveDrawingControl.CanZoomPreviousChanged += new CanZoomChangedEventHandler(ActiveDrawingControl_CanZoomPreviousChanged);
			ActiveDrawingControl.CanZoomNextChanged += new CanZoomChangedEventHandler(ActiveDrawingControl_CanZoomNextChanged);
			GLDrawingControlModel.ApplicationEventChannel.ApplicationChanged += new ApplicationChangedHandler(ApplicationEventChannel_ApplicationChanged);
			GLDrawingControlModel.ScenarioChanged += GLDrawingControlModel_ScenarioChanged;

			base.InitializeEvents();
		}

		/// <summary>
		/// The combo and tree handlers attached in InitializeBindings are removed here as well,
		/// behind null and type checks on the combo and its drop-down control.
		/// </summary>
		protected override void DisposeEvents()
		{
			ActiveDrawingControl.ToolChanged -= DrawingToolManager_ToolChanged;
			ActiveDrawingControl.CanZoomPreviousChanged -= ActiveDrawingControl_CanZoomPreviousChanged;
			ActiveDrawingControl.CanZoomNextChanged -= ActiveDrawingControl_CanZoomNextChanged;
			GLDrawingControlModel.ApplicationEventChannel.ApplicationChanged -= ApplicationEventChannel_ApplicationChanged;
			GLDrawingControlModel.ScenarioChanged -= GLDrawingControlModel_ScenarioChanged;
			if (ScenariosComboBox != null && ScenariosComboBox.DropDownControl != null)
			{
				if (ScenariosComboBox.DropDownControl is TreeViewControl)
				{
					(ScenariosComboBox.DropDownControl as TreeViewControl).TreeView.BeforeSelect -= TreeView_BeforeSelect;
					(ScenariosComboBox.DropDownControl as TreeViewControl).TreeView.AfterSelect -= TreeView_AfterSelect;
				}
			}
			// Removed unconditionally, so GLDrawingControlModel must still be available when
			// events are disposed.
			GLDrawingControlModel.AvailableScenarioCollection.CollectionChanged -= GLHydraulicModelControl_CollectionChanged;
			if (ScenariosComboBox != null)
			{
				ScenariosComboBox.SelectedIndexChanged -= AvailableScenarios_SelectedIndexChanged;
				ScenariosComboBox.DropDown -= AvailableScenarios_DropDown;
				ScenariosComboBox.DropDownClosed -= AvailableScenarios_DropDownClosed;
			}
			base.DisposeEvents();
		}
		#endregion

		#region Private Members

		/// <summary>
		/// Set only by InitializeGLControl.
		/// </summary>
		private IParentFormUIModel ParentFormUIModel { get; set; }

		/// <summary>
		/// IsRefreshDrawing blocks re-entry while annotation is refreshing. The finally block
		/// resumes drawing and clears the flag even if RefreshAnnotation throws, so a failure
		/// cannot leave drawing suspended or the flag stuck.
		/// </summary>
		private void RefreshDrawing()
		{
			if (!IsRefreshDrawing)
			{
				IsRefreshDrawing = true;

				try
				{
					ActiveDrawingControl.SuspendDrawing();

					GLDrawingControlModel.RefreshAnnotation();
				}
				finally
				{
					ActiveDrawingControl.ResumeDrawing(true);
					IsRefreshDrawing = false;
				}
			}
		}

		/// <summary>
		/// Iterates every toolbar item, not only the ToolStrip itself, so the scenario host at
		/// index 0 is enabled too.
		/// </summary>
		private void EnableZoomToolbar()
		{
			toolStripZoom.Enabled = true;

			for (int itemCounter = 0; itemCounter < toolStripZoom.Items.Count; itemCounter++)
			{
				toolStripZoom.Items[itemCounter].Enabled = true;
			}
		}

		/// <summary>
		/// Mirrors EnableZoomToolbar: every item is switched off individually, including the
		/// scenario host.
		/// </summary>
		private void DisableZoomToolbar()
		{
			toolStripZoom.Enabled = false;

			for (int itemCounter = 0; itemCounter < toolStripZoom.Items.Count; itemCounter++)
			{
				toolStripZoom.Items[itemCounter].Enabled = false;
			}
		}

		/// <summary>
		/// Records feature usage through UserControlModel's feature set, then runs zoom-center with
		/// a new form model from the drawing model.
		/// </summary>
		private void ZoomCenter()
		{
			UserControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingZoomCenter);
			ActiveDrawingControl.ZoomCenter(GLDrawingControlModel.NewZoomCenterFormModel());
		}

		/// <summary>
		/// -1 is the value passed whenever no scenario id is excluded from the load. Only the Edit
		/// change type passes a real id.
		/// </summary>
		private void LoadScenarioList()
		{
			LoadScenarioList(-1);
		}

		/// <summary>
		/// Drawing is suspended around the reload and rebind, and resumed in finally even if Load
		/// throws.
		/// </summary>
		private void LoadScenarioList(int excludedScenarioId)
		{
			try
			{
				ActiveDrawingControl.SuspendDrawing();
				GLDrawingControlModel.AvailableScenarioCollection.Load(excludedScenarioId);
				RefreshAvailableScenarios();
			}
			finally
			{
				ActiveDrawingControl.ResumeDrawing(true);
			}
		}

		/// <summary>
		/// The tooltip is cleared and deactivated, and SelectedIndexChanged is detached, so
		/// rebinding the data source neither shows a stale tooltip nor calls DoScenarioChange.
		/// </summary>
		private void RefreshAvailableScenarios()
		{
			toolTipToolstrip.SetToolTip(ScenariosComboBox, String.Empty);
			toolTipToolstrip.Active = false;

			ScenariosComboBox.SelectedIndexChanged -= AvailableScenarios_SelectedIndexChanged;
			try
			{
				ScenariosComboBox.BeginUpdate();
				// Clearing the selection and the DataSource before reassigning it makes the combo
				// read the collection again rather than keep the old binding. The display and
				// value members are set again before the new source is attached.
				ScenariosComboBox.SelectedIndex = -1;
				ScenariosComboBox.DataSource = null;
				ScenariosComboBox.DisplayMember = "Label";
				ScenariosComboBox.ValueMember = "Id";
				ScenariosComboBox.DataSource = GLDrawingControlModel.AvailableScenarioCollection;
			}
			finally
			{
				toolTipToolstrip.Active = true;
				// If ActiveScenarioIndex is -1, no tooltip is set and the box is left with no
				// selection.
				if (GLDrawingControlModel.AvailableScenarioCollection.ActiveScenarioIndex > -1)
				{
					IAvailableScenario activeScenario = GLDrawingControlModel.AvailableScenarioCollection[GLDrawingControlModel.AvailableScenarioCollection.ActiveScenarioIndex];
					if (activeScenario != null) toolTipToolstrip.SetToolTip(ScenariosComboBox, activeScenario.Tooltip);
				}
				ScenariosComboBox.EndUpdate();
				// The handler is reattached before the index is set, so the assignment on the next
				// line fires it. For example, with ActiveScenarioIndex 2 and the box visible,
				// index 2 is selected and AvailableScenarios_SelectedIndexChanged calls
				// DoScenarioChange with that entry's Id. A hidden box keeps no selection until
				// AvailableScenarios_VisibleChanged sets it.
				ScenariosComboBox.SelectedIndexChanged += AvailableScenarios_SelectedIndexChanged;
				if (ScenariosComboBox.Visible) ScenariosComboBox.SelectedIndex = GLDrawingControlModel.AvailableScenarioCollection.ActiveScenarioIndex;
			}
		}

		/// <summary>
		/// Reloads the whole list with no excluded id, nested inside another suspend/resume pair.
		/// </summary>
		private void UpdateScenarioListForGivenScenario(int scenarioId)
		{
			try
			{
				ActiveDrawingControl.SuspendDrawing();

				LoadScenarioList(-1);
			}
			finally
			{
				ActiveDrawingControl.ResumeDrawing(true);
			}
		}

		/// <summary>
		/// Setting SelectedIndex raises SelectedIndexChanged, so this also goes through
		/// AvailableScenarios_SelectedIndexChanged.
		/// </summary>
		private void UpdateSelectedScenario(int scenarioId)
		{
			ScenariosComboBox.SelectedIndex = GLDrawingControlModel.AvailableScenarioCollection.GetIndexOfScenario(scenarioId);
		}

		private void UpdateScenarioListForRenamedScenario(int scenarioId)
		{
			LoadScenarioList(-1);
		}

		#endregion

		#region Properties and Delegates

		private IDictionary<string, ToolStripButton> ToggleTools
		{
			get; set;
		}

		private bool IsRefreshDrawing
		{
			get; set;
		}

		/// <summary>
		/// Null when UserControlModel is not a GLDrawingControlModelBase, so every member access
		/// through it depends on LoadUserControl having supplied that type.
		/// </summary>
		private GLDrawingControlModelBase GLDrawingControlModel
		{
			get
			{
				return UserControlModel as GLDrawingControlModelBase;
			}
		}

		/// <summary>
		/// Valid only after InitializeBindings has put the host at index 0. Before that, Items[0]
		/// is the Scenarios button and the cast throws InvalidCastException. The result is null
		/// only when the toolbar has no items.
		/// </summary>
		private ComboBoxControl ScenariosComboBox
		{
			get
			{
				if (toolStripZoom.Items.Count > 0) return ((ToolStripControlHost)toolStripZoom.Items[0]).Control as ComboBoxControl;
				else return null;
			}
		}

		/// <summary>
		/// Same index-0 assumption as ScenariosComboBox. Used to disable the whole host during a
		/// lock.
		/// </summary>
		private ToolStripItem toolStripComboBoxAvailableScenarios
		{
			get
			{
				return toolStripZoom.Items[0];
			}
		}
		#endregion

		#region SyrofenUserControlOverrideMethods

		/// <summary>
		/// The base handler runs first, then the list is loaded and the toolbar is reconfigured.
		/// </summary>
		protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectOpened(sender, e);
			LoadScenarioList();
			ConfigureZoomToolbar();
		}

		protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
		{
			ConfigureZoomToolbar();
			base.HandleProjectEventChannel_ProjectChanged(sender, e);

			// The list is reloaded only for this control's own project when the model considers it
			// current and the project is open. The toolbar is reconfigured for every change.
			if ((e.Project != null) && (e.Project == ActiveDrawingControl.Project) &&
				(GLDrawingControlModel.IsCurrent(e.Project)))
			{
				if (e.Project.IsOpen)
				{
					LoadScenarioList();
				}
			}
		}

		protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectClosed(sender, e);
			ConfigureZoomToolbar();
		}

		/// <summary>
		/// Only the first lock is honoured: while ApplicationLockContext holds a sender, further
		/// locks return early. HandleApplicationUnlock clears the context only for that same
		/// sender.
		/// </summary>
		protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
		{
			if (ApplicationLockContext != null)
			{
				return;
			}
		
			ApplicationLockContext = e.OriginalSender;
		
			ActiveDrawingControl.Enabled = false;
		
			switch (e.ApplicationLockType)
			{
				case ApplicationLockType.Minor:
					// Minor locks keep the drawing control usable. All other lock types leave it
					// disabled until unlock.
					ActiveDrawingControl.Enabled = true;
					ConfigureZoomToolbar();
					break;
					
				case ApplicationLockType.Partial:
					DisableZoomToolbar();
					break;
					
				case ApplicationLockType.None:
					ConfigureZoomToolbar();
					break;
					
				default:
					DisableZoomToolbar();
					break;
			}
			
			// Runs after the switch for every lock type, so even the Minor and None branches,
			// which call ConfigureZoomToolbar and enable all items, end with the scenario picker
			// and Scenarios button disabled.
			toolStripComboBoxAvailableScenarios.Enabled = false;
			toolStripButtonScenarios.Enabled = false;
		}

		/// <summary>
		/// Ignores the argument and always asks the base class to refresh with controls enabled.
		/// </summary>
		protected override void RefreshControls(Boolean enabled)
		{
			base.RefreshControls(true);
		}

		protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
		{
			if (ApplicationLockContext != e.OriginalSender)
			{
				return;
			}
		
			ApplicationLockContext = null;
			ActiveDrawingControl.Enabled = true;
			// Re-enables every toolbar item, including the scenario host and the Scenarios button.
			ConfigureZoomToolbar();
		}
		#endregion

		#region Events

		/// <summary>
		/// Tool names without a case here record nothing.
		/// </summary>
		private void TrackDrawingCommand(string toolName)
		{
			switch (toolName)
			{
				case "PaletteSelect":
					GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingSelect);
					break;

				case "ViewZoomWindow":
					GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewZoomWindow);
					break;

				case "ViewZoomIn":
					GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingZoomIn);
					break;

				case "ViewZoomOut":
					GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingZoomOut);
					break;

				case "ViewZoomRealtime":
					GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingZoomRealtime);
					break;

				case "ViewPan":
					GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingPan);
					break;
			}
		}

		/// <summary>
		/// Split buttons return early because their actions run through the DefaultItem and
		/// menu-item Click handlers. The combo host has no Tag and is skipped by the string check.
		/// </summary>
		private void toolStripZoom_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem is ToolStripSplitButton) return;

			if ((e.ClickedItem.Tag != null) && (e.ClickedItem.Tag is string))
			{
				string toolName = e.ClickedItem.Tag as string;
				IDrawingTool tool = ActiveDrawingControl.DrawingToolManager.ToolNamed(toolName);

				// A name counts as a toggle tool only if the tool manager knows it and the name is
				// in ToggleTools. Any other name falls through to the one-shot zoom commands. For
				// example, "ViewPan" becomes the current tool, while "ViewZoomSelection" zooms
				// once.
				if ((tool != null) && (ToggleTools.ContainsKey(toolName)))
				{
					ActiveDrawingControl.DrawingToolManager.CurrentTool = tool;
					TrackDrawingCommand(toolName);
					ActiveDrawingControl.ResetToAppropriateCursor();
				}
				else
				{
					switch (toolName)
					{
						case "ViewZoomExtents":
							ActiveDrawingControl.ZoomExtents();
							break;

						case "ViewZoomSelection":
							GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingZoomToSelection);
							ActiveDrawingControl.ZoomToSelection();
							break;
						
						case "ViewZoomPrevious":
							if (ActiveDrawingControl.CanZoomPrevious) ActiveDrawingControl.ZoomPrevious();
							break;

						case "ViewZoomNext":
							if (ActiveDrawingControl.CanZoomNext) ActiveDrawingControl.ZoomNext();
							break;

						case "ViewZoomCenter":
							ZoomCenter();
							break;
					}
				}

				// Resets the cursor after every string-tagged click, including the "Scenarios"
				// tag, which matches no tool or case and does nothing else here.
				Cursor = Cursors.Default;
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// A null tool leaves the check marks untouched. A tool whose name is not in ToggleTools
		/// leaves every toggle button unchecked.
		/// </summary>
		private void DrawingToolManager_ToolChanged(object aobject, ToolChangedEventArgs e)
		{
			if (e.Tool != null)
			{
				foreach (KeyValuePair<string, ToolStripButton> kvp in ToggleTools)
				{
					kvp.Value.Checked = false;
				}

				if (ToggleTools.ContainsKey(e.Tool.Name))
				{
					ToggleTools[e.Tool.Name].Checked = true;
				}
			}
		}

		/// <summary>
		/// Keeps the Previous menu item in step with the drawing control's zoom history after
		/// ConfigureZoomToolbar has set its initial state.
		/// </summary>
		private void ActiveDrawingControl_CanZoomPreviousChanged(object sender, CanZoomChangedEventArgs e)
		{
			zoomPreviousToolStripMenuItem.Enabled = e.CanZoom;
		}
		
		private void ActiveDrawingControl_CanZoomNextChanged(object sender, CanZoomChangedEventArgs e)
		{
			zoomNextToolStripMenuItem.Enabled = e.CanZoom;
		}

		private void refreshDrawingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RefreshDrawing();
		}

		private void ApplicationEventChannel_ApplicationChanged(Object aobject, ApplicationChangedArgs aaea)
		{
			// Layout is suspended while the toolbar is reconfigured, so the buttons and visibility
			// change in one pass. Change types other than the two handled here are ignored.
			if (aaea.ChangeType == ApplicationChangeType.SystemPreferencesChanged)
			{
				SuspendLayout();
				try
				{
					ConfigureZoomToolbar();
				}
				finally
				{
					ResumeLayout(true);
				}
			}
			else if (aaea.ChangeType == ApplicationChangeType.RibbonSettingsChange)
			{
				RibbonSettingsApplicationChangedData data = aaea.Data as RibbonSettingsApplicationChangedData;
				// A RibbonSettingsChange without RibbonSettingsApplicationChangedData data leaves
				// the buttons unchanged.
				if (data != null)
				{
					string newDefaultCommandName = data.NewDefaultCommandName;
				
					ConfigureZoomWindowZoomInButtons(newDefaultCommandName);
				}
			}
		}

		private void AvailableScenarios_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The combo's DataSource is the scenario collection, so its SelectedIndex indexes that
			// collection directly. Index -1 means nothing is selected and is ignored.
			if (GLDrawingControlModel.IsCurrent(ActiveDrawingControl.Project))
			{
				if (ScenariosComboBox.SelectedIndex > -1)
				{
					IAvailableScenario scenario = GLDrawingControlModel.AvailableScenarioCollection[ScenariosComboBox.SelectedIndex];
					GLDrawingControlModel.DoScenarioChange(scenario.Id);
					toolTipToolstrip.SetToolTip(ScenariosComboBox, scenario.Tooltip);
					toolTipToolstrip.Active = true;
				}
			}
		}

		private void GLDrawingControlModel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			// Events for a model that is not current for this control's project are ignored.
			// Change types without a case still pass through suspend and resume.
			if (!GLDrawingControlModel.IsCurrent(ActiveDrawingControl.Project)) return;

			try
			{
				ActiveDrawingControl.SuspendDrawing();

				switch (e.ScenarioChangeType)
				{
					case ScenarioChangeType.Added:
						UpdateScenarioListForGivenScenario(e.ScenarioId);
						break;

					case ScenarioChangeType.Renamed:
						UpdateScenarioListForRenamedScenario(e.ScenarioId);
						break;

					case ScenarioChangeType.Edit:
						// Only edits pass a real id, so the edited scenario is excluded from the
						// load.
						LoadScenarioList(e.ScenarioId);
						break;

					case ScenarioChangeType.CurrentReset:
						LoadScenarioList();
						break;

					case ScenarioChangeType.SelectionChanged:
						UpdateSelectedScenario(e.ScenarioId);
						break;
				}
			}
			finally
			{
				ActiveDrawingControl.ResumeDrawing(true);
			}
		}

		/// <summary>
		/// Rebinds without reloading. The collection has already changed.
		/// </summary>
		private void GLHydraulicModelControl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RefreshAvailableScenarios();
		}

		private void toolStripButtonScenarios_Click(object sender, EventArgs e)
		{
			GLDrawingControlModel.ShowScenariosDockingManager();
		}

		private void zoomExtentsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingZoomExtents);
			ActiveDrawingControl.ZoomExtents();
		}

		private void zoomCenterToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ZoomCenter();
		}

		private void zoomPreviousToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (ActiveDrawingControl.CanZoomPrevious)
			{
				GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingZoomPrevious);				
				ActiveDrawingControl.ZoomPrevious();
			}
		}

		private void zoomNextToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (ActiveDrawingControl.CanZoomNext)
			{
				GLDrawingControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.DrawingZoomNext);
				ActiveDrawingControl.ZoomNext();
			}
		}

		#endregion

		#region AvailableScenarios Events

		/// <summary>
		/// Cancels any selection whose action is Unknown. Mouse and keyboard selections report
		/// ByMouse or ByKeyboard and pass through.
		/// </summary>
		void TreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Action == TreeViewAction.Unknown)
			{
				e.Cancel = true;
			}
		}

		void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Acts only while the drop-down is open. Expand and collapse actions are skipped.
			if (ScenariosComboBox.IsDroppedDown)
			{
				if (e.Action == TreeViewAction.Expand || e.Action == TreeViewAction.Collapse)
				{
					return;
				}
				var node = e.Node.Tag as ITreeNodeModel;
				// Only nodes whose model Identifier is an Int32 are acted on. Any other node keeps
				// the drop-down open.
				if (node != null && node.Identifier is Int32)
				{
					ScenariosComboBox.HideDropDown();
					(ScenariosComboBox.DropDownControl as TreeViewControl).TreeModel.SelectedNodeModel = node;
					var scenarioEditorModel = ((GraphicalParentFormUIModelBase)ParentFormUIModel).ScenarioManagerControlModel.NewScenarioTreeEditorModel();
					scenarioEditorModel.SelectedNodeModel = node;
					((GraphicalParentFormUIModelBase)ParentFormUIModel).ToolStripDropDownScenarioManagerControlModel.MakeCurrent();
				}
			}
		}

		/// <summary>
		/// The tooltip stays inactive while the list is open, including after the early return
		/// below. DropDownClosed turns it back on.
		/// </summary>
		void AvailableScenarios_DropDown(object sender, EventArgs e)
		{
			toolTipToolstrip.Active = false;
			var treeModel = (((GraphicalParentFormUIModelBase)ParentFormUIModel).ScenarioManagerControlModel.NewScenarioTreeEditorModel());
			// With no selected item there is no scenario to highlight in the tree.
			IAvailableScenario selectedScenario = ScenariosComboBox.SelectedItem as IAvailableScenario;
			if (selectedScenario == null) return;
			Int32 selectedScenarioId = selectedScenario.Id;
			var treeViewLibrary = new TreeViewLibrary((ScenariosComboBox.DropDownControl as TreeViewControl).TreeModel, (ScenariosComboBox.DropDownControl as TreeViewControl).TreeView);
			// The selected scenario's node path is resolved through a fresh editor model and
			// matched against the live tree. If no node is found, nothing is selected.
			var targetNode = treeViewLibrary.FindNode(treeModel.GetNodeModelPathFor(selectedScenarioId));
			if (targetNode != null)
			{
				//Necessary to trigger the TreeView.AfterSelect event - would not otherwise occur because node selected is already the selected node.
				if ((ScenariosComboBox.DropDownControl as TreeViewControl).TreeView.SelectedNode == targetNode)
				{
					(ScenariosComboBox.DropDownControl as TreeViewControl).TreeView.SelectedNode = null;
				}
				(ScenariosComboBox.DropDownControl as TreeViewControl).TreeView.SelectedNode = targetNode;
				// Expands and scrolls the tree so the selected scenario's node shows when the
				// drop-down opens.
				targetNode.EnsureVisible();
			}
		}

		void AvailableScenarios_DropDownClosed(object sender, EventArgs e)
		{
			toolTipToolstrip.Active = true;
		}

		/// <summary>
		/// Occurs when the visible or invisible should change as a result of changes to the values for: Visible, Parent and Control.Parent.Visible.
		/// </summary>
		void AvailableScenarios_VisibleChanged(object sender, EventArgs e)
		{
			// VisibleChanged also fires when the combo is hidden, so only a newly visible combo
			// gets its selection restored.
			if (ScenariosComboBox == null) return;

			if (!ScenariosComboBox.Visible) return;

			// Blocks the calling thread, normally the UI thread, for 250 ms each time the combo
			// becomes visible.
			System.Threading.Thread.Sleep(250);

			Int32 indexToSet = GLDrawingControlModel.AvailableScenarioCollection.ActiveScenarioIndex;
			//assure we don't try to set the index of a ComboBox that has no items
			if (ScenariosComboBox.Items.Count > indexToSet)
			{
				// Setting the index raises SelectedIndexChanged and so calls DoScenarioChange. An
				// index of -1 always passes the count check and clears the selection. For example,
				// with 3 items an index of 3 fails the check and is logged instead.
				ScenariosComboBox.SelectedIndex = indexToSet;
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.NonCriticalError, "Unable to set ScenariosComboBox.SelectedIndex in GLHydraulicControlModel::AvailableScenarios_VisibleChanged(). indexToSet: " + indexToSet + ", ScenariosComboBox.Items.Count:" + ScenariosComboBox.Items.Count);
			}
		}

		#endregion

		/// <summary>
		/// components owns the tooltip created in InitializeComponent, so disposing it releases the
		/// tooltip.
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
		/// The Tag strings set here are the keys read by toolStripZoom_ItemClicked and ToggleTools.
		/// The Scenarios button starts at index 0, but InitializeBindings later inserts the
		/// scenario host ahead of it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GLHydraulicModelControl));
			this.toolStripZoom = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonScenarios = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonSelect = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonZoomExtents = new System.Windows.Forms.ToolStripSplitButton();
			this.zoomExtentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButtonZoomWindow = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomRealtime = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomSelection = new System.Windows.Forms.ToolStripButton();
			this.toolStripSplitButtonZoomPrevNext = new System.Windows.Forms.ToolStripSplitButton();
			this.zoomPreviousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomNextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonPan = new System.Windows.Forms.ToolStripButton();
			this.toolTipToolstrip = new System.Windows.Forms.ToolTip(this.components);
			this.glDrawingControl = new Syrofen.Drawing.Windows.Forms.Components.GLDrawingControl();
			this.toolStripZoom.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripZoom
			// 
			this.toolStripZoom.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripZoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonScenarios,
            this.toolStripSeparator2,
            this.toolStripButtonSelect,
            this.toolStripSeparator3,
            this.toolStripButtonZoomExtents,
            this.toolStripButtonZoomWindow,
            this.toolStripButtonZoomIn,
            this.toolStripButtonZoomOut,
            this.toolStripButtonZoomRealtime,
            this.toolStripButtonZoomSelection,
            this.toolStripSplitButtonZoomPrevNext,
            this.toolStripSeparator1,
            this.toolStripButtonPan});
			this.toolStripZoom.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStripZoom.Location = new System.Drawing.Point(0, 0);
			this.toolStripZoom.Name = "toolStripZoom";
			this.toolStripZoom.Size = new System.Drawing.Size(658, 26);
			this.toolStripZoom.TabIndex = 0;
			this.toolStripZoom.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripZoom_ItemClicked);
			// 
			// toolStripButtonScenarios
			// 
			this.toolStripButtonScenarios.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonScenarios.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonScenarios.Image")));
			this.toolStripButtonScenarios.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonScenarios.Name = "toolStripButtonScenarios";
			this.toolStripButtonScenarios.Size = new System.Drawing.Size(23, 23);
			this.toolStripButtonScenarios.Tag = "Scenarios";
			this.toolStripButtonScenarios.Click += new System.EventHandler(this.toolStripButtonScenarios_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 26);
			// 
			// toolStripButtonSelect
			// 
			this.toolStripButtonSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSelect.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSelect.Image")));
			this.toolStripButtonSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSelect.Name = "toolStripButtonSelect";
			this.toolStripButtonSelect.Size = new System.Drawing.Size(23, 23);
			this.toolStripButtonSelect.Tag = "PaletteSelect";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 26);
			// 
			// toolStripButtonZoomExtents
			// 
			this.toolStripButtonZoomExtents.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomExtents.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomExtentsToolStripMenuItem,
            this.zoomCenterToolStripMenuItem});
			this.toolStripButtonZoomExtents.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomExtents.Image")));
			this.toolStripButtonZoomExtents.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomExtents.Name = "toolStripButtonZoomExtents";
			this.toolStripButtonZoomExtents.Size = new System.Drawing.Size(32, 23);
			this.toolStripButtonZoomExtents.Tag = "ViewZoomExtents";
			// 
			// zoomExtentsToolStripMenuItem
			// 
			this.zoomExtentsToolStripMenuItem.Name = "zoomExtentsToolStripMenuItem";
			this.zoomExtentsToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.zoomExtentsToolStripMenuItem.Text = "Zoom Extents";
			this.zoomExtentsToolStripMenuItem.Click += new System.EventHandler(this.zoomExtentsToolStripMenuItem_Click);
			// 
			// zoomCenterToolStripMenuItem
			// 
			this.zoomCenterToolStripMenuItem.Name = "zoomCenterToolStripMenuItem";
			this.zoomCenterToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.zoomCenterToolStripMenuItem.Text = "Zoom Center...";
			this.zoomCenterToolStripMenuItem.Click += new System.EventHandler(this.zoomCenterToolStripMenuItem_Click);
			// 
			// toolStripButtonZoomWindow
			// 
			this.toolStripButtonZoomWindow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomWindow.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomWindow.Image")));
			this.toolStripButtonZoomWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomWindow.Name = "toolStripButtonZoomWindow";
			this.toolStripButtonZoomWindow.Size = new System.Drawing.Size(23, 23);
			this.toolStripButtonZoomWindow.Tag = "ViewZoomWindow";
			// 
			// toolStripButtonZoomIn
			// 
			this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomIn.Image")));
			this.toolStripButtonZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
			this.toolStripButtonZoomIn.Size = new System.Drawing.Size(23, 23);
			this.toolStripButtonZoomIn.Tag = "ViewZoomIn";
			// 
			// toolStripButtonZoomOut
			// 
			this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomOut.Image")));
			this.toolStripButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
			this.toolStripButtonZoomOut.Size = new System.Drawing.Size(23, 23);
			this.toolStripButtonZoomOut.Tag = "ViewZoomOut";
			// 
			// toolStripButtonZoomRealtime
			// 
			this.toolStripButtonZoomRealtime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomRealtime.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomRealtime.Image")));
			this.toolStripButtonZoomRealtime.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomRealtime.Name = "toolStripButtonZoomRealtime";
			this.toolStripButtonZoomRealtime.Size = new System.Drawing.Size(23, 23);
			this.toolStripButtonZoomRealtime.Tag = "ViewZoomRealtime";
			// 
			// toolStripButtonZoomSelection
			// 
			this.toolStripButtonZoomSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomSelection.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomSelection.Image")));
			this.toolStripButtonZoomSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomSelection.Name = "toolStripButtonZoomSelection";
			this.toolStripButtonZoomSelection.Size = new System.Drawing.Size(23, 23);
			this.toolStripButtonZoomSelection.Tag = "ViewZoomSelection";
			// 
			// toolStripSplitButtonZoomPrevNext
			// 
			this.toolStripSplitButtonZoomPrevNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripSplitButtonZoomPrevNext.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomPreviousToolStripMenuItem,
            this.zoomNextToolStripMenuItem});
			this.toolStripSplitButtonZoomPrevNext.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonZoomPrevNext.Image")));
			this.toolStripSplitButtonZoomPrevNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripSplitButtonZoomPrevNext.Name = "toolStripSplitButtonZoomPrevNext";
			this.toolStripSplitButtonZoomPrevNext.Size = new System.Drawing.Size(32, 23);
			this.toolStripSplitButtonZoomPrevNext.Text = "toolStripSplitButton1";
			// 
			// zoomPreviousToolStripMenuItem
			// 
			this.zoomPreviousToolStripMenuItem.Name = "zoomPreviousToolStripMenuItem";
			this.zoomPreviousToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
			this.zoomPreviousToolStripMenuItem.Text = "Zoom Previous";
			this.zoomPreviousToolStripMenuItem.Click += new System.EventHandler(this.zoomPreviousToolStripMenuItem_Click);
			// 
			// zoomNextToolStripMenuItem
			// 
			this.zoomNextToolStripMenuItem.Name = "zoomNextToolStripMenuItem";
			this.zoomNextToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
			this.zoomNextToolStripMenuItem.Text = "Zoom Next";
			this.zoomNextToolStripMenuItem.Click += new System.EventHandler(this.zoomNextToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 26);
			// 
			// toolStripButtonPan
			// 
			this.toolStripButtonPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonPan.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPan.Image")));
			this.toolStripButtonPan.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonPan.Name = "toolStripButtonPan";
			this.toolStripButtonPan.Size = new System.Drawing.Size(23, 23);
			this.toolStripButtonPan.Tag = "ViewPan";
			// 
			// toolTipToolstrip
			// 
			this.toolTipToolstrip.Active = false;
			// 
			// glDrawingControl
			// 
			this.glDrawingControl.AllowPartialRedraw = false;
			this.glDrawingControl.BackColor = System.Drawing.Color.White;
			this.glDrawingControl.BlockSelectionDrawing = true;
			this.glDrawingControl.BypassSelectionRectangle = false;
			this.glDrawingControl.DisplayInactiveTopology = true;
			this.glDrawingControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.glDrawingControl.DrawCurrentViewWindowDecoration = false;
			this.glDrawingControl.DrawingObjectSelectionHandleSizeInPixels = 0;
			this.glDrawingControl.DrawingObjectSelectionSizeMultiplier = double.NaN;
			this.glDrawingControl.DrawingToolManager = null;
			this.glDrawingControl.ForceDashedStyleSelectionRectangle = false;
			this.glDrawingControl.GraphicalProject = null;
			this.glDrawingControl.SyrofenContainerControlModel = null;
			this.glDrawingControl.IgnoreActiveTopology = false;
			this.glDrawingControl.Location = new System.Drawing.Point(0, 26);
			this.glDrawingControl.Name = "glDrawingControl";
			this.glDrawingControl.SelectionRectangleVisible = false;
			this.glDrawingControl.SelectPolygonsByEdge = false;
			this.glDrawingControl.Size = new System.Drawing.Size(658, 323);
			this.glDrawingControl.StickyToolPalette = false;
			this.glDrawingControl.TabIndex = 0;
			this.glDrawingControl.TemporaryPolylinePoints = null;
			// 
			// GLHydraulicModelControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.glDrawingControl);
			this.Controls.Add(this.toolStripZoom);
			this.Name = "GLHydraulicModelControl";
			this.Size = new System.Drawing.Size(658, 349);
			this.toolStripZoom.ResumeLayout(false);
			this.toolStripZoom.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region Fields

		/// <summary>
		/// After InitializeBindings, item 0 of this toolbar is the scenario combo host.
		/// </summary>
		private ToolStripEx toolStripZoom;
		private GLDrawingControl glDrawingControl;
		private ToolStripButton toolStripButtonZoomWindow;
		private ToolStripButton toolStripButtonZoomIn;
		private ToolStripButton toolStripButtonZoomOut;
		private ToolStripButton toolStripButtonZoomRealtime;
		private ToolStripButton toolStripButtonZoomSelection;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonPan;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton toolStripButtonSelect;
		private ToolStripSeparator toolStripSeparator3;
		/// <summary>
		/// Container passed to the tooltip, and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Starts inactive. RefreshAvailableScenarios, the selection handler and the drop-down
		/// handlers turn it on and off.
		/// </summary>
		private ToolTip toolTipToolstrip;
		private ToolStripButton toolStripButtonScenarios;
		private ToolStripSplitButton toolStripButtonZoomExtents;
		private ToolStripMenuItem zoomExtentsToolStripMenuItem;
		private ToolStripMenuItem zoomCenterToolStripMenuItem;
		private ToolStripSplitButton toolStripSplitButtonZoomPrevNext;
		private ToolStripMenuItem zoomPreviousToolStripMenuItem;
		private ToolStripMenuItem zoomNextToolStripMenuItem;
		#endregion
	}
}
