using System;
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Channels
{
  /// <summary>
  /// Loads an irregular channel from station-elevation points, bank stations and Manning's n
  /// values, from the conduit itself or its catalog entry.
  /// </summary>
  public class IrregularChannelDataLoader : ChannelCrossSectionDataLoaderBase
  {
    #region Constants
    /// <summary>
    /// Keys into the field mapping built by GetFieldMapping; they must differ from each other and
    /// from any key the base mapping adds, or Dictionary.Add throws.
    /// </summary>
    private const int LEFTX = 1;
    private const int RIGHTX = 2;
    private const int LEFTN = 3;
    private const int IRREGMANNINGSN = 4;
    private const int RIGHTN = 5;
    private const int MINIMUMCOUNT = 4;
    private const int COUNT = 0;
    private const int ROWADJUSTMENT = 1;
    #endregion

    #region Constructors

    public IrregularChannelDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
      : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
    {
    }
    #endregion

    #region HHDomainElementLoaderBase Overrides
    protected override IHHElement ReadDataImpl(params object[] args)
    {
      IChannelIrregular irregular = new IrregularChannel(OwnerID, ID);

      ReadCommonData(irregular, true);

      // Spot elevations are read before the mapping so the common data is in place before bank and
      // roughness values.
      ReadSpotElevations(irregular);

      int elementTypeID;
      int activeID;
      int baseActiveID;

      IDictionary<int, IUnitizedField> mapping = GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

      // activeID is the catalog conduit ID for a catalog conduit and this element's ID otherwise,
      // so the same mapped field reads from the right record.
      irregular.LeftBankStation = mapping[LEFTX].GetDoubleValue(activeID);
      irregular.RightBankStation = mapping[RIGHTX].GetDoubleValue(activeID);
      irregular.LeftManningsN = mapping[LEFTN].GetDoubleValue(activeID);
      irregular.RightManningsN = mapping[RIGHTN].GetDoubleValue(activeID);
      irregular.ManningsN = mapping[IRREGMANNINGSN].GetDoubleValue(activeID);

      ReadCrossSection(irregular, activeID);

      ReadAdvancedData(irregular, activeID);

      // During a validation pass ValidateImpl runs the critical checks itself, so they are skipped
      // here to avoid duplicate notifications.
      if (!IsValidating)
      {
        ValidateCriticalData(irregular, elementTypeID, activeID);
      }

      return irregular;
    }

    protected override void ValidateImpl(bool isComputing)
    {
      int elementTypeID;
      int activeID;
      int baseActiveID;

      // The mapping is built again only for its element type and active ID, which route the
      // notifications to the catalog entry or the conduit.
      GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

      IChannelIrregular irregular = ReadData() as IChannelIrregular;

      ValidateCriticalData(irregular, elementTypeID, activeID);
    }

    protected override void ValidateCriticalData(IChannel channel, int elementTypeID, int activeID)
    {
      // Equal or reversed bank stations fire both notifications, since the two tests are the same
      // condition seen from each side.
      IChannelIrregular irregular = channel as IChannelIrregular;

      // Left X <= Right X
      if (irregular.LeftBankStation >= irregular.RightBankStation)
      {
        AddUserNotification(elementTypeID, NotificationLevel.Error, "ChannelIrregularLefXInvalid", PreCalculationSource, activeID, EngineInput.ActiveScenario);
      }
      // Right X <= Left X
      if (irregular.RightBankStation <= irregular.LeftBankStation)
      {
        AddUserNotification(elementTypeID, NotificationLevel.Error, "ChannelIrregularRightXInvalid", PreCalculationSource, activeID, EngineInput.ActiveScenario);
      }
    }

    /// <summary>
    /// Adds bank-station and roughness fields on top of the base mapping. With constant roughness
    /// one Manning's n field fills all three roughness keys, so left, channel and right n are
    /// equal.
    /// </summary>
    protected override IDictionary<int, IUnitizedField> GetFieldMapping(out int elementTypeID, out int baseActiveID, out int activeID)
    {
      IDictionary<int, IUnitizedField> results = base.GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

      IDomainElementManager dem = DomainDataSet.DomainElementManager((int)ModelingElementType.Conduit);
      dem.DomainElementField("ConduitType", "Physical");

      // Catalog conduits read every value from the catalog support element, keyed by the catalog
      // conduit ID rather than this conduit's ID.
      if (IsCatalogConduit())
      {
        int catalogConduitID = GetCatalogConduitID(dem, OwnerID);
        activeID = catalogConduitID;
        elementTypeID = (int)SupportElementType.CatalogConduitElementManager;

        ISupportElementManager sem = DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
        results.Add(LEFTX, sem.SupportElementField("IrregularChannelType_LeftBankStation") as IUnitizedField);
        results.Add(RIGHTX, sem.SupportElementField("IrregularChannelType_RightBankStation") as IUnitizedField);

        RoughnessTypeEnum roughnessType = (RoughnessTypeEnum)sem.SupportElementField("CatalogConduitRoughnessType").GetValue(catalogConduitID);
        if (roughnessType == RoughnessTypeEnum.eBankChannel)
        {
          results.Add(LEFTN, sem.SupportElementField("BankChannelType_LeftManningsN") as IUnitizedField);
          results.Add(IRREGMANNINGSN, sem.SupportElementField("BankChannelType_ChannelManningsN") as IUnitizedField);
          results.Add(RIGHTN, sem.SupportElementField("BankChannelType_RightManningsN") as IUnitizedField);
        }
        else
        {
          IUnitizedField ornField = sem.SupportElementField("ConstantRoughnessType_ManningsN") as IUnitizedField;
          results.Add(LEFTN, ornField);
          results.Add(IRREGMANNINGSN, ornField);
          results.Add(RIGHTN, ornField);
        }
      }
      else
      {
        elementTypeID = (int)ModelingElementType.Conduit;
        activeID = ID;

        results.Add(LEFTX, dem.DomainElementField("IrregularChannelType_LeftBankStation","Physical") as IUnitizedField);
        results.Add(RIGHTX, dem.DomainElementField("IrregularChannelType_RightBankStation", "Physical") as IUnitizedField);

        RoughnessTypeEnum roughnessType = (RoughnessTypeEnum)dem.DomainElementField("RoughnessType", "Physical").GetValue(ID);
        if (roughnessType == RoughnessTypeEnum.eBankChannel)
        {
          results.Add(LEFTN, dem.DomainElementField("BankChannelType_LeftManningsN", "Physical") as IUnitizedField);
          results.Add(IRREGMANNINGSN, dem.DomainElementField("BankChannelType_ChannelManningsN", "Physical") as IUnitizedField);
          results.Add(RIGHTN, dem.DomainElementField("BankChannelType_RightManningsN", "Physical") as IUnitizedField);
        }
        else
        {
          IUnitizedField ornField = dem.DomainElementField("Physical_ManningsN", "Physical") as IUnitizedField;
          results.Add(LEFTN, ornField);
          results.Add(IRREGMANNINGSN, ornField);
          results.Add(RIGHTN, ornField);
        }
      }

      // baseActiveID is always the owner, whichever source supplies the rest.
      baseActiveID = OwnerID;

      return results;
    }
    #endregion

    #region Helper Methods

    /// <summary>
    /// Copies the station-elevation points in stored order. Fewer than four points raise an error,
    /// but the points are still kept.
    /// </summary>
    private void ReadCrossSection(IChannelIrregular irregular, int activeID)
    {
      IDomainElementManager dem = DomainDataSet.DomainElementManager((int)ModelingElementType.Conduit);

      ICollectionFieldListManager crossSection;
      IUnitizedField xField;
      IUnitizedField yField;

      dem.DomainElementField("ConduitType", "Physical");

      int modelingElementTypeID = (int)ModelingElementType.Conduit;
      if(IsCatalogConduit())
      {
        int catalogConduitID = GetCatalogConduitID(dem, OwnerID);
        crossSection = DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager).SupportElementField("IrregularChannelCollection").GetValue(catalogConduitID) as ICollectionFieldListManager; 
        xField = crossSection.Field("IrregularChannelCollection_Station") as IUnitizedField;
        yField = crossSection.Field("IrregularChannelCollection_Elevation") as IUnitizedField;
        // Only affects where the notification below is attached; the caller's activeID is a value
        // parameter and is not changed.
        activeID = catalogConduitID;
        modelingElementTypeID = (int)SupportElementType.CatalogConduitElementManager;
      }
      else
      {
        crossSection = dem.DomainElementField("IrregularChannelCollection", "Physical").GetValue(ID) as ICollectionFieldListManager;
        xField = crossSection.Field("IrregularChannelCollection_Station") as IUnitizedField;
        yField = crossSection.Field("IrregularChannelCollection_Elevation") as IUnitizedField;
      }

      for (int i = 0; i < crossSection.Count; ++i)
      {
        double x = xField.GetDoubleValue(i);
        double y = yField.GetDoubleValue(i);

        irregular.IrregularChannelCollection.Add(x, y);

      }

      if (irregular.IrregularChannelCollection.Count < 4)
      {
        AddUserNotification(modelingElementTypeID, NotificationLevel.Error, "ChannelIrregularTableInvalidPoints", PreCalculationSource, activeID, EngineInput.ActiveScenario);
      }
    }

    /// <summary>
    /// Reads the elevation-roughness table. Its bank type column is "LCR" for a catalog conduit and
    /// "VariationLocation" otherwise.
    /// </summary>
    private void ReadAdvancedData(IChannelIrregular irregular, int activeID)
    {
      int id = activeID;
      int elemetTypeID = -1;

      // A Channel element type selects the catalog field names below; any other type uses the
      // conduit field names.
      if (DomainDataSet.ModelingElementType(id) == ModelingElementType.DomainElement)
      {
        elemetTypeID = (int)SupportElementType.CatalogConduitElementManager;
      }
      else
      {
        elemetTypeID = (int)ModelingElementType.Conduit;
      }

      ICollectionFieldListManager table = (ICollectionFieldListManager) GetElevationRoughnessCurveField().GetValue(id);

      IField typeField = null;

      if(IsCatalogConduit())
      {
        typeField = table.Field("LCR");
      }
      else
      {
        typeField = table.Field("VariationLocation");
      }


      IUnitizedField depthField;
      IUnitizedField ornField;
      IUnitizedField interpolateDepthField;
      // Depth and interpolation depth are read in feet; Manning's n has no unit to set.
      if (elemetTypeID == (int)ModelingElementType.Conduit)
      {
        depthField = (IUnitizedField)table.Field("ElevationRoughnessCurve_Depth");
        depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

        ornField = (IUnitizedField)table.Field("ElevationRoughnessCurve_ManningsN");

        interpolateDepthField = (IUnitizedField)table.Field("ElevationRoughnessCurve_Interpolate");
        interpolateDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      }
      else
      {
        depthField = (IUnitizedField)table.Field("VaryElevationRoughnessCurve_Depth");
        depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

        ornField = (IUnitizedField) table.Field("VaryElevationRoughnessCurve_ManningsN");

        interpolateDepthField = (IUnitizedField)table.Field("VaryElevationRoughnessCurve_Interpolate");
        interpolateDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      }

      for (int i = 0; i < table.Count; ++i)
      {
        IrregularChannelBankType type = (IrregularChannelBankType)typeField.GetValue(i);
        double depth = depthField.GetDoubleValue(i);
        double orn = ornField.GetDoubleValue(i);
        double interpDepth = interpolateDepthField.GetDoubleValue(i);

        irregular.ElevationRoughnessCurve.Add(new ElevationRoughness(type, depth, orn, interpDepth));
      }
    }

    private IField GetElevationRoughnessCurveField()
    {
      if(IsCatalogConduit())
      {
        return DomainDataSet.FieldManager.SupportElementField("ElevationRoughnessCurve", "CatalogConduit");
      }
      return DomainDataSet.FieldManager.DomainElementField("ElevationRoughnessCurve", "Physical", ModelingElementType.Conduit.ToString());
    }

    /// <summary>
    /// Returns -1 for a station not found within 0.001 of the target, and the first match for each
    /// once both are found.
    /// </summary>
    private void FindStations(double[] stations, double leftStation, double rightStation, out int indexLeftXMainChannel, out int indexRightXMainChannel)
    {
      indexLeftXMainChannel = -1;
      indexRightXMainChannel = -1;
      for (int i = 0; i < stations.Length; i++)
      {
        if (MathLibrary.EqualsWithinAbsoluteTolerance(stations[i], leftStation, 0.001))
        {
          indexLeftXMainChannel = i;
        }
        if (MathLibrary.EqualsWithinAbsoluteTolerance(stations[i], rightStation, 0.001))
        {
          indexRightXMainChannel = i;
        }
        if (indexLeftXMainChannel > -1 && indexRightXMainChannel > -1)
        {
          break;
        }
      }
    }
    #endregion

  }
}
