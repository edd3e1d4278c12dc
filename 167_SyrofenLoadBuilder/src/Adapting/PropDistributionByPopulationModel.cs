/*
 * Holds the user-editable settings of a proportional distribution by population load build
 * (service area, flow boundary and population layers, and the fields chosen on each) and exposes
 * them as field definitions, some backed by choice lists. InitializeDefaultValues either picks the
 * first polygon layer and matching fields from the active dataset when there is no saved method,
 * or copies the saved method's values and refreshes its layer file proxies. Setting
 * PopulationLayer rebuilds the two cached field lists that PopulationIDFieldList and
 * LandTypeFieldList hand out, while ManholeFieldList queries the service area layer on every call.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.Adapting
{
  public class PropDistributionByPopulationModel : AreaWaterUseDataLoadBuilderModelBase
  {
    #region Constructors

    public PropDistributionByPopulationModel(IDisconnectedElementManager amanager
        , NumericPresentationManager anpm
        , InputDataContext acontext) : this(null, amanager, anpm, acontext)
    {
    }

    public PropDistributionByPopulationModel(ProportionalDistributionByPopulation adata
        , IDisconnectedElementManager amanager
        , NumericPresentationManager anpm
        , InputDataContext acontext)
      : base(adata, "PropDistributionByPopulationModel", amanager, anpm, acontext)
    {
    }

    #endregion Constructors

    #region System.IDisposable interface
       public override void Dispose() { base.Dispose(); }
    #endregion

    #region Properties

    public override LoadBuilderMethods LoadBuilderMethodType
    {
      get { return LoadBuilderMethods.ProportionalDistributionByPopulation; }
    }

    public override int ElementTypeID { get { return 6; } }

    public string LoadBuildLabel
    {
      get { return Label; }
      set { SetLabel(value); }
    }

    public string LoadBuildTypeLabel
    {
      get
      {
        return TextManager.Current["propDistributionByPopulation"];
      }
    }

    public string ServiceAreaLayer
    {
      get { return m_strServiceArea; }
      set { m_strServiceArea = value; }
    }

    public string ManholeField
    {
      get { return m_strManholeField; }
      set { m_strManholeField = value; }
    }

    /// <summary>
    /// Setting the layer also rebuilds the cached population ID and land type field lists and may
    /// fill PopulationIDField and LandTypeField if they are empty, so the order of assignment
    /// against those properties matters.
    /// </summary>
    public string PopulationLayer
    {
      get { return m_PopulationLayer; }
      set
      {
        m_PopulationLayer = value;
        InitializeField_Population();
      }
    }

    public string PopulationIDField
    {
      get { return m_strPopulationIDField; }
      set { m_strPopulationIDField = value; }
    }

    public string LandTypeField
    {
      get { return m_strLandTypeField; }
      set { m_strLandTypeField = value; }
    }

    public IFileProxy PopulationLayerProxy
    {
      get { return m_populationLayerPWProxy; }
      set { m_populationLayerPWProxy = value; }
    }

    public IFileProxy ServiceAreaLayerProxy
    {
      get { return m_serviceAreaLayerPWProxy; }
      set { m_serviceAreaLayerPWProxy = value; }
    }

    #endregion

    #region Overridden methods

    /// <summary>
    /// With no saved method (Data null), every layer defaults to the first polygon layer of the
    /// active dataset and each field to the first matching field of its layer; otherwise values are
    /// copied from Data, and each non-null layer proxy must be brought up to date first.
    /// </summary>
    protected override void InitializeDefaultValues()
    {
      if (Data == null)
      {
        // All three layers receive the same result: a dataset whose first polygon layer is Parcels
        // gets Parcels as service area, flow boundary and population layer until the user changes
        // them.
        ServiceAreaLayer = LoadBuilderLibrary.FirstLayerByType(
          DomainElementShapeType.Polygon, Context.ActiveEnumDataset);
        FlowBoundaryLayer = LoadBuilderLibrary.FirstLayerByType(
          DomainElementShapeType.Polygon, Context.ActiveEnumDataset);
        PopulationLayer = LoadBuilderLibrary.FirstLayerByType(
          DomainElementShapeType.Polygon, Context.ActiveEnumDataset);

        if (ServiceAreaLayer != string.Empty)
        {
          ManholeField = LoadBuilderLibrary.FirstFieldForLayer(
            ServiceAreaLayer, FieldDataType.Integer, Context.ActiveEnumDataset);
        }
        if (FlowBoundaryLayer != string.Empty)
        {
          FlowField = LoadBuilderLibrary.FirstFieldForLayer(
            FlowBoundaryLayer, FieldDataType.Integer, Context.ActiveEnumDataset);
          BoundaryField = LoadBuilderLibrary.FirstFieldForLayer(
            FlowBoundaryLayer, FieldDataType.Integer, Context.ActiveEnumDataset);
        }
        // The PopulationLayer setter above may already have filled these two from its cached
        // lists; the lookups here overwrite that choice, the ID with the first integer field and
        // the land type with the first text field.
        if (PopulationLayer != string.Empty)
        {
          PopulationIDField = LoadBuilderLibrary.FirstFieldForLayer(
            PopulationLayer, FieldDataType.Integer, Context.ActiveEnumDataset);
          LandTypeField = LoadBuilderLibrary.FirstFieldForLayer(
            PopulationLayer, FieldDataType.Text, Context.ActiveEnumDataset);
        }
      }
      else
      {
        SetLabel(Data.Label);
        // Field names are copied before the layers are set, so when the PopulationLayer setter
        // runs below it keeps the saved PopulationIDField and LandTypeField and only fills
        // whichever of them is empty.
        ManholeField = Data.ManholeField;
        FlowField = Data.FlowIDField;
        BoundaryField = Data.BoundaryField;
        PopulationIDField = Data.PopulationIDField;
        LandTypeField = Data.LandTypeField;
        FlowUnit = UnitConversionManager.Current.UnitAt(Data.FlowUnit);

        // Layer names in this branch come only from proxies; when a proxy is null, the
        // corresponding layer keeps its current value and is then normalised by the null checks
        // that follow.
        FlowBoundaryLayerProxy = Data.FlowBoundaryLayerProxy;
        if (FlowBoundaryLayerProxy != null)
        {
          // A proxy whose file cannot be brought up to date aborts initialisation with
          // DoNotShowException; layers handled earlier in this sequence have already been
          // assigned.
          if (!FlowBoundaryLayerProxy.EnsureFileIsUpToDate())
          {
            throw new DoNotShowException();
          }
          FlowBoundaryLayer = FlowBoundaryLayerProxy.LocalFileName;
        }
        ServiceAreaLayerProxy = Data.ServiceAreaLayerProxy;
        if (ServiceAreaLayerProxy != null)
        {
          if (!ServiceAreaLayerProxy.EnsureFileIsUpToDate())
          {
            throw new DoNotShowException();
          }
          ServiceAreaLayer = ServiceAreaLayerProxy.LocalFileName;
        }

        PopulationLayerProxy = Data.PopulationLayerProxy;
        if (PopulationLayerProxy != null)
        {
          if (!PopulationLayerProxy.EnsureFileIsUpToDate())
          {
            throw new DoNotShowException();
          }
          PopulationLayer = PopulationLayerProxy.LocalFileName;
        }

        // These checks turn a null layer name into an empty string, which the choice-list code
        // tests for; for PopulationLayer the assignment reruns the setter, whose empty-name check
        // returns at once.
        if (FlowBoundaryLayer == null)
        {
          FlowBoundaryLayer = String.Empty;
        }
        if (ServiceAreaLayer == null)
        {
          ServiceAreaLayer = String.Empty;
        }
        if (PopulationLayer == null)
        {
          PopulationLayer = String.Empty;
        }
      }
    }


    /// <summary>
    /// After the base definitions, adds ordinary definitions for the label and the three layers,
    /// and choice definitions for the manhole, boundary, population ID and land type fields, each
    /// pairing an attribute model bound by property name with the callback that lists its options.
    /// </summary>
    protected override void InitializeFieldDefinitionsImpl()
    {
      base.InitializeFieldDefinitionsImpl();

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadBuildLabel, typeof(string), "label")
        , this, LoadBuilderFieldNames.LoadBuildLabel)));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ServiceAreaLayer
        , typeof(string), "label", Unit.None, null, "servicearea",
        String.Empty, String.Empty, ServiceAreaLayer)
        , this, LoadBuilderFieldNames.ServiceAreaLayer)));

      IField manholeField = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ManholeField
        , typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.ManholeField,
        String.Empty, String.Empty, ManholeField),
        this, LoadBuilderFieldNames.ManholeField);

      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(manholeField.Name
        , this, manholeField, ManholeFieldList, true));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.FlowBoundaryLayer
        , typeof(string), "pointLayer", Unit.None, null, "flowboundarylayer",
        String.Empty, String.Empty, FlowBoundaryLayer)
        , this, LoadBuilderFieldNames.FlowBoundaryLayer)));

      IField boundaryField = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.BoundaryField
        , typeof(string), "layerFields", Unit.None, null, "BoundaryField",
        String.Empty, String.Empty, BoundaryField),
        this, LoadBuilderFieldNames.BoundaryField);

      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(boundaryField.Name
        , this, boundaryField, BoundaryFieldList, true));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PopulationLayer
        , typeof(string), "label", Unit.None, null, LoadBuilderFieldNames.PopulationLayer,
        String.Empty, String.Empty, PopulationLayer)
        , this, LoadBuilderFieldNames.PopulationLayer)));

      IField populationIDField = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PopulationIDField
        , typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.PopulationIDField,
        String.Empty, String.Empty, PopulationIDField),
        this, LoadBuilderFieldNames.PopulationIDField);

      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(populationIDField.Name
        , this, populationIDField, PopulationIDFieldList, true));

      IField landTypeField = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LandTypeField
        , typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.LandTypeField,
        String.Empty, String.Empty, LandTypeField),
        this, LoadBuilderFieldNames.LandTypeField);

      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(landTypeField.Name
        , this, landTypeField, LandTypeFieldList, true));
    }


    #endregion

    #region Choice lists

    /// <summary>
    /// Lists the integer and text fields of the service area layer, queried afresh on each call. A
    /// blank or missing layer yields a one-item list holding the "None" text from TextManager; a
    /// layer with no such fields gets that text appended; otherwise an unset ManholeField is set to
    /// the first entry as a side effect.
    /// </summary>
    public IList ManholeFieldList(IFieldDefinition afd, int aintIdOrPosition)
    {
      string strLayerName = ServiceAreaLayer;
      if (strLayerName == String.Empty || !LoadBuilderLibrary.LayerExists(strLayerName))
      {
        IList errorMessage = new ArrayList(1);
        errorMessage.Add(TextManager.Current["None"]);
        return errorMessage;
      }
      IList list = LoadBuilderLibrary.Fields(strLayerName,
        new FieldDataType[] { FieldDataType.Integer, FieldDataType.Text }, Context.ActiveEnumDataset);
      if (list.Count == 0)
      {
        list.Add(TextManager.Current["None"]);
      }
      else if (ManholeField == String.Empty || ManholeField == null)
      {
        ManholeField = (String)list[0];
      }
      return list;
    }

    /// <summary>
    /// Caches the population layer's field lists for the two choice callbacks: integer fields for
    /// the ID, and text and integer fields for the land type. A blank or missing layer returns
    /// without touching the caches. An empty list is stored as null, so the callbacks fall back to
    /// their "None" list.
    /// </summary>
    private void InitializeField_Population()
    {
      string strLayerName = PopulationLayer;
      if (strLayerName == String.Empty || !LoadBuilderLibrary.LayerExists(strLayerName))
      {
        return;
      }
      m_listPopulationIDField = LoadBuilderLibrary.Fields(strLayerName,
        new FieldDataType[] { FieldDataType.Integer }, Context.ActiveEnumDataset);

      m_listLandTypeField = LoadBuilderLibrary.Fields(strLayerName,
        new FieldDataType[] { FieldDataType.Text, FieldDataType.Integer }, Context.ActiveEnumDataset);

      if (m_listPopulationIDField.Count == 0)
      {
        m_listPopulationIDField = null;
      }
      else if (PopulationIDField == String.Empty || PopulationIDField == null)
      {
        PopulationIDField = (String)m_listPopulationIDField[0];
      }

      if (m_listLandTypeField.Count == 0)
      {
        m_listLandTypeField = null;
      }
      else
      {
        ((ArrayList)m_listLandTypeField).Insert(0, TextManager.Current["None"]);

        // Because of that insertion, an unset LandTypeField defaults to the "None" text, not to a
        // real field: with fields [Zone, Code], the list becomes [None, Zone, Code] and
        // LandTypeField becomes None.
        if (LandTypeField == String.Empty || LandTypeField == null)
        {
          LandTypeField = (String)m_listLandTypeField[0];
        }
      }
    }

    /// <summary>
    /// Returns the cached list itself, so the same instance is shared between calls; only the null
    /// fallback builds a new one-item list.
    /// </summary>
    private IList PopulationIDFieldList(IFieldDefinition afd, int aintId)
    {
      if (m_listPopulationIDField == null)
      {
        IList errorMessage = new ArrayList(1);
        errorMessage.Add(TextManager.Current["None"]);
        return errorMessage;
      }

      return m_listPopulationIDField;
    }

    private IList LandTypeFieldList(IFieldDefinition afd, int aintId)
    {
      if (m_listLandTypeField == null)
      {
        IList errorMessage = new ArrayList(1);
        errorMessage.Add(TextManager.Current["None"]);
        return errorMessage;
      }

      return m_listLandTypeField;
    }
    #endregion

    # region Member variables

    /// <summary>
    /// Null whenever LoadBuilderMethod is null; the cast throws InvalidCastException if
    /// LoadBuilderMethod is of another type.
    /// </summary>
    private ProportionalDistributionByPopulation Data { get { return ((ProportionalDistributionByPopulation)LoadBuilderMethod); } }

    /// <summary>
    /// Filled by InitializeField_Population and null when the layer has no matching fields; read by
    /// the two choice callbacks.
    /// </summary>
    IList m_listPopulationIDField = null;
    IList m_listLandTypeField = null;

    private string m_strServiceArea = String.Empty;
    private string m_strManholeField = String.Empty;
    private string m_PopulationLayer = String.Empty;
    private string m_strPopulationIDField = String.Empty;
    private string m_strLandTypeField = String.Empty;

    private Unit m_FlowUnit = Unit.GPM;

    private IFileProxy m_serviceAreaLayerPWProxy = null;
    private IFileProxy m_populationLayerPWProxy = null;

    # endregion
  }
}
