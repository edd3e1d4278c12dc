/*
 * Report form model that builds a basic tabular report from a table editor model rather than from
 * per-element data. It passes -1 as both the element type and the element id to the base. Its
 * single report comes from the domain application model's report form model factory, which
 * receives the table editor model, the report title and the string-measuring delegate.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Application;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Application
{
  public class XtraBasicTableReportFormModel : ReportFormModelBase
  {
    #region Private Fields

    //Private Fields
    private ITableEditorModel m_tableEditorModel;
    private MeasureStringDelegate m_measureStringDelegate;
    
    #endregion

    #region Constructors

    //Constructors
    public XtraBasicTableReportFormModel(IApplicationModel applicationmodel, string title, ITableEditorModel tableEditorModel, MeasureStringDelegate measureStringDelegate): base("BasicTableReportFormModel", applicationmodel,-1,-1,title)
    {
      // Both values are kept only so that ReportFor can pass them to the factory.
      m_measureStringDelegate = measureStringDelegate;
      m_tableEditorModel = tableEditorModel;
    }
    #endregion

    #region Base Property

    public override string HelpKeyword
    {

      get
      {
        return "35078";
      }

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

    #endregion

    #region Protected Methods

    protected override IReportEditorModelEx ReportEditorModelFor( int elementTypeId, int elementId )
    {
      return null;  // Not used here
    }

    protected override IReportModel ReportFor( int elementTypeId )
    {
      // elementTypeId is ignored. The casts require the application model to be a
      // DomainApplicationModel and the factory result to be a ReportModelBase; otherwise an
      // InvalidCastException is thrown.
      ReportModelBase model = (ReportModelBase)((DomainApplicationModel)DomainApplicationModel).ReportFormModelFactory.BasicTabularReportFor( TableEditorModel, ReportTitle, MeasureStringDelegate);
      return model;
    }

    #endregion
  }
}
