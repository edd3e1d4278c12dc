/*
 * Abstract report section factory that adds a pipe inventory section built from the current
 * project's data set and numeric presentation manager.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Domain;

using Syrofen.StormSewer.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections;

namespace Syrofen.StormSewer.Application
{
  public abstract class StormSewerReportSectionFactoryBase : ReportSectionFactoryBase
  {
    #region Constructors

    public StormSewerReportSectionFactoryBase(IDomainApplicationModel aapplicationModel)
      : base(aapplicationModel)
    {
    }

    #endregion

    #region Properties

    public IReportSection PipeInventoryReportSection(params object[] args)
    {
      // args[0] must be a boxed int conduit shape, since it is unboxed with (int). An empty args
      // array throws IndexOutOfRangeException.
      StormSewerPipeInventoryTableEditorModel tableModel =
        new StormSewerPipeInventoryTableEditorModel(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet,
                                                    DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
                                                    (int)args[0]);
      // Returns null when the table has one row or fewer. Otherwise only the first section of a
      // generator built with 0 is returned.
      if (tableModel.Count > 1)
      {
        IReportGenerator reportGenerator = tableModel.NewReportGenerator(0);
        return reportGenerator.ReportSections[0];
      }
      else
        return null;
    }

    #endregion
  }
}
