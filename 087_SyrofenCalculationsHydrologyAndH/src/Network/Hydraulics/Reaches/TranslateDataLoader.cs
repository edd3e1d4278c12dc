/*
 * Loads one conduit's translation time from the engine input, in seconds, into a Translation
 * routing element. It adds an error notification when that time is not positive. The check runs
 * right after reading unless IsValidating is set, and ValidateImpl applies it to the element it
 * gets from ReadData, so either path reports the same problem.
 */
using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Hydraulics.Reaches;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Hydraulics.Reaches
{
  public class TranslateDataLoader : NetworkElementDataLoaderBase
  {
    public TranslateDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
      IDataLoaderFactory dataReader, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache)
    {
    }

    /// <summary>
    /// Implement.
    /// </summary>
    public override HHSolver.Domain.CalculationType GetCalculationType()
    {
      return CalculationType.Route;
    }

    #region Reading
    /// <summary>
    /// Implement.
    /// </summary>
    protected override IHHElement ReadDataImpl(params object[] args)
    {
      double translate = GetDomainElementDoubleValue("Conduit", "Physical", "TranslationType_Translate", OwnerID, UnitConversionManager.UnitIndex.Seconds);

      Translation networkReachTranslation =
        new Translation(OwnerID, ID);

      networkReachTranslation.Translate = translate;
      // Skipped while IsValidating is set; ValidateImpl then applies the check to the element it
      // reads.
      if (!IsValidating)
      {
        ValidateCriticalData(networkReachTranslation);
      }

      return networkReachTranslation;
    }

    #endregion

    #region Validation

    protected override void ValidateImpl(bool isComputing)
    {
      INetworkReachTranslation translation = ReadData() as INetworkReachTranslation;

      // only need to check translate
      ValidateCriticalData(translation);
    }

    private void ValidateCriticalData(INetworkReachTranslation translation)
    {
      // Zero counts as invalid along with negatives. ReadDataImpl still returns the element after
      // the notification is added.
      if (translation.Translate <= 0.0)
      {
        base.AddUserNotification(3, NotificationLevel.Error, "TranslateValueInvalid".ToString(),
            "PreCalculationSource", base.ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
            new object[2] { translation.Translate, 0.0 },
            new Unit[2] { Unit.Hours, Unit.Hours }, new string[2] { "time_extended", "time_extended" });
      }
    }
    #endregion

  }
}
