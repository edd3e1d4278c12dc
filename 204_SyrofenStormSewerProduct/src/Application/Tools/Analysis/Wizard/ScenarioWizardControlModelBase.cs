/*
 * Shared base for scenario wizard pages; it holds the application model and wizard editor model
 * passed to it. GetIDFCollection reads a storm event group's type and its duration and intensity
 * unit settings from the data set, then builds a matching IDF collection. Australian groups get an
 * Australian manager, and all others get a table manager. For table-equation and log-polynomial
 * groups, the collection is instead taken from equations computed in the stored units. Other
 * groups load and commit the collection's own stored rows. The project, data set and wizard are
 * looked up through the models on each read.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
  public abstract class ScenarioWizardControlModelBase : WizardPageControlModel
  {
    public ScenarioWizardEditorModel ScenarioWizardEditorModel { get; private set; }

    public ScenarioWizardControlModelBase(IApplicationModel applicationModel, ScenarioWizardEditorModel scenarioWizardEditorModel)
    {
      ApplicationModel = applicationModel;
      ScenarioWizardEditorModel = scenarioWizardEditorModel;
    }

    protected IIDFCollectionFieldListManager GetIDFCollection(int stormEventGroupID)
    {
      ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager(ElementID.StormEventGroup);
      IField idfFieldGroupType = supportElementManager.SupportElementField(PropertyName.StormEventGroupType);
      // The stored group type decides which manager is built and whether values come from stored
      // rows or from computed equations.
      StormEventGroupTypeEnum stormEventGroupType = (StormEventGroupTypeEnum)idfFieldGroupType.GetValue(stormEventGroupID);
      IField durationUnitField = supportElementManager.SupportElementField(StandardEngineeringLibraryFieldName.TableEquationType_DurationUnit);
      IField intensityUnitField = supportElementManager.SupportElementField(StandardEngineeringLibraryFieldName.TableEquationType_IntensityUnit);

      IIDFCollectionFieldListManager idfCollection = null;
      if (stormEventGroupType == StormEventGroupTypeEnum.Aussie)
      {
        idfCollection = new AustralianIDFCollectionFieldListManager(IDFStormEventTreeNodeType.AustralianRainfall, "Australian", DomainDataSet, CurrentProject.NumericPresentationManager, stormEventGroupID, null, null);
      }
      else
      {
        // For TableEquation groups this manager is replaced below by the equation results, so it
        // is only returned for the other types.
        idfCollection = new IDFCollectionFieldListManager(stormEventGroupType == StormEventGroupTypeEnum.TableEquation ? IDFStormEventTreeNodeType.TableEquation : IDFStormEventTreeNodeType.IdfTable, "IDFCollectionFieldListManager", DomainDataSet, CurrentProject.NumericPresentationManager, stormEventGroupID, null, null);
      }

      if (stormEventGroupType == StormEventGroupTypeEnum.TableEquation)
      {
        // The unit settings are stored as ints and cast to unit indexes. They tell Compute which
        // units the equations take durations in and give intensities in.
        UnitConversionManager.UnitIndex durationUnits = (UnitConversionManager.UnitIndex)((int)durationUnitField.GetValue(stormEventGroupID));
        UnitConversionManager.UnitIndex intensityUnits = (UnitConversionManager.UnitIndex)((int)intensityUnitField.GetValue(stormEventGroupID));
        IIDFCurveCollectionFieldListManager idfEquations = new IDFCurveCollectionFieldListManager("IDFCurveEquation", DomainDataSet, CurrentProject.NumericPresentationManager, stormEventGroupID, null, null);
        // Load runs before Compute so the equations exist when they are evaluated.
        idfEquations.Load();
        idfEquations.Compute(durationUnits, intensityUnits);
        idfCollection = idfEquations.Results;
      }
      else if (stormEventGroupType == StormEventGroupTypeEnum.IdfPolynomialLogType)
      {
        IIDFLogPolynomialEquationManager equations = new IDFLogPolynomialEquationManager("IDFLogPolynomial", DomainDataSet, CurrentProject.NumericPresentationManager, stormEventGroupID, null, null);
        UnitConversionManager.UnitIndex durationUnits = (UnitConversionManager.UnitIndex)((int)durationUnitField.GetValue(stormEventGroupID));
        UnitConversionManager.UnitIndex intensityUnits = (UnitConversionManager.UnitIndex)((int)intensityUnitField.GetValue(stormEventGroupID));
        equations.Load();
        equations.Compute(durationUnits, intensityUnits);
        // The equation results replace the manager built above, so for this type that manager is
        // never loaded.
        idfCollection = equations.Results;
      }
      else
      {
        // Only Australian and plain table groups reach here; their stored rows for the group are
        // loaded and committed before return.
        idfCollection.Load(stormEventGroupID);
        idfCollection.Commit();
      }

      return idfCollection;
    }

    protected IApplicationModel ApplicationModel { get; private set; }

    protected IDomainProject CurrentProject
    {
      // The as cast gives null when the current project is not a domain project.
      get { return ((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject as IDomainProject; }
    }

    protected IDomainDataSet DomainDataSet
    {
      get { return CurrentProject.DomainDataSet; }
    }

    protected ScenarioWizard ScenarioWizard
    {
      get { return ScenarioWizardEditorModel.ScenarioWizard; }
    }
  }
}
