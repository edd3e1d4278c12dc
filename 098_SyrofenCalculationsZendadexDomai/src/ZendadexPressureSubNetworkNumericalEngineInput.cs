/*
 * Gives a numerical engine the element sets of one pressure subnetwork instead of the whole model.
 * SetPressureSubNetworkElements must run first: it rebuilds ten id lists by sorting the
 * subnetwork's connected gravity nodes, pressure nodes and edges by domain element type. The
 * count, id and validity overrides then answer from those lists and pass other element types and
 * non-domain requests to the base class. Cross-element field queries are limited to these ids and
 * to elements whose active topology flag is true, and calculation option lookups are redirected to
 * the engine type named by IxsalioProductEngine.
 */
using System.Collections;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Zendadex.Domain
{
  internal class ZendadexPressureSubNetworkNumericalEngineInput : NumericalEngineInputBase
  {
    #region Private Fields

    /// <summary>
    /// Source of ConnectedGravityNodes, SubNetworkNodes and SubNetworkEdges, which are read only
    /// while the lists are built.
    /// </summary>
    private HmiZendadexPressureSubNetwork m_pressureSubNetwork;

    /// <summary>
    /// Per-type id lists that stay null until SetPressureSubNetworkElements runs, so every query
    /// override needs that call first; property connections are stored in the manhole list.
    /// </summary>
    private HmIDCollection m_manholeList;
    private HmIDCollection m_catchbasinList;
    private HmIDCollection m_transitionList;
    private HmIDCollection m_outfallList;
    private HmIDCollection m_wetwellList;
    private HmIDCollection m_pumpList;
    private HmIDCollection m_pressureJunctionList;
    private HmIDCollection m_pressurePipeList;
    private HmIDCollection m_pumpBatteryList;
    private HmIDCollection m_airValveList;
    private IDictionary m_domainElementDataReaderMap;

    private bool m_isRunningSewerGEMS = true;

    /// <summary>
    /// Both are 3 and are used together in GetDomainCrossElementFieldListManager to find the active
    /// topology flag field and the active scenario's alternative for it.
    /// </summary>
    private const int ActiveTopologyRelationshipId = 3;
    private const int ActiveTopologyAlternativeTypeId = 3;

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public ZendadexPressureSubNetworkNumericalEngineInput(IDomainDataSet dataSet)
      : base(dataSet)
    {
    }

    /// <summary>
    /// Calling this again discards the previous lists, because InitializeElementLists replaces them
    /// with new empty collections before they are refilled.
    /// </summary>
    public void SetPressureSubNetworkElements(HmiZendadexPressureSubNetwork pressureSubNetwork)
    {
      m_pressureSubNetwork = pressureSubNetwork;
      CreatePressureSubNetworkElementLists();
    }

    #region INumericalEngineInput

    /// <summary>
    /// Maps engine type names to list sizes; GravityJunction and Manhole both report the manhole
    /// list, which also counts property connections, and any unknown name gives 0.
    /// </summary>
    public override int GetDomainElementCount(string domainElementTypeName)
    {
      switch (domainElementTypeName)
      { 
        case "PressurePipe":
          return m_pressurePipeList.Count;

        case "PressureJunction":
          return m_pressureJunctionList.Count;

        case "WetWell":
          return m_wetwellList.Count;

        case "StandardPump":
          return m_pumpList.Count;

        case "GravityJunction":
        case "Manhole":
          return m_manholeList.Count;

        case "CatchBasin":
          return m_catchbasinList.Count;

        case "JunctionChamber":
          return m_transitionList.Count;

        case "Outfall":
          return m_outfallList.Count;

        case "VariableSpeedPumpBattery":
          return m_pumpBatteryList.Count;

        case "AirValve":
          return m_airValveList.Count;

        default:
          return 0;
      }
    }

    /// <summary>
    /// Each domain case returns the stored list itself and passes it to UpdateModelingElementCache;
    /// unlisted types and non-domain requests go to the base class, with no cache update here.
    /// </summary>
    public override HmIDCollection GetElementIDs(ModelingElementType type, int elementType)
    {
      if (type == ModelingElementType.DomainElement)
      {
        HmIDCollection idList = null;
        switch ((DomainElementType)elementType)
        { 
          case DomainElementType.PressurePipeElementManager:
            idList = m_pressurePipeList;
            break;

          case DomainElementType.PressureJunctionElementManager:
            idList = m_pressureJunctionList;
            break;

          case DomainElementType.WetWellElementManager:
            idList = m_wetwellList;
            break;

          case DomainElementType.PumpElementManager:
            idList = m_pumpList;
            break;

          case DomainElementType.VariableSpeedPumpBatteryElementManager:
            idList = m_pumpBatteryList;
            break;

          case DomainElementType.AirValveElementManager:
            idList = m_airValveList;
            break;

          case DomainElementType.ManholeElementManager:
            idList = m_manholeList;
            break;

          case DomainElementType.CatchBasinElementManager:
            idList = m_catchbasinList;
            break;

          case DomainElementType.Transition:
            idList = m_transitionList;
            break;

          case DomainElementType.OutfallElementManager:
            idList = m_outfallList;
            break;

          // Built fresh on each call in the order pressure junctions, wet wells, air valves.
          // Example: 3 junctions, 1 wet well and 2 air valves give 6 ids, with the wet well at
          // index 3.
          case DomainElementType.InternalUpstreamNodeDirectionElement:
            idList = new HmIDCollection(m_pressureJunctionList.Count + m_wetwellList.Count + m_airValveList.Count);
            idList.AddRange(m_pressureJunctionList);
            idList.AddRange(m_wetwellList);
            idList.AddRange(m_airValveList);
            break;

          default:
            return base.GetElementIDs(type, elementType);
        }
        UpdateModelingElementCache(idList, elementType);
        return idList;
      }
      else
      {
        return base.GetElementIDs(type, elementType);
      }
    }

    public override ICrossElementFieldListManager GetDomainCrossElementFieldListManager(string alternativeTypeName, int alternativeID,
                                                                                       string domainElementTypeName, string fieldName)
    {
      // The type name is turned into an id once, because both the filter field and the id list are
      // keyed by that id.
      int domainElementTypeId = m_dataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id;
      FilterContextCollection filterContext = new FilterContextCollection();
      // Keeps only elements whose active topology flag is true in the active scenario's
      // alternative of the active topology type.
      filterContext.Add(m_dataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive",
                                                                ActiveTopologyRelationshipId,
                                                                domainElementTypeId, m_activeScenario.AlternativeID(ActiveTopologyAlternativeTypeId)),
                        ComparisonOperator.EqualTo, true);

      // Restricts the filter to this subnetwork's ids; going through GetElementIDs also refreshes
      // the modeling element cache for the type.
      filterContext.IdsToFilter = GetElementIDs(ModelingElementType.DomainElement, domainElementTypeId);

      return m_dataSet.DomainElementManager(domainElementTypeName).CrossElementFieldListManager(fieldName, alternativeTypeName,
                                                                                                alternativeID, null, filterContext);
    }

    public override bool IsValidElementID(ModelingElementType type, int elementID)
    {
      if (type == ModelingElementType.DomainElement)
      {
        // The switch uses the element's own stored type, so an id is only ever checked against the
        // list for that type.
        int domainElementTypeId = m_dataSet.DomainElementTypeID(elementID);
        switch ((DomainElementType)domainElementTypeId)
        { 
          case DomainElementType.PressurePipeElementManager:
            return m_pressurePipeList.Contains(elementID);

          case DomainElementType.PressureJunctionElementManager:
            return m_pressureJunctionList.Contains(elementID);

          case DomainElementType.WetWellElementManager:
            return m_wetwellList.Contains(elementID);

          case DomainElementType.PumpElementManager:
            return m_pumpList.Contains(elementID);

          case DomainElementType.VariableSpeedPumpBatteryElementManager:
            return m_pumpBatteryList.Contains(elementID);

          case DomainElementType.AirValveElementManager:
            return m_airValveList.Contains(elementID);

          // Property connections are looked up in the manhole list because CreateGravityNodesLists
          // adds them there.
          case DomainElementType.ManholeElementManager:
          case DomainElementType.PropertyConnectionElementManager:
            return m_manholeList.Contains(elementID);

          case DomainElementType.CatchBasinElementManager:
            return m_catchbasinList.Contains(elementID);

          case DomainElementType.Transition:
            return m_transitionList.Contains(elementID);

          case DomainElementType.OutfallElementManager:
            return m_outfallList.Contains(elementID);

          // Valid when the id is in any of the three lists that GetElementIDs combines for this
          // type.
          case DomainElementType.InternalUpstreamNodeDirectionElement:
            return (m_pressureJunctionList.Contains(elementID) || m_wetwellList.Contains(elementID) || m_airValveList.Contains(elementID));

          default:
            return base.IsValidElementID(type, elementID);
        }
      }
      else
      {
        return base.IsValidElementID(type, elementID);
      }
    }

    #region Calculation Options

    public override object GetCalculationOptionsValue(string numericalEngineType, string fieldName)
    {
      // By forcing the numerical engine type to be the pressure, we flip back to the prerpessure
      // calculation and field processor.
      numericalEngineType = IxsalioProductEngine;
      return base.GetCalculationOptionsValue(numericalEngineType, fieldName);
    }

    public override object GetCalculationOptionsValue(string numericalEngineType, string fieldName, UnitConversionManager.UnitIndex unitIndex)
    {
      // By forcing the numerical engine type to be the pressure, we flip back to the prerpessure
      // calculation and field processor.
      numericalEngineType = IxsalioProductEngine;
      return base.GetCalculationOptionsValue(numericalEngineType, fieldName, unitIndex);
    }

    /// <summary>
    /// The active options id is redirected the same way, so the id and the option values both come
    /// from one engine type.
    /// </summary>
    public override int GetActiveCalculationOptionsID(string numericalEngineTypeName)
    {
      // By forcing the numerical engine type to be the pressure, we flip back to the prerpessure
      // calculation and field processor.
      numericalEngineTypeName = IxsalioProductEngine;
      return base.GetActiveCalculationOptionsID(numericalEngineTypeName);
    }

    #endregion

    #endregion

    #region Private Methods

    /// <summary>
    /// Both fill steps add to lists that must already exist, and they write to separate lists:
    /// gravity node types in one pass, pressure nodes and pipes in the other.
    /// </summary>
    private void CreatePressureSubNetworkElementLists()
    {
      InitializeElementLists();
      CreateGravityNodesLists();
      CreatePressureElementLists();
    }

    private void InitializeElementLists()
    {
      m_manholeList = new HmIDCollection();
      m_catchbasinList = new HmIDCollection();
      m_transitionList = new HmIDCollection();
      m_outfallList = new HmIDCollection();
      m_wetwellList = new HmIDCollection();
      m_pumpList = new HmIDCollection();
      m_pressureJunctionList = new HmIDCollection();
      m_pressurePipeList = new HmIDCollection();
      m_pumpBatteryList = new HmIDCollection();
      m_airValveList = new HmIDCollection();
    }

    /// <summary>
    /// Every connected gravity node must be a manhole, catch basin, transition, outfall or property
    /// connection; any other type throws and leaves the lists partly filled.
    /// </summary>
    private void CreateGravityNodesLists()
    {
      HmIDCollection connectedGravityNodesList = m_pressureSubNetwork.ConnectedGravityNodes;
      foreach (int elementId in connectedGravityNodesList)
      {
        int domainElementType = DomainDataSet.DomainElementTypeID(elementId);
        switch ((DomainElementType)domainElementType)
        {
          case DomainElementType.ManholeElementManager:
            m_manholeList.Add(elementId);
            break;

          case DomainElementType.CatchBasinElementManager:
            m_catchbasinList.Add(elementId);
            break;

          case DomainElementType.Transition:
            m_transitionList.Add(elementId);
            break;

          case DomainElementType.OutfallElementManager:
            m_outfallList.Add(elementId);
            break;

          case DomainElementType.PropertyConnectionElementManager:
            m_manholeList.Add(elementId);
            break;

          default:
            throw new System.Exception("Unexpected element type");
        }
      }
    }

    /// <summary>
    /// Unlike the gravity pass, pressure nodes of any other type are skipped without error, so they
    /// reach no list.
    /// </summary>
    private void CreatePressureElementLists()
    {
      HmIDCollection pressureNodesList = m_pressureSubNetwork.SubNetworkNodes;
      foreach (int elementId in pressureNodesList)
      {
        int domainElementType = DomainDataSet.DomainElementTypeID(elementId);
        switch ((DomainElementType)domainElementType)
        { 
          case DomainElementType.PressureJunctionElementManager:
            m_pressureJunctionList.Add(elementId);
            break;

          case DomainElementType.WetWellElementManager:
            m_wetwellList.Add(elementId);
            break;

          case DomainElementType.PumpElementManager:
            m_pumpList.Add(elementId);
            break;

          case DomainElementType.VariableSpeedPumpBatteryElementManager:
            m_pumpBatteryList.Add(elementId);
            break;

          case DomainElementType.AirValveElementManager:
            m_airValveList.Add(elementId);
            break;

          default:
            break;
        }
      }

      // Every edge goes into the pressure pipe list without a type check.
      HmIDCollection pressureEdgesList = m_pressureSubNetwork.SubNetworkEdges;
      foreach (int elementId in pressureEdgesList)
      {
        m_pressurePipeList.Add(elementId);
      }
    }

    /// <summary>
    /// Concatenates with no separators: alternative type "A", element type "B" and fields {"c","d"}
    /// give "ABcd"; an empty field array gives just the two names joined.
    /// </summary>
    private string GetCombinedString(string alternativeTypeName, string domainElementTypeName, string[] fieldNames)
    {
      string combinedStringName = alternativeTypeName + domainElementTypeName;
      for (int i = 0; i < fieldNames.Length; i++)
      {
        combinedStringName += fieldNames[i];
      }
      return combinedStringName;
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Created as an empty Hashtable on first access and kept for the object's lifetime.
    /// </summary>
    private IDictionary DomainElementDataReaderMap
    {
      get
      {
        if (m_domainElementDataReaderMap == null)
        {
          m_domainElementDataReaderMap = new System.Collections.Hashtable();
        }
        return m_domainElementDataReaderMap;
      }
    }

    /// <summary>
    /// A constant name that the calculation option overrides put in place of whatever engine type
    /// the caller passes.
    /// </summary>
    private string IxsalioProductEngine
    {
      get
      {
        return "IxsalioProductEngine";
      }
    }

    #endregion

    #region Public NumericalEngineInput Properties

    /// <summary>
    /// Defaults to true; within this class the flag is only stored and returned by this property.
    /// </summary>
    public bool IsRunningSewerGEMS
    {
      get
      {
        return m_isRunningSewerGEMS;
      }
      set
      {
        m_isRunningSewerGEMS = value;
      }
    }

    #endregion
  }
}
