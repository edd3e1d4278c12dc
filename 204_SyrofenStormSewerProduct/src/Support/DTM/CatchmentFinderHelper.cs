using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewerProduct;
using Syrofen.StormSewerProduct.Support.EditorModel;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.MX;

namespace Syrofen.StormSewerProduct.Support.DTM
{
	/// <summary>
	/// This manages the connection between a catchment and an inlet.
	/// </summary>
	public class CatchmentFinderHelper
	{
		#region methods
		/// <summary>
		/// Get information about the closest catchbasins to a specific original catchbasin.
		/// </summary>
		/// <param name="dataSet"> The domain data set.</param>
		/// <param name="movedCatchbasinId"> the catchbasinId that moved.</param>
		/// <param name="inletOriginalGroundElev">The original ground elevation of the original inlet.</param>
		/// <param name="moveOffset">Move offset</param>
		/// <param name="dtmSetting">The DTM setting.</param>
		/// <param name="minimumLowPointDepth"> The minimum dept of a low point to be considered in the navigation path.</param>
		/// <param name="onPolylineTolerance"> The tolerance to decide whether an element located on another polyline.</param>
		/// <param name="sortedCatchbasinIds"> This function also returns a sorted catchbasin intids</param>
		/// <param name="downstreamInletId"> This function also get the new downstream inlet intid.</param>
		/// <param name="catchbasinLocationDic"> A dictionary of all the catchbasin Ids and their locations.</param>
		public void GetClosestCatchbasinsWithMovingInlet(IDomainDataSet dataSet, int movedCatchbasinId,
			double inletOriginalGroundElev, GeometryPoint moveOffset, DTMSettingElement dtmSetting,
			double minimumLowPointDepth, double onPolylineTolerance,
			out int[] sortedCatchbasinIds, out int downstreamInletId, out IDictionary catchbasinLocationDic)
		{
            // Get all the storm junctions.
            IDomainElementManager junctionManager = dataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager);

            // Get ground elevation field.
            IField jgroundElevField = junctionManager.DomainElementField("Physical_GroundElevation", "Physical");
            // Ground elevations are read for all junctions at once, keyed by element id, and
            // unboxed as double later.
            IDictionary junctionGroundElevDictionary = jgroundElevField.GetValues();

            // Get active topology field.
            IField activeTopologyField = junctionManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            // Get locations of junctions.
            IGeometryPointField geometryField = (IGeometryPointField)junctionManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

            //Get the moved catchbasin's location.
            GeometryPoint catchbasinGeometry = geometryField.GetPoint(movedCatchbasinId);

            // The out dictionary holds every junction location, not only active ones.
            catchbasinLocationDic = geometryField.GetValues();
            // The moved inlet's stored location is taken as already moved; the original location
            // is recovered below by subtracting the offset.
            GeometryPoint originalCatchbasinPoint = (GeometryPoint)catchbasinLocationDic[movedCatchbasinId];

            // Apply filter to junctions, only select those junctions that are active.
            FilterContextCollection filter = new FilterContextCollection();

            // Only junctions in the active topology are candidates.
            filter.Add(activeTopologyField, ComparisonOperator.EqualTo, true);

            HmIDCollection activeJunctionIds = (HmIDCollection)junctionManager.SelectElementIDs(new SortContextCollection(), filter);

            // Sized one less than the active count because the moved inlet is assumed to be active
            // and skipped. If it is not active, the last candidate has no slot and the index
            // overflows.
            int[] junctionIds = new int[activeJunctionIds.Count - 1];
            double[] distance = new double[activeJunctionIds.Count - 1];

            int count = 0;

            for (int i = 0; i < activeJunctionIds.Count; i++)
            {
                int junctionId = activeJunctionIds[i];

                // Exclude the current node.
                if (junctionId == movedCatchbasinId)
                {
                    continue;
                }

                GeometryPoint point = (GeometryPoint)catchbasinLocationDic[junctionId];

                double distanceBetween = GeometryLibrary.GetDistance(originalCatchbasinPoint.X, originalCatchbasinPoint.Y, point.X, point.Y);

                junctionIds[count] = junctionId;
                distance[count] = distanceBetween;
                count++;
            }

            // Sorted by distance.
            Array.Sort<double, int>(distance, junctionIds);
            sortedCatchbasinIds = junctionIds;

            // A value of 0 means no downstream inlet was found.
            downstreamInletId = 0;

            // The current point minus the move offset gives the pre-move location. For example,
            // (105, 210) with offset (5, 10) gives (100, 200).
            GeometryPoint originalLocation = new GeometryPoint(originalCatchbasinPoint.X - moveOffset.X,
                originalCatchbasinPoint.Y - moveOffset.Y);

            // Start the downstream tracing to search for the closest inlet.
            IList<GeometryPoint[]> downstreamPoints = dtmSetting.GetTraceDownstreamPoints(originalLocation, minimumLowPointDepth);

            // Loop through the closest junctions. 
            for (int i = 0; i < sortedCatchbasinIds.Length; i++)
            {
                int inletId = sortedCatchbasinIds[i];

                double inletGroundElev = (double)junctionGroundElevDictionary[inletId];

                // The inlet ground elevation should be below the ground elevation of the original inlet.
                if ((inletOriginalGroundElev > inletGroundElev) && (CheckIfInletInDownstreamPath(downstreamPoints, (GeometryPoint)catchbasinLocationDic[inletId], onPolylineTolerance)))
                {
                    // Get the downstream inlet, the inlet connecting the pipe that connects the original inlet.
                    downstreamInletId = inletId;

                    return;
                }
            }
		}
        /// <summary>
        /// Get the closest downstream inlet of a moved inlet at its original location and, if different, the closest
        /// downstream inlet at its offset location.
        /// </summary>
        /// <param name="dataSet"> The domain data set.</param>
        /// <param name="movedCatchbasinId"> The catchbasin id that moved.</param>
        /// <returns> The intids of the downstream inlets found.</returns>
        public HmIDCollection GetMovedInletOriginalAndNewDownstreamInletId(IDomainDataSet dataSet, int movedCatchbasinId,
            double inletOriginalGroundElev, GeometryPoint moveOffset, DTMSettingElement dtmSetting,
            double minimumLowPointDepth, double onPolylineTolerance)
        {
            // This holds at most two ids: the downstream inlet for the stored location and a
            // different one for the offset location.
            HmIDCollection inletIdCollection = new HmIDCollection();

            // Get all the storm junctions.
            IDomainElementManager junctionManager = dataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager);

            // Get ground elevation field.
            IField jgroundElevField = junctionManager.DomainElementField("Physical_GroundElevation", "Physical");
            IDictionary junctionGroundElevDictionary = jgroundElevField.GetValues();

            // Get active topology field.
            IField activeTopologyField = junctionManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            // Get locations of junctions.
            IGeometryPointField geometryField = (IGeometryPointField)junctionManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

            //Get the moved catchbasin's location.
            GeometryPoint catchbasinGeometry = geometryField.GetPoint(movedCatchbasinId);

            IDictionary junctionGeometryDictionary = geometryField.GetValues();
            // This stored location is the one traced first; the offset location is traced second.
            GeometryPoint originalCatchbasinPoint = (GeometryPoint)junctionGeometryDictionary[movedCatchbasinId];

            // Apply filter to junctions, only select those junctions that are active.
            FilterContextCollection filter = new FilterContextCollection();

            filter.Add(activeTopologyField, ComparisonOperator.EqualTo, true);

            HmIDCollection activeJunctionIds = (HmIDCollection)junctionManager.SelectElementIDs(new SortContextCollection(), filter);

            // The sizing assumes the moved inlet is among the active junctions.
            int[] junctionIds = new int[activeJunctionIds.Count - 1];
            double[] distance = new double[activeJunctionIds.Count - 1];

            int count = 0;

            for (int i = 0; i < activeJunctionIds.Count; i++)
            {
                int junctionId = activeJunctionIds[i];

                // Exclude the current node.
                if (junctionId == movedCatchbasinId)
                {
                    continue;
                }

                GeometryPoint point = (GeometryPoint)junctionGeometryDictionary[junctionId];

                double distanceBetween = GeometryLibrary.GetDistance(originalCatchbasinPoint.X, originalCatchbasinPoint.Y, point.X, point.Y);

                junctionIds[count] = junctionId;
                distance[count] = distanceBetween;
                count++;
            }

            // Sorted by distance.
            Array.Sort<double, int>(distance, junctionIds);

            // Start the downstream tracing to search for the closest inlet to the original inlet.
            IList<GeometryPoint[]> downstreamPointsToOriginal = dtmSetting.GetTraceDownstreamPoints(originalCatchbasinPoint, minimumLowPointDepth);

            // Loop through the closest junctions.
            for (int i = 0; i < junctionIds.Length; i++)
            {
                int inletId = junctionIds[i];

                double inletGroundElev = (double)junctionGroundElevDictionary[inletId];

                // The inlet ground elevation should be below the ground elevation of the original inlet.
                if ((inletOriginalGroundElev > inletGroundElev) && (CheckIfInletInDownstreamPath(downstreamPointsToOriginal, (GeometryPoint)junctionGeometryDictionary[inletId], onPolylineTolerance)))
                {
                    // Get the downstream inlet, the inlet connecting the pipe that connects the original inlet.
                    inletIdCollection.Add(inletId);
              
                    break;
                }
            }

            // The second search compares against the moved inlet's current stored ground
            // elevation, not the original one passed in.
            double catchbasinGroundElev = (double)junctionGroundElevDictionary[movedCatchbasinId];

            // The stored point minus the offset gives the location for the second trace.
            GeometryPoint newLocation = new GeometryPoint(originalCatchbasinPoint.X - moveOffset.X,
                originalCatchbasinPoint.Y - moveOffset.Y);

            // The arrays are rebuilt because the distance ordering changes with the new reference
            // point.
            junctionIds = new int[activeJunctionIds.Count - 1];
            distance = new double[activeJunctionIds.Count - 1];

            count = 0;
            for (int i = 0; i < activeJunctionIds.Count; i++)
            {
                int junctionId = activeJunctionIds[i];

                // Exclude the current node.
                if (junctionId == movedCatchbasinId)
                {
                    continue;
                }

                GeometryPoint point = (GeometryPoint)junctionGeometryDictionary[junctionId];

                double distanceBetween = GeometryLibrary.GetDistance(newLocation.X, newLocation.Y, point.X, point.Y);

                junctionIds[count] = junctionId;
                distance[count] = distanceBetween;
                count++;
            }

            // Sorted by distance.
            Array.Sort<double, int>(distance, junctionIds);

            // Start the downstream tracing to search for the closest inlet to the new location.
            IList<GeometryPoint[]> downstreamPointsToCurrent = dtmSetting.GetTraceDownstreamPoints(newLocation, minimumLowPointDepth);

            // Loop through the closest junctions.
            for (int i = 0; i < junctionIds.Length; i++)
            {
                int inletId = junctionIds[i];

                double inletGroundElev = (double)junctionGroundElevDictionary[inletId];

                // The inlet ground elevation should be below the ground elevation of the moved inlet.
                if ((catchbasinGroundElev > inletGroundElev) && (CheckIfInletInDownstreamPath(downstreamPointsToCurrent, (GeometryPoint)junctionGeometryDictionary[inletId], onPolylineTolerance)) && (!inletIdCollection.Contains(inletId)))
                {
                    // Get the downstream inlet, the inlet connecting the pipe that connects the original inlet.
                    inletIdCollection.Add(inletId);

                    return inletIdCollection;
                }
            }

            // The result can hold zero, one or two ids.
            return inletIdCollection;

        }
		/// <summary>
		/// Given a catchbasin id, gets the GeometryPoint[][] of the Catchment.
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="catchbasinId">The catchbasin id for the catchment</param>
		/// <param name="catchmentId"></param>
		/// <returns>The GeometryPoint[][] of the Catchment catchbasin</returns>
		public GeometryPoint[][] GetCatchmentBoundaryForInlet(IDomainDataSet domainDataSet, int catchbasinId, out int catchmentId)
		{
			int catchmentCount;
			// A catchment is used only when exactly one drains to this inlet; otherwise the id is
			// 0 and null is returned.
			catchmentId = GetCatchmentForInlet(domainDataSet, catchbasinId, out catchmentCount);
			IDomainElementManager manager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
			if (catchmentId == 0)
			{
				return null;
			}

			IGeometryPolygonField field = (IGeometryPolygonField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			// Rings are read in meters whatever the project units are.
			field.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;

			GeometryPoint[][] catchmentBoundary = field.GetRings(catchmentId);
			return catchmentBoundary;
		}
		/// <summary>
		/// Given a catchbasin id, gets the intId of the Catchment.
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="catchbasinId">The catchbasin id for the catchment</param>
		/// <param name="catchmentCount">The number of catchments found.  This will always be one unless there is an error.</param>
		/// <returns>The intId of the Catchment</returns>
		public int GetCatchmentForInlet(IDomainDataSet domainDataSet, int catchbasinId, out int catchmentCount)
		{
			IDomainElementManager manager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
			IField primaryField = manager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");

			FilterContextCollection contexts = new FilterContextCollection();
			contexts.Add(primaryField, ComparisonOperator.EqualTo, catchbasinId);

			HmIDCollection catchmentIds = (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), contexts);
			// Zero or several catchments with this outflow node both return id 0, with the count
			// found passed out.
			if (catchmentIds.Count != 1)
			{
				catchmentCount = catchmentIds.Count;
				return 0;
			}
			catchmentCount = 1;
			return catchmentIds[0];
		}

		/// <summary>
		/// Given a catchment intId, set the boundary of the catchment
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="catchmentId">intId of the catchment in the data set</param>
		/// <param name="geometryPoints">The GeometryPoint[][] array of the catchment boundary.</param>
		public void SetCatchmentBoundary(IDomainDataSet domainDataSet, int catchmentId, GeometryPoint[][] geometryPoints)
		{
			IDomainElementManager manager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IGeometryPolygonField field = (IGeometryPolygonField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

            // The unit must be set before SetRings so the points are read as meters.
            field.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
			field.SetRings(catchmentId, geometryPoints);
		}

		/// <summary>
		/// Check if the two polygon intersects.
		/// </summary>
		/// <param name="polygon1">the first polygon.</param>
		/// <param name="polygon2">the second polygon</param>
		/// <returns> true if the polygons intersect</returns>
		public bool CheckIfTwoPolygonsIntersect(IList<GeometryPoint[]> polygon1, GeometryPoint[][] polygon2)
		{
			// We'll simplify by end the polygon with the first point.
			GeometryPoint[] polygon1Points1 = polygon1[0];
			GeometryPoint[] polygon2Points2 = polygon2[0];
			
			// Each ring is copied with its first point appended to close it, e.g. A,B,C becomes
			// A,B,C,A.
			GeometryPoint[] polygon1Points = new GeometryPoint[polygon1Points1.Length + 1];
			GeometryPoint[] polygon2Points = new GeometryPoint[polygon2Points2.Length + 1];
			
			for (int i = 0; i < polygon1Points1.Length; i++)
			{
				polygon1Points[i] = polygon1Points1[i];
			}
			polygon1Points[polygon1Points.Length - 1] = polygon1Points1[0];
			
			for (int i = 0; i < polygon2Points2.Length; i++)
			{
				polygon2Points[i] = polygon2Points2[i];
			}
			polygon2Points[polygon2Points.Length - 1] = polygon2Points2[0];
			
			return MathLibrary.DoPolygonsIntersect(polygon1Points, polygon2Points);
		}

        /// <summary>
        /// Check if an inlet is in the downstream paths.
        /// </summary>
        /// <param name="downPaths">the downstream paths</param>
        /// <param name="point"> The point to be checked whether it is located on any of the downstream paths</param>
        /// <param name="tolerance"> The tolerance of determining if the point is on the line.</param>
        /// <returns></returns>
        private bool CheckIfInletInDownstreamPath(IList<GeometryPoint[]> downPaths, GeometryPoint point, double tolerance)
        {
            for (int m = 0; m < downPaths.Count; m++)
            {
                GeometryPoint[] downFlowPath = downPaths[m];

                int tracedStartOrderIndex;

                // The same tolerance is applied on both X and Y.
                if (MathLibrary.IsPointOnPolyline(point, downFlowPath, new GeometryPoint(tolerance, tolerance), out tracedStartOrderIndex))
                {
                    return true;
                }
            }

            return false;
        }

		#region Downstream Tracing from catchbasin, used for Junction location change
		/// <summary>
		/// Get the trace downstream path from a given catchbasin
		/// </summary>
		/// <param name="dataSet"> The domain data set.</param>
		/// <param name="startCatchbasinId"> The catchbasin id the trace starts from.</param>
		/// <param name="inletOriginalGroundElev"> The original ground elevation of the inlet.</param>
		/// <param name="movedInletPoint"> The location of the moved inlet.</param>
		/// <param name="dtmSetting">The DTM setting.</param>
		/// <param name="minimumLowPointDepth">The minimum low point depth to be considered a low point connected to a specific inlet or manhole during downstream trace.</param>
		/// <param name="onPolylineTolerance">The tolerance to use to decide whether a point is on the polyline.</param>
		/// <param name="returnPath">The GeometryPoints on the trace path.</param>
		/// <returns> The intid of the downstream inlet found, or 0 if none.</returns>
		public int GetDownStreamTraceFromCatchbasin(IDomainDataSet dataSet, int startCatchbasinId,
			double inletOriginalGroundElev, GeometryPoint movedInletPoint, DTMSettingElement dtmSetting,
			double minimumLowPointDepth, double onPolylineTolerance, out IList<GeometryPoint> returnPath)
		{
            // Get all the storm junctions.
            IDomainElementManager junctionManager = dataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager);

            // Get ground elevation field.
            IField jgroundElevField = junctionManager.DomainElementField("Physical_GroundElevation", "Physical");
            IDictionary junctionGroundElevDictionary = jgroundElevField.GetValues();

            // Get active topology field.
            IField activeTopologyField = junctionManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            // Get locations of junctions.
            IGeometryPointField geometryField = (IGeometryPointField)junctionManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
          	// All junction locations are read once up front to avoid a lookup per candidate.
          	IDictionary junctionGeometryDict = geometryField.GetValues();

            //Get the moved catchbasin's location.
            GeometryPoint location = movedInletPoint;

            // Apply filter to junctions, only select those junctions that are active.
            FilterContextCollection filter = new FilterContextCollection();

            filter.Add(activeTopologyField, ComparisonOperator.EqualTo, true);

            HmIDCollection activeJunctionIds = (HmIDCollection)junctionManager.SelectElementIDs(new SortContextCollection(), filter);

            // Assumes the start inlet is active; otherwise the arrays are one slot short.
            int[] junctionIds = new int[activeJunctionIds.Count - 1];
            double[] distance = new double[activeJunctionIds.Count - 1];
            // If no inlet is found the path stays empty and 0 is returned.
            returnPath = new List<GeometryPoint>();
            int count = 0;
            for (int i = 0; i < activeJunctionIds.Count; i++)
            {
                int junctionId = activeJunctionIds[i];

                // Exclude the current node.
                if (junctionId == startCatchbasinId)
                {
                    continue;
                }

                GeometryPoint point = (GeometryPoint)junctionGeometryDict[junctionId];

                double distanceBetween = GeometryLibrary.GetDistance(location.X, location.Y, point.X, point.Y);

                junctionIds[count] = junctionId;
                distance[count] = distanceBetween;
                count++;
            }

            // Sorted by distance.
            Array.Sort<double, int>(distance, junctionIds);

            // Start the downstream tracing to search for the closest inlet.
            IList<GeometryPoint[]> downstreamPoints = dtmSetting.GetTraceDownstreamPoints(location, minimumLowPointDepth);

            // Loop through the closest junctions. 
            for (int i = 0; i < junctionIds.Length; i++)
            {
                int inletId = junctionIds[i];
                double inletGroundElev = (double)junctionGroundElevDictionary[inletId];

                // The inlet ground elevation should be below the ground elevation of the original inlet.
                if (inletOriginalGroundElev > inletGroundElev)
                {
                    GeometryPoint[] connectedDownstreamPath;

                    // Get the downstream inlet, the inlet connecting the pipe that connects the original inlet.
                    int indexCountToReturn = GetInletInDownstreamPath(downstreamPoints, (GeometryPoint)junctionGeometryDict[inletId], onPolylineTolerance, out connectedDownstreamPath);

                    // An index of 0 counts as not found, even if the inlet matches the very first
                    // path vertex.
                    if (indexCountToReturn > 0)
                    {
                        // The path is copied up to, but not including, the vertex index where the
                        // inlet was matched.
                        for (int j = 0; j < indexCountToReturn; j++)
                        {
                            returnPath.Add(connectedDownstreamPath[j]);
                        }
                        return inletId;
                    }
                }
            }

            return 0;
		}

		/// <summary>
		/// Get a downstream path from its catchbasin based on its point.
		/// </summary>
		/// <param name="downPaths">the downstream paths</param>
		/// <param name="point"> The point to be checked whether it is located on any of the downstream paths</param>
		/// <param name="tolerance"> The tolerance of determining if the point is on the line.</param>
		/// <param name="path"> This function also return the path that the point is on</param>
		/// <returns></returns>
		private int GetInletInDownstreamPath(IList<GeometryPoint[]> downPaths, GeometryPoint point, double tolerance, out GeometryPoint[] path)
		{
			// The out path is the last one tested even when nothing matched, so callers must check
			// the return value first.
			path = null;

			for (int m = 0; m < downPaths.Count; m++)
			{
				path = downPaths[m];

				int tracedStartOrderIndex;

				if (MathLibrary.IsPointOnPolyline(point, path, new GeometryPoint(tolerance, tolerance), out tracedStartOrderIndex))
				{
					return tracedStartOrderIndex;
				}
			}

			return 0;
		}
		#endregion
		#endregion
	}
}
