/*
 * Lets the user pick a drainage scheme and three style folders (public, project and private),
 * checks that the files the scheme needs exist, and hands the choices back to the form model.
 * InitializeBindings reads the drainage folder and project file from the model, asks MXFileChecker
 * for the three style paths, and lists every .drn file in that folder that has matching .prm and
 * .ini files beside it. The folder buttons let the user replace any of the three paths. On OK, a
 * fresh checker runs its file checks in a fixed order and stops at the first failure. On success
 * the paths, checkbox states and scheme file are written to the model and the form closes with OK.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework;
using Syrofen.Framework.Application;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;

using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Support.File.Import.MX;
using Syrofen.Drawing.Control;
using Syrofen.ProjectWiseFacade;
using Syrofen.MX.Support;


#endregion

namespace Syrofen.StormSewerProduct.Forms.Import.MX
{
    public class MXImporterForm : SyrofenForm
    {
        #region Constants

        /// <summary>
        /// Compared with the application's HmiProduct in btnOK_Click; when the two are equal, the
        /// DPL, DDL, DCL and DHL checks are skipped and only the IRL, PRM and INI checks run.
        /// </summary>
        private const int HmiProductStormCad = 18;
        #endregion

        #region Member Variables

        /// <summary>
        /// Drainage folder copied from the model in InitializeBindings; both the scheme list and
        /// the .drn path built on OK are formed by appending a backslash and a name to it.
        /// </summary>
        string m_cMXDRAINAGEPath;
        #endregion

        #region Constructors

        /// <summary>
        /// The model passed here must be an MXImporterFormModel, because the methods below cast
        /// FormModel to that type and the cast throws otherwise.
        /// </summary>
        public MXImporterForm(SyrofenParentFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }
        #endregion

        #region Overrides

        void OptionalGroup_Enter(object sender, EventArgs e)
        {
            // No Op
        }

        protected override void InitializeBindings()
        {
            base.InitializeHelpEx(Helpbutton, "50050");

            MXImporterFormModel mxImporterFormModel = (MXImporterFormModel)FormModel;

            m_cMXDRAINAGEPath = mxImporterFormModel.MXDRAINAGEPath;

            // The checker is built with the model's MicroStation flag, and Initialize is called
            // only when that flag is set, before the style paths are requested.
            MXFileChecker pMXFileChecker = new MXFileChecker(MXImporterFormModel.IsMicroStation);
            
            if (MXImporterFormModel.IsMicroStation)
            {
                pMXFileChecker.Initialize();
            }
            
            string strPublicStylesPath = null;
            string strProjectStylesPath = null;
            string strPrivateStylesPath = null;
            
            // The three locals start as null, so any path the checker leaves unset shows as an
            // empty text box, because assigning null to TextBox.Text yields an empty string;
            // btnOK_Click then refuses to continue until a folder is chosen.
            pMXFileChecker.GetMXPPPPaths(mxImporterFormModel.MXProjectFile, ref strPublicStylesPath,
                                         ref strProjectStylesPath, ref strPrivateStylesPath);

            PublicTextBox.Text = strPublicStylesPath;
            ProjectTextBox.Text = strProjectStylesPath;
            PrivateTextBox.Text = strPrivateStylesPath;

            if (Directory.Exists(m_cMXDRAINAGEPath))
            {
                // Only the top level of the drainage folder is searched, because GetFiles is
                // called without a recursive search option.
                string[] aryFiles = Directory.GetFiles(m_cMXDRAINAGEPath, "*.drn");
                if (aryFiles.Length > 0)
                {
                    for (int i = 0; i < aryFiles.Length; i++)
                    {
                        string t_FN = Path.GetFileNameWithoutExtension(aryFiles[i]);
                        

                        // A scheme is listed only when both sibling files exist, for example
                        // Storm.drn with Storm.prm and Storm.ini adds "Storm", while Storm.drn
                        // with only Storm.prm is skipped; btnOK is enabled once any scheme
                        // qualifies, and nothing in this method disables it.
                        if (File.Exists(m_cMXDRAINAGEPath + "\\" + t_FN + ".prm") && File.Exists(m_cMXDRAINAGEPath + "\\" + t_FN + ".ini"))
                        {
                            cboSchemeName.Items.Add(t_FN);
                            btnOK.Enabled = true;
                        }
                    }
                }
                else
                {
                    // No drainage scheme found in DRAINAGE project file
                    cboSchemeName.Items.Add(TextManager.Current["noneProjects"]);
                    // This branch runs only when there is no .drn file at all; if .drn files exist
                    // but none qualify, no placeholder is added, no message is shown and the list
                    // stays empty.
                    MessageBox.Show(TextManager.Current["MXNoSchemesError"], Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // When the placeholder was added it becomes the selection, and btnOK_Click builds
                // its .drn path from whatever item is selected.
                if (cboSchemeName.Items.Count > 0)
                {
                    // Set and Display first DRAINAGE scheme
                    cboSchemeName.SelectedIndex = 0;
                }
            }
            else
            {
                // MX DRAINAGE directory not found
                MessageBox.Show(TextManager.Current["MXDRAINAGEPathError"], Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The Abort result lets the caller tell a missing drainage folder apart from a
                // user cancel, which btnCancel_Click reports as Cancel.
                DialogResult = DialogResult.Abort;
                Close();
            }
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current["MXDrainageImport"];

            Helpbutton.Text = TextManager.Current["buttonHelp"];
            btnOK.Text = TextManager.Current["buttonOK"];
            btnCancel.Text = TextManager.Current["buttonCancel"];
        }

        protected override void InitializeVisually()
        {
            // Both icons go into one shared list, and every button and menu item below uses index
            // 0, the open icon.
            ImageList menuImageList = new ImageList();
            menuImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["open"]);
            menuImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["projectwise"]);

            // Public
            this.toolStripPublic.ImageList = menuImageList;
            this.toolStripButtonPublicOpen.ImageIndex = 0;
            
            // Public
            this.contextMenuStripPublic.ImageList = menuImageList;
            this.toolStripMenuItemOpenPublic.ImageIndex = 0;

            // Project
            this.toolStripProject.ImageList = menuImageList;
            this.toolStripButtonProjectOpen.ImageIndex = 0;
            
            // Project
            this.contextMenuStripProject.ImageList = menuImageList;
            this.toolStripMenuItemOpenProject.ImageIndex = 0;

            // Private
            this.toolStripPrivate.ImageList = menuImageList;
            this.toolStripButtonPrivateOpen.ImageIndex = 0;
            
            // Private
            this.contextMenuStripPrivate.ImageList = menuImageList;
            this.toolStripMenuItemOpenPrivate.ImageIndex = 0;
            
        }

        /// <summary>
        /// Gets the file name of a project file. The chosen file may be a ProjectWise file,
        /// so the local file name and the name to display are returned separately.
        /// </summary>
        protected bool GetFilename(ref string physicalFileName, ref string diplayFileName, string title, string filterlabel, string filter)
        {
            bool bReturningOk = false;
            MXImporterFormModel mxImporterFormModel = (MXImporterFormModel)FormModel;

            OpenFileWrapper openFile = new OpenFileWrapper();
            openFile.CheckFileExists = true;
            openFile.CheckPathExists = true;

            openFile.ShowReadOnly = false;
            openFile.AddExtension = true;

            openFile.CheckFileExists = true;
            openFile.CheckPathExists = true;

            openFile.DefaultExt = filter;
            // For filter "prm" and filterlabel "Parameter files" this gives "Parameter
            // files(*.prm) | *.prm".
            openFile.Filter = filterlabel + "(*." + filter + ") | *." + filter;
            openFile.Title = title;

            if (mxImporterFormModel.ForceProjectWiseOnly)
                openFile.ForceProjectWiseOnly();

            // The default path is used as the starting folder only when it is non-empty, does not
            // begin with "pw:" in any letter case, and exists as a local directory.
            if (!string.IsNullOrEmpty(mxImporterFormModel.DefaultPath) &&
                !mxImporterFormModel.DefaultPath.ToLowerInvariant().StartsWith("pw:") &&
                Directory.Exists(mxImporterFormModel.DefaultPath))
            {
                openFile.InitialDirectory = mxImporterFormModel.DefaultPath;
            }

            bReturningOk = (openFile.ShowPrompt(this, false) == DialogResult.OK);
            // On cancel both ref arguments keep the values the caller passed in; on OK the local
            // name is passed to FileLibrary.SetReadWriteSafely before the proxy's display text is
            // taken.
            if (bReturningOk)
            {
                physicalFileName = openFile.FileProxy.LocalFileName;
                FileLibrary.SetReadWriteSafely(physicalFileName);
                diplayFileName = openFile.FileProxy.ToString();
                
            }
            openFile.Dispose();
            return bReturningOk;
        }
        #endregion

        #region Member functions

        protected bool GetPath(string defaultPath, ref string retPath)
        {
            bool bReturningOk = false;
            MXImporterFormModel mxImporterFormModel = (MXImporterFormModel)FormModel;

            IWin32Window iwin32Window = this;

            folderBrowserPublic.ShowNewFolderButton = false;
            folderBrowserPublic.Description = TextManager.Current["StylesFolder"];
            
            bReturningOk = (folderBrowserPublic.ShowDialog(iwin32Window) == DialogResult.OK);
            if (bReturningOk)
            {
                retPath = folderBrowserPublic.SelectedPath;
            }
            folderBrowserPublic.Dispose();
            return bReturningOk;
        }


        /// <summary>
        /// Returns true only when a document was obtained, has a local path, and that path ends
        /// with expectedExtension, compared case-insensitively, so "A.DRN" passes for ".drn". On a
        /// wrong extension fileName still holds the local path but the result is false and a
        /// warning is shown.
        /// </summary>
        protected bool GetFileFromProjectWise(out string fileName, string expectedExtension)
        {
            bool bReturningOk = false;
            // Passing false asks the parent model for the document without checking it out.
            Document document = ProjectWiseCheckOutInteractiveNonProjectFile(false);
            fileName = string.Empty;
            if (document != null)
            {
                if (document.LocalPath != null)
                {
                    fileName = document.LocalPath;
                    if (fileName.ToLower(CultureInfo.InvariantCulture).EndsWith(expectedExtension.ToLower(CultureInfo.InvariantCulture)))
                    {
                        bReturningOk = true;
                    }
                    else
                    {
                        MessageBox.Show(
                            TextManager.Current["IncorrectFileTypeChosenFromProjectwise", expectedExtension], 
                            ParentFormModel.ApplicationDescription.Label, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Warning);
                    }
                }
            }
            return bReturningOk;
        }

        /// <summary>
        /// Returns null without calling the parent model when ProjectWise is unavailable;
        /// VerifyProjectWiseAvailable has already shown the information message, so callers only
        /// need to test for null.
        /// </summary>
        protected Document ProjectWiseCheckOutInteractiveNonProjectFile(bool aboolCheckOut)
        {
            Document retDocument = null;
            if (VerifyProjectWiseAvailable())
            {
                retDocument = ParentFormModel.ProjectWiseCheckOutInteractiveNonProjectFile(aboolCheckOut);
            }
            return retDocument;
        }

        protected bool VerifyProjectWiseAvailable()
        {
            bool bIsAvailable = ParentFormModel.IsProjectWiseAvailable;

            if (!bIsAvailable)
            {
                MessageBoxLibrary.ShowProjectWiseInformation(this, ParentFormModel.ApplicationDescription.Label);
            }

            return bIsAvailable;
        }

        /// <summary>
        /// Names that do not begin with "pw:", in any letter case, are returned unchanged. A "pw:"
        /// name becomes whatever CopyOutFromProjectWise assigns when ProjectWise is available, and
        /// an empty string when it is not. A null filename throws when ToLowerInvariant is called.
        /// </summary>
        protected string GetPathsFromMMD(string filename)
        {
            string ret = filename;
            MXImporterFormModel mxImporterFormModel = (MXImporterFormModel)FormModel;
            if (filename.ToLowerInvariant().StartsWith("pw:"))
            {
                // try to copy out
                if (mxImporterFormModel.IsProjectWiseAvailable)
                    mxImporterFormModel.CopyOutFromProjectWise(filename, out ret);
                else
                    ret = string.Empty;
            }
            return ret;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Uses "as", so this property yields null rather than throwing when FormModel is not a
        /// SyrofenParentFormModel; the private property below uses a cast and throws instead.
        /// </summary>
        protected SyrofenParentFormModel ParentFormModel { get { return FormModel as SyrofenParentFormModel; } }
        private MXImporterFormModel MXImporterFormModel { get { return (MXImporterFormModel)FormModel; } }
        #endregion

        private void toolStripButtonPublicOpen_Click_1(object sender, EventArgs e)
        {
            string retPath = string.Empty;
            MXImporterFormModel mxImporterFormModel = (MXImporterFormModel)FormModel;
            
            // The text box changes only when the user confirms a folder; on cancel it keeps its
            // current path.
            if (GetPath("", ref retPath))
            {
                 PublicTextBox.Text = retPath;
            }
        }

        private void toolStripButtonPrivateOpen_Click_1(object sender, EventArgs e)
        {
            string retPath = string.Empty;
            MXImporterFormModel mxImporterFormModel = (MXImporterFormModel)FormModel;

            if (GetPath("", ref retPath))
            {
                PrivateTextBox.Text = retPath;
            }
        }

        /// <summary>
        /// Wired to the ItemClicked event of the whole project tool strip rather than to the
        /// button's Click event, so a click on any item of that strip opens the folder browser. The
        /// strip holds only the open button.
        /// </summary>
        private void toolStripProject_ItemClicked_1(object sender, ToolStripItemClickedEventArgs e)
        {
            string retPath = string.Empty;
            MXImporterFormModel mxImporterFormModel = (MXImporterFormModel)FormModel;

            if (GetPath("", ref retPath))
            {
                ProjectTextBox.Text = retPath;
            }
        }


        private void MXImporterForm_Load(object sender, EventArgs e)
        {

        }

        private void cboSchemeName_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void Helpbutton_Click(object sender, EventArgs e)
        {

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string strMsg = string.Empty;
            MXImporterFormModel mxImporterFormModel = (MXImporterFormModel)FormModel;

            // The three folder checks come first and stop at the first empty box, so the user sees
            // one error at a time, in public, project, private order.
            if (PublicTextBox.Text.Length == 0)
            {
                // No Public Style Directory Selection
                MessageBox.Show(TextManager.Current["MXPublicStylesPathSelectionError"], Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (ProjectTextBox.Text.Length == 0)
            {
                // No Project Style Directory Selection
                MessageBox.Show(TextManager.Current["MXProjectStylesPathSelectionError"], Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (PrivateTextBox.Text.Length == 0)
            {
                // No Private Style Directory Selection
                MessageBox.Show(TextManager.Current["MXPrivateStylesPathSelectionError"], Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // For drainage folder "D:\mx\DRAINAGE" and selected item "Storm" this gives
            // "D:\mx\DRAINAGE\Storm.drn"; a null selection concatenates as an empty string, giving
            // "D:\mx\DRAINAGE\.drn".
            string strFileDRN = m_cMXDRAINAGEPath + "\\" + cboSchemeName.SelectedItem + ".drn";

            // A new checker is built here instead of reusing the one from InitializeBindings, so
            // it carries the folders currently shown rather than the ones read at load time.
            MXFileChecker pMXFileChecker = new MXFileChecker();
            
            pMXFileChecker.Initialize(strFileDRN, PublicTextBox.Text, ProjectTextBox.Text, PrivateTextBox.Text);

            // Check and see if all files exist.
            if (!pMXFileChecker.CheckIRLFilesOK())
            {
                // One message box is shown for each missing IRL file, and then the handler returns
                // without running the later checks.
                for (int iCounter = 0; iCounter < pMXFileChecker.MissingIRLFiles.Count; iCounter++)
                {
                    MessageBox.Show(pMXFileChecker.MissingIRLFiles[iCounter] + TextManager.Current["MXMissingError"],
                        "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            
            if (mxImporterFormModel.ApplicationDescription.HmiProduct != HmiProductStormCad)
            {
                // A failed check whose message is "#NullOrEmptyError" is let through, and the next
                // check runs. Any other message is split as a full path, so "C:\styles\a.dpl"
                // reports file "a.dpl" in folder "C:\styles".
                if (!pMXFileChecker.CheckDPLFileOK(out strMsg)
                    && (strMsg != "#NullOrEmptyError"))
                {
                    string strPath = Path.GetDirectoryName(strMsg);
                    string strFileName = Path.GetFileName(strMsg);
                    MessageBox.Show(TextManager.Current["MXFileMissingError", new string[] { strFileName, strPath }],
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!pMXFileChecker.CheckDDLFileOK(out strMsg)
                    && (strMsg != "#NullOrEmptyError"))
                {
                    string strPath = Path.GetDirectoryName(strMsg);
                    string strFileName = Path.GetFileName(strMsg);
                    MessageBox.Show(TextManager.Current["MXFileMissingError", new string[] { strFileName, strPath }],
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!pMXFileChecker.CheckDCLFileOK(out strMsg)
                    && (strMsg != "#NullOrEmptyError"))
                {
                    string strPath = Path.GetDirectoryName(strMsg);
                    string strFileName = Path.GetFileName(strMsg);
                    MessageBox.Show(TextManager.Current["MXFileMissingError", new string[] { strFileName, strPath }],
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!pMXFileChecker.CheckDHLFileOK(out strMsg)
                    && (strMsg != "#NullOrEmptyError"))
                {
                    string strPath = Path.GetDirectoryName(strMsg);
                    string strFileName = Path.GetFileName(strMsg);
                    MessageBox.Show(TextManager.Current["MXFileMissingError", new string[] { strFileName, strPath }],
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // The PRM and INI checks run for every product, including the one that skips the four
            // checks above.
            if (!pMXFileChecker.CheckPRMFileOK(out strMsg)
                && (strMsg != "#NullOrEmptyError"))
            {
                string strPath = Path.GetDirectoryName(strMsg);
                string strFileName = Path.GetFileName(strMsg);
                MessageBox.Show(TextManager.Current["MXFileMissingError", new string[] { strFileName, strPath }],
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!pMXFileChecker.CheckINIFileOK(out strMsg)
                && (strMsg != "#NullOrEmptyError"))
            {
                string strPath = Path.GetDirectoryName(strMsg);
                string strFileName = Path.GetFileName(strMsg);
                MessageBox.Show(TextManager.Current["MXFileMissingError", new string[] { strFileName, strPath }],
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The model is updated before the .drn file is tested, so these values are already
            // written even when the form then closes with Cancel.
            mxImporterFormModel.MXPublicPath = PublicTextBox.Text;
            mxImporterFormModel.MXProjectPath = ProjectTextBox.Text;
            mxImporterFormModel.MXPrivatePath = PrivateTextBox.Text;
            mxImporterFormModel.MXImportProfiles = chkImportProfiles.Checked;
            mxImporterFormModel.MXImportGutters = chkImportGutters.Checked;

            // MXSchemeFile is set only when the .drn file exists; otherwise the form closes with
            // Cancel and the scheme file on the model is left unchanged.
            if (File.Exists(strFileDRN))
            {
                mxImporterFormModel.MXSchemeFile = strFileDRN;
                this.DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #region Designer

        /// <summary>
        /// Container for the three context menus, which are created with it so that Dispose
        /// releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label SchemeLabel;
        private System.Windows.Forms.CheckBox chkImportGutters;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripProject;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenProject;
        private System.Windows.Forms.Button Helpbutton;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label PublicLabel;
        private System.Windows.Forms.Label ProjectLabel;
        private System.Windows.Forms.Label PrivateLabel;
        private System.Windows.Forms.TextBox PublicTextBox;
        private System.Windows.Forms.TextBox ProjectTextBox;
        private System.Windows.Forms.TextBox PrivateTextBox;
        private System.Windows.Forms.ComboBox cboSchemeName;
        private System.Windows.Forms.CheckBox chkImportProfiles;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserPublic;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserProject;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserPrivate;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPublic;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenPublic;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPrivate;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenPrivate;
        private System.Windows.Forms.Panel panelPrivate;
        private System.Windows.Forms.Panel panelPublic;
        private System.Windows.Forms.Panel panelProject;
        private System.Windows.Forms.ToolStrip toolStripPublic;
        private System.Windows.Forms.ToolStripButton toolStripButtonPublicOpen;
        private System.Windows.Forms.ToolStrip toolStripPrivate;
        private System.Windows.Forms.ToolStripButton toolStripButtonPrivateOpen;
        private System.Windows.Forms.ToolStrip toolStripProject;
        private System.Windows.Forms.ToolStripButton toolStripButtonProjectOpen;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handlers wired here are btnOK and btnCancel Click, the scheme list's
        /// SelectedIndexChanged, the public and private open buttons' Click, the project strip's
        /// ItemClicked, and the form's Load; the context-menu items get none. Layout is suspended
        /// while resources are applied and resumed at the end in child-to-parent order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MXImporterForm));
            this.SchemeLabel = new System.Windows.Forms.Label();
            this.chkImportGutters = new System.Windows.Forms.CheckBox();
            this.contextMenuStripProject = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOpenProject = new System.Windows.Forms.ToolStripMenuItem();
            this.Helpbutton = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.PublicLabel = new System.Windows.Forms.Label();
            this.ProjectLabel = new System.Windows.Forms.Label();
            this.PrivateLabel = new System.Windows.Forms.Label();
            this.PublicTextBox = new System.Windows.Forms.TextBox();
            this.ProjectTextBox = new System.Windows.Forms.TextBox();
            this.PrivateTextBox = new System.Windows.Forms.TextBox();
            this.cboSchemeName = new System.Windows.Forms.ComboBox();
            this.chkImportProfiles = new System.Windows.Forms.CheckBox();
            this.folderBrowserPublic = new System.Windows.Forms.FolderBrowserDialog();
            this.btnCancel = new System.Windows.Forms.Button();
            this.folderBrowserProject = new System.Windows.Forms.FolderBrowserDialog();
            this.folderBrowserPrivate = new System.Windows.Forms.FolderBrowserDialog();
            this.contextMenuStripPublic = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOpenPublic = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripPrivate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOpenPrivate = new System.Windows.Forms.ToolStripMenuItem();
            this.panelPrivate = new System.Windows.Forms.Panel();
            this.toolStripPrivate = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonPrivateOpen = new System.Windows.Forms.ToolStripButton();
            this.panelPublic = new System.Windows.Forms.Panel();
            this.toolStripPublic = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonPublicOpen = new System.Windows.Forms.ToolStripButton();
            this.panelProject = new System.Windows.Forms.Panel();
            this.toolStripProject = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonProjectOpen = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStripProject.SuspendLayout();
            this.contextMenuStripPublic.SuspendLayout();
            this.contextMenuStripPrivate.SuspendLayout();
            this.panelPrivate.SuspendLayout();
            this.toolStripPrivate.SuspendLayout();
            this.panelPublic.SuspendLayout();
            this.toolStripPublic.SuspendLayout();
            this.panelProject.SuspendLayout();
            this.toolStripProject.SuspendLayout();
            this.SuspendLayout();
            // 
            // SchemeLabel
            // 
            resources.ApplyResources(this.SchemeLabel, "SchemeLabel");
            this.SchemeLabel.Name = "SchemeLabel";
            this.helpProviderSyrofenForm.SetShowHelp(this.SchemeLabel, ((bool)(resources.GetObject("SchemeLabel.ShowHelp"))));
            // 
            // chkImportGutters
            // 
            resources.ApplyResources(this.chkImportGutters, "chkImportGutters");
            this.chkImportGutters.Name = "chkImportGutters";
            this.chkImportGutters.UseVisualStyleBackColor = true;
            // 
            // contextMenuStripProject
            // 
            this.contextMenuStripProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpenProject});
            this.contextMenuStripProject.Name = "contextMenuStripPreferences";
            resources.ApplyResources(this.contextMenuStripProject, "contextMenuStripProject");
            // 
            // toolStripMenuItemOpenProject
            // 
            this.toolStripMenuItemOpenProject.Name = "toolStripMenuItemOpenProject";
            resources.ApplyResources(this.toolStripMenuItemOpenProject, "toolStripMenuItemOpenProject");
            // 
            // Helpbutton
            // 
            resources.ApplyResources(this.Helpbutton, "Helpbutton");
            this.Helpbutton.Name = "Helpbutton";
            this.helpProviderSyrofenForm.SetShowHelp(this.Helpbutton, ((bool)(resources.GetObject("Helpbutton.ShowHelp"))));
            this.Helpbutton.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // PublicLabel
            // 
            resources.ApplyResources(this.PublicLabel, "PublicLabel");
            this.PublicLabel.Name = "PublicLabel";
            this.helpProviderSyrofenForm.SetShowHelp(this.PublicLabel, ((bool)(resources.GetObject("PublicLabel.ShowHelp"))));
            // 
            // ProjectLabel
            // 
            resources.ApplyResources(this.ProjectLabel, "ProjectLabel");
            this.ProjectLabel.Name = "ProjectLabel";
            this.helpProviderSyrofenForm.SetShowHelp(this.ProjectLabel, ((bool)(resources.GetObject("ProjectLabel.ShowHelp"))));
            // 
            // PrivateLabel
            // 
            resources.ApplyResources(this.PrivateLabel, "PrivateLabel");
            this.PrivateLabel.Name = "PrivateLabel";
            this.helpProviderSyrofenForm.SetShowHelp(this.PrivateLabel, ((bool)(resources.GetObject("PrivateLabel.ShowHelp"))));
            // 
            // PublicTextBox
            // 
            resources.ApplyResources(this.PublicTextBox, "PublicTextBox");
            this.PublicTextBox.Name = "PublicTextBox";
            this.PublicTextBox.ReadOnly = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.PublicTextBox, ((bool)(resources.GetObject("PublicTextBox.ShowHelp"))));
            // 
            // ProjectTextBox
            // 
            resources.ApplyResources(this.ProjectTextBox, "ProjectTextBox");
            this.ProjectTextBox.Name = "ProjectTextBox";
            this.ProjectTextBox.ReadOnly = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.ProjectTextBox, ((bool)(resources.GetObject("ProjectTextBox.ShowHelp"))));
            // 
            // PrivateTextBox
            // 
            resources.ApplyResources(this.PrivateTextBox, "PrivateTextBox");
            this.PrivateTextBox.Name = "PrivateTextBox";
            this.PrivateTextBox.ReadOnly = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.PrivateTextBox, ((bool)(resources.GetObject("PrivateTextBox.ShowHelp"))));
            // 
            // cboSchemeName
            // 
            this.cboSchemeName.AllowDrop = true;
            this.cboSchemeName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSchemeName.FormattingEnabled = true;
            resources.ApplyResources(this.cboSchemeName, "cboSchemeName");
            this.cboSchemeName.Name = "cboSchemeName";
            this.cboSchemeName.SelectedIndexChanged += new System.EventHandler(this.cboSchemeName_SelectedIndexChanged);
            // 
            // chkImportProfiles
            // 
            resources.ApplyResources(this.chkImportProfiles, "chkImportProfiles");
            this.chkImportProfiles.Name = "chkImportProfiles";
            this.helpProviderSyrofenForm.SetShowHelp(this.chkImportProfiles, ((bool)(resources.GetObject("chkImportProfiles.ShowHelp"))));
            this.chkImportProfiles.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // contextMenuStripPublic
            // 
            this.contextMenuStripPublic.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpenPublic});
            this.contextMenuStripPublic.Name = "contextMenuStripPreferences";
            this.helpProviderSyrofenForm.SetShowHelp(this.contextMenuStripPublic, ((bool)(resources.GetObject("contextMenuStripPublic.ShowHelp"))));
            resources.ApplyResources(this.contextMenuStripPublic, "contextMenuStripPublic");
            // 
            // toolStripMenuItemOpenPublic
            // 
            this.toolStripMenuItemOpenPublic.Name = "toolStripMenuItemOpenPublic";
            resources.ApplyResources(this.toolStripMenuItemOpenPublic, "toolStripMenuItemOpenPublic");
            // 
            // contextMenuStripPrivate
            // 
            this.contextMenuStripPrivate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpenPrivate});
            this.contextMenuStripPrivate.Name = "contextMenuStripPreferences";
            this.helpProviderSyrofenForm.SetShowHelp(this.contextMenuStripPrivate, ((bool)(resources.GetObject("contextMenuStripPrivate.ShowHelp"))));
            resources.ApplyResources(this.contextMenuStripPrivate, "contextMenuStripPrivate");
            // 
            // toolStripMenuItemOpenPrivate
            // 
            this.toolStripMenuItemOpenPrivate.Name = "toolStripMenuItemOpenPrivate";
            resources.ApplyResources(this.toolStripMenuItemOpenPrivate, "toolStripMenuItemOpenPrivate");
            // 
            // panelPrivate
            // 
            this.panelPrivate.Controls.Add(this.toolStripPrivate);
            resources.ApplyResources(this.panelPrivate, "panelPrivate");
            this.panelPrivate.Name = "panelPrivate";
            // 
            // toolStripPrivate
            // 
            resources.ApplyResources(this.toolStripPrivate, "toolStripPrivate");
            this.toolStripPrivate.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPrivate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPrivateOpen});
            this.toolStripPrivate.Name = "toolStripPrivate";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolStripPrivate, ((bool)(resources.GetObject("toolStripPrivate.ShowHelp"))));
            // 
            // toolStripButtonPrivateOpen
            // 
            this.toolStripButtonPrivateOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPrivateOpen, "toolStripButtonPrivateOpen");
            this.toolStripButtonPrivateOpen.Name = "toolStripButtonPrivateOpen";
            this.toolStripButtonPrivateOpen.Click += new System.EventHandler(this.toolStripButtonPrivateOpen_Click_1);
            // 
            // panelPublic
            // 
            this.panelPublic.Controls.Add(this.toolStripPublic);
            resources.ApplyResources(this.panelPublic, "panelPublic");
            this.panelPublic.Name = "panelPublic";
            // 
            // toolStripPublic
            // 
            resources.ApplyResources(this.toolStripPublic, "toolStripPublic");
            this.toolStripPublic.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPublic.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPublicOpen});
            this.toolStripPublic.Name = "toolStripPublic";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolStripPublic, ((bool)(resources.GetObject("toolStripPublic.ShowHelp"))));
            // 
            // toolStripButtonPublicOpen
            // 
            this.toolStripButtonPublicOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPublicOpen, "toolStripButtonPublicOpen");
            this.toolStripButtonPublicOpen.Name = "toolStripButtonPublicOpen";
            this.toolStripButtonPublicOpen.Click += new System.EventHandler(this.toolStripButtonPublicOpen_Click_1);
            // 
            // panelProject
            // 
            this.panelProject.Controls.Add(this.toolStripProject);
            resources.ApplyResources(this.panelProject, "panelProject");
            this.panelProject.Name = "panelProject";
            // 
            // toolStripProject
            // 
            resources.ApplyResources(this.toolStripProject, "toolStripProject");
            this.toolStripProject.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonProjectOpen});
            this.toolStripProject.Name = "toolStripProject";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolStripProject, ((bool)(resources.GetObject("toolStripProject.ShowHelp"))));
            this.toolStripProject.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripProject_ItemClicked_1);
            // 
            // toolStripButtonProjectOpen
            // 
            this.toolStripButtonProjectOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonProjectOpen, "toolStripButtonProjectOpen");
            this.toolStripButtonProjectOpen.Name = "toolStripButtonProjectOpen";
            // 
            // MXImporterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.panelPublic);
            this.Controls.Add(this.chkImportProfiles);
            this.Controls.Add(this.cboSchemeName);
            this.Controls.Add(this.PublicLabel);
            this.Controls.Add(this.ProjectLabel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.PrivateLabel);
            this.Controls.Add(this.PublicTextBox);
            this.Controls.Add(this.ProjectTextBox);
            this.Controls.Add(this.panelProject);
            this.Controls.Add(this.PrivateTextBox);
            this.Controls.Add(this.panelPrivate);
            this.Controls.Add(this.chkImportGutters);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.Helpbutton);
            this.Controls.Add(this.SchemeLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MXImporterForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.MXImporterForm_Load);
            this.contextMenuStripProject.ResumeLayout(false);
            this.contextMenuStripPublic.ResumeLayout(false);
            this.contextMenuStripPrivate.ResumeLayout(false);
            this.panelPrivate.ResumeLayout(false);
            this.panelPrivate.PerformLayout();
            this.toolStripPrivate.ResumeLayout(false);
            this.toolStripPrivate.PerformLayout();
            this.panelPublic.ResumeLayout(false);
            this.panelPublic.PerformLayout();
            this.toolStripPublic.ResumeLayout(false);
            this.toolStripPublic.PerformLayout();
            this.panelProject.ResumeLayout(false);
            this.panelProject.PerformLayout();
            this.toolStripProject.ResumeLayout(false);
            this.toolStripProject.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
