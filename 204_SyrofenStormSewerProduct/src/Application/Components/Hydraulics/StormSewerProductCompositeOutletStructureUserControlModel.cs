/*
 * Links a composite outlet structure user control to the PondPack engine's results and to a tree
 * control model that gets the outlet topology. ResetResults closes a result connection if it is
 * active and then deactivates it. The topology given at construction is handed to each tree
 * control model this class creates.
 */
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components.Hydraulics
{
  public class StormSewerProductCompositeOutletStructureUserControlModel : CompositeOutletStructureUserControlModelBase
  {
    private IOutletStructureTopologyData m_topology;

    /// <summary>
    /// Same as the full constructor with no pond maker handler.
    /// </summary>
    public StormSewerProductCompositeOutletStructureUserControlModel(Framework.Application.IApplicationModel aapplicationModel, bool isPondMaker, object ownerWindow, object cosWindow, IOutletStructureTopologyData topology)
      : this(aapplicationModel, isPondMaker, ownerWindow, cosWindow, null, topology)
    {
    }

    public StormSewerProductCompositeOutletStructureUserControlModel(Framework.Application.IApplicationModel aapplicationModel, bool isPondMaker, object ownerWindow, object cosWindow, IPondMakerHandler pondMakerHandler, IOutletStructureTopologyData topology)
      : base(aapplicationModel, isPondMaker, ownerWindow, cosWindow, pondMakerHandler)
    {
      m_topology = topology;
    }

    /// <summary>
    /// Works on the current project's PondPack engine; the id is used as a result connection id.
    /// </summary>
    public override void ResetResults(int id)
    {
      Syrofen.Domain.IDomainDataSet dataSet = ((Framework.Application.IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
      Syrofen.Domain.INumericalEngine calculator = dataSet.NumericalEngine("PondPackNumericalEngine");
      // Close is called only on an active connection, but Deactivate below runs in either case.
      if (calculator.ResultDataConnection.IsActive(id))
      {
        calculator.ResultDataConnection.Close(id);
      }
      calculator.ResultDataConnection.Deactivate(id);
    }

    protected override CompositeOutletStructureTreeControlModelBase NewCompositeOutletStructureTreeControlModel()
    {
      // Gives the tree control model this class's topology and composite structure window, which
      // it passes on to its tree editor model.
      return new StormSewerProductCompositeOutletStructureTreeControlModel(ApplicationModel, IsPondMaker, OwnerWindow, PondMakerHandler, Topology, CompositeStructureWindow);
    }

    private IOutletStructureTopologyData Topology
    {
      get { return m_topology; }
    }
  }
}
