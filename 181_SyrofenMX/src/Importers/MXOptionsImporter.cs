/*
 * Writes the imported scheme parameters into the calculation options of the active scenario for
 * the engine named IxsalioProductEngine. The constructor resolves the fields. CreateAllOptions
 * then picks the friction method, sets the energy-based profile and velocity methods and the
 * minimum time of concentration, and chooses between the dynamic storm engine and the GVF engine
 * from FlowMethod, each with its own extra settings.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Domain.StormSewer;
using Syrofen.MX.Base;
using Syrofen.MX.Data;
using Syrofen.MX.Import;

namespace Syrofen.MX.Importers
{
  /// <summary>
  /// Class <c>MXOptionsImporter</c>
  /// </summary>
  public class MXOptionsImporter : MXOptionsProcessor
  {
    #region constructors-destructor

    /// <summary>
    /// Constructor takes the project being imported.
    /// </summary>
    public MXOptionsImporter(MXProjectImporter proj) : base(proj) 
    {
      // Fields are resolved at construction, so CreateAllOptions can write through them right
      // away.
      InitializeFields();
    }
    #endregion

    /// <summary>
    /// Creates and populates all Alternative specific options 
    /// </summary>
    public bool CreateAllOptions()
    {
      Int32 alternativeId = this.ProjectData.DomainDataSet.ScenarioManager.ActiveScenarioID;
      // The active scenario element must be an IScenario; its calculation options id receives
      // every write below.
      IScenario activeScenario = this.ProjectData.DomainDataSet.ScenarioManager.Element(alternativeId) as IScenario;

      Int32 CalcOptId = activeScenario.CalculationOptionsID("IxsalioProductEngine");

      INumericalEngineType gvfEngine = DomainDataSet.DomainDataSetType().NumericalEngineType("GVFEngine");
      INumericalEngineType stormEngine = DomainDataSet.DomainDataSetType().NumericalEngineType("CivilStormDynamicEngine");

      // When importing -- always set to EnergyType first before setting the active solver. As setting the solver 
      // will reset energy type.

      if (ProjectData.SchemeParameter.CompMethod == 2)
      {
        // CompMethod 2 selects Manning's friction; any other value selects Hazen-Williams.
        SetValue(FrictionMethodField, CalcOptId, HmFrictionMethodEnum.Mannings);
      }
      else
      {
        SetValue(FrictionMethodField, CalcOptId, HmFrictionMethodEnum.HazenWilliams);
      }


      SetValue(FlowProfileMethodField, CalcOptId, FlowProfileMethodEnum.Energy);
      SetValue(AverageVelocityMethodField, CalcOptId, AverageVelocityMethodEnum.Energy);
      SetValue(MinimumTimeOfConcentrationField, CalcOptId, ProjectData.SchemeParameter.MinimumTc);

      if (ProjectData.SchemeParameter.FlowMethod == 1)
      {
        // FlowMethod 1 selects the dynamic storm engine with HEC time-area analysis; any other
        // value selects the GVF engine, which also gets the carrier-pipe travel time flag (true
        // only for CarrierPipes 1) and the PartialFlows setting.
        SetValue(ActiveSolverField, CalcOptId, stormEngine.Id);
        SetValue(TimeAnalysisTypeField, CalcOptId, TimeAreaMethodEnum.HEC);
      }
      else
      {
        SetValue(ActiveSolverField, CalcOptId, gvfEngine.Id);

        if (ProjectData.SchemeParameter.CarrierPipes == 1)
          SetValue(CacheTravelTimeInCarrierPipesField, CalcOptId, true);
        else
          SetValue(CacheTravelTimeInCarrierPipesField, CalcOptId, false);
        SetValue(EnsureNoRationalFlowReductionField, CalcOptId, ProjectData.SchemeParameter.PartialFlows);
      }

      // Returns true on every path that completes.
      return true;
    }
  }
}
