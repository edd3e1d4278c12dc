/*
 * Edits polygon vertices as a two-column table of X and Y coordinates taken from the collection
 * manager's fields. Rows can be added, inserted and removed, while sorting, row and column
 * reordering and label editing are turned off. Both coordinate columns use the coordinate
 * formatter and stay editable on every row.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.EditorModel
{
    public class PolygonGeometryTableEditorModel : CollectionElementTableEditorModelBase
    {
        public PolygonGeometryTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }
        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Unlike the polyline table, new rows are allowed, and every row including the first and
        /// last may be removed.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return true;
            }
        }
        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }
        public override bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IEditField ief = null;
            // The field must implement IEditField for this cast, and its Name becomes the
            // definition's name, so the later column lookup by the literal name relies on the two
            // matching.
            ief = (IEditField)CollectionFieldListManager.Field("PolygonXPointField");
            // The read-only delegate is attached to the definition just added, found as the last
            // entry in the list.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetXReadonly);
            ief = (IEditField)CollectionFieldListManager.Field("PolygonYPointField");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetYReadonly);
        }


        protected override void InitializeColumnDefinitions()
        {
            // Both columns get width 25; FieldDefinitionNamed can find them only after
            // InitializeFieldDefinitions has added them.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PolygonXPointField"), 25));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PolygonYPointField"), 25));
        }

        /// <summary>
        /// Always false, so unlike the polyline table no vertex is locked.
        /// </summary>
        private bool GetXReadonly(IFieldDefinition afielddefinition, int aintPosition)
        {
            return false;
        }

        private bool GetYReadonly(IFieldDefinition afielddefinition, int aintPosition)
        {
            return false;
        }
        public override bool AllowInsert
        {
            get { return true; }
        }
    }
}
