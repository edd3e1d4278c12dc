/*
 * Lets the user edit the colors that shade 2D mesh results by passing the project's mesh
 * generation options through the standard color coding properties dialog and back. ExecuteImpl
 * builds a temporary definition manager with one definition, and ReadColorCodingFromMeshOptions
 * fills it from either the depth arrays or the velocity arrays before the dialog edits it. Unless
 * the dialog is cancelled, SetMeshOptionsWithColorCodingDialog writes the edited mappings back.
 * The active scenario's 2D animation color settings are then refreshed and a time step
 * notification is raised. Both helpers choose depth or velocity by comparing the current field
 * name to the same literal, so the two must stay in agreement.
 */
using System.Windows.Forms;

using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Mapping;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Units;
using Syrofen.Mapping.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    public class Mesh2DColorCodingOptionsAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        private const string MESH_COLORCODING_LABEL = "MeshColorCodingOptions";
        /// <summary>
        /// Element type ID used both when adding the definition to the manager and when building
        /// the form model, so the two uses must match.
        /// </summary>
        private const int MESH_COLORCODING_TYPEID = 9;
        public Mesh2DColorCodingOptionsAction(IQueryGraphicalApplicationState queryGraphicalApplicationState)
            : base("Mesh2DColorCodingOptionsAction", queryGraphicalApplicationState)
        {
        }
        protected override System.Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ToolsMesh2DColorCodingOptions; }
        }
        /// <summary>
        /// Appends one color mapping per entry of the chosen color array, in array order, and never
        /// clears existing mappings, so it expects a freshly created definition. The compare values
        /// are read at the color array's positions, so Depths must be at least as long as Colors,
        /// and Values_Velocity as long as Colors_Velocity, or an index exception follows. For
        /// example, Colors of length 3 adds mappings 0, 1 and 2, each pairing Colors[i] with
        /// Depths[i].
        /// </summary>
        protected void ReadColorCodingFromMeshOptions(ElementSymbologyColorCodingDefinition meshColorCodingDefinition,
            MeshGenerationOptions meshOptions)
        {
            // The field key also serves as the text lookup key for the display label, and the
            // field is always declared Real.
            meshColorCodingDefinition.FieldName = new ModelingElementFieldNameProperties(meshOptions.MeshResultsCurrentField,
                    TextManager.Current[meshOptions.MeshResultsCurrentField], FieldDataType.Real);
            // Only this exact field name selects the depth arrays; any other value falls through
            // to the velocity arrays.
            if (meshOptions.MeshResultsCurrentField == "BasicDepthResults_Depth")
            {
                for (int i = 0; i < meshOptions.Colors.Length; i++)
                {
                    int index = meshColorCodingDefinition.ColorMappingManager.Add();
                    ColorMapping osMapping = (ColorMapping)meshColorCodingDefinition.ColorMappingManager.ElementAt(index);
                    osMapping.Color = meshOptions.Colors[i];
                    osMapping.CompareValue = meshOptions.Depths[i];
                }
            }
            else //time to get average velocity
            {
                for (int i = 0; i < meshOptions.Colors_Velocity.Length; i++)
                {
                    int index = meshColorCodingDefinition.ColorMappingManager.Add();
                    ColorMapping osMapping = (ColorMapping)meshColorCodingDefinition.ColorMappingManager.ElementAt(index);
                    osMapping.Color = meshOptions.Colors_Velocity[i];
                    osMapping.CompareValue = meshOptions.Values_Velocity[i];
                }
            }
        }

        /// <summary>
        /// Copies the edited mappings back into the Colors and Depths arrays for the depth field, or
        /// the velocity arrays otherwise, replacing them with new arrays sized to the edited mapping
        /// count, so adding or removing rows in the dialog changes the array lengths.
        /// </summary>
        protected void SetMeshOptionsWithColorCodingDialog(ElementSymbologyColorCodingDefinitionManager colorCodingDefMngr, MeshGenerationOptions meshOptions)
        {

            // Reads only the first definition, relying on ExecuteImpl having added exactly one to
            // this manager.
            ElementSymbologyColorCodingDefinition meshColorCodingDefinition = (ElementSymbologyColorCodingDefinition)colorCodingDefMngr.ElementAt(0);
            int colorsCount = meshColorCodingDefinition.ColorMappingManager.Count;
            // Results are written to Colors and Depths for the depth field and to the velocity
            // arrays for any other field, matching ReadColorCodingFromMeshOptions.
            int[] colors = new int[colorsCount];
            double[] values = new double[colorsCount];
            // The field name is stored before the branch below. If the user switched fields in the
            // dialog, the edited values go to the newly chosen field's arrays, and the other
            // field's arrays are left as they were.
            meshOptions.MeshResultsCurrentField = meshColorCodingDefinition.FieldName.Name;
            for (int i = 0; i < colorsCount; i++)
            {
                ColorMapping colorMapping = (ColorMapping)meshColorCodingDefinition.ColorMappingManager.ElementAt(i);
                colors[i] = colorMapping.Color;
                values[i] = (double)colorMapping.CompareValue;
            }
            if (meshOptions.MeshResultsCurrentField == "BasicDepthResults_Depth")
            {
                meshOptions.Colors = colors;
                meshOptions.Depths = values;
            }
            else
            {
                meshOptions.Colors_Velocity = colors;
                meshOptions.Values_Velocity = values;
            }
        }
        /// <summary>
        /// Returns true whenever it completes; cancelling the dialog just leaves the mesh options
        /// untouched.
        /// </summary>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryGraphicalApplicationState)
        {
            IDomainApplicationModel applicationModel = queryGraphicalApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
            // The current project is expected to be a StormSewerProductProject, since its mesh
            // options and symbology collection are read below.
            StormSewerProductProject project = queryGraphicalApplicationState.QueryCurrentProject<IDomainProject>() 
                as StormSewerProductProject;

            LayoutControllerBase layoutController = queryGraphicalApplicationState.QueryLayoutController<LayoutControllerBase>();

            MeshGenerationOptions meshOptions = project.MeshGenerationOptions;

            ElementSymbologyManagerCollection elementSymbologyManagerCollection = project.ElementSymbologyManagerCollection;

            // The manager is built here and never stored in the project, so the dialog edits a
            // temporary copy. Only the arrays copied back by SetMeshOptionsWithColorCodingDialog
            // persist.
            ElementSymbologyColorCodingDefinitionManager colorCodingDefMngr = new ElementSymbologyColorCodingDefinitionManager(
                10, new SymbologyDefinitionsManager((Syrofen.Mapping.Support.IMappingApplicationModel)applicationModel, project));
            int index = colorCodingDefMngr.AddElement(MESH_COLORCODING_TYPEID, true);
            ElementSymbologyColorCodingDefinition meshColorCodingDefinition = (ElementSymbologyColorCodingDefinition)
                   colorCodingDefMngr.ElementAt(index);
            ReadColorCodingFromMeshOptions(meshColorCodingDefinition, meshOptions);

            string name = TextManager.Current["ColorCodingPropertiesElementTypeName", MESH_COLORCODING_LABEL];
            // The editor model wraps the temporary manager at its current position and is given
            // the layout's feature manager and the project's symbology collection.
            ElementSymbologyColorCodingDefinitionEditorModel colorCodingEditorModel =
                new ElementSymbologyColorCodingDefinitionEditorModel(colorCodingDefMngr,
                TextManager.Current["Mesh2DColorCodingDefinitionEditor"],
                                applicationModel, colorCodingDefMngr.Position, (Syrofen.Mapping.Support.IFeatureAnnotationManager)layoutController.FeatureManager,
                                elementSymbologyManagerCollection, false, true);

            ColorCodingPropertiesFormModel colorCodinbPropertiesFormModel =
                new ColorCodingPropertiesFormModel(applicationModel, colorCodingEditorModel, MESH_COLORCODING_TYPEID);

            ColorCodingPropertiesForm colorCodingPropertiesForm =
                new ColorCodingPropertiesForm(colorCodinbPropertiesFormModel, applicationModel,
                            ElementSymbologyEditType.Create, "35071");

            // The call is modal, so nothing below runs until the dialog closes.
            DialogResult result = FormLibrary.ShowDialog(colorCodingPropertiesForm, applicationModel.UserInterface.OwnerWindow, false);

            // Any result other than Cancel applies the edits, not only OK.
            if (result != DialogResult.Cancel)
            {
                SetMeshOptionsWithColorCodingDialog(colorCodingDefMngr, meshOptions);

                int scenarioID = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
                // For the active scenario, the result color index map is cleared first and the
                // depth color setting is then updated from the rewritten options.
                project.TwoDResultAnimation.ClearIdResultColorIndexMap(scenarioID);
                project.TwoDResultAnimation.UpdateDepthColorSetting(scenarioID);

                IScenario scenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(scenarioID);

                // Re-announces the scenario's current time step without moving it, so listeners on
                // the scenario event channel are told about the step already shown.
                applicationModel.ScenarioEventChannel.NotifyTimeStepChanged(this, scenarioID, scenario.ActiveTimeStep);
            }
            
            // The form is disposed whether or not the edits were applied.
            colorCodingPropertiesForm.Dispose();

            return true;
        }
    }
}
