/*
 * Collection field definition for a results summary. It builds its table editor model for a given
 * collection, passing on the editor model's element id and the scenario id given at construction.
 */
using Syrofen.Domain;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
    public class ResultsSummaryCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        private int m_intScenarioId;

        #region Constructors
        public ResultsSummaryCollectionFieldDefinition(IDomainElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, int scenarioId)
            : base("ResultsSummaryCollectionField", typeof(ResultsSummaryCollectionTableEditorModel), aeditormodel, anpm, acollectionField, "ResultsSummaryCollectionField")
        {
            m_intScenarioId = scenarioId;
        }
        #endregion

        /// <summary>
        /// The collection must be an ICollectionFieldListManager, or the cast throws; each call
        /// creates a new table model.
        /// </summary>
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            return new ResultsSummaryCollectionTableEditorModel((ICollectionFieldListManager)acollection,
                Name, NumericPresentationManager, DomainElementEditorModel.ElementId, ScenarioId);
        }

        #region Accessors

        private int ScenarioId
        {
            get { return m_intScenarioId; }
        }

        #endregion

        /// <summary>
        /// Casts the base editor model, so that model must implement IDomainElementEditorModel.
        /// </summary>
        private IDomainElementEditorModel DomainElementEditorModel
        {
            get { return (IDomainElementEditorModel)base.EditorModel; }
        }
    }
}
