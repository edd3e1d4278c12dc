/*
 * Builds the table for editing 3D polyline points. It appends a Z coordinate field after the base
 * X and Y fields. When the collection arguments report a Z column, it lays out three columns
 * instead of two.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.EditorModel
{
    public class Polyline3DGeometryTableEditorModel : PolylineGeometryTableEditorModelBase
    {
        public Polyline3DGeometryTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
            : base(aicflm, stringName, anpm, args) { }

        #region ElementEditorModelBaseMembers
        protected override void InitializeFieldDefinitions()
        {
            // The base call must run first so the X and Y fields exist; the Z field is then
            // appended after them.
            base.InitializeFieldDefinitions();

            IEditField attribute;

            attribute = (IEditField)CollectionFieldListManager.Field("PolylineZPointField");
            FieldDefinitions.Add<PolylineCoordinateFieldDefinition>(new PolylineCoordinateFieldDefinition(this, attribute, attribute.Name,
                                                                                                          attribute.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate)],
                                                                                                          PolylineGeometryCollectionArguments.DomainElementShape));
            // Count - 1 selects the Z field just added. It shares GetXYReadonly, so Z is locked at
            // the first and last rows just as X and Y are, unless the shape is a simple polyline.
            FieldDefinitions[FieldDefinitions.Count - 1].ReadOnlyDelegate = new ReadOnlyDelegate(GetXYReadonly);
            ((UnitizedDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(true);
        }

        protected override void InitializeColumnDefinitions()
        {
            // HasZColumn runs its delegate on each read, so the layout follows its answer when
            // columns are initialized. Three columns of 17 characters total 51, close to the 50 of
            // two 25-character columns. The base is not called, so X and Y are added only once.
            if (PolylineGeometryCollectionArguments.HasZColumn)
            {
                ColumnDefinitions.Add<ColumnDefinition>(new ColumnDefinition(FieldDefinitionNamed("PolylineXPointField"), 17));
                ColumnDefinitions.Add<ColumnDefinition>(new ColumnDefinition(FieldDefinitionNamed("PolylineYPointField"), 17));
                ColumnDefinitions.Add<ColumnDefinition>(new ColumnDefinition(FieldDefinitionNamed("PolylineZPointField"), 17));
            }
            else
            {
                ColumnDefinitions.Add<ColumnDefinition>(new ColumnDefinition(FieldDefinitionNamed("PolylineXPointField"), 25));
                ColumnDefinitions.Add<ColumnDefinition>(new ColumnDefinition(FieldDefinitionNamed("PolylineYPointField"), 25));
            }
        }
        #endregion
    }
}
