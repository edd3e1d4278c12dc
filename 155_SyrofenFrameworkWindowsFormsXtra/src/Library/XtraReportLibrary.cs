using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;

using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports.Native;
using DevExpress.XtraReports.UI;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Library {
    /// <summary>
    /// Static class that helps manage reports that use the DevExpress XtraReport object.
    /// </summary>
    public class XtraReportLibrary {
        #region Data
        /// <summary>
        /// Each LogType has its own timer and running total. The timers are created only on first
        /// use, so no log file is opened while EnableCodeTimer is false.
        /// </summary>
        static HmCodeTimer m_timer = null;
        static HmCodeTimer m_timer2 = null;
        static HmCodeTimer m_timer3 = null;


        static double m_doubleTotalEllapsedTime = 0.0;
        static double m_doubleTotalEllapsedTime2 = 0.0;
        static double m_doubleTotalEllapsedTime3 = 0.0;

        static bool m_boolEnableCodeTimer = false;

        #endregion

        /// <summary>
        /// The constructor is private because every member is static.
        /// </summary>
        XtraReportLibrary() { }

        #region Public Interface
        /// <summary>
        /// Get the width of one page, in pixels.
        /// </summary>
        /// <param name="report">Report to measure.</param>
        /// <returns>Page width in pixels.</returns>
        public static int GetPageWidth( XtraReport report ) {
            // The usable size excludes the margins, so the result changes after margins are
            // reassigned. The fractional part is truncated by the cast.
            return (int)report.PrintingSystem.PageSettings.UsablePageSize.Width;
        }
        /// <summary>
        /// Get the height of one page, in pixels.
        /// </summary>
        /// <param name="report">Report to measure.</param>
        /// <returns>Page height in pixels.</returns>
        public static int GetPageHeight( XtraReport report ) {
            return (int)report.PrintingSystem.PageSettings.UsablePageSize.Height;
        }

        /// <summary>
        /// Given an xtraReport, returns an array of heights that represent the header and footer heights.
        /// </summary>
        /// <param name="report">The TreamReport to measure.  The report should have a page header, 
        /// and/or a page footer.</param>
        /// <returns>A 2-long array of float, representing the header and footer heights, in that order.
        /// If one or both heights cannot be determined, a 0 height will be recorded.</returns>
        public static float[] GetHeaderFooterHeights( XtraReport report ) {
            // Measures with the report's own margins. The zero margins are ignored because
            // assignMargins is false.
            return GetHeaderFooterHeights( report, 0.0f, 0.0f, 0.0f, 0.0f, false );
        }

        /// <summary>
        /// Given an xtraReport, returns an array of heights that represent the header and footer heights.
        /// </summary>
        /// <param name="report">The TreamReport to measure.  The report should have a page header, 
        /// and/or a page footer.</param>
        /// <param name="leftMargin">Left margin to apply before measuring report.</param>
        /// <param name="rightMargin">Right margin to apply before measuring report.</param>
        /// <param name="topMargin">Top margin to apply before measuring report.</param>
        /// <param name="bottomMargin">Bottom margin to apply before measuring report.</param>
        /// <returns>A 2-long array of float, representing the header and footer heights, in that order.
        /// If one or both heights cannot be determined, a 0 height will be recorded.</returns>
        public static float[] GetHeaderFooterHeights( 
            XtraReport report, float leftMargin, float rightMargin, float topMargin, float bottomMargin) {
            // Pushes these margins through the shared page setup store, which also changes its
            // defaults for reports measured or printed later.
            return GetHeaderFooterHeights( report, leftMargin, rightMargin, topMargin, bottomMargin, true );
        }

        /// <summary>
        /// Returns each generated band on the page once, ordered by page offset. A null page gives
        /// an empty array.
        /// </summary>
        static DocumentBand[] CollectSortedDocumentBands( PSPage page ) {
            if( page == null ) {
                return new SelfGeneratedDocumentBand[ 0 ];
            }
            BrickEnumerator enumerator = page.GetEnumerator();
            List<DocumentBand> list = new List<DocumentBand>();
            while( enumerator.MoveNext() ) {
                // Only bricks whose parent is a self-generated band are collected; the duplicate
                // check keeps a band with many bricks from appearing more than once.
                SelfGeneratedDocumentBand parent = ((PageBrickEnumerator)enumerator).CurrentBrick.Parent as SelfGeneratedDocumentBand;
                if( parent != null && !list.Contains( parent ) ) {
                    list.Add( parent );
                }
            }
            list.Sort( DocumentBand.PageOffsetComparer.Default );
            return list.ToArray();
        }

        /// <summary>
        /// Given an xtraReport, returns an array of heights that represent the header and footer heights.
        /// </summary>
        /// <param name="report">The TreamReport to measure.  The report should have a page header, 
        /// and/or a page footer.</param>
        /// <param name="leftMargin">Left margin to apply before measuring report.</param>
        /// <param name="rightMargin">Right margin to apply before measuring report.</param>
        /// <param name="topMargin">Top margin to apply before measuring report.</param>
        /// <param name="bottomMargin">Bottom margin to apply before measuring report.</param>
        /// <param name="assignMargins">Whether or not to assign margins.</param>
        /// <returns>A 2-long array of float, representing the header and footer heights, in that order.
        /// If one or both heights cannot be determined, a 0 height will be recorded.</returns>
        public static float[] GetHeaderFooterHeights( XtraReport report, 
            float leftMargin, float rightMargin, float topMargin, float bottomMargin, bool assignMargins ) {
            // A null report yields {0, 0} instead of throwing.
            if( report == null ) {
                return new float[] { 0.0f, 0.0f };
            }
            // Failures while building the document or applying margins are swallowed, so measuring
            // goes on with whatever pages exist. With no pages, both heights stay 0.
            try {
                if ( assignMargins ) {
                    AssignPageSettings( report, true, leftMargin, rightMargin, topMargin, bottomMargin );
                }
            report.CreateDocument();
            } catch { }
            float[] arrayHeaderFooterHeight = new float[ 2 ];
            foreach( Page page in report.PrintingSystem.Document.Pages ) {
                // Casting through object compiles for any page type, but it throws
                // InvalidCastException at run time if a page is not a PSPage.
                DocumentBand[] bandArray = CollectSortedDocumentBands( (PSPage)(object)page );
                    foreach( DocumentBand band in bandArray ) {
                        // Use reflection because of differences between 8.2 DXReports dlls.
                        // For 8.3, DevExpress made key members internal.
                        PropertyInfo pi = band.GetType().GetProperty( "Band", BindingFlags.NonPublic | BindingFlags.Instance );
                        Object bandObject = pi.GetValue( band, null );
                        // Every page overwrites the stored value, so the result comes from the
                        // last page that has a header or footer band.
                        if( bandObject is PageHeaderBand ) {
                            arrayHeaderFooterHeight[ 0 ] = band.TotalHeight;
                        }
                        if( bandObject is PageFooterBand ) {
                            arrayHeaderFooterHeight[ 1 ] = band.TotalHeight;
                        }
                    }
            }
            return arrayHeaderFooterHeight;
        }

        #region Code Timer
        /// <summary>
        /// Resets the running total for this log type, then starts its timer. All timer methods do
        /// nothing while EnableCodeTimer is false, and unlisted log types are ignored.
        /// </summary>
        public static void StartTimer( LogType logType ) {
            if( EnableCodeTimer ) {
                switch( logType ) {
                    case LogType.GetValue:
                        TotalEllapsedTime = 0.0;
                        CodeTimer.Start();
                        break;
                    case LogType.BeforePrint:
                        TotalEllapsedTime2 = 0.0;
                        BeforePrintCodeTimer.Start();
                        break; 
                    case LogType.DataTable:
                        TotalEllapsedTime3 = 0.0;
                        DataTableTimer.Start();
                        break;
                    default:
                        break;
                }
            }
        }

        public static void Log( LogType logType, String msg ) {
            if( EnableCodeTimer ) {
                // Spaces become underscores and the text is wrapped in double quotes, so each
                // message is a single token in the log; for example, Fill table is written as
                // "Fill_table".
                msg = msg.Replace( " ", "_" );
                msg = "\"" + msg + "\"";
                switch( logType ) {
                    case LogType.GetValue:
                        // Adds the timer's elapsed milliseconds to the running total that
                        // EndCodeTimer writes out.
                        TotalEllapsedTime += CodeTimer.ElapsedMilliseconds;
                        CodeTimer.Log( msg );
                        break;
                    case LogType.BeforePrint:                        
                        TotalEllapsedTime2 += BeforePrintCodeTimer.ElapsedMilliseconds;
                        BeforePrintCodeTimer.Log( msg );
                        break;
                    case LogType.DataTable:
                        TotalEllapsedTime3 += DataTableTimer.ElapsedMilliseconds;
                        DataTableTimer.Log( msg );
                        break;
                    default:
                        break;
                }
            }
        }

        public static void PauseCodeTimer( LogType logType ) {
            if( EnableCodeTimer ) {
                switch( logType ) {
                    case LogType.GetValue:
                        CodeTimer.Pause();
                        break;
                    case LogType.BeforePrint:
                        BeforePrintCodeTimer.Pause();
                        break;
                    case LogType.DataTable:
                        DataTableTimer.Pause();
                        break;
                    default:
                        break;
                }
            }
        }

        public static void ResumeCodeTimer( LogType logType ) {
            if( EnableCodeTimer ) {
                switch( logType ) {
                    case LogType.GetValue:
                        CodeTimer.Resume();
                        break;
                    case LogType.BeforePrint:
                        BeforePrintCodeTimer.Resume();
                        break;
                    case LogType.DataTable:
                        DataTableTimer.Resume();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the running total as the last log line, then flushes and disposes the timer for
        /// this log type.
        /// </summary>
        public static void EndCodeTimer( LogType logType ) {
            if( EnableCodeTimer ) {
                HmCodeTimer timer = null;
                double time = double.NaN;
                switch( logType ) {
                    case LogType.GetValue:
                        timer = CodeTimer;
                        time = TotalEllapsedTime;
                        break;
                    case LogType.BeforePrint:
                        timer = BeforePrintCodeTimer;
                        time = TotalEllapsedTime2;
                        break;
                    case LogType.DataTable:
                        timer = DataTableTimer;
                        time = TotalEllapsedTime3;
                        break;
                    default:
                        break;
                }
                timer.Pause();
                timer.Log( "TotalEllapsedTime:  " + time.ToString() );
                timer.Flush();
                timer.Dispose();
                if( timer == m_timer ) m_timer = null;
                if( timer == m_timer2 ) m_timer2 = null;
                if( timer == m_timer3 ) m_timer3 = null;
                timer = null;
            }
        }

        #endregion
        #endregion

        #region Private Helpers
        /// <summary>
        /// Copies orientation, margins, paper and printer from the shared page setup store onto the
        /// report. Returns false if any step throws, and whatever was copied before the failure
        /// stays on the report.
        /// </summary>
        static bool AssignPageSettings( XtraReport xtraReport, bool resetMargins, float leftMargin, float rightMargin, float topMargin, float bottomMargin  ) {
            bool successful = true;
            try {
               
                if( resetMargins ) {

                    // The inputs are scaled by 100 into margin units, which are hundredths of an
                    // inch: 0.75 becomes 75. Convert.ToInt32 rounds half to even, so 0.125 gives
                    // 12, not 13.
                    XtraReportsPageSetupLibrary.Current.DefaultLeftMargin = Convert.ToInt32( leftMargin * 100 );
                    XtraReportsPageSetupLibrary.Current.DefaultRightMargin = Convert.ToInt32( rightMargin * 100 );
                    XtraReportsPageSetupLibrary.Current.DefaultTopMargin = Convert.ToInt32( topMargin * 100 );
                    XtraReportsPageSetupLibrary.Current.DefaultBottomMargin = Convert.ToInt32( bottomMargin * 100 );

                    // This only has an effect while UseDefaults is true; after the user confirms
                    // Page Setup it does nothing.
                    XtraReportsPageSetupLibrary.Current.ResetDefaultMargins();
                }
                PageSettings pageSettings = XtraReportsPageSetupLibrary.Current.PageSettings;
                if( pageSettings == null ) {
                    // Having no page settings means there is nothing to copy, and that counts as
                    // success.
                    return true;
                }
                xtraReport.Landscape = pageSettings.Landscape;
                // Without a reset, the store's current margins are copied as they are.
                if( resetMargins == false ) {
                    xtraReport.Margins.Top = pageSettings.Margins.Top;
                    xtraReport.Margins.Bottom = pageSettings.Margins.Bottom;
                    xtraReport.Margins.Left = pageSettings.Margins.Left;
                    xtraReport.Margins.Right = pageSettings.Margins.Right;
                } else {
                    // With a reset, the passed margins apply only while no Page Setup choice has
                    // been confirmed; otherwise the user's margins are kept.
                    if( XtraReportsPageSetupLibrary.Current.UseDefaults ) {
                        xtraReport.Margins.Left = Convert.ToInt32( leftMargin * 100 );
                        xtraReport.Margins.Right = Convert.ToInt32( rightMargin * 100 );
                        xtraReport.Margins.Top = Convert.ToInt32( topMargin * 100 );
                        xtraReport.Margins.Bottom = Convert.ToInt32( bottomMargin * 100 );
                    } else {
                        xtraReport.Margins.Top = pageSettings.Margins.Top;
                        xtraReport.Margins.Bottom = pageSettings.Margins.Bottom;
                        xtraReport.Margins.Left = pageSettings.Margins.Left;
                        xtraReport.Margins.Right = pageSettings.Margins.Right;
                    }
                }
                xtraReport.PaperKind = pageSettings.PaperSize.Kind;
                xtraReport.PaperName = pageSettings.PaperSize.PaperName;
                // A standard paper kind implies its size, so only a custom kind needs the width
                // and height copied from the bounds.
                if( xtraReport.PaperKind == PaperKind.Custom ) {
                    xtraReport.PageWidth = pageSettings.Bounds.Width;
                    xtraReport.PageHeight = pageSettings.Bounds.Height;
                }
                xtraReport.PrinterName = pageSettings.PrinterSettings.PrinterName;
            } catch {
                successful = false;
            }
            return successful;
        }
        #endregion

        static double TotalEllapsedTime { get { return XtraReportLibrary.m_doubleTotalEllapsedTime; } set { XtraReportLibrary.m_doubleTotalEllapsedTime = value; } }

        static HmCodeTimer CodeTimer {
            get {
                if( XtraReportLibrary.m_timer == null ) {
                    string NAME = "GetValue.log";
                    string sFile = Path.Combine( Path.Combine( Path.GetTempPath(), @"Bentley\PondPack" ), NAME );
                    m_timer = new HmCodeTimer( sFile );
                    TotalEllapsedTime = 0.0;
                }
                return m_timer;
            }
        }

        static HmCodeTimer BeforePrintCodeTimer {
            get {
                if( XtraReportLibrary.m_timer2 == null ) {
                    string NAME = "BeforePrint.log";
                    string sFile = Path.Combine( Path.Combine( Path.GetTempPath(), @"Bentley\PondPack" ), NAME );
                    m_timer2 = new HmCodeTimer( sFile );
                    TotalEllapsedTime2 = 0.0;
                }
                return m_timer2;
            }
        }

        static HmCodeTimer DataTableTimer {
            get {
                if( XtraReportLibrary.m_timer3 == null ) {
                    string NAME = "DataTable.log";
                    string sFile = Path.Combine( Path.Combine( Path.GetTempPath(), @"Bentley\PondPack" ), NAME );
                    m_timer3 = new HmCodeTimer( sFile );
                    TotalEllapsedTime3 = 0.0;
                }
                return m_timer3;
            }
        }

        static double TotalEllapsedTime2 { get { return XtraReportLibrary.m_doubleTotalEllapsedTime2; } set { XtraReportLibrary.m_doubleTotalEllapsedTime2 = value; } }

        static double TotalEllapsedTime3 { get { return XtraReportLibrary.m_doubleTotalEllapsedTime3; } set { XtraReportLibrary.m_doubleTotalEllapsedTime3 = value; } }

        public static bool EnableCodeTimer { get { return XtraReportLibrary.m_boolEnableCodeTimer; } set { XtraReportLibrary.m_boolEnableCodeTimer = value; } }
   }
}
