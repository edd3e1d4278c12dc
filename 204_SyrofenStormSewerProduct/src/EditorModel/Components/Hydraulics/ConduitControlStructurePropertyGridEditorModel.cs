/*
 * Narrows the control structure property grid to the fields that apply to the element's current
 * structure type and subtype. FilteredFieldDefinitions starts a fresh list on each call and always
 * adds crest elevation and flap gate. It then reads the selector values CsControlStructure,
 * CsOrificeShape and CsStructureWeirType to decide which dependent definitions follow. Each
 * selector is itself added before the fields it controls, so changing it in the grid can bring a
 * different set on the next call. The two private helpers append to the shared _fieldDefs list and
 * only make sense while FilteredFieldDefinitions runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics
{
    [TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter)),
     DefaultProperty("Label")]

    public partial class ConduitControlStructurePropertyGridEditorModel : ConduitControlStructureListViewEditorModel
        , IPropertyGridEditorModel
    {
        /// <summary>
        /// Takes the same services as the list-view model's first constructor and adds nothing of
        /// its own.
        /// </summary>
        public ConduitControlStructurePropertyGridEditorModel(
            IModelingElementManager manager, Syrofen.Framework.Manager.NumericPresentationManager npm, Syrofen.Framework.Support.SupportElementEventChannel channel,
            Syrofen.Framework.Support.UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base(manager, npm, channel, undomanager, aapplicationmodel, project)
        {
        }

        /// <summary>
        /// Result list shared by FilteredFieldDefinitions and its helpers; it is replaced with a
        /// new list on each call, so a list returned earlier is not changed by later calls.
        /// </summary>
        private List<IFieldDefinition> _fieldDefs;

        public IList FilteredFieldDefinitions()
        {
            _fieldDefs = new List<IFieldDefinition>();
            ApplyFieldDefinition("ControlStructureElement_CsCrestElevation");
            ApplyFieldDefinition("ControlStructureElement_CsHasFlapGate");

            // A structure type with no case below leaves only the two fields above plus the
            // CsControlStructure selector. Example: a trapezoidal weir gives 11 entries: the two
            // fixed fields, the two selectors, then the seven trapezoidal fields.
            switch (ApplyFieldReturningVal<CsControlStructureEnum>("CsControlStructure"))
            {
                case CsControlStructureEnum.CsOrificeStructureType:
                    ApplyFieldDefinition("CsOrificeStructureType_CsOrificeCoefficient");
                    ApplyFieldDefinition("CsStructureOrificeType");
                    ApplyFieldDefinition("CsOrificeStructureType_OrificeOpenCloseTime");

                    // Circle shapes add a diameter and rectangle shapes a width and a height; any
                    // other shape adds nothing after the CsOrificeShape selector.
                    switch (ApplyFieldReturningVal<CsOrificeShapeEnum>("CsOrificeShape"))
                    {
                        case CsOrificeShapeEnum.CsCircleOrificeType:
                            ApplyFieldDefinition("CsCircleOrificeType_CsOrificeDiameter");
                            break;

                        case CsOrificeShapeEnum.CsRectangleOrificeType:
                            ApplyFieldDefinition("CsRectangleOrificeType_CsOrificeWidth");
                            ApplyFieldDefinition("CsRectangleOrificeType_CsOrificeHeight");
                            break;
                    }
                    break;

                case CsControlStructureEnum.CsWeirStructureType:
                    // Every weir subtype lists top elevation and surcharge. All but V-notch also
                    // list weir length, while V-notch uses its angle instead, and only transverse
                    // and trapezoidal weirs add the number of contractions. A subtype with no case
                    // leaves only this selector.
                    switch (ApplyFieldReturningVal<CsStructureWeirTypeEnum>("CsStructureWeirType"))
                    {
                        case CsStructureWeirTypeEnum.CsRoadWeirType:
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirLength");
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirCoefficient");
                            ApplyFieldDefinition("CsWeirStructureType_CsTopElevation");
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirCanSurcharge");
                            ApplyFieldDefinition("CsRoadwayWeirType_CsWeirRoadWidth");
                            ApplyFieldDefinition("CsrRoadSurfaceType");
                            break;

                        case CsStructureWeirTypeEnum.CsSideFlowWeirType:
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirLength");
                            ApplyFieldDefinition("CsWeirStructureType_CsSideWeirCoefficient");
                            ApplyFieldDefinition("CsWeirStructureType_CsTopElevation");
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirCanSurcharge");
                            break;

                        case CsStructureWeirTypeEnum.CsTransverseWeirType:
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirLength");
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirCoefficient");
                            ApplyFieldDefinition("CsWeirStructureType_CsTopElevation");
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirCanSurcharge");
                            ApplyFieldDefinition("CsNumberOfContractions");
                            break;

                        case CsStructureWeirTypeEnum.CsTrapezoidalWeirType:
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirLength");
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirCoefficient");
                            ApplyFieldDefinition("CsTrapezoidalWeirType_WeirEndCoefficient");
                            ApplyFieldDefinition("CsWeirStructureType_CsTopElevation");
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirCanSurcharge");
                            ApplyFieldDefinition("CsTrapezoidalWeirType_TrapSideSlope");
                            ApplyFieldDefinition("CsNumberOfContractions");
                            break;

                        case CsStructureWeirTypeEnum.CsVNotchWeirType:
                            ApplyFieldDefinition("CsVNotchWeirType_WeirAngle");
                            ApplyFieldDefinition("CsVNotchWeirType_WeirCoefficient");
                            ApplyFieldDefinition("CsWeirStructureType_CsTopElevation");
                            ApplyFieldDefinition("CsWeirStructureType_CsWeirCanSurcharge");
                            break;
                    }

                    break;

                case CsControlStructureEnum.CsOutletRatingCurveType:
                    ApplyFieldDefinition("DepthOrHeadType");
                    // This is the collection definition that carries the edit command added by the
                    // list-view model.
                    ApplyFieldDefinition("OutletRatingCurve");
                    break;

                // This case and FreeFallControl list the same fields, except that this one shows
                // ControlFunctionUSFlowUnit and FreeFallControl shows ControlFunctionSIFlowUnit.
                case CsControlStructureEnum.CsConduitControlFunctionType:
                    ApplyFieldDefinition("DepthOrHeadType");
                    ApplyFieldDefinition("ControlFunctionUSFlowUnit");
                    ApplyFieldDefinition("CsConduitControlFunctionType_CsConduitControlCoefficient");
                    ApplyFieldDefinition("CsConduitControlFunctionType_CsConduitControlExponent");
                    break;

                case CsControlStructureEnum.FreeFallControl:
                    ApplyFieldDefinition("DepthOrHeadType");
                    ApplyFieldDefinition("ControlFunctionSIFlowUnit");
                    ApplyFieldDefinition("CsConduitControlFunctionType_CsConduitControlCoefficient");
                    ApplyFieldDefinition("CsConduitControlFunctionType_CsConduitControlExponent");
                    break;
            }
            return _fieldDefs;
        }

        /// <summary>
        /// Adds a selector definition to the list and returns its current value for the caller's
        /// switch; the boxed Value is cast to T, so T must be the enum type the binding actually
        /// holds or the cast throws.
        /// </summary>
        private T ApplyFieldReturningVal<T>(string enumFieldName)
        {
            IBindingFieldDefinition field = BindingFieldDefinitionNamed(enumFieldName);

            _fieldDefs.Add(field);

            return (T)BindingFieldDefinitionNamed(enumFieldName).Value;
        }

        /// <summary>
        /// Appends the definition registered under fieldName; the name must match one added in the
        /// list-view model's InitializeFieldDefinitions.
        /// </summary>
        private void ApplyFieldDefinition(string fieldName)
        {
            _fieldDefs.Add(FieldDefinitionNamed(fieldName));
        }
    }
}
