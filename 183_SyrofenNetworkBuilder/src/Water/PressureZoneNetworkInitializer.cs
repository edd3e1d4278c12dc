using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Network;

namespace Syrofen.NetworkBuilder.Water
{
  /// <summary>
  /// PressureZoneNetworkInitializerBase is a base class for any pressure zone network initializer for water networks.
  /// This handles all initializations when a pressure zone study is run.
  /// </summary>
  public abstract class PressureZoneNetworkInitializerBase : NetworkInitializerBase
  {
    #region Fields
    /// <summary>
    /// Taken from the first element of the study group manager in the constructor, so a pressure
    /// zone study group must already exist before this initializer is built.
    /// </summary>
    private int m_pressureZoneStudyGroupId;
    private int m_pressureZoneStudyId;
    private ISupportElementManager m_pressureZoneStudyGroupMan;
    #endregion

    /// <summary>
    /// Settings for the use of an overridden element in the pressure zone trace.
    /// </summary>
    private enum PressureZoneOverrideSetting
    {
      AlwaysUse = 0,
      UseWhenClosed = 1,
      Closable = 2,
      DoNotUse = 3,
      UseWhenActive = 4,
      UseWhenClosedOrActive = 5
    }
    
    #region Constructor
    /// <summary>
    /// Constructor for PressureZoneNetworkInitializerBase.
    /// </summary>
    /// <param name="pressureZoneStudyId">Pressure zone study ID.</param>
    /// <param name="dataSet">Domain dataset object.</param>
    /// <param name="network">Pressure zone network (subnetwork) that is built.</param>
    /// <param name="appContext">Application context.</param>
    public PressureZoneNetworkInitializerBase(int pressureZoneStudyId, IDomainDataSet dataSet, HmiIdahoNetwork network, NetworkBuilderAppContextBase appContext)
      : base(dataSet, network, appContext, null)
    {
      m_pressureZoneStudyId = pressureZoneStudyId;

      // Only the first group is used. An empty collection throws here, so construction fails when
      // no study group exists.
      HmIDCollection ids = PressureZoneStudyGroupManager.ElementIDs();
      m_pressureZoneStudyGroupId = ids[0];
    }
    #endregion

    #region NetworkInitializerBase members
    /// <summary>
    /// Common initializations are made for pressure zone network in here.
    /// Any pressure zone study type derived from this class can call this method without overriding this method.
    /// </summary>
    public override void InitializeNetwork()
    {
      // Initializes status of closable valves and pumps
      InitializeClosableDirectedNodesStatusForPressureZoneStudy();

      // Initialize override data
      InitializeElementOverridesForPressureZoneStudy();

      // Check to see n each pipe should be included in a trace if the pipe is connected to either start or end isolation valve.
      InitializePipeStatusForIsolationValves();

      // Initializes pipe status for check valves with wye direction.
      InitializePipeStatusForCheckValvesWithWyeDirection();
    }

    /// <summary>
    /// Initial Condition for IsClosable for each pipe is determined by Pipe Open/Close setting.
    /// </summary>
    public override DefaultIsClosable GetDefaultEdgeIsClosable()
    {
      // The stored setting decides how a pipe with no override starts out. Closed makes only
      // closed pipes closable, Open also makes pipes with a check valve closable, and any other
      // value makes no pipe closable.
      IField pipeStatusField = PressureZoneStudyGroupManager.SupportElementField("PipePzStatus");
      int pipeStatusSetting = (int)pipeStatusField.GetValue(PressureZoneStudyGroupID);

      DefaultIsClosable defaultIsClosable;
      if (pipeStatusSetting == (int)IdahoPipeStatus.Closed)
        defaultIsClosable = DefaultIsClosable.TrueIfClosed;
      else if (pipeStatusSetting == (int)IdahoPipeStatus.Open)
        defaultIsClosable = DefaultIsClosable.TrueIfClosedOrHasCheckValve;
      else
        defaultIsClosable = DefaultIsClosable.False;
      
      return defaultIsClosable;
    }

    /// <summary>
    /// Determines which isolation valve should not be included in the isolation trace.
    /// </summary>
    /// <param name="isoStatus">Valve status which has default use of IsolationValveDefaultUse.</param>
    /// <param name="valveId">Valve's element id</param>
    /// <param name="isoValveSettingDic">valve id, initial setting dictionary.</param>
    /// <param name="overrideUseInTraceIsoValveList">List of valves to be used in pressure zone trace</param>
    /// <returns>true if the isolation valve should be excluded</returns>
    protected override bool ShouldExcludeIsolationValve(int isoStatus, int valveId, IDictionary isoValveSettingDic, Syrofen.Support.Support.HmIDCollection overrideUseInTraceIsoValveList)
    {
      // A valve is excluded when its status is DoNOtUse, or when it is UseWhenClosed and initially
      // open, but never when an AlwaysUse or closed UseWhenClosed override put it in the use list.
      // The dictionary lookup assumes every checked valve has an initial setting entry.
      return (isoStatus == (int)ValveStatus.UseWhenClosed && (int)isoValveSettingDic[valveId] == (int)IsolationValveSetting.IsolationValveOpen && overrideUseInTraceIsoValveList.Contains(valveId) == false) ||
        isoStatus == (int)ValveStatus.DoNOtUse && overrideUseInTraceIsoValveList.Contains(valveId) == false;
    }

    /// <summary>
    /// Returns a default status for all isolation valves which will be used to calculate IsClosable value for pipe.
    /// </summary>
    /// <returns></returns>
    protected override int GetDefaultIsolationValveStatus()
    {
      IField isobleValveStatusField = PressureZoneStudyGroupManager.SupportElementField("IsoPzStatus");
      return (int)isobleValveStatusField.GetValue(PressureZoneStudyGroupID);
    }
    #endregion

    /// <summary>
    /// Initializes closable valves status
    /// </summary>
    /// <param name="valveManager">Valve's domain element manager</param>
    /// <param name="valveStatus">Valve status</param>
    protected void InitializeClosableValveStatusForPressureZoneStudy(IDomainElementManager valveManager, int valveStatus)
    {
      // Each case passes its own value through unchanged. Values outside ValveStatus fall through
      // silently and leave the valves with their earlier state.
      switch (valveStatus)
      {
        case (int)ValveStatus.AlwaysUse:
          InitializeClosableValveStatus(valveManager, (int)ValveStatus.AlwaysUse);
          break;
        case (int)ValveStatus.DoNOtUse:
          InitializeClosableValveStatus(valveManager, (int)ValveStatus.DoNOtUse);
          break;
        case (int)ValveStatus.UseWhenClosed:
          InitializeClosableValveStatus(valveManager, (int)ValveStatus.UseWhenClosed);
          break;
        case (int)ValveStatus.UseWhenActive:
          InitializeClosableValveStatus(valveManager, (int)ValveStatus.UseWhenActive);
          break;
        case (int)ValveStatus.UseWhenClosedOrActive:
          InitializeClosableValveStatus(valveManager, (int)ValveStatus.UseWhenClosedOrActive);
          break;
      }
    }

    /// <summary>
    /// Initializes check valve's status IsClosable value to true
    /// </summary>
    /// <param name="checkValveManager">Check valve's domain element manager</param>
    /// <param name="checkValveStatus">Pressure zone study setting for check valve status</param>
    protected void InitializeClosableCheckValveStatusForPressureZoneStudy(IDomainElementManager checkValveManager, int checkValveStatus)
    {
      // Only AlwaysUse marks check valves and check-valve pipes as closable. Any other setting
      // leaves them untouched, and nothing here sets them back to false.
      if (checkValveStatus != (int)ValveStatus.AlwaysUse)
        return;

      HmIDCollection vertexIDCol = checkValveManager.ElementIDs();
      for(int i = 0; i < vertexIDCol.Count; i++)
      {
        HmiIdahoVertexData vertexData = (HmiIdahoVertexData)m_network.GetVertexData(vertexIDCol[i]);
        vertexData.IsClosable = true;
      }

      HmIDCollection pipeIDCol = ApplicationContext.PipeManager.ElementIDs();
      IDictionary pipeIsActiveDic = ApplicationContext.PipeIsActiveDictionary;
      IDictionary pipeHasCheckValveDic = ApplicationContext.GetPipeHasCheckValveValues();
      IDictionaryEnumerator enumerator = pipeIsActiveDic.GetEnumerator();
      // Only active pipes are looked at. Every active pipe id is expected to have an entry in the
      // check-valve dictionary, otherwise the cast fails on null.
      while (enumerator.MoveNext()) // Can't use foreach for dictionary because it throws an exception when IsClosable flag is set
      {
        if ((bool)enumerator.Value)
        {
          int pipeId = (int)enumerator.Key;
          if ((bool)pipeHasCheckValveDic[pipeId])
          {
            IPressureEdgeData edgeData = m_network.GetEdgeData(pipeId);
            edgeData.IsClosable = true;
          }
        }
      }
    }

    /// <summary>
    /// Initializes pump status IsClosable value to true
    /// </summary>
    /// <param name="pumpManager">Domain Element Manager for pump, pump battery or turbine</param>
    /// <param name="pumpStatus">Pressure Zone study setting for the pump</param>
    protected void InitializeClosablePumpStatusForPressureZoneStudy(IDomainElementManager pumpManager, int pumpStatus)
    {
      // Like check valves, pumps only ever become closable under AlwaysUse. Any other setting
      // keeps the existing flag.
      if (pumpStatus != (int)ValveStatus.AlwaysUse)
        return;

      HmIDCollection vertexIDCol = pumpManager.ElementIDs();
      for (int i = 0; i < vertexIDCol.Count; i++)
      {
        HmiIdahoVertexData vertexData = (HmiIdahoVertexData)m_network.GetVertexData(vertexIDCol[i]);
        vertexData.IsClosable = true;
      }
    }

    /// <summary>
    /// Initializes orifice between pipes status IsClosable value to true
    /// </summary>
    /// <param name="orificeManager">Domain Element Manager for orifice between pipes</param>
    /// <param name="orificeStatus">Pressure Zone study setting for the orifice</param>
    protected void InitializeClosableOrificeStatusForPressureZoneStudy(IDomainElementManager orificeManager, int orificeStatus)
    {
      if (orificeStatus != (int)ValveStatus.AlwaysUse)
        return;

      HmIDCollection vertexIDCol = orificeManager.ElementIDs();
      for (int i = 0; i < vertexIDCol.Count; i++)
      {
        HmiIdahoVertexData vertexData = (HmiIdahoVertexData)m_network.GetVertexData(vertexIDCol[i]);
        vertexData.IsClosable = true;
      }
    }

    /// <summary>
    /// Initializes data for element override
    /// </summary>
    protected void InitializeElementOverridesForPressureZoneStudy()
    {
      // Overrides run after the study-wide statuses, so a row here wins over the per-type setting.
      // When the same element appears twice, the later row wins.
      IDomainElementManager isoValveManager = ApplicationContext.IsolationValveManager;

      IField isoValveSettingField = isoValveManager.DomainElementField("IsolationValveInitialSetting", "InitialSettings");
      IField isoValveIsOperableField = isoValveManager.DomainElementField("Physical_IsOperable", "Physical");
      IField isoValveTopologyField = isoValveManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

      IField elementOverrideCollectionField = PressureZoneStudyGroupManager.SupportElementField("PzElementOverrideCollection");
      ICollectionFieldListManager elementOverrideColMan = (ICollectionFieldListManager)elementOverrideCollectionField.GetValue(PressureZoneStudyGroupID);

      // The element id goes through a ReferenceField, unlike the criticality version. A zero id
      // marks an empty reference and the row is skipped.
      IField elementIDField = new ReferenceField(elementOverrideColMan.Field("PzElementOverrideCollection_OverrideElementID"));
      IField useInPressureZoneTraceField = elementOverrideColMan.Field("UseInPressureZoneTrace");
      int numOverrides = elementOverrideColMan.Count;
      for(int i = 0; i < numOverrides; i++)
      {
        int overrideElementId = (int)elementIDField.GetValue(i);
        if(overrideElementId == 0)
          continue;

        // Added this check to account for the cut & paste scenario.
        // When a pressure zone study gets cut & pasted to another project, it might contain overriden element ids that do not exist in the project that it gets pasted in.
        // This causes problems here for the pressure zone build because it thinks that the element exists.
        if (overrideElementId > 0 && !(PressureZoneStudyGroupManager.DomainDataSet.Exists(overrideElementId)))
        {
          continue;
        }

        int useInPressureZoneTraceValue = (int)useInPressureZoneTraceField.GetValue(i);
        int overrideElementTypeID = m_dataSet.DomainElementTypeID(overrideElementId);
        if(ApplicationContext.IsIsolationValveType(overrideElementTypeID))
        {
          bool isOperable = (bool)isoValveIsOperableField.GetValue(overrideElementId);
          bool isInTopology = (bool)isoValveTopologyField.GetValue(overrideElementId);
          // Isolation valve overrides are ignored for valves that are inoperable or outside the
          // active topology, so such valves keep their default status.
          if(isInTopology == false || isOperable == false)
            continue;

          switch (useInPressureZoneTraceValue)
          {
            // Always use
            case (int)PressureZoneOverrideSetting.AlwaysUse:
              m_overrideUseInTraceIsoValveList.Add(overrideElementId);
              break;
            // Use when closed
            case (int)PressureZoneOverrideSetting.UseWhenClosed:
              int currentInitialSetting = (int)isoValveSettingField.GetValue(overrideElementId);
              if(currentInitialSetting == (int)IsolationValveSetting.IsolationValveClosed)
              {
                m_overrideUseInTraceIsoValveList.Add(overrideElementId);
              }
              else
              {
                m_overrideNotUseInTraceIsoValveList.Add(overrideElementId);
              }
              break;
            // Do not Use
            case (int)PressureZoneOverrideSetting.DoNotUse:
              m_overrideNotUseInTraceIsoValveList.Add(overrideElementId);
              break;
            // Error
            default:
              throw new Exception("Override setting type is wrong for isolation valve.");
          }
        }
        else if (ApplicationContext.IsPumpType(overrideElementTypeID))
        {
          HmiIdahoVertexData pumpData = (HmiIdahoVertexData)m_network.GetVertexData(overrideElementId);
          // Pumps and orifices accept only AlwaysUse or DoNotUse. Any other stored value throws
          // and stops the whole initialization.
          switch (useInPressureZoneTraceValue)
          {
            // Always use
            case (int)PressureZoneOverrideSetting.AlwaysUse:
              pumpData.IsClosable = true;
              break;
            // Do not Use
            case (int)PressureZoneOverrideSetting.DoNotUse:
              pumpData.IsClosable = false;
              break;
            // Error
            default:
              throw new Exception("Override setting type is wrong for pump, pump battery, or turbine.");
          }
        }
        else if(ApplicationContext.IsOrificeBetweenTwoPipesType(overrideElementTypeID))
        {
          HmiIdahoVertexData orificeData = (HmiIdahoVertexData)m_network.GetVertexData(overrideElementId);
          switch (useInPressureZoneTraceValue)
          {
              // Always use
            case (int)PressureZoneOverrideSetting.AlwaysUse:
              orificeData.IsClosable = true;
              break;
              // Do not Use
            case (int)PressureZoneOverrideSetting.DoNotUse:
              orificeData.IsClosable = false;
              break;
              // Error
            default: 
              throw new Exception("Override setting type is wrong for orifice between pipes.");
            }
        }
        else if(ApplicationContext.IsPipeType(overrideElementTypeID))
        {
          HmiIdahoEdgeData pipeData = (HmiIdahoEdgeData)m_network.GetEdgeData(overrideElementId);
          switch (useInPressureZoneTraceValue)
          {
            case (int)PressureZoneOverrideSetting.Closable:
              bool currentInitialValue = ApplicationContext.GetPipeIsInitiallyClosed(overrideElementId);
              bool hasCheckValve = ApplicationContext.GetPipeHasCheckValve(overrideElementId);
              // For example, an open pipe with a check valve becomes closable, while an open pipe
              // without one does not.
              pipeData.IsClosable = hasCheckValve || currentInitialValue;
              break;
            case (int)PressureZoneOverrideSetting.UseWhenClosed:
              pipeData.IsClosable = ApplicationContext.GetPipeIsInitiallyClosed(overrideElementId);
              break;
            case (int)PressureZoneOverrideSetting.DoNotUse:
              pipeData.IsClosable = false;
              break;
            // Error
            default:
              throw new Exception("Override setting type is wrong for pipe.");
          }
        }
        else
          //// For valves
        {
          HmiIdahoVertexData vertexData = (HmiIdahoVertexData)m_network.GetVertexData(overrideElementId);

          switch (useInPressureZoneTraceValue)
          {
            // Always use
            case (int)PressureZoneOverrideSetting.AlwaysUse:
              vertexData.IsClosable = true;
              break;
            // Use when closed
            case (int)PressureZoneOverrideSetting.UseWhenClosed:
              vertexData.IsClosable = ApplicationContext.GetValveIsInitiallyClosed(overrideElementTypeID, overrideElementId);
              break;
            // Do not Use
            case (int)PressureZoneOverrideSetting.DoNotUse:
              vertexData.IsClosable = false;
              break;
            // Use when valve is an active element (linear area change)
            case (int)PressureZoneOverrideSetting.UseWhenActive:
              vertexData.IsClosable = ApplicationContext.GetValveIsInitiallyActive(overrideElementTypeID, overrideElementId);
              break;
            // Use when valve is an active or closed element (linear area change)
            case (int)PressureZoneOverrideSetting.UseWhenClosedOrActive:
              vertexData.IsClosable = ApplicationContext.GetValveIsInitiallyActive(overrideElementTypeID, overrideElementId) || ApplicationContext.GetValveIsInitiallyClosed(overrideElementTypeID, overrideElementId);
              break;
            // Error
            default:
              throw new Exception("Override setting type is wrong for valve.");
          }
        }
      }
    }
    protected int PressureZoneStudyGroupID
    {
      get
      {
        return m_pressureZoneStudyGroupId;
      }
    }
    protected int PressureZoneStudyID
    {
      get
      {
        return m_pressureZoneStudyId;
      }
    }
    protected ISupportElementManager PressureZoneStudyGroupManager
		{
			get 
			{
        if (m_pressureZoneStudyGroupMan == null)
					m_pressureZoneStudyGroupMan = m_dataSet.SupportElementManager((int)SupportElementType.PressureZoneStudyGroupElementManager);
        return m_pressureZoneStudyGroupMan;
			}
		}

    /// <summary>
    /// Each subclass applies the study-wide per-type statuses. It runs first in InitializeNetwork.
    /// </summary>
    protected abstract void InitializeClosableDirectedNodesStatusForPressureZoneStudy();
  }

  /// <summary>
  /// PressureZoneNetworkInitializer for Idaho water network is built in here.
  /// </summary>
  public class IdahoPressureZoneNetworkInitializer : PressureZoneNetworkInitializerBase
  {
    public IdahoPressureZoneNetworkInitializer(int pressureZoneStudyId, IDomainDataSet dataSet, HmiIdahoNetwork network, NetworkBuilderAppContextBase appContext)
      : base(pressureZoneStudyId, dataSet, network, appContext)
    {
    }

    #region PressureZoneNetworkInitializerBase members
    /// <summary>
    /// Inherited from PressureZoneNetworkInitializerBase.
    /// ClosableDirectedNodesStatus is initialized here for the pressure zone study.
    /// </summary>
    protected override void InitializeClosableDirectedNodesStatusForPressureZoneStudy()
    {
      // Valves go through the pressure zone switch. Check valves, pumps, turbines and orifices go
      // through helpers that act only on AlwaysUse.
      IField gpvPzStatusField = PressureZoneStudyGroupManager.SupportElementField("GpvPzStatus");
      int gpvPzStatus = (int)gpvPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableValveStatusForPressureZoneStudy(IdahoApplicationContext.GpvManager, gpvPzStatus);
      IField fcvPzStatusField = PressureZoneStudyGroupManager.SupportElementField("FcvPzStatus");
      int fcvPzStatus = (int)fcvPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableValveStatusForPressureZoneStudy(IdahoApplicationContext.FcvManager, fcvPzStatus);
      IField tcvPzStatusField = PressureZoneStudyGroupManager.SupportElementField("TcvPzStatus");
      int tcvPzStatus = (int)tcvPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableValveStatusForPressureZoneStudy(IdahoApplicationContext.TcvManager, tcvPzStatus);
      IField psvPzStatusField = PressureZoneStudyGroupManager.SupportElementField("PsvPzStatus");
      int psvPzStatus = (int)psvPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableValveStatusForPressureZoneStudy(IdahoApplicationContext.PsvManager, psvPzStatus);
      IField prvPzStatusField = PressureZoneStudyGroupManager.SupportElementField("PrvPzStatus");
      int prvPzStatus = (int)prvPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableValveStatusForPressureZoneStudy(IdahoApplicationContext.PrvManager, prvPzStatus);
      IField pbvPzStatusField = PressureZoneStudyGroupManager.SupportElementField("PbvPzStatus");
      int pbvPzStatus = (int)pbvPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableValveStatusForPressureZoneStudy(IdahoApplicationContext.PbvManager, pbvPzStatus);
      IField cvPzStatusField = PressureZoneStudyGroupManager.SupportElementField("CvPzStatus");
      int cvPzStatus = (int)cvPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableCheckValveStatusForPressureZoneStudy(IdahoApplicationContext.CheckValveManager, cvPzStatus);
      IField vlaPzStatusField = PressureZoneStudyGroupManager.SupportElementField("VlaPzStatus");
      int vlaPzStatus = (int)vlaPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableValveStatusForPressureZoneStudy(IdahoApplicationContext.ValveWithLinearAreaChangeManager, vlaPzStatus);
      IField pumpPzStatusField = PressureZoneStudyGroupManager.SupportElementField("PumpPzStatus");
      int pumpPzStatus = (int)pumpPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosablePumpStatusForPressureZoneStudy(IdahoApplicationContext.StandardPumpManager, pumpPzStatus);
      IField vspbPzStatusField = PressureZoneStudyGroupManager.SupportElementField("VspbPzStatus");
      int vspbPzStatus = (int)vspbPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosablePumpStatusForPressureZoneStudy(IdahoApplicationContext.PumpBatteryManager, vspbPzStatus);
      IField turbPzStatusField = PressureZoneStudyGroupManager.SupportElementField("TurbPzStatus");
      int turbPzStatus = (int)turbPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosablePumpStatusForPressureZoneStudy(IdahoApplicationContext.TurbineManager, turbPzStatus);
      IField obpPzStatusField = PressureZoneStudyGroupManager.SupportElementField("ObpPzStatus");
      int obpPzStatus = (int)obpPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableOrificeStatusForPressureZoneStudy(IdahoApplicationContext.OrificeBetweenTwoPipesManager, obpPzStatus);
    }
    #endregion

    private IdahoNetworkBuilderAppContext IdahoApplicationContext
    {
      get
      {
        return ApplicationContext as IdahoNetworkBuilderAppContext;
      }
    }
  }

  /// <summary>
  /// PressureZoneNetworkInitializer for Gas network is built in here.
  /// </summary>
  public class GasPressureZoneNetworkInitializer : PressureZoneNetworkInitializerBase
  {
    public GasPressureZoneNetworkInitializer(int pressureZoneStudyId, IDomainDataSet dataSet, HmiIdahoNetwork network, NetworkBuilderAppContextBase appContext)
      : base(pressureZoneStudyId, dataSet, network, appContext)
    {
    }

    #region PressureZoneNetworkInitializerBase members
    /// <summary>
    /// Inherited from PressureZoneNetworkInitializerBase.
    /// ClosableDirectedNodesStatus is initialized here for the pressure zone study.
    /// </summary>
    protected override void InitializeClosableDirectedNodesStatusForPressureZoneStudy()
    {
      // Gas networks have only regulating valves. The status is read from the RvPzStatus field.
      IField prvPzStatusField = PressureZoneStudyGroupManager.SupportElementField("RvPzStatus");
      int prvPzStatus = (int)prvPzStatusField.GetValue(PressureZoneStudyGroupID);
      InitializeClosableValveStatusForPressureZoneStudy(GasApplicationContext.RegulatingValveManager, prvPzStatus);
    }
    #endregion

    private GasNetworkBuilderAppContext GasApplicationContext
    {
      get
      {
        return ApplicationContext as GasNetworkBuilderAppContext;
      }
    }
  }
}
