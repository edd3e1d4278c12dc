/*
 * Describes how a pump definition support element is converted. A choice-valued curve type field
 * is translated into a definition type, and curve collections are paired field by field with
 * target collections. InitializeFieldMaps registers three maps: the type map, the volume-flow
 * curve map and the head-flow curve map. The two depth curve maps are not registered directly;
 * they hang off the type map and are tied to specific source choices.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpDefinitionMap : SupportElementMap
    {
        #region Constants

        /// <summary>
        /// Source curve type choice values read from the PumpCurveType field.
        /// </summary>
        private const int SourceChangeInVolume = 0;
        private const int SourceWaterLevelDepth = 1;
        private const int SourceHeadFlow = 2;
        private const int SourceVsdDefinedByDepth = 3;

        /// <summary>
        /// Target definition type choice values written to PumpDefinitionType; each source choice
        /// is paired with exactly one of these.
        /// </summary>
        private const int TargetStandardCurve = 5;
        private const int TargetFlowVolumeCurve = 6;
        private const int TargetFlowDepthCurve = 7;
        private const int TargetStandardPumpWithVariableSpeedControl = 8;

        #endregion

        #region Constructors

        public PumpDefinitionMap()
            : base(7, 51, MapMethod.OverrideElement)
        { }

        #endregion

        #region Protected Methods

        protected override void InitializeFieldMaps()
        {
            FieldMaps.Add(GetPumpCurveTypeFieldMap());
            FieldMaps.Add(GetVolumeCurveMap());
            FieldMaps.Add(GetHeadCurveMap());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the choice translation: 0 becomes 6, 1 becomes 7, 2 becomes 5 and 3 becomes 8.
        /// Choices 1 and 3 also carry a field collection, so a definition with source choice 1, for
        /// example, becomes type 7 and is linked to the depth-flow curve map.
        /// </summary>
        private FieldMap GetPumpCurveTypeFieldMap()
        {
            SupportElementEnumFieldMap ret = new SupportElementEnumFieldMap("PumpCurveType", "PumpDefinitionType", SourceElementType, ElementType);
            ret.AddSourceChoiceToChoice(SourceChangeInVolume, TargetFlowVolumeCurve);
            ret.AddSourceChoiceToChoice(SourceWaterLevelDepth, TargetFlowDepthCurve);
            ret.AddSourceChoiceToFieldCollection(SourceWaterLevelDepth, GetDepthCurveMap());
            ret.AddSourceChoiceToChoice(SourceHeadFlow, TargetStandardCurve);
            ret.AddSourceChoiceToChoice(SourceVsdDefinedByDepth, TargetStandardPumpWithVariableSpeedControl);
            ret.AddSourceChoiceToFieldCollection(SourceVsdDefinedByDepth, GetVSDDepthCurveMap());
            return ret;
        }

        /// <summary>
        /// Pairs the source volume-flow curve rows with the target flow-volume curve: volume to
        /// volume, flow to flow.
        /// </summary>
        private SupportElementCollectionFieldMap GetVolumeCurveMap()
        {
            SupportElementCollectionFieldMap ret = new SupportElementCollectionFieldMap("VolumeFlowCurve", "PumpFlowVolumeCurve", SourceElementType, ElementType);
            ret.AddCollectionFieldFieldMap("VolumeFlowCurve_PumpVolume", "PumpFlowVolumeCurve_Volume");
            ret.AddCollectionFieldFieldMap("VolumeFlowCurve_PumpVolumeFlow", "PumpFlowVolumeCurve_Flow");
            return ret;
        }

        /// <summary>
        /// Wrapped in a collection because AddSourceChoiceToFieldCollection takes a
        /// FieldMapsCollection; it holds the single depth-flow curve map.
        /// </summary>
        private FieldMapsCollection GetDepthCurveMap()
        {
            FieldMapsCollection ret = new FieldMapsCollection();
            SupportElementCollectionFieldMap depthCurveMap = new SupportElementCollectionFieldMap("DepthFlowCurve", "PumpFlowDepthCurve", SourceElementType, ElementType);
            depthCurveMap.AddCollectionFieldFieldMap("DepthFlowCurve_PumpDepth", "PumpFlowDepthCurve_Depth");
            depthCurveMap.AddCollectionFieldFieldMap("DepthFlowCurve_PumpDepthFlow", "PumpFlowDepthCurve_Flow");
            ret.Add(depthCurveMap);
            return ret;
        }

        /// <summary>
        /// Pairs pump head with head and head-flow with discharge in the target pump curve.
        /// </summary>
        private SupportElementCollectionFieldMap GetHeadCurveMap()
        {
            SupportElementCollectionFieldMap ret = new SupportElementCollectionFieldMap("HeadFlowCurve", "PumpCurve", SourceElementType, ElementType);
            ret.AddCollectionFieldFieldMap("HeadFlowCurve_PumpHead", "PumpCurve_Head");
            ret.AddCollectionFieldFieldMap("HeadFlowCurve_PumpHeadFlow", "PumpCurve_Discharge");
            return ret;
        }

        /// <summary>
        /// Targets the same PumpFlowDepthCurve collection and fields as GetDepthCurveMap, but reads
        /// from the VSD depth and flow source fields.
        /// </summary>
        private FieldMapsCollection GetVSDDepthCurveMap()
        {
            FieldMapsCollection ret = new FieldMapsCollection();
            SupportElementCollectionFieldMap depthCurveMap = new SupportElementCollectionFieldMap("VSDDepthFlowCurve", "PumpFlowDepthCurve", SourceElementType, ElementType);
            depthCurveMap.AddCollectionFieldFieldMap("VSDDepthFlowCurve_VsdDepth", "PumpFlowDepthCurve_Depth");
            depthCurveMap.AddCollectionFieldFieldMap("VSDDepthFlowCurve_VsdFlow", "PumpFlowDepthCurve_Flow");
            ret.Add(depthCurveMap);
            return ret;
        }
        #endregion
    }
}
