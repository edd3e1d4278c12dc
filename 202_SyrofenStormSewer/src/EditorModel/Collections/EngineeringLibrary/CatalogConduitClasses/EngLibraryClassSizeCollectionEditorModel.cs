/*
 * Backs an editable grid of size rows for one catalog conduit class in an engineering library.
 * InitializeFieldDefinitions registers every possible column once, whatever the shape.
 * FilterColumnDefinitions then reads the class's conduit shape and picks the visible columns from
 * those definitions by name, and FilteredFieldDefinitions builds the matching list without the
 * label. The class reference ID, the library and the application model all come from the
 * collection arguments handed to the base constructor, so they must be present before any
 * shape-dependent call. New rows get a GUID and a placeholder label, the irregular closed-section
 * curve is edited in a modal collection editor, and ResetEditorModel swaps the field list manager
 * and signals a full reload.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using IField = Syrofen.Support.Support.IField;
using Syrofen.Drawing.Control.Forms;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.CatalogConduitClasses
{
    [TypeConverter (typeof (ElementEditorModelTypeConverter))]
    public class EngLibraryClassSizeCollectionEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        #region Constants

        /// <summary>
        /// Element type passed to FieldManager.SupportElementField when FilteredFieldDefinitions
        /// and RefreshOnClass look up fields of the catalog conduit class.
        /// </summary>
        private const int CatalogConduitElementType = 106;

        #endregion

        #region Constructors

        /// <summary>
        /// Same as the other constructor, but also selects the row at the given index as the
        /// current Position once the base class is set up.
        /// </summary>
        public EngLibraryClassSizeCollectionEditorModel (ICollectionFieldListManager aicflm, int index, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments) : 
            base (aicflm, stringName, anpm, arguments)
        {
            Position = index;
        }

        /// <summary>
        /// Leaves Position at whatever the base class sets, so EditIrregClosed may find no current
        /// row and add one.
        /// </summary>
        public EngLibraryClassSizeCollectionEditorModel (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments) : 
            base (aicflm, stringName, anpm, arguments)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the shape field from the engineering library and casts the stored value for the
        /// current class reference ID to the enum; each call goes back to the library, so a changed
        /// shape is seen on the next call.
        /// </summary>
        public CatalogConduitShapeEnum GetCatalogConduitShape ()
        {
            IField catalogConduitShapeField = EngineeringReference.EngineeringLibraryField ("CatalogConduitShape");
            return (CatalogConduitShapeEnum)catalogConduitShapeField.GetValue (CatalogConduitClassReferenceID);
        }

        /// <summary>
        /// Rebuilds the visible grid columns from the field definitions made in
        /// InitializeFieldDefinitions, every column 15 wide. Label and AvailableForDesign always
        /// come first. Shape-specific columns follow only when a class is set. After them come the
        /// four roughness columns and then the four common ones, which sets the left-to-right
        /// column order. Pass true to make a bound grid reload.
        /// </summary>
        public void FilterColumnDefinitions (bool refresh)
        {
            // Cleared first so that calling this again after a shape change replaces the columns
            // instead of appending a second set.
            ColumnDefinitions.Clear ();
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Label"), 15));
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_AvailableForDesign"), 15));

            // With a reference ID of -1 or less the grid ends with just two columns, label and
            // availability.
            if (CatalogConduitClassReferenceID > -1) // only populate if catalog conduit class is not NA 
            {
                // A shape not listed in any case adds nothing here, so the grid keeps only the two
                // leading columns.
                switch (GetCatalogConduitShape ())
                {
                    // Example: a circular pipe gives 2 leading + InsideDiameter + 4 roughness + 4
                    // common = 11 columns.
                    case CatalogConduitShapeEnum.CircularPipe:
                        // Available for Design works for all shapes so it is defined for it here, not in each case
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_InsideDiameter"), 15));
                        AddRoughnessFields ();
                        AddCommonFields ();
                        break;

                    // These six shapes are sized by rise and span alone: 2 + 2 + 8 = 12 columns.
                    case CatalogConduitShapeEnum.Ellipse:
                    case CatalogConduitShapeEnum.Arch:
                    case CatalogConduitShapeEnum.Horseshoe:
                    case CatalogConduitShapeEnum.QuadrantRCP:
                    case CatalogConduitShapeEnum.QuadrantCMP:
                    case CatalogConduitShapeEnum.SemiEllipticalPipe:
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Span"), 15));
                        AddRoughnessFields ();
                        AddCommonFields ();
                        break;

                    // Elliptical needs the most geometry: 2 + 7 shape fields + 8 = 17 columns.
                    case CatalogConduitShapeEnum.Elliptical:
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Span"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_FullArea"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_BottomRadius"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_CornerRadius"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_TopRadius"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_BottomDistance"), 15));
                        AddRoughnessFields ();
                        AddCommonFields ();
                        break;

                    // Trapezoidal uses rise, bottom width and both side slopes in place of span: 2
                    // + 4 + 8 = 14 columns.
                    case CatalogConduitShapeEnum.Trapezoidal:
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_BottomWidth"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_RightSideSlope"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_LeftSideSlope"), 15));
                        AddRoughnessFields ();
                        AddCommonFields ();
                        break;

                    // These seven shapes take only Rise as their dimension: 2 + 1 + 8 = 11
                    // columns.
                    case CatalogConduitShapeEnum.Rectangular:
                    case CatalogConduitShapeEnum.Box:
                    case CatalogConduitShapeEnum.Triangular:
                    case CatalogConduitShapeEnum.Toroidal:
                    case CatalogConduitShapeEnum.BenTriangular:
                    case CatalogConduitShapeEnum.HorizontalEllipse:
                    case CatalogConduitShapeEnum.VerticalEllipse:
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Rise"), 15));
                        AddRoughnessFields ();
                        AddCommonFields ();
                        break;

                    // Rise and span plus one shape parameter, giving 13 columns. The next two
                    // cases follow the same pattern.
                    case CatalogConduitShapeEnum.RectangularHorizontalBottomRadius:
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Span"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_RectBottomRadius"), 15));
                        AddRoughnessFields ();
                        AddCommonFields ();
                        break;

                    case CatalogConduitShapeEnum.RectangularTopTriangle:
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Span"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_RectTriangleTriangleHeight"), 15));
                        AddRoughnessFields ();
                        AddCommonFields ();
                        break;

                    case CatalogConduitShapeEnum.ParabolicChannel:
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_Span"), 15));
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_PowerExponenet"), 15));
                        AddRoughnessFields ();
                        AddCommonFields ();
                        break;

                    // The depth-width curve column is a nested collection definition. Its cell is
                    // edited through the extra "edit" command registered in
                    // InitializeFieldDefinitions.
                    case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                        ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("IrregClosedDepthWidthCurve"), 15));
                        AddRoughnessFields ();
                        AddCommonFields ();
                        break;
                }
            }

            // InitializeColumnDefinitions passes false, so no reset is raised while the model is
            // still being built.
            if (refresh)
            {
                // An ItemsReset with an empty list tells listeners to reload everything, not to
                // apply individual changes.
                OnItemsChanged (new ItemsChangedEventArgs (ItemChangeType.ItemsReset, new ArrayList ()));
            }
        }

        /// <summary>
        /// Returns the shape-dependent field definitions as a plain list, in the same order
        /// FilterColumnDefinitions uses for columns, minus the label. For a circular pipe that is 1
        /// + 1 + 4 + 4 = 10 entries. The two switches must be kept in step when shapes or fields
        /// change.
        /// </summary>
        public IList FilteredFieldDefinitions ()
        {
            // FieldDefinitions.Count is only the starting capacity; the list holds just the
            // definitions added below.
            IList fieldDefinitions = new ArrayList (FieldDefinitions.Count);

            fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_AvailableForDesign"));
            // The shape is looked up through the project's FieldManager with the element type
            // constant, not through EngineeringReference as in GetCatalogConduitShape. Unlike
            // FilterColumnDefinitions, the reference ID is not tested against -1 before the value
            // is read.
            IField catalogConduitShapeField = Project.DomainDataSet.FieldManager.SupportElementField ("CatalogConduitShape", CatalogConduitElementType);

            switch ((CatalogConduitShapeEnum)catalogConduitShapeField.GetValue (CatalogConduitClassReferenceID))
            {
                case CatalogConduitShapeEnum.CircularPipe:
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_InsideDiameter"));
                    AddRoughnessFields (fieldDefinitions);
                    AddCommonFields (fieldDefinitions);
                    break;

                case CatalogConduitShapeEnum.Ellipse:
                case CatalogConduitShapeEnum.Arch:
                case CatalogConduitShapeEnum.Horseshoe:
                case CatalogConduitShapeEnum.QuadrantRCP:
                case CatalogConduitShapeEnum.QuadrantCMP:
                case CatalogConduitShapeEnum.SemiEllipticalPipe:
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Rise"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Span"));
                    AddRoughnessFields (fieldDefinitions);
                    AddCommonFields (fieldDefinitions);
                    break;

                case CatalogConduitShapeEnum.Elliptical:
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Rise"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Span"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_FullArea"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_BottomRadius"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_CornerRadius"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_TopRadius"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_BottomDistance"));
                    AddRoughnessFields (fieldDefinitions);
                    AddCommonFields (fieldDefinitions);
                    break;

                case CatalogConduitShapeEnum.Trapezoidal:
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Rise"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_BottomWidth"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_RightSideSlope"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_LeftSideSlope"));
                    AddRoughnessFields (fieldDefinitions);
                    AddCommonFields (fieldDefinitions);
                    break;

                case CatalogConduitShapeEnum.Rectangular:
                case CatalogConduitShapeEnum.Box:
                case CatalogConduitShapeEnum.Triangular:
                case CatalogConduitShapeEnum.Toroidal:
                case CatalogConduitShapeEnum.BenTriangular:
                case CatalogConduitShapeEnum.HorizontalEllipse:
                case CatalogConduitShapeEnum.VerticalEllipse:
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Rise"));
                    AddRoughnessFields (fieldDefinitions);
                    AddCommonFields (fieldDefinitions);
                    break;

                case CatalogConduitShapeEnum.RectangularHorizontalBottomRadius:
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Rise"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Span"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_RectBottomRadius"));
                    AddRoughnessFields (fieldDefinitions);
                    AddCommonFields (fieldDefinitions);
                    break;

                case CatalogConduitShapeEnum.RectangularTopTriangle:
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Rise"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Span"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_RectTriangleTriangleHeight"));
                    AddRoughnessFields (fieldDefinitions);
                    AddCommonFields (fieldDefinitions);
                    break;

                case CatalogConduitShapeEnum.ParabolicChannel:
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Rise"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_Span"));
                    fieldDefinitions.Add (FieldDefinitionNamed ("ClassSizeCollection_PowerExponenet"));
                    AddRoughnessFields (fieldDefinitions);
                    AddCommonFields (fieldDefinitions);
                    break;

                case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                    fieldDefinitions.Add (FieldDefinitionNamed ("IrregClosedDepthWidthCurve"));
                    AddRoughnessFields (fieldDefinitions);
                    AddCommonFields (fieldDefinitions);
                    break;
            }

            // For a shape no case matches, the list holds only AvailableForDesign.
            return fieldDefinitions;
        }

        /// <summary>
        /// Turns an element ID into a row position by looking it up in ElementIndices.
        /// EditIrregClosed reads a Position of -1 as meaning no current row.
        /// </summary>
        public void UpdateElementID (int id)
        {
            Position = ElementIndices.IndexOf (id);
        }

        public override void Dispose ()
        {
            base.Dispose ();
        }

        /// <summary>
        /// Swaps in a new field list manager and forces a full reload. The column and field
        /// definitions are left as they are; only where their values are read from changes.
        /// </summary>
        public override void ResetEditorModel (object amanager)
        {
            // The argument is cast with as, so anything that is not an ICollectionFieldListManager
            // leaves the manager null.
            CollectionFieldListManager = amanager as ICollectionFieldListManager;
            OnItemsChanged (new ItemsChangedEventArgs (ItemChangeType.ItemsReset, new ArrayList ()));
        }

        public void RefreshOnClass ()
        {
            // reset the editor model if some of the fields changed values (i.e. Irregular Closed toggled)
            IField classSizeReferenceIdField = Project.DomainDataSet.FieldManager.SupportElementField ("ClassSizeCollection", CatalogConduitElementType);
            // The value of the ClassSizeCollection field for the current class reference ID
            // becomes the new manager passed to ResetEditorModel.
            ResetEditorModel (classSizeReferenceIdField.GetValue (CatalogConduitClassReferenceID));
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Creates one definition for every field any shape can show. The column and list builders
        /// then only select existing definitions by name, so a field they name must be registered
        /// here first. Label and AvailableForDesign are plain definitions. The measured values are
        /// unitized definitions carrying the field's storage unit index and a named numeric
        /// formatter. The depth-width curve is a nested collection, and its count is a plain
        /// definition built from the field object itself.
        /// </summary>
        protected override void InitializeFieldDefinitions ()
        {
            IField field = null;
            field = CollectionFieldListManager.Field ("ClassSizeCollection_Label");
            // The label line after each Add reaches the new definition as the last entry, so it
            // must come straight after that Add.
            FieldDefinitions.Add (new DomainFieldDefinition (this, GetField, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current[field.Name];

            field = CollectionFieldListManager.Field ("ClassSizeCollection_AvailableForDesign");
            FieldDefinitions.Add (new DomainFieldDefinition (this, GetField, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current[field.Name];

            field = CollectionFieldListManager.Field ("ClassSizeCollection_InsideDiameter");
            // The cast to IUnitizedField throws InvalidCastException if the manager returns a
            // field that is not unitized. The formatter is chosen by a StandardNumericFormatters
            // name resolved through NumericPresentationManager.
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Diameter)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_WallWidth");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.ConduitShapeSpan)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_MinimumBendRadius");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.ConduitShapeSpan)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_JointDeflection");
            // Joint deflection is formatted with no decimals, unlike the length fields around it.
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.NoDecimals)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_UnitLength");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.ConduitShapeSpan)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_Rise");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Diameter)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_Span");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Diameter)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_BottomWidth");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.ConduitShapeSpan)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_RightSideSlope");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Slope)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_LeftSideSlope");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Slope)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_FullArea");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.FullArea)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_BottomRadius");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Diameter)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_CornerRadius");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Diameter)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_TopRadius");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Diameter)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_BottomDistance");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Diameter)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_RectBottomRadius");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.ConduitShapeRadius)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_RectTriangleTriangleHeight");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.ConduitShapeRadius)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_PowerExponenet");
            // The exponent uses a plain two-decimal formatter rather than a length formatter.
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.TwoDecimals)]));

            // Each of the four roughness fields has its own roughness formatter, so each is
            // displayed in its own number style.
            field = CollectionFieldListManager.Field ("ClassSizeCollection_ManningsN");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Roughness)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_KuttersN");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Roughness_Kutters)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_DarcyWeisbachE");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Roughness_DarcyWeisbach)]));

            field = CollectionFieldListManager.Field ("ClassSizeCollection_HazenWilliamsC");
            FieldDefinitions.Add (new UnitizedDomainFieldDefinition (this, GetField, field.Name, ((IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName (StandardNumericFormatters.Roughness_HazenWilliams)]));

            field = CollectionFieldListManager.Field ("IrregClosedDepthWidthCurve");
            // The nested definition names EngLibraryIrregClosedDepthWidthCurveTableEditorModel as
            // the editor model for the curve rows and gets fresh collection arguments built from
            // the same application model. The extra "edit" command added next runs
            // EditIrregClosed.
            FieldDefinitions.Add (new CollectionDomainFieldDefinition (field.Name, typeof (EngLibraryIrregClosedDepthWidthCurveTableEditorModel), this, NumericPresentationManager, GetField, field.Name, new CollectionEventArgs (ApplicationModel)));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add (new CommandItem ("edit", new SimpleCommand (EditIrregClosed)));

            field = CollectionFieldListManager.Field ("IrregClosedDepthWidthCurveCount");
            // Unlike the others, this definition receives the IField taken from the manager
            // current at this point rather than the GetField lookup. A later manager swap
            // therefore does not reach it through GetField.
            FieldDefinitions.Add (new DomainFieldDefinition (this, field, field.Name, 0));
        }

        /// <summary>
        /// Column setup is the shape filter itself, run without a reset because the grid is still
        /// being initialized.
        /// </summary>
        protected override void InitializeColumnDefinitions ()
        {
            FilterColumnDefinitions (false);
        }

        /// <summary>
        /// Fills in identity and a placeholder label on the new row before the base class handles
        /// the addition, so the base step already sees both values.
        /// </summary>
        protected override void ItemAdded (int newIndex)
        {
            IEditField editField = CollectionFieldListManager.Field ("ClassSizeCollection_Guid") as IEditField;
            // Each new row gets its own GUID string, so rows stay distinct even when their labels
            // match.
            editField.SetValue (newIndex, Guid.NewGuid ().ToString ());

            editField = CollectionFieldListManager.Field ("ClassSizeCollection_Label") as IEditField;
            // The placeholder label is the localized "enterSize" text, shown until the user types
            // a real size name.
            editField.SetValue (newIndex, TextManager.Current["enterSize"]);

            base.ItemAdded (newIndex);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Appends the four columns every shape ends with. FilterColumnDefinitions calls it after
        /// AddRoughnessFields, which puts these columns last.
        /// </summary>
        private void AddCommonFields ()
        {
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_WallWidth"), 15));
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_MinimumBendRadius"), 15));
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_JointDeflection"), 15));
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_UnitLength"), 15));
        }

        /// <summary>
        /// Appends the four roughness columns shared by every shape, one for each roughness method
        /// field.
        /// </summary>
        private void AddRoughnessFields ()
        {
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_ManningsN"), 15));
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_KuttersN"), 15));
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_DarcyWeisbachE"), 15));
            ColumnDefinitions.Add (new ColumnDefinition (FieldDefinitionNamed ("ClassSizeCollection_HazenWilliamsC"), 15));
        }

        /// <summary>
        /// List counterpart of the common-column builder for FilteredFieldDefinitions; it adds the
        /// same four definitions in the same order.
        /// </summary>
        private void AddCommonFields (IList fields)
        {
            fields.Add (FieldDefinitionNamed ("ClassSizeCollection_WallWidth"));
            fields.Add (FieldDefinitionNamed ("ClassSizeCollection_MinimumBendRadius"));
            fields.Add (FieldDefinitionNamed ("ClassSizeCollection_JointDeflection"));
            fields.Add (FieldDefinitionNamed ("ClassSizeCollection_UnitLength"));
        }

        /// <summary>
        /// List counterpart of the roughness-column builder; it adds the same four definitions in
        /// the same order.
        /// </summary>
        private void AddRoughnessFields (IList fields)
        {
            fields.Add (FieldDefinitionNamed ("ClassSizeCollection_ManningsN"));
            fields.Add (FieldDefinitionNamed ("ClassSizeCollection_KuttersN"));
            fields.Add (FieldDefinitionNamed ("ClassSizeCollection_DarcyWeisbachE"));
            fields.Add (FieldDefinitionNamed ("ClassSizeCollection_HazenWilliamsC"));
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Taken from the collection arguments with as, so arguments built on a different
        /// application model type give null here.
        /// </summary>
        private IDomainApplicationModel ApplicationModel
        {
            get { return CollectionArguments.ApplicationModel as IDomainApplicationModel; }
        }

        /// <summary>
        /// The current project of that application model. FilteredFieldDefinitions and
        /// RefreshOnClass reach the FieldManager through it.
        /// </summary>
        private IDomainProject Project
        {
            get { return ApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

        /// <summary>
        /// Re-read from the arguments on every access, so each shape lookup uses the class that is
        /// current at that moment. A value of -1 or less is treated by FilterColumnDefinitions as
        /// having no class.
        /// </summary>
        private int CatalogConduitClassReferenceID
        {
            get { return ClassSizeCollectionArguments.CatalogConduitClassReferenceID (); }
        }

        /// <summary>
        /// The engineering library the shape field is read from in GetCatalogConduitShape.
        /// </summary>
        private IEngineeringLibrary EngineeringReference
        {
            get { return ClassSizeCollectionArguments.EngineeringLibrary; }
        }

        /// <summary>
        /// Both properties above depend on this cast; other argument types make it null.
        /// </summary>
        private EngLibraryClassSizeCollectionArguments ClassSizeCollectionArguments
        {
            get { return CollectionArguments as EngLibraryClassSizeCollectionArguments; }
        }

        #endregion

        /// <summary>
        /// Opens the depth-width curve of the current row in a modal collection editor, adding a
        /// row first when none is selected.
        /// </summary>
        private void EditIrregClosed ()
        {
            // With no current row the curve would have no owner row, so a new row is added and
            // used instead.
            if (Position == -1)
            {
                int newIndex = AddNew ();
                IEditField dummyShapeTypeField = this.CollectionFieldListManager.Field ("DummyShapeType") as IEditField;
                // Sets the DummyShapeType field of the new row to 0 before the editor opens.
                dummyShapeTypeField.SetValue (newIndex, 0);
            }

            // The definition registered in InitializeFieldDefinitions is reused, so the editor
            // works on the same nested collection the grid shows.
            CollectionDomainFieldDefinition irregularDepthWidthCurvesFieldDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed ("IrregClosedDepthWidthCurve");
            GenericCollectionEditorFormModel collectionEditorFormModel = new GenericCollectionEditorFormModel ("GenericCollectionEditorFormModel", this, irregularDepthWidthCurvesFieldDefinition, null);
            // Attaches the help topic ID shown by the editor form.
            collectionEditorFormModel.SetHelpId ("60003");

            // The two false flags are passed to the form unchanged alongside its model.
            GenericCollectionEditorForm collectionEditorForm = new GenericCollectionEditorForm (collectionEditorFormModel, false, false);
            // Shown modally over the application's owner window, so this call returns only after
            // the user closes the editor.
            FormLibrary.ShowDialog (collectionEditorForm, ApplicationModel.UserInterface.OwnerWindow, true);
        }

        /// <summary>
        /// Given to the field definitions as their lookup. It reads CollectionFieldListManager on
        /// every call, so after ResetEditorModel swaps the manager those definitions resolve fields
        /// against the new one.
        /// </summary>
        private IField GetField (string fieldName)
        {
            return CollectionFieldListManager.Field (fieldName);
        }
    }
}
