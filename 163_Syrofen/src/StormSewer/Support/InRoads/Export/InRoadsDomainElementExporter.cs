/*
 * Exports hydraulic network elements (manholes, headwalls, channels, culverts) from a domain data
 * set into the tables of a DAO database, as a base class that subclasses complete by naming the
 * element type, the target table and how one element is created. PopulateDataLayer runs first and
 * builds the element list and the label map from the active elements. ExportData then appends an
 * IDs row, a main-table row and, when results exist, a design-table row per element.
 * SynchronizeData instead edits rows whose ID matches a known label, deletes rows from other
 * sources and appends the rest through ExportData. Most steps work on the shared current element
 * and current id rather than on parameters.
 */
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
  public abstract partial class InRoadsDomainElementExporter
  {
    #region Private Members

    /// <summary>
    /// Source of per-element values such as "Label" and "HMIActiveTopologyIsActive", always read
    /// for the current id.
    /// </summary>
    private InRoadsElementProcessor _processor;
    private InRoadsExporterProject _projectData;
    private IDomainDataSet _dataSet;
    private InRoadsElement _currentInRoadsElement;
    private IField m_headwallBoundaryTypeField;
    private int _currentId;
    private List<InRoadsElement> _domainElementList;
    /// <summary>
    /// Keyed by element Name and used during synchronization to match existing table rows by their
    /// ID column.
    /// </summary>
    private Dictionary<string, InRoadsElement> _domainElementMap;
    /// <summary>
    /// Result fields keyed by design-table column name; a column whose name is a key gets that
    /// field's value, and any other double column is zeroed.
    /// </summary>
    private Dictionary<string, IField> _resultsFields;
    /// <summary>
    /// Design-table column names from index 1 on, filled once on first use.
    /// </summary>
    private Hashset _resultsLabelSet;
    private bool _syncMode;
    private HmIDCollection _elementIds;
    /// <summary>
    /// Shared UDX template taken from the first element SetUDXData sees; VerifyTablesAndFields uses
    /// it to add missing columns.
    /// </summary>
    private InRoadsElementUDXCollection _udx;
    private string m_strNumericalEngineName;
    /// <summary>
    /// True when the active scenario's TimeAnalysisType option equals 1; GetFieldValueOverTime then
    /// reads time series instead of a single value.
    /// </summary>
    private bool m_isEPSType;

    #endregion

    #region Constructor

    public InRoadsDomainElementExporter(
      InRoadsExporterProject proj,
      InRoadsElementProcessor processor,
      IDomainDataSet dataSet,
      bool syncMode)
    {
      _processor = processor;
      _projectData = proj;
      _dataSet = dataSet;
      _domainElementList = new List<InRoadsElement>();
      _domainElementMap = new Dictionary<string, InRoadsElement>();
      _syncMode = syncMode;

      // Virtual calls made during construction: overrides run before the derived constructor body,
      // so they must not rely on derived fields.
      InitializeElementIds();

      if (_projectData.HasResults)
      {
        InitializeResultsFields();

        if (string.Equals(NumericalEngineName, "GVFPressureEngine"))
        {
          // check to see if is EPS type
          IModelingElementManager  modelingElemenManager = _dataSet.ScenarioManager;
          // Reads the option from the calculation options attached to the active scenario.
          IScenario scenario = (IScenario)modelingElemenManager.Element(_dataSet.ScenarioManager.ActiveScenarioID);
          int calcOptionsId = scenario.CalculationOptionsID("IxsalioProductEngine");
          int timeAnlysisType = (int)_dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("TimeAnalysisType").GetValue(calcOptionsId);
          m_isEPSType = timeAnlysisType == 1 ? true : false;
        }
      }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Empty means no status field is read from the processor for the current id.
    /// </summary>
    protected virtual string StatusFieldName
    {
      get { return string.Empty; }
    }

    protected InRoadsElementProcessor Processor
    {
      get { return _processor; }
      set { _processor = value; }
    }

    protected InRoadsExporterProject ProjectData
    {
      get { return _projectData; }
      set { _projectData = value; }
    }

    protected InRoadsElement CurrentInRoadsElement
    {
      get { return _currentInRoadsElement; }
    }

    protected IDomainDataSet DataSet
    {
      get { return _dataSet; }
    }

    protected HmIDCollection ElementIds
    {
      get { return _elementIds; }
      set { _elementIds = value; }
    }

    protected IField HeadwallBoundaryTypeField
    {
      get { return m_headwallBoundaryTypeField; }
      set { m_headwallBoundaryTypeField = value; }
    }

    #endregion

    #region Public Properties

    public List<InRoadsElement> DomainElementList
    {
      get { return _domainElementList; }
    }

    public Dictionary<string, InRoadsElement> DomainElementMap
    {
      get { return _domainElementMap; }
    }

    public int CurrentId
    {
      get { return _currentId; }
      set { _currentId = value; }
    }

    public bool SyncMode
    {
      get { return _syncMode; }
    }

    public bool HasResults
    {
      get { return _projectData.HasResults; }
    }

    public InRoadsElementUDXCollection UDX
    {
      get
      {
        if (_udx == null)
          _udx = new InRoadsElementUDXCollection();

        return _udx;
      }
    }

    public Dictionary<string, IField> ResultsFields
    {
      get
      {
        if (_resultsFields == null)
          _resultsFields = new Dictionary<string, IField>();

        return _resultsFields;
      }
    }

    public Hashset ResultsLabelSet
    {
      get
      {
        if (_resultsLabelSet == null)
          _resultsLabelSet = new Hashset();

        return _resultsLabelSet;
      }
    }

    public bool IsEPSType
    {
      get { return m_isEPSType; }
    }

    #endregion

    #region Protected Methods

    // You need to override this property for every Tablename to make this exporter to work
    protected abstract DomainElementType GetDomainElementType();

    protected abstract string GetElementTable();

    protected abstract InRoadsElement CreateElement(string label);

    protected virtual bool FieldExists(DaoRecordset pRecord, string fieldName)
    {
      for (int i = 0; i < pRecord.FieldCount; ++i)
      {
        if (0 == pRecord.get_Fields((short)i).Name.CompareTo(fieldName))
          return true;
      }

      return false;
    }

    protected virtual void SetFieldValue(DaoRecordset pRecord, string fieldName, object pObj)
    {
      if (FieldExists(pRecord, fieldName))
        pRecord.SetFieldValue(fieldName, pObj);
    }

    /// <summary>
    /// Drops the last character of the table name and appends "Design", e.g. "Culverts" becomes
    /// "CulvertDesign".
    /// </summary>
    protected virtual string GetElementDesignTable()
    {
      string table = GetElementTable();

      return table.Substring(0, table.Length - 1) + "Design";
    }

    protected virtual void InitializeElementIds()
    {
      // Ids of all elements of this exporter's type; PopulateDataLayer walks them in this order.
      _elementIds = _dataSet.DomainElementManager((int)GetDomainElementType()).ElementIDs();
    }

    /// <summary>
    /// Needs _currentId and _currentInRoadsElement set first, as PopulateDataLayer does.
    /// </summary>
    protected virtual void SetData()
    {
      _currentInRoadsElement.HMId = _currentId;
      _currentInRoadsElement.Name = _processor.GetValue("Label", _currentId) as string;
      SetStatusFieldData(_currentInRoadsElement);
    }

    /// <summary>
    /// Reads the user-defined field values of the current element from the active alternative and
    /// adds them to the element's UDX list.
    /// </summary>
    protected virtual void SetUDXData(int domainElementType)
    {
      const bool USE_LABEL = true;
      InRoadsDomainElementUDX inrdud;
      IField field;
      FieldCollection fc = null;
      int i;
      bool allUDXEmpty = false;

      if (_udx == null)
        _udx = new InRoadsElementUDXCollection();

      // Only the first element processed while the template is empty also fills the shared
      // template; later elements add to their own lists only.
      if (_udx.UDXData.Count <= 0)
        allUDXEmpty = true;

      IScenario scenario = _projectData.DomainDataSet.ScenarioManager.Element(_projectData.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
      IFieldManager fieldMgr = _projectData.DomainDataSet.FieldManager;

      // Kept when the named alternative type for this table does not exist in the data set type.
      int alternativeFieldId = 100;

      if (GetElementTable().CompareTo("Channels") == 0)
      {//Channel
        if (_projectData.DomainDataSet.DomainDataSetType().AlternativeTypeExists("InRoads_Channel_UserDefinedFields"))
        {
          alternativeFieldId = _projectData.DomainDataSet.DomainDataSetType().AlternativeType("InRoads_Channel_UserDefinedFields").Id;
        }
      }
      else if (GetElementTable().CompareTo("Culverts") == 0)
      {//Culvert
        if (_projectData.DomainDataSet.DomainDataSetType().AlternativeTypeExists("InRoads_Culvert_UserDefinedFields"))
        {
          alternativeFieldId = _projectData.DomainDataSet.DomainDataSetType().AlternativeType("InRoads_Culvert_UserDefinedFields").Id;
        }
      }
      else
      {//Manhole or Headwall
        if (_projectData.DomainDataSet.DomainDataSetType().AlternativeTypeExists("InRoads_UserDefinedFields"))
        {
          alternativeFieldId = _projectData.DomainDataSet.DomainDataSetType().AlternativeType("InRoads_UserDefinedFields").Id;
        }
      }

      int activeAlternativeID = scenario.AlternativeID(alternativeFieldId);

      if (fc == null)
      {
        fc = fieldMgr.AlternativeFields(alternativeFieldId, domainElementType, activeAlternativeID);
        // No field collection means the element gets no UDX entries.
        if (fc == null)
          return;
      }

      for (i = 0; i < fc.Count; i++)
      {
        field = fc[i];
        // Skips the internal table-name fields so they never become UDX columns.
        if (!field.Name.Contains("TableName_InRoads_"))
        {
          inrdud = new InRoadsDomainElementUDX();
          inrdud.FieldType = field.FieldDataType;
          // A label containing "[" makes the field Name the column name; otherwise the Label is
          // used.
          if (field.Label.Contains("[") == USE_LABEL)
            inrdud.FieldName = field.Name;
          else
            inrdud.FieldName = field.Label;
          inrdud.FieldValue = field.GetValue(_currentId);

          _currentInRoadsElement.UDX.UDXData.Add(inrdud);

          if (allUDXEmpty)
            _udx.UDXData.Add(inrdud);
        }
      }
    }

    /// <summary>
    /// In sync mode only the ID index is selected, so the caller positions on an existing row;
    /// otherwise a new row is begun.
    /// </summary>
    protected virtual void SetCurrentRecord(string label, DaoRecordset recordset)
    {
      if (_syncMode)
        recordset.Index = "ID";
      else
        recordset.AddNew();
    }

    protected virtual bool CurrentElementIsValid() { return true; }

    /// <summary>
    /// Headwalls are exported only when intermediate, and an element named "FREE_ENT" is never
    /// exported.
    /// </summary>
    protected virtual bool CurrentElementIsValid(string elemType, bool isIntermediate)
    {
      if (elemType == "Headwall" && !isIntermediate)
        return false;

      return !(_currentInRoadsElement.Name == "FREE_ENT");
    }

    protected virtual void ExportElementSpecificDesignData(DaoRecordset recordset)
    {
    }

    /// <summary>
    /// Rows whose ID matches this exporter's map are edited; rows with labels unknown to the whole
    /// project are deleted; rows for labels owned by other exporters are left alone. Updated
    /// elements with no design row yet then get a new one.
    /// </summary>
    protected virtual void SynchronizeDesignData(DaoDatabase db, List<InRoadsElement> elementsUpdated)
    {
      if (_projectData.HasResults && VerifyDesignTable(db))
      {
        DaoRecordset recordset = db.OpenTable(GetElementDesignTable());
        List<InRoadsElement> elementsWithDesignData = new List<InRoadsElement>();

        try
        {
          while (!recordset.EOF)
          {
            string label = recordset.GetFieldValue("ID") as string;

            if (_domainElementMap.ContainsKey(label))
            {
              _currentInRoadsElement = _domainElementMap[label];
              recordset.Edit();
              SynchronizeCurrentElementDesignData(recordset);
              elementsWithDesignData.Add(_domainElementMap[label]);
            }
            else if (!_projectData.LabelSet.Contains(label))
            {
              // bug in manholes and channels table.  They are re-used dbx files.
              // which means that we need to remove the entry that did not come from
              // this scenario (not labels that needs to be deleted).
              recordset.Delete();
            }

            recordset.MoveNext();
          }

          for (int i = 0; i < elementsUpdated.Count; ++i)
          {
            // List.Contains compares references, which works here because both lists hold the same
            // element objects taken from the map.
            if (elementsWithDesignData.Contains(elementsUpdated[i]))
              continue;

            _currentInRoadsElement = elementsUpdated[i];
            recordset.AddNew();
            SynchronizeCurrentElementDesignData(recordset);
          }
        }
        finally
        {
          recordset.Close();
        }
      }
    }

    /// <summary>
    /// Skips a missing element or an HMId of -1; otherwise writes ID, result values and
    /// element-specific data, then commits with Update.
    /// </summary>
    protected virtual void SynchronizeCurrentElementDesignData(DaoRecordset designRecordSet)
    {
      if (_currentInRoadsElement != null && _currentInRoadsElement.HMId != -1)
      {
        DaoField field;

        if (_resultsLabelSet == null)
          _resultsLabelSet = new Hashset();

        if (_resultsLabelSet.Count <= 0)
        {
          // Starts at index 1, so field 0 is never treated as a result column.
          for (int i = 1; i < designRecordSet.FieldCount; ++i)
          {
            DaoField fieldName = designRecordSet.get_Fields((short)i);

            if (_resultsLabelSet == null)
              _resultsLabelSet = new Hashset();

            _resultsLabelSet.Add(fieldName.Name);
          }
        }

        // ID is written before the result loop so that both new and edited rows carry the element
        // name.
        _currentInRoadsElement.SetTextFieldValue(designRecordSet, "ID", _currentInRoadsElement.Name, 29);

        for (int i = 1; i < designRecordSet.FieldCount; ++i)
        {
          field = designRecordSet.get_Fields((short)i);

          if (null != field)
          {
            if (_resultsFields == null)
              _resultsFields = new Dictionary<string, IField>();

            if (_resultsFields.ContainsKey(field.Name))
            {
              if (_resultsFields == null)
                _resultsFields = new Dictionary<string, IField>();

              IField resField = _resultsFields[field.Name];

              if (field.Type == DaoType.dbDouble)
              {
                // NaN or infinite results are stored as 0, e.g. a result of
                // double.PositiveInfinity is written as 0.0.
                double val = (double)resField.GetValue(_currentInRoadsElement.HMId);

                if (double.IsNaN(val) || double.IsInfinity(val))
                {
                  val = 0.0;
                }

                designRecordSet.SetFieldValue(field.Name, val);
              }
              else
              {
                designRecordSet.SetFieldValue(field.Name, resField.GetValue(_currentInRoadsElement.HMId));
              }
            }
            else // update all unused results field to zero
            {
              // Double columns with no registered result field are reset to zero, so stale values
              // from an earlier export do not remain.
              if (field.Type == DaoType.dbDouble)
              {
                field.Value = 0.0;
              }
            }
          }
        }

        ExportElementSpecificDesignData(designRecordSet);

        designRecordSet.Update();
      }
    }

    /// <summary>
    /// Sets Status to "Fixed" only when results exist and a "Status" column appears among fields
    /// from index 1.
    /// </summary>
    protected virtual void ForceStatusFixed(DaoRecordset recordset)
    {
      if (_projectData.HasResults)
      {
        for (int i = 1; i < recordset.FieldCount; ++i)
        {
          DaoField field = recordset.get_Fields((short)i);

          if (null != field && 0 == field.Name.CompareTo("Status"))
          {
            recordset.SetFieldValue("Status", "Fixed");
            break;
          }
        }
      }
    }

    /// <summary>
    /// Writes only UDX entries whose name appears in the table's field names, so a column not yet
    /// added is skipped.
    /// </summary>
    protected virtual void SetUDXFieldValues(DaoRecordset recordset, string[] elementTableFieldNames)
    {
      InRoadsDomainElementUDX domainElemUDX;

      for (int i = 0; i < _currentInRoadsElement.UDX.UDXData.Count; i++)
      {
        domainElemUDX = (InRoadsDomainElementUDX)_currentInRoadsElement.UDX.UDXData[i];

        if (Array.IndexOf(elementTableFieldNames, domainElemUDX.FieldName) >= 0)
        {
          if (domainElemUDX.FieldType == FieldDataType.Text)
          {
            string str = (string)domainElemUDX.FieldValue;

            // Empty text is not written and leaves the column as it stands.
            if (str.Length > 0)
            {
              _currentInRoadsElement.SetTextFieldValue(recordset, domainElemUDX.FieldName, (string)domainElemUDX.FieldValue, 255);
            }
          }
          else if (domainElemUDX.FieldType == FieldDataType.Real)
          {
            double val = (double)domainElemUDX.FieldValue;

            // Only NaN is replaced with 0; infinity is written as is.
            if (double.IsNaN(val))
            {
              val = 0.0;
            }

            recordset.SetFieldValue(domainElemUDX.FieldName, val);
          }
          else if (domainElemUDX.FieldType != FieldDataType.Result && domainElemUDX.FieldValue != null)
          {
            recordset.SetFieldValue(domainElemUDX.FieldName, domainElemUDX.FieldValue);
          }
        }
      }
    }

    /// <summary>
    /// Writes one design-table row for the current element; ExportData calls it right after the
    /// element's main row.
    /// </summary>
    protected virtual void ExportDesignData(DaoDatabase db)
    {
      if (VerifyDesignTable(db))
      {
        DaoRecordset recordset;
        if (_syncMode)
          recordset = db.CreateQueryDef("Select * from " + GetElementDesignTable()).OpenRecordset(RecordsetType.OpenDynaset);
        else
          recordset = db.OpenTable(GetElementDesignTable());

        if (_resultsLabelSet == null)
          _resultsLabelSet = new Hashset();

        if (_resultsLabelSet.Count <= 0)
        {
          for (int i = 1; i < recordset.FieldCount; ++i)
          {
            DaoField field = recordset.get_Fields((short)i);

            if (_resultsLabelSet == null)
              _resultsLabelSet = new Hashset();

            _resultsLabelSet.Add(field.Name);
          }
        }

        if (_syncMode)
        {
          string label = _processor.GetValue("Label", _currentInRoadsElement.HMId) as string;
          // Single quotes are doubled so the label stays one literal, e.g. O'Hara gives "ID =
          // 'O''Hara'"; a null label searches for ''.
          string findFilter = string.Format("{0} = '{1}'", "ID", (label ?? string.Empty).Replace("'", "''"));
          recordset.FindFirst(findFilter);
          if (recordset.NoMatch)
            recordset.AddNew();
          else
            recordset.Edit();
        }
        else
        {
          recordset.AddNew();
        }

        _currentInRoadsElement.SetTextFieldValue(recordset, "ID", _currentInRoadsElement.Name, 29);

        // With HMId -1 only the ID is set, and no values or Update follow.
        if (_currentInRoadsElement.HMId != -1)
        {
          for (int i = 1; i < recordset.FieldCount; ++i)
          {
            DaoField field = recordset.get_Fields((short)i);

            if (null != field)
            {
              if (_resultsFields == null)
                _resultsFields = new Dictionary<string, IField>();

              if (_resultsFields.ContainsKey(field.Name))
              {
                if (_resultsFields == null)
                  _resultsFields = new Dictionary<string, IField>();

                IField resField = _resultsFields[field.Name];

                if (field.Type == DaoType.dbDouble)
                {
                  double val = (double)resField.GetValue(_currentInRoadsElement.HMId);

                  if (double.IsNaN(val) || double.IsInfinity(val))
                  {
                    val = 0.0;
                  }

                  recordset.SetFieldValue(field.Name, val);
                }
                else
                {
                  recordset.SetFieldValue(field.Name, resField.GetValue(_currentInRoadsElement.HMId));
                }
              }
              else // update all unused results field to zero
              {
                if (field.Type == DaoType.dbDouble)
                {
                  field.Value = 0.0;
                }
              }
            }
          }

          if (_projectData.HasResults)
          {
            // Subclass hook for extra design columns, run before Update so its values are
            // committed with the row.
            ExportElementSpecificDesignData(recordset);
          }

          recordset.Update();
        }

        // Closed here and not in a finally block, so an exception earlier leaves the recordset
        // open.
        recordset.Close();
      }
    }

    // nameArray - All of the names to search through
    // nameToFind - The name we are looking for in the arrary
    // returns true if the name exists, false if not
    protected static bool HasName(string[] nameArray, string nameToFind)
    {
      // Case-insensitive comparison by upper-casing both sides, e.g. "manholedesign" matches
      // "ManholeDesign".
      for (int i = 0; i < nameArray.Length; ++i)
      {
        string tableNameFromDB = nameArray[i];

        if (0 == nameToFind.ToUpper().CompareTo(tableNameFromDB.ToUpper()))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// The status is set to "Resize"; when a subclass names a status field, its processor value for
    /// the current id is also read and must unbox to bool.
    /// </summary>
    protected virtual void SetStatusFieldData(InRoadsElement element)
    {
      string statusValue = "Resize";

      if (!string.IsNullOrEmpty(StatusFieldName))
      {
        bool proxFieldStatus = (bool)_processor.GetValue(StatusFieldName, _currentId);

        if ( proxFieldStatus )
        {
          statusValue = "Resize";
        }
      }

      element.Status = statusValue;
    }

    protected virtual void InitializeResultsFields() { }

    /// <summary>
    /// Looks up the result field by name, so the key must have been registered; the value goes into
    /// the record only if the column exists and is returned in any case.
    /// </summary>
    protected virtual double SetFieldValueOverTime(DaoRecordset pRecord, string resultFieldName)
    {
      if (_resultsFields == null)
        _resultsFields = new Dictionary<string, IField>();

      double val;
      var sdsResultsField = _resultsFields[resultFieldName] as IResultTimeVariantField;
      SetFieldValue(pRecord, resultFieldName, (val = GetFieldValueOverTime(pRecord, sdsResultsField)));

      return val;
    }

    /// <summary>
    /// GVFEngine, and GVFPressureEngine without EPS, read one value; any other case takes the
    /// maximum over the active scenario's time series, e.g. [1.2, 3.5, 2.0] gives 3.5. An empty
    /// series, NaN or infinity all yield 0.
    /// </summary>
    protected virtual double GetFieldValueOverTime(DaoRecordset pRecord, IResultTimeVariantField resultTimeVariantField)
    {
      double valOverTime = 0.0;
      double retVal;

      if (string.Equals(NumericalEngineName, "GVFEngine"))
      {
        valOverTime = Convert.ToDouble(resultTimeVariantField.GetValue(CurrentInRoadsElement.HMId));
      }
      else if (string.Equals(NumericalEngineName, "GVFPressureEngine") && !m_isEPSType)
      {
        valOverTime = Convert.ToDouble(resultTimeVariantField.GetValue(CurrentInRoadsElement.HMId));
      }
      else
      {
        double[] valuesOverTime = resultTimeVariantField.GetValuesOverTime(CurrentInRoadsElement.HMId, DataSet.ScenarioManager.ActiveScenarioID) as double[];

        if (valuesOverTime.Length > 0)
          valOverTime = Syrofen.Support.NumericalMethods.StatisticalMethods.Statistics.Max(valuesOverTime);
      }

      if (double.IsNaN(valOverTime) || double.IsInfinity(valOverTime))
      {
        retVal = 0.0;
      }
      else
      {
        retVal = valOverTime;
      }

      return retVal;
    }

    protected void AddResultField( IDomainElementManager domainElementManager, string fieldKey, string fieldName , string numericalEngineTypeName, string resultRecordName, UnitConversionManager.UnitIndex workignUnitIndex)
    {
      // Sets the working unit before registering, so every later GetValue returns values in that
      // unit.
      IField field = domainElementManager.ResultField(fieldName, numericalEngineTypeName, resultRecordName);
      (field as IUnitizedField).WorkingUnitIndex = workignUnitIndex;
      if (_resultsFields == null)
        _resultsFields = new Dictionary<string, IField>();

      // Dictionary.Add throws when the key is already registered, so each key may be added only
      // once.
      _resultsFields.Add(fieldKey, field);
    }


    /// <summary>
    /// Same as the overload above, without a numerical engine type name in the lookup.
    /// </summary>
    protected void AddResultField( IDomainElementManager domainElementManager, string fieldKey, string fieldName, string resultRecordName, UnitConversionManager.UnitIndex workignUnitIndex)
    {
      IField field = domainElementManager.ResultField(fieldName, resultRecordName);
      (field as IUnitizedField).WorkingUnitIndex = workignUnitIndex;
      if (_resultsFields == null)
        _resultsFields = new Dictionary<string, IField>();

      _resultsFields.Add(fieldKey, field);
    }

    /// <summary>
    /// The key must already be registered; this only changes the unit of an existing field.
    /// </summary>
    protected void SetResultFieldUnit(string key, UnitConversionManager.UnitIndex workingUnit)
    {
      if (_resultsFields == null)
        _resultsFields = new Dictionary<string, IField>();

      (_resultsFields[key] as IUnitizedField).WorkingUnitIndex = workingUnit;
    }

    #endregion

    #region Public Modifiers

    /// <summary>
    /// Builds the element list and map from the ids, skipping inactive elements. A missing label or
    /// one already in the project-wide LabelSet (shared with other exporters) adds an Error
    /// notification and returns false at once, keeping elements added up to that point.
    /// </summary>
    public virtual bool PopulateDataLayer()
    {
      for (int i = 0; i < _elementIds.Count; i++)
      {
        int id = _elementIds[i];
        // Set before the processor reads because SetData and SetStatusFieldData read values for
        // _currentId.
        _currentId = id;

        if ((bool)_processor.GetValue("HMIActiveTopologyIsActive", id))
        {
          string label = _processor.GetValue("Label", _currentId) as string;
          if (!string.IsNullOrEmpty(label))
          {
            if (!_projectData.LabelSet.Contains(label))
            {
              InRoadsElement currentElem = CreateElement(label);
              // Must precede SetData, which writes the id, name and status into the current
              // element.
              _currentInRoadsElement = currentElem;
              _domainElementMap.Add(currentElem.Name, currentElem);
              _projectData.LabelSet.Add(label);
              _domainElementList.Add(_currentInRoadsElement);
              SetData();
            }
            else
            {
              int domainTypeID = _dataSet.DomainElementTypeID(_currentId);
              _projectData.AddNotification(
                domainTypeID,
                _currentId,
                NotificationLevel.Error,
                "InRoadsExportingDuplicateLabels",
                "InRoads");

              return false;
            }
          }
          else
          {
            int domainTypeID = _dataSet.DomainElementTypeID(_currentId);
            _projectData.AddNotification(
              domainTypeID,
              _currentId,
              NotificationLevel.Error,
              "InRoadsExportingMissingLabel",
              "InRoads");

            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Appends rows for every element in the list, so after SynchronizeData it adds only elements
    /// that had no existing row.
    /// </summary>
    public virtual void ExportData(DaoDatabase db)
    {
      string table = GetElementTable();
      DaoRecordset idRecordset;
      bool isIntermediateHeadwall = false;

      // Special bit 
      if (table == "Headwalls")
      {
        // We will export headwalls to the manhole table
        table = "Manholes";
      }

      // Opens the main table and the IDs table once for all elements; both are closed in the
      // finally block.
      DaoRecordset recordset = db.OpenTable(table);
      idRecordset = db.OpenTable("IDs");

      string[] fieldNames = db.GetTableFieldNames(table);

      // Cache these, as we'll need these to check if we have an intermediate or exit headwall
      m_headwallBoundaryTypeField = _projectData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");

      try
      {
        for (int i = 0; i < _domainElementList.Count; i++)
        {
          InRoadsElement elem = _domainElementList[i];
          _currentInRoadsElement = elem;

          // Reuses the variable for the element's own type name, which is what
          // CurrentElementIsValid compares against.
          table = elem.GetElementType();

          if (table == "Headwall")
          {
            // A boundary type equal to 3 marks the headwall as intermediate; the flag is used only
            // for headwalls.
            isIntermediateHeadwall = (int)m_headwallBoundaryTypeField.GetValue(_currentInRoadsElement.HMId) == 3 ? true : false;
          }

          if (CurrentElementIsValid(table, isIntermediateHeadwall))
          {
            idRecordset.AddNew();
            _currentInRoadsElement.SetTextFieldValue(idRecordset, "ID", _currentInRoadsElement.Name, 29);
            _currentInRoadsElement.SetTextFieldValue(idRecordset, "ElementType", _currentInRoadsElement.GetElementType(), 20);
            // Each exported element gets a new GUID in the IDs table, so repeated exports give
            // different GUIDs.
            string newValue = Guid.NewGuid().ToString();
            idRecordset.SetFieldValue("GUID", newValue);

            idRecordset.Update();

            _currentId = _currentInRoadsElement.HMId;
            recordset.AddNew();
            InRoadsExporterProject proj = _projectData;
            // Validation runs before the values are copied so the project can record problems for
            // this element.
            _currentInRoadsElement.ValidateExport(proj);
            _currentInRoadsElement.SetValuesToRecordSet(recordset);
            SetUDXFieldValues(recordset, fieldNames);

            recordset.Update();
            if (_projectData.HasResults)
              ExportDesignData(db);
          }
        }
      }
      finally
      {
        recordset.Close();
        idRecordset.Close();
      }
    }

    /// <summary>
    /// Brings an existing database up to date: edits matched rows, deletes rows from unknown
    /// labels, synchronizes design rows, then appends the unmatched elements through ExportData.
    /// </summary>
    public virtual void SynchronizeData(DaoDatabase db)
    {
      string table = GetElementTable();

      // Special bit 
      if (table == "Headwalls")
      {
        // We will export headwalls to the manhole table
        table = "Manholes";
      }

      DaoRecordset recordset = db.OpenTable(table);
      string[] fieldNames = db.GetTableFieldNames(table);

      try
      {
        string label;
        List<InRoadsElement> elementsUpdated = new List<InRoadsElement>();

        while (!recordset.EOF)
        {
          label = recordset.GetFieldValue("ID") as string;

          if (_domainElementMap.ContainsKey(label))
          {
            _currentInRoadsElement = _domainElementMap[label];
            recordset.Edit();
            _currentInRoadsElement.SetValuesToRecordSet(recordset);
            SetUDXFieldValues(recordset, fieldNames);

            recordset.Update();
            elementsUpdated.Add(_currentInRoadsElement);
          }
          else if (!_projectData.LabelSet.Contains(label))
          {
            // bug in manholes and channels table.  They are re-used dbx files.
            // which means that we need to remove the entry that did not come from
            // this scenario (not labels that needs to be deleted).
            recordset.Delete();
          }

          recordset.MoveNext();
        }

        SynchronizeDesignData(db, elementsUpdated);

        for (int i = 0; i < elementsUpdated.Count; i++)
        {
          // Removes updated elements so ExportData appends only the new ones; the list is changed
          // for the rest of this exporter's life.
          _domainElementList.Remove(elementsUpdated[i]);
        }
      }
      finally
      {
        recordset.Close();
      }

      if (_domainElementList.Count > 0)
        ExportData(db);
    }

    /// <summary>
    /// Adds a column for each template UDX field missing from the element table, using the field's
    /// DDL text; run after SetUDXData so the template is filled and before writing UDX values.
    /// </summary>
    public virtual void VerifyTablesAndFields(DaoDatabase db)
    {
      if (_udx == null)
        _udx = new InRoadsElementUDXCollection();

      if (_udx.UDXData.Count > 0)
      {
        string[] elementTableFieldNames = db.GetTableFieldNames(GetElementTable());

        for (int i = 0; i < _udx.UDXData.Count; i++)
        {
          if (_udx == null)
            _udx = new InRoadsElementUDXCollection();

          InRoadsDomainElementUDX udx = (InRoadsDomainElementUDX)_udx.UDXData[i];

          if (!HasName(elementTableFieldNames, udx.FieldName))
          {
            object[] parameters = new object[3];
            parameters[0] = GetElementTable();
            parameters[1] = udx.FieldName;
            parameters[2] = udx.GetDDLText();
            // Backquotes around the table and column names allow names with spaces; invariant
            // culture keeps the formatting independent of the locale.
            db.Execute(string.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ADD COLUMN `{1}` {2};", parameters));
          }
        }
      }
    }

    /// <summary>
    /// Case-insensitive check that the derived design table exists; without it no design data is
    /// read or written.
    /// </summary>
    public virtual bool VerifyDesignTable(DaoDatabase db)
    {
      return HasName(db.GetTableNames(), GetElementDesignTable());
    }

    #endregion
  }
}
