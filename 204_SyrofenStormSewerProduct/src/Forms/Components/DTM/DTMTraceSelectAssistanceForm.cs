/*
 * A small tool window that guides the user while they pick a start point for a downstream flow
 * trace on the active DTM. It listens to the supplied pick object. A valid or invalid picked point
 * swaps the view between a select prompt and a warning panel, and a cancelled pick closes the
 * window. The Apply button commits the bound minimum low-point depth field to the editor model.
 * Toolbar clicks are dispatched by item tag, for example clearing trace results through the form
 * model. Every close path tells the pick object that selection has ended.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application.Components.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.StormSewerProduct.Forms.Components.DTM
{
    using Support = global::Syrofen.Support.Support;

    public class DTMTraceSelectAssistanceForm : SyrofenForm
    {
        #region Constructor
        /// <summary>
        /// The pick object is stored before anything else because InitializeEvents, DisposeEvents
        /// and the closing handler all dereference m_multiplePick.
        /// </summary>
        public DTMTraceSelectAssistanceForm(SyrofenFormModel formModel, IDTMTraceMultiplePick multiplePick)
            : base(formModel)
        {
            m_multiplePick = multiplePick;

            InitializeComponent();

            // Placement runs after InitializeComponent because it reads Width and Height, which
            // ApplyResources sets there.
            InitializeFormLocation();
        }
        #endregion

        #region Protected Methods
        protected override void InitializeBindings()
        {
            // Binds the field control to the editor model's definition named MinimumLowPointDepth,
            // so RefreshBoundControls can redraw it from the model.
            fieldDefinitionControlMinimumLowPointDepth.FieldDefinition = DTMTraceSelectAssistanceFormModel.DTMTraceSelectAssistanceEditorModel.BindingFieldDefinitionNamed("MinimumLowPointDepth");
            panelWarning.BringToFront();
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlMinimumLowPointDepth.RefreshControls();
        }

        protected override void InitializeText()
        {
            // The title is the TraceFlowDownstream text with the active DTM's label appended in
            // parentheses, for example "text (Label)". It stays plain when there is no active DTM.
            DTMSettingElement dtmSettingElement = DTMTraceSelectAssistanceFormModel.CurrentElement.GetActiveDTM();

            string currentText = Syrofen.Support.Support.TextManager.Current["TraceFlowDownstream"];
            if (dtmSettingElement != null)
            {
                currentText += string.Format(" ({0})", dtmSettingElement.Label);
            }
            this.Text = currentText;

            buttonApply.Text = Syrofen.Support.Support.TextManager.Current["Apply"];

            labelSelect.Text = Syrofen.Support.Support.TextManager.Current["SelectTraceFlowStartPoint"];
            labelWarning.Text = Syrofen.Support.Support.TextManager.Current["SelectTraceFlowValidPoint"];
            groupHeaderUserControlOption.GroupLabel = Syrofen.Support.Support.TextManager.Current["Options"];

            // The error provider shows its icon beside the warning label, with the same message as
            // its tooltip.
            this.errorProvider1.SetError(labelWarning, Syrofen.Support.Support.TextManager.Current["SelectTraceFlowValidPoint"]);

            toolStripButtonClear.Text = Syrofen.Support.Support.TextManager.Current[toolStripButtonClear.Name];

            // Starts in the same state that HandlePointSelected restores for a valid point: the
            // warning is hidden and the select prompt is shown on top.
            panelWarning.Visible = false;
            panelWarning.SendToBack();

            panelSelect.Visible = true;
            panelSelect.BringToFront();

            toolStripButtonClear.ToolTipText = Syrofen.Support.Support.TextManager.Current["ClearTraceResults"];

            base.InitializeText();
        }

        protected override void InitializeVisually()
        {
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }

            // The image list is owned by components, so Dispose releases it. Index 0 holds the
            // help icon and index 1 the clear icon, which the Clear button uses.
            ImageList imageList = new ImageList(components);

            System.Drawing.Icon helpIcon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"];
            imageList.Images.Add(helpIcon);

            System.Drawing.Icon clearIcon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["clear"];
            imageList.Images.Add(clearIcon);

            this.toolStripTraceDown.ImageList = imageList;

            this.toolStripButtonClear.ImageIndex = 1;
        }

        protected override void InitializeEvents()
        {
            // Each subscription here has a matching removal in DisposeEvents. Both must name the
            // same handlers, or the pick object keeps a reference to a disposed form.
            DTMTraceSelectAssistanceFormModel.DTMTraceSelectAssistanceEditorModel.FormatChanged += DTMTraceSelectAssistanceEditorModel;
            m_multiplePick.PointSelected += HandlePointSelected;
            m_multiplePick.SelectionCancelled += HandleWaterDropTraceCancelled;

            base.InitializeEvents();
        }

        protected override void DisposeEvents()
        {
            DTMTraceSelectAssistanceFormModel.DTMTraceSelectAssistanceEditorModel.FormatChanged -= DTMTraceSelectAssistanceEditorModel;
            m_multiplePick.PointSelected -= HandlePointSelected;
            m_multiplePick.SelectionCancelled -= HandleWaterDropTraceCancelled;

            base.DisposeEvents();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Despite sharing its name with the editor model property, this is the FormatChanged
        /// handler: it redraws the bound field whenever the model's display format changes.
        /// </summary>
        private void DTMTraceSelectAssistanceEditorModel(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(aobject, EventArgs.Empty);
        }

        private void InitializeFormLocation()
        {
            // Move the form to just right and up of the cursor so that user can see the result.

            Point cursorPoint = Control.MousePosition;
            Screen screen = Screen.FromPoint(cursorPoint);
            // The offset comes from the form height. With a height of 200, the form lands 100 px
            // right of the cursor and 300 px above it.
            int xOffset = this.Height / 2;
            Point formLocation = new Point(cursorPoint.X + xOffset, cursorPoint.Y - xOffset * 3);

            // Do not exceeds the screen edges.
            formLocation.X = Math.Max(formLocation.X, screen.Bounds.Left);
            // Max is applied before Min. If the form is wider or taller than the screen, the Min
            // result wins, and the left or top edge may fall off-screen.
            formLocation.X = Math.Min(formLocation.X, screen.Bounds.Right - this.Width);
            formLocation.Y = Math.Max(formLocation.Y, screen.Bounds.Top);
            formLocation.Y = Math.Min(formLocation.Y, screen.Bounds.Bottom - this.Height);

            this.Location = formLocation;
        }
        #endregion

        #region Event Handlers
        private void HandlePointSelected(DTMPointSelectEventArgs e)
        {
            // Each branch changes both visibility and z-order, so only one of the two messages
            // appears.
            if (e.IsValidPoint)
            {
                this.panelWarning.Visible = false;
                this.panelWarning.SendToBack();

                this.panelSelect.Visible = true;
                this.panelSelect.BringToFront();
            }
            else
            {
                this.panelSelect.Visible = false;
                this.panelSelect.SendToBack();
                this.panelWarning.Visible = true;
                this.panelWarning.BringToFront();
            }
        }

        /// <summary>
        /// Closing here raises FormClosing, which then calls OnSelectionEnded on the pick object.
        /// </summary>
        public void HandleWaterDropTraceCancelled(object owner, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Private Properties
        private DTMTraceSelectAssistanceFormModel DTMTraceSelectAssistanceFormModel
        {
            // The cast assumes the constructor received a DTMTraceSelectAssistanceFormModel. Any
            // other model type throws InvalidCastException on first use.
            get { return (DTMTraceSelectAssistanceFormModel)base.FormModel; }
        }
        #endregion

        #region Private Event Handlers
        /// <summary>
        /// Runs for every close path: Done, a cancelled pick or the title bar. The pick object is
        /// always notified, and the result is always OK.
        /// </summary>
        private void DTMTraceSelectAssistanceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_multiplePick.OnSelectionEnded();
            DialogResult = DialogResult.OK;
        }

        private void toolStripButtonDone_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            DTMTraceSelectAssistanceFormModel.DTMTraceSelectAssistanceEditorModel.Commit();
        }

        private void DTMTraceSelectAssistanceForm_Deactivate(object sender, EventArgs e)
        {
            // Whenever the window loses activation, focus within it moves to the Apply button.
            this.buttonApply.Select();
        }

        private void toolStripTraceDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items without a tag are ignored. A tag that is not a string would make the cast
            // below throw.
            if (e.ClickedItem.Tag == null)
            {
                return;
            }

            string itemTag = (string)e.ClickedItem.Tag;
            switch (itemTag)
            {
                case "Help":
                    this.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "80026");
                    break;
                case "Clear":
                    // The finally block restores the default cursor even if clearing throws.
                    this.Cursor = Cursors.WaitCursor;
                    try
                    {
                        this.DTMTraceSelectAssistanceFormModel.ClearTraceResults();
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }
                    break;
            }
        }
        #endregion

        private void ClearTraceResults()
        {
        }

        #region Private Variables
        /// <summary>
        /// Set once by the constructor. It provides the point-selected and cancelled events, and it
        /// receives OnSelectionEnded when the form closes.
        /// </summary>
        private IDTMTraceMultiplePick m_multiplePick;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposing components also releases the error provider and the image list that it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTMTraceSelectAssistanceForm));
            this.toolStripTraceDown = new ToolStripEx();
            this.toolStripButtonClear = new System.Windows.Forms.ToolStripButton();
            this.groupHeaderUserControlOption = new GroupHeaderUserControl();
            this.fieldDefinitionControlMinimumLowPointDepth = new FieldDefinitionControl();
            this.buttonApply = new System.Windows.Forms.Button();
            this.panelWarning = new System.Windows.Forms.Panel();
            this.labelWarning = new System.Windows.Forms.Label();
            this.panelSelect = new System.Windows.Forms.Panel();
            this.labelSelect = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolStripTraceDown.SuspendLayout();
            this.panelWarning.SuspendLayout();
            this.panelSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripTraceDown
            // 
            resources.ApplyResources(this.toolStripTraceDown, "toolStripTraceDown");
            this.toolStripTraceDown.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTraceDown.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonClear});
            this.toolStripTraceDown.Name = "toolStripTraceDown";
            this.toolStripTraceDown.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripTraceDown_ItemClicked);
            // 
            // toolStripButtonClear
            // 
            resources.ApplyResources(this.toolStripButtonClear, "toolStripButtonClear");
            this.toolStripButtonClear.Name = "toolStripButtonClear";
            this.toolStripButtonClear.Tag = "Clear";
            // 
            // groupHeaderUserControlOption
            // 
            resources.ApplyResources(this.groupHeaderUserControlOption, "groupHeaderUserControlOption");
            this.groupHeaderUserControlOption.BackColor = System.Drawing.SystemColors.Control;
            this.groupHeaderUserControlOption.GroupLabel = "";
            this.groupHeaderUserControlOption.Name = "groupHeaderUserControlOption";
            // 
            // fieldDefinitionControlMinimumLowPointDepth
            // 
            this.fieldDefinitionControlMinimumLowPointDepth.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlMinimumLowPointDepth.ControlWidthPercent = 28;
            this.fieldDefinitionControlMinimumLowPointDepth.FieldDefinition = null;
            this.fieldDefinitionControlMinimumLowPointDepth.FieldDefinitionName = null;
            this.fieldDefinitionControlMinimumLowPointDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlMinimumLowPointDepth.LabelWidthPercent = 72;
            resources.ApplyResources(this.fieldDefinitionControlMinimumLowPointDepth, "fieldDefinitionControlMinimumLowPointDepth");
            this.fieldDefinitionControlMinimumLowPointDepth.ManualSizing = true;
            this.fieldDefinitionControlMinimumLowPointDepth.Name = "fieldDefinitionControlMinimumLowPointDepth";
            this.fieldDefinitionControlMinimumLowPointDepth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinimumLowPointDepth, ((bool)(resources.GetObject("fieldDefinitionControlMinimumLowPointDepth.ShowHelp"))));
            this.fieldDefinitionControlMinimumLowPointDepth.SupportsTooltips = false;
            this.fieldDefinitionControlMinimumLowPointDepth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinimumLowPointDepth.UnitWidth = 20;
            this.fieldDefinitionControlMinimumLowPointDepth.UseDropdownButton = false;
            this.fieldDefinitionControlMinimumLowPointDepth.UseExtraEditButton2 = false;
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // panelWarning
            // 
            this.panelWarning.Controls.Add(this.labelWarning);
            resources.ApplyResources(this.panelWarning, "panelWarning");
            this.panelWarning.Name = "panelWarning";
            // 
            // labelWarning
            // 
            this.errorProvider1.SetIconAlignment(this.labelWarning, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelWarning.IconAlignment"))));
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // panelSelect
            // 
            this.panelSelect.Controls.Add(this.labelSelect);
            resources.ApplyResources(this.panelSelect, "panelSelect");
            this.panelSelect.Name = "panelSelect";
            // 
            // labelSelect
            // 
            resources.ApplyResources(this.labelSelect, "labelSelect");
            this.labelSelect.Name = "labelSelect";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // DTMTraceSelectAssistanceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.toolStripTraceDown);
            this.Controls.Add(this.groupHeaderUserControlOption);
            this.Controls.Add(this.fieldDefinitionControlMinimumLowPointDepth);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.panelWarning);
            this.Controls.Add(this.panelSelect);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DTMTraceSelectAssistanceForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Deactivate += new System.EventHandler(this.DTMTraceSelectAssistanceForm_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DTMTraceSelectAssistanceForm_FormClosing);
            this.toolStripTraceDown.ResumeLayout(false);
            this.toolStripTraceDown.PerformLayout();
            this.panelWarning.ResumeLayout(false);
            this.panelSelect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Created by InitializeComponent, or lazily by InitializeVisually if it is still null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FieldDefinitionControl fieldDefinitionControlMinimumLowPointDepth;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Panel panelSelect;
        private System.Windows.Forms.Panel panelWarning;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Label labelSelect;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        protected internal GroupHeaderUserControl groupHeaderUserControlOption;
        private ToolStripEx toolStripTraceDown;
        /// <summary>
        /// The tag "Clear" routes this button's clicks to ClearTraceResults in the toolbar switch.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonClear;
    }
}
