namespace Syrofen.FlowMaster.Forms
{
   #region Using Directives

   using System;
   using System.Drawing;
   using System.Drawing.Printing;
   using System.ComponentModel;
   using System.Windows.Forms;

   using Syrofen.Support.Support;
   using Syrofen.Framework.Adapting;
   using Syrofen.Framework.Application;
   using Syrofen.Framework.Support;
   using Syrofen.Framework.Windows.Forms;
   using Syrofen.Framework.Windows.Forms.Support;
   using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;

   using Syrofen.FlowMaster.Adapting;
   using Syrofen.FlowMaster.Forms.Drawing;

   #endregion

   /// <summary>
    ///    Summary description for GVFProfileForm.
    /// </summary>
   public class GVFProfileForm : FlowMasterForm
   {
      #region Fields

      private IDrawing m_GVFProfile;

      private string m_reportTitle;

      private System.ComponentModel.Container components = null;
      private System.Windows.Forms.Panel panelDrawingPane;
      private System.Windows.Forms.ToolStrip xpToolBarGVFProfile;
      private System.Windows.Forms.ToolStripButton barItemPrintPreview;

      #endregion

      #region Construction

      /// <summary>
      ///    Initializes a new instance of the <see cref="GVFProfileForm"/>
      ///    class.
      /// </summary>
      public GVFProfileForm( SyrofenFormModel formModel,
                             IDrawing         aGVFProfile,
                             ITreeNodeModel   nodeModel )
         : base( formModel, nodeModel )
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
         // This runs after InitializeComponent because it sets up the toolbar and button it
         // creates.
         InitializeIcons();

         // Keep this assignment ahead of the next line, because the ElementEditorModel property
         // reads its model through m_GVFProfile.
         m_GVFProfile = aGVFProfile;
         // The profile passed in must be a GVFProfileBase: the ElementEditorModel property and the
         // cast below both throw InvalidCastException otherwise.
         m_ElementID = ElementEditorModel.ElementId;
         this.Text = TextManager.Current["fmGVFProfileForm"] + ElementEditorModel.CurrentElement.Label;

         m_reportTitle = ((GVFProfileBase)GVFProfile).Name;
      }

      #endregion
      #region Methods

      public void Copy()
      {
         // create a bitmap for me to use
         Cursor.Current = Cursors.WaitCursor;
         // The 600 x 300 bitmap matches the last two SetDrawingPane arguments, so the profile
         // fills the clipboard image exactly.
         Image bitmap = new Bitmap( 600, 300 );
         Graphics gr = Graphics.FromImage( bitmap );

         // clear the bitmap
         gr.Clear( Color.White );

         // draw on the bitmap the profile
         m_GVFProfile.SetDrawingPane(20, 150, 20, 150, 600, 300);
         m_GVFProfile.Draw( gr );

         // put the bitmap in the clipboard
         Clipboard.SetDataObject(bitmap);
         // The wait cursor is restored only if drawing and the clipboard call succeed; an
         // exception leaves it set.
         Cursor.Current = Cursors.Default;
      }

      /// <summary>
      /// The same report as the print preview, sent to the printer.
      /// </summary>
      public void Print()
      {
         m_printing = true;
         try
         {
            PrintPreview();
         }
         finally
         {
            m_printing = false;
         }
      }

      private bool m_printing;

      public void PrintPreview()
      {
         //The GenericReportSetupForm class takes care of a lot of work for us here--opening
         //a dialog box with an option for adding a user defined title, and so forth.
         GenericReportSetupForm userInputDlg = new GenericReportSetupForm(
            new SyrofenFormModel("GVFProfileReportSetupForm", null), m_reportTitle);

         DialogResult userInterationResult = userInputDlg.ShowDialog();
         if (userInterationResult == DialogResult.OK)
         {
            Cursor.Current = Cursors.WaitCursor;
            m_reportTitle = userInputDlg.UserDefinedTitle;
            // The report is built from a new editor model, so report generation works on that
            // copy; only its ElementId is used below.
            FlowMasterElementEditorModel clonedModel = ElementEditorModel.NewElementEditorModel();

            OpenGVFProfileReport(clonedModel, m_reportTitle);
            Cursor.Current = Cursors.Default;
         }
      }

      public void Draw()
      {
         // Draws straight onto the panel at the panel's current size.
         GVFProfile.SetDrawingPane(20, 150, 20, 150, panelDrawingPane.Width, panelDrawingPane.Height);
         using(Graphics paneGraphics = panelDrawingPane.CreateGraphics())
         {
            GVFProfile.Draw(paneGraphics);
         }
      }

      #region Auto Generated Methods

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if (components != null)
            {
               components.Dispose();
            }
         }

         base.Dispose( disposing );
      }

      #endregion

      #endregion
      #region Virtual Methods

      protected override void InitializeBindings()
      {
      }

      protected override void InitializeEvents()
      {
         ElementEditorModel.ItemsChanged += new ItemsChangedEventHandler(HandleItemsChanged);
         barItemPrintPreview.Click += new EventHandler(barItemPrintPreview_Click);

         base.InitializeEvents();
      }

      protected override void DisposeEvents()
      {
         // A new delegate over the same target and method compares equal, so this removes the
         // handler added in InitializeEvents.
         ElementEditorModel.ItemsChanged -= new ItemsChangedEventHandler(HandleItemsChanged);
         barItemPrintPreview.Click -= new EventHandler(barItemPrintPreview_Click);

         base.DisposeEvents();
      }

      #endregion
      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GVFProfileForm));
         this.panelDrawingPane = new System.Windows.Forms.Panel();
         this.xpToolBarGVFProfile = new System.Windows.Forms.ToolStrip();
         this.barItemPrintPreview = new System.Windows.Forms.ToolStripButton();
         this.xpToolBarGVFProfile.SuspendLayout();
         this.SuspendLayout();
         // 
         // panelDrawingPane
         // 
         this.panelDrawingPane.BackColor = System.Drawing.Color.White;
         this.panelDrawingPane.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.panelDrawingPane.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panelDrawingPane.Location = new System.Drawing.Point(0, 25);
         this.panelDrawingPane.Name = "panelDrawingPane";
         this.panelDrawingPane.Size = new System.Drawing.Size(416, 413);
         this.panelDrawingPane.TabIndex = 2;
         this.panelDrawingPane.Paint += new System.Windows.Forms.PaintEventHandler(this.panelDrawingPane_Paint);
         // 
         // xpToolBarGVFProfile
         // 
         this.xpToolBarGVFProfile.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.xpToolBarGVFProfile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barItemPrintPreview});
         this.xpToolBarGVFProfile.Location = new System.Drawing.Point(0, 0);
         this.xpToolBarGVFProfile.Name = "xpToolBarGVFProfile";
         this.xpToolBarGVFProfile.Size = new System.Drawing.Size(416, 25);
         this.xpToolBarGVFProfile.TabIndex = 3;
         this.xpToolBarGVFProfile.Text = "toolStrip1";
         // 
         // barItemPrintPreview
         // 
         this.barItemPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("barItemPrintPreview.Image")));
         this.barItemPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.barItemPrintPreview.Name = "barItemPrintPreview";
         this.barItemPrintPreview.Size = new System.Drawing.Size(104, 22);
         this.barItemPrintPreview.Text = "[Print Preview]";
         // 
         // GVFProfileForm
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.BackColor = System.Drawing.SystemColors.Control;
         this.ClientSize = new System.Drawing.Size(416, 438);
         this.Controls.Add(this.panelDrawingPane);
         this.Controls.Add(this.xpToolBarGVFProfile);
         this.Name = "GVFProfileForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, false);
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.Text = "GVFProfileForm";
         this.SizeChanged += new System.EventHandler(this.GVFProfileForm_SizeChanged);
         this.xpToolBarGVFProfile.ResumeLayout(false);
         this.xpToolBarGVFProfile.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion
      #region Private Methods

      /// <summary>
      /// Create and open the GVF Profile Report.
      /// </summary>
      private void OpenGVFProfileReport(FlowMasterElementEditorModel aModel, string reportTitle)
      {
         IProject project = ElementEditorModel.ApplicationModel.ProjectManager.CurrentProject;

         // get the report editor model associated with the GVF Profile Chart's editor model
         IReportEditorModelEx reportEditorModel;
         reportEditorModel = ElementEditorModel.GetGVFProfileReportEditorModel(GetGVFProfileImage());

         // use this report editor model to produce a new report
         ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();

         // tailor the report ReportGeneratorCollection to individual needs
         reportGeneratorCollection.Add(reportEditorModel.NewReportGenerator(aModel.ElementId));
         // The generator just added is always the last item, so it gets the user's title.
         reportGeneratorCollection[reportGeneratorCollection.Count-1].Label = reportTitle;

         reportGeneratorCollection.Label = reportTitle;
         // this calls the constructor, which needs a new ReportGeneratorCollection object (to make a call to this
         // collections Label property (a free-form string property)).

         // building report
         using(XtraGenericReportModel genericModel =
            new XtraGenericReportModel(project,  reportGeneratorCollection))
         {
            using(Graphics gr = this.CreateGraphics())
            {
               // The measuring delegate is bound to this form's Graphics, which the using block
               // disposes. The report must run and open inside this block.
               genericModel.MeasureStringDelegate = new MeasureStringDelegate(gr.MeasureString);

               // The report opens only if RunReport reports success.
               if (genericModel.RunReport())
                  if (m_printing) genericModel.PrintReport(); else genericModel.OpenReport();
            }
         }
      }

      /// <summary>
      /// Create an image file to include in the GVF Profile Report.
      /// </summary>
      private Image GetGVFProfileImage()
      {
         // create a bitmap for me to use
         Image bitmap = new Bitmap( 600, 300 );
         // The caller owns the returned bitmap.
         Graphics gr = Graphics.FromImage( bitmap );

         // draw on the bitmap the profile
         m_GVFProfile.SetDrawingPane( 20, 150, 20, 150, 600, 300);
         m_GVFProfile.Draw( gr );
         return bitmap;
      }

      //////////////////////////////////////////////////////////////////////
      private void HandleItemsChanged( object aobject, ItemsChangedEventArgs e )
      {
         // Redraw only when the current element is replaced. Inserts, removals and changes at
         // other positions are ignored.
         if ( ( e.ItemChangeType == ItemChangeType.ItemsReset ) &&
            ( ( (int)e.ItemIndices[0] ) ==
            ElementEditorModel.Position ) )
         {   //Need to rebuild and redraw what is shown for profile.
            ((GVFProfileBase)m_GVFProfile).InitializeValues();

            // Invalidate queues a Paint event, and panelDrawingPane_Paint then redraws with the
            // rebuilt values.
            panelDrawingPane.Invalidate();
         }
      }
      //////////////////////////////////////////////////////////////////////////

      #endregion
      #region Initializaion

      private void InitializeIcons()
      {
         this.Icon = (Icon) GraphicResourceManager.Current["profile"];

         xpToolBarGVFProfile.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
         // The image comes from the shared toolbar image list by index, replacing the image the
         // designer loaded from resources.
         barItemPrintPreview.ImageIndex = (int)Syrofen.FlowMaster.Images.ToolbarMenuImages.Icons.PrintPreview;
      }

      /// <summary>
      /// Overrides the designer placeholder "[Print Preview]" with the text and tooltip for the
      /// shared toolbar icon.
      /// </summary>
      protected override void InitializeText()
      {
         // ToolStripItems
         barItemPrintPreview.Text = Syrofen.FlowMaster.Images.ToolbarMenuImages.ImageText(Syrofen.FlowMaster.Images.ToolbarMenuImages.Icons.PrintPreview);
         barItemPrintPreview.ToolTipText = Syrofen.FlowMaster.Images.ToolbarMenuImages.ImageTooltip(Syrofen.FlowMaster.Images.ToolbarMenuImages.Icons.PrintPreview);
      }

      #endregion
      #region Event Handling

      private void panelDrawingPane_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
      {
         Draw();
      }

      private void GVFProfileForm_SizeChanged(object sender, System.EventArgs e)
      {
         // The repaint this queues draws at the panel's new size, as Draw sets the pane itself.
         this.Invalidate();
      }

      private void barItemPrintPreview_Click(object sender, System.EventArgs e)
      {
         PrintPreview();
      }

      #endregion
      #region Properties

      private IDrawing GVFProfile
      {
         get
         {
            return m_GVFProfile;
         }
      }

      private FlowMasterElementEditorModel ElementEditorModel
      {
         get
         {
            // The editor model is never stored on the form; it is always taken from the profile.
            // It is cast to FlowMasterElementEditorModel and throws if it is another type.
            return (FlowMasterElementEditorModel)((GVFProfileBase)m_GVFProfile).ElementEditorModel;
         }
      }

      #endregion

   }
}
