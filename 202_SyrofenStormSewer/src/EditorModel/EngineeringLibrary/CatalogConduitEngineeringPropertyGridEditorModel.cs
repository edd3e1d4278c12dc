/*
 * Shows and edits one engineering-library catalog conduit entry in a property grid. The
 * constructor pins the model to a single library reference id and subscribes to every field
 * definition's ValueSet, so each edit commits the library at once. FilteredFieldDefinitions picks
 * the visible fields from the current shape and roughness-type binding values; for pipe shapes it
 * also writes Constant back into the roughness-type binding. For irregular channels the roughness
 * type decides which extra fields appear. Dispose detaches the same handlers that construction
 * attached.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary {
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class CatalogConduitEngineeringPropertyGridEditorModel : CatalogConduitLibraryElementEditorModel, IPropertyGridEditorModel {

        #region Constructors

        /// <summary>
        /// The base constructor fills the id collection through InitializeElementIds; it is then
        /// cleared and given only aintLibraryReferenceId, so the model always edits exactly one
        /// library entry. InitializePosition runs only after that id is in place.
        /// </summary>
        public CatalogConduitEngineeringPropertyGridEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject domainProject, IApplicationModel appModel, Int32 aintLibraryReferenceId, Boolean isReadOnly)
            : base(amanager, anpm, achannel, aundomanager, domainProject, appModel, isReadOnly) {

            InitializePropertyGridEvents();
            ElementIds.Clear();
            ElementIds.Add(aintLibraryReferenceId);
            InitializePosition();
        }

        #endregion //Constructors

        #region Public Methods

        /// <summary>
        /// Detaching the ValueSet handlers stops later field edits from committing the library
        /// through this model.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            DisposePropertyGridEvents();
        }

        /// <summary>
        /// Builds the ordered list the grid shows: common fields, shape, shape-specific collection,
        /// material, then roughness fields. For example, a pipe gives 8 entries. An
        /// IrregularChannel with Constant roughness gives 14: the 5 common fields, shape, 2 channel
        /// fields, material, the roughness-type selector and 4 constant values.
        /// </summary>
        public IList FilteredFieldDefinitions() {

            IList filteredFieldDefinitions = new ArrayList();
            filteredFieldDefinitions.Add(FieldDefinitionNamed("EngineeringReferenceField"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("Label"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            filteredFieldDefinitions.Add(FieldDefinitionNamed("CatalogConduit_AvailableForDesign"));

            // The shape binding is both listed and read; its current Value drives every later
            // branch, so changing the shape changes the field set on the next call.
            IBindingFieldDefinition availableShapeTypeBinding = BindingFieldDefinitionNamed("CatalogConduitShape");
            filteredFieldDefinitions.Add(availableShapeTypeBinding);

            // IrregularChannel shows the irregular channel collection and weighting method; every other
            // shape counts as a pipe and shows class sizes instead.
            var conduitShapeType = (CatalogConduit_ConduitShapeType)availableShapeTypeBinding.Value;
            if (conduitShapeType == CatalogConduit_ConduitShapeType.IrregularChannel) {
                filteredFieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelCollection"));
                filteredFieldDefinitions.Add(FieldDefinitionNamed("OpenChannelWeightingMethod"));
            } else {
                filteredFieldDefinitions.Add(FieldDefinitionNamed("ClassSizeCollection"));
            }

            filteredFieldDefinitions.Add(FieldDefinitionNamed("CatalogConduit_Material"));
            // This must run after IrregularChannelCollection is added. The Irregular roughness
            // case looks up that entry's index, and with the entry missing IndexOf would return -1
            // and ArrayList.RemoveAt would throw.
            AddRoughnessTypeFields(filteredFieldDefinitions, conduitShapeType);
            return filteredFieldDefinitions;
        }

        /// <summary>
        /// Has a side effect as well as adding fields. For a pipe with any roughness type other
        /// than Constant, such as Depth, it writes Constant into the binding and adds nothing. A
        /// pipe already set to Constant also adds nothing, at the second check. So pipes never show
        /// roughness fields.
        /// </summary>
        private void AddRoughnessTypeFields(IList filteredFieldDefinitions, CatalogConduit_ConduitShapeType conduitShapeType) {
            IBindingFieldDefinition roughnessTypeBinding = BindingFieldDefinitionNamed("CatalogConduitRoughnessType");
            var roughnessType = (CatalogConduitRoughnessTypeEnum)roughnessTypeBinding.Value;
            if (conduitShapeType != CatalogConduit_ConduitShapeType.IrregularChannel && roughnessType != CatalogConduitRoughnessTypeEnum.Constant) {
                roughnessType = CatalogConduitRoughnessTypeEnum.Constant;      // Force the constant for all pipes.
                roughnessTypeBinding.Value = roughnessType;
                return;                                                        // Don't show any other fields for pipes.
            }

            if (conduitShapeType != CatalogConduit_ConduitShapeType.IrregularChannel)
                return;

            // Only irregular channels reach this point, so only they show the roughness-type
            // selector.
            filteredFieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRoughnessType"));

            switch (roughnessType) {                                                          
                case CatalogConduitRoughnessTypeEnum.BankChannel: {     // The user option for bank-type is Channel in the interface, but it is Bank in the LibrarySharedData.
                        var frictionMethodProperty = (FrictionMethodTypeEnum)GetFrictionMethodValueForSelectedSolver();
                        // Adds the two bank stations, then channel, left and right values for each
                        // of the four friction methods: 14 fields in all.
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelDarcyWeisbachE"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftDarcyWeisbachE"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightDarcyWeisbachE"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelHazenWilliamsC"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftHazenWilliamsC"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightHazenWilliamsC"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelKuttersN"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftKuttersN"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightKuttersN"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelManningsN"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftManningsN"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightManningsN"));
                        break;
                    }
                // A single value per friction method, with no split between channel and banks.
                case CatalogConduitRoughnessTypeEnum.Constant: {
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_DarcyWeisbachE"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_HazenWilliamsC"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_KuttersN"));
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_ManningsN"));
                        break;
                    }
                case CatalogConduitRoughnessTypeEnum.Depth: {
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("RoughnessDepthCurve"));
                        break;
                    }
                case CatalogConduitRoughnessTypeEnum.FlowCurve: {
                        filteredFieldDefinitions.Add(FieldDefinitionNamed("RoughnessFlowCurve"));
                        break;
                    }
                // Finds the IrregularChannelCollection entry added earlier and puts
                // HorizontalIrregularChannelCollection in its slot, so the grid keeps its field
                // order.
                case CatalogConduitRoughnessTypeEnum.Irregular: {
                        var listIndex = filteredFieldDefinitions.IndexOf(FieldDefinitionNamed("IrregularChannelCollection"));
                        filteredFieldDefinitions.RemoveAt(listIndex);
                        filteredFieldDefinitions.Insert(listIndex, FieldDefinitionNamed("HorizontalIrregularChannelCollection"));
                        break;
                    }
                // Other roughness types show only the roughness-type selector.
                default: break;
            }
        }

        /// <summary>
        /// Resolves the active scenario and asks the composite engine which engine is active for
        /// it. The friction method comes from that scenario's calculation options: HmFrictionMethod
        /// for the two GVF engines, PressureFrictionMethod for CivilStormDynamicEngine, and 0 for
        /// any other engine type name. The stored option value must unbox as int, or the cast
        /// throws.
        /// </summary>
        private int GetFrictionMethodValueForSelectedSolver() {
            var scenarioID = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
            var rendatiaNumEngine = (CompositeNumericalEngineBase)Project.DomainDataSet.NumericalEngine("IxsalioProductEngine");
            var typeName = rendatiaNumEngine.GetActiveNumericalEngine(scenarioID).NumericalEngineTypeName;
            var activeScenario = (IScenario)Project.DomainDataSet.ScenarioManager.Element(scenarioID);
            IField engineCalcOptionsField = null;
            var calcOptionsId = activeScenario.CalculationOptionsID("IxsalioProductEngine");
            var frictionMethodProperty = 0;
            switch (typeName) {
                case "GVFEngine":
                case "GVFPressureEngine":
                    engineCalcOptionsField = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("HmFrictionMethod");
                    frictionMethodProperty = (int)engineCalcOptionsField.GetValue(calcOptionsId);
                    break;
                case "CivilStormDynamicEngine":
                    engineCalcOptionsField = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("PressureFrictionMethod");
                    frictionMethodProperty = (int)engineCalcOptionsField.GetValue(calcOptionsId);
                    break;
            }
            return frictionMethodProperty;
        }
        #endregion //Public Methods

        #region Public Properties

        /// <summary>
        /// Edit, new and remove are all allowed exactly when the model is not read-only.
        /// </summary>
        public override Boolean AllowEdit { get { return (!IsReadOnly); } }
        public override Boolean AllowNew { get { return (!IsReadOnly); } }
        public override Boolean AllowRemove { get { return (!IsReadOnly); } }

        #endregion //Public Properties

        #region Protected Methods

        /// <summary>
        /// Starts with an empty collection; the constructor then puts in the one library reference
        /// id.
        /// </summary>
        protected override void InitializeElementIds() {
            ElementIds = new HmIDCollection();
        }

        /// <summary>
        /// Any single field value set commits the whole engineering library through Manager. The
        /// cast throws if Manager does not implement IEngineeringLibrary.
        /// </summary>
        protected void HandleValueSet(Object sender, EventArgs e) {
            ((IEngineeringLibrary)Manager).Commit();
        }

        /// <summary>
        /// Called from the constructor; every entry in FieldDefinitions must be a
        /// DomainFieldDefinition, or the typed foreach throws InvalidCastException.
        /// </summary>
        protected void InitializePropertyGridEvents() {
            foreach (DomainFieldDefinition fieldDef in FieldDefinitions) {
                fieldDef.ValueSet += HandleValueSet;
            }
        }
        /// <summary>
        /// Removes the same handler delegate that InitializePropertyGridEvents added, walking the
        /// same FieldDefinitions collection.
        /// </summary>
        protected void DisposePropertyGridEvents() {
            foreach (DomainFieldDefinition fieldDef in FieldDefinitions) {
                fieldDef.ValueSet -= HandleValueSet;
            }
        }

        #endregion //Protected Methods
    }
}
