/*
 * A user control pairing a read-only path text box with a browse button, used by wizard pages to
 * pick a GIS layer. InitializeInstance stores the dialog owner, shape filter, domain managers and
 * multi-select flag. The button passes these settings and the current text to
 * LoadBuilderLibrary.GetLayerFromUserDialog. When no domain managers were supplied, the returned
 * name becomes a file proxy: its local file name goes into ActualText and its string form becomes
 * the shown text. Setting Text raises TextChanged, which refreshes the tooltip and notifies host
 * pages. BrowseCompleted follows every click, and the text box width is recomputed on resize and
 * paint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Application;
using Syrofen.Framework.Support;
using Syrofen.ProjectWiseFacade;
using System.Security;
using System.Security.Permissions;

namespace Syrofen.LoadBuilder.Forms.Components
{
    public class FeatureClassBrowser : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TextBox textBoxPath;
        private Button buttonBrowse;
        private System.Windows.Forms.ToolTip toolTipText;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised at the end of each button click, whether the dialog returned a layer, returned
        /// nothing, or threw.
        /// </summary>
        public event EventHandler BrowseCompleted;

        #region Fields

        //filter to feature select diaglog.
        private DomainElementShapeType[] m_pFilter;
        //manager filter
        private IDomainElementManager[] m_domainManagers;

        //parent window.
        private System.Windows.Forms.IWin32Window m_frmParent;

        //actual text
        private string m_actualText;

        //project wise file proxy.
        private IFileProxy m_projectWiseFileProxy;

        //allow multiple Domain elements from select dialog
        private bool m_isMultipleDomainElementsAllowed;

        #endregion Fields

        public FeatureClassBrowser()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Every overload forwards to the six-argument one. The defaults are empty caption and
        /// path, a Polygon-only filter, null managers (so the proxy path is used) and single
        /// selection.
        /// </summary>
        public void InitializeInstance()
        {
            InitializeInstance(null);
        }

        public void InitializeInstance(System.Windows.Forms.IWin32Window parent)
        {
            InitializeInstance(parent, string.Empty, string.Empty);
        }

        public void InitializeInstance(System.Windows.Forms.IWin32Window parent, string browseText)
        {
            InitializeInstance(parent, browseText, string.Empty);
        }

        public void InitializeInstance(System.Windows.Forms.IWin32Window parent, string browseText, string initialPath)
        {
            InitializeInstance(parent, browseText, initialPath, new DomainElementShapeType[] { DomainElementShapeType.Polygon }, null);
        }


        public void InitializeInstance(System.Windows.Forms.IWin32Window parent, string browseText, DomainElementShapeType[] filter, IDomainElementManager[] domainManagers)
        {
            InitializeInstance(parent, browseText, string.Empty, filter, domainManagers);
        }


        public void InitializeInstance(System.Windows.Forms.IWin32Window parent, string browseText, string initialPath, DomainElementShapeType[] filter, IDomainElementManager[] domainManagers)
        {
            InitializeInstance(parent, browseText, initialPath, filter, domainManagers, false);
        }

        public void InitializeInstance(System.Windows.Forms.IWin32Window parent, string browseText, string initialPath, DomainElementShapeType[] filter, IDomainElementManager[] domainManagers, bool isMultipleDomainElementsAllowed)
        {
            this.buttonBrowse.Text = browseText;
            // Writes the text box directly, not through Text, so seeding the path raises no
            // TextChanged on this control and sets no tooltip.
            this.textBoxPath.Text = initialPath;

            m_pFilter = filter;
            m_domainManagers = domainManagers;
            m_frmParent = parent;
            m_isMultipleDomainElementsAllowed = isMultipleDomainElementsAllowed;
        }

        /// <summary>
        /// Text is stored in the text box, not the control's own text, so the setter raises
        /// TextChanged itself; it does so on every assignment, even when the value is unchanged.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.textBoxPath.Text;
            }
            set
            {
                this.textBoxPath.Text = value;
                OnTextChanged(EventArgs.Empty);
            }
        }

        public int TextWidth
        {
            get
            {
                return textBoxPath.Width;
            }
        }

        public string ActualText
        {
            get
            {
                return m_actualText;
            }
            set
            {
                m_actualText = value;
            }
        }


        public IFileProxy ProjectWiseFileProxy
        {
            get
            {
                return m_projectWiseFileProxy;
            }
            set
            {
                m_projectWiseFileProxy = value;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureClassBrowser));
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.toolTipText = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // textBoxPath
            // 
            resources.ApplyResources(this.textBoxPath, "textBoxPath");
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.ReadOnly = true;
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            this.buttonBrowse.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonBrowse_Paint);
            this.buttonBrowse.Resize += new System.EventHandler(this.buttonBrowse_Resize);
            // 
            // toolTipText
            // 
            this.toolTipText.AutomaticDelay = 100;
            this.toolTipText.ShowAlways = true;
            // 
            // FeatureClassBrowser
            // 
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxPath);
            this.Name = "FeatureClassBrowser";
            resources.ApplyResources(this, "$this");
            this.TextChanged += new System.EventHandler(this.buttonBrowse_TextChanged);
            this.SizeChanged += new System.EventHandler(FeatureClassBrowser_SizeChanged);
            this.ResumeLayout(false);
        }

        private void ResizeControl()
        {
            // The text box fills the width not used by the button, less 4 pixels: for a control
            // 300 wide and a button 75 wide it becomes 221. The inequality check avoids setting
            // the size again when nothing changed, since this also runs on every paint.
            if (textBoxPath.Width != this.Width - buttonBrowse.Width - 4)
            {
                textBoxPath.Size = new Size(
                    this.Width - buttonBrowse.Width - 4,
                    textBoxPath.Height);
            }
        }

        private void FeatureClassBrowser_SizeChanged(object sender, EventArgs e)
        {
            ResizeControl();
        }

        private void buttonBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                string gisFileName;

                // The current Text is passed to the dialog, together with the owner handle,
                // filter, managers and multi-select flag.
                gisFileName = LoadBuilderLibrary.GetLayerFromUserDialog(m_frmParent != null ? m_frmParent.Handle : IntPtr.Zero, Text, m_pFilter, m_domainManagers, m_isMultipleDomainElementsAllowed);

                if (m_domainManagers == null)
                {
                    //initialize file proxy if this is shapefile coming from GIS network file in project wise.
                    ProjectWiseFileProxy = FileProxyFactory.CreateAndDeserialize(gisFileName, false, true);
                    ActualText = ProjectWiseFileProxy.LocalFileName;
                    gisFileName = ProjectWiseFileProxy.ToString();
                }

                // Only a non-empty result replaces Text, so an empty result leaves the old path in
                // place and raises no TextChanged.
                if (gisFileName != null && gisFileName != string.Empty)
                {
                    Text = gisFileName;
                }
            }
            catch (System.Exception exc)
            {
                // Errors from the dialog or the proxy factory are shown in a message box titled
                // from the localized LoadBuilderWizardTitle text, owned by the parent's window
                // handle.
                System.Windows.Forms.MessageBox.Show(m_frmParent != null ? new Syrofen.Framework.Windows.Forms.Support.UnmanagedWin32Window(m_frmParent.Handle) : null, exc.Message, Syrofen.Support.Support.TextManager.Current["LoadBuilderWizardTitle"], System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            // Raised outside the try block, so it runs after both success and a handled error.
            if (BrowseCompleted != null)
            {
                BrowseCompleted(this, EventArgs.Empty);
            }
        }

        private void buttonBrowse_Resize(object sender, EventArgs e)
        {
            ResizeControl();
        }

        private void buttonBrowse_TextChanged(object sender, EventArgs e)
        {
            // The tooltip is cleared first, so an empty path leaves no stale tooltip; a non-empty
            // path is shown in full on hover over the text box.
            this.toolTipText.RemoveAll();
            if (Text != string.Empty)
            {
                this.toolTipText.SetToolTip(this.textBoxPath, Text);
            }
        }

        private void buttonBrowse_Paint(object sender, PaintEventArgs e)
        {
            // Re-running the layout on paint keeps the text box aligned when the button's size
            // changes without a Resize event reaching this control.
            ResizeControl();
        }
    }
}
