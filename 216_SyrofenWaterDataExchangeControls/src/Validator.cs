/*
 * Builds validity caches for conditions and actions, then walks the given controls and flags each
 * one whose condition, action or else action is zero, known invalid or missing. GetBadControls
 * fills the condition cache, then the action cache, and only then checks controls, because
 * AnalyzeBadControls reads both caches. Conditions get one level of checking, while composite
 * actions are followed recursively through nested composites. The three managers are fetched on
 * first use and kept for the life of the instance.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Water.DataExchange.Controls
{
  /// <summary>
  /// This class is used to find controls that have conditions and/or actions that
  /// cannot be verified as being valid in a current context.
  /// </summary>
  public class Validator
  {
    /// <summary>
    /// The ConditionType values of a condition: simple, or standard (a composite of conditions).
    /// </summary>
    public enum ConditionStyles
    {
      simple = 0,
      standard = 1
    }

    /// <summary>
    /// The ControlActionType values of an action: simple, or standard (a composite of actions).
    /// </summary>
    public enum ActionStyles
    {
      simple = 0,
      standard = 1
    }

    /// <summary>
    /// Only the data set is stored; no manager is fetched until a property first asks for it.
    /// </summary>
    public Validator( IDomainDataSet domainDataSet )
    {
      m_domainDataSet = domainDataSet;
    }

    /// <summary>
    /// Finds all bad controls, that is, all controls that have at least one
    /// condition or action defined as not valid in current context.
    /// </summary>
    public HmIDCollection GetBadControls()
    {
      // The full ID list is disposed here, and the caller owns the returned list.
      HmIDCollection allControls = ControlsManager.ElementIDs();
      HmIDCollection badControls = GetBadControls( allControls );
      DisposeLibrary.SafeDispose( ref allControls );
      return badControls;
    }

    /// <summary>
    /// Finds bad controls in the specified list of controls, that is, all
    /// controls that have at least one condition or action defined as not 
    /// valid in current context.
    /// </summary>
    /// <param name="controlsToValidate">List of IDs of controls to be evaluated.</param>
    public HmIDCollection GetBadControls( HmIDCollection controlsToValidate )
    {
       // New caches are made on every call, so nothing from an earlier call is reused.
       IDictionary<int, bool> conditionIdToIsValidCache =
          DictionaryLibrary.NewDictionary<int, bool>(1051);
       IDictionary<int, bool> actionIdToIsValidCache =
          DictionaryLibrary.NewDictionary<int, bool>(1051);
       
       // Conditions and actions must be analysed before the controls, because AnalyzeBadControls
       // only reads the caches these calls fill.
       AnalyzeBadConditions( conditionIdToIsValidCache );
       AnalyzeBadActions( actionIdToIsValidCache );
       HmIDCollection badControlIDs = AnalyzeBadControls( controlsToValidate, conditionIdToIsValidCache, actionIdToIsValidCache );
       
       DisposeLibrary.SafeDispose( ref conditionIdToIsValidCache );
       DisposeLibrary.SafeDispose( ref actionIdToIsValidCache );

       return badControlIDs;
    }

    private HmIDCollection AnalyzeBadControls( HmIDCollection controlsToValidate, 
        IDictionary<int, bool> conditionIdToIsValidCache, IDictionary<int, bool> actionIdToIsValidCache )
    {
      ReferenceField conditionField = new ReferenceField(ControlsManager.SupportElementField( "IdahoControl_ControlCondition" ) as IEditField);
      ReferenceField actionField = new ReferenceField(ControlsManager.SupportElementField( "IdahoControl_ControlAction" ) as IEditField);
      IField hasElseField = ControlsManager.SupportElementField( "LogicalType_HasElse" );
      ReferenceField elseActionField = new ReferenceField(ControlsManager.SupportElementField( "LogicalType_ElseAction" ) as IEditField);
      IField controlTypeField = ControlsManager.SupportElementField( "ControlType" );

      HmIDCollection badControlIDs = new HmIDCollection();

      for ( int i = 0; i < controlsToValidate.Count; i++ )
      {
        int controlID = controlsToValidate[i];

        // Valid simple conditions have no cache entry, so for them only Exists decides. The cache
        // is checked first, which can skip the Exists call.
        int conditionID = (int)conditionField.GetValue( controlID );
        if ( conditionID == 0 ||
             IsKnownBadCondition( conditionID, conditionIdToIsValidCache ) ||
             !ConditionsManager.Exists( conditionID ) )
        {
          badControlIDs.Add( controlID );
          // continue stops further checks, so each control is added at most once.
          continue;
        }

        int actionID = (int)actionField.GetValue( controlID );
        if ( actionID == 0 ||
             IsKnownBadAction( actionID, actionIdToIsValidCache ) ||
             !ActionsManager.Exists( actionID ) )
        {
          badControlIDs.Add( controlID );
          continue;
        }

        // The else action is checked only for LogicalType controls whose HasElse flag is true; any
        // other control passes once its condition and action pass.
        if ( (ControlTypeEnum)controlTypeField.GetValue( controlID ) == ControlTypeEnum.LogicalType )
        {
          bool hasElse = (bool)hasElseField.GetValue( controlID );
          if ( hasElse )
          {
            int elseActionID = (int)elseActionField.GetValue( controlID );
            if ( elseActionID == 0 ||
                IsKnownBadAction( elseActionID, actionIdToIsValidCache ) ||
                !ActionsManager.Exists( elseActionID ) )
            {
              badControlIDs.Add( controlID );
              continue;
            }
          }
        }
      }
      return badControlIDs;
    }

    private void AnalyzeBadConditions( IDictionary<int, bool> conditionIsValidCache )
    {
      // Simple conditions are those with ConditionType 0 (simple in ConditionStyles) and
      // SimpleConditionType 0; other simple conditions get no cache entry here.
      IField conditionTypeField = ConditionsManager.SupportElementField( "ConditionType" );
      IField simpleConditionTypeField = ConditionsManager.SupportElementField( "SimpleConditionType" );
      ReferenceField conditionElementField = new ReferenceField(ConditionsManager.SupportElementField( "ElementType_Element" ) as IEditField);
      FilterContextCollection filter = new FilterContextCollection();
      
      filter.Add( conditionTypeField, ComparisonOperator.EqualTo, 0 );
      filter.Add( simpleConditionTypeField, ComparisonOperator.EqualTo, 0 );
      HmIDCollection simpleConditions = (HmIDCollection)ConditionsManager.SelectElementIDs( new SortContextCollection(), filter );
      
      for ( int i = 0; i < simpleConditions.Count; i++ )
      {
        int elementID = (int)conditionElementField.GetValue( simpleConditions[i] );
        // Only invalid simple conditions are recorded, as false; a condition whose element is zero
        // or no longer exists is invalid.
        if ( elementID == 0 || !GetManager(elementID).Exists( elementID ) )
        {
          conditionIsValidCache.Add( simpleConditions[i], false );
        }
      }
      DisposeLibrary.SafeDispose( ref simpleConditions );

      IField controlConditionsField = ConditionsManager.SupportElementField( "ControlConditionCollection" );
      filter.Clear();
      // Every composite condition gets an entry, true or false, computed from the simple-condition
      // entries recorded above.
      filter.Add( conditionTypeField, ComparisonOperator.EqualTo, (int)ConditionTypeEnum.CompositeConditionType );
      HmIDCollection compositeConditions = (HmIDCollection)ConditionsManager.SelectElementIDs( new SortContextCollection(), filter );
      for ( int i = 0; i < compositeConditions.Count; i++ )
      {
        int conditionID = compositeConditions[i];
        bool isValid = IsCompositeConditionValid( conditionID, controlConditionsField, conditionIsValidCache );
        conditionIsValidCache.Add( conditionID, isValid );
      }
      DisposeLibrary.SafeDispose( ref compositeConditions );
    }

    private void AnalyzeBadActions( IDictionary<int, bool> actionIdToIsValidCache )
    {
      IField actionTypeField = ActionsManager.SupportElementField( "ControlActionType" );
      ReferenceField simpleActionElementField = new ReferenceField(ActionsManager.SupportElementField( "SimpleActionType_Element" ) as IEditField);
      FilterContextCollection filter = new FilterContextCollection();
      
      // ControlActionType 0 is the simple style in ActionStyles. Unlike conditions, every simple
      // action gets an entry, valid or not.
      filter.Add( actionTypeField, ComparisonOperator.EqualTo, 0 );
      HmIDCollection simpleActions = (HmIDCollection)ActionsManager.SelectElementIDs( new SortContextCollection(), filter );
      for ( int i = 0; i < simpleActions.Count; i++ )
      {
        int actionID = simpleActions[i];

        int elementID = (int)simpleActionElementField.GetValue( actionID );
        // Any element ID of zero or below is invalid, and the short-circuit skips the manager
        // lookup for it.
        bool isActionValid = ( elementID > 0 ) && GetManager( elementID ).Exists( elementID );

        actionIdToIsValidCache.Add( actionID, isActionValid );
      }
      DisposeLibrary.SafeDispose( ref simpleActions );

      IField actionCollectionField = ActionsManager.SupportElementField( "ActionCollection" );
      filter.Clear();
      filter.Add( actionTypeField, ComparisonOperator.EqualTo, (int)ControlActionTypeEnum.CompositeActionType );
      HmIDCollection compositeActions = (HmIDCollection)ActionsManager.SelectElementIDs( new SortContextCollection(), filter );
      for ( int i = 0; i < compositeActions.Count; i++ )
      {
        int actionID = compositeActions[i];

        // A composite may already be cached, because a parent's recursive check can store it
        // before the loop reaches it.
        if ( !actionIdToIsValidCache.ContainsKey( actionID ) )
        {
          bool isActionValid = IsCompositeActionValid( actionID, actionCollectionField, actionIdToIsValidCache );
          actionIdToIsValidCache[actionID] = isActionValid;
        }
      }
      DisposeLibrary.SafeDispose( ref compositeActions );
    }

    /// <summary>
    /// Returns false for an empty collection, and for any child that is zero, cached false or
    /// missing. It reads the cache but never writes it, and it does not descend into child
    /// composites.
    /// </summary>
    private bool IsCompositeConditionValid( int id, IField conditionCollectionField, IDictionary<int, bool> conditionIdToIsValidCache )
    {
      ICollectionFieldListManager compositeConditions = (ICollectionFieldListManager)conditionCollectionField.GetValue( id );
      if ( compositeConditions.Count == 0 )
        return false;

      ISupportElementManager conditionsManager = DomainDataSet.SupportElementManager( (int)SupportElementType.IdahoControlConditionElementManager );
      ReferenceField conditionField = new ReferenceField(compositeConditions.Field( "ControlConditionCollection_ControlCondition" ) as IEditField);

      for ( int i = 0; i < compositeConditions.Count; i++ )
      {
        // The index is a row in the collection, not a condition ID.
        int conditionID = (int)conditionField.GetValue( i );

        if ( conditionID == 0 )
          return false;

        bool conditionIsValid;
        if ( conditionIdToIsValidCache.TryGetValue( conditionID, out conditionIsValid ) )
        {
          if ( !conditionIsValid )
            return false;
        }
        else if ( !conditionsManager.Exists( conditionID ) )
          return false;
      }
      
      return true;
    }

    // Composite actions cause quadratic (!) runtime in the number of simple composite actions
    // sharing the same actions.
    // Checks if a composite action is valid, assuming it is not in the cache.
    // We also check the processed actions to break circular references.
    private bool IsCompositeActionValid( int id, IField actionCollectionField, IDictionary<int, bool> actionIdToIsValidCache )
    {
      ICollectionFieldListManager compositeActions = (ICollectionFieldListManager)actionCollectionField.GetValue( id );
      if ( compositeActions.Count == 0 )
        return false;

      ISupportElementManager actionsManager = DomainDataSet.SupportElementManager( (int)SupportElementType.IdahoControlActionElementManager );
      ReferenceField actionField = new ReferenceField(compositeActions.Field( "ActionCollection_ControlAction" ) as IEditField);

      for ( int i = 0; i < compositeActions.Count; i++ )
      {
        int actionID = (int)actionField.GetValue( i );

        if ( actionID == 0 )
          return false;

        bool actionIsValid;

        if ( actionIdToIsValidCache.TryGetValue( actionID, out actionIsValid ) )
        {
          if ( !actionIsValid )
            return false;
        }
        else
        {
          if ( !actionsManager.Exists( actionID ) )
          {
            actionIdToIsValidCache.Add( actionID, false );
            return false;
          }

          // A false placeholder is stored before recursing. Example: if A contains B and B
          // contains A, checking A stores B as false and recurses into B. That stores A as false
          // and recurses into A, which reads B as false and returns, so the recursion ends and
          // both stay false.
          actionIdToIsValidCache.Add( actionID, false );
          actionIsValid = IsCompositeActionValid( actionID, actionCollectionField, actionIdToIsValidCache );
          // This overwrites the placeholder with the real result.
          actionIdToIsValidCache[actionID] = actionIsValid;
          if ( !actionIsValid ) 
            return false;
        }
      }

      return true;
    }

    private bool IsKnownBadCondition( int conditionID, IDictionary<int, bool> conditionIdToIsValidCache )
    {
      bool conditionIsValid;
      // A missing entry does not count as known bad; the caller then falls back to Exists.
      return ( conditionIdToIsValidCache.TryGetValue( conditionID, out conditionIsValid ) && !conditionIsValid );
    }

    private bool IsKnownBadAction( int actionID, IDictionary<int, bool> actionIdToIsValidCache )
    {
      bool actionIsValid;
      return ( actionIdToIsValidCache.TryGetValue( actionID, out actionIsValid ) && !actionIsValid );
    }

    /// <summary>
    /// The element's type ID selects which domain manager holds it.
    /// </summary>
    private IDomainElementManager GetManager( int elementID )
    {
      return DomainDataSet.DomainElementManager( DomainDataSet.DomainElementTypeID( elementID ) );
    }

    private ISupportElementManager ControlsManager
    {
      get
      {
        // The manager is fetched once and kept.
        if ( m_controlManager == null )
          m_controlManager = DomainDataSet.SupportElementManager( (int)SupportElementType.IdahoControlElementManager );

        return m_controlManager;
      }
    }
    private ISupportElementManager m_controlManager = null;

    private ISupportElementManager ActionsManager
    {
      get
      {
        if ( m_actionManager == null )
          m_actionManager = DomainDataSet.SupportElementManager( (int)SupportElementType.IdahoControlActionElementManager );

        return m_actionManager;
      }
    }
    private ISupportElementManager m_actionManager = null;

    private ISupportElementManager ConditionsManager
    {
      get
      {
        if ( m_conditionManager == null )
          m_conditionManager = DomainDataSet.SupportElementManager( (int)SupportElementType.IdahoControlConditionElementManager );

        return m_conditionManager;
      }
    }
    private ISupportElementManager m_conditionManager = null;

    private IDomainDataSet DomainDataSet
    {
      get { return m_domainDataSet; }
    }
    private readonly IDomainDataSet m_domainDataSet = null;
  }
}
