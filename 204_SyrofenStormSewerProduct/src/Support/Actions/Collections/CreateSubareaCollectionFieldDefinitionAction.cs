/*
 * Builds the collection field definition for a catchment's subarea table and attaches an edit
 * command that opens the collection editor dialog. NewCollectionFieldDefinition looks up the
 * runoff and loss method fields for the current element and picks the table editor model type from
 * them. Before showing the form, the edit command rebuilds the definition and re-registers it in
 * the editor model's FieldDefinitions, so the table follows the method in effect when the user
 * clicks edit. After the dialog is accepted, the editor model is committed and ExecuteCommand
 * runs, which defers to the base action except for the UK modified rational method. Helper methods
 * fetch catchment fields by numeric type ids and sum Cv over the subareas, weighted by their
 * percent-area values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Calculations.SWMM5;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Hydraulics;
using Syrofen.StormSewerProduct.EditorModel.Collections.Domain;
using Syrofen.StormSewerProduct.Support.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using IField = Syrofen.Support.Support.IField;

namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
    // The subarea tables follow 139's storm-sewer runoff and loss methods, not 137's global enums of the same names.
    using LossMethodTypeEnum = Syrofen.Domain.StormSewer.LossMethodTypeEnum;
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;

    /// <summary>
    /// Class that builds the <see cref="CollectionDomainFieldDefinition"/> and the command to show the form.
    /// </summary>
    public class CreateSubareaCollectionFieldDefinitionAction : CreateStandardCollectionFieldDefinitionAction
    {
        /// <summary>
        /// Type ids passed to the field manager by GetAlternativeField and GetDomainElementField,
        /// in place of the text names used by NewCollectionFieldDefinition.
        /// </summary>
        private const int HydrologicAlternativeTypeId = 7;
        private const int CatchmentElementTypeId = 6;

        public CreateSubareaCollectionFieldDefinitionAction(IQueryApplicationState queryApplicationState,
                                                            IDomainElementEditorModel editorModel,
                                                            IDomainField domainField)
            : base(queryApplicationState, editorModel, domainField)
        {
        }

        /// <summary>
        /// Builds the initial definition and registers an edit command on it. The delegate captures
        /// the local cfd and assigns it again when it runs, so the value returned here is the
        /// definition built before any edit. Later edits work on whatever definition the editor
        /// model holds under that name at that time.
        /// </summary>
        protected override CollectionDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            NumericPresentationManager npm = project.NumericPresentationManager;

            IDictionary<string, string> parameters;
            string actionName;
            string targetName;

            // Reads the action parameters from the field type; the edit command later indexes them
            // by the keys HelpID and HasGraph, so both must be present.
            DomainField.FieldType.GetAssociatedAction(out actionName, out targetName, out parameters);

            var cfd = NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm, null);
            cfd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"],
               new SimpleCommand(delegate()
            {
                // Looks up the definition currently registered under the name of the last one
                // built and drops it, so the rebuilt definition is not registered twice.
                cfd = (CollectionDomainFieldDefinition) DomainEditorModel.FieldDefinitionNamed(cfd.Name);
                if (cfd != null)
                {
                    DomainEditorModel.FieldDefinitions.Remove(cfd);
                }

                GenericCollectionEditorFormModel model;
                // If the field is an alternative field, create a new collection type.
                if (DomainField is IAlternativeField)
                {
                    // Alternative fields always get a fresh definition for the active alternative
                    // instead of the shared SubareaCollection one.
                    cfd = NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(),
                                                       npm, null);
                }
                else
                {
                    // Non-alternative fields reuse the shared SubareaCollection definition. The
                    // "as" cast gives null if that name maps to another definition type.
                    // A new definition is built when no such definition is found.
                    cfd = DomainEditorModel.FieldDefinitionNamed(CollectionFieldDefinitionEnum.SubareaCollection.ToString()) as CollectionDomainFieldDefinition
                          ?? NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm, null);
                }

                // Removed before CheckCollectionType so that the definition that comes back,
                // whether reused or rebuilt, is added only once below.
                DomainEditorModel.FieldDefinitions.Remove(cfd);

                // A definition whose table is the null subarea model, for example one built while
                // the element had no id or no matching runoff method, is rebuilt here so a method
                // chosen since then takes effect.
                cfd = CheckCollectionType(cfd, queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm);
                DomainEditorModel.FieldDefinitions.Add(cfd);

                // A separate, freshly built definition is handed to the form model as its
                // reporting definition.
                CollectionDomainFieldDefinition cfdReporting = NewCollectionFieldDefinition(queryApplicationState.QueryApplicationModel<IApplicationModel>(), npm, null);

                string helpId = parameters["HelpID"];
                // Enum.IsDefined with a string tests the member name; when cfd.Name is a
                // CollectionFieldDefinitionEnum name, the help id becomes that member's integer
                // value written as text, replacing the HelpID parameter.
                if (Enum.IsDefined(typeof(CollectionFieldDefinitionEnum), cfd.Name))
                {
                    helpId = ((int) Enum.Parse(typeof (CollectionFieldDefinitionEnum), cfd.Name)).ToString();
                }

                model = new GenericCollectionEditorFormModel(
                    cfd.Name, DomainEditorModel, cfd,
                    helpId, DomainEditorModel.ElementId, DomainEditorModel.ElementTypeID, cfdReporting);

                // Boolean.Parse accepts only true or false text, ignoring case, and throws
                // FormatException on anything else in the HasGraph parameter.
                using (var form = new GenericCollectionEditorForm(model, true, Boolean.Parse(parameters["HasGraph"])))
                {
                    if (FormLibrary.ShowDialog(form,
                                               queryApplicationState.QueryApplicationModel<IApplicationModel>().UserInterface.
                                                   OwnerWindow, false) ==
                        DialogResult.OK)
                    {
                        // Changes are committed only when the dialog returns OK; any other result
                        // leaves the editor model uncommitted and skips ExecuteCommand.
                        cfd.EditorModel.Commit();
                        ExecuteCommand(queryApplicationState);
                    }
                }
            })) );

            return cfd;
        }

        /// <summary>
        /// Resets the <paramref name="cfd"/> depending on the selected method type. If the collection
        /// editor model type of <paramref name="cfd"/> is the null subarea type, a new field definition
        /// is created.
        /// </summary>
        private CollectionDomainFieldDefinition CheckCollectionType(CollectionDomainFieldDefinition cfd,
                                                                    IApplicationModel applicationModel,
                                                                    NumericPresentationManager npm)
        {
            // Reads the non-public instance property CollectionEditorModelType, declared on the
            // base definition type, through reflection.
            var baseType = typeof (CollectionDomainFieldDefinitionBase);
            var prop = baseType.GetProperty("CollectionEditorModelType",
                                            System.Reflection.BindingFlags.Instance |
                                            System.Reflection.BindingFlags.NonPublic);
            // If the property is not found, or holds any type other than the null subarea model,
            // cfd is returned unchanged.
            if (prop != null)
            {
                var ret = (Type) prop.GetValue(cfd, null);
                if (ret == typeof (NullSubareaCollectionTableEditorModel))
                {
                    return NewCollectionFieldDefinition(applicationModel, npm, null);
                }
            }

            return cfd;
        }

        /// <summary>
        /// Chooses the subarea table editor model type from the element's runoff method, and for
        /// the unit hydrograph method also from its loss method. Elements with ElementId below
        /// zero, runoff methods without a case, and unit hydrograph with any loss method other than
        /// SCS curve number all get the null subarea model.
        /// </summary>
        protected override CollectionDomainFieldDefinition NewCollectionFieldDefinition(IApplicationModel applicationModel,
                                                                                   NumericPresentationManager npm,
                                                                                   Type collectionTableType)
        {
            IDomainField domainField = DomainField;
            IDomainProject domainProject = (applicationModel as
                IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject;
            IDomainDataSet dataSet = domainProject.DomainDataSet;
            // For any field whose data type is not Text, the definition is built on the
            // SubareaCollection field itself, taken from the active alternative when DomainField
            // is an alternative field; a Text field is used as it stands.
            if (DomainField.FieldDataType != FieldDataType.Text)
            {
                if (DomainField is IAlternativeField)
                {
                    domainField =
                        dataSet.FieldManager.AlternativeField(CollectionFieldDefinitionEnum.SubareaCollection.
                                                                        ToString(),
                                                                    "Hydrologic",
                                                                    "Catchment",
                                                                    ((IAlternativeField)DomainField).ActiveAlternativeID) as
                            IDomainField;
                }
                else
                {
                    domainField =
                        dataSet.FieldManager.DomainElementField(CollectionFieldDefinitionEnum.SubareaCollection.
                                                                        ToString(),
                                                                    "Hydrologic",
                                                                    "Catchment") as
                            IDomainField;
                }
            }

            // Defaults used when no element area or loss method is read: NaN area and
            // InitialAndConstant loss, which alternative fields and elements with ElementId below
            // zero keep.
            IField field1 = null;
            IField field2 = null;
            IField timeAreaMethodField = null;
            double workingArea = Double.NaN;
            LossMethodTypeEnum lossMethodType = LossMethodTypeEnum.InitialAndConstant;
            // The method fields follow the resolved field, so alternative lookups use the same
            // active alternative id as the subarea field.
            if (domainField is IAlternativeField)
            {
                field1 =
                    dataSet.FieldManager.AlternativeField(
                        CollectionFieldDefinitionEnum.RunoffMethodType.ToString(),
                        "Hydrologic",
                        "Catchment",
                        ((IAlternativeField)domainField).ActiveAlternativeID);
                field2 =
                    dataSet.FieldManager.AlternativeField(
                        CollectionFieldDefinitionEnum.LossMethodType.ToString(),
                        "Hydrologic",
                        "Catchment",
                        ((IAlternativeField)domainField).ActiveAlternativeID);
                timeAreaMethodField = dataSet.FieldManager.AlternativeField(
                    CollectionFieldDefinitionEnum.TimeAreaMethodType.ToString(),
                    "Hydrologic",
                    "Catchment",
                    ((IAlternativeField)domainField).ActiveAlternativeID);
            }
            else
            {
                field1 =
                    dataSet.FieldManager.DomainElementField(
                        CollectionFieldDefinitionEnum.RunoffMethodType.ToString(),
                        "Hydrologic",
                        "Catchment");
                field2 =
                    dataSet.FieldManager.DomainElementField(
                        CollectionFieldDefinitionEnum.LossMethodType.ToString(),
                        "Hydrologic",
                        "Catchment");
                timeAreaMethodField = dataSet.FieldManager.DomainElementField(
                    CollectionFieldDefinitionEnum.TimeAreaMethodType.ToString(),
                    "Hydrologic",
                    "Catchment");
                // Only existing elements behind a non-alternative field read the unified area
                // result for the active scenario and the element's stored loss method.
                if (DomainEditorModel.ElementId > -1)
                {
                    var field =
                        dataSet.FieldManager.ResultField(
                            "GravityDerivedPolygonResults_UnifiedArea", "GravityDerivedEngine",
                            "GravityDerivedPolygonResults") as IUnitizedField;
                    // The working unit is set before GetValue so the returned double is expressed
                    // in that unit.
                    field.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                    workingArea =
                        (double)
                        ((IResultNonTimeVariantField)field).GetValue(DomainEditorModel.ElementId, dataSet.ScenarioManager.ActiveScenarioID);
                    lossMethodType = (LossMethodTypeEnum)field2.GetValue(DomainEditorModel.ElementId);
                }
            }

            // One settings object, carrying the element id, whether the field is an alternative,
            // the area and the loss method, goes to whichever table model is chosen below.
            var settings =
                new SubareaCollectionTableEditorModelBase.SubareaCollectionArguments(applicationModel,
                                                                                    DomainEditorModel.ElementId,
                                                                                    domainField is IAlternativeField,
                                                                                    workingArea, lossMethodType,
                                                                                    this.DomainEditorModel);

            CollectionDomainFieldDefinition cfd = null;
            if (DomainEditorModel.ElementId > -1)
            {
                // The runoff method picks the table. Rational and ModifiedRational share the
                // rational method table.
                switch ((RunoffMethodTypeEnum) field1.GetValue(DomainEditorModel.ElementId))
                {
                    case RunoffMethodTypeEnum.Rational:
                    case RunoffMethodTypeEnum.ModifiedRational:
                        cfd = new CollectionDomainFieldDefinition(domainField.Name,
                                                                  typeof (
                                                                      RationalMethodSubareaCollectionTableEditorModel)
                                                                  , DomainEditorModel, npm,
                                                                  domainField, settings);
                        break;
                    case RunoffMethodTypeEnum.ModifiedRational_UK:
                        cfd = new CollectionDomainFieldDefinition(domainField.Name,
                                                                   typeof (RationalMethodUKSubareaCollectionTableEditorModel)
                                                                   , DomainEditorModel, npm,
                                                                   domainField, settings);
                        break;
                    case RunoffMethodTypeEnum.Time_Area_Method:
                        cfd = new CollectionDomainFieldDefinition(domainField.Name,
                                                                  typeof (TimeAreaSubareaCollectionTableEditorModel)
                                                                  , DomainEditorModel, npm,
                                                                  domainField, settings);
                        break;

                    case RunoffMethodTypeEnum.Unit_Hydrograph:
                        // Unit hydrograph has a table only with the SCS curve number loss method;
                        // for alternative fields lossMethodType stays InitialAndConstant, so they
                        // get the null model here.
                        if (lossMethodType == LossMethodTypeEnum.ScsCurveNumber)
                        {
                            cfd = new CollectionDomainFieldDefinition(domainField.Name,
                                                                      typeof (
                                                                          ScsCNUnitHydrographSubareaCollectionTableEditorModel)
                                                                      , DomainEditorModel, npm,
                                                                      domainField, settings);
                        }
                        else
                        {
                            cfd = new CollectionDomainFieldDefinition(domainField.Name,
                                                                      typeof (
                                                                          NullSubareaCollectionTableEditorModel),
                                                                      DomainEditorModel, npm, domainField, settings);
                        }
                        break;

                    case RunoffMethodTypeEnum.ILSAX:
                        cfd = new CollectionDomainFieldDefinition(domainField.Name,
                                                                  typeof (ILSAXSubareaCollectionTableEditorModel)
                                                                  , DomainEditorModel, npm,
                                                                  domainField, settings);
                        break;
                        
                    default:
                        cfd = new CollectionDomainFieldDefinition(domainField.Name,
                                                                  typeof (NullSubareaCollectionTableEditorModel),
                                                                  DomainEditorModel, npm, domainField, settings);
                        break;
                }
            }
            else
            {
                // With no element id there is no method value to read, so the null model is used;
                // CheckCollectionType rebuilds such a definition on the next edit.
                cfd = new CollectionDomainFieldDefinition(domainField.Name,
                                                                  typeof (NullSubareaCollectionTableEditorModel),
                                                                  DomainEditorModel, npm, domainField, settings);
            }
            return cfd;
        }

        /// <summary>
        /// Runs the base command for every runoff method except ModifiedRational_UK. The method is
        /// always read from the element field, never from an alternative, even when DomainField is
        /// an alternative field.
        /// </summary>
        protected override void ExecuteCommand(IQueryApplicationState queryApplicationState)
        {
            IField runoffMethodTypeField = GetDomainElementField("RunoffMethodType", queryApplicationState);
            RunoffMethodTypeEnum runoffMethodEnum =
                (RunoffMethodTypeEnum)runoffMethodTypeField.GetValue(DomainEditorModel.ElementId);

            if (runoffMethodEnum != RunoffMethodTypeEnum.ModifiedRational_UK)
            {
                base.ExecuteCommand(queryApplicationState);
            }
        }

        /// <summary>
        /// Writes the value from ComputeCompositeCv into Hydrologic_Cv, taking the alternative or
        /// element field to match DomainField.
        /// </summary>
        private void SetCompositeCvValue(IQueryApplicationState appState)
        {
            double compositeCv = ComputeCompositeCv();

            bool isAlternative = DomainField is IAlternativeField;

            var cvField = (IEditField)GetField("Hydrologic_Cv", isAlternative, appState);

            cvField.SetValue(DomainEditorModel.ElementId, compositeCv);
        }

        private IField GetField(string fieldName, bool isAlternativeField, IQueryApplicationState appState)
        {
            if (isAlternativeField)
            {
                return GetAlternativeField(fieldName, appState);
            }
            else
            {
                return GetDomainElementField(fieldName, appState);
            }
        }

        /// <summary>
        /// The cast requires DomainField to be an alternative field; GetField calls this only when
        /// isAlternativeField is true.
        /// </summary>
        private IField GetAlternativeField(string fieldName,IQueryApplicationState appState)
        {
            var alternativeField = (IAlternativeField)DomainField;
            IDomainDataSet dataSet = GetDataSet(appState);
            return dataSet.FieldManager.AlternativeField(fieldName,
                                            HydrologicAlternativeTypeId,
                                            CatchmentElementTypeId,
                                            alternativeField.ActiveAlternativeID);
        }

        private IField GetDomainElementField(string fieldName, IQueryApplicationState appState)
        {
            IDomainDataSet dataSet = GetDataSet(appState);
            return dataSet.FieldManager.DomainElementField(fieldName,
                                            HydrologicAlternativeTypeId,
                                            CatchmentElementTypeId);
        }

        private IDomainDataSet GetDataSet(IQueryApplicationState appState)
        {
            var project = appState.QueryCurrentProject<IDomainProject>();
            return project.DomainDataSet;
        }

        /// <summary>
        /// Sums cv times the percent-area value over every subarea row, with cv computed from each
        /// row's surface value, antecedent wetness and UK soil index. If the percent values read
        /// are 60 and 40 and their cv values are 0.5 and 0.8, the result is 0.5*60 + 0.8*40 = 62;
        /// an empty collection gives 0.0.
        /// </summary>
        private double ComputeCompositeCv()
        {
            var subareaCollection = (ICollectionFieldListManager)DomainField.GetValue(DomainEditorModel.ElementId);

            int numSubareas = subareaCollection.Count;
            var f = subareaCollection.Field("SubareaCollection_PercentOfTotalArea") as IUnitizedField;
            // Working units are set before the loop so each GetDoubleValue returns percent for
            // area and wetness and inches for the surface value.
            f.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
            var surface = (IUnitizedField)subareaCollection.Field("SubareaCollection_SurfaceIntendedToDrain");
            var awet = (IUnitizedField)subareaCollection.Field("SubareaCollection_AntecedentWetness");

            awet.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
            var ukSoilField = subareaCollection.Field("UKSoilIndex");
            surface.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
            double retVal = 0.0;
            for (int i = 0; i < numSubareas; ++i)
            {                           
                double percentArea = f.GetDoubleValue(i);
                double surfaceVal = surface.GetDoubleValue(i);
                double awetVal = awet.GetDoubleValue(i);
                int ukSoilVal = (int) ukSoilField.GetValue(i);
                double cv = WallingfordMethodCalculator.ComputeCvFromSubareaSoilParams(surfaceVal, awetVal, ukSoilVal);
                retVal += cv * percentArea;
            }
            return retVal;
        }
    }
}
