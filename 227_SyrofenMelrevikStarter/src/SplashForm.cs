#region Using Directives

using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Melrevik.Starter
{
    /// <summary>
    /// Has no border, control box, minimize or maximize box, or taskbar button, so closing it is
    /// left to the code that shows it.
    /// </summary>
    public class SplashForm : Form
    {
        /// <summary>
        /// Designer container that InitializeComponent never fills, so it stays null and Dispose
        /// skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Label labelBuildDate;
        private Label labelBuildNumber;
        private Label labelCopyright;
        private Label labelBitness;
        private Label labelUpdateNumber;

        /// <summary>
        /// Version shown on the splash, set once in the constructor.
        /// </summary>
        private Version m_version;
        private DateTime m_date;

        public SplashForm()
        {
            // Must run first, because the labels assigned below are created here.
            InitializeComponent();

            // The entry assembly is used only when this call reports failure by returning false.
            if (!ApplicationLibrary.GetSyrofenVersionDllVersionAndDate(out m_version, out m_date))
            {
                m_version = Assembly.GetEntryAssembly().GetName().Version;
                // Uses the executable's last write time as the build date.
                m_date = File.GetLastWriteTime(Assembly.GetEntryAssembly().Location);
            }

            labelBuildNumber.Text = DisplayVersion;
            labelBitness.Text = BuildConfiguration;
            // The short date format follows the current culture, unlike the version text.
            labelBuildDate.Text = m_date.ToShortDateString();
            labelCopyright.Text = CopyrightSplashDialog;
            labelUpdateNumber.Text = TextManager.Current["UpdateNumber"];
        }

        private string DisplayVersion
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", m_version.Major.ToString("00", CultureInfo.InvariantCulture),
                    m_version.Minor.ToString("00", CultureInfo.InvariantCulture),
                    m_version.Build.ToString("00", CultureInfo.InvariantCulture),
                    m_version.Revision.ToString("00", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The copyright information as it should appear on the splash dialog.  The 4-digit year is inserted dynamically.
        /// </summary>
        private string CopyrightSplashDialog
        {
            get
            {
                // Passes the build year as an argument to the second line's text, so the year
                // follows m_date, not the clock.
                return String.Format("{0}\n{1}", TextManager.Current["hfa.BentleyCopyrightSplashLine1"],
                   TextManager.Current["hfa.BentleyCopyrightSplashLine2", m_date.Year.ToString()]);
            }
        }

        private string BuildConfiguration
        {
            get
            {
                // Picks the 64-bit or 32-bit label key from the bitness of the running process.
                return TextManager.Current[ProcessLibrary.IsRunningAs64Bit ? "64BitLabel" : "32BitLabel"];
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal, not on the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout; the label texts set here are overwritten by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelBuildDate = new System.Windows.Forms.Label();
            this.labelBuildNumber = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.labelBitness = new System.Windows.Forms.Label();
            this.labelUpdateNumber = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelBuildDate
            // 
            this.labelBuildDate.AutoSize = true;
            this.labelBuildDate.BackColor = System.Drawing.Color.Transparent;
            this.labelBuildDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBuildDate.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelBuildDate.Location = new System.Drawing.Point(426, 479);
            this.labelBuildDate.Name = "labelBuildDate";
            this.labelBuildDate.Size = new System.Drawing.Size(51, 12);
            this.labelBuildDate.TabIndex = 2;
            this.labelBuildDate.Text = "12/01/2018";
            // 
            // labelBuildNumber
            // 
            this.labelBuildNumber.AutoSize = true;
            this.labelBuildNumber.BackColor = System.Drawing.Color.Transparent;
            this.labelBuildNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBuildNumber.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelBuildNumber.Location = new System.Drawing.Point(423, 450);
            this.labelBuildNumber.Name = "labelBuildNumber";
            this.labelBuildNumber.Size = new System.Drawing.Size(75, 13);
            this.labelBuildNumber.TabIndex = 4;
            this.labelBuildNumber.Text = "10.00.00.00";
            // 
            // labelCopyright
            // 
            this.labelCopyright.BackColor = System.Drawing.Color.Transparent;
            this.labelCopyright.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelCopyright.Location = new System.Drawing.Point(15, 540);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(573, 52);
            this.labelCopyright.TabIndex = 3;
            this.labelCopyright.Text = "Protected by US and international copyright laws as described in \"Help About\"\r\nC" +
                "opyright (c) 2016, Bentley Systems, Inc.";
            // 
            // labelBitness
            // 
            this.labelBitness.AutoSize = true;
            this.labelBitness.BackColor = System.Drawing.Color.Transparent;
            this.labelBitness.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBitness.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelBitness.Location = new System.Drawing.Point(426, 465);
            this.labelBitness.Name = "labelBitness";
            this.labelBitness.Size = new System.Drawing.Size(28, 12);
            this.labelBitness.TabIndex = 3;
            this.labelBitness.Text = "64-bit";
            // 
            // labelUpdateNumber
            // 
            this.labelUpdateNumber.AutoSize = true;
            this.labelUpdateNumber.BackColor = System.Drawing.Color.Transparent;
            this.labelUpdateNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUpdateNumber.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelUpdateNumber.Location = new System.Drawing.Point(423, 433);
            this.labelUpdateNumber.Name = "labelUpdateNumber";
            this.labelUpdateNumber.Size = new System.Drawing.Size(59, 13);
            this.labelUpdateNumber.TabIndex = 4;
            this.labelUpdateNumber.Text = "Update 0";
            // 
            // SplashForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackgroundImage = global::Syrofen.Melrevik.Starter.Properties.Resources.StormCADSplash;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(600, 600);
            this.ControlBox = false;
            this.Controls.Add(this.labelBitness);
            this.Controls.Add(this.labelBuildDate);
            this.Controls.Add(this.labelBuildNumber);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.labelUpdateNumber);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
