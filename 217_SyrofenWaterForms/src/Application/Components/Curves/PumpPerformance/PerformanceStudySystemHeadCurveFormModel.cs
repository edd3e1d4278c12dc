/*
 * Computes a system head curve for one element of a pump performance study. Compute wraps the work
 * in StartCompute and EndCompute and gets a new graph model from NewGeneralCurveGraphModel. It
 * runs that model for the element's id, the Flow value, the element's interval count and the
 * chosen times, and returns the model only on success. The graph model is built on the current
 * project's data set and numeric presentation manager, with a license provider made from the
 * active license.
 */
using Syrofen.Calculations.Pressure;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.LicensingFacade;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Support.NumericalMethods;
using Syrofen.Water.Forms.Application.Components.Curves;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance
{
  public class PerformanceStudySystemHeadCurveFormModel : SystemHeadCurveSingleElementEditorFormModel
  {
    #region Constructors
    public PerformanceStudySystemHeadCurveFormModel(IApplicationModel aapplicationModel,
                                GeneralCurveElementBase currentElement,
                                IFeatureManager featureManager)
      : base(aapplicationModel , currentElement , featureManager)
    {

    }

    #endregion Constructors

    public override IGraphModel Compute(int[] selectedTimes)
    {
      StartCompute();
      try
      {
        var graphModel = NewGeneralCurveGraphModel();
        if (graphModel.Compute(CurrentElement.ElementId , Flow , CurrentElement.NumberOfIntervals , selectedTimes))
        {
          return graphModel;
        }
        // A false result from the graph model comes back to the caller as null, not as an empty
        // model.
        return null;

      }
      finally
      {
        // The finally block pairs EndCompute with StartCompute on every path, including the null
        // return and any exception.
        EndCompute();
      }
    }

    protected override GeneralCurveGraphModelBase NewGeneralCurveGraphModel()
    {
      // The license provider is built from the active license and two feature tracking ids, and a
      // new one is made for each graph model.
      ILicenseProvider licenceProvider = new PressureEngineLicenseProvider(LicensedFeatureSet.GetActiveLicense() , FeatureTrackingGUIDs.AnalysisCompute , FeatureTrackingGUIDs.AnalysisComputeSCADA);
      // The cast requires the current project to be an IDomainProject, because the data set is
      // read from that interface.
      return new PerformanceStudySystemHeadCurveGraphModel(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet ,
                                   DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager , CurrentElement , NumericalEngine , licenceProvider);
    }
  }

}
