namespace Syrofen.StormSewer.Support.Profiling
{
  using System;
  using System.Collections.Generic;
  using Syrofen.Calculations.StormSewer.Domain;
  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
  using Syrofen.Support.Library;
  using System.Windows.Forms;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Steema.TeeChart;
  using Steema.TeeChart.Drawing;
  using Steema.TeeChart.Styles;

  /// <summary>
  /// Base for node structures in a profile: places the node by station and adds its RENDATIA, EGL,
  /// maximum RENDATIA and annotation points to chart series.
  /// </summary>
  public abstract class NodeProfileComponentAdapterBase : StormSewerProfileComponentAdapterBase
  {
    #region Fields (2) 

    /// <summary>
    /// Type IDs compared against DomainElementTypeID in IsNegativePressureNode; outfalls always
    /// count as negative-pressure nodes.
    /// </summary>
    private const int OutfallElementTypeID = 301;
    private const int JunctionElementTypeID = 13;
    /// <summary>
    /// Sentinel for an unset value; ApplyMaxRendatiaPoints skips results equal to it and also uses it as
    /// the initial mid station.
    /// </summary>
    private const double InvalidValue = -2.34433324e+08;

    // Cached unitized field for ground elevation
    private IUnitizedField m_GroundElevationField;

    private INodeResultProfileAdapter m_NodeResultProfileAdapter;

    #endregion Fields 

    #region Constructors (1) 

    public NodeProfileComponentAdapterBase(ProfileSettingsElement aprofileSettingsElement,
      int domainElementId,
      IDomainProject domainProject,
      INodeResultProfileAdapter resultProfileAdapter, 
      double aleftStation, 
      int apreviousElementId, 
      int anextElementId, 
      Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
      Unit astationUnit,
      int astationDecimalDigits,
      Unit aelevationUnit,
      int aelevationDecimalDigits,
      Unit adischargeUnit,
      int adischargeDecimalDigits,
      Unit aslopeUnit,
      int aslopeDecimalDigits,
      Unit ariseUnit,
      int ariseDecimalDigits)
      : base(aprofileSettingsElement,
      domainElementId, 
      domainProject, 
      aleftStation, 
      apreviousElementId, 
      anextElementId, 
      elementIdToStationDataMap, 
      astationUnit,
      astationDecimalDigits,
      aelevationUnit, 
      aelevationDecimalDigits, 
      adischargeUnit, 
      adischargeDecimalDigits,
      aslopeUnit,
      aslopeDecimalDigits,
      ariseUnit, 
      ariseDecimalDigits) 
    {
      m_NodeResultProfileAdapter = resultProfileAdapter;
      // Only a node with an upstream neighbour is pushed to start at the station passed in, never
      // left of where initialization placed it; the right station is then kept at left plus
      // Length.
      if (PreviousElementID > 0)
      {
        ProfileComponent.LeftStation = Math.Max(aleftStation, ProfileComponent.LeftStation);
        ProfileComponent.RightStation = ProfileComponent.LeftStation + this.Length;
      }
    }

    #endregion Constructors 

    #region Properties (4) 

    public abstract double TopElevation { get; }
    /// <summary>
    /// The ground elevation field is looked up once and cached; the value itself is read fresh on
    /// every call.
    /// </summary>
    public virtual double GroundElevation
    {
      get
      {
        if (m_GroundElevationField == null)
        {
           m_GroundElevationField = (IUnitizedField)
            DomainElementManager.DomainElementField("Physical_GroundElevation", "Physical");
        }
        return GetUnitizedFieldValue(m_GroundElevationField, DomainElement.Id, ProfileUnitType.Elevation); 
      }
    }

    protected virtual bool SupportsEnergyGradeLine
    {
      get
      {
        return true;
      }
    }

    public virtual double InvertElevation
    {
      get 
      {
        return GetUnitizedInvertElevationForNodeId(DomainElement.Id);
      }
    }

    #endregion Properties 

    #region Methods (24) 

    // Public Methods (6) 
 
    public override double GetCenterOfStructure()
    {
      // Midpoint of the drawn structure, e.g. stations 100 and 104 give 102.
      return (ProfileComponent.LeftStation + ProfileComponent.RightStation) / 2;
    }

    public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
    {
      ApplyRendatiaPointsAtTime(atime, true, areaPointCollection, linePointCollection);
    }

    /// <summary>
    /// Adds RENDATIA points across the structure, at most three area points and two line points; nothing
    /// is added when the node is inactive, the field is missing or either value is NaN.
    /// </summary>
    public override void ApplyRendatiaPointsAtTime(int atime, bool adaptersAreLeftToRight, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
    {
      if (IsActive(DomainElement.Id))
      {
        IUnitizedField atimeField = GetHydraulicGradeLineInField();
        if (atimeField == null)
        {
          return;
        }

        double rendatiaValueLeft = this.GetUnitizedFieldValue(atimeField,
          DomainElement.Id, ProfileUnitType.Elevation);

        atimeField = GetHydraulicGradeLineOutField();

        double rendatiaValueRight = this.GetUnitizedFieldValue(atimeField,
          DomainElement.Id, ProfileUnitType.Elevation);

        if (double.IsNaN(rendatiaValueLeft) || double.IsNaN(rendatiaValueRight))
        {
          return;
        }

        bool flowLeftToRight = IsFlowLeftToRight();

        // When the element's own orientation differs from the adapter ordering, the in and out
        // values are exchanged so the pipe-in value lands on the left point.
        double pipeINRendatiaValue = this.LeftIsUpstream ^ adaptersAreLeftToRight ? rendatiaValueRight : rendatiaValueLeft;
        double pipeOUTRendatiaValue = this.LeftIsUpstream ^ adaptersAreLeftToRight ? rendatiaValueLeft : rendatiaValueRight;

        // Reverse pipeINRendatiaValue and pipeOUTRendatiaValue when needed.
        SwapOnCondition(!flowLeftToRight, ref pipeINRendatiaValue, ref pipeOUTRendatiaValue);

        //Hack to skip this for false positive nodes
        if (!IsNegativePressureNode())
        {
          // Make sure RENDATIA points do not get clipped to invert elevations.
          pipeINRendatiaValue = pipeINRendatiaValue <= ProfileComponent.LeftInvert ? ProfileComponent.LeftInvert : pipeINRendatiaValue;
          pipeOUTRendatiaValue = pipeOUTRendatiaValue <= ProfileComponent.RightInvert ? ProfileComponent.RightInvert : pipeOUTRendatiaValue;
        }

        double topStructureElevation = TopElevation;
        double pipeINRendatiaValueCapped = pipeINRendatiaValue;
        double pipeOUTRendatiaValueCapped = pipeOUTRendatiaValue;

        //Hack to skip this for false positive nodes
        if (!IsNegativePressureNode())
        {
          // The area fill is capped at the structure top while the line keeps the uncapped values,
          // so the line can rise above the top.
          pipeINRendatiaValueCapped = pipeINRendatiaValue <= topStructureElevation ? pipeINRendatiaValue : topStructureElevation;
          pipeOUTRendatiaValueCapped = pipeOUTRendatiaValue <= topStructureElevation ? pipeOUTRendatiaValue : topStructureElevation;
        }

        // Where the RENDATIA crosses the top elevation, an extra area point at the crossing closes the
        // fill along the top; an offset of zero means there is no crossing inside the structure.
        double intersectionXOffset = FindXOffsetForRENDATIAIntersectWithTopElevation(topStructureElevation,
                                                                                Length,
                                                                                pipeINRendatiaValue,
                                                                                pipeOUTRendatiaValue);

        // Min/Max keep the in station left of the out station even when Length is negative, with
        // both points pulled inward by STATION_TOLERANCE.
        double pipeINStation = Math.Min(ProfileComponent.LeftStation + STATION_TOLERANCE,
                                     ProfileComponent.RightStation - STATION_TOLERANCE);

        double pipeOUTStation = Math.Max(ProfileComponent.LeftStation + STATION_TOLERANCE,
                                     ProfileComponent.RightStation - STATION_TOLERANCE);

        areaPointCollection.Add(new GeometryPoint(Math.Round(pipeINStation, 5),
                                                  pipeINRendatiaValueCapped));

        if (intersectionXOffset > 0)
        {
          areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation +
                                                               intersectionXOffset, 5), 
                                                    topStructureElevation));
        }

        linePointCollection.Add(new GeometryPoint(Math.Round(pipeINStation, 5), 
                                                  pipeINRendatiaValue));

        // Need to skip OUT RENDATIA point for reverse ground manholes, because zero length manholes have
        // a negative length for reverse-ground manholes.
        if (!MathLibrary.EqualsWithinPercent(ProfileComponent.RightStation, ProfileComponent.LeftStation, 0.0001))
        {
          areaPointCollection.Add(new GeometryPoint(Math.Round(pipeOUTStation, 5),
                                                    pipeOUTRendatiaValueCapped));
          linePointCollection.Add(new GeometryPoint(Math.Round(pipeOUTStation, 5),
                                                    pipeOUTRendatiaValue));
        }
      }
    }

    /// <summary>
    /// True for outfalls, and for junctions whose pressure-head result is zero or below;
    /// GVFPressureEngine results are tried first, then CivilStormDynamicEngine. Returns false when
    /// neither has results for the active scenario.
    /// </summary>
    protected bool IsNegativePressureNode()
    {
      //if it's an outfall element it is a negative pressure node
      if (DomainElement.DomainElementTypeID == OutfallElementTypeID)
         {
      return true;
      }

      // if it's junction element, see if it a negative pressure node from the rendatia_in results,
      // in which case, this is a false positive node and we hide it
      if(DomainElement.DomainElementTypeID == JunctionElementTypeID)
         {
         IField rendatiaField = Project.DomainDataSet.FieldManager.ResultField("PressureJunctionResults_PressureHead", 
               "GVFPressureEngine", "PressureJunctionResults");
         if (rendatiaField == null 
            || !((IResultField)rendatiaField).HasResults(ActiveScenarioID)) 
            {
            rendatiaField = Project.DomainDataSet.FieldManager.ResultField("PressureJunctionResults_PressureHead", 
               "CivilStormDynamicEngine", "PressureJunctionResults");
            }
         if (rendatiaField == null 
            || !((IResultField)rendatiaField).HasResults(ActiveScenarioID)) 
               {
               return false; 
               }
      
         bool returnValue = (double)rendatiaField.GetValue(DomainElement.Id) <= 0 ? true : false;
         
         if (returnValue)
            {
            return returnValue; 
            }
         }

      return false; 
      }

    public override void ApplyEglPointsAtTime(int atime, ref GeometryPointCollection pointCollection)
    {
      ApplyEglPointsAtTime(atime, true, ref pointCollection);
    }

    /// <summary>
    /// Adds EGL points; without EGL support both points sit at the invert. A NaN in-value borrows
    /// the out-value, while a NaN out-value adds no points.
    /// </summary>
    public override void ApplyEglPointsAtTime(int atime, bool adaptersAreLeftToRight, ref GeometryPointCollection pointCollection)
    {
      if (IsActive(DomainElement.Id))
      {
        double inValue = InvertElevation;
        double outValue = InvertElevation;
        
        if (SupportsEnergyGradeLine)
        {
          IUnitizedField atimeField = GetEnergyGradeLineInField();
          if (atimeField == null)
          {
            return;
          }

          inValue = this.GetUnitizedFieldValue(atimeField,
                                                        DomainElement.Id, ProfileUnitType.Elevation);
          
          atimeField = GetEnergyGradeLineOutField();

          outValue = this.GetUnitizedFieldValue(atimeField,
            DomainElement.Id, ProfileUnitType.Elevation);

          if (double.IsNaN(outValue))
          {
            return;
          }

          // Only extrapolate one of in or out
          // if there are results.
          if(double.IsNaN(inValue))
          {
            inValue = outValue;
          }

          bool flowLeftToRight = IsFlowLeftToRight();

          // Reverse inValue and outValue when needed.
          SwapOnCondition(!flowLeftToRight, ref inValue, ref outValue);
        }

        // Must account for elements that are drawn in reverse.
        if (LeftIsUpstream ^ adaptersAreLeftToRight)
        {
           {
           pointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - STATION_TOLERANCE, 5),
                                                     inValue));

          // Need to skip OUT RENDATIA point for reverse ground manholes, because zero length manholes have
          // a negative length for reverse-ground manholes.
          if (!MathLibrary.EqualsWithinPercent(ProfileComponent.RightStation, ProfileComponent.LeftStation, 0.0001))
          {
              pointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + STATION_TOLERANCE, 5), 
                                                    outValue));
          }
          }
        }
        else
        {
            {
          pointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + STATION_TOLERANCE, 5),
                                                     inValue));

          // Need to skip OUT RENDATIA point for reverse ground manholes, because zero length manholes have
          // a negative length for reverse-ground manholes.
          if (!MathLibrary.EqualsWithinPercent(ProfileComponent.RightStation, ProfileComponent.LeftStation, 0.0001))
          {
              pointCollection.Add(new GeometryPoint(Math.Round(
                                                        ProfileComponent.RightStation - STATION_TOLERANCE, 5),
                                                      outValue));
          }
          }
        }
      }
    }

    public override void ApplyMaxRendatiaPoints(Line aLine, IDomainDataSet domainDataSet)
    {
      if (IsActive(DomainElement.Id))
      {
        IUnitizedField atimeField = GetMaxHydraulicGradeLineField();
        if (atimeField == null)
        {
          return;
        }

        double rendatiaValue =  this.GetUnitizedFieldValue(atimeField,
          DomainElement.Id, ProfileUnitType.Elevation);

        // Both the sentinel and NaN mean there is no maximum RENDATIA to plot.
        if (rendatiaValue == InvalidValue ||
            Double.IsNaN(rendatiaValue))
        {
          return;
        }

        double midStation = InvalidValue;
        if (!MathLibrary.EqualsWithinPercent(ProfileComponent.RightStation, ProfileComponent.LeftStation, 0.0001))
        {
          // Stations are rounded to 3 places before averaging, e.g. 100.0004 and 104.0006 give
          // 102.0; a zero-length node uses its left station.
          midStation = (Math.Round(ProfileComponent.RightStation, 3) + Math.Round(ProfileComponent.LeftStation, 3));
          midStation /= 2;
        }
        else
        {
          midStation = Math.Round(ProfileComponent.LeftStation, 3);
        }

        if(rendatiaValue != InvalidValue &&
            !Double.IsNaN(rendatiaValue))
        {
          aLine.Add(midStation, rendatiaValue);
        }
      }
    }

    protected virtual IUnitizedField GetEnergyGradeLineInField()
    {
      return ResultProfileAdapter.GetEnergyGradeLineInField((IDomainElementManager)DomainElement.Manager);
    }

    protected virtual IUnitizedField GetEnergyGradeLineOutField()
    {
      return ResultProfileAdapter.GetEnergyGradeLineOutField((IDomainElementManager)DomainElement.Manager);
    }

    protected virtual IUnitizedField GetHydraulicGradeLineInField()
    {
      return ResultProfileAdapter.GetHydraulicGradeLineInField((IDomainElementManager)DomainElement.Manager);
    }

    protected virtual IUnitizedField GetHydraulicGradeLineOutField()
    {
      return ResultProfileAdapter.GetHydraulicGradeLineOutField((IDomainElementManager)DomainElement.Manager);
    }

    protected virtual IUnitizedField GetMaxHydraulicGradeLineField()
    {
      return ResultProfileAdapter.GetMaxHydraulicGradeLineField((IDomainElementManager)DomainElement.Manager);
    }

    /// <summary>
    /// Top and invert are flat across the node. A user-defined station centres the node on it; the
    /// first node of a profile is centred on its initial left station; otherwise the left station
    /// is kept.
    /// </summary>
    protected override void InitializeProfileComponent()
    {
      ProfileComponent.LeftTopElevation = TopElevation;
      ProfileComponent.RightTopElevation = ProfileComponent.LeftTopElevation;
      ProfileComponent.GroundSingleElevation = GroundElevation;
      ProfileComponent.LeftInvert = InvertElevation;
      ProfileComponent.RightInvert = ProfileComponent.LeftInvert;
      if (ElementIDToStationDataMap.ContainsKey(DomainElement.Id))
      {
        ProfileComponent.LeftStation = ElementIDToStationDataMap[DomainElement.Id].UserDefinedStation;
        ProfileComponent.LeftStation -= (Length/2);
      }
      else if (PreviousElementID <= 0)
      {
        ProfileComponent.LeftStation -= Length / 2;
      }

      ProfileComponent.RightStation = ProfileComponent.LeftStation + Length;
    }

    public override void ApplyAnnotationTablePointsAtTime(int atime, Line aline, bool hasResults)
    {
      GeometryPoint[] pointsArray;
      string[] labels;

      GetAnnotationTablePointsAtTimeData(atime, hasResults, out pointsArray, out labels);

      for (int i = 0; i < pointsArray.Length; i++)
      {
        aline.Add(pointsArray[i].X, pointsArray[i].Y);
        aline.Labels.Add(labels[i]);
      }
    }
    
    public override void ApplyAnnotationTablePointsAtTime(int time, ScaledProfileDrawingData drawingData, bool hasResults)
    {
      GeometryPoint[] pointsArray;
      string[] labels;

      GetAnnotationTablePointsAtTimeData(time, hasResults, out pointsArray, out labels);

      DrawingColor black = new DrawingColor(0, 0, 0, 255);

      for (int index = 0; index < pointsArray.Length; index++)
      {
        drawingData.AddText(pointsArray[index], black, labels[index], labels[index].Length);
      }
    }

    // Protected Methods (8) 

    /// <summary>
    /// Determines if the flow direction is from left to right for
    /// structures with in and out values.  Thus, is this structure draining from its left side 
    /// to its right side.
    /// 
    /// The given structure needs to be upstream of something to determine this.  
    /// Using the most upstream structure is the convention used.
    /// </summary>
    /// <returns></returns>
    protected bool IsFlowLeftToRight()
    {
      bool flowLeftToRight = true;

      // We either have a single-node profile, which is a special case of an upstream node,
      // or this is upstream node of a profile with at least two nodes.
      if (PreviousElementID > 0)
      {
        IDomainElement element = GetElementFromId(PreviousElementID);

        // Only set flow direction if we have a link upstream.
        if (element.DomainElementType().DomainElementShapeType() == DomainElementShapeType.Polyline)
        {
          IScenario activeScenario = Project.DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
          IResultTimeVariantField dirField = Project.DomainDataSet.FieldManager.ResultField("LandaVioion", activeScenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"), "HMIStandardResultRecord") as IResultTimeVariantField;

          IField startNodeIDField = ((IDomainElementManager)element.Manager).DomainElementField(
            "HMITopologyStartNodeID",
            "HMIDataSetTopology");

          LandaVioion dir = (LandaVioion)dirField.GetValue(PreviousElementID);
          // A missing or negligible flow has no direction.
          IUnitizedField flowField = (IUnitizedField)GetResultField("BasicFlowResults_Flow", "BasicFlowResults");
          double flow = flowField.GetDoubleValue(PreviousElementID);
          if (double.IsNaN(flow) || Math.Abs(flow) <= SMALL_FLOW)
          {
            dir = LandaVioion.NoFlow;
          }

          if (dir != LandaVioion.NoFlow)
          {
            flowLeftToRight = dir == LandaVioion.Positive;
          }

          // Need to invert flow direction when the upstream link is drawn backwards.
          int startNodeID = (int)startNodeIDField.GetValue(PreviousElementID);
          if (startNodeID == DomainElement.Id)
          {
            flowLeftToRight = !flowLeftToRight;
          }
        }
      }

      if (!LeftIsUpstream)
      {
        flowLeftToRight = !flowLeftToRight;
      }

      return flowLeftToRight;
    }

    /// <summary>
    /// Switches two field values if the passed in condition is true.
    /// </summary>
    /// <param name="condition"></param>
    /// <param name="val1"></param>
    /// <param name="val2"></param>
    protected void SwapOnCondition(bool condition, ref double val1, ref double val2)
    {
      if (condition)
      {
        double tempVal = val1;
        val1 = val2;
        val2 = tempVal;
      }
    }

    /// <summary>
    /// Distance from the left end where a straight line from rendatiaValueLeft to rendatiaValueRight meets
    /// topElevation; 0 if outside (0, length). E.g. top 10, RENDATIA 8 to 12 over length 4 gives slope 1
    /// and offset 2.
    /// </summary>
    protected double FindXOffsetForRENDATIAIntersectWithTopElevation(double topElevation, double length, double rendatiaValueLeft, double rendatiaValueRight)
    {
      double xOffset = 0;
      double slope = (rendatiaValueRight - rendatiaValueLeft) / length;
      double intercept = rendatiaValueLeft;
      double intersection = (topElevation - intercept) / slope;

      if (intersection < length && intersection > 0)
      {
        xOffset = intersection;
      }

      return xOffset;
    }

    /// <summary>
    /// Four labels stacked at the node centre: id and label, ground, invert and station, at fixed
    /// heights 42.5, 32.5, 22.5 and 12.5 in the annotation table.
    /// </summary>
    private void GetAnnotationTablePointsAtTimeData(int time, bool hasResults, out GeometryPoint[] points, out string[] labels)
    {
      points = new GeometryPoint[4];
      labels = new string[4];

      double centerStation = (ProfileComponent.LeftStation + ProfileComponent.RightStation) / 2;

      points[0] = new GeometryPoint(centerStation, 42.5);
      labels[0] = DomainElement.Id + " \\ " + DomainElement.Label;

      points[1] = new GeometryPoint(centerStation, 32.5);
      labels[1] = RoundValueToString(GroundElevation, ProfileComponent.ElevationDecimalDigits);

      points[2] = new GeometryPoint(centerStation, 22.5);
      labels[2] = RoundValueToString(InvertElevation, ProfileComponent.ElevationDecimalDigits);

      points[3] = new GeometryPoint(centerStation, 12.5);
      labels[3] = RoundValueToString(centerStation, ProfileComponent.StationDecimalDigits);
    }

    #endregion Methods

    protected INodeResultProfileAdapter ResultProfileAdapter
    {
      get { return m_NodeResultProfileAdapter; }
    }
  }
}
