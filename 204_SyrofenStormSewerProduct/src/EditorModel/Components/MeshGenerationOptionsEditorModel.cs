/*
 * Presents a MeshGenerationOptions element as a set of editable fields for mesh generation: the
 * mesh type, the resolution, boundary and inactive-area shapefiles, the scale factor, rainfall and
 * roughness settings, and scalable mesh terrain options. InitializeFieldDefinitions binds each
 * field by property name to Element through a disconnected attribute definition built by one of
 * the New…Definition helpers. Every field's ValueSet is routed to one handler, which raises a
 * single items-modified notification. Some fields carry extra edit commands: file-browse dialogs
 * write the chosen path straight onto the options object, and a modal editor for Manning's
 * roughness zones works on that same instance.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewerProduct.Application.Components.Mesh;
using Syrofen.StormSewerProduct.Forms.Components.Mesh;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Components
{
    /// <summary>
    /// Element must be a MeshGenerationOptions, because MeshGenOptions casts it directly and the
    /// browse and zone-editor commands go through that cast.
    /// </summary>
    public class MeshGenerationOptionsEditorModel : SingleElementEditorModelBase
    {
        private IDictionary m_ownerTypeIdToOwnerTypeLabelMap;
        /// <summary>
        /// Used only by the Manning's zones command, both to record feature usage and to build the
        /// zone editor's form model.
        /// </summary>
        private IDomainApplicationModel m_AppModel;

        public MeshGenerationOptionsEditorModel(IDomainApplicationModel appModel, NumericPresentationManager npm, object element)
            : base("MeshGenerationOptionsEditorModel", npm, element)
        {
            m_AppModel = appModel;
        }

        /// <summary>
        /// A direct cast, so an Element of any other type throws InvalidCastException here rather
        /// than returning null.
        /// </summary>
        public MeshGenerationOptions MeshGenOptions
        {
            get { return (MeshGenerationOptions)Element; }
        }

        /// <summary>
        /// Each block follows the same pattern: bind an attribute definition to the Element
        /// property of the same name, add a field definition, then reach that new definition
        /// through FieldDefinitions[Count - 1]. Because of that indexing, nothing may be added
        /// between an Add and the casts that follow it. The order of the Add calls sets each
        /// field's position in FieldDefinitions. Every field subscribes to
        /// MeshOptionsEditorModel_ValueSet, so any edit raises one change notification.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField tmpField;

            // The mesh type is a pick-only choice. Display and value members name the Key and
            // Value of the entries that GetMeshTypes builds from MeshTypeEnum, and the chosen
            // value is stored as the int that the definition declares.
            tmpField = new ObjectAttributeModel(NewMeshTypeDefinition(), Element, "MeshType");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, tmpField, tmpField.Name)); 
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetMeshTypes);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;

            tmpField = new ObjectAttributeModel(NewMeshResolutionDefinition(), Element, "MeshResolutionFt");
            // The formatter is looked up by the same Resolution formatter name that
            // NewMeshResolutionDefinition puts on the attribute, so the displayed units and
            // precision match the definition.
            NumericFormatter numFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Resolution)];
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, tmpField, tmpField.Name, numFormatter)); 
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;

            // The SelectSHPFile command runs the browse handler that writes back to this same
            // property. The inactive-area block below mirrors this one.
            tmpField = new ObjectAttributeModel(NewPolygonShpFileDefinition("MeshBoundsArea_PolygonShpFile"), Element, "MeshBoundsArea_PolygonShpFile");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, tmpField, tmpField.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("SelectSHPFile",
                new SimpleCommand(BrowseMeshBoundsAreaOnClick)));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;

            tmpField = new ObjectAttributeModel(NewPolygonShpFileDefinition("InactiveArea_PolygonShpFile"), Element, "InactiveArea_PolygonShpFile");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, tmpField, tmpField.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("SelectSHPFile",
                new SimpleCommand(BrowseInactiveAreasOnClick)));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;

            tmpField = new ObjectAttributeModel(NewScaleFactorDefinition(), Element, "ScaleFactor");
            NumericFormatter numFormatter1 = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coefficient)];
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, tmpField, tmpField.Name, numFormatter1)); 
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;

            tmpField = new ObjectAttributeModel(NewUseGlobalRainfallDefinition(), Element, "UseGlobalRainfall");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, tmpField, tmpField.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;

            // Besides the single global value, this field offers an EditManningsZones command that
            // opens the per-zone roughness editor.
            tmpField = new ObjectAttributeModel(NewManningsNDefinition(), Element, "GlobalManningsN");
            NumericFormatter numFormatter3 = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness)];
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, tmpField, tmpField.Name, numFormatter3));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditManningsZones", 
                new SimpleCommand(EditManningsZonesOnClick)));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;

            tmpField = new ObjectAttributeModel(NewUseScalableMeshTerrainDefinition(), Element, "UseScalableMeshTerrain");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, tmpField, tmpField.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;

            // The Select3SMFile command opens a browser filtered to .3sm files and stores the
            // chosen path on the options object.
            tmpField = new ObjectAttributeModel(NewScalableMeshFilePathDefinition(), Element, "ScalableMeshFilePath");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, tmpField, tmpField.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("Select3SMFile",
                new SimpleCommand(BrowseScalableMeshFileOnClick)));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;

            tmpField = new ObjectAttributeModel(NewShowScalableMeshBoundaryDefinition(), Element, "ShowScalableMeshBoundary");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, tmpField, tmpField.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += MeshOptionsEditorModel_ValueSet;
        }

        /// <summary>
        /// Lists the names of the first seven bound properties, in the same order the fields are
        /// added above.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[]
                        {
                            "MeshType",
                            "MeshResolutionFt",
                            "MeshBoundsArea_PolygonShpFile",
                            "InactiveArea_PolygonShpFile",
                            "ScaleFactor",
                            "UseGlobalRainfall",
                            "GlobalManningsN"
                        };
            }
        }

        private IDictionary OwnerTypeIdToOwnerTypeLabelMap
        {
            get { return m_ownerTypeIdToOwnerTypeLabelMap; }
            set { m_ownerTypeIdToOwnerTypeLabelMap = value; }
        }


        /// <summary>
        /// Both parameters are ignored; each call builds a new choice list from MeshTypeEnum.
        /// </summary>
        private IList GetMeshTypes(IFieldDefinition fd, int id)
        {
            return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(MeshTypeEnum));
        }

        private IList GetRoughnessDefType(IFieldDefinition fd, int id)
        {
            return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(RoughnessDefTypeEnum));
        }       

        /// <summary>
        /// Records the roughness-zone feature mark first, then opens a modal editor whose form
        /// model wraps the current MeshGenerationOptions instance, so zone edits act on the element
        /// being edited here. The dialog result is not inspected.
        /// </summary>
        private void EditManningsZonesOnClick()
        {
            m_AppModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsMesh2DRoughnessZones);

            MeshSubareasManningsEditorFormModel meshSubareasManningsEditorFormModel = new MeshSubareasManningsEditorFormModel(m_AppModel, MeshGenOptions);
            MeshSubareasManningsEditorForm meshSubareasManningsEditorForm = new MeshSubareasManningsEditorForm(meshSubareasManningsEditorFormModel);

            FormLibrary.ShowDialog(meshSubareasManningsEditorForm, null, true);
        }

        /// <summary>
        /// The parameterless SimpleCommand delegates target wrappers like this one, each of which
        /// passes its attribute name to the shared shapefile browser.
        /// </summary>
        private void BrowseInactiveAreasOnClick()
        {
            BrowseSHPFileButtonOnClick("InactiveArea_PolygonShpFile");
        }

        private void BrowseMeshBoundsAreaOnClick()
        {
            BrowseSHPFileButtonOnClick("MeshBoundsArea_PolygonShpFile");
        }

        /// <summary>
        /// Only an existing .shp file on an existing path can be confirmed. On OK, the file's
        /// string form is assigned to the property that matches attributeName. On cancel, or for a
        /// name that matches neither branch, the options are left unchanged. The dialog is disposed
        /// once the prompt returns, whatever its result.
        /// </summary>
        private void BrowseSHPFileButtonOnClick(string attributeName)
        {
            OpenFileWrapper openFileDialog = new OpenFileWrapper();
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            // A localized description followed by "(*.shp)|*.shp" forms one description|pattern
            // pair, so the dialog lists only .shp files.
            openFileDialog.Filter = TextManager.Current["shpFiles"] + " (*.shp)|*.shp";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Title = TextManager.Current["meshBoundsPolygonBrowseDialogTitle"];
            if (openFileDialog.ShowPrompt(null, false) == System.Windows.Forms.DialogResult.OK)
            {
                if (attributeName == "InactiveArea_PolygonShpFile")
                {
                    // The path is set directly on the options object rather than through the field
                    // definition.
                    MeshGenOptions.InactiveArea_PolygonShpFile = openFileDialog.FileProxy.ToString();
                }
                else if (attributeName == "MeshBoundsArea_PolygonShpFile")
                {
                    MeshGenOptions.MeshBoundsArea_PolygonShpFile = openFileDialog.FileProxy.ToString();
                }
            }

            openFileDialog.Dispose();
            openFileDialog = null;
        }

        /// <summary>
        /// Same flow as the shapefile browser, but for a single .3sm target: the chosen file's
        /// string form is written to ScalableMeshFilePath only when the prompt returns OK.
        /// </summary>
        private void BrowseScalableMeshFileOnClick()
        {
            OpenFileWrapper openFileDialog = new OpenFileWrapper();
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = TextManager.Current["ScalableMeshFiles"] + " (*.3sm)|*.3sm";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Title = TextManager.Current["ScalableMeshFileBrowseDialogTitle"];
            if (openFileDialog.ShowPrompt(null, false) == System.Windows.Forms.DialogResult.OK)
            {
                MeshGenOptions.ScalableMeshFilePath = openFileDialog.FileProxy.ToString();
            }

            openFileDialog.Dispose();
            openFileDialog = null;
        }

        /// <summary>
        /// Sends ItemsModified with an empty item list, which tells listeners that something
        /// changed without saying which field.
        /// </summary>
        private void MeshOptionsEditorModel_ValueSet(object sender, EventArgs e)
        {
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayListEx()));
        }

        /// <summary>
        /// Typed int to hold the enum value chosen in the mesh type field; no unit, with 0 as the
        /// final argument.
        /// </summary>
        private IAttributeDefinition NewMeshTypeDefinition()
        {
            return new DisconnectedAttributeDefinition("MeshType", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "MeshType", string.Empty, string.Empty, 0);
        }

        private IAttributeDefinition NewUseGlobalRainfallDefinition()
        {
            // The boolean definitions pass null for the formatter name and validator, unlike the
            // numeric ones, which name a standard formatter.
            return new DisconnectedAttributeDefinition("UseGlobalRainfall", typeof(bool), null, Unit.None, null, "UseGlobalRainfall", null, null, false);
        }

        private IAttributeDefinition NewMeshResolutionDefinition()
        {
            // Stored in feet, with a final argument of 1.0; the formatter name matches the one the
            // field uses for display.
            return new DisconnectedAttributeDefinition("MeshResolutionFt", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Resolution), Unit.Feet, ChoiceValidaterFactory.Current.None(), "MeshResolutionFt", string.Empty, null, 1.0);
        }

        private IAttributeDefinition NewScaleFactorDefinition()
        {
            // Unitless coefficient whose final argument is 1.0.
            return new DisconnectedAttributeDefinition("ScaleFactor", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coefficient), Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), "ScaleFactor", string.Empty, null, 1.0);
        }

        private IAttributeDefinition NewManningsNDefinition()
        {
            // Unitless roughness whose final argument is 0.015.
            return new DisconnectedAttributeDefinition("GlobalManningsN", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness), Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), "GlobalManningsN", string.Empty, null, 0.015);
        }

        /// <summary>
        /// Shared by both shapefile fields: the given name fills both name positions, and the final
        /// argument is the prompt text "Select a .shp file".
        /// </summary>
        private IAttributeDefinition NewPolygonShpFileDefinition(string attributeName)
        {
            return new DisconnectedAttributeDefinition(attributeName, typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), attributeName, string.Empty, null, "Select a .shp file");
        }

        private IAttributeDefinition NewUseScalableMeshTerrainDefinition()
        {
            return new DisconnectedAttributeDefinition("UseScalableMeshTerrain", typeof(bool), null, Unit.None, null, "UseScalableMeshTerrain", null, null, false);
        }

        private IAttributeDefinition NewScalableMeshFilePathDefinition()
        {
            // String path definition, built like the shapefile ones, with "Select a .3sm file" as
            // its final argument.
            return new DisconnectedAttributeDefinition("ScalableMeshFilePath", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ScalableMeshFilePath", string.Empty, null, "Select a .3sm file");
        }

        private IAttributeDefinition NewShowScalableMeshBoundaryDefinition()
        {
            return new DisconnectedAttributeDefinition("ShowScalableMeshBoundary", typeof(bool), null, Unit.None, null, "ShowScalableMeshBoundary", null, null, false);
        }
    }    
}
