/*
 * Decides, for one field of one storm sewer element, whether the field is kept (true) or filtered
 * out (false) in the element editors, with one Apply…Filter method per element family. Each method
 * switches on field.Name. It either returns a rule directly or picks one or two boolean reference
 * fields and the values they must hold, which a shared tail then tests; field names that match no
 * case are kept. Roughness fields go through IsRoughnessFieldVisible, which reads the active
 * scenario's friction method and the element's RoughnessType. The invert-flag cases in the pipe
 * and channel filters also write the field's value while it is evaluated.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Calculations.SWMM;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.DesignStandards;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.StormSewer;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.Support.LandXML;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    /// <summary>
    /// Storm sewer domain element editor model base class that implements some common code that
    /// is shared by a large number of domain elements.
    /// </summary>
    public abstract partial class GenericStormSewerDomainElementEditorModelBase : SelectableDomainElementTableEditorModelBase,
                                                                          INetworkSelectableTableEditorModel,
                                                                          IGlobalEditableEditorModel
    {
        /// <summary>
        /// Filter for pressure pipes. Roughness fields are resolved with isPressure true, so only
        /// the Physical_* coefficient matching PressureFrictionMethod is kept and every
        /// BankChannelType_* roughness field is dropped.
        /// </summary>
        protected bool ApplyPressurePipeFilter(IField field, int elementID)
        {
            var physicalElementId = elementID;

            IField field2 = null;
            bool value12 = false;
            IField field3 = null;
            bool value13 = false;

            // Each case either returns its answer directly or sets field2 and the value it must
            // equal, leaving the decision to the tail after the switch.
            switch (field.Name)
            {
                case "BankChannelType_LeftManningsN":
                case "BankChannelType_ChannelManningsN":
                case "BankChannelType_RightManningsN":
                case "BankChannelType_LeftHazenWilliamsC":
                case "BankChannelType_ChannelHazenWilliamsC":
                case "BankChannelType_RightHazenWilliamsC":
                case "BankChannelType_LeftDarcyWeisbachE":
                case "BankChannelType_ChannelDarcyWeisbachE":
                case "BankChannelType_RightDarcyWeisbachE":
                case "BankChannelType_LeftKuttersN":
                case "BankChannelType_ChannelKuttersN":
                case "BankChannelType_RightKuttersN":
                case "Physical_ManningsN":
                case "Physical_DarcyWeisbachE":
                case "Physical_HazenWilliamsC":
                case "Physical_KuttersN":
                    {
                        return IsRoughnessFieldVisible(field, elementID, true);
                    }
                // The scaled length is kept only while Physical_IsUserDefinedLength is false.
                case "HMIGeometryScaledLength":
                    field2 = DomainElementField("Physical_IsUserDefinedLength", "Physical");
                    value12 = false;
                    break;
                // Reads the pipe's start node through a ReferenceField. When that node is a
                // junction, pressure junction, dynamic tank or containment structure, the flag is
                // written true for this pipe. Other node types, and node IDs of 0 or less, leave
                // the stored value as it is. The field itself is kept in every case.
                case "Physical_SetInvertToUpstream":
                    ReferenceField ra = new ReferenceField(DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology") as IEditField);

                    var nodeId = (int)ra.GetValue(physicalElementId);
                    if (nodeId > 0)
                    {
                        var typeValue = (DomainElementType) Manager.DomainDataSet.DomainElementTypeID(nodeId);
                        switch (typeValue)
                        {
                            case DomainElementType.Junction:
                            case DomainElementType.PressureJunctionElementManager:
                            case DomainElementType.DynamicTank:
                            case DomainElementType.ContainmentStructure:
                                {
                                    var editField = field as IEditField;
                                    editField.SetValue(physicalElementId, true);

                                    break;
                                }
                        }
                    }
                    return true;

                // Same as the upstream case, but it reads the stop node instead of the start node.
                case "Physical_SetInvertToDownstream":
                    ReferenceField rb = new ReferenceField(DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology") as IEditField);
                    var nodeId2 = (int)rb.GetValue(physicalElementId);
                    if (nodeId2 > 0)
                    {
                        var typeValue = (DomainElementType) Manager.DomainDataSet.DomainElementTypeID(nodeId2);
                        switch (typeValue)
                        {
                            case DomainElementType.Junction:
                            case DomainElementType.PressureJunctionElementManager:
                            case DomainElementType.DynamicTank:
                            case DomainElementType.ContainmentStructure:
                                {
                                    var editField = field as IEditField;
                                    editField.SetValue(physicalElementId, true);

                                    break;
                                }
                        }
                    }
                    return true;
                // Composite minor loss is kept only while Physical_SpecifyLocalMinorLoss is true.
                // The two cases below require the opposite value, so only one set of minor-loss
                // inputs is kept at a time.
                case "Physical_CompositeMinorLoss":
                    
                    // Specify Local Minor Loss has been turned on.
                    field2 = DomainElementField("Physical_SpecifyLocalMinorLoss", "Physical");
                    value12 = true;
                    break;
                case "MinorLossCoefficientCollection":
                case "Physical_CalculatedMinorLossCoefficient":

                    // Specify Local Minor Loss has been turned off.
                    field2 = DomainElementField("Physical_SpecifyLocalMinorLoss", "Physical");
                    value12 = false;
                    break;
            }

            // With only field2 chosen, the field is kept when that boolean equals value12. For
            // example, HMIGeometryScaledLength is dropped once Physical_IsUserDefinedLength
            // becomes true.
            if (field2 != null && field3 == null)
            {
                return (bool)field2.GetValue( physicalElementId) == value12;
            }

            // Any unmatched field name arrives here with field2 null, which keeps the field.
            return field2 == null || field3 == null ||
                   ((bool)field2.GetValue(physicalElementId) == value12 && (bool)field3.GetValue(physicalElementId) == value13);
        }

        /// <summary>
        /// Decides whether a roughness field is kept from two sources. The first is the friction
        /// method stored in the active scenario's IxsalioProductEngine calculation options. The
        /// second, for non-pressure elements only, is the element's RoughnessType. Any name not
        /// listed for the chosen path returns false.
        /// </summary>
        protected bool IsRoughnessFieldVisible(IField field, int elementID, bool isPressure)
        {
            int scenarioId = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = Manager.DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
            // The calculation options come from the active scenario's IxsalioProductEngine
            // options. The friction method is therefore a scenario setting, not a per-element one.
            int calculationOptionsID = scenario.CalculationOptionsID("IxsalioProductEngine");
            var calculationOptionsManager = Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            // ActiveSolver is read once here, but only the non-pressure path uses it.
            var activeSolver = ActiveSolver;

            // Pressure elements depend only on PressureFrictionMethod; the element's RoughnessType
            // is not read. BankChannelType_* names match no case here and fall to the false
            // return.
            if (isPressure)
            {
                var enumFieldPipe = calculationOptionsManager.CalculationOptionsField("PressureFrictionMethod");

                switch (field.Name)
                {
                    case "Physical_ManningsN":
                        return (int)enumFieldPipe.GetValue(calculationOptionsID) == (int)FrictionMethodTypeEnum.Manning;
                    case "Physical_HazenWilliamsC":
                        return (int)enumFieldPipe.GetValue(calculationOptionsID) == (int)FrictionMethodTypeEnum.HazenWilliams;
                    case "Physical_DarcyWeisbachE":
                        return (int)enumFieldPipe.GetValue(calculationOptionsID) == (int)FrictionMethodTypeEnum.DarcyWeisbach;
                    case "Physical_KuttersN":
                        return (int)enumFieldPipe.GetValue(calculationOptionsID) == (int)FrictionMethodTypeEnum.Kutter;
                }

                return false;
            }
            else
            {
                // On the non-pressure path, RoughnessType Manning selects the single Physical_*
                // coefficient, and AKP81 selects the three BankChannelType_* coefficients (left,
                // channel and right).
                var enumFieldHM = calculationOptionsManager.CalculationOptionsField("HmFrictionMethod");
                var roughnessType = DomainElementField("RoughnessType", "Physical");

                // With the CivilStormDynamicEngine or SwmmEngine solver, the friction method
                // option is ignored and only Manning's n fields can be kept. Hazen-Williams,
                // Darcy-Weisbach and Kutter fields are always dropped on this branch.
                if (activeSolver == "CivilStormDynamicEngine" ||
                    activeSolver == "SwmmEngine"
                )
                {
                    switch (field.Name)
                    {
                        case "Physical_ManningsN":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.Manning);

                        case "BankChannelType_LeftManningsN":
                        case "BankChannelType_ChannelManningsN":
                        case "BankChannelType_RightManningsN":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.AKP81);
                        default:
                            return false;
                    }
                }
                else
                {
                    // Other solvers need both conditions to hold. For example, RoughnessType
                    // Manning with HmFrictionMethod HazenWilliams keeps only
                    // Physical_HazenWilliamsC, while AKP81 with the same method keeps the three
                    // BankChannelType_*HazenWilliamsC fields.
                    switch (field.Name)
                    {
                        case "Physical_ManningsN":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.Manning) &&
                                   ((FrictionMethodTypeEnum)enumFieldHM.GetValue(
                                       calculationOptionsID) ==
                                    FrictionMethodTypeEnum.Manning);

                        case "Physical_HazenWilliamsC":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.Manning) &&
                                   ((FrictionMethodTypeEnum)enumFieldHM.GetValue(
                                       calculationOptionsID) ==
                                    FrictionMethodTypeEnum.HazenWilliams);

                        case "Physical_DarcyWeisbachE":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.Manning) &&
                                   ((FrictionMethodTypeEnum)enumFieldHM.GetValue(
                                       calculationOptionsID) ==
                                    FrictionMethodTypeEnum.DarcyWeisbach);

                        case "Physical_KuttersN":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.Manning) &&
                                   ((FrictionMethodTypeEnum)enumFieldHM.GetValue(
                                       calculationOptionsID) ==
                                    FrictionMethodTypeEnum.Kutter);

                        case "BankChannelType_LeftManningsN":
                        case "BankChannelType_ChannelManningsN":
                        case "BankChannelType_RightManningsN":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.AKP81) &&
                                   ((FrictionMethodTypeEnum)enumFieldHM.GetValue(
                                       calculationOptionsID) ==
                                    FrictionMethodTypeEnum.Manning);
                        case "BankChannelType_LeftHazenWilliamsC":
                        case "BankChannelType_ChannelHazenWilliamsC":
                        case "BankChannelType_RightHazenWilliamsC":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.AKP81) &&
                                   ((FrictionMethodTypeEnum)enumFieldHM.GetValue(
                                       calculationOptionsID) ==
                                    FrictionMethodTypeEnum.HazenWilliams);
                        case "BankChannelType_LeftDarcyWeisbachE":
                        case "BankChannelType_ChannelDarcyWeisbachE":
                        case "BankChannelType_RightDarcyWeisbachE":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.AKP81) &&
                                   ((FrictionMethodTypeEnum)enumFieldHM.GetValue(
                                       calculationOptionsID) ==
                                    FrictionMethodTypeEnum.DarcyWeisbach);
                        case "BankChannelType_LeftKuttersN":
                        case "BankChannelType_ChannelKuttersN":
                        case "BankChannelType_RightKuttersN":
                            return ((RoughnessTypeEnum)roughnessType.GetValue(elementID) == RoughnessTypeEnum.AKP81) &&
                                   ((FrictionMethodTypeEnum)enumFieldHM.GetValue(
                                       calculationOptionsID) ==
                                    FrictionMethodTypeEnum.Kutter);
                    }
                }
            }

            // Reached by non-pressure names that match no case in the other-solver switch.
            return false;
        }

        /// <summary>
        /// Reads a field's value by name and alternate name and casts it to T. The cast does not
        /// convert, so T must match the type actually stored in the field.
        /// </summary>
        T GetDomainElementValue<T>(string fieldName, string altName, int id)
        {
            return (T)DomainElementField(fieldName, altName).GetValue(id);
        }

        /// <summary>
        /// Filter for open channels. Besides the scaled-length rule, it handles the two invert
        /// flags. It keeps or drops each flag depending on the connected node, and may overwrite
        /// the flag's value along the way.
        /// </summary>
        protected bool ApplyChannelFilter(IField field, int elementID)
        {
            var id = elementID;
            IField referenceField = null;
            IField field2 = null;
            bool value12 = true;
            bool value13 = false;

            switch (field.Name)
            {
                
                case "HMIGeometryScaledLength":
                    {
                        referenceField = DomainElementField("Physical_IsUserDefinedLength", "Physical");
                        value12 = false;

                        break;
                    }
                // Prototype property grids and alternative tables keep the flag without reading
                // topology or writing any value.
                case "Physical_SetInvertToUpstream":
                    if (this is IPrototypePropertyGridEditorModel)
                    {
                        return true;
                    }

                    if (this is IAlternativeTableEditorModel)
                    {
                        return true;
                    }

                    // Here the start node must both have an ID above 0 and exist in the data set,
                    // unlike in the pressure pipe filter; otherwise the flag is dropped.
                    referenceField = new ReferenceField(EditableDomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology"));
                    var nodeId = (int)referenceField.GetValue(id);

                    if (nodeId > 0 && Manager.DomainDataSet.Exists(nodeId))
                    {
                        var typeValue = (DomainElementType)Manager.DomainDataSet.DomainElementTypeID(
                            nodeId);
                        // Manholes, catch basins, ponds, wet wells, cross-section nodes, pressure
                        // junctions, grade controls and property connections keep the flag's
                        // stored value. Outfalls and junctions force it true, and any other node
                        // type forces it false. All three branches keep the field.
                        switch (typeValue)
                        {
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.CatchBasinElementManager:
                            case DomainElementType.PondElementManager:
                            case DomainElementType.WetWellElementManager:
                            case DomainElementType.CrossSectionNodeElementManager:
                            case DomainElementType.PressureJunctionElementManager:
                            case DomainElementType.RENDATIAGradeControlElement:
                            case DomainElementType.PropertyConnectionElementManager:
                                {
                                    return true;
                                }

                            case DomainElementType.OutfallElementManager:
                            case DomainElementType.Junction:
                                {
                                    (field as IEditField).SetValue(elementID, true);
                                    return true;
                                }

                            default:
                                {
                                    (field as IEditField).SetValue(elementID, false);
                                    return true;
                                }
                        }
                    }
                    else
                    {
                        return false;
                    }

                // Mirrors the upstream case, using the stop node instead of the start node.
                case "Physical_SetInvertToDownstream":
                    if (this is IPrototypePropertyGridEditorModel)
                    {
                        return true;
                    }

                    if (this is IAlternativeTableEditorModel)
                    {
                        return true;
                    }

                    referenceField = new ReferenceField(EditableDomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology"));
                    var nodeId2 = (int)referenceField.GetValue(id);

                    if (nodeId2 > 0 && Manager.DomainDataSet.Exists(nodeId2))
                    {
                        var typeValue = (DomainElementType)Manager.DomainDataSet.DomainElementTypeID(
                            nodeId2);
                        switch (typeValue)
                        {
                            case DomainElementType.ManholeElementManager:
                            case DomainElementType.CatchBasinElementManager:
                            case DomainElementType.PondElementManager:
                            case DomainElementType.WetWellElementManager:
                            case DomainElementType.CrossSectionNodeElementManager:
                            case DomainElementType.PressureJunctionElementManager:
                            case DomainElementType.RENDATIAGradeControlElement:
                            case DomainElementType.PropertyConnectionElementManager:
                                {
                                    return true;
                                }

                            case DomainElementType.OutfallElementManager:
                            case DomainElementType.Junction:
                                {
                                    (field as IEditField).SetValue(elementID, true);
                                    return true;
                                }

                            default:
                                {
                                    (field as IEditField).SetValue(elementID, false);
                                    return true;
                                }
                        }
                    }
                    else
                    {
                        return false;
                    }
            }

            // Only the scaled-length case reaches this test, because every other listed case has
            // already returned. Unmatched names fall to the final expression with no reference
            // field and are kept.
            if (referenceField != null && field2 == null)
            {
                return (bool)referenceField.GetValue(id) == value12;
            }

            return referenceField == null || field2 == null ||
                   ((bool)referenceField.GetValue(id) == value12 && (bool)field2.GetValue(id) == value13);
        }

        /// <summary>
        /// Filter for gutter links. It is driven mostly by the integer GutterLinkGutterType and by
        /// whether GVFPressureEngine is the active numerical engine for the active scenario.
        /// </summary>
        protected bool ApplyGutterFilter(IField field, int elementID)
        {
            int id = elementID;
            bool value = true;
            IField field2 = null;
            IField field3 = null;
            bool value2 = false;
            switch (field.Name)
            {
                // Material and Manning's n are kept for any gutter type except 2 and 3, and are
                // never kept while GVFPressureEngine is active.
                case "Physical_GutterMaterial":
                case "Physical_GutterManningsN":
                    field2 = DomainElementField("GutterLinkGutterType", "Physical");
                    return (int)field2.GetValue(id) != 2 && (int)field2.GetValue(id) != 3 && Syrofen.Domain.ModelingObjects.ActiveEngineLibrary.GetActiveNumericalEngineName(base.Manager.DomainDataSet, base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID) != "GVFPressureEngine";
                // Shape and geometry fields also drop gutter type 4. For example, type 4 keeps
                // material and Manning's n but hides these fields, while type 0 keeps both groups
                // when the engine is not GVFPressureEngine.
                case "GutterShape":
                case "Physical_RoadCrossSlope":
                case "Physical_DepressedGutter":
                case "Physical_GutterCrossSlope":
                case "Physical_GutterWidth":
                case "ParabolicGutterType_Height":
                case "ParabolicGutterType_Width":
                case "GutterShapeType_RightSideSlope":
                case "GutterShapeType_LeftSideSlope":
                case "VShapedGutterType_CurbCrossSlope":
                case "Physical_DitchBottomWidth":
                    field2 = DomainElementField("GutterLinkGutterType", "Physical");
                    return (int)field2.GetValue(id) != 2 && (int)field2.GetValue(id) != 3 && (int)field2.GetValue(id) != 4 && Syrofen.Domain.ModelingObjects.ActiveEngineLibrary.GetActiveNumericalEngineName(base.Manager.DomainDataSet, base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID) != "GVFPressureEngine";
                // The irregular cross-section table needs gutter type 0 and GutterShape 2
                // together.
                case "IrregularGutterCrossSection":
                    field2 = DomainElementField("GutterLinkGutterType", "Physical");
                    field3 = DomainElementField("GutterShape", "Physical");
                    return (int)field2.GetValue(id) == 0 && (int)field3.GetValue(id) == 2;
                // Catalog gutter IDs are kept only for gutter type 1.
                case "CatalogGutterType_CatalogGutterID":
                    field2 = DomainElementField("GutterLinkGutterType", "Physical");
                    return (int)field2.GetValue(id) == 1;
                case "HMIGeometryScaledLength":
                    field2 = DomainElementField("Physical_IsUserDefinedLength", "Physical");
                    value = false;
                    break;
            }
            // Only the scaled-length case reaches this test, with field2 set and field3 null. It
            // keeps the field while Physical_IsUserDefinedLength is false.
            if (field2 != null && field3 == null)
            {
                return (bool)field2.GetValue(id) == value;
            }
            return field2 == null || field3 == null || ((bool)field2.GetValue(id) == value && (bool)field3.GetValue(id) == value2);
        }

        /// <summary>
        /// Laterals keep every field; both arguments are ignored.
        /// </summary>
        protected bool ApplyLateralFilter(IField field, int elementID)
        {
            return true;
        }

        /// <summary>
        /// Filter for LID controls. The control number is dropped when the LID occupies the full
        /// subcatchment, and the underdrain outflow element takes its result from LIDHasUnderdrain.
        /// All other fields are kept.
        /// </summary>
        protected bool ApplyLIDFilter(IField field, int elementID)
        {
            int id = elementID;
            IField field2 = null;

            switch (field.Name)
            {
                case "Hydrologic_LIDControlNumber":
                    field2 = DomainElementField("Hydrologic_OccupiesFullSubcatchment", "Hydrologic");
                    return !((bool)field2.GetValue(id));
            
                case "Hydrologic_LIDUnderdrainOutflowElementID":
                    return LIDHasUnderdrain(id);
            }

            return true;
        }

        /// <summary>
        /// Filter for catch basins; it is virtual, so derived editors can replace it. Every listed
        /// case returns directly, so the shared tail only sees unmatched names, and it keeps them.
        /// </summary>
        protected virtual bool ApplyCatchbasinFilter(IField field, int elementID)
        {
            var id = elementID;
            IField referenceField = null;
            IField field2 = null;
            bool value12 = true;
            bool value13 = false;

            switch (field.Name)
            {
                // GutterShape depends only on the active engine and is dropped while
                // GVFPressureEngine is active.
                case "GutterShape":
                    return Syrofen.Domain.ModelingObjects.ActiveEngineLibrary.GetActiveNumericalEngineName(base.Manager.DomainDataSet, base.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID) != "GVFPressureEngine";
                case "Physical_RoadCrossSlope":
                case "Physical_DepressedGutter":
                case "Physical_GutterCrossSlope":
                case "Physical_GutterWidth":
                case "ParabolicGutterType_Height":
                case "ParabolicGutterType_Width":
                case "GutterShapeType_RightSideSlope":
                case "GutterShapeType_LeftSideSlope":
                case "VShapedGutterType_CurbCrossSlope":
                case "Physical_DitchBottomWidth":
                case "Physical_GutterManningsN":
                case "Physical_GutterMaterial":
                    // Starts from whether the name is absent from ExcludedFields, then lets
                    // FilterEnumeratedField refine that result. ApplyActiveSolver runs only when
                    // the first check passes, because && short-circuits.
                    bool originalValue = !ExcludedFields.ContainsKey(field.Name);
                    
                    IDomainField domainField = field as IDomainField;
                    if (domainField != null)
                    {
                        return FilterEnumeratedField(originalValue, domainField, elementID, false, new Dictionary<string, bool>(), -1) &&
                               ApplyActiveSolver(domainField);
                    }

                    return ApplyActiveSolver(domainField);
                    
                case "CatalogGutterType_CatalogGutterID":
                    // Catch basins read InletGutterType rather than GutterLinkGutterType. Catalog
                    // gutter IDs are kept only for type 1.
                    referenceField = DomainElementField("InletGutterType", "Physical");
                    return (int)referenceField.GetValue(id) == 1;
                    
                // The irregular cross-section table needs InletGutterType 0 and GutterShape 2
                // together.
                case "IrregularGutterCrossSection":
                    referenceField = DomainElementField("InletGutterType", "Physical");
                    field2 = DomainElementField("GutterShape", "Physical");
                    return ((int)referenceField.GetValue(elementID) == 0) &&
                           ((int)field2.GetValue(elementID) == 2);                   

                // Inlet dimension, clogging and grating fields defer entirely to
                // GetInletVisibility.
                case "Physical_CurbOpeningLength":
                case "Physical_GrateLength":
                case "Physical_GrateCloggingFactor":
                case "Physical_SlotLength":
                case "Physical_MaintenanceFactor":
                case "Physical_GratingType":
                    return GetInletVisibility(field, elementID);
            }
            if (referenceField != null && field2 == null)
            {
                return (bool)referenceField.GetValue(id) == value12;
            }
            return referenceField == null || field2 == null || ((bool)referenceField.GetValue(id) == value12 && (bool)field2.GetValue(id) == value13);
        }

        /// <summary>
        /// Filter for manholes. Hydrograph and rainfall fields depend on whether a SWMM RTK unit
        /// hydrograph set is applied, but alternative tables keep these fields without checking.
        /// </summary>
        protected bool ApplyManholeFilter(IField field, int elementID)
        {
            var id = elementID;
            IField referenceField = null;
            IField field2 = null;
            bool value12 = true;
            bool value13 = false;

            switch (field.Name)
            {
                // Kept while InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet is true.
                case "InfiltrationAndInflow_SewershedArea":
                case "InfiltrationAndInflow_SWMMRTKUnitHydrographSetID":
                case "RainfallRunoff_UseLocalRainfall":
            
                    if (!(this is IAlternativeTableEditorModel))
                    {
                        referenceField = DomainElementField("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet",
                            "InfiltrationAndInflow");
                        value12 = true;
                    }
                    else
                    {
                        return true;
                    }

                    break;
                // The storm event needs both ApplySWMMRTKUnitHydrographSet and
                // RainfallRunoff_UseLocalRainfall to be true. It is the only case here that
                // reaches the two-field test.
                case "RainfallRunoff_StormEventID":
                    if (this is IAlternativeTableEditorModel)
                    {
                        return true;
                    }

                    referenceField = DomainElementField("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet",
                        "InfiltrationAndInflow");
                    value12 = true;
                    field2 = DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff");
                    value13 = true;
                    break;
            }

            if (referenceField != null && field2 == null)
            {
                return (bool)referenceField.GetValue(id) == value12;
            }

            // Two-field test. For example, an applied RTK set with local rainfall off gives true
            // == true but false == true, so the storm event is dropped.
            return referenceField == null || field2 == null ||
                   ((bool)referenceField.GetValue(id) == value12 && (bool)field2.GetValue(id) == value13);
        }

        /// <summary>
        /// Filter for cross sections. Each case computes value. Any field still kept, including
        /// every unmatched name, then goes through ApplyHasCrossSectionFilter with the same
        /// customization flag, while a false from the switch skips that call.
        /// </summary>
        protected bool ApplyCrossSectionFilter(IField field, int elementID, bool hasCustomization, IDictionary<string, bool> customizationVisibilityMap)
        {
            int id = elementID;
            IField referenceField = null;
            IField field2 = null;
            bool value = true;
            switch (field.Name)
            {
                // Single-coefficient roughness fields need CrossSectionType 0 and must also pass
                // the non-pressure roughness check. They therefore follow RoughnessType, the
                // active solver and HmFrictionMethod.
                case "Physical_ManningsN":
                case "Physical_HazenWilliamsC":
                case "Physical_DarcyWeisbachE":
                case "Physical_KuttersN":
                    referenceField = DomainElementField("CrossSectionType", "Physical");
                    value = ((int)referenceField.GetValue(id) == 0 && IsRoughnessFieldVisible(field, elementID, false));
                    break;
                // Bank-channel roughness here depends on customization rather than
                // IsRoughnessFieldVisible; neither the friction method nor RoughnessType is read
                // for these names.
                case "BankChannelType_LeftManningsN":
                case "BankChannelType_ChannelManningsN":
                case "BankChannelType_RightManningsN":
                case "BankChannelType_LeftHazenWilliamsC":
                case "BankChannelType_ChannelHazenWilliamsC":
                case "BankChannelType_RightHazenWilliamsC":
                case "BankChannelType_LeftDarcyWeisbachE":
                case "BankChannelType_ChannelDarcyWeisbachE":
                case "BankChannelType_RightDarcyWeisbachE":
                case "BankChannelType_LeftKuttersN":
                case "BankChannelType_ChannelKuttersN":
                case "BankChannelType_RightKuttersN":
                    value = IsFieldCustomized(field.Name, false, hasCustomization, customizationVisibilityMap);
                    break;
                case "IrregularChannelType_LeftBankStation":
                case "IrregularChannelType_RightBankStation":
                    value = IsFieldCustomized(field.Name, false, hasCustomization, customizationVisibilityMap);
                    break;
                // Trapezoidal dimensions, data type, roughness type and material are kept only for
                // CrossSectionType 0.
                case "TrapizoidalCxType_CxBottomWidth":
                case "TrapizoidalCxType_CxChannelDepth":
                case "TrapizoidalCxType_CxLeftSideSlope":
                case "TrapizoidalCxType_CxRightSideSlope":
                case "CxDataType":
                case "RoughnessType":
                case "Physical_Material":
                    referenceField = DomainElementField("CrossSectionType", "Physical");
                    value = ((int)referenceField.GetValue(id) == 0);
                    break;
                // The weighting method needs CrossSectionType 0, CxDataType 1 and a RoughnessType
                // other than Manning. For example, type 0 with data type 1 and AKP81 keeps it, but
                // the same with Manning drops it.
                case "OpenChannelWeightingMethod":
                    referenceField = DomainElementField("CrossSectionType", "Physical");
                    field2 = DomainElementField("CxDataType", "Physical");
                    IField field3 = DomainElementField("RoughnessType", "Physical");
                    value = ((int)referenceField.GetValue(id) == 0 && (int)field2.GetValue(id) == 1 && (RoughnessTypeEnum)field3.GetValue(id) != RoughnessTypeEnum.Manning);
                    break;
                // Irregular station data and its modifiers need CrossSectionType 0 and CxDataType
                // 1.
                case "IrregularChannelCollection":
                case "IrregularChannelType_ElevationsModifier":
                case "IrregularChannelType_StationsModifier":
                case "IrregularChannelType_MeanderModifier":
                    referenceField = DomainElementField("CrossSectionType", "Physical");
                    field2 = DomainElementField("CxDataType", "Physical");
                    value = ((int)referenceField.GetValue(id) == 0 && (int)field2.GetValue(id) == 1);
                    break;
                // The conduit size is dropped only when CrossSectionType is 1 and the referenced
                // catalog conduit exists with shape FilledCircular. In every other case, including
                // other cross-section types, value stays true.
                case "CatalogCrossSectionType_CatalogConduitSIze":
                    referenceField = DomainElementField("CrossSectionType", "Physical");
                    if ((int)referenceField.GetValue(id) == 1)
                    {
                        IField field4 = new ReferenceField(DomainElementField("CatalogCrossSectionType_CatalogConduitID", "Physical") as IEditField);
                        int num = (int)field4.GetValue(id);
                        // Catalog conduit IDs of 0 or less, or IDs not in the data set, skip the
                        // shape lookup and keep the field.
                        if (num > 0 && Manager.DomainDataSet.Exists(num))
                        {
                            // The shape is read from the catalog conduit support element, not from
                            // the cross section itself.
                            IField enumfield = Manager.DomainDataSet.FieldManager.SupportElementField("CatalogConduitShape", "CatalogConduit");
                            if ((CatalogConduitShapeEnum)enumfield.GetValue(num) == CatalogConduitShapeEnum.FilledCircular)
                            {
                                value = false;
                            }
                        }
                    }
                    referenceField = null;
                    break;
            }
            // ApplyHasCrossSectionFilter runs only for fields that are still kept.
            if (value)
            {
                value = ApplyHasCrossSectionFilter(field, elementID, hasCustomization);
            }
            return value;
        }
    }
}
