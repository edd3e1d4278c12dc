/*
 * Shows a modal license notice with a hyperlink, a feature list, a summary and an acknowledgement
 * check box, and remembers the answer for each prompt key. Show first asks the stored-response
 * manager for a saved answer and returns it without any UI. Otherwise CreateForm builds the form,
 * Initialize fills it and lays it out, and ShowAndGetResponse runs the dialog, saves the result
 * when the user opts out of future prompts, and reports the acknowledgement state.
 * AdjustLayoutForText grows each text control to fit its text and pushes the control below it
 * down.
 */
using BUDDIAccessor = Syrofen.Support.Support.BUDDIAccessor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Support;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Forms;

using Support = Syrofen.Support.Support;
public class EntitlementLicenseMessageForm : Form
{
    /// <summary>
    /// Set in Initialize, used as the window icon, and drawn by the Paint handler at the placement
    /// panel's position.
    /// </summary>
    private Icon m_icon;

    #region Constructors

    public EntitlementLicenseMessageForm()
    {
        InitializeComponent();
    }

    #endregion    

    #region Statics

    public static DialogResult Show(PromptKey key, IWin32Window ownerWindow, string textWithLink,
        int linkStart, int linkLength, string BUDDILinkName, string defaultURL,
        string features,
        string text, string caption, bool acknowledged, out bool?wasAcknowledged, bool onTop = false)
    {
        // Left null on the stored-response path, so a caller can tell that no dialog was shown
        // apart from a shown dialog whose box was left unticked.
        wasAcknowledged = null;

        if (ResponseExists(key, out DialogResult response))
        {
            return response;
        }
        else
        {
            EntitlementLicenseMessageForm form = CreateForm(textWithLink, linkStart, linkLength, BUDDILinkName, defaultURL, features, text, caption, acknowledged, onTop);
            return form.ShowAndGetResponse(key, ownerWindow, out wasAcknowledged);
        }
    }

    private DialogResult ShowAndGetResponse(PromptKey key, IWin32Window ownerWindow, out bool? wasAcknowledged)
    {
        DialogResult response;

        if (ownerWindow != null)
        {
            response = ShowDialog(ownerWindow);
        }
        else
        {
            response = ShowDialog();
        }

        // A result is saved only when the opt-out box is ticked; the next Show with the same key
        // then gets this result from ResponseExists and shows nothing.
        if (checkBoxDoNotPromptAgain.Checked)
        {
            // The manager stores MessageHandlerResult values, so the dialog result is converted
            // here and converted back in ResponseExists.
            MessageHandlerResult result = StoredResponseMessageBox.ConvertDialogResultToMessageHandlerResult(response);
            StoredResponseManager.Current.SetStoredResponse(key, result);
        }

        wasAcknowledged = checkBoxAcknowledgement.Checked;

        return response;
    }

    private static EntitlementLicenseMessageForm CreateForm(string textWithLink, int linkStart, int linkLength, string BUDDILinkName, string defaultURL, string features, string text, string caption, bool acknowledged, bool onTop)
    {
        EntitlementLicenseMessageForm form = new EntitlementLicenseMessageForm();
        form.Initialize(textWithLink, linkStart, linkLength, BUDDILinkName, defaultURL, features, text, caption, acknowledged, onTop);
        return form;
    }
    private void Initialize(string textWithLink, int linkStart, int linkLength, string BUDDILinkName, string defaultURL, string features, string text, string caption, bool acknowledged, bool onTop)
    {
        SuspendLayout();
        // LinkArea is applied to the trimmed text, so linkStart and linkLength must be offsets
        // into textWithLink after trimming.
        linkLabel1.Text = textWithLink.Trim();
        linkLabel1.LinkArea = new LinkArea(linkStart, linkLength);
        // The link made by LinkArea carries the fallback URL, and the label's own Tag carries the
        // lookup name; linkLabel1_LinkClicked reads both.
        linkLabel1.Links[0].Tag = defaultURL;
        linkLabel1.Tag = BUDDILinkName;
        labelEntitlementFeatures.Text = features.Trim();
        promptLabel2.Text = text.Trim();
        Text = caption.Trim();
        // These captions are looked up in TextManager by control Name, so renaming a control
        // changes its text key.
        checkBoxAcknowledgement.Text = Support.TextManager.Current[checkBoxAcknowledgement.Name];
        checkBoxAcknowledgement.Checked = acknowledged;
        checkBoxDoNotPromptAgain.Text = Support.TextManager.Current[checkBoxDoNotPromptAgain.Name];
        buttonOK.Text = Support.TextManager.Current[buttonOK.Name];

        AcceptButton = buttonOK;
        // Both Enter and Esc act through the OK button, which is the only button.
        CancelButton = buttonOK;

        // Runs after every text is assigned because it measures them; the acknowledgement box is
        // measured from its localized Text.
        AdjustLayoutForText(textWithLink, features, text, checkBoxAcknowledgement.Text);

        m_icon = SystemIcons.Information;

        checkBoxAcknowledgement.CheckAlign = ContentAlignment.TopLeft;
        checkBoxAcknowledgement.Select();
        TopMost = onTop;
        ShowInTaskbar = true;
        Icon = m_icon;
        ResumeLayout();
    }
    private void AdjustLayoutForText(string textWithLink, string features, string summary, string acknowledgement)
    {
        // Reading Handle creates the window handle if it does not exist yet, so text can be
        // measured before the form is shown.
        using (var g = Graphics.FromHwnd(this.Handle))
        {
            //Adjust for hyperlink size
            var measure = g.MeasureString(textWithLink, linkLabel1.Font, linkLabel1.Size.Width);
            // The measured height is divided by the DPI factor DpiY/96, floored at the current
            // height, then reduced by 3. For example, at 144 DPI a 60 px measure becomes 40; with
            // a 26 px label the height is 40 - 3 = 37, and the features label moves down by
            // yOffset 11. When the text fits, the label shrinks by 3 and the next control moves up
            // by 3.
            measure.Height = Math.Max(linkLabel1.Size.Height, measure.Height / (g.DpiY / 96f)) - 3;
            int yOffset = (int)Math.Ceiling(measure.Height) - linkLabel1.Size.Height;
            linkLabel1.Size = new Size(linkLabel1.Size.Width, (int)Math.Ceiling(measure.Height));

            OffsetControl(labelEntitlementFeatures, yOffset);


            //Adjust for entitlement label size
            measure = g.MeasureString(features, labelEntitlementFeatures.Font, labelEntitlementFeatures.Size.Width);
            measure.Height = Math.Max(labelEntitlementFeatures.Size.Height, measure.Height / (g.DpiY / 96f));
            yOffset = (int)Math.Ceiling(measure.Height) - labelEntitlementFeatures.Size.Height;
            labelEntitlementFeatures.Size = new Size(labelEntitlementFeatures.Size.Width, (int)Math.Ceiling(measure.Height));

            OffsetControl(promptLabel2, yOffset);

            //Adjust for label size
            measure = g.MeasureString(summary, promptLabel2.Font, promptLabel2.Size.Width);
            measure.Height = Math.Max(promptLabel2.Size.Height, measure.Height / (g.DpiY / 96f));
            yOffset = (int)Math.Ceiling(measure.Height) - promptLabel2.Size.Height;
            promptLabel2.Size = new Size(promptLabel2.Size.Width, (int)Math.Ceiling(measure.Height));

            //Adjust for acknowledgement size
            measure = g.MeasureString(checkBoxAcknowledgement.Text, checkBoxAcknowledgement.Font, checkBoxAcknowledgement.Size.Width);
            measure.Height = Math.Max(checkBoxAcknowledgement.Height, measure.Height / (g.DpiY / 96f));
            yOffset = (int)Math.Ceiling(measure.Height) - checkBoxAcknowledgement.Size.Height;
            checkBoxAcknowledgement.Size = new Size(checkBoxAcknowledgement.Size.Width, (int)Math.Ceiling(measure.Height));

            OffsetControl(buttonOK, yOffset);
            // The button and the opt-out box move by the same offset, which keeps them level with
            // each other.
            OffsetControl(checkBoxDoNotPromptAgain, yOffset);

            // Size is the outer window size, including the title bar and borders, so the fixed 54
            // px past the button's bottom must cover those as well as a margin.
            int height = buttonOK.Location.Y + buttonOK.Size.Height + 54; //buttonOk Location is bottommost in the Y dimension

            Size = new Size(Size.Width, height);
        }
    }
    private void OffsetControl(Control control, int yOffset)
    {
        control.Location = new Point(control.Location.X, control.Location.Y + yOffset);
    }
    private static bool ResponseExists(PromptKey key, out DialogResult response)
    {
        // DialogResult.None is what callers get when no response is stored.
        response = DialogResult.None;
        bool exists = StoredResponseManager.Current.HasStoredResponse(key);
        if (exists)
        {
            response = StoredResponseMessageBox.ConvertMessageHandlerResultToDialogResult(
                            StoredResponseManager.Current.StoredResponse(key));
        }

        return exists;
    }
    #endregion

    #region Event Handlers
    private void EntitlementLicenseMessageForm_Paint(object sender, PaintEventArgs e)
    {
        if (m_icon != null)
        {
            e.Graphics.DrawIcon(m_icon, this.panelForIconPlacement.Location.X, this.panelForIconPlacement.Location.Y);
        }
    }
    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        string name = linkLabel1.Tag as string;
        BUDDIAccessor url = new BUDDIAccessor();
        // Uses the URL found by name when the lookup returns one, and otherwise falls back to the
        // default URL stored on the clicked link.
        string URL = url.GetURLFromBUDDI(name);
        if (String.IsNullOrEmpty(URL))
        {
            URL = (string)e.Link.Tag;
        }
        // UseShellExecute makes the URL open with the system's default handler instead of being
        // run as an executable.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(URL) { UseShellExecute = true });
    }
    private void checkBoxAcknowledgement_CheckedChanged(object sender, EventArgs e)
    {
        // OK is usable only while the acknowledgement box is ticked, so neither the button nor
        // Enter or Esc can close the dialog without it.
        buttonOK.Enabled = checkBoxAcknowledgement.Checked;
    }
    #endregion

    #region Disposal
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion 

    #region Designer generated code

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Panel panelForIconPlacement;
    private System.Windows.Forms.CheckBox checkBoxDoNotPromptAgain;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.LinkLabel linkLabel1;
    private System.Windows.Forms.Label labelEntitlementFeatures;
    private System.Windows.Forms.Label promptLabel2;
    private System.Windows.Forms.CheckBox checkBoxAcknowledgement;

    private void InitializeComponent()
    {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EntitlementLicenseMessageForm));
            panelForIconPlacement = new Panel();
            checkBoxDoNotPromptAgain = new CheckBox();
            buttonOK = new Button();
            linkLabel1 = new LinkLabel();
            labelEntitlementFeatures = new Label();
            promptLabel2 = new Label();
            checkBoxAcknowledgement = new CheckBox();
            SuspendLayout();
            // 
            // panelForIconPlacement
            // 
            resources.ApplyResources(panelForIconPlacement, "panelForIconPlacement");
            panelForIconPlacement.Name = "panelForIconPlacement";
            // 
            // checkBoxDoNotPromptAgain
            // 
            resources.ApplyResources(checkBoxDoNotPromptAgain, "checkBoxDoNotPromptAgain");
            checkBoxDoNotPromptAgain.Name = "checkBoxDoNotPromptAgain";
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Name = "buttonOK";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(linkLabel1, "linkLabel1");
            linkLabel1.Name = "linkLabel1";
            linkLabel1.TabStop = true;
            linkLabel1.UseCompatibleTextRendering = true;
            linkLabel1.UseMnemonic = false;
            linkLabel1.LinkClicked += linkLabel1_LinkClicked;
            // 
            // labelEntitlementFeatures
            // 
            labelEntitlementFeatures.FlatStyle = FlatStyle.System;
            resources.ApplyResources(labelEntitlementFeatures, "labelEntitlementFeatures");
            labelEntitlementFeatures.Name = "labelEntitlementFeatures";
            // 
            // promptLabel2
            // 
            promptLabel2.FlatStyle = FlatStyle.System;
            resources.ApplyResources(promptLabel2, "promptLabel2");
            promptLabel2.Name = "promptLabel2";
            // 
            // checkBoxAcknowledgement
            // 
            resources.ApplyResources(checkBoxAcknowledgement, "checkBoxAcknowledgement");
            checkBoxAcknowledgement.Name = "checkBoxAcknowledgement";
            checkBoxAcknowledgement.UseVisualStyleBackColor = true;
            checkBoxAcknowledgement.CheckedChanged += checkBoxAcknowledgement_CheckedChanged;
            // 
            // EntitlementLicenseMessageForm
            // 
            AutoScaleMode = AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(checkBoxAcknowledgement);
            Controls.Add(promptLabel2);
            Controls.Add(labelEntitlementFeatures);
            Controls.Add(linkLabel1);
            Controls.Add(checkBoxDoNotPromptAgain);
            Controls.Add(buttonOK);
            Controls.Add(panelForIconPlacement);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EntitlementLicenseMessageForm";
            Paint += EntitlementLicenseMessageForm_Paint;
            ResumeLayout(false);
    }

    #endregion 
}
