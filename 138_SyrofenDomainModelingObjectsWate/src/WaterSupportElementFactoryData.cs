/*
 * Declares four support element types. Each only passes its ID, manager and data broker to
 * SupportElementBase, and all of its behaviour comes from that base class. The separate types let
 * elements of each kind be created as distinct classes.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
  /// <summary>
  /// Like the three classes below, it adds no members of its own.
  /// </summary>
  public class AirFlowCurveElement : SupportElementBase
  {
    public AirFlowCurveElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
      : base(id, manager, supportElementDataBroker)
    { }
  }

  public class GpvHeadlossCurveElement : SupportElementBase
  {
    public GpvHeadlossCurveElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
      : base(id, manager, supportElementDataBroker)
    { }
  }

  public class IdahoConstituentElement : SupportElementBase
  {
    public IdahoConstituentElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
      : base(id, manager, supportElementDataBroker)
    { }
  }

  public class IdahoControlActionElement : SupportElementBase
  {
    public IdahoControlActionElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
      : base(id, manager, supportElementDataBroker)
    { }
  }
}
