/*
 * Maps gutter links onto themselves through one physical alternator. It copies length, Mannings N
 * and material fields, turns the open cross-section type into a gutter shape, copies trapezoid
 * dimensions, and copies the generic channel list into the irregular gutter cross-section.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
 
 
namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class GutterMap : DomainElementMap
    {
        #region Constructor
 
        public GutterMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) : base((int) DomainElementType.GutterLinkElementManager, (int) DomainElementType.GutterLinkElementManager, dataSetType, progressIndicator)
        {
        }
        #endregion
 
        #region Overrides
 
        protected override void InitializeFieldRenamers()
        {
 
        }

        protected override void InitializeFieldMaps()
        {
        }
 
        protected override void InitializeAlternators()
        {
            // Physical alternative type on both sides, so data is read from and written to
            // physical alternatives.
            DynamicAlternator physAlter = new DynamicAlternator(DataSet,
                (int)AlternativeType.PhysicalAlternative,
                (int)AlternativeType.PhysicalAlternative,
                ProgressIndicator, "Gutter Physical");

            physAlter.AddFieldMap("Physical_IsUserDefinedLength", "Physical_IsUserDefinedLength");
            physAlter.AddFieldMap("Physical_UserDefinedLength", "Physical_UserDefinedLength");
            physAlter.AddFieldMap("Physical_GutterManningsN");
            physAlter.AddFieldMap("Physical_GutterMaterial");

            //For GutterChannelShape field map
            physAlter.AddFieldMap(GetGutterChannelShapeChoiceList());

            // Side slopes cross over: the source right slope fills the target left slope and the
            // source left slope the target right; keep both lines consistent when changing either.
            physAlter.AddFieldMap("GutterPhysical_TrapezoidType_GutterPhysical_RightSideSlope", "GutterShapeType_LeftSideSlope");
            physAlter.AddFieldMap("GutterPhysical_TrapezoidType_GutterPhysical_LeftSideSlope", "GutterShapeType_RightSideSlope");
            // Trapezoid bottom width and depth land in the general ditch width and maximum gutter
            // depth fields rather than in shape-specific ones.
            physAlter.AddFieldMap("GutterPhysical_TrapezoidType_GutterPhysical_BottomWidth", "Physical_DitchBottomWidth");
            physAlter.AddFieldMap("GutterPhysical_TrapezoidType_GutterPhysical_Depth", "Physical_MaximumGutterDepth");

            physAlter.AddFieldMap(GetIrregularChannelCollectionMap());

            // Registering the alternator is what makes these maps take part in the update.
            Alternators.Add(physAlter);
        }

        #endregion

        #region Genericchannel

        private DynamicAlternatorCollectionFieldMap GetIrregularChannelCollectionMap()
        {
            // Each generic channel row becomes an irregular cross-section row; the source
            // Elevation column is written to RelativeElevation.
            DynamicAlternatorCollectionFieldMap altCollection = new DynamicAlternatorCollectionFieldMap("GutterPhysical_GenericChannelList", "IrregularGutterCrossSection");
            altCollection.AddFieldMap("GutterPhysical_GenericChannelList_GutterPhysical_Station", "IrregularGutterCrossSection_Station");
            altCollection.AddFieldMap("GutterPhysical_GenericChannelList_GutterPhysical_Elevation", "IrregularGutterCrossSection_RelativeElevation");
 
            return altCollection;
        }
 
        private DynamicAlternatorEnumeratedFieldMap GetGutterChannelShapeChoiceList()
        {
            // Only the trapezoid carries over (the source's open cross sections are trapezoids and
            // generic sections); any other source shape becomes Irregular.
            ChoiceToChoiceMap choicemap = new ChoiceToChoiceMap((int)GutterShapeTypeEnum.IrregularGutter);

            choicemap.AddChoiceForSourceChoice((int)GutterPhysical_OpenCrossSectionTypeEnum.GutterPhysical_TrapezoidType, (int)GutterShapeTypeEnum.TrapezoidalGutter);

            // The source field GutterPhysical_OpenCrossSectionType drives the target GutterShape
            // through the choice map above.
            DynamicAlternatorEnumeratedFieldMap alternative = new DynamicAlternatorEnumeratedFieldMap(
                "GutterPhysical_OpenCrossSectionType", "GutterShape", choicemap);
            return alternative;
        }

        #endregion
    }
}
