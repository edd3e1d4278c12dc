/*
 * Report form model for a logical control set summary. It keeps the editor model and domain
 * project passed in, and replaces the base title with a localized summary title that names the
 * editor model's element label. It gives the base two factories. One builds a logical control set
 * list view editor model for an element id from the assigned project's managers. The other wraps a
 * report generator for the report editor model's element in an XtraGenericReportModel for the same
 * project.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
  #region ControlReportFormModel
  //*************************************************************************
  //*************************************************************************
  public class LogicalControlSetReportFormModel : ReportFormModelBase
  {
    /// <summary>
    /// Read only in the constructor, to get the element label for the title.
    /// </summary>
    private       IReportEditorModelEx   m_editorModel = null;
    /// <summary>
    /// Supplies the data set, numeric presentation manager, undo manager and report project used by
    /// both factory overrides.
    /// </summary>
    private       IDomainProject         m_assignedProject = null;

    //*************************************************************************
    public LogicalControlSetReportFormModel(IApplicationModel aapplicationModel, string astringTitle, IReportEditorModelEx aeditorModel, IDomainProject assignedProject, int elementId) :
      base("LogicalControlSetReportFormModel", aapplicationModel, -1, elementId, astringTitle)
    {
      m_editorModel = aeditorModel;
      m_assignedProject = assignedProject;

      // Overwrites the title given to the base constructor, so astringTitle does not survive;
      // m_editorModel must be non-null here or this line throws.
      Title = TextManager.Current["LogicalControlSetSummary", m_editorModel.ElementLabel];
    }//*************************************************************************

    //*************************************************************************
    public override void Dispose()
    {
      base.Dispose();
    }//*************************************************************************

    //*************************************************************************
    public override string HelpKeyword
    {
      get
      {
        return "35078";
      }
    } //*************************************************************************

    //*************************************************************************
    protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
    {
      // The element type id is ignored; the editor model is built for elementId from the assigned
      // project's logical control set manager, numeric presentation and undo managers, plus the
      // application's support element event channel.
      return new LogicalControlSetListViewEditorModel(elementId, AssignedProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager), AssignedProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, AssignedProject.UndoManager, AssignedProject);
    }//*************************************************************************

    //*************************************************************************
    protected override IReportModel ReportFor(int elementTypeId)
    {
      // ReportEditorModel is cast to IDomainElementEditorModel to get its element id; a report
      // editor model that does not implement it throws InvalidCastException.
      IReportGenerator generator = ReportEditorModel.NewReportGenerator(((IDomainElementEditorModel)ReportEditorModel).ElementId);
      // Exactly one generator is added, so the report covers only the element the report editor
      // model points at.
      ReportGeneratorCollection generators = new ReportGeneratorCollection();
      generators.Add(generator);

      // The report is tied to the assigned project, the same one used to build the editor model.
      return new XtraGenericReportModel(AssignedProject, generators);
    } //*************************************************************************
    private IDomainProject AssignedProject
    {
      get
      {
        return m_assignedProject;
      }
    } //*************************************************************************
  }//*

  #endregion
}//*
