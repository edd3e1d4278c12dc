/*
 * Supplies cell values for one result column of a time-variant table, where each row position maps
 * to a timestep element that carries a scenario id. The constructors take the result field's
 * storage unit and wrap it, with the given formatter, in a conversion handler. GetFieldValue reads
 * a raw double for the row and turns it into a display string through that handler. An optional
 * non-time-variant result field, set only by the second constructor, gives the value for row 0
 * instead of the time series.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
	/// <summary>
	/// Converts the Results into time variant values.
	/// </summary>
	public class AnalysisSummaryUnitizedResultTimeVariantFieldDefinition : ResultTimeVariantFieldDefinitionBase, IUnitizedFieldDefinition
	{
		/// <summary>
		/// Built once per instance in the constructors; turns values in the result field's storage
		/// unit into view strings.
		/// </summary>
		private NumericConversionHandler m_numericConversionHandler;
        private IResultNonTimeVariantField m_nonTimeVariantResultField;
        /// <summary>
        /// Holds only the series from the latest fetch; each call overwrites it.
        /// </summary>
        private double[] m_doubleResults;

		public AnalysisSummaryUnitizedResultTimeVariantFieldDefinition(IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter)
			: base(amodel, resultField, scenarioManager)
		{
            // The unit comes from the field's storage unit index, so conversion starts from the
            // unit the raw results are stored in.
            Unit storageUnit = UnitConversionManager.Current.UnitAt(((Syrofen.Domain.IUnitizedField)resultField).StorageUnitIndex);
		    m_numericConversionHandler = new NumericConversionHandler(storageUnit, numericFormatter);
        }

        public AnalysisSummaryUnitizedResultTimeVariantFieldDefinition(IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter, IResultNonTimeVariantField nonTimeVariantResultField)
            : base(amodel, resultField, scenarioManager)
        {
            Unit storageUnit = UnitConversionManager.Current.UnitAt(((Syrofen.Domain.IUnitizedField)resultField).StorageUnitIndex);
            m_numericConversionHandler = new NumericConversionHandler(storageUnit, numericFormatter);
            // When this field is null, row 0 is read from the time series like any other row.
            m_nonTimeVariantResultField = nonTimeVariantResultField;
        }

		protected override object GetFieldValue(int aid)
		{
            object valueOverTime = null;
            // The row position picks a timestep element, which gives the scenario; the element id
            // comes from the editor model as a whole.
            int scenarioId = ((TimeVariantTableEditorModelBase)EditorModel).GetElementAtPosition(aid).ScenarioId;
            int elementId = ((TimeVariantTableEditorModelBase)EditorModel).ElementId;

            // Only look up non time-series data for the first timestep.
            if ( (aid == 0) && (m_nonTimeVariantResultField != null))
            {
                // Don't bother getting the values if no results are available
                if (m_nonTimeVariantResultField.HasResults(scenarioId))
                {
                    try
                    {
                        valueOverTime = m_nonTimeVariantResultField.GetValue(elementId, scenarioId);
                    }
                    catch (Exception ex)
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "GetFieldValue", ex.ToString());
                        return DefaultNullValue();
                    }
                }
            }
            else
            {
                if (ResultTimeVariantField.HasResults(scenarioId))
                {
                    try
                    {
                        // The values are fetched on every call for this row's scenario.
                        m_doubleResults = (double[])ResultTimeVariantField.GetValuesOverTime(elementId, scenarioId);
                        
                        // Protect against null
                        if (m_doubleResults == null)
                        {
                            // A null series gives NaN, which shows as not available.
                            valueOverTime = double.NaN;
                        }

                        // Guard against out-of-bounds array access
                        if (m_doubleResults != null && aid - 1 >= m_doubleResults.Length)
                        {
                            valueOverTime = double.NaN;
                        }
                        else if (m_doubleResults != null)
                        {
                            // Rows after the first are one-based against the series: row 3 reads
                            // index 2, and with a series of length 2, row 3 gives 2 >= 2 and falls
                            // to NaN above.
                            valueOverTime = m_doubleResults[aid - 1];
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "GetFieldValue", ex.ToString());
                        return DefaultNullValue();
                    }
                }
                else
                {
                    // Without results for the scenario, the default null value is returned at
                    // once, skipping the not-available text below.
                    return DefaultNullValue();
                }
            }

            // Only a boxed double that is not NaN is formatted. Null from row 0 without results,
            // NaN from a short or null series, and any other type all become the not-available
            // text.
            if (valueOverTime is double && !double.IsNaN((double)valueOverTime))
            {
                valueOverTime = NumericConversionHandler.ViewStringFromStorageDouble((double)valueOverTime);
            }
            else
            {
                valueOverTime = TextManager.Current["notAvailable_short"];
            }

		    return valueOverTime;
		}

		protected NumericConversionHandler NumericConversionHandler
		{
			get
			{
				return m_numericConversionHandler;
			}
		}

		protected NumericFormatter NumericFormatter
		{
			get
			{
				return NumericConversionHandler.Formatter;
			}
		}

		public Unit DisplayUnit
		{
			get
			{
				return NumericFormatter.DisplayUnit;
			}
		}

		public string DisplayUnitLabel
		{
			get
			{
				return DisplayUnit.Label;
			}
		}

		#region IUnitizedFieldDefinition Members

		public NumericFormatterEditorModel NumericFormatterEditorModel()
		{
			// Builds a new editor model on each call from the formatter's name and the table's
			// presentation manager.
			return new NumericFormatterEditorModel(NumericFormatter.Name, ((TimeVariantTableEditorModelBase)EditorModel).NumericPresentationManager);
		}
		#endregion
	}
}
