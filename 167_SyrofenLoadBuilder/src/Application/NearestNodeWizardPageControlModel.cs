/*
 * Backs the wizard page that sets up a nearest-node load assignment by holding one
 * NearestNodeModel for the page's edits. Validate checks those edits, stops at the first failure
 * and leaves the reason in ValidationMessage. It should run before Commit, which copies the model
 * onto the NearestNode at the list view editor's current position. When the context has a customer
 * type, the usage field becomes optional and Run returns true without calling the base run.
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
using Syrofen.LoadBuilder.Adapting;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Application
{
  public class NearestNodeWizardPageControlModel:LoadBuilderPageControlModelBase
  {
    /// <summary>
    /// Built in the constructor body, which runs after the base constructor, so it can use the
    /// LoadBuilderManager, NumericPresentationManager and Context properties; Dispose disposes it
    /// and clears it.
    /// </summary>
    private NearestNodeModel m_modelNearestNode;  
					
    public NearestNodeWizardPageControlModel(IMessageHandler ahandler,
                                      IListViewEditorModel alistviewmodel,
                                      InputDataContext acontext,
                                      IDisconnectedElementManager amanager,
                                      NumericPresentationManager anpm)
                                      :base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      m_modelNearestNode = new NearestNodeModel(LoadBuilderManager, NumericPresentationManager, Context);
    }

    /// <summary>
    /// Same as the first constructor but seeds the page model from an existing NearestNode.
    /// </summary>
    public NearestNodeWizardPageControlModel(IMessageHandler ahandler, 
                                      NearestNode adata, 
                                      IListViewEditorModel alistviewmodel,
                                      InputDataContext acontext,
                                      IDisconnectedElementManager amanager,
                                      NumericPresentationManager anpm)
                                      :base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      m_modelNearestNode = new NearestNodeModel(adata, LoadBuilderManager, NumericPresentationManager, Context);
    }

    /// <summary>
    /// Setting the field to null after disposing means a second Dispose skips the model; the base
    /// class is disposed last.
    /// </summary>
    public override void Dispose()
    {
      if (m_modelNearestNode != null)
      {
        m_modelNearestNode.Dispose();
      }
      m_modelNearestNode = null;
      base.Dispose();
    }

    public override bool Validate()
    {
      // Cleared first, so a false result from the proxy check below comes back with an empty
      // message.
      ValidationMessage = string.Empty;
      // The billing meter proxy, when present, must report its file up to date before any layer or
      // field is checked.
      if(NearestNodeModel.BillingMeterLayerProxy != null)
      {
        if (NearestNodeModel.BillingMeterLayerProxy.EnsureFileIsUpToDate()==false)
        {
          return false;
        }
      }
      // A layer fails when its name is empty or when LoadBuilderLibrary.LayerExists does not find
      // it; the billing meter layer below follows the same rule.
      if (NearestNodeModel.NodesLayer == string.Empty
          || !LoadBuilderLibrary.LayerExists(NearestNodeModel.NodesLayer))
      {
        ValidationMessage = TextManager.Current["ManholeLayer_NotProvided", TextManager.Current["ManholeLayer"]];
        return false;
      }
      // The field is rejected when null, empty, or equal to the localized "None" entry, in any
      // case.
      if (NearestNodeModel.NodeIDField == null || (NearestNodeModel.NodeIDField != null && NearestNodeModel.NodeIDField == string.Empty || NearestNodeModel.NodeIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant()))
      {
        ValidationMessage = TextManager.Current["ManholeField_NotProvided", TextManager.Current["ManholeField"]];
        return false;
      }
      if (NearestNodeModel.BillingMeterLayer == string.Empty
          || !LoadBuilderLibrary.LayerExists(NearestNodeModel.BillingMeterLayer))
      {
        ValidationMessage = TextManager.Current["BillingMeter_NotProvided"];
        return false;
      }
      // A usage field is required only without a customer type, the same case in which Run
      // performs the base run. A value of spaces such as "  " trims to length 0 and fails.
      if (Context.CustomerType == null)
      {
        if (NearestNodeModel.UsageField.Trim().Length == 0)
        {
          ValidationMessage = TextManager.Current["UsageField_NotProvided"];
          return false;
        }
      }
      return true;
    }

    public override void Commit()
    {
      // The cast assumes the element at the current list position is a NearestNode; any other type
      // throws InvalidCastException.
      NearestNode nn = (NearestNode)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);
      nn.NodeIDField = NearestNodeModel.NodeIDField;
      nn.Label = NearestNodeModel.Label;
      nn.NodesLayer = NearestNodeModel.NodesLayer;
      nn.BillingMeterLayer = NearestNodeModel.BillingMeterLayer;
      // A null proxy, which Validate allows, leaves the string null.
      nn.BillingMeterLayerPWPersistenceString = NearestNodeModel.BillingMeterLayerProxy == null ? null : NearestNodeModel.BillingMeterLayerProxy.Serialize();
      nn.BillingMeterLayerProxy = NearestNodeModel.BillingMeterLayerProxy;
      // A value equal to the localized "None" entry, compared exactly, is stored as an empty
      // string; any other value is copied, and the load type field below follows the same rule.
      if (NearestNodeModel.UsageField != TextManager.Current["None"])
      {
        nn.UsageField = NearestNodeModel.UsageField;
      }
      else
      {
        nn.UsageField = string.Empty;
      }
      // The unit chosen on the page is stored as the index UnitConversionManager gives for it.
      nn.UsageFieldFlowUnit = UnitConversionManager.Current.UnitIndexFor(NearestNodeModel.UsageFieldFlowUnit);
      if (NearestNodeModel.LoadTypeField != TextManager.Current["None"])
      {
        nn.LoadTypeField = NearestNodeModel.LoadTypeField;
      }
      else
      {
        nn.LoadTypeField = string.Empty;
      }
      nn.UsePreviousRun = NearestNodeModel.UsePreviousRun;
    }

    public override bool Run(IProgressIndicator aindicator)
    {
      // With a customer type set, the page skips the base run and reports success.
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
        return TextManager.Current[LoadBuilderFieldNames.NearestNodeTitle];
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

    public NearestNodeModel NearestNodeModel
    {
      get
      {
        return m_modelNearestNode;
      }
    }

    /// <summary>
    /// Casts the base class's list view editor model; the cast throws if that model is of another
    /// type.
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
