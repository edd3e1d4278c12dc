/*
 * Base for readers that pull one domain element type's field values for the active scenario out of
 * the engine input's domain data set. The constructor fixes the loader, engine input and element
 * type id, and every other member derives from those. Field lookups resolve the scenario's
 * alternative id for the requested alternative type and hand it to the field manager. The label
 * field, scenario and geometry map are fetched on first use and cached for the reader's lifetime.
 * Derived classes supply Load, which returns the element data keyed by id.
 */
using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormSewer
{
  public abstract class ElementDataReaderBase : IElementDataReader
  {
    #region Member Variables

    #region Protected Member Variables

    /// <summary>
    /// Null until LabelField is first read, then cached.
    /// </summary>
    private IField m_fieldLabel;
    /// <summary>
    /// Resolved once from EngineInput.ActiveScenario; a later change to the active scenario is not
    /// seen by this reader.
    /// </summary>
    private IScenario m_scenario;
    private IEngineDataLoader m_engineDataReader;
    private INumericalEngineInput m_engineInput;
    private int m_intElementTypeId;
    /// <summary>
    /// Protected so derived readers can preset or replace the map; the HmiGeometryMap getter loads
    /// it only while it is null.
    /// </summary>
    protected IDictionary m_hmiGeometryMap;
    #endregion

    #endregion

    protected const double SMALLVALUE = 1.0E-13;

    #region Constructors and Destructors

    public ElementDataReaderBase(IEngineDataLoader engineDataReader,
      INumericalEngineInput engineInput, int elementTypeId)
    {
      m_engineDataReader = engineDataReader;
      m_engineInput = engineInput;
      m_intElementTypeId = elementTypeId;
    }

    #endregion
    
    public abstract IHmIDToObjectDictionary Load(bool isValidating);

    /// <summary>
    /// Empty by default because the base holds no resources of its own to release.
    /// </summary>
    public virtual void Dispose()
    {
    }

    #region public properties

    /// <summary>
    /// Not cached: every read asks the domain data set again for the manager of ElementTypeId.
    /// </summary>
    public virtual IModelingElementManager ModelingElementManager
    {
      get
      {
        return EngineInput.DomainDataSet.DomainElementManager(
          ElementTypeId);
      }
    }

    public virtual IDictionary HmiGeometryMap
    {
      get
      {
        if (m_hmiGeometryMap == null)
        {
          IField fieldGeometry = GetAlternativeField(
            "HMIGeometry", 1, ElementTypeId);
          m_hmiGeometryMap = fieldGeometry.GetValues();		// Defaults to unitless.
        }
        return m_hmiGeometryMap;
      }
    }
    #endregion

    #region Protected Members

    #region Protected Properties
    protected string GetElementLabel(int id)
    {
      return (string)LabelField.GetValue(id);
    }

    /// <summary>
    /// Maps an alternative type to the id of the alternative that the active scenario uses for it,
    /// so field reads follow the current scenario.
    /// </summary>
    protected int GetAlternativeId(string alternativeTypeName)
    {
      return Scenario.AlternativeID(alternativeTypeName);
    }

    protected int GetAlternativeId(int alternativeTypeId)
    {
      return Scenario.AlternativeID(alternativeTypeId);
    }

    /// <summary>
    /// Every overload ends in FieldManager.AlternativeField together with the scenario's
    /// alternative id for the same alternative type.
    /// </summary>
    protected IField GetAlternativeField(string fieldName,
      string alternativeTypeName, string domainElementTypeName)
    {
      return EngineInput.DomainDataSet.FieldManager.AlternativeField(
        fieldName, alternativeTypeName, domainElementTypeName,
        GetAlternativeId(alternativeTypeName));
    }

    protected IField GetAlternativeField(string fieldName,
      int alternativeTypeId, int domainElementTypeId)
    {
      return EngineInput.DomainDataSet.FieldManager.AlternativeField(
        fieldName, alternativeTypeId, domainElementTypeId,
        GetAlternativeId(alternativeTypeId));
    }

    /// <summary>
    /// The enum overloads only cast to int and forward, so lookups made with them end in the int
    /// overload above; the next overload converts an int element type id to the enum and lands here
    /// as well.
    /// </summary>
    protected IField GetAlternativeField(string fieldName,
      AlternativeType alternativeType, DomainElementType domainElementType)
    {
      return GetAlternativeField(fieldName, (int)alternativeType,
        (int)domainElementType);
    }

    protected IField GetAlternativeField(string fieldName,
      AlternativeType alternativeType, int elementTypeId)
    {
      return GetAlternativeField(fieldName, alternativeType,
        (DomainElementType)elementTypeId);
    }

    /// <summary>
    /// Creates the temp subfolder if it is missing and appends ".log", so "Load" gives "&lt;temp
    /// path&gt;\&lt;subfolder&gt;\Load.log"; later calls reuse the existing folder.
    /// </summary>
    protected string GetTimerFilename(string filename)
    {
      // Creates path "<temp path>\Bentley\SewerCAD".
      string strDir = Path.Combine(
          Path.GetTempPath(), @"Bentley\SewerCAD");

      if (!Directory.Exists(strDir))
      {
        Directory.CreateDirectory(strDir);
      }
      return Path.Combine(strDir, filename + ".log");
    }

    protected IEngineDataLoader EngineDataReader
    {
      get { return m_engineDataReader; }
    }

    protected INumericalEngineInput EngineInput
    {
      get { return m_engineInput; }
    }

    protected IField LabelField
    {
      get
      {
        if (m_fieldLabel == null)
        {
          m_fieldLabel = EngineInput.DomainDataSet.FieldManager.ModelingElementField(
            "Label",
            ModelingElementType.DomainElement, // Type
            0); //DomainElementTypeId
        }
        return m_fieldLabel;
      }
    }

    protected IScenario Scenario
    {
      get
      {
        if (m_scenario == null)
        {
          m_scenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.
            Element(EngineInput.ActiveScenario);
        }
        return m_scenario;
      }
    }

    /// <summary>
    /// A child class needs to report its element type
    /// back to the parent class by implementing this method.
    /// </summary>
    protected int ElementTypeId
    {
      get { return m_intElementTypeId; }
    }
    #endregion

    #endregion
  }
}
