/*
 * Editor model for the equal flow distribution load build method. It adds a point layer for
 * manholes and its integer id field to the base model's flow boundary layer, flow field and flow
 * unit. Defaults come either from the first point and polygon layers of the active dataset, for a
 * new object, or from the EqualFlowDistribution being edited. The field definitions are the base
 * ones followed by the label, the manhole layer, the manhole field choice, the flow boundary
 * layer, the flow field choice and the flow unit choice.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.LoadBuilder.Adapting
{
  /// <summary>
  /// EditorModel for EqualFlowDistribution LoadBuilder object.
  /// </summary>
  public class EqualFlowDistributionModel : AreaWaterUseDataLoadBuilderModelBase
  {
    #region Constructors

    /// <summary>
    /// This constructor passes null as the adapted data, so InitializeDefaultValues takes its
    /// layer-based defaults path.
    /// </summary>
    public EqualFlowDistributionModel( IDisconnectedElementManager amanager, NumericPresentationManager anpm, InputDataContext acontext )
      : this( null, amanager, anpm, acontext )
    { }

    public EqualFlowDistributionModel( EqualFlowDistribution adata, IDisconnectedElementManager amanager, NumericPresentationManager anpm, InputDataContext acontext )
      : base( adata, "EqualFlowDistribution", amanager, anpm, acontext )
    { }


    #endregion


    #region IDisposable Implemenation

    public override void Dispose()
    {
      base.Dispose();
    }


    #endregion


    #region Public Properties

    public override LoadBuilderMethods LoadBuilderMethodType
    {
      get
      {
        return LoadBuilderMethods.EqualFlowDistribution;
      }
    }

    public override int ElementTypeID
    {
      get
      {
        return 4;
      }
    }
    public string LoadBuildTypeLabel
    {
      get
      {
        return TextManager.Current["equalFlowDistribution"];
      }
    }

    public string ManholesLayer
    {
      get
      {
        return m_strManholes;
      }
      set
      {
        m_strManholes = value;
      }
    }

    public string ManholeField
    {
      get
      {
        return m_strManholeField;
      }
      set
      {
        m_strManholeField = value;
      }
    }


    #endregion


    #region ILoadBuildObject Members

    /// <summary>
    /// Gets/sets the LoadBuildMethod label.
    /// </summary>
    public string LoadBuildLabel
    {
      get
      {
        return Label;
      }
      set
      {
        SetLabel( value );
      }
    }

    #endregion


    #region Protected & Private Methods

    protected override void InitializeDefaultValues()
    {
      // Null data means a new object. Layers and fields are chosen from what the active dataset
      // holds.
      if (Data == null) {
        ManholesLayer = LoadBuilderLibrary.FirstLayerByType( DomainElementShapeType.Point, Context.ActiveEnumDataset );
        FlowBoundaryLayer = LoadBuilderLibrary.FirstLayerByType( DomainElementShapeType.Polygon, Context.ActiveEnumDataset );
        // A manhole field is sought only when a point layer was found. Otherwise ManholeField
        // keeps its empty default.
        if (ManholesLayer != string.Empty) {
          ManholeField = LoadBuilderLibrary.FirstFieldForLayer( ManholesLayer,
              FieldDataType.Integer, "ElementId", Context.ActiveEnumDataset );
        }
        // Only Real fields are candidates for the flow field.
        if (FlowBoundaryLayer != string.Empty) {
          FlowField = LoadBuilderLibrary.FirstFieldForLayer( FlowBoundaryLayer,
              FieldDataType.Real, Context.ActiveEnumDataset );
        }
      }
      else {
        // Initialize to the values of the object being adapted.
        SetLabel( Data.Label );
        ManholesLayer = Data.NodesLayer;
        FlowBoundaryLayer = Data.FlowBoundaryLayer;
        ManholeField = Data.NodeField;
        FlowField = Data.FlowField;
        // The stored unit value is turned into a Unit through UnitConversionManager.
        FlowUnit = UnitConversionManager.Current.UnitAt( Data.FlowUnit );
        FlowBoundaryLayerProxy = Data.FlowBoundaryLayerProxy;
        if (FlowBoundaryLayerProxy != null) {
          // If the proxied file cannot be brought up to date, DoNotShowException stops the model
          // from being set up.
          if (!FlowBoundaryLayerProxy.EnsureFileIsUpToDate()) {
            throw new DoNotShowException();
          }
          // The local copy's file name replaces the layer name copied from Data.
          FlowBoundaryLayer = FlowBoundaryLayerProxy.LocalFileName;
        }
        // A null layer name is turned into an empty string so that comparisons with string.Empty
        // keep working.
        if (FlowBoundaryLayer == null) {
          FlowBoundaryLayer = string.Empty;
        }
      }
    }

    protected override void InitializeFieldDefinitionsImpl()
    {
      // The base definitions are added first, so this model's definitions follow them in
      // FieldDefinitions.
      base.InitializeFieldDefinitionsImpl();

      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, new ObjectAttributeModel(
          new DisconnectedAttributeDefinition( LoadBuilderFieldNames.LoadBuildLabel, typeof( string ), "label" ),
          this, LoadBuilderFieldNames.LoadBuildLabel ) ) );

      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, new ObjectAttributeModel(
          new DisconnectedAttributeDefinition( LoadBuilderFieldNames.ManholesLayer, typeof( string ),
          "pointLayer", Unit.None, null, "Manholeslayer", string.Empty, string.Empty, string.Empty ),
          this, LoadBuilderFieldNames.ManholesLayer ) ) );

      IField manholeFields = new ObjectAttributeModel(
          new DisconnectedAttributeDefinition( LoadBuilderFieldNames.ManholeField, typeof( string ),
          "layerFields", Unit.None, null, LoadBuilderFieldNames.ManholeField, string.Empty, string.Empty, string.Empty ),
          this, LoadBuilderFieldNames.ManholeField );

      // The manhole field choices come from ManholeFieldList, which queries the layer again each
      // time.
      FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New( manholeFields.Name,
          this, manholeFields, new ChoicesDelegate( ManholeFieldList ), true ) );

      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, new ObjectAttributeModel(
          new DisconnectedAttributeDefinition( LoadBuilderFieldNames.FlowBoundaryLayer, typeof( string ),
          "pointLayer", Unit.None, null, "flowboundarylayer", string.Empty, string.Empty, string.Empty ),
          this, LoadBuilderFieldNames.FlowBoundaryLayer ) ) );

      IField flowFields = new ObjectAttributeModel(
          new DisconnectedAttributeDefinition( LoadBuilderFieldNames.FlowField, typeof( string ),
          "layerFields", Unit.None, null, "LoadTypeField", string.Empty, string.Empty, string.Empty ),
          this, LoadBuilderFieldNames.FlowField );

      FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New( flowFields.Name, this, flowFields,
          new ChoicesDelegate( FlowFieldList ), true ) );

      IAttributeDefinition flowunit = new ObjectAttributeModel(
          new DisconnectedAttributeDefinition( LoadBuilderFieldNames.FlowUnit, typeof( Unit ),
          "flowunit", Unit.None, null, LoadBuilderFieldNames.FlowUnit, string.Empty, string.Empty,
          Unit.GPM ), this, LoadBuilderFieldNames.FlowUnit );

      // The flow unit choice is limited to flow units, with GPM as the default.
      FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New( flowunit.Name, this, flowunit, Dimension.Flow ) );
    }

    public IList ManholeFieldList( IFieldDefinition afd, int aintIdOrPosition )
    {
      string layerName = ManholesLayer;
      // With no manhole layer, or a layer that no longer exists, a one-entry "None" list is
      // returned.
      if (layerName == string.Empty || !LoadBuilderLibrary.LayerExists( layerName )) {
        System.Collections.IList emptyList = new System.Collections.ArrayList( 1 );
        emptyList.Add( TextManager.Current["None"] );
        return emptyList;
      }

      // Only Integer fields are listed. This is a fresh list built on every call.
      System.Collections.IList list = LoadBuilderLibrary.Fields( layerName,
          new FieldDataType[] { FieldDataType.Integer }, Context.ActiveEnumDataset );
      if (list.Count == 0) {
        // With no Integer fields, "None" is the only choice and ManholeField is not changed.
        list.Add( TextManager.Current["None"] );
      }
      else if (ManholeField == string.Empty || ManholeField == null) {
        // Example: fields ID and NODE make an empty ManholeField become "ID". A non-empty name
        // that is not in the list is kept.
        ManholeField = (string)list[0];
      }
      return list;
    }

    private EqualFlowDistribution Data
    {
      get
      {
        // This casts the base LoadBuilderMethod to the type being adapted. It is null for a new
        // object.
        return (EqualFlowDistribution)LoadBuilderMethod;
      }
    }


    #endregion


    #region Private Fields

    /// <summary>
    /// Empty strings are the "not chosen" value that InitializeDefaultValues and ManholeFieldList
    /// test for.
    /// </summary>
    private string m_strManholes = string.Empty;
    private string m_strManholeField = string.Empty;

    #endregion
  }
}
