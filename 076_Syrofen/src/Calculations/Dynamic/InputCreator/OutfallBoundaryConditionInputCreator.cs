/*
 * Writes the downstream boundary condition block of the dynamic calculation input for each branch
 * and loop whose last node is an outfall element or a headwall acting as an outfall.
 * InputOutfallBoundaryCondition finds those end nodes, and WriteOutfallBoundaryDataImpl picks a
 * writer by boundary condition type. Each curve writer reads a point list in fixed working units
 * into parallel arrays, then WriteOutfallCurve emits a "T.S." header line followed by one line of
 * elevations and one line of flows or times. All output goes to the base class StreamWriter SW, so
 * branch blocks are written first and loop blocks after them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
  public class OutfallBoundaryConditionInputCreator : InputCreatorBase
  {
    /// <summary>
    /// Boundary type codes written as the last field of the "T.S." header: 6 serves both time-stage
    /// and user-defined tailwater curves, 9 serves elevation-flow rating curves and 10 serves
    /// normal outfalls.
    /// </summary>
    private const int DownStreamTidalCurve = 6;
    private const int DownStreamOutfallRatingCurve = 9;
    private const int DownStreamOutfallNormalType = 10;
    /// <summary>
    /// Element type id compared with the int value of GetDomainElementType to recognise a headwall
    /// used as an outfall; the same id selects that headwall's element manager.
    /// </summary>
    private const int HeadwallAsOutfallElementTypeId = 800;

    public OutfallBoundaryConditionInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput,
        SupportElementElementInput supportInput, int scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license)
        : base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license) { }

    /// <summary>
    /// Writes all outfall boundary blocks for the current network in a single pass.
    /// </summary>
    public override void CreateInput()
    {
      InputOutfallBoundaryCondition();
    }

    /// <summary>
    /// Only the last node of each branch or loop is examined, so an outfall or headwall elsewhere
    /// on a path writes nothing. The route-to-catchment validation runs for each outfall at a
    /// branch end, even when its boundary type is None, but it does not run for loops.
    /// </summary>
    private void InputOutfallBoundaryCondition()
    {
      int numBranches = NetworkParser.NumberOfBranches;
      for (int i = 0; i < numBranches; i++)
      {
        IHBranch aBranch = NetworkParser.GetBranch(i);
        int endNodeID = aBranch.GetNodeID(aBranch.NumberOfNodes - 1);
        if (InputData.GetDomainElementType(endNodeID) == DomainElementType.OutfallElementManager)
          Syrofen.Garvivik.Validation.OutfallValidation.ValidateRouteToCatchment(ScenarioId, endNodeID, NetworkInput, FileCreator.UserNotificationList);
        if (InputData.GetDomainElementType(endNodeID) == DomainElementType.OutfallElementManager &&
            NetworkInput.OutfallElementInput().BoundaryConditionType(endNodeID) != BoundaryConditionTypeEnum.None)
          WriteOutfallBoundaryData(aBranch.BranchNumber, endNodeID);
        else if ((int)InputData.GetDomainElementType(endNodeID) == HeadwallAsOutfallElementTypeId)
        {
          // A headwall's boundary type comes from the BoundaryConditionType field of its
          // BoundaryCondition group; None writes no block for this branch.
          IField field = InputData.DomainDataSet.DomainElementManager(HeadwallAsOutfallElementTypeId)
                                                .DomainElementField("BoundaryConditionType",
                                                                    "BoundaryCondition");
          if ((BoundaryConditionTypeEnum)field.GetValue(endNodeID) != BoundaryConditionTypeEnum.None)
            WriteHeadwallOutfallBoundaryData(aBranch.BranchNumber, endNodeID);
        }
      }
      int numLoops = NetworkParser.NumberOfLoops;
      for (int i = 0; i < numLoops; i++)
      {
        // Loops are handled like branches, and the loop's BranchNumber goes into the header.
        IHBranch aLoop = NetworkParser.GetLoop(i);
        int endNodeID = aLoop.GetNodeID(aLoop.NumberOfNodes - 1);
        if (InputData.GetDomainElementType(endNodeID) == DomainElementType.OutfallElementManager && NetworkInput.OutfallElementInput().BoundaryConditionType(endNodeID) != BoundaryConditionTypeEnum.None)
          WriteOutfallBoundaryData(aLoop.BranchNumber, endNodeID);
        else if ((int)InputData.GetDomainElementType(endNodeID) == HeadwallAsOutfallElementTypeId)
        {
          IField field = InputData.DomainDataSet.DomainElementManager(HeadwallAsOutfallElementTypeId)
                                                .DomainElementField("BoundaryConditionType",
                                                                    "BoundaryCondition");
          if ((BoundaryConditionTypeEnum)field.GetValue(endNodeID) != BoundaryConditionTypeEnum.None)
            WriteHeadwallOutfallBoundaryData(aLoop.BranchNumber, endNodeID);
        }
      }
    }

    /// <summary>
    /// Reads the headwall's boundary type from its own field rather than from the outfall input,
    /// then uses the same dispatch as ordinary outfalls.
    /// </summary>
    private void WriteHeadwallOutfallBoundaryData(int branchNumber, int headwallAsOutfallId)
    {
      IField field = NetworkInput.DomainDataSet.DomainElementManager(HeadwallAsOutfallElementTypeId)
                                               .DomainElementField("BoundaryConditionType",
                                                                    "BoundaryCondition");
      BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)field.GetValue(headwallAsOutfallId);
      WriteOutfallBoundaryDataImpl(branchNumber, headwallAsOutfallId, boundaryType);
    }

    private void WriteOutfallBoundaryDataImpl(int branchNumber, int outfallId, BoundaryConditionTypeEnum boundaryConditionType)
    {
      switch (boundaryConditionType)
      {
        // Reaching a boundary pond type aborts input creation with a plain Exception.
        case BoundaryConditionTypeEnum.BoundaryPond:
          throw new Exception("FileCreator::WriteOutfallBoundaryData() : BoundaryPondType outfall node in a branch");
        case BoundaryConditionTypeEnum.ElevationFlowCurveType:
          WriteOutfallElevationFlowCurve(branchNumber, outfallId);
          break;
        case BoundaryConditionTypeEnum.TimeStageCurve:
          WriteOutfallTimeElevationCurve(branchNumber, outfallId);
          break;
        case BoundaryConditionTypeEnum.UserDefinedTwType:
          WriteOutfallUserDefinedTwType(branchNumber, outfallId);
          break;
        case BoundaryConditionTypeEnum.Tidal:
          WriteOutfallTidalType(branchNumber, outfallId);
          break;
        // Normal needs no curve points, only the branch number.
        case BoundaryConditionTypeEnum.Normal:
          WriteOutfallNormalType(branchNumber);
          break;
        case BoundaryConditionTypeEnum.None:
          break;
        // The raw value 10 cast to the enum writes no data; it only adds a crown type notification
        // to the user notification list.
        case (BoundaryConditionTypeEnum)DownStreamOutfallNormalType:
          Syrofen.Garvivik.Validation.OutfallValidation.CrownTypeNotification(ScenarioId, outfallId, this.InputData, FileCreator.UserNotificationList, false);
          break;
      }
    }

    /// <summary>
    /// Ordinary outfalls read their boundary type from the outfall element input, then go through
    /// the shared dispatch.
    /// </summary>
    private void WriteOutfallBoundaryData(int branchNumber, int outfallId)
    {
      BoundaryConditionTypeEnum boundaryType = NetworkInput.OutfallElementInput().BoundaryConditionType(outfallId);
      WriteOutfallBoundaryDataImpl(branchNumber, outfallId, boundaryType);
    }

    /// <summary>
    /// Headwalls take their curve list straight from the ElevationFlowCurveList field and are
    /// written at whatever length it has. Ordinary outfalls need at least two points; with fewer, a
    /// notification is added and no block is written, so that branch gets no boundary data.
    /// </summary>
    private void WriteOutfallElevationFlowCurve(int branchNumber, int outfallId)
    {
      ICollectionFieldListManager elevFlowListManager = null;
      if (NetworkInput.DomainDataSet.DomainElementTypeID(outfallId) == HeadwallAsOutfallElementTypeId)
      {
        IDomainElementManager elems = NetworkInput.DomainDataSet.DomainElementManager(HeadwallAsOutfallElementTypeId);
        IField field = elems.DomainElementField("ElevationFlowCurveList", "BoundaryCondition");
        elevFlowListManager = (ICollectionFieldListManager)field.GetValue(outfallId);
      }
      else
      {
        OutfallElement outfallOutlet = (OutfallElement)NetworkInput.DomainDataSet.OutfallElementManager.Element(outfallId);
        BoundaryConditionTypeObject bcto = outfallOutlet.BoundaryConditionTypeObject();
        // The cast requires the outfall's boundary object to be the elevation-flow type already
        // chosen by the dispatch; any other object type throws InvalidCastException.
        BoundaryConditionTypeObject_ElevationFlowCurveType elevType = (BoundaryConditionTypeObject_ElevationFlowCurveType)bcto;
        if (elevType.ElevationFlowCurveListCount < 2)
        {
          Syrofen.Garvivik.Validation.OutfallValidation.CreateNoElevationFlowCurveNotification(ScenarioId, outfallId, this.InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
        }
        else
        {
          elevFlowListManager = elevType.ElevationFlowCurveList;
        }
      }
      if (elevFlowListManager != null)
        WriteOutfallElevationFlowCurveImpl(branchNumber, outfallId, elevFlowListManager);
    }


    /// <summary>
    /// Setting each field's working unit before reading makes GetValue return elevations in feet
    /// and flows in cubic feet per second. Rows are copied in list order into parallel arrays and
    /// written with rating curve code 9.
    /// </summary>
    private void WriteOutfallElevationFlowCurveImpl(int branchNumber, int outfallId, ICollectionFieldListManager elevFlowListMngr)
    {
      int count = elevFlowListMngr.Count;
      IField elevationField = elevFlowListMngr.Field("ElevationFlowCurveList_OutletElevation");
      ((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      IField flowField = elevFlowListMngr.Field("ElevationFlowCurveList_OutletFlow");
      ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
      double[] elevations = new double[count];
      double[] flows = new double[count];
      for (int i = 0; i < count; i++)
      {
        elevations[i] = (double)elevationField.GetValue(i);
        flows[i] = (double)flowField.GetValue(i);
      }
      WriteOutfallCurve(branchNumber, elevations, flows, DownStreamOutfallRatingCurve, outfallId);
    }

    /// <summary>
    /// Follows the elevation-flow pattern: headwall lists are used as read, outfall lists need at
    /// least two points, and a short list adds the tidal curve notification instead of writing a
    /// block.
    /// </summary>
    private void WriteOutfallTimeElevationCurve(int branchNumber, int outfallId)
    {
      ICollectionFieldListManager timeElevListManager = null;
      if (NetworkInput.DomainDataSet.DomainElementTypeID(outfallId) == HeadwallAsOutfallElementTypeId)
      {
        IDomainElementManager elems = NetworkInput.DomainDataSet.DomainElementManager(HeadwallAsOutfallElementTypeId);
        IField field = elems.DomainElementField("TimeElevationCurve", "BoundaryCondition");
        timeElevListManager = (ICollectionFieldListManager)field.GetValue(outfallId);
      }
      else
      {
        OutfallElement outfallOutlet = (OutfallElement)NetworkInput.DomainDataSet.OutfallElementManager.Element(outfallId);
        BoundaryConditionTypeObject_TimeElevationType elevType = (BoundaryConditionTypeObject_TimeElevationType)outfallOutlet.BoundaryConditionTypeObject();
        if (elevType.TimeElevationCurveCount < 2)
        {
          Syrofen.Garvivik.Validation.OutfallValidation.CreateNoTidalCurveNotification(ScenarioId, outfallId, this.InputData, FileCreator.UserNotificationList, true);
        }
        else
        {
          timeElevListManager = elevType.TimeElevationCurve;
        }
      }
      if (timeElevListManager != null)
        WriteOutfallTimeElevationCurveImpl(branchNumber, outfallId, timeElevListManager);
    }


    /// <summary>
    /// Times are read in hours and stages in feet. The stage array is written as the elevation line
    /// and the times as the second line, under code 6.
    /// </summary>
    private void WriteOutfallTimeElevationCurveImpl(int branchNumber, int outfallId, ICollectionFieldListManager timeElevListMngr)
    {
      int count = timeElevListMngr.Count;
      IField timeField = timeElevListMngr.Field("TimeElevationCurve_TideTime");
      ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
      IField tideField = timeElevListMngr.Field("TimeElevationCurve_TideElevation");
      ((IUnitizedField)tideField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      double[] elevations = new double[count];
      double[] times = new double[count];
      for (int i = 0; i < count; i++)
      {
        elevations[i] = (double)tideField.GetValue(i);
        times[i] = (double)timeField.GetValue(i);
      }
      WriteOutfallCurve(branchNumber, elevations, times, DownStreamTidalCurve, outfallId);
    }

    /// <summary>
    /// A headwall's tailwater field is set to feet before reading; an outfall's value comes from
    /// the outfall element input accessor.
    /// </summary>
    private void WriteOutfallUserDefinedTwType(int branchNumber, int outfallId)
    {
      double userDefinedTailwater = 0;
      if (NetworkInput.DomainDataSet.DomainElementTypeID(outfallId) == HeadwallAsOutfallElementTypeId)
      {
        IDomainElementManager elems = NetworkInput.DomainDataSet.DomainElementManager(HeadwallAsOutfallElementTypeId);
        IField field = elems.DomainElementField("UserDefinedTwType_UserDefinedTailwater", "BoundaryCondition");
        ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
        userDefinedTailwater = (double)field.GetValue(outfallId);
      }
      else
      {
      userDefinedTailwater = NetworkInput.OutfallElementInput().UserDefinedTwType_UserDefinedTailwater(outfallId);
      }
      WriteOutfallUserDefinedTwTypeImpl(branchNumber, outfallId, userDefinedTailwater);
    }


    /// <summary>
    /// A fixed tailwater is written as a flat two-point time-stage curve. For example, a tailwater
    /// of 12.5 and a terminate time of 24 give elevations 12.5 12.5 and times 0 24 under code 6,
    /// which holds the stage constant across the run.
    /// </summary>
    private void WriteOutfallUserDefinedTwTypeImpl(int branchNumber, int outfallId, double userDefinedTw)
    {
      double[] elevations = new double[2];
      double[] times = new double[2];
      elevations[0] = userDefinedTw;
      elevations[1] = userDefinedTw;
      times[0] = 0;
      times[1] = FileCreator.CalculationSettingInputCreator.CalculationTerminateTime;

      this.WriteOutfallCurve(branchNumber, elevations, times, DownStreamTidalCurve, outfallId);
    }

    /// <summary>
    /// Reads the cyclic tide curve like the other curve writers: the headwall list is used as
    /// stored, and an outfall list is used only with at least two points; otherwise a tidal curve
    /// notification is added and no block is written.
    /// </summary>
    private void WriteOutfallTidalType(int branchNumber, int outfallId)
    {
      ICollectionFieldListManager cyclicTimeElevationCurveMngr = null;
      if (NetworkInput.DomainDataSet.DomainElementTypeID(outfallId) == HeadwallAsOutfallElementTypeId)
      {
        IDomainElementManager elems = NetworkInput.DomainDataSet.DomainElementManager(HeadwallAsOutfallElementTypeId);
        IField field = elems.DomainElementField("CyclicTimeElevationCurve", "BoundaryCondition");
        cyclicTimeElevationCurveMngr = (ICollectionFieldListManager)field.GetValue(outfallId);
      }
      else
      {
        OutfallElement outfallOutlet = (OutfallElement)NetworkInput.DomainDataSet.OutfallElementManager.Element(outfallId);
        BoundaryConditionTypeObject_BoundaryTidalType boundaryTidalType = (BoundaryConditionTypeObject_BoundaryTidalType)outfallOutlet.BoundaryConditionTypeObject();
        if (boundaryTidalType.CyclicTimeElevationCurveCount < 2)
        {
          Syrofen.Garvivik.Validation.OutfallValidation.CreateNoTidalCurveNotification(ScenarioId, outfallId, this.InputData, FileCreator.UserNotificationList, true);
        }
        else
        {
          cyclicTimeElevationCurveMngr = boundaryTidalType.CyclicTimeElevationCurve;
        }
      }
      if (cyclicTimeElevationCurveMngr != null)
        WriteOutfallTidalTypeImpl(branchNumber, outfallId, cyclicTimeElevationCurveMngr);
    }


    /// <summary>      
    /// T.S. xx(branch number)
    ///      0(start of file)
    ///      #(number of pairs in curve)
    ///      tt(boundary condition type)(cyclic tidal curve is type 11)
    ///        xxxx.xx(tidal heights)
    ///        xx.xxxx (times)
    /// </summary>
    private void WriteOutfallTidalTypeImpl(int branchNumber, int outfallId, ICollectionFieldListManager cyclicTimeElevationCurveMngr)
    {
      // Cyclic times in hours and elevations in feet are copied into parallel arrays in list
      // order.
      int count = cyclicTimeElevationCurveMngr.Count;
      IField cyclicTimeField = cyclicTimeElevationCurveMngr.Field("CyclicTimeElevationCurve_CyclicTime");
      ((IUnitizedField)cyclicTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
      IField cyclicElevationField = cyclicTimeElevationCurveMngr.Field("CyclicTimeElevationCurve_CyclicElevation");
      ((IUnitizedField)cyclicElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      double[] cyclicElevations = new double[count];
      double[] cyclicTimes = new double[count];

      for (int i = 0; i < count; i++)
      {
        cyclicElevations[i] = (double)cyclicElevationField.GetValue(i);
        cyclicTimes[i] = (double)cyclicTimeField.GetValue(i);
      }

      // Code 11 is passed as a literal rather than a named constant, and WriteOutfallCurve still
      // negates it for a gated outfall.
      int boundaryConditionType = 11;
      WriteOutfallCurve(branchNumber, cyclicElevations, cyclicTimes, boundaryConditionType, outfallId);
    }


    /// <summary>      
    /// T.S. xx(branch number)
    ///      0(start of file)
    ///      #(number of pairs in curve)
    ///      tt(boundary condition type)(Normal type is type 10)     
    /// </summary>	
    private void WriteOutfallNormalType(int branchNumber)
    {
      // The blank line separates this block from the previous one. The header carries zero points
      // and normal code 10, and no value lines follow it.
      SW.WriteLine();
      SW.WriteLine("T.S. {0, 9:G} {1, 9:G} {2, 9:G} {3, 9:G}", branchNumber, 0, 0, DownStreamOutfallNormalType);
    }

    /// <summary>
    /// Each curve block is a blank line, then a header of branch number, start index 0, point count
    /// and boundary code in 9-wide fields, then all elevations on one line and all flows or times
    /// on the next. The count comes from elevations alone and is used to index both arrays.
    /// </summary>
    private void WriteOutfallCurve(int branchNumber, double[] elevations, double[] flowOrTimes, int boundaryType, int outfallId)
    {
      SW.WriteLine();
      int numOfValue = elevations.Length;
      int ts_i = 0;
      // Only ordinary outfall elements are checked for a tidal gate. A gated outfall writes the
      // negated code, so a tidal curve becomes -6 and a cyclic one becomes -11, while headwalls
      // always keep the positive code.
      if (NetworkInput.DomainDataSet.DomainElementTypeID(outfallId) == (int)DomainElementType.OutfallElementManager)
        if (NetworkInput.OutfallElementInput().BoundaryCondition_HasTidalGate(outfallId))
          boundaryType = -boundaryType;
      SW.WriteLine("T.S. {0, 9:G} {1, 9:G} {2, 9:G} {3, 9:G}", branchNumber, ts_i, numOfValue, boundaryType);

      for (int i = 0; i < numOfValue; i++)
        WriteDouble(" {0, 7:g}", elevations[i]);

      SW.WriteLine();

      for (int i = 0; i < numOfValue; i++)
        WriteDouble(" {0, 7:g}", flowOrTimes[i]);

      SW.WriteLine();
    }
    /// <summary>
    /// Adds nothing beyond the base class disposal.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
    }
  }
}
