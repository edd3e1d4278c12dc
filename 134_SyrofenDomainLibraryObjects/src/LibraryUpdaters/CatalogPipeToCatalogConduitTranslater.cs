/*
 * Turns each catalog pipe element into a catalog conduit element as the per-element step of
 * LibraryTranslaterBase, which has already created the new element and copied its label and notes.
 * The pipe's cross-section type picks the conduit shape and which dimensions to map. Its roughness
 * type picks the conduit roughness type and whether one Manning's n value or a table is copied.
 * Reads act on the current old element and writes on the current new one.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Data;

namespace Syrofen.Domain.LibraryObjects.LibraryUpdaters
{
	public class CatalogPipeToCatalogConduitTranslater : LibraryTranslaterBase
	{
        /// <summary>
        /// Shape and roughness write separate fields, each picking its own case from a source enum
        /// field.
        /// </summary>
        protected override void CopyConcreteData()
        {
            CopyShapeCharacteristics();
            CopyRoughnessData();
        }

        private void CopyShapeCharacteristics()
        {
            // Unboxing means the source field must hold a boxed int or CrossSectionType; Pipe,
            // None or any value outside the eight cases leaves the new element's shape and
            // dimensions unset.
            CrossSectionType shape = (CrossSectionType)GetSourceValue("CrossSectionType");
            switch (shape)
            {
                case CrossSectionType.ArchCxType:
                    CopyArchData();
                    break;
                case CrossSectionType.BasketHandleCxType:
                    CopyBasketHandle();
                    break;
                case CrossSectionType.BoxCxType:
                    CopyBoxData();
                    break;
                case CrossSectionType.CircularCxType:
                    CopyCircleData();
                    break;
                case CrossSectionType.EggCxType:
                    CopyEggData();
                    break;
                case CrossSectionType.EllipseCxType:
                    CopyEllipseData();
                    break;
                case CrossSectionType.HorseshoeCxType:
                    CopyHorseshoeData();
                    break;
                case CrossSectionType.SemiEllipseCxType:
                    CopySemiEllipitical();
                    break;
            }
        }

        /// <summary>
        /// A circular section has one dimension, so only the diameter is mapped and no rise or span
        /// is written.
        /// </summary>
        private void CopyCircleData()
        {
            SetNewValue("CatalogConduitShape", CatalogConduit_ConduitShapeType.CircularPipe);
            MapValue("CircularCxType_Diameter", "CatalogConduitDiameter");
        }

        /// <summary>
        /// Box, arch and ellipse shapes each map a rise and a span; the remaining non-circular
        /// shapes below map the rise only.
        /// </summary>
        private void CopyBoxData()
        {
            SetNewValue("CatalogConduitShape", CatalogConduit_ConduitShapeType.BoxPipe);
            MapValue("BoxCxType_BoxRise", "CatalogConduitRise");
            MapValue("BoxCxType_BoxSpan", "CatalogConduitSpan");
        }

        private void CopyArchData()
        {
            SetNewValue("CatalogConduitShape", CatalogConduit_ConduitShapeType.PipeArch);
            MapValue("ArchCxType_ArchRise", "CatalogConduitRise");
            MapValue("ArchCxType_ArchSpan", "CatalogConduitSpan");
        }

        private void CopyEllipseData()
        {
            SetNewValue("CatalogConduitShape", CatalogConduit_ConduitShapeType.EllipticalPipe);
            MapValue("EllipseCxType_EllipseRise", "CatalogConduitRise");
            MapValue("EllipseCxType_EllipseSpan", "CatalogConduitSpan");
        }

        private void CopyEggData()
        {
            SetNewValue("CatalogConduitShape", CatalogConduit_ConduitShapeType.EggPipe);
            MapValue("EggCxType_EggRise", "CatalogConduitRise");
        }

        private void CopyHorseshoeData()
        {
            SetNewValue("CatalogConduitShape", CatalogConduit_ConduitShapeType.HorseshoePipe);
            MapValue("HorseshoeCxType_HorseshoeRise", "CatalogConduitRise");
        }

        private void CopySemiEllipitical()
        {
            SetNewValue("CatalogConduitShape", CatalogConduit_ConduitShapeType.SemiEllipticalPipe);
            MapValue("SemiEllipseCxType_SemiEllipseRise", "CatalogConduitRise");
        }

        private void CopyBasketHandle()
        {
            SetNewValue("CatalogConduitShape", CatalogConduit_ConduitShapeType.BasketHandlePipe);
            MapValue("BasketHandleCxType_BasketRise", "CatalogConduitRise");
        }

        private void CopyRoughnessData()
        {
            // Single n, n by depth and n by flow have cases; CatalogPipe_HorizontalSegmentType and
            // any other value write no roughness type or data.
            CatalogPipe_RoughnessType roughnessType = (CatalogPipe_RoughnessType)GetSourceValue("CatalogPipe_RoughnessType");
            switch (roughnessType)
            {
                case CatalogPipe_RoughnessType.CatalogPipe_NdepthType:
                    CopyDepthRoughnesData();
                    break;
                case CatalogPipe_RoughnessType.CatalogPipe_NflowType:
                    CopyFlowRoughnessData();
                    break;
                case CatalogPipe_RoughnessType.CatalogPipe_SingleNType:
                    CopySingleRougnessData();
                    break;
            }
        }

        /// <summary>
        /// Sets the depth-varying type, then rebuilds the source depth/n table row by row in
        /// ElevationRoughnessCurve. Example: a count of 3 adds rows 0, 1 and 2, each receiving
        /// source depth i and Manning's n i.
        /// </summary>
        private void CopyDepthRoughnesData()
        {
            SetNewValue("CatalogConduitRoughnessType", CatalogConduit_ConduitRoughnessType.RoughnessDepth);
            int numberOfConditions = (int)GetSourceValue("CatalogPipe_ManningsNDepthListCount");
            // A count of zero or less skips the table, leaving only the roughness type set.
            if (numberOfConditions > 0)
            {
                ICollectionFieldListManager existingCollection = (ICollectionFieldListManager)GetSourceValue("CatalogPipe_ManningsNDepthList");
                ICollectionFieldListManager newCollection = GetNewCollection("ElevationRoughnessCurve");
                IField elevationField = existingCollection.Field("CatalogPipe_ManningsNDepthList_CatalogPipe_Depth");
                IField nField = existingCollection.Field("CatalogPipe_ManningsNDepthList_CatalogPipe_ManningsN");
                // Target fields are fetched once and reused for every row; the IEditField cast is
                // what allows writing them.
                IEditField elevationEditField = (IEditField)newCollection.Field("VaryElevationRoughnessCurve_Depth");
                IEditField nEditField = (IEditField)newCollection.Field("VaryElevationRoughnessCurve_ManningsN");
                for (int i = 0; i < numberOfConditions; i++)
                {
                    // Adding before each SetValue makes row i exist when it is written; index i
                    // lines up only if the new element's collection started with no rows.
                    newCollection.Add();
                    elevationEditField.SetValue(i, elevationField.GetValue(i));
                    nEditField.SetValue(i, nField.GetValue(i));
                }
                // Stores the filled collection back in the same field GetNewCollection read it
                // from.
                SetNewValue("ElevationRoughnessCurve", newCollection);
            }
        }

        /// <summary>
        /// Same pattern as the depth table, with discharge in place of depth, into
        /// RoughnessFlowCurve; a count of zero or less again writes only the type.
        /// </summary>
        private void CopyFlowRoughnessData()
        {
            SetNewValue("CatalogConduitRoughnessType", CatalogConduit_ConduitRoughnessType.RoughnessFlow);
            int numberOfConditions = (int)GetSourceValue("CatalogPipe_ManningsNFlowListCount");
            if (numberOfConditions > 0)
            {
                ICollectionFieldListManager existingCollection = (ICollectionFieldListManager)GetSourceValue("CatalogPipe_ManningsNFlowList");
                ICollectionFieldListManager newCollection = GetNewCollection("RoughnessFlowCurve");
                IField dischargeField = existingCollection.Field("CatalogPipe_ManningsNFlowList_CatalogPipe_Discharge");
                IField nField = existingCollection.Field("CatalogPipe_ManningsNFlowList_CatalogPipe_ManningsN");
                IEditField dischargeEditField = (IEditField)newCollection.Field("RoughnessFlowCurve_Flow");
                IEditField nEditField = (IEditField)newCollection.Field("RoughnessFlowCurve_ManningsN");
                for (int i = 0; i < numberOfConditions; i++)
                {
                    newCollection.Add();
                    //add and set 
                    dischargeEditField.SetValue(i, dischargeField.GetValue(i));
                    nEditField.SetValue(i, nField.GetValue(i));
                }
                SetNewValue("RoughnessFlowCurve", newCollection);
            }
        }

        /// <summary>
        /// Constant roughness needs one value, so the pipe's single Manning's n is mapped straight
        /// across.
        /// </summary>
        private void CopySingleRougnessData()
        {
            SetNewValue("CatalogConduitRoughnessType", CatalogConduit_ConduitRoughnessType.ConstantRoughness);
            MapValue("CatalogPipe_SingleNType_CatalogPipe_ManningsN", "ConstantRoughnessType_ManningsN");
        }
	}
}
