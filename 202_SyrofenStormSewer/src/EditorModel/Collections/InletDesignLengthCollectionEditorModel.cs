/*
 * Selectable table editor for a list of inlet design lengths, shown as a single 25-wide distance
 * column formatted through the distance formatter. It allows adding, inserting, editing, removing,
 * sorting and column or row resizing. It blocks column relabeling, column reordering and row
 * reordering. In tabular reports the whole list is summarized by one text built from the item
 * count.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class InletDesignLengthCollectionEditorModel : SelectableCollectionElementTableEditorModelBase
    {
        #region Constructors
        public InletDesignLengthCollectionEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm) { }
        #endregion

        /// <summary>
        /// Passes Count as text to the CollectionMoreItems entry instead of listing the lengths, so
        /// a list of 3 items reports through that entry with the argument "3".
        /// </summary>
        public override string GetTabularReportDisplayValue()
        {
            return TextManager.Current["CollectionMoreItems", Count.ToString()];
        }

        #region" Public Properties "

        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public override bool SupportsColumnReordering
        {
            get { return false; }
        }

        public override bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public override bool SupportsRowHeightResizing
        {
            get { return true; }
        }

        public override bool SupportsRowReordering
        {
            get { return false; }
        }

        public override bool SupportsSorting
        {
            get { return true; }
        }

        public override bool AllowNew
        {
            get { return true; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; ; }
        }

        public override bool AllowInsert
        {
            get { return true; }
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// The field's DefaultValue is handed to the definition. The column definition below finds
        /// it by the same DesignLengthCollection_DesignLength name.
        /// </summary>
        override protected void InitializeFieldDefinitions()
        {
            IEditField field = (IEditField)CollectionFieldListManager.Field("DesignLengthCollection_DesignLength");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Distance)]));
        }

        override protected void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DesignLengthCollection_DesignLength"), 25));
        }

        #endregion
    }
}
