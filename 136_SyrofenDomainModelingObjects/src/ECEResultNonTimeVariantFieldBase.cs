/*
 * Adds scenario-specific access without time steps to formula result fields: every read evaluates
 * at time step 0 through ECEResultFieldBase. Element-type requests are resolved to element IDs by
 * GetDomainElementIDs before bulk evaluation. Unique values are taken from those bulk results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
   public abstract class ECEResultNonTimeVariantFieldBase : ECEResultFieldBase , IResultNonTimeVariantField
   {

      #region IResultNonTimeVariantField Members

      /// <summary>
      /// Evaluates one element for the given scenario at time step 0; failures return the type's
      /// null value.
      /// </summary>
      public virtual object GetValue( int elementID, int scenarioID )
      {
         return GetValueImpl( elementID, scenarioID, 0 );
      }

      /// <summary>
      /// The element type IDs are turned into element IDs of exactly those types before evaluation.
      /// </summary>
      public virtual System.Collections.IDictionary GetValues( HmIDCollection domainElementTypeIDs, int scenarioID )
      {
         HmIDCollection ids = GetDomainElementIDs( domainElementTypeIDs );

         IDictionary retVal =
            TypeLibrary.NewTypedDictionaryFor( ResultFieldType.FieldDataType(), ids.Count );

         GetValuesBasic( ids, ref retVal, scenarioID, 0 );

         return retVal;
      }

      /// <summary>
      /// Calls the virtual GetValues, so a subclass override (such as the unit-converting one)
      /// shapes the values that are deduplicated.
      /// </summary>
      public virtual Array GetUniqueValues( int scenarioID )
      {
         return GetUniqueValuesBasic( GetValues( ResultFieldType.SupportedDomainElementTypeIDs(), scenarioID ) );
      }

      public virtual Array GetUniqueValues( int scenarioID, HmIDCollection domainElementTypeIDs )
      {
         return GetUniqueValuesBasic( GetValues( domainElementTypeIDs, scenarioID ) );
      }

      #endregion

      public ECEResultNonTimeVariantFieldBase( IDomainDataSet domainDataSet, IFieldType attributeType,
         IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, 
         IResultRecordType resultRecordType, IECEResultFieldCache eceResultFieldCache )
         : base( domainDataSet, attributeType, scenarioManager, numericalEngineType, resultRecordType, eceResultFieldCache ) { }
   }
}
