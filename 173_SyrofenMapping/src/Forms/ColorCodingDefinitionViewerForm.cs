/*
 * A tool window that shows one color coding definition's legend in a grid, with a description
 * label above it and a toolbar holding a single refresh button. The label text, window title and
 * grid content all come from the strongly typed form model. Window position and size are read from
 * the definition when the form loads, and written back to it on every move and again on close,
 * when column widths are saved as well. The refresh button does not reload anything itself: it
 * raises ColorCodingDefinitionRefresh with the definition. FullRefresh is the public way to
 * re-read the model's description, title and table model.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
    /// <summary>
    /// Summary description for ColorCodingDefinitionViewerForm.
    /// </summary>
    public class ColorCodingDefinitionViewerForm : SyrofenForm
    {

        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.ToolBar toolBarLegend;
        private System.Windows.Forms.ToolBarButton toolBarButtonRefresh;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlColorCodingViewer;
        private bool m_boolIsOpening;

        #region ConstructionFinalization

        /// <summary>
        /// Constructor
        /// </summary>
        public ColorCodingDefinitionViewerForm(SyrofenFormModel formModel) : base(formModel)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overridden from Disposable to clean up any resources being used.
        /// </summary>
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

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ColorCodingDefinitionViewerForm));
            this.flexGridControlColorCodingViewer = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.labelDescription = new System.Windows.Forms.Label();
            this.toolBarLegend = new System.Windows.Forms.ToolBar();
            this.toolBarButtonRefresh = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // flexGridControlColorCodingViewer
            // 
            this.flexGridControlColorCodingViewer.AccessibleDescription = resources.GetString("flexGridControlColorCodingViewer.AccessibleDescription");
            this.flexGridControlColorCodingViewer.AccessibleName = resources.GetString("flexGridControlColorCodingViewer.AccessibleName");
            this.flexGridControlColorCodingViewer.AllowGlobalEdit = true;
            this.flexGridControlColorCodingViewer.AllowQueryBasedFiltering = false;
            this.flexGridControlColorCodingViewer.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("flexGridControlColorCodingViewer.Anchor")));
            this.flexGridControlColorCodingViewer.ApplicationModel = null;
            this.flexGridControlColorCodingViewer.AutoScroll = ((bool)(resources.GetObject("flexGridControlColorCodingViewer.AutoScroll")));
            this.flexGridControlColorCodingViewer.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("flexGridControlColorCodingViewer.AutoScrollMargin")));
            this.flexGridControlColorCodingViewer.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("flexGridControlColorCodingViewer.AutoScrollMinSize")));
            this.flexGridControlColorCodingViewer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("flexGridControlColorCodingViewer.BackgroundImage")));
            this.flexGridControlColorCodingViewer.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("flexGridControlColorCodingViewer.Dock")));
            this.flexGridControlColorCodingViewer.Enabled = ((bool)(resources.GetObject("flexGridControlColorCodingViewer.Enabled")));
            this.flexGridControlColorCodingViewer.Font = ((System.Drawing.Font)(resources.GetObject("flexGridControlColorCodingViewer.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.flexGridControlColorCodingViewer, resources.GetString("flexGridControlColorCodingViewer.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.flexGridControlColorCodingViewer, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("flexGridControlColorCodingViewer.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.flexGridControlColorCodingViewer, resources.GetString("flexGridControlColorCodingViewer.HelpString"));
            this.flexGridControlColorCodingViewer.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("flexGridControlColorCodingViewer.ImeMode")));
            this.flexGridControlColorCodingViewer.Location = ((System.Drawing.Point)(resources.GetObject("flexGridControlColorCodingViewer.Location")));
            this.flexGridControlColorCodingViewer.Name = "flexGridControlColorCodingViewer";
            this.flexGridControlColorCodingViewer.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("flexGridControlColorCodingViewer.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlColorCodingViewer, ((bool)(resources.GetObject("flexGridControlColorCodingViewer.ShowHelp"))));
            this.flexGridControlColorCodingViewer.Size = ((System.Drawing.Size)(resources.GetObject("flexGridControlColorCodingViewer.Size")));
            this.flexGridControlColorCodingViewer.TabIndex = ((int)(resources.GetObject("flexGridControlColorCodingViewer.TabIndex")));
            this.flexGridControlColorCodingViewer.TableModel = null;
            this.flexGridControlColorCodingViewer.Visible = ((bool)(resources.GetObject("flexGridControlColorCodingViewer.Visible")));
            // 
            // labelDescription
            // 
            this.labelDescription.AccessibleDescription = resources.GetString("labelDescription.AccessibleDescription");
            this.labelDescription.AccessibleName = resources.GetString("labelDescription.AccessibleName");
            this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDescription.Anchor")));
            this.labelDescription.AutoSize = ((bool)(resources.GetObject("labelDescription.AutoSize")));
            this.labelDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDescription.Dock")));
            this.labelDescription.Enabled = ((bool)(resources.GetObject("labelDescription.Enabled")));
            this.labelDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelDescription.Font = ((System.Drawing.Font)(resources.GetObject("labelDescription.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.labelDescription, resources.GetString("labelDescription.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.labelDescription, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDescription.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.labelDescription, resources.GetString("labelDescription.HelpString"));
            this.labelDescription.Image = ((System.Drawing.Image)(resources.GetObject("labelDescription.Image")));
            this.labelDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDescription.ImageAlign")));
            this.labelDescription.ImageIndex = ((int)(resources.GetObject("labelDescription.ImageIndex")));
            this.labelDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDescription.ImeMode")));
            this.labelDescription.Location = ((System.Drawing.Point)(resources.GetObject("labelDescription.Location")));
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDescription.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.labelDescription, ((bool)(resources.GetObject("labelDescription.ShowHelp"))));
            this.labelDescription.Size = ((System.Drawing.Size)(resources.GetObject("labelDescription.Size")));
            this.labelDescription.TabIndex = ((int)(resources.GetObject("labelDescription.TabIndex")));
            this.labelDescription.Text = resources.GetString("labelDescription.Text");
            this.labelDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDescription.TextAlign")));
            this.labelDescription.Visible = ((bool)(resources.GetObject("labelDescription.Visible")));
            // 
            // toolBarLegend
            // 
            this.toolBarLegend.AccessibleDescription = resources.GetString("toolBarLegend.AccessibleDescription");
            this.toolBarLegend.AccessibleName = resources.GetString("toolBarLegend.AccessibleName");
            this.toolBarLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarLegend.Anchor")));
            this.toolBarLegend.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarLegend.Appearance")));
            this.toolBarLegend.AutoSize = ((bool)(resources.GetObject("toolBarLegend.AutoSize")));
            this.toolBarLegend.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarLegend.BackgroundImage")));
            this.toolBarLegend.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                              this.toolBarButtonRefresh});
            this.toolBarLegend.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarLegend.ButtonSize")));
            this.toolBarLegend.Divider = false;
            this.toolBarLegend.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarLegend.Dock")));
            this.toolBarLegend.DropDownArrows = ((bool)(resources.GetObject("toolBarLegend.DropDownArrows")));
            this.toolBarLegend.Enabled = ((bool)(resources.GetObject("toolBarLegend.Enabled")));
            this.toolBarLegend.Font = ((System.Drawing.Font)(resources.GetObject("toolBarLegend.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.toolBarLegend, resources.GetString("toolBarLegend.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.toolBarLegend, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarLegend.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.toolBarLegend, resources.GetString("toolBarLegend.HelpString"));
            this.toolBarLegend.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarLegend.ImeMode")));
            this.toolBarLegend.Location = ((System.Drawing.Point)(resources.GetObject("toolBarLegend.Location")));
            this.toolBarLegend.Name = "toolBarLegend";
            this.toolBarLegend.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarLegend.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarLegend, ((bool)(resources.GetObject("toolBarLegend.ShowHelp"))));
            this.toolBarLegend.ShowToolTips = ((bool)(resources.GetObject("toolBarLegend.ShowToolTips")));
            this.toolBarLegend.Size = ((System.Drawing.Size)(resources.GetObject("toolBarLegend.Size")));
            this.toolBarLegend.TabIndex = ((int)(resources.GetObject("toolBarLegend.TabIndex")));
            this.toolBarLegend.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarLegend.TextAlign")));
            this.toolBarLegend.Visible = ((bool)(resources.GetObject("toolBarLegend.Visible")));
            this.toolBarLegend.Wrappable = ((bool)(resources.GetObject("toolBarLegend.Wrappable")));
            this.toolBarLegend.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarLegend_ButtonClick);
            // 
            // toolBarButtonRefresh
            // 
            this.toolBarButtonRefresh.Enabled = ((bool)(resources.GetObject("toolBarButtonRefresh.Enabled")));
            this.toolBarButtonRefresh.ImageIndex = ((int)(resources.GetObject("toolBarButtonRefresh.ImageIndex")));
            this.toolBarButtonRefresh.Tag = "Refresh";
            this.toolBarButtonRefresh.Text = resources.GetString("toolBarButtonRefresh.Text");
            this.toolBarButtonRefresh.ToolTipText = resources.GetString("toolBarButtonRefresh.ToolTipText");
            this.toolBarButtonRefresh.Visible = ((bool)(resources.GetObject("toolBarButtonRefresh.Visible")));
            // 
            // ColorCodingDefinitionViewerForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.flexGridControlColorCodingViewer);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.toolBarLegend);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "ColorCodingDefinitionViewerForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.ResumeLayout(false);
        }

        #endregion

        #region Event Declarations

        /// <summary>
        /// Handlers receive arguments built from the definition currently held by the form model.
        /// </summary>
        public delegate void ColorCodingDefintionRefreshDelegate(ColorCodingDefinitionRefreshArgs e);
        
        /// <summary>
        /// Event will notify that a ColorCodingDefintionRefresh was performed.
        /// </summary>
        public event ColorCodingDefintionRefreshDelegate ColorCodingDefinitionRefresh;

        #endregion

        #region Public Methods

        /// <summary>
        /// Re-reads the description, title and table model from the form model, as
        /// InitializeBindings does, but clears the grid first.
        /// </summary>
        public void FullRefresh()
        {
            this.labelDescription.Text = ColorCodingDefinitionViewerFormModel.Description;
            this.Text = ColorCodingDefinitionViewerFormModel.Title;
            // Clearing the table model first means the next assignment is a change from null, even
            // when the model returns the same instance the grid already shows.
            flexGridControlColorCodingViewer.TableModel = null;
            flexGridControlColorCodingViewer.TableModel = ColorCodingDefinitionViewerFormModel.ColorCodingDefinitionViewrTableModel;
         }
 
        #endregion Public Methods
 
        #region Properties

        /// <summary>
        /// The ID of the color coding definition shown by this form
        /// </summary>
        public int ID
        {
            get
            {
                return ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.ID;
            }
        }

        /// <summary>
        /// The flag lives on the definition object, not on the form; both the getter and the setter
        /// pass straight through to it.
        /// </summary>
        public bool CreatedColorCodingLegendViewer
        {
            get
            {
                return ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.CreatedColorCodingLegendViewer;
            }

            set
            {
                ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.CreatedColorCodingLegendViewer = value;
            }
        }
        
        #endregion Properties

        #region Framework

        /// <summary>
        /// Sets the form icon, builds an image list and hides the grid's row headers.
        /// </summary>
        protected override void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["colorcoding"];

            ImageList imageList = new ImageList();
            // The image list holds only the refresh icon, so index 0 on the button below refers to
            // it and replaces the ImageIndex loaded from resources.
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["refresh"]);
            this.toolBarLegend.ImageList = imageList;

            this.toolBarButtonRefresh.ImageIndex = 0;
            this.flexGridControlColorCodingViewer.SetRowHeadersVisible(false);
        }

        protected override void LoadSettings()
        {
            // Restores the bounds that SaveSettings stored on the definition.
            Location = new System.Drawing.Point(ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.LegendFormLeft, ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.LegendFormTop);
            Size = new System.Drawing.Size(ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.LegendFormWidth, ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.LegendFormHeight);
            // Forcing the Normal state lets the restored location and size take effect.
            WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Copies the current bounds onto the definition object, so the next LoadSettings for that
        /// definition restores them.
        /// </summary>
        protected override void SaveSettings()
        {
            ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.LegendFormLeft = this.Left;
            ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.LegendFormTop = this.Top;
            ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.LegendFormWidth = this.Width;
            ColorCodingDefinitionViewerFormModel.ColorCodingDefinition.LegendFormHeight = this.Height;
        }

        /// <summary>
        /// Bind things that need binding
        /// </summary>
        protected override void InitializeBindings()
        {
            // Same assignments as FullRefresh, except the grid's table model is not cleared first.
            this.labelDescription.Text = ColorCodingDefinitionViewerFormModel.Description;
            this.Text = ColorCodingDefinitionViewerFormModel.Title;
            flexGridControlColorCodingViewer.TableModel = ColorCodingDefinitionViewerFormModel.ColorCodingDefinitionViewrTableModel;
         }

        /// <summary>
        /// Initialize any event subscriptions
        /// </summary>
        protected override void InitializeEvents()
        {
            //Actions
            //No such actions for this form

            //Properties
            //No such properties for this form
        }

        /// <summary>
        /// Dispose event subscriptions
        /// </summary>
        protected override void DisposeEvents()
        {
            //Actions
            //No such actions for this form

            //Properties
            //No such properties for this form
        }

        /// <summary>
        /// Raise public event on ColorCodingDefintionRefresh
        /// </summary>
        private void OnColorCodingDefinitionRefresh()
        {
            // With no subscribers, a click on refresh has no effect.
            if (ColorCodingDefinitionRefresh != null)
            {
                ColorCodingDefinitionRefresh(new ColorCodingDefinitionRefreshArgs(ColorCodingDefinitionViewerFormModel.ColorCodingDefinition));
            }
        }


        #endregion Framework

        #region Support

        /// <summary>
        /// Provides direct access to the FormModel property with the strong type.
        /// </summary>
        private ColorCodingDefinitionViewerFormModel ColorCodingDefinitionViewerFormModel
        {
            get
            {
                // Every property of this form goes through this cast. It throws
                // InvalidCastException if the form was built with a different model type.
                return (ColorCodingDefinitionViewerFormModel)FormModel;
            }
        }

        private bool IsOpening
        {
            get
            {
                return m_boolIsOpening;
            }
            set
            {
                m_boolIsOpening = value;
            }
        }
        #endregion
        #region Event Handling

        /// <summary>
        /// Handles the load of the form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);

            // The Move handler is attached only after LoadSettings. Setting Location there
            // therefore does not call SaveSettings while the window is still being restored.
            LoadSettings();
            this.Move += new EventHandler(ColorCodingDefinitionViewerForm_Move);
        }

        /// <summary>
        /// Handles the closing of the form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Removal works with a new delegate instance because delegates compare equal by target
            // and method. Detaching first stops further saves from moves during teardown.
            this.Move -= new EventHandler(ColorCodingDefinitionViewerForm_Move);
            SaveSettings();
            // Column widths are saved only on close, not on move.
            ColorCodingDefinitionViewerFormModel.SaveColumnWidths();
            base.SyrofenForm_Closed(sender, e);
        }

        /// <summary>
        /// Keeps the definition's stored bounds in step with the window while it is open. Resizing
        /// alone does not raise Move, so size changes are captured here only together with a move,
        /// or else on close.
        /// </summary>
        private void ColorCodingDefinitionViewerForm_Move(object sender, EventArgs e)
        {
            SaveSettings();
        }

        #endregion Event Handling

        #region Ui event handling

        private void toolBarLegend_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The button is identified by the Tag set in InitializeComponent, not by its Text,
            // which comes from resources.
            string buttonName = (string)e.Button.Tag;

            if (buttonName == "Refresh")
            {
                OnColorCodingDefinitionRefresh();
            }
        }

        #endregion


    }
}
