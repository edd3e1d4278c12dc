/*
 * Adapts a proportional-distribution-by-area load-build method for editing. The service area
 * layer, its manhole field and the label are kept here. The flow boundary layer, flow field,
 * boundary field, flow unit and their proxies are inherited from the area water-use base class.
 * Initialization either picks the first polygon layer for both layers, with the first text and
 * real fields, or copies stored settings after bringing file proxies up to date. Field definitions
 * add label, service area, manhole choice, flow boundary layer and boundary choice after those
 * from the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;


namespace Syrofen.LoadBuilder.Adapting
{
  public class PropDistributionByAreaModel : AreaWaterUseDataLoadBuilderModelBase
  {
    #region PropDistributionByAreaModel

    public PropDistributionByAreaModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm
      , InputDataContext acontext)
      :this(null, amanager, anpm, acontext)
    {
    }

    public PropDistributionByAreaModel(ProportionalDistributionByArea adata, IDisconnectedElementManager amanager
      , NumericPresentationManager anpm, InputDataContext acontext)
      : base(adata, "PropDistributionByAreaModel", amanager, anpm, acontext)
    {
    }


    /// <summary>to be called when this object is no longer in use</summary>
    public override void Dispose()
    {
      base.Dispose();
    }

    public override LoadBuilderMethods LoadBuilderMethodType
    {
      get
      {
        return LoadBuilderMethods.ProportionalDistributionByArea;
      }
    }

    /// <summary>To allow us to address created objects of the same type out of multiple such types</summary>
    public override int ElementTypeID
    {
      get
      {
        return 5;
      }
    }

    /// <summary>To allow us to read/set the label property (and others as needed)</summary>
    public string LoadBuildLabel
    {
      get
      {
        return Label;
      }
      set
      {
        // Writes go through SetLabel, not a field, so the base class handles the change.
        SetLabel(value);
      }
    }

    /// <summary>To display a label for the choice in the UI</summary>
    public string LoadBuildTypeLabel
    {
      get
      {
        return TextManager.Current["propDistributionByArea"];
      }
    }

    private string m_strServiceArea = String.Empty;
    
    /// <summary>
    /// Gets or sets the <see cref="ServiceAreaLayer"/> property
    /// </summary>
    public string ServiceAreaLayer
    {
      get
      {
        return m_strServiceArea;
      }
      set
      {
        m_strServiceArea = value;
        // InitializeFields runs on every assignment, including those made during
        // InitializeDefaultValues.
        InitializeFields();
      }
    }

    private ProjectWiseFacade.IFileProxy m_serviceAreaLayerProxy;

    /// <summary>
    /// Gets or sets the <see cref="ServiceAreaLayerProxy"/> property. 
    /// </summary>
    public ProjectWiseFacade.IFileProxy ServiceAreaLayerProxy
    {
      get
      {
        return m_serviceAreaLayerProxy;
      }
      set
      {
        m_serviceAreaLayerProxy = value;
      }
    }

    private string m_strManholeField = String.Empty;
    
    /// <summary>
    /// Gets or sets the <see cref="ManholeField"/> property. 
    /// </summary>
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

    private Unit m_FlowUnit = Unit.GPM;

    #endregion

    #region Initialization

    protected override void InitializeDefaultValues()
    {
      if (null == Data)
      {
        // Both layers default to the first polygon layer in the active dataset. An empty name
        // means no such layer, and the field lookups below are skipped.
        ServiceAreaLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Polygon
          , Context.ActiveEnumDataset);
        FlowBoundaryLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Polygon
          , Context.ActiveEnumDataset);

        if (ServiceAreaLayer != String.Empty)
          ManholeField = LoadBuilderLibrary.FirstFieldForLayer(ServiceAreaLayer
            , FieldDataType.Text, Context.ActiveEnumDataset);

        if (FlowBoundaryLayer != String.Empty)
        {
          // On the boundary layer, the first real field becomes the flow field and the first text
          // field becomes the boundary field.
          FlowField = LoadBuilderLibrary.FirstFieldForLayer(FlowBoundaryLayer
            , FieldDataType.Real, Context.ActiveEnumDataset);
          BoundaryField = LoadBuilderLibrary.FirstFieldForLayer(FlowBoundaryLayer
            , FieldDataType.Text, Context.ActiveEnumDataset);
        }
      }
      else
      {
        SetLabel(Data.Label);
        ManholeField = Data.ManholeField;
        FlowField = Data.FlowField;
        BoundaryField = Data.BoundaryField;
        // The stored unit is turned back into a Unit through UnitConversionManager.
        FlowUnit = UnitConversionManager.Current.UnitAt(Data.FlowUnit);
        ServiceAreaLayerProxy = Data.ServiceAreaLayerProxy;
        if (null != ServiceAreaLayerProxy)
        {
          // If the proxied file cannot be brought up to date, DoNotShowException ends
          // initialization before the local file name is used.
          if (ServiceAreaLayerProxy.EnsureFileIsUpToDate() == false)
          {
            throw new DoNotShowException();
          }
          // Assigning the local file name also reruns InitializeFields through the setter.
          ServiceAreaLayer = ServiceAreaLayerProxy.LocalFileName;
        }
        FlowBoundaryLayerProxy = Data.FlowBoundaryLayerProxy;
        if (null != FlowBoundaryLayerProxy)
        {
          if (FlowBoundaryLayerProxy.EnsureFileIsUpToDate() == false)
          {
            throw new DoNotShowException();
          }
          FlowBoundaryLayer = FlowBoundaryLayerProxy.LocalFileName;
        }
        // Names taken from proxies may be null. Later checks compare against String.Empty, so null
        // is normalized here.
        if (null == FlowBoundaryLayer)
          FlowBoundaryLayer = String.Empty;
        if (null == ServiceAreaLayer)
          ServiceAreaLayer = String.Empty;
      }
    }

    protected override void InitializeFieldDefinitionsImpl()
    {
      // The base class's definitions are added before this model's own fields.
      base.InitializeFieldDefinitionsImpl();

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this
        , new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadBuildLabel
        , typeof(string), "label"), this, LoadBuilderFieldNames.LoadBuildLabel)));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ServiceAreaLayer, typeof(string)
        , "label", Unit.None, null, "servicearea", String.Empty, String.Empty, ServiceAreaLayer)
        , this, LoadBuilderFieldNames.ServiceAreaLayer)));

      IField f = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ManholeField, typeof(string)
        , "layerFields", Unit.None, null, LoadBuilderFieldNames.ManholeField, string.Empty, string.Empty
        , ManholeField), this, LoadBuilderFieldNames.ManholeField);
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, f
        , new ChoicesDelegate(ManholeFieldList), true));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.FlowBoundaryLayer, typeof(string)
        , "pointLayer", Unit.None, null, "flowboundarylayer", string.Empty
        , string.Empty, FlowBoundaryLayer)
        , this, LoadBuilderFieldNames.FlowBoundaryLayer)));

      f = new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.BoundaryField
        , typeof(string), "layerFields", Unit.None, null, "boundaryfield", string.Empty, string.Empty
        , BoundaryField), this, LoadBuilderFieldNames.BoundaryField);
      // Boundary field options come from BoundaryFieldList, inherited from the base class.
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, f
        , new ChoicesDelegate(BoundaryFieldList), true));
    }

    #endregion

    #region data from tables as IEnumerables to add to FieldDefinitions

    /// <summary>
    /// Returns the service area layer's text and real fields, or a single localized None entry when
    /// the layer is unset, missing or has no such fields. As a side effect, an empty ManholeField
    /// is set to the first field returned.
    /// </summary>
    public IList ManholeFieldList(IFieldDefinition afd, int aintIdOrPosition)
    {
      string strLayer = ServiceAreaLayer;
      if (strLayer == String.Empty || !LoadBuilderLibrary.LayerExists(strLayer))
      {
        IList listNone = new ArrayList(1);
        listNone.Add(TextManager.Current["None"]);
        return listNone;
      }

      IList list = LoadBuilderLibrary.Fields(strLayer, new FieldDataType[]
        { FieldDataType.Text, FieldDataType.Real }, Context.ActiveEnumDataset);

      if (list.Count == 0)
        list.Add(TextManager.Current["None"]);
      else if (ManholeField == String.Empty || ManholeField == null)
        ManholeField = (string)list[0];

      return list;
    }

    #endregion

    private ProportionalDistributionByArea Data
    {
      get
      {
        // InitializeDefaultValues treats a null result as having no stored settings to copy.
        return (ProportionalDistributionByArea)LoadBuilderMethod;
      }
    }
  }
}
