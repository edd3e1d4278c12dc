using System;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
    /// <summary>
    /// Boolean form of the summary column. The time-step values come from a bool array. Any boolean
    /// value, including a boolean scenario-wide result, is shown as localized True or False text.
    /// </summary>
    public class BooleanAnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition : AnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition
    {
        /// <summary>
        /// Stores the boolean-only time variant results.
        /// </summary>
        bool[] m_boolResults;

        /// <summary>
        /// This will combine time variant and scenario independent results to show summary
        /// of a given field as retrieved from the results database.
        /// </summary>
        /// <param name="amodel">The main model.</param>
        /// <param name="resultField">Result field from which data is to be pulled.</param>
        /// <param name="scenarioManager">Scenario manager.</param>
        public BooleanAnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition(Framework.Adapting.IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager)
            : base(amodel, resultField, scenarioManager)
        {
        }

        /// <summary>
        /// This will combine time variant and scenario independent results to show summary
        /// of a given field as retrieved from the results database.
        /// </summary>
        /// <param name="amodel">The main model.</param>
        /// <param name="resultField">Result field from which data is to be pulled.</param>
        /// <param name="scenarioManager">Scenario manager.</param>
        /// <param name="nonTimeVariantResultField">The Scenario Independent Result Field.</param>
        public BooleanAnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition(Framework.Adapting.IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager, IResultNonTimeVariantField nonTimeVariantResultField)
            : base(amodel, resultField, scenarioManager, nonTimeVariantResultField)
        {
        }

        /// <summary>
        /// Returns a string indicating "True" or "False" based on the underlying value.  This
        /// enables simultaneous treatment of other results such as time series results for example.
        /// </summary>
        /// <param name="aid">Position id in record.</param>
        /// <returns>String indicating "True" or "False" as appropriate.</returns>
        public override object GetValue(int aid)
        {
            object val = base.GetValue(aid);

            // Only boolean values are translated. NaN, the no-data text and any other value pass
            // through unchanged.
            if (val is bool)
            {
                bool boolVal = (bool)val;

                if (boolVal)
                {
                    return Syrofen.Support.Support.TextManager.Current["True"];
                }
                else
                {
                    return Syrofen.Support.Support.TextManager.Current["False"];
                }
            }
            else if (val == null)
            {
                // A null value shows the localized not-applicable text, which is distinct from the
                // no-data text used when results are missing or unreadable.
                return Syrofen.Support.Support.TextManager.Current["notApplicable"];
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// Use automatic Adapting GetValue() instead.
        /// This method is used to retrieve a value based on the position of the row and column.
        /// Since all of the fields in the TimeVariantEditorBase use the same underlying data,
        /// However, since the data can be derived from the <see cref="IResultTimeVariantField"/>
        /// and <see cref="IResultNonTimeVariantField"/>, a position can be used to correctly
        /// obtain the correct data. The <see cref="aid"/> will be parsed and converted to
        /// a scenario id and element id for <see cref="IResultTimeVariantField"/> or 
        /// a scenario id and element id for <see cref="IResultNonTimeVariantField"/> when
        /// <see cref="aid"/> is zero.
        /// </summary>
        /// <param name="aid">The position used to determine the scenario and element id of data returned.</param>
        /// <returns>A non-unitized value.</returns>
        protected override object GetFieldValue(int aid)
        {
            // The base version casts the results to int[], which a bool array would fail. This
            // copy keeps the same row mapping and reads a bool[] instead.
            int scenarioId = ((TimeVariantTableEditorModelBase)EditorModel).GetElementAtPosition(aid).ScenarioId;
            int elementId = ((TimeVariantTableEditorModelBase)EditorModel).ElementId;

            // The scenario-wide result is used only for row 0, and only when that field was
            // supplied. Otherwise row 0 takes the time-variant path.
            if (aid == 0 && null != m_nonTimeVariantResultField)
            {
                if (m_nonTimeVariantResultField.HasResults(scenarioId))
                {
                    try
                    {
                        return m_nonTimeVariantResultField.GetValue(elementId, scenarioId);
                    }
                    catch (Exception ex)
                    {
                        // A failed read is logged at error level and shown as no data rather than
                        // raised to the grid.
                        Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this, "GetFieldValue", ex.ToString());
                        return DefaultNullValue();
                    }
                }
                else
                {
                    return DefaultNullValue();
                }
            }
            else
            {               
                if (ResultTimeVariantField.HasResults(scenarioId))
                {
                    try
                    {
                        object returnValue = null;
                        // The results are fetched on every call for this row's scenario, so
                        // each row reads current values. A result that is not a bool[] fails
                        // the cast and ends in the catch below. A null result shows NaN for
                        // this row.
                        m_boolResults = (bool[])ResultTimeVariantField.GetValuesOverTime(elementId, scenarioId);
                        if (m_boolResults == null)
                        {
                            returnValue = Double.NaN;
                        }

                        // Row n reads index n - 1. With 10 steps, rows 1 to 10 map to indices 0 to
                        // 9, and row 11 or later shows NaN. Row 0 arriving here gives index -1,
                        // which throws and shows as no data.
                        if (m_boolResults != null && ((aid - 1) >= m_boolResults.Length)) //zero is time array row, so adjust index appropriately
                        {
                            //array bounds violation.
                            returnValue = System.Double.NaN;
                        }
                        else if(m_boolResults!=null)
                        {
                            returnValue = m_boolResults[(aid - 1)];
                        }
                        return returnValue is int[] ? ((int[])returnValue).Length : returnValue;
                    }
                    catch (Exception ex)
                    {
                        Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this, "GetFieldValue", ex.ToString());
                        return DefaultNullValue();
                    }
                }
                else
                {
                    return DefaultNullValue();
                }
            }
        }
    }
}
