/*
 * Collects the diversion settings of every active conduit flagged as a diverted link and indexes
 * them by the conduit's start node ID. BuildDiversionPropertiesForAllConduitsWithDiversions drives
 * the work in order: it stores the data set, selects the flagged conduit IDs into _DivLinks, turns
 * each active one into a DiversionLinkProperties, then disposes the ID collection. Field values
 * are read per conduit ID from a data chunk that is built the first time it is needed. Only the
 * first diversion found at a start node is kept, and callers read the result through
 * StartIDToDiversionLinkProperties.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using System.Globalization;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
  public class DiversionLinkPropertiesBuilder
  {
    /// <summary>
    /// Holds one entry per start node, and the first conduit processed for a node wins. The
    /// dictionary is never cleared, so entries from an earlier build stay, and a second build on
    /// the same instance treats those start nodes as duplicates.
    /// </summary>
    Dictionary<int, DiversionLinkProperties> _StartIDToDiversionLinkProperties = new Dictionary<int, DiversionLinkProperties>();
    /// <summary>
    /// IDs of conduits whose Physical_IsDivertedLink field equals true; the collection is usable
    /// only between InitializeConduitWithDiversionIDs and CleanUpDivLinks.
    /// </summary>
    HmIDCollection _DivLinks;
    /// <summary>
    /// Filled on first read of DiversionDataChunk. The Set*Properties methods read this field
    /// directly, so they work only after the property has been read; CreatePropertiesFromDivLinkID
    /// does that before it calls them.
    /// </summary>
    SwmmDataHelper.DataChunk _DiversionDataChunk;
    IDomainDataSet _DataSet;

    /// <summary>
    /// Registers each conduit field the builder reads, with its alternative. The five cutoff and
    /// weir entries carry a message key, and exactly those five are later read with
    /// GetValueAndValidate; every other entry is read with plain GetValue.
    /// </summary>
    private void InitializeDiversionDatachunks()
    {
      SwmmDataHelper.DataManager _dataManager = new SwmmDataHelper.DataManager();
      _dataManager.AddEntry("ConduitShape", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
      _dataManager.AddEntry("HMIActiveTopologyIsActive", DomainElementType.ConduitElementManager, AlternativeType.HMIActiveTopologyAlternative, false, DataChunkletType.Individual);
      _dataManager.AddEntry("HMITopologyStartNodeID", DomainElementType.ConduitElementManager, AlternativeType.HMIDataSetTopologyAlternative, false, DataChunkletType.Individual);
      _dataManager.AddEntry("Physical_HasStartControlStructure", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
      _dataManager.AddEntry("Physical_StartControlStructureID", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
      _dataManager.AddEntry("DiversionType", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
      _dataManager.AddEntry("CutoffType_CutoffFlow", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.DiversionLink_Cutoff_InvalidProperty_Invalid);
      _dataManager.AddEntry("PseudoWeirType_MinimumFlow", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.DiversionLink_Weir_InvalidProperty_Invalid);
      _dataManager.AddEntry("PseudoWeirType_MaximumDepth", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.DiversionLink_Weir_InvalidProperty_Invalid);
      _dataManager.AddEntry("PseudoWeirType_WeirCoefficient", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.DiversionLink_Weir_InvalidProperty_Invalid); 
      _dataManager.AddEntry("PseudoWeirType_WeirLength", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.DiversionLink_Weir_InvalidProperty_Invalid); 
      _DiversionDataChunk = SwmmDataHelper.Instance.GetDataChunk(_dataManager);
    }

    /// <summary>
    /// Builds the chunk once, on first read, and returns the cached chunk on every read after that.
    /// </summary>
    SwmmDataHelper.DataChunk DiversionDataChunk
    {
      get 
      {
        if (_DiversionDataChunk == null)
        {
          InitializeDiversionDatachunks();
        }
        return _DiversionDataChunk; 
      }
    }

    /// <summary>
    /// The order matters: _DataSet must be set before the selection uses its field manager, and the
    /// ID collection is disposed only after every property object has been created.
    /// </summary>
    public void BuildDiversionPropertiesForAllConduitsWithDiversions(IDomainDataSet dataSet)
    {
      _DataSet = dataSet;
      InitializeConduitWithDiversionIDs();
      CreatePropertiesFromDivLinkIDs();
      CleanUpDivLinks();
    }

    private void InitializeConduitWithDiversionIDs()
    {
      IField boolField = _DataSet.FieldManager.DomainElementField("Physical_IsDivertedLink", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
      FilterContext isDivertedLinkFilterContext = new FilterContext(boolField, ComparisonOperator.EqualTo, true);
      FilterContextCollection filterChildNc = new FilterContextCollection(1);
      filterChildNc.Add(isDivertedLinkFilterContext);
      // An empty sort context is passed, so the IDs come back in whatever order the manager
      // returns them.
      _DivLinks = (HmIDCollection)_DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).SelectElementIDs(new SortContextCollection(), filterChildNc);
    }

    void CleanUpDivLinks()
    {
      DisposeLibrary.SafeDispose(ref _DivLinks);
    }

    void CreatePropertiesFromDivLinkIDs()
    {
      int count = _DivLinks.Count;
      CivilStormDynamicEngine_SwmmRoutingMethodEnum swmmRoutingMethod = (CivilStormDynamicEngine_SwmmRoutingMethodEnum)SwmmDataHelper.Instance.GetCalcOptionsValue("SwmmRoutingMethod");
      // When any diverted link exists under UniformFlowType routing, one notification is raised
      // that names no element (ID and type both -1). The links are still processed afterwards.
      if (count > 0 && swmmRoutingMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType)
      {
        SwmmValidatorLibrary.Instance[Syrofen.Support.User.MessageKeys.DiversionLinkProperties_CantUseDiversionsWithSteady].ApplyUserNotificationWithoutValidating(new ValidatorArgs("", -1, -1));
      }
      for (int index = 0; index < count; index++)
      {
        int id = _DivLinks[index];
        // Conduits that are inactive in the active topology get no entry at all.
        if ((bool)DiversionDataChunk.GetValue("HMIActiveTopologyIsActive", id))
        {
          CreatePropertiesFromDivLinkID(id);
        }
      }
    }

    private void CreatePropertiesFromDivLinkID(int id)
    {
      DiversionLinkProperties dlp = new DiversionLinkProperties();
      dlp.LinkId = id;
      dlp.LinkLabel = GetLinkLabel(id);
      // DiversionType chooses which values are filled: 1 fills the cutoff flow, 3 fills the four
      // weir values and 0 fills the curve name. Any other value leaves only the ID, label and type
      // set.
      dlp.DiversionType = (int)DiversionDataChunk.GetValue("DiversionType", id);
      switch (dlp.DiversionType)
      {
        case 1:
          SetCutOffProperties(id, dlp);
          break;
        case 3:
          SetWeirProperties(id, dlp);
          break;
        case 0:
          SetRatingTableProperties(id, dlp);
          break;
      }

      int startId = (int)DiversionDataChunk.GetValue("HMITopologyStartNodeID", id);
      CivilStormDynamicEngine_SwmmRoutingMethodEnum swmmRoutingMethod = (CivilStormDynamicEngine_SwmmRoutingMethodEnum)SwmmDataHelper.Instance.GetCalcOptionsValue("SwmmRoutingMethod");
      // A later diversion from a start node that already has an entry is dropped. Outside
      // UniformFlowType routing, a notification names that start node and its element type. Under
      // UniformFlowType no per-node notice is raised, because the notice raised up front already
      // covers it.
      if (_StartIDToDiversionLinkProperties.ContainsKey(startId))
      {
        if (swmmRoutingMethod != CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType)
        {
          SwmmValidatorLibrary.Instance[Syrofen.Support.User.MessageKeys.DiversionLinkProperties_TooManyDiversionsForNode].ApplyUserNotificationWithoutValidating(new ValidatorArgs("", startId, _DataSet.DomainElementTypeID(startId)));
        }
      }
      else
      {
        _StartIDToDiversionLinkProperties.Add(startId, dlp);
      }
    }

    private string GetLinkLabel(int id)
    {
      // A conduit with a control structure at its start takes the structure's name as its label;
      // otherwise it takes its own name.
      if ((bool)DiversionDataChunk.GetValue("Physical_HasStartControlStructure", id))
      {
        return GetControlStructureLabel(id);
      }
      else
      {
        return SwmmDataHelper.Instance.NameManager[id];
      }
    }

    private string GetControlStructureLabel(int conduitId)
    {
      int? value = (int?)DiversionDataChunk.GetValue("Physical_StartControlStructureID", conduitId);
      if (value.HasValue)
      {
        return SwmmDataHelper.Instance.NameManager[value.Value];
      }
      else
      {
        // A conduit flagged with a start structure but holding no structure ID gets the label "*".
        return "*";
      }
    }

    public IDictionary<int, DiversionLinkProperties> StartIDToDiversionLinkProperties
    {
      get { return _StartIDToDiversionLinkProperties; }
    }

    void SetCutOffProperties(int id, DiversionLinkProperties linkProperties)
    {
      // The value is cast to double, so the validated value has to come back as a double.
      linkProperties.CutOffFlow = (double)_DiversionDataChunk.GetValueAndValidate("CutoffType_CutoffFlow", id, (int)DomainElementType.ConduitElementManager);
    }

    void SetWeirProperties(int id, DiversionLinkProperties linkProperties)
    {
      linkProperties.MinimumFlow = (double)_DiversionDataChunk.GetValueAndValidate("PseudoWeirType_MinimumFlow", id, (int)DomainElementType.ConduitElementManager);
      linkProperties.MaximumDepth = (double)_DiversionDataChunk.GetValueAndValidate("PseudoWeirType_MaximumDepth", id, (int)DomainElementType.ConduitElementManager);
      linkProperties.WeirLength = (double)_DiversionDataChunk.GetValueAndValidate("PseudoWeirType_WeirLength", id, (int)DomainElementType.ConduitElementManager);
      linkProperties.WeirCoefficient = (double)_DiversionDataChunk.GetValueAndValidate("PseudoWeirType_WeirCoefficient", id, (int)DomainElementType.ConduitElementManager);
    }

    void SetRatingTableProperties(int id, DiversionLinkProperties linkProperties)
    {
      // The curve name is the conduit ID written in invariant digits; for example, ID 1042 gives
      // "1042".
      linkProperties.CurveName = id.ToString(CultureInfo.InvariantCulture);
    }
  }
}
