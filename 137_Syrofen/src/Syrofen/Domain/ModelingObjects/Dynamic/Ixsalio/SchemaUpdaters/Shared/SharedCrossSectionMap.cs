/*
 * Moves cross-section node physical data into renamed fields within the same element type,
 * including station-elevation rows, roughness depth and flow curves, the roughness type choice and
 * several scalar fields. InitializeAlternators builds one physical-alternative alternator and
 * keeps two of its field maps in fields; RunPostUpdate then looks up the ground, invert, rise and
 * data-type fields in the updated data set and hands them to those maps before the base
 * post-update runs. The invert map copies the invert only for generic cross sections and fills a
 * zero ground elevation from invert plus channel depth.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
   public class SharedCrossSectionMap : DomainElementMap
   {
      public SharedCrossSectionMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
         : base((int)DomainElementType.CrossSectionNodeElementManager, (int)DomainElementType.CrossSectionNodeElementManager, dataSetType, progressIndicator)
      {
      }

      /// <summary>
      /// Both field maps are created in InitializeAlternators, so this relies on that having run;
      /// the fields are handed over before base.RunPostUpdate because the invert map's SetValue
      /// reads them while values are copied.
      /// </summary>
      public override void RunPostUpdate(IDomainDataSet dataSet)
      {
         IAlternativeField groundField = (IAlternativeField)dataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.CrossSectionNodeElementManager);
         _InvertFieldMap.SetFields(dataSet, groundField);

         IAlternativeField invertField = (IAlternativeField)dataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.CrossSectionNodeElementManager);
         // The collection map receives the same ground field object as the invert map, so both
         // work against one field.
         _CxFieldMap.SetInvertFieldAndGroundFields(invertField, groundField);
         
         base.RunPostUpdate(dataSet);
      }

      protected override void InitializeFieldRenamers()
      {
      }

      protected override void InitializeAlternators()
      {
         DynamicAlternator alternator = new DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative, (int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Cross Section Physical");
         alternator.AddFieldMap(GetStationElevationMap());
         alternator.AddFieldMap(RoughnessDepthListMap());
         alternator.AddFieldMap(RoughnessFlowMap());
         alternator.AddFieldMap(RoughnessTypeEnumMap());
         alternator.AddFieldMap("Physical_CxMaterial", "Physical_Material");
         alternator.AddFieldMap("CxPhys_SingleNType_CxPhys_ManningsN", "Physical_ManningsN");
         alternator.AddFieldMap("GenericCxType_CxLeftBankStation", "IrregularChannelType_LeftBankStation");
         alternator.AddFieldMap("GenericCxType_CxRightBankStation", "IrregularChannelType_RightBankStation");
         alternator.AddFieldMap("GenericCxType_CxStationsModifier", "IrregularChannelType_StationsModifier");
         alternator.AddFieldMap("GenericCxType_CxElevationsModifier", "IrregularChannelType_ElevationsModifier");
         alternator.AddFieldMap("CxPhys_BankChannelType_CxPhys_LeftMannN", "BankChannelType_LeftManningsN");
         alternator.AddFieldMap("CxPhys_BankChannelType_CxPhys_RightMannN", "BankChannelType_RightManningsN");
         alternator.AddFieldMap("CxPhys_BankChannelType_CxPhys_ChanMannsN", "BankChannelType_ChannelManningsN");
         alternator.AddFieldMap("AbruptType_TransitionLength", "GradualType_TransitionLength");
         // Kept in a field so RunPostUpdate can give it the fields it needs at copy time.
         _InvertFieldMap = new CrossSectionInvertFieldMap();
         alternator.AddFieldMap(_InvertFieldMap);
         this.Alternators.Add(alternator);
      }

      private DynamicAlternatorCollectionFieldMap GetStationElevationMap()
      {
         _CxFieldMap = new GenericCxCollectionFieldMap();
         return _CxFieldMap;
      }

      DynamicAlternatorCollectionFieldMap RoughnessDepthListMap()
      {
         DynamicAlternatorCollectionFieldMap rdMap = new DynamicAlternatorCollectionFieldMap("CxPhys_ManningsNDepthList", "RoughnessDepthCurve");
         rdMap.AddFieldMap("CxPhys_ManningsNDepthList_CxPhys_Depth", "RoughnessDepthCurve_Depth");
         rdMap.AddFieldMap("CxPhys_ManningsNDepthList_CxPhys_ManningsN", "RoughnessDepthCurve_ManningsN");
         return rdMap;
      }

      DynamicAlternatorCollectionFieldMap RoughnessFlowMap()
      {
         DynamicAlternatorCollectionFieldMap rfMap = new DynamicAlternatorCollectionFieldMap("CxPhys_ManningsNFlowList", "RoughnessFlowCurve");
         rfMap.AddFieldMap("CxPhys_ManningsNFlowList_CxPhys_ManningsN", "RoughnessFlowCurve_ManningsN");
         rfMap.AddFieldMap("CxPhys_ManningsNFlowList_CxPhys_Discharge", "RoughnessFlowCurve_Flow");
         return rfMap;
      }

      private DynamicAlternatorEnumeratedFieldMap RoughnessTypeEnumMap()
      {
         // Source choices 0 to 4 are paired with five roughness types; Single_RoughnessType is
         // also the value given to the map's constructor.
         ChoiceToChoiceMap cMap = new ChoiceToChoiceMap((int)RoughnessTypeEnum.Single_RoughnessType);
         cMap.AddChoiceForSourceChoice(0, (int)RoughnessTypeEnum.Single_RoughnessType);
         cMap.AddChoiceForSourceChoice(1, (int)RoughnessTypeEnum.RoughnessDepth_RoughnessType);
         cMap.AddChoiceForSourceChoice(2, (int)RoughnessTypeEnum.RoughnessFlow_RoughnessType);
         cMap.AddChoiceForSourceChoice(3, (int)RoughnessTypeEnum.BankChannel_RoughnessType);
         cMap.AddChoiceForSourceChoice(4, (int)RoughnessTypeEnum.HorizontalSegment_RoughnessType);

         DynamicAlternatorEnumeratedFieldMap map = new DynamicAlternatorEnumeratedFieldMap("CxPhys_RoughnessType", "RoughnessType", cMap);
         return map;
      }

      protected override void InitializeFieldMaps()
      {
      }

      /// <summary>
      /// Copies the old trapezoidal invert elevation into the new invert field, and may fill in the
      /// ground elevation of the same element.
      /// </summary>
      private class CrossSectionInvertFieldMap : DynamicAlternatorFieldMap
      {
         public CrossSectionInvertFieldMap() : base("TrapizoidalCxType_CxInvertElevation", "Physical_InvertElevation")
         {
         }

         /// <summary>
         /// Must be called before any SetValue, since SetValue dereferences all three fields.
         /// </summary>
         public void SetFields(IDomainDataSet dataSet, IAlternativeField groundField)
         {
            _RiseField = (IAlternativeField)dataSet.FieldManager.AlternativeField("TrapizoidalCxType_CxChannelDepth", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.CrossSectionNodeElementManager);
            _CxDataTypeField = (IAlternativeField)dataSet.FieldManager.AlternativeField("CxDataType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.CrossSectionNodeElementManager);
            _GroundField = groundField;
         }

         protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
         {
            // Each field is switched to the alternative being copied, so the reads and the write
            // below act on that alternative.
            _CxDataTypeField.ActiveAlternativeID = altID;
            _GroundField.ActiveAlternativeID = altID;
            _RiseField.ActiveAlternativeID = altID;

            // The data type is read from the target element in the updated data set, not from the
            // source element.
            CxDataTypeEnum cxDataType = (CxDataTypeEnum)_CxDataTypeField.GetValue(toElementID);
            // The cast requires sourceVal to be a boxed double.
            double invertElevation = (double)sourceVal;
            // For any other data type nothing is written by this map, neither invert nor ground.
            if (cxDataType == CxDataTypeEnum.GenericCxType)
            {
               base.SetValue(sourceVal, fromElementID, toElementID, toField, altID);
               double ground = (double)_GroundField.GetValue(toElementID);
               // Only an exact zero ground is replaced: with invert 100.0 and channel depth 3.5, a
               // ground of 0 becomes 103.5, while a ground of 0.01 is left alone.
               if (ground == 0)
               {
                  double rise = (double)_RiseField.GetValue(toElementID);
                  ((IEditField)_GroundField).SetValue(toElementID, invertElevation + rise);
               }
            }
         }

         private IAlternativeField _CxDataTypeField;
         private IAlternativeField _GroundField;
         private IAlternativeField _RiseField;
      }

      /// <summary>
      /// Set by GetStationElevationMap during InitializeAlternators.
      /// </summary>
      GenericCxCollectionFieldMap _CxFieldMap;

      CrossSectionInvertFieldMap _InvertFieldMap;
   }
}
