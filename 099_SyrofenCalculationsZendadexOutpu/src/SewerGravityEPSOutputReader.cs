/*
 * Reads gravity sewer extended-period simulation results from the base class's FileStream by
 * turning a result field name into a column index and an element id into a row index. Each query
 * first calls CalculateResultFieldIndex, then looks the id up in one of the header's id-to-index
 * maps, and finally asks a time-step reader for one value or a whole series. The header, the
 * hydrologic and hydraulic time-step sections, the statistics and the footer are each built on
 * first access from the same stream and then cached. Hydrologic and hydraulic steps are counted
 * separately in the header, and GetEquivalentHydrologicValueForHydraulicTimeStep converts a
 * hydraulic index into a hydrologic one. An unknown field or id gives a sentinel result (0, -1,
 * NaN or an array of them) instead of an exception; the one exception is integer series for
 * boundaries, which throw.
 */
using System;
using System.IO;
using System.Data;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
   /// <summary>
   /// Each section reader is built from the FileStream inherited from GravityOutputReaderBase and
   /// is given this reader as its second constructor argument.
   /// </summary>
   public class SewerGravityEPSOutputReader : GravityOutputReaderBase
   {
      /// <summary>
      /// Stays null until Header is first read, and is reused after that.
      /// </summary>
      private IGravityOutputReaderHeaderItem m_header;
      /// <summary>
      /// Holds the hydrologic time-step reader, even though it is declared as the base type; both
      /// Dynamic and DynamicHydrologic return this same instance.
      /// </summary>
      private GravityTimeStepOutputReaderBase m_dynamic;
      /// <summary>
      /// The hydraulic time-step reader is a separate instance over the same stream, created on
      /// first access to DynamicHydraulic.
      /// </summary>
      private GravityTimeStepOutputReaderBase m_dynamicHydraulic;
      /// <summary>
      /// Created on first access to Statistics.
      /// </summary>
      private IGravityOutputReaderItem m_statistics;
      /// <summary>
      /// Created on first access to Footer.
      /// </summary>
      private IGravityOutputReaderFooterItem m_footer;

      /// <summary>
      /// Nothing is read here; every section is opened on demand, so FileStream must be usable by
      /// the time the first property or query is called.
      /// </summary>
      public SewerGravityEPSOutputReader()
      {
      }

      /// <summary>
      /// Returns one time in seconds for each hydraulic step, rounded by Math.Round's default
      /// to-even rule (1799.5 gives 1800, 2.5 gives 2). The array length is the header's
      /// NumberOfHydraulicTimeSteps, and a count of zero gives an empty array.
      /// </summary>
      public double[] GetHydraulicTimeSteps()
      {
         // The header is cast to its concrete type because the step counts are read from that
         // type; this access also creates the header if no earlier call has done so.
         double[] dArray = new double[((SewerGravityEPSOutputHeaderReader)Header).NumberOfHydraulicTimeSteps];

         for (int i = 0; i < ((SewerGravityEPSOutputHeaderReader)Header).NumberOfHydraulicTimeSteps; i++)
         {
            // Each step's time is read through the hydraulic reader by its step index, so entry i
            // matches hydraulic index i used by the other hydraulic queries.
            dArray[i] =
               Math.Round(((SewerGravityEPSHydraulicTimeStepOutputReader)DynamicHydraulic).
                  GetTimeInSecondsAtTimeStepIndex(i));
         }

         return dArray;
      }

      /// <summary>
      /// Works like GetHydraulicTimeSteps but uses the hydrologic count and reads through
      /// DynamicHydrologic, which is the reader kept in m_dynamic.
      /// </summary>
      public double[] GetHydrologicTimeSteps()
      {
         double[] dArray = new double[((SewerGravityEPSOutputHeaderReader) Header).NumberOfHydrologicTimeSteps];

         for (int i = 0; i < ((SewerGravityEPSOutputHeaderReader) Header).NumberOfHydrologicTimeSteps; i++)
         {
            // Entry i matches hydrologic index i, the index used by GetHydrologicDoublesOverTime
            // and by flow and volume fields in the single-value queries.
            dArray[i] =
               Math.Round(((SewerGravityEPSHydrologicTimeStepOutputReader) DynamicHydrologic).
                  GetTimeInSecondsAtTimeStepIndex(i));
         }

         // A last hydrologic time that reads as zero or negative is replaced by one more step past
         // the one before it. The step size is taken from the first two entries. Example: times 0,
         // 300, 600, 0 become 0, 300, 600, 900. With exactly one step, the entry is left as read.
         if (dArray.Length > 1
             && dArray[((SewerGravityEPSOutputHeaderReader) Header).NumberOfHydrologicTimeSteps - 1] <= 0.0)
         {
            dArray[((SewerGravityEPSOutputHeaderReader) Header).NumberOfHydrologicTimeSteps - 1] =
               dArray[((SewerGravityEPSOutputHeaderReader) Header).NumberOfHydrologicTimeSteps - 2]
               + (dArray[1] - dArray[0]);
         }

         return dArray;
      }

      /// <summary>
      /// Returns 0 when the field name is unknown. It returns -1 when the field is known but the id
      /// is not in the matching map, or when the element type is not one of the three handled here
      /// (LateralLink, for example). The two values let a caller tell those cases apart.
      /// </summary>
      public override int GetInt32Result(int timeStepIndex, ElementResultType elementResultType, int elementId,
         string resultFieldName)
      {
         int result = -1;

         // The column index is resolved before the element is looked up. For headloss-detail
         // fields it is -1 when the header has no headloss details, which also leads to the early
         // 0.
         int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);
         if (resultFieldIndex == -1)
         {
            return 0;
         }

         // Flow and volume field names are read from the hydrologic section and all other names
         // from the hydraulic section, so timeStepIndex must count steps in whichever section the
         // field belongs to.
         GravityTimeStepOutputReaderBase timeStepReader = CalculateAssociatedDynamicSection(resultFieldName);

         switch (elementResultType)
         {
            case ElementResultType.GravityNode:
               if (Header.GravityNodeIdToIndexMap.Contains(elementId))
               {
                  // The map returns an object, which is cast to int; that value is the element's
                  // position among nodes of its kind within each time step.
                  int idByIndx = (int)Header.GravityNodeIdToIndexMap[elementId];
                  return timeStepReader.GravityNodeInt32ResultAt(timeStepIndex, idByIndx, resultFieldIndex);
               }
               break;
            case ElementResultType.Conduit:
               if (Header.ConduitIdToIndexMap.Contains(elementId))
               {
                  int idByIndx = (int)Header.ConduitIdToIndexMap[elementId];
                  return timeStepReader.ConduitInt32ResultAt(timeStepIndex, idByIndx, resultFieldIndex);
               }
               break;
            case ElementResultType.Boundary:
               if (Header.BoundaryNodeIdToIndexMap.Contains(elementId))
               {
                  int idByIndx = (int)Header.BoundaryNodeIdToIndexMap[elementId];
                  return timeStepReader.BoundaryNodeInt32ResultAt(timeStepIndex, idByIndx, resultFieldIndex);
               }
               break;
         }

         return result;
      }

      /// <summary>
      /// The result has one entry per hydrologic step and is filled with NaN, so an unknown field,
      /// unknown id or unhandled element type still gives one NaN per step. When the element is
      /// found, the array built by the reader is returned in place of this one. Every field is read
      /// from the hydrologic section, whatever its name.
      /// </summary>
      public double[] GetHydrologicDoublesOverTime(ElementResultType elementResultType, int elementId, string resultFieldName)
      {
         double[] dArray = new double[((SewerGravityEPSOutputHeaderReader) Header).NumberOfHydrologicTimeSteps];

         for (int i = 0; i < dArray.Length; i++)
         {
            dArray[i] = double.NaN;
         }

         int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);
         if (resultFieldIndex == -1)
         {
            // Returned still full of NaN; this also happens for headloss-detail fields when the
            // header has no headloss details.
            return dArray;
         }

         switch (elementResultType)
         {
            case ElementResultType.GravityNode:
               if (Header.GravityNodeIdToIndexMap.Contains(elementId))
               {
                  int indx = (int) Header.GravityNodeIdToIndexMap[elementId];
                  // The false argument is passed unchanged in every double lookup in this class.
                  return DynamicHydrologic.GravityNodeDoubleResults(indx, resultFieldIndex, false);
               }
               break;
            case ElementResultType.Conduit:
               if (Header.ConduitIdToIndexMap.Contains(elementId))
               {
                  int indx = (int) Header.ConduitIdToIndexMap[elementId];
                  return DynamicHydrologic.ConduitDoubleResults(indx, resultFieldIndex, false);
               }
               break;
            case ElementResultType.Boundary:
               if (Header.BoundaryNodeIdToIndexMap.Contains(elementId))
               {
                  int indx = (int) Header.BoundaryNodeIdToIndexMap[elementId];
                  return DynamicHydrologic.BoundaryNodeDoubleResults(indx, resultFieldIndex, false);
               }
               break;
         }

         return dArray;
      }

      /// <summary>
      /// The result has one zero entry per hydraulic step; it is returned unchanged when the field
      /// or element is unknown, so a real zero looks the same as a missing result. Every field is
      /// read from the hydraulic section.
      /// </summary>
      public override int[] GetInt32sOverTime(ElementResultType elementResultType, int elementId, string resultFieldName)
      {
         int[] result = new int[((SewerGravityEPSOutputHeaderReader)Header).NumberOfHydraulicTimeSteps];

         int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);
         if (resultFieldIndex == -1)
         {
            return result;
         }

         switch (elementResultType)
         {
            case ElementResultType.GravityNode:
               if (Header.GravityNodeIdToIndexMap.Contains(elementId))
               {
                  int indx = (int)Header.GravityNodeIdToIndexMap[elementId];
                  return DynamicHydraulic.GravityNodeInt32Results(indx, resultFieldIndex);
               }
               break;
            case ElementResultType.Conduit:
               if (Header.ConduitIdToIndexMap.Contains(elementId))
               {
                  int indx = (int)Header.ConduitIdToIndexMap[elementId];
                  return DynamicHydraulic.ConduitInt32Results(indx, resultFieldIndex);
               }
               break;
            case ElementResultType.Boundary:
               // Boundary ids always throw here, even for valid ids, while types with no case
               // (LateralLink, for example) fall through and get the zero array.
               throw new NotImplementedException("GetInt32sOverTime() not yet supported for outfalls.");
         }

         return result;
      }

      /// <summary>
      /// The result has one NaN entry per hydraulic step and is returned as-is when nothing
      /// matches. Every field is read from the hydraulic section, whereas GetDoubleResult sends
      /// flow and volume names to the hydrologic section.
      /// </summary>
      public override double[] GetDoublesOverTime(ElementResultType elementResultType, int elementId, string resultFieldName)
      {
         double[] dArray = new double[((SewerGravityEPSOutputHeaderReader)Header).NumberOfHydraulicTimeSteps];

         for (int i = 0; i < dArray.Length; i++)
         {
            dArray[i] = double.NaN;
         }

         int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);
         if (resultFieldIndex == -1)
         {
            return dArray;
         }

         switch (elementResultType)
         {
            case ElementResultType.GravityNode:
               if (Header.GravityNodeIdToIndexMap.Contains(elementId))
               {
                  int indx = (int) Header.GravityNodeIdToIndexMap[elementId];
                  return DynamicHydraulic.GravityNodeDoubleResults(indx, resultFieldIndex, false);
               }
               break;
            case ElementResultType.Conduit:
               if (Header.ConduitIdToIndexMap.Contains(elementId))
               {
                  int indx = (int) Header.ConduitIdToIndexMap[elementId];
                  return DynamicHydraulic.ConduitDoubleResults(indx, resultFieldIndex, false);
               }
               break;
            case ElementResultType.Boundary:
               if (Header.BoundaryNodeIdToIndexMap.Contains(elementId))
               {
                  int indx = (int) Header.BoundaryNodeIdToIndexMap[elementId];
                  return DynamicHydraulic.BoundaryNodeDoubleResults(indx, resultFieldIndex, false);
               }
               break;
         }

         return dArray;
      }

      /// <summary>
      /// Returns NaN for an unknown field, an unknown id or an unhandled element type. Among the
      /// queries here it is the only one that also handles LateralLink, through the header's
      /// LateralIdToIndexMap.
      /// </summary>
      public override double GetDoubleResult(int timeStepIndex, ElementResultType elementResultType, int elementId, string resultFieldName)
      {
         double result = double.NaN;

         int resultFieldIndex = CalculateResultFieldIndex(elementResultType, resultFieldName);
         if (resultFieldIndex == -1)
         {
            return double.NaN;
         }

         // This chooses the same section as GetInt32Result, so a flow value at index 5 means
         // hydrologic step 5, while a depth at index 5 means hydraulic step 5.
         GravityTimeStepOutputReaderBase timeStepReader = CalculateAssociatedDynamicSection(resultFieldName);

         switch (elementResultType)
         {
            case ElementResultType.GravityNode:
               if (Header.GravityNodeIdToIndexMap.Contains(elementId))
               {
                  int indx = (int)Header.GravityNodeIdToIndexMap[elementId];
                  return timeStepReader.GravityNodeDoubleResultAt(timeStepIndex, indx, resultFieldIndex, false);
               }
               break;
            case ElementResultType.Conduit:
               if (Header.ConduitIdToIndexMap.Contains(elementId))
               {
                  int indx = (int)Header.ConduitIdToIndexMap[elementId];
                  return timeStepReader.ConduitDoubleResultAt(timeStepIndex, indx, resultFieldIndex, false);
               }
               break;
            case ElementResultType.Boundary:
               if (Header.BoundaryNodeIdToIndexMap.Contains(elementId))
               {
                  int indx = (int)Header.BoundaryNodeIdToIndexMap[elementId];
                  return timeStepReader.BoundaryNodeDoubleResultAt(timeStepIndex, indx, resultFieldIndex, false);
               }
               break;
            case ElementResultType.LateralLink:
               if (Header.LateralIdToIndexMap.Contains(elementId))
               {
                  int indx = (int)Header.LateralIdToIndexMap[elementId];
                  return timeStepReader.LateralDoubleResultAt(timeStepIndex, indx, resultFieldIndex, false);
               }
               break;
         }

         return result;
      }

      /// <summary>
      /// Maps a field name and element type to a column position within an element's record.
      /// Several names are aliases that share one case. One number can stand for different columns
      /// depending on the element type and the name: 6 is both conduit velocity out and headloss.
      /// Unknown names give -1, which every caller here treats as "no result".
      /// </summary>
      public override int CalculateResultFieldIndex(ElementResultType elementResultType, string resultFieldName)
      {
         switch (resultFieldName)
         {
            // Flow has a different position for each element type: 1 for a conduit, 3 for a
            // gravity node, 1 for a boundary, and 0 for any other type.
            case "BasicFlowResults_Flow":
            case "FlowOutResults_TotalFlowOut":
               if (elementResultType == ElementResultType.Conduit)
               {
                  return 1;
               }
               else if (elementResultType == ElementResultType.GravityNode)
               {
                  return 3;
               }
               else if (elementResultType == ElementResultType.Boundary)
               {
                  return 1;
               }
               // Other element types get 0 rather than -1, so the lookup still goes on and only
               // stops if the id is missing from the map.
               return 0;

            case "BasicVolumeResults_Volume":
            case "FlowSummaryResults_TotalHydrographVolume":
               if (elementResultType == ElementResultType.Conduit)
               {
                  return 0;
               }
               else if (elementResultType == ElementResultType.GravityNode)
               {
                  // Volume is at 9 for a gravity node and at 0 for conduits, boundaries and all
                  // other types.
                  return 9;
               }
               else if (elementResultType == ElementResultType.Boundary)
               {
                  return 0;
               }
               return 0;
            case "GVFDivertedFlowResultsOut_DivertedFlowOut":
               return 0;
            case "GVFDivertedFlowResultsOut_TotalDivertedVolume":
               return 1;
            case "GVFGravityNodeResults_TotalVolumeIn":
               return 2;
            case "GVFGravityNodeResults_TotalFlowOut":
               // This alias recurses with a canonical name, so the result still depends on the
               // element type: 3 for a node and 1 for a conduit.
               return CalculateResultFieldIndex(elementResultType, "FlowOutResults_TotalFlowOut");
            case "GVFGravityNodeResults_TotalFlowIn":
               return 4;
            case "SurfaceInflowNodeResult_TotalSurfaceInflow":
               // The last three digits of the header's version number decide the position.
               // Example: 2015 gives 15, so the index is 4; 2016 gives 16, so the index is 6.
               if (Header.VersionNumber % 1000 <= 15)
               {
                  return 4;
               }
               else
               {
                  return 6;
               }

            case "GVFConduitResults_Flow":
               return CalculateResultFieldIndex(elementResultType, "FlowOutResults_TotalFlowOut");

            case "GVFOutfallResults_Flow":
            case "WetWellResults_TotalFlowOut":
               return CalculateResultFieldIndex(elementResultType, "FlowOutResults_TotalFlowOut");

            case "BoundaryResults_LocalInflow":
               return 2;

            // A gravity node keeps the surcharge flags at 10 and 11; any other element type reads
            // them at 21 and 22.
            case "BasicSurchargedResults_IsSurcharged":
               if (elementResultType == ElementResultType.GravityNode)
               {
                  return 10;
               }
               return 21;

            case "BasicSurchargedResults_IsEverSurcharged":
               if (elementResultType == ElementResultType.GravityNode)
               {
                  return 11;
               }
               return 22;

            case "GVFGravityNodeResults_DepthIn":
               return 0;
            case "GVFGravityNodeResults_DepthOut":
               return 1;
            // The inflow-side grade line is at 2 for a node and 3 for a conduit. Any other type
            // gets 1, and the outflow-side case below also gives 1 for such types, so both read
            // the same column.
            case "GVFGravityNodeResults_HydraulicGradeLineIn":
            case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
               if (elementResultType == ElementResultType.GravityNode)
               {
                  return 2;
               }
               else if (elementResultType == ElementResultType.Conduit)
               {
                  return 3;
               }
               return 1;
            case "GVFGravityNodeResults_HydraulicGradeLineOut":
            case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
               if (elementResultType == ElementResultType.GravityNode)
               {
                  return 3;
               }
               else if (elementResultType == ElementResultType.Conduit)
               {
                  return 4;
               }
               return 1;
            case "GVFGravityNodeResults_VelocityIn":
            case "BoundingVelocityResults_VelocityIn":
               // For velocities, a gravity node uses 4 and 5 and every other type uses 5 and 6.
               if (elementResultType == ElementResultType.GravityNode)
               {
                  return 4;
               }
               return 5;

            case "GVFGravityNodeResults_VelocityOut":
            case "BoundingVelocityResults_VelocityOut":
               if (elementResultType == ElementResultType.GravityNode)
               {
                  return 5;
               }
               return 6;

            case "BasicHeadlossResults_Headloss":
            case "GravityStructureResults_Headloss":
               return 6;

            case "BasicOverflowingResults_IsOverflowing":
               return 7;

            case "BasicOverflowingResults_EverOverflowing":
               return 8;

            // Every AASHTO detail name is passed on to the headloss-details lookup, which returns
            // -1 when the header reports no headloss details.
            case "GVFAashtoHeadlossResults_ContractionLossCoefficient":
            case "GVFAashtoHeadlossResults_ContractionLoss":
            case "GVFAashtoHeadlossResults_BendLossControllingPipe":
            case "GVFAashtoHeadlossResults_BendLossPipeAngle":
            case "GVFAashtoHeadlossResults_BendLossPipeVelocity":
            case "GVFAashtoHeadlossResults_BendLossPipeVelocityHead":
            case "GVFAashtoHeadlossResults_BendLossCoefficient":
            case "GVFAashtoHeadlossResults_BendLoss":
            case "GVFAashtoHeadlossResults_ExpansionLossControllingPipe":
            case "GVFAashtoHeadlossResults_ExpansionLossPipeFlow":
            case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocity":
            case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead":
            case "GVFAashtoHeadlossResults_ExpansionLossCoefficient":
            case "GVFAashtoHeadlossResults_ExpansionLoss":
            case "GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant":
            case "GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor":
            case "GVFAashtoHeadlossResults_StructureShapingCorrectionFactor":
            case "GVFAashtoHeadlossResults_UnadjustedHeadloss":
            case "GVFAashtoHeadlossResults_AdjustedHeadloss":
            case "GVFAashtoHeadlossResults_BendLossConduitFlow":
               return CalculateHeadlossDetailsResultFieldIndex(resultFieldName);

            case "CulvertControlType":
               return 20;

            case "BasicVelocityResults_Velocity":
            case "GVFConduitResults_AverageVelocity":
               return 0;
            case "GVFConduitResults_DepthIn":
            // Bounding depths are at 1 and 2 for a conduit and at 0 and 1 for every other type.
            case "BoundingDepthResults_DepthIn":
               if (elementResultType == ElementResultType.Conduit)
               {
                  return 1;
               }
               return 0;
            case "BoundingDepthResults_DepthOut":
            case "GVFConduitResults_DepthOut":
               if (elementResultType == ElementResultType.Conduit)
               {
                  return 2;
               }
               return 1;
            case "GVFConduitResults_HydraulicGradeIn":
               return 3;
            case "GVFConduitResults_HydraulicGradeOut":
               return 4;
            case "GVFConduitResults_VelocityIn":
               return 5;
            case "GVFConduitResults_VelocityOut":
               return 6;
            case "GVFConduitResults_NormalDepth":
               return 7;
            case "GVFConduitResults_CriticalDepth":
               return 8;
            case "GVFConduitResults_FroudeNumber":
               return 9;

            // Mid-length conduit values take positions 15 to 19, separate from the inflow and
            // outflow positions 1 to 6.
            case "MiddleDepthResults_DepthMiddle":
            case "GVFConduitResults_DepthMiddle":
               return 15;
            case "MiddleVelocityResults_VelocityMiddle":
            case "GVFConduitResults_VelocityMiddle":
               return 16;
            case "MiddleHydraulicGradeResults_HydraulicGradeMiddle":
            case "GVFConduitResults_HydraulicGradeMiddle":
               return 17;
            case "MiddleEnergyGradeResults_EnergyGradeLineMiddle":
            case "GVFConduitResults_EnergyGradeLineMiddle":
               return 18;
            case "MiddleFroudeNumberResults_FroudeNumberMiddle":
            case "GVFConduitResults_FroudeNumberMiddle":
               return 19;

            case "GVFTractiveStressResults_CalculatedTractiveStress":
               return 11;
            case "GVFTractiveStressResults_TractiveStressTargetExceeded":
               return 12;
            case "GVFTractiveStressResults_TractiveHydraulicRadius":
               return 13;
            case "ControlStructureResults_IsControlSubmerged":
               return 14;

            case "GVFConduitResults_ProfileDescription":
               return 60;

            // The profile count and the profile length share position 61.
            case "GVFConduitProfileCollectionCount":
            case "GVFConduitProfileCollection_Length":
               return 61;

            // Hec22 pipe detail names also go through the headloss-details lookup, so they too
            // depend on HasHeadlossDetails.
            case "GVFHec22PipeResults_DownstreamStructure":
            case "GVFHec22PipeResults_DownStructEquivDiameter":
            case "DownStructBenching":
            case "GVFHec22PipeResults_DownStructRendatiaIn":
            case "GVFHec22PipeResults_DownStructRendatiaOut":
            case "GVFHec22PipeResults_DownStructEglIn":
            case "GVFHec22PipeResults_DownStructEglOut":
            case "GVFHec22PipeResults_DownstreamConduit":
            case "DownConduitFlowType":
            case "GVFHec22PipeResults_DownConduitRise":
            case "GVFHec22PipeResults_DownConduitFlow":
            case "GVFHec22PipeResults_DownConduitVelocity":
            case "GVFHec22PipeResults_DownConduitVelocityHead":
            case "GVFHec22PipeResults_EquivalentDiameter":
            case "GVFHec22PipeResults_StructurePlungingDepth":
            case "GVFHec22PipeResults_InitialHeadlossCoefficient":
            case "GVFHec22PipeResults_UsesDiameterCorrection":
            case "GVFHec22PipeResults_DiameterCorrectionFactor":
            case "GVFHec22PipeResults_FlowDepthCorrectionFactor":
            case "GVFHec22PipeResults_UsesRelativeFlowCorrectionFactor":
            case "GVFHec22PipeResults_RelativeFlowCorrectionFactor":
            case "GVFHec22PipeResults_UsesPlungingCorrectionFactor":
            case "GVFHec22PipeResults_PlungingFlowCorrectionFactor":
            case "GVFHec22PipeResults_BenchingCorrectionFactor":
            case "GVFHec22PipeResults_AdjustedHeadlossCoefficient":
            case "GVFHec22PipeResults_ConduitSpecificHec22Headloss":
            case "GVFHec22PipeResults_DownConduitEquivalentDiameter":
            case "GVFHec22PipeResults_DownConduitDepth":
            case "GVFHec22PipeResults_UsesFlowDepthCorrection":
               return CalculateHeadlossDetailsResultFieldIndex(resultFieldName);
            case "BasicDepthResults_Depth":
            case "GVFOutfallResults_Depth":
               return 0;

            case "BasicEnergyGradeLineResults_EnergyGradeLine":
            case "GVFOutfallResults_EnergyGradeLine":
               return 2;

            case "BasicHydraulicGradeResults_HydraulicGrade":
            case "GVFOutfallResults_HydraulicGradeLine":
               return 1;

            // These node-side Hec22 third-edition positions (12 to 21) are answered directly.
            // Position 18 has no name here.
            case "EntranceLossControlType":
               return 12;
            case "Hec22ThirdEditionNodeResults_EntranceLoss":
               return 13;
            case "Hec22ThirdEditionNodeResults_HasPlungingInflow":
               return 14;
            case "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses":
               return 15;
            case "Hec22ThirdEditionNodeResults_HasAngledInflow":
               return 16;
            case "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses":
               return 17;
            case "Hec22ThirdEditionNodeResults_BenchingEnergyLoss":
               return 19;
            case "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses":
               return 20;
            case "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses":
               return 21;

            // Link-side third-edition results are answered directly at 52 to 59 and never reach
            // the headloss-details lookup, so HasHeadlossDetails does not affect them.
            case "Hec22ThirdEditionLinkResults_HasAngledInflow":
               return 52;
            case "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss":
               return 54;
            case "Hec22ThirdEditionLinkResults_HasPlungingInflow":
               return 55;
            case "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss":
               return 57;
            case "Hec22ThirdEditionLinkResults_ExitLoss":
               return 59;

            case "FlowStatisticsResults_TimeToMaxFlow":
            case "LinkStatisticsResults_TimeToMaxFlow":
               return 7;
            case "LinkStatisticsResults_MaxFlow":
            case "FlowStatisticsResults_MaxFlow":
               return 6;
            case "VelocityStatistics_MaxVelocity":
            case "LinkStatisticsResults_MaxVelocity":
               return 4;
            case "VelocityStatistics_TimeToMaxVelocity":
            case "LinkStatisticsResults_TimeToMaxVelocity":
               return 5;
            case "DepthRatioResults_MaxDepthRiseRatio":
               return 8;

            // Any type other than Boundary returns 1 with no version check. A boundary starts at
            // 12 and drops by 2 when the version's last three digits are 7 or less. Example: 1007
            // gives 10 and 1008 gives 12.
            case "StandardStatistics_TimeToMaximumRENDATIA":
            case "NodeStatisticsResults_TimeToMaxRendatia":
               int i = 0;
               if (elementResultType == ElementResultType.Boundary)
               {
                  i = 12;
               }
               else
               {
                  return 1;
               }
               if (Header.VersionNumber % 1000 <= 7)
               {
                  i -= 2;
               }
               return i;
            // Same rule as the time to maximum: a boundary gets 11, or 9 when the version's last
            // three digits are 7 or less, and any other type gets 0.
            case "NodeStatisticsResults_MaximumRendatia":
            case "StandardStatistics_MaximumRENDATIA":
               int j = 0;
               if (elementResultType == ElementResultType.Boundary)
               {
                  j = 11;
               }
               else
               {
                  return 0;
               }
               if (Header.VersionNumber % 1000 <= 7)
               {
                  j -= 2;
               }
               return j;
            case "GravityNodeStatisticResults_MaximumDepthOut":
               return 0;
            case "GravityNodeStatisticResults_MaximumHeadloss":
               return 2;
            case "GravityNodeStatisticResults_TimeToMaximumHeadloss":
               return 3;

            case "ControlStructureResults_IsControlEverSubmerged":
               return 10;
            case "GVFTractiveStressResults_TractiveStressEverExceeded":
               return 9;
         }

         // Reached for any name with no case, including an empty string.
         return -1;
      }

      /// <summary>
      /// Each validity check only tests membership in the header's map for that element kind, and
      /// reading Header opens the header on the first call.
      /// </summary>
      public override bool IsGravityNodeValid(int nodeId)
      {
         return Header.GravityNodeIdToIndexMap.Contains(nodeId);
      }

      public override bool IsConduitValid(int conduitId)
      {
         return Header.ConduitIdToIndexMap.Contains(conduitId);
      }

      public override bool IsBoundaryValid(int outfallId)
      {
         return Header.BoundaryNodeIdToIndexMap.Contains(outfallId);
      }

      /// <summary>
      /// The parameter is named outfallId but is looked up in the pressure-node map.
      /// </summary>
      public override bool IsPressureNodeValid(int outfallId)
      {
         return Header.PressureNodeIdToIndexMap.Contains(outfallId);
      }

      public override bool IsDiversionLinkValid(int diversionLinkId)
      {
         return Header.DiversionLinkIdToIndexMap.Contains(diversionLinkId);
      }

      public override bool IsLateralLinkValid(int lateralLinkId)
      {
         return Header.LateralIdToIndexMap.Contains(lateralLinkId);
      }

      public override bool IsGutterLinkValid(int gutterLinkId)
      {
         return Header.GutterLinkIdToIndexMap.Contains(gutterLinkId);
      }

      public override bool IsCatchmentValid(int catchmentId)
      {
         return Header.CatchmentIdToIndexMap.Contains(catchmentId);
      }

      /// <summary>
      /// Passes the caller's table by ref to the hydrologic reader held in m_dynamic, so
      /// timeStepIndex counts hydrologic steps. The conduitIndex is passed as given and is not
      /// mapped from an id first.
      /// </summary>
      public void ConduitProfileCollection(ref DataTable profileTable, int timeStepIndex, int conduitIndex)
      {
         Dynamic.GetConduitProfileCollection(ref profileTable, timeStepIndex, conduitIndex);
      }

      /// <summary>
      /// The header is built on first access and then reused. The id-to-index maps and step counts
      /// that every query depends on come from it.
      /// </summary>
      public override IGravityOutputReaderHeaderItem Header
      {
         get
         {
            if (m_header == null)
            {
               // The header reader gets the shared stream and this reader.
               m_header = new SewerGravityEPSOutputHeaderReader(FileStream, this);
            }
            return m_header;
         }
      }

      /// <summary>
      /// The reader built here is the hydrologic one, so Dynamic and DynamicHydrologic always
      /// return the same object.
      /// </summary>
      public override GravityTimeStepOutputReaderBase Dynamic
      {
         get
         {
            if (m_dynamic == null)
            {
               m_dynamic = new SewerGravityEPSHydrologicTimeStepOutputReader(FileStream, this);
            }
            return m_dynamic;
         }
      }

      public GravityTimeStepOutputReaderBase DynamicHydraulic
      {
         get
         {
            if (m_dynamicHydraulic == null)
            {
               // The hydraulic reader is created over the same FileStream as the other sections.
               m_dynamicHydraulic = new SewerGravityEPSHydraulicTimeStepOutputReader(FileStream, this);
            }
            return m_dynamicHydraulic;
         }
      }

      /// <summary>
      /// An alias for Dynamic, used so that hydrologic reads say which section they use.
      /// </summary>
      public GravityTimeStepOutputReaderBase DynamicHydrologic
      {
         get
         {
            return Dynamic;
         }
      }

      public override IGravityOutputReaderItem Statistics
      {
         get
         {
            if (m_statistics == null)
            {
               // Statistics is created over the same stream as the other sections.
               m_statistics = new SewerGravityStatisticsOutputReader(FileStream, this);
            }
            return m_statistics;
         }
      }

      public override IGravityOutputReaderFooterItem Footer
      {
         get
         {
            if (m_footer == null)
            {
               // The footer reader is created on its first access, like the other sections.
               m_footer = new SewerGravityEPSOutputFooterReader(FileStream, this);
            }
            return m_footer;
         }
      }

      /// <summary>
      /// Returns -1 for every name when the header reports no headloss details, so detail fields
      /// then behave like unknown names in every query. The AASHTO names occupy 22 to 41 and the
      /// Hec22 pipe names occupy 23 to 51; these ranges overlap, so the same number means different
      /// columns for the two kinds.
      /// </summary>
      private int CalculateHeadlossDetailsResultFieldIndex(string resultFieldName)
      {
         if (!((SewerGravityEPSOutputHeaderReader)Header).HasHeadlossDetails)
         {
            return -1;
         }

         switch (resultFieldName)
         {
            // AASHTO positions rise by one in case order, from 22 to 41.
            case "GVFAashtoHeadlossResults_ContractionLossCoefficient": return 22;
            case "GVFAashtoHeadlossResults_ContractionLoss": return 23;
            case "GVFAashtoHeadlossResults_BendLossControllingPipe": return 24;
            case "GVFAashtoHeadlossResults_BendLossPipeAngle": return 25;
            case "GVFAashtoHeadlossResults_BendLossPipeVelocity": return 26;
            case "GVFAashtoHeadlossResults_BendLossPipeVelocityHead": return 27;
            case "GVFAashtoHeadlossResults_BendLossCoefficient": return 28;
            case "GVFAashtoHeadlossResults_BendLoss": return 29;
            case "GVFAashtoHeadlossResults_ExpansionLossControllingPipe": return 30;
            case "GVFAashtoHeadlossResults_ExpansionLossPipeFlow": return 31;
            case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocity": return 32;
            case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead": return 33;
            case "GVFAashtoHeadlossResults_ExpansionLossCoefficient": return 34;
            case "GVFAashtoHeadlossResults_ExpansionLoss": return 35;
            case "GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant": return 36;
            case "GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor": return 37;
            case "GVFAashtoHeadlossResults_StructureShapingCorrectionFactor": return 38;
            case "GVFAashtoHeadlossResults_UnadjustedHeadloss": return 39;
            case "GVFAashtoHeadlossResults_AdjustedHeadloss": return 40;
            case "GVFAashtoHeadlossResults_BendLossConduitFlow": return 41;

            // The column positions here are not in the same order as the case labels. For example,
            // DownStructRendatiaOut is 27 and DownStructRendatiaIn is 29.
            case "GVFHec22PipeResults_DownstreamStructure": return 23;
            case "GVFHec22PipeResults_DownStructEquivDiameter": return 24;
            case "DownStructBenching": return 25;
            case "GVFHec22PipeResults_DownStructRendatiaIn": return 29;
            case "GVFHec22PipeResults_DownStructRendatiaOut": return 27;
            case "GVFHec22PipeResults_DownStructEglIn": return 30;
            case "GVFHec22PipeResults_DownStructEglOut": return 28;
            case "GVFHec22PipeResults_DownstreamConduit": return 31;
            case "DownConduitFlowType": return 32;
            case "GVFHec22PipeResults_DownConduitRise": return 33;
            case "GVFHec22PipeResults_DownConduitFlow": return 34;
            case "GVFHec22PipeResults_DownConduitVelocity": return 35;
            case "GVFHec22PipeResults_DownConduitVelocityHead": return 36;
            case "GVFHec22PipeResults_EquivalentDiameter": return 37;
            // Plunging depth sits at 26, between benching at 25 and the outflow value at 27.
            case "GVFHec22PipeResults_StructurePlungingDepth": return 26;
            case "GVFHec22PipeResults_InitialHeadlossCoefficient": return 38;
            case "GVFHec22PipeResults_UsesDiameterCorrection": return 39;
            case "GVFHec22PipeResults_DiameterCorrectionFactor": return 40;
            case "GVFHec22PipeResults_FlowDepthCorrectionFactor": return 42;
            case "GVFHec22PipeResults_UsesRelativeFlowCorrectionFactor": return 43;
            case "GVFHec22PipeResults_RelativeFlowCorrectionFactor": return 44;
            case "GVFHec22PipeResults_UsesPlungingCorrectionFactor": return 45;
            // The plunging correction factor is at 51, after downstream conduit depth at 49 and
            // downstream equivalent diameter at 50.
            case "GVFHec22PipeResults_PlungingFlowCorrectionFactor": return 51;
            case "GVFHec22PipeResults_BenchingCorrectionFactor": return 46;
            case "GVFHec22PipeResults_AdjustedHeadlossCoefficient": return 47;
            case "GVFHec22PipeResults_ConduitSpecificHec22Headloss": return 48;
            case "GVFHec22PipeResults_DownConduitEquivalentDiameter": return 50;
            case "GVFHec22PipeResults_DownConduitDepth": return 49;
            // This flag is at 41, between the diameter correction factor at 40 and the flow depth
            // factor at 42.
            case "GVFHec22PipeResults_UsesFlowDepthCorrection": return 41;

            case "Hec22ThirdEditionLinkResults_HasAngledInflow":
            case "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss":
            case "Hec22ThirdEditionLinkResults_HasPlungingInflow":
            case "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss":
            case "Hec22ThirdEditionLinkResults_ExitLoss":
               return CalculateHeadlossDetailsResultFieldIndex(resultFieldName);

         }

         // Reached for names that match no case here.
         return -1;
      }

      /// <summary>
      /// Picks which time-step section a single-value query reads. The listed flow and volume names
      /// go to the hydrologic reader; every other name, including unknown ones, goes to the
      /// hydraulic reader.
      /// </summary>
      private GravityTimeStepOutputReaderBase CalculateAssociatedDynamicSection(string resultFieldName)
      {
         switch (resultFieldName)
         {
            case "BasicFlowResults_Flow":
            case "FlowOutResults_TotalFlowOut":
            case "GVFDivertedFlowResults_DivertedFlowOut":
            case "FlowSummaryResults_TotalDivertedVolume":
            case "FlowInResults_TotalFlowIn":
            case "NodeInflowResults_TotalInflowVolume":
            case "GVFGravityNodeResults_TotalFlowOut":
            case "FlowSummaryResults_TotalHydrographVolume":
            case "GVFConduitResults_Flow":
            case "GVFOutfallResults_Flow":
            case "WetWellResults_TotalFlowOut":
               return DynamicHydrologic;
         }

         // This is the default for every name not listed above, so a new field is read from the
         // hydraulic section unless it is added to that list.
         return DynamicHydraulic;
      }

      /// <summary>
      /// Scales a hydraulic step index by the truncated step ratio, so index 0 always maps to 0.
      /// The result is not clamped: with 26 hydrologic and 7 hydraulic steps, the last hydraulic
      /// index 6 maps to 24, not to the last hydrologic index 25.
      /// </summary>
      public int GetEquivalentHydrologicValueForHydraulicTimeStep(int hydraulicTimeStepIndex)
      {
         int result = 0;
         // Both counts come from the concrete header type, the same counts that size the arrays in
         // GetHydraulicTimeSteps and GetHydrologicTimeSteps.
         int numHydraulicTS = ((SewerGravityEPSOutputHeaderReader)Header).NumberOfHydraulicTimeSteps;
         int numHydrologicTS = ((SewerGravityEPSOutputHeaderReader)Header).NumberOfHydrologicTimeSteps;
         // Integer division happens inside the parentheses, so the ratio is truncated before
         // multiplying. Example: 25 hydrologic and 7 hydraulic steps give (24 / 6) = 4, so
         // hydraulic index 3 maps to 12. With 26 hydrologic steps the ratio still truncates to 4.
         // A single hydraulic step maps to hydrologic index 0.
         result = numHydraulicTS > 1
            ? hydraulicTimeStepIndex * ((numHydrologicTS - 1) / (numHydraulicTS - 1))
            : 0;
         return result;
      }
   }
}
