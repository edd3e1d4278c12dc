/*
 * Report form model for pollutants that wraps one report editor model passed in at construction.
 * Both report lookups ignore their element type and id arguments: ReportEditorModelFor returns the
 * stored model, and ReportFor asks the domain application model's report factory for a generic
 * detailed report built from that same model and its own element id.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Application;

using Syrofen.Drawing.Control.Application;
using Syrofen.StormSewer.EditorModel.Support.SWMM;

namespace Syrofen.StormSewer.Application.Support.SWMM
{
  public class PollutantManagerReportFormModel : ReportFormModelBase
  {

    private IReportEditorModelEx m_editormodelReport;

    #region Constructors (1) 

    public PollutantManagerReportFormModel(IApplicationModel aapplicationmodel, IReportEditorModelEx areporteditormodel, string astringTitle)
      : base("PollutantManagerReportFormModel", aapplicationmodel, 4, -1, astringTitle)
    {
      // The stored model is the single source for every report this form produces.
      m_editormodelReport = areporteditormodel;
    }

    #endregion Constructors 

    #region Properties (2) 

    public override string HelpKeyword
    {
        get { return  "35087"; }
    }

    private IReportEditorModelEx PollutantReportEditorModel
    {
        get { return  m_editormodelReport; }
    }

    #endregion Properties 

    #region Methods (2) 

    // Protected Methods (2) 

    protected override IReportModel ReportFor(int elementTypeId)
    {
        // The element id comes from the stored editor model, cast to IDomainElementEditorModel,
        // not from the elementTypeId argument.
        return (DomainApplicationModel as Syrofen.Framework.Application.DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor(4, ((IDomainElementEditorModel)PollutantReportEditorModel).ElementId, PollutantReportEditorModel, true, null, null);
    }

    protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
    {
      // Returns the same stored model for any elementTypeId and elementId.
      return PollutantReportEditorModel;
    }

    #endregion Methods 

  }

}
