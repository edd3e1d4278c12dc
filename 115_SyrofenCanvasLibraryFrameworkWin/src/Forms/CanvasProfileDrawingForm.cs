/*
 * Hosts a profile drawing on a GDI canvas in a modeless window. Around the canvas it offers
 * toolbars for undo/redo, zoom, pan and drawing tools, a Tools menu for option dialogs and DXF
 * export, print preview, an annotation panel, and a status strip showing the cursor position and
 * zoom level. The form keeps almost no state of its own. Each command is passed to
 * CanvasProfileDrawingFormModel or to the canvas control, and the form updates its buttons when
 * the model, the undo manager or the canvas raises an event. Every handler added in
 * InitializeEvents is removed in DisposeEvents, so the two lists must be changed together.
 */
using System;
using Syrofen.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.UserControls;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Mapping.Forms.Components;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Summary description for CanvasProfileDrawingForm.
	/// </summary>
	public class CanvasProfileDrawingForm : SyrofenModelessForm
	{
		#region Attributes

		/// <summary>
		/// Created in InitializeStatusStripTooltipHandler and registered with the components
		/// container, so it is disposed along with that container.
		/// </summary>
		private StatusStripItemToolTipHandler m_statusStripItemToolTipHandler = null;

		/// <summary>
		/// Formatter for the cursor X/Y text, looked up by the lower-cased name of
		/// StandardNumericFormatters.StatusBarTravel; if it is still null when the cursor moves,
		/// the lookup is repeated.
		/// </summary>
		private NumericFormatter m_formatterXY;
		/// <summary>
		/// Formatter for the zoom percentage, looked up the same way from
		/// StandardNumericFormatters.Percentage and repeated on demand if null.
		/// </summary>
		private NumericFormatter m_formatterZoom;


		#endregion

		#region Windows controls

		/// <summary>
		/// Designer container; InitializeComponent does not create it, so it can stay null until
		/// InitializeStatusStripTooltipHandler creates it, and Dispose checks for null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Proxy whose wrapped ElementSymbologyUserControl is created lazily in InitializeBindings;
		/// the designer sets WrappedControl to null.
		/// </summary>
		private ProfileAnnotationUserControlProxy profileAnnotationProxy;
		/// <summary>
		/// The drawing surface; its CursorPositionChanged and CameraExtentsChanged handlers are
		/// attached in InitializeComponent, and its zoom-history events in InitializeEvents.
		/// </summary>
		private GDICanvasDrawingControl gdiCanvasDrawingControl;
		/// <summary>
		/// Shown and loaded only when the product is not Fire; its Visible flag is read again by
		/// LockDownForm and on closing.
		/// </summary>
		private ScenarioAnimationToolbarControl scenarioAnimationToolbarControl;
        /// <summary>
        /// Main toolbar; its ImageList is built in InitializeVisually and each button's ImageIndex
        /// points into it.
        /// </summary>
        private ToolStripEx toolStripCanvasProfile;        
		private System.Windows.Forms.ToolStripDropDownButton dropDownMenuItemTools;
		private System.Windows.Forms.ToolStripMenuItem dropDownMenuItemToolsOptions;
		private System.Windows.Forms.ToolStripMenuItem dropDownMenuItemToolsGroundProfileOptions;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton buttonItemEditUndo;
		private System.Windows.Forms.ToolStripButton buttonItemEditRedo;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItemSeperator1;
		private System.Windows.Forms.ToolStripMenuItem dropDownMenuItemToolsExportDXF;
		private System.Windows.Forms.ToolStripMenuItem dropDownMenuItemToolsExportNative;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomExtents;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomIn;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomOut;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomWindow;
		private System.Windows.Forms.ToolStripButton buttonItemZoomPrevious;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton toolStripButtonPan;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private System.Windows.Forms.ToolStripDropDownButton dropDownMenuItemPrintPreview;
		private System.Windows.Forms.ToolStripMenuItem fitToPageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem scaledToolStripMenuItem;
		/// <summary>
		/// Docking manager whose dock system container is the canvas control.
		/// </summary>
		private TD.SandDock.SandDockManager sandDockManager;
		/// <summary>
		/// Drawing-tool toolbar; all its clicks go to toolStripDrawing_ItemClicked, which picks the
		/// tool from the clicked item's Tag.
		/// </summary>
		private ToolStripEx toolStripDrawing;
		private System.Windows.Forms.ToolStripButton toolStripButtonDrawingSelect;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton toolStripButtonDrawingBorder;
		private System.Windows.Forms.ToolStripButton toolStripButtonDrawingLine;
		private System.Windows.Forms.ToolStripButton toolStripButtonDrawingText;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomNext;
		/// <summary>
		/// Panel1 (annotation proxy, its label and the drawing toolbar) keeps its size on resize;
		/// Panel2 holds the canvas.
		/// </summary>
		private System.Windows.Forms.SplitContainer splitContainerCanvasProfile;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults;
        /// <summary>
        /// Holds three labels: general text, cursor X/Y and zoom, each written only through
        /// UpdateStatusBar.
        /// </summary>
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabelGeneral;
        private ToolStripStatusLabel toolStripStatusLabelXY;
        private ToolStripStatusLabel toolStripStatusLabelZoom;
        private Label labelProfileAnnotation;
        /// <summary>
        /// Checkable item whose check mark follows the model's annotation-table option instead of
        /// toggling itself on click.
        /// </summary>
        private ToolStripMenuItem dropDownMenuItemToolsProfileAnnotationTable;
        private ToolStripMenuItem dropDownMenuItemToolsProfileAnnotationTableOptions;
		
		#endregion

		#region Constructors

        /// <summary>
        /// Only builds the designer controls; everything that needs the form model is set up later
        /// in the InitializeBindings, InitializeEvents, InitializeText and InitializeVisually
        /// overrides.
        /// </summary>
        public CanvasProfileDrawingForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Exposes the GDI canvas through its interface; both export handlers read its CanvasDriver
		/// from here.
		/// </summary>
		public ICanvasDrawingControl CanvasDrawingControl
		{
			get { return gdiCanvasDrawingControl; }
		}

		#endregion

        /// <summary>
        /// Connects the canvas to its model and performs the initial zoom. It also sets the
        /// undo/redo buttons from the current undo state, picks the two status formatters, loads
        /// the scenario animation toolbar except for the Fire product, and lazily creates and
        /// configures the annotation control without symbology definitions.
        /// </summary>
        protected override void InitializeBindings()
        {
            InitializeHelpEx(this, FormModel.HelpId);

            // The canvas must have its model loaded before ZoomInitial, which works on that loaded
            // drawing.
            gdiCanvasDrawingControl.LoadUserControl(CanvasProfileDrawingFormModel.CanvasDrawingControlModel);
            gdiCanvasDrawingControl.ZoomInitial();

            // Seeds the enabled state here because UndoManager_UndoChanged only runs on later
            // changes to the undo stack.
            buttonItemEditUndo.Enabled =
                CanvasProfileDrawingFormModel.UndoManager.CanUndo();
            buttonItemEditRedo.Enabled =
                CanvasProfileDrawingFormModel.UndoManager.CanRedo();

            //XY Formatter
            m_formatterXY =
                CanvasProfileDrawingFormModel.CurrentProject.NumericPresentationManager[
                    StandardNumericFormatters.StatusBarTravel.ToString().ToLowerInvariant()];

            //Zoom Formatter
            m_formatterZoom =
                CanvasProfileDrawingFormModel.CurrentProject.NumericPresentationManager[
                    StandardNumericFormatters.Percentage.ToString().ToLowerInvariant()];

            // For the Fire product the animation toolbar is hidden and never loaded, so later code
            // must check its Visible flag before using it.
            if (FormModel.ApplicationDescription.HmiProduct != HmiProduct.Fire)
            {
                this.scenarioAnimationToolbarControl.Visible = true;
                scenarioAnimationToolbarControl.LoadScenarioAnimationControl(
                    CanvasProfileDrawingFormModel.ScenarioAnimationControlModel,
                    CanvasProfileDrawingFormModel.ProjectEventChannel,
                    CanvasProfileDrawingFormModel.CurrentProject as IDomainProject
                );
            }
            else
            {
                this.scenarioAnimationToolbarControl.Visible = false;
            }

            //Annotation
            this.profileAnnotationProxy.DoLazyInitialization();
            ((ElementSymbologyUserControl)this.profileAnnotationProxy.WrappedControl).LoadUserControl(
                 CanvasProfileDrawingFormModel.NewProfileAnnotationControlModel());

            ((ElementSymbologyUserControl)this.profileAnnotationProxy.WrappedControl).DoLazyInitialization();

            ((ElementSymbologyUserControl)this.profileAnnotationProxy.WrappedControl).AnnotationPropertiesFormHelpID =
			    "70007";

		    ((ElementSymbologyUserControl)this.profileAnnotationProxy.WrappedControl).ShowSymbologyDefinitions = false;
        }

        /// <summary>
        /// Subscribes to project closing, canvas refresh requests, tool changes, zoom-history
        /// changes, annotation table toggling and undo changes; DisposeEvents removes the same set.
        /// </summary>
        protected override void InitializeEvents()
        {
            CanvasProfileDrawingFormModel.ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;
            CanvasProfileDrawingFormModel.RefreshCanvasDrawing += CanvasProfileDrawingFormModel_RefreshCanvasDrawing;
            CanvasProfileDrawingFormModel.ToolChanged += CanvasProfileDrawingFormModel_ToolChanged;

            gdiCanvasDrawingControl.CanZoomPreviousChanged += CanvasDrawingControl_CanZoomPreviousChanged;
            gdiCanvasDrawingControl.CanZoomNextChanged += CanvasDrawingControl_CanZoomNextChanged;

            // The handler only updates the menu check mark, keeping it in line with the option
            // however it was changed.
            CanvasProfileDrawingFormModel.ProfileCanvasManager.AnnotationTableToggleOptionUpdated += ProfileCanvasManager_AnnotationTableToggleOptionUpdated;

            CanvasProfileDrawingFormModel.UndoManager.UndoChanged += UndoManager_UndoChanged;

            // Zoom previous/next buttons start from the canvas's current history, because the
            // change events report only later transitions.
            SetInitialCanZoomButtonState();
        }

        /// <summary>
        /// Mirror of InitializeEvents; a handler left attached here would keep the form reachable
        /// from the model after it closes.
        /// </summary>
        protected override void DisposeEvents()
        {
            CanvasProfileDrawingFormModel.ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;
            CanvasProfileDrawingFormModel.RefreshCanvasDrawing -= CanvasProfileDrawingFormModel_RefreshCanvasDrawing;
            CanvasProfileDrawingFormModel.ToolChanged -= CanvasProfileDrawingFormModel_ToolChanged;

            gdiCanvasDrawingControl.CanZoomPreviousChanged -= CanvasDrawingControl_CanZoomPreviousChanged;
            gdiCanvasDrawingControl.CanZoomNextChanged -= CanvasDrawingControl_CanZoomNextChanged;

            CanvasProfileDrawingFormModel.ProfileCanvasManager.AnnotationTableToggleOptionUpdated -= ProfileCanvasManager_AnnotationTableToggleOptionUpdated;

            CanvasProfileDrawingFormModel.UndoManager.UndoChanged -= UndoManager_UndoChanged;
        }

        /// <summary>
        /// Clears all three status labels, builds the window title from the profile and project
        /// labels, and fills every button tooltip and menu text from TextManager.
        /// </summary>
        protected override void InitializeText()
        {
            // Passing String.Empty with each update type blanks the general, X/Y and zoom labels
            // in turn.
            UpdateStatusBar(StatusbarUpdateType.Other, String.Empty);
            UpdateStatusBar(StatusbarUpdateType.MousePositionDim, String.Empty);
            UpdateStatusBar(StatusbarUpdateType.ZoomLevel, String.Empty);

            // The title text resource takes two arguments: the profile label first, then the
            // project label.
            Text = TextManager.Current[
                "ProfileWindowLabel",
                CanvasProfileDrawingFormModel.ProfileLabel,
                CanvasProfileDrawingFormModel.ProjectLabel
            ];
            buttonItemEditRedo.ToolTipText = TextManager.Current["buttonEditRedo"];
            buttonItemEditUndo.ToolTipText = TextManager.Current["buttonEditUndo"];
            buttonItemZoomPrevious.ToolTipText = TextManager.Current["buttonZoomPrevious"];
            fitToPageToolStripMenuItem.Text = TextManager.Current["menuItemFitToPage"];
            fitToPageToolStripMenuItem.ToolTipText = TextManager.Current["menuItemFitToPage"];
            scaledToolStripMenuItem.Text = TextManager.Current["menuItemStrip"];
            scaledToolStripMenuItem.ToolTipText = TextManager.Current["menuItemStrip"];
            toolStripButtonDrawingBorder.ToolTipText = TextManager.Current["buttonBorder"];
            toolStripButtonDrawingLine.ToolTipText = TextManager.Current["buttonLine"];
            toolStripButtonDrawingSelect.ToolTipText = TextManager.Current["buttonSelect"];
            toolStripButtonDrawingText.ToolTipText = TextManager.Current["buttonText"];
            toolStripButtonHelp.ToolTipText = TextManager.Current["toolbarButtonHelp"];
            toolStripButtonPan.ToolTipText = TextManager.Current["buttonPan"];
            toolStripButtonZoomExtents.ToolTipText = TextManager.Current["buttonZoomExtents"];
            toolStripButtonZoomIn.ToolTipText = TextManager.Current["buttonZoomIn"];
            toolStripButtonZoomNext.ToolTipText = TextManager.Current["buttonZoomNext"];
            toolStripButtonZoomOut.ToolTipText = TextManager.Current["buttonZoomOut"];
            toolStripButtonZoomWindow.ToolTipText = TextManager.Current["buttonZoomWindow"];
            dropDownMenuItemPrintPreview.Text = TextManager.Current["menuItemPrintPreview"];
            dropDownMenuItemPrintPreview.ToolTipText = TextManager.Current["menuItemPrintPreview"];
            dropDownMenuItemTools.Text = TextManager.Current["menuItemTools"];
            dropDownMenuItemTools.ToolTipText = TextManager.Current["menuItemTools"];
            dropDownMenuItemToolsExportDXF.Text = TextManager.Current["menuItemToolsExportDXF"];
            dropDownMenuItemToolsExportDXF.ToolTipText = TextManager.Current["menuItemToolsExportDXF"];
            dropDownMenuItemToolsExportNative.Text = TextManager.Current["CanvasProfileDrawingForm_ExportNative"];
            dropDownMenuItemToolsExportNative.ToolTipText = TextManager.Current["CanvasProfileDrawingForm_ExportNative"];
            dropDownMenuItemToolsGroundProfileOptions.Text = TextManager.Current["menuItemToolsGroundProfileOptions"];
            dropDownMenuItemToolsGroundProfileOptions.ToolTipText = TextManager.Current["menuItemToolsGroundProfileOptions"];
            dropDownMenuItemToolsProfileAnnotationTable.Text = TextManager.Current["menuItemToolsProfileAnnotationTable"];
            dropDownMenuItemToolsProfileAnnotationTable.ToolTipText = TextManager.Current["menuItemToolsProfileAnnotationTable"];
            dropDownMenuItemToolsProfileAnnotationTableOptions.Text = TextManager.Current["menuItemToolsProfileAnnotationTableOptions"];
            dropDownMenuItemToolsProfileAnnotationTableOptions.ToolTipText = TextManager.Current["menuItemToolsProfileAnnotationTableOptions"];
            dropDownMenuItemToolsOptions.Text = TextManager.Current["menuItemToolsOptions"];
            dropDownMenuItemToolsOptions.ToolTipText = TextManager.Current["menuItemToolsOptions"];
            labelProfileAnnotation.Text = TextManager.Current["DockingWindowTitle"];
        }

        /// <summary>
        /// Builds the image lists for both toolbars and assigns the icons. It then hides native
        /// export when the model does not support it, hands the canvas color and handle-size
        /// lookups as delegates, and syncs the annotation table check mark.
        /// </summary>
        protected override void InitializeVisually()
        {
            // Must run before the status strip is used with tooltips, and creates the components
            // container if there is none.
            InitializeStatusStripTooltipHandler();

            // The order of the Add calls fixes each icon's index: printpreview 0, options 1, undo
            // 2, redo 3, zoomextents 4, zoomin 5, zoomout 6, zoomwindow 7, zoomprevious 8, pan 9,
            // help 10, zoomnext 11.
            ImageList toolsToolStripImages = new ImageList();
            toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["printpreview"]);
            toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["options"]);
            toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["undo"]);
            toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["redo"]);
            toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["zoomextents"]);
            toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["zoomin"]);
            toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["zoomout"]);
            toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["zoomwindow"]);
			toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["zoomprevious"]);
			toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["pan"]);
			toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["help"]);
			toolsToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["zoomnext"]);

            toolStripCanvasProfile.ImageList = toolsToolStripImages;

            dropDownMenuItemPrintPreview.ImageIndex = 0;
            dropDownMenuItemTools.ImageIndex = 1;
            buttonItemEditUndo.ImageIndex = 2;
            buttonItemEditRedo.ImageIndex = 3;
            toolStripButtonZoomExtents.ImageIndex = 4;
            toolStripButtonZoomIn.ImageIndex = 5;
            toolStripButtonZoomOut.ImageIndex = 6;
            toolStripButtonZoomWindow.ImageIndex = 7;
            buttonItemZoomPrevious.ImageIndex = 8;
			// Zoom-next uses 11 because its icon was added last, after pan (9) and help (10);
			// inserting an icon earlier in the list would shift every index after it.
			toolStripButtonZoomNext.ImageIndex = 11;
            toolStripButtonPan.ImageIndex = 9;
            toolStripButtonHelp.ImageIndex = 10;

            ImageList drawingToolStripImages = new ImageList();
            drawingToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["select"]); 
            drawingToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["border"]);
            drawingToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["line"]);
            drawingToolStripImages.Images.Add((Icon)GraphicResourceManager.Current["annotation"]);

            toolStripDrawing.ImageList = drawingToolStripImages;

            toolStripButtonDrawingSelect.ImageIndex = 0;
            toolStripButtonDrawingBorder.ImageIndex = 1;
            toolStripButtonDrawingLine.ImageIndex = 2;
            toolStripButtonDrawingText.ImageIndex = 3;
            Icon = (Icon)GraphicResourceManager.Current["profilepressure"];

            // Native export is offered only when the model reports support for it.
            dropDownMenuItemToolsExportNative.Visible = CanvasProfileDrawingFormModel.HasSupportForExportToNative();

            // The canvas receives model methods rather than values, so it can ask the model for
            // the current colors and handle size instead of copies taken now.
            gdiCanvasDrawingControl.SetBackgroundColorDelegate(CanvasProfileDrawingFormModel.GetWindowBackgroundColor);
            gdiCanvasDrawingControl.SetForegroundColorDelegate(CanvasProfileDrawingFormModel.GetWindowForgroundColor);
            gdiCanvasDrawingControl.SetSelectionColorDelegate(CanvasProfileDrawingFormModel.GetWindowSelectionColor);
            gdiCanvasDrawingControl.SetSelectionHandleSizeInPixelsDelegate(CanvasProfileDrawingFormModel.GetSelectionHandleSizeInPixels);

            // Calls the event handler directly with the stored option so the check mark is right
            // before any toggle event arrives.
            ProfileCanvasManager_AnnotationTableToggleOptionUpdated(CanvasProfileDrawingFormModel.CanvasOptions.AnnotationTableOptions.IsAnnotationTableVisible);
        }

        /// <summary>
        /// Enables or disables both toolbars and the annotation panel with the base lock. Under the
        /// DeactivateMainWindow lock type the form, its top-level container and a visible animation
        /// toolbar are forced enabled even when aenabled is false.
        /// </summary>
        protected override void LockDownForm(bool aenabled)
        {
            base.LockDownForm(aenabled);

            toolStripCanvasProfile.Enabled = aenabled;
            toolStripDrawing.Enabled = aenabled;
            profileAnnotationProxy.Enabled = aenabled;

            ApplicationLockType lockType = this.ApplicationLockType;

            if (lockType == ApplicationLockType.DeactivateMainWindow)
            {
                // Re-enables the form itself after base.LockDownForm and the toolbar changes, so
                // in this lock type only the two toolbars and the annotation panel stay disabled.
                this.Enabled = true;
                this.TopLevelContainerControl.Enabled = true;
                if (this.scenarioAnimationToolbarControl.Visible)
                {
                    this.scenarioAnimationToolbarControl.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Uses an 'as' cast, so if FormModel is some other type this returns null and every member
        /// access through it throws NullReferenceException.
        /// </summary>
        private CanvasProfileDrawingFormModel CanvasProfileDrawingFormModel
        {
            get { return FormModel as CanvasProfileDrawingFormModel; }
        }

        /// <summary>
        /// Creates the components container on demand, because the designer code never assigns it,
        /// and registers the tooltip handler with it so Dispose releases the handler.
        /// </summary>
        private void InitializeStatusStripTooltipHandler()
        {
            if(components == null)
            {
                components = new System.ComponentModel.Container();
            }

            m_statusStripItemToolTipHandler = new StatusStripItemToolTipHandler(statusStrip, components);
        }

        /// <summary>
        /// Sets Enabled on every control in the collection, then recurses into each control's
        /// children, depth first, so a whole subtree ends in the same state.
        /// </summary>
        private void EnableControls(Control.ControlCollection controls, bool enabled)
        {
            for (int index = 0; index < controls.Count; ++index)
            {
                controls[index].Enabled = enabled;
                EnableControls(controls[index].Controls, enabled);
            }
        }

        /// <summary>
        /// Reads the canvas zoom history once; the CanZoomPreviousChanged and CanZoomNextChanged
        /// handlers keep the buttons current from then on.
        /// </summary>
        private void SetInitialCanZoomButtonState()
        {
            buttonItemZoomPrevious.Enabled = gdiCanvasDrawingControl.CanZoomPrevious;
            toolStripButtonZoomNext.Enabled = gdiCanvasDrawingControl.CanZoomNext;
        }

        /// <summary>
        /// Removes only the first '&amp;' in the text. For example "Undo &amp;Move" becomes "Undo
        /// Move" and "&amp;Redo" becomes "Redo", while "A&amp;&amp;B" becomes "A&amp;B". Text
        /// without '&amp;' is returned unchanged.
        /// </summary>
        private string StripAmpersands(string astringText)
        {
            string strippedText = String.Empty;

            int index = astringText.IndexOf("&");

            if (index > 0)
            {
                strippedText = astringText.Substring(0, index);
                strippedText += astringText.Substring(index + 1, astringText.Length - (index + 1));
            }
            else if (index == 0)
            {
                // With '&' at position 0, everything after it is kept; for the single-character
                // text "&" this yields an empty string.
                strippedText = astringText.Substring(1, astringText.Length - 1);
            }

            // An empty result falls back to the input, so "&" alone is returned as "&" rather than
            // as an empty tooltip.
            if (strippedText != String.Empty)
            {
                return strippedText;
            }

            return astringText;
        }

        /// <summary>
        /// Routes text to the matching status label. MousePositionBoth ignores the value and only
        /// clears the general label, and any other update type is ignored.
        /// </summary>
        private void UpdateStatusBar(StatusbarUpdateType updateType, string value)
        {
            switch (updateType)
            {
                case StatusbarUpdateType.Other:
                    this.toolStripStatusLabelGeneral.Text = value;
                    break;
                case StatusbarUpdateType.MousePositionDim:
                    this.toolStripStatusLabelXY.Text = value;
                    break;
                case StatusbarUpdateType.ZoomLevel:
                    this.toolStripStatusLabelZoom.Text = value;
                    break;
                case StatusbarUpdateType.MousePositionBoth:
                    this.toolStripStatusLabelGeneral.Text = string.Empty;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unchecks every toolbar button that can show a checked state, including ZoomExtents,
        /// ZoomNext and ZoomPrevious, which have no tool name and so are never checked again by the
        /// ToolChanged handler.
        /// </summary>
        private void ResetButtonStatus()
        {
            SetButtonStatus(this.toolStripButtonZoomExtents, false);
            SetButtonStatus(this.toolStripButtonZoomIn, false);
            SetButtonStatus(this.toolStripButtonZoomNext, false);
            SetButtonStatus(this.toolStripButtonZoomOut, false);
            SetButtonStatus(this.toolStripButtonZoomWindow, false);
            SetButtonStatus(this.toolStripButtonPan, false);
            SetButtonStatus(this.buttonItemZoomPrevious, false);

            SetButtonStatus(this.toolStripButtonDrawingSelect, false);
            SetButtonStatus(this.toolStripButtonDrawingBorder, false);
            SetButtonStatus(this.toolStripButtonDrawingLine, false);
            SetButtonStatus(this.toolStripButtonDrawingText, false);
        }

        /// <summary>
        /// The cast throws InvalidCastException for any item that is not a ToolStripButton; every
        /// caller here passes buttons.
        /// </summary>
        private void SetButtonStatus(System.Windows.Forms.ToolStripItem button, bool pressed)
        {
            ((ToolStripButton)button).Checked = pressed;
        }

        /// <summary>
        /// Maps a canvas tool name to the button that shows it as active, for example "PanTool" to
        /// the pan button. Any other name returns null, so after a reset no button is checked.
        /// </summary>
        private ToolStripItem GetToolStripItemForToolNameIfItIsCheckable(string toolName)
        {
            switch (toolName)
            {
                case "BorderPrimitiveTool": return toolStripButtonDrawingBorder;
                case "LinePrimitiveTool": return toolStripButtonDrawingLine;
                case "PanTool": return toolStripButtonPan;               
                case "SelectionTool": return toolStripButtonDrawingSelect;
                case "TextPrimitiveTool": return toolStripButtonDrawingText;
                case "ZoomInTool": return toolStripButtonZoomIn;
                case "ZoomOutTool": return toolStripButtonZoomOut;
                case "ZoomWindowTool": return toolStripButtonZoomWindow;
            }

            return null;
        }

        private NumericFormatter XYFormatter
        {
            get { return m_formatterXY; }
        }

        private NumericFormatter ZoomFormatter
        {
            get { return m_formatterZoom; }
        }
        #region Events

        /// <summary>
        /// Form settings are loaded before the base Load handler runs.
        /// </summary>
        protected override void SyrofenForm_Load(System.Object sender, System.EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

        /// <summary>
        /// Pauses a running scenario animation before settings are saved and the base close logic
        /// runs; a hidden animation toolbar is left alone.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.scenarioAnimationToolbarControl.Visible)
            {
                scenarioAnimationToolbarControl.SetPlayState(PlayState.Pause);
            }
            
            SaveFormSettings();

            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// The button's enabled state and tooltip are refreshed by UndoManager_UndoChanged, not
        /// here.
        /// </summary>
        private void menuButtonItemEditUndo_Activate(System.Object sender, System.EventArgs e)
        {
            CanvasProfileDrawingFormModel.UndoManager.Undo();

        }

        private void menuButtonItemEditRedo_Activate(System.Object sender, System.EventArgs e)
        {
            CanvasProfileDrawingFormModel.UndoManager.Redo();
        }

        private void menuButtonItemProfileAnnotation_Activate(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Zoom extents acts on the canvas at once, unlike zoom in/out/window and pan, which only
        /// select an interactive tool.
        /// </summary>
        private void menuButtonItemZoomExtents_Activate(System.Object sender, System.EventArgs e)
        {
            gdiCanvasDrawingControl.ZoomExtents();
        }

        /// <summary>
        /// The button is checked later by the ToolChanged handler, not by this click, since these
        /// buttons do not check themselves.
        /// </summary>
        private void menuButtonItemZoomIn_Activate(System.Object sender, System.EventArgs e)
        {
            CanvasProfileDrawingFormModel.SelectCanvasTool("ZoomInTool");
        }

        private void menuButtonItemZoomOut_Activate(System.Object sender, System.EventArgs e)
        {
            CanvasProfileDrawingFormModel.SelectCanvasTool("ZoomOutTool");
        }

        private void menuButtonItemZoomWindow_Activate(System.Object sender, System.EventArgs e)
        {
            CanvasProfileDrawingFormModel.SelectCanvasTool("ZoomWindowTool");
        }

        /// <summary>
        /// Enabled only while the canvas reports a previous view, through CanZoomPreviousChanged.
        /// </summary>
        private void menuButtonItemZoomPrevious_Activate(System.Object sender, System.EventArgs e)
        {
            gdiCanvasDrawingControl.ZoomPrevious();
        }

		/// <summary>
		/// Enabled only while the canvas reports a next view, through CanZoomNextChanged.
		/// </summary>
		private void toolStripButtonZoomNext_Click(object sender, EventArgs e)
		{
			gdiCanvasDrawingControl.ZoomNext();
		}


        private void menuButtonItemZoomPan_Activate(System.Object sender, System.EventArgs e)
        {
            CanvasProfileDrawingFormModel.SelectCanvasTool("PanTool");
        }

        private void menuButtonItemHelpContents_Activate(object sender, EventArgs e)
        {
            HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TriPane, FormModel.HelpId);
        }

        /// <summary>
        /// Closes the window whenever its project closes, which also triggers the pause-and-save
        /// steps in SyrofenForm_Closing.
        /// </summary>
        private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            Close();
        }

        /// <summary>
        /// Opens the canvas options dialog. Its Apply button pushes changes to the canvas while the
        /// dialog is still open. Afterwards the options are assigned back to the model whatever the
        /// result, and UpdateOnCanvasOptions runs again only on OK. The finally block detaches the
        /// Apply handler and disposes the dialog even if showing it throws.
        /// </summary>
        private void menuButtonItemToolsOptions_Activate(System.Object sender, System.EventArgs e)
        {
            CanvasOptionsEditorFormModel formModel =
                    CanvasProfileDrawingFormModel.NewCanvasOptionsFormModel();

            formModel.ApplyClicked += Options_ApplyClicked;

            CanvasOptionsEditorForm canvasOptionsEditDialog = 
                new CanvasOptionsEditorForm(formModel);

            try
            {
                DialogResult result =
                    FormLibrary.ShowDialog(canvasOptionsEditDialog, this, /*showHelp*/ false);

                // Runs for OK and Cancel alike, so the model receives formModel.CanvasOptions in
                // both cases.
                CanvasProfileDrawingFormModel.CanvasOptions = formModel.CanvasOptions;

                if (result == DialogResult.OK)
                {
                    CanvasProfileDrawingFormModel.UpdateOnCanvasOptions();
                }
            }
            finally
            {
                formModel.ApplyClicked -= Options_ApplyClicked;
                canvasOptionsEditDialog.Dispose();
            }
        }

        /// <summary>
        /// Shows the annotation table options dialog and applies it to the model only on OK; the
        /// dialog is disposed in finally.
        /// </summary>
        private void menuButtonItemToolsProfileAnnotationTableOptions_Activate(System.Object sender, System.EventArgs e)
        {
            CanvasAnnotationTableOptionsFormModel formModel =
                    CanvasProfileDrawingFormModel.NewAnnotationTableOptionsFormModel();

            CanvasAnnotationTableOptionsForm annotationTableOptionsForm =
                new CanvasAnnotationTableOptionsForm(formModel);

            try
            {
                DialogResult result = FormLibrary.ShowDialog(annotationTableOptionsForm, this, /*showHelp*/ false);
                if (result == DialogResult.OK)
                {
                    CanvasProfileDrawingFormModel.UpdateOnAnnotationTableOptions();
                }
            }
            finally
            {
                annotationTableOptionsForm.Dispose();
            }
        }

        /// <summary>
        /// Configures a save dialog for .dxf files with an overwrite prompt and directory restore.
        /// ShowPrompt is handed SaveDXF as the callback that performs the export, and the using
        /// block disposes the wrapper.
        /// </summary>
        private void menuButtonItemFileExportDXF_Activate(object sender, System.EventArgs e)
        {
            using (SaveFileWrapper sfw = new SaveFileWrapper())
            {
                sfw.AddExtension = true;
                sfw.DefaultExt = "dxf";
                sfw.DereferenceLinks = true;
                sfw.Filter = string.Format("{0}|*.dxf", TextManager.Current["ExportToDXF_FileFilterDescription"]);
                sfw.OverwritePrompt = true;
                sfw.RestoreDirectory = true;
                sfw.Title = TextManager.Current["ExportToDXF_SaveFileDialogTitle"];
                sfw.ValidateNames = true;

                sfw.ShowPrompt(this, SaveDXF, null);
            }
        }

        /// <summary>
        /// Exports through the canvas driver to the chosen file name and tells the user whether it
        /// worked. It returns true on success and false on failure, and leaves the ref file name
        /// unchanged.
        /// </summary>
        private bool SaveDXF(ref string filename, object param, SaveOptions options)
        {
            bool isSaveSuccessful = CanvasProfileDrawingFormModel.ExportToDXF(filename, this.CanvasDrawingControl.CanvasDriver);

            if (isSaveSuccessful)
            {
                MessageBoxLibrary.ShowInfo(this, TextManager.Current["ExportToDXF_SuccessMessage"],
                    (FormModel.ApplicationDescription).Label);
                return true;
            }
            MessageBoxLibrary.ShowWarning(this, TextManager.Current["ExportToDXF_FailureMessage"],
                (FormModel.ApplicationDescription).Label);
            return false;
        }

        /// <summary>
        /// Writes the drawing to a new temporary file as translated DXF, with feet for both unit
        /// arguments. On success the file is inserted into the drawing using the bounding value
        /// returned by the export, and on failure a warning is shown.
        /// </summary>
        private void menuButtonItemFileExportNative_Activate(object sender, EventArgs e)
        {
            string filename = Path.GetTempFileName();

            GeometryPoint boundingRectangleOfDrawing;

            if (CanvasProfileDrawingFormModel.
                    ExportToTranslatedDXF(
                        filename, 
                        this.CanvasDrawingControl.CanvasDriver, 
                        Unit.Feet, 
                        Unit.Feet, 
                        out boundingRectangleOfDrawing))
            {
                CanvasProfileDrawingFormModel.InsertDXFFileInDrawing(filename, boundingRectangleOfDrawing);
            }
            else
            {
                MessageBoxLibrary.ShowWarning(this, TextManager.Current["ExportToNative_FailureMessage"],
                        (FormModel.ApplicationDescription).Label);                
            }
        }

        /// <summary>
        /// Builds a fit-to-page report whose page image comes from GenerateMetafile, runs it behind
        /// a progress form, and opens it only if RunReport returns true.
        /// FormManager.Current.CloseAll runs in finally even if the report throws, and the using
        /// block disposes the report model.
        /// </summary>
        private void menuButtonItemPrintPreviewFitToPage_Activate(System.Object sender, System.EventArgs e)
        {
            using (IReportModel reportModel = CanvasProfileDrawingFormModel.NewReportModel(GenerateMetafile, /*fitToPage */ true, Text))
            {
                EyeCandyProgressForm progressIndicatorForm = new EyeCandyProgressForm(reportModel);
                try
                {
                    if (reportModel.RunReport())
                    {
                        reportModel.OpenReport();
                    }
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }

        /// <summary>
        /// Same flow as the fit-to-page preview, but with fitToPage false so the drawing keeps its
        /// scale.
        /// </summary>
        private void menuButtonItemPrintPreviewScaled_Activate(System.Object sender, System.EventArgs e)
        {
            using (IReportModel reportModel = CanvasProfileDrawingFormModel.NewReportModel(GenerateMetafile, /*fitToPage */ false, Text))
            {
                EyeCandyProgressForm progressIndicatorForm = new EyeCandyProgressForm(reportModel);
                try
                {
                    if (reportModel.RunReport())
                    {
                        reportModel.OpenReport();
                    }
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }

        /// <summary>
        /// Keeps the zoom-previous button enabled only while the canvas has an earlier view to
        /// return to.
        /// </summary>
        private void CanvasDrawingControl_CanZoomPreviousChanged(ICanvasDrawingControl canvasDrawingControl, bool canZoomPrevious)
        {
            buttonItemZoomPrevious.Enabled = canZoomPrevious;
        }

        private void CanvasDrawingControl_CanZoomNextChanged(ICanvasDrawingControl canvasDrawingControl, bool canZoomNext)
        {
            toolStripButtonZoomNext.Enabled = canZoomNext;
        }

        /// <summary>
        /// The model asks for a redraw through this event; the canvas is refreshed in place.
        /// </summary>
        private void CanvasProfileDrawingFormModel_RefreshCanvasDrawing(object sender, EventArgs e)
        {
            gdiCanvasDrawingControl.Refresh();
        }

        /// <summary>
        /// Unchecks all tool buttons, then checks the one matching the new tool's name, so at most
        /// one button shows as active; tools with no button leave none checked.
        /// </summary>
        private void CanvasProfileDrawingFormModel_ToolChanged(object sender, ICanvasTool canvasTool, bool toolPushedToRestoreStack)
        {
            ResetButtonStatus();
            ToolStripItem toolStripItem = GetToolStripItemForToolNameIfItIsCheckable(canvasTool.Name);

            if (toolStripItem != null)
            {
                SetButtonStatus(toolStripItem, true);
            }
        }

        /// <summary>
        /// Updates the undo and redo tooltips, then their enabled state. When an action is
        /// available the tooltip includes its label, for example "Undo Move"; otherwise a plain
        /// text is used. StripAmpersands removes the first '&amp;' from each text before it is
        /// shown.
        /// </summary>
        private void UndoManager_UndoChanged(object aobject, UndoChangedEventArgs e)
        {
            if (e.CanUndo)
            {
                buttonItemEditUndo.ToolTipText = StripAmpersands(TextManager.Current[
                    "hdcf.GraphicalParentFormEditUndoWithUndoChangeEventArgsLabel",
                    e.LabelForUndo]);
            }
            else
            {
                buttonItemEditUndo.ToolTipText = StripAmpersands(TextManager.Current[
                    "EditUndo"]);
            }

            if (e.CanRedo)
            {
                buttonItemEditRedo.ToolTipText = StripAmpersands(TextManager.Current[
                    "hdcf.GraphicalParentFormEditRedoWithUndoChangeEventArgsLabel",
                    e.LabelForRedo]);
            }
            else
            {
                buttonItemEditRedo.ToolTipText = StripAmpersands(TextManager.Current[
                    "EditRedo"]);
            }

            buttonItemEditUndo.Enabled = e.CanUndo;
            buttonItemEditRedo.Enabled = e.CanRedo;
        }

        /// <summary>
        /// Shows the ground profile options dialog with help enabled and updates the model only
        /// when it returns OK.
        /// </summary>
        private void menuButtonItemToolsGroundProfile_Activate(object sender, System.EventArgs e)
        {
            SyrofenFormModel formModel =
                CanvasProfileDrawingFormModel.NewGroundProfileOptionsFormModel();

            GroundProfileOptionsForm dialog = new GroundProfileOptionsForm(formModel);

            DialogResult result =
                FormLibrary.ShowDialog(dialog, this, /*showHelp*/ true);

            if (result == DialogResult.OK)
            {
                CanvasProfileDrawingFormModel.UpdateOnGroundProfileOptions();
            }
        }

        /// <summary>
        /// Fetches the XY formatter again if it is still null. X and Y are formatted as feet
        /// converted to the formatter's display unit, each followed by its unit label, and written
        /// to the X/Y status label.
        /// </summary>
        private void gdiCanvasDrawingControl_CursorPositionChanged(object sender, CursorPositionChangedEventArgs e)
        {
            if(XYFormatter == null)
            {
                m_formatterXY =
                    CanvasProfileDrawingFormModel.CurrentProject.NumericPresentationManager[
                        StandardNumericFormatters.StatusBarTravel.ToString().ToLowerInvariant()];
            }

            string positionMessage = 
                    TextManager.Current["xyCursorLocation",
                        XYFormatter.StringFromDoubleUnit(e.X, Unit.Feet),
                        XYFormatter.DisplayUnit.Label,
                        XYFormatter.StringFromDoubleUnit(e.Y, Unit.Feet),
                        XYFormatter.DisplayUnit.Label];

            UpdateStatusBar(StatusbarUpdateType.MousePositionDim, positionMessage);
        }

        /// <summary>
        /// Fetches the zoom formatter again if it is still null. The percentage is formatted as
        /// unitless percent, followed by a space and the unit label, for example the formatted
        /// number, then " ", then the label.
        /// </summary>
        private void gdiCanvasDrawingControl_CameraExtentsChanged(object sender, CameraExtentsChangedEventArgs e)
        {
            if(ZoomFormatter == null)
            {
                m_formatterZoom =
                    CanvasProfileDrawingFormModel.CurrentProject.NumericPresentationManager[
                        StandardNumericFormatters.Percentage.ToString().ToLowerInvariant()];
            }

            string zoomMessage =
                    ZoomFormatter.StringFromDoubleUnit(e.ZoomPercent, Unit.UnitlessPercent)
                       + " " + ZoomFormatter.DisplayUnit.Label;

            UpdateStatusBar(StatusbarUpdateType.ZoomLevel, zoomMessage);
        }

        /// <summary>
        /// Picks the tool from the Tag set in the designer: "Select", "DrawingBorder",
        /// "DrawingLine" or "DrawingText". Clicking the separator gives a null Tag, which matches
        /// no case and does nothing.
        /// </summary>
        private void toolStripDrawing_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string toolType = (string) e.ClickedItem.Tag;

            switch (toolType)
            {
                case "Select":
                    CanvasProfileDrawingFormModel.SelectCanvasTool("SelectionTool");
                    break;
                case "DrawingBorder":
                    CanvasProfileDrawingFormModel.SelectCanvasTool("BorderPrimitiveTool");
                    break;
                case "DrawingLine":
                    CanvasProfileDrawingFormModel.SelectCanvasTool("LinePrimitiveTool");
                    break;
                case "DrawingText":
                    CanvasProfileDrawingFormModel.SelectCanvasTool("TextPrimitiveTool");
                    break;
            }
        }


        /// <summary>
        /// Raised by the options dialog's Apply button, so changes reach the canvas before the
        /// dialog closes.
        /// </summary>
        private void Options_ApplyClicked(object sender, EventArgs e)
        {
            CanvasProfileDrawingFormModel.UpdateOnCanvasOptions();
        }

        private void dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults_Click(object sender, EventArgs e)
        {
            CanvasProfileDrawingFormModel.SetAnnotationDefinitionsAsDefaults();
        }

        /// <summary>
        /// Only asks the model to toggle; the check mark changes when the model raises
        /// AnnotationTableToggleOptionUpdated.
        /// </summary>
        private void dropDownMenuItemToolsProfileAnnotationTable_Click(object sender, EventArgs e)
        {
            CanvasProfileDrawingFormModel.UpdateOnAnnotationTableToggleOption();
        }

        /// <summary>
        /// Also called directly from InitializeVisually with the stored option, so the check mark
        /// starts out correct.
        /// </summary>
        private void ProfileCanvasManager_AnnotationTableToggleOptionUpdated(bool toggleState)
        {
            dropDownMenuItemToolsProfileAnnotationTable.Checked = toggleState;
        }

        /// <summary>
        /// Callback for the report model. It renders the canvas into an in-memory metafile of the
        /// requested page size in inches, orientation and fit mode. The pixel width output is
        /// discarded and the metafile is returned as an Image.
        /// </summary>
        private Image GenerateMetafile(SizeF sizeInInches, bool scaleToFit, bool isLandscape)
        {
            int ogluintWidthInPixels = 0;
            Metafile returnMetafile = null;

            gdiCanvasDrawingControl.CreateMetafileInMemory(
                sizeInInches.Width,
                sizeInInches.Height,
                isLandscape,
                scaleToFit,
                out returnMetafile,
                out ogluintWidthInPixels);

            return returnMetafile;
        }
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is null if no tooltip handler was ever created; disposing it also
			// disposes the handler registered with it.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			// Base disposal runs for both disposing and finalizer paths.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		// ReSharper disable FunctionComplexityOverflow
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanvasProfileDrawingForm));
			this.profileAnnotationProxy = new Syrofen.CanvasLibrary.Framework.Windows.Forms.UserControls.ProfileAnnotationUserControlProxy();
			this.gdiCanvasDrawingControl = new Syrofen.CanvasLibrary.Framework.Windows.Forms.UserControls.GDICanvasDrawingControl();
			this.scenarioAnimationToolbarControl = new Syrofen.Framework.Windows.Forms.Components.ScenarioAnimationToolbarControl();

			this.toolStripCanvasProfile = new ToolStripEx();
			this.dropDownMenuItemTools = new System.Windows.Forms.ToolStripDropDownButton();
			this.dropDownMenuItemToolsOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.dropDownMenuItemToolsGroundProfileOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.dropDownMenuItemToolsProfileAnnotationTableOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.dropDownMenuItemToolsProfileAnnotationTable = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSeperator1 = new System.Windows.Forms.ToolStripSeparator();
			this.dropDownMenuItemToolsExportDXF = new System.Windows.Forms.ToolStripMenuItem();
			this.dropDownMenuItemToolsExportNative = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults = new System.Windows.Forms.ToolStripMenuItem();
			this.dropDownMenuItemPrintPreview = new System.Windows.Forms.ToolStripDropDownButton();
			this.fitToPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.scaledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonItemEditUndo = new System.Windows.Forms.ToolStripButton();
			this.buttonItemEditRedo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonZoomExtents = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomWindow = new System.Windows.Forms.ToolStripButton();
			this.buttonItemZoomPrevious = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomNext = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonPan = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.sandDockManager = new TD.SandDock.SandDockManager();
			this.toolStripDrawing = new ToolStripEx();
			this.toolStripButtonDrawingSelect = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonDrawingBorder = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDrawingLine = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDrawingText = new System.Windows.Forms.ToolStripButton();
            this.splitContainerCanvasProfile = new System.Windows.Forms.SplitContainer();
            this.labelProfileAnnotation = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelGeneral = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelXY = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelZoom = new System.Windows.Forms.ToolStripStatusLabel();
            
			this.panelTopLevelClientArea.SuspendLayout();

			this.toolStripCanvasProfile.SuspendLayout();
			this.toolStripDrawing.SuspendLayout();
            this.splitContainerCanvasProfile.Panel1.SuspendLayout();
            this.splitContainerCanvasProfile.Panel2.SuspendLayout();
            this.splitContainerCanvasProfile.SuspendLayout();
            this.statusStrip.SuspendLayout();
            
            this.SuspendLayout();
			// 
			// panelTopLevelClientArea
			// 
            this.panelTopLevelClientArea.Controls.Add(this.splitContainerCanvasProfile);
            this.panelTopLevelClientArea.Controls.Add(this.statusStrip);
            this.panelTopLevelClientArea.Controls.Add(this.scenarioAnimationToolbarControl);
            this.panelTopLevelClientArea.Controls.Add(this.toolStripCanvasProfile);
			resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
			// 
			// profileAnnotationProxy
			// 
			resources.ApplyResources(this.profileAnnotationProxy, "profileAnnotationProxy");
			this.profileAnnotationProxy.Name = "profileAnnotationProxy";
			this.profileAnnotationProxy.WrappedControl = null;
			// 
			// gdiCanvasDrawingControl
			// 
			this.gdiCanvasDrawingControl.AllowMouseWheelNavigation = true;
			resources.ApplyResources(this.gdiCanvasDrawingControl, "gdiCanvasDrawingControl");
			this.gdiCanvasDrawingControl.BackColor = System.Drawing.SystemColors.Window;
			this.gdiCanvasDrawingControl.FitOnResize = false;
			this.gdiCanvasDrawingControl.SyrofenContainerControlModel = null;
			this.gdiCanvasDrawingControl.Name = "gdiCanvasDrawingControl";
			this.gdiCanvasDrawingControl.CursorPositionChanged += new System.EventHandler<CursorPositionChangedEventArgs>(this.gdiCanvasDrawingControl_CursorPositionChanged);
			this.gdiCanvasDrawingControl.CameraExtentsChanged += new System.EventHandler<CameraExtentsChangedEventArgs>(this.gdiCanvasDrawingControl_CameraExtentsChanged);
			// 
			// scenarioAnimationToolbarControl
			// 
			this.scenarioAnimationToolbarControl.SyrofenContainerControlModel = null;
			resources.ApplyResources(this.scenarioAnimationToolbarControl, "scenarioAnimationToolbarControl");
			this.scenarioAnimationToolbarControl.Name = "scenarioAnimationToolbarControl";
			// 
			// toolStripCanvasProfile
			// 
			this.toolStripCanvasProfile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dropDownMenuItemTools,
            this.dropDownMenuItemPrintPreview,
            this.toolStripSeparator1,
            this.buttonItemEditUndo,
            this.buttonItemEditRedo, 
            this.toolStripSeparator2,
            this.toolStripButtonZoomExtents,
            this.toolStripButtonZoomIn,
            this.toolStripButtonZoomOut,
            this.toolStripButtonZoomWindow,
            this.buttonItemZoomPrevious,
			this.toolStripButtonZoomNext,
            this.toolStripSeparator3,
            this.toolStripButtonPan,
            this.toolStripSeparator4, 
            this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripCanvasProfile, "toolStripCanvasProfile");
			this.toolStripCanvasProfile.Name = "toolStripCanvasProfile";
	        this.toolStripCanvasProfile.RenderMode = ToolStripRenderMode.System;
			// 
			// dropDownMenuItemTools
			// 
			this.dropDownMenuItemTools.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.dropDownMenuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dropDownMenuItemToolsOptions,
            this.dropDownMenuItemToolsGroundProfileOptions,
            this.dropDownMenuItemToolsProfileAnnotationTableOptions,
            this.dropDownMenuItemToolsProfileAnnotationTable,
            this.toolStripMenuItemSeperator1,
            this.dropDownMenuItemToolsExportDXF,
            this.dropDownMenuItemToolsExportNative,
            this.toolStripSeparator6,
            this.dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults});
			resources.ApplyResources(this.dropDownMenuItemTools, "dropDownMenuItemTools");
			this.dropDownMenuItemTools.Name = "dropDownMenuItemTools";
			// 
			// dropDownMenuItemToolsOptions
			// 
			this.dropDownMenuItemToolsOptions.Name = "dropDownMenuItemToolsOptions";
			resources.ApplyResources(this.dropDownMenuItemToolsOptions, "dropDownMenuItemToolsOptions");
			this.dropDownMenuItemToolsOptions.Click += new System.EventHandler(this.menuButtonItemToolsOptions_Activate);
			// 
			// dropDownMenuItemToolsGroundProfileOptions
			// 
			this.dropDownMenuItemToolsGroundProfileOptions.Name = "dropDownMenuItemToolsGroundProfileOptions";
			resources.ApplyResources(this.dropDownMenuItemToolsGroundProfileOptions, "dropDownMenuItemToolsGroundProfileOptions");
			this.dropDownMenuItemToolsGroundProfileOptions.Click += new System.EventHandler(this.menuButtonItemToolsGroundProfile_Activate);
            // 
            // dropDownMenuItemToolsProfileAnnotationTableOptions
            // 
            this.dropDownMenuItemToolsProfileAnnotationTableOptions.Name = "dropDownMenuItemToolsProfileAnnotationTableOptions";
            resources.ApplyResources(this.dropDownMenuItemToolsProfileAnnotationTableOptions, "dropDownMenuItemToolsProfileAnnotationTableOptions");
            this.dropDownMenuItemToolsProfileAnnotationTableOptions.Click += new System.EventHandler(this.menuButtonItemToolsProfileAnnotationTableOptions_Activate);
            // 
            // dropDownMenuItemToolsProfileAnnotationTable
            // 
            this.dropDownMenuItemToolsProfileAnnotationTable.Name = "dropDownMenuItemToolsProfileAnnotationTable";
            resources.ApplyResources(this.dropDownMenuItemToolsProfileAnnotationTable, "dropDownMenuItemToolsProfileAnnotationTable");
            this.dropDownMenuItemToolsProfileAnnotationTable.Click += new System.EventHandler(this.dropDownMenuItemToolsProfileAnnotationTable_Click);
			// 
			// toolStripMenuItemSeperator1
			// 
			this.toolStripMenuItemSeperator1.Name = "toolStripMenuItemSeperator1";
			resources.ApplyResources(this.toolStripMenuItemSeperator1, "toolStripMenuItemSeperator1");
			// 
			// dropDownMenuItemToolsExportDXF
			// 
			this.dropDownMenuItemToolsExportDXF.Name = "dropDownMenuItemToolsExportDXF";
			resources.ApplyResources(this.dropDownMenuItemToolsExportDXF, "dropDownMenuItemToolsExportDXF");
			this.dropDownMenuItemToolsExportDXF.Click += new System.EventHandler(this.menuButtonItemFileExportDXF_Activate);
			// 
			// dropDownMenuItemToolsExportNative
			// 
			this.dropDownMenuItemToolsExportNative.Name = "dropDownMenuItemToolsExportNative";
			resources.ApplyResources(this.dropDownMenuItemToolsExportNative, "dropDownMenuItemToolsExportNative");
            this.dropDownMenuItemToolsExportNative.Click += new System.EventHandler(this.menuButtonItemFileExportNative_Activate);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults
            // 
            this.dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults.Name = "dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults";
            resources.ApplyResources(this.dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults, "dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults");
            this.dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults.Click += new System.EventHandler(this.dropDownMenuItemToolsSetAnnotationDefinitionsAsDefaults_Click);
			// 
			// dropDownMenuItemPrintPreview
			// 
			this.dropDownMenuItemPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.dropDownMenuItemPrintPreview.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fitToPageToolStripMenuItem,
            this.scaledToolStripMenuItem});
			resources.ApplyResources(this.dropDownMenuItemPrintPreview, "dropDownMenuItemPrintPreview");
			this.dropDownMenuItemPrintPreview.Name = "dropDownMenuItemPrintPreview";
			// 
			// fitToPageToolStripMenuItem
			// 
			this.fitToPageToolStripMenuItem.Name = "fitToPageToolStripMenuItem";
			resources.ApplyResources(this.fitToPageToolStripMenuItem, "fitToPageToolStripMenuItem");
            this.fitToPageToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemPrintPreviewFitToPage_Activate);
			// 
			// scaledToolStripMenuItem
			// 
			this.scaledToolStripMenuItem.Name = "scaledToolStripMenuItem";
			resources.ApplyResources(this.scaledToolStripMenuItem, "scaledToolStripMenuItem");
            this.scaledToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemPrintPreviewScaled_Activate);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// buttonItemEditUndo
			// 
			this.buttonItemEditUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.buttonItemEditUndo, "buttonItemEditUndo");
			this.buttonItemEditUndo.Name = "buttonItemEditUndo";
			this.buttonItemEditUndo.Tag = "EditUndo";
            this.buttonItemEditUndo.Click += new System.EventHandler(this.menuButtonItemEditUndo_Activate);
			// 
			// buttonItemEditRedo
			// 
			this.buttonItemEditRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.buttonItemEditRedo, "buttonItemEditRedo");
			this.buttonItemEditRedo.Name = "buttonItemEditRedo";
			this.buttonItemEditRedo.Tag = "EditRedo";
            this.buttonItemEditRedo.Click += new System.EventHandler(this.menuButtonItemEditRedo_Activate);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// toolStripButtonZoomExtents
			// 
			this.toolStripButtonZoomExtents.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonZoomExtents, "toolStripButtonZoomExtents");
			this.toolStripButtonZoomExtents.Name = "toolStripButtonZoomExtents";
			this.toolStripButtonZoomExtents.Tag = "ZoomExtents";
            this.toolStripButtonZoomExtents.Click += new System.EventHandler(this.menuButtonItemZoomExtents_Activate);
			// 
			// toolStripButtonZoomIn
			// 
			this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonZoomIn, "toolStripButtonZoomIn");
			this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
			this.toolStripButtonZoomIn.Tag = "ZoomIn";
            this.toolStripButtonZoomIn.Click += new System.EventHandler(this.menuButtonItemZoomIn_Activate);
			// 
			// toolStripButtonZoomOut
			// 
			this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonZoomOut, "toolStripButtonZoomOut");
			this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
			this.toolStripButtonZoomOut.Tag = "ZoomOut";
            this.toolStripButtonZoomOut.Click += new System.EventHandler(this.menuButtonItemZoomOut_Activate);
			// 
			// toolStripButtonZoomWindow
			// 
			this.toolStripButtonZoomWindow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonZoomWindow, "toolStripButtonZoomWindow");
			this.toolStripButtonZoomWindow.Name = "toolStripButtonZoomWindow";
			this.toolStripButtonZoomWindow.Tag = "ZoomWindow";
            this.toolStripButtonZoomWindow.Click += new System.EventHandler(this.menuButtonItemZoomWindow_Activate);
			// 
			// buttonItemZoomPrevious
			// 
			this.buttonItemZoomPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.buttonItemZoomPrevious, "buttonItemZoomPrevious");
			this.buttonItemZoomPrevious.Name = "buttonItemZoomPrevious";
			this.buttonItemZoomPrevious.Tag = "ZoomPrevious";
            this.buttonItemZoomPrevious.Click += new System.EventHandler(this.menuButtonItemZoomPrevious_Activate);
            // 
            // toolStripButtonZoomNext
            // 
            this.toolStripButtonZoomNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoomNext, "toolStripButtonZoomNext");
            this.toolStripButtonZoomNext.Name = "toolStripButtonZoomNext";
            this.toolStripButtonZoomNext.Tag = "ZoomNext";
            this.toolStripButtonZoomNext.Click += new System.EventHandler(this.toolStripButtonZoomNext_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// toolStripButtonPan
			// 
			this.toolStripButtonPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonPan, "toolStripButtonPan");
			this.toolStripButtonPan.Name = "toolStripButtonPan";
			this.toolStripButtonPan.Tag = "Pan";
            this.toolStripButtonPan.Click += new System.EventHandler(this.menuButtonItemZoomPan_Activate);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.menuButtonItemHelpContents_Activate);
			// 
			// sandDockManager
			// 
			this.sandDockManager.AutoSaveLayout = true;
			this.sandDockManager.DockSystemContainer = this.gdiCanvasDrawingControl;
			this.sandDockManager.OwnerForm = this;
			this.sandDockManager.Renderer = new TD.SandDock.Rendering.Office2003Renderer();
			// 
			// toolStripDrawing
			// 
			resources.ApplyResources(this.toolStripDrawing, "toolStripDrawing");
			this.toolStripDrawing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonDrawingSelect,
			this.toolStripSeparator5,
			this.toolStripButtonDrawingBorder,
			this.toolStripButtonDrawingLine,
			this.toolStripButtonDrawingText});
			this.toolStripDrawing.Name = "toolStripDrawing";
			this.toolStripDrawing.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDrawing_ItemClicked);
			// 
			// toolStripButtonDrawingSelect
			// 
			this.toolStripButtonDrawingSelect.Checked = true;
			this.toolStripButtonDrawingSelect.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripButtonDrawingSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDrawingSelect, "toolStripButtonDrawingSelect");
			this.toolStripButtonDrawingSelect.Name = "toolStripButtonDrawingSelect";
			this.toolStripButtonDrawingSelect.Tag = "Select";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// toolStripButtonDrawingBorder
			// 
			this.toolStripButtonDrawingBorder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDrawingBorder, "toolStripButtonDrawingBorder");
			this.toolStripButtonDrawingBorder.Name = "toolStripButtonDrawingBorder";
			this.toolStripButtonDrawingBorder.Tag = "DrawingBorder";
			// 
			// toolStripButtonDrawingLine
			// 
			this.toolStripButtonDrawingLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDrawingLine, "toolStripButtonDrawingLine");
			this.toolStripButtonDrawingLine.Name = "toolStripButtonDrawingLine";
			this.toolStripButtonDrawingLine.Tag = "DrawingLine";
			// 
			// toolStripButtonDrawingText
			// 
			this.toolStripButtonDrawingText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDrawingText, "toolStripButtonDrawingText");
			this.toolStripButtonDrawingText.Name = "toolStripButtonDrawingText";
			this.toolStripButtonDrawingText.Tag = "DrawingText";
            // 
            // splitContainerCanvasProfile
            // 
            resources.ApplyResources(this.splitContainerCanvasProfile, "splitContainerCanvasProfile");
            this.splitContainerCanvasProfile.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerCanvasProfile.Name = "splitContainerCanvasProfile";
            // 
            // splitContainerCanvasProfile.Panel1
            // 
            this.splitContainerCanvasProfile.Panel1.Controls.Add(this.profileAnnotationProxy);
            this.splitContainerCanvasProfile.Panel1.Controls.Add(this.labelProfileAnnotation);
            this.splitContainerCanvasProfile.Panel1.Controls.Add(this.toolStripDrawing);
            // 
            // splitContainerCanvasProfile.Panel2
            // 
            this.splitContainerCanvasProfile.Panel2.Controls.Add(this.gdiCanvasDrawingControl);
            // 
            // labelProfileAnnotation
            // 
            resources.ApplyResources(this.labelProfileAnnotation, "labelProfileAnnotation");
            this.labelProfileAnnotation.Name = "labelProfileAnnotation";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelGeneral,
            this.toolStripStatusLabelXY,
            this.toolStripStatusLabelZoom});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripStatusLabelGeneral
            // 
            resources.ApplyResources(this.toolStripStatusLabelGeneral, "toolStripStatusLabelGeneral");
            this.toolStripStatusLabelGeneral.BorderSides =
                ((ToolStripStatusLabelBorderSides) (
                    ((ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Top)
                     | ToolStripStatusLabelBorderSides.Right)
                    | ToolStripStatusLabelBorderSides.Bottom));
            this.toolStripStatusLabelGeneral.Margin = new System.Windows.Forms.Padding(0, 3, 2, 2);
            this.toolStripStatusLabelGeneral.Name = "toolStripStatusLabelGeneral";
            this.toolStripStatusLabelGeneral.Spring = true;
            // 
            // toolStripStatusLabelXY
            // 
            this.toolStripStatusLabelXY.BorderSides =
                ((ToolStripStatusLabelBorderSides) (
                    ((ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Top)
                     | ToolStripStatusLabelBorderSides.Right)
                    | ToolStripStatusLabelBorderSides.Bottom));
            this.toolStripStatusLabelXY.Margin = new System.Windows.Forms.Padding(0, 3, 2, 2);
            this.toolStripStatusLabelXY.Name = "toolStripStatusLabelXY";
            this.toolStripStatusLabelXY.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            resources.ApplyResources(this.toolStripStatusLabelXY, "toolStripStatusLabelXY");
            // 
            // toolStripStatusLabelZoom
            // 
            this.toolStripStatusLabelZoom.BorderSides =
                ((ToolStripStatusLabelBorderSides) (
                    ((ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Top)
                     | ToolStripStatusLabelBorderSides.Right)
                    | ToolStripStatusLabelBorderSides.Bottom));
            this.toolStripStatusLabelZoom.Name = "toolStripStatusLabelZoom";
            this.toolStripStatusLabelZoom.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            resources.ApplyResources(this.toolStripStatusLabelZoom, "toolStripStatusLabelZoom");
			// 
			// CanvasProfileDrawingForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CanvasProfileDrawingForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.panelTopLevelClientArea.ResumeLayout(false);
			this.panelTopLevelClientArea.PerformLayout();
			this.toolStripCanvasProfile.ResumeLayout(false);
			this.toolStripCanvasProfile.PerformLayout();
			this.toolStripDrawing.ResumeLayout(false);
			this.toolStripDrawing.PerformLayout();
            this.splitContainerCanvasProfile.Panel1.ResumeLayout(false);
            this.splitContainerCanvasProfile.Panel2.ResumeLayout(false);
            this.splitContainerCanvasProfile.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);

		}
        //ReSharper restore FunctionComplexityOverflow

		#endregion
	}
}
