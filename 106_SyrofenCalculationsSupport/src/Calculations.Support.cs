using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Support
{
  /// <summary>
  /// A base helper class to make it easier to build <see cref="INumericalEngineInput"/>
  /// implementations.  Caching of IDs and values is built in.  It
  /// also provides methods to create error, warning, and information user notifications.
  /// </summary>
  public abstract partial class NumericalEngineInputBase : INumericalEngineInput, IDisposable
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="NumericalEngineInputBase"/> class.
    /// </summary>
    /// <param name="dataSet">An initialized <see cref="IDomainDataSet"/>.</param>
    /// <param name="allowBulkModeChange">if set to <c>true</c> we'll change the state of
    /// the <see cref="IDomainDataSet"/> passed in to BulkMode automatically for you. This
    /// improves performance.<p/>NOTE: if you're reading results while setting inputs this
    /// causes the effective scenario to be cached so results and inputs will simulanteously
    /// be coming from the same version of your dataset. You can't compute results while you
    /// are still changing inputs this is normal. Under those circumstances please use
    /// SetAllowBulkModeChange(false) to explicitly disallow this caching functionality. This
    /// will allow queries targeted against non-active scenarios to succeed</param>
    public NumericalEngineInputBase(IDomainDataSet dataSet, bool allowBulkModeChange)
    {
      m_dataSet                   = dataSet;
      m_domainElementIDsCache     = new HmIDToObjectHashtable();
      m_allowBulkModeChange       = allowBulkModeChange;
      Initialize();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NumericalEngineInputBase"/> class.
    /// </summary>
    /// <param name="dataSet">An initialized <see cref="IDomainDataSet"/>.</param>
    public NumericalEngineInputBase(IDomainDataSet dataSet)
    {
      m_dataSet                 = dataSet;
      m_domainElementIDsCache   = new HmIDToObjectHashtable();
      m_allowBulkModeChange     = true;
      Initialize();
    }
    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Sets the ActiveScenario.
    /// </summary>
    /// <remarks>Normally a <see cref="IDomainDataSet"/> has a currently active scenario. However, in many cases you may want to specify a different <see cref="IScenario"></see> from which Calculations should be performed.</remarks>
    public virtual void SetActiveScenario(int scenarioID, int[] alternativeTypesToCache)
    {
      // The previous scenario is kept in a local so that if the lookup below throws,
      // m_activeScenario still holds the old value. It is also compared afterwards to decide which
      // caches are stale.
      IScenario activeScenario  = m_activeScenario;  // in case we need to come back if the assignment below fails with an exception - m_activeScenario can not be wiped out if there is an exception
      m_activeScenario          = (IScenario)m_dataSet.ScenarioManager.Element(scenarioID);

      // On the first call there is no previous scenario, so nothing is cached yet and nothing is
      // cleared.
      if (activeScenario != null)
      {
        // Element ID lists are filtered by the active topology. If the topology alternative
        // differs, every cached list, selection set and type map may hold elements that are now
        // inactive or missing.
        if (activeScenario.AlternativeID(HmKnownAlternativeType.HmTopologyAlternativeType) != m_activeScenario.AlternativeID(HmKnownAlternativeType.HmTopologyAlternativeType))
        {
          DisposeDomainElementIDsCache();
          DisposeSelectionSetIDsCache();

          if (m_modelElementIDsCache != null)
            m_modelElementIDsCache.Clear();
        }

        m_domainElementFieldCache   = null;
        m_selectionSetCache         = null;
        m_supportElementFieldCache  = null;
      }
    }

    /// <summary>
    /// Gets the domain element count.
    /// </summary>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    public virtual int GetDomainElementCount(string domainElementTypeName)
    {
      // Empty managers return 0 without building an ID list. Otherwise the result counts only
      // elements active in the scenario's topology, so it can be lower than the manager's raw
      // count.
      int count = m_dataSet.DomainElementManager(domainElementTypeName).Count;

      if (count > 0)
      {
        int domainElementType = m_dataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id;
        return GetElementIDs(ModelingElementType.DomainElement, domainElementType).Count;
      }

      return 0;
    }

    /// <summary>
    /// Gets the count of support elements from the <see cref="IDomainDataSet"/> for the
    /// specified support element type name.
    /// </summary>
    /// <param name="supportElementTypeName">Name of the support element type.</param>
    public virtual int GetSupportElementCount(string supportElementTypeName)
    {
      return m_dataSet.SupportElementManager(supportElementTypeName).Count;
    }

    /// <summary>
    /// Gets an <see cref="HmIDCollection"/> of alternative IDss from the <see
    /// cref="IDomainDataSet"/> for the specified domain or support element type.
    /// </summary>
    /// <param name="type">The modeling element type. It may be Element or Support. </param>
    /// <param name="elementType">Hm SupportElementType ID.</param>
    public virtual Syrofen.Support.Support.HmIDCollection GetElementIDs(ModelingElementType type, int elementType)
    {
      HmIDCollection result;

      switch (type)
      {
        #region Switch
        // Domain case 
        case ModelingElementType.DomainElement:                              
        {
          // Shortcut for an empty manager: an empty collection is returned without being cached
          // and without touching the modeling element cache.
          if (m_dataSet.DomainElementManager(elementType).Count == 0)
          {
            return new HmIDCollection(0);
          }
          result = (Syrofen.Support.Support.HmIDCollection)m_domainElementIDsCache[elementType];

          if (result == null)
          {
            IDomainElementManager domainElementManager = m_dataSet.DomainElementManager(elementType);

            FilterContextCollection filterContext = new FilterContextCollection();

            // Only types that take part in topology are filtered by the active topology. For other
            // types, all IDs are selected.
            if (domainElementManager.DomainElementType().SupportsAlternativeType(HmKnownAlternativeType.HmTopologyAlternativeType, true))
            {
              IField isActiveTopologyField  = domainElementManager.DomainElementField("HMIActiveTopologyIsActive",  "HMIActiveTopology");
              int    activeTopologyID = m_activeScenario.AlternativeID(HmKnownAlternativeType.HmTopologyAlternativeType);

              // Add returns the index of the new filter entry. That entry is then bound to the
              // active scenario's topology alternative, so only elements active in that
              // alternative pass.
              filterContext[filterContext.Add(isActiveTopologyField, ComparisonOperator.EqualTo, true )].AlternativeID   = activeTopologyID;
            }

            result = (HmIDCollection)domainElementManager.SelectElementIDs(new SortContextCollection(), filterContext);

            // The cache is keyed by element type ID only. It stays valid until the topology
            // changes or the caches are disposed.
            m_domainElementIDsCache[elementType] = result;
          }
          break;
        }

        // Support case 
        case ModelingElementType.SupportElement:
        {
          result = m_dataSet.SupportElementManager(elementType).ElementIDs();
          break;
        }
        #endregion Switch
        default: 
        {
          throw new IndexOutOfRangeException("Unexpected ModelingElementType in NumericalEngineInputBase::GetElementIDs.");
        }
      }

      // Every path that returns IDs also records ID to element type in the modeling element cache.
      // IsValidElementID depends on this.
      UpdateModelingElementCache(result, elementType);

      return result;
    }

    /// <summary>
    /// Sets the domain element ID cache
    /// </summary>
    /// <param name="elementType">engine element type for this collection of IDs</param>
    /// <param name="ids">collection of model element IDs</param>
    public virtual void SetDomainElementIDsCache(int elementType, HmIDCollection ids)
    {
      // Replaces what GetElementIDs would build, so a caller can supply its own filtered set. The
      // type map is updated the same way.
      m_domainElementIDsCache[elementType] = ids;
      UpdateModelingElementCache(ids, elementType);
    }

    /// <summary>
    /// Gets an Alternative from the <see cref="IDomainDataSet"/> for the
    /// specified domain or support element type.
    /// </summary>
    /// <param name="type">The modeling element type. It may be Element or Support. </param>
    /// <param name="elementTypeName">Hm Domain Element Type or Alternative Name.</param>
    public virtual Syrofen.Support.Support.HmIDCollection GetSupportElementIDs(ModelingElementType type, string elementTypeName)
    {
      return GetElementIDs(type, m_dataSet.SupportElementManager(elementTypeName).SupportElementTypeID);
    }

    /// <summary>
    /// Gets an <see cref="IAlternativeRecordDataReader"/> from the <see cref="IDomainDataSet"/> 
    /// for the specified <see cref="IScenario"></see>, Alternative Name, domain element 
    /// type name and a list of field names.
    /// </summary>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldNames">List of field names.</param>
    /// <returns>An <see cref="IAlternativeRecordDataReader"/> of the specified domain element type.</returns>
    /// <remarks>If no domain element is found the returned field will be <see langword="null"/></remarks>
    public virtual IAlternativeRecordDataReader GetDomainElementDataReader(string domainElementTypeName, string[] fieldNames)
    {
      IAlternativeManager alternativeManager = m_dataSet.AlternativeManager("HMIDataSetTopology");
      int alternativeID = m_activeScenario.AlternativeID(alternativeManager.AlternativeType().Id);
      IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeID);

      int domainElementTypeId = m_dataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id;
      return ((IAlternativeRecordEx) alternative.AlternativeRecord(domainElementTypeId)).GetDataReader(fieldNames, domainElementTypeId);
    }

    /// <summary>
    /// Gets an <see cref="IAlternativeRecordDataReader"/> from the <see cref="IDomainDataSet"/> 
    /// for the specified alternative type name, domain element type name and a list of field names.
    /// </summary>
    /// <param name="alternativeTypeName">Name of the alternative type.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldNames">List of field names.</param>
    /// <returns>An <see cref="IAlternativeRecordDataReader"/> of the specified alternative type.</returns>
    /// <remarks>If no alternative type is found the returned field will be <see langword="null"/></remarks>
    public virtual IAlternativeRecordDataReader GetDomainElementDataReader(string alternativeTypeName, string domainElementTypeName, string[] fieldNames)
    {
      IAlternativeManager alternativeManager = m_dataSet.AlternativeManager(alternativeTypeName);
      int alternativeID = m_activeScenario.AlternativeID(alternativeManager.AlternativeType().Id);
      IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeID);

      int domainElementTypeId = m_dataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id;
      return alternative.AlternativeRecord(domainElementTypeId).GetDataReader(fieldNames);
    }
    
    public virtual IFieldCollectionDataReader GetDomainElementDataReader(string queryName, string domainElementTypeName, string[] alternativeTypeNames, string[] fieldNames)
    {
      FieldTypeCollection fieldTypeCollection = new FieldTypeCollection(fieldNames.Length);
      IDictionary columnValues = GetQueryColumnValues(alternativeTypeNames, fieldNames, fieldTypeCollection);

      return m_dataSet.DomainElementManager(domainElementTypeName).GetDataReader(queryName, fieldTypeCollection, columnValues);
    }

    public virtual IDisposableEnumerable<IEnumeratorDataAccessor> GetDomainElementDataReaderEnumerable(string queryName, string domainElementTypeName, string[] alternativeTypeNames, string[] fieldNames)
    {
      FieldTypeCollection fieldTypeCollection = new FieldTypeCollection(fieldNames.Length);
      IDictionary columnValues = GetQueryColumnValues(alternativeTypeNames, fieldNames, fieldTypeCollection);

      return ((ISelectableManagerEx)m_dataSet.DomainElementManager(domainElementTypeName)).GetDataReader(queryName, fieldTypeCollection, columnValues);
    }

    /// <summary>
    /// Adds the field type of each field name to <paramref name="fieldTypeCollection"/> and
    /// returns the alternative ID columns that the named query takes.
    /// </summary>
    private IDictionary GetQueryColumnValues(string[] alternativeTypeNames, string[] fieldNames, FieldTypeCollection fieldTypeCollection)
    {
      // The two arrays are parallel: entry i of fieldNames is read from the alternative type at
      // entry i of alternativeTypeNames.
      System.Diagnostics.Debug.Assert(alternativeTypeNames.Length == fieldNames.Length);

      IDictionary columnValues = new System.Collections.Hashtable();
      IDomainDataSetType domainDataSetType = m_dataSet.DomainDataSetType();
      for (int i = 0; i < alternativeTypeNames.Length; ++i)
      {
        string alternativeTypeName = alternativeTypeNames[i];
        IAlternativeType alternativeType = domainDataSetType.AlternativeType(alternativeTypeName);
        fieldTypeCollection.Add(alternativeType.FieldType(fieldNames[i]));

        // For example, the type "Physical" gives the column "[@Physical_AlternativeID]". One
        // column per distinct alternative type, so a repeated type name is added only once.
        string columnName = string.Format("[@{0}_AlternativeID]", alternativeTypeName);
        if (!columnValues.Contains(columnName))
        {
          int alternativeID = m_activeScenario.AlternativeID(alternativeType.Id);
          columnValues.Add(columnName, alternativeID);
        }
      }
      // The topology alternative column is always supplied, in addition to the ones built in the
      // loop.
      columnValues["[@HMIActiveTopology_AlternativeID]"] = m_activeScenario.AlternativeID(HmKnownAlternativeType.HmTopologyAlternativeType);

      return columnValues;
    }

    /// <summary>
    /// Gets an <see cref="IDisposableEnumerable"/> from the <see cref="IDomainDataSet"/> for the specified 
    /// scenario, alternative type name, alternative ID, domain element object name, a list of field names, 
    /// filter context and sort context.
    /// 
    /// NOTE: although the enumerator is in the IDisposable enumerable, the reader hangs off the record. 
    /// Calling DisposeEnumerator throws a "reader is already being accessed" exception.  The enumerator is also
    /// binary searchable now.  See IEnumeratorDataAccessor for details.
    /// </summary>
    /// <param name="alternativeTypeName">Name of the alternative type.</param>
    /// <param name="alternativeId">ID of the alternative.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldNames">List of field names.</param>
    /// <param name="filterContext"><see cref="FilterContextCollection"/> object.</param>
    /// <param name="sortContext"><see cref="SortContextCollection"/> object.</param>
    /// <returns><see cref="IDisposableEnumerable"/> of the enumerator object type </returns>
    public virtual IDisposableEnumerable<IEnumeratorDataAccessor> GetDomainElementDataReaderEnumerable(string alternativeTypeName, int alternativeId, string domainElementTypeName, string[] fieldNames, FilterContextCollection filterContext, SortContextCollection sortContext)
    {
      IAlternative alternative = (IAlternative)m_dataSet.AlternativeManager(alternativeTypeName).Element(alternativeId);
      int domainElementTypeId = m_dataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id;

      // This is added to the filterContext passed in by the caller, so the caller's collection
      // keeps the active topology condition after the call.
      IAlternativeField isActiveTopologyField = (IAlternativeField)m_dataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", "HMIActiveTopology", domainElementTypeName, m_activeScenario.AlternativeID("HMIActiveTopology"));
      filterContext.Add(isActiveTopologyField, ComparisonOperator.EqualTo, true);

      return ((IAlternativeRecordEx) alternative.AlternativeRecord(domainElementTypeId)).GetDataReader(fieldNames, filterContext, sortContext);
    }
    public virtual IDisposableEnumerable<IEnumeratorDataAccessor> GetDomainElementDataReaderEnumerable(string alternativeTypeName, string domainElementTypeName, string[] fieldNames, FilterContextCollection filterContext, SortContextCollection sortContext)
    {
      IAlternativeManager alternativeManager = m_dataSet.AlternativeManager(alternativeTypeName);
      int alternativeID = m_activeScenario.AlternativeID(alternativeManager.AlternativeType().Id);
      IAlternative alternative = (IAlternative)alternativeManager.Element(alternativeID);

      int domainElementTypeId = m_dataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id;

      // As in the overload above, the caller's filterContext gains the active topology condition.
      IAlternativeField isActiveTopologyField = (IAlternativeField)m_dataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", "HMIActiveTopology", domainElementTypeName, m_activeScenario.AlternativeID("HMIActiveTopology"));
      filterContext.Add(isActiveTopologyField, ComparisonOperator.EqualTo, true);

      return ((IAlternativeRecordEx) alternative.AlternativeRecord(domainElementTypeId)).GetDataReader(fieldNames, filterContext, sortContext);
    }

    /// <summary>
    /// Gets a <b>double</b> value from the <see cref="IDomainDataSet"/> for the specified 
    /// alternative type name, domain element type name, field name, domain element ID, and
    /// unit index.
    /// </summary>
    /// <param name="alternativeTypeName">Name of the alternative type.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="unitIndex"></param>
    /// <param name="domainElementId">ID of the domain element.</param>
    /// <returns>A <b>double</b> value that is in the specified UnitIndex. </returns>
    public virtual double GetDomainElementValue(string alternativeTypeName, string domainElementTypeName, string fieldName, int domainElementId, UnitConversionManager.UnitIndex unitIndex)
    {
      // The cached field object is shared. Setting the working unit here also changes the unit for
      // every later read through the same cached field, until another call sets it again.
      IUnitizedField unitField = (IUnitizedField) GetDomainElementField(alternativeTypeName, domainElementTypeName, fieldName);
      unitField.WorkingUnitIndex = unitIndex;

      return (double) unitField.GetDoubleValue(domainElementId);
    }

    /// <summary>
    /// Gets an object from the <see cref="IDomainDataSet"/> for the specified 
    /// alternative type name, domain element type name, field name and domain element ID.
    /// </summary>
    /// <param name="alternativeTypeName">Name of the alternative type.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="domainElementId">ID of the domain element.</param>
    /// <returns><see cref="Object"/>The field value.</returns>
    public virtual object GetDomainElementValue(string alternativeTypeName, string domainElementTypeName, string fieldName, int domainElementId)
    {
      IField field = GetDomainElementField(alternativeTypeName, domainElementTypeName, fieldName);
      return field.GetValue(domainElementId);
    }

    /// <summary>
    /// Gets a <b>double</b> value from the <see cref="IDomainDataSet"/> for the specified 
    /// support element type name, field name, support element ID and unit index.
    /// </summary>
    /// <param name="supportElementTypeName">Name of the support element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="unitIndex"></param>
    /// <param name="supportElementId">ID of the support element.</param>
    /// <returns><see cref="Object"/> The value for the object of this field.</returns>
    public virtual object GetSupportElementValue(string supportElementTypeName, string fieldName, int supportElementId, UnitConversionManager.UnitIndex unitIndex)
    {
      // Same shared-field rule as for domain values: the working unit set here stays on the cached
      // field.
      IUnitizedField field = (IUnitizedField) GetSupportElementField(supportElementTypeName, fieldName);
      field.WorkingUnitIndex = unitIndex;

      return field.GetValue(supportElementId);
    }

    /// <summary>
    /// Gets a <b>double</b> value from the <see cref="IDomainDataSet"/> for the specified 
    /// support element type name, field name and support element ID.
    /// </summary>
    /// <param name="supportElementTypeName">Name of the support element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="supportElementId">ID of the support element.</param>
    /// <returns><see cref="Object"/> The value for the object of this field.</returns>
    public virtual object GetSupportElementValue(string supportElementTypeName, string fieldName, int supportElementId)
    {
      IField field = GetSupportElementField(supportElementTypeName, fieldName);
      return field.GetValue(supportElementId);
    }

    /// <summary>
    /// Gets an Hashtable of support element IDs and their associated dBValues
    /// from the <see cref="IDomainDataSet"/> for the specified 
    /// support element type name field name
    /// </summary>
    /// <param name="supportElementTypeName">Name of the support element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns><see cref="Object"/> The values for the object of this field.</returns>
    public virtual IHmIDToDoubleDictionary GetSupportElementValues(string supportElementTypeName, string fieldName)
    {
      IField field = GetSupportElementField(supportElementTypeName, fieldName);
      return (IHmIDToDoubleDictionary)field.GetValues();
    }

    /// <summary>
    /// Gets an object from the <see cref="IDomainDataSet"/> for the specified 
    /// Modeling Element Type Name, Modeling Element Type, Modeling Element Type ID 
    /// and element ID.
    /// </summary>>
    /// <param name="fieldName">fieldName Name of the field.</param>
    /// <param name="modelingElementType">ModelingElementType of the element.</param>
    /// <param name="elementTypeID">TypeID of the element.</param>
    /// <param name="elementId">ID of the Element.</param>
    /// <returns><see cref="Object"/> The value at the specified Modeling Element, Element Type Name and Element.</returns>
    public virtual object GetModelingElementFieldValue(string fieldName, ModelingElementType modelingElementType, int elementTypeID, int elementId)
    {
      return m_dataSet.FieldManager.ModelingElementField(fieldName, modelingElementType, elementTypeID).GetValue(elementId);
    }

    /// <summary>
    /// Gets an Hashtable from the <see cref="IDomainDataSet"/> for the specified 
    /// Modeling Element Type Name, Modeling Element Type, Modeling Element Type ID 
    /// and element ID.
    /// </summary>>
    /// <param name="fieldName">fieldName Name of the field.</param>
    /// <param name="modelingElementType">ModelingElementType of the element.</param>
    /// <param name="elementTypeID">TypeID of the element.</param>
    /// <returns><see cref="Hashtable"/> The values at the specified Modeling Element, Element Type Name and Element.</returns>
    public virtual IDictionary GetModelingElementFieldValues(string fieldName, ModelingElementType modelingElementType, int elementTypeID)
    {
      return m_dataSet.FieldManager.ModelingElementField(fieldName, modelingElementType, elementTypeID).GetValues();
    }

    /// <summary>
    /// Gets an <see cref="Object"/> from the <see cref="IDomainDataSet"/> for
    /// the specified numerical engine type, field name and unit index.
    /// </summary>
    /// <param name="numericalEngineType">Type of the numerical engine.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="unitIndex">UnitIndex of the costFactorField.</param>
    /// <returns><see cref="Object"/> The value for the object of this field.</returns>
    // Calculation Options case 
    public virtual object GetCalculationOptionsValue(string numericalEngineType, string fieldName, UnitConversionManager.UnitIndex unitIndex)
    {
      ICalculationOptionsManager calcOptionsManager = m_dataSet.ScenarioManager.CalculationOptionsManager(numericalEngineType);
      IUnitizedField unitField = (IUnitizedField) m_dataSet.ScenarioManager.CalculationOptionsManager(numericalEngineType).CalculationOptionsField(fieldName);      
      unitField.WorkingUnitIndex = unitIndex;

      // The scenario may refer to a calculation options ID that no longer exists. This is reported
      // as a fatal engine error instead of reading from a missing record.
      int calculationOptionsID = m_activeScenario.CalculationOptionsID(numericalEngineType);
      if (!calcOptionsManager.Exists(calculationOptionsID))
      {
        throw new EngineFatalErrorException(CreateErrorUserNotification(ActiveScenario, MessageKeys.GenericEngineInvalidOrMissingCalculationOptions, 42000));
      }

      return unitField.GetValue(calculationOptionsID);

    }

    /// <summary>
    /// Gets an <see cref="Object"/> from the <see cref="IDomainDataSet"/> for the
    /// specified numerical engine type, field name and unit index.
    /// </summary>
    /// <param name="numericalEngineType">Type of the numerical engine.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns><see cref="Object"/> The value for the object of this field.</returns>
    // Calculation Options case 
    public virtual object GetCalculationOptionsValue(string numericalEngineType, string fieldName)
    {      

      ICalculationOptionsManager calcOptionsManager = m_dataSet.ScenarioManager.CalculationOptionsManager(numericalEngineType);

      IField field = calcOptionsManager.CalculationOptionsField(fieldName);

      int calculationOptionsID = m_activeScenario.CalculationOptionsID(numericalEngineType);
      if (!calcOptionsManager.Exists(calculationOptionsID))
      {
        throw new EngineFatalErrorException(CreateErrorUserNotification(ActiveScenario, MessageKeys.GenericEngineInvalidOrMissingCalculationOptions, 42000));
      }

      return field.GetValue(calculationOptionsID);

    }

    /// <summary>
    /// Gets an <see cref="Object"/> from the <see cref="IDomainDataSet"/> for the
    /// specified alternative type name, field name and unit index
    /// </summary>
    /// <param name="alternativeTypeName">Name of the alternative type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="unitIndex">UnitIndex of the costFactorField.</param>
    /// <returns><see cref="Object"/> The value for the object of this field.</returns>
    public virtual object GetSystemRecordValue(string alternativeTypeName, string fieldName, UnitConversionManager.UnitIndex unitIndex)
    {

      int alternativeTypeId = m_dataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id;
      int alternativeId = m_activeScenario.AlternativeID(alternativeTypeId);
      IUnitizedField unitField = (IUnitizedField) m_dataSet.FieldManager.SystemRecordField(fieldName, alternativeTypeId);
      unitField.WorkingUnitIndex = unitIndex;

      return unitField.GetValue(alternativeId);
    }

    /// <summary>
    /// Gets an <see cref="Object"/> from the <see cref="IDomainDataSet"/> for the
    /// specified alternative type name and field name
    /// </summary>
    /// <param name="alternativeTypeName">Name of the alternative type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns><see cref="Object"/> The value for the object of this field.</returns>
    public virtual object GetSystemRecordValue(string alternativeTypeName, string fieldName)
    {
      int alternativeTypeId = m_dataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id;
      int alternativeId = m_activeScenario.AlternativeID(alternativeTypeId);
      IField field = m_dataSet.FieldManager.SystemRecordField(fieldName, alternativeTypeId);

      return field.GetValue(alternativeId);
    }

    /// <summary>
    /// Gets a value from the <see cref="IDomainDataSet"/> for the specified 
    /// Domain Data Set field name.
    /// </summary>
    /// <param name="fieldName">The field name.</param>
    /// <returns><see cref="Object"/> The value for the Domain Data Set of this field.</returns>
    public virtual object GetDomainDataSetValue(System.String fieldName)
    {
      IField field = m_dataSet.FieldManager.DomainDataSetField(fieldName);
      return field.GetValue(m_dataSet.Id);
    }

    /// <summary>
    /// Gets a <b>double</b> value from the <see cref="IDomainDataSet"/> for the specified 
    /// record type name, Engine code, field name, domain element type name, domain element ID
    /// and unit index.
    /// </summary>
    /// <param name="resultRecordTypeName">Name of the record type.</param>
    /// <param name="numericalEngineTypeName">Type of the numerical engine.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="elementId">ID of the domain element.</param>
    /// <param name="unitIndex"></param>
    /// <returns>A <b>double</b> value that is in the specified UnitIndex.</returns>
    public virtual double GetResultFieldValue(string resultRecordTypeName, string numericalEngineTypeName, string domainElementTypeName, string fieldName, int elementId, UnitConversionManager.UnitIndex unitIndex)
    {
      IResultNonTimeVariantField field = GetResultField(resultRecordTypeName, numericalEngineTypeName, domainElementTypeName, fieldName);
      ((IUnitizedField) field).WorkingUnitIndex = unitIndex;

      return (double) field.GetValue(elementId, ActiveScenario);
    }

    /// <summary>
    /// Gets an <see cref="Object"/> from the <see cref="IDomainDataSet"/> for the specified 
    /// record type name, Engine code, field name, domain element type name and domain element ID.
    /// </summary>
    /// <param name="resultRecordTypeName">Name of the record type.</param>
    /// <param name="numericalEngineTypeName">Type of the numerical engine.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="elementId">ID of the domain element.</param>
    /// <returns><see cref="Object"/> The value for the object of this field.</returns>
    public virtual object GetResultFieldValue(string resultRecordTypeName, string numericalEngineTypeName, string domainElementTypeName, string fieldName, int elementId)
    {
      IResultNonTimeVariantField field = GetResultField(resultRecordTypeName, numericalEngineTypeName, domainElementTypeName, fieldName);

      return field.GetValue(elementId, ActiveScenario);
    }

    /// <summary>
    /// Gets a <see cref="HmIDToDoubleDictionary"/> from the <see cref="IDomainDataSet"/> for the specified 
    /// record type name, Engine code, field name, domain element type name, collection of domain element IDs
    /// and unit index.
    /// </summary>
    /// <param name="resultRecordTypeName">Name of the record type.</param>
    /// <param name="numericalEngineTypeName">Type of the numerical engine.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="ids">IDs of the elements.</param>
    /// <param name="unitIndex"></param>
    /// <returns>A <see cref="HmIDToDoubleDictionary"/> where the key is the element's ID and the item is the element's value for this field.</returns>
    public virtual IHmIDToDoubleDictionary GetResultFieldValues(string resultRecordTypeName, string numericalEngineTypeName, string domainElementTypeName, string fieldName, HmIDCollection ids, UnitConversionManager.UnitIndex unitIndex)
    {
      IResultNonTimeVariantField resultField = GetResultField(resultRecordTypeName, numericalEngineTypeName, domainElementTypeName, fieldName);
      ((IUnitizedField) resultField).WorkingUnitIndex = unitIndex;

      return (IHmIDToDoubleDictionary) resultField.GetValuesForElementIDs(ids, ActiveScenario);
    }

    /// <summary>
    /// Gets a <see cref="Hashtable"/> from the <see cref="IDomainDataSet"/> for the specified 
    /// record type name, Engine code, field name, domain element type name, domain element ID collection
    /// and filter context.
    /// </summary>
    /// <param name="resultRecordTypeName">Name of the record type.</param>
    /// <param name="numericalEngineTypeName">Type of the numerical engine.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="ids">IDs of the elements.</param>
    /// <returns><see cref="HmIDToObjectDictionary"/> where the key is the element's ID and the item is the element's value for this field.</returns>
    public virtual IHmIDToObjectDictionary GetResultFieldValues(string resultRecordTypeName, string numericalEngineTypeName, string domainElementTypeName, string fieldName, HmIDCollection ids)
    {
      return (IHmIDToObjectDictionary) GetResultField(resultRecordTypeName, numericalEngineTypeName, domainElementTypeName, fieldName).GetValuesForElementIDs(ids, ActiveScenario);
    }

    /// <summary>
    /// <see cref="INumericalEngineInput.GetEngineTimeValueInSeconds"/>
    /// </summary>
    public virtual int GetEngineTimeValueInSeconds(double timeValueInSeconds)
    {
      // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value: 2.5 s
      // gives 2 and 3.5 s gives 4. Values outside the int range throw OverflowException.
      return Convert.ToInt32(timeValueInSeconds);
    }

    public virtual int GetEngineTimeValueInSeconds(object timeValueInSeconds)
    {
      return GetEngineTimeValueInSeconds(Convert.ToDouble(timeValueInSeconds));
    }

    /// <summary>
    /// Reads the calculation option in seconds and rounds it as above.
    /// </summary>
    public virtual int GetEngineTimeValueInSeconds(string engineTypeName, string calculationOptionFieldName)
    {
      return GetEngineTimeValueInSeconds(GetCalculationOptionsValue(engineTypeName, calculationOptionFieldName, UnitConversionManager.UnitIndex.Seconds));
    }

    /// <summary>
    /// Gets the domain element type ID of a domain element. The data set's whole ID to type map
    /// is read once and kept until the caches are disposed.
    /// </summary>
    public virtual int GetDomainElementTypeID(int domainElementID)
    {
      if (m_domainElementTypeIDsCache == null)
        m_domainElementTypeIDsCache = m_dataSet.DomainElementTypeIDs();

      if (m_domainElementTypeIDsCache.Contains(domainElementID))
        return (int)m_domainElementTypeIDsCache[domainElementID];

      return m_dataSet.DomainElementTypeID(domainElementID);
    }

    /// <summary>
    /// Gets the element type of a domain or support element, from the modeling element cache
    /// when its ID list was loaded.
    /// </summary>
    public virtual int GetElementType(int elementId)
    {
      if (m_modelElementIDsCache != null && m_modelElementIDsCache.Contains(elementId))
        return (int)m_modelElementIDsCache[elementId];

      return GetDomainElementTypeID(elementId);
    }

    /// <summary>
    /// Whether one element is active in the active scenario's topology.
    /// </summary>
    public virtual bool SlowIsActiveElement(int elementID, string domainElementTypeName)
    {
      return (bool)GetDomainElementValue("HMIActiveTopology", domainElementTypeName, "HMIActiveTopologyIsActive", elementID);
    }

    /// <summary>
    /// Gets the lateral links that start or stop at the customer meter.
    /// </summary>
    public virtual HmIDCollection GetLateralLinkIdsConnectedToCustomerMeter(int customerMeterId)
    {
      return SelectLateralLinkIDs((startNodeID, stopNodeID) => startNodeID == customerMeterId || stopNodeID == customerMeterId);
    }

    /// <summary>
    /// Whether any lateral link has a customer meter as its stop node.
    /// </summary>
    public virtual bool CheckForLateralLinksConnectedToCustomerMeterAsStopNode(bool isValidating)
    {
      return SelectLateralLinkIDs((startNodeID, stopNodeID) => stopNodeID != 0 && GetDomainElementTypeID(stopNodeID) == (int)DomainElementType.CustomerNodeElementManager).Count > 0;
    }

    /// <summary>
    /// Gets the active lateral links whose start and stop nodes match; none when the data set
    /// has no lateral links.
    /// </summary>
    private HmIDCollection SelectLateralLinkIDs(Func<int, int, bool> startAndStopNodeMatch)
    {
      HmIDCollection lateralIDs = new HmIDCollection();
      if (!DomainElementTypeExists(StandardDomainElementTypeName.LateralLink))
        return lateralIDs;

      string[] fieldNames = new string[] { "HMITopologyStartNodeID", "HMITopologyStopNodeID" };
      using (IFieldCollectionDataReader reader = GetDomainElementDataReader("HMIBaseLink_TopologyQuery", StandardDomainElementTypeName.LateralLink,
        new string[] { "HMIDataSetTopology", "HMIDataSetTopology" }, fieldNames))
      {
        IHmIDToObjectDictionary startNodeIDs = (IHmIDToObjectDictionary)reader.GetValues(fieldNames[0]);
        IHmIDToObjectDictionaryEnumerator it = ((IHmIDToObjectDictionary)reader.GetValues(fieldNames[1])).GetEnumerator();
        while (it.MoveNext())
        {
          if (startAndStopNodeMatch(Convert.ToInt32(startNodeIDs[it.Int32Key]), Convert.ToInt32(it.Value)))
            lateralIDs.Add(it.Int32Key);
        }
      }
      return lateralIDs;
    }

    /// <summary>
    /// <see cref="INumericalEngineInput.CreateErrorUserNotification( int , MessageKeys, int )"/>
    /// </summary>
    public virtual IUserNotification[] CreateErrorUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits, string[] unitFormatters)
    {
      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Error, 0, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateErrorUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits)
    {
      string[] unitFormatters = new string[0];
      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Error, 0, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateErrorUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId)
    {
      object[] objectParameters = new object[0];
      Unit[] parameterUnits = new Unit[0];
      string[] unitFormatters = new string[0];

      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Error, 0, objectParameters, parameterUnits, unitFormatters);
    }

    /// <summary>
    /// <see cref="INumericalEngineInput.CreateWarningUserNotification( int , MessageKeys, int )"/>
    /// </summary>
    public virtual IUserNotification[] CreateWarningUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits, string[] unitFormatters)
    {
      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Warning, 0, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateWarningUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits)
    {
      int numberOfFormattersToCreate = objectParameters.Length;
      // Gives one formatter slot per parameter, each left null, so the lengths match: 3 parameters
      // give a string array of 3 nulls.
      string[] unitFormatters = (numberOfFormattersToCreate <= 0 ? new string[0] : new string[numberOfFormattersToCreate]);

      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Warning, 0, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateWarningUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId)
    {
      object[] objectParameters = new object[0];
      Unit[] parameterUnits = new Unit[0];
      string[] unitFormatters = new string[0];

      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Warning, 0, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateInfoUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits, string[] unitFormatters)
    {
      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Information, 0, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateInfoUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits)
    {
      int numberOfFormattersToCreate = objectParameters.Length;
      string[] unitFormatters = (numberOfFormattersToCreate <= 0 ? new string[0] : new string[numberOfFormattersToCreate]); 

      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Information, 0, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateInfoUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId)
    {
      object[] objectParameters = new object[0];
      Unit[] parameterUnits = new Unit[0];
      string[] unitFormatters = new string[0];

      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Information, 0, objectParameters, parameterUnits, unitFormatters);
    }

    /// <summary>
    /// <see cref="INumericalEngineInput.CreateErrorUserNotificationForTimeStep( int , int , MessageKeys, int)"/>
    /// </summary>
    public virtual IUserNotification[] CreateErrorUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits)
    {
      int numberOfFormattersToCreate = objectParameters.Length;
      string[] unitFormatters = (numberOfFormattersToCreate <= 0 ? new string[0] : new string[numberOfFormattersToCreate]); 
      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Error, timeStep, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateErrorUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId)
    {
      object[] objectParameters = new object[0];
      Unit[] units = new Unit[0];
      string[] unitFormatters = new string[0];

      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Error, timeStep, objectParameters, units, unitFormatters);
    }

    /// <summary>
    /// <see cref="INumericalEngineInput.CreateWarningUserNotificationForTimeStep( int , int , MessageKeys, int )"/>
    /// </summary>
    public virtual IUserNotification[] CreateWarningUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits)
    {
      int numberOfFormattersToCreate = objectParameters.Length;
      string[] unitFormatters = (numberOfFormattersToCreate <= 0 ? new string[0] : new string[numberOfFormattersToCreate]); 
      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Warning, timeStep, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateWarningUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId)
    {
      object[] objectParameters = new object[0];
      Unit[] parameterUnits = new Unit[0];
      string[] unitFormatters = new string[0];

      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Warning, timeStep, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateInfoUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits)
    {
      int numberOfFormattersToCreate = objectParameters.Length;
      string[] unitFormatters = (numberOfFormattersToCreate <= 0 ? new string[0] : new string[numberOfFormattersToCreate]); 
      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Information, timeStep, objectParameters, parameterUnits, unitFormatters);
    }

    public virtual IUserNotification[] CreateInfoUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId)
    {
      object[] objectParameters = new object[0];
      Unit[] parameterUnits = new Unit[0];
      string[] unitFormatters = new string[0];

      return CreateUserNotification(elementId, messageKey, messageKeyMapId, NotificationLevel.Information, timeStep, objectParameters, parameterUnits, unitFormatters);
    }

    /// <summary>
    /// <see cref="INumericalEngineInput.GetDomainCrossElementFieldListManager"/>
    /// </summary>
    public virtual ICrossElementFieldListManager GetDomainCrossElementFieldListManager(string alternativeTypeName, int alternativeID, string domainElementTypeName, string fieldName)
    {
      int domainElementTypeID = m_dataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id;

      FilterContextCollection filterContext = new FilterContextCollection();

      filterContext.Add(m_dataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", HmKnownAlternativeType.HmTopologyAlternativeType, domainElementTypeID, m_activeScenario.AlternativeID(HmKnownAlternativeType.HmTopologyAlternativeType)), ComparisonOperator.EqualTo, true);

      return m_dataSet.DomainElementManager(domainElementTypeName).CrossElementFieldListManager(fieldName, alternativeTypeName, alternativeID, null, filterContext);
    }

    public virtual ICrossElementFieldListManager GetDomainCrossElementFieldListManager(string alternativeTypeName, string domainElementTypeName, string fieldName)
    {
      int activeAlternativeID     = GetActiveAlternativeID(alternativeTypeName);

      return GetDomainCrossElementFieldListManager(alternativeTypeName, activeAlternativeID, domainElementTypeName, fieldName);
    }

    /// <summary>
    /// <see cref="INumericalEngineInput.IsValidElementID"/>
    /// </summary>
    public virtual bool IsValidElementID(ModelingElementType type, int elementID)
    {
      // ID 0 is never a valid element, whatever the type.
      if (elementID == 0)
        return false;

      switch (type)
      {
        // Alternative case 
        case ModelingElementType.Alternative:
        {
          int alternativeTypeID = 0;

          try
          {
            // An ID that is not an alternative makes this lookup throw. That is treated as "not
            // valid" rather than passed on to the caller.
            alternativeTypeID = m_dataSet.AlternativeTypeID(elementID);
          }
          catch (Exception)
          {
            return false; // return early if an error occurred
          }
          return (m_dataSet.AlternativeManager(alternativeTypeID).ElementIDs().Contains(elementID) && m_dataSet.Exists(elementID));
        }

        // Scenario case 
        case ModelingElementType.Scenario:
        {
          return (m_dataSet.ScenarioManager.ElementIDs().Contains(elementID) && m_dataSet.Exists(elementID));
        }

        // Selection Set case 
        case ModelingElementType.SelectionSet:
        {
          return (m_dataSet.SelectionSetManager.ElementIDs().Contains(elementID) && m_dataSet.Exists(elementID));
        }

        // Domain case 
        case ModelingElementType.DomainElement:

        // Support case 
        case ModelingElementType.SupportElement:
        {
          // The type lookup goes through the cached ID to type map, which loads the element's type
          // list on a miss. The data set must also still report that the ID exists.
          return (CheckModelingElementIDsCache(type, elementID) && m_dataSet.Exists(elementID));
        }

        default: 
        {
          throw new IndexOutOfRangeException("Unexpected ModelingElementType in NumericalEngineInputBase::IsValidElementID.");
        }
      }
    }

    /// <summary>
    /// <see cref="INumericalEngineInput.DomainElementTypeExists"/>
    /// </summary>
    public virtual bool DomainElementTypeExists(string domainElementTypeName)
    {
      if (m_dataSet.DomainDataSetType().DomainElementTypeExists(domainElementTypeName))
        return true;
      else
        return false;
    }

    /// <summary>
    /// <see cref="INumericalEngineInput.GetSelectionSetIDs"/>
    /// </summary>
    public virtual HmIDCollection GetSelectionSetIDs(int selectionSetID, int domainElementTypeID)
    {
      if (m_selectionSetCache == null)
        m_selectionSetCache = new Hashtable();

      HmIDCollection selectionSetIDs = (HmIDCollection) m_selectionSetCache[selectionSetID];
      if (selectionSetIDs == null)
      {
        selectionSetIDs = (HmIDCollection) m_dataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs").GetValue(selectionSetID);
        m_selectionSetCache[selectionSetID] = selectionSetIDs;

        // Iterates backwards so that RemoveAt does not shift the indices still to be visited. The
        // cached list keeps only IDs that are still valid domain elements.
        for (int i = selectionSetIDs.Count - 1; i >= 0; i--)
        {
          if (IsValidElementID(ModelingElementType.DomainElement, selectionSetIDs[i]) == false)
          {
            selectionSetIDs.RemoveAt(i);
          }
        }
      }

      // A type ID of 0 means no type filter, and the cached list itself is returned. Otherwise a
      // new filtered copy is built, so the cached list is never narrowed to one type.
      if (domainElementTypeID != 0)
      {
        HmIDCollection holdsSSIDs = selectionSetIDs;

        selectionSetIDs = new HmIDCollection(selectionSetIDs.Count);

        for (int j = 0; j < holdsSSIDs.Count; j++)
        {
          int eleID = holdsSSIDs[j];

          if (GetDomainElementTypeID(eleID) == domainElementTypeID)
          {
            selectionSetIDs.Add(eleID);
          }
        }
      }
      return selectionSetIDs;
    }

    public virtual int GetActiveAlternativeID(string alternativeTypeName)
    {
      IAlternativeType alternativeType = m_dataSet.DomainDataSetType().AlternativeType(alternativeTypeName);
      return m_activeScenario.AlternativeID(alternativeType.Id);
    }

    public virtual int GetActiveCalculationOptionsID(string numericalEngineTypeName)
    {
      return m_activeScenario.CalculationOptionsID(numericalEngineTypeName);
    }

    /// <summary>
    /// Sets the error source.
    /// </summary>
    /// <param name="errorSource">The error source.</param>
    public virtual void SetErrorSource(string errorSource)
    {
      m_errorSource = errorSource;
    }
    #endregion Methods

    #region IDisposable Members

    /// <summary>
    /// Both dispose paths do the same work: leave bulk mode if this instance entered it, then drop
    /// the caches and release the data set reference.
    /// </summary>
    protected void Dispose(bool disposing)
    {
      DisposeCaches();

      m_dataSet                 = null;
    }

    public virtual void Dispose()
    {
      DisposeCaches();

      m_dataSet                 = null;
    }

    public virtual void DisposeCaches()
    {
      // Bulk mode is only exited when it is in the state Initialize puts it in. A data set already
      // in another bulk state was left alone on entry and is left alone here.
      if ( m_dataSet != null && m_allowBulkModeChange )
      {
        //turn off BulkMode
        IDomainDataSetBulkOperations domainDataSetBulkOperations = (IDomainDataSetBulkOperations)m_dataSet;
        if( domainDataSetBulkOperations.CurrentBulkOperationState == BulkOperationType.Load )
        {
          domainDataSetBulkOperations.ExitBulkOperationState();
        }
      }

      DisposeDomainElementIDsCache();

      if (m_modelElementIDsCache != null)
        m_modelElementIDsCache.Clear();

      m_domainElementIDsCache         = null;
      m_modelElementIDsCache          = null;
      m_domainElementTypeIDsCache     = null;
      // The field and selection set caches are not reset here. SetActiveScenario rebuilds them as
      // needed.
      m_resultFieldCache              = null;
    }

    public virtual void LoadControlCaches()
    {
    }

    public virtual void UnloadControlCaches()
    {
      ((IControlManager)m_dataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager)).ResetWorkingUnits();
      ((IControlManager)m_dataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager)).ResetWorkingUnits();
      ((IControlManager)m_dataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager)).ResetWorkingUnits();
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the active scenario ID.
    /// </summary>
    /// <value>The active scenario ID.</value>
    public virtual int ActiveScenario
    {
      // Returns 0 when no scenario has been set. Notifications created before SetActiveScenario
      // therefore carry scenario ID 0.
      get { return (m_activeScenario == null) ? 0 : m_activeScenario.Id; }
    }

    /// <summary>
    /// Gets the data set.
    /// </summary>
    /// <value>The data set.</value>
    public virtual IDomainDataSet DomainDataSet
    {
      get 
      {
        IDomainDataSet dataSet = m_dataSet;
        return (dataSet == null) ? null : dataSet;
      }
    }
    #endregion Properties

    #region Internal Methods

    /// <summary>
    /// Gets a <see cref="IField"></see> from the <see cref="IDomainDataSet"/> for the specified 
    /// support element type name and field name. The support element field cache is used for
    /// faster searches.
    /// </summary>
    /// <param name="supportElementTypeName">Name of the support element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns>The <see cref="IField"/>.</returns>
    protected IField GetSupportElementField(string supportElementTypeName, string fieldName)
    {
      if (m_supportElementFieldCache == null)
        m_supportElementFieldCache = new Hashtable();

      IDictionary supportElementFields = (IDictionary) m_supportElementFieldCache[supportElementTypeName];
      if (supportElementFields == null)
      {
        supportElementFields = new Hashtable();
        m_supportElementFieldCache[supportElementTypeName] = supportElementFields;
      }

      IField field = (IField) supportElementFields[fieldName];
      if (field == null)
      {
        field = m_dataSet.SupportElementManager(supportElementTypeName).SupportElementField(fieldName);
        supportElementFields[fieldName] = field;
      }

      return field;
    }

    /// <summary>
    /// Gets a <see cref="IField"></see> from the <see cref="IDomainDataSet"/> for the specified 
    /// alternative type name, domain element type name and field name. The support element 
    /// field cache is used for faster searches.
    /// </summary>
    /// <param name="alternativeTypeName">Name of the alternative type.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns>The <see cref="IField"/>.</returns>
    protected IField GetDomainElementField(string alternativeTypeName, string domainElementTypeName, string fieldName)
    {
      if (m_domainElementFieldCache == null)
        m_domainElementFieldCache = new Hashtable();

      IDictionary alternativeTypes = (IDictionary) m_domainElementFieldCache[alternativeTypeName];
      if (alternativeTypes == null)
      {
        alternativeTypes = new Hashtable();
        m_domainElementFieldCache[alternativeTypeName] = alternativeTypes;
      }

      IDictionary domainElementFields = (IDictionary) alternativeTypes[domainElementTypeName];
      if (domainElementFields == null)
      {
        domainElementFields = new Hashtable();
        alternativeTypes[domainElementTypeName] = domainElementFields;
      }

      IField field = (IField) domainElementFields[fieldName];
      if (field == null)
      {
        int alternativeTypeID    = m_dataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id;
        int domainElementTypeID    = m_dataSet.DomainDataSetType().DomainElementType(domainElementTypeName).Id;
        // The field is bound to the alternative chosen by the scenario that is active when it is
        // first requested. That is why SetActiveScenario drops this cache.
        int alternativeID           = m_activeScenario.AlternativeID(alternativeTypeID);

        field = m_dataSet.FieldManager.AlternativeField(fieldName, alternativeTypeID, domainElementTypeID, alternativeID);
        domainElementFields[fieldName] = field;
      }

      return field;
    }

    /// <summary>
    /// Gets a <see cref="IResultNonTimeVariantField"></see> from the <see cref="IDomainDataSet"/> for 
    /// the specified record type name, Engine code, field name, domain element type name. The support element 
    /// field cache is used for faster searches.
    /// </summary>
    /// <param name="resultRecordTypeName">Name of the record type.</param>
    /// <param name="numericalEngineTypeName">Type of the numerical engine.</param>
    /// <param name="domainElementTypeName">Name of the domain element type.</param>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns>The <see cref="IField"/>.</returns>
    protected IResultNonTimeVariantField GetResultField(string resultRecordTypeName, string numericalEngineTypeName, string domainElementTypeName, string fieldName)
    {
      // Caches are created lazily on first use, because SetActiveScenario and DisposeCaches set
      // them back to null.
      if (m_resultFieldCache == null)
        m_resultFieldCache = new Hashtable();

      // Note: Currently the result cache is being keyed off the field name only.  In order to hit 
      // this field name, the domain element and \ or engine names will have to be fleshed out 
      // before this can be utilized in a more dynamic mode, but for now this is more then acceptable 

      IResultNonTimeVariantField field = (IResultNonTimeVariantField) m_resultFieldCache[fieldName];
      if (field == null)
      {
        field = (IResultNonTimeVariantField) m_dataSet.FieldManager.ResultField(fieldName, numericalEngineTypeName, resultRecordTypeName);
        m_resultFieldCache[fieldName] = field;
      }

      return field;
    }


    /// <summary>
    /// Updates (populates the cache if necessary) the modeling element ID to InheritancedID
    /// cache.
    /// </summary>
    /// <param name="ids">List of IDs.</param>
    /// <param name="elementType">Element type.</param>
    protected void UpdateModelingElementCache(HmIDCollection ids, int elementType)
    {
      if (ids.Count > 0)
      {
        if (m_modelElementIDsCache == null)
        {
          // The capacity is the total of all domain elements, support elements and selection sets.
          // This lets the map hold every ID without growing.
          int totalElementCount = 0;

          DomainElementTypeCollection domainElements = m_dataSet.DomainDataSetType().DomainElementTypes();
          for (int i = 0; i < domainElements.Count; ++i)
            totalElementCount += m_dataSet.DomainElementManager(domainElements[i].Id).Count;

          SupportElementTypeCollection supportElements = m_dataSet.DomainDataSetType().SupportElementTypes();
          for (int i = 0; i < supportElements.Count; ++i)
            totalElementCount += m_dataSet.SupportElementManager(supportElements[i].Id).Count;

          totalElementCount += m_dataSet.SelectionSetManager.ElementIDs().Count;

          m_modelElementIDsCache = new HmIDToObjectHashtable(totalElementCount);
        }

        // Each ID list is assumed to be added as a whole. If its first ID is already mapped, the
        // whole list is treated as present and skipped.
        if (!m_modelElementIDsCache.Contains(ids[0]))
        {
          for (int i = 0; i < ids.Count; ++i)
            m_modelElementIDsCache[ids[i]] = elementType;
        }
      }
    }
    #endregion Internal Methods

    #region Private Methods

    private void Initialize()
    {
      // set the data set to bulk mode for the duration of this class
      if (m_allowBulkModeChange)
      {
        IDomainDataSetBulkOperations domainDataSetBulkOperations = (IDomainDataSetBulkOperations)m_dataSet;
        // Bulk mode is entered only from the not-in-bulk state, so an operation that is already
        // running is not overridden. The state entered here is the one DisposeCaches checks for
        // before exiting.
        if (domainDataSetBulkOperations.CurrentBulkOperationState == BulkOperationType.None)
        {
          domainDataSetBulkOperations.EnterBulkOperationState(BulkOperationType.Load);
        }
      }

      // Default source tag on every notification until SetErrorSource replaces it.
      m_errorSource = "GenericEngineSource";
    }

    /// <summary>
    /// Creates the a <see cref="IUserNotification"/> for the specified input.
    /// </summary>
    /// <param name="elementId">ID of the element.</param>
    /// <param name="messageKey">The key ID of the message.</param>
    /// <param name="notificationLevel">The type of user notification.</param>
    /// <param name="timeStep">The time step to report in UI.</param>
    /// <param name="objectParameters">Object paramters to handle messages that requre additional info.</param>
    /// <param name="parameterUnits">Units of the object paramters.</param>
    /// <returns><see cref="IUserNotification"/> of the input.</returns>
    private IUserNotification[] CreateUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, NotificationLevel notificationLevel, 
      int timeStep, object[] aobjectParameters, Unit[] parameterUnits, string[] unitFormatters)
    {
      // The enum member name becomes the message key text, and the map ID becomes the resource ID
      // string.
      string sMessageKey      = messageKey.ToString();
      string sKnownMessageStringResourceID = messageKeyMapId.ToString();

      IUserNotification userNotification;
      userNotification = 
        new CalculationUserNotification(-1,
        notificationLevel, sMessageKey, m_errorSource, elementId, sKnownMessageStringResourceID, 
        ActiveScenario, aobjectParameters, parameterUnits, unitFormatters, timeStep);

      userNotification.HasSubUserNotifications = false;

      // Always a one-element array. Callers that merge notification lists can append it directly.
      IUserNotification[] userNotifications = new IUserNotification[1];
      userNotifications[0] = userNotification;

      return userNotifications; 
    }

    private IUserNotification[] CreateUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, NotificationLevel notificationLevel, 
      int timeStep, object[] aobjectParameters, Unit[] parameterUnits)
    {
      int numberOfFormattersToCreate = aobjectParameters.Length;
      string[] unitFormatters = (numberOfFormattersToCreate <= 0 ? new string[0] : new string[numberOfFormattersToCreate]); 
      return CreateUserNotification(elementId, messageKey, messageKeyMapId, notificationLevel, timeStep, aobjectParameters, parameterUnits, unitFormatters);
    }

    private IUserNotification[] CreateUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, NotificationLevel notificationLevel)
    {
      object[] objectParameters = new object[0];
      Unit[] parameterUnits = new Unit[0];
      string[] unitFormatters = new string[0];

      return CreateUserNotification(elementId, messageKey, messageKeyMapId, notificationLevel, 0, objectParameters, parameterUnits, unitFormatters); 
    }
   #endregion Private Methods

    #region Private Caching Methods

    private void DisposeDomainElementIDsCache()
    {
      if( m_domainElementIDsCache != null )
      {
        IDictionaryEnumerator it = m_domainElementIDsCache.GetEnumerator();
        while( it.MoveNext() )
        {
          IDisposable idisposable = (it.Value as IDisposable);
          if( idisposable != null )
            idisposable.Dispose();
        }
        m_domainElementIDsCache.Clear();
      }
    }

    private void DisposeSelectionSetIDsCache()
    {
      if( m_selectionSetCache != null )
      {
        IDictionaryEnumerator it = m_selectionSetCache.GetEnumerator();
        while( it.MoveNext() )
        {
          IDisposable idisposable = (it.Value as IDisposable);
          if( idisposable != null )
            idisposable.Dispose();
        }
        m_selectionSetCache.Clear();
      }
    }

    private void ClearModelingElementIDsCache()
    {
      if (m_modelElementIDsCache != null)
        m_modelElementIDsCache.Clear();
    }

    private bool CheckModelingElementIDsCache(ModelingElementType type, int elementID)
    {
      // On a miss, the element's type is looked up and that type's whole ID list is loaded, which
      // fills the map. The lookup is then repeated.
      if (m_modelElementIDsCache == null || ! m_modelElementIDsCache.Contains(elementID))
      {
        int elementType = 0;

        try
        {
          switch (type)
          {
            case ModelingElementType.DomainElement:
              elementType = GetDomainElementTypeID(elementID);
              break;
            case ModelingElementType.SupportElement:
              elementType = m_dataSet.SupportElementTypeID(elementID);
              break;
            default:
              throw new IndexOutOfRangeException("Unexpected ModelingElementType in NumericalEngineInputBase::IsValidElementID.");
          }
        }
        catch (Exception)
        {
          // An ID whose type cannot be resolved is reported as invalid rather than raising an
          // error.
          return false;
        }

        // the ID wasn't in the cache, and it's the right type, so let's retrieve them and see if we can get back any cache hits
        GetElementIDs(type, elementType);

        // If the map is still null after loading, no IDs were found to record, and the ID is
        // accepted on the data set existence check alone.
        if (m_modelElementIDsCache != null && ! m_modelElementIDsCache.Contains(elementID))
          return false;
      }

      return true;
    }
    #endregion Private Caching Methods

    #region Data Fields
    protected IDomainDataSet m_dataSet;
    protected IScenario      m_activeScenario;
    private   string         m_errorSource;
    
    private  IHmIDToObjectDictionary m_domainElementIDsCache;
    private IHmIDToObjectDictionary m_domainElementTypeIDsCache;
    private  IDictionary     m_selectionSetCache;
    private  IDictionary     m_supportElementFieldCache;
    private  IDictionary     m_domainElementFieldCache;
    private  IDictionary     m_resultFieldCache;
    private IHmIDToObjectDictionary   m_modelElementIDsCache;

    private bool             m_allowBulkModeChange;
    #endregion Data Fields
  }
}
