/*
 * Presents a wet well's stored attributes as typed properties and builds a tank-section wrapper
 * that matches the chosen section type. No attribute is stored in this object: each property casts
 * Manager to WetWellElementManager and reads or writes that manager's field for this element's Id.
 * Collection properties come paired with read-only Count properties, and X and Y are read and
 * written together as one point through the geometry field. TankSectionObject reads TankSection
 * and builds one of five wrapper types, giving it the manager, the enumerated member for that type
 * and the same Id.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
  public class WetWellElement : DomainElementBase
  {
    # region constructor
    /// <summary>
    /// Only forwards id, manager and data broker to the base; all later state is reached through
    /// Manager and Id.
    /// </summary>
    public WetWellElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker) 
      : base(id, manager, domainElementDataBroker)
    {
    }

    /// <summary>
    /// Chooses the wrapper from the current TankSection value, for example DepthAreaTankSectionType
    /// takes enumerated member 3 and returns a TankSectionObject_DepthAreaTankSectionType for this
    /// Id. A new wrapper is built on every call and none is kept. Any value outside the five cases
    /// gives null, so callers must check for null before using the result.
    /// </summary>
    public TankSectionObject TankSectionObject()
    {
      TankSectionObject returnValue = null;
      switch (this.TankSection)
      {
          case TankSectionType.CircularTankSectionType:
              // The member is taken by fixed position, so the list from GetEnumeratedMembers must
              // stay in this order: circular at 0, non-circular at 1, variable area at 2,
              // depth-area at 3, volume function at 4.
              returnValue = new TankSectionObject_CircularTankSectionType((IDomainElementManager)this.Manager, ((IEnumeratedField)WetWellElementManager.TankSectionField).GetEnumeratedMembers()[0], Id);
              break;
          case TankSectionType.NonCircularTankSectionType:
              returnValue = new TankSectionObject_NonCircularTankSectionType((IDomainElementManager)this.Manager, ((IEnumeratedField)WetWellElementManager.TankSectionField).GetEnumeratedMembers()[1], Id);
              break;
          case TankSectionType.VariableAreaTankSectionType:
              returnValue = new TankSectionObject_VariableAreaTankSectionType((IDomainElementManager)this.Manager, ((IEnumeratedField)WetWellElementManager.TankSectionField).GetEnumeratedMembers()[2], Id);
              break;
          case TankSectionType.DepthAreaTankSectionType:
              returnValue = new TankSectionObject_DepthAreaTankSectionType((IDomainElementManager)this.Manager, ((IEnumeratedField)WetWellElementManager.TankSectionField).GetEnumeratedMembers()[3], Id);
              break;
          case TankSectionType.VolumeFunctionTankSectionType:
              returnValue = new TankSectionObject_VolumeFunctionTankSectionType((IDomainElementManager)this.Manager, ((IEnumeratedField)WetWellElementManager.TankSectionField).GetEnumeratedMembers()[4], Id);
              break;
          default:
              returnValue = null;
              break;
      }
      return returnValue;
    }
    #endregion // constructor
    #region Properties
    /// <summary>
    /// Casts on every access and throws InvalidCastException if Manager is not a
    /// WetWellElementManager; every property below goes through this cast.
    /// </summary>
    private WetWellElementManager WetWellElementManager
    {
      get
      {
        return (WetWellElementManager)Manager;
      }
    }

    public double CircularTankSectionType_TankDiameter 
    {
      get 
      { 
        return (double) WetWellElementManager.CircularTankSectionType_TankDiameterField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.CircularTankSectionType_TankDiameterField.SetValue(Id, value); 
      }
    }

    /// <summary>
    /// The setter passes the whole list manager to the field for this Id; the matching count is
    /// read from a separate field, not from this list.
    /// </summary>
    public ICollectionFieldListManager DepthRatioVolumeRatioCurve 
    {
      get 
      { 
        return (ICollectionFieldListManager) WetWellElementManager.DepthRatioVolumeRatioCurveField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.DepthRatioVolumeRatioCurveField.SetValue(Id, value); 
      }
    }

    /// <summary>
    /// Read-only: the count has no setter and is taken from its own field for this Id.
    /// </summary>
    public int DepthRatioVolumeRatioCurveCount 
    {
      get 
         { 
        return (int) WetWellElementManager.DepthRatioVolumeRatioCurveCountField.GetValue(Id); 
      }
    }

    public Boolean HMIActiveTopologyIsActive 
    {
      get 
      { 
        return (bool) WetWellElementManager.HMIActiveTopologyIsActiveField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.HMIActiveTopologyIsActiveField.SetValue(Id, value); 
      }
    }

    public int HMIGeometryOpenNumberModified 
    {
      get 
         { 
        return (int) WetWellElementManager.HMIGeometryOpenNumberModifiedField.GetValue(Id); 
      }

    }

    public ICollectionFieldListManager InflowHydrographList 
    {
      get 
      { 
        return (ICollectionFieldListManager) WetWellElementManager.InflowHydrographListField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.InflowHydrographListField.SetValue(Id, value); 
      }
    }

    public int InflowHydrographListCount 
    {
      get 
         { 
        return (int) WetWellElementManager.InflowHydrographListCountField.GetValue(Id); 
      }
    }

    public ICollectionFieldListManager InflowList 
    {
      get 
      { 
        return (ICollectionFieldListManager) WetWellElementManager.InflowListField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.InflowListField.SetValue(Id, value); 
      }
    }

    public int InflowListCount 
    {
      get 
         { 
        return (int) WetWellElementManager.InflowListCountField.GetValue(Id); 
      }
    }

    /// <summary>
    /// Initial elevation and initial level are separate fields, and nothing in this class converts
    /// one into the other or keeps them in step when either is set.
    /// </summary>
    public double InitialSettings_TankInitialElevation 
    {
      get 
      { 
        return (double) WetWellElementManager.InitialSettings_TankInitialElevationField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.InitialSettings_TankInitialElevationField.SetValue(Id, value); 
      }
    }

    public double InitialSettings_TankInitialLevel 
    {
      get 
      { 
        return (double) WetWellElementManager.InitialSettings_TankInitialLevelField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.InitialSettings_TankInitialLevelField.SetValue(Id, value); 
      }
    }

    public double NonCircularTankSectionType_TankAverageArea 
    {
      get 
      { 
        return (double) WetWellElementManager.NonCircularTankSectionType_TankAverageAreaField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.NonCircularTankSectionType_TankAverageAreaField.SetValue(Id, value); 
      }
    }

    public OperatingRangeTypeEnum OperatingRangeType
    {
      get 
      { 
        return (OperatingRangeTypeEnum) WetWellElementManager.OperatingRangeTypeField.GetValue(Id);
      }
      set 
      { 
        WetWellElementManager.OperatingRangeTypeField.SetValue(Id, value); 
      }
    }

    public double Physical_GroundElevation 
    {
      get 
      { 
        return (double) WetWellElementManager.Physical_GroundElevationField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.Physical_GroundElevationField.SetValue(Id, value); 
      }
    }

    public double Physical_InactiveVolume
    {
      get 
      { 
        return (double) WetWellElementManager.Physical_InactiveVolumeField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.Physical_InactiveVolumeField.SetValue(Id, value); 
      }
    }

    /// <summary>
    /// Base, maximum and minimum values are likewise kept as independent elevation and level
    /// fields; this class does no conversion or range check between them.
    /// </summary>
    public double Physical_TankBaseElevation
    {
      get 
      { 
        return (double) WetWellElementManager.Physical_TankBaseElevationField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.Physical_TankBaseElevationField.SetValue(Id, value); 
      }
    }

    public double Physical_TankMaximumElevation
    {
      get 
      { 
        return (double) WetWellElementManager.Physical_TankMaximumElevationField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.Physical_TankMaximumElevationField.SetValue(Id, value); 
      }
    }

    public double Physical_TankMaximumLevel
    {
      get 
      { 
        return (double) WetWellElementManager.Physical_TankMaximumLevelField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.Physical_TankMaximumLevelField.SetValue(Id, value); 
      }
    }

    public double Physical_TankMinimumElevation
    {
      get 
      { 
        return (double) WetWellElementManager.Physical_TankMinimumElevationField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.Physical_TankMinimumElevationField.SetValue(Id, value); 
      }
    }

    public double Physical_TankMinimumLevel
    {
      get 
      { 
        return (double) WetWellElementManager.Physical_TankMinimumLevelField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.Physical_TankMinimumLevelField.SetValue(Id, value); 
      }
    }

    public double Physical_WetWellPondedArea
    {
      get 
      { 
        return (double) WetWellElementManager.Physical_WetWellPondedAreaField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.Physical_WetWellPondedAreaField.SetValue(Id, value); 
      }
    }

    public ICollectionFieldListManager PollutographCollection
    {
      get 
      { 
        return (ICollectionFieldListManager) WetWellElementManager.PollutographCollectionField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.PollutographCollectionField.SetValue(Id, value); 
      }
    }

    public int PollutographCollectionCount 
    {
      get 
         { 
        return (int) WetWellElementManager.PollutographCollectionCountField.GetValue(Id); 
      }
    }

    public double RainfallRunoff_EvapFactor
    {
      get 
      { 
        return (double) WetWellElementManager.RainfallRunoff_EvapFactorField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.RainfallRunoff_EvapFactorField.SetValue(Id, value); 
      }
    }

    /// <summary>
    /// TankSection decides which wrapper TankSectionObject builds. Setting it here does not clear
    /// values that belong to another section type, such as CircularTankSectionType_TankDiameter.
    /// </summary>
    public TankSectionType TankSection
    {
      get 
      { 
        return (TankSectionType) WetWellElementManager.TankSectionField.GetValue(Id);
      }
      set 
      { 
        WetWellElementManager.TankSectionField.SetValue(Id, value); 
      }
    }

    public ICollectionFieldListManager TreatmentCollection 
    {
      get 
      { 
        return (ICollectionFieldListManager) WetWellElementManager.TreatmentCollectionField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.TreatmentCollectionField.SetValue(Id, value); 
      }
    }

    public int TreatmentCollectionCount 
    {
      get 
         { 
        return (int) WetWellElementManager.TreatmentCollectionCountField.GetValue(Id); 
      }
    }

    public double VariableAreaTankSectionType_TotalActiveVolume 
    {
      get 
      { 
        return (double) WetWellElementManager.VariableAreaTankSectionType_TotalActiveVolumeField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.VariableAreaTankSectionType_TotalActiveVolumeField.SetValue(Id, value); 
      }
    }

    public Boolean WaterQuality_ApplyTreatment 
    {
      get 
      { 
        return (bool) WetWellElementManager.WaterQuality_ApplyTreatmentField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.WaterQuality_ApplyTreatmentField.SetValue(Id, value); 
      }
    }

    public ICollectionFieldListManager TankDepthAreaCurve 
    {
      get 
      { 
        return (ICollectionFieldListManager) WetWellElementManager.TankDepthAreaCurveField.GetValue(Id); 
      }
      set 
      { 
        WetWellElementManager.TankDepthAreaCurveField.SetValue(Id, value); 
      }
    }

    /// <summary>
    /// Reads TankDepthAreaCurveCountField, the count that goes with TankDepthAreaCurve.
    /// </summary>
    public int WetWellDepthAreaCurveCount 
    {
      get 
         { 
        return (int) WetWellElementManager.TankDepthAreaCurveCountField.GetValue(Id); 
      }
    }

    /// <summary>
    /// The setter writes a whole new point that keeps the current Y, read through the Y getter.
    /// Example: if the point is (10, 20), setting X to 15 stores (15, 20).
    /// </summary>
    public Double X 
    {
      get 
      { 
        return WetWellElementManager.GeometryField.GetPoint(Id).X; 
      }
      set 
      { 
        WetWellElementManager.GeometryField.SetPoint(Id, new GeometryPoint(value, Y)); 
      }
    }

    /// <summary>
    /// Mirrors X by keeping the current X, so setting X and then Y makes two separate point writes,
    /// each building on the point the previous write stored.
    /// </summary>
    public Double Y 
    {
      get 
      { 
        return WetWellElementManager.GeometryField.GetPoint(Id).Y; 
      }
      set 
      { 
        WetWellElementManager.GeometryField.SetPoint(Id, new GeometryPoint(X, value)); 
      }
    }

    #endregion // Properties
  }
}
