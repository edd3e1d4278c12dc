/*
 * Describes a single-series line graph of energy cost time details for one scenario. The
 * horizontal axis field is passed in, and the vertical field is looked up by name in the time
 * details list manager. The constructor stores its arguments first and then builds the two axis
 * definitions and the series, since that step reads every stored field.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
  public class EnergyCostsTimeDetailsGraphModel : GraphModelBase
  {
    #region Fields

    private string m_verticalAxisFieldName;
    private IField m_horizantalAxisField;
    private EnergyCostsTimeDetailsElementListManagerBase m_timeDetailsElementListManager;
    private int m_scenarioId;

    #endregion

    #region Constructors

    public EnergyCostsTimeDetailsGraphModel(NumericPresentationManager numericPresentationManager, IField horizantalAxisField, string verticalAxisFieldName, EnergyCostsTimeDetailsElementListManagerBase timeDetailsElementListManager, int scenarioId)
      : base(numericPresentationManager)
    {

      this.m_horizantalAxisField = horizantalAxisField;
      this.m_verticalAxisFieldName = verticalAxisFieldName;
      this.m_timeDetailsElementListManager = timeDetailsElementListManager;
      this.m_scenarioId = scenarioId;

      InitializeGraphFieldDefinitions();
    }

    #endregion
    #region Private Methods

    protected void InitializeGraphFieldDefinitions()
    {
      IField field = m_timeDetailsElementListManager.GetField(m_verticalAxisFieldName);
      // Index 0 is the bottom axis and index 1 the left axis; both fields must implement
      // IUnitizedField, and each axis label is copied from its field.
      IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[2] { new EnergyCostUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, (IUnitizedField)m_horizantalAxisField, GetFieldNumericFormatter(m_horizantalAxisField)), new EnergyCostsTimeDetailsGraphFieldDefinition(AxisType.LeftAxis, this, (IUnitizedField)field, GetFieldNumericFormatter(field)) };
      ((FieldDefinitionBase)graphFieldDefinitions[0]).Label = m_horizantalAxisField.Label;
      ((FieldDefinitionBase)graphFieldDefinitions[1]).Label = field.Label;
      this.SetFieldDefinitions(graphFieldDefinitions);

      // The series takes the vertical field's label as its name, uses both axis definitions and is
      // bound to the stored scenario id.
      this.GraphSeriesModels.Add(new ScenarioGraphSeriesModel(-1, field.Label, ChartType.Line, graphFieldDefinitions, m_scenarioId));
    }

    private NumericFormatter GetFieldNumericFormatter(IField afield)
    {
      // The time axis gets the non-dimensionalized timestamp formatter; result fields resolve
      // their formatter through the result record type, and any other field must be an
      // IDomainField.
      if (afield.Name == "TimeField")
      {
        return NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NotDimensionalizedTimeStamp)];
      }
      if (afield is IResultField)
      {
        return NumericPresentationManager[((IResultField)afield).ResultRecordType.FieldType(afield.Name).NumericFormatterName];
      }
      return NumericPresentationManager[((IDomainField)afield).FieldType.NumericFormatterName];

    }

    #endregion

  }
}
