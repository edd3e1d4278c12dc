using System;
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Channels
{
  /// <summary>
  /// Loads a rectangular channel's rise and span, from the conduit or its catalog entry.
  /// </summary>
  public class RectangularChannelDataLoader : ChannelCrossSectionDataLoaderBase
  {
    #region Constants
    private const int CHANNELTYPE = 1;
    private const int SOLVE = 1;
    private const int CALCTABLE = 1;    
    /// <summary>
    /// Mapping keys; BASEWIDTH maps to the span field, and neither key may clash with a base
    /// mapping key.
    /// </summary>
    private const int TOPELEVATION = 11;
    private const int BASEWIDTH = 12;
    #endregion

    #region Constructors
    public RectangularChannelDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache) : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
    {
    }
    #endregion

    #region HHDomainElementLoaderBase Overrides
    /// <summary>
    /// Reads first, then checks the common and critical data against the element type and ID that
    /// own the values.
    /// </summary>
    protected override void ValidateImpl(bool isComputing)
    {
      IChannel rectangular = ReadData() as IChannel;

      int elementTypeID;
      int activeID;
      int baseActiveID;

      GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

      ValidateCommonData(rectangular, true, elementTypeID, activeID);

      ValidateCriticalData(rectangular, elementTypeID, activeID);
    }

    protected override void ValidateCriticalData(IChannel channel, int elementTypeID, int activeID)
    {
      IChannelRectangular rectangular = channel as IChannelRectangular;

      // Values up to 1e-8 count as zero, so a non-positive or near-zero rise or span is reported
      // as an error.
      if (rectangular.Rise <= 0.00000001)
      {
        AddUserNotification(elementTypeID, NotificationLevel.Error, "ChannelTopChannelInvalid", PreCalculationSource, activeID, DomainDataSet.ScenarioManager.ActiveScenarioID);
      }
      if (rectangular.Span <= 0.00000001)
      {
        AddUserNotification(elementTypeID, NotificationLevel.Error, "ChannelWidthInvalid", PreCalculationSource, activeID, DomainDataSet.ScenarioManager.ActiveScenarioID);
      }
    }

    protected override IHHElement ReadDataImpl(params object[] args)
    {
      IChannelRectangular rectangular = new RectangularChannel(OwnerID, ID);

      ReadCommonData(rectangular, true);

      int elementTypeID;
      int activeID;
      int baseActiveID;

      IDictionary<int, IUnitizedField> mapping = GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

      // Span is read from the field mapped under BASEWIDTH, which is the conduit or catalog span.
      rectangular.Span = mapping[BASEWIDTH].GetDoubleValue(activeID);
      rectangular.Rise = mapping[TOPELEVATION].GetDoubleValue(activeID);

      ReadSpotElevations(rectangular);

      // During validation ValidateImpl runs these checks, so they are skipped here to avoid
      // duplicate notifications.
      if (!IsValidating)
      {
        ValidateCriticalData(rectangular, elementTypeID, activeID);
      }

      return rectangular;
    }

    /// <summary>
    /// Catalog conduits read rise and span from the catalog support element and report against the
    /// catalog ID; others use the conduit's own fields.
    /// </summary>
    protected override IDictionary<int, IUnitizedField> GetFieldMapping(out int elementTypeID, out int baseActiveID, out int activeID)
    {
      IDictionary<int, IUnitizedField> results = base.GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

      IDomainElementManager dem = DomainDataSet.DomainElementManager((int)ModelingElementType.Conduit);
      dem.DomainElementField("ConduitType", "Physical");

      if (IsCatalogConduit())
      {
        int catalogConduitID = GetCatalogConduitID(dem, OwnerID);
        activeID = catalogConduitID;
        elementTypeID = (int)SupportElementType.CatalogConduitElementManager;

        ISupportElementManager sem = DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
        results.Add(TOPELEVATION, sem.SupportElementField("CatalogConduitRise") as IUnitizedField);
        results.Add(BASEWIDTH, sem.SupportElementField("CatalogConduitSpan") as IUnitizedField);
      }
      else
      {
        elementTypeID = (int)ModelingElementType.Conduit;
        activeID = ID;

        results.Add(TOPELEVATION, dem.DomainElementField("ConduitRise", "Physical") as IUnitizedField);
        results.Add(BASEWIDTH, dem.DomainElementField("ConduitSpan", "Physical") as IUnitizedField);
      }

      return results;
    }
    #endregion
  }
}
