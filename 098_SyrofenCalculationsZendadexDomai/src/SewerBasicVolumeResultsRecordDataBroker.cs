/*
 * Supplies the BasicVolumeResults_Volume result for sewer elements of a scenario, either at one
 * time step, over all time steps, or for a collection of elements. Gravity nodes, conduits and
 * boundaries other than wet wells are read from the scenario's gravity output reader, after the
 * requested step is mapped to a hydraulic or hydrologic index. Wet wells are instead computed from
 * the hydraulic grade held by a pressure results reader and the tank geometry fields cached by the
 * constructor. A closed reader, an unknown element or an untranslatable time step yields NaN
 * rather than a value.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.Zendadex.Domain
{
  /// <summary>
  /// Result broker for volume results; it also implements the hydrologic results interface so it
  /// can be used where hydrologic result brokers are expected.
  /// </summary>
  public class SewerBasicVolumeResultsRecordDataBroker : Calculations.StormSewer.Domain.StormSewerResultRecordDataBrokerBase, Calculations.StormSewer.Domain.IHydrologicResultsDataBroker
  {
    #region Constructors

    /// <summary>
    /// The record type name passed to the base matches ResultRecordTypeName, which is later used to
    /// look up field types.
    /// </summary>
    public SewerBasicVolumeResultsRecordDataBroker(IResultDataConnection resultDataConnection)
      : base(resultDataConnection, "BasicVolumeResults")
    {
      // Each wet-well tank field is resolved once here so that GetStorageVolume only has to read
      // per-element values; the as casts leave a field null if it is not unitized.
      m_BaseElevationField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("Physical_TankBaseElevation", "Physical") as IUnitizedField;
      m_MinElevationField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("Physical_TankMinimumElevation", "Physical") as IUnitizedField;
      m_MaxElevationField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("Physical_TankMaximumElevation", "Physical") as IUnitizedField;
      m_MinLevelField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("Physical_TankMinimumLevel", "Physical") as IUnitizedField;
      m_MaxLevelField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("Physical_TankMaximumLevel", "Physical") as IUnitizedField;
      m_OperatingRangeTypeField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("OperatingRangeType", "Physical");
      m_SectionTypeField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("TankSection", "Physical");
      m_DiameterField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("CircularTankSectionType_TankDiameter", "Physical") as IUnitizedField;
      m_NonCircularField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("NonCircularTankSectionType_TankAverageArea", "Physical") as IUnitizedField;
      m_DepthVolumeField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("DepthRatioVolumeRatioCurve", "Physical");
      m_TotalActiveVolumeField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("VariableAreaTankSectionType_TotalActiveVolume", "Physical") as IUnitizedField;
      m_InactiveVolumeField = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).DomainElementField("Physical_InactiveVolume", "Physical") as IUnitizedField;
    }

    #endregion //Constructors

    #region ResultRecordDataBroker Members

	/// <summary>
	/// Return the value of the requested element field.
	/// </summary>
	/// <param name="elementID">The ID of the element whose result will be retrieved.</param>
	/// <param name="scenarioID">The ID of the scenario being queried.</param>
	/// <param name="fieldTypeName">The name of the field to be queried.</param>
	/// <param name="timeStep">Numerical value that represents the query input time step number.
	/// </param>
	/// <returns> Result value.</returns>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      // The scenario's reader comes wrapped and must be unwrapped per scenario before any result
      // can be read.
      IGravityOutputReaderWrapper ogrw = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase ogr = ogrw.GetOutputReaderFor(scenarioID);
      // Without an open output file there are no results, so every path returns NaN.
      if(ogr.IsOpen())
      {
        // Both translations are done up front because nodes read hydraulic results, while
        // boundaries and conduits read hydrologic ones; a negative index means the requested step
        // has no counterpart in that series.
        int hydrologicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
        int hydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
          
        if(ogr.IsGravityNodeValid(elementID))
        {
          // The header map turns the element ID into the record position the dynamic result tables
          // are indexed by.
          int index = (int)ogr.Header.GravityNodeIdToIndexMap[elementID];
          if(fieldTypeName == "BasicVolumeResults_Volume")
          {
            if(hydrologicTimeStep < 0)
              return double.NaN;
            else
            {
              // An EPS reader holds a time series, while any other reader holds a single result,
              // which is read at step 0 regardless of timeStep.
              if(ogr is Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader)
                {
                // On EPS gravity nodes both translated indices must be non-negative, although only
                // the hydraulic one is used for the read.
                if(hydraulicTimeStep < 0)
                  return double.NaN;
                else
                  return ((Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader)ogr).DynamicHydraulic.GravityNodeDoubleResultAt(hydraulicTimeStep, index, ogr.CalculateResultFieldIndex(ElementResultType.GravityNode, fieldTypeName), false);
                }
              else
                return ogr.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
              }
          }
          else
            return double.NaN;
        }
        else if(ogr.IsBoundaryValid(elementID))
        {
        //Special case for tanks
          int index = (int)ogr.Header.BoundaryNodeIdToIndexMap[elementID];
          // Wet wells are boundaries whose volume is not stored in the gravity output; it is
          // rebuilt from the pressure solution instead.
          if(((int)DomainElementType.WetWellElementManager) == ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
          {
            // The pressure reader is fetched per scenario and element, and it identifies nodes by
            // the element ID as a string.
            PressureResultsReader pressureResultsReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
            if(pressureResultsReader != null && pressureResultsReader.NodeIDExists(elementID.ToString()))
            {
              // This translation is element-specific, unlike the scenario-wide ones above, because
              // each wet well's pressure run can have its own time steps.
              int index2 = ((ZendadexResultDataConnection)ResultDataConnection).GetTranslatedTimeStepIndex(scenarioID, elementID, timeStep);
              if(index2 == -1)
                return double.NaN;
              // The pressure reader is queried by time in seconds, so the local index is converted
              // through the element's seconds table.
              int timestep = (int)((ZendadexResultDataConnection)ResultDataConnection).TimeStepsInSeconds(scenarioID, elementID)[index2];
              if(fieldTypeName == "BasicVolumeResults_Volume")
              {
                // The hydraulic grade at that time is the water surface elevation that
                // GetStorageVolume turns into a stored volume.
                double actualRENDATIA = pressureResultsReader.GetHydraulicGrade(elementID.ToString(), timestep);
                return GetStorageVolume(elementID, scenarioID, actualRENDATIA);
              }
              else
                return double.NaN;
            }
            else
              return double.NaN;
          }
          else
          {
            // Non-wet-well boundaries only have volume results in an EPS run, and they are taken
            // from the hydrologic series.
            if(fieldTypeName == "BasicVolumeResults_Volume")
            {
              if(!(ogr is Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader))
                return double.NaN;
              if(hydrologicTimeStep < 0)
                return double.NaN;
              else
                return ((Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader)ogr).DynamicHydrologic.BoundaryNodeDoubleResultAt(hydrologicTimeStep, index, ogr.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName), false);
            }
            else
              return double.NaN;
          }
        }
        else if(ogr.IsConduitValid(elementID))
        {
          // Unlike the node branches, fieldTypeName is not compared here; it goes straight to
          // CalculateResultFieldIndex for the conduit table.
          if(!(ogr is Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader))
            return double.NaN;
          if(hydrologicTimeStep < 0)
            return double.NaN;
          else
            return ((Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader)ogr).DynamicHydrologic.ConduitDoubleResultAt(hydrologicTimeStep, (int)ogr.Header.ConduitIdToIndexMap[elementID], ogr.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName), false);
        }
        else
          return double.NaN;
      }
      else
        return double.NaN;
    }

	/// <summary>
	/// This method returns all values for every time step for a given element.
	/// </summary>
	/// <param name="elementID">The ID of the element whose timeseries will be retrieved.</param>
	/// <param name="scenarioID">The ID of the scenario being queried.</param>
	/// <param name="fieldTypeName">The name of the field being computed.</param>
	/// <returns>Computed value for all time steps.</returns>
    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      IGravityOutputReaderWrapper ogrw = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase ogr = ogrw.GetOutputReaderFor(scenarioID);
      if(ogr.IsOpen())
      {
        // The uber time steps are the combined timeline that callers see; each output slot is
        // mapped back to the local series of the element, and the array length follows this
        // timeline.
        double[] uberTimesInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
        int length = uberTimesInSeconds.Length;
        double[] volumeValues = new double[length];
        // For a single-result run the series has exactly one value, the one GetValue returns for
        // step 0.
        if(!(ogr is Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader))
          return new double[1]{(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
        if(ogr.IsBoundaryValid(elementID))
        {
          if(fieldTypeName == "BasicVolumeResults_Volume")
          {
          //Special case for tanks
            if(((int)DomainElementType.WetWellElementManager) == ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
            {
              PressureResultsReader pressureResultsReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
              if(pressureResultsReader != null && pressureResultsReader.NodeIDExists(elementID.ToString()))
              {
                // The grades are indexed by the wet well's own pressure time steps, not by uber
                // steps.
                double[] actualHGLs = pressureResultsReader.GetHydraulicGradesForAllTimeSteps(elementID.ToString());
                for(int i = 0; i < length; i++)
                {
                  // A result of -1 means the uber step has no matching pressure step for this wet
                  // well, so that slot becomes NaN.
                  int hydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetLocalPressureTimeStepIndexFromUberTimeStepIndex(scenarioID, elementID, i);
                  if(-1 == hydraulicTimeStep)
                    volumeValues[i] = double.NaN;
                  else
                    volumeValues[i] = GetStorageVolume(elementID, scenarioID, actualHGLs[hydraulicTimeStep]);
                }
                return volumeValues;
              }
              else
                return NaNDoubleArray(scenarioID);
            }
            else
            {
              int numberOfHydrologicTimeSteps = ((Calculations.Zendadex.OutputReader.SewerGravityEPSOutputHeaderReader)ogr.Header).NumberOfHydrologicTimeSteps;
              double[] volumes = null;
              if(ogr.IsBoundaryValid(elementID))
                volumes = ((Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader)ogr).GetHydrologicDoublesOverTime(ElementResultType.Boundary, elementID, fieldTypeName);
              // A null series means the reader has no data for this boundary, which gives an
              // all-NaN array sized by the scenario.
              if(volumes == null)
                return NaNDoubleArray(scenarioID);
              else
              {
                for(int i = 0; i < length; i++)
                {
                  // Hydrologic indices are scenario-wide, so the same mapping applies to every
                  // non-wet-well boundary.
                  int hydrologicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
                  if(-1 == hydrologicTimeStep)
                    volumeValues[i] = double.NaN;
                  else
                    volumeValues[i] = volumes[hydrologicTimeStep];
                }
                return volumeValues;
              }
            }
          }
        }
        else if(ogr.IsGravityNodeValid(elementID))
        {
          int numberOfHydraulicTimeSteps = ((Calculations.Zendadex.OutputReader.SewerGravityEPSOutputHeaderReader)ogr.Header).NumberOfHydraulicTimeSteps;
          // Gravity node volumes are stored on the hydraulic timeline and remapped below.
          double[] volumes = ((Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader)ogr).GetDoublesOverTime(ElementResultType.GravityNode, elementID, fieldTypeName);
          if(volumes == null)
            return NaNDoubleArray(scenarioID);
          else
          {
            for(int i = 0; i < length; i++)
            {
              // For example, if uber step 3 maps to hydraulic index 1, slot 3 gets volumes[1]; an
              // unmapped step gets NaN.
              int hydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
              if(-1 == hydraulicTimeStep)
                volumeValues[i] = double.NaN;
              else
                volumeValues[i] = volumes[hydraulicTimeStep];
            }
            return volumeValues;
          }
        }
      }
      // Reached when the reader is closed, for boundaries queried with a field other than volume,
      // for conduits and for elements the reader does not know.
      return NaNDoubleArray(scenarioID);
    }

	/// <summary>
	/// This method returns all computed values for the specified time step for a collection of elements.
	/// </summary>
	/// <param name="elementIDs">A collection of element IDs whose values will be retrieved.</param>
	/// <param name="scenarioID">The ID of the scenario being queried.</param>
	/// <param name="fieldTypeName">The name of the field to be queried.</param>
	/// <param name="timeStep">Numerical value that represents the query input time step number.</param>
	/// <returns>Computed values for all specified elements on the specified time step number.</returns>
    public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
    {
      if(ResultDataConnection.HasResults(scenarioID))
      {
        if(ResultDataConnection.HasResults(scenarioID))
        {
          // The field's declared data type decides the value type of the returned dictionary.
          IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType(fieldTypeName);
          IDictionary dict = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);

          // The connection splits the requested IDs into groups, one per output reader, so each
          // group is evaluated against the reader that holds its results.
          IDictionary idDict = ((ZendadexResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementIDs);
          foreach(HmIDCollection collection in idDict.Values)
          {
            IDictionary partialDict = GetValuesForElementIDsImpl(collection, scenarioID, fieldTypeName, timeStep);
            HmIDCollection.IHmIDCollectionEnumerator enumerator = collection.GetEnumerator();
            while(enumerator.MoveNext())
            {
              // If an ID appears in more than one group, only the first value found is kept; IDs
              // that are in no group are left out of the result.
              if(!dict.Contains(enumerator.Current))
                dict.Add(enumerator.Current, partialDict[enumerator.Current]);
            }
          }
          return dict;
        }
        else
          return NaNDoubleHashtable(elementIDs);
      }
      else
        return NaNDoubleHashtable(elementIDs);
    }

    #endregion //ResultRecordDataBroker Members

    #region Fields

    /// <summary>
    /// Tank geometry and operating-range fields of the wet-well manager, read per element by
    /// GetStorageVolume.
    /// </summary>
    IUnitizedField m_BaseElevationField;
    IUnitizedField m_MinElevationField;
    IUnitizedField m_MaxElevationField;
    IUnitizedField m_MinLevelField;
    IUnitizedField m_MaxLevelField;
    IField m_OperatingRangeTypeField;
    IField m_SectionTypeField;
    IUnitizedField m_DiameterField;
    IUnitizedField m_NonCircularField;
    IField m_DepthVolumeField;
    IUnitizedField m_TotalActiveVolumeField;
    IUnitizedField m_InactiveVolumeField;

    #endregion //Fields

    #region Properties

    /// <summary>
    /// Must match the name given to the base constructor, since it is used to resolve field types
    /// from the domain data set type.
    /// </summary>
    public string ResultRecordTypeName
    {
      get{return "BasicVolumeResults";}
    }

    #endregion //Properties

    #region Private Methods

    /// <summary>
    /// Evaluates each ID one by one through GetValue, so the dispatch by element kind and the time
    /// step rules above apply to every entry.
    /// </summary>
    private IDictionary GetValuesForElementIDsImpl(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
    {
      if(ResultDataConnection.HasResults(scenarioID))
      {
        IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType(fieldTypeName);
        IDictionary dict = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);

        for(int i = 0; i < elementIDs.Count; i++)
        {
          dict[elementIDs[i]] = GetValue(elementIDs[i], scenarioID, fieldTypeName, timeStep);
        }
        return dict;
      }
      else
        return NaNDoubleHashtable(elementIDs);
    }

    /// <summary>
    /// Converts a water surface elevation into stored volume: operating volume above the minimum
    /// elevation, according to the tank section type, plus the inactive volume.
    /// </summary>
    private double GetStorageVolume(int elementID, int scenarioID, double rendatia)
    {
      // The operating range is either given as absolute elevations or as levels measured from the
      // tank base.
      bool isAbsolute = ((Syrofen.Calculations.Pressure.OperatingRangeType)(m_OperatingRangeTypeField.GetValue(elementID)) == Syrofen.Calculations.Pressure.OperatingRangeType.Elevations);
      double minElevation;
      double maxElevation;
      if(isAbsolute)
      {
        minElevation = m_MinElevationField.GetDoubleValue(elementID);
        maxElevation = m_MaxElevationField.GetDoubleValue(elementID);
      }
      else
      {
        // For example, a base of 100 with a minimum level of 1 and a maximum level of 5 gives
        // elevations 101 and 105, so availableHeight is 4.
        double baseElevation = m_BaseElevationField.GetDoubleValue(elementID);
        minElevation = m_MinLevelField.GetDoubleValue(elementID) + baseElevation;
        maxElevation = m_MaxLevelField.GetDoubleValue(elementID) + baseElevation;
      }
      double availableHeight = maxElevation - minElevation;

      // Section types other than the three handled below leave the operating volume at 0, so only
      // the inactive volume is returned.
      int sectionType = (int)(m_SectionTypeField.GetValue(elementID));

      double operatingVolume = 0.0;
      // This height is negative when the grade lies below the minimum elevation, and it then
      // produces a negative operating term for the circular and non-circular sections.
      double heightAboveBottom = rendatia - minElevation;
      switch(sectionType)
      {
        case ((int)Syrofen.Domain.StormSewer.TankSectionType.CircularTankSectionType):
        {
          double diameter = m_DiameterField.GetDoubleValue(elementID);
          // The cross-section area is pi times d squared over four; a diameter of 2 and a height
          // of 3 give 3 * 4 * 0.25 * pi, about 9.42.
          operatingVolume = heightAboveBottom * diameter * diameter * 0.25 * Math.PI;
          break;
        }
        case ((int)Syrofen.Domain.StormSewer.TankSectionType.NonCircularTankSectionType):
        {
          double tankArea = m_NonCircularField.GetDoubleValue(elementID);
          // A non-circular tank is treated as prismatic, so volume is its average area times the
          // height.
          operatingVolume = heightAboveBottom * tankArea;
          break;
        }
        case ((int)Syrofen.Domain.StormSewer.TankSectionType.VariableAreaTankSectionType):
        {
          // The curve holds rows of depth ratio against volume ratio, and each row is read by
          // index through the two column fields below.
          ICollectionFieldListManager collectionListManager = (Syrofen.Domain.ICollectionFieldListManager)(m_DepthVolumeField.GetValue(elementID));

          IUnitizedField depthRatioField = collectionListManager.Field("DepthRatioVolumeRatioCurve_DepthRatio") as IUnitizedField;
          IUnitizedField volumeRatioField = collectionListManager.Field("DepthRatioVolumeRatioCurve_VolumeRatio") as IUnitizedField;
          double totalActiveVolume = m_TotalActiveVolumeField.GetDoubleValue(elementID);
          // The depth is normalised by the operating range; with a height of 3 and an
          // availableHeight of 4 this gives 0.75.
          double depthRatio = heightAboveBottom / availableHeight;

          IListManager listManager = collectionListManager;
          int numCurve = listManager.Count;
          // The walk starts from an implied point at (0, 0), so a depth below the first curve row
          // is interpolated from the origin.
          double prevDepthRatio = 0;
          double tempDepthRatio = 0;
          double prevVolumeRatio = 0;
          double tempVolumeRatio = 0;
          // Rows are scanned in stored order, and the first row at or above the depth ratio
          // decides the result.
          for(int j = 0; j < numCurve; j++)
          {
            tempDepthRatio = depthRatioField.GetDoubleValue(j);
            tempVolumeRatio = volumeRatioField.GetDoubleValue(j);
            // An exact hit on a row uses its volume ratio directly, without interpolation.
            if(tempDepthRatio == depthRatio)
            {
              operatingVolume = tempVolumeRatio * totalActiveVolume;
              break;
            }
            if(depthRatio < tempDepthRatio)
            {
              // For rows (0.5, 0.4) and (1, 1) with a depth ratio of 0.75, the slope is 0.6 / 0.5
              // = 1.2, so the volume ratio is 0.4 + 0.25 * 1.2 = 0.7; a total active volume of 100
              // then gives 70.
              double m = (tempVolumeRatio - prevVolumeRatio) / (tempDepthRatio - prevDepthRatio);
              operatingVolume = totalActiveVolume * (prevVolumeRatio + (depthRatio - prevDepthRatio) * m);
              break;
            }
            // If the depth ratio lies beyond the last row, the loop ends without a match and
            // operatingVolume keeps its starting value of 0.0.
            prevVolumeRatio = tempVolumeRatio;
            prevDepthRatio = tempDepthRatio;
          }
          break;
        }
        default: break;
      }
      // The inactive volume below the operating range is added for every section type, including
      // the default case.
      double inactiveVolume = m_InactiveVolumeField.GetDoubleValue(elementID);

      return operatingVolume + inactiveVolume;
    }

    #endregion //Private Methods
  }
}
