/*
 * Writes calculation options from the imported preferences into the options of the active
 * scenario. It sets the average velocity method from a preference code and the minimum time of
 * concentration, using field handles set up by the base processor's InitializeFields.
 */
using Syrofen.Domain;
using System.Runtime.InteropServices;
using Syrofen.Domain.StormSewer;

namespace Zalveria.MicroStation.Telremex.Import
{
  public class DrainageOptionsImporter : DrainageOptionsProcessor
  {
    public DrainageOptionsImporter(DrainageImporterProject pProj)
      : base(pProj)
    {
      InitializeFields();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool CreateAllOptions()
    {
      int activeScenarioID;
      int activeOptionsID;

      activeScenarioID = this.ProjectData.DomainDataSet.ScenarioManager.ActiveScenarioID;
      IScenario activeScenario = this.ProjectData.DomainDataSet.ScenarioManager.Element(activeScenarioID) as IScenario;

      // Resolves the active scenario's options element for the engine named here; both values
      // below are written to that id.
      activeOptionsID = activeScenario.CalculationOptionsID("IxsalioProductEngine");

      int velocityMethod = this.ProjectData.Preferences.VelocityMethod;

      // Codes 0, 1 and 2 map to the three enum values; any other code leaves the velocity method
      // unchanged.
      switch (velocityMethod)
      {
        case 0:
          SetValue(this.AverageVelocityMethodField, activeOptionsID, AverageVelocityMethodEnum.FullFlowVelocity);
          break;
        case 1:
          SetValue(this.AverageVelocityMethodField, activeOptionsID, AverageVelocityMethodEnum.PreConstantUdotAVelocity);
          break;
        case 2:
          SetValue(this.AverageVelocityMethodField, activeOptionsID, AverageVelocityMethodEnum.ConstantUdotAVelocity);
          break;
      }//end switch

      // Written whatever the velocity code was.
      SetValue(MinimumTimeOfConcentrationField, activeOptionsID,  this.ProjectData.Preferences.MinimumTc );

      // Returns true on every path that completes.
      return true;
    }

    protected override void InitializeFields()
    {
      base.InitializeFields();
    }
  }
}
