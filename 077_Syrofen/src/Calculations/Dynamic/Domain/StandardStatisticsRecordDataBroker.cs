/*
 * Answers peak RENDATIA and time-to-peak queries for links, gutters and nodes from the dynamic
 * output reader. Each element is first mapped to a result index: gutters use their gutter index,
 * other links their first section, and nodes their section. Peak values are read at the time index
 * where the reader's statistics recorded the maximum elevation. Ponds are handled separately.
 * Their peak is the maximum of the BasicHydraulicGradeResults series, capped at a fill elevation
 * in feet derived from the pond's volume type.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.GravityDerived.Support;

using Syrofen.Calculations.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Calculations.Dynamic.Domain
{
 /// <summary>
 /// <p>Title: StandardStatisticsRecordDataBroker</p>
 /// <p>Description: Provides data to the calculations interface
 /// for statistical cases involving, for example, &quot;maximum
 /// RENDATIA.&quot;</p>
 /// </summary>
 public class StandardStatisticsRecordDataBroker : FLDResultRecordDataBrokerBase
 {

  public StandardStatisticsRecordDataBroker(FLDResultDataConnection resultDataConnection) :
   base(resultDataConnection, "StandardStatistics")
  {
  }
  /// <summary>
  /// Returns NaN when the reader is closed or the element is neither a valid link nor a valid node,
  /// and throws IndexOutOfRangeException for an unknown field name; timeStep is not used.
  /// </summary>
  public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
  {
   DWOutputReader outputReader = this.FLDResultDataConnection.OutputReader(scenarioID);

   if (outputReader.IsOpen())
   {

    if (outputReader.IsLinkValid(elementID) ||
     outputReader.IsNodeValid(elementID))
    {
     int index;

     // Links are tested before nodes, so an ID valid as both is treated as a link.
     if (outputReader.IsLinkValid(elementID))
     {
      // Gutter membership decides which index map is used here and which statistics functions are
      // used below.
      if (outputReader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
      {
       index = (int)outputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
      }
      else
      {
       index = (int)outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[elementID];
      }
     }
     else
     {
      index = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
     }

     int timeIndex;

     switch (fieldTypeName)
     {
      case "StandardStatistics_MaximumRENDATIA":
       {
        // Gutters report the RENDATIA at their own peak-elevation time index.
        if (outputReader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
        {
         timeIndex = outputReader.Statistics.GetTimeIndexOfGutterMaxElevation(index);
         return outputReader.DynamicResults.GetDoubleGutterResult(timeIndex,
          index, GutterResultFields.STANDARD_RENDATIA);
        }

        timeIndex = outputReader.Statistics.GetTimeIndexOfSectionMaxElevation(index);

        // -999 is the fallback when the element is not a node, so the Math.Max below then falls
        // back to the section RENDATIA.
        double topElevationRENDATIA = -999d;
        double maxRendatia = -999;
        // The pond test uses the domain type, and it takes effect only once the element is
        // confirmed below to be a valid node.
        bool isPond = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)GarvivikDomainElementTypes.PondElementManager;

        if (outputReader.IsNodeValid(elementID))
        {
         // For nodes, the upstream section elevation at the section's peak time is read as a
         // second candidate.
         topElevationRENDATIA = outputReader.NodeResults.GetDoubleNodeUpstreamSectionResult(
         timeIndex, elementID, SectionResultFields.Elevation);
         if (isPond)
         {
          // Ponds return before the section is read, so their result ignores topElevationRENDATIA.
          return GetMaxPondRENDATIA(elementID, scenarioID);
         }
        }

        maxRendatia = outputReader.DynamicResults.GetDoubleSectionResult(
        timeIndex, index, SectionResultFields.Elevation);

        // Reports the larger of the node's upstream-section RENDATIA and the section RENDATIA, both taken at
        // the section's peak-elevation time.
        return Math.Max(topElevationRENDATIA, maxRendatia);
       }

      // Uses the same gutter or section peak time index as the maximum field, converted to a time
      // for the scenario.
      case "StandardStatistics_TimeToMaximumRENDATIA":
       {
        if (outputReader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
        {
         timeIndex = outputReader.Statistics.GetTimeIndexOfGutterMaxElevation(index);
        }
        else
        {
         timeIndex = outputReader.Statistics.GetTimeIndexOfSectionMaxElevation(index);
        }
        return ConverResultTimeIndexToTime(scenarioID, timeIndex);
       }

      default :
        {
         throw new IndexOutOfRangeException();
        }


     }
    }
   }

   return Double.NaN;
  }

  public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
  {
   throw new NotSupportedException();
  }

  /// <summary>
  /// Returns Max RENDATIA at ponds where the water overflows at more than one overflow section. By checking all the upstream RENDATIA and comparing with 
  /// the top of all the pond overflow elevation max rendatia is evaluated.
  /// </summary>
  private double GetMaxPondRENDATIA(int pondElementID, int scenarioID)
  {
   // The whole hydraulic grade series of the pond is read by name from the
   // BasicHydraulicGradeResults broker and scanned for its maximum.
   double fillElevation = GetFillElevationOfPondInFeet(pondElementID);
   IResultRecordDataBroker nodeResultsBroker = this.ResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults");
   double[] nodeRENDATIAArray = (double[])nodeResultsBroker.GetValuesOverTime(pondElementID, scenarioID, "BasicHydraulicGradeResults_HydraulicGrade");
   // Starts at negative infinity so any finite RENDATIA replaces it; if the array is empty, the result
   // is negative infinity.
   double maxRENDATIA = double.NegativeInfinity;
   foreach (double nodeRENDATIA in nodeRENDATIAArray)
   {
    maxRENDATIA = Math.Max(maxRENDATIA, nodeRENDATIA);
   }
   // Clamps the peak RENDATIA to the pond's fill elevation. For example, with a peak of 105.2 and a
   // fill of 104.0, the result is 104.0.
   return Math.Min(fillElevation, maxRENDATIA);
  }

  /// <summary>
  /// Derives the highest fillable elevation of a pond, in feet, from its VolumeType. An unlisted
  /// type leaves NaN, and Math.Min in GetMaxPondRENDATIA then passes that NaN on as the pond's
  /// peak.
  /// </summary>
  private double GetFillElevationOfPondInFeet(int pondElementID)
  {
   double fillElevationInFeet = double.NaN;
   IDomainElementManager elementManager = this.ResultDataConnection.DomainDataSet.DomainElementManager((int)GarvivikDomainElementTypes.PondElementManager);
   IField volumeTypeField = elementManager.DomainElementField("VolumeType", "Physical");
   VolumeTypeEnum pondType = (VolumeTypeEnum)volumeTypeField.GetValue(pondElementID);
   switch (pondType)
   {
    case VolumeTypeEnum.ElevationAreaType:
     {
      IField elevationAreaListItemField = elementManager.DomainElementField("ElevationAreaListItem", "Physical");
      ICollectionFieldListManager elevationAreaFieldsList = (ICollectionFieldListManager)elevationAreaListItemField.GetValue(pondElementID);
      double maxValue;
      double minValue;
      // The largest elevation in the elevation-area table is the fill level; a NaN maximum becomes
      // 0, which then caps the peak RENDATIA at 0.
      ProfileHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(-1, elevationAreaFieldsList,
        "ElevationAreaListItem_PondElevation", UnitConversionManager.UnitIndex.Feet, out maxValue);
      ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, elevationAreaFieldsList,
        "ElevationAreaListItem_PondElevation", UnitConversionManager.UnitIndex.Feet, out minValue);
      fillElevationInFeet = Double.IsNaN(maxValue) ? 0 : maxValue;
      return fillElevationInFeet;
     }
    case VolumeTypeEnum.ElevationVolumeType:
     {
      IField elevationVolumeListItemField = elementManager.DomainElementField("ElevationVolumeListItem", "Physical");
      ICollectionFieldListManager elevationVolumeFieldsList = (ICollectionFieldListManager)elevationVolumeListItemField.GetValue(pondElementID);
      double maxValue;
      double minValue;
      // The elevation-volume table follows the same rule: its largest elevation, or 0 if that is
      // NaN.
      ProfileHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(-1, elevationVolumeFieldsList,
        "ElevationVolumeListItem_PondElevation", UnitConversionManager.UnitIndex.Feet, out maxValue);
      ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, elevationVolumeFieldsList,
        "ElevationVolumeListItem_PondElevation", UnitConversionManager.UnitIndex.Feet, out minValue);
      fillElevationInFeet = Double.IsNaN(maxValue) ? 0 : maxValue;
      return fillElevationInFeet;
     }
    case VolumeTypeEnum.Pipe:
     {
      IUnitizedField pipeDiaField = (IUnitizedField)elementManager.DomainElementField("PipeVolumeType_PipeDiameter", "Physical");
      IUnitizedField invertField = (IUnitizedField)elementManager.DomainElementField("PipeVolumeType_UpstreamInvert", "Physical");
      // Both fields are switched to feet before reading so the sum is in feet; for example, an
      // invert of 98.0 and a diameter of 4.0 give a fill of 102.0.
      pipeDiaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      double diameter = pipeDiaField.GetDoubleValue(pondElementID);
      double invert = (double)invertField.GetDoubleValue(pondElementID);
      fillElevationInFeet = diameter + invert;
      break;
     }
    case VolumeTypeEnum.Rectangular3D:
     {
      // Rectangular3D ponds fill to their ground elevation.
      IUnitizedField groundElevationField = (IUnitizedField)elementManager.DomainElementField("Physical_GroundElevation", "Physical");
      groundElevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      fillElevationInFeet = (double)groundElevationField.GetDoubleValue(pondElementID);
      return fillElevationInFeet;
     }
    case VolumeTypeEnum.VolumeFunctionType:
     {
      // The fill is the invert plus the maximum depth; for example, an invert of 95.0 and a depth
      // of 6.0 give 101.0.
      IUnitizedField maxDepthField = (IUnitizedField)elementManager.DomainElementField("VolumeFunctionType_PondMaxDepth", "Physical");
      IUnitizedField invertField = (IUnitizedField)elementManager.DomainElementField("VolumeFunctionType_PondInvertElevation", "Physical");
      maxDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      double diameter = maxDepthField.GetDoubleValue(pondElementID);
      double invert = (double)invertField.GetDoubleValue(pondElementID);
      fillElevationInFeet = diameter + invert;
      break;
     }
    case VolumeTypeEnum.AmericanStation:
     {
      // AmericanStation reads the same VolumeFunctionType fields, so it fills the same way.
      IUnitizedField maxDepthField = (IUnitizedField)elementManager.DomainElementField("VolumeFunctionType_PondMaxDepth", "Physical");
      IUnitizedField invertField = (IUnitizedField)elementManager.DomainElementField("VolumeFunctionType_PondInvertElevation", "Physical");
      maxDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      double diameter = maxDepthField.GetDoubleValue(pondElementID);
      double invert = (double)invertField.GetDoubleValue(pondElementID);
      fillElevationInFeet = diameter + invert;
      break;
     }
    default :
     {
      // Any volume type not listed returns NaN here.
      return fillElevationInFeet;
     }
   }
   return fillElevationInFeet;
  }
 }
}
