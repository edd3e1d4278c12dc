/*
 * Computes result fields whose values come from user formulas rather than from a numerical engine.
 * Each evaluation gets the formula as an EC instance, together with the list of fields it refers
 * to, from the shared cache. It fills each referenced field's value for the requested element,
 * scenario and time step into the instance's properties and reads the computed result back. Single
 * values go through GetValueImpl; bulk requests go through GetValuesBasic, which fetches each
 * referenced field once for the whole ID set. Both keep per-instance records of evaluations in
 * progress so that a formula that reaches itself again is turned into a type-specific null value
 * instead of recursing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Domain.ModelingObjects
{
   /// <summary>
   /// Base class for results of the ExpressionComputationEngine. The ECE allows the user to create fields
   /// which are the results of formulas.
   /// </summary>
   public abstract class ECEResultFieldBase : FieldBase , IResultField
   {
      /// <summary>
      /// Reports whether the scenario's result manager for this field's numerical engine (looked up
      /// by engine name) is active; a scenario ID that is not an IScenario fails the cast.
      /// </summary>
      public virtual bool IsActive( int scenarioId )
      {
         IScenario scenario =
            (IScenario)ScenarioManager.Element( scenarioId );

         IResultManager feResults =
            scenario.ResultManager( NumericalEngineType.Name );

         return feResults.IsActive;
      }

      /// <summary>
      /// Always true here; GetValuesBasic asks referenced result fields this question and
      /// substitutes their null value for every element when it is false.
      /// </summary>
      public virtual bool HasResults( int scenarioId )
      {
         return true;
      }

      #region IResultField Members

      public INumericalEngineType NumericalEngineType
      {
         get 
         { 
            return _numericalEngineType;  
         }
      }

      public IResultRecordType ResultRecordType
      {
         get 
         { 
            return _resultRecordType; 
         }
      }

      /// <summary>
      /// Sizes a typed dictionary for the field's data type to the ID count, then fills it via
      /// GetValuesBasic at time step 0.
      /// </summary>
      public virtual System.Collections.IDictionary GetValuesForElementIDs( HmIDCollection ids, int scenarioID )
      {
         IDictionary retVal =
            TypeLibrary.NewTypedDictionaryFor( ResultFieldType.FieldDataType(), ids.Count );

         GetValuesBasic( ids, ref retVal, scenarioID, 0 );

         return retVal;
      }

      #endregion


      #region IField Members

      /// <summary>
      /// Uses the currently active scenario and time step 0.
      /// </summary>
      public override object GetValue( int elementID )
      {
         return GetValueImpl( elementID, DomainDataSet.ScenarioManager.ActiveScenarioID, 0 );
      }

      /// <summary>
      /// Gathers the IDs of every element of each supported element type, in type order, then
      /// evaluates them all at once for the active scenario and time step 0.
      /// </summary>
      public override System.Collections.IDictionary GetValues()
      {
         HmIDCollection domainElementTypeIDs = ResultFieldType.SupportedDomainElementTypeIDs();
         HmIDCollection ids = new HmIDCollection();

         for( int i = 0; i < domainElementTypeIDs.Count; i++ )
         {
            ids.AddRange( DomainDataSet.DomainElementManager( domainElementTypeIDs[i] ).ElementIDs() );
         }

         IDictionary retVal =
            TypeLibrary.NewTypedDictionaryFor( ResultFieldType.FieldDataType(), ids.Count );
         
         GetValuesBasic( ids, ref retVal, DomainDataSet.ScenarioManager.ActiveScenarioID, 0 );

         return retVal;
      }

      public override IDictionary GetValues( HmIDCollection ids )
      {
         IDictionary retVal =
            TypeLibrary.NewTypedDictionaryFor( ResultFieldType.FieldDataType(), ids.Count );

         GetValuesBasic( ids, ref retVal, DomainDataSet.ScenarioManager.ActiveScenarioID, 0 );
         
         return retVal;
      }

      /// <summary>
      /// Returns whatever the field manager yields for this field's name, engine name and record
      /// type name, rather than copying this instance's state.
      /// </summary>
      public override object Clone()
      {
         return DomainDataSet.FieldManager.ResultField( Name, NumericalEngineType.Name, ResultRecordType.Name );
      }

      #endregion

      /// <summary>
      /// The cache passed here is what supplies the parsed formula on every evaluation; the other
      /// arguments are only stored.
      /// </summary>
      public ECEResultFieldBase( IDomainDataSet domainDataSet, IFieldType attributeType, 
         IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, 
         IResultRecordType resultRecordType, IECEResultFieldCache eceResultFieldCache)
         : base ( domainDataSet, attributeType )
      { 
         _scenarioManager = scenarioManager;
         _numericalEngineType = numericalEngineType;
         _resultRecordType = resultRecordType;
         _eceResultFieldCache = eceResultFieldCache;
      }

      /// <summary>
      /// Every exception raised inside, including the circular-reference one, is caught by this
      /// method's own catch, so a failed or re-entrant evaluation returns
      /// GetNullValueFor(FieldDataType) instead of propagating.
      /// </summary>
      protected object GetValueImpl( int elementID, int scenarioID, int timeStep )
      {
         try
         {
            IList<KeyValuePair<string, IField>> fields;

            //explicit check for circular references
            Pair current;
            // The raw field is tested first so that a lookup does not allocate the map. A hit
            // means this element is already being evaluated for the same scenario and time step
            // further up the call stack. For example, an entry (scenario 5, step 0) for element 12
            // makes a nested call for element 12, scenario 5, step 0 throw.
            if( getValueMap != null && GetValueMap.TryGetValue ( elementID, out current ) &&
               (int)current.First == scenarioID && (int)current.Second == timeStep ) 
            {
               throw new ApplicationException( TextManager.Current[ "hdm.error.ECECircularReferenceInFormula" ] );
            }

            // Yields both the instance that holds the formula and the (property name, field) pairs
            // it references; a parse failure ends in the catch below.
            IECInstance instance = ECEResultFieldCache.ParseExpression( ResultFieldType, out fields );

            // The entry is recorded only after parsing succeeds, so a parse failure leaves nothing
            // to clean up.
            GetValueMap[elementID] = new Pair( scenarioID, timeStep );

            try
            {
               // Referenced values are fetched through each field's own scenario- and time-aware
               // interface, so a referenced ECE field re-enters GetValueImpl and meets the check
               // above.
               foreach( KeyValuePair<string, IField> fieldInfo in fields )
               {
                  object fieldValue;
                  IField field = fieldInfo.Value;

                  if( field is IResultField )
                  {
                     // result field call with scenarioID and time step
                     if( field is IResultTimeVariantField )
                     {
                        fieldValue = ((IResultTimeVariantField)field).GetValue( elementID, scenarioID, timeStep );
                     }
                     else
                     {
                        fieldValue = ((IResultNonTimeVariantField)field).GetValue( elementID, scenarioID );
                     }
                  }
                  else 
                  {
                     // this is for both regular fields and alternatives
                     if( field is IAlternativeField )
                     {
                        IAlternativeField alternativeField = (IAlternativeField)field;

                        // work around for the fact that IAlternativeField.GetValue( elementID ) will always fail
                        //  for some scenarios
                        IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element( scenarioID );
                        // Points the alternative field at the alternative that the requested
                        // scenario uses for its alternative type before reading, so the value
                        // matches scenarioID rather than whatever alternative was active.
                        alternativeField.ActiveAlternativeID = 
                           scenario.AlternativeID( alternativeField.AlternativeType.Id );
                     }

                     fieldValue = field.GetValue( elementID );
                  }

                  ECEObjectsLibrary.AssignECProperty( instance, fieldInfo.Key, field, fieldValue );
               }
            }
            finally
            {
               // Runs even when a referenced field throws, so a later evaluation of this element
               // is not mistaken for a circular reference.
               GetValueMap.Remove( elementID );
            }

            return ECEObjectsLibrary.GetResultValue( instance, this );
         }
         catch
         {
            // The outer catch funnels every failure here.
            return GetNullValueFor( FieldDataType );
         }
      }

      /// <summary>
      /// Maps a data type to the value used when no result can be computed: Real gives NaN, Integer
      /// 0, Boolean false, Referenced -1, and any other type null.
      /// </summary>
      private object GetNullValueFor( FieldDataType fieldDataType )
      {
         switch( fieldDataType )
         {
            case FieldDataType.Real:
               return double.NaN;
            case FieldDataType.Integer:
               return 0;
            case FieldDataType.Boolean:
               return false;
            case FieldDataType.Referenced:
               return -1;
            default:
               return null;
         }
      }

      /// <summary>
      /// A timeStepIndex of -1 means all time steps; any other value means that single step.
      /// </summary>
      protected virtual double[] GetStatisticsImpl( HmIDCollection domainElementTypeIDs,
         StatisticType[] statTypes, int scenarioID, int timeStepIndex, FilterContextCollection filterContexts, bool quickEstimate )
      {
         int[] timeSteps;
         // Only the count of the scenario's time steps is used. For example, 3 time steps in
         // seconds give indices [0, 1, 2].
         if( timeStepIndex == -1 )
         {
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element( scenarioID );
            double[] tsValues = scenario.ResultManager( NumericalEngineType.Name ).TimeSteps( TimeUnit.Seconds );
            timeSteps = new int[tsValues.Length];
            for( int i=0; i<timeSteps.Length; i++ )
            {
               timeSteps[i] = i;
            }
         }
         else
         {
            timeSteps = new int[1];
            timeSteps[0] = timeStepIndex;
         }

         // Each element type is replaced by its sub element types when it has any, so statistics
         // cover concrete types; the resulting list holds type IDs, not element IDs.
         HmIDCollection ids = new HmIDCollection( domainElementTypeIDs.Count );
         for( int i=0; i<domainElementTypeIDs.Count; i++ )
         {
            HmIDCollection subTypeIds = DomainDataSet.DomainDataSetType().DomainElementType( domainElementTypeIDs[i] ).SubElementTypes();
            if( subTypeIds.Count == 0 )
            {
               ids.Add( domainElementTypeIDs[i] );
            }
            else
            {
               ids.AddRange( subTypeIds );
            }
         }

         if( quickEstimate )
         {
            // StatisticsLibrary decides how the index set is reduced for an estimate.
            timeSteps = StatisticsLibrary.SetUpTimeStepIndicesForQuickEstimate( timeSteps );
         }

         IDictionary[] valuesForStatistics =
            StatisticsLibrary.SetUpValuesForStatistics( timeSteps, ids, DomainDataSet, this, filterContexts, scenarioID );

         return
            StatisticsLibrary.GetStatisticValues( valuesForStatistics, statTypes );
      }

      /// <summary>
      /// Lazily created so that fields that are never evaluated singly carry no map. Keyed by
      /// element ID with (scenarioID, timeStep), so only one pending evaluation per element is
      /// recorded at a time.
      /// </summary>
      private Dictionary<int, Pair> GetValueMap
      {
         get 
         {
            if( getValueMap == null )
            {
               getValueMap = new Dictionary<int, Pair>( 1 );
            }

            return getValueMap; 
         }
      }

      /// <summary>
      /// Evaluates the formula for every ID and writes each result into retVal. Any pending bulk
      /// evaluation of this same instance for the same scenario and time step counts as circular.
      /// That case, or a parse failure, fills every ID with the null value and returns. Errors
      /// raised later, while fetching or evaluating values, are not caught here and reach the
      /// caller.
      /// </summary>
      protected void GetValuesBasic( HmIDCollection ids, ref IDictionary retVal, 
         int scenarioId, int timeStep )
      {
         IList<KeyValuePair<string, IField>> fields;
         IECInstance instance = null;

         try
         {
            // The raw field is checked so that the usual, non-nested call does not allocate the
            // list.
            if( getValuesList != null )
            {
               for( int i = 0; i < GetValuesList.Count; i++ )
               {
                  Pair current = GetValuesList[i];

                  if( (int)current.First == scenarioId &&
                     (int)current.Second == timeStep )
                  {
                     throw new ApplicationException( TextManager.Current[ "hdm.error.ECECircularReferenceInFormula" ] );
                  }
               }
            }

            instance = ECEResultFieldCache.ParseExpression( ResultFieldType, out fields );
         }
         catch
         {
            // One shared default is written for every requested ID, so the caller still gets an
            // entry for each.
            object defaultValue = GetNullValueFor( FieldDataType );

            foreach( int id in ids )
            {
               retVal[id] = defaultValue;
            }

            return;
         }

         // Per referenced property name, the whole-ID-set dictionary of values, fetched once on
         // the first element. A null entry marks a result field without results, whose single
         // substitute value sits in nullFieldValues.
         Dictionary<string, IDictionary> fieldValues =
            new Dictionary<string, IDictionary>( fields.Count );

         Dictionary<string, object> nullFieldValues =
            new Dictionary<string, object>( fields.Count );

         // Pushed only after parsing succeeds and popped in the finally below, so the list behaves
         // as a stack of nested bulk evaluations.
         GetValuesList.Add( new Pair( scenarioId, timeStep ) );
         try
         {
            for( int i = 0; i < ids.Count; i++ )
            {
               int id = ids[i];

               foreach( KeyValuePair<string, IField> fieldInfo in fields )
               {
                  IDictionary fieldValue;

                  //optimization to not get values again for an existing field
                  if( !fieldValues.TryGetValue( fieldInfo.Key, out fieldValue ) )
                  {
                     IField field = fieldInfo.Value;

                     if( field is IResultField )
                     {
                        IResultField resultField = ((IResultField)field);
                        if( !resultField.HasResults( scenarioId ) )
                        {
                           // this field does not have results!
                           nullFieldValues.Add( fieldInfo.Key, GetNullValueFor( field.FieldDataType ) );
                           // Storing null under the key keeps the cache lookup succeeding for
                           // later elements and routes them to nullFieldValues.
                           fieldValues.Add( fieldInfo.Key, null );
                        }
                        else
                        {
                           // result field call with scenarioID and time step
                           if( field is IResultTimeVariantField )
                           {
                              fieldValue = ((IResultTimeVariantField)field).GetValuesForElementIDs( ids, scenarioId, timeStep );
                           }
                           else
                           {
                              fieldValue = resultField.GetValuesForElementIDs( ids, scenarioId );
                           }

                           fieldValues.Add( fieldInfo.Key, fieldValue );
                        }
                     }
                     else
                     {
                        // this is for both regular fields and alternatives
                        if( field is IAlternativeField )
                        {
                           IAlternativeField alternativeField = (IAlternativeField)field;

                           // work around for the fact that IAlternativeField.GetValue( elementID ) will always fail
                           //  for some scenarios
                           IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element( scenarioId );
                           alternativeField.ActiveAlternativeID =
                              scenario.AlternativeID( alternativeField.AlternativeType.Id );
                        }

                        fieldValue = field.GetValues( ids );

                        fieldValues.Add( fieldInfo.Key, fieldValue );
                     }
                  }

                  object value;
                  // Covers both the first element, where the out variable stays null for a field
                  // without results, and later elements, where the cached entry is null.
                  if( fieldValue == null )
                  {
                     nullFieldValues.TryGetValue( fieldInfo.Key, out value );
                  }
                  else
                  {
                     value = fieldValue[id];
                  }

                  // The same EC instance is reused for all elements; every referenced property is
                  // overwritten for the current element before the result is read, so no value
                  // carries over.
                  ECEObjectsLibrary.AssignECProperty( instance, fieldInfo.Key, fieldInfo.Value, value );
               }

               retVal[id] = ECEObjectsLibrary.GetResultValue( instance, this );
            }
         }
         finally
         {
            // Removes the pair pushed above even when evaluation throws, restoring the list for
            // the enclosing evaluation.
            GetValuesList.RemoveAt( GetValuesList.Count-1 );
         }
      }

      /// <summary>
      /// Concatenates element IDs of exactly the given types; unlike GetStatisticsImpl, it does not
      /// expand types into sub element types.
      /// </summary>
      protected HmIDCollection GetDomainElementIDs( HmIDCollection domainElementTypeIDs )
      {
         HmIDCollection retVal = new HmIDCollection();

         for( int i = 0; i < domainElementTypeIDs.Count; i++ )
         {
            retVal.AddRange( DomainDataSet.DomainElementManager( domainElementTypeIDs[i] ).ElementIDs() );
         }

         return retVal;
      }


      /// <summary>
      /// Gets the <see cref="IScenarioManager"/> that holds all IScenarios for the
      /// domain data set that this field is a member of.
      /// </summary>
      protected IScenarioManager ScenarioManager
      {
         get 
         { 
            return _scenarioManager; 
         }
      }

      /// <summary>
      /// Gets the <see cref="IResultFieldType"/> used to help the user define shortcut names
      /// for the formula that this field encapsulates.
      /// </summary>
      protected IResultFieldType ResultFieldType
      {
         get 
         { 
            return (IResultFieldType)FieldType; 
         }
      }

      /// <summary>
      /// Source of the parsed formula and its referenced-field list for both evaluation paths.
      /// </summary>
      protected IECEResultFieldCache ECEResultFieldCache
      {
         get
         {
            return _eceResultFieldCache;
         }
      }

      /// <summary>
      /// The <see cref="IScenarioManager"/> that holds all IScenarios for the
      /// domain data set that this field is a member of.
      /// </summary>
      private IScenarioManager _scenarioManager;

      /// <summary>
      /// The required <see cref="INumericalEngineType"/> of this field.
      /// </summary>
      private INumericalEngineType _numericalEngineType;
      /// <summary>
      /// The required <see cref="IResultRecordType"/> of this field.
      /// </summary>
      private IResultRecordType _resultRecordType;

      private IECEResultFieldCache _eceResultFieldCache;
      /// <summary>
      /// Created on first use by GetValueMap; see GetValueImpl.
      /// </summary>
      private Dictionary<int, Pair> getValueMap;
      /// <summary>
      /// Stack of (scenarioId, timeStep) pairs for bulk evaluations in progress on this instance.
      /// </summary>
      private List<Pair> getValuesList; // (int scenarioId, int timeStep)

      private List<Pair> GetValuesList
      {
         get
         {
            if( getValuesList == null )
            {
               getValuesList = new List<Pair>( 1 );
            }

            return getValuesList;
         }
      }
   }
}
