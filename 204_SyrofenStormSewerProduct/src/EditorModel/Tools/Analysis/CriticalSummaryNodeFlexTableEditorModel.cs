/*
 * Wraps a table editor model in a flex table and forwards row labels, row removal, AllowRemove,
 * UnfilteredCount and status coloring to it, so the flex table reflects the wrapped model's rows
 * and state. Column label editing is turned off. The casts to CriticalSummaryNodeTableEditorModel
 * mean the wrapped model must be of that type, or ApplyStatusColors and UnfilteredCount throw an
 * InvalidCastException.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using System.Collections;


namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis {

    public class CriticalSummaryNodeFlexTableEditorModel : FlexTableEditorModel {

        #region Construction

        public CriticalSummaryNodeFlexTableEditorModel(ITableEditorModel tableEditorModel,
            FlexTableManagerElement flexTable,
            ScenarioEventChannel scenarioEventChannel,
            FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
            string formTitle, NumericPresentationManager numericPresentationManager, UndoManager undoManager,
            DomainElementEventChannel domainEventChannel, IDomainProject project)
            : base(tableEditorModel, flexTable, scenarioEventChannel, flexTableDefinitionEventChannel, null, formTitle,
            numericPresentationManager, undoManager, domainEventChannel, project) { }

        /// <summary>
        /// Adds nothing to the base commit; the returned count comes straight from base.Commit.
        /// </summary>
        public override int Commit() {
            return base.Commit();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Row labels come from the wrapped model, so both tables label rows the same way.
        /// </summary>
        public override string GetRowLabelAt(int aindex) {
            return TableEditorModel.GetRowLabelAt(aindex);
        }

        /// <summary>
        /// Removal is delegated, so the wrapped model's own rules decide what happens to the given
        /// indices.
        /// </summary>
        public override void RemoveIndices(IList aindices) {
            TableEditorModel.RemoveIndices(aindices);
        }

        public void ApplyStatusColors(CriticalStormSummaryOptionsElement options) {
            ((CriticalSummaryNodeTableEditorModel)TableEditorModel).ApplyStatusColors(options);
        }

        public override bool SupportsColumnLabelEditing {
            get {
                return false;
            }
        }

        public override bool AllowRemove {
            get {
                return TableEditorModel.AllowRemove;          
            }
        }

        /// <summary>
        /// Taken from the wrapped model rather than computed by the flex table itself.
        /// </summary>
        public override int UnfilteredCount {
            get {
                return ((CriticalSummaryNodeTableEditorModel)TableEditorModel).UnfilteredCount;
            }
        }
        #endregion
    }
}
