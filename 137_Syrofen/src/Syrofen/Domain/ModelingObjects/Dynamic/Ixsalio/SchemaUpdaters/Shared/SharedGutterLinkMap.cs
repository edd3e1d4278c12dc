/*
 * Renames gutter link physical fields within the same element type: the open cross-section type
 * becomes a gutter shape choice, trapezoid slopes, width and depth move to new names, and generic
 * channel rows become irregular gutter cross-section rows. One physical-alternative alternator
 * carries all the maps, and the class adds no renamers or plain field maps.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
   public class SharedGutterLinkMap : DomainElementMap
   {
      public SharedGutterLinkMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) : base((int)DomainElementType.GutterLinkElementManager, (int)DomainElementType.GutterLinkElementManager, dataSetType, progressIndicator)
      {
      }

      protected override void InitializeFieldRenamers()
      {
      }

      protected override void InitializeAlternators()
      {
         DynamicAlternator alternator = new DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative, (int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Gutter Physical");
         // The shape choice map is added first, ahead of the dimension and row maps.
         alternator.AddFieldMap(GetGutterChannelShapeChoiceList());
         alternator.AddFieldMap("GutterPhysical_TrapezoidType_GutterPhysical_RightSideSlope", "GutterShapeType_LeftSideSlope");
         alternator.AddFieldMap("GutterPhysical_TrapezoidType_GutterPhysical_LeftSideSlope", "GutterShapeType_RightSideSlope");
         alternator.AddFieldMap("GutterPhysical_TrapezoidType_GutterPhysical_BottomWidth", "Physical_DitchBottomWidth");
         alternator.AddFieldMap("GutterPhysical_TrapezoidType_GutterPhysical_Depth", "Physical_MaximumGutterDepth");
         alternator.AddFieldMap(GetIrregularChannelCollectionMap());
         this.Alternators.Add(alternator);
      }

      private DynamicAlternatorCollectionFieldMap GetIrregularChannelCollectionMap()
      {
         // Each old row becomes a new row with its station and elevation; the old elevation is
         // stored under RelativeElevation.
         DynamicAlternatorCollectionFieldMap genericCxCollectionMap = new DynamicAlternatorCollectionFieldMap("GutterPhysical_GenericChannelList", "IrregularGutterCrossSection");

         genericCxCollectionMap.AddFieldMap("GutterPhysical_GenericChannelList_GutterPhysical_Station", "IrregularGutterCrossSection_Station");
         genericCxCollectionMap.AddFieldMap("GutterPhysical_GenericChannelList_GutterPhysical_Elevation", "IrregularGutterCrossSection_RelativeElevation");
         return genericCxCollectionMap;
      }

      private DynamicAlternatorEnumeratedFieldMap GetGutterChannelShapeChoiceList()
      {
         // map old string ids to the gutter shape enums.
         ChoiceToChoiceMap choiceToChoiceMap = new ChoiceToChoiceMap((int)GutterShapeTypeEnum.ConventionalGutter);

         // Only source choices 0 and 1 are paired; ConventionalGutter, passed to the constructor,
         // is the target of neither pair.
         choiceToChoiceMap.AddChoiceForSourceChoice(0, (int)GutterShapeTypeEnum.TrapezoidalGutter);
         choiceToChoiceMap.AddChoiceForSourceChoice(1, (int)GutterShapeTypeEnum.IrregularGutter);

         // Reads the old cross-section type field and writes the mapped value into the GutterShape
         // field.
         DynamicAlternatorEnumeratedFieldMap eMap = new DynamicAlternatorEnumeratedFieldMap("GutterPhysical_OpenCrossSectionType", "GutterShape", choiceToChoiceMap);
         return eMap;
      }

      protected override void InitializeFieldMaps()
      {
      }
   }
}
