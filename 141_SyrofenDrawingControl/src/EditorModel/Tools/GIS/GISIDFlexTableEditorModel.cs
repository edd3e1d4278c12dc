/*
 * Wraps another table editor model in a flex table and passes row labels, remove permission and
 * row removal through to it. Column widths are read from the project's width store when the model
 * is built and written back on Commit, before the base commit. Both reads and writes are keyed by
 * the wrapped model's Name. UnfilteredCount asks the wrapped model when it is one of the two GIS
 * ID table models; otherwise it falls back to Count. Column labels cannot be edited.
 */
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

using Syrofen.Domain;

namespace Syrofen.Drawing.Control.EditorModel.Tools.GIS

{
    public class GISIDFlexTableEditorModel : FlexTableEditorModel
    {
         #region Constructors

        public GISIDFlexTableEditorModel(
            ITableEditorModel tableEditorModel,
            FlexTableManagerElement flexTable,
            ScenarioEventChannel scenarioEventChannel,
            FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
            string formTitle,
            NumericPresentationManager numericPresentationManager,
            UndoManager undoManager,
            DomainElementEventChannel domainEventChannel,
            IDomainProject project)
            : base(
           tableEditorModel,
          flexTable,
          scenarioEventChannel,
          flexTableDefinitionEventChannel,
          null,
          formTitle,
          numericPresentationManager,
          undoManager,
          domainEventChannel,
          project)
        {
            ((DomainProjectBase)ContextProject).TableWidthsManager.ReadColumnWidths(((ElementEditorModelBase)TableEditorModel).Name, this);
        }

        #endregion 

        #region ITableEditorModel Members

        /// <summary>
        /// Commits the collection of adapted domain elements' changes.
        /// </summary>
        public override int Commit()
        {
            ((DomainProjectBase)ContextProject).TableWidthsManager.WriteColumnWidths(((ElementEditorModelBase)TableEditorModel).Name, this);

            // Widths are saved before the base commit, keyed by the same name used when reading
            // them.
            return base.Commit();
        }

        /// <summary>
        /// Returns a label value for a row with index aindex.
        /// </summary>
        /// <param name="aindex">Row to get value from.</param>
        /// <returns>Row label provided by the wrapped table editor model.</returns>
        public override string GetRowLabelAt(int aindex)
        {
            return TableEditorModel.GetRowLabelAt(aindex);
        }

        public override bool AllowRemove
        {
            get { return TableEditorModel.AllowRemove; }
        }

        #endregion

        public override void RemoveIndices(IList aindices)
        {
            TableEditorModel.RemoveIndices(aindices);
        }

 

        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public override int UnfilteredCount
        {
            get
            {
                // Only the two GIS ID models expose an unfiltered count; any other wrapped model
                // reports the current row Count.
                if (TableEditorModel is GISIDTableEditorModel)
                    return ((GISIDTableEditorModel)TableEditorModel).UnfilteredCount;
                else if (TableEditorModel is DeletedGISIDTableEditorModel)
                    return ((DeletedGISIDTableEditorModel)TableEditorModel).UnfilteredCount;
                else
                    return Count;
            }
        }
    }
}
