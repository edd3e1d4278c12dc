/*
 * Editor model for the nearest node load build method. It holds the node layer, its ID field and a
 * use-previous-run flag, and through its base class the billing meter layer and usage settings.
 * InitializeDefaultValues either picks the first point layers and fields of the active data set
 * when there is no stored NearestNode, or copies the stored values and refreshes the billing meter
 * file through its proxy. InitializeFieldDefinitionsImpl binds field definitions to these
 * properties. The node ID choices come from NodeFieldList, which lists the integer fields of the
 * current node layer.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Adapting
{
	/// <summary>
	/// NearestNodeModel
	/// </summary>
	public class NearestNodeModel : CustomMeterDataLoadBuilderModelBase
	{
    #region Member Variables

    private bool   m_UsePreviousRun = false;
    private string m_strNodes = string.Empty;
    private string m_strNodeIDField = string.Empty;

    #endregion

    #region Constructors

    /// <summary>
    /// Passing null data makes Data null, which sends InitializeDefaultValues down the first-layer
    /// default path.
    /// </summary>
    public NearestNodeModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm, InputDataContext acontext)
      : this(null,amanager,anpm,acontext)
    {}

    public NearestNodeModel(NearestNode adata, IDisconnectedElementManager amanager, 
      NumericPresentationManager anpm, InputDataContext acontext)
      : base(adata,"NearestNodeModel",amanager,anpm,acontext)
    {}
    #endregion

    #region Public Methods

    public override void Dispose()
    {
      base.Dispose();
    }
    #endregion

    #region Public Abstract Properties
    /// <summary>
    /// Returns the <see cref="LoadBuilderMethods"/> value for This method.
    /// </summary>
    public override LoadBuilderMethods LoadBuilderMethodType
    {
      get
      {
        return LoadBuilderMethods.NearestNode;
      }
    }

    public override int ElementTypeID
    {
      get{return 2;}
    }

    /// <summary>
    /// The getter reads base.Label and the setter goes through SetLabel, so both work on the same
    /// stored label.
    /// </summary>
    public string LoadBuildLabel
    {
      get
      {
        return base.Label;
      }
      set
      {
        SetLabel(value);
      }
    }

    public string LoadBuildTypeLabel
    {
      get
      {
        return TextManager.Current["nearestNodeMethod"];
      }
    }

    public string NodesLayer
    {
      get
      {
        return m_strNodes;
      }
      set
      {
        m_strNodes = value;
      }
    }

    public string NodeIDField
    {
      get
      {
        return m_strNodeIDField;
      }
      set
      {
        m_strNodeIDField = value;
      }
    }

    public bool UsePreviousRun
    {
      get
      {
        return m_UsePreviousRun;
      }
      set
      {
        m_UsePreviousRun = value;
      }
    }
    #endregion

    #region Protected Methods

    protected override void InitializeDefaultValues()
    {
      if(Data == null)
      {
        // Both layers default to the first point layer of the active data set, so they can end up
        // as the same layer.
        NodesLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Point, Context.ActiveEnumDataset);
        BillingMeterLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Point, Context.ActiveEnumDataset);

        // An empty layer name skips the field lookup, leaving NodeIDField and UsageField as they
        // were.
        if(NodesLayer != string.Empty)
          NodeIDField = LoadBuilderLibrary.FirstFieldForLayer(NodesLayer, FieldDataType.Integer, "ElementId", Context.ActiveEnumDataset);

        if(BillingMeterLayer != string.Empty)
        {
          UsageField = LoadBuilderLibrary.FirstFieldForLayer(BillingMeterLayer, FieldDataType.Real, Context.ActiveEnumDataset);
        }
      }
      else
      {
        SetLabel(Data.Label);
        NodesLayer = Data.NodesLayer;
        NodeIDField = Data.NodeIDField;

        // Always reset to false when stored data is loaded, rather than read from Data.
        UsePreviousRun = false;
        // Null or empty field names are replaced with the localized None text.
        LoadTypeField = (Data.LoadTypeField == null || Data.LoadTypeField == string.Empty) ? TextManager.Current["None"] : Data.LoadTypeField;
        UsageField = (Data.UsageField == null || Data.UsageField == string.Empty) ? TextManager.Current["None"] : Data.UsageField;
        UsageFieldFlowUnit = UnitConversionManager.Current.UnitAt(Data.UsageFieldFlowUnit);
        BillingMeterLayerProxy = Data.BillingMeterLayerProxy;
        // When a proxy exists, its local file must be up to date, or loading stops with
        // DoNotShowException. Otherwise the billing meter layer becomes the proxy's local file
        // name.
        if(BillingMeterLayerProxy != null)
        {
          //Assumes that this check makes sure that the local file is up to date already.
          if(!BillingMeterLayerProxy.EnsureFileIsUpToDate())
            throw new DoNotShowException(); //Just in case someone does catch this later, we wouldn't want to overwrite download succeeded value.
          BillingMeterLayer = BillingMeterLayerProxy.LocalFileName;
        }
        // Normalizes a null layer to empty, matching the empty-string checks used on layer names
        // in this class.
        if(BillingMeterLayer == null)
          BillingMeterLayer = string.Empty;
      }
    }

    protected override void InitializeFieldDefinitionsImpl()
    {
      // The base definitions come first, then label, nodes layer, node ID choice, billing meter
      // layer and the previous-run flag, in that order.
      base.InitializeFieldDefinitionsImpl();

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
        new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadBuildLabel,typeof(string),"label"),
        this, LoadBuilderFieldNames.LoadBuildLabel)));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
        new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodesLayer,typeof(string),"label",Unit.None,null,"pointLayer",string.Empty, string.Empty, NodesLayer),
        this, LoadBuilderFieldNames.NodesLayer)));

      IField nodeIDField = new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodeIDField,typeof(string),"layerFields",Unit.None,null,
        LoadBuilderFieldNames.NodeIDField,string.Empty,string.Empty, NodeIDField),
        this, LoadBuilderFieldNames.NodeIDField);

      // NodeFieldList is passed as the list source, so the choices come from whatever NodesLayer
      // holds when the list is requested.
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(nodeIDField.Name,this,nodeIDField,NodeFieldList, true));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
        new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.BillingMeterLayer,typeof(string),"label",Unit.None,null,"billingmeter",string.Empty, string.Empty, BillingMeterLayer),
        this, LoadBuilderFieldNames.BillingMeterLayer)));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
        new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.UsePreviousRun,typeof(bool),"bool",Unit.None,null,LoadBuilderFieldNames.UsePreviousRun, string.Empty, string.Empty, false),
        this, LoadBuilderFieldNames.UsePreviousRun)));
    }
    #endregion

    #region Private Methods

    private IList NodeFieldList(IFieldDefinition afd, int aintIndexOrPosition)
    {
      // While Initializing is true, no list is offered.
      if(Initializing)
        return null;

      string strLayer = NodesLayer;
      IList list;

      // An empty or missing node layer gives a single None entry.
      if(strLayer == string.Empty || !LoadBuilderLibrary.LayerExists(strLayer))
      {
        IList lst = new ArrayList(1);
        lst.Add(TextManager.Current["None"]);
        return lst;
      }
      else
      {
        list = LoadBuilderLibrary.Fields
          (strLayer, new FieldDataType[]{FieldDataType.Integer}, Context.ActiveEnumDataset);

        // With no integer fields, None is added to the list. Otherwise an unset NodeIDField takes
        // the first field, so building the list can change NodeIDField.
        if(list.Count == 0)
          list.Add(TextManager.Current["None"]);
        else if(NodeIDField == string.Empty || NodeIDField == null)
          NodeIDField = (string) list[0];

        return list;
      }
    }

    #endregion

    #region Private Properties

    private NearestNode Data
    {
      get
      {
        // Casts the stored method object; it is null when the model was built without data.
        return (NearestNode) LoadBuilderMethod;
      }
    }

    #endregion
  }
}
