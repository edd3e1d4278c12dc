using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
  /// <summary>
  /// Copies calculation option values from a source engine to a target engine
  /// </summary>
  public class CalcOptionUpdater
  {
    private List<CalcOptionMap> _Maps = new List<CalcOptionMap>();
    private string _SourceEngine;
    private string _TargetEngine;
    public CalcOptionUpdater(string sourceEngine, string targetEngine)
    {
      _SourceEngine = sourceEngine;
      _TargetEngine = targetEngine;
    }

    public void AddCalcOptionMap(string sourceField, string targetField)
    {
      CalcOptionMap map = new CalcOptionMap(sourceField, targetField);
      _Maps.Add(map);
    }
    public void AddCalcOptionMap(string sourceField, string targetField, CalcOptionMap.ShouldUpdateValueFunction shouldUpdateFunction)
    {
      CalcOptionMap map = new CalcOptionMap(sourceField, targetField, shouldUpdateFunction);
      _Maps.Add(map);
    }

    /// <summary>
    /// Caches the source engine's values before the schema changes. Call it before PostUpdate,
    /// which writes them to the target.
    /// </summary>
    public void PreUpdate(IDomainDataSet dataSet)
    {
      var calcOptionsManager = dataSet.ScenarioManager.CalculationOptionsManager(_SourceEngine);
      Syrofen.Support.Support.HmIDCollection elementIDs = calcOptionsManager.ElementIDs();
      foreach (int id in elementIDs)
      {
        foreach (CalcOptionMap map in _Maps)
        {
          Syrofen.Support.Support.IField field = calcOptionsManager.CalculationOptionsField(map.SourceField);
          map.SetValueForCalcOption(id, field.GetValue(id));
        }
      }
    }

    public void PostUpdate(IDomainDataSet dataSet)
    {
      var calcOptionsManager = dataSet.ScenarioManager.CalculationOptionsManager(_TargetEngine);
      Syrofen.Support.Support.HmIDCollection elementIDs = calcOptionsManager.ElementIDs();
      foreach (int id in elementIDs)
      {
        foreach (CalcOptionMap map in _Maps)
        {
          // Called once per option id, so a check function may reject individual options.
          if (map.ShouldUpate(id))
          {
            Syrofen.Support.Support.IEditField field = (Syrofen.Support.Support.IEditField)calcOptionsManager.CalculationOptionsField(map.TargetField);
            // Throws KeyNotFoundException for ids that were absent from the source engine in
            // PreUpdate.
            field.SetValue(id, map.GetValueForCalcOption(id));
          }
        }
      }
    }
  }

  /// <summary>
  /// Logic for translating old calcOptions values to new calcOptions values
  /// </summary>
  public class CalcOptionMap
  {
    private bool _HasCheckFunction;
    private ShouldUpdateValueFunction _ShouldUpdateFunction;
    private string _SourceField;
    private string _TargetField;
    private Dictionary<int, object> _ValueDictionary = new Dictionary<int, object>();

    /// <summary>
    /// Used for cases where the same information is simply being passed from the source to the target
    /// </summary>
    public CalcOptionMap(string sourceField, string targetField)
    {
      _SourceField = sourceField;
      _TargetField = targetField;
      _HasCheckFunction = false;
    }

    /// <summary>
    /// Used for cases where a check function decides whether the target is updated
    /// </summary>
    public CalcOptionMap(string sourceField, string targetField, ShouldUpdateValueFunction updateFunction)
    {
      _HasCheckFunction = true;
      _ShouldUpdateFunction = updateFunction;
      _SourceField = sourceField;
      _TargetField = targetField;
    }

    /// <summary>
    /// Whether the value for the given calcOptionID should be written to the target.
    /// </summary>
    public bool ShouldUpate(int calcOptionID)
    {
      if (!_HasCheckFunction)
      {
        return true;
      }
      else
      {
        return _ShouldUpdateFunction(calcOptionID);
      }
    }


    public void SetValueForCalcOption(int calcID, object val)
    {
      // Add throws on a duplicate id, so PreUpdate must run only once per map.
      _ValueDictionary.Add(calcID, val);
    }

    public object GetValueForCalcOption(int calcID)
    {
      return _ValueDictionary[calcID];
    }

    public string SourceField
    {
      get { return _SourceField; }
    }

    public string TargetField
    {
      get { return _TargetField; }
    }


    public delegate bool ShouldUpdateValueFunction(int calcOptionID);
  }

}
