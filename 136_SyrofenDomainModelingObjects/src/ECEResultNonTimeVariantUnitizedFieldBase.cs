/*
 * Formula result field without time steps whose numeric values are reported in a settable working
 * unit. Each value-returning override takes the base result, which is in the field type's storage
 * unit, and converts it with UnitLibrary. Bulk results are cast to IHmIDToDoubleDictionary, so the
 * field's typed dictionaries must be of that kind. Statistics are computed through
 * GetStatisticsImpl at time step 0.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
   public abstract class ECEResultNonTimeVariantUnitizedFieldBase : ECEResultNonTimeVariantFieldBase, IUnitizedField , IResultFieldStatistics
   {
      #region overrides

      public override object GetValue( int elementID )
      {
         // The base value is produced by GetValueImpl and is converted exactly once here.
         return UnitLibrary.GetValueInWorkingUnit( base.GetValue( elementID ), this );
      }

      public override System.Collections.IDictionary GetValues()
      {
         // The cast throws if the base dictionary is not an ID-to-double dictionary, which ties
         // these overrides to a real-valued field type.
         return UnitLibrary.GetValuesInWorkingUnit( (IHmIDToDoubleDictionary)base.GetValues(), this );
      }

      public override System.Collections.IDictionary GetValues( HmIDCollection ids )
      {
         return UnitLibrary.GetValuesInWorkingUnit( (IHmIDToDoubleDictionary)base.GetValues( ids ), this );
      }

      public override object GetValue( int elementID, int scenarioID )
      {
         return UnitLibrary.GetValueInWorkingUnit( base.GetValue( elementID, scenarioID ), this );
      }

      public override System.Collections.IDictionary GetValues( HmIDCollection domainElementTypeIDs, int scenarioID )
      {
         return UnitLibrary.GetValuesInWorkingUnit( (IHmIDToDoubleDictionary)base.GetValues( domainElementTypeIDs, scenarioID ), this );
      }

      public override System.Collections.IDictionary GetValuesForElementIDs( HmIDCollection ids, int scenarioID )
      {
         return UnitLibrary.GetValuesInWorkingUnit( (IHmIDToDoubleDictionary)base.GetValuesForElementIDs( ids, scenarioID ), this );
      }

      public override Array GetUniqueValues( int scenarioID )
      {
         // No conversion is done here because the base method gets its values through the
         // overridden GetValues(types, scenario), which has already converted them.
         return base.GetUniqueValues( scenarioID );
      }

      public override Array GetUniqueValues( int scenarioID, HmIDCollection domainElementTypeIDs )
      {
         return base.GetUniqueValues( scenarioID, domainElementTypeIDs );
      }

      #endregion

      #region IUnitizedField Members

      /// <summary>
      /// Unit applied by every conversion in this class; changing it affects subsequent reads.
      /// </summary>
      public UnitConversionManager.UnitIndex WorkingUnitIndex
      {
         get { return _workingUnit; }
         set { _workingUnit = value; }
      }

      /// <summary>
      /// Read from the field type on every access rather than stored.
      /// </summary>
      public UnitConversionManager.UnitIndex StorageUnitIndex
      {
         get { return ResultFieldType.StorageUnit(); }
      }

      /// <summary>
      /// Calls base.GetValue rather than this.GetValue so that the value is converted once, giving
      /// the same number as GetValue(elementID).
      /// </summary>
      public double GetDoubleValue( int elementID )
      {
         return UnitLibrary.GetValueInWorkingUnit( base.GetValue( elementID ), this );
      }
      
      #endregion

      #region IResultFieldStatistics Members

      public double[] GetStatistics( StatisticType[] statTypes )
      {
         // An empty filter collection is passed, and the active scenario and all supported element
         // types are then supplied by the next overload.
         return GetStatistics( statTypes, new FilterContextCollection() );
      }

      public double[] GetStatistics( StatisticType[] statTypes, FilterContextCollection filterContexts )
      {
         return GetStatistics( ScenarioManager.ActiveScenarioID, ResultFieldType.SupportedDomainElementTypeIDs(), statTypes, filterContexts );
      }

      public double[] GetStatistics( int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts )
      {
         // Time step index 0 is fixed because the field has no time steps.
         return GetStatisticsImpl( domainElementTypeIDs, statTypes, scenarioID, 0, filterContexts, false );
      }

      public double[] GetStatisticsEstimate( int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts )
      {
         // Same as GetStatistics but lets StatisticsLibrary reduce the time-step set for a quick
         // estimate.
         return GetStatisticsImpl( domainElementTypeIDs, statTypes, scenarioID, 0, filterContexts, true );
      }

      #endregion

      public ECEResultNonTimeVariantUnitizedFieldBase( IDomainDataSet domainDataSet, IFieldType attributeType,
         IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,
         IECEResultFieldCache eceResultFieldCache)
         : base ( domainDataSet, attributeType, scenarioManager, numericalEngineType, resultRecordType, eceResultFieldCache )
      { 
         //Default Working unit and Storage Unit are the same, so when
         //initializing, set the working unit to the storage unit.
         WorkingUnitIndex = StorageUnitIndex;
      }

      private UnitConversionManager.UnitIndex _workingUnit;
   }
}
