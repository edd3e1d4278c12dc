/*
 * Backs the wizard page that edits a flow-monitoring distribution load build. It wraps a
 * FlowMonitoringDistributionModel, built empty or from an existing FlowMonitoringDistributionBase,
 * and exposes it through FlowMonitoringModel for the page to edit. Validate checks that the layer
 * proxy's file is current and that both layer names are filled in. Commit copies the edited values
 * into the manager element at the list view's current position. Dispose releases the wrapped model
 * and clears the field, so FlowMonitoringModel returns null afterwards.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.StormSewer.Domain;
using Syrofen.LoadBuilder.StormSewer.EditorModel;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.StormSewer.Application
{
  /// <summary>
  /// Summary description for FlowMonitoringDistributionPageControlModel.
  /// </summary>
  public class FlowMonitoringDistributionPageControlModel : LoadBuilderPageControlModelBase
  {
    //--------------------------------------------------------------------------
    //  Fields
    //--------------------------------------------------------------------------

    private FlowMonitoringDistributionModel m_modelFlowMonitoring;


    //--------------------------------------------------------------------------
    //  Constructors
    //--------------------------------------------------------------------------

    public FlowMonitoringDistributionPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm) :
      base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      // This constructor is for a new distribution; the editing model takes the manager, number
      // presentation manager and context that the base constructor has just stored.
      m_modelFlowMonitoring = new FlowMonitoringDistributionModel(LoadBuilderManager, NumericPresentationManager, Context);
    }

    public FlowMonitoringDistributionPageControlModel(IMessageHandler ahandler, FlowMonitoringDistributionBase adata, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm) :
      base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      // This constructor seeds the editing model from an existing distribution; Commit still
      // writes to the element at the list view's position, not to adata by reference.
      m_modelFlowMonitoring = new FlowMonitoringDistributionModel(adata, LoadBuilderManager, NumericPresentationManager, Context);
    }


    //--------------------------------------------------------------------------
    //  Public methods
    //--------------------------------------------------------------------------

    public override bool Validate()
    {
      // The proxy check runs first, and when EnsureFileIsUpToDate returns false, Validate fails
      // without setting ValidationMessage in this method.
      if (FlowMonitoringModel.FlowMonitoringLayerProxy != null)
      {
        if (FlowMonitoringModel.FlowMonitoringLayerProxy.EnsureFileIsUpToDate() == false)
        {
          return false;
        }
      }

      // Only an exact empty string fails here; a null name is not equal to string.Empty and
      // passes.
      if (FlowMonitoringModel.FlowMonitoringLayer == string.Empty)
      {
        ValidationMessage = Syrofen.Support.Support.TextManager.Current["FlowMonitoringLayerNotSpecified"];
        return false;
      }

      // The checks stop at the first failure, so a missing flow monitoring layer is reported even
      // when the nodes layer is also empty.
      if (FlowMonitoringModel.NodesLayer == string.Empty)
      {
        ValidationMessage = Syrofen.Support.Support.TextManager.Current["NodesLayerNotSpecified"];
        return false;
      }

      return true;
    }

    public override void Commit()
    {
      // The manager is cast to the concrete LoadBuilderManager to index by position, and the cast
      // to FlowMonitoringDistributionBase throws InvalidCastException if that element is another
      // type.
      FlowMonitoringDistributionBase aflowdist = (FlowMonitoringDistributionBase)((Syrofen.LoadBuilder.Domain.LoadBuilderManager)LoadBuilderManager).ElementAt(LoadBuilderListViewEditorModel.Position);
      aflowdist.FlowMeterLayer = FlowMonitoringModel.FlowMonitoringLayer;
      aflowdist.Label = FlowMonitoringModel.Label;
      aflowdist.NodeIDField = FlowMonitoringModel.NodeIDField;
      aflowdist.NodesLayer = FlowMonitoringModel.NodesLayer;
      aflowdist.UsageField = FlowMonitoringModel.UsageField;
      // The unit is stored as the index that UnitConversionManager gives for the model's unit, not
      // as the unit itself.
      aflowdist.UsageFieldFlowUnit = UnitConversionManager.Current.UnitIndexFor(FlowMonitoringModel.UsageFieldFlowUnit);
      // The proxy is stored both serialized and as the live object; a null proxy, which Validate
      // allows, leaves the string null.
      aflowdist.FlowMonitoringLayerPWPersistenceString = FlowMonitoringModel.FlowMonitoringLayerProxy == null ? null : FlowMonitoringModel.FlowMonitoringLayerProxy.Serialize();
      aflowdist.FlowMonitoringLayerProxy = FlowMonitoringModel.FlowMonitoringLayerProxy;
    }

    public override void Dispose()
    {
      // The null check lets Dispose run more than once without error.
      if (m_modelFlowMonitoring != null)
      {
        m_modelFlowMonitoring.Dispose();
      }
      m_modelFlowMonitoring = null;
    }

    public override string Description
    {
      // Description and Title look up the same text resource, so the page shows one string for
      // both.
      get { return Syrofen.Support.Support.TextManager.Current[LoadBuilderFieldNames.FlowMonitoringDistribution]; }
    }

    public override string Title
    {
      get { return Syrofen.Support.Support.TextManager.Current[LoadBuilderFieldNames.FlowMonitoringDistribution]; }
    }



    //--------------------------------------------------------------------------
    //  Public properties
    //--------------------------------------------------------------------------

    public FlowMonitoringDistributionModel FlowMonitoringModel
    {
      get { return m_modelFlowMonitoring; }
    }

    private Syrofen.LoadBuilder.Adapting.LoadBuilderManagerListViewModel LoadBuilderManagerListViewModel
    {
      get
      {
        return (Syrofen.LoadBuilder.Adapting.LoadBuilderManagerListViewModel)LoadBuilderListViewEditorModel;
      }
    }
  }
}
