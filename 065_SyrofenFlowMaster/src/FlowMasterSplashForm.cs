using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Forms;
using Syrofen.FlowMaster.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.FlowMaster
{
    public class FlowMasterSplashForm : System.Windows.Forms.Form
    {
        private Label labelBuildDate;
        private Label labelBuildNumber;
        private Label labelCopyright;
        private Label labelBitness;
        private Label labelUpdateNumber;
             
        /// <summary>
        /// Entry assembly version, read once in the constructor and formatted by DisplayVersion.
        /// </summary>
        private System.Version m_version;
        private DateTime m_date;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FlowMasterSplashForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // This must follow InitializeComponent, because the labels assigned below are created
            // there.
            m_version = Assembly.GetEntryAssembly().GetName().Version;
            m_date = File.GetLastWriteTime(Assembly.GetEntryAssembly().Location);

            labelBuildNumber.Text = DisplayVersion;
            labelBitness.Text = BuildConfiguration;

            // ToShortDateString follows the current culture, so the date layout differs per
            // machine.
            labelBuildDate.Text = m_date.ToShortDateString();
            labelCopyright.Text = CopyrightSplashDialog;
            labelUpdateNumber.Text = TextManager.Current[@"UpdateNumber"];
        }

        private string DisplayVersion
        {
            get
            {
                return m_version.Major.ToString(@"00", System.Globalization.CultureInfo.InvariantCulture) + @"." +
                    m_version.Minor.ToString(@"00", System.Globalization.CultureInfo.InvariantCulture) + @"." +
                    m_version.Build.ToString(@"00", System.Globalization.CultureInfo.InvariantCulture) + @"." +
                    m_version.Revision.ToString(@"00", System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        private string CopyrightSplashDialog
        {
            get
            {
                // The year of the file's write time is passed as a format argument to the second
                // line, so the shown year tracks the file, not the clock.
                return string.Format("{0}\n{1}", TextManager.Current[@"BentleyCopyrightSplashLine1"], TextManager.Current[@"BentleyCopyrightSplashLine2", m_date.Year.ToString()]);
            }
        }

        private string BuildConfiguration
        {
            get
            {
                // The text key is chosen by the bitness of the current process, not of the
                // operating system.
                return TextManager.Current[ProcessLibrary.IsRunningAs64Bit ? @"64BitLabel" : @"32BitLabel"];
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds components, so it is checked before
            // disposing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlowMasterSplashForm));
            labelCopyright = new System.Windows.Forms.Label();
            labelBuildNumber = new System.Windows.Forms.Label();
            labelBuildDate = new System.Windows.Forms.Label();
            labelBitness = new System.Windows.Forms.Label();
            labelUpdateNumber = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // labelCopyright
            // 
            labelCopyright.BackColor = System.Drawing.Color.Transparent;
            labelCopyright.ForeColor = System.Drawing.SystemColors.ControlDark;
            labelCopyright.Location = new System.Drawing.Point(15, 540);
            labelCopyright.Name = "labelCopyright";
            labelCopyright.Size = new System.Drawing.Size(573, 52);
            labelCopyright.TabIndex = 1;
            labelCopyright.Text = "Protected by US and international copyright laws as described in \"Help About\"\r\nCo" + "pyright (c) 2016, Bentley Systems, Inc.";
            // 
            // labelBuildNumber
            // 
            labelBuildNumber.AutoSize = true;
            labelBuildNumber.BackColor = System.Drawing.Color.Transparent;
            labelBuildNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelBuildNumber.ForeColor = System.Drawing.SystemColors.ControlDark;
            labelBuildNumber.Location = new System.Drawing.Point(423, 450);
            labelBuildNumber.Name = "labelBuildNumber";
            labelBuildNumber.Size = new System.Drawing.Size(75, 13);
            labelBuildNumber.TabIndex = 2;
            labelBuildNumber.Text = "10.00.00.00";
            // 
            // labelBuildDate
            // 
            labelBuildDate.AutoSize = true;
            labelBuildDate.BackColor = System.Drawing.Color.Transparent;
            labelBuildDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelBuildDate.ForeColor = System.Drawing.SystemColors.ControlDark;
            labelBuildDate.Location = new System.Drawing.Point(426, 479);
            labelBuildDate.Name = "labelBuildDate";
            labelBuildDate.Size = new System.Drawing.Size(51, 12);
            labelBuildDate.TabIndex = 2;
            labelBuildDate.Text = "12/01/2018";
            // 
            // labelBitness
            // 
            labelBitness.AutoSize = true;
            labelBitness.BackColor = System.Drawing.Color.Transparent;
            labelBitness.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelBitness.ForeColor = System.Drawing.SystemColors.ControlDark;
            labelBitness.Location = new System.Drawing.Point(426, 465);
            labelBitness.Name = "labelBitness";
            labelBitness.Size = new System.Drawing.Size(28, 12);
            labelBitness.TabIndex = 3;
            labelBitness.Text = "64-bit";
            // 
            // labelUpdateNumber
            // 
            labelUpdateNumber.AutoSize = true;
            labelUpdateNumber.BackColor = System.Drawing.Color.Transparent;
            labelUpdateNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelUpdateNumber.ForeColor = System.Drawing.SystemColors.ControlDark;
            labelUpdateNumber.Location = new System.Drawing.Point(423, 433);
            labelUpdateNumber.Name = "labelUpdateNumber";
            labelUpdateNumber.Size = new System.Drawing.Size(59, 13);
            labelUpdateNumber.TabIndex = 4;
            labelUpdateNumber.Text = "Update 0";
            // 
            // FlowMasterSplashForm
            // 
            BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new System.Drawing.Size(600, 600);
            ControlBox = false;
            Controls.Add(labelBitness);
            Controls.Add(labelBuildDate);
            Controls.Add(labelBuildNumber);
            Controls.Add(labelCopyright);
            Controls.Add(labelUpdateNumber);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FlowMasterSplashForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "FlowMasterSplashForm";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }//end class FlowMasterSplashForm
}
