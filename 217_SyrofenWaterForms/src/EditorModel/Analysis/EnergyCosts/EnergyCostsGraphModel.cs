/*
 * Builds a one-series line graph for one domain element in one scenario: the bottom axis plots the
 * given horizontal field and the left axis plots the given time-variant result field. The
 * constructor stores both fields and both Ids before calling InitializeGraphFieldDefinitions,
 * which reads them. Each axis gets a numeric formatter chosen by GetFieldNumericFormatter.
 */
using Syrofen.Calculations.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application;


namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsGraphModel : GraphModelBase
	{
		#region Fields
		IField m_verticalAxisField;
		IField m_horizantalAxisField;
		int m_domainElementId = -1;
		int m_scenarioId = -1;
		#endregion

		public EnergyCostsGraphModel(NumericPresentationManager numericPresentationManager, IField horizantalAxisField, IField verticalAxisField, int domainElementId, int scenarioId) : base(numericPresentationManager)
		{
			m_horizantalAxisField = horizantalAxisField;
			m_verticalAxisField = verticalAxisField;
			m_domainElementId = domainElementId;
			m_scenarioId = scenarioId;

			InitializeGraphFieldDefinitions();
		}

		
		#region Members
		protected void InitializeGraphFieldDefinitions()
		{
			// Index 0 is the bottom axis and index 1 the left axis; the label assignments below
			// rely on this order.
			IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[]
			{
				new EnergyCostUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, (IUnitizedField) m_horizantalAxisField, GetFieldNumericFormatter(m_horizantalAxisField)),
				GetLeftAxisFieldDefinition(((IResultTimeVariantField)m_verticalAxisField), GetFieldNumericFormatter(m_verticalAxisField))
			};
			((FieldDefinitionBase)graphFieldDefinitions[0]).Label = m_horizantalAxisField.Label;
			((FieldDefinitionBase)graphFieldDefinitions[1]).Label = m_verticalAxisField.Label;

			// Add the X and Y axis fields to the field list
			SetFieldDefinitions( graphFieldDefinitions );

            // Added after SetFieldDefinitions and built from the same two-element array, so the
            // series plots against the definitions registered above.
            GraphSeriesModels.Add(new ScenarioGraphSeriesModel(m_domainElementId, m_verticalAxisField.Label, ChartType.Line, graphFieldDefinitions, m_scenarioId));
		}

		/// <summary>
		/// Virtual, so a derived model can return a different left-axis definition; this one uses
		/// the field name as key and the formatter's display unit.
		/// </summary>
		protected virtual Syrofen.Water.Forms.EditorModel.Support.WaterResultGraphFieldDefinition GetLeftAxisFieldDefinition(IResultTimeVariantField field, NumericFormatter formatter)
		{
			return new Syrofen.Water.Forms.EditorModel.Support.WaterResultGraphFieldDefinition(AxisType.LeftAxis, this, field, formatter, field.Name, formatter.DisplayUnit, null);
		}

		NumericFormatter GetFieldNumericFormatter(IField afield)
		{
			// Chooses a formatter in one of three cases: a field named TimeField gets the elapsed
			// simulation time formatter, a result field gets the one its result record type names,
			// and any other field gets the one on its field type. The last cast throws if the
			// field is not an IDomainField either.
			if (afield.Name == "TimeField")
				return NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElapsedSimulationTime)];
			else if (afield is IResultField)
				return NumericPresentationManager[((IResultField) afield).ResultRecordType.FieldType(afield.Name).NumericFormatterName];
			else
				return NumericPresentationManager[((IDomainField) afield).FieldType.NumericFormatterName];
		}


		#endregion
	}
}
