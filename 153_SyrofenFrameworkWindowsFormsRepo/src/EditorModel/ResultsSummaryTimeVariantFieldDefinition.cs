/*
 * Unitized result column for a results summary table. It reads the stored value for a fixed
 * element and scenario at the given row id and converts doubles to display text through the
 * numeric conversion handler. A missing scenario result, a NaN or any exception while reading
 * gives the default null value.
 */
using System;
using Syrofen.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
    public class ResultsSummaryTimeVariantFieldDefinition : UnitizedResultTimeVariantFieldDefinitionBase
    {
        #region Fields
        int m_intElementId;
        int m_intScenarioId;
        private IUnitizedField m_fieldTime;

        #endregion

        #region Constructor
        public ResultsSummaryTimeVariantFieldDefinition(IEditorModel amodel, IResultTimeVariantField resultField, NumericFormatter numericFormatter, int elementId, int scenarioId, IUnitizedField timeField)
            : base(amodel, resultField, null, numericFormatter)
        {
            m_intElementId = elementId;
            m_intScenarioId = scenarioId;
            m_fieldTime = timeField;
        }
        #endregion

        /// <summary>
        /// Errors never reach the grid: any exception is traced and replaced by the default null
        /// value, so a bad cell shows empty instead of breaking the table.
        /// </summary>
        protected override object GetFieldValue(int aid)
        {
            if (ResultTimeVariantField.HasResults(ScenarioId))
            {
                try
                {
                    object a = ResultTimeVariantField.GetValue(ElementId, ScenarioId, aid);

                    object onewValue;
                    // Only doubles are converted from storage units to view text; values of any
                    // other type are returned as they are.
                    if (a is double)
                    {
                        // NaN marks a missing number and shows as the null value instead of a
                        // converted "NaN".
                        if (!double.IsNaN((double)a))
                        {
                            onewValue = NumericConversionHandler.ViewStringFromStorageDouble((double)a);
                        }
                        else
                        {
                            onewValue = DefaultNullValue();
                        }
                    }
                    else
                    {
                        onewValue = a;
                    }
                                      
                    return onewValue;
                }
                catch (Exception e)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", e.ToString());
                    return DefaultNullValue();
                }
            }
            else
            {
                return DefaultNullValue();
            }
        }

        #region Accessors

        private int ElementId
        {
            get { return m_intElementId; }
        }
        private int ScenarioId
        {
            get { return m_intScenarioId; }
        }

        private IUnitizedField TimeField
        {
            get { return m_fieldTime; }
        }
        #endregion
    }
}
