/*
 * Adapts a projection-by-population load-build method for editing. It holds the service area
 * layer, the population layer, their chosen fields and the density unit, and exposes them as field
 * definitions whose choice lists are read from the active dataset's layers. Initialization either
 * picks the first polygon layer and the first matching fields, or copies stored settings after
 * bringing any file proxies up to date. Setting the population layer rebuilds the cached field
 * lists. Changing the type or density field re-reads the population types through a
 * ProjectionByPopulationEngine to refill the per-capita density table. RefreshTable stays false
 * during initialization, so these cascading refreshes wait until all values are set.
 */
using System;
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
  public class ProjectionPopulationModel : LoadBuildMethodModelBase
  {
    #region ProjectionPopulationModel

    public ProjectionPopulationModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm, InputDataContext acontext)
      : this(null, amanager, anpm, acontext)
    {
    }

    public ProjectionPopulationModel(ProjectionByPopulation adata, IDisconnectedElementManager amanager, NumericPresentationManager anpm,
      InputDataContext acontext)
      : base(adata, "ProjectionPopulationModel", amanager, anpm, acontext)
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
        return LoadBuilderMethods.ProjectionByPopulation;
      }
    }

    /// <summary>To allow us to address created objects of the same type out of multiple such types</summary>
    public override int ElementTypeID
    {
      get
      {
        return 8;
      }
    }

    /// <summary>To display a label for the choice in the UI</summary>
    public string LoadBuildTypeLabel
    {
      get
      {
        // The label is looked up by key through TextManager, so it follows the current text
        // resources.
        return TextManager.Current["projectionByPopulation"];
      }
    }
    #region accessors/mutators

    private string m_strServiceArea = String.Empty;
    
    /// <summary>
    /// Gets or sets the <see cref="ServiceAreaLayer"/> property. 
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

    private string m_strPopulation = String.Empty;

    /// <summary>
    /// Gets or sets the <see cref="PopulationLayer"/> property. 
    /// </summary>
    public string PopulationLayer
    {
      get
      {
        return m_strPopulation;
      }
      set
      {
        m_strPopulation = value;
        // Reloads the cached density and type field lists for the new layer. If the selected field
        // names are empty, this can also fill them with the first matching field.
        InitializeFields();
      }
    }

    private string m_strPopulationDensityTypeField = String.Empty;

    /// <summary>
    /// Gets or sets the <see cref="PopulationDensityTypeField"/> property. 
    /// </summary>
    public string PopulationDensityTypeField
    {
      get
      {
        return m_strPopulationDensityTypeField;
      }
      set
      {
        m_strPopulationDensityTypeField = value;
        // A different type field gives different population types, so the per-capita table rows
        // are rebuilt. This does nothing while RefreshTable is false.
        RefreshDemandTypes(PopulationDensityTypeField);
      }
    }

    private string m_strPopulationDensityField = String.Empty;
    
    /// <summary>
    /// Gets or sets the <see cref="PopulationDensityField"/> property. 
    /// </summary>
    public string PopulationDensityField
    {
      get
      {
        return m_strPopulationDensityField;
      }
      set
      {
        m_strPopulationDensityField = value;
        // The refresh uses the type field, not the density field, because the table rows come only
        // from the type field's distinct values.
        RefreshDemandTypes(PopulationDensityTypeField);
      }
    }

    /// <summary>
    /// PersonsPerAcre is the default. It is replaced only when stored settings are loaded or the
    /// user picks another population-per-area unit.
    /// </summary>
    private Unit m_PopulationDensityUnit = Unit.PersonsPerAcre;
    
    /// <summary>
    /// Gets or sets the <see cref="PopulationDensityUnit"/> property. 
    /// </summary>
    public Unit PopulationDensityUnit
    {
      get
      {
        return m_PopulationDensityUnit;
      }
      set
      {
        m_PopulationDensityUnit = value;
      }
    }

    private LoadDensitiesPerCapitaTableModel m_tablemodelPerCapita;

    private LoadDensitiesPerCapitaManager m_managerLoadDensitiesPerCapita;

    public ITableEditorModel LoadDensitiesPerCapitaTable
    {
      get
      {
        // Reading the table first rebuilds its rows from the current population layer and type
        // field. While RefreshTable is true, that rebuild also creates the table model through the
        // lazy property.
        RefreshDemandTypes(PopulationDensityTypeField);
        return m_tablemodelPerCapita;
      }
    }

    public double[] Densities()
    {
      // Reads the densities currently held by the per-capita table and creates the table model on
      // first use.
      return LoadDensitiesPerCapitaTableModel.Densities();
    }

    public Unit DensitiesPerCapitaUnit()
    {
      return LoadDensitiesPerCapitaTableModel.DensitiesPerCapitaUnit();
    }

    private ProjectWiseFacade.IFileProxy m_populationLayerProxy;

    /// <summary>
    /// Gets or sets the <see cref="PopulationLayerProxy"/> property. 
    /// </summary>
    public ProjectWiseFacade.IFileProxy PopulationLayerProxy
    {
      get
      {
        return m_populationLayerProxy;
      }
      set
      {
        m_populationLayerProxy = value;
      }
    }

    private ProjectWiseFacade.IFileProxy m_serviceAreaLayerPWProxy;

    /// <summary>
    /// Gets or sets the <see cref="ServiceAreaLayerProxy"/> property. 
    /// </summary>
    public ProjectWiseFacade.IFileProxy ServiceAreaLayerProxy
    {
      get
      {
        return m_serviceAreaLayerPWProxy;
      }
      set
      {
        m_serviceAreaLayerPWProxy = value;
      }
    }

    #endregion

    #region initialization

    /// <summary>
    /// Without stored data, the first polygon layer in the active dataset is used for both the
    /// service area and the population layer. Otherwise the stored settings are copied in.
    /// </summary>
    protected override void InitializeDefaultValues()
    {
      if (null == Data)
      {
        // Turned off so that each setter below does not rebuild the per-capita table from
        // half-assigned values.
        RefreshTable = false;

        ServiceAreaLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Polygon
          , Context.ActiveEnumDataset);
        PopulationLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Polygon
          , Context.ActiveEnumDataset);

        // An empty layer name means no polygon layer was found, so the field lookups are skipped.
        if (ServiceAreaLayer != String.Empty)
          ManholeField = LoadBuilderLibrary.FirstFieldForLayer(ServiceAreaLayer
            , FieldDataType.Text, Context.ActiveEnumDataset);

        if (PopulationLayer != String.Empty)
        {
          // The first integer field becomes the type field and the first real field becomes the
          // density field. Because RefreshTable is false, neither assignment refreshes the table.
          PopulationDensityTypeField = LoadBuilderLibrary.FirstFieldForLayer(PopulationLayer
            , FieldDataType.Integer, Context.ActiveEnumDataset);
          PopulationDensityField = LoadBuilderLibrary.FirstFieldForLayer(PopulationLayer
            , FieldDataType.Real, Context.ActiveEnumDataset);
        }

        RefreshTable = true;
      }
      else
      {
        RefreshTable = false;
        SetLabel(Data.Label);
        ManholeField = Data.ManholeField;
        PopulationDensityField = Data.PopulationDensityField;
        PopulationDensityTypeField = Data.PopulationDensityTypeField;
        // The stored unit is turned back into a Unit through UnitConversionManager.
        PopulationDensityUnit = UnitConversionManager.Current.UnitAt(Data.PopulationDensityUnit);
        PopulationLayerProxy = Data.PopulationLayerProxy;
        if (null != PopulationLayerProxy)
        {
          // If the proxied file cannot be brought up to date, DoNotShowException ends
          // initialization before any layer name is taken from the proxy.
          if (PopulationLayerProxy.EnsureFileIsUpToDate() == false)
          {
            throw new DoNotShowException();
          }
          // The layer is then addressed by the local copy's file name. Through the setter, this
          // also reloads the population field lists.
          PopulationLayer = PopulationLayerProxy.LocalFileName;
        }

        ServiceAreaLayerProxy = Data.ServiceAreaLayerProxy;
        if (null != ServiceAreaLayerProxy)
        {
          if (ServiceAreaLayerProxy.EnsureFileIsUpToDate() == false)
          {
            throw new DoNotShowException();
          }
          ServiceAreaLayer = ServiceAreaLayerProxy.LocalFileName;
        }
        // The list and refresh code compares layer names against String.Empty, so a null name from
        // a proxy is normalized here.
        if (null == ServiceAreaLayer)
          ServiceAreaLayer = String.Empty;
        if (null == PopulationLayer)
          PopulationLayer = String.Empty;
        // Fills the table once with the stored per-capita densities for the stored type field.
        // This overload does not check RefreshTable, so it runs even though RefreshTable is still
        // false here.
        RefreshDemandTypes(Data.PopulationDensityTypeField, Data.DemandDensitiesPerCapita);
        RefreshTable = true;
      }
    }

    protected override void InitializeFieldDefinitionsImpl()
    {
      // Defaults come first so that each field definition below starts with the current property
      // value.
      InitializeDefaultValues();

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadBuildLabel, typeof(string), "label")
        , this, LoadBuilderFieldNames.LoadBuildLabel)));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ServiceAreaLayer, typeof(string)
        , "label", Unit.None, null, "servicearea", String.Empty, String.Empty, ServiceAreaLayer)
        , this, LoadBuilderFieldNames.ServiceAreaLayer)));

      IField f = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ManholeField, typeof(string), "layerFields"
        , Unit.None, null, LoadBuilderFieldNames.ManholeField, string.Empty, string.Empty, ManholeField)
        , this, LoadBuilderFieldNames.ManholeField);
      // The manhole field is a choice field whose options come from ManholeFieldList.
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, f
        , new ChoicesDelegate(ManholeFieldList), true));

      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PopulationLayer, typeof(string), "label"
        , Unit.None, null, LoadBuilderFieldNames.PopulationLayer, string.Empty, string.Empty, PopulationLayer)
        , this, LoadBuilderFieldNames.PopulationLayer)));

      f = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PopulationDensityTypeField
        , typeof(string), "layerFields", Unit.None, null
        , LoadBuilderFieldNames.PopulationDensityTypeField, string.Empty, string.Empty
        , PopulationDensityTypeField)
        , this, LoadBuilderFieldNames.PopulationDensityTypeField);
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, f
        , new ChoicesDelegate(PopulationDensityTypeFieldList), true));

      f = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PopulationDensityField, typeof(string)
        , "layerFields", Unit.None, null, LoadBuilderFieldNames.PopulationDensityField, string.Empty
        , string.Empty, PopulationDensityField)
        , this, LoadBuilderFieldNames.PopulationDensityField);
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(f.Name, this, f
        , new ChoicesDelegate(PopulationDensityFieldList), true));

      IAttributeDefinition iad = new ObjectAttributeModel(
        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.PopulationDensityUnit, typeof(Unit)
        , "densityunit", Unit.None, null, LoadBuilderFieldNames.PopulationDensityUnit, string.Empty
        , string.Empty, PopulationDensityUnit)
        , this, LoadBuilderFieldNames.PopulationDensityUnit);
      // The unit choice field is limited to population-per-area units. Its initial value is the
      // current PopulationDensityUnit.
      FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(iad.Name, this, iad, Dimension.PopulationDensityPerArea));
    }

    #endregion

    #region data from tables as Ienumerables to add to FieldDefinitions

    /// <summary>
    /// Returns the service area layer's text and real fields, or a single localized None entry when
    /// the layer is unset, missing or has no such fields. As a side effect, an empty ManholeField
    /// is set to the first field returned. For example, fields [ID, Area] with an empty
    /// ManholeField set it to ID.
    /// </summary>
    private IList ManholeFieldList(IFieldDefinition afd, int aintId)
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

    private void InitializeFields()
    {
      // If the layer is empty or missing, the method returns without touching the cached lists, so
      // they keep the previous layer's values.
      string strPopulationLayer = PopulationLayer;
      if (strPopulationLayer == string.Empty || !LoadBuilderLibrary.LayerExists(strPopulationLayer))
        return;
      try
      {
        m_listPopulationDensityField = LoadBuilderLibrary.Fields(strPopulationLayer, new FieldDataType[]
        { FieldDataType.Real, FieldDataType.Text }, Context.ActiveEnumDataset);
      }
      catch
      {
        // If the field lookup fails, the list is left empty instead of the exception propagating.
        m_listPopulationDensityField = new ArrayList();
      }
      try
      {
        m_listPopulationDensityTypeField = LoadBuilderLibrary.Fields(strPopulationLayer
          , new FieldDataType[]{ FieldDataType.Integer }
          , Context.ActiveEnumDataset);
      }
      catch
      {
        m_listPopulationDensityTypeField = new ArrayList();
      }

      // An empty list is stored as null, so the choice delegates fall back to the None entry. A
      // non-empty list fills an empty selection with its first entry.
      if (m_listPopulationDensityTypeField.Count == 0)
      {
        m_listPopulationDensityTypeField = null;
      }
      else if( PopulationDensityTypeField == string.Empty || PopulationDensityTypeField == null )
      {
        PopulationDensityTypeField = (string)m_listPopulationDensityTypeField[0];
      }
      
      if (m_listPopulationDensityField.Count == 0)
      {
        m_listPopulationDensityField = null;
      }
      else if (PopulationDensityField == string.Empty || PopulationDensityField == null)
      {
        // Assigning through the setter triggers another table refresh whenever RefreshTable is
        // true.
        PopulationDensityField = (string)m_listPopulationDensityField[0];
      }

      // Rebuilds the table rows for the type field, which may have just changed. This is skipped
      // while RefreshTable is false.
      RefreshDemandTypes(PopulationDensityTypeField);
    }


    /// <summary>
    /// Cached choice lists for the population layer, set by InitializeFields. Null means the layer
    /// had no matching fields.
    /// </summary>
    IList m_listPopulationDensityTypeField;

    IList m_listPopulationDensityField;

    private IList PopulationDensityTypeFieldList(IFieldDefinition afd, int aintId)
    {
      if (m_listPopulationDensityTypeField == null)
      {
        IList list = new ArrayList(1);
        list.Add(TextManager.Current["None"]);
        return list;
      }

      // Returns the cached list itself, so the caller sees the same instance later refreshes
      // replace.
      return m_listPopulationDensityTypeField;
    }

    private IList PopulationDensityFieldList(IFieldDefinition afd, int aintId)
    {
      if (m_listPopulationDensityField == null)
      {
        IList list = new ArrayList(1);
        list.Add(TextManager.Current["None"]);
        return list;
      }

      return m_listPopulationDensityField;
    }

    /// <summary>
    /// Reads the distinct population types from the type field through the engine and passes them
    /// to the table together with the given densities. The lookup is skipped when the field is the
    /// None entry or the layer is missing. Any exception while reading the layer leaves the type
    /// array empty.
    /// </summary>
    private void RefreshDemandTypes(string astringPopulationDensityTypeField, double[] adoubleLoadDensities)
    {
      string[] stringDemandTypes = new string[0];

      if (astringPopulationDensityTypeField != TextManager.Current["None"]
        && LoadBuilderLibrary.LayerExists(PopulationLayer))
      {
        using (ProjectionByPopulationEngine engine = new ProjectionByPopulationEngine())
        {
          IDataLayer idatalayerPopulation = null;
          try
          {
            idatalayerPopulation = Context.ActiveEnumDataset.DataLayer(PopulationLayer);
            if (idatalayerPopulation != null)
            {
              engine.InitializePopulationLayer(idatalayerPopulation, astringPopulationDensityTypeField);
              stringDemandTypes = engine.PopulationTypes();
            }
          }
          catch
          {
            idatalayerPopulation = null;
          }
        }
      }

      LoadDensitiesPerCapitaTableModel.RefreshTable(stringDemandTypes, adoubleLoadDensities);
    }

    /// <summary>
    /// Same type lookup without stored densities, but gated by RefreshTable. A null, empty or
    /// missing layer, or a type field equal to None, sends an empty type array to the table.
    /// </summary>
    private void RefreshDemandTypes(string astringPopulationDensityTypeField)
    {
      if (RefreshTable == false)
        return;

      Array arrayDemandTypes = new double[0];

      if (PopulationLayer != null
        && PopulationLayer != string.Empty
        && astringPopulationDensityTypeField != TextManager.Current["None"])
      {
        if (LoadBuilderLibrary.LayerExists(PopulationLayer))
        {
          using (ProjectionByPopulationEngine engine = new ProjectionByPopulationEngine())
          {
            IDataLayer idatalayerPopulation = null;
            try
            {
              idatalayerPopulation = Context.ActiveEnumDataset.DataLayer(PopulationLayer);
              if (idatalayerPopulation != null)
              {
                engine.InitializePopulationLayer(idatalayerPopulation, astringPopulationDensityTypeField);
                arrayDemandTypes = engine.PopulationTypes();
              }
            }
            catch
            {
              idatalayerPopulation = null;
            }
          }

        }
        else
        {
          arrayDemandTypes = new string[0];
        }
      }
      else
      {
        arrayDemandTypes = new string[0];
      }

      // The engine is disposed by the using block before the table is refreshed. Only the
      // extracted type array is passed on.
      LoadDensitiesPerCapitaTableModel.RefreshTable(arrayDemandTypes);
    }

    #endregion

    private ProjectionByPopulation Data
    {
      get
      {
        // InitializeDefaultValues treats a null result as having no stored settings to copy.
        return (ProjectionByPopulation)LoadBuilderMethod;
      }
    }

    private LoadDensitiesPerCapitaManager LoadDensitiesPerCapitaManager
    {
      get
      {
        // Created on first access and reused afterwards.
        if (m_managerLoadDensitiesPerCapita == null)
        {
          m_managerLoadDensitiesPerCapita = new LoadDensitiesPerCapitaManager();
        }

        return m_managerLoadDensitiesPerCapita;
      }
    }

    private LoadDensitiesPerCapitaTableModel LoadDensitiesPerCapitaTableModel
    {
      get
      {
        if (m_tablemodelPerCapita == null)
        {
          // Created once with the shared manager and the numeric presentation manager, so every
          // refresh and density read works on the same table instance.
          m_tablemodelPerCapita = new LoadDensitiesPerCapitaTableModel(LoadDensitiesPerCapitaManager
            , this.NumericPresentationManager);
        }

        return m_tablemodelPerCapita;
      }
    }

    #endregion
  }
}
