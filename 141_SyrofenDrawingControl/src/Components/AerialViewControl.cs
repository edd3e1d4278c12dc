using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Library;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Components
{
    /// <summary>
    /// Dockable pane that hosts a GLDrawingControl under a toolbar. Its model is whatever
    /// UserControlModel holds, read as an AerialViewUserControlModel.
    /// </summary>
    public class AerialViewControl : SyrofenDockingUserControl
    {
        protected Syrofen.Drawing.Windows.Forms.Components.GLDrawingControl drawingControlAerialView;
        private ToolStrip toolStripAerialView;
        private ToolStripButton toolStripButtonZoomExtents;
        private ToolStripButton toolStripButtonZoomIn;
        private ToolStripButton toolStripButtonZoomOut;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonHelp;
        protected Panel panelTopLevelClientArea;
        private Container components = null;

        #region Constructor

        /// <summary>
        /// Constructor that takes in a form handle so that the form can be disabled when a modal control is present
        /// </summary>
        public AerialViewControl(Form parentForm)
        {
            // ParentForm must be set before InitializeComponent, which passes it to the
            // GLDrawingControl constructor.
            ParentForm = parentForm;
            InitializeComponent();
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public AerialViewControl()
        {
            // ParentForm stays null here, so the drawing control is built with a null form.
            InitializeComponent();
        }

        #endregion //Constructor

        /// <summary>
        /// Does nothing when there is no current project or it is not open; the drawing control
        /// then keeps whatever project it had.
        /// </summary>
        public void UpdateProject()
        {
            if (AerialViewUserControlModel.CurrentGraphicalProject == null)
                return;

            if (AerialViewUserControlModel.CurrentGraphicalProject != null && !AerialViewUserControlModel.CurrentGraphicalProject.IsOpen)
                return;
            
            // Suspending first makes the project swap and zoom one redraw, and the finally block
            // resumes drawing even if ZoomExtents throws.
            drawingControlAerialView.SuspendDrawing();
            try
            {
                drawingControlAerialView.GraphicalProject = AerialViewUserControlModel.CurrentGraphicalProject;
                // A hidden pane gets the new project but keeps its old view window until it next
                // zooms.
                if (drawingControlAerialView.Visible)
                    drawingControlAerialView.ZoomExtents(); //forcing a redraw, and centers on the project
            }
            finally
            {
                drawingControlAerialView.ResumeDrawing(true);
            }
        }

        #region overloaded SyrofenUserControl/DockingUserControl methods

        /// <summary>
        /// Loads the control, and sets the form's handle so that it can be disabled when certain applciation-modal
        /// controls are opened.
        /// </summary>
        /// <param name="amodelUserControl"></param>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
            // The model is read with "as", so a model of another type gives null and the pane
            // stays unwired.
            if (AerialViewUserControlModel == null)
                return;

            AerialViewUserControlModel.SetControl(this);

            drawingControlAerialView.SuspendDrawing();
            try
            {
                drawingControlAerialView.LoadUserControl(AerialViewUserControlModel.AerialViewControlModel);
                drawingControlAerialView.DrawCurrentViewWindowDecoration = true;
                drawingControlAerialView.GraphicalProject = AerialViewUserControlModel.CurrentGraphicalProject;
                drawingControlAerialView.DrawingToolManager = AerialViewUserControlModel.DrawingToolManager;
                // ZoomExtents runs last so it measures the project assigned just above.
                drawingControlAerialView.ZoomExtents();
            }
            finally
            {
                drawingControlAerialView.ResumeDrawing();
            }

            InitializeHelpEx(this, AerialViewUserControlModel.HelpID);
            RefreshControls(false);
        }

        protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
        {
            // Scenario locks skip the base handling; the pane only refreshes its controls for
            // them.
            if (false == (e.ApplicationLockType == ApplicationLockType.ScenarioAnimation))
                base.HandleApplicationLock(sender, e);
            else RefreshControls(true);
        }

        protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
        {
            if (false == (e.ApplicationLockType == ApplicationLockType.ScenarioAnimation))
                base.HandleApplicationUnlock(sender, e);
            else RefreshControls(true);
        }

        public override void UnloadUserControl()
        {
            // The model's Ok runs before base.UnloadUserControl.
            if (AerialViewUserControlModel != null)
            {
                //saves the view window of the picture
                AerialViewUserControlModel.Ok();
            }
            base.UnloadUserControl();
        }

        /// <summary>
        /// The pane does not follow active-selection changes.
        /// </summary>
        public override bool SupportsActiveSelectionChanged
        {
            get { return false; }
        }

        #endregion //overloaded methods

        #region private methods            

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region form initialization, visual and text
        /// <summary>
        /// Initializes the visual elements of the form
        /// </summary>
        protected override void InitializeVisually()
        {
            base.InitializeVisually();

            // set the anchors / docks for the various visual controls
            toolStripAerialView.Dock = DockStyle.Top;
            drawingControlAerialView.Dock = DockStyle.Fill;

            // Docking is laid out from the back of the z-order, so bringing the Fill control to
            // the front makes it take only the space the top toolbar leaves.
            drawingControlAerialView.BringToFront();

            // The order of these Add calls fixes the image indices 0 to 3 used below.
            ImageList imageList = new ImageList();

            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["zoomextents"]);
            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["zoomin"]);
            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["zoomout"]);
            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);

            toolStripAerialView.ImageList = imageList;
            toolStripButtonZoomExtents.ImageIndex = 0;
            toolStripButtonZoomIn.ImageIndex = 1;
            toolStripButtonZoomOut.ImageIndex = 2;
            toolStripButtonHelp.ImageIndex = 3;
        }

        /// <summary>
        /// Reads the text values in for labels from a data source, typically a text file
        /// </summary>
        protected override void InitializeText()
        {
            base.InitializeText();

            this.Text = Syrofen.Support.Support.TextManager.Current["aerialViewFormTitle"];

            SetToolbarText(toolStripAerialView);
        }

        protected void SetToolbarText(ToolStrip atoolbar)
        {
            // Separators and other non-button items are skipped. A button without a Tag is traced
            // and keeps its designer text.
            for (int i = 0; i < atoolbar.Items.Count; i++)
            {
                if (atoolbar.Items[i] != null)
                {
                    ToolStripButton toolStripButton = atoolbar.Items[i] as ToolStripButton;

                    if (toolStripButton != null)
                    {
                        if (toolStripButton.Tag == null)
                        {
                            TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "SetToolbarText", atoolbar.Items[i].Text);
                            continue;
                        }

                        // The lower-cased tag is looked up first. A result starting with "#"
                        // counts as not set up, and the tag is looked up again as written, so
                        // "ViewZoomIn" tries "viewzoomin" and then "ViewZoomIn".
                        string sToolTipText = Syrofen.Support.Support.TextManager.Current[toolStripButton.Tag.ToString().ToLowerInvariant()];

                        // if it is not setup in the data store, we format the toolstrip's text
                        if (sToolTipText.StartsWith("#"))
                            toolStripButton.ToolTipText = StripAmpersands(Syrofen.Support.Support.TextManager.Current[toolStripButton.Tag.ToString()]);
                        else
                            toolStripButton.ToolTipText = StripAmpersands(sToolTipText);
                    }
                }
            }
        }

        /// <summary>
        /// Handles key commands (Escape deactivates the current operation
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is consumed here, so it does not reach the parent form after the operation is
            // deactivated.
            if (keyData == Keys.Escape)
            {
                //deactivate current operation
                drawingControlAerialView.Deactivate();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Initializes the control
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AerialViewControl));
            this.drawingControlAerialView = new Syrofen.Drawing.Windows.Forms.Components.GLDrawingControl(this.ParentForm);
            this.panelTopLevelClientArea = new System.Windows.Forms.Panel();
            this.toolStripAerialView = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonZoomExtents = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.panelTopLevelClientArea.SuspendLayout();
            this.toolStripAerialView.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.toolStripAerialView);
            this.panelTopLevelClientArea.Controls.Add(this.drawingControlAerialView);
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            this.panelTopLevelClientArea.Name = "panelTopLevelClientArea";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            // 
            // toolStrip1
            // 
            this.toolStripAerialView.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAerialView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonZoomExtents,
            this.toolStripButtonZoomIn,
            this.toolStripButtonZoomOut,
            this.toolStripSeparator1,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripAerialView, "toolStrip1");
            this.toolStripAerialView.Name = "toolStrip1";
            // 
            // toolStripButtonZoomExtents
            // 
            this.toolStripButtonZoomExtents.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoomExtents, "toolStripButtonZoomExtents");
            this.toolStripButtonZoomExtents.Name = "toolStripButtonZoomExtents";
            this.toolStripButtonZoomExtents.Tag = "ViewZoomExtents";
            this.toolStripButtonZoomExtents.Click += new System.EventHandler(this.menuButtonItemViewZoomExtents_Click);
            // 
            // toolStripButtonZoomIn
            // 
            this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoomIn, "toolStripButtonZoomIn");
            this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
            this.toolStripButtonZoomIn.Tag = "ViewZoomIn";
            this.toolStripButtonZoomIn.Click += new System.EventHandler(this.menuButtonItemViewZoomIn_Click);
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoomOut, "toolStripButtonZoomOut");
            this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
            this.toolStripButtonZoomOut.Tag = "ViewZoomOut";
            this.toolStripButtonZoomOut.Click += new System.EventHandler(this.menuButtonItemViewZoomOut_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "HelpAerialViewHelp";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.menuButtonItemHelpAerialViewHelp_Click);
            // 
            // AerialViewControl
            // 
            this.Controls.Add(this.panelTopLevelClientArea);
            this.Name = "AerialViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelTopLevelClientArea.PerformLayout();
            this.toolStripAerialView.ResumeLayout(false);
            this.toolStripAerialView.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion //form initialization, visual and text

        private Form ParentForm { get; set; }
        /// <summary>
        /// Null when there is no model or it is of another type; callers check before use.
        /// </summary>
        private AerialViewUserControlModel AerialViewUserControlModel
        {
        
            get { return UserControlModel as AerialViewUserControlModel; }
        }

        private AerialViewControlModel AerialViewControlModel
        {
            get
            {
                if (AerialViewUserControlModel == null)
                    return null;

                return AerialViewUserControlModel.AerialViewControlModel; 
            }
        }

        /// <summary>
        /// Strips ampersand characters from the given string.  Helper method 
        /// used by SetToolbarText.
        /// </summary>
        /// <param name="astringText">Initial string to strip characters from</param>
        /// <returns>String with no ampersand characters</returns>
        private string StripAmpersands(string astringText)
        {
            string sString = string.Empty;

            Int32 iindexText = astringText.IndexOf("&");

            if (iindexText > 0)
            {
                sString = astringText.Substring(0, iindexText);
                sString += astringText.Substring(iindexText + 1, astringText.Length - (iindexText + 1));
            }
            else if (iindexText == 0)
                sString = astringText.Substring(1, astringText.Length - 1);

            // An empty result, as from "&", returns the input unchanged.
            if (sString != string.Empty)
                return sString;

            return astringText;

        }

        #endregion //private methods

        #region handlers

        #region generic toolbar handlers

        /// <summary>
        /// View Zoom Toolbar Event Handlers
        /// </summary>
        private void menuButtonItemViewZoomExtents_Click(object sender, EventArgs e)
        {
            drawingControlAerialView.ZoomExtents();
        }
        private void menuButtonItemViewZoomIn_Click(object sender, EventArgs e)
        {
            drawingControlAerialView.ZoomInAndCenterOnCurrentViewWindowDecoration();
        }
        private void menuButtonItemViewZoomOut_Click(object sender, EventArgs e)
        {
            drawingControlAerialView.ZoomOutAndCenterOnCurrentViewWindowDecoration();
        }
        private void menuButtonItemHelpAerialViewHelp_Click(object sender, EventArgs e)
        {
            // HelpID must be empty or an integer string in invariant culture; any other value
            // makes Int32.Parse throw.
            if (AerialViewUserControlModel.HelpID != "")
            {
                HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.Topic, Int32.Parse(AerialViewUserControlModel.HelpID, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        #endregion //generic toolbar handlers

        #endregion //handlers
    }
}
