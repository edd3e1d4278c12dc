/*
 * Imports utility lines from the project's UtilityMap as links between nodes that are already
 * imported. IsValid admits a line only when both end elements carry a positive HMId, so utility
 * nodes must be imported first. SetData writes the label, notes and end node ids and shifts the 3D
 * points vertically by the line's elevation point. It drops nearly coincident points and stores
 * the rest as WKB, derives 2D vertices whose ends snap to the end nodes' points, and sets shape
 * fields.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
	/// <summary>
	/// A utility line importer from the InRoads file
	/// </summary>
	public class SueInRoadsUtilityImporter : InRoadsLinkImporter
	{
		public SueInRoadsUtilityImporter(InRoadsProjectBase projData, InRoadsElementProcessor processor) : base(projData, processor)
		{
		}

		protected override void SetData(InRoadsElement pElement)
		{
			InRoadsUtilities line = pElement as InRoadsUtilities;
			if(line!=null)
			{
				SetValue("Label", CurrentId, line.Name);

				SetValue("Notes", CurrentId, "InRoads Imported Utility");

				#region Set the relationships
				SetValue("HMITopologyStartNodeID", CurrentId, line.UpstreamElement.HMId); 
				SetValue("HMITopologyStopNodeID", CurrentId, line.DownstreamElement.HMId); 
				#endregion

				#region Set the 2D and 3D geometry
				double shift = 0.0;
				// Controls the vertical offset of the pipe's vertices for drawing purposes
				#region Offset Calculations
				double adjElevShift = 0.0;
						// Scale applied to YDimension: 0.001 for metric projects, 1/12 otherwise.
						if (this.ImportProject.IsMetric)
						{
							adjElevShift = 0.001;
						}
						else
						{
							adjElevShift = 1.0 / 12.0;
						}
				// Example, non-metric, YDimension 24: ElevationPoint 0 shifts z by -2.0, 1 by
				// -1.0, and 2 by 0; any other value leaves the shift at 0.
				switch (line.ElevationPoint)
				{
					case 0:
						shift = 0 - line.YDimension * adjElevShift;
						break;
					case 1:
						shift = 0 - line.YDimension * adjElevShift * 0.5;
						break;
					case 2:
						shift = 0;
						break;
				}
				#endregion

				// Only z is shifted; x and y are copied unchanged.
				GeometryPoint3D[] outVal = new GeometryPoint3D[line.Points3d.Length];
				for (int i = 0; i < line.Points3d.Length; i++)
				{
					GeometryPoint3D spot = new GeometryPoint3D(line.Points3d[i].x, line.Points3d[i].y, line.Points3d[i].z + shift);
					outVal[i] = spot;
				}

				// Removes points which are too close and cause the model to fail
				outVal = RemoveNearlyCoincidentPoints(outVal, .010);

				// The 2D vertices come from the filtered points, so both geometries have the same
				// count.
				int newVertNum = outVal.Length;
				GeometryPoint[] newVerts = new GeometryPoint[newVertNum];
				for (int i = 0; i < outVal.Length; i++)
				{
					GeometryPoint spot2 = new GeometryPoint(outVal[i].x, outVal[i].y);
					newVerts[i] = spot2;
				}

				// Ends are replaced with the end nodes' own points when present, so the drawn line
				// meets them exactly. newVerts must hold at least one point, or this index throws.
				// The 3D shape keeps its unsnapped ends.
				InRoadsNode nodeUp = line.UpstreamElement as InRoadsNode;
				if (nodeUp != null)
				{
					if (nodeUp.Point != null)
						newVerts[0] = nodeUp.Point;
				}

				InRoadsNode nodeDi = line.DownstreamElement as InRoadsNode;
				if (nodeDi != null)
				{
					if (nodeDi.Point != null)
						newVerts[(newVerts.Length - 1)] = nodeDi.Point;
				}
				
				// HMIRealGeometry receives the shifted, filtered 3D line as WKB; HMIGeometry
				// receives the snapped 2D vertices.
				byte[] wkbSavedShape = Syrofen.Domain.ModelingObjects.RealGeometryHelper.WritePoints(outVal, wkbGeometryType.wkbLineString);
				SetValue("HMIRealGeometry", CurrentId, wkbSavedShape);
				SetValue("HMIGeometry", CurrentId, newVerts);
				#endregion

				#region Set the shape
				// An empty shape falls back to round, with XDimension as the diameter, and logs an
				// informational notification; a shape matching none of the three constants sets no
				// shape fields.
				if (line.Shape == "")
				{
					Processor.SetValue("SegmentDiameter", CurrentId,  line.XDimension);
					Processor.SetValue("SegmentShapeType", CurrentId,  (int)SewerConduitShapeType.Round);
					this.ImportProject.AddNotification(HMNotificationType.Info, CurrentId, Syrofen.Support.User.NotificationLevel.Information, "ShapeTypeNotFound", "InRoads");
				}
				else if (line.Shape.Equals(InRoadsPipe.SHAPE_CIRCLE))
				{
					Processor.SetValue("SegmentDiameter", CurrentId,  line.XDimension);
					Processor.SetValue("SegmentShapeType", CurrentId,  (int)SewerConduitShapeType.Round);
				}
				else if (line.Shape.Equals(InRoadsPipe.SHAPE_RECTANGLE))
				{
					Processor.SetValue("SegmentRise", CurrentId,  line.YDimension);
					Processor.SetValue("SegmentSpan", CurrentId,  line.XDimension);
					Processor.SetValue("SegmentShapeType", CurrentId,  (int)SewerConduitShapeType.Rectangle);
				}
				else if (line.Shape.Equals(InRoadsPipe.SHAPE_TRIANGLE))
				{
					// Triangles are stored with the Rectangle shape type, using the same rise and
					// span as rectangles.
					Processor.SetValue("SegmentRise", CurrentId,  line.YDimension);
					Processor.SetValue("SegmentSpan", CurrentId,  line.XDimension);
					Processor.SetValue("SegmentShapeType", CurrentId,  (int)SewerConduitShapeType.Rectangle);
				}
				#endregion
			}
		}

		protected override IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.UtilityMap.GetEnumerator();
		}

		protected override bool IsValid(InRoadsElement element)
		{
			// This section checks that the up and down elements exist and have been imported
			InRoadsLink line = element as InRoadsLink;
			// An HMId above zero is how an end element shows it has been imported; a missing end
			// also rejects the line.
			if (line.UpstreamElement != null && line.DownstreamElement != null)
			{
				if (line.UpstreamElement.HMId > 0 && line.DownstreamElement.HMId > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Always keeps the first and last points, and keeps each interior point whose squared
		/// distance from the previous input point, not the last kept one, exceeds the tolerance.
		/// Example with tolerance 0.010 along x: 0, 0.05, 0.3, 1 gives 0, 0.3, 1. Here 0.05 is 0.05
		/// from 0 (squared 0.0025), and 0.3 is 0.25 from 0.05 (squared 0.0625). Empty input gives
		/// an empty array, and one point gives one point.
		/// </summary>
		protected virtual GeometryPoint3D[] RemoveNearlyCoincidentPoints(GeometryPoint3D[] points, double distanceSquaredTolerance)
		{
			GeometryPoint3D[] pointList = new GeometryPoint3D[points.Length];
			int ptIdx = 0;
			if (0 < points.Length)
			{
				pointList[0] = points[0];
				ptIdx = 1;
			}
			for (int i = 1; i < points.Length - 1; i++)
			{
				GeometryPoint3D p0 = points[i - 1];
				GeometryPoint3D p1 = points[i];

				double dx = p0.x - p1.x;
				double dy = p0.y - p1.y;
				double dz = p0.z - p1.z;

				double dist = System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
				if ((dist * dist) > distanceSquaredTolerance)
				{
					pointList[ptIdx] = points[i];
					ptIdx++;
				}
			}
			if (1 < points.Length)
			{
				pointList[ptIdx] = points[points.Length - 1];
				ptIdx++;
			}

			GeometryPoint3D[] outPointList = new GeometryPoint3D[ptIdx];
			for (int i = 0; i < ptIdx; i++)
			{
				outPointList[i] = pointList[i];
			}

			return outPointList;
		}

		/// <summary>
		/// Names the conduit design field as this importer's status field.
		/// </summary>
		protected override string StatusFieldName
		{
			get { return "Design_DesignConduit"; }
		}
	}
}
