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
  /// Loads a parabolic channel's rise and span, from the conduit or its catalog entry.
  /// </summary>
  public class ParabolicChannelDataLoader : ChannelCrossSectionDataLoaderBase
  {
    #region Constants
    /// <summary>
    /// TOPELEVATION and TOPWIDTH are the mapping keys; they must not clash with keys the base
    /// mapping adds, or Dictionary.Add throws.
    /// </summary>
    private const int CHANNELTYPE = 1;
    private const int SOLVE = 1;
    private const int CALCTABLE = 1;    
    private const int TOPELEVATION = 11;
    private const int TOPWIDTH = 12;
    #endregion

    #region Constructors
    public ParabolicChannelDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache) : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
    {
    }
    #endregion

    #region HHDomainElementLoaderBase Overrides
    protected override IHHElement ReadDataImpl(params object[] args)
    {
      IChannelParabolic parabolic = new ParabolicChannel(OwnerID, ID);

      ReadCommonData(parabolic, true);

      int elementTypeID;
      int baseActiveID;
      int activeID;

      IDictionary<int, IUnitizedField> mapping = GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

      // Rise comes from the rise field and span from the span field of whichever source
      // GetFieldMapping chose.
      parabolic.Rise = mapping[TOPELEVATION].GetDoubleValue(activeID);
      parabolic.Span = mapping[TOPWIDTH].GetDoubleValue(activeID);

      ReadSpotElevations(parabolic);

      // ValidateImpl runs the critical checks itself, so they are skipped here during validation
      // to avoid reporting twice.
      if (!IsValidating)
      {
        ValidateCriticalData(parabolic, elementTypeID, activeID);
      }

      return parabolic;
    }

    protected override void ValidateImpl(bool isComputing)
    {
      // Reading first fills the channel whose values the checks below test.
      IChannel channel = ReadData() as IChannel;

      int elementTypeID;
      int activeID;
      int baseActiveID;

      GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

      ValidateCommonData(channel, true, elementTypeID, activeID);

      ValidateCriticalData(channel, elementTypeID, activeID);
    }

    protected override void ValidateCriticalData(IChannel channel, int elementTypeID, int activeID)
    {
      IChannelParabolic parabolic = channel as IChannelParabolic;

      // Values up to 1e-8 count as zero, so a rise or span of 0 or below, or one tiny enough to be
      // rounding noise, is reported.
      if (parabolic.Rise <= 0.00000001)
      {
        AddUserNotification(elementTypeID, NotificationLevel.Error, "ChannelTopChannelInvalid", PreCalculationSource, activeID, DomainDataSet.ScenarioManager.ActiveScenarioID);
      }
      if (parabolic.Span <= 0.00000001)
      {
        AddUserNotification(elementTypeID, NotificationLevel.Error, "ChannelWidthInvalid", PreCalculationSource, activeID, DomainDataSet.ScenarioManager.ActiveScenarioID);
      }
    }

    /// <summary>
    /// Catalog conduits read rise and span from the catalog entry and report against its ID; others
    /// use this conduit's own fields and ID.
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
        results.Add(TOPWIDTH, sem.SupportElementField("CatalogConduitSpan") as IUnitizedField);
      }
      else
      {
        elementTypeID = (int)ModelingElementType.Conduit;
        activeID = ID;

        results.Add(TOPELEVATION, dem.DomainElementField("ConduitRise", "Physical") as IUnitizedField);
        results.Add(TOPWIDTH, dem.DomainElementField("ConduitSpan", "Physical") as IUnitizedField);
      }

      return results;
    }
    #endregion
  }
}
