/*
 * Extends the pump-to-standard-pump update so that pressure pipe links are handled by
 * pressure-pipe-specific code. Cloning a link, making it virtual and creating a surrogate node
 * each check the link's element type. Any other link type goes to the base class. The pressure
 * pipe cloner is created in InitializeLinkCloners, so that method must run before a pressure pipe
 * is cloned.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters {
  /// <summary>
  /// Inserts standard pumps in the place of specially defined pump stations
  /// </summary>
  public class IxsalioPumpToStandardPumpUpdate : PumpToStandardPumpUpdate {
    public IxsalioPumpToStandardPumpUpdate(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
      : base(dataSetType, progressIndicator) { }

    /// <summary>
    /// The link type comes from the data set's element type ID for linkID. Only pressure pipes go
    /// to _PressurePipeCloner.
    /// </summary>
    protected override int CloneLink(int linkID, string extender, int startID, int stopID, GeometryPoint[] points) {
      DomainElementType linkType = (DomainElementType)DataSet.DomainElementTypeID(linkID);

      if(linkType == DomainElementType.PressurePipeElementManager) {
        return _PressurePipeCloner.CloneLink(linkID, extender, startID, stopID, points);
      }

      return base.CloneLink(linkID, extender, startID, stopID, points);
    }

    protected override void MakeVirtual(int linkID) {
      DomainElementType linkType = (DomainElementType)DataSet.DomainElementTypeID(linkID);

      if(linkType == DomainElementType.PressurePipeElementManager) {
        PressurePipeVirtualEnforcer virtualEnforcer = new PressurePipeVirtualEnforcer(DataSet);
        virtualEnforcer.EnforceVirtuality(linkID);
        return;
      }

      base.MakeVirtual(linkID);
    }

    protected override SurrogateNode GetNewSurrogateNode(int linkID, PumpStationData data, bool isIncoming) {
      // A link ID of -1 skips the type lookup, and the base class then creates the surrogate node.
      if(linkID != -1) {
        DomainElementType linkType = (DomainElementType)DataSet.DomainElementTypeID(linkID);

        if(linkType == DomainElementType.PressurePipeElementManager) {
          // A pressure junction surrogate is created and populated before it is returned. The
          // isIncoming flag is not used on this path.
          SurrogateNode surrogateNode = new SurrogateNodePressureJunction(data, DataSet);
          surrogateNode.CreateNodeAndPopulate();
          return surrogateNode;
        }
      }

      return base.GetNewSurrogateNode(linkID, data, isIncoming);
    }

    /// <summary>
    /// The base cloners are set up first, then the pressure pipe cloner for the same DataSet.
    /// </summary>
    protected override void InitializeLinkCloners() {
      base.InitializeLinkCloners();

      _PressurePipeCloner = new PressurePipeCloner(DataSet);
    }

    private PressurePipeCloner _PressurePipeCloner;
  }
}
