/*
 * A Windows Forms panel for editing global user options, where each input control is bound by name
 * to a field definition from an editor model. LoadGlobalUserOptionsUserControl stores the control
 * model and the editor model it exposes, then runs the base initialization, to which the
 * InitializeBindings and InitializeEvents overrides belong. When the model's IsAutoCADObserving is
 * true, only a subset of the controls is bound and the rest keep a null FieldDefinition. Two
 * ValueSet handlers keep a dependent input enabled only while its boolean option is true, and
 * DisposeEvents detaches them again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public class GlobalUserOptionsUserControl : SyrofenUserControl
	{
		#region Protected Members

		/// <summary>
		/// Set only by LoadGlobalUserOptionsUserControl, so it is null if the control is disposed
		/// without being loaded; DisposeEvents checks for that.
		/// </summary>
		protected Syrofen.Framework.Application.GlobalUserOptionsUserControlModel m_GlobalOptionsUserControlModel;
		/// <summary>
		/// Taken from the control model during loading; every binding in InitializeBindings is
		/// looked up on it by name.
		/// </summary>
		private Syrofen.Framework.Application.GraphicalDomainGlobalUserOptionsEditorModel m_GlobalOptionsEditorModel;

		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBackupLevels;
		protected Syrofen.Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlReadOnlyFore;
		protected Syrofen.Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlReadOnlyBack;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcAutoRefresh;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSelectPolygonsByEdge;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDisplayInactiveTopology;
		protected Syrofen.Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlInactiveTopologyLine;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcStickyToolPalette;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDrawingObjectSelectionHandleSize;
		protected Syrofen.Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlDrawingObjectSelection;
		protected Syrofen.Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlWindowFore;
		protected Syrofen.Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlWindowBack;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcShowStatusPane;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRecentFilesVisible;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRecentFilesMax;
		protected System.Windows.Forms.GroupBox groupBoxWindowColor;
		protected System.Windows.Forms.GroupBox groupBoxLayout;
		protected System.Windows.Forms.GroupBox groupBoxGeneral;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlWelcomeDialog;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcOpensBetweenCompactPrompt;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcOpensBetweenCompactPromptEnabled;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcZoomExtentsOnOpen;
		private System.Windows.Forms.Button buttonViewStoredResponses;
		protected FieldDefinitionControl fieldDefinitionControlDefaultStyle;
		protected FieldDefinitionControl fdcDrawingObjectSelectionSizeMultiplier;
		protected FieldDefinitionControl fieldDefinitionControlAllowPartialRedraw;
		/// <summary>
		/// Disposed in Dispose only when disposing is true.
		/// </summary>
		private System.ComponentModel.Container components;

		#endregion Protected Members

		/// <summary>
		/// Builds the layout with every FieldDefinition null; nothing is bound until
		/// LoadGlobalUserOptionsUserControl is called.
		/// </summary>
		public GlobalUserOptionsUserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both model fields must be set before InitializeUserControl, because the binding and
		/// event overrides read them.
		/// </summary>
		public void LoadGlobalUserOptionsUserControl(GlobalUserOptionsUserControlModel globalOptionsUserControlModel, bool isAutoCADObserving)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "LoadGlobalUserOptionsUserControl");

			m_GlobalOptionsUserControlModel = globalOptionsUserControlModel;
			m_GlobalOptionsEditorModel = m_GlobalOptionsUserControlModel.GraphicalDomainGlobalUserOptionsEditorModel;
			SyrofenContainerControlModel = m_GlobalOptionsUserControlModel;

			InitializeUserControl();

			// Disable the opens between compact prompt text box if the checkbox is unchecked
			if(!(bool)fdcOpensBetweenCompactPromptEnabled.FieldDefinition.Value)
			{
				// The ValueSet handler reacts only to later changes, so the starting enabled state
				// is set here; the cast expects the field's Value to be a boxed bool.
				fdcOpensBetweenCompactPrompt.Enabled = false;
			}
		}

		#region Dispose Methods 

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>

		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here, and only on the disposing path.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}

			// Runs on both the disposing and the non-disposing path, which is why DisposeEvents
			// guards against an unloaded model and unbound fields.
			DisposeEvents();

			base.Dispose( disposing );
		}

		#endregion Dispose Methods 

		/// <summary>
		/// Each string must match a binding field name in the editor model. A null result for
		/// ReadOnlyFore is only traced at Release level and is not treated as an error.
		/// </summary>
		protected override void InitializeBindings()
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "InitializeBindings");

			colorPickerControlReadOnlyFore.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("ReadOnlyFore");
			if (colorPickerControlReadOnlyFore.FieldDefinition == null)
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "null fieldDef found");
			colorPickerControlReadOnlyBack.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("ReadOnlyBack");

			fdcDisplayInactiveTopology.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("DisplayInactiveTopology");
			colorPickerControlInactiveTopologyLine.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("InactiveTopologyLineColor");
			fdcOpensBetweenCompactPrompt.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("OpensBetweenCompactPrompt");
			fdcOpensBetweenCompactPromptEnabled.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("OpensBetweenCompactPromptEnabled");
			
			fieldDefinitionControlDefaultStyle.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("DrawingStyle");
			fdcAutoRefresh.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("AutoRefresh");

			// When the model is observing, every control in this block stays unbound and keeps the
			// null FieldDefinition set by InitializeComponent.
			if(!m_GlobalOptionsUserControlModel.IsAutoCADObserving)
			{
				fdcBackupLevels.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("BackupLevels");

				fdcRecentFilesMax.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("RecentDocumentsMax");
                fdcRecentFilesVisible.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("RecentFilesVisible");
                fdcShowStatusPane.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("ShowStatusPane");

				colorPickerControlWindowBack.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("WindowBack");
				colorPickerControlWindowFore.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("WindowFore");


				// For example, with one of the two listed products the edge-selection option is
				// shown and bound; with any other product it is hidden and left unbound.
				switch((HmiProductBeta)UserControlModel.ApplicationDescription.HmiProduct)
				{
                    case HmiProductBeta.Zendadex:
                    case HmiProductBeta.Melrevik:

						fdcSelectPolygonsByEdge.Visible = true;
						fdcSelectPolygonsByEdge.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("SelectPolygonsByEdge");
						break;
					default:
					{
						fdcSelectPolygonsByEdge.Visible = false;
						break;
					}
				}

				colorPickerControlDrawingObjectSelection.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("DrawingObjectSelectionColor");
				fdcDrawingObjectSelectionHandleSize.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("DrawingObjectSelectionHandleSizeInPixels");
				fdcDrawingObjectSelectionSizeMultiplier.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("DrawingObjectSelectionSizeMultiplier");

				fdcStickyToolPalette.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("StickyToolPalette");
				fieldDefinitionControlWelcomeDialog.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("WelcomePage");
				fdcZoomExtentsOnOpen.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("ZoomExtentsOnOpen");
				fieldDefinitionControlAllowPartialRedraw.FieldDefinition = m_GlobalOptionsEditorModel.BindingFieldDefinitionNamed("AllowPartialRedraw");
			}
		}

		protected override void InitializeEvents()
		{
			// The base events are hooked first, then the handlers specific to this control.
			base.InitializeEvents();

			// Uses the same condition as the binding, because when observing fdcRecentFilesVisible
			// has no FieldDefinition to cast and subscribe to.
			if(!m_GlobalOptionsUserControlModel.IsAutoCADObserving)
			{
				((FieldDefinitionBase)fdcRecentFilesVisible.FieldDefinition).ValueSet += RecentFilesVisible_ValueSet;
			}

			((FieldDefinitionBase)fdcOpensBetweenCompactPromptEnabled.FieldDefinition).ValueSet += OpensBetweenCompactPromptEnabled_ValueSet;
		}
		
		protected override void DisposeEvents()
		{
			base.DisposeEvents();

			// The null check covers disposal before loading; the IsAutoCADObserving test matches
			// the condition under which the handler was attached.
			if(m_GlobalOptionsUserControlModel != null && !m_GlobalOptionsUserControlModel.IsAutoCADObserving)
			{
				((FieldDefinitionBase)fdcRecentFilesVisible.FieldDefinition).ValueSet -= RecentFilesVisible_ValueSet;
			}

			// This field is bound in both modes, but it is still null if disposal happens before
			// the bindings are set.
			if(fdcOpensBetweenCompactPromptEnabled.FieldDefinition != null)
			{
				((FieldDefinitionBase)fdcOpensBetweenCompactPromptEnabled.FieldDefinition).ValueSet -= OpensBetweenCompactPromptEnabled_ValueSet;
			}
		}
		
		/// <summary>
		/// With at least one stored response, it opens the viewer as a modal dialog on the same
		/// model. With none, it shows an information box using localized text, with the application
		/// label as its caption.
		/// </summary>
		protected void ViewStoredResponses()
		{
			StoredResponseViewerFormModel storedResponseViewerFormModel = m_GlobalOptionsUserControlModel.
				StoredResponseViewerFormModel;

			if(storedResponseViewerFormModel.Count > 0)
			{
				StoredResponseViewerForm storedResponseViewerForm = new StoredResponseViewerForm(storedResponseViewerFormModel);
				storedResponseViewerForm.ShowDialog();
			}
			else
			{
				MessageBox.Show(this, TextManager.Current["hfwf.NoStoredPromptResponsesAvailableToView"],
					storedResponseViewerFormModel.ApplicationDescription.Label, MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Enables the maximum-recent-files input only while the recent-files option is true; it
		/// does nothing when observing, since those controls are not bound then.
		/// </summary>
		private void RecentFilesVisible_ValueSet(object sender, EventArgs e)
		{
			if(!m_GlobalOptionsUserControlModel.IsAutoCADObserving)
			{
				fdcRecentFilesMax.Enabled = (bool)fdcRecentFilesVisible.FieldDefinition.Value;
			}
		}

		/// <summary>
		/// Performs the same check as the end of LoadGlobalUserOptionsUserControl, so the prompt
		/// input follows its enabling checkbox after each change.
		/// </summary>
		private void OpensBetweenCompactPromptEnabled_ValueSet(object sender, EventArgs e)
		{
			fdcOpensBetweenCompactPrompt.Enabled = (bool)fdcOpensBetweenCompactPromptEnabled.FieldDefinition.Value;
		}

        
        /// <summary>
        /// Designer layout: creates the controls, applies localized resources to each one and
        /// places them in three group boxes (window colors, layout, general).
        /// helpProviderSyrofenForm is inherited from the base control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalUserOptionsUserControl));
            this.fdcBackupLevels = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcAutoRefresh = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSelectPolygonsByEdge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.colorPickerControlReadOnlyFore = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.colorPickerControlReadOnlyBack = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.fdcDisplayInactiveTopology = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.colorPickerControlInactiveTopologyLine = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.fdcStickyToolPalette = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDrawingObjectSelectionHandleSize = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.colorPickerControlDrawingObjectSelection = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.colorPickerControlWindowFore = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.colorPickerControlWindowBack = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.fdcShowStatusPane = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRecentFilesVisible = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRecentFilesMax = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxWindowColor = new System.Windows.Forms.GroupBox();
            this.groupBoxLayout = new System.Windows.Forms.GroupBox();
            this.fdcDrawingObjectSelectionSizeMultiplier = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlDefaultStyle = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlAllowPartialRedraw = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcOpensBetweenCompactPrompt = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonViewStoredResponses = new System.Windows.Forms.Button();
            this.fdcOpensBetweenCompactPromptEnabled = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlWelcomeDialog = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcZoomExtentsOnOpen = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxWindowColor.SuspendLayout();
            this.groupBoxLayout.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // fdcBackupLevels
            // 
            this.fdcBackupLevels.FieldDefinition = null;
            this.fdcBackupLevels.FieldDefinitionName = null;
            this.fdcBackupLevels.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcBackupLevels, "fdcBackupLevels");
            this.fdcBackupLevels.Name = "fdcBackupLevels";
            this.fdcBackupLevels.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcBackupLevels, ((bool)(resources.GetObject("fdcBackupLevels.ShowHelp"))));
            // 
            // fdcAutoRefresh
            // 
            this.fdcAutoRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.fdcAutoRefresh.FieldDefinition = null;
            this.fdcAutoRefresh.FieldDefinitionName = null;
            this.fdcAutoRefresh.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcAutoRefresh, "fdcAutoRefresh");
            this.fdcAutoRefresh.Name = "fdcAutoRefresh";
            this.fdcAutoRefresh.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcAutoRefresh, ((bool)(resources.GetObject("fdcAutoRefresh.ShowHelp"))));
            // 
            // fdcSelectPolygonsByEdge
            // 
            this.fdcSelectPolygonsByEdge.FieldDefinition = null;
            this.fdcSelectPolygonsByEdge.FieldDefinitionName = null;
            this.fdcSelectPolygonsByEdge.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcSelectPolygonsByEdge, "fdcSelectPolygonsByEdge");
            this.fdcSelectPolygonsByEdge.Name = "fdcSelectPolygonsByEdge";
            this.fdcSelectPolygonsByEdge.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSelectPolygonsByEdge, ((bool)(resources.GetObject("fdcSelectPolygonsByEdge.ShowHelp"))));
            // 
            // colorPickerControlReadOnlyFore
            // 
            this.colorPickerControlReadOnlyFore.FieldDefinition = null;
            resources.ApplyResources(this.colorPickerControlReadOnlyFore, "colorPickerControlReadOnlyFore");
            this.colorPickerControlReadOnlyFore.Name = "colorPickerControlReadOnlyFore";
            this.helpProviderSyrofenForm.SetShowHelp(this.colorPickerControlReadOnlyFore, ((bool)(resources.GetObject("colorPickerControlReadOnlyFore.ShowHelp"))));
            // 
            // colorPickerControlReadOnlyBack
            // 
            this.colorPickerControlReadOnlyBack.FieldDefinition = null;
            resources.ApplyResources(this.colorPickerControlReadOnlyBack, "colorPickerControlReadOnlyBack");
            this.colorPickerControlReadOnlyBack.Name = "colorPickerControlReadOnlyBack";
            this.helpProviderSyrofenForm.SetShowHelp(this.colorPickerControlReadOnlyBack, ((bool)(resources.GetObject("colorPickerControlReadOnlyBack.ShowHelp"))));
            // 
            // fdcDisplayInactiveTopology
            // 
            this.fdcDisplayInactiveTopology.FieldDefinition = null;
            this.fdcDisplayInactiveTopology.FieldDefinitionName = null;
            this.fdcDisplayInactiveTopology.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcDisplayInactiveTopology, "fdcDisplayInactiveTopology");
            this.fdcDisplayInactiveTopology.Name = "fdcDisplayInactiveTopology";
            this.fdcDisplayInactiveTopology.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDisplayInactiveTopology, ((bool)(resources.GetObject("fdcDisplayInactiveTopology.ShowHelp"))));
            // 
            // colorPickerControlInactiveTopologyLine
            // 
            this.colorPickerControlInactiveTopologyLine.FieldDefinition = null;
            resources.ApplyResources(this.colorPickerControlInactiveTopologyLine, "colorPickerControlInactiveTopologyLine");
            this.colorPickerControlInactiveTopologyLine.Name = "colorPickerControlInactiveTopologyLine";
            this.helpProviderSyrofenForm.SetShowHelp(this.colorPickerControlInactiveTopologyLine, ((bool)(resources.GetObject("colorPickerControlInactiveTopologyLine.ShowHelp"))));
            // 
            // fdcStickyToolPalette
            // 
            this.fdcStickyToolPalette.FieldDefinition = null;
            this.fdcStickyToolPalette.FieldDefinitionName = null;
            this.fdcStickyToolPalette.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcStickyToolPalette, "fdcStickyToolPalette");
            this.fdcStickyToolPalette.Name = "fdcStickyToolPalette";
            this.fdcStickyToolPalette.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcStickyToolPalette, ((bool)(resources.GetObject("fdcStickyToolPalette.ShowHelp"))));
            // 
            // fdcDrawingObjectSelectionHandleSize
            // 
            this.fdcDrawingObjectSelectionHandleSize.FieldDefinition = null;
            this.fdcDrawingObjectSelectionHandleSize.FieldDefinitionName = null;
            this.fdcDrawingObjectSelectionHandleSize.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcDrawingObjectSelectionHandleSize, "fdcDrawingObjectSelectionHandleSize");
            this.fdcDrawingObjectSelectionHandleSize.Name = "fdcDrawingObjectSelectionHandleSize";
            this.fdcDrawingObjectSelectionHandleSize.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDrawingObjectSelectionHandleSize, ((bool)(resources.GetObject("fdcDrawingObjectSelectionHandleSize.ShowHelp"))));
            // 
            // colorPickerControlDrawingObjectSelection
            // 
            this.colorPickerControlDrawingObjectSelection.FieldDefinition = null;
            resources.ApplyResources(this.colorPickerControlDrawingObjectSelection, "colorPickerControlDrawingObjectSelection");
            this.colorPickerControlDrawingObjectSelection.Name = "colorPickerControlDrawingObjectSelection";
            this.helpProviderSyrofenForm.SetShowHelp(this.colorPickerControlDrawingObjectSelection, ((bool)(resources.GetObject("colorPickerControlDrawingObjectSelection.ShowHelp"))));
            // 
            // colorPickerControlWindowFore
            // 
            this.colorPickerControlWindowFore.BackColor = System.Drawing.SystemColors.Control;
            this.colorPickerControlWindowFore.FieldDefinition = null;
            resources.ApplyResources(this.colorPickerControlWindowFore, "colorPickerControlWindowFore");
            this.colorPickerControlWindowFore.Name = "colorPickerControlWindowFore";
            this.helpProviderSyrofenForm.SetShowHelp(this.colorPickerControlWindowFore, ((bool)(resources.GetObject("colorPickerControlWindowFore.ShowHelp"))));
            // 
            // colorPickerControlWindowBack
            // 
            this.colorPickerControlWindowBack.BackColor = System.Drawing.SystemColors.Control;
            this.colorPickerControlWindowBack.FieldDefinition = null;
            resources.ApplyResources(this.colorPickerControlWindowBack, "colorPickerControlWindowBack");
            this.colorPickerControlWindowBack.Name = "colorPickerControlWindowBack";
            this.helpProviderSyrofenForm.SetShowHelp(this.colorPickerControlWindowBack, ((bool)(resources.GetObject("colorPickerControlWindowBack.ShowHelp"))));
            // 
            // fdcShowStatusPane
            // 
            this.fdcShowStatusPane.BackColor = System.Drawing.SystemColors.Control;
            this.fdcShowStatusPane.FieldDefinition = null;
            this.fdcShowStatusPane.FieldDefinitionName = null;
            this.fdcShowStatusPane.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcShowStatusPane, "fdcShowStatusPane");
            this.fdcShowStatusPane.Name = "fdcShowStatusPane";
            this.fdcShowStatusPane.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcShowStatusPane, ((bool)(resources.GetObject("fdcShowStatusPane.ShowHelp"))));
            // 
            // fdcRecentFilesVisible
            // 
            this.fdcRecentFilesVisible.FieldDefinition = null;
            this.fdcRecentFilesVisible.FieldDefinitionName = null;
            this.fdcRecentFilesVisible.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcRecentFilesVisible, "fdcRecentFilesVisible");
            this.fdcRecentFilesVisible.Name = "fdcRecentFilesVisible";
            this.fdcRecentFilesVisible.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcRecentFilesVisible, ((bool)(resources.GetObject("fdcRecentFilesVisible.ShowHelp"))));
            // 
            // fdcRecentFilesMax
            // 
            this.fdcRecentFilesMax.FieldDefinition = null;
            this.fdcRecentFilesMax.FieldDefinitionName = null;
            this.fdcRecentFilesMax.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcRecentFilesMax, "fdcRecentFilesMax");
            this.fdcRecentFilesMax.Name = "fdcRecentFilesMax";
            this.fdcRecentFilesMax.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcRecentFilesMax, ((bool)(resources.GetObject("fdcRecentFilesMax.ShowHelp"))));
            this.fdcRecentFilesMax.StandardCheckBox = false;
            // 
            // groupBoxWindowColor
            // 
            this.groupBoxWindowColor.Controls.Add(this.colorPickerControlReadOnlyBack);
            this.groupBoxWindowColor.Controls.Add(this.colorPickerControlWindowBack);
            this.groupBoxWindowColor.Controls.Add(this.colorPickerControlReadOnlyFore);
            this.groupBoxWindowColor.Controls.Add(this.colorPickerControlWindowFore);
            this.groupBoxWindowColor.Controls.Add(this.colorPickerControlDrawingObjectSelection);
            this.groupBoxWindowColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxWindowColor, "groupBoxWindowColor");
            this.groupBoxWindowColor.Name = "groupBoxWindowColor";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxWindowColor, ((bool)(resources.GetObject("groupBoxWindowColor.ShowHelp"))));
            this.groupBoxWindowColor.TabStop = false;
            // 
            // groupBoxLayout
            // 
            this.groupBoxLayout.Controls.Add(this.fdcDrawingObjectSelectionSizeMultiplier);
            this.groupBoxLayout.Controls.Add(this.colorPickerControlInactiveTopologyLine);
            this.groupBoxLayout.Controls.Add(this.fieldDefinitionControlDefaultStyle);
            this.groupBoxLayout.Controls.Add(this.fdcDisplayInactiveTopology);
            this.groupBoxLayout.Controls.Add(this.fdcStickyToolPalette);
            this.groupBoxLayout.Controls.Add(this.fdcDrawingObjectSelectionHandleSize);
            this.groupBoxLayout.Controls.Add(this.fdcAutoRefresh);
            this.groupBoxLayout.Controls.Add(this.fdcSelectPolygonsByEdge);
            this.groupBoxLayout.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxLayout, "groupBoxLayout");
            this.groupBoxLayout.Name = "groupBoxLayout";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxLayout, ((bool)(resources.GetObject("groupBoxLayout.ShowHelp"))));
            this.groupBoxLayout.TabStop = false;
            // 
            // fdcDrawingObjectSelectionSizeMultiplier
            // 
            this.fdcDrawingObjectSelectionSizeMultiplier.FieldDefinition = null;
            this.fdcDrawingObjectSelectionSizeMultiplier.FieldDefinitionName = null;
            this.fdcDrawingObjectSelectionSizeMultiplier.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcDrawingObjectSelectionSizeMultiplier, "fdcDrawingObjectSelectionSizeMultiplier");
            this.fdcDrawingObjectSelectionSizeMultiplier.Name = "fdcDrawingObjectSelectionSizeMultiplier";
            this.fdcDrawingObjectSelectionSizeMultiplier.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDrawingObjectSelectionSizeMultiplier, ((bool)(resources.GetObject("fdcDrawingObjectSelectionSizeMultiplier.ShowHelp"))));
            // 
            // fieldDefinitionControlDefaultStyle
            // 
            this.fieldDefinitionControlDefaultStyle.FieldDefinition = null;
            this.fieldDefinitionControlDefaultStyle.FieldDefinitionName = null;
            this.fieldDefinitionControlDefaultStyle.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlDefaultStyle, "fieldDefinitionControlDefaultStyle");
            this.fieldDefinitionControlDefaultStyle.Name = "fieldDefinitionControlDefaultStyle";
            this.fieldDefinitionControlDefaultStyle.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDefaultStyle, ((bool)(resources.GetObject("fieldDefinitionControlDefaultStyle.ShowHelp"))));
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Controls.Add(this.fieldDefinitionControlAllowPartialRedraw);
            this.groupBoxGeneral.Controls.Add(this.fdcOpensBetweenCompactPrompt);
            this.groupBoxGeneral.Controls.Add(this.fdcRecentFilesMax);
            this.groupBoxGeneral.Controls.Add(this.buttonViewStoredResponses);
            this.groupBoxGeneral.Controls.Add(this.fdcOpensBetweenCompactPromptEnabled);
            this.groupBoxGeneral.Controls.Add(this.fieldDefinitionControlWelcomeDialog);
            this.groupBoxGeneral.Controls.Add(this.fdcBackupLevels);
            this.groupBoxGeneral.Controls.Add(this.fdcRecentFilesVisible);
            this.groupBoxGeneral.Controls.Add(this.fdcShowStatusPane);
            this.groupBoxGeneral.Controls.Add(this.fdcZoomExtentsOnOpen);
            this.groupBoxGeneral.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGeneral, ((bool)(resources.GetObject("groupBoxGeneral.ShowHelp"))));
            this.groupBoxGeneral.TabStop = false;
            // 
            // fieldDefinitionControlAllowPartialRedraw
            // 
            this.fieldDefinitionControlAllowPartialRedraw.FieldDefinition = null;
            this.fieldDefinitionControlAllowPartialRedraw.FieldDefinitionName = null;
            this.fieldDefinitionControlAllowPartialRedraw.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlAllowPartialRedraw, "fieldDefinitionControlAllowPartialRedraw");
            this.fieldDefinitionControlAllowPartialRedraw.Name = "fieldDefinitionControlAllowPartialRedraw";
            this.fieldDefinitionControlAllowPartialRedraw.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAllowPartialRedraw, ((bool)(resources.GetObject("fieldDefinitionControlAllowPartialRedraw.ShowHelp"))));
            // 
            // fdcOpensBetweenCompactPrompt
            // 
            this.fdcOpensBetweenCompactPrompt.BackColor = System.Drawing.SystemColors.Control;
            this.fdcOpensBetweenCompactPrompt.FieldDefinition = null;
            this.fdcOpensBetweenCompactPrompt.FieldDefinitionName = null;
            this.fdcOpensBetweenCompactPrompt.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcOpensBetweenCompactPrompt, "fdcOpensBetweenCompactPrompt");
            this.fdcOpensBetweenCompactPrompt.Name = "fdcOpensBetweenCompactPrompt";
            this.fdcOpensBetweenCompactPrompt.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpensBetweenCompactPrompt, ((bool)(resources.GetObject("fdcOpensBetweenCompactPrompt.ShowHelp"))));
            this.fdcOpensBetweenCompactPrompt.StandardCheckBox = false;
            // 
            // buttonViewStoredResponses
            // 
            resources.ApplyResources(this.buttonViewStoredResponses, "buttonViewStoredResponses");
            this.buttonViewStoredResponses.Name = "buttonViewStoredResponses";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonViewStoredResponses, ((bool)(resources.GetObject("buttonViewStoredResponses.ShowHelp"))));
            this.buttonViewStoredResponses.Click += new System.EventHandler(this.buttonViewStoredResponses_Click);
            // 
            // fdcOpensBetweenCompactPromptEnabled
            // 
            this.fdcOpensBetweenCompactPromptEnabled.FieldDefinition = null;
            this.fdcOpensBetweenCompactPromptEnabled.FieldDefinitionName = null;
            this.fdcOpensBetweenCompactPromptEnabled.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcOpensBetweenCompactPromptEnabled, "fdcOpensBetweenCompactPromptEnabled");
            this.fdcOpensBetweenCompactPromptEnabled.Name = "fdcOpensBetweenCompactPromptEnabled";
            this.fdcOpensBetweenCompactPromptEnabled.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcOpensBetweenCompactPromptEnabled, ((bool)(resources.GetObject("fdcOpensBetweenCompactPromptEnabled.ShowHelp"))));
            // 
            // fieldDefinitionControlWelcomeDialog
            // 
            this.fieldDefinitionControlWelcomeDialog.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlWelcomeDialog.FieldDefinition = null;
            this.fieldDefinitionControlWelcomeDialog.FieldDefinitionName = null;
            this.fieldDefinitionControlWelcomeDialog.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlWelcomeDialog, "fieldDefinitionControlWelcomeDialog");
            this.fieldDefinitionControlWelcomeDialog.Name = "fieldDefinitionControlWelcomeDialog";
            this.fieldDefinitionControlWelcomeDialog.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlWelcomeDialog, ((bool)(resources.GetObject("fieldDefinitionControlWelcomeDialog.ShowHelp"))));
            // 
            // fdcZoomExtentsOnOpen
            // 
            this.fdcZoomExtentsOnOpen.FieldDefinition = null;
            this.fdcZoomExtentsOnOpen.FieldDefinitionName = null;
            this.fdcZoomExtentsOnOpen.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcZoomExtentsOnOpen, "fdcZoomExtentsOnOpen");
            this.fdcZoomExtentsOnOpen.Name = "fdcZoomExtentsOnOpen";
            this.fdcZoomExtentsOnOpen.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcZoomExtentsOnOpen, ((bool)(resources.GetObject("fdcZoomExtentsOnOpen.ShowHelp"))));
            // 
            // GlobalUserOptionsUserControl
            // 
            this.Controls.Add(this.groupBoxGeneral);
            this.Controls.Add(this.groupBoxLayout);
            this.Controls.Add(this.groupBoxWindowColor);
            this.Name = "GlobalUserOptionsUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.groupBoxWindowColor.ResumeLayout(false);
            this.groupBoxLayout.ResumeLayout(false);
            this.groupBoxGeneral.ResumeLayout(false);
            this.ResumeLayout(false);

        }

	    /// <summary>
	    /// Wired to the button's Click event in InitializeComponent.
	    /// </summary>
	    protected void buttonViewStoredResponses_Click(object sender, EventArgs e)
		{
            ViewStoredResponses();
		}
	}
}
