/*
 * Answers result-record queries for a composite engine by delegating each one to the broker for
 * the same record type on the result connection of the child engine active for the given scenario.
 * GetActiveResultRecordDataBroker finds that broker anew on every call through the composite
 * connection. GetValue adds a guard: ResultRecordSupportsFieldType checks the field against the
 * active child's engine type, and when it is unsupported, DefaultNullValue returns a placeholder
 * matched to the field's data type instead of querying the child. The remaining queries pass
 * straight through without that check.
 */
#region Using Directives

using System;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using System.Collections;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
   #region Class CompositeResultRecordDataBrokerBase

   /// <summary>
   /// This class represents CompositeResultRecordDataBrokerBase
   /// </summary>
   public abstract class CompositeResultRecordDataBrokerBase : ResultRecordDataBrokerBase
   {
      #region Constructors
      public CompositeResultRecordDataBrokerBase(CompositeResultDataConnectionBase resultDataConnection, string resultRecordTypeName)
      : base(resultDataConnection, resultRecordTypeName)
      {
      }
      #endregion
   
      #region Public Methods

      /// <summary>
      /// Returns the value for the given elementID, scenarioID, fieldTypeName, and timeStep.
      /// </summary>
      public override object GetValue(int elementID, 
                                      int scenarioID,                                
                                      string fieldTypeName, 
                                      int timeStep)
      {
         // The child broker is fetched once and used for both the support check and the read, so
         // both refer to the same child.
         IResultRecordDataBroker activeResultRecordDataBroker = GetActiveResultRecordDataBroker(scenarioID);

         FieldDataType fieldDataType;
         // For example, for a Real field that the active child's engine type does not support, the
         // child is never asked and the result is double.NaN.
         if (!ResultRecordSupportsFieldType(activeResultRecordDataBroker, fieldTypeName, out fieldDataType))
            return DefaultNullValue(fieldDataType);

         return activeResultRecordDataBroker.GetValue(elementID,
                                                      scenarioID,
                                                      fieldTypeName,
                                                      timeStep);

      }

      /// <summary>
      /// This method returns an array for fieldTypeName over all times
      /// </summary>
      public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
      {
         return GetActiveResultRecordDataBroker(scenarioID).GetValuesOverTime(elementID, scenarioID, fieldTypeName);
      }

      public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
      {
         return GetActiveResultRecordDataBroker(scenarioID).GetValues(domainElementTypeIDs, scenarioID, fieldTypeName, timeStep);
      }

      public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
      {
         return GetActiveResultRecordDataBroker(scenarioID).GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
      }

      public override double[] GetStatisticValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
      {
         return GetActiveResultRecordDataBroker(scenarioID).GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
      }

      public override double[] GetStatisticEstimateValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
      {
         return GetActiveResultRecordDataBroker(scenarioID).GetStatisticEstimateValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
      }

      public override double[] GetStatisticValuesOverTime(int elementID, int scenarioID, string fieldTypeName, StatisticType[] statTypes)
      {
         return GetActiveResultRecordDataBroker(scenarioID).GetStatisticValuesOverTime(elementID, scenarioID, fieldTypeName, statTypes);
      }
      #endregion

      #region Protected Methods

      /// <summary>
      /// The broker is looked up by this broker's own ResultRecordTypeName, so the child connection
      /// must supply a broker for the same record type name.
      /// </summary>
      protected IResultRecordDataBroker GetActiveResultRecordDataBroker(int scenarioID)
      {
         // Any connection that is not a CompositeResultDataConnectionBase makes the as cast give
         // null, and the next line then throws NullReferenceException.
         CompositeResultDataConnectionBase resultDataConnection = ResultDataConnection as CompositeResultDataConnectionBase;
         IResultDataConnection activeResultDataConnection = resultDataConnection.GetActiveResultDataConnection(scenarioID);

         return activeResultDataConnection.ResultRecordDataBroker(ResultRecordTypeName);
      }

      protected bool ResultRecordSupportsFieldType(IResultRecordDataBroker resultRecordDataBroker,
         string fieldTypeName, 
         out FieldDataType fieldDataType)
      {
         // get the result record type
         IDomainDataSet domainDataSet = resultRecordDataBroker.ResultDataConnection.DomainDataSet;
         // Record and field types come from the child broker's own data set, so the lookup follows
         // the child rather than the composite.
         IDomainDataSetType domainDataSetType = domainDataSet.DomainDataSetType();

         IResultRecordType resultRecordType = domainDataSetType.ResultRecordType(resultRecordDataBroker.ResultRecordTypeName);
         IFieldType fieldType = resultRecordType.FieldType(fieldTypeName);
            
         // The data type is assigned before the support test so the caller can build a default
         // even when the method returns false.
         fieldDataType = fieldType.FieldDataType();

         // Support is judged against the child broker's engine type and matched by field type ID
         // rather than by name.
         INumericalEngineType numericalEngineType = domainDataSetType.NumericalEngineType(resultRecordDataBroker.ResultDataConnection.NumericalEngine.NumericalEngineTypeName);

         return (numericalEngineType.SupportsFieldType(fieldType.Id));
      }

      /// <summary>
      /// Maps a field data type to the boxed value that GetValue returns for an unsupported field.
      /// </summary>
      protected static object DefaultNullValue(FieldDataType fieldDataType)
      {
         switch(fieldDataType)
         {
         
            case FieldDataType.Boolean:
            {
               return false;
            }
            case FieldDataType.Real:
            {
               // NaN rather than 0.0, so a missing real result cannot be read as a computed zero.
               return double.NaN;
            }
            // Integer and Referenced both return boxed ints, 0 and -1 respectively.
            case FieldDataType.Integer:
            {
               return 0;
            }
            case FieldDataType.Referenced:
            {
               return -1;
            }
            case FieldDataType.Text:
            case FieldDataType.LongText:
            {
               return String.Empty;
            }
            case FieldDataType.DateTime:
            {
               return DateTime.MinValue;
            }
            // These three types have no placeholder value and yield null, so callers of GetValue
            // must accept a null result.
            case FieldDataType.Enumerated:
            case FieldDataType.LongBinary:
            case FieldDataType.Collection:
            {
               return null;
            }
            // Any FieldDataType not listed above raises an ArgumentException instead of returning
            // a value.
            default:
            {
               throw new ArgumentException();
            }
         }
      }

      #endregion
   }

   #endregion
}
