using System;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
    /// <summary>
    /// Column whose row 0 shows the scenario-wide result and whose later rows show one integer
    /// value per time step. Where no result exists, the row shows the localized short no-data text.
    /// </summary>
    public class AnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition : ResultTimeVariantFieldDefinitionBase     
    {
        /// <summary>
        /// Stores the scenario independent results
        /// </summary>
        protected IResultNonTimeVariantField m_nonTimeVariantResultField;

        /// <summary>
        /// Stores the integer time variant results.
        /// </summary>
        private int[] m_intResults;
                
        /// <summary>
        /// This will combine time variant and scenario independent results to show summary
        /// of a given field as retrieved from the results database.
        /// </summary>
        /// <param name="amodel">The main model.</param>
        /// <param name="resultField">Result field from which data is to be pulled.</param>
        /// <param name="scenarioManager">Scenario manager.</param>
        public AnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition(Framework.Adapting.IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager)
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
        public AnalysisSummaryNonUnitizedResultTimeVariantFieldDefinition(Framework.Adapting.IEditorModel amodel, IResultTimeVariantField resultField, IScenarioManager scenarioManager, IResultNonTimeVariantField nonTimeVariantResultField)
            : base(amodel, resultField, scenarioManager)
        {
            // This field may be null. Row 0 then gets no special handling and goes down the
            // time-variant path like any other row.
            m_nonTimeVariantResultField = nonTimeVariantResultField;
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
            // The scenario comes from the row, while the element is the same for every row of the
            // table.
            int scenarioId = ((TimeVariantTableEditorModelBase)EditorModel).GetElementAtPosition(aid).ScenarioId;
            int elementId = ((TimeVariantTableEditorModelBase)EditorModel).ElementId;          
           
            // The scenario-wide result is used only for row 0, and only when that field was
            // supplied.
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
                        // each row reads current values. A result that is not an int[] fails
                        // the cast and ends in the catch below. A null result shows NaN for
                        // this row.
                        m_intResults = (int[])ResultTimeVariantField.GetValuesOverTime(elementId, scenarioId);
                        if (m_intResults == null)
                        {
                            returnValue = Double.NaN;
                        }

                        // Row n reads index n - 1. With 24 steps, rows 1 to 24 map to indices 0 to
                        // 23, and row 25 or later shows NaN. Row 0 arriving here gives index -1,
                        // which throws and ends in the catch below.
                        if (m_intResults != null && ((aid - 1) >= m_intResults.Length)) //zero is time array row, so adjust index appropriately
                        {
                            //array bounds violation.
                            returnValue = System.Double.NaN;
                        }
                        else if(m_intResults!=null)
                        {
                            returnValue = m_intResults[(aid - 1)];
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

        protected override object DefaultNullValue()
        {
            // This text is shown whenever results are missing or reading them fails.
            return Syrofen.Support.Support.TextManager.Current["NoDataAvailable_ShortText"];
        }
    }
}
