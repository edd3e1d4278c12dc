/*
 * Builds an alphabetical index subreport. Its entries come from the table of contents section, and
 * its page numbers come from bookmarks found in the rendered master document. GenerateSection
 * registers every table-of-contents entry under its first character with no pages and fixes the
 * sorted letter list. Later, the table's BeforePrint handler walks the printed document's bricks
 * once and appends one-based page numbers for each bookmark. It then writes a heading row per
 * letter followed by one row per entry. Both stages share the master report, the index map and the
 * letter counter, so GenerateSection must run before the document prints.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraPrinting.Native.Navigation;

using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
   public class XtraReportIndexSection : ReportSectionBase
   {
      /// <summary>
      /// Created lazily by Subreport and returned through Section, which is the object the host
      /// places in the master report.
      /// </summary>
      private XtraIndexSubreport m_subreport;

      private XRTable m_indexTable;
      private XtraReport m_masterReport;
      /// <summary>
      /// Maps first character to entry text to a list of one-based pages; e.g. "Bridge" on pages 3
      /// and 7 is stored as ["B"]["Bridge"] = {3, 7}.
      /// </summary>
      private IDictionary<string, IDictionary<string, IList<int>>> m_indexMap;
      private string m_stringCurrentLetter;
      /// <summary>
      /// Sorted keys of IndexMap, captured at the end of GenerateSection; they decide which letter
      /// groups BeforePrint renders.
      /// </summary>
      private IList<string> m_letters;
      /// <summary>
      /// Counts letter groups written by BeforePrint; once it reaches Letters.Count, further
      /// BeforePrint calls leave the table as it is.
      /// </summary>
      private int m_intLetterIndex = 0;
      /// <summary>
      /// Set after the document bricks have been scanned, so page numbers are gathered only once.
      /// </summary>
      private bool m_boolIndexInitialized;
      private ITableOfContentsSection m_tableOfContentsSection;

      public XtraReportIndexSection( string name, string label, IReportGenerator generator, ITableOfContentsSection tableOfContentsSection )
         : base( name, label, generator )
      {
         m_tableOfContentsSection = tableOfContentsSection;
         SupportsRegeneration = true;
      }

      /// <summary>
      /// Expects args[1] to be the master report and, optionally, args[3] the domain data set;
      /// other positions are not read here.
      /// </summary>
      public override bool GenerateSection( params object[] args )
      {
         MasterReport = (XtraReport)args[1];

         if( args.Length > 3 )
         {
            DomainDataSet = (IDomainDataSet)args[3];
         }

         // Half the page height less 25, e.g. a height of 1100 gives a table 525 wide;
         // RegenerateSection repeats this formula.
         int width = ( XtraReportLibrary.GetPageHeight( MasterReport ) / 2 ) - 25;

         IndexTable = XRTable.CreateTable( new Rectangle( new Point( 15, 0 ), new Size( width, 30 ) ), 0, 1 );
         Subreport.Bands[BandKind.Detail].Controls.Add( IndexTable );

         //hook up before print event
         IndexTable.BeforePrint -= IndexTable_BeforePrint;
         IndexTable.BeforePrint += IndexTable_BeforePrint;

         // Each table-of-contents entry becomes an index key with no pages yet; pages later land
         // on it only if a document bookmark has exactly the same text.
         foreach( var kvp in TableOfContentsSection.TableOfContents )
         {
            IList<ITableOfContentsInfo> tocInfo = kvp.Value;

            for( int i = 0; i < tocInfo.Count; i++ )
            {
               string bookmark = string.Empty;

               ITableOfContentsInfo item = tocInfo[i];
               // If label, subsection, return event and storm event label are all non-empty, the
               // localized "Bookmark" format of label, subsection and return event is used. With
               // only label and subsection set, "Bookmark_LabelSection" is used; otherwise the
               // bare subsection is the key.
               if( item.Label != string.Empty &&
                  item.Subsection != string.Empty && 
                  item.ReturnEvent != string.Empty && 
                  item.StormEventLabel != string.Empty )
               {
                  bookmark = TextManager.Current["Bookmark", item.Label, item.Subsection, item.ReturnEvent ];
               }
               else if( item.Label != string.Empty && item.Subsection != string.Empty )
               {
                  bookmark = TextManager.Current["Bookmark_LabelSection", item.Label, item.Subsection ];
               }
               else
               {
                  bookmark = item.Subsection;
               }

               // Page 0 only registers the key, because AddIndex appends pages only when they are
               // greater than zero.
               AddIndex( bookmark, 0 );
            }
         }

         // Letters is filled only here, so BeforePrint renders just the letters present at
         // generation time.
         foreach( var kvp in IndexMap )
         {
            Letters.Add( kvp.Key );
         }
         ( (List<string>)Letters ).Sort();

         // Resetting the counter lets BeforePrint write the rows again after a new generation.
         LetterIndex = 0;
         ( (DetailBand)Subreport.Bands[BandKind.Detail] ).RepeatCountOnEmptyDataSource = 1;

         return true;
      }

      /// <summary>
      /// Only resizes the existing table to the current page height; index entries and rows are
      /// kept.
      /// </summary>
      public override bool RegenerateSection( params object[] args )
      {
         int width = ( XtraReportLibrary.GetPageHeight( MasterReport ) / 2 ) - 25;
         IndexTable.Width = width;

         return true;
      }

      public override object Section
      {
         get { return Subreport; }
      }

      public override bool IsValid
      {
         get { return true; }
      }

      /// <summary>
      /// Builds a one-cell borderless row as wide as the index table, left-aligned in 8.25 pt
      /// Tahoma with 5 units of left padding, and parents it to the given table. The caller still
      /// adds it to Rows and grows the table height.
      /// </summary>
      private XRTableRow CreateRow( XRTable parent )
      {
         XRTableRow row;

         row = XRTableRow.CreateRow( new Size( IndexTable.Width, 25 ), 1 );
         row.StylePriority.UseBorders = true;
         row.Borders = BorderSide.None;
         row.Parent = parent;

         XRTableCell cell = row.Cells[0];
         cell.TextAlignment = TextAlignment.MiddleLeft;
         cell.StylePriority.UseFont = true;
         cell.Font = new System.Drawing.Font( "Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point );
         cell.Padding = new PaddingInfo( 5, 0, 0, 0, GraphicsUnit.Document );

         return row;
      }

      /// <summary>
      /// The first character of bookmark is the letter key, so bookmark must be non-empty or
      /// Substring throws. Missing letter and entry buckets are created, duplicates reuse them, and
      /// a repeated page is appended again.
      /// </summary>
      private void AddIndex( string bookmark, int page )
      {
         string stringLetter = bookmark.Substring( 0, 1 );

         string index = bookmark;

         if( !IndexMap.ContainsKey( stringLetter ) )
         {
            IndexMap.Add( stringLetter, new Dictionary<string, IList<int>>() );
         }

         if( !IndexMap[stringLetter].ContainsKey( index ) )
         {
            IndexMap[stringLetter].Add( index, new List<int>() );
         }

         if( page > 0 )
         {
            IndexMap[stringLetter][index].Add( page );
         }
      }

      /// <summary>
      /// Unlike AddIndex, this expects the letter and the bookmark to exist already; a missing key
      /// throws KeyNotFoundException.
      /// </summary>
      private void UpdateIndex( string bookmark, int page )
      {
         string stringLetter = bookmark.Substring( 0, 1 );
         IDictionary<string, IList<int>> dictionary = IndexMap[stringLetter];

         dictionary[bookmark].Add( page );
      }

      private XtraIndexSubreport Subreport
      {
         get
         {
            if( m_subreport == null )
            {
               m_subreport = new XtraIndexSubreport();
            }
            return m_subreport;
         }
      }

      private XRTable IndexTable
      {
         get { return m_indexTable; }
         set { m_indexTable = value; }
      }

      private XtraReport MasterReport
      {
         get { return m_masterReport; }
         set { m_masterReport = value; }
      }

      private IDictionary<string, IDictionary<string, IList<int>>> IndexMap
      {
         get
         {
            if( m_indexMap == null )
            {
               m_indexMap = new Dictionary<string, IDictionary<string, IList<int>>>();
            }
            return m_indexMap;
         }
      }

      private string CurrentLetter
      {
         get { return m_stringCurrentLetter; }
         set { m_stringCurrentLetter = value; }
      }

      private IList<string> Letters
      {
         get
         {
            if( m_letters == null )
            {
               m_letters = new List<string>();
            }
            return m_letters;
         }
      }

      private int LetterIndex
      {
         get { return m_intLetterIndex; }
         set { m_intLetterIndex = value; }
      }

      private bool IndexInitialized
      {
         get { return m_boolIndexInitialized; }
         set { m_boolIndexInitialized = value; }
      }

      private ITableOfContentsSection TableOfContentsSection
      {
         get { return m_tableOfContentsSection; }
      }

      /// <summary>
      /// On the first call with an empty table, collects page numbers from the master document.
      /// While LetterIndex is below the letter count, it clears and rebuilds all rows. EndInit and
      /// the timer pause run in finally, including on the early return.
      /// </summary>
      private void IndexTable_BeforePrint( object sender, PrintEventArgs e )
      {
         //without this begin/end/pop it's v. v. slow!
         try
         {
            XtraReportLibrary.ResumeCodeTimer( LogType.BeforePrint );
            IndexTable.BeginInit();
            // Rows are empty and the flag is false only on the first pass, so the document is
            // scanned once.
            if( IndexTable.Rows.Count == 0 && !IndexInitialized )
            {
               BrickPagePairCollection bookmarkBricksAndPages = new BrickPagePairCollection();
               // Walks every brick of the already built master document together with its page;
               // only visual bricks accepted by the bookmark selector are kept.
               DocumentBrickEnumerator docBrickEnum = new DocumentBrickEnumerator( MasterReport.PrintingSystem.Document );

               BookmarkBrickSelector selector = new BookmarkBrickSelector();

               while( docBrickEnum.MoveNext() )
               {
                  VisualBrick vb = docBrickEnum.Brick as VisualBrick;

                  if( vb != null )
                  {
                     if( selector.SelectFrom( vb ) )
                     {
                        bookmarkBricksAndPages.Add( BrickPagePair.Create( docBrickEnum.Brick, docBrickEnum.Page ) );
                     }
                  }
               }

               // Sorting by brick fixes the order in which page numbers are appended to each
               // entry.
               bookmarkBricksAndPages.Sort( BrickPagePairCollection.BrickComparer );

               XtraReportLibrary.Log( LogType.BeforePrint, "XtraReportIndexSection.Build_BookMark_List" );
               for( int i = 0; i < bookmarkBricksAndPages.Count; i++ )
               {
                  BrickPagePair pair = bookmarkBricksAndPages[i];
                  VisualBrick vb = pair.Brick as VisualBrick;

                  if( vb != null && vb.BookmarkInfo.HasBookmark )
                  {
                     // PageIndex is zero-based, so the first page is recorded as 1.
                     AddIndex( vb.BookmarkInfo.Bookmark, pair.PageIndex + 1 );
                  }
               }

               IndexInitialized = true;
            }

            // After a full build LetterIndex equals Letters.Count, so later prints keep the
            // existing rows.
            if( LetterIndex >= Letters.Count )
            {
               return;
            }

            // Clearing first keeps rows from repeating when the table is rebuilt.
            IndexTable.Rows.Clear();
            for( int i = 0; i < Letters.Count; i++ )
            {
               IDictionary<string, IList<int>> dictionary = IndexMap[Letters[i]];

               XRTableRow row = CreateRow( IndexTable );
               IndexTable.Rows.Add( row );
               // Every added row grows the table by its own height, so the table height tracks the
               // row count.
               IndexTable.Height += row.Height;
               // LetterIndex starts at 0 and rises once per group, so here it matches i.
               row.Cells[0].Text = Letters[LetterIndex];

               // Entry texts are sorted within their letter using the default string comparison.
               List<string> keys = new List<string>( dictionary.Count );
               foreach( KeyValuePair<string, IList<int>> kvp in dictionary )
               {
                  keys.Add( kvp.Key );
               }
               keys.Sort();

               for( int j = 0; j < keys.Count; j++ )
               {
                  row = CreateRow( IndexTable );
                  IndexTable.Rows.Add( row );
                  IndexTable.Height += row.Height;
                  IList<int> pages = dictionary[keys[j]];
                  row.Cells[0].Text = keys[j] + "...";

                  string pageNumbers = string.Empty;

                  // Joins pages with a comma and space, e.g. pages {3, 7, 12} give "Bridge...3, 7,
                  // 12"; an entry with no pages shows just "Bridge...".
                  for( int k = 0; k < pages.Count; k++ )
                  {
                     pageNumbers += pages[k].ToString();
                     if( k < pages.Count - 1 )
                     {
                        pageNumbers += ", ";
                     }
                  }

                  row.Cells[0].Text += pageNumbers;
               }
               LetterIndex++;
            }
         }
         finally
         {
            IndexTable.EndInit();
            XtraReportLibrary.Log( LogType.BeforePrint, Name + ".XtraReportIndexSection.IndexTable_BeforePrint" );
            XtraReportLibrary.PauseCodeTimer( LogType.BeforePrint );
         }
      }
   }
}
