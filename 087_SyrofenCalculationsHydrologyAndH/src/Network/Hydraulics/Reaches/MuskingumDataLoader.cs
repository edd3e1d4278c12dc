/*
 * Loads the Muskingum routing parameters of one conduit from the engine input into a Muskingum
 * element. These are K in seconds, the unitless X coefficient, the subreach mode and, in
 * user-defined mode only, the subreach count. The same range checks are reached two ways:
 * ReadDataImpl applies them right after reading unless IsValidating is set, and ValidateImpl
 * applies them to the element it gets from ReadData. A failed check adds an error notification
 * instead of throwing, so the element is still returned.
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
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Hydraulics.Reaches
{
  public class MuskingumDataLoader : NetworkElementDataLoaderBase
  {
    /// <summary>
    /// Upper bound of the accepted X range, inclusive: 0.0 and 0.5 are both accepted, 0.51 is not.
    /// </summary>
    private const double XCOEFFMAXIMUM = 0.5;
    /// <summary>
    /// A user-defined subreach count must be at least this, so 0 is reported.
    /// </summary>
    private const int SUBREACH_USERDEFINEDMINIMUM = 1;
    public MuskingumDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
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
      Muskingum networkReachMuskingum = new Muskingum(OwnerID, ID);

      networkReachMuskingum.KCoefficient = 
        EngineInput.GetDomainElementValue("Physical", "Conduit", "MuskingumType_Kcoeff", OwnerID, UnitConversionManager.UnitIndex.Seconds);
      networkReachMuskingum.XCoefficient =
        EngineInput.GetDomainElementValue("Physical", "Conduit", "MuskingumType_Xcoefficient", OwnerID, UnitConversionManager.UnitIndex.UnitlessUnit);
      RoutingSubreachesEnum routingSubreaches =
        (RoutingSubreachesEnum)EngineInput.GetDomainElementValue("Physical", "Conduit", "RoutingSubreaches", OwnerID);
      networkReachMuskingum.RoutingSubreaches = routingSubreaches;

      // The count is read only in user-defined mode; in other modes this method does not set
      // nSubreaches.
      if (networkReachMuskingum.RoutingSubreaches == RoutingSubreachesEnum.UserDefined)
      {
        networkReachMuskingum.nSubreaches = (int)EngineInput.GetDomainElementValue("Physical", "Conduit", "UserDefinedType_Subreaches", OwnerID);
      }

      // Skipped while IsValidating is set; ValidateImpl applies the same checks to the element it
      // obtains from ReadData.
      if (!IsValidating)
      {
        ValidateCriticalData(networkReachMuskingum);
      }

      return networkReachMuskingum;
    }

    #endregion

    #region Validation

    protected override void ValidateImpl(bool isComputing)
    {
      INetworkReachMuskingum muskingum = ReadData() as INetworkReachMuskingum;

      // only need to check k and x coefficients and subreach #
      ValidateCriticalData(muskingum);
    }

    private void ValidateCriticalData(INetworkReachMuskingum muskingum)
    {
      // K of zero is rejected along with negatives. The value and the 0.0 bound are passed in
      // seconds for display.
      if (muskingum.KCoefficient <= 0.0)
      {
        base.AddUserNotification(3, NotificationLevel.Error, "MuskingumKCoefficientInvalid".ToString(),
            "PreCalculationSource", base.ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
            new object[2] { muskingum.KCoefficient, 0.0 },
            new Unit[2] { Unit.Seconds, Unit.Seconds }, new string[2] { "time_extended", "time_extended" });
      }
      // Both ends of the range are inclusive. The message receives the value together with both
      // bounds.
      if (muskingum.XCoefficient < 0.0 || muskingum.XCoefficient > XCOEFFMAXIMUM)
      {
        base.AddUserNotification(3, NotificationLevel.Error, "MuskinggumXCoefficientInvalid".ToString(),
            "PreCalculationSource", base.ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
            new object[3] { muskingum.XCoefficient, 0.0, XCOEFFMAXIMUM },
            new Unit[3] { Unit.UnitlessUnit, Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[3] { "coefficient", "coefficient", "coefficient" });
      }
      // The count is checked only in user-defined mode, matching the only case in which
      // ReadDataImpl reads it.
      if (muskingum.RoutingSubreaches == RoutingSubreachesEnum.UserDefined &&
          muskingum.nSubreaches < SUBREACH_USERDEFINEDMINIMUM)
      {
        base.AddUserNotification(3, NotificationLevel.Error, "MuskingumSubReachCountInvalid".ToString(),
            "PreCalculationSource", base.ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
            new object[1] { muskingum.nSubreaches },
            new Unit[1] { Unit.None }, new string[1]);
      }
    }
    #endregion
  }
}
