/*
 * Editor models that expose canvas annotation and layer settings to generic form and table editors
 * by declaring each editable attribute as a field definition. A field pairs an attribute
 * definition (type, unit, format, label key, default) with an attribute model bound either to the
 * rows of an element manager or to a single element's property. Table models also build column
 * definitions that look fields up by name, so the fields must exist before the columns are added.
 * The annotation table model lets rows be checked, relabelled, moved up or down, and given a
 * picked field descriptor, whose FieldName and Label are then copied into the row. The
 * single-element models cover annotation placement and leader settings and a read-only enclosed
 * area. The layer table model has fixed rows with read-only labels and raises DirtyChanged after
 * each edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;


namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel
{

  /// <summary>
  /// Edits the rows held by ElementManager, where each row has a label, a chosen field descriptor,
  /// visibility, orientation and a row height factor. The table shows a checkbox bound to IsVisible
  /// and an editable row label, and ShiftUp and ShiftDown move the row at Position one place at a
  /// time.
  /// </summary>
  public class CanvasAnnotationTableOptionsEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel, ITableEditorModel
  {
    //******************************************************************

    #region Construction, Initialization, and Destruction

    public CanvasAnnotationTableOptionsEditorModel( IObjectListManager manager, NumericPresentationManager npm, IList<ICanvasAnnotationTableFieldDescriptor> listFieldDescriptors )
    : base( "CanvasAnnotationOptionsEditorModel", manager, npm ) {
      // The descriptor list must be stored before the fields are built, because the
      // TableFieldDescriptors field reads AnnotationTableFields, which is built from this list.
      m_canvasAnnotationTableFieldDescriptors = listFieldDescriptors;
      AllowRemove = true;
      // The fields are built here rather than in the empty InitializeFieldDefinitions override.
      // They must come before InitializeColumnDefinitions, which looks fields up by name.
      InitializeFieldDefinitionsImpl();
      InitializeColumnDefinitions();
    }

    #endregion

    //******************************************************************

    #region Relationships

    public bool GetCheckedAt( int aposition ) {
      //Retrieve the box
      ICanvasAnnotationTableFieldElementManager elementManager = (ICanvasAnnotationTableFieldElementManager)ElementManager;
      // Each row accessor casts ElementManager to the annotation table element manager and indexes
      // Elements() directly, so aposition must lie in 0..Count-1.
      ICanvasAnnotationTableFieldElement element = (ICanvasAnnotationTableFieldElement)elementManager.Elements()[aposition];
      // The list view's checkbox shows the row's IsVisible flag.
      return element.IsVisible;
    }
    /// <summary>
    /// Every row uses image index 0, whatever its position.
    /// </summary>
    public int GetIndexOfImageAt( int aposition ) {
      return 0;
    }

    /// <summary>
    /// Writes the checkbox state into IsVisible and always reports success.
    /// </summary>
    public bool SetCheckedAt( int aposition, bool aboolchecked ) {
      //Retrieve the box
      ICanvasAnnotationTableFieldElementManager elementManager = (ICanvasAnnotationTableFieldElementManager)ElementManager;
      ICanvasAnnotationTableFieldElement element = (ICanvasAnnotationTableFieldElement)elementManager.Elements()[aposition];
      element.IsVisible = aboolchecked;
      return true;
    }

    public string GetRowLabelAt( int aindex ) {
      //Retrieve the element
      ICanvasAnnotationTableFieldElementManager elementManager = (ICanvasAnnotationTableFieldElementManager)ElementManager;
      ICanvasAnnotationTableFieldElement element = (ICanvasAnnotationTableFieldElement)elementManager.Elements()[aindex];
      return element.Label;
    }

    /// <summary>
    /// Row label edits write straight to the element's Label and always report success.
    /// </summary>
    public bool SetRowLabelAt( int aposition, string alabel ) {
      //Retrieve the element
      ICanvasAnnotationTableFieldElementManager elementManager = (ICanvasAnnotationTableFieldElementManager)ElementManager;
      ICanvasAnnotationTableFieldElement element = (ICanvasAnnotationTableFieldElement)elementManager.Elements()[aposition];
      element.Label = alabel;
      return true;
    }

    /// <summary>
    /// Swaps the selected row with the one above it and keeps it selected. For example, with rows
    /// A, B, C and Position 2, removing C leaves A, B, and inserting at 1 gives A, C, B with
    /// Position 1.
    /// </summary>
    public void ShiftUp() {
      // Nothing happens when the first row is selected or when there are fewer than two rows.
      if ( Position > 0 && ElementManager.Count > 1 ) {
        // Get the element manager
        ICanvasAnnotationTableFieldElementManager elementManager
          = (ICanvasAnnotationTableFieldElementManager)ElementManager;

        // Get the element and remove it from the list
        ICanvasAnnotationTableFieldElement element
          = (ICanvasAnnotationTableFieldElement)( elementManager.Elements()[Position] );
        // The row is removed first and then inserted at Position - 1. Position still holds the old
        // index here, because it is only decremented after the insert.
        elementManager.Elements().RemoveAt( Position );

        // Replace it
        elementManager.Elements().Insert( Position - 1, element );

        // Adjust position
        Position = Position - 1;
        // Listeners are told the items were modified so the view can show the new order. The list
        // of changed items passed with the event is empty.
        OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsModified, new ArrayList() ) );
      }
    }

    /// <summary>
    /// Swaps the selected row with the one below it. For example, with rows A, B, C and Position 0,
    /// the result is B, A, C with Position 1.
    /// </summary>
    public void ShiftDown() {
      // Nothing happens when the last row is selected, when nothing valid is selected (Position
      // below 0), or when there are fewer than two rows.
      if ( Position < ElementManager.Count - 1 && ElementManager.Count > 1 && Position >= 0 ) {
        // Get the element manager
        ICanvasAnnotationTableFieldElementManager elementManager
          = (ICanvasAnnotationTableFieldElementManager)ElementManager;

        // Get the element and remove it from the list
        ICanvasAnnotationTableFieldElement element
          = (ICanvasAnnotationTableFieldElement)( elementManager.Elements()[Position] );
        // The row is removed first, then reinserted at Position + 1, counted against the shortened
        // list, which places it just after its former lower neighbour.
        elementManager.Elements().RemoveAt( Position );

        // Replace it
        elementManager.Elements().Insert( Position + 1, element );

        // Adjust position
        Position = Position + 1;
        OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsModified, new ArrayList() ) );
      }
    }
    /// <summary>
    /// Left empty; the fields of this model come from InitializeFieldDefinitionsImpl, called by the
    /// constructor.
    /// </summary>
    protected override void InitializeFieldDefinitions() {
    }

    /// <summary>
    /// Builds six fields in a fixed order. Each uses no unit, no validator and a label key made of
    /// the "CanvasAnnotationTableOptionsEditorModel_" prefix plus the attribute name, such as
    /// CanvasAnnotationTableOptionsEditorModel_Label. Each ObjectListAttributeModel binds that
    /// attribute name across the rows of ElementManager.
    /// </summary>
    protected void InitializeFieldDefinitionsImpl() {
      IAttributeDefinition attDef = null;
      IField attMod = null;
      string attName = null;

      attName = "Label";
      attDef = new DisconnectedAttributeDefinition( attName,
       typeof( String ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
       "CanvasAnnotationTableOptionsEditorModel_" + attName, string.Empty, string.Empty,
       DEFAULT_LABEL );
      attMod = new ObjectListAttributeModel( attDef, (IObjectListManager)ElementManager, attName );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );

      // The descriptor field's default is the first choice entry, so the descriptor list needs at
      // least one entry. With an empty list, indexing AnnotationTableFields[0] is out of range and
      // construction throws.
      attName = "TableFieldDescriptors";
      attDef = new DisconnectedAttributeDefinition( attName,
        typeof( ICanvasAnnotationTableFieldDescriptor ), string.Empty, Unit.None,
        ChoiceValidaterFactory.Current.None(),
        "CanvasAnnotationTableOptionsEditorModel_" + attName, string.Empty, string.Empty, AnnotationTableFields[0] );
      attMod = new ObjectListAttributeModel( attDef, (IObjectListManager)ElementManager, attName );
      // A pick-only choice field: the dropdown shows each entry's Key (the descriptor's
      // DisplayLabel) and stores its Value (the descriptor itself). The setters below each cast
      // the last item of FieldDefinitions, which is this definition only while nothing else is
      // added in between.
      FieldDefinitions.Add( new ChoiceFieldDefinition( this, attMod, attMod.Name ) );
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember = "Value";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly = true;
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = new ChoicesDelegate( HandleFieldDescriptorSelection );
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ValueSet +=
        new EventHandler( CanvasAnnotationTableOptionsEditorModel_ValueSet );

      attName = "IsVisible";
      attDef = new DisconnectedAttributeDefinition( attName,
       typeof( bool ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
       "CanvasAnnotationTableOptionsEditorModel_" + attName, string.Empty, string.Empty,
       DEFAULT_IS_VISIBLE );
      attMod = new ObjectListAttributeModel( attDef, (IObjectListManager)ElementManager, attName );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );

      attName = "IsVertical";
      attDef = new DisconnectedAttributeDefinition( attName,
       typeof( bool ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
       "CanvasAnnotationTableOptionsEditorModel_" + attName, string.Empty, string.Empty,
       DEFAULT_IS_VERTICAL );
      attMod = new ObjectListAttributeModel( attDef, (IObjectListManager)ElementManager, attName );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );

      attName = "RowHeightFactor";
      attDef = new DisconnectedAttributeDefinition( attName,
        typeof( double ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
        "CanvasAnnotationTableOptionsEditorModel_" + attName, string.Empty, string.Empty,
        DEFAULT_ROW_HEIGHT_FACTOR );
      attMod = new ObjectListAttributeModel( attDef, (IObjectListManager)ElementManager, attName );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );

      // This attribute backs the second table column, next to Label.
      attName = "AnnotationTableFieldDescriptorType";
      attDef = new DisconnectedAttributeDefinition( attName,
        typeof( string ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
        "CanvasAnnotationTableOptionsEditorModel_" + attName, string.Empty, string.Empty,
        DEFAULT_ANNOTATIONTABLE_DESCRIPTOR_TYPE );
      attMod = new ObjectListAttributeModel( attDef, (IObjectListManager)ElementManager, attName );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );
    }

    /// <summary>
    /// Turns on the checkbox column served by GetCheckedAt and SetCheckedAt.
    /// </summary>
    public bool SupportsCheckBoxes {

      get { return true; }
    }

    /// <summary>
    /// Turns on in-place row label edits, which go through SetRowLabelAt.
    /// </summary>
    public bool SupportsRowLabelEditing {

      get { return true; }
    }

    /// <summary>
    /// The list is created on first access and kept, so InitializeColumnDefinitions and later
    /// readers share it.
    /// </summary>
    public IList ColumnDefinitions {
      get {
        if ( m_listColumnDefinitions == null ) {
          m_listColumnDefinitions = new ArrayList();
        }
        return m_listColumnDefinitions;
      }
    }

    public bool SupportsColumnLabelEditing {

      get { return false; }
    }

    public bool SupportsColumnReordering {

      get { return false; }
    }

    public bool SupportsColumnWidthResizing {

      get { return false; }
    }

    public bool SupportsRowHeightResizing {

      get { return false; }
    }

    /// <summary>
    /// The table's own row reordering is off; this model changes row order through ShiftUp and
    /// ShiftDown.
    /// </summary>
    public bool SupportsRowReordering {

      get { return false; }
    }

    public bool SupportsSorting {

      get { return false; }
    }

    /// <summary>
    /// Both columns are 20 wide and are found by field name, so these names must match those used
    /// in InitializeFieldDefinitionsImpl.
    /// </summary>
    protected void InitializeColumnDefinitions() {
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "Label" ), 20 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "AnnotationTableFieldDescriptorType" ), 20 ) );
    }

    /// <summary>
    /// Every row gets the same cached choice list; fd and index are ignored.
    /// </summary>
    private IList HandleFieldDescriptorSelection( IFieldDefinition fd, int index ) {   
      return AnnotationTableFields;
    }

    private IList<ICanvasAnnotationTableFieldDescriptor> CanvasAnnotationTableFieldDescriptors {
      get { return m_canvasAnnotationTableFieldDescriptors; }
    }

    /// <summary>
    /// Built once on first access, with one entry per descriptor in list order, keyed by
    /// DisplayLabel with the descriptor as the value. Two descriptors d1 and d2 labelled X and Y
    /// give the entries (X, d1) and (Y, d2). Changes made to the descriptor list after that are not
    /// picked up.
    /// </summary>
    private IList AnnotationTableFields {
      get {
        if ( m_annotationTableFields == null ) {
          m_annotationTableFields = new ArrayList( CanvasAnnotationTableFieldDescriptors.Count );

          foreach ( ICanvasAnnotationTableFieldDescriptor atfd in CanvasAnnotationTableFieldDescriptors ) {
            m_annotationTableFields.Add( new DictionaryEntryEx(atfd.DisplayLabel, atfd, DictionaryEntryExStringType.Key )  );
          }
        }
        return m_annotationTableFields;
      }
    }

    /// <summary>
    /// Runs after a descriptor is picked and treats the row at Position as the edited row.
    /// FieldName and Label are copied from the row's newly chosen descriptor, so a label typed
    /// earlier is overwritten.
    /// </summary>
    void CanvasAnnotationTableOptionsEditorModel_ValueSet( object sender, EventArgs e ) {
      // Get the element manager
      ICanvasAnnotationTableFieldElementManager elementManager
        = (ICanvasAnnotationTableFieldElementManager)ElementManager;

      // Get the element
      ICanvasAnnotationTableFieldElement element
        = (ICanvasAnnotationTableFieldElement)( elementManager.Elements()[Position] );

      element.FieldName = element.TableFieldDescriptors.FieldName;
      element.Label = element.TableFieldDescriptors.Label;
    }
    #endregion

    //******************************************************************

    #region Private properties

    private IList m_listColumnDefinitions;
    /// <summary>
    /// Descriptors passed to the constructor; they are the source of the choice list.
    /// </summary>
    private IList<ICanvasAnnotationTableFieldDescriptor> m_canvasAnnotationTableFieldDescriptors;
    /// <summary>
    /// Lazy cache of the choice entries; null until AnnotationTableFields is first read.
    /// </summary>
    private IList m_annotationTableFields;

    private readonly bool DEFAULT_IS_VERTICAL = false;
    private readonly string DEFAULT_LABEL = "";
    private readonly bool DEFAULT_IS_VISIBLE = true;
    /// <summary>
    /// New rows of the RowHeightFactor field default to this value.
    /// </summary>
    private readonly double DEFAULT_ROW_HEIGHT_FACTOR = 3.0;
    private readonly string DEFAULT_ANNOTATIONTABLE_DESCRIPTOR_TYPE = "";
    #endregion
  }

  /// <summary>
  /// Edits one annotation element's placement and leader settings as a form. Each attribute model
  /// binds a property of Element by name, and ElementProperties lists the same six names.
  /// </summary>
  public class CanvasAnnotationPropertiesElementEditorModel : SingleElementEditorModelBase
  {
    //******************************************************************

    #region Construction, Initialization, and Destruction

    public CanvasAnnotationPropertiesElementEditorModel( NumericPresentationManager anpm, object aoElement )
      : base( "CanvasAnnotationPropertiesElementEditorModel", anpm, aoElement ) {
    }

    #endregion

    //******************************************************************


    //******************************************************************

    #region ElementEditorModelBase Implementation

    protected override void InitializeFieldDefinitions() {
      IAttributeDefinition attDef = null;
      IField attMod = null;

      // Horizontal justification is stored as an int from 0 to 2, picked from the entries built by
      // HandleHorizontalJustification; the default is 0.
      attDef = new DisconnectedAttributeDefinition( "HorizontalJustification",
            typeof( int ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
            "HorizontalJustificationLabel", string.Empty, string.Empty, 0 );
      attMod = new ObjectAttributeModel( attDef, Element, "HorizontalJustification" );
      // The setters below cast the last item of FieldDefinitions, which is this choice definition
      // just added.
      FieldDefinitions.Add( new ChoiceFieldDefinition( this, attMod, attMod.Name ) );

      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember = "Value";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly = true;
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = new ChoicesDelegate( HandleHorizontalJustification );

      // Vertical justification works the same way, with its choices built by
      // HandleVerticalJustification.
      attDef = new DisconnectedAttributeDefinition( "VerticalJustification",
            typeof( int ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
            "VerticalJustificationLabel", string.Empty, string.Empty, 0 );
      attMod = new ObjectAttributeModel( attDef, Element, "VerticalJustification" );
      FieldDefinitions.Add( new ChoiceFieldDefinition( this, attMod, attMod.Name ) );

      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember = "Value";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly = true;
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = new ChoicesDelegate( HandleVerticalJustification );

      // Rotation is in degrees. Its format string is the Trunc numeric formatter's name in lower
      // case.
      attDef = new DisconnectedAttributeDefinition( "Rotation", typeof( double ),
        StandardNumericFormatters.Trunc.ToString().ToLowerInvariant(), Unit.AngleDegrees, ChoiceValidaterFactory.Current.None(),
        "RotationLabel", string.Empty, string.Empty, 0.0 );
      attMod = new ObjectAttributeModel( attDef, Element, "Rotation" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );

      attDef = new DisconnectedAttributeDefinition( "ShowLeaderLine", typeof( bool ),
        string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
        "ShowLeaderLineLabel", string.Empty, string.Empty, true );
      attMod = new ObjectAttributeModel( attDef, Element, "ShowLeaderLine" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );

      attDef = new DisconnectedAttributeDefinition( "ShowLeaderArrow", typeof( bool ),
        string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
        "ShowLeaderArrowLabel", string.Empty, string.Empty, true );
      attMod = new ObjectAttributeModel( attDef, Element, "ShowLeaderArrow" );
      // This field asks HandleShowLeaderArrowReadOnly whether it is read-only, which ties the
      // arrow to the ShowLeaderLine value.
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );
      ( (FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ReadOnlyDelegate = new ReadOnlyDelegate( HandleShowLeaderArrowReadOnly );

      attDef = new DisconnectedAttributeDefinition( "SetAsDefaults",
        typeof( bool ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
        "SetAsDefaultsLabel", string.Empty, string.Empty, false );
      attMod = new ObjectAttributeModel( attDef, Element, "SetAsDefaults" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );
    }

    
    /// <summary>
    /// Names of the Element properties edited here; a new array is returned on each read.
    /// </summary>
    protected override string[] ElementProperties {
      get { return new string[] { "HorizontalJustification",
                                  "VerticalJustification",
                                  "Rotation",
                                  "ShowLeaderLine",
                                  "ShowLeaderArrow",
                                  "SetAsDefaults" }; }
    }



    /// <summary>
    /// Builds a new list on each call, so the labels come from TextManager.Current at that moment.
    /// The stored values 0, 1 and 2 mean Left, Center and Right.
    /// </summary>
    private IList HandleHorizontalJustification( IFieldDefinition fd, int id ) {
      IList list = new ArrayList();
      list.Add( new DictionaryEntryEx( TextManager.Current["HorizontalJustification_Left"], 0, DictionaryEntryExStringType.Key ) );
      list.Add( new DictionaryEntryEx( TextManager.Current["HorizontalJustification_Center"], 1, DictionaryEntryExStringType.Key ) );
      list.Add( new DictionaryEntryEx( TextManager.Current["HorizontalJustification_Right"], 2, DictionaryEntryExStringType.Key ) );
      return list;
    }

    /// <summary>
    /// Here 0, 1 and 2 mean Bottom, Middle and Top, so the default 0 puts text at the bottom.
    /// </summary>
    private IList HandleVerticalJustification( IFieldDefinition fd, int id ) {
      IList list = new ArrayList();
      list.Add( new DictionaryEntryEx( TextManager.Current["VerticalJustification_Bottom"], 0, DictionaryEntryExStringType.Key ) );
      list.Add( new DictionaryEntryEx( TextManager.Current["VerticalJustification_Middle"], 1, DictionaryEntryExStringType.Key ) );
      list.Add( new DictionaryEntryEx( TextManager.Current["VerticalJustification_Top"], 2, DictionaryEntryExStringType.Key ) );
      return list;
    }

    /// <summary>
    /// Returns true, meaning read-only, while ShowLeaderLine's current value is false. The cast
    /// assumes that value is a boxed bool; null or another type throws. The method is virtual, so
    /// derived models can replace the rule.
    /// </summary>
    protected virtual bool HandleShowLeaderArrowReadOnly( IFieldDefinition fd, int id ) {

      // Setting ShowLeaderArrow to true would be reverted on every save while
      // ShowLeaderLine is false, so ShowLeaderArrow is inhibited entirely
      // whenever ShowLeaderLine is false.

      IBindingFieldDefinition showLeaderLineDef = BindingFieldDefinitionNamed( "ShowLeaderLine" );
      if ( (bool)showLeaderLineDef.Value )
        return false;
      
      return true;
    }

    #endregion
  }

  /// <summary>
  /// Shows one enclosed area element's Area as a read-only number in square feet, with a
  /// fixed-decimal format.
  /// </summary>
  public class CanvasEnclosedAreaElementEditorModel : SingleElementEditorModelBase
  {
    #region Construction, Initialization, and Destruction

    public CanvasEnclosedAreaElementEditorModel( NumericPresentationManager numericPresentationManager, Domain.CanvasEnclosedAreaElement element )
      : base( "CanvasEnclosedAreaElementEditorModel", numericPresentationManager, element ) {
    }

    #endregion
    #region Public properties

    protected override string[] ElementProperties {
      get { return new string[] { "Area" }; }
    }

    #endregion

    protected override void InitializeFieldDefinitions() {
      IAttributeDefinition attDef = new DisconnectedAttributeDefinition( "Area", typeof( double ),
        StandardNumericFormatters.FixedDecimal.ToString().ToLowerInvariant(), Unit.SquareFeet, ChoiceValidaterFactory.Current.None(), "AreaLabel", string.Empty, string.Empty, 0.0 );
      IField attMod = new ObjectAttributeModel( attDef, Element, "Area" );
      // Marked read-only right after it is added, so the area can be seen but not edited.
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );
      ( (FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ReadOnly = true;
    }
  }

  /// <summary>
  /// A table of layers held by the element manager, one row per layer. Rows can't be added or
  /// removed, and column width is the only layout change users may make.
  /// </summary>
  public class CanvasLayerElementManagerTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
  {
    //******************************************************************

    #region Construction, Initialization, and Destruction

    public CanvasLayerElementManagerTableEditorModel( IObjectListManager amanager, NumericPresentationManager anpm )
      : base( "CanvasLayerElementManagerTableEditorModel", amanager, anpm ) {
      // The columns refer to field definitions by name, so the layer fields must already exist
      // when this runs.
      InitializeColumnDefinitions();
    }

    #endregion

    #region Relationships

    /// <summary>
    /// Rows are labelled by 1-based number; row index 0 shows as "1".
    /// </summary>
    public string GetRowLabelAt( int aindex ) {
      return ( aindex + 1 ).ToString();
    }

    public override bool AllowNew {
      get {
        return false;
      }
      // The setter discards the value, so assigning true still leaves the getter returning false.
      set {
      }
    }

    public override bool AllowRemove {
      get {
        return false;
      }
      // Ignored like AllowNew's setter; removal stays off.
      set {
      }
    }

    /// <summary>
    /// Created on first access and kept for later readers.
    /// </summary>
    public IList ColumnDefinitions {
      get {
        if ( m_listColumnDefinitions == null ) {
          m_listColumnDefinitions = new ArrayList();
        }
        return m_listColumnDefinitions;
      }
    }

    public bool SupportsColumnLabelEditing {

      get { return false; }
    }

    public bool SupportsColumnReordering {

      get { return false; }
    }

    public bool SupportsColumnWidthResizing {

      get { return true; }
    }

    public bool SupportsRowHeightResizing {

      get { return false; }
    }

    public bool SupportsRowReordering {

      get { return false; } // Do not allow user to reorder layer visibilities.
    }

    public bool SupportsSorting {

      get { return false; }
    }

    #endregion

    //******************************************************************

    #region Private Methods

    protected override void InitializeFieldDefinitions() {
      // ----- Label -----
      // Label is read-only, since it is initialized when layers are created,
      // and the user should not be allowed to change them.
      IAttributeDefinition attDef = null;
      IField attMod = null;

      // Label's default is string.Empty.
      attDef = new DisconnectedAttributeDefinition( "Label",
       typeof( string ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
       "LabelLabel", string.Empty, string.Empty, string.Empty );
      attMod = new ObjectListAttributeModel( attDef, (IObjectListManager)ElementManager, "Label" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );
      ( (FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ReadOnly = true;

      attDef = new DisconnectedAttributeDefinition( "IsVisible",
        typeof( bool ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
        "IsVisibleLabel", string.Empty, string.Empty, true );
      attMod = new ObjectListAttributeModel( attDef, (IObjectListManager)ElementManager, "IsVisible" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );

      attDef = new DisconnectedAttributeDefinition( "IsActive",
        typeof( bool ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
        "IsActiveLabel", string.Empty, string.Empty, true );
      attMod = new ObjectListAttributeModel( attDef, (IObjectListManager)ElementManager, "IsActive" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attMod, attMod.Name ) );

      // Color is declared as a string attribute, read and written through
      // CanvasLayerColorAttributeModel and edited with a StringColorFieldDefinition. Its default
      // is a DrawingColor value.
      attDef = new DisconnectedAttributeDefinition( "Color",
        typeof( String ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
        "LayerColorLabel", string.Empty, string.Empty, new DrawingColor( 0, 0, 255, 0 ) );
      attMod = new CanvasLayerColorAttributeModel( attDef, (IObjectListManager)ElementManager, "Color" );
      FieldDefinitions.Add( new StringColorFieldDefinition( this, attMod, attMod.Name ) );
    }

    /// <summary>
    /// Columns appear in the order Label, IsVisible, Color. Their names must match the fields
    /// defined in InitializeFieldDefinitions.
    /// </summary>
    private void InitializeColumnDefinitions() {
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "Label" ), 25 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "IsVisible" ), 15 ) );
      ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "Color" ), 15 ) );
    }
    #endregion

    /// <summary>
    /// Lets the base class apply the value first, then raises DirtyChanged so subscribers learn of
    /// each edit. Nothing is raised when there are no subscribers.
    /// </summary>
    protected override void HandleValueSet( FieldDefinitionBase afielddefinitionbase ) {
      base.HandleValueSet( afielddefinitionbase );

      if ( DirtyChanged != null ) {
        DirtyChanged( this, EventArgs.Empty );
      }
    }

    /// <summary>
    /// Raised with EventArgs.Empty after each value set that passes through HandleValueSet.
    /// </summary>
    public event EventHandler DirtyChanged;

    //******************************************************************

    #region Private variables

    private IList m_listColumnDefinitions;

    #endregion

  }
}
