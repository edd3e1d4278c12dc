using System;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
  /// <summary>
  /// These members of the element exporter give the name of
  /// the active numerical engine (which decides how results are read), the design frequency written beside
  /// the sized elements, and the contributing area of an inlet.
  /// </summary>
  public abstract partial class InRoadsDomainElementExporter
  {
    /// <summary>The active numerical engine of the active scenario, read once.</summary>
    protected string NumericalEngineName
    {
      get
      {
        if (m_strNumericalEngineName == null)
          m_strNumericalEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(DataSet, DataSet.ScenarioManager.ActiveScenarioID);
        return m_strNumericalEngineName;
      }
    }

    /// <summary>
    /// The return period (years) of the storm the active scenario was designed for: the data set's
    /// "GlobalStormEvent_ReturnPeriod" calculation option where the data set has one; a model without a
    /// global storm event gives 0 (no frequency).
    /// </summary>
    protected int GetCurrentFrequency()
    {
      IDomainDataSetType type = DataSet.DomainDataSetType();
      string engine = type.GetMainNumericalEngineTypeName();
      if (string.IsNullOrEmpty(engine))
        return 0;
      var options = DataSet.ScenarioManager.CalculationOptionsManager(engine);
      IField field = options == null ? null : options.CalculationOptionsField("GlobalStormEvent_ReturnPeriod");
      if (field == null)
        return 0;
      IScenario scenario = (IScenario)DataSet.ScenarioManager.Element(DataSet.ScenarioManager.ActiveScenarioID);
      return Convert.ToInt32(field.GetValue(scenario.CalculationOptionsID(engine)));
    }

    /// <summary>
    /// Writes the inlet's contributing area: the sum of the areas of the catchments whose outflow node is the
    /// current element, in the area field's working unit.
    /// </summary>
    protected void FindAssociatedArea(DaoRecordset recordset)
    {
      IDomainElementManager catchments = DataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
      IField outflow = catchments.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
      IUnitizedField area = catchments.DomainElementField("Hydrologic_Area", "Hydrologic") as IUnitizedField;
      double sum = 0.0;
      foreach (int id in catchments.ElementIDs())
      {
        object node = outflow.GetValue(id);
        if (node != null && node != DBNull.Value && Convert.ToInt32(node) == CurrentId)
          sum += area.GetDoubleValue(id);
      }
      recordset.SetFieldValue("ContributingArea", sum);
    }
  }
}
