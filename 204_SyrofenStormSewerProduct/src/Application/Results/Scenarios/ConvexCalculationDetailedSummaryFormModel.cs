/*
 * Puts together and shows a detailed calculation summary report for the current project. The
 * report is built on the active scenario's calculation options and holds one table section each
 * for catchments, conduits, nodes, inlets and ponds. The options user control model and the five
 * table editor models are each created by their getter on first use and kept until Dispose
 * releases them. ShowReport touches all six, appends the five table sections to a report generator
 * taken from the options editor, and runs the report through a report model with a progress form.
 * FormManager.Current.CloseAll is called afterwards whatever the outcome.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
namespace Syrofen.StormSewerProduct.Application.Results.Scenarios
{
  public class ConvexCalculationDetailedSummaryFormModel : SyrofenFormModel
  {
    public ConvexCalculationDetailedSummaryFormModel(IApplicationModel aaplicationmodel)
      : base("MelrevikCalculationDetailedSummaryFormModel", aaplicationmodel)
    {
    }

    /// <summary>
    /// Disposes each child model that was actually created and nulls its field. A getter called
    /// after Dispose therefore builds a new model rather than handing back a disposed one. The base
    /// class is disposed last.
    /// </summary>
    public override void Dispose()
    {
      if (m_controlModelCalcOptions != null)
      {
        m_controlModelCalcOptions.Dispose();
      }
      m_controlModelCalcOptions = null;
      if (m_editorModelCatchmentSummary != null)
      {
        m_editorModelCatchmentSummary.Dispose();
      }
      m_editorModelCatchmentSummary = null;
      if (m_editorModelConduitSummary != null)
      {
        m_editorModelConduitSummary.Dispose();
      }
      m_editorModelConduitSummary = null;
      if (m_editorModelNodeSummary != null)
      {
        m_editorModelNodeSummary.Dispose();
      }
      m_editorModelNodeSummary = null;
      if (m_editorModelPondSummary != null)
      {
        m_editorModelPondSummary.Dispose();
      }
      m_editorModelPondSummary = null;
      if (m_editorModelInletSummary != null)
      {
        m_editorModelInletSummary.Dispose();
      }
      m_editorModelInletSummary = null;
      base.Dispose();
    }

    /// <summary>
    /// The title labels only the outer collection; the report inside it gets the localized
    /// "CalculationDetailedSummary" text. measureStringDelegate is passed unchanged to the report
    /// model.
    /// </summary>
    public void ShowReport(string title, MeasureStringDelegate measureStringDelegate)
    {
      ReportGeneratorCollection rptCollection = new ReportGeneratorCollection();
      rptCollection.Label = title;

      // The report generator comes from the calculation options editor and is keyed by that
      // editor's element ID. Reading this property first builds the options user control model and
      // its read-only editor if they do not exist yet.
      IReportGenerator rpt = CalculationOptionsUserControlModel.CalculationsOptionsEditorModel.
        NewReportGenerator(CalculationOptionsUserControlModel.CalculationsOptionsEditorModel.ElementId);
      ITableReportSection rptSection = null;


      rpt.Label = TextManager.Current["CalculationDetailedSummary"];

      // Each section takes its table editor model's name and label, the owning report and the
      // table model itself. All five sections get the same six settings: no added page break,
      // group header used and displayed, borders, column widths in characters, and table wrapping.
      rptSection = new XtraReportCollectionSection(CatchmentSummaryTableEditorModel.Name,
        CatchmentSummaryTableEditorModel.Label,
                                                           rpt, CatchmentSummaryTableEditorModel);
      rptSection.AddPageBreak = false;
      rptSection.DisplayGroupHeader = true;
      rptSection.UseBorders = true;
      rptSection.UseColumnWidthInCharacters = true;
      rptSection.UseGroupHeader = true;
      rptSection.WrapTable = true;
      rpt.ReportSections.Add(rptSection);

      // The conduit section is set up the same way as the catchment section and is appended after
      // it.
      rptSection = new XtraReportCollectionSection(ConduitSummaryTableEditorModel.Name,
        ConduitSummaryTableEditorModel.Label,
                                                           rpt, ConduitSummaryTableEditorModel);
      rptSection.AddPageBreak = false;
      rptSection.DisplayGroupHeader = true;
      rptSection.UseBorders = true;
      rptSection.UseColumnWidthInCharacters = true;
      rptSection.UseGroupHeader = true;
      rptSection.WrapTable = true;
      rpt.ReportSections.Add(rptSection);

      // The node section is third in ReportSections.
      rptSection = new XtraReportCollectionSection(NodeSummaryTableEditorModel.Name,
        NodeSummaryTableEditorModel.Label, rpt,
                                                           NodeSummaryTableEditorModel);
      rptSection.AddPageBreak = false;
      rptSection.DisplayGroupHeader = true;
      rptSection.UseBorders = true;
      rptSection.UseColumnWidthInCharacters = true;
      rptSection.UseGroupHeader = true;
      rptSection.WrapTable = true;
      rpt.ReportSections.Add(rptSection);

      // The inlet section is appended before the pond section, so the order of ReportSections is
      // catchment, conduit, node, inlet, pond.
      rptSection = new XtraReportCollectionSection(InletSummaryTableEditorModel.Name,
        InletSummaryTableEditorModel.Label, rpt,
                                                           InletSummaryTableEditorModel);
      rptSection.AddPageBreak = false;
      rptSection.DisplayGroupHeader = true;
      rptSection.UseBorders = true;
      rptSection.UseColumnWidthInCharacters = true;
      rptSection.UseGroupHeader = true;
      rptSection.WrapTable = true;
      rpt.ReportSections.Add(rptSection);

      rptSection = new XtraReportCollectionSection(PondSummaryTableEditorModel.Name,
        PondSummaryTableEditorModel.Label, rpt,
                                                           PondSummaryTableEditorModel);
      rptSection.AddPageBreak = false;
      rptSection.DisplayGroupHeader = true;
      rptSection.UseBorders = true;
      rptSection.UseColumnWidthInCharacters = true;
      rptSection.UseGroupHeader = true;
      rptSection.WrapTable = true;
      rpt.ReportSections.Add(rptSection);

      // The collection holds this single generator, which carries all five sections.
      rptCollection.Add(rpt);

      // The using block disposes the report model after the report has been opened, after
      // RunReport returns false, or after an exception.
      using (XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, rptCollection))
      {
        // The progress form gets the report model and the application's owner window before any
        // report settings are applied.
        EyeCandyProgressForm genericCalcForm = new EyeCandyProgressForm(reportModel, ApplicationModel.UserInterface.OwnerWindow);

        // Page breaks are also turned off at the report-model level, to match AddPageBreak = false
        // on every section.
        reportModel.UsePageBreak = false;
        reportModel.MeasureStringDelegate = measureStringDelegate;
        try
        {
          // OpenReport runs only when RunReport returns true. The finally block calls CloseAll
          // whether the run succeeds, returns false or throws.
          if (reportModel.RunReport())
          {
            reportModel.OpenReport();
          }
        }
        finally
        {
          FormManager.Current.CloseAll();
        }
      }

    }

    /// <summary>
    /// This needs the current project to be an IDomainProject. With the as-cast, any other project
    /// type gives null, and reading DomainDataSet then throws.
    /// </summary>
    public IDomainDataSet DomainDataSet
    {
      get { return (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet; }
    }

    /// <summary>
    /// Created on first access with the domain application model, and released by Dispose.
    /// </summary>
    public ConvexCalcOptionsDetailedSummaryUserControlModel CalculationOptionsUserControlModel
    {
      get
      {
        if (m_controlModelCalcOptions == null)
        {
          m_controlModelCalcOptions = new ConvexCalcOptionsDetailedSummaryUserControlModel(DomainApplicationModel);
        }
        return m_controlModelCalcOptions;
      }
    }

    /// <summary>
    /// The catchment table is built over the catchment element manager of the current data set. It
    /// also gets the current project's numeric presentation manager and undo manager, the domain
    /// element event channel, and the project itself. The other table getters follow the same
    /// pattern, each with its own element manager.
    /// </summary>
    public CatchmentSummaryTableEditorModel CatchmentSummaryTableEditorModel
    {
      get
      {
        if (m_editorModelCatchmentSummary == null)
        {
          m_editorModelCatchmentSummary = new CatchmentSummaryTableEditorModel(DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager),
                                                                               DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                                               DomainApplicationModel.DomainElementEventChannel,
                                                                               DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                                               (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
        }
        return m_editorModelCatchmentSummary;
      }
    }

    public ConduitSummaryTableEditorModel ConduitSummaryTableEditorModel
    {
      get
      {
        if (m_editorModelConduitSummary == null)
        {
          m_editorModelConduitSummary = new ConduitSummaryTableEditorModel(DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager),
                                                                           DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                                           DomainApplicationModel.DomainElementEventChannel,
                                                                           DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                                           (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
        }
        return m_editorModelConduitSummary;
      }
    }

    public NodeSummaryTableEditorModel NodeSummaryTableEditorModel
    {
      get
      {
        if (m_editorModelNodeSummary == null)
        {
          // The node table is built over the BaseNodeElementManager entry.
          m_editorModelNodeSummary = new NodeSummaryTableEditorModel(DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager),
                                                                           DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                                           DomainApplicationModel.DomainElementEventChannel,
                                                                           DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                                           (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
        }
        return m_editorModelNodeSummary;
      }
    }

    public PondSummaryTableEditorModel PondSummaryTableEditorModel
    {
      get
      {
        if (m_editorModelPondSummary == null)
        {
          // Unlike the other four tables, the pond table takes the base class's
          // CurrentNumericPresentationManager rather than the current project's
          // NumericPresentationManager.
          m_editorModelPondSummary = new PondSummaryTableEditorModel(DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager),
            CurrentNumericPresentationManager,
                                                                           DomainApplicationModel.DomainElementEventChannel,
                                                                           DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                                           (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
        }
        return m_editorModelPondSummary;
      }
    }

    public InletSummaryTableEditorModel InletSummaryTableEditorModel
    {
      get
      {
        if (m_editorModelInletSummary == null)
        {
          // The inlet table is built over the CatchBasinElementManager entry.
          m_editorModelInletSummary = new InletSummaryTableEditorModel(DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager),
                                                                       DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                                       DomainApplicationModel.DomainElementEventChannel,
                                                                       DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                                       (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
        }
        return m_editorModelInletSummary;
      }
    }

    /// <summary>
    /// Each of these fields is filled by its getter on first access, and is disposed and nulled by
    /// Dispose.
    /// </summary>
    private ConvexCalcOptionsDetailedSummaryUserControlModel m_controlModelCalcOptions;
    private CatchmentSummaryTableEditorModel m_editorModelCatchmentSummary;
    private ConduitSummaryTableEditorModel m_editorModelConduitSummary;
    private NodeSummaryTableEditorModel m_editorModelNodeSummary;
    private PondSummaryTableEditorModel m_editorModelPondSummary;
    private InletSummaryTableEditorModel m_editorModelInletSummary;
  }
}
