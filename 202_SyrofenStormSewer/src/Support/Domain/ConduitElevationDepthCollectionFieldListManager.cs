/*
 * Manages the rows of a conduit's elevation and depth table on top of ObjectListManagerBase. Each
 * row is a ConduitElevationDepthElement object created by NewElement. The constructor runs
 * InitializeFields, which defines eight column models in a fixed order: RowLabel, Invert, Ground,
 * Crown, Cover, Depth, HydraulicGradeIn and EGL. Each model is bound to this manager and to the
 * element property of the same name. SupportedFields returns that ordered collection, and Field
 * looks up a column model by its name.
 */
namespace Syrofen.StormSewer.Support.Domain {
  using System;
  using System.Collections;

  using Syrofen.Domain;
  using Syrofen.Domain.StormSewer.Library;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Support;
  using Syrofen.StormSewer.Library;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  /// <summary>
  /// Summary description for ConduitElevationDepthCollectionFieldListManager.
  /// </summary>
  public class ConduitElevationDepthCollectionFieldListManager : ObjectListManagerBase, ICollectionFieldListManager {

    #region Construction
    public ConduitElevationDepthCollectionFieldListManager() {
      InitializeFields();

    }
    #endregion

    #region IInsertableCollectionPropertyManager implementation
    public int Insert(int index) {
      return 0;
    }
    #endregion
    
    #region ILibraryFieldListOwner implementation

    /// <summary>
    /// Returns the live collection built in the constructor, not a copy, so callers see the column
    /// order RowLabel through EGL.
    /// </summary>
    public override FieldCollection SupportedFields() {
      return Fields;
    }

    #endregion

    #region IFieldListManager implementation

    /// <summary>
    /// A Hashtable lookup, so an unknown name yields null instead of throwing.
    /// </summary>
    public IField Field(string name) {
      return (IField)FieldMap[name];
    }
    #endregion

    #region IDomainElementAttributeListManager implementation

    /// <summary>
    /// Removes every element row held by the base class; the column definitions stay in place.
    /// </summary>
    public void Clear() {
      this.Elements().Clear();
    }

    #endregion

    #region Abstract members
    /// <summary>
    /// ElementType and NewElement tell the base class which object type to create for each new row.
    /// </summary>
    public override Type ElementType {
      get {
        return typeof(ConduitElevationDepthElement);
      }
    }

    protected override object NewElement(object[] aarrayArgs) {
      return new ConduitElevationDepthElement();
    }

    /// <summary>
    /// Does nothing, so a new row keeps the element's own field defaults: a null RowLabel and 0.0
    /// for every double.
    /// </summary>
    protected override void SetDefaultValues(int aiPosition) {
     }
    #endregion

    #region Implementation

    /// <summary>
    /// Both containers are created before any Add call, because the Fields and FieldMap properties
    /// only read these fields and would otherwise be null; capacity 8 matches the eight columns
    /// below.
    /// </summary>
    private void InitializeFields() {
      m_fields = new FieldCollection(8);
      m_fieldMap = new Hashtable(8);

      DisconnectedAttributeDefinition disconnectedAttributeDefinition = null;
      ObjectListAttributeModel field = null;

      // The only text column: it has Unit.None and an empty default, and its label key is the
      // plain name.
      disconnectedAttributeDefinition = new DisconnectedAttributeDefinition("RowLabel", 
        typeof(string),
        string.Empty,
        Unit.None, 
        ChoiceValidaterFactory.Current.None(),
        "RowLabel",
        string.Empty,
        string.Empty,
        string.Empty
        );
      
      field = new ObjectListAttributeModel(disconnectedAttributeDefinition, this, "RowLabel");
      Fields.Add(field);
      FieldMap.Add(field.Name, field);

      // Every numeric column from here on uses the same pattern: a double stored in feet, the
      // ElevationDepth numeric formatter, no choice validation and a default of 0.0. Only the
      // name, the label key and the bound property change.
      disconnectedAttributeDefinition = new DisconnectedAttributeDefinition("Invert", typeof(double), 
        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElevationDepth),
        Unit.Feet, 
        ChoiceValidaterFactory.Current.None(), 
        "ElevationDepths_Invert",
        string.Empty,
        string.Empty,
        0.0d
        );
      
      field = new ObjectListAttributeModel(disconnectedAttributeDefinition, this, "Invert");
      Fields.Add(field);
      FieldMap.Add(field.Name, field);

      disconnectedAttributeDefinition = new DisconnectedAttributeDefinition("Ground", typeof(double), 
        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElevationDepth),
        Unit.Feet, 
        ChoiceValidaterFactory.Current.None(), 
        "ElevationDepths_Ground",
        string.Empty,
        string.Empty,
        0.0d
        );
      
      field = new ObjectListAttributeModel(disconnectedAttributeDefinition, this, "Ground");
      Fields.Add(field);
      FieldMap.Add(field.Name, field);

      disconnectedAttributeDefinition = new DisconnectedAttributeDefinition("Crown", typeof(double), 
        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElevationDepth),
        Unit.Feet, 
        ChoiceValidaterFactory.Current.None(), 
        "ElevationDepths_Crown",
        string.Empty,
        string.Empty,
        0.0d
        );
      
      field = new ObjectListAttributeModel(disconnectedAttributeDefinition, this, "Crown");
      Fields.Add(field);
      FieldMap.Add(field.Name, field);

      disconnectedAttributeDefinition = new DisconnectedAttributeDefinition("Cover", typeof(double), 
        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElevationDepth),
        Unit.Feet, 
        ChoiceValidaterFactory.Current.None(), 
        "ElevationDepths_Cover",
        string.Empty,
        string.Empty,
        0.0d
        );
      
      field = new ObjectListAttributeModel(disconnectedAttributeDefinition, this, "Cover");
      Fields.Add(field);
      FieldMap.Add(field.Name, field);



      disconnectedAttributeDefinition = new DisconnectedAttributeDefinition("Depth", typeof(double), 
        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElevationDepth),
        Unit.Feet, 
        ChoiceValidaterFactory.Current.None(), 
        "ElevationDepths_Depth",
        string.Empty,
        string.Empty,
        0.0d
        );
      
      field = new ObjectListAttributeModel(disconnectedAttributeDefinition, this, "Depth");
      Fields.Add(field);
      FieldMap.Add(field.Name, field);



      // The label key here is ElevationDepths_HydraulicGrade and does not end in the field name,
      // unlike the other columns.
      disconnectedAttributeDefinition = new DisconnectedAttributeDefinition("HydraulicGradeIn", typeof(double), 
        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElevationDepth),
        Unit.Feet, 
        ChoiceValidaterFactory.Current.None(), 
        "ElevationDepths_HydraulicGrade",
        string.Empty,
        string.Empty,
        0.0d
        );
      
      field = new ObjectListAttributeModel(disconnectedAttributeDefinition, this, "HydraulicGradeIn");
      Fields.Add(field);
      FieldMap.Add(field.Name, field);

      disconnectedAttributeDefinition = new DisconnectedAttributeDefinition("EGL", typeof(double), 
        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ElevationDepth),
        Unit.Feet, 
        ChoiceValidaterFactory.Current.None(), 
        "ElevationDepths_EGL",
        string.Empty,
        string.Empty,
        0.0d
        );
      
      field = new ObjectListAttributeModel(disconnectedAttributeDefinition, this, "EGL");
      Fields.Add(field);
      FieldMap.Add(field.Name, field);


    }

    #endregion


    #region Private member variables

    /// <summary>
    /// Fields keeps the order in which the columns were added, and FieldMap gives lookup by name;
    /// InitializeFields fills both in step.
    /// </summary>
    private FieldCollection m_fields;
    private IDictionary m_fieldMap;
    private FieldCollection Fields { get { return m_fields; } }
    private IDictionary FieldMap { get { return m_fieldMap; } }
    #endregion

  }
}
