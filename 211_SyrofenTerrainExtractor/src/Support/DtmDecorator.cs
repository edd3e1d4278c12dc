using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Bentley.Civil.DTM;
using Bentley.Geometry;

namespace Syrofen.TerrainExtractor.Support
{
    /// <summary>
    /// Wraps another DTM and routes each member shown here to it, so the base-class state of this
    /// object is never read or written by these members. Subclasses can replace single members
    /// while the rest keep passing through.
    /// </summary>
    public abstract class DtmDecorator : DTM
    {
        /// <summary>
        /// Set once by the constructor and never reassigned, so every call on this wrapper reaches
        /// the same inner surface. Every member dereferences it, so a null passed in fails on first
        /// use rather than at construction.
        /// </summary>
        private DTM m_dtm;

        /// <summary>
        /// Keeps the caller's instance as it is, so the caller and the wrapper see the same surface
        /// and each other's edits.
        /// </summary>
        public DtmDecorator(DTM dtm)
        {
            this.m_dtm = dtm;
        }

        #region Overrides
        /// <summary>
        /// The static factories are hidden with new and forward to the DTM versions. They return
        /// plain DTM objects, not wrappers, so results from them must be wrapped again to get this
        /// class's behaviour.
        /// </summary>
        public static new DTM CreateFromHandles(DTMHandles handles)
        {
            return DTM.CreateFromHandles(handles);
        }

        public static new DTM FromHandle(IntPtr handle)
        {
            return DTM.FromHandle(handle);
        }

        public static new DTM FromNativeDtmHandle(IntPtr handle)
        {
            return DTM.FromNativeDtmHandle(handle);
        }

        /// <summary>
        /// File and stream imports give back a new unwrapped DTM and leave the wrapped surface
        /// untouched.
        /// </summary>
        public static new DTM Import(string fileName)
        {
            return DTM.Import(fileName);
        }

        public static new DPoint3d[] ImportDPoint3DArrayFromXYZFile(string fileName)
        {
            return DTM.ImportDPoint3DArrayFromXYZFile(fileName);
        }

        public static new DTM ImportFromTelremexDatFile(string fileName)
        {
            return DTM.ImportFromTelremexDatFile(fileName);
        }

        /// <summary>
        /// The call made here goes to the Telremex TIN importer.
        /// </summary>
        public static new DTM ImportFromTelremexTinFile(string fileName)
        {
            return DTM.ImportFromTelremexTinFile(fileName);
        }

        public static new DTM ImportFromImageFile(string fileName)
        {
            return DTM.ImportFromImageFile(fileName);
        }

        public static new DTM ImportFromInroadsDtmFile(string fileName)
        {
            return DTM.ImportFromInroadsDtmFile(fileName);
        }

        public static new DTM ImportFromMemoryBlock(sbyte[] memoryBlock)
        {
            return DTM.ImportFromMemoryBlock(memoryBlock);
        }

        public static new DTM ImportFromNativeMemoryBlock(IntPtr memoryBlock, uint blockSize)
        {
            return DTM.ImportFromNativeMemoryBlock(memoryBlock, blockSize);
        }

        public static new DTM ImportFromObject(IDTMImportProvider @object)
        {
            return DTM.ImportFromObject(@object);
        }

        public static new DTM ImportFromStream(System.IO.Stream stream)
        {
            return DTM.ImportFromStream(stream);
        }

        public static new DTM ImportFromXyzFile(string fileName)
        {
            return DTM.ImportFromXyzFile(fileName);
        }

        /// <summary>
        /// The properties read and write the inner surface, so the counts and range reflect its
        /// state, not the base part of this wrapper.
        /// </summary>
        public bool AutoUpdateMemoryPressure
        {
            get { return m_dtm.AutoUpdateMemoryPressure; }
            set { m_dtm.AutoUpdateMemoryPressure = value; }
        }

        public int BreakLinesCount
        {
            get { return m_dtm.BreakLinesCount; }
        }

        public IntPtr ExternalHandle
        {
            get { return m_dtm.ExternalHandle; }
        }

        public int FeaturesCount
        {
            get { return m_dtm.FeaturesCount; }
        }

        public int HolesCount
        {
            get { return m_dtm.HolesCount; }
        }

        public int IslandsCount
        {
            get { return m_dtm.IslandsCount; }
        }

        /// <summary>
        /// The time comes from the inner surface, so edits made through the wrapper and edits made
        /// directly on the wrapped instance both update it.
        /// </summary>
        public DateTime LastModifiedTime
        {
            get { return m_dtm.LastModifiedTime; }
        }

        public int LinesCount
        {
            get { return m_dtm.LinesCount; }
        }

        public DRange3d Range3d
        {
            get { return m_dtm.Range3d; }
        }

        public int TrianglesCount
        {
            get { return m_dtm.TrianglesCount; }
        }

        public int VerticesCount
        {
            get { return m_dtm.VerticesCount; }
        }

        public int VoidsCount
        {
            get { return m_dtm.VoidsCount; }
        }

        /// <summary>
        /// Returns a copy of the inner surface, not a new wrapper around it.
        /// </summary>
        public DTM Clone()
        {
            return m_dtm.Clone();
        }

        public DTMFeatureId AddLinearFeature(DPoint3d[] points, DTMFeatureType featureType)
        {
            return m_dtm.AddLinearFeature(points, featureType);
        }

        public DTMFeatureId AddLinearFeature(IEnumerable<DPoint3d> points, DTMFeatureType featureType) 
        { 
            return m_dtm.AddLinearFeature(points, featureType); 
        }

        public DTMFeatureId AddLinearFeature(DPoint3d[] points, DTMFeatureType featureType, long userTag) 
        { 
            return m_dtm.AddLinearFeature(points, featureType, userTag); 
        }

        public DTMFeatureId AddLinearFeature(IEnumerable<DPoint3d> points, DTMFeatureType featureType, long userTag) 
        { 
            return m_dtm.AddLinearFeature(points, featureType, userTag); 
        }

        public void AddPoint(DPoint3d point) 
        {
            m_dtm.AddPoint(point); 
        }

        public DTMFeatureId AddPointFeature(DPoint3d point) 
        {
            return m_dtm.AddPointFeature(point);
        }

        public DTMFeatureId AddPointFeature(DPoint3d[] points) 
        {
            return m_dtm.AddPointFeature(points); 
        }

        public DTMFeatureId AddPointFeature(IEnumerable<DPoint3d> points) 
        {
            return m_dtm.AddPointFeature(points);
        }

        public DTMFeatureId AddPointFeature(DPoint3d point, long userTag) 
        {
            return m_dtm.AddPointFeature(point, userTag);
        }

        public DTMFeatureId AddPointFeature(DPoint3d[] points, long userTag) 
        {
            return m_dtm.AddPointFeature(points, userTag);
        }

        public DTMFeatureId AddPointFeature(IEnumerable<DPoint3d> points, long userTag) 
        {
            return m_dtm.AddPointFeature(points, userTag);
        }

        public void AddPoints(DPoint3d[] points) 
        {
             m_dtm.AddPoints(points); 
        }

        public void AddPoints(IEnumerable<DPoint3d> points)
        {
            m_dtm.AddPoints(points);
        }

        public void AnalyzeAspect(AspectAnalyzingBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            m_dtm.AnalyzeAspect(criteria, hdlP, oArg);
        }

        public void AnalyzeElevation(ElevationAnalyzingBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            m_dtm.AnalyzeElevation(criteria, hdlP, oArg);
        }

        public void AnalyzeSlope(SlopeAnalyzingBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg)
        {
            m_dtm.AnalyzeSlope(criteria, hdlP, oArg);
        }

        /// <summary>
        /// The DTM arguments to Append, Merge, Delta and the volume methods are passed on as given.
        /// A wrapper passed here travels as its own object, not as the surface it wraps.
        /// </summary>
        public void Append(DTM dtmToAppend)
        {
            m_dtm.Append(dtmToAppend);
        }

        public void BrowseCatchments(CatchmentsBrowsingCriteria criteria, double minDepth, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseCatchments(criteria, minDepth, hdlP, oArg);
        }

        public void BrowseContours(ContoursBrowsingCriteria criteria, ContoursBrowsingDelegate hdl, object oArg) 
        {
            m_dtm.BrowseContours(criteria, hdl, oArg);
        }

        public void BrowseCrossingFeatures(CrossingFeaturesBrowsingCriteria criteria, CrossingFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseCrossingFeatures(criteria, hdlP, oArg);
        }

        public void BrowseDuplicatePoints(DuplicatePointsBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseDuplicatePoints(hdlP, oArg);
        }

        public void BrowseDynamicFeatures(DynamicFeaturesBrowsingCriteria criteria, DTMDynamicFeatureType featureType, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseDynamicFeatures(criteria, featureType, hdlP, oArg);
        }

        public void BrowseFeaturesWithFeatureId(DTMFeatureId featureId, LinearFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseFeaturesWithFeatureId(featureId, hdlP, oArg);
        }

        public void BrowseFeaturesWithTinErrors(LinearFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseFeaturesWithTinErrors(hdlP, oArg);
        }

        public void BrowseFeaturesWithUserTag(long userTag, LinearFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseFeaturesWithUserTag(userTag, hdlP, oArg);
        }

        public void BrowseHighPoints(HighPointsBrowsingCriteria criteria, SinglePointFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseHighPoints(criteria, hdlP, oArg);
        }

        public void BrowseLinearFeatures(LinearFeaturesBrowsingCriteria criteria, DTMFeatureType featureType, LinearFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseLinearFeatures(criteria, featureType, hdlP, oArg);
        }

        public void BrowseLowPoints(LowPointsBrowsingCriteria criteria, double minDepth, SinglePointFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseLowPoints(criteria, minDepth, hdlP, oArg);
        }

        public void BrowsePointFeatures(PointFeaturesBrowsingCriteria criteria, PointFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowsePointFeatures(criteria, hdlP, oArg);
        }

        public void BrowsePoints(PointsBrowsingCriteria criteria, PointsBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowsePoints(criteria, hdlP, oArg);
        }

        public void BrowsePonds(DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowsePonds(hdlP, oArg);
        }

        public void BrowseRadialViewSheds(RadialViewShedsBrowsingCriteria radialViewShedCriteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseRadialViewSheds(radialViewShedCriteria, hdlP, oArg);
        }

        public void BrowseRegionViewSheds(DPoint3d eye, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseRegionViewSheds(eye, hdlP, oArg);
        }

        public void BrowseRidgeLines(RidgeLinesBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseRidgeLines(criteria, hdlP, oArg);
        }

        public void BrowseSlopeIndicators(DTM targetDtm, SlopeIndicatorsBrowsingCriteria criteria, SlopeIndicatorsBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseSlopeIndicators(targetDtm, criteria, hdlP, oArg);
        }

        public void BrowseSumpLines(SumpLinesBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseSumpLines(criteria, hdlP, oArg);
        }

        public void BrowseTinLinesVisibility(DPoint3d Eye, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseTinLinesVisibility(Eye, hdlP, oArg);
        }

        public void BrowseTinPointsVisibility(DPoint3d Eye, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseTinPointsVisibility(Eye, hdlP, oArg);
        }

        public void BrowseTriangleEdges(TriangleEdgesBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseTriangleEdges(criteria, hdlP, oArg);
        }

        public void BrowseTriangleMesh(TriangleMeshBrowsingCriteria criteria, TriangleMeshBrowsingDelegate hdl, object oArg) 
        {
            m_dtm.BrowseTriangleMesh(criteria, hdl, oArg);
        }

        public void BrowseTriangles(TrianglesBrowsingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.BrowseTriangles(criteria, hdlP, oArg);
        }

        public void BulkDeleteFeaturesByFeatureId(DTMFeatureId[] featureIds) 
        {
            m_dtm.BulkDeleteFeaturesByFeatureId(featureIds);
        }

        public void BulkDeleteFeaturesByUserTag(long[] userTag)
        {
            m_dtm.BulkDeleteFeaturesByUserTag(userTag);
        }

        public void CalculateCatchments(CatchmentsCalculationCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.CalculateCatchments(criteria, hdlP, oArg);
        }

        /// <summary>
        /// The volume and cut-fill results come entirely from the inner surface, with no state
        /// check here first, unlike Triangulate.
        /// </summary>
        public CutFillResult CalculateCutFillVolume(DTM dtm, VolumeCriteria criteria) 
        {
            return m_dtm.CalculateCutFillVolume(dtm, criteria);
        }

        public DTMFeatureStatisticsInfo CalculateFeatureStatistics() 
        {
            return m_dtm.CalculateFeatureStatistics();
        }

        public VolumeResult CalculateGridVolumeToElevation(double elevation, int numGridPoints, VolumeCriteria criteria) 
        {
            return m_dtm.CalculateGridVolumeToElevation(elevation, numGridPoints, criteria);
        }

        public VolumeResult CalculateGridVolumeToSurface(DTM dtm, int numGridPoints, VolumeCriteria criteria) 
        {
            return m_dtm.CalculateGridVolumeToSurface(dtm, numGridPoints, criteria);
        }

        public double CalculatePlanarPrismoidalVolume(double elevation, VolumeCriteria criteria) 
        {
            return m_dtm.CalculatePlanarPrismoidalVolume(elevation, criteria);
        }

        public PondCalculation CalculatePond(double X, double Y) 
        {
            return m_dtm.CalculatePond(X, Y);
        }

        public VolumeResult CalculatePrismoidalVolumeBalanceToSurface(DTM dtm, VolumeCriteria criteria) 
        {
            return m_dtm.CalculatePrismoidalVolumeBalanceToSurface(dtm, criteria);
        }

        public VolumeResult CalculatePrismoidalVolumeToElevation(double elevation, VolumeCriteria criteria) 
        {
            return m_dtm.CalculatePrismoidalVolumeToElevation(elevation, criteria);
        }

        public VolumeResult CalculatePrismoidalVolumeToSurface(DTM dtm, VolumeCriteria criteria) 
        {
            return m_dtm.CalculatePrismoidalVolumeToSurface(dtm, criteria);
        }

        public SlopeAreaResult CalculateSlopeArea() 
        {
            return m_dtm.CalculateSlopeArea();
        }

        public SlopeAreaResult CalculateSlopeArea(DPoint3d[] polygon) 
        {
            return m_dtm.CalculateSlopeArea(polygon);
        }

        public SlopeAreaResult CalculateSlopeArea(IEnumerable<DPoint3d> polygon) 
        {
            return m_dtm.CalculateSlopeArea(polygon);
        }

        /// <summary>
        /// Kept hidden from IntelliSense, as the attribute says, while still forwarding to the
        /// inner surface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CheckIsTriangulated() 
        {
            m_dtm.CheckIsTriangulated();
        }

        public bool CheckTriangulation() 
        {
            return m_dtm.CheckTriangulation();
        }

        public void Clip(DPoint3d[] Polygon, DTMClippingMethod clipMethod) 
        {
            m_dtm.Clip(Polygon, clipMethod);
        }

        public void Clip(IEnumerable<DPoint3d> Polygon, DTMClippingMethod clipMethod) 
        {
            m_dtm.Clip(Polygon, clipMethod);
        }

        public DTM CloneAndClip(DPoint3d[] Polygon, DTMClippingMethod clipMethod) 
        {
            return m_dtm.CloneAndClip(Polygon, clipMethod);
        }

        public DTM CloneAndClip(IEnumerable<DPoint3d> Polygon, DTMClippingMethod clipMethod) 
        {
            return m_dtm.CloneAndClip(Polygon, clipMethod);
        }

        /// <summary>
        /// The only virtual member in this group, so a subclass can change how shallow copies are
        /// made. The other members can only be hidden with new.
        /// </summary>
        public virtual DTM CloneNotDeep() 
        {
            return m_dtm.CloneNotDeep();
        }

        public void Commit() 
        {
            m_dtm.Commit();
        }

        public void ContourAtPoint(ContoursBrowsingCriteria criteria, ContoursBrowsingDelegate hdl, double X, double Y, object oArg) 
        {
            m_dtm.ContourAtPoint(criteria, hdl, X, Y, oArg);
        }

        public void ConvertToDataState() 
        {
            m_dtm.ConvertToDataState();
        }

        public void ConvertUnits(double xyFactor, double zFactor) 
        {
            m_dtm.ConvertUnits(xyFactor, zFactor);
        }

        public sbyte[] CopyToMemoryBlock() 
        {
            return m_dtm.CopyToMemoryBlock();
        }

        public void DeleteFeatureById(DTMFeatureId id) 
        {
            m_dtm.DeleteFeatureById(id);
        }

        public void DeleteFeatureByUserTag(long userTag) 
        {
            m_dtm.DeleteFeatureByUserTag(userTag);
        }

        public void DeleteFeaturesByType(DTMFeatureType featureType) 
        {
            m_dtm.DeleteFeaturesByType(featureType);
        }

        public DTM Delta(DTM dtm) 
        {
            return m_dtm.Delta(dtm);
        }

        public DTM Delta(DPoint3d[] polygon, DTM dtm) 
        {
            return m_dtm.Delta(polygon, dtm);
        }

        public DTM Delta(IEnumerable<DPoint3d> polygon, DTM dtm) 
        {
            return m_dtm.Delta(polygon, dtm);
        }

        public DTM DeltaElevation(double elevation) 
        {
            return m_dtm.DeltaElevation(elevation);
        }

        public DTM DeltaElevation(DPoint3d[] polygon, double elevation) 
        {
            return m_dtm.DeltaElevation(polygon, elevation);
        }

        /// <summary>
        /// Disposing the wrapper disposes the wrapped surface, so the DTM passed to the constructor
        /// is unusable afterwards, including by any other holder of that instance.
        /// </summary>
        public void Dispose() 
        {
            m_dtm.Dispose();
        }

        /// <summary>
        /// Does nothing, and the public Dispose above does not call it.
        /// </summary>
        protected virtual void Dispose(bool __p1) 
        {
        }

        public DTMDrapedLinearElement DrapeLinearPoints(DPoint3d[] points) 
        {
            return m_dtm.DrapeLinearPoints(points);
        }

        public DTMDrapedLinearElement DrapeLinearPoints(IEnumerable<DPoint3d> points) 
        {
            return m_dtm.DrapeLinearPoints(points);
        }

        public DTMDrapedPoint DrapePoint(DPoint3d point) 
        {
            return m_dtm.DrapePoint(point);
        }

        public void ExportToTelremexTinFile(string fileName) 
        {
            m_dtm.ExportToTelremexTinFile(fileName);
        }

        public void ExportToInroadsDtmFile(string fileName, string name, string description) 
        {
            m_dtm.ExportToInroadsDtmFile(fileName, name, description);
        }

        public void ExportToObject(IDTMExportProvider @object) 
        {
            m_dtm.ExportToObject(@object);
        }

        /// <summary>
        /// The state reported is the inner surface's, and it is the same value Triangulate checks.
        /// </summary>
        public DtmState GetDtmState() 
        {
            return m_dtm.GetDtmState();
        }

        public Edges GetEdges() 
        {
            return m_dtm.GetEdges();
        }

        public DTMFeature GetFeatureById(DTMFeatureId featureId) 
        {
            return m_dtm.GetFeatureById(featureId);
        }

        /// <summary>
        /// The handles belong to the inner surface. Rebuilding from them with CreateFromHandles
        /// gives an unwrapped DTM.
        /// </summary>
        public DTMHandles GetHandles() 
        {
            return m_dtm.GetHandles();
        }

        public DPoint3d[] GetHullPoints() 
        {
            return m_dtm.GetHullPoints();
        }

        public Mesh GetMesh(bool firstCall, int maxMeshSize) 
        {
            return m_dtm.GetMesh(firstCall, maxMeshSize);
        }

        public DPoint3d GetPoint(int index) 
        {
            return m_dtm.GetPoint(index);
        }

        /// <summary>
        /// The editor works on the inner surface, so its edits show through this wrapper.
        /// </summary>
        public DTMTinEditor GetTinEditor() 
        {
            return m_dtm.GetTinEditor();
        }

        /// <summary>
        /// The values are read straight into the caller's out parameters from the inner surface.
        /// </summary>
        public void GetTriangulationParameters(out double pointTol, out double lineTol, out DTMEdgeOption edgeOption, out double maxSide) 
        {
            m_dtm.GetTriangulationParameters(out pointTol, out lineTol, out edgeOption, out maxSide);
        }

        public InterpolationResult InterpolateDtmFeatureType(DTMFeatureType dtmFeatureType, double snapTolerance, DTM pointsDtm, DTM interpolatedDTM) 
        {
            return m_dtm.InterpolateDtmFeatureType(dtmFeatureType, snapTolerance, pointsDtm, interpolatedDTM);
        }

        public void JoinFeatures(DTMFeatureType featureType, double tolerance) 
        {
            m_dtm.JoinFeatures(featureType, tolerance);
        }

        public VisibilityResult LineVisibility(DPoint3d Eye, DPoint3d linePoint1, DPoint3d linePoint2) 
        {
            return m_dtm.LineVisibility(Eye, linePoint1, linePoint2);
        }

        public void Merge(DTM dtm) 
        {
            m_dtm.Merge(dtm);
        }

        public void MergeAdjacent(DTM dtm) 
        {
            m_dtm.MergeAdjacent(dtm);
        }

        public void OffsetDeltaElevation(double elevation) 
        {
            m_dtm.OffsetDeltaElevation(elevation);
        }

        public bool PointVisibility(DPoint3d Eye, DPoint3d Point) 
        {
            return m_dtm.PointVisibility(Eye, Point);
        }

        public void PopulateFromTelremexTinFile(string fileName) 
        {
            m_dtm.PopulateFromTelremexTinFile(fileName);
        }

        public void PurgeDTM(DTMPurgeFlags flags) 
        {
            m_dtm.PurgeDTM(flags);
        }

        public void RefineCatchments(double minLowPointDepth, DRange3d range) 
        {
            m_dtm.RefineCatchments(minLowPointDepth, range);
        }

        public void RefineForCatchmentAnalysis(double minLowPointDepth) 
        {
            m_dtm.RefineForCatchmentAnalysis(minLowPointDepth);
        }

        public void RemoveHull() 
        {
            m_dtm.RemoveHull();
        }

        public void RemoveNoneFeatureHullLines() 
        {
            m_dtm.RemoveNoneFeatureHullLines();
        }

        public void ReplaceFeaturePoints(DTMFeatureId dtmFeatureId, DPoint3d[] points) 
        {
            m_dtm.ReplaceFeaturePoints(dtmFeatureId, points);
        }

        public void Save(string fileName) 
        {
            m_dtm.Save(fileName);
        }

        public void SaveToStream(System.IO.Stream stream) 
        {
            m_dtm.SaveToStream(stream);
        }

        public void SetMemoryAllocationParameters(int initialPointSize, int incrementalPointSize) 
        {
            m_dtm.SetMemoryAllocationParameters(initialPointSize, incrementalPointSize);
        }

        /// <summary>
        /// The flag returned by the inner surface is passed back unchanged.
        /// </summary>
        public bool SetTriangulationParameters(double pointTol, double lineTol, DTMEdgeOption edgeOption, double maxSide) 
        {
            return m_dtm.SetTriangulationParameters(pointTol, lineTol, edgeOption, maxSide);
        }

        public FilterResult TileFilterPoints(TileFilterCriteria criteria) 
        {
            return m_dtm.TileFilterPoints(criteria);
        }

        public FilterResult TileFilterSinglePointPointFeatures(TileFilterCriteria criteria) 
        {
            return m_dtm.TileFilterSinglePointPointFeatures(criteria);
        }

        public FilterResult TinFilterPoints(TinFilterCriteria criteria) 
        {
            return m_dtm.TinFilterPoints(criteria);
        }

        public FilterResult TinFilterSinglePointPointFeatures(TinFilterCriteria criteria) 
        {
            return m_dtm.TinFilterSinglePointPointFeatures(criteria);
        }

        public DTMDynamicFeatureInfo[] TraceCatchment(double X, double Y, double MaxPondDepth) 
        {
            return m_dtm.TraceCatchment(X, Y, MaxPondDepth);
        }

        public void TraceLine(DPoint3d startPoint, double slope, double distance, LineTracingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.TraceLine(startPoint, slope, distance, criteria, hdlP, oArg);
        }

        public void TraceMaximumAscent(double minHighPointElevation, DPoint3d refPoint, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.TraceMaximumAscent(minHighPointElevation, refPoint, hdlP, oArg);
        }

        public void TraceMaximumDescent(double minLowPointDepth, DPoint3d refPoint, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.TraceMaximumDescent(minLowPointDepth, refPoint, hdlP, oArg);
        }

        public void TracePath(DPoint3d startPoint, double slope, double distance, PathTracingCriteria criteria, DynamicFeaturesBrowsingDelegate hdlP, object oArg) 
        {
            m_dtm.TracePath(startPoint, slope, distance, criteria, hdlP, oArg);
        }

        /// <summary>
        /// Changes the inner surface in place. No new object is returned.
        /// </summary>
        public void Transform(Bentley.Geometry.DTransform3d transform) 
        {
            m_dtm.Transform(transform);
        }

        public void TransformPointsUsingCallback(DTMTransformCallbackDelegate hdl, object oArg) 
        {
            m_dtm.TransformPointsUsingCallback(hdl, oArg);
        }

        public TriangulationReport Triangulate()
        {
            // Starts as a fresh report so the Tin branch has something to return without touching
            // the inner surface.
            var result = new TriangulationReport();
            // A surface already in the Tin state is not triangulated again, so any features added
            // since the last triangulation are not folded in by this call. The report then carries
            // only Success = true, with every other field left at its default.
            if (m_dtm.GetDtmState() == DtmState.Tin)
            {
                result.Success = true;
            }
            else
            {
                // In every other state the inner surface does the work, and its own report is
                // returned unchanged.
                result = m_dtm.Triangulate();
            }
            return result;
        }

        public bool TryReplaceFeaturePoints(DTMFeatureId dtmFeatureId, DPoint3d[] points) 
        {
            return m_dtm.TryReplaceFeaturePoints(dtmFeatureId, points);
        }
        #endregion
    }
}
