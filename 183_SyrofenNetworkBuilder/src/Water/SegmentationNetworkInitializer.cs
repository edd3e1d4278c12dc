using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Network;


namespace Syrofen.NetworkBuilder.Water
{
  /// <summary>
  /// SegmentationNetworkInitializerBase is a base class for any criticality study network initializer for water networks.
  /// This handles all initializations when a criticality study is run.
  /// </summary>
  public abstract class SegmentationNetworkInitializerBase : NetworkInitializerBase
  {
    #region Fields
    /// <summary>
    /// Set from the first element of the criticality study group manager, so such a group must
    /// exist before construction.
    /// </summary>
    private int m_criticalityStudyGroupId;
    private int m_criticalityStudyId;
    private ISupportElementManager m_criticalityStudyGroupMan;
    private ISupportElementManager m_criticalityStudyMan;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor for SegmentationNetworkInitializerBase.
    /// </summary>
    /// <param name="criticalityStudyId">Criticality study ID.</param>
    /// <param name="dataSet">Domain dataset object.</param>
    /// <param name="network">Criticality study network (subnetwork) that is built.</param>
    /// <param name="appContext">Application context.</param>
    public SegmentationNetworkInitializerBase(int criticalityStudyId, IDomainDataSet dataSet, HmiIdahoNetwork network, NetworkBuilderAppContextBase appContext)
      : base(dataSet, network, appContext, null)
    {
      m_criticalityStudyId = criticalityStudyId;

      HmIDCollection ids = CriticalityStudyGroupManager.ElementIDs();
      m_criticalityStudyGroupId = ids[0];
    }
    #endregion

    #region NetworkInitializerBase members
    /// <summary>
    /// Common initializations are made for criticality network in here.
    /// Any criticality study type derived from this class can call this method without overriding this method.
    /// </summary>
    public override void InitializeNetwork()
    {
      // Initializes status of closable valves and pumps
      InitializeClosableDirectedNodesStatusForSegmentation();

      // Initialize override data
      InitializeElementOverridesForSegmentation();

      // Check to see if each pipe should be included in a trace if the pipe is connected to either start or end isolation valve.
      InitializePipeStatusForIsolationValves();

      // Initializes IsClosable property of pipes.
      InitializeClosablePipeOverridesForSegmentation();

      // Initializes pipe status for check valves with wye direction.
      InitializePipeStatusForCheckValvesWithWyeDirection();
    }

    /// <summary>
    /// Reinitializes the IsClosable values of directed nodes and of pipes connected to isolation valves.
    /// </summary>
    /// <param name="isPipe">true if element to be excluded is a pipe.</param>
    /// <param name="valveId">Element ID to be excluded.</param>
    public void ExcludeValve(bool isPipe, int valveId)
    {
      // Both parameters are ignored. The method only recomputes directed node statuses and pipe
      // status from isolation valves, and it does not reapply element or pipe overrides.
      InitializeClosableDirectedNodesStatusForSegmentation();

      InitializePipeStatusForIsolationValves();
    }

    /// <summary>
    /// No default is assigned for all pipes because IsClosable will be set by valves in the same isolation group.
    /// </summary>
    public override DefaultIsClosable GetDefaultEdgeIsClosable()
    {
      return DefaultIsClosable.NoDefault;
    }

    /// <summary>
    /// Determines if an isolation valve should be excluded from the isolation trace.
    /// </summary>
    /// <param name="isoStatus">Isolation valve status</param>
    /// <param name="valveId">Valve's element id</param>
    /// <param name="isoValveSettingDic">Dictionary containing valve id, initial setting</param>
    /// <param name="overrideUseInTraceIsoValveList">List of valves to be used in isolation trace </param>
    /// <returns>true if a valve should be excluded from isolation trace.</returns>
    protected override bool ShouldExcludeIsolationValve(int isoStatus, int valveId, IDictionary isoValveSettingDic, Syrofen.Support.Support.HmIDCollection overrideUseInTraceIsoValveList)
    {
      // Same rule as the pressure zone study. UseWhenClosed valves that are open, and DoNOtUse
      // valves, are excluded unless an override puts them in the use list.
      return (isoStatus == (int)ValveStatus.UseWhenClosed && (int)isoValveSettingDic[valveId] == (int)IsolationValveSetting.IsolationValveOpen && overrideUseInTraceIsoValveList.Contains(valveId) == false) || 
        isoStatus == (int)ValveStatus.DoNOtUse && overrideUseInTraceIsoValveList.Contains(valveId) == false;
    }

    /// <summary>
    /// Returns default status for all isolation valves.
    /// </summary>
    /// <returns></returns>
    protected override int GetDefaultIsolationValveStatus()
    {
      IField isobleValveStatusField = CriticalityStudyGroupManager.SupportElementField("IsoCritStatus");
      return (int)isobleValveStatusField.GetValue(CriticalityStudyGroupID);
    }

    /// <summary>
    /// Initializes overriden element's IsClosable values.
    /// </summary>
    private void InitializeClosablePipeOverridesForSegmentation()
    {
      IField pipeOverrideCollectionField = CriticalityStudyManager.SupportElementField("PipeOverrideCollection");
      // The collection comes from the study manager and is indexed by
      // CriticalityStudyID.
      ICollectionFieldListManager pipeOverrideColMan = (ICollectionFieldListManager)pipeOverrideCollectionField.GetValue(CriticalityStudyID);

      IField overridePipeIDField = pipeOverrideColMan.Field("PipeOverrideCollection_OverridePipeID");
      IField pipeIsolationTraceTypeField = pipeOverrideColMan.Field("PipeIsolationTraceType");
      int numOverriden = pipeOverrideColMan.Count;
      for (int i = 0; i < numOverriden; i++)
      {
        int edgeID = (int)overridePipeIDField.GetValue(i);
        int overrideType = (int)pipeIsolationTraceTypeField.GetValue(i);
        
        HmiIdahoEdgeData edgeData = (HmiIdahoEdgeData)m_network.GetEdgeData(edgeID);
        // Any type other than PipeTraceClosable, including unknown values, makes the pipe
        // non-closable.
        if (overrideType == (int)PipeIsolationTraceType.PipeTraceClosable)
          edgeData.IsClosable = true;
        else
          edgeData.IsClosable = false;
      }
    }

    /// <summary>
    /// Initializes each element's IsClosable property.
    /// </summary>
    protected void InitializeElementOverridesForSegmentation()
    {
      IDomainElementManager isoValveManager = ApplicationContext.IsolationValveManager;

      IField isoValveSettingField = isoValveManager.DomainElementField("IsolationValveInitialSetting", "InitialSettings");
      IField isoValveIsOperableField = isoValveManager.DomainElementField("Physical_IsOperable", "Physical");
      IField isoValveTopologyField = isoValveManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      
      IField elementOverrideCollectionField = CriticalityStudyGroupManager.SupportElementField("ElementOverrideCollection");
      ICollectionFieldListManager elementOverrideColMan = (ICollectionFieldListManager)elementOverrideCollectionField.GetValue(CriticalityStudyGroupID);

      // Unlike the pressure zone version, zero and missing ids are not skipped, so every row must
      // refer to an existing element.
      IField elementIDField = elementOverrideColMan.Field("ElementOverrideCollection_OverrideElementID");
      IField useInIsolationTraceField = elementOverrideColMan.Field("UseInIsolationTrace");
      int numOverrides = elementOverrideColMan.Count;
      for (int i = 0; i < numOverrides; i++)
      {
        int overrideElementId = (int)elementIDField.GetValue(i);
        // Values follow OverrideSetting. isoTraceClosable and isoTraceNotClosable are not handled
        // and throw.
        int useInPressureZoneTraceValue = (int)useInIsolationTraceField.GetValue(i);
        int overrideElementTypeID = m_dataSet.DomainElementTypeID(overrideElementId);
        if (ApplicationContext.IsIsolationValveType(overrideElementTypeID))
        {
          bool isOperable = (bool)isoValveIsOperableField.GetValue(overrideElementId);
          bool isInTopology = (bool)isoValveTopologyField.GetValue(overrideElementId);
          if(isInTopology == false || isOperable == false)
            continue;

          switch (useInPressureZoneTraceValue)
          {
            // Always use
            case (int)OverrideSetting.isoTraceAlwaysUse:
              m_overrideUseInTraceIsoValveList.Add(overrideElementId);
              break;
            // Use when closed
            case (int)OverrideSetting.isoTraceUseWhenClosed:
              int currentInitialSetting = (int)isoValveSettingField.GetValue(overrideElementId);
              if (currentInitialSetting == (int)IsolationValveSetting.IsolationValveClosed)
                m_overrideUseInTraceIsoValveList.Add(overrideElementId);
              else
                m_overrideNotUseInTraceIsoValveList.Add(overrideElementId);
              break;
            // Do not Use
            case (int)OverrideSetting.isoTraceDoNotUse:
              m_overrideNotUseInTraceIsoValveList.Add(overrideElementId);
              break;
            // Error
            default:
              throw new Exception("Override setting type is wrong for valves");
          }
        }
        else
        {
          // Every element that is not an isolation valve is handled as a valve vertex, with no
          // pump or pipe branches.
          HmiIdahoVertexData vertexData = (HmiIdahoVertexData)m_network.GetVertexData(overrideElementId);
          switch (useInPressureZoneTraceValue)
          {
            // Always use
            case (int)OverrideSetting.isoTraceAlwaysUse:
              vertexData.IsClosable = true;
              break;
            // Use when closed
            case (int)OverrideSetting.isoTraceUseWhenClosed:
              vertexData.IsClosable = ApplicationContext.GetValveIsInitiallyClosed(overrideElementTypeID, overrideElementId);
              break;
            // Do not Use
            case (int)OverrideSetting.isoTraceDoNotUse:
              vertexData.IsClosable = false;
              break;
            // Error
            default:
              throw new Exception("Override setting type is wrong for valves");
          }
        }
      }
    }
    #endregion

    protected int CriticalityStudyGroupID
    {
      get
      {
        return m_criticalityStudyGroupId;
      }
    }
    protected int CriticalityStudyID
    {
      get
      {
        return m_criticalityStudyId;
      }
    }
    protected ISupportElementManager CriticalityStudyGroupManager
    {
      get
      {
        if(m_criticalityStudyGroupMan == null)
          m_criticalityStudyGroupMan = m_dataSet.SupportElementManager((int)SupportElementType.CriticalityStudyGroupElementManager);
        return m_criticalityStudyGroupMan;
      }
    }
    protected ISupportElementManager CriticalityStudyManager
		{
			get 
			{
        if (m_criticalityStudyMan == null)
					m_criticalityStudyMan = m_dataSet.SupportElementManager((int)SupportElementType.CriticalityStudyElementManager);
        return m_criticalityStudyMan;
			}
		}

    /// <summary>
    /// IsClosable property of isolation valves are initialized in here.
    /// </summary>
    protected abstract void InitializeClosableDirectedNodesStatusForSegmentation();
  }

  /// <summary>
  /// SegmentationNetworkInitializer for Idaho water network is built in here.
  /// </summary>
  public class IdahoSegmentationNetworkInitializer : SegmentationNetworkInitializerBase
  {
    public IdahoSegmentationNetworkInitializer(int criticalityStudyId, IDomainDataSet dataSet, HmiIdahoNetwork network, NetworkBuilderAppContextBase appContext)
      : base(criticalityStudyId, dataSet, network, appContext)
    {
    }

    #region SegmentationNetworkInitializerBase members
    /// <summary>
    /// Inherited from SegmentationNetworkInitializerBase.
    /// ClosableDirectedNodesStatus is initialized here for the criticality study.
    /// </summary>
    protected override void InitializeClosableDirectedNodesStatusForSegmentation()
    {
      IField gpvCritStatusField = CriticalityStudyGroupManager.SupportElementField("GpvCritStatus");
      int gpvCritStatus = (int)gpvCritStatusField.GetValue(CriticalityStudyGroupID);
      // Values go straight to the base helper without the pressure zone switch. Check valves,
      // pumps and orifices are not set here.
      InitializeClosableValveStatus(IdahoApplicationContext.GpvManager, gpvCritStatus);
      IField fcvCritStatusField = CriticalityStudyGroupManager.SupportElementField("FcvCritStatus");
      int fcvCritStatus = (int)fcvCritStatusField.GetValue(CriticalityStudyGroupID);
      InitializeClosableValveStatus(IdahoApplicationContext.FcvManager, fcvCritStatus);
      IField tcvCritStatusField = CriticalityStudyGroupManager.SupportElementField("TcvCritStatus");
      int tcvCritStatus = (int)tcvCritStatusField.GetValue(CriticalityStudyGroupID);
      InitializeClosableValveStatus(IdahoApplicationContext.TcvManager, tcvCritStatus);
      IField psvCritStatusField = CriticalityStudyGroupManager.SupportElementField("PsvCritStatus");
      int psvCritStatus = (int)psvCritStatusField.GetValue(CriticalityStudyGroupID);
      InitializeClosableValveStatus(IdahoApplicationContext.PsvManager, psvCritStatus);
      IField prvCritStatusField = CriticalityStudyGroupManager.SupportElementField("PrvCritStatus");
      int prvCritStatus = (int)prvCritStatusField.GetValue(CriticalityStudyGroupID);
      InitializeClosableValveStatus(IdahoApplicationContext.PrvManager, prvCritStatus);
      IField pbvCritStatusField = CriticalityStudyGroupManager.SupportElementField("PbvCritStatus");
      int pbvCritStatus = (int)pbvCritStatusField.GetValue(CriticalityStudyGroupID);
      InitializeClosableValveStatus(IdahoApplicationContext.PbvManager, pbvCritStatus);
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
  /// SegmentationNetworkInitializer for Gas network is built in here.
  /// </summary>
  public class GasSegmentationNetworkInitializer : SegmentationNetworkInitializerBase
  {
    public GasSegmentationNetworkInitializer(int criticalityStudyId, IDomainDataSet dataSet, HmiIdahoNetwork network, NetworkBuilderAppContextBase appContext)
      : base(criticalityStudyId, dataSet, network, appContext)
    {
    }

    #region SegmentationNetworkInitializerBase members
    /// <summary>
    /// Inherited from SegmentationNetworkInitializerBase.
    /// ClosableDirectedNodesStatus is initialized here for the criticality study.
    /// </summary>
    protected override void InitializeClosableDirectedNodesStatusForSegmentation()
    {
      // Uses the PrvCritStatus field name even for gas regulating valves.
      IField prvCritStatusField = CriticalityStudyGroupManager.SupportElementField("PrvCritStatus");
      int prvCritStatus = (int)prvCritStatusField.GetValue(CriticalityStudyGroupID);
      InitializeClosableValveStatus(GasApplicationContext.RegulatingValveManager, prvCritStatus);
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
