/*
 * Decides whether individual fields of a stormsewer element table should be shown, builds and
 * caches the field and result-field collections, and holds the lazily created lists and maps used
 * for visibility bookkeeping. ApplyCustomFilter and GetInletVisibility read the current element's
 * own values, or those of related data-set and library elements, through the field manager of
 * Manager.DomainDataSet. FieldCollection and ResultFields briefly change the data set's active
 * product filter while building their lists and always put back the filter that was active before.
 * The pump-station editor form uses the AllowDispose and DisposeAttempted flags to defer this
 * editor model's disposal until the form has closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Resources;
using System.Windows.Forms;

using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.DesignStandards.Forms;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewerProduct.Forms;
using Syrofen.StormSewerProduct.Forms.Alternatives;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Domain;

#pragma warning disable 618
namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    /// <summary>
    /// Base non-generic class from which Editor Models should be derived.  Further customized base classes like the 
    /// <see cref="GenericStormSewerDomainElementEditorModelBase{T}"/> are derived from this one so 
    /// that each editor model of the <see cref="ModelElementEditorModelBase"/> hierarchy that also subclassed from 
    /// <see cref="NetworkSelectableTableEditorModelAdapter{T}"/> is able to leverage useful 'bulk' operations like
    /// <see cref="GenericStormSewerDomainElementEditorModelBase{T}.SelectAllInView()"/> and 
    /// <see cref="GenericStormSewerDomainElementEditorModelBase{T}.SelectAllInLabeledStructurePath"/>.
    /// </summary>
    public abstract partial class GenericStormSewerDomainElementEditorModelBase : SelectableDomainElementTableEditorModelBase,
         INetworkSelectableTableEditorModel, IReportEditorModelEx, IGlobalEditableEditorModel, IFlexTableWrapperedEditorModel
    {
        /// <summary>
        /// handle custom filtering
        /// </summary>
        /// <param name="fieldDefinition"> typed this way to make custom mapping easier</param>
        protected bool ApplyCustomFilter(IFieldDefinition fieldDefinition)
        {
            // Most fields are read for the element being filtered, but a case may point elementId
            // at another element (the data set itself for the 3D-length result) so that the shared
            // check at the end reads the right row.
            int elementId = ElementId;

            // Up to three controlling fields can be involved; a case either returns directly or
            // only sets controllingField and expectedControllingFieldValue and breaks, leaving the
            // boolean comparison after the switch to decide.
            IField controllingField = null;
            IField secondaryControllingField = null;
            IField tertiaryControllingField = null;
            // Defaults to true, so a case that sets only controllingField shows its field when
            // that flag is set.
            bool expectedControllingFieldValue = true;
            string fieldName = fieldDefinition.Name;
            switch (fieldName)
            {
                /// this is only for dynamic, so we should not call it for snap-shot
                case "DerivedLinkResults_Pipe3DLength":
                    // The 3D-length switch is stored once per data set rather than per element, so
                    // it is read from the data-set field with the data set's own id.
                    controllingField = Manager.DomainDataSet.FieldManager.DomainDataSetField("HmUse3DLength");
                    elementId = Manager.DomainDataSet.Id;
                    expectedControllingFieldValue = true;
                    break;

                /// this is only for dynamic, so we should not call it for snap-shot
                case "GVFConduitResults_CalculatedBendAngle":
                    // Only conduits carry the user-defined bend angle flag; for any other element
                    // type controllingField stays null and the field is shown.
                    if (ElementTypeID == (int)DomainElementType.ConduitElementManager)
                    {
                        controllingField = DomainElementField("Physical_HasUserDefinedBendAngle", "Physical");
                        // Inverted check: the calculated bend angle shows only when the user has
                        // not supplied their own angle.
                        expectedControllingFieldValue = false;
                    }
                    break;


                case "LIDDerivedResults_UnifiedAreaPerLID":
                    controllingField = DomainElementField("Hydrologic_OccupiesFullSubcatchment", "Hydrologic");
                    // Visible only when the LID does not occupy the whole subcatchment; for
                    // example a stored true hides the unified area per LID.
                    bool value = (bool)controllingField.GetValue(elementId);
                    return !value;
                case "UKCatchmentResults_ModifiedRationalUKC":
                    // Shown only for the UK modified rational runoff method; every other runoff
                    // method hides this result.
                    controllingField = DomainElementField("RunoffMethodType", "Hydrologic");
                    //If "UK Modified Rational" runoff method is not selected, hide this value
                    return (int)controllingField.GetValue(elementId) == (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.ModifiedRational_UK;
                case "DerivedCatchmentResults_CompositeCn":
                case "StandardCatchmentResults_CompositeCn":
                    // Composite CN depends on three hydrologic choices: runoff method, loss method
                    // and unit hydrograph method, all read for the current element.
                    controllingField = DomainElementField("RunoffMethodType", "Hydrologic");
                    secondaryControllingField = DomainElementField("LossMethodType", "Hydrologic");
                    tertiaryControllingField = DomainElementField("UnitHydrographMethodType", "Hydrologic");

                    // Rational runoff paired with the SCS unit hydrograph always hides the CN,
                    // whatever the loss method, and this check runs before the general rule below.
                    if (((int)controllingField.GetValue(elementId) == (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.Rational && (int)tertiaryControllingField.GetValue(elementId) == (int)UnitHydrographMethodTypeEnum.ScsUnitHydrographType))
                    {
                        return false;
                    }

                    // Otherwise the CN shows only for one of the three rational-family runoff
                    // methods combined with the SCS CN loss method; for example Rational with
                    // ScsCnType and a non-SCS unit hydrograph gives true, while Rational with any
                    // other loss method gives false.
                    return ((int)controllingField.GetValue(elementId) == (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.Rational || (int)controllingField.GetValue(elementId) == (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.ModifiedRational ||
                        (int)controllingField.GetValue(elementId) == (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.ModifiedRationalCriticalStorm) &&
                        ((int)secondaryControllingField.GetValue(elementId) == (int)LossMethodTypeEnum.ScsCnType);
                case "DerivedCatchmentResults_CompositeTc":
                    // The derived composite Tc is hidden for every element, while the standard
                    // composite Tc below defers to TcItemCheck.
                    return false;
                case "StandardCatchmentResults_CompositeTc":
                    {
                        return TcItemCheck(elementId);
                    }
                // should only be displayed if the headloss method is HEC-22.  
                case "GVFHec22PipeResults_DownstreamStructure":
                case "DownStructBenching":
                case "GVFHec22PipeResults_DownStructEquivDiameter":
                case "GVFHec22PipeResults_DownStructRendatiaIn":
                case "GVFHec22PipeResults_DownStructRendatiaOut":
                case "GVFHec22PipeResults_DownStructEglIn":
                case "GVFHec22PipeResults_DownStructEglOut":
                case "GVFHec22PipeResults_DownstreamConduit":
                case "GVFHec22PipeResults_EquivalentDiameter":
                case "GVFHec22PipeResults_DownConduitEquivalentDiameter":
                case "GVFHec22PipeResults_DownConduitDepth":
                case "GVFHec22PipeResults_DownConduitVelocityHead":
                case "GVFHec22PipeResults_DownConduitVelocity":
                case "GVFHec22PipeResults_DownConduitFlow":
                case "GVFHec22PipeResults_DownConduitRise":
                    #region HEC-22 Fields
                    // For reports -- we don't have an editor model that represents headloss type, so 
                    // We need to use the current 
                    // element id to get the downstream conduit so we know which headloss method to 
                    // look at.
                    if (ElementTypeID == (int)DomainElementType.ConduitElementManager)
                    {
                        // A conduit has no headloss method of its own, so the stop node of its
                        // topology, the structure it flows into, is looked up and that structure's
                        // headloss method decides.
                        ReferenceField field = new ReferenceField(DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology") as IEditField);
                        int structureConduitToID = (int)field.GetValue(elementId);

                        // An id of zero or less, or one no longer in the data set, means there is
                        // no downstream structure to check and the field is hidden.
                        if (structureConduitToID > 0 && (Manager.DomainDataSet.Exists(structureConduitToID)))
                        {
                            DomainElementType elementType = (DomainElementType)Manager.DomainDataSet.DomainElementTypeID(structureConduitToID);
                            // Only manholes, inlets and gravity structures carry a headloss
                            // method; a conduit ending at any other element type hides these
                            // fields.
                            if (elementType == DomainElementType.ManholeElementManager || elementType == DomainElementType.Inlet || elementType == DomainElementType.GravityStructureElementManager)
                            {
                                //check that the element ID is the HEC-22 method
                                IField controllingField2 = Manager.DomainDataSet.FieldManager.DomainElementField("HeadlossMethod", (int)AlternativeType.HeadlossAlternative, Manager.DomainDataSet.DomainElementTypeID(structureConduitToID));
                                // The headloss field is fetched for the downstream element's own
                                // type under the headloss alternative, because it can differ from
                                // the conduit's type; this group accepts both the HEC-22 and
                                // HEC-22 energy methods.
                                bool changedDS = (HeadlossMethodType)controllingField2.GetValue(structureConduitToID) == HeadlossMethodType.Manhole_HEC22 ||
                                    (HeadlossMethodType)controllingField2.GetValue(structureConduitToID) == HeadlossMethodType.Manhole_HEC22Energy;
                                return changedDS;
                            }
                            return false;
                        }
                        return false;
                    }
                    else if (ElementTypeID == (int)DomainElementType.Inlet || ElementTypeID == (int)DomainElementType.ManholeElementManager || ElementTypeID == (int)DomainElementType.GravityStructureElementManager)
                    {
                        // check the headloss method of this element
                        controllingField = DomainElementField("HeadlossMethod", "Headloss");
                        // Structures read their own headloss method directly; the field is shown
                        // for either HEC-22 variant.
                        return ((HeadlossMethodType)controllingField.GetValue(elementId) == HeadlossMethodType.Manhole_HEC22 || (HeadlossMethodType)controllingField.GetValue(elementId) == HeadlossMethodType.Manhole_HEC22Energy);
                    }
                    else
                    {
                        // Element types that are neither conduits nor structures are not filtered
                        // by headloss method and always show these fields.
                        return true;
                    }
                #endregion

                // This group follows the same downstream-structure lookup as the group above but
                // accepts only the plain Manhole_HEC22 method, not the energy variant.
                case "GVFHec22PipeResults_DeflectionAngle":
                case "GVFHec22PipeResults_AdjustedHeadlossCoefficient":
                case "GVFHec22PipeResults_BenchingCorrectionFactor":
                case "GVFHec22PipeResults_ConduitSpecificHec22Headloss":
                case "GVFHec22PipeResults_DiameterCorrectionFactor":
                case "DownConduitFlowType":
                case "GVFHec22PipeResults_FlowDepthCorrectionFactor":
                case "GVFHec22PipeResults_InitialHeadlossCoefficient":
                case "GVFHec22PipeResults_PlungingFlowCorrectionFactor":
                case "GVFHec22PipeResults_RelativeFlowCorrectionFactor":
                case "GVFHec22PipeResults_StructurePlungingDepth":
                case "GVFHec22PipeResults_UsesDiameterCorrection":
                case "GVFHec22PipeResults_UsesFlowDepthCorrection":
                case "GVFHec22PipeResults_UsesPlungingCorrectionFactor":
                case "GVFHec22PipeResults_UsesRelativeFlowCorrectionFactor":
                    //The HEC-22 Conduit-Specific Headloss Result only applies when they're using the HEC-22 headloss method

                    if (ElementTypeID == (int)DomainElementType.ConduitElementManager)
                    {
                        // Reads the conduit's stop node, that is the structure at its downstream
                        // end, whose headloss method governs these results.
                        ReferenceField field = new ReferenceField(DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology") as IEditField);
                        int structureConduitToID = (int)field.GetValue(elementId);

                        if (structureConduitToID > 0 && (Manager.DomainDataSet.Exists(structureConduitToID)))
                        {
                            DomainElementType elementType = (DomainElementType)Manager.DomainDataSet.DomainElementTypeID(structureConduitToID);
                            if (elementType == DomainElementType.ManholeElementManager || elementType == DomainElementType.Inlet || elementType == DomainElementType.GravityStructureElementManager)
                            {
                                //check that the element ID is the HEC-22 method
                                IField controllingField2 = Manager.DomainDataSet.FieldManager.DomainElementField("HeadlossMethod", (int)AlternativeType.HeadlossAlternative, Manager.DomainDataSet.DomainElementTypeID(structureConduitToID));
                                // Manhole_HEC22Energy on the downstream structure hides these
                                // fields, unlike in the group above where it also showed them.
                                if ((HeadlossMethodType)controllingField2.GetValue(structureConduitToID) == HeadlossMethodType.Manhole_HEC22)
                                {
                                    return true;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    else if (ElementTypeID == (int)DomainElementType.Inlet || ElementTypeID == (int)DomainElementType.ManholeElementManager || ElementTypeID == (int)DomainElementType.GravityStructureElementManager)
                    {
                        // check the headloss method of this element
                        controllingField = DomainElementField("HeadlossMethod", "Headloss");
                        // A structure shows these results only when its own method is exactly
                        // Manhole_HEC22.
                        return (HeadlossMethodType)controllingField.GetValue(elementId) == HeadlossMethodType.Manhole_HEC22;
                    }
                    else
                    {
                        return true;
                    }

                // Link results in this group show only when the downstream structure uses
                // Manhole_HEC22Energy, the reverse of the previous group's rule.
                case "Hec22ThirdEditionLinkResults_HasPlungingInflow":
                case "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss":
                case "Hec22ThirdEditionLinkResults_ExitLoss":
                case "Hec22ThirdEditionLinkResults_HasAngledInflow":
                case "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss":
                case "EntranceLossControlType":
                    // Only displayed if headloss method type is HEC-22 3rd Ed
                    if (ElementTypeID == (int)DomainElementType.ConduitElementManager)
                    {
                        ReferenceField field = new ReferenceField(DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology") as IEditField);
                        int structureConduitToID = (int)field.GetValue(elementId);

                        // Same guards as the other conduit branches: a missing or non-positive
                        // downstream id hides the field.
                        if (structureConduitToID > 0 && (Manager.DomainDataSet.Exists(structureConduitToID)))
                        {
                            DomainElementType elementType = (DomainElementType)Manager.DomainDataSet.DomainElementTypeID(structureConduitToID);
                            if (elementType == DomainElementType.ManholeElementManager || elementType == DomainElementType.Inlet || elementType == DomainElementType.GravityStructureElementManager)
                            {
                                //check that the element ID is the HEC-22 method
                                IField controllingField2 = Manager.DomainDataSet.FieldManager.DomainElementField("HeadlossMethod", (int)AlternativeType.HeadlossAlternative, Manager.DomainDataSet.DomainElementTypeID(structureConduitToID));
                                // The comparison is made on the integer values of the enum; only
                                // the energy method returns true.
                                if ((int)controllingField2.GetValue(structureConduitToID) == (int)HeadlossMethodType.Manhole_HEC22Energy)
                                {
                                    return true;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    else if (ElementTypeID == (int)DomainElementType.Inlet || ElementTypeID == (int)DomainElementType.ManholeElementManager || ElementTypeID == (int)DomainElementType.GravityStructureElementManager)
                    {
                        // check the headloss method of this element
                        controllingField = DomainElementField("HeadlossMethod", "Headloss");
                        // For a structure itself, only its own Manhole_HEC22Energy setting shows
                        // these link results.
                        return (HeadlossMethodType)controllingField.GetValue(elementId) == HeadlossMethodType.Manhole_HEC22Energy;
                    }
                    else
                    {
                        return true;
                    }
                // Node results of the energy method have no conduit branch: structures check their
                // own method and every other element type shows the field.
                case "Hec22ThirdEditionNodeResults_BenchingEnergyLoss":
                case "Hec22ThirdEditionNodeResults_EntranceLoss":
                case "Hec22ThirdEditionNodeResults_HasAngledInflow":
                case "Hec22ThirdEditionNodeResults_HasPlungingInflow":
                case "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses":
                case "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses":
                case "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses":
                case "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses":

                    // Only displayed if headloss method type is HEC-22 3rd Ed
                    if (ElementTypeID == (int)DomainElementType.Inlet || ElementTypeID == (int)DomainElementType.ManholeElementManager || ElementTypeID == (int)DomainElementType.GravityStructureElementManager)
                    {
                        // check the headloss method of this element
                        controllingField = DomainElementField("HeadlossMethod", "Headloss");
                        // Any headloss method other than Manhole_HEC22Energy, including plain
                        // Manhole_HEC22, hides these node results.
                        if ((int)controllingField.GetValue(elementId) == (int)HeadlossMethodType.Manhole_HEC22Energy)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        return true;
                    }

                // AASHTO results follow the node-only pattern: structures show them only under the
                // AASHTO method, and other element types always show them.
                case "GVFAashtoHeadlossResults_AdjustedHeadloss":
                case "GVFAashtoHeadlossResults_BendLoss":
                case "GVFAashtoHeadlossResults_BendLossCoefficient":
                case "GVFAashtoHeadlossResults_BendLossConduitFlow":
                case "GVFAashtoHeadlossResults_BendLossControllingPipe":
                case "GVFAashtoHeadlossResults_BendLossPipeAngle":
                case "GVFAashtoHeadlossResults_BendLossPipeVelocity":
                case "GVFAashtoHeadlossResults_BendLossPipeVelocityHead":
                case "GVFAashtoHeadlossResults_ContractionLoss":
                case "GVFAashtoHeadlossResults_ContractionLossCoefficient":
                case "GVFAashtoHeadlossResults_ExpansionLoss":
                case "GVFAashtoHeadlossResults_ExpansionLossCoefficient":
                case "GVFAashtoHeadlossResults_ExpansionLossControllingPipe":
                case "GVFAashtoHeadlossResults_ExpansionLossPipeFlow":
                case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocity":
                case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead":
                case "GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant":
                case "GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor":
                case "GVFAashtoHeadlossResults_StructureShapingCorrectionFactor":
                case "GVFAashtoHeadlossResults_UnadjustedHeadloss":
                    //The AASHTO Headloss results only applies when they're using the AASHTO headloss method
                    if (ElementTypeID == (int)DomainElementType.Inlet || ElementTypeID == (int)DomainElementType.ManholeElementManager || ElementTypeID == (int)DomainElementType.GravityStructureElementManager)
                    {
                        // check the headloss method of this element
                        controllingField = DomainElementField("HeadlossMethod", "Headloss");

                        // Conduits fall into the else branch and always show these fields; there
                        // is no downstream lookup for AASHTO results.
                        if ((int)controllingField.GetValue(elementId) == (int)HeadlossMethodType.AASHTO)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        return true;
                    }

                default:
                    break;
            }

            // Reached only by cases that break instead of returning; the stored flag must be a
            // bool, and it is compared with the expected value, for example a bend-angle flag of
            // false against an expected false gives true.
            if (controllingField != null)
            {
                return ((bool)controllingField.GetValue(elementId) == expectedControllingFieldValue);
            }

            // Fields with no custom rule, or whose case set no controlling field, are visible.
            return true;
        }

        #region IFlexTableWrapperedEditorModel Members

        /// <summary>
        /// method to decide if a field should be displayed or not.  Does NOT
        /// handle result fields which needs <see cref="GetResultFieldVisibility"/>
        /// or inlet fields <see cref="GetInletVisibility"/>.  Handles field customizations
        /// or user selected field visibility.
        /// </summary>
        /// <param name="name"> field name</param>
        /// <param name="isVisible"> the visibility set using the options dialog</param>
        /// <param name="hasCustomization"> does the scenario have a customization document.</param>
        /// <param name="customizationVisibilityMap"> the map of visibility based on the cutomization doc.</param>
        /// <returns> is the field customized</returns>
        protected virtual bool IsFieldCustomized(string name, bool isVisible,
            bool hasCustomization, IDictionary<string, bool> customizationVisibilityMap)
        {
            //Note: it should be ok to inspect customizationVisibilityMap.ContainsKey since we use case-insensitive keys in the Dictionary.
            bool isFieldVisible = isVisible;
            // Customization can only hide a field: the field's options visibility is kept unless
            // the map holds an explicit false for the name, so isVisible false with a map value of
            // true still gives false, and isVisible true with false gives false.
            if (hasCustomization && customizationVisibilityMap.ContainsKey(name)
                && (customizationVisibilityMap[name]) == false)
            {
                isFieldVisible = false;
            }
            return isFieldVisible;
        }
        #endregion

        /// <summary>
        /// Refreshes ActiveSolver with the numerical engine name for the given scenario; requires
        /// an open project.
        /// </summary>
        protected void ResetSolverCache(int scenarioID)
        {
            // this can also be called before the project is loaded.  don't attempt 
            // to reinitialize in this case.
            if (!Project.IsOpen)
            {
                // Rather than skipping, a closed project causes an exception, so callers must
                // check Project.IsOpen before calling.
                throw new InvalidOperationException("The project for this editor model is not currently open.  " +
                    "This is an invalid situation. Ptracker 70508 is STILL broken!");
            }
            // ActiveSolver has a private setter, so this is the only place in this class that
            // assigns it.
            ActiveSolver = ActiveEngineLibrary.GetActiveNumericalEngineName(Project.DomainDataSet, scenarioID);
        }

        /// <summary>
        /// Only catalog inlets are filtered here; any other inlet type returns false for every
        /// field, as does a catalog inlet whose library reference is missing or not positive.
        /// </summary>
        protected virtual bool GetInletVisibility(IField field, int elementID)
        {
            // The inlet type is read from the current element, while the type that picks the
            // visible dimensions comes from the referenced library inlet.
            IField controllingField = DomainElementField("InletType", "Physical");
            if ((InletTypeEnum)controllingField.GetValue(elementID) == InletTypeEnum.Catalog)
            {
                // The reference field turns the stored catalog link into the id of the library
                // inlet element.
                ReferenceField refField = new ReferenceField(EditableDomainElementField("CatalogInletType_InletID", "Physical"));
                int libraryInletElementId = (int)refField.GetValue(elementID);
                if (libraryInletElementId > 0 && Manager.DomainDataSet.Exists(libraryInletElementId))
                {
                    // The library inlet's type is a support-element field, fetched by the inlet
                    // manager's support type rather than a domain element type.
                    IField controlField = Manager.DomainDataSet.FieldManager.SupportElementField("InletType", (int)SupportElementType.InletElementManager);
                    InletType elementinletType = (InletType)controlField.GetValue(libraryInletElementId);
                    // Each case lists the library inlet types that use that dimension; for example
                    // Physical_GrateLength with a Grate library type returns true, but with a Slot
                    // type breaks out and returns false.
                    switch (field.Name)
                    {
                        case "Physical_CurbOpeningLength":
                            if ((elementinletType == InletType.InletStandard) || (elementinletType == InletType.Combination) || (elementinletType == InletType.InletLowHead))
                                return true;
                            break;
                        case "Physical_GrateLength":
                            if ((elementinletType == InletType.InletStandard) || (elementinletType == InletType.Grate) || (elementinletType == InletType.InletContinuousDepressedGrate))
                                return true;
                            break;
                        case "Physical_GrateCloggingFactor":
                            if ((elementinletType == InletType.InletStandard) || (elementinletType == InletType.Grate) || (elementinletType == InletType.InletContinuousDepressedGrate))
                                return true;
                            break;
                        case "Physical_SlotLength":
                            if (elementinletType == InletType.Slot)
                                return true;
                            break;
                        case "Physical_MaintenanceFactor":
                            if ((elementinletType == InletType.InletCombinationShortWidth) || (elementinletType == InletType.Combination))
                                return true;
                            break;
                        case "Physical_GratingType":
                            if (elementinletType == InletType.InletCombinationShortWidth)
                                return true;
                            break;
                    }
                }
            }
            // Field names not handled by the switch, and catalog types not listed under a case,
            // are hidden.
            return false;
        }

        /// <summary>
        /// <see cref="ElementTypeEditorModelBase.DomainElementManager"/>
        /// </summary>
        protected IDomainElementManager DomainElementManager
        {
            get
            {
                // Null when the manager is not an IDomainElementManager; ResultFields uses that
                // null to fall back to an empty collection.
                return Manager as IDomainElementManager;
            }
        }

        protected string HasCalculationMessagesNowFieldName
        {
            get
            {
                // The flag field name is the record name and attribute joined by an underscore,
                // the same pattern as SubnetworkOutfallIDName below.
                return "GVFDomainElementResults_HasMessages";
            }
        }

        protected override FieldCollection FieldCollection
        {
            get
            {
                // Built once and cached in m_fields; later calls return the cached collection for
                // as long as m_fields stays non-null.
                if (m_fields == null)
                {
                    // The active product filter is saved before the lookups below and restored in
                    // finally, because those calls may change it and other code depends on the
                    // filter that was active.
                    string preservedActiveFilterName = this.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter;
                    try
                    {
                        if (!TestUnitPermission.IsTestUnitRunning())
                        {
                            // Apply the valid filter first so we are supporting the correct fields
                            string validFilter = ProductFilterLibrary.GetValidProductFilter(
                                (HmiProductBeta)ApplicationModel.Description.HmiProduct,
                                ProductFilterFormat.ActiveSolver,
                                this.Manager.DomainDataSet,
                                this.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID);

                            // Starts from every field the manager supports, and narrows the list
                            // only when a different engine filter applies.
                            m_fields = this.Manager.SupportedFields();

                            // If the native stormsewer filter is active, filter these fields to what RENDATIA supports.
                            if (validFilter != ((HmiProductBeta)ApplicationModel.Description.HmiProduct).ToString())
                            {
                                // A valid filter that differs from the product's own name means
                                // another engine is active, so only fields that engine supports
                                // are kept.
                                m_fields = FieldLibrary.FilterFieldsByNumericalEngineType(m_fields, validFilter);
                            }
                        }
                        else
                        {
                            // SPECIAL CODE TO SEE *ALL* Fields during testing
                            // for some reason we need a valid product filter here. 
                            ProductFilterLibrary.ApplyProductFilter((HmiProductBeta)ApplicationModel.Description.HmiProduct,
                                this.Manager.DomainDataSet);
                            // In unit-test runs the product filter is applied directly and the
                            // full supported list is used, so no engine filtering takes place.
                            m_fields = this.Manager.SupportedFields();
                        }
                    }
                    finally // restore the filter in case the above code affected it
                    {
                        // Runs even if a lookup throws, so a failure never leaves the data set
                        // with a changed product filter.
                        this.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = preservedActiveFilterName;
                    }
                }
                return m_fields;
            }
        }

        /// <summary>
        /// by default this will return the supported results fields, exclude them using
        /// sub classes. See <see cref="NetworkSelectableTableEditorModelAdapter{T}.ExcludeResultFields"/>
        /// <see cref="CatchmentTableModel.ExcludeResultFields"/>
        /// </summary>
        protected virtual FieldCollection ResultFields
        {
            get
            {
                // Follows the same cache, save and restore pattern as FieldCollection but asks the
                // domain element manager for result fields.
                if (m_fieldsResults == null && DomainElementManager != null)
                {
                    string preservedActiveFilterName = this.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter;
                    try
                    {
                        if (!TestUnitPermission.IsTestUnitRunning())
                        {
                            // Apply the valid filter first so we are supporting the correct results fields.
                            string validFilter = ProductFilterLibrary.GetValidProductFilter(
                                    (HmiProductBeta)ApplicationModel.Description.HmiProduct,
                                    ProductFilterFormat.ActiveSolver,
                                    this.Manager.DomainDataSet,
                                    this.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID);

                            m_fieldsResults = DomainElementManager.SupportedResultFields();

                            // If the native stormsewer filter is active, filter these fields to what RENDATIA supports.
                            if (validFilter != ((HmiProductBeta)ApplicationModel.Description.HmiProduct).ToString())
                            {
                                // Result fields are narrowed the same way as input fields when
                                // another engine's filter is valid.
                                m_fieldsResults = FieldLibrary.FilterFieldsByNumericalEngineType(m_fieldsResults, validFilter);
                            }
                        }
                        else
                        {
                            // SPECIAL CODE TO SEE *ALL* RESULT FIELDS during testing
                            // for some reason we need a valid product filter here. 
                            ProductFilterLibrary.ApplyProductFilter((HmiProductBeta)ApplicationModel.Description.HmiProduct, this.Manager.DomainDataSet);
                            m_fieldsResults = DomainElementManager.SupportedResultFields();
                        }
                    }
                    finally // restore the filter in case the above code affected it
                    {
                        // Restores the product filter saved before the lookup, whether or not it
                        // succeeded.
                        this.Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = preservedActiveFilterName;
                    }
                }
                else if (DomainElementManager == null) // should only happen in tests where the collections are null.
                {
                    // Without a domain element manager a new empty collection is assigned on each
                    // call, so callers always receive a non-null collection.
                    m_fieldsResults = new FieldCollection();
                }
                return m_fieldsResults;
            }
        }

        protected IApplicationModel ApplicationModel
        {
            get
            {
                return Project.ProjectManager.ApplicationModel;
            }
        }

        protected IList ResultFieldDefinitions
        {
            get
            {
                if (m_listResultFieldDefinitions == null)
                {
                    // Created on first access, so callers can add to the list without a null
                    // check; the same lazy creation is used by the lists and maps that follow.
                    m_listResultFieldDefinitions = new ArrayList();
                }
                return m_listResultFieldDefinitions;
            }
        }

        protected IGraphicalParentFormUIModel ParentFormUIModel
        {
            get
            {
                // Returns the stored field as is; it may be null until something assigns
                // m_parentFormUIModel, and EditPumpIDs reads its LayoutController.
                return m_parentFormUIModel;
            }
        }

        protected virtual bool UseCustomFont
        {
            get
            {
                // by default not using a custom font
                return false;
            }
        }

        protected virtual string FontFamilyName
        {
            get
            {
                // this is the default value of Old StormSewer.
                return "Tahoma";
            }
        }

        protected virtual float FontSize
        {
            get
            {
                // this is the default value of Old StormSewer.
                return 8.25f;
            }
        }

        protected virtual string SubnetworkOutfallIDName
        {
            get
            {
                // Fully qualified result field name: the record name from
                // SubnetworkOutfallIDRecordName, an underscore and the attribute; overrides should
                // keep the two consistent.
                return "GVFSubnetworkResults_SubnetworkOutfallID";
            }
        }

        protected virtual string SubnetworkOutfallIDRecordName
        {
            get
            {
                return "GVFSubnetworkResults";
            }
        }

        protected bool HasResultsSummarySection
        {
            get
            {
                // Always false in this class.
                return false;
            }
        }

        protected virtual bool IncludeTimeVariantResults
        {
            // Plain property over a private field, with no lazy default or side effect.
            get { return m_boolIncludeTimeVariantResults; }
            set { m_boolIncludeTimeVariantResults = value; }
        }

        /// <summary>
        /// the set of field that control the visibility of other fields.
        /// </summary>
        protected IList<IField> ControllingFields
        {
            get
            {
                if (m_listControllingFields == null)
                {
                    // Controlling fields accumulate here; the list is created empty on first
                    // access.
                    m_listControllingFields = new List<IField>();
                }
                return m_listControllingFields;
            }
        }

        protected IDictionary<string, IField> FilteredFieldMap
        {
            get
            {
                if (m_mapFilteredFields == null)
                {
                    // Maps a field name to its field; created empty on first access.
                    m_mapFilteredFields = new Dictionary<string, IField>();
                }

                return m_mapFilteredFields;
            }
        }

        protected IList<IField> UncontrolledFields
        {
            get
            {
                if (m_listUncontrolledFields == null)
                {
                    m_listUncontrolledFields = new List<IField>();
                }
                return m_listUncontrolledFields;
            }
        }

        protected IDictionary<string, IField> ExcludedFields
        {
            get
            {
                if (m_mapExclusions == null)
                {
                    // Name-keyed exclusions, separate from the customization exclusions below.
                    m_mapExclusions = new Dictionary<string, IField>();
                }
                return m_mapExclusions;
            }
        }

        protected IDictionary<string, IField> CustomizationExclusions
        {
            get
            {
                if (m_mapCustomizationExclusions == null)
                {
                    m_mapCustomizationExclusions = new Dictionary<string, IField>();
                }
                return m_mapCustomizationExclusions;
            }
        }

        protected IDictionary<string, IFieldDefinition> FieldDefinitionMap
        {
            get
            {
                if (m_fieldDefinitionMap == null)
                {
                    // Lets field definitions be looked up by field name.
                    m_fieldDefinitionMap = new Dictionary<string, IFieldDefinition>();
                }
                return m_fieldDefinitionMap;
            }
        }

        protected IDictionary<string, int> FieldNameToEnumValueMap
        {
            get
            {
                if (m_fieldNameToEnumValueMap == null)
                {
                    // Maps a field name to an integer enum value.
                    m_fieldNameToEnumValueMap = new Dictionary<string, int>();
                }
                return m_fieldNameToEnumValueMap;
            }
        }

        protected IDictionary<string, bool> SubEnumFieldNameIsVisibleMap
        {
            get
            {
                if (m_subEnumFieldNameToVisibleMap == null)
                {
                    // Keeps a visibility flag per sub-enum field name.
                    m_subEnumFieldNameToVisibleMap = new Dictionary<string, bool>();
                }
                return m_subEnumFieldNameToVisibleMap;
            }
        }

        protected string ActiveSolver
        {
            // Assigned only through ResetSolverCache, which sets it from the active engine of the
            // given scenario.
            get;
            private set;
        }

        protected IField ActiveSolverField
        {
            get;
            private set;
        }

        private CollectionDomainFieldDefinition NewPumpStationPumpIDsCollectionFieldDefinition(IField field)
        {
            // The collection field is bound to the given pump-IDs field and table editor model,
            // with this editor model as its owner.
            CollectionDomainFieldDefinition collectionFieldDef = new CollectionDomainFieldDefinition("PumpStationPumpIDs",
                typeof(PumpStationPumpIDsTableEditorModel), this, NumericPresentationManager, field,
                            field.Name, new CollectionEventArgs(ApplicationModel));

            // Adds an edit command captioned with the localized "dotdotdot" text that opens the
            // pump collection editor.
            collectionFieldDef.ExtraEditCommands.Add(new CommandItem(TextManager.Current["dotdotdot"],
                new SimpleCommand(new CommandDelegate(EditPumpIDs))));

            return collectionFieldDef;
        }

        private void EditPumpIDs()
        {
            // The form is built with the application model, this editor model and the layout
            // controller's feature manager, so ParentFormUIModel must be set before this runs.
            StormSewerPumpStationPumpCollectionEditorForm pumpCollectionEditorForm =
                new StormSewerPumpStationPumpCollectionEditorForm(ApplicationModel, this,
                    ParentFormUIModel.LayoutController.FeatureManager);

            // While the form is open, disposal of this editor model is blocked and any earlier
            // dispose attempt is cleared.
            pumpCollectionEditorForm.Load += delegate(object s, EventArgs e)
            {
                DisposeAttempted = false;
                AllowDispose = false;
            };

            // When the form closes, disposal is allowed again, and if a dispose was attempted
            // while it was open, Dispose runs now.
            pumpCollectionEditorForm.FormClosed += delegate(object snd, FormClosedEventArgs args)
            {
                AllowDispose = true;
                if (DisposeAttempted)
                {
                    Dispose();
                }
            };

            // Shown through FormLibrary with the application's owner window as parent; the method
            // returns without waiting for the form to close.
            FormLibrary.Show(pumpCollectionEditorForm, ApplicationModel.UserInterface.OwnerWindow);
        }

        private int GetIntFieldValue(IField field, int elementId)
        {
            // Convert.ToInt32 accepts boxed numeric values of other sizes, where a direct cast
            // would throw, and turns a null value into 0.
            return Convert.ToInt32(field.GetValue(elementId));
        }

        private void HandleConduitLabel(bool showProgress)
        {
            // Alternative table editor models return early, so only element tables update conduit
            // descriptions.
            if (this is IAlternativeTableEditorModel)
            {
                return;
            }
            // The update overrides the description filter and refreshes the view, as the
            // factory's other callers ask for.
            ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetUpdateConduitDescriptionAction(
                new DomainElementsChangedEventArgs(ElementTypeID, ElementChangeType.ElementsModified, ElementIds,
                    null, Project),
                        showProgress, overrideFilter: true, refresh: true).Execute();
        }

        /// <summary>
        /// Set false while the pump editor form is loaded and true again when it closes.
        /// </summary>
        private bool AllowDispose
        {
            get;
            set;
        }

        /// <summary>
        /// Cleared when the pump editor form loads and checked on close to decide whether Dispose
        /// should run.
        /// </summary>
        private bool DisposeAttempted
        {
            get;
            set;
        }
    }
}
