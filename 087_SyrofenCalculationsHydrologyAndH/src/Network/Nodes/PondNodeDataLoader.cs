using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes
{
  /// <summary>
  /// Loads a pond with its infiltration, initial condition and storage settings, and checks
  /// infiltration before a run.
  /// </summary>
  public class PondNodeDataLoader : NetworkElementDataLoaderBase
  {
    /// <summary>
    /// Notification IDs: 3 for an invalid value, 7 for an unsupported combination.
    /// </summary>
    private const int InvalidValueErrorId = 3;
    private const int NotSupportedErrorId = 7;

    public PondNodeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
                              IDataLoaderFactory dataReader, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, domainDataSet, engineInput, dataReader, dataLoaderCache) {}

    public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
    {
      configuration.nPond += 1;
    }

    /// <summary>
    /// A pond always returns exactly one header, the storage form for its volume type.
    /// </summary>
    public override IList<IDataHeader> ReadHeaders(params object[] args)
    {
      var headers = new List<IDataHeader>();

      var volumeType = (VolumeType)GetDomainElementValue("Pond", "Physical", 
                                                         "VolumeType", ID);

      headers.Add(GetVolumeHeader((int)volumeType));

      return headers;
    }

    protected override IHHElement ReadDataImpl(params object[] args)
    {
      bool skipValidation = false;

      // A single bool argument of true skips validation; any other arguments leave validation on.
      if (args != null && args.Length == 1 && args[0] is bool)
      {
        skipValidation = (bool)args[0];
      }

      var node = new PondNode(OwnerID, ID);

      // All four infiltration values are read whatever the method; only the ones the method uses
      // are checked later.
      LoadInfiltration(ID, node.Infiltration);

      node.StartingWSElevationType =
                (StartingWSElevationType)GetDomainElementValue("Pond", "InitialCondition", 
                  "StartingWSElevationType", ID);

      node.StartingWSElevation =
        GetDomainElementDoubleValue("Pond", "InitialCondition",
                                    "UserDefinedWSElevationType_StartingWSElevation", ID,
                                    UnitConversionManager.UnitIndex.Feet);

      node.DetentionTimeType = (DetentionTimeEnum)GetDomainElementValue("Pond", "Physical", 
                                                                        "DetentionTime", ID);

      node.UseOutflowAveraging =
        (bool)GetDomainElementValue("Pond", "InitialCondition",
                                    "InitialCondition_OutflowAveragingOn", ID);

      // VolumeType has to be set before validation, because average and head-depth infiltration
      // are rejected for Elevation_Volume.
      node.VolumeType = (VolumeType)GetDomainElementValue("Pond", "Physical", 
                                                          "VolumeType", ID);

      node.VolumeHeader = GetVolumeHeader((int)node.VolumeType);

      if (!skipValidation)
      {
        ValidateCriticalData(node);
      }

      return node;
    }

    /// <summary>
    /// Validation always runs here, since ReadData is called without the skip flag.
    /// </summary>
    protected override void ValidateImpl(bool isComputing)
    {
      var node = ReadData() as INetworkNodePond;

      ValidateCriticalData(node);
    }

    /// <summary>
    /// Maps a volume type to its storage form; any type not listed falls back to the elevation-area
    /// form.
    /// </summary>
    protected virtual IDataHeader GetVolumeHeader(int volumeType)
    {
      DataType volumeFormType = DataType.FRMNONE;

      switch ((VolumeType)volumeType)
      {
        case VolumeType.Area_Volume_Stage:
          volumeFormType = DataType.FRMVOLAREA;
          break;
        case VolumeType.Area_Height:
          volumeFormType = DataType.FRMVOLAREA;
          break;
        case VolumeType.Volume_Stage:
          volumeFormType = DataType.FRMVOLTRAPZ;
          break;
        case VolumeType.Length_Width_Height:
          volumeFormType = DataType.FRMVOLTRAPZ;
          break;
        case VolumeType.Elevation_Volume:
          volumeFormType = DataType.FRMVOLTBL;
          break;
        case VolumeType.Functional:
          volumeFormType = DataType.FRMVOLEQU;
          break;
        default:
          volumeFormType = DataType.FRMVOLAREA;
          break;
      }

      var volumeHeader = new DataHeader(volumeFormType, ElementCategory.Node, NodeDataCategory.Storage, ID, ID);

      volumeHeader.Label = Label;

      return volumeHeader;
    }

    /// <summary>
    /// Each rate is read with its own unit index, so the values arrive converted by the unit
    /// manager.
    /// </summary>
    protected virtual void LoadInfiltration(int id, IPondInfiltration infiltration)
    {
      infiltration.InfiltrationMethod =
        (InfiltrationMethodEnum)GetDomainElementValue("Pond", "InfiltrationAndInflow", 
          "InfiltrationMethod", id);

      infiltration.ConstantInfiltration =
        GetDomainElementDoubleValue("Pond", "InfiltrationAndInflow",
                                    "ConstantType_FlowRate", id,
                                    UnitConversionManager.UnitIndex.CubicFeetPerSecond);

      infiltration.AverageInfiltration =
        GetDomainElementDoubleValue("Pond", "InfiltrationAndInflow",
                                    "AverageInfiltrationType_AverageRate", id,
                                    UnitConversionManager.UnitIndex.InchesPerHour);

      infiltration.InfiltrationRate =
        GetDomainElementDoubleValue("Pond", "InfiltrationAndInflow",
                                    "InfiltrationHeadDepthType_InfiltrationRate", id,
                                    UnitConversionManager.UnitIndex.CubicFeetPerSecond);

      infiltration.KExponent =
        GetDomainElementDoubleValue("Pond", "InfiltrationAndInflow",
                                    "InfiltrationHeadDepthType_Exponent", id,
                                    UnitConversionManager.UnitIndex.UnitlessUnit);
    }

    /// <summary>
    /// Adds fatal notices instead of throwing, so every problem found is reported in one pass.
    /// </summary>
    protected virtual void ValidateInfiltration(INetworkNodePond pond)
    {
      const string preSource = "PreCalculationSource";

      switch (pond.Infiltration.InfiltrationMethod)
      {
        case InfiltrationMethodEnum.None:
          return;

        // Zero is accepted for a constant rate; only negative values are fatal.
        case InfiltrationMethodEnum.Constant:
          if (pond.Infiltration.ConstantInfiltration < 0)
          {
            AddUserNotification(InvalidValueErrorId,
                                NotificationLevel.Error, 
                                "InfiltrationConstantFlowRateInvalid",
                                preSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID, 
                                new object[] { pond.Infiltration.ConstantInfiltration, 0d }, 
                                new Unit[] { Unit.CFS, Unit.CFS },
                                new string[] { "flow", "flow" });
          }
          break;

        // For Elevation_Volume ponds only the unsupported notice is raised and the rate is not
        // checked.
        case InfiltrationMethodEnum.AverageInfiltration:
          if (pond.VolumeType == VolumeType.Elevation_Volume)
          {
            AddUserNotification(NotSupportedErrorId,
                                NotificationLevel.Error, 
                                "PondElevationVolumeAvgInfiltrationNotSupported", 
                                preSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                new object[0], new Unit[0], new string[0]);
          }
          else if (pond.Infiltration.AverageInfiltration <= 0)
          {
            AddUserNotification(InvalidValueErrorId,
                                NotificationLevel.Error, "InfiltrationAverageInvalid", 
                                preSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                new object[] { pond.Infiltration.AverageInfiltration, 0d }, 
                                new Unit[] { Unit.InfiltrationRateInchesPerDay, Unit.InfiltrationRateInchesPerHour },
                                new string[] { "infiltrationrate", "infiltrationrate" });
          }
          break;

        // Both the rate and the exponent must be strictly positive; each failure gets its own
        // notice.
        case InfiltrationMethodEnum.UniformWithHeadDepth:
          if (pond.VolumeType == VolumeType.Elevation_Volume)
          {
            AddUserNotification(NotSupportedErrorId,
                                NotificationLevel.Error, 
                                "PondElevationVolumeInfiltHeadInfiltrationNotSupported", 
                                preSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                new object[0], new Unit[0], new string[0]);
            // Returns early so an unsupported pond does not also get rate or exponent notices.
            return;
          }
          else if (pond.Infiltration.InfiltrationRate <= 0)
          {
            AddUserNotification(InvalidValueErrorId, 
                                NotificationLevel.Error, "InfiltrationHeadDepthInvalid", 
                                preSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                new object[] { pond.Infiltration.InfiltrationRate, 0d }, 
                                new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
                                new string[] { "coefficient", "coefficient"});
          }

          if (pond.Infiltration.KExponent <= 0)
          {
            AddUserNotification(InvalidValueErrorId, 
                                NotificationLevel.Error, "InfiltrationKExponentInvalid", 
                                preSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                new object[] { pond.Infiltration.KExponent, 0d }, 
                                new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
                                new string[] { "coefficient", "coefficient"});
          }
          break;
      }
    }

    protected void ValidateCriticalData(INetworkNodePond pond)
    {
      ValidateInfiltration(pond);
    }
  }
}
