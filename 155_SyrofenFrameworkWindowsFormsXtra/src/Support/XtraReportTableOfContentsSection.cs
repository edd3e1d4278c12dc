/*
 * Builds a table-of-contents subreport. Generate sizes the header from the master report's page
 * width, creates a bordered three-column table and keeps only the group keys that exist in
 * TableOfContents. The table's BeforePrint handler then writes the rows. TableOfContents groups
 * entries by an integer key and is also read by the index section, so it must be filled before
 * Generate runs and before the index section generates. Groups render in the order of the
 * constructor's key list: a one-entry group becomes a single row, and larger groups get heading
 * rows whenever the label changes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native.Navigation;

using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
   public class XtraReportTableOfContentsSection : ITableOfContentsSection
   {
      private XRTable m_tableOfContents;
      private XtraTOCSubreport m_tocSubreport;
      private IList<ITableOfContentsInfo> m_index;
      private bool m_boolIncludeIndex;
      /// <summary>
      /// Entries grouped by key; each list is rendered in its stored order.
      /// </summary>
      private IDictionary<int, IList<ITableOfContentsInfo>> m_tableOfcontents;
      private XtraReport m_masterReport;
      /// <summary>
      /// Keys of the groups to render, narrowed by Generate to those present in TableOfContents.
      /// </summary>
      private IList<int> m_keys;
      /// <summary>
      /// Full key list from the constructor; Generate filters from it on every call, so a rerun
      /// picks up groups added since.
      /// </summary>
      private IList<int> m_allKeys;
      private bool m_boolHasData;
      /// <summary>
      /// Column positions of label, subsection and page number; the row code indexes cells with the
      /// literals 0, 1 and 2.
      /// </summary>
      private const int ELEMENTLABEL = 0;
      private const int SUBSECTIONLABEL = 1;
      private const int PAGENUMBER = 2;

      /// <summary>
      /// Both key fields start as the same list reference; Generate later replaces m_keys with a
      /// filtered copy and leaves m_allKeys as given.
      /// </summary>
      public XtraReportTableOfContentsSection( IList<int> keys )
      {
         m_keys = keys;
         m_allKeys = keys;
      }

      /// <summary>
      /// Expects args[0] to be the master report.
      /// </summary>
      public void Generate( params object[] args )
      {
         MasterReport = (XtraReport)args[0];
         int width = XtraReportLibrary.GetPageWidth( MasterReport ) - 50;
         Subreport.tableOfContentsHeader.Width = width;
         Subreport.xrTableCellTableOfContents.Text = TextManager.Current["tableOfContentsHeader"];
         Subreport.xrTableCellTableOfContents.TextAlignment = TextAlignment.MiddleCenter;
         Subreport.xrTableCellTableOfContents.StylePriority.UseFont = true;
         Subreport.xrTableCellTableOfContents.Font = new System.Drawing.Font( "Tahoma", 12.25F, FontStyle.Regular, GraphicsUnit.Point );

         // Detaches the handler from a table left by an earlier call before that table is
         // replaced.
         if( TOCTable != null )
         {
            TOCTable.BeforePrint -= TableOfContents_BeforePrint;
         }

         int tocTableWidth = width - 50;
         // With a page width of 850, the header is 800 wide and the table 750 wide, placed at 400
         // - 375 = 25, which centers it within the header width.
         int tocTableLocation = ( width / 2 ) - ( tocTableWidth / 2 );

         TOCTable = XRTable.CreateTable( new Rectangle( new Point( tocTableLocation, 0 ), new Size( tocTableWidth, 25 ) ), 0, 3 );
         TOCTable.StylePriority.UseBorders = true;
         TOCTable.Borders = BorderSide.Top | BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
         int tocEntryCount = 0;
         IList<int> keys = new List<int>( m_allKeys.Count );
         // Keys missing from TableOfContents are dropped so the BeforePrint lookups cannot fail.
         // HasData is set only when some group has entries.
         for( int i = 0; i < m_allKeys.Count; i++ )
         {
            if( TableOfContents.ContainsKey( m_allKeys[i] ) )
            {
               tocEntryCount += TableOfContents[m_allKeys[i]].Count;
               keys.Add( m_allKeys[i] );
            }
         }

         m_keys = keys;
         HasData = tocEntryCount > 0;

         // Clearing removes the table from any earlier call, so only the new one prints.
         Subreport.Bands[BandKind.Detail].Controls.Clear();
         Subreport.Bands[BandKind.Detail].Controls.Add( TOCTable );
         ( (DetailBand)Subreport.Bands[BandKind.Detail] ).RepeatCountOnEmptyDataSource = 1;

         //hook up before print event
         TOCTable.BeforePrint -= TableOfContents_BeforePrint;
         TOCTable.BeforePrint += TableOfContents_BeforePrint;
      }

      public object ContentsSection
      {
         get { return Subreport; }
      }

      public IList<ITableOfContentsInfo> Index
      {
         get
         {
            if( m_index == null )
            {
               m_index = new List<ITableOfContentsInfo>();
            }
            return m_index;
         }
      }

      public bool IncludeIndex
      {
         get { return m_boolIncludeIndex; }
         set { m_boolIncludeIndex = value; }
      }

      public IDictionary<int, IList<ITableOfContentsInfo>> TableOfContents
      {
         get
         {
            if( m_tableOfcontents == null )
            {
               m_tableOfcontents = new Dictionary<int, IList<ITableOfContentsInfo>>();
            }
            return m_tableOfcontents;
         }
      }

      /// <summary>
      /// Builds a borderless three-cell row in 8.25 pt Tahoma, parented to the table. For a table
      /// 600 wide the cells are 200, 200 + 150 = 350 and the remaining 50, so the right-aligned
      /// page number gets the remainder.
      /// </summary>
      private XRTableRow CreateRow()
      {
         XRTableRow row;

         row = XRTableRow.CreateRow( new Size( TOCTable.Width, 25 ), 3 );
         row.StylePriority.UseBorders = true;
         row.Borders = BorderSide.None;
         row.Parent = TOCTable;

         XRTableCell cellLetter = row.Cells[0];
         XRTableCell cellSection = row.Cells[1];
         XRTableCell cellPageNumber = row.Cells[2];

         cellLetter.TextAlignment = TextAlignment.MiddleLeft;
         cellSection.TextAlignment = TextAlignment.MiddleLeft;
         cellPageNumber.TextAlignment = TextAlignment.MiddleRight;

         cellLetter.StylePriority.UseFont = true;
         cellSection.StylePriority.UseFont = true;
         cellPageNumber.StylePriority.UseFont = true;

         cellLetter.Font = new System.Drawing.Font( "Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point );
         cellSection.Font = cellLetter.Font;
         cellPageNumber.Font = cellLetter.Font;

         cellLetter.Width = System.Convert.ToInt32( TOCTable.Width / 3 );
         cellSection.Width = System.Convert.ToInt32( TOCTable.Width / 3 ) + System.Convert.ToInt32( TOCTable.Width / 4 );
         cellPageNumber.Width = TOCTable.Width - cellLetter.Width - cellSection.Width;

         row.Cells.Add( cellLetter );
         row.Cells.Add( cellSection );
         row.Cells.Add( cellPageNumber );

         return row;
      }

      public XtraTOCSubreport Subreport
      {
         get
         {
            if( m_tocSubreport == null )
            {
               m_tocSubreport = new XtraTOCSubreport();
            }
            return m_tocSubreport;
         }
      }

      private XtraReport MasterReport
      {
         get { return m_masterReport; }
         set { m_masterReport = value; }
      }

      private IList<int> Keys
      {
         get { return m_keys; }
      }

      private bool HasData
      {
         get { return m_boolHasData; }
         set { m_boolHasData = value; }
      }

      private XRTable TOCTable
      {
         get { return m_tableOfContents; }
         set { m_tableOfContents = value; }
      }

      /// <summary>
      /// Writes rows only while HasData is set and TableOfContents is non-empty; Keys fixes the
      /// group order.
      /// </summary>
      private void TableOfContents_BeforePrint( object sender, PrintEventArgs e )
      {
         // HasData comes from Generate, so nothing is written until Generate has found entries.
         if( !HasData )
         {
            return;
         }

         if( TableOfContents.Count == 0 )
         {
            return;
         }

         //without this begin/end/pop it's v. v. slow!
         try
         {
            XtraReportLibrary.ResumeCodeTimer( LogType.BeforePrint );
            TOCTable.BeginInit();

            try
            {
               for( int i = 0; i < Keys.Count; i++ )
               {
                  // Keys holds only keys found in TableOfContents during Generate, so this lookup
                  // succeeds unless groups were removed afterwards.
                  IList<ITableOfContentsInfo> items = TableOfContents[Keys[i]];
                  // A single-entry group gets one row: label, subsection and page number.
                  if( items.Count == 1 )
                  {
                     XRTableRow row = CreateRow();
                     TOCTable.Rows.Add( row );
                     TOCTable.Height += row.Height;
                     XRTableCell cellLetter = row.Cells[0];
                     XRTableCell cellSection = row.Cells[1];
                     XRTableCell cellPageNumber = row.Cells[2];
                     cellLetter.Text = items[0].Label;
                     cellSection.Text = items[0].Subsection;
                     cellPageNumber.Text = items[0].PageNumber.ToString();
                  }
                  else
                  {
                     for( int j = 0; j < items.Count; j++ )
                     {
                        XRTableRow row = CreateRow();
                        TOCTable.Rows.Add( row );
                        TOCTable.Height += row.Height;
                        XRTableCell cellLetter = row.Cells[0];
                        XRTableCell cellSection = row.Cells[1];
                        XRTableCell cellPageNumber = row.Cells[2];
                        ITableOfContentsInfo item = null;

                        // The first entry opens the group. This row shows the label and storm
                        // event label with no page, and a fresh row is created below it for the
                        // entry itself.
                        if( j == 0 )
                        {
                           item = items[0];
                           cellLetter.Text = item.Label;
                           cellSection.Text = item.StormEventLabel;
                           cellPageNumber.Text = string.Empty;
                           row = CreateRow();
                           TOCTable.Rows.Add( row );
                           TOCTable.Height += row.Height;
                        }
                        else
                        {
                           item = items[j];
                           // A heading row is added only when the label differs from the previous
                           // entry; otherwise the row just created holds the entry. E.g. labels A,
                           // A, B give heading A, entry, entry, heading B, entry.
                           if( items[j].Label != items[j - 1].Label )
                           {
                              cellLetter.Text = item.Label;
                              cellSection.Text = item.StormEventLabel;
                              cellPageNumber.Text = string.Empty;
                              row = CreateRow();
                              TOCTable.Rows.Add( row );
                              TOCTable.Height += row.Height;
                           }
                        }

                        // Cells are read again because row may now be the newly created entry row.
                        cellLetter = row.Cells[0];
                        cellSection = row.Cells[1];
                        cellPageNumber = row.Cells[2];
                        cellLetter.Text = string.Empty;
                        cellSection.Text = item.Subsection;
                        cellPageNumber.Text = item.PageNumber.ToString();
                     }
                  }
               }
            }
            finally
            {
               // The inner finally pairs EndInit with BeginInit even if a lookup or row creation
               // throws.
               TOCTable.EndInit();
            }
         }
         finally
         {
            XtraReportLibrary.Log( LogType.BeforePrint, "XtraReportTableOfContentsSection.TableOfContents_BeforePrint" );
            XtraReportLibrary.PauseCodeTimer( LogType.BeforePrint );
         }
      }
   }
}
