// Stand-in for the rest of Bentley.Civil.DTM.DTM (the maker's native terrain engine, not rebuilt):
// the members the terrain extractor's DTM decorator hands on. Each says that the terrain engine is
// not here; the points, triangulation and draping that the extractor runs are in DTM.cs.
using System;
using System.Collections.Generic;
using Bentley.Geometry;

namespace Bentley.Civil.DTM
{
    public partial class DTM
    {
        static NotSupportedException NotRebuilt()
        {
            return new NotSupportedException("The terrain engine is not installed: only points, breaklines, triangulation and draping are available.");
        }

        public static DTM CreateFromHandles(DTMHandles handles)
        {
            throw NotRebuilt();
        }

        public static DTM FromNativeDtmHandle(IntPtr handle)
        {
            throw NotRebuilt();
        }

        public static DTM Import(string fileName)
        {
            throw NotRebuilt();
        }

        public static DPoint3d[] ImportDPoint3DArrayFromXYZFile(string fileName)
        {
            throw NotRebuilt();
        }

        public static DTM ImportFromTelremexDatFile(string fileName)
        {
            throw NotRebuilt();
        }

        public static DTM ImportFromTelremexTinFile(string fileName)
        {
            throw NotRebuilt();
        }

        public static DTM ImportFromImageFile(string fileName)
        {
            throw NotRebuilt();
        }

        public static DTM ImportFromInroadsDtmFile(string fileName)
        {
            throw NotRebuilt();
        }

        public static DTM ImportFromMemoryBlock(sbyte[] memoryBlock)
        {
            throw NotRebuilt();
        }

        public static DTM ImportFromNativeMemoryBlock(IntPtr memoryBlock, uint blockSize)
        {
            throw NotRebuilt();
        }

        public static DTM ImportFromObject(IDTMImportProvider @object)
        {
            throw NotRebuilt();
        }

        public static DTM ImportFromStream(System.IO.Stream stream)
        {
            throw NotRebuilt();
        }

        public static DTM ImportFromXyzFile(string fileName)
        {
            throw NotRebuilt();
        }

        public bool AutoUpdateMemoryPressure
        {
            get { throw NotRebuilt(); }
            set { throw NotRebuilt(); }
        }

        public int BreakLinesCount
        {
            get { throw NotRebuilt(); }
        }

        public int FeaturesCount
        {
            get { throw NotRebuilt(); }
        }

        public int HolesCount
        {
            get { throw NotRebuilt(); }
        }

        public int IslandsCount
        {
            get { throw NotRebuilt(); }
        }

        public DateTime LastModifiedTime
        {
            get { throw NotRebuilt(); }
        }

        public int LinesCount
        {
            get { throw NotRebuilt(); }
        }

        public int VoidsCount
        {
            get { throw NotRebuilt(); }
        }

        public void AnalyzeAspect(AspectAnalyzingBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void AnalyzeElevation(ElevationAnalyzingBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void AnalyzeSlope(SlopeAnalyzingBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void Append(DTM dtmToAppend)
        {
            throw NotRebuilt();
        }

        public void BrowseCatchments(CatchmentsBrowsingCriteria criteria, double minDepth, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseContours(ContoursBrowsingCriteria criteria, ContoursBrowsingDelegate hdl, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseCrossingFeatures(CrossingFeaturesBrowsingCriteria criteria, CrossingFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseDuplicatePoints(DuplicatePointsBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseDynamicFeatures(DynamicFeaturesBrowsingCriteria criteria, DTMDynamicFeatureType featureType, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseFeaturesWithFeatureId(DTMFeatureId featureId, LinearFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseFeaturesWithTinErrors(LinearFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseFeaturesWithUserTag(long userTag, LinearFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseHighPoints(HighPointsBrowsingCriteria criteria, SinglePointFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseLinearFeatures(LinearFeaturesBrowsingCriteria criteria, DTMFeatureType featureType, LinearFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseLowPoints(LowPointsBrowsingCriteria criteria, double minDepth, SinglePointFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowsePointFeatures(PointFeaturesBrowsingCriteria criteria, PointFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowsePoints(PointsBrowsingCriteria criteria, PointsBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowsePonds(DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseRadialViewSheds(RadialViewShedsBrowsingCriteria radialViewShedCriteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseRegionViewSheds(DPoint3d eye, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseRidgeLines(RidgeLinesBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseSlopeIndicators(DTM targetDtm, SlopeIndicatorsBrowsingCriteria criteria, SlopeIndicatorsBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseSumpLines(SumpLinesBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseTinLinesVisibility(DPoint3d Eye, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseTinPointsVisibility(DPoint3d Eye, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseTriangleEdges(TriangleEdgesBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseTriangleMesh(TriangleMeshBrowsingCriteria criteria, TriangleMeshBrowsingDelegate hdl, object oArg)
        {
            throw NotRebuilt();
        }

        public void BrowseTriangles(TrianglesBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void BulkDeleteFeaturesByFeatureId(DTMFeatureId[] featureIds)
        {
            throw NotRebuilt();
        }

        public void BulkDeleteFeaturesByUserTag(long[] userTag)
        {
            throw NotRebuilt();
        }

        public void CalculateCatchments(CatchmentsCalculationCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public CutFillResult CalculateCutFillVolume(DTM dtm, VolumeCriteria criteria)
        {
            throw NotRebuilt();
        }

        public DTMFeatureStatisticsInfo CalculateFeatureStatistics()
        {
            throw NotRebuilt();
        }

        public VolumeResult CalculateGridVolumeToElevation(double elevation, int numGridPoints, VolumeCriteria criteria)
        {
            throw NotRebuilt();
        }

        public VolumeResult CalculateGridVolumeToSurface(DTM dtm, int numGridPoints, VolumeCriteria criteria)
        {
            throw NotRebuilt();
        }

        public double CalculatePlanarPrismoidalVolume(double elevation, VolumeCriteria criteria)
        {
            throw NotRebuilt();
        }

        public PondCalculation CalculatePond(double X, double Y)
        {
            throw NotRebuilt();
        }

        public VolumeResult CalculatePrismoidalVolumeBalanceToSurface(DTM dtm, VolumeCriteria criteria)
        {
            throw NotRebuilt();
        }

        public VolumeResult CalculatePrismoidalVolumeToElevation(double elevation, VolumeCriteria criteria)
        {
            throw NotRebuilt();
        }

        public VolumeResult CalculatePrismoidalVolumeToSurface(DTM dtm, VolumeCriteria criteria)
        {
            throw NotRebuilt();
        }

        public SlopeAreaResult CalculateSlopeArea()
        {
            throw NotRebuilt();
        }

        public SlopeAreaResult CalculateSlopeArea(DPoint3d[] polygon)
        {
            throw NotRebuilt();
        }

        public SlopeAreaResult CalculateSlopeArea(IEnumerable<DPoint3d> polygon)
        {
            throw NotRebuilt();
        }

        public void CheckIsTriangulated()
        {
            throw NotRebuilt();
        }

        public bool CheckTriangulation()
        {
            throw NotRebuilt();
        }

        public void Clip(DPoint3d[] Polygon, DTMClippingMethod clipMethod)
        {
            throw NotRebuilt();
        }

        public void Clip(IEnumerable<DPoint3d> Polygon, DTMClippingMethod clipMethod)
        {
            throw NotRebuilt();
        }

        public DTM CloneAndClip(DPoint3d[] Polygon, DTMClippingMethod clipMethod)
        {
            throw NotRebuilt();
        }

        public DTM CloneAndClip(IEnumerable<DPoint3d> Polygon, DTMClippingMethod clipMethod)
        {
            throw NotRebuilt();
        }

        public DTM CloneNotDeep()
        {
            throw NotRebuilt();
        }

        public void Commit()
        {
            throw NotRebuilt();
        }

        public void ContourAtPoint(ContoursBrowsingCriteria criteria, ContoursBrowsingDelegate hdl, double X, double Y, object oArg)
        {
            throw NotRebuilt();
        }

        public void ConvertToDataState()
        {
            throw NotRebuilt();
        }

        public void ConvertUnits(double xyFactor, double zFactor)
        {
            throw NotRebuilt();
        }

        public sbyte[] CopyToMemoryBlock()
        {
            throw NotRebuilt();
        }

        public void DeleteFeatureById(DTMFeatureId id)
        {
            throw NotRebuilt();
        }

        public void DeleteFeatureByUserTag(long userTag)
        {
            throw NotRebuilt();
        }

        public void DeleteFeaturesByType(DTMFeatureType featureType)
        {
            throw NotRebuilt();
        }

        public DTM Delta(DTM dtm)
        {
            throw NotRebuilt();
        }

        public DTM Delta(DPoint3d[] polygon, DTM dtm)
        {
            throw NotRebuilt();
        }

        public DTM Delta(IEnumerable<DPoint3d> polygon, DTM dtm)
        {
            throw NotRebuilt();
        }

        public DTM DeltaElevation(double elevation)
        {
            throw NotRebuilt();
        }

        public DTM DeltaElevation(DPoint3d[] polygon, double elevation)
        {
            throw NotRebuilt();
        }

        public DTMDrapedLinearElement DrapeLinearPoints(DPoint3d[] points)
        {
            throw NotRebuilt();
        }

        public DTMDrapedLinearElement DrapeLinearPoints(IEnumerable<DPoint3d> points)
        {
            throw NotRebuilt();
        }

        public void ExportToTelremexTinFile(string fileName)
        {
            throw NotRebuilt();
        }

        public void ExportToInroadsDtmFile(string fileName, string name, string description)
        {
            throw NotRebuilt();
        }

        public void ExportToObject(IDTMExportProvider @object)
        {
            throw NotRebuilt();
        }

        public Edges GetEdges()
        {
            throw NotRebuilt();
        }

        public DTMFeature GetFeatureById(DTMFeatureId featureId)
        {
            throw NotRebuilt();
        }

        public DTMHandles GetHandles()
        {
            throw NotRebuilt();
        }

        public Mesh GetMesh(bool firstCall, int maxMeshSize)
        {
            throw NotRebuilt();
        }

        public DPoint3d GetPoint(int index)
        {
            throw NotRebuilt();
        }

        public DTMTinEditor GetTinEditor()
        {
            throw NotRebuilt();
        }

        public void GetTriangulationParameters(out double pointTol, out double lineTol, out DTMEdgeOption edgeOption, out double maxSide)
        {
            throw NotRebuilt();
        }

        public InterpolationResult InterpolateDtmFeatureType(DTMFeatureType dtmFeatureType, double snapTolerance, DTM pointsDtm, DTM interpolatedDTM)
        {
            throw NotRebuilt();
        }

        public void JoinFeatures(DTMFeatureType featureType, double tolerance)
        {
            throw NotRebuilt();
        }

        public VisibilityResult LineVisibility(DPoint3d Eye, DPoint3d linePoint1, DPoint3d linePoint2)
        {
            throw NotRebuilt();
        }

        public void Merge(DTM dtm)
        {
            throw NotRebuilt();
        }

        public void MergeAdjacent(DTM dtm)
        {
            throw NotRebuilt();
        }

        public void OffsetDeltaElevation(double elevation)
        {
            throw NotRebuilt();
        }

        public bool PointVisibility(DPoint3d Eye, DPoint3d Point)
        {
            throw NotRebuilt();
        }

        public void PopulateFromTelremexTinFile(string fileName)
        {
            throw NotRebuilt();
        }

        public void PurgeDTM(DTMPurgeFlags flags)
        {
            throw NotRebuilt();
        }

        public void RefineCatchments(double minLowPointDepth, DRange3d range)
        {
            throw NotRebuilt();
        }

        public void RefineForCatchmentAnalysis(double minLowPointDepth)
        {
            throw NotRebuilt();
        }

        public void RemoveHull()
        {
            throw NotRebuilt();
        }

        public void RemoveNoneFeatureHullLines()
        {
            throw NotRebuilt();
        }

        public void ReplaceFeaturePoints(DTMFeatureId dtmFeatureId, DPoint3d[] points)
        {
            throw NotRebuilt();
        }

        public void Save(string fileName)
        {
            throw NotRebuilt();
        }

        public void SaveToStream(System.IO.Stream stream)
        {
            throw NotRebuilt();
        }

        public void SetMemoryAllocationParameters(int initialPointSize, int incrementalPointSize)
        {
            throw NotRebuilt();
        }

        public bool SetTriangulationParameters(double pointTol, double lineTol, DTMEdgeOption edgeOption, double maxSide)
        {
            throw NotRebuilt();
        }

        public FilterResult TileFilterPoints(TileFilterCriteria criteria)
        {
            throw NotRebuilt();
        }

        public FilterResult TileFilterSinglePointPointFeatures(TileFilterCriteria criteria)
        {
            throw NotRebuilt();
        }

        public FilterResult TinFilterPoints(TinFilterCriteria criteria)
        {
            throw NotRebuilt();
        }

        public FilterResult TinFilterSinglePointPointFeatures(TinFilterCriteria criteria)
        {
            throw NotRebuilt();
        }

        public DTMDynamicFeatureInfo[] TraceCatchment(double X, double Y, double MaxPondDepth)
        {
            throw NotRebuilt();
        }

        public void TraceLine(DPoint3d startPoint, double slope, double distance, LineTracingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void TraceMaximumAscent(double minHighPointElevation, DPoint3d refPoint, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void TraceMaximumDescent(double minLowPointDepth, DPoint3d refPoint, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void TracePath(DPoint3d startPoint, double slope, double distance, PathTracingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            throw NotRebuilt();
        }

        public void Transform(Bentley.Geometry.DTransform3d transform)
        {
            throw NotRebuilt();
        }

        public void TransformPointsUsingCallback(DTMTransformCallbackDelegate hdl, object oArg)
        {
            throw NotRebuilt();
        }

        public bool TryReplaceFeaturePoints(DTMFeatureId dtmFeatureId, DPoint3d[] points)
        {
            throw NotRebuilt();
        }
    }
}
