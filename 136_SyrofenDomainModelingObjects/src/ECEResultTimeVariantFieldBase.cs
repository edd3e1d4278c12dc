/*
 * Adds time-step-aware access to formula result fields: single values, value-over-time arrays,
 * bulk values and unique values all evaluate the formula at an explicit time step index. Single
 * and over-time reads go through GetValueImpl, and bulk and unique reads go through
 * GetValuesBasic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
   public abstract class ECEResultTimeVariantFieldBase : ECEResultFieldBase , IResultTimeVariantField
   {
      #region IResultTimeVariantField Members

      /// <summary>
      /// timeStep is an index into the scenario's time steps, not a time.
      /// </summary>
      public virtual object GetValue( int elementID, int scenarioID, int timeStep )
      {
         return GetValueImpl( elementID, scenarioID, timeStep );
      }

      /// <summary>
      /// The time steps come from the engine that the scenario reports as active for
      /// "HmiScenarioResultRecord", not from this field's NumericalEngineType. One evaluation runs
      /// per step index, so n time steps cost n formula evaluations, and a failed step holds the
      /// type's null value.
      /// </summary>
      public virtual Array GetValuesOverTime( int elementID, int scenarioID )
      {
         IScenario scenario = 
            (IScenario)DomainDataSet.ScenarioManager.Element( scenarioID );

         string numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName( "HmiScenarioResultRecord" );

         double[] timeSteps = 
            scenario.ResultManager( numericalEngineTypeName ).TimeSteps( TimeUnit.Seconds );

         // The element type follows FieldDataType, so for a real field this is a double[].
         Array retVal =
            Array.CreateInstance( TypeLibrary.TypeFromFieldDataType( FieldDataType ), timeSteps.Length );
         for( int i = 0; i < timeSteps.Length; i++ )
         {
            retVal.SetValue( GetValueImpl( elementID, scenarioID, i ) , i );
         }

         return retVal;
      }

      /// <summary>
      /// Resolves types to element IDs of exactly those types, then evaluates at the given step.
      /// </summary>
      public virtual IDictionary GetValues( HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep )
      {
         HmIDCollection ids = GetDomainElementIDs( domainElementTypeIDs );

         IDictionary retVal =
            TypeLibrary.NewTypedDictionaryFor( ResultFieldType.FieldDataType(), ids.Count );

         GetValuesBasic( ids, ref retVal, scenarioID, timeStep );

         return retVal;
      }

      /// <summary>
      /// GetValues is virtual; a subclass override would change what is deduplicated.
      /// </summary>
      public virtual Array GetUniqueValues( int scenarioID, int timeStep )
      {
         return GetUniqueValuesBasic( GetValues( ResultFieldType.SupportedDomainElementTypeIDs(), scenarioID, timeStep ) );
      }

      public virtual Array GetUniqueValues( int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs )
      {
         return GetUniqueValuesBasic( GetValues( domainElementTypeIDs, scenarioID, timeStep ) );
      }

      public virtual IDictionary GetValuesForElementIDs( HmIDCollection ids, int scenarioID, int timeStep )
      {
         IDictionary retVal =
            TypeLibrary.NewTypedDictionaryFor( ResultFieldType.FieldDataType(), ids.Count );

         GetValuesBasic( ids, ref retVal, scenarioID, timeStep );

         return retVal;
      }

      #endregion

      public ECEResultTimeVariantFieldBase( IDomainDataSet domainDataSet, IFieldType attributeType, 
         IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,
         IECEResultFieldCache eceResultFieldCache)
         : base( domainDataSet, attributeType, scenarioManager, numericalEngineType, resultRecordType, eceResultFieldCache )
      { 
      }
   }
}
