/*
 * Non-unitized result column for a results summary table. It reads the raw value for a fixed
 * element and scenario at the given row id, and it returns the default null value when the
 * scenario has no results.
 */
using Syrofen.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
    public class ResultsSummaryNonUnitizedTimeVariantField : ResultNonUnitizedFieldDefinition
    {
        #region Fields
        int m_intElementId;
        int m_intScenarioId;
        #endregion

        #region Constructor
        public ResultsSummaryNonUnitizedTimeVariantField(IEditorModel amodel, IResultTimeVariantField resultField, int elementId, int scenarioId)
            : base(amodel, resultField, null)
        {
            m_intElementId = elementId;
            m_intScenarioId = scenarioId;
        }
        #endregion


        /// <summary>
        /// ResultField must implement IResultTimeVariantField; if it does not, the "as" cast gives
        /// null and the call throws.
        /// </summary>
        protected override object GetFieldValue(int aid)
        {
            
            if (ResultField.HasResults(ScenarioId))
            {
                return (ResultField as IResultTimeVariantField).GetValue(ElementId, ScenarioId, aid);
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
        #endregion
    }
}
