/*
 * Builds a two-column block of labelled values inside a generic subreport: the field definitions
 * are split into a left half and a right half, and each DataTable row pairs one left field with
 * one right field. GenerateSection sets the order: it resets the tables, computes the split in
 * InitializeParameters, fills rows in LoadDataSet (which advances LeftIndex and RightIndex), binds
 * the cells in BindDataSet, hooks the print events, then sizes and shows the header controls.
 * RegenerateSection only recomputes the split and the empty-source repeat count, reusing the
 * loaded data and bindings. Subreport and BoundDataSet are created on first use and shared by
 * every step.
 */
#region Using directives

using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Drawing.Printing;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Support;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.Support;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
   public class XtraReportSection : ReportSectionBase
   {
      #region Fields
      /// <summary>
      /// Created on first read of Subreport and released in Dispose.
      /// </summary>
      private XtraGenericSubreport m_subReport;

      private XRTable m_activeTable;
      /// <summary>
      /// Rows used by each column; InitializeParameters sets these from the field count, and
      /// LeftCount is also the number of rows LoadDataSet creates.
      /// </summary>
      private int m_intLeftCount;
      private int m_intRightCount;
      /// <summary>
      /// Inclusive bounds of each half within FieldDefinitions, set by InitializeParameters;
      /// LoadDataSet stops reading a side once its running index passes the end index.
      /// </summary>
      private int m_intStartLeftIndex;
      private int m_intStartRightIndex;
      private int m_intEndLeftIndex;
      private int m_intEndRightIndex;
      /// <summary>
      /// Running cursors that LoadDataSet advances by one per row; they start at the start indexes.
      /// </summary>
      private int m_intLeftIndex;
      private int m_intRightIndex;

      private bool m_boolSpecialRowAdded;

      /// <summary>
      /// Created on first read of BoundDataSet, named after the section, and released in Dispose.
      /// </summary>
      private DataSet m_dataSet;
      private string m_stringBookmark;
      #endregion

      #region Constructors
      public XtraReportSection(string name, string label, IReportGenerator generator)
         : base(name, label, generator)
      {
         // Marks the section as able to regenerate, which RegenerateSection supports by reusing
         // the data already bound.
         this.SupportsRegeneration = true;
      }
      #endregion

      #region Public interface
      #region Methods

      /// <summary>
      /// Expects args[0] to be the element id as an int and args[1] the XtraReport; args[3] is
      /// optional and args[2] is not read here. The steps must stay in order: InitializeParameters
      /// sets the counts and indexes that LoadDataSet reads, and BindDataSet reads the table that
      /// LoadDataSet adds.
      /// </summary>
      public override bool GenerateSection(params object[] args)
      {
         this.ElementId = (int)args[0];
         // When the section is told to follow the generator, the generator's element id replaces
         // the one passed in.
         if (this.UseGeneratorElementId)
         {
            this.ElementId = this.ReportGenerator.ElementId;
         }

         XtraReport xtraReport = (XtraReport)args[1];

         // Page width caps the category label, border and lines below.
         int pageWidth = XtraReportLibrary.GetPageWidth(xtraReport);

         // The domain data set is replaced only when a fourth argument of that type is given;
         // otherwise the existing one stays.
         if (args.Length > 3 && args[3] is IDomainDataSet)
         {
            this.DomainDataSet = (IDomainDataSet)args[3];
         }

         OnReportProgressUpdated(Label, Int32.MinValue);
         // Both tables go back to a fixed width and become visible on every generation.
         Subreport.xrLeftTable.Width = 300;
         Subreport.xrRightTable.Width = 300;
         Subreport.xrLeftTable.Visible = true;
         Subreport.xrRightTable.Visible = true;
         Subreport.xrLeftTableCellUnitLabel.Visible = true;
         Subreport.xrRightTableCellUnitLabel.Visible = true;

         InitializeParameters();

         Subreport.Detail.KeepTogether = false;
         // The timer runs only across loading and binding, and each step is logged separately.
         XtraReportLibrary.ResumeCodeTimer(LogType.DataTable);
         LoadDataSet();
         XtraReportLibrary.Log(LogType.DataTable, Name + ".XtraReportSection.LoadDataSet");
         BindDataSet();
         XtraReportLibrary.Log(LogType.DataTable, Name + ".XtraReportSection.BindDataSet");
         XtraReportLibrary.PauseCodeTimer(LogType.DataTable);

         InitializeEvents();

         // The border, both category lines and the group header and footer bands all follow
         // UseGroupHeader, so they show or hide together.
         Subreport.xrBorder.Visible = UseGroupHeader;
         Subreport.xrLineCategoryBottom.Visible = UseGroupHeader;
         Subreport.xrLineCategoryTop.Visible = UseGroupHeader;
         // Bookmark is bound before the header bands are shown or hidden; it applies only when
         // UseBookmark is set.
         BindBookmark();
         Subreport.Bands[BandKind.GroupHeader].Visible = UseGroupHeader;
         Subreport.Bands[BandKind.GroupFooter].Visible = UseGroupHeader;

         OnReportProgressUpdated(Label, Int32.MinValue);
         Subreport.xrLabelCategory.Text = Label;
         // The category label takes half the page; with an 850 page width it becomes 425.
         Subreport.xrLabelCategory.Width = pageWidth / 2;
         // Width is the room left to the right of the control's Left, capped at 600: page 850 with
         // Left 50 gives min(800, 600) = 600; page 500 with Left 50 gives 450. The two lines below
         // use the same rule.
         Subreport.xrBorder.Width = (pageWidth - Subreport.xrBorder.Left < 600 ? pageWidth - Subreport.xrBorder.Left : 600);
         Subreport.xrLineCategoryTop.Width = (pageWidth - Subreport.xrLineCategoryTop.Left < 600 ? pageWidth - Subreport.xrLineCategoryTop.Left : 600);
         Subreport.xrLineCategoryBottom.Width = (pageWidth - Subreport.xrLineCategoryBottom.Left < 600 ? pageWidth - Subreport.xrLineCategoryBottom.Left : 600);

         return true;
      }

      /// <summary>
      /// Takes the same element id argument as GenerateSection but does not reload or rebind data,
      /// and leaves the table widths as they are.
      /// </summary>
      public override bool RegenerateSection(params object[] args)
      {
         this.ElementId = (int)args[0];
         if (this.UseGeneratorElementId)
         {
            this.ElementId = this.ReportGenerator.ElementId;
         }

         Subreport.xrLeftTable.Visible = true;
         Subreport.xrRightTable.Visible = true;
         Subreport.xrLeftTableCellUnitLabel.Visible = true;
         Subreport.xrRightTableCellUnitLabel.Visible = true;

         InitializeParameters();

         ((DetailBand)Subreport.Bands[BandKind.Detail]).RepeatCountOnEmptyDataSource = LeftCount;

         return true;
      }

      /// <summary>
      /// Dropping both references means a later read of Subreport or BoundDataSet creates fresh,
      /// empty instances.
      /// </summary>
      public override void Dispose()
      {
         m_dataSet = null;
         m_subReport = null;

         base.Dispose();
      }

      #endregion
      #region Properties

      /// <summary>
      /// Reading this creates the subreport if it does not exist yet.
      /// </summary>
      public override object Section
      {
         get
         {
            return Subreport;
         }
      }

      /// <summary>
      /// A section with no field definitions, or a null list, is reported as invalid.
      /// </summary>
      public override bool IsValid
      {
         get
         {
            if (FieldDefinitions == null)
            {
               return false;
            }

            return FieldDefinitions.Count > 0;
         }
      }


      /// <summary>
      /// For a known pixel width, the result is the width times 1.1 plus 5 pixels converted to
      /// hundredths of an inch. For example, 100 gives 110 plus about 5.2, which rounds to 115.
      /// Math.Ceiling after Math.Round leaves the rounded integer unchanged. A width of zero or
      /// less falls back to the base measurement.
      /// </summary>
      protected override float GetControlWidth(MeasureStringDelegate measureStringDelegate, int pixelWidth, int awidthInCharacters, Font afont)
      {
         if (pixelWidth > 0)
         {
            /* The *1.1f is to account for the rounding in that the label doesn't show a nicely rounded number at the *100 level of precision. */
            float width = pixelWidth * 1.1f + GraphicsUnitConverter.Convert(5f, GraphicsDpi.Pixel, 100f);
            return (int)Math.Ceiling(Math.Round(width, 0));
         }

         return base.GetControlWidth(measureStringDelegate, pixelWidth, awidthInCharacters, afont);
      }
      #endregion
      #endregion

      #region Private support

      /// <summary>
      /// Both handlers go on the detail band, so the scenario switch brackets each detail row as it
      /// prints.
      /// </summary>
      protected virtual void InitializeEvents()
      {
         Subreport.Detail.BeforePrint += Detail_BeforePrint;
         Subreport.Detail.AfterPrint += Detail_AfterPrint;
      }

      protected void SetFont(XRControl control, Font font)
      {
         control.Font = font;
      }

      /// <summary>
      /// Each call builds a new 8.25 point Tahoma font for the given control.
      /// </summary>
      protected void SetStandardFont(XRControl control)
      {
         SetFont(control, new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point));
      }

      /// <summary>
      /// The left column takes the extra field when the count is odd. With 5 fields: LeftCount 3,
      /// RightCount 2, left indexes 0 to 2, right indexes 3 to 4. With 4 fields: 2 and 2, left
      /// indexes 0 to 1, right indexes 2 to 3. With 0 fields, the even branch gives both counts 0
      /// and both end indexes -1, so LoadDataSet adds no rows.
      /// </summary>
      protected virtual void InitializeParameters()
      {
         LeftCount = 0;
         RightCount = 0;

         if (FieldDefinitions.Count % 2 == 0)
         {
            LeftCount = FieldDefinitions.Count / 2;
            RightCount = LeftCount;
            LeftStartIndex = 0;
            RightStartIndex = FieldDefinitions.Count - LeftCount;
            LeftEndIndex = RightStartIndex - 1;
            RightEndIndex = FieldDefinitions.Count - 1;
            LeftIndex = LeftStartIndex;
            RightIndex = RightStartIndex;
         }
         else if (FieldDefinitions.Count % 2 == 1)
         {
            LeftCount = (FieldDefinitions.Count + 1) / 2;
            RightCount = LeftCount - 1;
            LeftStartIndex = 0;
            RightStartIndex = LeftCount;
            LeftEndIndex = RightStartIndex - 1;
            RightEndIndex = FieldDefinitions.Count - 1;
            LeftIndex = LeftStartIndex;
            RightIndex = RightStartIndex;
         }
      }

      /// <summary>
      /// Adds a table named after the section to BoundDataSet, with one row per left field. Each
      /// row carries label, value, unit label and alignment for a left field and, when one remains,
      /// a right field. The column names must match the binding paths in BindDataSet.
      /// </summary>
      protected virtual void LoadDataSet()
      {
         DataTable dataTable = new DataTable(Name);
         BoundDataSet.Tables.Add(dataTable);

         const string labelNameKey = "Label";
         const string valueNameKey = "Value";
         const string unitLabelNameKey = "UnitLabel";
         const string textAlignmentNameKey = "TextAlignment";
         const string rightTextAlignmentNameKey = "RightTextAlignment";
         const string rightLabelNameKey = "RightLabel";
         const string rightValueNameKey = "RightValue";
         const string rightUnitLabelNameKey = "RightUnitLabel";

         DataColumn labelColumn = new DataColumn(labelNameKey, typeof(string));
         DataColumn valueColumn = new DataColumn(valueNameKey, typeof(string));
         DataColumn unitLabelColumn = new DataColumn(unitLabelNameKey, typeof(string));
         DataColumn textAlignmentColumn = new DataColumn(textAlignmentNameKey, typeof(TextAlignment));
         DataColumn rightLabelColumn = new DataColumn(rightLabelNameKey, typeof(string));
         DataColumn rightValueColumn = new DataColumn(rightValueNameKey, typeof(string));
         DataColumn rightUnitLabelColumn = new DataColumn(rightUnitLabelNameKey, typeof(string));
         DataColumn rightTextAlignmentColumn = new DataColumn(rightTextAlignmentNameKey, typeof(TextAlignment));

         dataTable.Columns.Add(labelColumn);
         dataTable.Columns.Add(valueColumn);
         dataTable.Columns.Add(unitLabelColumn);
         dataTable.Columns.Add(textAlignmentColumn);
         dataTable.Columns.Add(rightLabelColumn);
         dataTable.Columns.Add(rightValueColumn);
         dataTable.Columns.Add(rightUnitLabelColumn);
         dataTable.Columns.Add(rightTextAlignmentColumn);

         // Loading is bracketed so notifications and constraints are suspended while rows are
         // added. The finally block still accepts and ends the load if a display value lookup
         // throws, keeping the rows already added.
         dataTable.BeginLoadData();

         try
         {
            for (int i = 0; i < LeftCount; i++)
            {
               DataRow dataRow = dataTable.NewRow();

               // The end-index check stops the left side at the boundary set by
               // InitializeParameters even though the loop is driven by LeftCount.
               if (LeftCount > 0 && LeftIndex <= LeftEndIndex)
               {
                  IFieldDefinition fieldDefinition = FieldDefinitionAt(LeftIndex);
                  dataRow[labelColumn] = fieldDefinition.Label;
                  XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                  dataRow[valueColumn] = GetDisplayValue(fieldDefinition, ElementId);
                  XtraReportLibrary.Log(LogType.GetValue, dataTable.TableName + ".Left.XtraReportSection.GetDisplayValue");
                  XtraReportLibrary.PauseCodeTimer(LogType.GetValue);

                  // Fields without a display unit get an empty unit label rather than leaving the
                  // cell null.
                  var unitDefinition = fieldDefinition as IUnitizedFieldDefinition;
                  if (unitDefinition != null)
                  {
                     dataRow[unitLabelColumn] = unitDefinition.DisplayUnit.Label;
                  }
                  else
                  {
                     dataRow[unitLabelColumn] = string.Empty;
                  }

                  /* Strings should be left-aligned because they conform better. */
                  if (fieldDefinition.FieldDataType == FieldDataType.Text && !(fieldDefinition is IChoiceFieldDefinition))
                  {
                     dataRow[textAlignmentColumn] = TextAlignment.TopLeft;
                  }
                  else
                  {
                     dataRow[textAlignmentColumn] = TextAlignment.MiddleRight;
                  }

                  // After the loop LeftIndex sits one past LeftEndIndex; rerunning LoadDataSet
                  // without InitializeParameters would fill no left cells.
                  LeftIndex++;
               }

               // With an odd field count, the last row finds RightIndex past RightEndIndex, so its
               // right-hand columns stay empty.
               if (RightCount > 0 && RightIndex <= RightEndIndex)
               {
                  IFieldDefinition fieldDefinition = FieldDefinitionAt(RightIndex);
                  dataRow[rightLabelColumn] = fieldDefinition.Label;
                  XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                  dataRow[rightValueColumn] = GetDisplayValue(fieldDefinition, ElementId);
                  XtraReportLibrary.Log(LogType.GetValue, dataTable.TableName + ".Right.XtraReportSection.GetDisplayValue");
                  XtraReportLibrary.PauseCodeTimer(LogType.GetValue);

                  var unitDefinition = fieldDefinition as IUnitizedFieldDefinition;
                  if (unitDefinition != null)
                  {
                     dataRow[rightUnitLabelColumn] = unitDefinition.DisplayUnit.Label;
                  }
                  else
                  {
                     dataRow[rightUnitLabelColumn] = string.Empty;
                  }

                  /* Strings should be left-aligned because they conform better. */
                  if (fieldDefinition.FieldDataType == FieldDataType.Text && !(fieldDefinition is IChoiceFieldDefinition))
                  {
                     dataRow[rightTextAlignmentColumn] = TextAlignment.TopLeft;
                  }
                  else
                  {
                     dataRow[rightTextAlignmentColumn] = TextAlignment.MiddleRight;
                  }

                  RightIndex++;
               }

               dataTable.Rows.Add(dataRow);
            }
         }
         finally
         {
            dataTable.AcceptChanges();
            dataTable.EndLoadData();
         }
      }

      /// <summary>
      /// Reads Tables[0], so the table from LoadDataSet is expected to be the first in
      /// BoundDataSet. Bindings name "TableName.Column" with no data source of their own and
      /// resolve against the DataSource assigned last. Label and unit cells get fixed left
      /// alignment, while each value cell's alignment comes from its row.
      /// </summary>
      protected virtual void BindDataSet()
      {
         DataTable dataTable = BoundDataSet.Tables[0];

         Subreport.xrLeftTable.BeginInit();
         Subreport.xrRightTable.BeginInit();

         SetStandardFont(Subreport.xrLeftTableCellLabel);
         SetStandardFont(Subreport.xrLeftTableCellValue);
         SetStandardFont(Subreport.xrLeftTableCellUnitLabel);
         Subreport.xrLeftTableCellLabel.TextAlignment = TextAlignment.MiddleLeft;
         Subreport.xrLeftTableCellUnitLabel.TextAlignment = TextAlignment.MiddleLeft;
         Subreport.xrLeftTableCellLabel.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".Label"));
         Subreport.xrLeftTableCellValue.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".Value"));
         Subreport.xrLeftTableCellValue.DataBindings.Add(new XRBinding("TextAlignment", null, dataTable.TableName + ".TextAlignment"));
         Subreport.xrLeftTableCellUnitLabel.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".UnitLabel"));

         SetStandardFont(Subreport.xrRightTableCellLabel);
         SetStandardFont(Subreport.xrRightTableCellValue);
         SetStandardFont(Subreport.xrRightTableCellUnitLabel);
         Subreport.xrRightTableCellLabel.TextAlignment = TextAlignment.MiddleLeft;
         Subreport.xrRightTableCellUnitLabel.TextAlignment = TextAlignment.MiddleLeft;
         Subreport.xrRightTableCellLabel.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".RightLabel"));
         Subreport.xrRightTableCellValue.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".RightValue"));
         Subreport.xrRightTableCellValue.DataBindings.Add(new XRBinding("TextAlignment", null, dataTable.TableName + ".RightTextAlignment"));
         Subreport.xrRightTableCellUnitLabel.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".RightUnitLabel"));

         Subreport.xrLeftTable.EndInit();
         Subreport.xrRightTable.EndInit();

         // Assigning the data source after the bindings lets the cells resolve their
         // table-qualified paths against this data set.
         Subreport.DataSource = BoundDataSet;
      }

      /// <summary>
      /// The section label is the default bookmark, a custom label replaces it when enabled, and a
      /// null result becomes an empty string.
      /// </summary>
      protected void BindBookmark()
      {
         if (UseBookmark)
         {
            Bookmark = Label;
            if (UseCustomBookmark)
            {
               Bookmark = CustomBookmarkLabel;
            }

            if (Bookmark == null)
            {
               Bookmark = string.Empty;
            }

            // The category label takes this object's Bookmark value directly.
            Subreport.xrLabelCategory.Bookmark = Bookmark;
         }
      }

      /// <summary>
      /// Sets borders on every control in every band and recurses into each subreport's report
      /// instead of bordering the container. It reads the page width again for each nested report
      /// and writes a console line for any control wider than that page.
      /// </summary>
      protected void BorderControls(XtraReport xtraReport)
      {
         var pageWidth = XtraReportLibrary.GetPageWidth(xtraReport);
         /* Border the controls but not the control containers. */
         foreach (Band band in xtraReport.Bands)
         {
            for (int j = 0; j < band.Controls.Count; j++)
            {
               var control = (XRControl)band.Controls[j];
               if (!(control is XRSubreport))
               {
                  control.StylePriority.UseBorders = true;
                  control.Borders = BorderSide.All;

                  if (control.Width > pageWidth)
                  {
                     Console.WriteLine("Control '" + control.Name + "' width " + control.Width + " exceeds page width " + pageWidth + ".");
                  }
               }
               else
               {
                  BorderControls(((XRSubreport)control).ReportSource);
               }
            }
         }
      }
      #endregion

      #region Protected interface
      #region Properties
      /// <summary>
      /// Created on first access so every step and the Section property share one subreport
      /// instance.
      /// </summary>
      protected XtraGenericSubreport Subreport
      {
         get
         {
            if (m_subReport == null)
            {
               m_subReport = new XtraGenericSubreport();
            }

            return m_subReport;
         }
      }

      protected XRTable ActiveTable
      {
         get
         {
            return m_activeTable;
         }
         set
         {
            m_activeTable = value;
         }
      }

      protected int LeftCount
      {
         get
         {
            return m_intLeftCount;
         }
         set
         {
            m_intLeftCount = value;
         }
      }

      protected int RightCount
      {
         get
         {
            return m_intRightCount;
         }
         set
         {
            m_intRightCount = value;
         }
      }

      protected int LeftStartIndex
      {
         get
         {
            return m_intStartLeftIndex;
         }
         set
         {
            m_intStartLeftIndex = value;
         }
      }

      protected int RightStartIndex
      {
         get
         {
            return m_intStartRightIndex;
         }
         set
         {
            m_intStartRightIndex = value;
         }
      }

      protected int LeftIndex
      {
         get
         {
            return m_intLeftIndex;
         }
         set
         {
            m_intLeftIndex = value;
         }
      }

      protected int RightIndex
      {
         get
         {
            return m_intRightIndex;
         }
         set
         {
            m_intRightIndex = value;
         }
      }

      protected int LeftEndIndex
      {
         get
         {
            return m_intEndLeftIndex;
         }
         set
         {
            m_intEndLeftIndex = value;
         }
      }

      protected int RightEndIndex
      {
         get
         {
            return m_intEndRightIndex;
         }
         set
         {
            m_intEndRightIndex = value;
         }
      }


      /// <summary>
      /// Overridable flag with a default of true.
      /// </summary>
      protected virtual bool HasUnitLabel
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Overridable flag with a default of true.
      /// </summary>
      protected virtual bool HasRightTable
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Created on first access, named after the section, and holds the table built by
      /// LoadDataSet.
      /// </summary>
      protected DataSet BoundDataSet
      {
         get
         {
            if (m_dataSet == null)
            {
               m_dataSet = new DataSet(Name);
            }

            return m_dataSet;
         }
      }

      protected string Bookmark
      {
         get
         {
            return m_stringBookmark;
         }
         set
         {
            m_stringBookmark = value;
         }
      }

      private bool SpecialRowAdded
      {
         get
         {
            return m_boolSpecialRowAdded;
         }
         set
         {
            m_boolSpecialRowAdded = value;
         }
      }
      #endregion

      #region Methods

      /// <summary>
      /// Uses an "as" cast, so an entry that does not implement IFieldDefinition comes back as
      /// null.
      /// </summary>
      protected IFieldDefinition FieldDefinitionAt(int index)
      {
         return FieldDefinitions[index] as IFieldDefinition;
      }

      #endregion
      #endregion

      #region Event Handler

      /// <summary>
      /// Sets the active scenario before each detail row prints; Detail_AfterPrint restores it
      /// afterward, so the two must stay paired.
      /// </summary>
      protected void Detail_BeforePrint(object sender, PrintEventArgs e)
      {
         SetActiveScenarioID();
      }

      protected void Detail_AfterPrint(object sender, EventArgs e)
      {
         RestoreActiveScenarioID();
      }
      #endregion
   }
}
