/*
 * Shows an about dialog for the application, with a banner image, product, company, build, license
 * and trademark text, and buttons for legal notices and feature-level changes. The controls are
 * built and placed from the form's resources in InitializeComponent. The base SyrofenForm then
 * calls the overridden hooks: InitializeVisually picks the banner and the feature-level button's
 * visibility, and InitializeText fills the labels from the AboutBoxFormModel that the base holds
 * as FormModel. Several hooks cast FormModel to AboutBoxFormModel, so the form needs that model
 * type. The license label is refreshed again whenever the base asks for bound controls to be
 * refreshed, and the whole text is refreshed after a successful feature-level change.
 */
using BUDDIAccessor = Syrofen.Support.Support.BUDDIAccessor;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Support.Actions;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    public class AboutBoxFormXM : SyrofenForm
    {
        /// <summary>
        /// Disposed in Dispose; the null check there covers the case where it was never assigned.
        /// </summary>
        private System.ComponentModel.Container components;
        private Label labelRegisteredTo;
        private Label labelCompanyCityState;
        private Label labelCompanyAddress;
        private Label labelCompanyName;
        private Label labelProductAndVersion;
        private Label labelCopyright;
        private Button buttonOK;
        private Label labelBuild;
        private Label labelLicenseInfo;
        private Label labelTrademark;
        private Button buttonPatent;
        private Label label1;
        private Button buttonChangeFeatureLevel;
        private PictureBox AboutBoxFormBanner;

        public AboutBoxFormXM(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBoxFormXM));
            this.labelRegisteredTo = new System.Windows.Forms.Label();
            this.labelCompanyCityState = new System.Windows.Forms.Label();
            this.labelCompanyAddress = new System.Windows.Forms.Label();
            this.labelCompanyName = new System.Windows.Forms.Label();
            this.labelProductAndVersion = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelBuild = new System.Windows.Forms.Label();
            this.AboutBoxFormBanner = new System.Windows.Forms.PictureBox();
            this.labelLicenseInfo = new System.Windows.Forms.Label();
            this.labelTrademark = new System.Windows.Forms.Label();
            this.buttonPatent = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonChangeFeatureLevel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.AboutBoxFormBanner)).BeginInit();
            this.SuspendLayout();
            // 
            // labelRegisteredTo
            // 
            resources.ApplyResources(this.labelRegisteredTo, "labelRegisteredTo");
            this.labelRegisteredTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelRegisteredTo.Name = "labelRegisteredTo";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelRegisteredTo, ((bool)(resources.GetObject("labelRegisteredTo.ShowHelp"))));
            this.labelRegisteredTo.UseMnemonic = false;
            // 
            // labelCompanyCityState
            // 
            resources.ApplyResources(this.labelCompanyCityState, "labelCompanyCityState");
            this.labelCompanyCityState.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelCompanyCityState.Name = "labelCompanyCityState";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelCompanyCityState, ((bool)(resources.GetObject("labelCompanyCityState.ShowHelp"))));
            this.labelCompanyCityState.UseMnemonic = false;
            // 
            // labelCompanyAddress
            // 
            resources.ApplyResources(this.labelCompanyAddress, "labelCompanyAddress");
            this.labelCompanyAddress.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelCompanyAddress.Name = "labelCompanyAddress";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelCompanyAddress, ((bool)(resources.GetObject("labelCompanyAddress.ShowHelp"))));
            this.labelCompanyAddress.UseMnemonic = false;
            // 
            // labelCompanyName
            // 
            resources.ApplyResources(this.labelCompanyName, "labelCompanyName");
            this.labelCompanyName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelCompanyName.Name = "labelCompanyName";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelCompanyName, ((bool)(resources.GetObject("labelCompanyName.ShowHelp"))));
            this.labelCompanyName.UseMnemonic = false;
            // 
            // labelProductAndVersion
            // 
            resources.ApplyResources(this.labelProductAndVersion, "labelProductAndVersion");
            this.labelProductAndVersion.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelProductAndVersion.Name = "labelProductAndVersion";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelProductAndVersion, ((bool)(resources.GetObject("labelProductAndVersion.ShowHelp"))));
            // 
            // labelCopyright
            // 
            resources.ApplyResources(this.labelCopyright, "labelCopyright");
            this.labelCopyright.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelCopyright.Name = "labelCopyright";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelCopyright, ((bool)(resources.GetObject("labelCopyright.ShowHelp"))));
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            // 
            // labelBuild
            // 
            resources.ApplyResources(this.labelBuild, "labelBuild");
            this.labelBuild.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelBuild.Name = "labelBuild";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelBuild, ((bool)(resources.GetObject("labelBuild.ShowHelp"))));
            // 
            // AboutBoxFormBanner
            // 
            resources.ApplyResources(this.AboutBoxFormBanner, "AboutBoxFormBanner");
            this.AboutBoxFormBanner.Name = "AboutBoxFormBanner";
            this.helpProviderSyrofenForm.SetShowHelp(this.AboutBoxFormBanner, ((bool)(resources.GetObject("AboutBoxFormBanner.ShowHelp"))));
            this.AboutBoxFormBanner.TabStop = false;
            // 
            // labelLicenseInfo
            // 
            resources.ApplyResources(this.labelLicenseInfo, "labelLicenseInfo");
            this.labelLicenseInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelLicenseInfo.Name = "labelLicenseInfo";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelLicenseInfo, ((bool)(resources.GetObject("labelLicenseInfo.ShowHelp"))));
            // 
            // labelTrademark
            // 
            resources.ApplyResources(this.labelTrademark, "labelTrademark");
            this.labelTrademark.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelTrademark.Name = "labelTrademark";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelTrademark, ((bool)(resources.GetObject("labelTrademark.ShowHelp"))));
            // 
            // buttonPatent
            // 
            resources.ApplyResources(this.buttonPatent, "buttonPatent");
            this.buttonPatent.Name = "buttonPatent";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonPatent, ((bool)(resources.GetObject("buttonPatent.ShowHelp"))));
            this.buttonPatent.Click += new System.EventHandler(this.buttonPatent_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            // 
            // buttonChangeFeatureLevel
            // 
            resources.ApplyResources(this.buttonChangeFeatureLevel, "buttonChangeFeatureLevel");
            this.buttonChangeFeatureLevel.Name = "buttonChangeFeatureLevel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonChangeFeatureLevel, ((bool)(resources.GetObject("buttonChangeFeatureLevel.ShowHelp"))));
            this.buttonChangeFeatureLevel.Click += new System.EventHandler(this.buttonChangeFeatureLevel_Click);
            // 
            // AboutBoxFormXM
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonOK;
            this.Controls.Add(this.buttonChangeFeatureLevel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonPatent);
            this.Controls.Add(this.labelTrademark);
            this.Controls.Add(this.labelBuild);
            this.Controls.Add(this.labelCompanyCityState);
            this.Controls.Add(this.labelCompanyAddress);
            this.Controls.Add(this.labelCompanyName);
            this.Controls.Add(this.AboutBoxFormBanner);
            this.Controls.Add(this.labelRegisteredTo);
            this.Controls.Add(this.labelProductAndVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelLicenseInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBoxFormXM";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.AboutBoxFormBanner)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// These three overrides are left empty, so the form adds no bindings or event wiring of
        /// its own beyond the Click handlers set in InitializeComponent.
        /// </summary>
        protected override void InitializeBindings()
        {
        }

        protected override void InitializeEvents()
        {
        }

        protected override void DisposeEvents()
        {
        }

        protected override void InitializeVisually()
        {
            // The banner key is the model's BannerName in lower case. The existence check uses the
            // one-argument indexer, while the load passes the GraphicResourceManager's own
            // assembly. When the check returns null, the "fillinbanner" image from that assembly
            // is used instead.
            if (Syrofen.Support.Support.GraphicResourceManager.Current[((AboutBoxFormModel)FormModel).BannerName.ToLowerInvariant()] != null)
            {
                AboutBoxFormBanner.Image = (Bitmap)Syrofen.Support.Support.GraphicResourceManager.Current[((AboutBoxFormModel)FormModel).BannerName.ToLowerInvariant(), 
                    System.Reflection.Assembly.GetAssembly(typeof(Syrofen.Support.Support.GraphicResourceManager))];
            }
            else
            {
                AboutBoxFormBanner.Image = (Bitmap)Syrofen.Support.Support.GraphicResourceManager.Current["fillinbanner", 
                    System.Reflection.Assembly.GetAssembly(typeof(Syrofen.Support.Support.GraphicResourceManager))];
            }

            // The button shows only when all three hold. Short-circuiting stops the Product access
            // when there is no active license.
            buttonChangeFeatureLevel.Visible
                = FormModel.LicensedFeatureSet.GetActiveLicense() != null
                    && FormModel.LicensedFeatureSet.GetActiveLicense().Product.OffersFeatures
                    && ((AboutBoxFormModel)FormModel).SupportsInProductFeatureLevelChange;
        }

        protected override void InitializeText()
        {
            AboutBoxFormModel model = (AboutBoxFormModel) FormModel;

            // The title comes from a localized template that takes the application's label as its
            // argument.
            this.Text = TextManager.Current["hfwff.AboutApplicationDescription", model.ApplicationDescription.Label];

            labelProductAndVersion.Text = model.ApplicationDescription.LabelTrademarked;
            labelCopyright.Text = model.ApplicationDescription.Copyright;

            ICompanyInformation companyInformation = model.ApplicationDescription.CompanyInformation;
            labelCompanyName.Text = companyInformation.CompanyName;
            labelCompanyAddress.Text = companyInformation.CompanyAddress;
            labelCompanyCityState.Text = companyInformation.CompanyCityState;

            // The same call runs from RefreshBoundControls, so the license text stays current
            // after the first fill.
            RefreshLicenseInfo(model);

            // The fair-use text always comes first. Then either the localized default notice,
            // built from LabelShort, or the application's own TrademarkNotice is appended when
            // that notice is non-empty.
            labelTrademark.Text = TextManager.Current["fairUseNotice"];

            if (String.IsNullOrEmpty(model.ApplicationDescription.TrademarkNotice))
            {
                labelTrademark.Text += TextManager.Current["trademarkNotice", model.ApplicationDescription.LabelShort];
            }
            else
            {
                labelTrademark.Text += model.ApplicationDescription.TrademarkNotice;
            }

            labelBuild.Text = model.ApplicationDescription.BuildDescription;

            // The control's Name is the text key, so renaming the button changes which string is
            // looked up.
            buttonChangeFeatureLevel.Text = TextManager.Current[buttonChangeFeatureLevel.Name];
        }

        /// <summary>
        /// Only the license label is refreshed here; the other labels keep the values set by
        /// InitializeText.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            RefreshLicenseInfo((AboutBoxFormModel)FormModel);
        }

        protected string ServiceTicketLink
        {
            get { return "www.vendor.example/serviceticketmanager"; }
        }

        private void RefreshLicenseInfo(AboutBoxFormModel formModel)
        {
            labelLicenseInfo.Text = formModel.LicenseInfo();
        }

        #region Events
        protected override void SyrofenForm_Load(object sender, System.EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);
            // After the base load, both the thread's current cursor and the form's own cursor are
            // reset to the default.
            Cursor.Current = Cursors.Default;
            this.Cursor = Cursors.Default;
        }

        private void labelEmail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            BUDDIAccessor bAccessor = new BUDDIAccessor();
            string url = bAccessor.GetURLFromBUDDI("HandH_ServiceTicketLink");

            if (String.IsNullOrEmpty(url))
            {
                url = "http://" + ServiceTicketLink;
            }

            Process.Start(url);
        }


        #endregion //Events

        private void buttonPatent_Click(object sender, EventArgs e)
        {
            string strMessage = String.Empty;

            // Blank lines go only between parts that are present. With patents and
            // acknowledgements, the message is patent notice, blank line, legal notice, blank
            // line, acknowledgements; with neither, it is the legal notice alone.
            if (FormModel.ApplicationDescription.Patents.Length > 0)
            {
                strMessage = TextManager.Current["patentNotice",
                    FormModel.ApplicationDescription.Patents];
                strMessage += Environment.NewLine + Environment.NewLine;
            }

            strMessage += TextManager.Current["legalNotice"];

            if (FormModel.ApplicationDescription.Acknowledgements.Length > 0)
            {
                strMessage += Environment.NewLine + Environment.NewLine;
                strMessage += TextManager.Current["acknowledgements", 
                    FormModel.ApplicationDescription.Acknowledgements];
            }

            LegalAndPatentNoticesForm formLPN = new LegalAndPatentNoticesForm(strMessage);
            // The extra terms-of-use links appear only when the model reports a mapping
            // application.
            formLPN.ShowBingMapsTermsOfUseLinks = ((AboutBoxFormModel)FormModel).IsMappingApplicationModel;
            formLPN.ShowDialog(this);
        }

        private void buttonChangeFeatureLevel_Click(object sender, EventArgs e)
        {
            // Execute returns true when the selector tool reports a change. On true only the text
            // is rebuilt, which includes the license label; the button's visibility from
            // InitializeVisually is not recomputed.
            bool dialogResult = FormModel.GetActionFactory<UIActionFactory>()
                .GetOpenFeatureLevelSelectorToolAction(this).Execute();

            if (dialogResult)
            {
                InitializeText();
            }
        }
    }
}
