/*
 * Builds flex-table report models from a table editor model for the active scenario of the current
 * project. HasResults chooses between two layouts: one report section per result time step, or a
 * single section. HasResults is true only when the data set type has numerical engine types, the
 * active engine has results for the scenario and there is more than one time step. It also opens
 * the result connection. SaveCurrentTimeStep must run before RestoreActiveTimeStep; otherwise
 * Restore writes 0, the field's default.
 */
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Support;
using System.Globalization;
using Syrofen.Support.Library;
using AppEyeCandy = Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Application
{
  public class XtraFlexTableReportFormModel : PreInitializedSyrofenFormModel
  {
    #region Private Fields

    //Private Fields
    private ITableEditorModel m_tableEditorModel;
    private MeasureStringDelegate m_measureStringDelegate;
    private string m_stringReportTitle;
    /// <summary>
    /// The active time step index captured by SaveCurrentTimeStep and written back by
    /// RestoreActiveTimeStep.
    /// </summary>
    private int m_intCurrentTimestep;
    #endregion

    #region Constructors

    //Constructors
    public XtraFlexTableReportFormModel( string reportTitle, MeasureStringDelegate measureStringDelegate, ITableEditorModel tableEditorModel ) : base( "BasicTableReportFormModel" )
    {
      m_stringReportTitle = reportTitle;
      m_measureStringDelegate = measureStringDelegate;
      m_tableEditorModel = tableEditorModel;
    }
    #endregion

    #region Public Methods

    public void SaveCurrentTimeStep()
    {
      // The active scenario is read again on every call. If the active scenario changes between
      // Save and Restore, the saved step is written to a different scenario.
      IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
      IDomainDataSet domainDataSet = project.DomainDataSet;
      int scenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
      IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element( scenarioID );
      m_intCurrentTimestep = scenario.ActiveTimeStep;
    }

    public void RestoreActiveTimeStep()
    {
      IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
      IDomainDataSet domainDataSet = project.DomainDataSet;
      int scenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
      IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element( scenarioID );
      scenario.ActiveTimeStep = m_intCurrentTimestep;
    }

    public bool HasResults()
    {
      IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
      IDomainDataSet domainDataSet = project.DomainDataSet;
      int scenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
      IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element( scenarioID );
      // With no numerical engine types, the method returns false without asking the scenario for
      // an engine.
      if( domainDataSet.DomainDataSetType().NumericalEngineTypes().Count > 0 )
      {
        string engineName = scenario.GetActiveNumericalEngineTypeName( "HMIStandardResultRecord" );
        INumericalEngine engine = domainDataSet.NumericalEngine( engineName );
        // If the engine has no results for this scenario, the method falls through and returns
        // false.
        bool hasResults = engine.ResultDataConnection.HasResults( scenarioID );
        if( hasResults )
        {
          // The connection is opened only when it is not already active, so that time steps can be
          // read from it.
          if( !engine.ResultDataConnection.IsActive( scenarioID ) )
          {
            engine.ResultDataConnection.Open( scenarioID );
          }
          // hasResults is already true here, so the result depends only on the step count. For
          // example, a run with one time step returns false and is treated like no results.
          return( hasResults && ( engine.ResultDataConnection.TimeStepsInSeconds( scenarioID ).Length > 1 ) );
        }
        // Reached only when hasResults is false.
        return hasResults;
      }
      else
        return false;
    }

    public IReportModel NewAllTimeStepsReportModel()
    {


      IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
      IDomainDataSet domainDataSet = project.DomainDataSet;
      int scenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
      IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element( scenarioID );

      // Replaces the constructor's title with the table editor model's label. From here on,
      // ReportTitle returns that label.
      m_stringReportTitle = TableEditorModel.Label;
      // This generator is given the scenario id; the current-time-step builder passes 0 instead.
      IReportGenerator reportGenerator = new XtraReportGenerator( Name, ReportTitle, scenario.Id, 0 );
      // Besides choosing the layout, this call opens the result connection that TimeStepsInSeconds
      // below reads from.
      if( HasResults() )
      {
        string engineName = scenario.GetActiveNumericalEngineTypeName( "HMIStandardResultRecord" );
        INumericalEngine engine = domainDataSet.NumericalEngine( engineName );
        bool hasResults = engine.ResultDataConnection.HasResults( scenarioID );
        double[] times = engine.ResultDataConnection.TimeStepsInSeconds( scenarioID );
        // One section per time step. For example, three steps give sections Name_0, Name_1 and
        // Name_2, each bound to the scenario with ActiveTimeStepIndex 0, 1 and 2.
        for( int i = 0; i < times.Length; i++ )
        {
          NumericFormatter timeFormatter = project.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Time )];
          string currentTimeStr = timeFormatter.StringFromDoubleUnit( times[i], Unit.Seconds );
          // The cast requires the time formatter to be a DateTimeFormatter. The display unit label
          // is appended only when that formatter has a unit to display.
          if( ( (DateTimeFormatter)timeFormatter ).HasUnitToDisplay )
            currentTimeStr += " " + timeFormatter.DisplayUnit.Label;

          string caption = string.Empty;
          // For the SewerCapacityCalculator product the caption stays empty.
          if( ApplicationDescription.HmiProduct != SyrofenProductFilter.SewerCapacityCalculator )
            caption = TextManager.Current["CurrentTimeStep", System.Reflection.Assembly.GetAssembly( typeof( ReportModelBase ) ), currentTimeStr, string.Empty];

          // Invariant culture keeps the numeric suffix of the section name independent of the
          // user's locale.
          ITableReportSection section = new XtraReportCollectionSection( Name + "_" + i.ToString( CultureInfo.InvariantCulture ), caption, reportGenerator, TableEditorModel );
          section.AddPageBreak = false;
          section.DisplayGroupHeader = true;
          section.UseGroupHeader = true;
          section.UseColumnWidthInCharacters = true;
          section.WrapTable = true;
          section.IsFlexTable = true;
          section.UseBorders = true;
          ( (XtraReportCollectionSection)section ).ActiveScenario = scenario;
          ( (XtraReportCollectionSection)section ).ActiveTimeStepIndex = i;

          reportGenerator.ReportSections.Add( section );
        }
      }
      else
      {

          // Without multi-step results, a single section titled with the report title is built. No
          // scenario or time step index is set on it.
          ITableReportSection section = new XtraReportCollectionSection( Name, ReportTitle, reportGenerator, TableEditorModel );
          section.AddPageBreak = false;
          section.DisplayGroupHeader = true;
          section.UseGroupHeader = true;
          section.UseColumnWidthInCharacters = true;
          section.WrapTable = true;
          section.IsFlexTable = true;
          section.UseBorders = true;

          reportGenerator.ReportSections.Add( section );
        }
   
      // The report model wraps exactly one generator, whichever branch filled it.
      ReportGeneratorCollection collection = new ReportGeneratorCollection();
      collection.Add( reportGenerator );
      XtraGenericReportModel model = new XtraGenericReportModel( project, collection );
      model.MeasureStringDelegate = MeasureStringDelegate;
      return model;
    }

    public IReportModel NewCurrentTimeStepReportModel()
    {
      IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
      IDomainDataSet domainDataSet = project.DomainDataSet;
      int scenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
      IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element( scenarioID );

      m_stringReportTitle = TableEditorModel.Label;
      // The title has just been set to the table editor model's label.
      IReportGenerator reportGenerator = new XtraReportGenerator( Name, ReportTitle, 0, 0 );
      string caption = string.Empty;
      if( HasResults() )
      {
        string engineName = scenario.GetActiveNumericalEngineTypeName( "HMIStandardResultRecord" );
        INumericalEngine engine = domainDataSet.NumericalEngine( engineName );
        bool hasResults = engine.ResultDataConnection.HasResults( scenarioID );
        if( hasResults )
        {
          NumericFormatter timeFormatter = project.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Time )];
          // Indexes the time step array with the scenario's ActiveTimeStep. A value outside the
          // array throws IndexOutOfRangeException.
          string currentTimeStr = timeFormatter.StringFromDoubleUnit( engine.ResultDataConnection.TimeStepsInSeconds( scenarioID )[scenario.ActiveTimeStep], Unit.Seconds );
          if( ( (DateTimeFormatter)timeFormatter ).HasUnitToDisplay )
            currentTimeStr += " " + timeFormatter.DisplayUnit.Label;

          if( ApplicationDescription.HmiProduct != SyrofenProductFilter.SewerCapacityCalculator )
            caption = TextManager.Current["CurrentTimeStep", System.Reflection.Assembly.GetAssembly( typeof( ReportModelBase ) ), currentTimeStr, string.Empty];
        }
        else
        {
          caption = string.Empty;
        }
      }
      else
      {
        caption = string.Empty;
      }


      ITableReportSection section = new XtraReportCollectionSection( Name, caption, reportGenerator, TableEditorModel );
      section.AddPageBreak = false;
      // Group headers appear only when a caption exists. That requires multi-step results and a
      // product other than SewerCapacityCalculator.
      section.DisplayGroupHeader = caption != string.Empty;
      section.UseGroupHeader = caption != string.Empty;
      section.UseBorders = true;
      section.UseColumnWidthInCharacters = true;
      section.WrapTable = true;
      section.IsFlexTable = true;

      reportGenerator.ReportSections.Add( section );

      ReportGeneratorCollection collection = new ReportGeneratorCollection();
      collection.Add( reportGenerator );
      // Reads the current project again; this is the same project used above.
      XtraGenericReportModel model = new XtraGenericReportModel( DomainApplicationModel.ProjectManager.CurrentProject, collection );
      model.MeasureStringDelegate = MeasureStringDelegate;
      return model;
    }

    #endregion

    #region Private Properties

    //Private Properties
    private ITableEditorModel TableEditorModel
    {
      get
      {
        return m_tableEditorModel;
      }
    }

    private MeasureStringDelegate MeasureStringDelegate
    {
      get
      {
        return m_measureStringDelegate;
      }
    }

    private string ReportTitle
    {
      get
      {
        return m_stringReportTitle;
      }
    }

    private IScenario ActiveScenario
    {
      get
      {
        // Resolves the active scenario afresh on every read rather than caching it.
        int scenarioId = ( (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject ).DomainDataSet.ScenarioManager.ActiveScenarioID;
        return (IScenario)( (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject ).DomainDataSet.ScenarioManager.Element( scenarioId );

      }
    }
    #endregion
  }
}
