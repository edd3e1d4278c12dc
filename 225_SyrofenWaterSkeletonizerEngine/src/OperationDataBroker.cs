/*
 * Helpers for building skeletonization operations: one maps a dominant pipe criteria value to a
 * pipe attribute code, the other adds a numeric condition or tolerance to a native operation
 * through a raw pointer.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingElementSupport;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class OperationDataBroker
   {
      private ISupportElementManager skelebratorManager;
      private IDomainDataSet dataSet;
      private int roughnessType;


      /// <summary>
      /// Maps each supported criteria to a fixed attribute code; codes 2 and 5 are never produced.
      /// For example, MaximumPipeDiameter gives 4 and LongestPipe gives 8. Any other value throws.
      /// </summary>
      private int ConvertDominantPipeCriteriaToPipeAttribute(int dominantPipeCriteria)
      {
         switch (dominantPipeCriteria)
         {
            case (int)DominantPipeCriteriaType.MinimumLength:
               return 0;
            case (int)DominantPipeCriteriaType.MaximumLength:
               return 1;
            case (int)DominantPipeCriteriaType.MinimumPipeDiameter:
               return 3;
            case (int)DominantPipeCriteriaType.MaximumPipeDiameter:
               return 4;
            case (int)DominantPipeCriteriaType.MinimumPipeRoughness:
               return 6;
            case (int)DominantPipeCriteriaType.MaximumPipeRoughness:
               return 7;
            case (int)DominantPipeCriteriaType.LongestPipe:
               return 8;
            case (int)DominantPipeCriteriaType.LargestPipeDiameter:
               return 9;

            default:
             throw new Exception("Pipe attribute not supported for pipe condition");
         }
      }

      /// <summary>
      /// With operatorType 6 the pointer is treated as a CToleranceBasedOperation and the value
      /// sets the tolerance for the attribute, so callers must pass such an object in that case;
      /// any other operator adds a condition instead.
      /// </summary>
      private unsafe void AddPipeOperationDoubleConditionOrTolerance(COperation* operation, int attribute, int operatorType, double doubleValue)
      {
         if (operatorType != 6)
         {
            operation->add_condition(attribute, operatorType, doubleValue);

         }
         else
         {
            ((CToleranceBasedOperation*)operation)->set_tolerance(attribute, doubleValue);
         }
      }
   }
}
