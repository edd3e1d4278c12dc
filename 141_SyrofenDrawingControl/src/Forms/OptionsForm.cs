/*
 * Shows the options dialog as a tab control with one page per option area (global, project,
 * drawing, units, labeling, ProjectWise, engine). Each page's user control is filled from the
 * matching sub-model of the form model only the first time that tab position is selected, and the
 * Loaded flags record which positions are done. InitializeVisually removes pages the platform or
 * model does not support, which shifts the positions of the pages after them. OK and Cancel hand
 * the result to the form model, and the form model's Begin and End calls bracket the dialog's
 * lifetime.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Options.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using GlobalUserOptionsUserControl=Syrofen.Framework.Windows.Forms.Components.GlobalUserOptionsUserControl;
using AutoCADGlobalUserOptionsUserControl=Syrofen.Framework.Windows.Forms.Components.AutoCADGlobalUserOptionsUserControl;
using ProjectOptionsUserControl=Syrofen.Framework.Windows.Forms.Components.ProjectOptionsUserControl;
using EngineOptionsUserControl=Syrofen.Framework.Windows.Forms.Components.EngineOptionsUserControl;
using ElementLabelGeneratorManagerControl=Syrofen.Framework.Windows.Forms.Grid.Components.ElementLabelGeneratorManagerControl;
using ProjectWiseOptionsControl=Syrofen.Framework.Windows.Forms.Components.ProjectWiseOptionsControl;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Summary description for OptionsForm.
	/// </summary>
	public class OptionsForm : SyrofenForm
	{
		#region Components

		protected System.Windows.Forms.TabPage tabPageFlexUnits;
		protected System.Windows.Forms.TabPage tabPageDrawing;
		protected System.Windows.Forms.TabPage tabPageProject;
		protected System.Windows.Forms.TabPage tabPageGlobal;
		protected System.Windows.Forms.TabPage tabPageElementLabeling;
		protected System.Windows.Forms.TabPage tabPageProjectWise;
		protected System.Windows.Forms.TabPage tabPageEngine;

		/// <summary>
		/// These are the positions the seven pages have in InitializeComponent. The Desktop branch
		/// compares them with DesignerIndexOf of the page, while the Enterprise branch and the
		/// fallback branch compare them with the current SelectedIndex.
		/// </summary>
		protected const int GLOBALTABINDEX = 0;
		protected const int PROJECTTABINDEX = 1;
		protected const int DRAWINGTABINDEX = 2;
		protected const int UNITSTABINDEX = 3;
		protected const int LABELINGTABINDEX = 4;
		protected const int PROJECTWISETABINDEX = 5;
		protected const int ENGINETABINDEX = 6;

		//new tab positions if global options skipped
		protected const int GIS_GLOBALTABINDEX = 0;
		/// <summary>
		/// This set has no drawing slot, so units, labeling, ProjectWise and engine each sit one
		/// lower than their designer positions. That is the order left after
		/// HideDrawingOptionsTabPage removes the drawing page.
		/// </summary>
		protected const int GIS_PROJECTTABINDEX = 1;
		protected const int GIS_UNITSTABINDEX = 2;
		protected const int GIS_LABELINGTABINDEX = 3;
		protected const int GIS_PROJECTWISETABINDEX = 4;
		protected const int GIS_ENGINETABINDEX = 5;


		protected IFeatureManager m_featureManager;
		protected Syrofen.Framework.Windows.Forms.Grid.Components.FlexUnitsControl flexUnitsControl1;
		protected Syrofen.Drawing.Control.Components.DrawingOptionsControl drawingOptionsControl1;
		protected ProjectOptionsUserControl projectOptionsUserControl;
		protected GlobalUserOptionsUserControl globalUserOptionsUserControl1;
		protected ElementLabelGeneratorManagerControl elementLabelGeneratorManagerControl;
		protected AutoCADGlobalUserOptionsUserControl autoCADGlobalUserOptionsUserControl1;
		protected ProjectWiseOptionsControl projectWiseOptionsControl1;
		protected EngineOptionsUserControl engineOptionsControl;
		#endregion


		#region Control declaration

		private System.Windows.Forms.TabControl tabControlOptions;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private string m_helpId;

		#endregion Control declaration

		#region Class Data

		/// <summary>
		/// There is one flag per tab position, sized for the seven designer pages, and it is set
		/// once that position's control has been loaded.
		/// </summary>
		private bool[] m_boolLoaded = new bool[7];
		private System.ComponentModel.Container components = null;

		#endregion Class Data

		#region Constructor

		#region Constructor Helpers

		public OptionsForm(ProjectPlusGlobalOptionsFormModel formModel, IFeatureManager featureManager, string helpId)
			: base(formModel)
		{
			InitializeComponent();
			// Begin is paired with FormModel.End in SyrofenForm_Closed.
			OptionsFormModel.Begin();
			LoadControls(); 
			m_featureManager = featureManager;
			m_helpId = helpId;
			// The first call passes -1, which the selection handler rejects early. The second call
			// sets 0 again, so the index actually changes.
			tabControlOptions.SelectedIndex = -1;
			tabControlOptions.SelectedIndex = 0;
			// If the index change already loaded page 0, the Loaded guard makes this call return
			// at once.
			LoadTabPageIfNotLoaded(0);
		}
		#endregion

		#endregion

		#region Public Properties
		/// <summary>
		/// Reads the dirty fields from the project options control only, so edits on the other
		/// pages do not appear here.
		/// </summary>
		public IList DirtyFields
		{
			get { return projectOptionsUserControl.DirtyFields; }
		}

		#endregion

		#region Private/Protected Methods

		protected virtual void LoadTabPageIfNotLoaded(int index)
		{
			// The flag is keyed by tab position, not by designer slot. For example, on Desktop
			// with the drawing page hidden, the units page sits at position 2, so it is recorded
			// in Loaded[2] even though DesignerIndexOf maps it to UNITSTABINDEX (3).
			if(Loaded[index])
				return;

			// The wait cursor is restored in the finally block even if a load throws.
			// Loaded[index] is only set after the switch finishes, so a load that throws is tried
			// again on the next selection.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (m_featureManager.PlatformType == PlatformType.Desktop)
				{
					// Mapping the page back to its designer slot keeps these cases correct after
					// pages are removed. A page that is not in DesignerIndexOf's array gives -1,
					// which matches no case, but the position is still marked as loaded.
					switch (DesignerIndexOf(tabControlOptions.TabPages[index]))
					{
					  case GLOBALTABINDEX:
						  globalUserOptionsUserControl1.Hide();
						  globalUserOptionsUserControl1.LoadGlobalUserOptionsUserControl(OptionsFormModel.GlobalUserOptionsUserControlModel, OptionsFormModel.IsAutoCADObserving);
						  globalUserOptionsUserControl1.Show();
						  break;
					  case PROJECTTABINDEX:
						  projectOptionsUserControl.Hide();
						  projectOptionsUserControl.LoadUserControl(OptionsFormModel.ProjectOptionsUserControlModel);
						  projectOptionsUserControl.Show();
						  break;
					  case DRAWINGTABINDEX:
						  drawingOptionsControl1.Hide();
						  drawingOptionsControl1.LoadDrawingOptionsControl(OptionsFormModel.DrawingOptionsUserControlModel);
						  drawingOptionsControl1.RefreshControls();
						  drawingOptionsControl1.Show();
						  break;
					  case UNITSTABINDEX:
						  flexUnitsControl1.Hide();
						  flexUnitsControl1.LoadFlexUnitsControl(OptionsFormModel.FlexUnitsOptionsUserControlModel);
						  // The storage-error handler is attached here during loading. Because the
						  // Loaded guard lets each position load only once, the handler is
						  // attached once per load.
						  flexUnitsControl1.StorageErrorOccurred += HandleStorageError;
						  flexUnitsControl1.Show();
						  break;
					  case LABELINGTABINDEX:
						  elementLabelGeneratorManagerControl.Hide();
						  elementLabelGeneratorManagerControl.LoadUserControl(OptionsFormModel.ElementLabelGeneratorManagerUserControlModel);
						  elementLabelGeneratorManagerControl.StorageErrorOccurred += HandleStorageError;
						  elementLabelGeneratorManagerControl.Show();
						  break;
					  case PROJECTWISETABINDEX:
						  projectWiseOptionsControl1.Hide();
						  projectWiseOptionsControl1.LoadProjectWiseOptionsControl(OptionsFormModel.ProjectWiseOptionsControlModel);
						  projectWiseOptionsControl1.Show();
						  break;
					  case ENGINETABINDEX:
						  engineOptionsControl.Hide();
						  engineOptionsControl.LoadUserControl(OptionsFormModel.EngineOptionsUserControlModel);
						  engineOptionsControl.Show();
						  break;
					}
				}
				else if (m_featureManager.PlatformType == PlatformType.Extended)
				{
					// This branch and the two after it read SelectedIndex rather than the index
					// argument. The two agree when the call comes from the selection handler or
					// right after SelectedIndex is set to 0.
					switch (tabControlOptions.SelectedIndex)
					{
					  case GIS_GLOBALTABINDEX:
						  // Unlike the Desktop branch, the global tab here loads the AutoCAD
						  // global options control.
						  autoCADGlobalUserOptionsUserControl1.Hide();
						  autoCADGlobalUserOptionsUserControl1.LoadGlobalUserOptionsUserControl(OptionsFormModel.GlobalUserOptionsUserControlModel, OptionsFormModel.IsAutoCADObserving);
						  autoCADGlobalUserOptionsUserControl1.Show();
						  break;
					  case GIS_PROJECTTABINDEX:
						  projectOptionsUserControl.Hide();
						  projectOptionsUserControl.LoadUserControl(OptionsFormModel.ProjectOptionsUserControlModel);
						  projectOptionsUserControl.Show();
						  break;

					  case GIS_UNITSTABINDEX:
						  flexUnitsControl1.Hide();
						  flexUnitsControl1.LoadFlexUnitsControl(OptionsFormModel.FlexUnitsOptionsUserControlModel);
						  flexUnitsControl1.StorageErrorOccurred += HandleStorageError;
						  flexUnitsControl1.Show();
						  break;
					  case GIS_LABELINGTABINDEX:
						  elementLabelGeneratorManagerControl.Hide();
						  elementLabelGeneratorManagerControl.LoadUserControl(OptionsFormModel.ElementLabelGeneratorManagerUserControlModel);
						  elementLabelGeneratorManagerControl.StorageErrorOccurred += HandleStorageError;
						  elementLabelGeneratorManagerControl.Show();
						  break;
					  case GIS_PROJECTWISETABINDEX:
						  projectWiseOptionsControl1.Hide();
						  projectWiseOptionsControl1.LoadProjectWiseOptionsControl(OptionsFormModel.ProjectWiseOptionsControlModel);
						  projectWiseOptionsControl1.Show();
						  break;
					  case GIS_ENGINETABINDEX:
						  engineOptionsControl.Hide();
						  engineOptionsControl.LoadUserControl(OptionsFormModel.EngineOptionsUserControlModel);
						  engineOptionsControl.Show();
						  break;
					}				
				}
				else if(m_featureManager.PlatformType == PlatformType.Enterprise)
				{
					switch (tabControlOptions.SelectedIndex)
					{
					  case GLOBALTABINDEX:
						  autoCADGlobalUserOptionsUserControl1.Hide();
						  autoCADGlobalUserOptionsUserControl1.LoadGlobalUserOptionsUserControl(OptionsFormModel.GlobalUserOptionsUserControlModel, OptionsFormModel.IsAutoCADObserving);
						  autoCADGlobalUserOptionsUserControl1.Show();
						  break;
					  case PROJECTTABINDEX:
						  projectOptionsUserControl.Hide();
						  projectOptionsUserControl.LoadUserControl(OptionsFormModel.ProjectOptionsUserControlModel);
						  projectOptionsUserControl.Show();
						  break;
					  case DRAWINGTABINDEX:
						  drawingOptionsControl1.Hide();
						  drawingOptionsControl1.LoadDrawingOptionsControl(OptionsFormModel.DrawingOptionsUserControlModel);
						  drawingOptionsControl1.RefreshControls();
						  drawingOptionsControl1.Show();
						  break;
					  case UNITSTABINDEX:
						  flexUnitsControl1.Hide();
						  flexUnitsControl1.LoadFlexUnitsControl(OptionsFormModel.FlexUnitsOptionsUserControlModel);
						  flexUnitsControl1.StorageErrorOccurred += HandleStorageError;
						  flexUnitsControl1.Show();
						  break;
					  case LABELINGTABINDEX:
						  elementLabelGeneratorManagerControl.Hide();
						  elementLabelGeneratorManagerControl.LoadUserControl(OptionsFormModel.ElementLabelGeneratorManagerUserControlModel);
						  elementLabelGeneratorManagerControl.StorageErrorOccurred += HandleStorageError;
						  elementLabelGeneratorManagerControl.Show();
						  break;
					  case PROJECTWISETABINDEX:
						  projectWiseOptionsControl1.Hide();
						  projectWiseOptionsControl1.LoadProjectWiseOptionsControl(OptionsFormModel.ProjectWiseOptionsControlModel);
						  projectWiseOptionsControl1.Show();
						  break;
					  case ENGINETABINDEX:
						  engineOptionsControl.Hide();
						  engineOptionsControl.LoadUserControl(OptionsFormModel.EngineOptionsUserControlModel);
						  engineOptionsControl.Show();
						  break;
					}
				}
				else
				{ switch (tabControlOptions.SelectedIndex)
					{
					  case GLOBALTABINDEX:
						  autoCADGlobalUserOptionsUserControl1.Hide();
						  autoCADGlobalUserOptionsUserControl1.LoadGlobalUserOptionsUserControl(OptionsFormModel.GlobalUserOptionsUserControlModel, OptionsFormModel.IsAutoCADObserving);
						  autoCADGlobalUserOptionsUserControl1.Show();
						  break;
					  case PROJECTTABINDEX:
						  projectOptionsUserControl.Hide();
						  projectOptionsUserControl.LoadUserControl(OptionsFormModel.ProjectOptionsUserControlModel);
						  projectOptionsUserControl.Show();
						  break;
					  case DRAWINGTABINDEX:
						  drawingOptionsControl1.Hide();
						  drawingOptionsControl1.LoadDrawingOptionsControl(OptionsFormModel.DrawingOptionsUserControlModel);
						  drawingOptionsControl1.RefreshControls();
						  drawingOptionsControl1.Show();
						  break;
					  case UNITSTABINDEX:
						  flexUnitsControl1.Hide();
						  flexUnitsControl1.LoadFlexUnitsControl(OptionsFormModel.FlexUnitsOptionsUserControlModel);
						  flexUnitsControl1.StorageErrorOccurred += HandleStorageError;
						  flexUnitsControl1.Show();
						  break;
					  case LABELINGTABINDEX:
						  elementLabelGeneratorManagerControl.Hide();
						  elementLabelGeneratorManagerControl.LoadUserControl(OptionsFormModel.ElementLabelGeneratorManagerUserControlModel);
						  elementLabelGeneratorManagerControl.StorageErrorOccurred += HandleStorageError;
						  elementLabelGeneratorManagerControl.Show();
						  break;
					  case GIS_ENGINETABINDEX:
						  engineOptionsControl.Hide();
						  engineOptionsControl.LoadUserControl(OptionsFormModel.EngineOptionsUserControlModel);
						  engineOptionsControl.Show();
						  break;
					}
				}

				Loaded[index] = true;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private int DesignerIndexOf(TabPage page)
		{
			// The order of this array must match the designer-position constants, because a page's
			// array index is the value that the Desktop switch compares against.
			TabPage[] pages = { tabPageGlobal, tabPageProject, tabPageDrawing, tabPageFlexUnits, tabPageElementLabeling, tabPageProjectWise, tabPageEngine };
			return Array.IndexOf(pages, page);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The form model is disposed together with the form, after FormModel.End has
				// already run in SyrofenForm_Closed.
				FormModel.Dispose();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region General Helpers

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// DialogResult.Ignore is set only by HandleHelpButtonClick. Cancelling the close keeps
			// the dialog open when the help button is pressed.
			if(DialogResult == DialogResult.Ignore)
				e.Cancel = true;

			base.SyrofenForm_Closing(sender, e);
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			// End runs before the base closed handler, which pairs it with the Begin call made in
			// the constructor.
			FormModel.End();
			base.SyrofenForm_Closed(sender, e);
		}

		protected override void InitializeBindings()
		{
		}

		protected override void InitializeEvents()
		{
			buttonOK.Click += new EventHandler(buttonOK_Click);
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			// This relies on m_helpId, which the constructor stores after InitializeComponent.
			InitializeHelpEx(buttonHelp, m_helpId);
		}

		protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
		{
		}

		#endregion
		#region InitializeText

		protected override void InitializeText()
		{
			// Each page's caption is looked up by the control's Name, so renaming a page also
			// changes its text key.
			tabPageGlobal.Text = TextManager.Current[tabPageGlobal.Name];
			tabPageDrawing.Text = TextManager.Current[tabPageDrawing.Name];
			tabPageFlexUnits.Text = TextManager.Current[tabPageFlexUnits.Name];
			tabPageElementLabeling.Text = TextManager.Current[tabPageElementLabeling.Name];
			tabPageProjectWise.Text = TextManager.Current[tabPageProjectWise.Name];
			tabPageProject.Text = TextManager.Current[tabPageProject.Name];
			tabPageEngine.Text = TextManager.Current[tabPageEngine.Name];

			Text = TextManager.Current["hdcf.OptionsFormOptions"];

			buttonHelp.Text = TextManager.Current[buttonHelp.Name];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name];
			// The OK button uses a fixed key rather than its Name, unlike the help and cancel
			// buttons.
			buttonOK.Text = TextManager.Current["buttonOk.Text"];
		}

		/// <summary>
		/// The designer gives buttonHelp DialogResult.Cancel, which would close the dialog with
		/// Cancel. Overriding the result here prevents that.
		/// </summary>
		protected override void HandleHelpButtonClick(object sender, EventArgs e)
		{
			// Marks this close attempt so SyrofenForm_Closing cancels it.
			DialogResult = DialogResult.Ignore;
			base.HandleHelpButtonClick(sender, e);
		}

		#endregion
		protected override void InitializeVisually()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "InitializeVisually");
			IFeaturesSupportedByPlatform pm = m_featureManager;

			// When the platform has extended global options support, the plain global control is
			// shown and enabled and the AutoCAD one is hidden. Otherwise the reverse applies, and
			// both controls share the global page.
			bool hideGlobalUserOptions = pm.HasExtendedGlobalOptionsSupport;
			globalUserOptionsUserControl1.Visible = hideGlobalUserOptions;
			globalUserOptionsUserControl1.Enabled = hideGlobalUserOptions;
			autoCADGlobalUserOptionsUserControl1.Visible = !hideGlobalUserOptions;
			autoCADGlobalUserOptionsUserControl1.Enabled = !hideGlobalUserOptions;
			
			if(!pm.HasDrawingOptionsSupport)
				HideDrawingOptionsTabPage();

			// The ProjectWise page stays only when both the platform and the form model support
			// ProjectWise.
			if(!pm.HasProjectWiseSupport || !OptionsFormModel.HasProjectWiseSupport)
				HideProjectwiseTabPage();

			if(!OptionsFormModel.SupportsFireFlowCalculations)
				HideEngineTabPage();

			if(!OptionsFormModel.SupportsElementLabeling)
				HideElementLabelingTabPage();

			// Removing pages rebuilds the tab collection, so the first page is selected again and
			// loaded explicitly.
			tabControlOptions.SelectedIndex = 0;
			LoadTabPageIfNotLoaded(0);
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "InitializeVisually done");
		}

		protected virtual void LoadControls()
		{}

		/// <summary>
		/// Each Hide method snapshots the pages, clears the collection and re-adds every page
		/// except its own, keeping their relative order. For example, removing Drawing from Global,
		/// Project, Drawing, Units and so on moves Units from position 2 to position 3 becomes
		/// position 2.
		/// </summary>
		protected void HideDrawingOptionsTabPage()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "HideDrawingOptionsTabPage");

			ArrayList list = new ArrayList();
			list.AddRange(tabControlOptions.TabPages);
			tabControlOptions.TabPages.Clear();
			for(int index =0; index < list.Count; index++)
			{
				if(list[index] != tabPageDrawing)
					tabControlOptions.Controls.Add(((TabPage)(list[index])));
			}

			// The page's control is also hidden and disabled, so it stays inactive even though it
			// is no longer in the tab control.
			drawingOptionsControl1.Visible = false;
			drawingOptionsControl1.Enabled = false;
		}

		protected void HideProjectwiseTabPage()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "HideProjectwiseTabPage");
			ArrayList list = new ArrayList();
			list.AddRange(tabControlOptions.TabPages);
			tabControlOptions.TabPages.Clear();

			for(int index =0; index < list.Count; index++)
			{
				if(list[index] != tabPageProjectWise)
					tabControlOptions.Controls.Add(((TabPage)(list[index])));
			}
			projectWiseOptionsControl1.Visible = false;
			projectWiseOptionsControl1.Enabled = false;
		}

		protected void HideElementLabelingTabPage()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "HideElementLabelingTabPage");

			ArrayList list = new ArrayList();
			list.AddRange(tabControlOptions.TabPages);
			tabControlOptions.TabPages.Clear();

			for(int index =0; index < list.Count; index++)
			{
				// This method re-adds through TabPages, while the other Hide methods use Controls;
				// both append each page in turn.
				if(list[index] != tabPageElementLabeling)
					tabControlOptions.TabPages.Add(((TabPage)(list[index])));
			}
			elementLabelGeneratorManagerControl.Visible = false;
			elementLabelGeneratorManagerControl.Enabled = false;
		}

		protected void HideEngineTabPage()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "HideEngineTabPage");
			ArrayList list = new ArrayList();
			list.AddRange(tabControlOptions.TabPages);
			tabControlOptions.TabPages.Clear();
			for (int index = 0; index < list.Count; index++)
			{
				if (list[index] != tabPageEngine)
				{
					tabControlOptions.Controls.Add(((TabPage)(list[index])));
				}
			}
			engineOptionsControl.Visible = false;
			engineOptionsControl.Enabled = false;
		}

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			// The wait cursor covers the base load handler and is reset afterwards. It is not
			// reset if the base handler throws.
			Cursor = Cursors.WaitCursor;
			base.SyrofenForm_Load(sender, e);
			Cursor = Cursors.Default;
		}

		#endregion Private/Protected Methods

		#region Private/Protected Properties

		protected bool[] Loaded
		{
			get { return m_boolLoaded; }
		}

		#endregion Private/Protected Properties

		#region Event Handlers

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			// The tracking GUID is chosen by the current tab position, so the same page can map to
			// a different position once pages have been hidden.
			OptionsFormModel.LicensedFeatureSet.FeatureTrackingMark(OptionsFormModel.GetFeatureTrackingGUID(tabControlOptions.SelectedIndex));			
			// DialogResult is set before the model's Ok runs, and the OK button's designer
			// DialogResult also closes the dialog.
			FormModel.Ok();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			FormModel.Cancel();
		}

		private void HandleStorageError(object sender, Syrofen.Framework.Windows.Forms.Grid.Components.StorageErrorEventArgs e)
		{
			// Storage errors raised by the units and labeling controls are shown as warnings
			// without closing the dialog.
			ShowWarning(e.ErrorMessage);
		}

		private void tabControlOptions_SelectedIndexChanged(object sender, EventArgs e)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "tab_SelectedIndexChanged to " + tabControlOptions.SelectedIndex.ToString(CultureInfo.InvariantCulture));

			// A negative index, such as the -1 set by the constructor, is ignored here. Positions
			// at or below Loaded.Length pass on to the loader.
			if (tabControlOptions.SelectedIndex < 0 || tabControlOptions.SelectedIndex > Loaded.Length)
				return;

			LoadTabPageIfNotLoaded(tabControlOptions.SelectedIndex);
		}

		#endregion event handlers

		private ProjectPlusGlobalOptionsFormModel OptionsFormModel
		{
			// The base form's model is cast to the type the constructor accepts, and every option
			// sub-model and support flag used in this form is read through it.
			get { return (ProjectPlusGlobalOptionsFormModel)FormModel; }
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Wires tabControlOptions_SelectedIndexChanged, so any later change to SelectedIndex
		/// drives lazy page loading. All seven pages are added in designer order here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
			this.tabControlOptions = new System.Windows.Forms.TabControl();
			this.tabPageGlobal = new System.Windows.Forms.TabPage();
			this.globalUserOptionsUserControl1 = new Syrofen.Framework.Windows.Forms.Components.GlobalUserOptionsUserControl();
			this.autoCADGlobalUserOptionsUserControl1 = new Syrofen.Framework.Windows.Forms.Components.AutoCADGlobalUserOptionsUserControl();
			this.tabPageProject = new System.Windows.Forms.TabPage();
			this.projectOptionsUserControl = new Syrofen.Framework.Windows.Forms.Components.ProjectOptionsUserControl();
			this.tabPageDrawing = new System.Windows.Forms.TabPage();
			this.drawingOptionsControl1 = new Syrofen.Drawing.Control.Components.DrawingOptionsControl();
			this.tabPageFlexUnits = new System.Windows.Forms.TabPage();
			this.flexUnitsControl1 = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexUnitsControl();
			this.tabPageElementLabeling = new System.Windows.Forms.TabPage();
			this.elementLabelGeneratorManagerControl = new Syrofen.Framework.Windows.Forms.Grid.Components.ElementLabelGeneratorManagerControl();
			this.tabPageProjectWise = new System.Windows.Forms.TabPage();
			this.projectWiseOptionsControl1 = new Syrofen.Framework.Windows.Forms.Components.ProjectWiseOptionsControl();
			this.tabPageEngine = new System.Windows.Forms.TabPage();
			this.engineOptionsControl = new Syrofen.Framework.Windows.Forms.Components.EngineOptionsUserControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.tabControlOptions.SuspendLayout();
			this.tabPageGlobal.SuspendLayout();
			this.tabPageProject.SuspendLayout();
			this.tabPageDrawing.SuspendLayout();
			this.tabPageFlexUnits.SuspendLayout();
			this.tabPageElementLabeling.SuspendLayout();
			this.tabPageProjectWise.SuspendLayout();
			this.tabPageEngine.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlOptions
			// 
			resources.ApplyResources(this.tabControlOptions, "tabControlOptions");
			this.tabControlOptions.Controls.Add(this.tabPageGlobal);
			this.tabControlOptions.Controls.Add(this.tabPageProject);
			this.tabControlOptions.Controls.Add(this.tabPageDrawing);
			this.tabControlOptions.Controls.Add(this.tabPageFlexUnits);
			this.tabControlOptions.Controls.Add(this.tabPageElementLabeling);
			this.tabControlOptions.Controls.Add(this.tabPageProjectWise);
			this.tabControlOptions.Controls.Add(this.tabPageEngine);
			this.tabControlOptions.Name = "tabControlOptions";
			this.tabControlOptions.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlOptions, ((bool)(resources.GetObject("tabControlOptions.ShowHelp"))));
			this.tabControlOptions.SelectedIndexChanged += new System.EventHandler(this.tabControlOptions_SelectedIndexChanged);
			// 
			// tabPageGlobal
			// 
			this.tabPageGlobal.Controls.Add(this.globalUserOptionsUserControl1);
			this.tabPageGlobal.Controls.Add(this.autoCADGlobalUserOptionsUserControl1);
			resources.ApplyResources(this.tabPageGlobal, "tabPageGlobal");
			this.tabPageGlobal.Name = "tabPageGlobal";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGlobal, ((bool)(resources.GetObject("tabPageGlobal.ShowHelp"))));
			// 
			// globalUserOptionsUserControl1
			// 
			resources.ApplyResources(this.globalUserOptionsUserControl1, "globalUserOptionsUserControl1");
			this.globalUserOptionsUserControl1.SyrofenContainerControlModel = null;
			this.globalUserOptionsUserControl1.Name = "globalUserOptionsUserControl1";
			this.helpProviderSyrofenForm.SetShowHelp(this.globalUserOptionsUserControl1, ((bool)(resources.GetObject("globalUserOptionsUserControl1.ShowHelp"))));
			// 
			// autoCADGlobalUserOptionsUserControl1
			// 
			this.autoCADGlobalUserOptionsUserControl1.SyrofenContainerControlModel = null;
			resources.ApplyResources(this.autoCADGlobalUserOptionsUserControl1, "autoCADGlobalUserOptionsUserControl1");
			this.autoCADGlobalUserOptionsUserControl1.Name = "autoCADGlobalUserOptionsUserControl1";
			this.helpProviderSyrofenForm.SetShowHelp(this.autoCADGlobalUserOptionsUserControl1, ((bool)(resources.GetObject("autoCADGlobalUserOptionsUserControl1.ShowHelp"))));
			// 
			// tabPageProject
			// 
			this.tabPageProject.Controls.Add(this.projectOptionsUserControl);
			resources.ApplyResources(this.tabPageProject, "tabPageProject");
			this.tabPageProject.Name = "tabPageProject";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageProject, ((bool)(resources.GetObject("tabPageProject.ShowHelp"))));
			// 
			// projectOptionsUserControl
			// 
			resources.ApplyResources(this.projectOptionsUserControl, "projectOptionsUserControl");
			this.projectOptionsUserControl.SyrofenContainerControlModel = null;
			this.projectOptionsUserControl.Name = "projectOptionsUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.projectOptionsUserControl, ((bool)(resources.GetObject("projectOptionsUserControl.ShowHelp"))));
			// 
			// tabPageDrawing
			// 
			this.tabPageDrawing.Controls.Add(this.drawingOptionsControl1);
			resources.ApplyResources(this.tabPageDrawing, "tabPageDrawing");
			this.tabPageDrawing.Name = "tabPageDrawing";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageDrawing, ((bool)(resources.GetObject("tabPageDrawing.ShowHelp"))));
			// 
			// drawingOptionsControl1
			// 
			this.drawingOptionsControl1.SyrofenContainerControlModel = null;
			resources.ApplyResources(this.drawingOptionsControl1, "drawingOptionsControl1");
			this.drawingOptionsControl1.Name = "drawingOptionsControl1";
			this.helpProviderSyrofenForm.SetShowHelp(this.drawingOptionsControl1, ((bool)(resources.GetObject("drawingOptionsControl1.ShowHelp"))));
			// 
			// tabPageFlexUnits
			// 
			this.tabPageFlexUnits.Controls.Add(this.flexUnitsControl1);
			resources.ApplyResources(this.tabPageFlexUnits, "tabPageFlexUnits");
			this.tabPageFlexUnits.Name = "tabPageFlexUnits";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageFlexUnits, ((bool)(resources.GetObject("tabPageFlexUnits.ShowHelp"))));
			// 
			// flexUnitsControl1
			// 
			resources.ApplyResources(this.flexUnitsControl1, "flexUnitsControl1");
			this.flexUnitsControl1.Name = "flexUnitsControl1";
			this.helpProviderSyrofenForm.SetShowHelp(this.flexUnitsControl1, ((bool)(resources.GetObject("flexUnitsControl1.ShowHelp"))));
			// 
			// tabPageElementLabeling
			// 
			this.tabPageElementLabeling.Controls.Add(this.elementLabelGeneratorManagerControl);
			resources.ApplyResources(this.tabPageElementLabeling, "tabPageElementLabeling");
			this.tabPageElementLabeling.Name = "tabPageElementLabeling";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageElementLabeling, ((bool)(resources.GetObject("tabPageElementLabeling.ShowHelp"))));
			// 
			// elementLabelGeneratorManagerControl
			// 
			resources.ApplyResources(this.elementLabelGeneratorManagerControl, "elementLabelGeneratorManagerControl");
			this.elementLabelGeneratorManagerControl.SyrofenContainerControlModel = null;
			this.elementLabelGeneratorManagerControl.Name = "elementLabelGeneratorManagerControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.elementLabelGeneratorManagerControl, ((bool)(resources.GetObject("elementLabelGeneratorManagerControl.ShowHelp"))));
			// 
			// tabPageProjectWise
			// 
			this.tabPageProjectWise.Controls.Add(this.projectWiseOptionsControl1);
			resources.ApplyResources(this.tabPageProjectWise, "tabPageProjectWise");
			this.tabPageProjectWise.Name = "tabPageProjectWise";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageProjectWise, ((bool)(resources.GetObject("tabPageProjectWise.ShowHelp"))));
			// 
			// projectWiseOptionsControl1
			// 
			this.projectWiseOptionsControl1.SyrofenContainerControlModel = null;
			resources.ApplyResources(this.projectWiseOptionsControl1, "projectWiseOptionsControl1");
			this.projectWiseOptionsControl1.Name = "projectWiseOptionsControl1";
			this.helpProviderSyrofenForm.SetShowHelp(this.projectWiseOptionsControl1, ((bool)(resources.GetObject("projectWiseOptionsControl1.ShowHelp"))));
			// 
			// tabPageEngine
			// 
			this.tabPageEngine.Controls.Add(this.engineOptionsControl);
			resources.ApplyResources(this.tabPageEngine, "tabPageEngine");
			this.tabPageEngine.Name = "tabPageEngine";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageEngine, ((bool)(resources.GetObject("tabPageEngine.ShowHelp"))));
			// 
			// engineOptionsControl
			// 
			this.engineOptionsControl.SyrofenContainerControlModel = null;
			resources.ApplyResources(this.engineOptionsControl, "engineOptionsControl");
			this.engineOptionsControl.Name = "engineOptionsControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.engineOptionsControl, ((bool)(resources.GetObject("engineOptionsControl.ShowHelp"))));
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControlOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.tabControlOptions.ResumeLayout(false);
			this.tabPageGlobal.ResumeLayout(false);
			this.tabPageProject.ResumeLayout(false);
			this.tabPageDrawing.ResumeLayout(false);
			this.tabPageFlexUnits.ResumeLayout(false);
			this.tabPageElementLabeling.ResumeLayout(false);
			this.tabPageProjectWise.ResumeLayout(false);
			this.tabPageEngine.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
