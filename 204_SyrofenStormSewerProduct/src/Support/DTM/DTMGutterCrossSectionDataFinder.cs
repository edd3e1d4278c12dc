/*
 * Resolves a gutter element into its upstream and downstream node locations and checks them
 * against the terrain model before asking DTMCrossSectionFinder for the gutter's sections. Each
 * early failure returns null with its own result code; on success the gutter's ID is stamped onto
 * the returned data.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Domain.StormSewer.Library.Gutters;


namespace Syrofen.StormSewerProduct.Support.DTM
{
    public class DTMGutterCrossSectionDataFinder
    {
        IDomainDataSet m_dataSet;
        DTMSettingElement m_dtm;
        /// <summary>
        /// Depth handed to the path trace for every gutter; callers have no way to change it.
        /// </summary>
        const double MinimumLowPointDepth = .1;

        public DTMGutterCrossSectionDataFinder(IDomainDataSet dataSet, DTMSettingElement dtm)
        {
            m_dataSet = dataSet;
            m_dtm = dtm;
        }

        /// <summary>
        /// Checks run in this order: no terrain model, upstream node outside the model, then an
        /// uphill direction. A downstream node outside the model is let through to the trace.
        /// </summary>
        public GutterData GetGutterCrossSections(int gutterId,
            double inletInPathTolerance, double minimumGutterSectionSpace, double gutterDepth, double bankSearchDistance, out GutterCrossSectionResultEnum gutterSectionResult)
        {
            if (m_dtm == null)
            {
                gutterSectionResult = GutterCrossSectionResultEnum.NoActiveTerrainModel;
                return null;
            }
            IField startNodeField = m_dataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 10);
            IField endNodeField = m_dataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, 10);
            int upstreamNodeId = (int)startNodeField.GetValue(gutterId);
            int downstreamNodeId = (int)endNodeField.GetValue(gutterId);
            // The geometry field's working unit is set to meters before the node points are read,
            // so their coordinates are taken in meters.
            IField geometryField = m_dataSet.FieldManager.DomainElementField("HMIGeometry", 1, 20);
            ((IUnitizedField)(geometryField)).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            GeometryPoint upstreamPoint = (GeometryPoint)geometryField.GetValue(upstreamNodeId);
            GeometryPoint downstreamPoint = (GeometryPoint)geometryField.GetValue(downstreamNodeId);
            bool upPointInModel;
            double elevationUp = m_dtm.GetSurfaceElevation(upstreamPoint.X, upstreamPoint.Y, out upPointInModel);
            bool downPointInModel;
            double elevationDown = m_dtm.GetSurfaceElevation(downstreamPoint.X, downstreamPoint.Y, out downPointInModel);
            if (!upPointInModel)
            {
                gutterSectionResult = GutterCrossSectionResultEnum.InletNotInTerrainModel;
                return null;
            }
            // Compared only when the downstream point is on the surface: an upstream elevation
            // below the downstream one means the gutter runs uphill.
            if (downPointInModel && elevationUp < elevationDown)
            {
                gutterSectionResult = GutterCrossSectionResultEnum.WrongGutterDirection;
                return null;
            }
            GutterCrossSectionResultEnum gutterResult;
            DTMCrossSectionFinder gutterFinder = new DTMCrossSectionFinder(m_dtm);
            GutterData gutterData = gutterFinder.GetGutterData(upstreamPoint, downstreamPoint, MinimumLowPointDepth,
                inletInPathTolerance, minimumGutterSectionSpace,
                gutterDepth, bankSearchDistance, out gutterResult);

            if (gutterData != null)
            {
                gutterData.ID = gutterId;
                gutterSectionResult = GutterCrossSectionResultEnum.NoError;
                return gutterData;
            }
            else
            {
                // Failures from the finder pass through with its own result code.
                gutterSectionResult = gutterResult;
                return null;
            }
        }
    }
}
