/*
 * Edits a projection-by-land-use load build: a service area layer with its manhole field, a land
 * use layer with its land type field, and a table of load densities per area.
 * InitializeDefaultValues fills these settings either from the first suitable layers and fields of
 * the active dataset or from an existing ProjectionByLandUse. InitializeFieldDefinitionsImpl then
 * exposes them as fields. When the land type field changes, the land use types are read from the
 * layer through ProjectionByLandUseEngine and passed to the densities table. The RefreshTable flag
 * holds these rebuilds off while values are being set up.
 */
namespace Syrofen.LoadBuilder.Adapting
{
   using System;
   using System.Collections;
   using Syrofen.Support.Support;
   using Syrofen.Support.Units;
   using Syrofen.Domain;
   using Syrofen.Framework.Support;
   using Syrofen.Framework.Adapting;
   using Syrofen.Framework.Manager;
   using Syrofen.LoadBuilder.Support;
   using Syrofen.LoadBuilder.Domain;
   using Syrofen.LoadBuilder.Calculations;
   using Syrofen.ProjectWiseFacade;

   #region landUseModel

   public class ProjectionLandUseModel : LoadBuildMethodModelBase
   {
      #region Private Variables

      private LoadDensitiesPerAreaTableModel m_tablemodelPerArea;
      private LoadDensitiesPerAreaManager m_managerLoadDensitiesPerArea;
      /// <summary>
      /// Layer and field names start empty, and the layer checks below test for string.Empty, so
      /// null layer names are turned back into empty strings during initialization.
      /// </summary>
      private string m_strServiceArea = string.Empty;
      private string m_strLandUse = string.Empty;
      private string m_strLandType = string.Empty;
      private string m_strManholeField = string.Empty;
      /// <summary>
      /// Set once LandTypeFieldList has picked a land type field, so later calls to that list keep
      /// the current choice.
      /// </summary>
      private bool m_landTypeFieldSet = false;

      /// <summary>
      /// When present, these proxies supply the layer names through their local file names during
      /// initialization.
      /// </summary>
      private IFileProxy m_landUseLayerProxy;
      private IFileProxy m_serviceAreaLayerPWProxy;

      #endregion

      #region Public

      /// <summary>
      /// Starts an editor for a new method. The null data makes InitializeDefaultValues take its
      /// defaults from the active dataset.
      /// </summary>
      public ProjectionLandUseModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm, InputDataContext acontext)
         : this(null, amanager, anpm, acontext)
      {
      }

      public ProjectionLandUseModel(
            ProjectionByLandUse adata, IDisconnectedElementManager amanager,
            NumericPresentationManager anpm, InputDataContext acontext)
            : base(adata, "ProjectionLandUseModel", amanager, anpm, acontext) { }

      public override void Dispose()
      {
         base.Dispose();
      }

      /// <summary>
      /// Delegates to the densities table model, which is created on first use.
      /// </summary>
      public Unit DensitiesPerAreaUnit()
      {
         return LoadDensitiesPerAreaTableModel.DensitiesPerAreaUnit();
      }

      public double[] Densities()
      {
         return LoadDensitiesPerAreaTableModel.Densities();
      }

      #endregion

      #region IElementEditorModel

      public override LoadBuilderMethods LoadBuilderMethodType
      {
         get { return LoadBuilderMethods.ProjectionByLandUse; }
      }

      public override int ElementTypeID
      {
         get { return 7; }
      }

      #endregion

      #region Private Implemntation

      /// <summary>
      /// Casts the base method to this method type; it is null when the editor was built without
      /// data.
      /// </summary>
      private ProjectionByLandUse Data
      {
         get { return (ProjectionByLandUse)this.LoadBuilderMethod; }
      }

      #region properties

      public string LoadBuildTypeLabel
      {
         get { return TextManager.Current["projectionByLandUse"]; }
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

      public string LandUseLayer
      {
         get { return m_strLandUse; }
         set { m_strLandUse = value; }
      }

      public string LandTypeField
      {
         get
         {
            return m_strLandType;
         }

         set
         {
            // Only a real change rebuilds the densities table, and that rebuild is itself skipped
            // while RefreshTable is false.
            if (m_strLandType != value)
            {
               m_strLandType = value;
               RefreshDemandTypes(LandTypeField);
            }
         }
      }

      public ITableEditorModel LoadDensitiesPerAreaTable
      {
         get
         {
            // Rebuilds the rows from the current layer and land type field on every read, unless
            // RefreshTable is false.
            RefreshDemandTypes(LandTypeField);
            return m_tablemodelPerArea;
         }
      }

      public IFileProxy LandUseLayerProxy
      {
         get { return m_landUseLayerProxy; }
         set { m_landUseLayerProxy = value; }
      }

      public IFileProxy ServiceAreaLayerProxy
      {
         get { return m_serviceAreaLayerPWProxy; }
         set { m_serviceAreaLayerPWProxy = value; }
      }
      #endregion

      /// <summary>
      /// Fills the settings either from the active dataset (no Data) or from Data. RefreshTable is
      /// off throughout, so the property setters do not rebuild the table part way through.
      /// </summary>
      protected override void InitializeDefaultValues()
      {
         if (Data == null)
         {
            RefreshTable = false;

            // Both layers default to the same first polygon layer. The manhole field then defaults
            // to that layer's first integer field and the land type field to its first text field,
            // each only when a layer was found.
            ServiceAreaLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Polygon, Context.ActiveEnumDataset);
            LandUseLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Polygon, Context.ActiveEnumDataset);
            if (ServiceAreaLayer != string.Empty)
            {
               ManholeField = LoadBuilderLibrary.FirstFieldForLayer(ServiceAreaLayer, FieldDataType.Integer, Context.ActiveEnumDataset);
            }

            if (LandUseLayer != string.Empty)
            {
               LandTypeField = LoadBuilderLibrary.FirstFieldForLayer(LandUseLayer, FieldDataType.Text, Context.ActiveEnumDataset);
            }

            RefreshTable = true;
         }
         else
         {
            RefreshTable = false;
            SetLabel(Data.Label);
            ManholeField = Data.ManholeField;
            LandTypeField = Data.LandTypeField;
            // This overload ignores RefreshTable, so the stored densities reach the table here
            // even though the flag is off.
            RefreshDemandTypes(Data.LandTypeField, Data.DemandDensitiesPerArea);

            LandUseLayerProxy = Data.LandUseLayerProxy;
            if (LandUseLayerProxy != null)
            {
               // If the proxied file cannot be brought up to date, DoNotShowException ends
               // initialization before the remaining settings are read.
               if (!LandUseLayerProxy.EnsureFileIsUpToDate())
               {
                  throw new DoNotShowException();
               }

               LandUseLayer = LandUseLayerProxy.LocalFileName;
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

            // Null layer names become empty strings, which is what ManholeFieldList and
            // LandTypeFieldList test for.
            if (LandUseLayer == null)
            {
               LandUseLayer = string.Empty;
            }

            if (ServiceAreaLayer == null)
            {
               ServiceAreaLayer = string.Empty;
            }

            RefreshTable = true;
         }
      }

      /// <summary>
      /// Defaults are settled first because each attribute definition below takes the current
      /// property value as an argument. This adds five fields in order: label, service area layer,
      /// manhole field as a choice, land use layer, and land type field as a choice.
      /// </summary>
      protected override void InitializeFieldDefinitionsImpl()
      {
         InitializeDefaultValues();
         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
             new ObjectAttributeModel(
               new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadBuildLabel, typeof(string), "label"),
               this, LoadBuilderFieldNames.LoadBuildLabel)));

         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(
               new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ServiceAreaLayer, typeof(string), "label", Unit.None, null, "servicearea", string.Empty, string.Empty, ServiceAreaLayer),
               this, LoadBuilderFieldNames.ServiceAreaLayer)));

         IField fieldManholeField = new ObjectAttributeModel(
                        new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ManholeField, typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.ManholeField, string.Empty, string.Empty, ManholeField),
                        this, LoadBuilderFieldNames.ManholeField);
         // The manhole choices come from ManholeFieldList through the delegate.
         FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldManholeField.Name, this, fieldManholeField, ManholeFieldList, true));

         FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this,
            new ObjectAttributeModel(
               new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LandUseLayer, typeof(string), "label", Unit.None, null, LoadBuilderFieldNames.LandUseLayer, string.Empty, string.Empty, LandUseLayer),
               this, LoadBuilderFieldNames.LandUseLayer)));

         IField fieldLandTypeField = new ObjectAttributeModel(
                                  new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LandTypeField, typeof(string), "layerFields", Unit.None, null, LoadBuilderFieldNames.LandTypeField, string.Empty, string.Empty, LandTypeField),
                                          this, LoadBuilderFieldNames.LandTypeField);
         FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldLandTypeField.Name, this, fieldLandTypeField, LandTypeFieldList, true));
      }

      /// <summary>
      /// Returns the integer and real fields of the service area layer, or a list holding only None
      /// when the layer name is empty or the layer does not exist. If fields are found and no
      /// manhole field is chosen yet, the first one is taken; for example, fields [A, B] with an
      /// empty ManholeField set ManholeField to A. If no fields are found, None is appended.
      /// </summary>
      private IList ManholeFieldList(IFieldDefinition afd, int aintId)
      {
         string layerName = ServiceAreaLayer;

         if (layerName == string.Empty || !LoadBuilderLibrary.LayerExists(layerName))
         {
            IList listNoneOnly = new ArrayList(1);
            listNoneOnly.Add(TextManager.Current["None"]);
            return listNoneOnly;
         }

         IList fields = LoadBuilderLibrary.Fields(
            layerName, new FieldDataType[] { FieldDataType.Integer, FieldDataType.Real },
            Context.ActiveEnumDataset);
         if (fields.Count == 0)
         {
            fields.Add(TextManager.Current["None"]);
         }
         else if (ManholeField == string.Empty || ManholeField == null)
         {
            ManholeField = (string)fields[0];
         }

         return fields;
      }

      /// <summary>
      /// Returns the text, integer and real fields of the land use layer, or None alone when the
      /// layer is missing. On the first call that finds fields, the land type field is set to the
      /// definition's default value if that is a non-empty string, and otherwise to the first
      /// field. If there are no fields, None is inserted at the top.
      /// </summary>
      private IList LandTypeFieldList(IFieldDefinition afd, int aintId)
      {
         string layerName = LandUseLayer;

         if (layerName == string.Empty || !LoadBuilderLibrary.LayerExists(LandUseLayer))
         {
            IList listNoneOnly = new ArrayList(1);
            listNoneOnly.Add(TextManager.Current["None"]);
            return listNoneOnly;
         }
         IList fields = LoadBuilderLibrary.Fields(layerName, new FieldDataType[] { FieldDataType.Text, FieldDataType.Integer, FieldDataType.Real }, Context.ActiveEnumDataset);
         if (fields.Count > 0)
         {
            if (!m_landTypeFieldSet)
            {
               if (string.IsNullOrEmpty(afd.DefaultValue as string))
                  LandTypeField = (string)fields[0];
               else
                  LandTypeField = afd.DefaultValue.ToString();
               m_landTypeFieldSet = true;
            }
         }
         else
         {
            fields.Insert(0, TextManager.Current["None"]);
         }
         // Runs on every call, so each time the list is requested the table follows the current
         // land type field, subject to RefreshTable.
         RefreshDemandTypes(LandTypeField);

         return fields;
      }
      /// <summary>
      /// Passes the stored densities to the table regardless of RefreshTable. Land use types are
      /// read only when the field is not None and the land use layer exists; otherwise an empty
      /// array is passed.
      /// </summary>
      private void RefreshDemandTypes(string landtypefield, double[] adoubleLoadDensities)
      {
         string[] landUseTypes = new string[] {};

         if (landtypefield
            != TextManager.Current["None"])
         {
            ProjectionByLandUseEngine apbly = new ProjectionByLandUseEngine();
            if (LoadBuilderLibrary.LayerExists(LandUseLayer))
            {
               IDataLayer ldl = Context.ActiveEnumDataset.DataLayer(LandUseLayer);
               apbly.InitializeLandUseLayer(ldl, landtypefield);
               try
               {
                  landUseTypes = apbly.LandUseTypes();
               }
               catch
               {
                  // The backing field is set directly rather than through LandTypeField, so no
                  // nested refresh starts; the None choice is then committed.
                  m_strLandType = TextManager.Current["None"];
                  landUseTypes = new string[] { };
                  Commit();
               }
               apbly.Dispose();
            }
         }

         LoadDensitiesPerAreaTableModel.RefreshTable(landUseTypes, adoubleLoadDensities);
      }

      /// <summary>
      /// Works like the overload above but passes no stored densities. It does nothing while
      /// RefreshTable is false and passes an empty array for a null or empty land use layer, a None
      /// field, or a layer that does not exist.
      /// </summary>
      private void RefreshDemandTypes(string landtypefield)
      {
         if (!RefreshTable)
         {
            return;
         }
         System.Array landUseTypes;

         if (LandUseLayer != null && LandUseLayer != string.Empty && (landtypefield
            != TextManager.Current["None"]))
         {
            ProjectionByLandUseEngine apbly = new ProjectionByLandUseEngine();
            if (LoadBuilderLibrary.LayerExists(LandUseLayer))
            {
               IDataLayer ldl = Context.ActiveEnumDataset.DataLayer(LandUseLayer);
               apbly.InitializeLandUseLayer(ldl, landtypefield);

               try
               {
                  landUseTypes = apbly.LandUseTypes();
               }
               catch
               {
                  // As in the other overload, the backing field is reset to None without going
                  // through the setter, and the change is committed.
                  m_strLandType = TextManager.Current["None"];
                  landUseTypes = new string[] { };
                  Commit();
               }
               apbly.Dispose();
            }
            else
            {
               landUseTypes = new string[] { };
            }
         }
         else
         {
            landUseTypes = new string[] { };
         }

         LoadDensitiesPerAreaTableModel.RefreshTable(landUseTypes);
      }

      /// <summary>
      /// Created on first use, and the densities table model below is built over it.
      /// </summary>
      private LoadDensitiesPerAreaManager LoadDensitiesPerAreaManager
      {
         get
         {
            if (m_managerLoadDensitiesPerArea == null)
            {
               m_managerLoadDensitiesPerArea = new LoadDensitiesPerAreaManager();
            }
            return m_managerLoadDensitiesPerArea;
         }
      }

      /// <summary>
      /// Created on first use over the densities manager and this model's numeric presentation
      /// manager. This lets Densities and DensitiesPerAreaUnit work before any table refresh has
      /// run.
      /// </summary>
      private LoadDensitiesPerAreaTableModel LoadDensitiesPerAreaTableModel
      {
         get
         {
            if (m_tablemodelPerArea == null)
            {
               m_tablemodelPerArea = new LoadDensitiesPerAreaTableModel(LoadDensitiesPerAreaManager, NumericPresentationManager);
            }
            return m_tablemodelPerArea;
         }
      }

      #endregion
   }
   #endregion
}
