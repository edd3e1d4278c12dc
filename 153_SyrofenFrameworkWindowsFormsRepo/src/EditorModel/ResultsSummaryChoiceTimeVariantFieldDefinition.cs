/*
 * Choice column for one result field in a results summary table. It reads the value for a fixed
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
    public class ResultsSummaryChoiceTimeVariantFieldDefinition : ChoiceResultTimeVariantFieldDefinition
    {
        #region Fields
        /// <summary>
        /// Element and scenario ids fixed at construction; every row read uses them.
        /// </summary>
        int m_intElementId;
        int m_intScenarioId;
        private IUnitizedField m_fieldTime;

        #endregion

        #region Constructor
        public ResultsSummaryChoiceTimeVariantFieldDefinition(IElementEditorModel aeditormodel, IResultTimeVariantField anattribute, int elementId, int scenarioId, IUnitizedField timeField)
            : base(aeditormodel, anattribute, null)
        {
            m_intElementId = elementId;
            m_intScenarioId = scenarioId;
            m_fieldTime = timeField;
        }
        #endregion

        /// <summary>
        /// The row id aid is passed through with the stored ids, so one definition serves every
        /// time step of the same element and scenario.
        /// </summary>
        protected override object GetFieldValue(int aid)
        {
            if (ResultTimeVariantField.HasResults(ScenarioId))
            {
                return ResultTimeVariantField.GetValue(ElementId, ScenarioId, aid);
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
