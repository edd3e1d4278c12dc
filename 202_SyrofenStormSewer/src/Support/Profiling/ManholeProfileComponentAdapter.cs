/*
 * Manhole profile adapter with no members of its own apart from two constructors, both of which
 * forward to GravityStructureNodeProfileComponentAdapterBase. Every placement and drawing method
 * therefore comes from that base chain.
 */
namespace Syrofen.StormSewer.Support.Profiling
{
  using System.Collections.Generic;
  using Syrofen.Domain;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Steema.TeeChart;
  using Steema.TeeChart.Drawing;
  using Steema.TeeChart.Styles;

  public class ManholeProfileComponentAdapter : GravityStructureNodeProfileComponentAdapterBase
  {
    #region Constructors (2) 

    /// <summary>
    /// Forwards the settings element and each unit/decimal-digit pair unchanged, in station,
    /// elevation, discharge, slope, rise order.
    /// </summary>
    public ManholeProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement,
      int elementId,
      IDomainProject domainProject,
      INodeResultProfileAdapter resultProfileAdapter,
      double aleftStation,
      int apreviousElementId,
      int anextElementId,
      Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
      Unit astationUnit,
      int astationDecimalDigits,
      Unit aelevationUnit,
      int aelevationDecimalDigits,
      Unit adischargeUnit,
      int adischargeDecimalDigits,
      Unit aslopeUnit,
      int aslopeDecimalDigits,
      Unit ariseUnit,
      int ariseDecimalDigits)
      : base(aprofileSettingsElement,
      elementId,
      domainProject,
      resultProfileAdapter,
      aleftStation,
      apreviousElementId,
      anextElementId,
      elementIdToStationDataMap,
      astationUnit,
      astationDecimalDigits,
      aelevationUnit,
      aelevationDecimalDigits,
      adischargeUnit,
      adischargeDecimalDigits,
      aslopeUnit,
      aslopeDecimalDigits,
      ariseUnit,
      ariseDecimalDigits)
    {
    }

    /// <summary>
    /// Passes a null settings element and fixed units: feet for station, elevation and rise, CFS
    /// for discharge, foot per foot for slope, and zero decimal digits for each.
    /// </summary>
    public ManholeProfileComponentAdapter(int elementId,
      IDomainProject domainProject,
      INodeResultProfileAdapter resultProfileAdapter,
      double aleftStation,
      int apreviousElementId,
      int anextElementId,
      Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
      : base(null,
      elementId,
      domainProject,
      resultProfileAdapter,
      aleftStation,
      apreviousElementId,
      anextElementId,
      elementIdToStationDataMap,
      //Unit values and index adhered to from 8.5 original code.
      Unit.Feet,
      0,
      Unit.Feet,
      0,
      Unit.CFS,
      0,
      Unit.FootPerFoot,
      0,
      Unit.Feet,
      0)
    {
    }

    #endregion Constructors 
  }
}
