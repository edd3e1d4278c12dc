/*
 * Holds the user-editable settings of a property connection nearest link load build: a link layer
 * and its ID field, and a property connection node layer and its ID field, exposed as field
 * definitions with choice lists for the two ID fields. Field definition setup first runs
 * InitializeDefaultValues, which either picks the first polyline and first point layer of the
 * active dataset or copies the saved method's values. The choice callbacks return null during
 * initialization and otherwise list the integer fields of the chosen layer, defaulting an unset ID
 * field to the first entry.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Adapting
{
  public class PropertyConnectionNearestLinkModel : LoadBuildMethodModelBase
  {
    #region Constructors

    public PropertyConnectionNearestLinkModel(IDisconnectedElementManager amanager
      , NumericPresentationManager anpm
      , InputDataContext acontext) : base(null, "PropertyConnectionNearestLinkModel", amanager, anpm, acontext)
    {
    }

    public PropertyConnectionNearestLinkModel(PropertyConnectionNearestLink adata, IDisconnectedElementManager amanager,
      NumericPresentationManager anpm, InputDataContext acontext)
      : base(adata, "CustomerNearestNodeModel", amanager, anpm, acontext)
    {
    }

    #endregion

    #region Properties

    public string LinkLayerField
    {
      get { return m_strLinkLayerField; }
      set { m_strLinkLayerField = value; }
    }

    public string LinkIDField
    {
      get { return m_strLinkIDField; }
      set { m_strLinkIDField = value; }
    }

    public string PropertyConnectionNodeLayerField
    {
      get { return m_strPropertyConnectionNodeLayerField; }
      set { m_strPropertyConnectionNodeLayerField = value; }
    }

    public string PropertyConnectionNodeIDField
    {
      get { return m_strPropertyConnectionNodeIDField; }
      set { m_strPropertyConnectionNodeIDField = value; }
    }

    public override LoadBuilderMethods LoadBuilderMethodType { get { return LoadBuilderMethods.PropertyConnectionNearestLink; } }

    public override int ElementTypeID { get { return 15; } }

    #endregion

    /// <summary>
    /// InitializeDefaultValues runs before any definition is built, so the property values passed
    /// into the attribute definitions below already hold the defaults or the saved values.
    /// </summary>
    protected override void InitializeFieldDefinitionsImpl()	
    {
      base.InitializeFieldDefinitions();

      InitializeDefaultValues();

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LinkLayerField,
        typeof(string), "label", Unit.None, null, "pointLayer",
        String.Empty, String.Empty, LinkLayerField),
        this, LoadBuilderFieldNames.LinkLayerField)));

      IField linkIDField = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LinkIDField
        , typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.LinkIDField,
        String.Empty, String.Empty, LinkIDField),
        this, LoadBuilderFieldNames.LinkIDField);

      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(linkIDField.Name
        , this, linkIDField, LinkIDFieldList, true));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PropertyConnectionNodeLayerField,
        typeof(string), "label", Unit.None, null, "pointLayer",
        String.Empty, String.Empty, PropertyConnectionNodeLayerField),
        this, LoadBuilderFieldNames.PropertyConnectionNodeLayerField)));

      IField propertyConnectionNodeIDField = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PropertyConnectionNodeIDField
        , typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.PropertyConnectionNodeIDField,
        String.Empty, String.Empty, PropertyConnectionNodeIDField),
        this, LoadBuilderFieldNames.PropertyConnectionNodeIDField);

      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(propertyConnectionNodeIDField.Name
        , this, propertyConnectionNodeIDField, PropertyConnectionNodeFieldList, true));
    }

    /// <summary>
    /// With no saved method (Data null), the link layer defaults to the first polyline layer and
    /// the node layer to the first point layer, each ID field being looked up with "ElementId"
    /// passed to FirstFieldForLayer; otherwise the label and the four values are copied from Data.
    /// </summary>
    protected override void InitializeDefaultValues()
    {
      if (Data == null)
      {
        LinkLayerField = LoadBuilderLibrary.FirstLayerByType(
          DomainElementShapeType.Polyline, Context.ActiveEnumDataset);

        // The ID lookup is skipped for an empty layer name, leaving the ID field at its current
        // value.
        if (LinkLayerField != String.Empty)
        {
          LinkIDField = LoadBuilderLibrary.FirstFieldForLayer(
            LinkLayerField, FieldDataType.Integer, "ElementId", Context.ActiveEnumDataset);
        }

        PropertyConnectionNodeLayerField = LoadBuilderLibrary.FirstLayerByType(
          DomainElementShapeType.Point, Context.ActiveEnumDataset);

        if (PropertyConnectionNodeLayerField != String.Empty)
        {
          PropertyConnectionNodeIDField = LoadBuilderLibrary.FirstFieldForLayer(
            PropertyConnectionNodeLayerField, FieldDataType.Integer, "ElementId", Context.ActiveEnumDataset);
        }
      }
      else
      {
        // Layer names are copied straight from the saved method, with no file proxy refresh.
        SetLabel(Data.Label);
        LinkLayerField = Data.LinksLayerField;
        LinkIDField = Data.LinksIDField;
        PropertyConnectionNodeLayerField = Data.PropertyConnectionsLayerField;
        PropertyConnectionNodeIDField = Data.PropertyConnectionsIDField;
      }
    }

    /// <summary>
    /// Returns null while Initializing, before any layer lookup. A blank or missing node layer
    /// yields a one-item list with the "None" text from TextManager; otherwise the layer's integer
    /// fields are listed, "None" is appended when there are none, and an unset
    /// PropertyConnectionNodeIDField is set to the first field.
    /// </summary>
    private IList PropertyConnectionNodeFieldList(IFieldDefinition afd, Int32 aintIndexOrPosition)
    {
      if (Initializing)
        return null;

      string strLayerName = PropertyConnectionNodeLayerField;
      if (strLayerName == String.Empty || !LoadBuilderLibrary.LayerExists(strLayerName))
      {
        IList errorMessage = new ArrayList(1);
        errorMessage.Add(TextManager.Current["None"]);
        return errorMessage;
      }
      IList list = LoadBuilderLibrary.Fields(strLayerName,
        new FieldDataType[] { FieldDataType.Integer }, Context.ActiveEnumDataset);
      if (list.Count == 0)
      {
        list.Add(TextManager.Current["None"]);
      }
      else if (PropertyConnectionNodeIDField == String.Empty || PropertyConnectionNodeIDField == null)
      {
        PropertyConnectionNodeIDField = (String)list[0];
      }
      return list;
    }

    /// <summary>
    /// Follows the same steps as PropertyConnectionNodeFieldList for the link layer, except that
    /// the fields come from MultipleLayerFields instead of Fields; with integer fields [ElementId,
    /// PipeNo] and LinkIDField empty, LinkIDField becomes ElementId.
    /// </summary>
    private IList LinkIDFieldList(IFieldDefinition afd, Int32 aintIndexOrPosition)
    {
      if (Initializing)
        return null;

      string strLayerName = LinkLayerField;
      if (strLayerName == String.Empty || !LoadBuilderLibrary.LayerExists(strLayerName))
      {
        IList errorMessage = new ArrayList(1);
        errorMessage.Add(TextManager.Current["None"]);
        return errorMessage;
      }
      IList list = LoadBuilderLibrary.MultipleLayerFields(strLayerName,
        new FieldDataType[] { FieldDataType.Integer }, Context.ActiveEnumDataset);
      if (list.Count == 0)
      {
        list.Add(TextManager.Current["None"]);
      }
      else if (LinkIDField == String.Empty || LinkIDField == null)
      {
        LinkIDField = (String)list[0];
      }
      return list;
    }


    /// <summary>
    /// Null whenever LoadBuilderMethod is null, which selects the default branch of
    /// InitializeDefaultValues; a method of another type makes the cast throw InvalidCastException.
    /// </summary>
    private PropertyConnectionNearestLink Data { get { return ((PropertyConnectionNearestLink)LoadBuilderMethod); } }

    /// <summary>
    /// These four start empty, so an unset choice is String.Empty, the value that the choice
    /// callbacks and the default lookups test for.
    /// </summary>
    private string m_strLinkLayerField = String.Empty;
    private string m_strLinkIDField = String.Empty;
    private string m_strPropertyConnectionNodeLayerField = String.Empty;
    private string m_strPropertyConnectionNodeIDField = String.Empty;
  }
}
