/*
 * Sewer version of the load builder's completion page, adding a SewerCAD export path beside the
 * base class's export handling. The export filename lives on a
 * LoadBuilderSewerCompleteEditorModel, which the factory override supplies. Validate and Run both
 * branch on the model's ExportType: SewerCAD export checks the filename and writes the load build
 * results with SewerCADLoadingFormatExporter, while every other type goes to the base class.
 * Export type selection is turned off for flow-monitoring distribution.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.LoadBuilder.StormSewer.Domain;
using Syrofen.LoadBuilder.StormSewer.EditorModel;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.StormSewer.Application
{
  public class LoadBuilderSewerCompletePageControlModel : Syrofen.LoadBuilder.Application.LoadBuilderCompletePageControlModel
  {
    public LoadBuilderSewerCompletePageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm, HtmlHelp ahtmlHelp, string productLabel) : 
      base(ahandler, alistviewmodel, acontext, amanager, anpm, ahtmlHelp, productLabel)
    {
    }

    public string SewerCADExportFilename
    {
      // The cast holds only while LoadBuilderCompleteModel is the sewer editor model produced by
      // the factory override.
      get { return ((LoadBuilderSewerCompleteEditorModel)LoadBuilderCompleteModel).SewerCADExportFilename; }
      set { ((LoadBuilderSewerCompleteEditorModel)LoadBuilderCompleteModel).SewerCADExportFilename = value; }
    }

    public override bool Validate()
    {
      Syrofen.LoadBuilder.Domain.ExportType exporttype = LoadBuilderCompleteModel.ExportType;

      if (exporttype == Syrofen.LoadBuilder.Domain.ExportType.SewerCADExport)
      {
        // Only an empty string fails; when the name is set, the base validation still runs
        // afterwards.
        if (SewerCADExportFilename == string.Empty)
        {
          ValidationMessage = "SewerCAD filename not specified.";
          return false;
        }
      }

      return base.Validate();
    }

    public override bool Run(IProgressIndicator aindicator)
    {
      bool brunsuccess = false;

      Syrofen.LoadBuilder.Domain.ExportType exporttype = LoadBuilderCompleteModel.ExportType;

      if (exporttype == Syrofen.LoadBuilder.Domain.ExportType.SewerCADExport)
      {
        // The SewerCAD branch never calls base.Run and does not report to the progress indicator.
        brunsuccess = ExportToSewerCAD();
      }
      else
      {
        brunsuccess = base.Run(aindicator);
      }

      return brunsuccess;
    }

    // factory method
    protected override Syrofen.LoadBuilder.Adapting.LoadBuilderCompleteEditorModel NewLoadBuilderCompleteEditorModel(string astringName, Syrofen.Framework.Manager.IDisconnectedElementManager amanager, Syrofen.LoadBuilder.Domain.LoadBuildMethodBase loadBuild, Syrofen.LoadBuilder.Support.InputDataContext acontext, Syrofen.Framework.Manager.NumericPresentationManager anpm)
    {
      // This returns the sewer subclass, the type that SewerCADExportFilename casts
      // LoadBuilderCompleteModel to.
      return new LoadBuilderSewerCompleteEditorModel(astringName, amanager, loadBuild, acontext, anpm);
    }

    protected override bool IsExportTypeEnabled
    {
      get
      {
        if (LoadBuilderMethodType == Syrofen.LoadBuilder.Domain.LoadBuilderMethods.FlowMonitoringDistribution)
        {
          // do not allow export to SewerGEMS for flow monitoring
          return false;
        }

        return base.IsExportTypeEnabled;
      }
    }

    #region Private methods

    private bool ExportToSewerCAD()
    {
      // An empty filename returns false without writing anything, although Validate rejects that
      // case first.
      if (SewerCADExportFilename != string.Empty)
      {
        // The exporter reads the active domain data set and the results held by the list view
        // model, which must derive from LoadBuilderManagerListViewModelBase for the cast to
        // succeed.
        Syrofen.LoadBuilder.Sewer.Support.SewerCADLoadingFormatExporter save = new Syrofen.LoadBuilder.Sewer.Support.SewerCADLoadingFormatExporter(Context.ActiveDomainDataSet, ((Syrofen.LoadBuilder.Adapting.LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).LoadBuildResults);
        save.Export(SewerCADExportFilename);
        return true;
      }

      return false;
    }

    #endregion
  }
}
