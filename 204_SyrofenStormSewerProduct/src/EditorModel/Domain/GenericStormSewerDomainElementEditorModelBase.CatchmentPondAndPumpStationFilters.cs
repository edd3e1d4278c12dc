/*
 * Decides, field by field, whether a catchment field applies to one element, based on that
 * element's own hydrologic settings. The main input is the runoff method, refined by area
 * definition, loss method, unit hydrograph method and time-area method. Each decision reads the
 * current values through DomainElementField(...).GetValue(elementID). A few cases also rewrite the
 * area definition on the element and record the new value in FieldNameToEnumValueMap, so
 * evaluating a filter can change data. Pond and pump station fields have no conditions and pass
 * for every field.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Domain {
   public abstract partial class GenericStormSewerDomainElementEditorModelBase {
      /// <summary>
      /// Returns true when the field applies to the element and false when it does not. Field names
      /// without a case of their own reach the code after the switch and get true.
      /// </summary>
      protected bool ApplyCatchmentFilter(IField field, int elementID) {
         // These locals are reused across cases. messageField holds the RunoffMethodType field in
         // every case that sets it. cField holds AreaDefinitionType or UnitHydrographMethodType
         // depending on the case.
         IField messageField = null, hydraulicConditionField = null, cField;
         IField inletField;
         // bFilter and bAdditionalFilter are the expected Boolean values used only by the generic
         // check after the switch.
         bool bFilter = true;
         bool bAdditionalFilter = false;
         string sFieldName = field.Name;

         // Nearly every case returns directly. Only the AreaDefinitionType case can break out,
         // when its runoff method has no inner case.
         switch (sFieldName) {
            // Ground water applies only when the runoff method equals the RATIONAL constant.
            case "Hydrologic_ApplyGroundWater":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               return (int)messageField.GetValue(elementID) == RATIONAL;

            // An alternative table editor gets true without reading the runoff method. Every other
            // editor requires RATIONAL.
            case "RainfallRunoff_HasSnowPack":
               bool alternativeValue = (this is IAlternativeTableEditorModel);
               if (!alternativeValue) {
                  messageField = DomainElementField("RunoffMethodType", "Hydrologic");
                  return (int)messageField.GetValue(elementID) == RATIONAL;
               }
               return true;

            // Snow pack data needs both the RATIONAL runoff method and the HasSnowPack flag set.
            // The flag is read from the RainfallRunoff group rather than Hydrologic.
            case "RainfallRunoff_SnowPack":
               bool isAlternative = (this is IAlternativeTableEditorModel);
               if (!isAlternative) {
                  hydraulicConditionField = DomainElementField("RainfallRunoff_HasSnowPack", "RainfallRunoff");
                  messageField = DomainElementField("RunoffMethodType", "Hydrologic");
                  return ((int)messageField.GetValue(elementID) == RATIONAL && (bool)hydraulicConditionField.GetValue(elementID));
               }
               return true;

            // A loss method applies to user hydrographs unless they use the USGS RTK unit
            // hydrograph, and to both rational variants.
            case "LossMethodType":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               cField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
               return (
                  ((int)messageField.GetValue(elementID) == USER_HYDROGRAPH && (int)cField.GetValue(elementID) != USGS_RTK_METHOD) ||
                  (int)messageField.GetValue(elementID) == RATIONAL ||
                  (int)messageField.GetValue(elementID) == RATIONAL_TIMEAREA
               );

            // The coefficient applies only to the time-area rational method, with a Basic area
            // definition and a time-area method other than ICPR. For example, RATIONAL_TIMEAREA
            // with Basic and ICPR gives false.
            case "RunoffCoefficientType_RunoffCoefficient":
               bool isAlternativeEditor = (this is IAlternativeTableEditorModel);
               messageField = DomainElementField("RunoffMethodType", "Hydrologic"); //RunoffMethodTypeEnum Domain
               cField = DomainElementField("AreaDefinitionType", "Hydrologic"); // AreaDefinitionTypeEnum Domain
               IField methodField = DomainElementField("TimeAreaMethodType", "Hydrologic"); //TimeAreaMethodEnum Domain
               if (
                  (RunoffMethodTypeEnum)messageField.GetValue(elementID) == RunoffMethodTypeEnum.RATIONAL_TIMEAREA &&
                  (AreaDefinitionTypeEnum)cField.GetValue(elementID) == AreaDefinitionTypeEnum.Basic &&
                  (TimeAreaMethodEnum)methodField.GetValue(elementID) != TimeAreaMethodEnum.ICPR) {
                  return true;
               }
               return false;

            // Both the collection and its count apply only for RATIONAL_TIMEAREA, except in an
            // alternative table editor, where they always apply.
            case "TimeAreaMethodCollection":
            case "TimeAreaMethodCollectionCount":
               if (!(this is IAlternativeTableEditorModel)) {
                  messageField = DomainElementField("RunoffMethodType", "Hydrologic"); //RunoffMethodTypeEnum Domain
                  return ((int)messageField.GetValue(elementID) == RATIONAL_TIMEAREA);
               }
               return true;

            case "GenericUnitHydrographCurve":
            case "GenericUnitHydrographType_ConvolutionTimeStep":
               //Generic unit hydrograph is only used with user-input unit hydrograph method
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               return ((int)messageField.GetValue(elementID) == USER_HYDROGRAPH);

            // RTK set selection needs a user hydrograph whose unit hydrograph method is the USGS
            // RTK method.
            case "RTKUnitHydrographType_RTKSetID":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               hydraulicConditionField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
               return ((int)messageField.GetValue(elementID) == USER_HYDROGRAPH &&
                  (int)hydraulicConditionField.GetValue(elementID) == USGS_RTK_METHOD);

            // Always false, so this field never applies through this filter.
            case "CNInputType":
               return false;

            // Each of these loss parameters uses the same condition as LossMethodType. The
            // condition does not check which loss method is selected.
            case "fLossType_fLoss":
            case "GreenAndAmptType_CapillarySuction":
            case "GreenAndAmptType_Ks":
            case "GreenAndAmptType_MoistureDeficit":
            case "LossMethodType_DryingTime":
            case "GenericHortonType_fc":
            case "GenericHortonType_fo":
            case "GenericHortonType_InitialAbstraction":
            case "GenericHortonType_K":
            case "GenericHortonType_MaxVolume":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               cField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
               return (
                  ((int)messageField.GetValue(elementID) == USER_HYDROGRAPH && (int)cField.GetValue(elementID) != USGS_RTK_METHOD) ||
                  (int)messageField.GetValue(elementID) == RATIONAL ||
                  (int)messageField.GetValue(elementID) == RATIONAL_TIMEAREA
               );

            // Besides deciding, this case can reset the element's area definition.
            case "ScsCnType_CN":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               cField = DomainElementField("AreaDefinitionType", "Hydrologic");
               methodField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
               inletField = DomainElementField("LossMethodType", "Hydrologic");
               // A Rational element with an Advanced area definition is forced to Basic. Both the
               // field and FieldNameToEnumValueMap are updated so the map matches the stored
               // value.
               if ((RunoffMethodTypeEnum)messageField.GetValue(elementID) == RunoffMethodTypeEnum.RATIONAL &&
                  (AreaDefinitionTypeEnum)cField.GetValue(elementID) == AreaDefinitionTypeEnum.Advanced) {
                  ((IEditField)cField).SetValue(elementID, (int)AreaDefinitionTypeEnum.Basic);
                  FieldNameToEnumValueMap[cField.Name] = (int)AreaDefinitionTypeEnum.Basic;
               }
               // The time-area rational method with SCS CN loss applies regardless of the area
               // definition.
               if ((RunoffMethodTypeEnum)messageField.GetValue(elementID) == RunoffMethodTypeEnum.RATIONAL_TIMEAREA &&
                  (LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.ScsCnType) {
                  return true;
               }
               // Otherwise the element needs a user hydrograph not using RTK, or RATIONAL, plus a
               // Basic area definition. This area definition value is read after the possible
               // reset above.
               return (((int)messageField.GetValue(elementID) == USER_HYDROGRAPH && (int)methodField.GetValue(elementID) != USGS_RTK_METHOD) ||
                  (int)messageField.GetValue(elementID) == RATIONAL) &&
                  (int)cField.GetValue(elementID) == (int)AreaDefinitionTypeEnum.Basic
               ;

            // Always false, like CNInputType and CAreaCollection.
            case "CnAreaList":
               return false;

            // The rational C coefficient and Cv below apply only when the area definition is
            // Basic, whatever the runoff method.
            case "RationalMethodType_RationalCCoefficient":
               cField = DomainElementField("AreaDefinitionType", "Hydrologic");
               return (AreaDefinitionTypeEnum)cField.GetValue(elementID) == AreaDefinitionTypeEnum.Basic;

            case "Hydrologic_Cv":
               cField = DomainElementField("AreaDefinitionType", "Hydrologic");
               return (AreaDefinitionTypeEnum)cField.GetValue(elementID) == AreaDefinitionTypeEnum.Basic;

            // For RATIONAL_TIMEAREA, the constant loss fraction also needs a Basic area
            // definition. Any other runoff method needs only the CONSTANT_LOSS_RATE_FRACTION loss
            // method.
            case "ConstantLossFraction":
               inletField = DomainElementField("LossMethodType", "Hydrologic");
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               if ((RunoffMethodTypeEnum)messageField.GetValue(elementID) == RunoffMethodTypeEnum.RATIONAL_TIMEAREA) {
                  cField = DomainElementField("AreaDefinitionType", "Hydrologic");
                  return ((LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.CONSTANT_LOSS_RATE_FRACTION &&
                  (AreaDefinitionTypeEnum)cField.GetValue(elementID) == AreaDefinitionTypeEnum.Basic);
               } else {
                  return ((LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.CONSTANT_LOSS_RATE_FRACTION);
               }

            // Same pattern as ConstantLossFraction, but the loss method must be fLossType.
            case "ConstantLossRate":
               inletField = DomainElementField("LossMethodType", "Hydrologic");
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               if ((RunoffMethodTypeEnum)messageField.GetValue(elementID) == RunoffMethodTypeEnum.RATIONAL_TIMEAREA) {
                  cField = DomainElementField("AreaDefinitionType", "Hydrologic");
                  return ((LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.fLossType &&
                  (AreaDefinitionTypeEnum)cField.GetValue(elementID) == AreaDefinitionTypeEnum.Basic);
               } else {
                  return ((LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.fLossType);
               }

            // Initial loss accepts either the fraction or the fLossType loss method.
            // RATIONAL_TIMEAREA additionally requires a Basic area definition.
            case "InitialLoss":
               inletField = DomainElementField("LossMethodType", "Hydrologic");
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               if ((RunoffMethodTypeEnum)messageField.GetValue(elementID) == RunoffMethodTypeEnum.RATIONAL_TIMEAREA) {
                  cField = DomainElementField("AreaDefinitionType", "Hydrologic");
                  return (((LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.CONSTANT_LOSS_RATE_FRACTION
                  || (LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.fLossType)
                  && (AreaDefinitionTypeEnum)cField.GetValue(elementID) == AreaDefinitionTypeEnum.Basic);
               } else {
                  return ((LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.CONSTANT_LOSS_RATE_FRACTION ||
                      (LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.fLossType);
               }

            // Decides whether the area definition choice applies. Some runoff methods force its
            // value rather than letting it be chosen.
            case "AreaDefinitionType":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               RunoffMethodTypeEnum runoffMethod = (RunoffMethodTypeEnum)messageField.GetValue(elementID);
               switch (runoffMethod) {
                  case RunoffMethodTypeEnum.USGS_21028:
                     return false;
                  case RunoffMethodTypeEnum.PERMEABLE_PAVEMENT:
                     return false;
                  // Rational always stores Basic and returns false, so the choice is fixed rather
                  // than selectable.
                  case RunoffMethodTypeEnum.RATIONAL:
                     ((IEditField)field).SetValue(elementID, (int)AreaDefinitionTypeEnum.Basic);
                     FieldNameToEnumValueMap[field.Name] = (int)AreaDefinitionTypeEnum.Basic;
                     return false;
                  // Time-area gets the choice only when the method is not ICPR and the loss method
                  // is InitialAndConstant, constant fraction or fLossType. Otherwise the result is
                  // false and the value is left unchanged.
                  case RunoffMethodTypeEnum.RATIONAL_TIMEAREA:
                     methodField = DomainElementField("TimeAreaMethodType", "Hydrologic");
                     inletField = DomainElementField("LossMethodType", "Hydrologic");
                     if ((TimeAreaMethodEnum)methodField.GetValue(elementID) != TimeAreaMethodEnum.ICPR) {
                        if ((LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.InitialAndConstant ||
                           (LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.CONSTANT_LOSS_RATE_FRACTION ||
                           (LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.fLossType
                           ) {
                           return true;
                        }
                     }
                     return false;
                  // These three methods always apply.
                  case RunoffMethodTypeEnum.SCS_TR_55:
                  case RunoffMethodTypeEnum.SANTADEL_KINEMATIC_WAVE://#540
                  case RunoffMethodTypeEnum.Prismatic_Channel:
                     return true;
                  // An INPUT_FLOW loss method excludes the choice. An SCS unit hydrograph forces
                  // Basic. Any other unit hydrograph applies only with SCS CN loss.
                  case RunoffMethodTypeEnum.USER_HYDROGRAPH:
                     inletField = DomainElementField("LossMethodType", "Hydrologic");
                     if ((LossMethodTypeEnum)inletField.GetValue(elementID) == LossMethodTypeEnum.INPUT_FLOW) {
                        return false;
                     } else {
                        methodField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
                        //#271 new SCS unit hydrographs are only basins
                        if ((UnitHydrographMethodTypeEnum)methodField.GetValue(elementID) == UnitHydrographMethodTypeEnum.ScsUnitHydrographType) {
                           ((IEditField)field).SetValue(elementID, (int)AreaDefinitionTypeEnum.Basic);
                           FieldNameToEnumValueMap[field.Name] = (int)AreaDefinitionTypeEnum.Basic;
                           return false;
                        } else { //no reason to restrict to subarea other than preference
                           LossMethodTypeEnum lossMethod = (LossMethodTypeEnum)inletField.GetValue(elementID);
                           if (lossMethod == LossMethodTypeEnum.ScsCnType) {
                              return true;
                           } else {
                              return false;
                           }
                        }
                     }
                  // WSDOT forces Advanced and still returns true, so the choice applies while
                  // holding Advanced.
                  case RunoffMethodTypeEnum.WSDOT:
                     ((IEditField)field).SetValue(elementID, (int)AreaDefinitionTypeEnum.Advanced);
                     FieldNameToEnumValueMap[field.Name] = (int)AreaDefinitionTypeEnum.Advanced;
                     return true;
               }
               // Runoff methods without an inner case fall to the generic check below. There
               // hydraulicConditionField is null, so the result is true unless the runoff method
               // field reports a Boolean data type.
               break;

            // Subareas mostly follow whether the area definition is Advanced. WSDOT and SCS user
            // hydrographs overwrite the area definition here as well.
            case "SubareaCollection":
               //subareas are only used with subareas area definition
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               cField = DomainElementField("AreaDefinitionType", "Hydrologic");
               // The area definition is read before any of the writes below, so this flag holds
               // the value as it was on entry.
               bool isSubareaRunoffModel = (AreaDefinitionTypeEnum)cField.GetValue(elementID) == AreaDefinitionTypeEnum.Advanced;
               runoffMethod = (RunoffMethodTypeEnum)messageField.GetValue(elementID);
               switch (runoffMethod) {
                  case RunoffMethodTypeEnum.USGS_21028:
                  case RunoffMethodTypeEnum.PERMEABLE_PAVEMENT:
                  case RunoffMethodTypeEnum.RATIONAL:
                     return false;
                  case RunoffMethodTypeEnum.RATIONAL_TIMEAREA:
                     methodField = DomainElementField("TimeAreaMethodType", "Hydrologic");
                     inletField = DomainElementField("LossMethodType", "Hydrologic");
                     LossMethodTypeEnum lossMethod = (LossMethodTypeEnum)inletField.GetValue(elementID);
                     // For time-area, subareas need an Advanced definition, one of four loss
                     // methods and a non-ICPR method. For example, Advanced with ScsCnType and
                     // ICPR gives false.
                     if (isSubareaRunoffModel && (
                           (lossMethod == LossMethodTypeEnum.InitialAndConstant) ||
                           (lossMethod == LossMethodTypeEnum.CONSTANT_LOSS_RATE_FRACTION) ||
                           (lossMethod == LossMethodTypeEnum.fLossType) ||
                           (lossMethod == LossMethodTypeEnum.ScsCnType)) &&
                        (TimeAreaMethodEnum)methodField.GetValue(elementID) != TimeAreaMethodEnum.ICPR) {
                        return true;
                     } else {
                        return false;
                     }
                  case RunoffMethodTypeEnum.SCS_TR_55:
                  case RunoffMethodTypeEnum.SANTADEL_KINEMATIC_WAVE://#540
                  case RunoffMethodTypeEnum.Prismatic_Channel:
                     return isSubareaRunoffModel;
                  // Writes Advanced through cField and stores it in the map under the literal name
                  // "AreaDefinitionType", which is the name cField was fetched by.
                  case RunoffMethodTypeEnum.WSDOT:
                     ((IEditField)cField).SetValue(elementID, (int)AreaDefinitionTypeEnum.Advanced);
                     FieldNameToEnumValueMap["AreaDefinitionType"] = (int)AreaDefinitionTypeEnum.Advanced;
                     return true;
                  // An SCS unit hydrograph forces the definition back to Basic and hides subareas.
                  // Other unit hydrographs use the Advanced flag read on entry.
                  case RunoffMethodTypeEnum.USER_HYDROGRAPH:
                     methodField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
                     UnitHydrographMethodTypeEnum umht = (UnitHydrographMethodTypeEnum)methodField.GetValue(elementID);
                     if (umht == UnitHydrographMethodTypeEnum.ScsUnitHydrographType) {
                        ((IEditField)cField).SetValue(elementID, (int)AreaDefinitionTypeEnum.Basic);
                        FieldNameToEnumValueMap["AreaDefinitionType"] = (int)AreaDefinitionTypeEnum.Basic;
                        return false;
                     } else {
                        return isSubareaRunoffModel;
                     }
                  // Any runoff method not listed, including values outside the enum, returns false
                  // here rather than reaching the generic check.
                  default:
                     return false;
               }

            // When both the runoff method and the unit hydrograph method equal the USER_HYDROGRAPH
            // constant, the result is false. Otherwise both fields apply for every runoff method
            // except USGS_21028 and PERMEABLE_PAVEMENT.
            case "Hydrologic_UseScaledArea":
            case "Hydrologic_Area":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               methodField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
               bool isModifiedSCS = (int)messageField.GetValue(elementID) == USER_HYDROGRAPH
                  && (int)methodField.GetValue(elementID) == USER_HYDROGRAPH;
               if (isModifiedSCS) {
                  return false;
               } else {   //shared show field
                  return (int)messageField.GetValue(elementID) != (int)RunoffMethodTypeEnum.USGS_21028 &&
                     !((int)messageField.GetValue(elementID) == (int)RunoffMethodTypeEnum.PERMEABLE_PAVEMENT);
               }

            // Applies only for RATIONAL, like ground water.
            case "LIDControlsCollection":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               return ((int)messageField.GetValue(elementID) == RATIONAL);

            case "CAreaCollection":
               return false;

            // The compute type decision belongs entirely to TcItemCheck.
            case "TcComputeType":
               return TcItemCheck(elementID);

            // The Tc data list needs the Advanced compute type first. Only then does TcItemCheck
            // decide.
            case "TcDataList":
               if (this.DomVal<TCInputTypeEnum>("TcComputeType", "Hydrologic", elementID) != TCInputTypeEnum.Advanced) {
                  return false;
               }
               return TcItemCheck(elementID);

            // A directly entered time of concentration needs the UserDefined compute type, then
            // the same TcItemCheck.
            case "Hydrologic_TimeOfConcentration":
               if (this.DomVal<TCInputTypeEnum>("TcComputeType", "Hydrologic", elementID) != TCInputTypeEnum.UserDefined) {
                  return false;
               }
               return TcItemCheck(elementID);

            // The rainfall hydrograph applies only to the permeable pavement runoff method.
            case "RainfallHydrograph":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               return ((int)messageField.GetValue(elementID) == (int)RunoffMethodTypeEnum.PERMEABLE_PAVEMENT);

            // The rising limb shape factor needs a user hydrograph, the USER_UNIT_HYDROGRAPH unit
            // hydrograph method and the STANDARD_SCS_UH SCS method.
            case "ShapeFactorRisingLimbField":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               cField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
               IField scsUhmField = DomainElementField("ScsUnitHydrographMethodType", "Hydrologic");
               return ((int)messageField.GetValue(elementID) == USER_HYDROGRAPH &&
                   ((int)cField.GetValue(elementID) == USER_UNIT_HYDROGRAPH &&
                   (int)scsUhmField.GetValue(elementID) == STANDARD_SCS_UH)
               );

            // Outside alternative table editors, local rainfall applies to the rational, user
            // hydrograph, time-area and WSDOT methods.
            case "RainfallRunoff_UseLocalRainfall":
               bool isAlternativeAdapter = this is IAlternativeTableEditorModel;
               if (!isAlternativeAdapter) {
                  messageField = DomainElementField("RunoffMethodType", "Hydrologic");
                  return ((int)messageField.GetValue(elementID) == RATIONAL || (int)messageField.GetValue(elementID) == USER_HYDROGRAPH
                  || (int)messageField.GetValue(elementID) == RATIONAL_TIMEAREA || (int)messageField.GetValue(elementID) == (int)RunoffMethodTypeEnum.WSDOT);
               }
               return true;

            // The storm event needs one of the runoff methods that allow local rainfall, and also
            // the UseLocalRainfall flag from the RainfallRunoff group.
            case "RainfallRunoff_StormEventID":
               if (!(this is IAlternativeTableEditorModel)) {
                  messageField = DomainElementField("RunoffMethodType", "Hydrologic");
                  hydraulicConditionField = DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff");
                  return (((int)messageField.GetValue(elementID) == RATIONAL || (int)messageField.GetValue(elementID) == RATIONAL_TIMEAREA
                  || (int)messageField.GetValue(elementID) == (int)RunoffMethodTypeEnum.WSDOT || (int)messageField.GetValue(elementID) == USER_HYDROGRAPH ||
                  (int)messageField.GetValue(elementID) == RATIONAL_TIMEAREA) && ((bool)hydraulicConditionField.GetValue(elementID)));
               }
               return true;

            // The SCS unit hydrograph method choice needs a user hydrograph with the
            // USER_UNIT_HYDROGRAPH method. This condition is the first half of the two cases on
            // either side of it.
            case "ScsUnitHydrographMethodType":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               cField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
               return ((int)messageField.GetValue(elementID) == USER_HYDROGRAPH &&
                   ((int)cField.GetValue(elementID) == USER_UNIT_HYDROGRAPH));

            // A dimensionless unit hydrograph is selected only when the SCS method is USER_SCS_UH
            // rather than STANDARD_SCS_UH.
            case "DimensionlessUnitHydrographType_DimensionlessUnitHydrographID":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               cField = DomainElementField("UnitHydrographMethodType", "Hydrologic");
               scsUhmField = DomainElementField("ScsUnitHydrographMethodType", "Hydrologic");
               return ((int)messageField.GetValue(elementID) == USER_HYDROGRAPH &&
                   ((int)cField.GetValue(elementID) == USER_UNIT_HYDROGRAPH &&
                   (int)scsUhmField.GetValue(elementID) == USER_SCS_UH));

            case "InitialBuildupCollection":
            case "LandUsesCollection":
            case "WaterQuality_CurbLength":
               bool isAlternativeTable = (this is IAlternativeTableEditorModel);
               // The RATIONAL check runs for ordinary editors, and for alternative table editors
               // only when AlternativeIDMap has a "Hydrologic" key. Alternative tables without
               // that key always get true.
               if (!isAlternativeTable || (isAlternativeTable && AlternativeIDMap.ContainsKey("Hydrologic"))) {
                  messageField = DomainElementField("RunoffMethodType", "Hydrologic");
                  return (int)messageField.GetValue(elementID) == RATIONAL;
               }
               return true;

            // Rational always allows subarea routing. Time-area allows it unless the method is
            // ICPR. Every other runoff method gets false.
            case "SubareaRouting":
               messageField = DomainElementField("RunoffMethodType", "Hydrologic");
               if ((RunoffMethodTypeEnum)messageField.GetValue(elementID) == RunoffMethodTypeEnum.RATIONAL) {
                  return true; //#771 SWQ has subarea routing for Rational and Rational Timearea
               }
               if ((RunoffMethodTypeEnum)messageField.GetValue(elementID) == RunoffMethodTypeEnum.RATIONAL_TIMEAREA) {
                  methodField = DomainElementField("TimeAreaMethodType", "Hydrologic");
                  if ((TimeAreaMethodEnum)methodField.GetValue(elementID) != TimeAreaMethodEnum.ICPR) {
                     return true;
                  }
               }
               return false;
         }

         // Only the unlisted AreaDefinitionType branch or an unlisted field name reaches this
         // point, and hydraulicConditionField is null on both paths. A Boolean messageField is
         // therefore compared with bFilter, which is true.
         if (messageField != null && messageField.FieldDataType == FieldDataType.Boolean && hydraulicConditionField == null) {
            return (bool)messageField.GetValue(elementID) == bFilter;
         }
         // With hydraulicConditionField null, this always returns true. The two-flag comparison
         // after it is not reached from the cases above.
         return messageField == null || hydraulicConditionField == null ||
            ((bool)messageField.GetValue(elementID) == bFilter && (bool)hydraulicConditionField.GetValue(elementID) == bAdditionalFilter);
      }

      /// <summary>
      /// Every pond field applies, whatever the element.
      /// </summary>
      protected bool ApplyPondFilter(IField field, int elementID) {
         return true;
      }

      /// <summary>
      /// Every pump station field applies, whatever the element.
      /// </summary>
      protected bool ApplyPumpStationFilter(IField field, int elementID) {
         return true;
      }
   }
}
