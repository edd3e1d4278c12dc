/*
 * Time-variant formula result field whose numeric values are reported in a settable working unit.
 * Every value-returning override converts the base result from the storage unit with UnitLibrary
 * and relies on double-typed results (IHmIDToDoubleDictionary or double[]). Statistics use
 * GetStatisticsImpl: over all time steps by default, over a given step index, or, for one element,
 * over its values in time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
   public abstract class ECEResultTimeVariantUnitizedFieldBase : ECEResultTimeVariantFieldBase, IUnitizedField , IResultTimeVariantFieldStatistics
   {
      #region overrides

      public override object GetValue( int elementID )
      {
         return UnitLibrary.GetValueInWorkingUnit( base.GetValue( elementID ), this );
      }

      public override IDictionary GetValues()
      {
         return UnitLibrary.GetValuesInWorkingUnit( (IHmIDToDoubleDictionary)base.GetValues(), this );
      }

      public override IDictionary GetValues( HmIDCollection ids )
      {
         return UnitLibrary.GetValuesInWorkingUnit( (IHmIDToDoubleDictionary)base.GetValues( ids ), this );
      }

      public override object GetValue( int elementID, int scenarioID, int timeStep )
      {
         // Base evaluates at the given step index; the result is converted once.
         return UnitLibrary.GetValueInWorkingUnit( base.GetValue( elementID, scenarioID, timeStep ), this );
      }

      public override IDictionary GetValuesForElementIDs( HmIDCollection ids, int scenarioID )
      {
         return UnitLibrary.GetValuesInWorkingUnit( (IHmIDToDoubleDictionary)base.GetValuesForElementIDs( ids, scenarioID ), this );
      }

      public override IDictionary GetValuesForElementIDs( HmIDCollection ids, int scenarioID, int timeStep )
      {
         return UnitLibrary.GetValuesInWorkingUnit( (IHmIDToDoubleDictionary)base.GetValuesForElementIDs( ids, scenarioID, timeStep ), this );
      }

      public override Array GetValuesOverTime( int elementID, int scenarioID )
      {
         // The cast needs a real-typed field, because the base builds its array from
         // FieldDataType. Values are converted in place, element by element, in the array the base
         // returned.
         double[] values = (double[])base.GetValuesOverTime( elementID, scenarioID );

         for( int i = 0; i < values.Length; i++ )
         {
            values[i] = UnitLibrary.GetValueInWorkingUnit( values[i], this );
         }

         return values;
      }

      public override Array GetUniqueValues( int scenarioID, int timeStep )
      {
         // Conversion is needed here because the base gets its values through GetValues(types,
         // scenario, timeStep), which this class does not override, so they are still in the
         // storage unit.
         return UnitLibrary.GetValuesInWorkingUnit( (double[])base.GetUniqueValues( scenarioID, timeStep ), this );
      }

      public override Array GetUniqueValues( int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs )
      {
         return UnitLibrary.GetValuesInWorkingUnit( (double[])base.GetUniqueValues( scenarioID, timeStep, domainElementTypeIDs ), this );
      }

      #endregion

      #region IUnitizedField Members

      public UnitConversionManager.UnitIndex WorkingUnitIndex
      {
         get { return _workingUnit; }
         set { _workingUnit = value; }
      }

      public UnitConversionManager.UnitIndex StorageUnitIndex
      {
         get { return ResultFieldType.StorageUnit(); }
      }

      public double GetDoubleValue( int elementID )
      {
         // Uses base.GetValue to avoid converting twice; it matches GetValue(elementID).
         return UnitLibrary.GetValueInWorkingUnit( base.GetValue( elementID ), this );
      }
      
      #endregion

      #region IResultTimeVariantFieldStatistics Members

      public double[] GetStatistics( StatisticType[] statTypes )
      {
         return GetStatistics( statTypes, new FilterContextCollection() );
      }

      public double[] GetStatistics( StatisticType[] statTypes, FilterContextCollection filterContexts )
      {
         return GetStatistics( ScenarioManager.ActiveScenarioID, ResultFieldType.SupportedDomainElementTypeIDs(), statTypes, filterContexts );
      }

      public double[] GetStatistics( int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts )
      {
         // -1 makes GetStatisticsImpl cover every time step of the scenario.
         return GetStatisticsImpl( domainElementTypeIDs, statTypes, scenarioID, -1, filterContexts, false );
      }

      public double[] GetStatisticsEstimate( int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, FilterContextCollection filterContexts )
      {
         // As above, but StatisticsLibrary thins the time steps for a quick estimate.
         return GetStatisticsImpl( domainElementTypeIDs, statTypes, scenarioID, -1, filterContexts, true );
      }

      public double[] GetStatistics( int elementID, int scenarioID, StatisticType[] statTypes )
      {
         IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element( scenarioID );
         // Pairs the step times in seconds from this field's engine with the element's
         // working-unit values, which come from the virtual GetValuesOverTime. That method reads
         // time steps from the scenario's active engine, so both lists must describe the same
         // steps.
         return StatisticsLibrary.GetStatisticValuesOverTime( scenario.ResultManager( NumericalEngineType.Name ).TimeSteps( TimeUnit.Seconds ),
            GetValuesOverTime( elementID, scenarioID ), statTypes );
      }

      public double[] GetStatistics( int scenarioID, HmIDCollection domainElementTypeIDs, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts )
      {
         // Covers only the given step index; passing -1 here also means all steps.
         return GetStatisticsImpl( domainElementTypeIDs, statTypes, scenarioID, timeStepIndex, filterContexts, false );
      }

      #endregion

      public ECEResultTimeVariantUnitizedFieldBase( IDomainDataSet domainDataSet, IFieldType attributeType,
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
