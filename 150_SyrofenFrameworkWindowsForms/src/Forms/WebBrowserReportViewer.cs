/*
 * Displays an XML report in an embedded web browser, transformed by an XSLT style sheet that the
 * form model holds. Toolbar buttons save the page as HTML, print it, or open a menu for choosing
 * the default or a user-picked style sheet. Each style-sheet change goes through the model, and
 * the browser then navigates again to the model's XML path. Form settings are loaded before the
 * base load handler and saved before the base closing handler; when the form has closed, the model
 * is closed too.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ProjectWiseFacade;
namespace Syrofen.Framework.Windows.Forms.Forms
{
  public partial class WebBrowserReportViewer : SyrofenForm
  {
    /// <summary>
    /// Builds only the controls, with no model, icons or first navigation.
    /// </summary>
    public WebBrowserReportViewer()
    {
      InitializeComponent();
    }
    /// <summary>
    /// The model must be a WebBrowserReportViewerFormModel, or the model property returns null and
    /// the Navigate call throws.
    /// </summary>
    public WebBrowserReportViewer(SyrofenFormModel aFormModel)
      : base(aFormModel)
    {
      InitializeComponent();
      InitializeFormIcons();
      InitializeToolBarIcons();
      webBrowser.Navigate(WebBrowserReportViewerFormModel.XMLPathFileName);
    }

    protected override void SyrofenForm_Load(object sender, EventArgs e)
    {
      // Form settings are restored before the base load handler runs, and the other settings after
      // it.
      LoadFormSettings();
      base.SyrofenForm_Load(sender, e);
      LoadSettings();
    }

    protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      SaveFormSettings();
      base.SyrofenForm_Closing(sender, e);
    }

    private void ChangeXSLTPath(string astrXSLTPathFileName)
    {
      // The wait cursor stays on while the model switches style sheets; navigating again makes the
      // browser show the output of the new transform.
      Cursor.Current = Cursors.WaitCursor;
      WebBrowserReportViewerFormModel.ChangeXSLTPath(astrXSLTPathFileName);
      webBrowser.Navigate(WebBrowserReportViewerFormModel.XMLPathFileName);
      Cursor.Current = Cursors.Default;
    }

    //Adds the images to the toolbar buttons
    private void InitializeToolBarIcons()
    {
      // The order in which images are added sets their indexes, and these must match the
      // ImageIndex values given below.
      ImageList loIcons = new ImageList();

      loIcons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["save"]);                //index 0
      loIcons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["print"]);              //index 1
      loIcons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["options"]);            //index 2

      toolBar.ImageList = loIcons;
      toolBarButtonSave.ImageIndex = 0;
      toolBarButtonPrint.ImageIndex = 1;
      toolBarButtonStyleSheetOptions.ImageIndex = 2;
    }

    private void InitializeFormIcons()
    {
      Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextable"];
    }

    /// <summary>
    /// Save-dialog callback: it writes the model's HTML to the chosen file and always reports
    /// success, ignoring param and options.
    /// </summary>
    private bool SaveHTMLFilePrompt(ref string filename, object param, SaveOptions options)
    {      
      WebBrowserReportViewerFormModel.WriteHtmlFile(filename);
      return true;
    }

    private WebBrowserReportViewerFormModel WebBrowserReportViewerFormModel
    {
      get
      {
        // Returns null when FormModel is of another type.
        return FormModel as WebBrowserReportViewerFormModel;
      }
    }

    private void WebBrowserReportView_Resize(object sender, System.EventArgs e)
    {
      // The browser size is the form size minus fixed margins, so a 600x400 form gives a 583x330
      // browser.
      webBrowser.Width = Width - 17;
      webBrowser.Height = Height - 70;

    }

    private void toolBarButtonSave_Click(object sender, EventArgs e)
    {
      using (SaveFileWrapper loSaveDialog = new SaveFileWrapper())
      {
        loSaveDialog.DefaultExt = "html";
        loSaveDialog.Filter = TextManager.Current["WebBrowserReportViewer_SaveHtmlFile_Filter"];
        loSaveDialog.AddExtension = true;
        loSaveDialog.RestoreDirectory = true;
        loSaveDialog.Title = TextManager.Current["WebBrowserReportViewer_SaveHtmlFile_Title"];

        loSaveDialog.ShowPrompt(SaveHTMLFilePrompt, null);
      }
    }
    
    /// <summary>
    /// Actions are picked by the clicked button's Tag; a tag with no matching case, such as the
    /// separator's unset Tag, does nothing.
    /// </summary>
    private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
    {
      string lstrTag = (string)e.Button.Tag;

      switch (lstrTag)
      {
        case "Save":
          toolBarButtonSave_Click(sender, e);
          break;
        case "Print":
          toolBarButtonPrint_Click(sender, e);
          break;
        case "ApplyStyleSheetCustom":
          menuItemApplyStyleSheetCustom_Click(sender, e);
          break;
        case "ApplyStyleSheetDefault":
          menuItemApplyStyleSheetDefault_Click(sender, e);
          break;
        case "Options":
          //Set the button state to pushed
          e.Button.Pushed = true;

          // The menu opens at the button's lower-left corner, and the button shows as pushed
          // around the Show call.
          e.Button.DropDownMenu.GetContextMenu().Show(this,
          new System.Drawing.Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));

          //Set the button state back to unpushed
          e.Button.Pushed = false;
          break;
      }
    }

    private void toolBarButtonPrint_Click(object sender, EventArgs e)
    {
      webBrowser.ShowPrintDialog();
    }

    private void menuItemApplyStyleSheetDefault_Click(object sender, EventArgs e)
    {
      ChangeXSLTPath(WebBrowserReportViewerFormModel.DefaultXSLTFileName);
    }

    private void menuItemApplyStyleSheetCustom_Click(object sender, EventArgs e)
    {
      // Starts as Cancel, so only an explicit OK from the dialog changes the style sheet.
      DialogResult loDialogResult = DialogResult.Cancel;
      using (OpenFileWrapper loOpenDialog = new OpenFileWrapper())
      {
        loOpenDialog.CheckFileExists = true;
        loOpenDialog.CheckPathExists = true;
        loOpenDialog.DefaultExt = "xsl";
        loOpenDialog.Filter = TextManager.Current["WebBrowerReportViewer_OpenXSLFile_Filter"] + " (*.xsl)|*.xsl";
        loOpenDialog.ShowReadOnly = false;
        loOpenDialog.Title = TextManager.Current["WebBrowerReportViewer_OpenXSLFile_Title"];
        loOpenDialog.InitialDirectory = WebBrowserReportViewerFormModel.InitialDefaultXSLTDirectory;

        loDialogResult = loOpenDialog.ShowPrompt(null, false);

        if (loDialogResult == DialogResult.OK)
          ChangeXSLTPath(loOpenDialog.FileProxy.LocalFileName);
      }
    }

    private void WebBrowserReportView_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Runs after the form has closed, so the model is released last.
      WebBrowserReportViewerFormModel.Close();
    }
  }
}
