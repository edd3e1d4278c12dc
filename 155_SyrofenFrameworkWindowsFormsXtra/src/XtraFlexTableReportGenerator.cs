/*
 * Builds one flex table section per time step for a scenario and stacks their subreports down the
 * master report; RegenerateSections later reruns the same sections by index. The class is marked
 * obsolete as an error, so any code that refers to it fails to compile. Sections, subreports, the
 * master report and the measuring delegate are kept in the base generator's state.
 * NumberOfTimeSteps must be set before generating, since its default of 0 produces no sections.
 */
using System;
using System.Globalization;

using DevExpress.XtraReports.UI;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports
{
   [Obsolete( "This class should no longer be used.  Use a standard XtraReportGenerator instead.", error: true )]
   public class XtraFlexTableReportGenerator : XtraReportGenerator, IFlexTableReportGenerator
   {
      private IScenario m_activeScenario;

      private int m_intNumberOfTimeSteps;
      private ITableEditorModel m_tableEditorModel;
      #region Constructors

      public XtraFlexTableReportGenerator( string name,
                                           string label,
                                           IScenario activeScenario,
                                           ITableEditorModel tableEditorModel )
         : base( name, label, 0, 0 )
      {
         m_activeScenario = activeScenario;
         m_tableEditorModel = tableEditorModel;
      }

      #endregion

      #region IReportGenerator Members

      /// <summary>
      /// Expects args[0] to be the master report and, optionally, args[1] a measuring delegate.
      /// Returns false when cancelled or when any step throws; sections added before that stay in
      /// ReportSections.
      /// </summary>
      public override bool GenerateSections( params object[] args )
      {
         MasterReport = (XtraReport)args[0];
         if( args.Length > 1 )
         {
            MeasureStringDelegate = (MeasureStringDelegate)args[1];
         }

         bool boolIsValid = true;

         try
         {
            int intYPositionInMasterReport = 0;
            // Cancellation is checked before each step, so a cancel stops before the next section
            // is built.
            for( int i = 0; i < NumberOfTimeSteps; i++ )
            {
               if( IsCancelled )
               {
                  boolIsValid = false;
                  break;
               }
               IReportSection section = new XtraReportFlexTableSection( Name, Label, this, TableEditorModel );
               ReportSections.Add( section );
               section.GenerateSection( ElementId, MasterReport, MeasureStringDelegate, Scenario, i );
               XRSubreport subreport = new XRSubreport();
               // The name joins the section name and the element id in invariant format, e.g.
               // "Table_42".
               subreport.Name = section.Name + "_" + ( ElementId.ToString( CultureInfo.InvariantCulture ) );

               subreport.ReportSource = (XtraReport)section.Section;
               subreport.Location = new System.Drawing.Point( 0, intYPositionInMasterReport );

               // Each subreport starts where the previous one ends, e.g. heights 100 and 120 place
               // the third subreport at 220.
               intYPositionInMasterReport += subreport.Height;

               Subreports.Add( subreport );

            }
         }
         catch( Exception exception )
         {
            // Any exception is shown in a message box and turns the result false instead of
            // propagating.
            System.Windows.Forms.MessageBox.Show( exception.ToString() );
            boolIsValid = false;
         }

         return boolIsValid;

      }

      /// <summary>
      /// Reruns existing sections by position, so ReportSections must hold at least
      /// NumberOfTimeSteps sections from GenerateSections. Here cancellation is checked after each
      /// step.
      /// </summary>
      public override bool RegenerateSections( params object[] args )
      {
         MasterReport = (XtraReport)args[0];
         if( args.Length > 1 )
         {
            MeasureStringDelegate = (MeasureStringDelegate)args[1];
         }
         bool boolIsValid = true;

         try
         {
            for( int i = 0; i < NumberOfTimeSteps; i++ )
            {
               ReportSections[i].RegenerateSection( base.ElementId, MasterReport, MeasureStringDelegate, Scenario, i );

               if( IsCancelled )
               {
                  boolIsValid = false;
                  break;
               }
            }
         }
         catch( Exception e )
         {
            System.Windows.Forms.MessageBox.Show( e.ToString() );
            boolIsValid = false;
         }

         return boolIsValid;
      }
      #endregion
      #region Properties
      public int NumberOfTimeSteps
      {
         get { return m_intNumberOfTimeSteps; }
         set { m_intNumberOfTimeSteps = value; }
      }

      public IScenario Scenario
      {
         get { return m_activeScenario; }
      }

      public ITableEditorModel TableEditorModel
      {
         get { return m_tableEditorModel; }
      }
      #endregion
   }
}
