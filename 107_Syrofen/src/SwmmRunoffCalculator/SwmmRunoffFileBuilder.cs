/*
 * Builds a SWMM hydrology input file for a collection of catchments, taking its data from the
 * active scenario's runoff alternative. BuildFile makes a fresh SwmmInputFile and fills it in a
 * fixed order: infiltration, options, evaporation, temperature and report sections, then one
 * catchment section plus surrogate outfall for each active catchment, then the storm events in
 * use, LID controls and LID external hydrographs. Several adapters are handed this builder, and
 * AddNode and SetCatchmentExternalHydrographs fill the node position and hydrograph maps that
 * later steps read. Notifications from every stage go into one list. Any exception, or any
 * Error-level notification, ends the build with an EngineFatalErrorException carrying that list.
 */
using System;
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.SWMM;
using Syrofen.Calculations.SWMM.InputBuilder;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using System.Linq;

namespace Syrofen.SwmmRunoffCalculator
{
  public class SwmmRunoffFileBuilder : ISwmmRunoffFileBuilder, IProcessInProgress, INamable, ILabeled, ILIDOutputManager
  {
    #region Constructors
    /// <summary>
    /// Same as the full constructor with lidOnly set to false, so progress is reported.
    /// </summary>
    public SwmmRunoffFileBuilder(IDomainDataSet dataSet, IEngineFeedback engineFeedback)
      : this(dataSet, engineFeedback,false)
    { }

    /// <summary>
    /// When lidOnly is true, ProgressValue and ProgressDescription never reach the feedback object,
    /// and the flag is also passed on to the rainfall adapter.
    /// </summary>
    public SwmmRunoffFileBuilder(IDomainDataSet dataSet, IEngineFeedback engineFeedback, bool lidOnly)
    {
      m_dataSet = dataSet;
      // Uses DynamicDomainDataSet, so the data set passed in must really be a
      // DynamicDomainDataSet; otherwise the cast throws here. This map's notifications are added
      // after the build.
      m_SWMMRainfallMap = new SWMMRainfallDataMap(DynamicDomainDataSet);
      EngineFeedback = engineFeedback;
      LIDOnly = lidOnly;
      IdToLabelMap = new Hashtable();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// The order of steps matters: the loss type must be stored before InitializeInputFile, which
    /// picks the infiltration section from it, and the input file must exist before any adapter
    /// writes into it.
    /// </summary>
    public void BuildFile(ModelingElementCollection catchments, LossMethodTypeEnum lossMethodType, IsProcessCancelled adelegateProcessCancelled)
    {
      try
      {
        // The same as "Instance is null or not exporting". While a SWMM export is running, the
        // shared helper and validator library belong to it and are neither set up here nor cleared
        // in the finally block.
        if (SwmmDataHelper.Instance == null ||
            (SwmmDataHelper.Instance != null && SwmmDataHelper.Instance.IsExportingToSWMM == false))
        {
          SwmmDataHelper.InitializeInstance(DynamicDomainDataSet, new IDToNameManager());
          SwmmValidatorLibrary.InitializeLibrary(DynamicDomainDataSet.ScenarioManager.ActiveScenarioID, DynamicDomainDataSet, m_SwmmInputFile);
        }
       
        // InitializeInputFile reads m_LossType, so this assignment has to come first.
        m_LossType = lossMethodType;
        InitializeInputFile();
        CalcOptionsSwmmInputAdapter calcOptionsAdapter = new CalcOptionsSwmmInputAdapter(DynamicDomainDataSet, InputFile, null);
        calcOptionsAdapter.BuildSwmmInputSections(lossMethodType);

        int scenarioID = m_dataSet.ScenarioManager.ActiveScenarioID;
        IScenario Scenario = (IScenario)m_dataSet.ScenarioManager.Element(scenarioID);
        // Evaporation and temperature are read from the runoff alternative that the active
        // scenario uses.
        int actualAlternativeID = Scenario.AlternativeID(RunoffAlternativeTypeID);

        EvaporationSwmmInputAdapter evapAdapter = new EvaporationSwmmInputAdapter(DynamicDomainDataSet, InputFile);
        evapAdapter.Alternative = (IAlternative)DynamicDomainDataSet.AlternativeManager(RunoffAlternativeTypeID).Element(actualAlternativeID);
        evapAdapter.BuildSwmmInputSections();

        TemperatureSwmmInputAdapter tempAdapter = new TemperatureSwmmInputAdapter(DynamicDomainDataSet, InputFile);
        // m_dataSet and DynamicDomainDataSet are the same object, so both adapters resolve the
        // same alternative.
        tempAdapter.Alternative = (IAlternative)m_dataSet.AlternativeManager(RunoffAlternativeTypeID).Element(actualAlternativeID);
        tempAdapter.BuildSwmmInputSections();
        ((ArrayList)Notifications).AddRange(tempAdapter.Notifications);

        // Add report controls.
        SWMMReportSection reportSection = (SWMMReportSection)InputFile.GetSection("REPORT");
        // Report rows turn off the input echo and control reporting, and ask for all
        // subcatchments, nodes and links.
        SwmmInputRow row = reportSection.NewInputRow();
        row.SetValue("ElementType", "INPUT");
        row.SetValue("FirstLabel", "NO");
        row = reportSection.NewInputRow();
        row.SetValue("ElementType", "CONTROLS");
        row.SetValue("FirstLabel", "NO");
        row = reportSection.NewInputRow();
        row.SetValue("ElementType", "SUBCATCHMENTS");
        row.SetValue("FirstLabel", "ALL");
        row = reportSection.NewInputRow();
        row.SetValue("ElementType", "NODES");
        row.SetValue("FirstLabel", "ALL");
        row = reportSection.NewInputRow();
        row.SetValue("ElementType", "LINKS");
        row.SetValue("FirstLabel", "ALL");

        // Only active catchments are counted, so positions run without gaps in collection order.
        // For example, A active, B inactive and C active give A=0 and C=1.
        int catchmentPosition = 0;

        // Starts node numbering from 0 again for this build; AddNode hands out positions from this
        // counter.
        LastNodePosition = 0;
        // A single catchment adapter is reused for every catchment. It gets this builder twice as
        // a callback target.
        EpaSwmmCatchmentSwmmInputAdapter2 catchmentAdapter = new EpaSwmmCatchmentSwmmInputAdapter2(DynamicDomainDataSet, InputFile, null, null, m_SWMMRainfallMap, lossMethodType, this, this);
        catchmentAdapter.CalculateOnly = true;
        // Replaces the surrogate outlet map, so SurrogateOutletMap holds only this build's
        // entries.
        m_surrogateOutletMap = new Hashtable();

        for (int i = 0; i < catchments.Count; i++)
        {
          // Progress counts all catchments, including inactive ones. For example, the 3rd of 8
          // gives floor(37.5) = 37.
          ProgressValue = ComputePercentage(i + 1, catchments.Count);
          CatchmentElement ce = (CatchmentElement)catchments[i];
          // Inactive catchments are skipped entirely: no section, no outfall and no position.
          if(ce.HMIActiveTopologyIsActive == true)
          {
             LossMethodTypeEnum catchmentLossMethod = ce.LossMethodType;
            // Hashtable.Add throws when the same catchment Id comes twice; the catch below turns
            // that into a fatal engine error.
            m_CatchmentInfiltrationMap.Add(ce.Id, catchmentLossMethod);
            
              SwmmInputFile input = InputFile;
              catchmentAdapter.SetSwmmInputFile(input);
              catchmentAdapter.BuildSwmmInputSection(ce);
              // Each catchment's surrogate outfall is written right after its catchment section.
              BuildSurrogateOutfall(ce);
              CatchmentPositionMap.Add(ce.Id, catchmentPosition);
              catchmentPosition++;
             
          }

          // The cancel delegate is checked after every catchment, active or not. Breaking out
          // leaves the rest of the catchments unwritten and skips both support element steps
          // below.
          ProcessCancelled = adelegateProcessCancelled();
          if (ProcessCancelled)
          {
            break;
          }
        }

        ((ArrayList)Notifications).AddRange(catchmentAdapter.Notifications);

        // checkIfUsed is false here, but the storm event branch in BuildStandardSupportElements
        // still filters through CheckIfStormEventUsed.
        if (ProcessCancelled == false)
        {
          // Build Storm Event support elements.
          BuildStandardSupportElements(TextManager.Current["hmts.info.BuildStandardSupportElementsStormEvents"], SupportElementType.StormEventElementManager, false, catchments);
        }

        // checkIfUsed is true, so only LID controls that UsedSupportElementManager reports as used
        // are written.
        if (ProcessCancelled == false)
        {
          // Build LID Controls.
          BuildStandardSupportElements(TextManager.Current["hmts.info.BuildStandardSupportElementsLIDControls"], SupportElementType.LIDControl, true,catchments);
        }
      }
      catch
      {
        // Any exception is replaced by an EngineFatalErrorException that carries the notifications
        // gathered so far; the original exception is not passed on. The finally block still runs
        // first.
        ThrowEngineFatalErrorException();
      }
      finally
      {
        // Validator notifications are copied before PurgeLibrary discards them. This happens only
        // when this build owns the shared helper.
        if (SwmmDataHelper.Instance != null && SwmmDataHelper.Instance.IsExportingToSWMM == false)
        {
          ((ArrayList)Notifications).AddRange(SwmmValidatorLibrary.Instance.GetAllUserNotificationsGenerated());
          SwmmDataHelper.ClearOutInstance();
          SwmmValidatorLibrary.PurgeLibrary();
        }

         
        // Disposed on every call, whether the build succeeds, fails or is cancelled.
        UsedSupportElementManager.DisposeInstance();
      }

      ((ArrayList)Notifications).AddRange(m_SWMMRainfallMap.Notifications.ToArray());


      // Rainfall map notifications have now been added, so an Error from any stage fails the build
      // even when nothing threw.
      if (HasErrors())
      {
        ThrowEngineFatalErrorException();
      }

    }

    /// <summary>
    /// Registering the same node twice keeps its first position. For example, AddNode(40),
    /// AddNode(12), AddNode(40) gives 40→0 and 12→1, and the next new node gets 2.
    /// </summary>
    public void AddNode(int nodeId)
    {
      if (NodePositionMap.ContainsKey(nodeId) == false)
      {
        NodePositionMap.Add(nodeId, LastNodePosition);
        LastNodePosition++;
      }
    }


    /// <summary>
    /// Only the first non-empty list for each catchment is kept; empty lists and later lists for
    /// the same catchment are ignored. BuildLIDExternalHydrographs writes these lists out.
    /// </summary>
    public void SetCatchmentExternalHydrographs(int catchmentID, IList<IHydrograph> externalHydrographs)
    {
      if (m_CatchmentIDToExHydrographMap == null)
      {
        m_CatchmentIDToExHydrographMap = new Dictionary<int, IList<IHydrograph>>();
      }

      if (externalHydrographs.Count > 0 && m_CatchmentIDToExHydrographMap.ContainsKey(catchmentID) == false)
      {
        m_CatchmentIDToExHydrographMap.Add(catchmentID, externalHydrographs);
      }
    }
    
    /// <summary>
    /// Rounds to whole seconds, then splits them into hours, minutes and seconds, each padded to at
    /// least two digits. For example, 3725.6 becomes 3726, which is 1 h, 126 s left, 2 min, 6 s,
    /// giving "01:02:06". 360000 gives "100:00:00".
    /// </summary>
    public static string BuildTimeStep(double timeStepInSeconds)
    {
      int intRemainder = 0;
      double dblTimeStepInSeconds = Math.Round(timeStepInSeconds);
      int intTimeStepInSeconds = (int)dblTimeStepInSeconds;

      int intHours = intTimeStepInSeconds / 3600;
      intRemainder = intTimeStepInSeconds - (intHours * 3600);
      int intMinutes = intRemainder / 60;
      intRemainder = intRemainder - (intMinutes * 60);
      int intSeconds = intRemainder;

      string strHours = intHours.ToString();
      string strMinutes = intMinutes.ToString();
      string strSeconds = intSeconds.ToString();

      if (intHours < 10)
      {
        strHours = String.Format("0{0}", intHours.ToString());
      }
      if (intMinutes < 10)
      {
        strMinutes = String.Format("0{0}", intMinutes.ToString());
      }
      if (intSeconds < 10)
      {
        strSeconds = String.Format("0{0}", intSeconds.ToString());
      }

      return String.Format("{0}:{1}:{2}", strHours, strMinutes, strSeconds);
    }

    /// <summary>
    /// Returns warning messages 
    /// </summary>
    /// <returns></returns>
    public List<IUserNotification> GetWarningMessages()
    {
      // Returns a new list that holds only Warning-level entries; errors and other levels are left
      // out.
      List<IUserNotification> returnNotifications = new List<IUserNotification>();

      for (int i = 0; i < _Notifications.Count; i++)
      {
        IUserNotification userNotification = (IUserNotification)_Notifications[i];
        if (userNotification.Level == NotificationLevel.Warning)
        {
          returnNotifications.Add(userNotification);
        }
      }
      return returnNotifications;
    }

    /// <summary>
    /// Finds the element that actually takes the flow from an outflow node. An outfall or headwall
    /// with the MultipleWaterElementOutlets boundary type is redirected to the element it
    /// references. A headwall whose derived boundary type is PONDOUTLET is redirected to its
    /// upstream pond. Any other node type comes back unchanged. A return of 0 means the reference
    /// is empty.
    /// </summary>
    public int GetOutflowNodeID(int outflowNodeID)
    {
      DomainElementType type = (DomainElementType)DynamicDomainDataSet.DomainElementTypeID(outflowNodeID);
      if (type == DomainElementType.OutfallElementManager)
      {
        IField boundaryType = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Outfall");
        BoundaryConditionTypeEnum type2 = (BoundaryConditionTypeEnum)boundaryType.GetValue(outflowNodeID);
        if (type2 != BoundaryConditionTypeEnum.MultipleWaterElementOutlets)
        {
          return outflowNodeID;
        }

        DomainReferenceField referenceField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Outfall") as IEditField);
        int? field = (int?)referenceField.GetValue(outflowNodeID);

        if (field.HasValue == false)
        {
          return 0;
        }

        return (int)field;
      }
      else if (type == DomainElementType.Headwall)
      {
        // This value comes from a derived result field, not from an input field, so the pond
        // outlet case depends on those results being present.
        IResultNonTimeVariantField nonTimeField = (DynamicDomainDataSet.FieldManager.ResultField("HeadwallBoundaryType", "GravityDerivedEngine", "HeadwallNodeDerivedResults") as IResultNonTimeVariantField);
        if ((int)nonTimeField.GetValue(outflowNodeID) == PONDOUTLET)
        {
          DomainReferenceField referenceField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID", "Physical", "Headwall") as IEditField);
          int? field = (int?)referenceField.GetValue(outflowNodeID);
          if (field.HasValue == false)
          {
            return 0;
          }

          return (int)field;
        }
        else
        {
          IField boundaryType = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Headwall");
          BoundaryConditionTypeEnum type2 = (BoundaryConditionTypeEnum)boundaryType.GetValue(outflowNodeID);
          if (type2 != BoundaryConditionTypeEnum.MultipleWaterElementOutlets)
          {
            return outflowNodeID;
          }

          DomainReferenceField referenceField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Headwall") as IEditField);
          int? field = (int?)referenceField.GetValue(outflowNodeID);

          if (field.HasValue == false)
          {
            return 0;
          }

          return (int)field;
        }
      }

      return outflowNodeID;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Always throws. The exception carries every notification collected so far, as an array.
    /// </summary>
    private void ThrowEngineFatalErrorException()
    {
      throw new EngineFatalErrorException((IUserNotification[])((ArrayList)Notifications).ToArray(typeof(IUserNotification)));
    }

    private bool HasErrors()
    {
      for (int i = 0; i < _Notifications.Count; i++)
      {
        IUserNotification userNotification = (IUserNotification)_Notifications[i];
        if (userNotification.Level == NotificationLevel.Error)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Writes the elements of one support type into the input file. The adapter is created lazily
    /// once and then reused for each element. ProgressValue keeps counting up from wherever the
    /// catchment loop left it. BuildLIDExternalHydrographs runs at the end of every call, so it
    /// runs once per call made from BuildFile.
    /// </summary>
    private void BuildStandardSupportElements(string label, SupportElementType supportType, bool checkIfUsed, ModelingElementCollection catchments)
    {
      ISupportElementManager pManager = DynamicDomainDataSet.SupportElementManager((int)supportType);
      ModelingElementCollection elements = pManager.Elements();
      int intTotalCount = elements.Count;
      GarvivikSupportElementInputAdapter supportAdapter = null;
      for (int i = 0; i < intTotalCount; i++)
      {
        if (!LIDOnly)
        {
          // The index shown is zero-based. For example, the first of 5 elements shows index 0 and
          // total 5.
          ProgressDescription = Syrofen.Support.Support.TextManager.Current["progressDescriptionLabelIndexOfTotalCount", new string[] { label,i.ToString(System.Globalization.CultureInfo.InvariantCulture),intTotalCount.ToString(System.Globalization.CultureInfo.InvariantCulture) }];
        }

        ISupportElement pSupportElement = (ISupportElement)elements[i];

        if (supportType == SupportElementType.StormEventElementManager)
        {
          if (CheckIfStormEventUsed(pSupportElement.Id) == true)
          {
            if (supportAdapter == null)
            {
              // The rainfall adapter gets m_stormEventUsedMap, which CheckIfStormEventUsed has
              // just filled, so it has to be created after that check.
              supportAdapter = GetNewSupportAdapter(supportType);
            }
            supportAdapter.SupportElement = pSupportElement;
            supportAdapter.BuildSwmmInputSections();
          }
        }
        else
        {
          if (supportAdapter == null)
          {
            supportAdapter = GetNewSupportAdapter(supportType);
          }

          // The same as "not checking, or used": with checkIfUsed false, every element is written.
          if (checkIfUsed == false || (checkIfUsed == true && UsedSupportElementManager.Instance.IsUsed(pSupportElement.Id) == true))
          {
            supportAdapter.SupportElement = pSupportElement;
            supportAdapter.BuildSwmmInputSections();
          }
        }

        ProgressValue++;
        OnProcessUpdated();
      }

      BuildLIDExternalHydrographs(catchments);
      // When no adapter was created (no elements, or no storm event in use), there are no adapter
      // notifications to add.
      if(supportAdapter != null)
      ((ArrayList)Notifications).AddRange(supportAdapter.Notifications);
    }

    /// <summary>
    /// Writes each catchment's registered hydrographs once, in collection order.
    /// m_CatchmentIDsExtHyrdAlreadyWrote keeps the second call from writing them again.
    /// </summary>
    private void BuildLIDExternalHydrographs(ModelingElementCollection catchments)
    {
      if (m_CatchmentIDToExHydrographMap.Count > 0)
      {
        for (int i = 0; i < catchments.Count; i++ )
        {
          int catchmentID = catchments[i].Id;
          if (m_CatchmentIDToExHydrographMap.ContainsKey(catchmentID) && m_CatchmentIDsExtHyrdAlreadyWrote.ContainsKey(catchmentID) == false)
          {
            ExternalHydrographSwmmInputAdapter extHydrograph = GetNewCatchmentLIDExternalHydrographAdapter(catchmentID);
            extHydrograph.BuildSwmmInputSections();
            m_CatchmentIDsExtHyrdAlreadyWrote.Add(catchmentID, catchmentID);
          }
        }
      }
    }

    /// <summary>
    /// On the first call, builds the set of storm event labels in use: the system storm event of
    /// the runoff alternative, plus the storm event of each catchment that uses local rainfall. The
    /// set is then kept for the life of this builder. An element counts as used when any storm
    /// identifier in its collection is in the set; for example, the set {"X"} and storms ["A","X"]
    /// give true.
    /// </summary>
    private bool CheckIfStormEventUsed(int stormEventId)
    {
      if (m_stormEventUsedMap == null)
      {
        m_stormEventUsedMap = new Hashtable();

        // Get the active Scenario
        int scenarioID = DynamicDomainDataSet.ScenarioManager.ActiveScenarioID;
        IScenario Scenario = (IScenario)DynamicDomainDataSet.ScenarioManager.Element(scenarioID);
        int actualAlternativeID = Scenario.AlternativeID(RunoffAlternativeTypeID);

        //HydrographStormEvent
        IField systemStormEventIDField = DynamicDomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", RunoffAlternativeTypeID);
        object id = systemStormEventIDField.GetValue(actualAlternativeID);
        if (id != null)
        {
          m_stormEventUsedMap.Add((string)id, 0);
        }

        IField useLocalRainfallField = DynamicDomainDataSet.FieldManager.DomainElementField("RainfallRunoff_UseLocalRainfall", RunoffAlternativeTypeID, CatchmentElementTypeID);
        System.Collections.IDictionary useLocalRainfallIDDictionary = useLocalRainfallField.GetValues();
        IField stormEventField = DynamicDomainDataSet.FieldManager.DomainElementField("RainfallRunoff_StormEventID", RunoffAlternativeTypeID, CatchmentElementTypeID);
        System.Collections.IDictionary stormEventDictionary = stormEventField.GetValues();

        Syrofen.Support.Support.HmIDCollection iDCollection = DynamicDomainDataSet.DomainElementManager(CatchmentElementTypeID).ElementIDs();
        foreach (int id2 in iDCollection)
        {
          if ((bool)useLocalRainfallIDDictionary[id2] == true)
          {
            object label = stormEventDictionary[id2];
            if (label != null)
            {
              string text = (string)label;
              // Hashtable.Add would throw on a label already added by the system storm event or by
              // another catchment.
              if (!m_stormEventUsedMap.Contains(text))
              {
                m_stormEventUsedMap.Add(text,0);
              }
            }
          }
        }
      }

      ISupportElementManager pManager = DynamicDomainDataSet.SupportElementManager((int)SupportElementType.StormEventElementManager);
      IField stormsField = pManager.SupportElementField("StormEventsCollection");
      ICollectionFieldListManager stormList = (ICollectionFieldListManager)stormsField.GetValue(stormEventId);
      IField stormLabelField = stormList.Field("StormEventsCollection_StormIdentifier");
      for (int i = 0; i < stormList.Count; i++)
      {
        string stormName = (string)stormLabelField.GetValue(i);
        if (m_stormEventUsedMap.Contains(stormName) == true)
        {
          return true;
        }
      }
      return false;
    }

    #endregion

    #region Properties

    public IList Notifications
    {
      get { return _Notifications; }
    }

    public IList<LIDResult> LIDsWithOutputFiles
    {
      get
      {
        // Created on first access, so callers never get null.
        if (_LIDsWithOutputFile == null)
        {
          _LIDsWithOutputFile = new List<LIDResult>();
        }
        return _LIDsWithOutputFile;
      }
    }

    public SwmmInputFile InputFile
    {
      get { return m_SwmmInputFile; }
    }

    public Hashtable CatchmentPositionMap
    {
      get { return m_CatchmentPositionMap; }
    }

    public Hashtable NodePositionMap
    {
      get { return m_NodePositionMap; }
    }

    public Hashtable OutflowNodeLabelMap
    {
      get { return m_OutflowNodeLabelMap; }
    }

    /// <summary>
    /// The next position AddNode will give out; it is reset to 0 at the start of each BuildFile.
    /// </summary>
    private int LastNodePosition
    {
      get;
      set;
    }

    #endregion

    #region ISwmmRunoffFileBuilder Members

    public bool ProcessCancelled
    {
      get { return m_boolProcessCancelled; }
      set { m_boolProcessCancelled = value; }
    }

    /// <summary>
    /// Created empty in the constructor and kept for the builder's lifetime.
    /// </summary>
    public Hashtable IdToLabelMap
    {
      get;
      private set;
    }

    public Hashtable SurrogateOutletMap
    {
      get { return m_surrogateOutletMap; }
    }

    /// <summary>
    /// The adapter gets this builder and writes the outfall into the current InputFile.
    /// </summary>
    private void BuildSurrogateOutfall(IDomainElement el)
    {
      SwmmSurrogateOutfallInputAdapter adapter = new SwmmSurrogateOutfallInputAdapter(el, DynamicDomainDataSet, InputFile, null, null, null, this);
      adapter.BuildSwmmInputSections();
    }

    #endregion

    /// <summary>
    /// Makes a new file on each build. Horton, Green-Ampt and curve number infiltration each get
    /// their own section; NRCS and any other loss type get none.
    /// </summary>
    private void InitializeInputFile()
    {

      m_SwmmInputFile = new SwmmInputFile();
      m_SwmmInputFile.SwmmFileType = SwmmInputFile.SwmmFileTypeEnum.HydrologyFile;

      switch (m_LossType)
      {
        case LossMethodTypeEnum.UnitedStates:
          InputFile.AddInfiltrationSection(new SwmmHortonInfiltrationInputSection());
          break;
        case LossMethodTypeEnum.GreenAndAmptType:
          InputFile.AddInfiltrationSection(new SwmmGreenAmptInfiltrationInputSection());
          break;
        case LossMethodTypeEnum.NRCS:
          break;
        case LossMethodTypeEnum.ScsCnType:
          InputFile.AddInfiltrationSection(new SwmmCnInfiltrationInputSection());
          break;
      }

    }

    #region Support Element
    /// <summary>
    /// Returns null for any type not listed. The rainfall adapter gets its own new rainfall map,
    /// separate from m_SWMMRainfallMap, so its notifications do not go through that field.
    /// </summary>
    private GarvivikSupportElementInputAdapter GetNewSupportAdapter(SupportElementType supportType)
    {
      switch (supportType)
      {
        case SupportElementType.PollutantElementManager:
          return new PollutantSwmmInputAdapter(DynamicDomainDataSet, InputFile, null);
        case SupportElementType.AquifersElementManager:
          return new AquiferSwmmInputAdapter(DynamicDomainDataSet, InputFile, null);
        case SupportElementType.LandUseElementManager:
          return new LandUseSwmmInputAdapter(DynamicDomainDataSet, InputFile, null);
        case SupportElementType.StormEventElementManager:
          return new RainfallSwmmInputAdapter(DynamicDomainDataSet, InputFile, null, new SWMMRainfallDataMap(DynamicDomainDataSet), m_stormEventUsedMap, LIDOnly);
        case SupportElementType.ControlSetElementManager:
          return new ControlSetInputAdapter(DynamicDomainDataSet, InputFile, null);
        case SupportElementType.LIDControl:
          return new LIDControlInputAdapter(DynamicDomainDataSet, InputFile, null, this);
      }

      return null;
    }
    #endregion

    #region Catchment LID


    /// <summary>
    /// Requires the catchment to be present in m_CatchmentIDToExHydrographMap; the indexer throws
    /// otherwise.
    /// </summary>
    private ExternalHydrographSwmmInputAdapter GetNewCatchmentLIDExternalHydrographAdapter(int catchmentID)
    {
      ExternalHydrographSwmmInputAdapter exHydroInputAdapter = new ExternalHydrographSwmmInputAdapter(DynamicDomainDataSet, InputFile, null);
      exHydroInputAdapter.SetExternalHydrographs(catchmentID, m_CatchmentIDToExHydrographMap[catchmentID]);
      return exHydroInputAdapter;
    }

    #endregion


    #region Helper Methods
    /// <summary>
    /// Floors and caps at 100. For example, 1 of 3 gives floor(33.3) = 33.
    /// </summary>
    private int ComputePercentage(int aintProgressValue, int aintTotal)
    {
      double percentage = (aintProgressValue / (double)aintTotal) * 100;
      int value = Convert.ToInt32(Math.Floor(percentage), System.Globalization.CultureInfo.InvariantCulture);
      if (value > 100)
      {
        return 100;
      }

      return value;
    }
    #endregion
    #region Properties
    private ModelingElementCollection EpaSwmmRunoffCollection
    {
      get
      {
        return m_epaSwmmRunoffCollection;
      }
    }

    private ModelingElementCollection HasLocalRainfall
    {
      get
      {
        return m_HasLocalRainfall;
      }
    }

    private ModelingElementCollection HasGlobalRainfall
    {
      get
      {
        return m_HasGlobalRainfall;
      }
    }

    /// <summary>
    /// Cast on every access; the data set must be a DynamicDomainDataSet.
    /// </summary>
    private DynamicDomainDataSet DynamicDomainDataSet
    {
      get
      {
        return (DynamicDomainDataSet)m_dataSet;
      }
    }

    private IEngineFeedback EngineFeedback
    {
      get;
      set;
    }

    private bool LIDOnly
    {
      get;
      set;
    }
    #endregion

    #region Process Changes

    public event ExceptionEventHandler ProcessFailed;
    public event EventHandler ProcessUpdated;
    public event EventHandler ProcessFinished;
    public event EventHandler ProcessStarted;

    private void OnProcessFailed()
    {
      if (ProcessFailed != null)
      {
        ProcessFailed(this, new ExceptionEventArgs(string.Empty));
      }
    }

    private void OnProcessUpdated()
    {
      if (ProcessUpdated != null)
      {
        ProcessUpdated(this, EventArgs.Empty);
      }
    }

    private void OnProcessFinished()
    {
      if (ProcessFinished != null)
      {
        ProcessFinished(this, EventArgs.Empty);
      }
    }

    private void OnProcessStarted()
    {
      if (ProcessStarted != null)
      {
        ProcessStarted(this, EventArgs.Empty);
      }
    }

    public bool AllowCancel
    {
      get { return false; }
    }

    /// <summary>
    /// When LIDOnly is set, the value is ignored and no update event is raised. Otherwise the value
    /// is stored, ProcessUpdated is raised and the value goes to the feedback progress display if
    /// there is one.
    /// </summary>
    public int ProgressValue
    {
      get { return m_intProgressValue; }
      set
      {
        if (!LIDOnly)
        {
          m_intProgressValue = value;
          OnProcessUpdated();
          // A dialog with a progress display is executing, and set progress is provided in that dialog
          if ((EngineFeedback != null) && (EngineFeedback.ProcessInProgress != null))
          {
            EngineFeedback.ProcessInProgress.ProgressValue = value;
          }
        }
      }
    }

    public string ProgressDescription
    {
      // The getter always returns the same fixed text, whatever was set; the setter only passes
      // the value on to the feedback object.
      get { return TextManager.Current["swmmExportCatchments"]; }
      set
      {
        if (!LIDOnly)
        {
          if ((EngineFeedback != null) && (EngineFeedback.ProcessInProgress != null))
          {
            EngineFeedback.ProcessInProgress.ProgressDescription = value;
          }
        }
      }
    }

    /// <summary>
    /// Raises ProcessFailed with an empty message. BuildFile stops only through its cancel
    /// delegate.
    /// </summary>
    public void CancelProcess(object sender, EventArgs e)
    {
      OnProcessFailed();
    }
    #endregion

    #region INamable Members

    public string Name
    {
      get { return "SwmmRunoffFileBuilder"; }
    }

    #endregion
    #region ILabeled Members

    public string Label
    {
      // The display label is looked up with Name as the text key.
      get { return TextManager.Current[Name]; }
    }

    #endregion
    #region Member Variables
    private bool m_boolProcessCancelled;
    private IDomainDataSet m_dataSet;
    private ModelingElementCollection m_epaSwmmRunoffCollection;
    private SwmmInputFile m_SwmmInputFile;
    private int m_intProgressValue;
    /// <summary>
    /// The default loss type until BuildFile stores the caller's value.
    /// </summary>
    private LossMethodTypeEnum m_LossType = LossMethodTypeEnum.ScsCnType;
    private Hashtable m_surrogateOutletMap = new Hashtable();
    private SWMMRainfallDataMap m_SWMMRainfallMap;
    private ModelingElementCollection m_HasLocalRainfall = new ModelingElementCollection();
    private ModelingElementCollection m_HasGlobalRainfall = new ModelingElementCollection();
    private List<LIDResult> _LIDsWithOutputFile;
    private Hashtable m_CatchmentInfiltrationMap = new Hashtable();
    private Hashtable m_CatchmentPositionMap = new Hashtable();
    private Hashtable m_NodePositionMap = new Hashtable();
    private Hashtable m_OutflowNodeLabelMap = new Hashtable();
    private IList _Notifications = new ArrayList();
    /// <summary>
    /// Null until the first CheckIfStormEventUsed call fills it; it is then reused for the rest of
    /// this builder's life.
    /// </summary>
    private IDictionary m_stormEventUsedMap;
    private const int PONDINLET = 1;
    private const int PONDOUTLET = 2;
    private const int RunoffAlternativeTypeID = 10;
    private const int CatchmentElementTypeID = 6;
    private IDictionary<int, IList<IHydrograph>> m_CatchmentIDToExHydrographMap = new Dictionary<int, IList<IHydrograph>>();
    /// <summary>
    /// Records catchments whose external hydrographs have already been written, so repeated calls
    /// don't write them again.
    /// </summary>
    private IDictionary<int, int> m_CatchmentIDsExtHyrdAlreadyWrote = new Dictionary<int, int>();

    #endregion
  }
}
