/*
 * Checks the end inverts of each active pressure pipe against the node at that end and adds
 * warnings to a caller-supplied notification list. ValidatePressurePipeInverts does the work: for
 * every pipe id it gets the start and stop node ids, switches on the node's domain element type,
 * and compares the pipe invert with either a gravity node invert or a wet well base elevation,
 * allowing a tolerance of SmallValue. The lazy properties read whole field columns into
 * dictionaries on first use, set unitized fields to feet so both sides of each comparison share a
 * unit, and keep those dictionaries for the object's lifetime. A pipe whose start or stop node is
 * inactive yields an error notification and, outside validation mode, an exception.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Zendadex.Domain
{
  internal class ZendadexPressurePipeInvertValidator
  {
    #region Private Fields

    /// <summary>
    /// Supplies the pipe manager, element type lookups, the field manager and the active scenario
    /// id that every notification carries.
    /// </summary>
    private IDomainDataSet m_domainDataSet;

    private IDomainElementManager m_pressurePipeManager;

    /// <summary>
    /// Pressure-pipe column caches keyed by pipe id; each is filled from one field the first time
    /// its property is read and is never refreshed after that.
    /// </summary>
    private IDictionary m_idIsActiveMap;
    private IDictionary m_idStartInvertMap;
    private IDictionary m_idStopInvertMap;
    private IDictionary m_idStartNodeIdMap;
    private IDictionary m_idStopNodeIdMap;

    /// <summary>
    /// Read one node at a time through GetValue rather than cached as a dictionary; the three
    /// members below are whole-column caches keyed by node id.
    /// </summary>
    private IField m_gravityNodeInvertField;
    private IDictionary m_wetWellBaseElevationMap;
    private IDictionary m_nodeIdIsActiveMap;
    private IDictionary m_directedNodeIdIsActiveMap;

    /// <summary>
    /// Tolerance in feet for invert comparisons: with a node invert of 100.0, a pipe invert of
    /// 99.9999995 passes because it is not below 99.999999, while 99.99 is flagged.
    /// </summary>
    private const double SmallValue = 0.000001;

    private const int PhysicalRelationshipId = 4;
    private const int ActiveTopologyRelationshipId = 3;
    private const int GravityNodeElementTypeId = 204;
    private const int NodeElementTypeId = 20;
    private const int DirectedNodeElementTypeId = 57;

    #endregion

    /// <summary>
    /// Only stores the data set; no field is read until ValidatePressurePipeInverts first touches a
    /// lazy property.
    /// </summary>
    public ZendadexPressurePipeInvertValidator(IDomainDataSet domainDataSet)
    {
      m_domainDataSet = domainDataSet;
    }

    /// <summary>
    /// Appends warnings and errors to userNotificationList; when isValidating is false, the first
    /// pipe with an inactive end node stops the loop with an exception that carries every
    /// notification in the list, including any added before this call.
    /// </summary>
    public void ValidatePressurePipeInverts(IList userNotificationList, bool isValidating)
    {
      HmIDCollection idList = PressurePipeManager.ElementIDs();
      foreach (int pipeId in idList)
      {
        // A pipe is checked only when it is active and has a non-null start node id; the bool cast
        // assumes every pipe id has an active flag entry.
        if ((bool)IdIsActiveMap[pipeId] && IdStartNodeIdMap.Contains(pipeId) && IdStartNodeIdMap[pipeId] != null)
        {
          int startNodeId = (int)IdStartNodeIdMap[pipeId];
          int startNodeTypeId = m_domainDataSet.DomainElementTypeID(startNodeId);
          // Manholes, transitions and outfalls are compared against the gravity node invert and
          // wet wells against their base elevation; any other start node type, such as a pressure
          // junction, is not checked.
          switch (startNodeTypeId)
          {
            case (int)DomainElementType.ManholeElementManager:
            case (int)DomainElementType.Transition:
            case (int)DomainElementType.OutfallElementManager:
              double startNodeInvert = (double)GravityNodeInvertField.GetValue(startNodeId);
              // Example: a start invert of 98.5 ft at a manhole with an invert of 99.0 ft gives
              // 98.5 < 98.999999, so a lower-than-node warning is added.
              if ((double)IdStartInvertMap[pipeId] < (startNodeInvert - SmallValue))
              {
                CreatePipeInvertLowerThanNodeMessageForOnePipe(pipeId, userNotificationList, StartOrStopEnum.Start, false);
              }
              break;
            // At the start end a wet well only triggers the below-base warning; a pipe that leaves
            // above the base is accepted.
            case (int)DomainElementType.WetWellElementManager:
              double wetWellStartInvert = (double)IdStartInvertMap[pipeId];
              double wetWellBaseElevation = (double)WetWellBaseElevationMap[startNodeId];
              if (wetWellStartInvert < (wetWellBaseElevation - SmallValue))
              {
                CreatePipeInvertLowerThanNodeMessageForOnePipe(pipeId, userNotificationList, StartOrStopEnum.Start, true);
              }
              break;
            default:
              // Do nothing
              break;
          }

          // The stop-node checks and the active-node check run only when a stop node id exists, so
          // a pipe with no stop node gets neither.
          if (IdStopNodeIdMap.Contains(pipeId) && IdStopNodeIdMap[pipeId] != null)
          {
            int stopNodeId = (int)IdStopNodeIdMap[pipeId];
            int stopNodeTypeId = m_domainDataSet.DomainElementTypeID(stopNodeId);
            switch (stopNodeTypeId)
            {
              case (int)DomainElementType.ManholeElementManager:
              case (int)DomainElementType.Transition:
              case (int)DomainElementType.OutfallElementManager:
                double startNodeInvert = (double)GravityNodeInvertField.GetValue(stopNodeId);
                if ((double)IdStopInvertMap[pipeId] < (startNodeInvert - SmallValue))
                {
                  CreatePipeInvertLowerThanNodeMessageForOnePipe(pipeId, userNotificationList, StartOrStopEnum.Stop, false);
                }
                break;
              // At the stop end the invert must match the wet well base within SmallValue on both
              // sides: below it gives the lower warning, above it gives the higher warning.
              case (int)DomainElementType.WetWellElementManager:
                double wetWellStopInvert = (double)IdStopInvertMap[pipeId];
                double wetWellBaseElevation = (double)WetWellBaseElevationMap[stopNodeId];
                if (wetWellStopInvert < (wetWellBaseElevation - SmallValue))
                {
                  CreatePipeInvertLowerThanNodeMessageForOnePipe(pipeId, userNotificationList, StartOrStopEnum.Stop, true);
                }
                else if (wetWellStopInvert > (wetWellBaseElevation + SmallValue))
                {
                  CreatePipeInvertHigherThanWetWellBaseForOnePipe(pipeId, userNotificationList, StartOrStopEnum.Stop);
                }
                break;
              default:
                // Do nothing
                break;
            }

            // Check to see if the start or stop nodes are removed (IsActive == false).
            // If so throw a Fatal Error notification because part of pipe will not be calculated.
            if (!(NodeIsActive(startNodeId) && NodeIsActive(stopNodeId)))
            {
              // The error is attached to the pipe id, not to the inactive node, and it is added
              // before any throw so that the exception includes it.
              MessageKeys messageKey = MessageKeys.CSDLinkStartStopNodeShouldBeActive;
              IUserNotification pipeStartStopInfoNotification = new CalculationUserNotification((int)SubNetworkTaskType.Hydraulic, NotificationLevel.Error, messageKey.ToString(),
                                                                                                KeyStrings.HydraulicResults, pipeId, String.Empty, m_domainDataSet.ScenarioManager.ActiveScenarioID);
              userNotificationList.Add(pipeStartStopInfoNotification);
              if (!isValidating)
              {
                // The cast requires the caller to pass an ArrayList; the array holds every
                // notification in the list, not only this error.
                throw new EngineFatalErrorException((IUserNotification[])((ArrayList)userNotificationList).ToArray(typeof(IUserNotification)));
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns true when the node is active in either the plain node map or the directed node map,
    /// or when it is absent from both. It returns false only when it appears in at least one map
    /// and no map that holds it marks it true. Example: false in the node map and absent from the
    /// directed map gives false.
    /// </summary>
    private bool NodeIsActive(int nodeId)
    {
      if (NodeIdIsActiveMap.Contains(nodeId) && (bool)NodeIdIsActiveMap[nodeId])
      {
        return true;
      }

      if (DirectedNodeIdIsActiveMap.Contains(nodeId) && (bool)DirectedNodeIdIsActiveMap[nodeId])
      {
        return true;
      }

      if (!NodeIdIsActiveMap.Contains(nodeId) && !DirectedNodeIdIsActiveMap.Contains(nodeId))
      {
        return true;
      }
      
      return false;
    }

    /// <summary>
    /// Builds one warning whose four format arguments repeat the end label (start or stop) and the
    /// compared quantity label, so the message text can cite each of them twice.
    /// </summary>
    private void CreatePipeInvertLowerThanNodeMessageForOnePipe(int pipeId, IList userNotificationList, StartOrStopEnum startOrStop, bool isWetWell)
    {
      string endNodeOrWetWell;
      if (startOrStop == StartOrStopEnum.Start)
      {
        endNodeOrWetWell = TextManager.Current[TextIDs.Start];
      }
      else
      {
        endNodeOrWetWell = TextManager.Current[TextIDs.Stop];
      }

      string gravOrPressSt;
      // Pressure is invert and wetwell is base.
      if (isWetWell)
      {
        // Wet wells are compared by base elevation, so the message names that quantity instead of
        // the gravity node invert.
        gravOrPressSt = TextManager.Current[TextIDs.WetWellBaseElevation];
      }
      else
      {
        gravOrPressSt = TextManager.Current[TextIDs.GravityNodeInvertElevation];
      }

      MessageKeys messageKey = MessageKeys.StandAlonePipeInvertIsBelowNodeInvert;
      IUserNotification invertNotification = new CalculationUserNotification((int)SubNetworkTaskType.Hydraulic, NotificationLevel.Warning, messageKey.ToString(),
                                                                             KeyStrings.HydraulicResults, pipeId, String.Empty, m_domainDataSet.ScenarioManager.ActiveScenarioID,
                                                                             new object[]{endNodeOrWetWell, gravOrPressSt, endNodeOrWetWell, gravOrPressSt});
      userNotificationList.Add(invertNotification);
    }

    /// <summary>
    /// Same warning shape with only the end label, raised here only for a stop-end wet well whose
    /// pipe invert lies above its base.
    /// </summary>
    private void CreatePipeInvertHigherThanWetWellBaseForOnePipe(int pipeId, IList userNotificationList, StartOrStopEnum startOrStop)
    {
      string endNodeOrWetWell;
      if (startOrStop == StartOrStopEnum.Start)
      {
        endNodeOrWetWell = TextManager.Current[TextIDs.Start];
      }
      else
      {
        endNodeOrWetWell = TextManager.Current[TextIDs.Stop];
      }

      MessageKeys messageKey = MessageKeys.StandAlonePipeInvertIsAboveWetWellBase;
      IUserNotification invertNotification = new CalculationUserNotification((int)SubNetworkTaskType.Hydraulic, NotificationLevel.Warning, messageKey.ToString(), 
                                                                             KeyStrings.HydraulicResults, pipeId, String.Empty, m_domainDataSet.ScenarioManager.ActiveScenarioID,
                                                                             new object[]{endNodeOrWetWell, endNodeOrWetWell});
      userNotificationList.Add(invertNotification);
    }

    /// <summary>
    /// Resolved once from the data set and reused by every pressure-pipe column property below.
    /// </summary>
    private IDomainElementManager PressurePipeManager
    {
      get
      {
        if (m_pressurePipeManager == null)
        {
          m_pressurePipeManager = m_domainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager);
        }
        return m_pressurePipeManager;
      }
    }

    private IDictionary IdIsActiveMap
    {
      get
      {
        if (m_idIsActiveMap == null)
        {
          // No unit is set because the values are boolean flags keyed by pipe id.
          IField isActiveField = PressurePipeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
          m_idIsActiveMap = isActiveField.GetValues();
        }
        return m_idIsActiveMap;
      }
    }

    private IDictionary IdStartInvertMap
    {
      get
      {
        if (m_idStartInvertMap == null)
        {
          // The working unit is set to feet before GetValues so that the cached inverts share
          // units with the node inverts and wet well bases read below.
          IField startInvertField = PressurePipeManager.DomainElementField("Physical_UpstreamInvert", "Physical");
          ((IUnitizedField)startInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
          m_idStartInvertMap = startInvertField.GetValues();
        }
        return m_idStartInvertMap;
      }
    }

    private IDictionary IdStopInvertMap
    {
      get
      {
        if (m_idStopInvertMap == null)
        {
          IField stopInvertField = PressurePipeManager.DomainElementField("Physical_DownstreamInvert", "Physical");
          ((IUnitizedField)stopInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
          m_idStopInvertMap = stopInvertField.GetValues();
        }
        return m_idStopInvertMap;
      }
    }

    private IDictionary IdStartNodeIdMap
    {
      get
      {
        if (m_idStartNodeIdMap == null)
        {
          // Values are boxed node ids and may be null for a pipe with no start node, which is why
          // the loop checks for null before casting.
          IField startNodeIdField = PressurePipeManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
          m_idStartNodeIdMap = startNodeIdField.GetValues();
        }
        return m_idStartNodeIdMap;
      }
    }

    private IDictionary IdStopNodeIdMap
    {
      get
      {
        if (m_idStopNodeIdMap == null)
        {
          IField stopNodeIdField = PressurePipeManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
          m_idStopNodeIdMap = stopNodeIdField.GetValues();
        }
        return m_idStopNodeIdMap;
      }
    }

    private IField GravityNodeInvertField
    {
      get
      {
        if (m_gravityNodeInvertField == null)
        {
          // Looked up through the field manager by relationship id and element type id; the loop
          // reads this one field for manhole, transition and outfall nodes alike.
          m_gravityNodeInvertField = m_domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation",
                                                                                       PhysicalRelationshipId, GravityNodeElementTypeId);
          ((IUnitizedField)m_gravityNodeInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
        }
        return m_gravityNodeInvertField;
      }
    }


    private IDictionary WetWellBaseElevationMap
    {
      get
      {
        if (m_wetWellBaseElevationMap == null)
        {
            // Keyed by wet well id; the loop casts each entry it reads, so every wet well that a
            // pipe references needs a value.
            IField wetWellBaseElField = m_domainDataSet.FieldManager.DomainElementField("Physical_TankBaseElevation",
                                                                                          PhysicalRelationshipId, (int)DomainElementType.WetWellElementManager);
            ((IUnitizedField)wetWellBaseElField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            m_wetWellBaseElevationMap = wetWellBaseElField.GetValues();
        }
        return m_wetWellBaseElevationMap;
      }
    }

    private IDictionary NodeIdIsActiveMap
    {
      get
      {
        if (m_nodeIdIsActiveMap == null)
        {
          // Active flags for plain nodes; NodeIsActive combines this map with the directed-node
          // map below.
          IField isActiveField = m_domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
                                                                                 ActiveTopologyRelationshipId,
                                                                                 NodeElementTypeId);
          m_nodeIdIsActiveMap = isActiveField.GetValues();
        }
        return m_nodeIdIsActiveMap;
      }
    }

    private IDictionary DirectedNodeIdIsActiveMap
    {
      get
      {
        if (m_directedNodeIdIsActiveMap == null)
        {
          IField isActiveField = m_domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
                                                                                 ActiveTopologyRelationshipId,
                                                                                DirectedNodeElementTypeId);
          m_directedNodeIdIsActiveMap = isActiveField.GetValues();
        }
        return m_directedNodeIdIsActiveMap;
      }
    }
  }
}
