/*
 * Forms the shared base for polyline point tables. It defines X and Y coordinate fields with
 * 25-character columns and fixes which table operations are allowed. Through a read-only delegate
 * it also locks the end points of shapes other than simple polylines. Derived tables extend the
 * field and column setup and reuse GetXYReadonly, and the polyline arguments come from casting the
 * collection arguments given to the constructor.
 */
using System;

using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.EditorModel
{
    public abstract class PolylineGeometryTableEditorModelBase : SelectableCollectionElementTableEditorModelBase
    {
        public PolylineGeometryTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
            : base(aicflm, stringName, anpm, args) { }

        #region ITableEditorModelMembers
        public override int InsertNew()
        {
            // When no row is current, the insert position is set to the last row index; for
            // example, with 4 points Position becomes 3 before the base insert runs.
            if (this.Position == ElementEditorModelBase.NO_POSITION)
            {
                this.Position = CollectionFieldListManager.Count - 1;
            }
            return base.InsertNew();
        }
        #endregion
        #region IEditorModelMembers
        public override bool SupportsColumnLabelEditing { get { return false; } }
        public override bool SupportsColumnReordering { get { return false; } }
        public override bool SupportsRowReordering { get { return false; } }
        /// <summary>
        /// New is refused while Insert and Remove are allowed, so points are added only by
        /// inserting at a position.
        /// </summary>
        public override bool AllowNew { get { return false; } }
        public override bool AllowRemove { get { return true; } }
        public override bool SupportsSorting { get { return false; } }
        public override bool AllowInsert { get { return true; } }
        #endregion
        #region ElementEditorModelBaseMembers
        protected override void InitializeFieldDefinitions()
        {
            IEditField attribute = null;

            // Each field is looked up by name in the list manager and cast to IEditField. Its name
            // and default value feed the definition, and the element shape is read once, when the
            // definition is created.
            attribute = (IEditField)CollectionFieldListManager.Field("PolylineXPointField");
            FieldDefinitions.Add<PolylineCoordinateFieldDefinition>(new PolylineCoordinateFieldDefinition(this, attribute, attribute.Name,
                                                                                                          attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate)],
                                                                                                          PolylineGeometryCollectionArguments.DomainElementShape));
            // Count - 1 addresses the definition just added, so the read-only delegate attaches to
            // X here and to Y below.
            FieldDefinitions[FieldDefinitions.Count - 1].ReadOnlyDelegate = new ReadOnlyDelegate(GetXYReadonly);

            attribute = (IEditField)CollectionFieldListManager.Field("PolylineYPointField");
            FieldDefinitions.Add<PolylineCoordinateFieldDefinition>(new PolylineCoordinateFieldDefinition(this, attribute, attribute.Name,
                                                                                                          attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate)],
                                                                                                          PolylineGeometryCollectionArguments.DomainElementShape));
            FieldDefinitions[FieldDefinitions.Count - 1].ReadOnlyDelegate = new ReadOnlyDelegate(GetXYReadonly);
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add<ColumnDefinition>(new ColumnDefinition(FieldDefinitionNamed("PolylineXPointField"), 25));
            ColumnDefinitions.Add<ColumnDefinition>(new ColumnDefinition(FieldDefinitionNamed("PolylineYPointField"), 25));
        }
        #endregion

        /// <summary>
        /// Simple polylines keep every row editable; other shapes lock the first and last rows. For
        /// example, with 5 rows, positions 0 and 4 are read-only and 1 to 3 are editable.
        /// </summary>
        protected bool GetXYReadonly(IFieldDefinition afielddefinition, Int32 aintPosition)
        {
            if (PolylineGeometryCollectionArguments.DomainElementShape == DomainElementShapeType.SimplePolyline)
            {
                return false;
            }
            if ((aintPosition == 0) || (aintPosition == Count - 1))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The "as" cast yields null when the collection arguments are some other type. In that
        /// case any member reading DomainElementShape or HasZColumn throws NullReferenceException.
        /// </summary>
        protected PolylineGeometryCollectionArguments PolylineGeometryCollectionArguments
        {
            get
            {
                return CollectionArguments as PolylineGeometryCollectionArguments;
            }
        }
    }
}
