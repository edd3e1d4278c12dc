/*
 * Base for importers that turn InRoads elements into domain elements in two passes.
 * CreateAllElements walks the subclass's enumerator, adds one domain element per InRoads element
 * and stores the new id in its HMId. SetData() then walks a fresh enumerator, sets CurrentId from
 * each HMId and calls the per-element SetData so every write lands on that element.
 * CreateAllElements must therefore run first, and each call to GetEnumerator must start a new walk
 * over the same elements.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
  public abstract class InRoadsDomainElementImporter
  {
    #region Fields
    private InRoadsElementProcessor _processorData;
    private DomainElementType _domType;
    private InRoadsImportProject _ImportProject;
    /// <summary>
    /// Shared state: SetData() sets it per element, and every SetValue call that passes CurrentId
    /// writes to that element.
    /// </summary>
    private int _currentId;
    /// <summary>
    /// Starts empty in both constructors; nothing in this class adds to it.
    /// </summary>
    private List<InRoadsElement> _InvalidElements;
    #endregion

    #region Abstract Members

    /// <summary>
    /// Subclasses return the map of elements to import, with InRoadsElement values. A null result
    /// makes CreateAllElements return false and SetData() do nothing.
    /// </summary>
    protected abstract IDictionaryEnumerator GetEnumerator();

    #endregion

    #region Constructors

    /// <summary>
    ///  New used to create Domain Element. 
    /// </summary>
    /// <param name="pProj"></param>
    /// <param name="processorData"></param>
    /// <param name="domType"></param>
    public InRoadsDomainElementImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData, DomainElementType domType)
    {
      _processorData = processorData;
      _domType = domType;
      _ImportProject = pProj;

      #region Temporarily to ignore elements.

      _InvalidElements = new List<InRoadsElement>();

      #endregion
    }

    public InRoadsDomainElementImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData, DomainElementType domType, DomainElementType domNodeType)
    {
      _processorData = processorData;
      _ImportProject = pProj;

      #region Temporarily to ignore elements.

      _InvalidElements = new List<InRoadsElement>();

      // The element type is chosen from domNodeType alone: BaseNodeElementManager stays as it is,
      // and any other value gives CarrierData.
      if (domNodeType == DomainElementType.BaseNodeElementManager)
        _domType = DomainElementType.BaseNodeElementManager;
      else
        _domType = DomainElementType.CarrierData;

      #endregion
    }

    #endregion

    #region Methods
    /// <summary>
    /// Adds one domain element of this importer's type for each element to import and records
    /// its id on the element; SetData fills the fields afterwards. False when there is nothing
    /// to enumerate.
    /// </summary>
    public virtual bool CreateAllElements()
    {
      IDictionaryEnumerator iDic = GetEnumerator();
      if (iDic == null)
        return false;
      while (iDic.MoveNext())
      {
        InRoadsElement pElement = iDic.Value as InRoadsElement;
        // Entries whose value is not an InRoadsElement are skipped and get no domain element.
        if (pElement != null)
          pElement.HMId = _ImportProject.CreateDomainElement(_domType);
      }
      return true;
    }

    protected virtual void SetData(InRoadsElement pElement, bool productFlag,bool linkType)
    {
      // The product flag decides how much is written: true sets only the label, false also
      // activates the element and writes the status field.
      if (productFlag == true) 
        //Check condition to determine WDProducts or EXtended.
      {
        SetValue("Label", _currentId, pElement.Name);
      }
      else
      {
        SetValue("Label", _currentId, pElement.Name);
        SetValue("HMIActiveTopologyIsActive", _currentId, true);
        SetStatusFieldValue(pElement);
      }
    }

    protected virtual void SetData(InRoadsElement pElement)
    {
      SetValue("Label", _currentId, pElement.Name);
      SetValue("HMIActiveTopologyIsActive", _currentId, true);

      // Headwalls skip the status write here; every other type goes through SetStatusFieldValue.
      if (pElement.DomainElementType() != (int)DomainElementType.Headwall)
      {
        SetStatusFieldValue(pElement);
      }
    }

    public virtual void SetData()
    {
      IDictionaryEnumerator iDic = GetEnumerator();

      // MoveNext is called before the do loop so that an empty map skips the body. Each HMId must
      // already have been set by CreateAllElements, since it becomes the id that is written to.
      if (iDic != null && iDic.MoveNext() == true)
      {
        do
        {
          InRoadsElement pElement = iDic.Value as InRoadsElement;

          _currentId = pElement.HMId;

          SetData(pElement);

        } while (iDic.MoveNext() == true);
      }
    }



    /// <summary>
    ///  Utility method used to set a field value when the field is editable.
    /// </summary>
    /// <param name="field"></param>
    /// <param name="id"></param>
    /// <param name="value"></param>
    public virtual void SetValue(IField field, int id, object value)
    {
      IEditField localField = field as IEditField;

      // Fields that are not editable are skipped without error.
      if (localField != null)
      {
        localField.SetValue(id, value);
      }
    }

    /// <summary>
    ///  Utility method used to set the domain element value of input line.
    /// </summary>
    /// <param name="fieldLabel"></param>
    /// <param name="id"></param>
    /// <param name="value"></param>
    public virtual void SetValue(string fieldLabel, int id, object value)
    {
      _processorData.SetValue(fieldLabel, id, value);
    }



    /// <summary>
    ///   Utility method to set the UDX fields.
    /// </summary>
    /// <param name="pElement"></param>
    public virtual void ImportUDXFields(InRoadsElement pElement)
    {
      object _value;
      int _userActScenario = ImportProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
      IScenario _activeScenario = ImportProject.DomainDataSet.ScenarioManager.Element(_userActScenario) as IScenario;
      // UDX fields are resolved against the active scenario's alternative for the element's UDX
      // alternative id, so values land in whichever alternative that scenario uses.
      int _userActAlternative = _activeScenario.AlternativeID(pElement.UDXAlternativeID);
      int _alternativeID = pElement.UDXAlternativeID;
      IFieldManager _pFieldManager = ImportProject.DomainDataSet.FieldManager;

      for (int i = 0; i < pElement.UDX.UDXData.Count; i++)
      {
        InRoadsDomainElementUDX inUDX = (InRoadsDomainElementUDX)pElement.UDX.UDXData[i];
        IField pField = _pFieldManager.AlternativeField(inUDX.FieldName, _alternativeID, pElement.DomainElementType(), _userActAlternative);
        _value = inUDX.FieldValue;

        if (pField.FieldDataType == FieldDataType.Real) //Check is it double data type.
        {
          IUnitizedField pUnitiField = pField as IUnitizedField;
          // The working unit is set to the storage unit so the double is written as it is, with no
          // unit conversion.
          pUnitiField.WorkingUnitIndex = pUnitiField.StorageUnitIndex;
          // Null values are skipped and leave the field as it was; a non-null real value must be a
          // boxed double for the cast.
          if (_value != null)
          {
            double pValue = (double)_value;
            (pUnitiField as IEditField).SetValue(_currentId, pValue);
          }
        }
        else
        {
          if (_value != null)
          {
            (pField as IEditField).SetValue(_currentId, _value);
          }
        }
      }
    }
    #endregion

    #region  Properties
    public DomainElementType DomType
    {
      get { return _domType; }
      set { _domType = value; }
    }

    public InRoadsImportProject ImportProject
    {
      get { return _ImportProject; }
    }

    public int CurrentId
    {
      get { return _currentId; }
      set { _currentId = value; }
    }

   #endregion

    #region IsValid

    protected virtual bool IsValid(InRoadsElement element)
    {
      return true;
    }

    protected virtual void RemoveInvalidElements()
    {

    }

    #endregion

    protected virtual void SetStatusFieldValue(InRoadsElement node)
    {
      if (!string.IsNullOrEmpty(StatusFieldName))
      {
        // Only the exact status "Resize" sets the design flag; any other value, including null,
        // writes false.
        bool needsDesign = (node.Status == "Resize") ? true : false;
        SetValue(StatusFieldName, CurrentId, needsDesign);
      }
    }

    protected virtual string StatusFieldName
    {
      // Empty by default, which makes SetStatusFieldValue write nothing.
      get { return string.Empty; }
    }

    protected InRoadsElementProcessor Processor
    {
      get { return _processorData; }
    }

    protected List<InRoadsElement> InvalidElements
    {
      get { return _InvalidElements; }
    }
  }
}
