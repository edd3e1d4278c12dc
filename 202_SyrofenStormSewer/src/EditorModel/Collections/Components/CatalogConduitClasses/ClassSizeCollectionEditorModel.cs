/*
 * Presents the size rows of one catalog conduit class as an editable, sortable table whose visible
 * columns depend on that class's shape. The field list manager supplies the row values.
 * InitializeFieldDefinitions registers every possible size field once, and FilterColumnDefinitions
 * then picks the subset to show. It reads the shape from a support element field, keyed by the
 * class ID that comes from the collection arguments. New and inserted rows get a fresh GUID and a
 * placeholder label, and VerifyGUIDs repairs existing rows at construction. When support elements
 * of type 106 change in the current project, the table reloads its row source through
 * ResetEditorModel, which RefreshOnClass also uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Drawing.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.StormSewer.Application;

using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.Support;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Forms;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.CatalogConduitClasses
{
    /// <summary>
    /// The type converter attribute lets property grids display this editor model through
    /// ElementEditorModelTypeConverter. The class declares no fields of its own. It reads the
    /// project, application model and class ID through the properties below each time they are
    /// needed.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
    public class ClassSizeCollectionEditorModel : StormSewerCollectionElementTableEditorModelBase, IPropertyGridEditorModel
    {
        #region Constructor
        /// <summary>
        /// Sets the current Position to index, then subscribes to the application's support element
        /// channel and to the storm sewer collection channel. Dispose removes both handlers, so an
        /// instance built here keeps receiving events until it is disposed. ApplicationModel is
        /// cast with as to StormSewerApplicationModel, so the application model must be of that
        /// type for the second subscription. The GUID check runs last, after the base constructor
        /// has stored the field list manager it reads.
        /// </summary>
        public ClassSizeCollectionEditorModel(
            ICollectionFieldListManager aicflm, int index,
            string stringName, NumericPresentationManager anpm,
            CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
            // Position selects the current row. EditIrregClosed later treats a Position of -1 as
            // having no row.
            Position = index;

            ApplicationModel.SupportElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
            (ApplicationModel as StormSewerApplicationModel).CollectionEventChannel.ElementsChanged += new DomainElementsChangeHandler(CollectionEventChannel_ElementsChanged);
            VerifyGUIDs(CollectionFieldListManager);
        }

        /// <summary>
        /// Builds the same table without choosing a Position and without subscribing to either
        /// event channel, so this instance does not reload its rows when class elements change.
        /// Only the GUID repair runs.
        /// </summary>
        public ClassSizeCollectionEditorModel(
           ICollectionFieldListManager aicflm,
           string stringName, NumericPresentationManager anpm,
           CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {

            VerifyGUIDs(CollectionFieldListManager);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes the same four roughness values into every row. For Count 3, rows 0, 1 and 2 each
        /// receive manningsn, kuttersn, darcey and hazen. Commit is called before any definition is
        /// fetched or any value is written.
        /// </summary>
        public void UpdateRoughnesses(double manningsn, double kuttersn, double darcey, double hazen)
        {
            Commit();
            // The four definitions are looked up by name once and reused for every row instead of
            // being resolved per row.
            IDomainFieldDefinition ManningsN = FieldDefinitionNamed("ClassSizeCollection_ManningsN") as IDomainFieldDefinition;
            IDomainFieldDefinition KuttersN = FieldDefinitionNamed("ClassSizeCollection_KuttersN") as IDomainFieldDefinition;
            IDomainFieldDefinition DarcyE = FieldDefinitionNamed("ClassSizeCollection_DarcyWeisbachE") as IDomainFieldDefinition;
            IDomainFieldDefinition HazenC = FieldDefinitionNamed("ClassSizeCollection_HazenWilliamsC") as IDomainFieldDefinition;

            // All four values of row x are set before the loop moves on to row x + 1.
            for (int x = 0; x < Count; x++)
            {
                ManningsN.SetValue(x, manningsn);
                KuttersN.SetValue(x, kuttersn);
                DarcyE.SetValue(x, darcey);
                HazenC.SetValue(x, hazen);
            }
        }

        /// <summary>
        /// Reads the shape stored for the current class on the CatalogConduitShape support element
        /// field (element type 106) and casts it to CatalogConduitShapeEnum. DoesWallThicknessApply
        /// relies on this method. FilterColumnDefinitions and FilteredFieldDefinitions repeat the
        /// same lookup inline.
        /// </summary>
        public CatalogConduitShapeEnum GetCatalogConduitShape()
        {
            IField shapeField = Project.DomainDataSet.FieldManager.SupportElementField("CatalogConduitShape", 106);
            return (CatalogConduitShapeEnum)shapeField.GetValue(CatalogConduitClassID);
        }
        
        /// <summary>
        /// Rebuilds ColumnDefinitions from scratch in a fixed order: Label and AvailableForDesign
        /// first, then the shape's dimension columns, then the four roughness columns, then the
        /// common columns. For a Circular class this gives eleven columns: Label,
        /// AvailableForDesign, InsideDiameter, ManningsN, KuttersN, DarcyWeisbachE, HazenWilliamsC,
        /// WallWidth, MinimumBendRadius, JointDeflection and UnitLength. Each column is 15 wide,
        /// except DarcyWeisbachE at 18 and the curve column at 25.
        /// </summary>
        public void FilterColumnDefinitions(bool refresh)
        {
            // Clearing first keeps repeated calls from stacking duplicate columns, so the method
            // can be called again whenever the class or its shape changes.
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_AvailableForDesign"), 15));

            // A class ID of -1 or below skips the shape lookup entirely, leaving only the Label
            // and AvailableForDesign columns. Those two columns are also all that remain for any
            // shape the switch does not handle.
            if (CatalogConduitClassID > -1)
            {
                IField shapeField = Project.DomainDataSet.FieldManager.SupportElementField("CatalogConduitShape", 106);
                switch ((CatalogConduitShapeEnum)shapeField.GetValue(CatalogConduitClassID))
                {
                    case CatalogConduitShapeEnum.Circular:
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_InsideDiameter"), 15));
                        AddRoughnessFields();
                        AddCommonFields();
                        break;
                    // Ellipse and arch shapes share Rise and Span. A SemiEllipticalArch then loses
                    // the WallWidth column because DoesWallThicknessApply does not list it, giving
                    // ten columns. A HighProfileArch is listed there and gets eleven.
                    case CatalogConduitShapeEnum.HorizontalEllipse:
                    case CatalogConduitShapeEnum.VerticalEllipse:
                    case CatalogConduitShapeEnum.SemiEllipticalArch:
                    case CatalogConduitShapeEnum.LowProfileArch:
                    case CatalogConduitShapeEnum.SemiCircularArch:
                    case CatalogConduitShapeEnum.HighProfileArch:
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Span"), 15));
                        AddRoughnessFields();
                        AddCommonFields();
                        break;
                    // Irregular shapes need the full geometry: Rise, Span, FullArea, the bottom,
                    // corner and top radii, and BottomDistance. That makes seven dimension columns
                    // ahead of the roughness columns.
                    case CatalogConduitShapeEnum.Irregular:
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Span"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_FullArea"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_BottomRadius"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_CornerRadius"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_TopRadius"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_BottomDistance"), 15));
                        AddRoughnessFields();
                        AddCommonFields();
                        break;
                    // The rounded-top trapezoid uses BottomWidth and both side slopes in place of
                    // Span. It is absent from the wall thickness list, so it ends with only three
                    // common columns.
                    case CatalogConduitShapeEnum.RoundedTopTrapezoid:
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_BottomWidth"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_RightSideSlope"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_LeftSideSlope"), 15));
                        AddRoughnessFields();
                        AddCommonFields();
                        break;
                    // These rectangular, three-sided, two-sided and four-sided shapes show only
                    // Rise as a dimension. All seven are in the wall thickness list, so each also
                    // shows WallWidth.
                    case CatalogConduitShapeEnum.RectangularConBottom:
                    case CatalogConduitShapeEnum.BoxCulvert:
                    case CatalogConduitShapeEnum.ThreeSidedConBottom:
                    case CatalogConduitShapeEnum.ThreeSidedConSide:
                    case CatalogConduitShapeEnum.ThreeSidedConEliptical:
                    case CatalogConduitShapeEnum.TwoSidedVault:
                    case CatalogConduitShapeEnum.FourSidedConElpBottom:
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Rise"), 15));
                        AddRoughnessFields();
                        AddCommonFields();
                        break;
                    // This case and the next two add Rise and Span plus one extra dimension each:
                    // the bottom radius, the triangle height, or the power exponent. None of the
                    // three is in the wall thickness list.
                    case CatalogConduitShapeEnum.SideConBottom:
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Span"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_RectBottomRadius"), 15));
                        AddRoughnessFields();
                        AddCommonFields();
                        break;
                    case CatalogConduitShapeEnum.SideConTriangBottom:
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Span"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_RectTriangleTriangleHeight"), 15));
                        AddRoughnessFields();
                        AddCommonFields();
                        break;
                    case CatalogConduitShapeEnum.TwoSidedConPowerArgborn:
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Rise"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_Span"), 15));
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_PowerExponenet"), 15));
                        AddRoughnessFields();
                        AddCommonFields();
                        break;
                    // This shape replaces the dimension columns with a single depth-width curve
                    // column, the definition that carries the extra edit command registered in
                    // InitializeFieldDefinitions. WallWidth is omitted because the shape is absent
                    // from DoesWallThicknessApply.
                    case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                        ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregClosedDepthWidthCurve"), 25));
                        AddRoughnessFields();
                        AddCommonFields();
                        break;
                }
            }

            // Passing true raises an ItemsReset change with an empty item list, so listeners learn
            // that the column set was replaced. InitializeColumnDefinitions passes false, so the
            // initial build raises no event.
            if (refresh)
            {
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
        }

        /// <summary>
        /// Returns the field definitions that apply to the current shape. The result differs from
        /// the column layout in four ways. Label is not included. WallWidth is added for every
        /// handled shape. The class ID is not compared with -1 before the shape is read. An
        /// unhandled shape yields only AvailableForDesign.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            IList tempList = new ArrayList(FieldDefinitions.Count);
            tempList.Add(FieldDefinitionNamed("ClassSizeCollection_AvailableForDesign"));
            IField shapeField = Project.DomainDataSet.FieldManager.SupportElementField("CatalogConduitShape", 106);
            switch ((CatalogConduitShapeEnum)shapeField.GetValue(CatalogConduitClassID))
            {
                case CatalogConduitShapeEnum.Circular:
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_InsideDiameter"));
                    AddRoughnessFields(tempList);
                    AddCommonFields(tempList);
                    break;
                case CatalogConduitShapeEnum.HorizontalEllipse:
                case CatalogConduitShapeEnum.VerticalEllipse:
                case CatalogConduitShapeEnum.SemiEllipticalArch:
                case CatalogConduitShapeEnum.LowProfileArch:
                case CatalogConduitShapeEnum.SemiCircularArch:
                case CatalogConduitShapeEnum.HighProfileArch:
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Rise"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Span"));
                    AddRoughnessFields(tempList);
                    AddCommonFields(tempList);
                    break;
                case CatalogConduitShapeEnum.Irregular:
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Rise"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Span"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_FullArea"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_BottomRadius"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_CornerRadius"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_TopRadius"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_BottomDistance"));
                    AddRoughnessFields(tempList);
                    AddCommonFields(tempList);
                    break;
                case CatalogConduitShapeEnum.RoundedTopTrapezoid:
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Rise"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_BottomWidth"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_RightSideSlope"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_LeftSideSlope"));
                    AddRoughnessFields(tempList);
                    AddCommonFields(tempList);
                    break;
                case CatalogConduitShapeEnum.RectangularConBottom:
                case CatalogConduitShapeEnum.BoxCulvert:
                case CatalogConduitShapeEnum.ThreeSidedConBottom:
                case CatalogConduitShapeEnum.ThreeSidedConSide:
                case CatalogConduitShapeEnum.ThreeSidedConEliptical:
                case CatalogConduitShapeEnum.TwoSidedVault:
                case CatalogConduitShapeEnum.FourSidedConElpBottom:
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Rise"));
                    AddRoughnessFields(tempList);
                    AddCommonFields(tempList);
                    break;
                case CatalogConduitShapeEnum.SideConBottom:
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Rise"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Span"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_RectBottomRadius"));
                    AddRoughnessFields(tempList);
                    AddCommonFields(tempList);
                    break;
                case CatalogConduitShapeEnum.SideConTriangBottom:
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Rise"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Span"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_RectTriangleTriangleHeight"));
                    AddRoughnessFields(tempList);
                    AddCommonFields(tempList);
                    break;
                case CatalogConduitShapeEnum.TwoSidedConPowerArgborn:
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Rise"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_Span"));
                    tempList.Add(FieldDefinitionNamed("ClassSizeCollection_PowerExponenet"));
                    AddRoughnessFields(tempList);
                    AddCommonFields(tempList);
                    break;

                // For this shape the common definitions come before the roughness definitions and
                // the depth-width curve definition is not added, so order and content differ from
                // this shape's column layout.
                case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                    AddCommonFields(tempList);
                    AddRoughnessFields(tempList);
                    break;
            }
            return tempList;
        }

        /// <summary>
        /// Moves Position to the row whose element ID is id, using that ID's index in
        /// ElementIndices.
        /// </summary>
        public void UpdateElementID(int id)
        {
            Position = ElementIndices.IndexOf(id);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Removing with a new delegate instance works because .NET delegate equality compares
        /// target and method. These lines therefore detach the handlers the first constructor
        /// attached. The base Dispose runs only after both are removed.
        /// </summary>
        public override void Dispose()
        {
            ApplicationModel.SupportElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
            (ApplicationModel as StormSewerApplicationModel).CollectionEventChannel.ElementsChanged -= new DomainElementsChangeHandler(CollectionEventChannel_ElementsChanged);
            
            base.Dispose(); 
        }

        /// <summary>
        /// Swaps in a new field list manager and announces an ItemsReset so that the rows are
        /// reread. The two callers in this class pass the class-size list read from the support
        /// element field for the current class. Column definitions are not rebuilt here; that is
        /// left to FilterColumnDefinitions.
        /// </summary>
        public override void ResetEditorModel(object amanager)
        {
            CollectionFieldListManager = amanager as ICollectionFieldListManager;

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reloads the rows of the current class by reading its ClassSizeCollection support field
        /// value and passing it to ResetEditorModel. This is the same step the support element
        /// handler takes when a class changes.
        /// </summary>
        public void RefreshOnClass()
        {
            IField classSizeListField = Project.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", 106);
            ResetEditorModel(classSizeListField.GetValue(CatalogConduitClassID));
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Reports that the rows of this table can be sorted.
        /// </summary>
        public override bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Registers one definition for every size field regardless of shape, so a shape change
        /// only alters which columns are shown, never which definitions exist. Label and
        /// AvailableForDesign are plain domain definitions. The measured fields are unitized with
        /// the field's storage unit index and the numeric formatter that NumericPresentationManager
        /// returns for the formatter name of the field type. The column and filter builders look
        /// definitions up by these same names.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = CollectionFieldListManager.Field("ClassSizeCollection_Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, GetField, field.Name));
            field = CollectionFieldListManager.Field("ClassSizeCollection_AvailableForDesign");
            FieldDefinitions.Add(new DomainFieldDefinition(this, GetField, field.Name));

            field = CollectionFieldListManager.Field("ClassSizeCollection_InsideDiameter");
            // Each unitized entry casts its field to both IUnitizedField and IDomainField, so
            // every field named in this block must implement both interfaces.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("ClassSizeCollection_WallWidth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_MinimumBendRadius");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_JointDeflection");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_UnitLength");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("ClassSizeCollection_Rise");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_Span");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("ClassSizeCollection_BottomWidth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_RightSideSlope");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_LeftSideSlope");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("ClassSizeCollection_FullArea");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_BottomRadius");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_CornerRadius");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_TopRadius");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_BottomDistance");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("ClassSizeCollection_RectBottomRadius");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_RectTriangleTriangleHeight");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("ClassSizeCollection_PowerExponenet");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("ClassSizeCollection_ManningsN");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_KuttersN");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_DarcyWeisbachE");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = CollectionFieldListManager.Field("ClassSizeCollection_HazenWilliamsC");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, GetField, field.Name, (field as IUnitizedField).StorageUnitIndex, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            // The depth-width curve is a nested collection edited through
            // IrregClosedDepthWidthCurveTableEditorModel, with a fresh CollectionEventArgs built
            // from the same application model. The line after the Add attaches an edit command
            // running EditIrregClosed to the definition at Count - 1. That is the curve definition
            // only because nothing else is added in between.
            field = CollectionFieldListManager.Field("IrregClosedDepthWidthCurve");
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(IrregClosedDepthWidthCurveTableEditorModel), this, NumericPresentationManager, GetField, field.Name, new CollectionEventArgs(ApplicationModel)));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("edit", new SimpleCommand(EditIrregClosed)));

            // The row count of the curve gets its own definition, resolved through GetCountField
            // instead of GetField.
            field = CollectionFieldListManager.Field("IrregClosedDepthWidthCurveCount");
            FieldDefinitions.Add(new CollectionCountFieldDefinition(this, GetCountField, field.Name));

        }

        /// <summary>
        /// Resolves a field by name from the current field list manager, the same lookup GetField
        /// performs. It is used only for the curve count definition.
        /// </summary>
        private IField GetCountField(string afieldName)
        {
            return CollectionFieldListManager.Field(afieldName);
        }

        /// <summary>
        /// Builds the initial columns without raising an ItemsReset change.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            FilterColumnDefinitions(false);
        }

        /// <summary>
        /// Gives every appended row a new GUID string and the placeholder label text stored under
        /// the key enterSize. Both values are written before the base handler runs, so the row
        /// already holds them when the base class processes the addition.
        /// </summary>
        protected override void ItemAdded(int newIndex)
        {
            IEditField guidField = CollectionFieldListManager.Field("ClassSizeCollection_Guid") as IEditField;
            guidField.SetValue(newIndex, Guid.NewGuid().ToString());

            IEditField labelField = CollectionFieldListManager.Field("ClassSizeCollection_Label") as IEditField;
            labelField.SetValue(newIndex, TextManager.Current["enterSize"]);

            base.ItemAdded(newIndex);
        }

        /// <summary>
        /// Like ItemAdded, writes a fresh GUID and the enterSize label before calling the base
        /// handler. Here the values go to the row at Position.
        /// </summary>
        protected override void ItemInserted(int newIndex, int position)
        {
            IEditField guidField = CollectionFieldListManager.Field("ClassSizeCollection_Guid") as IEditField;
            guidField.SetValue(Position, Guid.NewGuid().ToString());

            IEditField labelField = CollectionFieldListManager.Field("ClassSizeCollection_Label") as IEditField;
            labelField.SetValue(Position, TextManager.Current["enterSize"]);
            base.ItemInserted(newIndex, position);
        }

        /// <summary>
        /// Adds Unitized fields to a collection
        /// Should be used by Columns or 
        /// Editors dynamically adjusting for Specific Vertex/Link
        /// </summary>
        private void AddCommonFields()
        {
            // Adds WallWidth only for shapes listed in DoesWallThicknessApply, then always adds
            // the bend radius, joint deflection and unit length columns. The IList overload
            // further down has no such test and always includes WallWidth.
            if (DoesWallThicknessApply())
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_WallWidth"), 15));
            }
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_MinimumBendRadius"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_JointDeflection"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_UnitLength"), 15));
        }

        /// <summary>
        /// Answers from a fixed list of twelve shapes. Every other shape returns false, for example
        /// SemiEllipticalArch, LowProfileArch, SemiCircularArch, RoundedTopTrapezoid, the three
        /// side-con shapes and IrregularClosedSectionPipe. The shape is read through
        /// GetCatalogConduitShape, so each call does its own support field lookup.
        /// </summary>
        private bool DoesWallThicknessApply()
        {
            CatalogConduitShapeEnum shape = GetCatalogConduitShape();
            if(shape == CatalogConduitShapeEnum.Circular || shape == CatalogConduitShapeEnum.Irregular || shape == CatalogConduitShapeEnum.HorizontalEllipse ||
                shape == CatalogConduitShapeEnum.VerticalEllipse || shape == CatalogConduitShapeEnum.RectangularConBottom || shape == CatalogConduitShapeEnum.BoxCulvert ||
                shape == CatalogConduitShapeEnum.ThreeSidedConBottom || shape == CatalogConduitShapeEnum.ThreeSidedConSide || shape == CatalogConduitShapeEnum.ThreeSidedConEliptical ||
                shape == CatalogConduitShapeEnum.TwoSidedVault || shape == CatalogConduitShapeEnum.FourSidedConElpBottom || shape == CatalogConduitShapeEnum.HighProfileArch)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds Unitized fields to a collection
        /// Should be used by Columns or 
        /// Editors dynamically adjusting for Specific Vertex/Link
        /// </summary>
        private void AddRoughnessFields()
        {
            // DarcyWeisbachE is given a width of 18, wider than the 15 used by the other three
            // roughness columns.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_ManningsN"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_KuttersN"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_DarcyWeisbachE"), 18));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClassSizeCollection_HazenWilliamsC"), 15));

        }

        /// <summary>
        /// Adds Unitized fields to a collection
        /// Should be used by Columns or 
        /// Editors dynamically adjusting for Specific Vertex/Link
        /// </summary>
        private void AddCommonFields(IList fields)
        {
            // No shape test is made here, unlike the column version, so WallWidth is part of every
            // filtered list that includes the common definitions.
            fields.Add(FieldDefinitionNamed("ClassSizeCollection_WallWidth"));
            fields.Add(FieldDefinitionNamed("ClassSizeCollection_MinimumBendRadius"));
            fields.Add(FieldDefinitionNamed("ClassSizeCollection_JointDeflection"));
            fields.Add(FieldDefinitionNamed("ClassSizeCollection_UnitLength"));
        }

        /// <summary>
        /// Adds Unitized fields to a collection
        /// Should be used by Columns or 
        /// Editors dynamically adjusting for Specific Vertex/Link
        /// </summary>
        private void AddRoughnessFields(IList fields)
        {
            // Adds the same four roughness definitions, in the same order, as the column version.
            fields.Add(FieldDefinitionNamed("ClassSizeCollection_ManningsN"));
            fields.Add(FieldDefinitionNamed("ClassSizeCollection_KuttersN"));
            fields.Add(FieldDefinitionNamed("ClassSizeCollection_DarcyWeisbachE"));
            fields.Add(FieldDefinitionNamed("ClassSizeCollection_HazenWilliamsC"));
        }

        /// <summary>
        /// Ensures each row holds a non-empty GUID string that parses as a GUID. A null or empty
        /// value is replaced with a new GUID. Text such as "abc" makes the Guid constructor throw,
        /// and the catch turns that into Guid.Empty. Any row whose value ends up as Guid.Empty also
        /// gets a new GUID. Rows with a valid GUID are left untouched, so running this again
        /// changes nothing.
        /// </summary>
        private void VerifyGUIDs(ICollectionFieldListManager cflm)
        {
            // With no rows, the GUID field is not even looked up.
            if (Count == 0)
            {
                return;
            }

            IEditField fidField = cflm.Field("ClassSizeCollection_Guid") as IEditField;
            string fid;

            // Each row from 0 to Count - 1 is read as a string. A non-string value becomes null
            // through the as cast and is handled like an empty one.
            for (int x = 0; x < Count; x++)
            {
                fid = fidField.GetValue(x) as string;
                if (String.IsNullOrEmpty(fid))
                {
                    fid = Guid.NewGuid().ToString();
                    fidField.SetValue(x, fid);
                }
                else
                {
                    Guid guid = Guid.Empty;
                    try
                    {
                        guid = new Guid(fid);
                    }
                    catch
                    {
                        guid = Guid.Empty;
                    }
                    if (guid == Guid.Empty)
                    {
                        guid = Guid.NewGuid();
                        fidField.SetValue(x, guid.ToString());
                    }
                }
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Resolved from the collection arguments on every access; nothing is cached, so each use
        /// reflects the arguments the base class currently holds.
        /// </summary>
        private IDomainApplicationModel ApplicationModel
        {
            get
            {
                return CollectionArguments.ApplicationModel as IDomainApplicationModel;
            }
        }

        /// <summary>
        /// The project manager's current project. The support element handler compares it with the
        /// event's project to ignore changes in other projects.
        /// </summary>
        private IDomainProject Project
        {
            get
            {
                return ApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        /// <summary>
        /// Calls CatalogConduitClassID() on the arguments each time, so the arguments must be
        /// ClassSizeCollectionArguments. FilterColumnDefinitions treats a result of -1 or less as
        /// having no class.
        /// </summary>
        private int CatalogConduitClassID
        {
            get
            {
                return ((CollectionArguments as ClassSizeCollectionArguments)).CatalogConduitClassID();
            }
        }

        private ClassSizeCollectionArguments ClassSizeCollectionArguments
        {
            get
            {
                return CollectionArguments as ClassSizeCollectionArguments;
            }
        }

        /// <summary>
        /// Runs from the edit command on the curve column. With no current row (Position -1), a new
        /// row is added first. It then opens a GenericCollectionEditorForm as a dialog over the
        /// application's owner window. The curve definition is passed as both definition arguments
        /// of the form model.
        /// </summary>
        private void EditIrregClosed()
        {
            if (Position == -1)
            {
                AddNew();
            }

            GenericCollectionEditorFormModel model = new GenericCollectionEditorFormModel("IrregClosedDepthWidthCurve", this, FieldDefinitionNamed("IrregClosedDepthWidthCurve") as CollectionDomainFieldDefinition, FieldDefinitionNamed("IrregClosedDepthWidthCurve") as CollectionDomainFieldDefinition);
            GenericCollectionEditorForm editor = new GenericCollectionEditorForm(model, false, false);

            FormLibrary.ShowDialog(editor,  ApplicationModel.UserInterface.OwnerWindow, true);
        }

        #endregion

        #region Event Handling
        /// <summary>
        /// Field resolver passed to every definition built in InitializeFieldDefinitions except the
        /// curve count. Each call reads the manager currently held, including one swapped in by
        /// ResetEditorModel.
        /// </summary>
        private IField GetField(string fieldName)
        {
            return CollectionFieldListManager.Field(fieldName);
        }

        /// <summary>
        /// Reloads rows only when three tests pass: the event's project is the current one, its
        /// element type is 106, and the change is anything other than ElementsAdded. A newly added
        /// element of that type therefore leaves the table as it is. Any other change kind re-reads
        /// the class-size list for the current class.
        /// </summary>
        private void SupportElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (Project != e.Project)
            {
                // not in my project, bail
                return;
            }

            if (106 != e.ElementTypeID)
            {
                // not what we are interested in, bail!
                return;
            }

            if (e.ElementChangeType != ElementChangeType.ElementsAdded)
            {
                IField classSizeListField = Project.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", 106);
                ResetEditorModel(classSizeListField.GetValue(CatalogConduitClassID));
            }
        }

        private void CollectionEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
        }
        #endregion

    }
}
