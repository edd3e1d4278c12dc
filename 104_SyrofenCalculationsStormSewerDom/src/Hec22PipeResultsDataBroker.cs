/*
 * Answers HEC-22 pipe result queries for a conduit from the scenario's gravity output reader. Most
 * fields are read straight from the conduit's own results. The downstream structure's grade line
 * fields are redirected to that structure's node results, and single-step energy grade line values
 * go through the BoundingEnergyGradeLineResults broker. GetValue returns NaN when the reader is
 * closed, the conduit is invalid, the downstream equivalent diameter is below 0.001 or the
 * downstream structure id is not positive; GetValuesOverTime falls back to a NaN series or to the
 * base class.
 */
using System;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.Domain
{
   public class Hec22PipeResultsDataBroker : StormSewerResultRecordDataBrokerBase
   {      
      public Hec22PipeResultsDataBroker(GravityResultDataConnectionBase resultDataConnection) : base(resultDataConnection, "GVFHec22PipeResults")
      {
      }

      public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
      {
         // The connection's reader is cast to the gravity wrapper, which is then asked again for
         // the reader of the same scenario id; the cast throws for any other reader type.
         var wrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
         GravityOutputReaderBase outputReader = wrapper.GetOutputReaderFor(scenarioID);

         if (outputReader.IsOpen() && outputReader.IsConduitValid(elementID))
         {
            double downstreamEquivalentDiameter = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, "GVFHec22PipeResults_DownStructEquivDiameter");
            // A near-zero diameter at this step counts as no HEC-22 data for the conduit; e.g.
            // 0.0005 returns NaN for every field, including the integer ones.
            if (downstreamEquivalentDiameter < 0.001)
            {
               return Double.NaN;
            }

            // The structure id is read at time step 0 whatever step was requested, and an id of 0
            // or less means there is no downstream structure.
            int downstreamStructureID = outputReader.GetInt32Result(0, ElementResultType.Conduit, elementID, "GVFHec22PipeResults_DownstreamStructure");
            if (downstreamStructureID <= 0)
            {
               return Double.NaN;
            }

            switch (fieldTypeName)
            {
               case "GVFHec22PipeResults_DownstreamStructure":
               case "DownStructBenching":
               case "GVFHec22PipeResults_DownstreamConduit":
                  // These ids and codes are integer results and come back boxed as int, not
                  // double.
                  return outputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);

               case "GVFHec22PipeResults_DownStructRendatiaIn":
                  // Redirected to the downstream structure's node, using its HydraulicGradeLineIn
                  // result at the same step.
                  return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, downstreamStructureID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
               case "GVFHec22PipeResults_DownStructRendatiaOut":
                  return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, downstreamStructureID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");

               case "GVFHec22PipeResults_DownStructEglIn":
                  {
                     // Resolved through the BoundingEnergyGradeLineResults broker, passing the
                     // downstream structure id in place of the conduit id.
                     IResultRecordDataBroker broker = ResultDataConnection.ResultRecordDataBroker("BoundingEnergyGradeLineResults");
                     return broker.GetValue(downstreamStructureID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn", timeStep);
                  }
               case "GVFHec22PipeResults_DownStructEglOut":
                  {
                     IResultRecordDataBroker broker = ResultDataConnection.ResultRecordDataBroker("BoundingEnergyGradeLineResults");
                     return broker.GetValue(downstreamStructureID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut", timeStep);
                  }
               case "DownConduitFlowType":
                  double downstreamStructureDepth = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
                                                                                 "GVFHec22PipeResults_DownConduitDepth");

                  double downstreamStructureEquivalentDiameter = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
                                                                                              "GVFHec22PipeResults_DownConduitEquivalentDiameter");

                  // The depth-to-diameter ratio picks the code: above 3.2 gives 1, below 1.0 gives
                  // 0, and 1.0 to 3.2 inclusive gives 2; e.g. 4.0/1.0 gives 1, 0.5/1.0 gives 0 and
                  // 2.0/1.0 gives 2. A zero diameter with positive depth yields infinity and so 1,
                  // while 0/0 yields NaN, which fails both tests and gives 2.
                  if (downstreamStructureDepth / downstreamStructureEquivalentDiameter > 3.2)
                  {
                     return 1;
                  }
                  
                  return (downstreamStructureDepth / downstreamStructureEquivalentDiameter < 1.0 ? 0 : 2);

               case "GVFHec22PipeResults_UsesDiameterCorrection":
               case "GVFHec22PipeResults_UsesPlungingCorrectionFactor":
               case "GVFHec22PipeResults_UsesFlowDepthCorrection":
               case "GVFHec22PipeResults_UsesRelativeFlowCorrectionFactor":
                  {
                     // Returns a bool that is true when the stored flag is 0, so a stored 1 reads
                     // as false.
                     return outputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName) == 0;
                  }
               case "GVFHec22PipeResults_DeflectionAngle":
                  {
                     // The bend angle map entry is unboxed as a double; e.g. a stored bend angle
                     // of 30 yields 150.
                     GravityOutputHeaderReader header = (GravityOutputHeaderReader)outputReader.Header;
                     //The computed deflectionAngle - as defined in our engines - is the supplementary angle.
                     return (180.0 - (double)header.ConduitIdBendAngleMap[elementID]);
                  }
               default:
                  {
                     // Any other name is read as a double from the conduit's own results under the
                     // same field name.
                     return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
                  }
            }
         }

         return Double.NaN;
      }

      public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
      {
         var wrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
         GravityOutputReaderBase outputReader = wrapper.GetOutputReaderFor(scenarioID);
         // A non-positive structure id returns NaNDoubleArray for the scenario without consulting
         // the base class.
         int downstreamStructureID = outputReader.GetInt32Result(0, ElementResultType.Conduit, elementID, "GVFHec22PipeResults_DownstreamStructure");

         if (downstreamStructureID <= 0)
         {
            return NaNDoubleArray(scenarioID);
         }

         if (outputReader.IsOpen() && outputReader.IsConduitValid(elementID))
         {
            switch (fieldTypeName)
            {
               // The equivalent diameter series returns the structure's incoming RENDATIA, not a
               // diameter series.
               case "GVFHec22PipeResults_DownStructEquivDiameter":
               case "GVFHec22PipeResults_DownStructRendatiaIn":
                  return outputReader.GetDoublesOverTime(ElementResultType.GravityNode, downstreamStructureID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");

               case "GVFHec22PipeResults_DownStructRendatiaOut":
                  return outputReader.GetDoublesOverTime(ElementResultType.GravityNode, downstreamStructureID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");

               case "GVFHec22PipeResults_DownStructEglIn":
                  // Unlike GetValue, the energy grade line series is read directly from the node
                  // results rather than through the broker.
                  return outputReader.GetDoublesOverTime(ElementResultType.GravityNode, downstreamStructureID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn");

               case "GVFHec22PipeResults_DownStructEglOut":
                  return outputReader.GetDoublesOverTime(ElementResultType.GravityNode, downstreamStructureID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut");

               case "GVFHec22PipeResults_DownstreamStructure":
               case "DownStructBenching":
               case "GVFHec22PipeResults_DownstreamConduit":
               case "DownConduitFlowType":
                  // DownConduitFlowType is read here as a stored int series, whereas GetValue
                  // derives it from depth and diameter at a single step.
                  return outputReader.GetInt32sOverTime(ElementResultType.Conduit, elementID, fieldTypeName);

               default:
                  return outputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
            }
         }
         else
         {
            // A closed reader or invalid conduit defers to the base class's series.
            return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
         }
      }
   }
}
