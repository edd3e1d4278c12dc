/*
 * Serves two time-varying link result fields, depth and depth-to-rise ratio, by reading
 * dynamic-engine output for a scenario and converting it per link. Each public entry point opens
 * the scenario's output reader, calls InitializeLinkState to record the element type and whether
 * the link is closed, then dispatches on the field name to a single-value, over-time,
 * multi-element or min/max helper. Gutter results are used as depth directly, while middle-section
 * link results have an elevation offset subtracted and are capped at the closed-link rise. Ratios
 * divide depth by the unified rise field and multiply by 100, clamped to 100 for closed links. The
 * element type and closed flag are instance fields overwritten on every call, so helpers see the
 * state of the most recent InitializeLinkState call.
 */
using System;
using System.Linq;

using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Support.Support;

using DynamicsEngineID = Syrofen.Calculations.Dynamic.Domain.DynamicsEngineID;

namespace Syrofen.Calculations.Dynamic.Domain
{
  /// <summary>
  /// This class is used to get data for standard link depth rise ratio
  /// and standard link depth fields
  /// </summary>
  public class StandardLinkDepthRecordDataBroker : FLDResultRecordDataBrokerBase
  {
    #region Constructors

    /// <summary>
    /// Registers the topology start and stop node ID fields with the field cache under the base
    /// record name and keeps their indices. GetCrossSectionID later reads these fields back through
    /// FieldCache by those indices.
    /// </summary>
    public StandardLinkDepthRecordDataBroker(FLDResultDataConnection resultDataConnection)
      : base(resultDataConnection, "StandardLinkDepthResults")
    {
      START_NODE_ID_FLD = FieldCache.AddField("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative,
                                              DomainElementType.BaseLinkElementManager);
      STOP_NODE_ID_FLD = FieldCache.AddField("HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative,
                                             DomainElementType.BaseLinkElementManager);
    }

    #endregion //Constructors

    #region field data access methods

    /// <summary>
    /// Reads one value at one time step. Returns NaN when the scenario's output is not open or the
    /// link is not valid in it. Throws IndexOutOfRangeException for any field name other than the
    /// two handled here.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName,
                                    int timeStep)
    {
      DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
      if (reader.IsOpen() && reader.IsLinkValid(elementID))
      {
        // Must run before the dispatch. The helpers branch on DomainType and CalcDepthRiseRatio
        // reads m_IsClosedLink, and this call sets both for the element.
        InitializeLinkState(elementID);
        switch (fieldTypeName)
        {
          case "StandardLinkDepthResults_StandardLinkDepthRiseRatio":
            return GetDepthRise(reader, elementID, timeStep, scenarioID);

          case "StandardLinkDepthResults_StandardLinkDepth":
            return GetDepth(reader, elementID, timeStep, scenarioID);

          default:
            throw new IndexOutOfRangeException();
        }
      }
      return Double.NaN;
    }

    /// <summary>
    /// Same checks and dispatch as GetValue, but returns one value per time step. When the output
    /// is unavailable it falls back to the base class's NaN array for the scenario.
    /// </summary>
    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
      if (reader.IsOpen() && reader.IsLinkValid(elementID))
      {
        InitializeLinkState(elementID);
        switch (fieldTypeName)
        {
          case "StandardLinkDepthResults_StandardLinkDepthRiseRatio":
            return GetDepthRiseOverTime(reader, elementID, scenarioID);

          case "StandardLinkDepthResults_StandardLinkDepth":
            return GetDepthOverTime(reader, elementID, scenarioID);

          default:
            throw new IndexOutOfRangeException();
        }
      }
      return NaNDoubleArray(scenarioID);
    }

    /// <summary>
    /// Link state is taken from the first ID only, so the whole collection is treated with that
    /// element's type and closed flag; the collection must therefore be non-empty. An unrecognized
    /// field name leaves the result null instead of throwing.
    /// </summary>
    protected override IHmIDToDoubleDictionary GetValuesForValidElementIDs(HmIDCollection elementIDs,
                                                                           int scenarioID, string fieldTypeName,
                                                                           int timeStep)
    {
      DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);

      IHmIDToDoubleDictionary valueHashtable = null;
      this.InitializeLinkState(elementIDs[0]);

      switch (fieldTypeName)
      {
        case "StandardLinkDepthResults_StandardLinkDepthRiseRatio":
          valueHashtable = GetDepthRises(reader, elementIDs, timeStep, scenarioID);
          break;

        case "StandardLinkDepthResults_StandardLinkDepth":
          valueHashtable = GetDepths(reader, elementIDs, timeStep, scenarioID);
          break;
      }

      return valueHashtable;
    }

    /// <summary>
    /// As in the multi-element path, the first ID sets the link state. The ref parameters are
    /// passed on as out, so the chosen helper overwrites them. For an unknown field name they are
    /// left as given and false is returned.
    /// </summary>
    protected override bool GetMinMaxValues(int scenarioID, HmIDCollection ids, string fieldTypeName,
                                            HmIDCollection domainElementTypeIDs, ref double max, ref double min)
    {
      bool res = false;
      this.InitializeLinkState(ids[0]);

      switch (fieldTypeName)
      {
        case "StandardLinkDepthResults_StandardLinkDepthRiseRatio":
          res = GetDepthRiseMinMax(scenarioID, ids, out max, out min);
          break;

        case "StandardLinkDepthResults_StandardLinkDepth":
          res = GetDepthMinMax(scenarioID, ids, out max, out min);
          break;
      }

      return res;
    }

    #endregion //field data access methods

    #region private helper methods

    /// <summary>
    /// For SWMM5 the gutter depth is used as the depth directly. Otherwise the middle-section value
    /// is wrapped in a one-entry dictionary, so the multi-element path applies the offset and rise
    /// cap, and the single entry is read back.
    /// </summary>
    private double GetDepthRise(DWOutputReader reader, int elementID, int timeStep, int scenarioID)
    {
      if (this.DomainType == (int) DynamicsEngineID.SWMM5)
      {
        double gutterDepth =
          reader.LinkResults.GetDoubleGutterResult(timeStep, elementID, GutterResultFields.Depth);
        return GetGutterDepthRiseRatio(elementID, scenarioID, gutterDepth);
      }

      double linkDepth =
        reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Depth, 
                                                     SectionPositions.MiddleSection);

      HmIDToDoubleHashtable depths = new HmIDToDoubleHashtable(1);
      depths[elementID] = linkDepth;
      return GetLinkDepthRises(new HmIDCollection(new[] {elementID}), scenarioID, 
                               depths, timeStep)[elementID];
    }

    /// <summary>
    /// Over-time counterpart of GetDepthRise. For non-SWMM5 types the link series goes through
    /// GetLinkDepthRiseOverTime, which subtracts the middle elevation but does not cap at the
    /// closed-link rise.
    /// </summary>
    private double[] GetDepthRiseOverTime(DWOutputReader reader, int elementID, int scenarioID)
    {
      if (this.DomainType == (int) DynamicsEngineID.SWMM5)
      {
        double[] gutterDepths =
          reader.LinkResults.GetDoubleGutterResultOverTime(elementID, GutterResultFields.Depth);
        return GetGutterDepthRiseRatiosOverTime(elementID, scenarioID, gutterDepths);
      }

      double[] linkDepths =
        reader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Depth,
                                                             SectionPositions.MiddleSection);

      return GetLinkDepthRiseOverTime(elementID, scenarioID, linkDepths);
    }

    /// <summary>
    /// Gutters (SWMM5) take the ratio of their gutter depth, as the single-element path does. Returns
    /// null unless the element type matches SWMM5 or HEC_RAS.
    /// </summary>
    private IHmIDToDoubleDictionary GetDepthRises(DWOutputReader reader, HmIDCollection ids,
                                                   int timeStep, int scenarioID)
    {
      IHmIDToDoubleDictionary depthRise;

      if (this.DomainType == (int) DynamicsEngineID.SWMM5)
      {
        IHmIDToDoubleDictionary gutterDepths =
          reader.LinkResults.GetDoubleGutterResults(timeStep, ids, GutterResultFields.Depth);
        HmIDToDoubleHashtable gutterRatios = new HmIDToDoubleHashtable(ids.Count);
        for (int j = 0; j < ids.Count; j++)
        {
          // Each gutter's ratio fetches its own rise through GetGutterDepthRiseRatio, so there is
          // one field lookup per ID.
          gutterRatios[ids[j]] = GetGutterDepthRiseRatio(ids[j], scenarioID, gutterDepths[ids[j]]);
        }
        depthRise = gutterRatios;
      }
      else if (this.DomainType == (int) DynamicsEngineID.HEC_RAS)
      {
        IHmIDToDoubleDictionary linkDepths =
          reader.LinkResults.GetDoubleLinkResults(timeStep, ids, SectionResultFields.Depth, 
          SectionPositions.MiddleSection);
        // HEC_RAS link values go through the offset-and-cap path in GetLinkDepths before division
        // by the rise.
        depthRise = GetLinkDepthRises(ids, scenarioID, linkDepths, timeStep);
      }
      else
      {
        depthRise = null;
      }

      return depthRise;
    }

    /// <summary>
    /// Turns raw middle-section values into depths with GetLinkDepths, then divides each by the
    /// unified rise from GetRiseData. The rise array is index-aligned with ids, so rises[j] belongs
    /// to ids[j]. Example: a depth of 0.6 over a rise of 0.8 gives 75.
    /// </summary>
    private IHmIDToDoubleDictionary GetLinkDepthRises(HmIDCollection ids, int scenarioID,
                                                      IHmIDToDoubleDictionary elevations, int timeStep)
    {
      IHmIDToDoubleDictionary depths = GetLinkDepths(ids, scenarioID, elevations, timeStep);
      HmIDToDoubleHashtable depthRises = new HmIDToDoubleHashtable(ids.Count);

      double[] rises = new double[ids.Count];
      GetRiseData(scenarioID, ids, out rises);

      for (int j = 0; j < ids.Count; j++)
      {
        depthRises[ids[j]] = CalcDepthRiseRatio(depths[ids[j]], rises[j]);
      }

      return depthRises;
    }

    /// <summary>
    /// Scans every time step of the scenario for all IDs and keeps the largest and smallest ratio.
    /// HEC_RAS reads link depths and subtracts the middle-section elevation offset; any other type
    /// reads gutter depths with no offset. No cap at the closed-link rise is applied here, unlike
    /// GetLinkDepths, so only CalcDepthRiseRatio's 100 clamp limits closed links.
    /// </summary>
    private bool GetDepthRiseMinMax(int scenarioID, HmIDCollection ids, out double max,
                                    out double min)
    {
      DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);

      // The bounds are seeded at opposite extremes so the first computed ratio replaces both.
      max = double.MinValue;
      min = double.MaxValue;

      // When the stored element type equals the base link manager ID, no range is produced and
      // false is returned with the seeded values.
      if (this.DomainType == (int) DomainElementType.BaseLinkElementManager)
      {
        return false;
      }

      double[] elevations, linkRises;
      GetRiseData(scenarioID, ids, out linkRises);

      FLDResultLibrary.GetElevationOffsets(FLDResultDataConnection, scenarioID,
                                                 ids, SectionPositions.MiddleSection, out elevations);

      for (int i = 0; i < reader.Footer.NumberOfTimeSteps; i++)
      {
          IHmIDToDoubleDictionary sectionDepths;
          if (this.DomainType == (int)DynamicsEngineID.HEC_RAS)
          {
              sectionDepths =
                  reader.LinkResults.GetDoubleLinkResults(i, ids, SectionResultFields.Depth,
                  SectionPositions.MiddleSection);
          }
          else
          {
              sectionDepths =
                  reader.LinkResults.GetDoubleGutterResults(i, ids, GutterResultFields.Depth);
          }
  
          for (int j = 0; j < ids.Count; j++)
        {
          // The elevations array is aligned with ids by index, so elevations[j] is the offset for
          // ids[j].
          double offset = this.DomainType == (int)DynamicsEngineID.HEC_RAS ? elevations[j] : 0;
          double val = CalcDepthRiseRatio(sectionDepths[ids[j]] - offset, linkRises[j]);
          max = Math.Max(val, max);
          min = Math.Min(val, min);
        }
      }

      // The bounds are still at their seed only when no ratio was computed, for example when there
      // are zero time steps. Both bounds then become 0.
      if (max == double.MinValue)
      {
        max = min = 0;
      }

      return true;
    }

    /// <summary>
    /// Fills linkRises with the unified rise derived result for each ID, in the same order as ids,
    /// so callers can index rises and ids together.
    /// </summary>
    private void GetRiseData(int scenarioID, HmIDCollection ids, out double[] linkRises)
    {
      DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
      linkRises = new double[ids.Count];

      for (int i = 0; i < ids.Count; i++)
      {
        IResultNonTimeVariantField resultField = (IResultNonTimeVariantField)FLDResultDataConnection.DomainDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults");
        double rise = (double) resultField.GetValue(ids[i], scenarioID);
        linkRises[i] = rise;
      }
    }

    /// <summary>
    /// The series passed in is treated as elevations: each value has the link's middle elevation
    /// subtracted before division by the unified rise. Example: 11.2 minus 10.0 over a rise of 1.5
    /// gives 80.
    /// </summary>
    private double[] GetLinkDepthRiseOverTime(int elementID, int scenarioID, double[] elevations)
    {
      IResultNonTimeVariantField resultField = (IResultNonTimeVariantField)FLDResultDataConnection.DomainDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults");
      double rise = (double) resultField.GetValue(elementID, scenarioID);
      DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
      double elevation = FLDResultLibrary.GetLinkMiddleElevation(reader, elementID);

      double[] depthRise = new double[elevations.Length];
      for (int i = 0; i < elevations.Length; i++)
      {
        depthRise[i] = CalcDepthRiseRatio(elevations[i] - elevation, rise);
      }

      return depthRise;
    }

    /// <summary>
    /// Gutter depths are divided by the rise as they are, with no offset. The rise is looked up
    /// once for the whole series.
    /// </summary>
    private double[] GetGutterDepthRiseRatiosOverTime(int elementID, int scenarioID, double[] depths)
    {
      IResultNonTimeVariantField resultField = (IResultNonTimeVariantField)FLDResultDataConnection.DomainDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults");
      double rise = (double) resultField.GetValue(elementID, scenarioID);
      double[] depthRiseRatios = new double[depths.Length];

      for (int i = 0; i < depths.Length; i++)
      {
        depthRiseRatios[i] = CalcDepthRiseRatio(depths[i], rise);
      }

      return depthRiseRatios;
    }

    /// <summary>
    /// Single-value form of the gutter ratio. It uses the same unified rise field as the over-time
    /// and multi-element gutter paths.
    /// </summary>
    private double GetGutterDepthRiseRatio(int elementID, int scenarioID, double depth)
    {
      IResultNonTimeVariantField resultField = (IResultNonTimeVariantField)FLDResultDataConnection.DomainDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults");
      double rise = (double)resultField.GetValue(elementID, scenarioID);
      return CalcDepthRiseRatio(depth, rise);
    }

    /// <summary>
    /// Gives the percentage of the rise that is filled. Example: a depth of 1.0 over a rise of 0.8
    /// gives 125, which is clamped to 100 for a conduit or pressure pipe but kept for open links. A
    /// zero rise yields infinity for a positive depth, which the closed clamp also reduces to 100.
    /// A zero depth over a zero rise yields NaN, which passes through because NaN &gt; 100 is
    /// false.
    /// </summary>
    private double CalcDepthRiseRatio(double depth, double rise)
    {
      double ratio = (depth / rise) * 100;
      if (this.m_IsClosedLink && ratio > 100)
      {
        ratio = 100;
      }

      return ratio;
    }

    /// <summary>
    /// SWMM5 returns the gutter depth unchanged. Other types wrap the middle-section value so
    /// GetLinkDepths subtracts the offset and applies the rise cap.
    /// </summary>
    private double GetDepth(DWOutputReader reader, int elementID, int timeStep, int scenarioID)
    {
      if (this.DomainType == (int) DynamicsEngineID.SWMM5)
      {
        return reader.LinkResults.GetDoubleGutterResult(timeStep, elementID, GutterResultFields.Depth);
      }

      double elevation =
        reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Depth, 
                                                     SectionPositions.MiddleSection);

      HmIDToDoubleHashtable elevations = new HmIDToDoubleHashtable(1);
      elevations[elementID] = elevation;
      return GetLinkDepths(new HmIDCollection(new[] {elementID}), scenarioID, 
                           elevations, timeStep)[elementID];
    }

    /// <summary>
    /// Over-time form: SWMM5 returns the gutter series as read; otherwise GetLinkDepthsOverTime
    /// converts the middle-section series.
    /// </summary>
    private double[] GetDepthOverTime(DWOutputReader reader, int elementID, int scenarioID)
    {
      if (this.DomainType == (int) DynamicsEngineID.SWMM5)
      {
        return reader.LinkResults.GetDoubleGutterResultOverTime(elementID, GutterResultFields.Depth);
      }

      double[] linkElevations =
        reader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Depth, 
                                                             SectionPositions.MiddleSection);

      return GetLinkDepthsOverTime(elementID, scenarioID, linkElevations);
    }

    /// <summary>
    /// Unlike GetDepthRises, every type other than SWMM5 takes the link path, so this never returns
    /// null.
    /// </summary>
    private IHmIDToDoubleDictionary GetDepths(DWOutputReader reader, HmIDCollection ids,
                                              int timeStep, int scenarioID)
    {
      IHmIDToDoubleDictionary depths;

      if (this.DomainType == (int) DynamicsEngineID.SWMM5)
      {
        depths = reader.LinkResults.GetDoubleGutterResults(timeStep, ids, GutterResultFields.Depth);
      }
      else
      {
        IHmIDToDoubleDictionary linkElevation = reader.LinkResults.GetDoubleLinkResults(timeStep, ids,
          SectionResultFields.Depth, SectionPositions.MiddleSection);
        depths = GetLinkDepths(ids, scenarioID, linkElevation, timeStep);
      }

      return depths;
    }

    /// <summary>
    /// Delegates the whole range scan to the result library and always reports success.
    /// </summary>
    private bool GetDepthMinMax(int scenarioID, HmIDCollection ids, out double max,
                                out double min)
    {
      FLDResultLibrary.GetDepthMinMax(FLDResultDataConnection, scenarioID, ids,
                                            SectionPositions.MiddleSection, out max, out min);
      return true;
    }

    /// <summary>
    /// Subtracts each link's middle-section elevation offset from its value and caps the result at
    /// the link's closed-link rise. The offset and rise arrays are index-aligned with ids, while
    /// the input is keyed by ID. Example: 12.5 minus an offset of 10.0 is 2.5, which is reduced to
    /// 2.0 if the rise is 2.0.
    /// </summary>
    private IHmIDToDoubleDictionary GetLinkDepths(HmIDCollection ids, int scenarioID,
                                                  IHmIDToDoubleDictionary elevations,
                                                  int timeStep)
    {
        DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
      HmIDToDoubleHashtable depths = new HmIDToDoubleHashtable(ids.Count);

      double[] chanSectionOffset;
      FLDResultLibrary.GetElevationOffsets(FLDResultDataConnection, scenarioID, ids,
                                                 SectionPositions.MiddleSection, out chanSectionOffset);

      double[] rises;
      FLDResultLibrary.GetClosedLinkRises(FLDResultDataConnection, scenarioID, ids, out rises);

      for (int i = 0; i < ids.Count; i++)
      {
        int id = ids[i];
        depths[id] = elevations[id] - chanSectionOffset[i];
        if (depths[id] > rises[i])
        {
          depths[id] = rises[i];
        }
      }

      return depths;
    }

    /// <summary>
    /// Single-link series version of GetLinkDepths. The middle elevation and rise are looked up
    /// once and applied to every time step.
    /// </summary>
    private double[] GetLinkDepthsOverTime(int elementID, int scenarioID, double[] elevations)
    {
        DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
      double chanSectionOffset = FLDResultLibrary.GetLinkMiddleElevation(reader, elementID);
      double rise = FLDResultLibrary.GetClosedLinkRise(FLDResultDataConnection, scenarioID,
                                                             elementID);
      double[] depths = new double[elevations.Length];
      for (int i = 0; i < elevations.Length; i++)
      {
        depths[i] = elevations[i] - chanSectionOffset;
        if (depths[i] > rise)
        {
          depths[i] = rise;
        }
      }
      return depths;
    }

    /// <summary>
    /// Points the field cache at the scenario's topology alternative before reading, since the
    /// cached start and stop node fields are read against the current alternative. Each output is 0
    /// unless that end node is a cross-section node.
    /// </summary>
    private void GetChannelCrossSectionIDs(int elementID, int scenarioID, out int startID, out int stopID)
    {
      IScenario scenario = (IScenario) FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
      int alternativeID = scenario.AlternativeID((int) AlternativeType.HMIDataSetTopologyAlternative);
      FieldCache.SetCurrentAlternativeID(AlternativeType.HMIDataSetTopologyAlternative, alternativeID);

      startID = GetCrossSectionID(START_NODE_ID_FLD, elementID);
      stopID = GetCrossSectionID(STOP_NODE_ID_FLD, elementID);
    }

    /// <summary>
    /// Reads the node ID at the given link end through the cached field and keeps it only if that
    /// node's element type is a cross-section node; otherwise it returns 0.
    /// </summary>
    private int GetCrossSectionID(int fieldIndex, int elementID)
    {
      int topID = (int)FieldCache[fieldIndex].GetValue(elementID);
      int domainTypeID = FLDResultDataConnection.DomainDataSet.DomainElementTypeID(topID);
      if (domainTypeID != (int) DomainElementType.CrossSectionNodeElementManager)
        topID = 0;

      return topID;
    }    

    /// <summary>
    /// Builds a dictionary that maps every given ID to NaN.
    /// </summary>
    private IHmIDToDoubleDictionary CreateNaNDictionary(HmIDCollection ids)
    {
      HmIDToDoubleHashtable result = new HmIDToDoubleHashtable(ids.Count);
      for (int i = 0; i < ids.Count; i++)
      {
        result[ids[i]] = Double.NaN;
      }
      return result;
    }

    /// <summary>
    /// Records the element's type ID and marks conduits and pressure pipes as closed links. Every
    /// other type is treated as open, which disables the 100 percent clamp in CalcDepthRiseRatio.
    /// </summary>
    private void InitializeLinkState(int elementID)
    {
      m_DomainElementType = FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

      if (m_DomainElementType == (int) DomainElementType.ConduitElementManager ||
          m_DomainElementType == (int) DomainElementType.PressurePipeElementManager)
      {
        m_IsClosedLink = true;
      }
      else
      {
        m_IsClosedLink = false;
      }
    }


    #endregion //private helper methods

    #region Private Properties

    /// <summary>
    /// Returns the element type ID stored by the last InitializeLinkState call. The helpers compare
    /// it against DynamicsEngineID values to choose between gutter and link results.
    /// </summary>
    private int DomainType
    {
      get { return m_DomainElementType; }
    }

    #endregion

    #region private member variables

    /// <summary>
    /// Indices into the field cache for the fields needed in the record.
    /// </summary>
    readonly int START_NODE_ID_FLD;
    readonly int STOP_NODE_ID_FLD;


    /// <summary>
    /// Both fields are overwritten by InitializeLinkState on each public call and read by the
    /// helpers during that call.
    /// </summary>
    int m_DomainElementType;
    bool m_IsClosedLink;

    #endregion //private member variables

  }
}
