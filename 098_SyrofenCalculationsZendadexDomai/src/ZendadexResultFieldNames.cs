namespace Syrofen.Calculations.Zendadex.Domain
{
   // The result record type names and result field names that the sewer result brokers ask one
   // another for: a record type name is the broker's own name
   // ("BoundingDepthResults"), a field name is the record type name, an underscore and the field
   // ("BoundingDepthResults_DepthIn"), the same texts the brokers match elsewhere.

   /// <summary>
   /// The result record type names the sewer result brokers hand to ResultRecordDataBroker.
   /// </summary>
   public static class ResultTableSchemaTypes
   {
      public const string BasicEnergyGradeLineResults = "BasicEnergyGradeLineResults";
      public const string BasicHydraulicGradeResults = "BasicHydraulicGradeResults";
      public const string BoundingDepthResults = "BoundingDepthResults";
      public const string BoundingEnergyGradeLineResults = "BoundingEnergyGradeLineResults";
      public const string BoundingHydraulicGradeResults = "BoundingHydraulicGradeResults";
      public const string BoundingVelocityResults = "BoundingVelocityResults";
      public const string IdahoPipeResults = "IdahoPipeResults";
   }

   public static class BasicEnergyGradeLineResultsField
   {
      public static class FieldTypeNames
      {
         public const string EnergyGradeLine = "BasicEnergyGradeLineResults_EnergyGradeLine";
      }
   }

   public static class BasicHydraulicGradeResultsField
   {
      public static class FieldTypeNames
      {
         public const string HydraulicGrade = "BasicHydraulicGradeResults_HydraulicGrade";
      }
   }

   public static class BoundingDepthResultsField
   {
      public static class FieldTypeNames
      {
         public const string DepthIn = "BoundingDepthResults_DepthIn";
         public const string DepthOut = "BoundingDepthResults_DepthOut";
      }
   }

   public static class BoundingEnergyGradeLineResultsField
   {
      public static class FieldTypeNames
      {
         public const string EnergyGradeLineIn = "BoundingEnergyGradeLineResults_EnergyGradeLineIn";
         public const string EnergyGradeLineOut = "BoundingEnergyGradeLineResults_EnergyGradeLineOut";
      }
   }

   public static class BoundingHydraulicGradeResultsField
   {
      public static class FieldTypeNames
      {
         public const string HydraulicGradeLineIn = "BoundingHydraulicGradeResults_HydraulicGradeLineIn";
         public const string HydraulicGradeLineOut = "BoundingHydraulicGradeResults_HydraulicGradeLineOut";
      }
   }

   public static class BoundingVelocityResultsField
   {
      public static class FieldTypeNames
      {
         public const string VelocityIn = "BoundingVelocityResults_VelocityIn";
         public const string VelocityOut = "BoundingVelocityResults_VelocityOut";
      }
   }

   /// <summary>
   /// The pressure pipe results (the water result connection's "IdahoPipeResults" broker) that the
   /// sewer grade brokers read for a pressure pipe's ends.
   /// </summary>
   public static class IdahoPipeResultsField
   {
      public static class FieldTypeNames
      {
         public const string PipeStartRendatia = "IdahoPipeResults_PipeStartRendatia";
         public const string PipeStopRendatia = "IdahoPipeResults_PipeStopRendatia";
      }
   }

   /// <summary>
   /// The gravity node flow and volume totals of the "GVFGravityNodeResults" record.
   /// </summary>
   public static class SewerGravityResultFieldStrings
   {
      public static class Static
      {
         public const string GVFGravityNodeResults_TotalFlowIn = "GVFGravityNodeResults_TotalFlowIn";
         public const string GVFGravityNodeResults_TotalFlowOut = "GVFGravityNodeResults_TotalFlowOut";
         public const string GVFGravityNodeResults_TotalVolumeIn = "GVFGravityNodeResults_TotalVolumeIn";
      }
   }
}

namespace Syrofen.Calculations.Zendadex.Domain
{
   /// <summary>
   /// The flags the gravity output keeps per node and conduit as 0 or 1 (overflowing, control
   /// submerged) that the result connection's run checks compare with.
   /// </summary>
   public enum NetworkElementResult
   {
      Flooding_False = 0,
      Flooding_True = 1,
      ControlSubmerged_False = 0,
      ControlSubmerged_True = 1
   }
}
