/*
 * Shows a choice between a shared axis and a stacked axis as two radio buttons in a group box,
 * with OK, Cancel and Help buttons. InitializeComponent builds the layout from per-control
 * resource entries named "control.Property". InitializeLabels then replaces the radio and button
 * captions with text-store values.
 */
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Control.Application;
using System.Data;

namespace Syrofen.Drawing.Control.Components
{
    /// <summary>
    /// AxisOptionsControl
    /// </summary>
    public class AxisOptionsControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl
    {
        private Button buttonOk;
        private Button buttonCancel;
        private GroupBox groupBoxAxisOptions;
        private RadioButton radioButtonStackedAxis;
        private RadioButton radioButtonSharedAxis;
        private Button buttonHelp;
        private Container components = null;

        #region Constructor

        /// <summary>
        /// Constructor for the window
        /// </summary>
        public AxisOptionsControl()
        {
            InitializeComponent();
            // InitializeLabels must run after InitializeComponent, because it writes to controls
            // that InitializeComponent creates.
            InitializeLabels();
        }

        /// <summary>
        /// Each caption comes from a lowercase "axisoptions" text key and overrides the resource
        /// text.
        /// </summary>
        protected void InitializeLabels()
        {
            radioButtonSharedAxis.Text = Syrofen.Support.Support.TextManager.Current["axisoptionsshared"];
            radioButtonStackedAxis.Text = Syrofen.Support.Support.TextManager.Current["axisoptionsstacked"];
            buttonCancel.Text = Syrofen.Support.Support.TextManager.Current["axisoptionscancel"];
            buttonHelp.Text = Syrofen.Support.Support.TextManager.Current["axisoptionshelp"];
            buttonOk.Text = Syrofen.Support.Support.TextManager.Current["axisoptionsok"];
        }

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

        #endregion //Constructor

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AxisOptionsControl));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxAxisOptions = new System.Windows.Forms.GroupBox();
            this.radioButtonStackedAxis = new System.Windows.Forms.RadioButton();
            this.radioButtonSharedAxis = new System.Windows.Forms.RadioButton();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxAxisOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleDescription = resources.GetString("buttonOk.AccessibleDescription");
            this.buttonOk.AccessibleName = resources.GetString("buttonOk.AccessibleName");
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOk.Anchor")));
            this.buttonOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOk.BackgroundImage")));
            this.buttonOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOk.Dock")));
            this.buttonOk.Enabled = ((bool)(resources.GetObject("buttonOk.Enabled")));
            this.buttonOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOk.FlatStyle")));
            this.buttonOk.Font = ((System.Drawing.Font)(resources.GetObject("buttonOk.Font")));
            this.buttonOk.Image = ((System.Drawing.Image)(resources.GetObject("buttonOk.Image")));
            this.buttonOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOk.ImageAlign")));
            this.buttonOk.ImageIndex = ((int)(resources.GetObject("buttonOk.ImageIndex")));
            this.buttonOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOk.ImeMode")));
            this.buttonOk.Location = ((System.Drawing.Point)(resources.GetObject("buttonOk.Location")));
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOk.RightToLeft")));
            this.buttonOk.Size = ((System.Drawing.Size)(resources.GetObject("buttonOk.Size")));
            this.buttonOk.TabIndex = ((int)(resources.GetObject("buttonOk.TabIndex")));
            this.buttonOk.Text = resources.GetString("buttonOk.Text");
            this.buttonOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOk.TextAlign")));
            this.buttonOk.Visible = ((bool)(resources.GetObject("buttonOk.Visible")));
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
            this.buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCancel.Dock")));
            this.buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
            this.buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
            this.buttonCancel.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Font")));
            this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
            this.buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
            this.buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
            this.buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
            this.buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
            this.buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
            this.buttonCancel.Text = resources.GetString("buttonCancel.Text");
            this.buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
            this.buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));
            // 
            // groupBoxAxisOptions
            // 
            this.groupBoxAxisOptions.AccessibleDescription = resources.GetString("groupBoxAxisOptions.AccessibleDescription");
            this.groupBoxAxisOptions.AccessibleName = resources.GetString("groupBoxAxisOptions.AccessibleName");
            this.groupBoxAxisOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxAxisOptions.Anchor")));
            this.groupBoxAxisOptions.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxAxisOptions.BackgroundImage")));
            this.groupBoxAxisOptions.Controls.Add(this.radioButtonStackedAxis);
            this.groupBoxAxisOptions.Controls.Add(this.radioButtonSharedAxis);
            this.groupBoxAxisOptions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxAxisOptions.Dock")));
            this.groupBoxAxisOptions.Enabled = ((bool)(resources.GetObject("groupBoxAxisOptions.Enabled")));
            this.groupBoxAxisOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxAxisOptions.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxAxisOptions.Font")));
            this.groupBoxAxisOptions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxAxisOptions.ImeMode")));
            this.groupBoxAxisOptions.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxAxisOptions.Location")));
            this.groupBoxAxisOptions.Name = "groupBoxAxisOptions";
            this.groupBoxAxisOptions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxAxisOptions.RightToLeft")));
            this.groupBoxAxisOptions.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxAxisOptions.Size")));
            this.groupBoxAxisOptions.TabIndex = ((int)(resources.GetObject("groupBoxAxisOptions.TabIndex")));
            this.groupBoxAxisOptions.TabStop = false;
            this.groupBoxAxisOptions.Text = resources.GetString("groupBoxAxisOptions.Text");
            this.groupBoxAxisOptions.Visible = ((bool)(resources.GetObject("groupBoxAxisOptions.Visible")));
            // 
            // radioButtonStackedAxis
            // 
            this.radioButtonStackedAxis.AccessibleDescription = resources.GetString("radioButtonStackedAxis.AccessibleDescription");
            this.radioButtonStackedAxis.AccessibleName = resources.GetString("radioButtonStackedAxis.AccessibleName");
            this.radioButtonStackedAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("radioButtonStackedAxis.Anchor")));
            this.radioButtonStackedAxis.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("radioButtonStackedAxis.Appearance")));
            this.radioButtonStackedAxis.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radioButtonStackedAxis.BackgroundImage")));
            this.radioButtonStackedAxis.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonStackedAxis.CheckAlign")));
            this.radioButtonStackedAxis.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("radioButtonStackedAxis.Dock")));
            this.radioButtonStackedAxis.Enabled = ((bool)(resources.GetObject("radioButtonStackedAxis.Enabled")));
            this.radioButtonStackedAxis.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("radioButtonStackedAxis.FlatStyle")));
            this.radioButtonStackedAxis.Font = ((System.Drawing.Font)(resources.GetObject("radioButtonStackedAxis.Font")));
            this.radioButtonStackedAxis.Image = ((System.Drawing.Image)(resources.GetObject("radioButtonStackedAxis.Image")));
            this.radioButtonStackedAxis.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonStackedAxis.ImageAlign")));
            this.radioButtonStackedAxis.ImageIndex = ((int)(resources.GetObject("radioButtonStackedAxis.ImageIndex")));
            this.radioButtonStackedAxis.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("radioButtonStackedAxis.ImeMode")));
            this.radioButtonStackedAxis.Location = ((System.Drawing.Point)(resources.GetObject("radioButtonStackedAxis.Location")));
            this.radioButtonStackedAxis.Name = "radioButtonStackedAxis";
            this.radioButtonStackedAxis.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("radioButtonStackedAxis.RightToLeft")));
            this.radioButtonStackedAxis.Size = ((System.Drawing.Size)(resources.GetObject("radioButtonStackedAxis.Size")));
            this.radioButtonStackedAxis.TabIndex = ((int)(resources.GetObject("radioButtonStackedAxis.TabIndex")));
            this.radioButtonStackedAxis.Text = resources.GetString("radioButtonStackedAxis.Text");
            this.radioButtonStackedAxis.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonStackedAxis.TextAlign")));
            this.radioButtonStackedAxis.Visible = ((bool)(resources.GetObject("radioButtonStackedAxis.Visible")));
            // 
            // radioButtonSharedAxis
            // 
            this.radioButtonSharedAxis.AccessibleDescription = resources.GetString("radioButtonSharedAxis.AccessibleDescription");
            this.radioButtonSharedAxis.AccessibleName = resources.GetString("radioButtonSharedAxis.AccessibleName");
            this.radioButtonSharedAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("radioButtonSharedAxis.Anchor")));
            this.radioButtonSharedAxis.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("radioButtonSharedAxis.Appearance")));
            this.radioButtonSharedAxis.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radioButtonSharedAxis.BackgroundImage")));
            this.radioButtonSharedAxis.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonSharedAxis.CheckAlign")));
            this.radioButtonSharedAxis.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("radioButtonSharedAxis.Dock")));
            this.radioButtonSharedAxis.Enabled = ((bool)(resources.GetObject("radioButtonSharedAxis.Enabled")));
            this.radioButtonSharedAxis.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("radioButtonSharedAxis.FlatStyle")));
            this.radioButtonSharedAxis.Font = ((System.Drawing.Font)(resources.GetObject("radioButtonSharedAxis.Font")));
            this.radioButtonSharedAxis.Image = ((System.Drawing.Image)(resources.GetObject("radioButtonSharedAxis.Image")));
            this.radioButtonSharedAxis.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonSharedAxis.ImageAlign")));
            this.radioButtonSharedAxis.ImageIndex = ((int)(resources.GetObject("radioButtonSharedAxis.ImageIndex")));
            this.radioButtonSharedAxis.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("radioButtonSharedAxis.ImeMode")));
            this.radioButtonSharedAxis.Location = ((System.Drawing.Point)(resources.GetObject("radioButtonSharedAxis.Location")));
            this.radioButtonSharedAxis.Name = "radioButtonSharedAxis";
            this.radioButtonSharedAxis.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("radioButtonSharedAxis.RightToLeft")));
            this.radioButtonSharedAxis.Size = ((System.Drawing.Size)(resources.GetObject("radioButtonSharedAxis.Size")));
            this.radioButtonSharedAxis.TabIndex = ((int)(resources.GetObject("radioButtonSharedAxis.TabIndex")));
            this.radioButtonSharedAxis.Text = resources.GetString("radioButtonSharedAxis.Text");
            this.radioButtonSharedAxis.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonSharedAxis.TextAlign")));
            this.radioButtonSharedAxis.Visible = ((bool)(resources.GetObject("radioButtonSharedAxis.Visible")));
            // 
            // buttonHelp
            // 
            this.buttonHelp.AccessibleDescription = resources.GetString("buttonHelp.AccessibleDescription");
            this.buttonHelp.AccessibleName = resources.GetString("buttonHelp.AccessibleName");
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonHelp.Anchor")));
            this.buttonHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonHelp.BackgroundImage")));
            this.buttonHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonHelp.Dock")));
            this.buttonHelp.Enabled = ((bool)(resources.GetObject("buttonHelp.Enabled")));
            this.buttonHelp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonHelp.FlatStyle")));
            this.buttonHelp.Font = ((System.Drawing.Font)(resources.GetObject("buttonHelp.Font")));
            this.buttonHelp.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp.Image")));
            this.buttonHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.ImageAlign")));
            this.buttonHelp.ImageIndex = ((int)(resources.GetObject("buttonHelp.ImageIndex")));
            this.buttonHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonHelp.ImeMode")));
            this.buttonHelp.Location = ((System.Drawing.Point)(resources.GetObject("buttonHelp.Location")));
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonHelp.RightToLeft")));
            this.buttonHelp.Size = ((System.Drawing.Size)(resources.GetObject("buttonHelp.Size")));
            this.buttonHelp.TabIndex = ((int)(resources.GetObject("buttonHelp.TabIndex")));
            this.buttonHelp.Text = resources.GetString("buttonHelp.Text");
            this.buttonHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.TextAlign")));
            this.buttonHelp.Visible = ((bool)(resources.GetObject("buttonHelp.Visible")));
            // 
            // AxisOptionsControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxAxisOptions);
            this.Controls.Add(this.buttonHelp);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "AxisOptionsControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Tag = "AxisOptionsControl";
            this.groupBoxAxisOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
