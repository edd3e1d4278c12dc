/*
 * Serves hydraulic results for links that the simulation output splits into sections, read through
 * the output reader of the requested scenario. Callers can ask for one time step, a whole time
 * series, values for many links at once, depth ranges, or a table with one row per section.
 * Requests are routed by field-name strings, and most of them map to a pair of a result field and
 * a section position (start, middle or end) in the reader's link results. Depths are derived: an
 * invert or middle elevation is subtracted from the elevation result, and the difference is
 * clamped between zero and the link's closed rise. When the reader is closed or the link is not in
 * the output, fallbacks are returned, and discharge can be borrowed from a pump that a virtual
 * link joins.
 */
using System;
using System.Data;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Math = System.Math;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.Interpolation;
using HmIDCollection = Syrofen.Support.Support.HmIDCollection;
// The conduit shape kinds under the name this broker uses: 139's ConduitShapeEnum (whose Virtual the ConduitShape field holds).
using ConduitShapeAlternativeType = ConduitShapeEnum;

namespace Syrofen.Calculations.Dynamic.Domain
{
   /// <summary>
   /// Result broker for the "SectionalLinkResults" record type; every public entry point first
   /// resolves the scenario's output reader and then switches on the field name.
   /// </summary>
   public class SectionalLinkRecordDataBroker : FLDResultRecordDataBrokerBase
   {
      /// <summary>
      /// Field IDs returned by FieldCache.AddField for the physical upstream and downstream invert
      /// of conduit elements; they are set once in the constructor.
      /// </summary>
      private readonly int UPSTREAM_INVERT_FLD;
      private readonly int DOWNSTREAM_INVERT_FLD;


      /// <summary>
      /// Registers the two invert fields with the field cache so that they are known before any
      /// value request arrives.
      /// </summary>
      public SectionalLinkRecordDataBroker(FLDResultDataConnection resultDataConnection) :
         base(resultDataConnection, "SectionalLinkResults")
      {
         UPSTREAM_INVERT_FLD = FieldCache.AddField("Physical_UpstreamInvert", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
         DOWNSTREAM_INVERT_FLD = FieldCache.AddField("Physical_DownstreamInvert", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
      }


      /// <summary>
      /// Returns one value for one link at one time step as an object, so callers must unbox it to
      /// the type of the field: int for counts, bool for overflow flags, double for measures, or a
      /// collection manager for "SectionsResults".
      /// </summary>
      public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
      {
         // Each scenario has its own output reader, so the same element ID can give different
         // results in different scenarios.
         var _outputReader = FLDResultDataConnection.OutputReader(scenarioID);

         // Reading from the output needs both an open reader and a link the output knows;
         // otherwise control falls to the fallback switch below, which reads nothing from the
         // output.
         if (_outputReader.IsOpen() && _outputReader.IsLinkValid(elementID))
         {
            switch (fieldTypeName)
            {
               // Two field names share the same section count from the output, so either name can
               // be used by callers.
               case "SectionalLinkResults_Section_Count":
               case "SectionsResultsCount":
                  return _outputReader.LinkResults.GetLinkSectionCount(elementID);

               case "SectionalLinkResults_StartSection_Depth":
                  // Start depth is measured against the upstream invert, stop depth against the
                  // downstream invert, and middle depth against the middle elevation from
                  // FLDResultLibrary.
                  double upstreamInvertElevationFeet = GetUpstreamInvertElevationInFeet(elementID, scenarioID);
                  // GetDepth calls back into this method with the matching elevation field name,
                  // so that elevation case must stay in this switch and must return a double.
                  double depth = GetDepth(elementID, scenarioID, timeStep, "SectionalLinkResults_StartSection_RENDATIA", upstreamInvertElevationFeet);
                  return Math.Max(depth, 0);

               case "SectionalLinkResults_StartSection_RENDATIA":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Elevation, SectionPositions.StartSection);

               case "SectionalLinkResults_StartSection_Velocity":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Velocity, SectionPositions.StartSection);

               case "SectionalLinkResults_StartSection_FlowWidth":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.FlowWidth, SectionPositions.StartSection);

               case "SectionalLinkResults_StartSection_FlowArea":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.FlowArea, SectionPositions.StartSection);

               case "SectionalLinkResults_StartSection_IsOverflowing":
                  return FLDResultLibrary.GetIsOverToppingStatus(_outputReader, elementID, scenarioID, timeStep, SectionPositions.StartSection);

               case "SectionalLinkResults_MiddleSection_Depth":
               case "MiddleDepthResults_DepthMiddle":
                  depth = GetDepth(elementID, scenarioID, timeStep, "SectionalLinkResults_MiddleSection_RENDATIA", GetMiddleElevation(elementID, scenarioID));
                  return Math.Max(depth, 0);

               case "SectionalLinkResults_MiddleSection_RENDATIA":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Elevation, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MiddleSection_Velocity":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Velocity, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MiddleSection_FlowWidth":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.FlowWidth, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MiddleSection_FlowArea":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.FlowArea, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MidSection_IsOverflowing":
                  return FLDResultLibrary.GetIsOverToppingStatus(_outputReader, elementID, scenarioID, timeStep, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MidSection_Froude":
                  return FLDResultLibrary.GetFroudeNumber(_outputReader, elementID, scenarioID, timeStep, SectionPositions.MiddleSection);

               case "SectionalLinkResults_StopSection_Depth":
                  double downstreamInvertElevationFeet = GetDownstreamInvertElevationInFeet(elementID, scenarioID);
                  depth = GetDepth(elementID, scenarioID, timeStep, "SectionalLinkResults_StopSection_RENDATIA",
                      downstreamInvertElevationFeet);
                  return Math.Max(depth, 0);

               case "SectionalLinkResults_StopSection_RENDATIA":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Elevation, SectionPositions.EndSection);

               case "SectionalLinkResults_StopSection_Velocity":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Velocity, SectionPositions.EndSection);

               case "SectionalLinkResults_StopSection_FlowWidth":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.FlowWidth, SectionPositions.EndSection);

               case "SectionalLinkResults_StopSection_FlowArea":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.FlowArea, SectionPositions.EndSection);

               case "SectionalLinkResults_StopSection_IsOverflowing":
                  return FLDResultLibrary.GetIsOverToppingStatus(_outputReader, elementID, scenarioID, timeStep, SectionPositions.EndSection);

               case "SectionalLinkResults_StartSection_Discharge":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Flow, SectionPositions.StartSection);

               case "SectionalLinkResults_MiddleSection_Discharge":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Flow, SectionPositions.MiddleSection);

               case "SectionalLinkResults_StopSection_Discharge":
                  return _outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Flow, SectionPositions.EndSection);

               // Builds a table with one row per computed section, holding flow, grade, velocity,
               // depth, width, area, overflow state and Froude number at this time step.
               case "SectionsResults":
                  return NewLinkSectionCollection(elementID, scenarioID, timeStep);

               // Field names not listed here yield NaN rather than an exception, unlike the
               // time-series method.
               default:
                  return Double.NaN;
            }
         }
         else
         {
            // Fallbacks for a closed reader or a link missing from the output: a zero count, no
            // overflow, NaN for measures, and an empty section table.
            switch (fieldTypeName)
            {
               case "SectionalLinkResults_Section_Count":
               case "SectionsResultsCount":
                  return 0;

               case "SectionalLinkResults_MidSection_IsOverflowing":
               case "SectionalLinkResults_StartSection_IsOverflowing":
               case "SectionalLinkResults_StopSection_IsOverflowing":
                  return false;

               // Discharge can still be given for a virtual link that ends at a pump, by reading
               // that pump's discharge from the pump result broker.
               case "SectionalLinkResults_StartSection_Discharge":
               case "SectionalLinkResults_MiddleSection_Discharge":
               case "SectionalLinkResults_StopSection_Discharge":

                  int virtualPumpId;
                  double directionSign = 1;
                  // directionSign comes out as +1 or -1 depending on which end of the link holds
                  // the pump; when there is no pump link the discharge is NaN.
                  if (CheckIfLinkIsVirtualPipeConnectedToPump(elementID, out virtualPumpId, out directionSign))
                  {
                     var connectedElementsValueBroker = ResultDataConnection.ResultRecordDataBroker("PumpResults");
                     // The pump broker must return a boxed double for "PumpResults_PumpDischarge",
                     // or this unboxing cast throws.
                     var connectedResult = (double)connectedElementsValueBroker.GetValue(virtualPumpId, scenarioID, "PumpResults_PumpDischarge", timeStep);
                     return connectedResult * directionSign;
                  }
                  else
                  {
                     return Double.NaN;
                  }

               case "SectionsResults":
                  // hasResults is false here, so the collection has the right columns but no rows.
                  return NewLinkSectionCollection(elementID, scenarioID, timeStep, false);

               default:
                  return Double.NaN;
            }
         }
      }


      /// <summary>
      /// Time-series version of GetValue: it returns one array element per output time step, and it
      /// throws for field names it does not handle instead of returning NaN.
      /// </summary>
      public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
      {
         var _outputReader = FLDResultDataConnection.OutputReader(scenarioID);

         if (_outputReader.IsOpen() && _outputReader.IsLinkValid(elementID))
         {
            switch (fieldTypeName)
            {
               // Depth series are built from the matching elevation series through
               // GetDepthOverTime, with the same reference elevations as the single-step cases.
               case "SectionalLinkResults_StartSection_Depth":
                  double upstreamInvertElevationFeet = GetUpstreamInvertElevationInFeet(elementID, scenarioID);
                  return GetDepthOverTime(elementID, scenarioID, "SectionalLinkResults_StartSection_RENDATIA", upstreamInvertElevationFeet);

               case "SectionalLinkResults_StartSection_RENDATIA":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Elevation, SectionPositions.StartSection);

               case "SectionalLinkResults_StartSection_Velocity":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Velocity, SectionPositions.StartSection);

               case "SectionalLinkResults_StartSection_FlowWidth":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.FlowWidth, SectionPositions.StartSection);

               case "SectionalLinkResults_StartSection_FlowArea":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.FlowArea, SectionPositions.StartSection);

               case "SectionalLinkResults_StartSection_IsOverflowing":
                  return FLDResultLibrary.GetIsOverToppingStatusOverTime(_outputReader, elementID, scenarioID, SectionPositions.StartSection);

               case "SectionalLinkResults_MiddleSection_Depth":
               case "MiddleDepthResults_DepthMiddle":
                  return GetDepthOverTime(elementID, scenarioID, "SectionalLinkResults_MiddleSection_RENDATIA", GetMiddleElevation(elementID, scenarioID));

               case "SectionalLinkResults_MiddleSection_RENDATIA":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Elevation, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MiddleSection_Velocity":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Velocity, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MiddleSection_FlowWidth":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.FlowWidth, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MiddleSection_FlowArea":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.FlowArea, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MidSection_IsOverflowing":
                  return FLDResultLibrary.GetIsOverToppingStatusOverTime(_outputReader, elementID, scenarioID, SectionPositions.MiddleSection);

               case "SectionalLinkResults_MidSection_Froude":
                  return FLDResultLibrary.GetFroudeNumberOverTime(_outputReader, elementID, scenarioID, SectionPositions.MiddleSection);

               case "SectionalLinkResults_StopSection_Depth":
                  double downstreamInvertElevationFeet = GetDownstreamInvertElevationInFeet(elementID, scenarioID);
                  return GetDepthOverTime(elementID, scenarioID, "SectionalLinkResults_StopSection_RENDATIA",
                      downstreamInvertElevationFeet);

               case "SectionalLinkResults_StopSection_RENDATIA":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Elevation, SectionPositions.EndSection);

               case "SectionalLinkResults_StopSection_Velocity":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Velocity, SectionPositions.EndSection);

               case "SectionalLinkResults_StopSection_FlowWidth":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.FlowWidth, SectionPositions.EndSection);

               case "SectionalLinkResults_StopSection_FlowArea":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.FlowArea, SectionPositions.EndSection);

               case "SectionalLinkResults_StopSection_IsOverflowing":
                  return FLDResultLibrary.GetIsOverToppingStatusOverTime(_outputReader, elementID, scenarioID, SectionPositions.EndSection);

               case "SectionalLinkResults_StopSection_Froude":
                  return FLDResultLibrary.GetFroudeNumberOverTime(_outputReader, elementID, scenarioID, SectionPositions.EndSection);

               case "SectionalLinkResults_StartSection_Discharge":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Flow, SectionPositions.StartSection);

               case "SectionalLinkResults_MiddleSection_Discharge":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Flow, SectionPositions.MiddleSection);

               case "SectionalLinkResults_StopSection_Discharge":
                  return _outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Flow, SectionPositions.EndSection);

               // Section counts and "SectionsResults" are not series, so these names also end up
               // here and throw.
               default:
                  throw new IndexOutOfRangeException();
            }
         }
         else
         {
            // Only the three discharge names get a fallback through a pump; every other field gets
            // the NaNDoubleArray result of the base class for this scenario.
            if (fieldTypeName == "SectionalLinkResults_StartSection_Discharge" || fieldTypeName == "SectionalLinkResults_MiddleSection_Discharge" || fieldTypeName == "SectionalLinkResults_StopSection_Discharge")
            {
               int virtualPumpId;
               double directionSign = 1;
               if (CheckIfLinkIsVirtualPipeConnectedToPump(elementID, out virtualPumpId, out directionSign))
               {
                  var connectedElementsValueBroker = ResultDataConnection.ResultRecordDataBroker("PumpResults");
                  // The pump series is cast to double[] and then scaled element by element, so a
                  // pump flow of 2.5 on a link whose sign is -1 is returned as -2.5.
                  var connectedResults = (double[])connectedElementsValueBroker.GetValuesOverTime(virtualPumpId, scenarioID, "PumpResults_PumpDischarge");
                  for (int i = 0; i < connectedResults.Length; i++)
                  {
                     connectedResults[i] *= directionSign;
                  }
                  return connectedResults;
               }
               else
               {
                  return NaNDoubleArray(scenarioID);
               }
            }
            else
            {
               return NaNDoubleArray(scenarioID);
            }
         }
      }

      /// <summary>
      /// Supplies value ranges only for the three depth fields and returns true for them; for any
      /// other field it returns false and leaves max and min as the caller passed them.
      /// </summary>
      protected override bool GetMinMaxValues(int scenarioID, HmIDCollection ids, string fieldTypeName, HmIDCollection domainElementTypeIDs,
           ref double max, ref double min)
      {
         bool minMaxCalculated = false;

         switch (fieldTypeName)
         {

            case "SectionalLinkResults_StartSection_Depth":
               // The ref parameters are passed as out, so GetDepthMinMax overwrites the caller's
               // max and min for depth fields.
               minMaxCalculated = GetDepthMinMax(scenarioID, ids, SectionPositions.StartSection, out max, out min);
               break;

            case "SectionalLinkResults_MiddleSection_Depth":
            case "MiddleDepthResults_DepthMiddle":
               minMaxCalculated = GetDepthMinMax(scenarioID, ids, SectionPositions.MiddleSection, out max, out min);
               break;

            case "SectionalLinkResults_StopSection_Depth":
               minMaxCalculated = GetDepthMinMax(scenarioID, ids, SectionPositions.EndSection, out max, out min);
               break;

         }
         return minMaxCalculated;
      }

      /// <summary>
      /// Batch read of one time step for many links, handled by the reader's GetDoubleLinkResults
      /// for plain section fields only.
      /// </summary>
      protected override IHmIDToDoubleDictionary GetValuesForValidElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
      {
         var _outputReader = FLDResultDataConnection.OutputReader(scenarioID);
         IHmIDToDoubleDictionary optResults = null;

         switch (fieldTypeName)
         {

            case "SectionalLinkResults_StartSection_RENDATIA":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.Elevation, SectionPositions.StartSection);

            case "SectionalLinkResults_StartSection_Velocity":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.Velocity, SectionPositions.StartSection);

            case "SectionalLinkResults_StartSection_FlowWidth":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.FlowWidth, SectionPositions.StartSection);

            case "SectionalLinkResults_StartSection_FlowArea":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.FlowArea, SectionPositions.StartSection);

            case "SectionalLinkResults_MiddleSection_RENDATIA":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.Elevation, SectionPositions.MiddleSection);

            case "SectionalLinkResults_MiddleSection_Velocity":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.Velocity, SectionPositions.MiddleSection);

            case "SectionalLinkResults_MiddleSection_FlowWidth":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.FlowWidth, SectionPositions.MiddleSection);

            case "SectionalLinkResults_MiddleSection_FlowArea":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.FlowArea, SectionPositions.MiddleSection);

            case "SectionalLinkResults_StopSection_RENDATIA":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.Elevation, SectionPositions.EndSection);

            case "SectionalLinkResults_StopSection_Velocity":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.Velocity, SectionPositions.EndSection);

            case "SectionalLinkResults_StopSection_FlowWidth":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.FlowWidth, SectionPositions.EndSection);

            case "SectionalLinkResults_StopSection_FlowArea":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.FlowArea, SectionPositions.EndSection);

            case "SectionalLinkResults_StartSection_Discharge":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.Flow, SectionPositions.StartSection);

            case "SectionalLinkResults_MiddleSection_Discharge":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.Flow, SectionPositions.MiddleSection);

            case "SectionalLinkResults_StopSection_Discharge":
               return _outputReader.LinkResults.GetDoubleLinkResults(timeStep, elementIDs, SectionResultFields.Flow, SectionPositions.EndSection);

            // Depth, overflow, Froude and count fields are not listed, so optResults stays null
            // and null is returned for them.
            default: return optResults;
         }
      }

      /// <summary>
      /// Overload for links that have output: it always asks for the rows to be filled.
      /// </summary>
      private ICollectionFieldListManager NewLinkSectionCollection(int elementID, int scenarioID, int timeStep)
      {
         return NewLinkSectionCollection(elementID, scenarioID, timeStep, true);
      }

      /// <summary>
      /// Creates an empty collection of the "SectionsResults" field type and, when hasResults is
      /// true, fills its backing table with one row per section taken from the output reader.
      /// </summary>
      private ICollectionFieldListManager NewLinkSectionCollection(int elementID, int scenarioID, int timeStep, bool hasResults)
      {
         DataTable backingTable;
         // The field type is looked up on this broker's result record type, so the collection's
         // columns are those defined for "SectionsResults".
         IResultFieldType fieldType = (IResultFieldType)FLDResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("SectionsResults");
         ICollectionFieldListManager results = NewEmptyCollectionFieldListManager(fieldType,
            CollectionFieldListManagerBase.NullFilterID, out backingTable);

         // With no results the empty collection is returned before the output reader is touched,
         // which keeps invalid links away from the reader.
         if (!hasResults)
         {
            return results;
         }

         var _outputReader = FLDResultDataConnection.OutputReader(scenarioID);

         // All these arrays are indexed by section, and the loop below uses the length of the flow
         // array as the section count, so every other array must be at least that long.
         double[] sectionDistance = _outputReader.LinkResults.GetLinkSectionPositions(elementID);
         double[] sectionFlow = _outputReader.LinkResults.GetLinkAllSectionResult(timeStep, elementID, SectionResultFields.Flow);
         double[] sectionRENDATIA = _outputReader.LinkResults.GetLinkAllSectionResult(timeStep, elementID, SectionResultFields.Elevation);
         double[] sectionVelocity = _outputReader.LinkResults.GetLinkAllSectionResult(timeStep, elementID, SectionResultFields.Velocity);
         double[] sectionFlowWidth = _outputReader.LinkResults.GetLinkAllSectionResult(timeStep, elementID, SectionResultFields.FlowWidth);
         double[] sectionFlowArea = _outputReader.LinkResults.GetLinkAllSectionResult(timeStep, elementID, SectionResultFields.FlowArea);
         // The dynamic status is a set of flags read as Int32; only the overtopping bit is tested
         // for each section.
         Int32[] sectionIsOverflowing = _outputReader.LinkResults.GetLinkAllSectionInt32Result(timeStep, elementID, SectionResultFields.DynamicStatus);

         DataColumn distance = backingTable.Columns["SectionsResults_SectionResultsDistance"];
         DataColumn flow = backingTable.Columns["SectionsResults_SectionResultsFlow"];
         DataColumn hydraulicGrade = backingTable.Columns["SectionsResults_SectionResultsHydraulicGrade"];
         DataColumn velocity = backingTable.Columns["SectionsResults_SectionResultsVelocity"];
         DataColumn depth = backingTable.Columns["SectionsResults_SectionResultsDepth"];
         DataColumn flowWidth = backingTable.Columns["SectionsResults_SectionResultsFlowWidth"];
         DataColumn flowArea = backingTable.Columns["SectionsResults_SectionResultsFlowArea"];
         DataColumn isOverflowing = backingTable.Columns["SectionsResults_SectionResultsIsOverflowing"];
         DataColumn froudeNumber = backingTable.Columns["SectionsResults_SectionResultsFroudeNumber"];

         double downstreamInvert;
         double upstreamInvert;
         // The library gives the elevations of the start and stop section inverts; this helper
         // takes downstream first and upstream second.
         GetInvertElevationsInFeet(elementID, scenarioID, out downstreamInvert, out upstreamInvert);

         // BeginLoadData turns off notifications, index upkeep and constraint checks on the
         // DataTable while rows are added; EndLoadData below turns them back on.
         backingTable.BeginLoadData();
         // The closed link rise is the upper limit of every section depth in this table.
         double maxDepth = FLDResultLibrary.GetClosedLinkRise(FLDResultDataConnection, scenarioID, elementID);
         double y;
         double rendatia_elev;

         // When both inverts are equal, the invert is the same along the whole link, so
         // interpolation is skipped.
         bool isFlat = (upstreamInvert == downstreamInvert);

         // Each pass adds one row, so the table has exactly one row per entry of sectionFlow.
         for (int i = 0; i < sectionFlow.Length; ++i)
         {
            DataRow row = backingTable.NewRow();
            row[distance] = sectionDistance[i];
            row[flow] = sectionFlow[i];
            row[hydraulicGrade] = sectionRENDATIA[i];
            row[velocity] = sectionVelocity[i];
            row[flowWidth] = sectionFlowWidth[i];
            row[flowArea] = sectionFlowArea[i];
            // A section counts as overflowing when its status has any bit of IsOverToppingBitMask
            // set.
            bool overflowing = (sectionIsOverflowing[i] & FLDResultLibrary.IsOverToppingBitMask) != 0;
            row[isOverflowing] = overflowing;
            // The Froude number is computed from the velocity, flow width, flow area and overflow
            // flag of the same section.
            row[froudeNumber] = FLDResultLibrary.CalculateFroude(sectionVelocity[i], sectionFlowWidth[i], sectionFlowArea[i], overflowing);

            // Both values are reset so that each section starts from zero before the invert is
            // found.
            y = 0;
            rendatia_elev = 0;
            if (!isFlat)
            {
               // The invert at this section is read as a straight line between the first and last
               // section distances. For example, with distances 0 and 100, inverts 10 and 8, and a
               // section at 25, y is 9.5.
               Interpolator.Linear(new[] { sectionDistance[0], sectionDistance[sectionFlow.Length - 1] }, new[] { upstreamInvert, downstreamInvert }, sectionDistance[i], ref y, ref rendatia_elev);
            }
            else
            {
               y = upstreamInvert;
            }

            // Depth is the section's grade minus its invert. With grade 12.1, invert 9.5 and a
            // rise of 2, the 2.6 is capped to 2.
            double elevDepth = (sectionRENDATIA[i] - y);
            if (elevDepth > maxDepth)
            {
               elevDepth = maxDepth;
            }
            else if (elevDepth < 0)
            {
               elevDepth = 0;
               // When the grade lies below the invert, the depth becomes 0 and the stored grade is
               // raised to the invert, so a row never shows a grade below its invert.
               row[hydraulicGrade] = sectionRENDATIA[i] = y;
            }

            row[depth] = elevDepth;  // calculate depth by subtracting
            // the water surface elevation with the offset from the invert

            backingTable.Rows.Add(row);
         }

         // Rows go into backingTable, the table that came with the collection when it was created,
         // and the filled collection is returned.
         backingTable.EndLoadData();

         return results;
      }

      /// <summary>
      /// Reads the elevation result through GetValue and returns the elevation minus the reference
      /// elevation, clamped to [0, closed rise]. With elevation 105.2, a reference of 100 and a
      /// rise of 4, the result is 4; with elevation 99 it is 0.
      /// </summary>
      private double GetDepth(int elementID, int scenarioID, int timeStep, string rendatiaFieldName, double elevation)
      {
         // The recursive GetValue call must reach the valid-link branch, which the depth cases
         // that call this method already ensure.
         double hydraulicGradeValue = (double)GetValue(elementID, scenarioID, rendatiaFieldName, timeStep);
         double maxDepth = FLDResultLibrary.GetClosedLinkRise(FLDResultDataConnection, scenarioID, elementID);
         double hydraulicGrade = (hydraulicGradeValue - elevation);

         if (hydraulicGrade > maxDepth)
         {
            hydraulicGrade = maxDepth;
         }
         else if (hydraulicGrade < 0)
         {
            hydraulicGrade = 0;
         }

         return hydraulicGrade;
      }

      /// <summary>
      /// Time-series form of GetDepth: it subtracts the same reference elevation from every step of
      /// the elevation series and clamps each step to [0, closed rise].
      /// </summary>
      private double[] GetDepthOverTime(int elementID, int scenarioID, string rendatiaFieldName, double elevation)
      {
         // The elevation series comes from GetValuesOverTime with an elevation field name, which
         // that method handles in its valid-link branch.
         double[] hydraulicGradeValues = (double[])GetValuesOverTime(elementID, scenarioID, rendatiaFieldName);
         double maxDepth = FLDResultLibrary.GetClosedLinkRise(FLDResultDataConnection, scenarioID, elementID);
         double[] hydraulicGrades = new double[hydraulicGradeValues.Length];

         // The output array has the same length as the elevation series, one depth per time step.
         for (int i = 0; i < hydraulicGradeValues.Length; i++)
         {
            hydraulicGrades[i] = hydraulicGradeValues[i] - elevation;
            if (hydraulicGrades[i] > maxDepth)
            {
               hydraulicGrades[i] = maxDepth;
            }
            else if (hydraulicGrades[i] < 0)
            {
               hydraulicGrades[i] = 0;
               hydraulicGradeValues[i] = elevation;
            }
         }

         return hydraulicGrades;
      }

      /// <summary>
      /// Delegates the range calculation to FLDResultLibrary for the given section position and
      /// always reports success.
      /// </summary>
      private bool GetDepthMinMax(int scenarioID, HmIDCollection ids, SectionPositions section, out double max, out double min)
      {
         FLDResultLibrary.GetDepthMinMax(FLDResultDataConnection, scenarioID, ids, section, out max, out min);
         return true;
      }

      /// <summary>
      /// The middle reference elevation for a link comes from FLDResultLibrary, based on this
      /// scenario's output reader.
      /// </summary>
      private double GetMiddleElevation(int linkID, int scenarioID)
      {
         var _outputReader = FLDResultDataConnection.OutputReader(scenarioID);
         return FLDResultLibrary.GetLinkMiddleElevation(_outputReader, linkID);
      }

      /// <summary>
      /// Note the parameter order, downstream before upstream, which is the reverse of the library
      /// call; callers depend on it.
      /// </summary>
      private void GetInvertElevationsInFeet(int elementID, int scenarioID, out double downstreamInvert, out double upstreamInvert)
      {
         var _outputReader = FLDResultDataConnection.OutputReader(scenarioID);
         FLDResultLibrary.GetStartAndStopSectionInverts(_outputReader, elementID, out upstreamInvert, out downstreamInvert);
      }

      /// <summary>
      /// Fetches both inverts and returns only the upstream one, so each single-depth request does
      /// one full library lookup.
      /// </summary>
      private double GetUpstreamInvertElevationInFeet(int elementID, int scenarioID)
      {
         double upstreamInvert;
         double downstreamInvert;
         GetInvertElevationsInFeet(elementID, scenarioID, out downstreamInvert, out upstreamInvert);
         return upstreamInvert;
      }

      private double GetDownstreamInvertElevationInFeet(int elementID, int scenarioID)
      {
         double upstreamInvert;
         double downstreamInvert;
         GetInvertElevationsInFeet(elementID, scenarioID, out downstreamInvert, out upstreamInvert);
         return downstreamInvert;
      }

      /// <summary>
      /// Decides whether a link is an active virtual link with a pump at one end. If it is, the
      /// pump ID and a flow sign are set and true is returned; otherwise pumpId stays 0,
      /// directionSign stays 1 and false is returned.
      /// </summary>
      private bool CheckIfLinkIsVirtualPipeConnectedToPump(int linkId, out int pumpId, out double directionSign)
      {
         pumpId = 0;
         directionSign = 1;
         var domainDataSet = FLDResultDataConnection.DomainDataSet;
         // Conduits and base links are checked through their own field managers and element types,
         // but both follow the same pump test.
         int elementType = domainDataSet.DomainElementTypeID(linkId);
         if (elementType == (int)DomainElementType.ConduitElementManager)
         {
            // An inactive conduit is rejected at once, before its shape or nodes are read.
            IField isActiveField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.ConduitElementManager);
            if (!(bool)isActiveField.GetValue(linkId))
            {
               return false;
            }
            IField shapeTypeField = domainDataSet.FieldManager.DomainElementField("ConduitShape", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
            int shapeType = (int)shapeTypeField.GetValue(linkId);
            // For conduits, "virtual" means the shape field equals the Virtual member; a conduit
            // with any other shape falls through to the final false.
            if (shapeType == (int)ConduitShapeAlternativeType.Virtual)
            {
               IField nodeField1 = domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
               IField nodeField2 = domainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
               int nodeID1 = (int)nodeField1.GetValue(linkId);
               int nodeID2 = (int)nodeField2.GetValue(linkId);
               int element1Type = domainDataSet.DomainElementTypeID(nodeID1);
               int element2Type = domainDataSet.DomainElementTypeID(nodeID2);
               // The stop node is tested for a pump first, so when both ends are pumps the
               // stop-node pump is used.
               if (element2Type == (int)DomainElementType.PumpElementManager)
               {
                  pumpId = nodeID2;
                  // With the pump at the stop node, the sign is +1 if the start node is an
                  // internal node and -1 otherwise.
                  if (element1Type == (int)DomainElementType.InternalNode)
                  {
                     directionSign = 1;
                  }
                  else
                  {
                     directionSign = -1;
                  }
                  return true;
               }
               else if (element1Type == (int)DomainElementType.PumpElementManager)
               {
                  // With the pump at the start node, the rule is reversed: the sign is -1 if the
                  // stop node is an internal node and +1 otherwise.
                  pumpId = nodeID1;
                  if (element2Type == (int)DomainElementType.InternalNode)
                  {
                     directionSign = -1;
                  }
                  else
                  {
                     directionSign = 1;
                  }
                  return true;
               }
               else
               {
                  // A virtual conduit with no pump at either end gives no discharge source.
                  return false;
               }
            }
         }
         else if (elementType == (int)DomainElementType.BaseLinkElementManager)
         {
            IField isActiveField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.BaseLinkElementManager);
            if (!(bool)isActiveField.GetValue(linkId))
            {
               return false;
            }

            // Base links carry an explicit IsVirtual flag instead of a shape, and that flag is
            // read only after the active check.
            IField isVirtualField = domainDataSet.FieldManager.DomainElementField("Physical_IsVirtual", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.BaseLinkElementManager);
            bool isVirtual = (bool)isVirtualField.GetValue(linkId);

            if (isVirtual)
            {
               IField nodeField1 = domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager);
               IField nodeField2 = domainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager);
               int nodeID1 = (int)nodeField1.GetValue(linkId);
               int nodeID2 = (int)nodeField2.GetValue(linkId);
               int element1Type = domainDataSet.DomainElementTypeID(nodeID1);
               int element2Type = domainDataSet.DomainElementTypeID(nodeID2);
               // Same pump search and sign rule as for conduits, using the base-link topology
               // fields.
               if (element2Type == (int)DomainElementType.PumpElementManager)
               {
                  pumpId = nodeID2;
                  if (element1Type == (int)DomainElementType.InternalNode)
                  {
                     directionSign = 1;
                  }
                  else
                  {
                     directionSign = -1;
                  }
                  return true;
               }
               else if (element1Type == (int)DomainElementType.PumpElementManager)
               {
                  pumpId = nodeID1;
                  if (element2Type == (int)DomainElementType.InternalNode)
                  {
                     directionSign = -1;
                  }
                  else
                  {
                     directionSign = 1;
                  }
                  return true;
               }
            }
         }
         // This is reached by other element types, by virtual base links without a pump, and by
         // conduits whose shape is not Virtual.
         return false;
      }
   }
}
