/*
 * Backs the wizard page that sets up a nearest-pipe load assignment, holding one NearestPipeModel
 * whose last item is selected when the page opens. Validate checks the billing meter proxy, then
 * layers, fields and the two integer choices in a fixed order. It stops at the first failure and
 * leaves the reason in ValidationMessage. Commit copies the model onto the NearestPipe at the list
 * view editor's current position and casts the two integer choices to their enums. With a customer
 * type in the context, the usage field is optional and Run returns true without the base run.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Application
{
  public class NearestPipeWizardPageControlModel:LoadBuilderPageControlModelBase
  {
    /// <summary>
    /// Created in each constructor after the base constructor has run; Dispose disposes it and sets
    /// it to null.
    /// </summary>
    private NearestPipeModel m_modelNearestPipe;  
    
    public NearestPipeWizardPageControlModel(IMessageHandler ahandler,
                                      IListViewEditorModel alistviewmodel,
                                      InputDataContext acontext,
                                      IDisconnectedElementManager amanager,
                                      NumericPresentationManager anpm)
                                      :base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      m_modelNearestPipe = new NearestPipeModel(LoadBuilderManager, NumericPresentationManager, Context);
      // Selects the model's last item: with a Count of 3 the Position becomes 2, and with a Count
      // of 0 it becomes -1.
      m_modelNearestPipe.Position = m_modelNearestPipe.Count - 1;
    }

    public NearestPipeWizardPageControlModel(IMessageHandler ahandler,
                                      NearestPipe adata,
                                      IListViewEditorModel alistviewmodel,
                                      InputDataContext acontext,
                                      IDisconnectedElementManager amanager,
                                      NumericPresentationManager anpm)
                                      :base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      m_modelNearestPipe = new NearestPipeModel(adata, LoadBuilderManager, NumericPresentationManager, Context);
      m_modelNearestPipe.Position = m_modelNearestPipe.Count - 1;
    }

    /// <summary>
    /// Nulling the field after disposing means a repeated Dispose skips the model; base.Dispose
    /// runs last.
    /// </summary>
    public override void Dispose()
    {
      if (m_modelNearestPipe != null)
      {
        m_modelNearestPipe.Dispose();
      }
      m_modelNearestPipe = null;
      base.Dispose();
    }

    public override bool Validate()
    {
      // Cleared first, so a failed proxy freshness check returns false with no message.
      ValidationMessage = string.Empty;
      if(NearestPipeModel.BillingMeterLayerProxy != null)
      {
        if (NearestPipeModel.BillingMeterLayerProxy.EnsureFileIsUpToDate()==false)
        {
          return false;
        }
      }
      // A layer fails when its name is empty or LoadBuilderLibrary.LayerExists does not find it;
      // the nodes and billing meter layers below are checked the same way.
      if (NearestPipeModel.PipesLayer == string.Empty
          || !LoadBuilderLibrary.LayerExists(NearestPipeModel.PipesLayer))
      {
        ValidationMessage = TextManager.Current["PipesLayer_NotProvided"];
        return false;
      }
      // The value -1 stands for no strategy chosen; Commit casts this integer straight to
      // DemandAssignmentStrategy.
      if (NearestPipeModel.DemandAssignmentStrategy == -1)
      {
        ValidationMessage = TextManager.Current["DemandAssignmentStrategy_NotProvided"];
        return false;
      }
      if (NearestPipeModel.NodesLayer == string.Empty
          || !LoadBuilderLibrary.LayerExists(NearestPipeModel.NodesLayer))
      {
        ValidationMessage = TextManager.Current["ManholeLayer_NotProvided", TextManager.Current["ManholeLayer"]];
        return false;
      }
      if (NearestPipeModel.NodeIDField == null || (NearestPipeModel.NodeIDField != null && NearestPipeModel.NodeIDField == string.Empty || NearestPipeModel.NodeIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant()))
      {
        ValidationMessage = TextManager.Current["ManholeField_NotProvided", TextManager.Current["ManholeField"]];
        return false;
      }
      if (NearestPipeModel.BillingMeterLayer == string.Empty
          || !LoadBuilderLibrary.LayerExists(NearestPipeModel.BillingMeterLayer))
      {
        ValidationMessage = TextManager.Current["BillingMeter_NotProvided"];
        return false;
      }
      // Like the node ID field above, the pipe ID field fails when null, empty, or equal to the
      // localized "None" in any letter case.
      if (NearestPipeModel.PipeIDField == null || (NearestPipeModel.PipeIDField != null && NearestPipeModel.PipeIDField == string.Empty || NearestPipeModel.PipeIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant()))
      {
        ValidationMessage = TextManager.Current["PipeIDField_NotPRovided"];
        return false;
      }
      // Checked only without a customer type, the same case in which Run performs the base run.
      // Unlike the usage check on the nearest-node page, this one also rejects "None" in any
      // letter case.
      if (Context.CustomerType == null)
      {
        if (NearestPipeModel.UsageField == null || (NearestPipeModel != null && NearestPipeModel.UsageField == string.Empty || NearestPipeModel.UsageField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant()))
        {
          ValidationMessage = TextManager.Current["UsageField_NotProvided"];
          return false;
        }
      }
      // The value -1 again means no method chosen; Commit casts the value to
      // PolylineDistributionMethod.
      if (NearestPipeModel.PolylineDistributionMethod == -1)
      {
        ValidationMessage = TextManager.Current["PolylineDistributionMethod_NotProvided"];
        return false;
      }
      return true;
    }

    public override void Commit()
    {
      // The element at the current list position must be a NearestPipe, or the cast throws
      // InvalidCastException.
      NearestPipe np = (NearestPipe)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);
      np.Label = NearestPipeModel.Label;
      np.PipesLayer = NearestPipeModel.PipesLayer;
      np.PipeIDField = NearestPipeModel.PipeIDField;
      np.DemandAssignmentStrategy = (DemandAssignmentStrategy)NearestPipeModel.DemandAssignmentStrategy;
      np.NodeIDField = NearestPipeModel.NodeIDField;
      np.NodesLayer = NearestPipeModel.NodesLayer;
      np.BillingMeterLayer = NearestPipeModel.BillingMeterLayer;
      // A null proxy, which Validate lets through, leaves the string null.
      np.BillingMeterLayerPWPersistenceString = NearestPipeModel.BillingMeterLayerProxy == null ? null : NearestPipeModel.BillingMeterLayerProxy.Serialize();
      np.BillingMeterIDField = NearestPipeModel.BillingMeterIDField;
      // The live proxy is set after its serialized form has been taken.
      np.BillingMeterLayerProxy = NearestPipeModel.BillingMeterLayerProxy;
      np.PolylineDistributionMethod = (PolylineDistributionMethod)NearestPipeModel.PolylineDistributionMethod;
      // An exact match with the localized "None" stores an empty string, and any other value is
      // copied; the load type field below follows the same rule.
      if (NearestPipeModel.UsageField != TextManager.Current["None"])
      {
        np.UsageField = NearestPipeModel.UsageField;
      }
      else
      {
        np.UsageField = string.Empty;
      }
      // The page's flow unit is stored as its UnitConversionManager index.
      np.UsageFieldFlowUnit = UnitConversionManager.Current.UnitIndexFor(NearestPipeModel.UsageFieldFlowUnit);
      if (NearestPipeModel.LoadTypeField != TextManager.Current["None"])
      {
        np.LoadTypeField = NearestPipeModel.LoadTypeField;
      }
      else
      {
        np.LoadTypeField = string.Empty;
      }
      np.UsePreviousRun = NearestPipeModel.UsePreviousRun;
    }

    public override bool Run(IProgressIndicator aindicator)
    {
      // With a customer type, no base run is needed and the page reports success.
      if (Context.CustomerType != null)
      {
        return true;
      }

      return base.Run(aindicator);
    }

    #region IWizardPageControlModel Members

    public override string Title
    {
      get
      {
        return TextManager.Current[LoadBuilderFieldNames.NearestPipeTitle];
      }
    }

    public override string Description
    {
      get
      {
        return TextManager.Current["GenericFormInstructions"];
      }
    }

    #endregion

    #region Properties

    public NearestPipeModel NearestPipeModel
    {
      get
      {
        return m_modelNearestPipe;
      }
    }

    /// <summary>
    /// Casts the base list view editor model; the cast throws if it is of another type.
    /// </summary>
    LoadBuilderManagerListViewModel LoadBuilderManagerListViewModel
    {
      get
      {
        return (LoadBuilderManagerListViewModel)LoadBuilderListViewEditorModel;
      }
    }
    #endregion
  }
}
