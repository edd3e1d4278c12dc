/*
 * Reads a flow-headloss curve from the domain data set's support element table, checks it, and
 * returns it as points in fixed working units. Callers use ContainsCurve to test whether a curve
 * id exists and ReadFlowHeadlossCurve to fetch it. Load and ModelingElementManager always throw,
 * so curves are only read on demand by id.
 */
using System;
using System.Collections;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer
{
  public class GenericCurveDataReader : ElementDataReaderBase, IGenericCurveDataReader
  {
    public GenericCurveDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput)
      : base(engineDataReader, engineInput, 0) { }

    #region IGenericCurveDataReader members

    public bool ContainsCurve(int supportElementTypeId, int id)
    {
      ISupportElementManager supElemManager = EngineInput.DomainDataSet.SupportElementManager(supportElementTypeId);
      return supElemManager.Exists(id);
    }

    /// <summary>
    /// Always throws. Curves are fetched one at a time through ReadFlowHeadlossCurve instead.
    /// </summary>
    public override IHmIDToObjectDictionary Load(bool isValidating)
    {
      throw new InvalidOperationException("No need to call Load");
    }

    public IList ReadFlowHeadlossCurve(int id, bool isValidating)
    {
      ISupportElementManager supElemManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.GenericHeadlossElementManager); // FLOW_HEADLOSS_CURVE
      IField flowHeadlossTable = supElemManager.SupportElementField("GenericFlowHeadlossCurve");
      // For a given curve id, the table field's value is a collection manager whose rows hold that
      // curve's data.
      ICollectionFieldListManager dynamicManager = (ICollectionFieldListManager)flowHeadlossTable.GetValue(id);
      IUnitizedField flowField = (IUnitizedField)dynamicManager.Field("GenericFlowHeadlossCurve_Flow");
      // Working units are set before any values are read, so both GetValues and GetDoubleValue
      // return cubic feet per second and feet.
      flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
      IUnitizedField headlossField = (IUnitizedField)dynamicManager.Field("GenericFlowHeadlossCurve_Headloss");
      headlossField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      IDictionary flows = flowField.GetValues();
      IDictionary headlosses = headlossField.GetValues();

      string curveLabel = GetElementLabel(id);
      string compositeName = TextManager.Current["Flow-HeadlossCurve"] + " " + curveLabel + " " + TextManager.Current["Flow-Headloss"];
      StandardElementValidation elementValidation = new StandardElementValidation(EngineInput.ActiveScenario, EngineDataReader.ValidationUserNotifications, supElemManager);
      // Problems are reported at Error level through the engine's user notifications. No result is
      // checked, so the points below are built even when validation reports errors.
      elementValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, 0, compositeName, 2, flows, isValidating);

      string flowFieldName = TextManager.Current["Flow"];
      elementValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, 0, flowFieldName, compositeName, flows, isValidating);
      elementValidation.ValidateDataNonNegative(NotificationLevel.Error, 0, flowFieldName, compositeName, flows, isValidating);

      string headlossFieldName = TextManager.Current["Headloss"];
      elementValidation.ValidateDataNonNegative(NotificationLevel.Error, 0, headlossFieldName, compositeName, headlosses, isValidating);

      // Each row becomes a Point(flow, headloss) in stored row order. A table with no rows gives
      // an empty list.
      IList flowHeadlosses = new ArrayList(dynamicManager.Count);
      for (int i = 0; i < dynamicManager.Count; i++)
      {
        double flow = flowField.GetDoubleValue(i);
        double headloss = headlossField.GetDoubleValue(i);
        Point pt = new Point(flow, headloss);
        flowHeadlosses.Add(pt);
      }
      return flowHeadlosses;
    }

    #endregion

    /// <summary>
    /// Always throws. This reader has no modeling element manager.
    /// </summary>
    public override IModelingElementManager ModelingElementManager
    {
      get { throw new InvalidOperationException(); }
    }
  }
}
