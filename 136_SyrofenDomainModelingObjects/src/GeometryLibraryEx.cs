/*
 * Geometry helpers for polylines and reference nodes, plus a binary format for single points,
 * point lists and polygon rings. A reference node is stored as a distance along a polyline from
 * one chosen end, plus a perpendicular offset to the left or right. GetGeometryReferenceNode turns
 * a coordinate into that form and GetReferenceNodeGeometry turns it back; both walk the polyline
 * segment by segment from the chosen end. The Read/Write pairs share a 5-byte header, a byte-order
 * flag then a 4-byte geometry type, written by WriteByteHeader and checked by ReadByteHeader.
 * CheckRemainingLength guards each pointer read against the buffer's end. The data-set methods
 * read each domain element type's HMIGeometry field, optionally refreshing cached values before
 * reading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using System.Data;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region enums

	/// <summary>
	/// Byte-order flag stored as the first header byte; through ByteOrder, wkbNDR is the only value
	/// written and the only one accepted on read.
	/// </summary>
	internal enum wkbByteOrder : byte { wkbXDR = 0, wkbNDR = 1, wkbNXDR, wkbXXDR };

	#endregion //enums

	/// <summary>
	/// Holds only static members: polyline splitting and projection, lateral connection,
	/// reference-node conversion, byte serialization and data-set scans.
	/// </summary>
	public sealed class GeometryLibraryEx
	{
		/// <summary>
		/// Coordinate tolerance used by ReadRings to decide whether a ring's last point already
		/// repeats its first.
		/// </summary>
		private static double Epsilon = 0.0000001;

		/// <summary>
		/// Converts a stored reference node back to coordinates: find the segment holding the
		/// node's distance, then rotate from that segment's start by the angle to the offset point.
		/// </summary>
		public static GeometryPoint GetReferenceNodeGeometry(GeometryPoint[] refPolyline, GeometryReferenceNode refNode)
		{
			// Distances are measured from the node's reference end, so a node measured from the
			// end point works on a reversed copy.
			refPolyline = GetArrayOrderedFromStart(refPolyline, refNode.IsRefStartPoint);
			double distanceFromPolylineStart = 0;
			GeometryPoint t = new GeometryPoint(), v = new GeometryPoint();
			// Stops at the first segment whose far end lies at or beyond the node's distance;
			// distanceFromPolylineStart then holds the length of all earlier segments.
			for (int vertexIndex = 0; vertexIndex < refPolyline.Length - 1; vertexIndex++)
			{
				t = refPolyline[vertexIndex];
				v = refPolyline[vertexIndex + 1];

				double tvDistance = GeometryLibrary.GetDistance(t.X, t.Y, v.X, v.Y);

				if (refNode.DistanceFromRefPoint <= tvDistance + distanceFromPolylineStart)
				{
					break; // we've reached the segment that contains our reference node
				}

				distanceFromPolylineStart += tvDistance;
			}

			// Remaining distance along segment t->v, measured from t.
			double distanceFromSegmentStart = refNode.DistanceFromRefPoint - distanceFromPolylineStart; // could be distance from v as well
			// Straight-line distance from t to the node, the hypotenuse of along-distance and
			// offset; e.g. 4 along and 3 off gives 5.
			double offsetFromSegment		= GeometryLibrary.GetDistance(0, 0, distanceFromSegmentStart, refNode.OffsetDistance);
			// Math.Atan only returns angles in (-pi/2, pi/2), so the segment's direction along X
			// is lost here and restored below.
			double polylineSlope			= Math.Atan((v.Y - t.Y) / (v.X - t.X));
			// Angle in radians between the segment and the line from t to the node; e.g. atan(3/4)
			// is about 0.6435.
			double offsetDegrees			= Math.Atan(refNode.OffsetDistance / distanceFromSegmentStart);

			// account for offset direction - left is positive, right is negative
			if (!refNode.IsLeftOffset) 
			{
				offsetDegrees = -offsetDegrees;
			}

			// account for offset direction - offsetDegrees will be inverted if the segment is inverted
			if (v.X < t.X) 
			{
				// Restores the direction Atan dropped. Example: t=(10,0), v=(0,0), 4 along, 3 left
				// gives slope 0, angle 0.6435+pi, result (6,-3), which is left of travel toward
				// -X.
				offsetDegrees += Math.PI;
			}

			double totalDeg = polylineSlope + offsetDegrees;

			// Example: t=(0,0), v=(10,0), distance 4, offset 3 left gives 5*(cos 0.6435, sin
			// 0.6435) = (4,3); a right offset gives (4,-3).
			return new GeometryPoint(t.X + offsetFromSegment * Math.Cos(totalDeg), t.Y + offsetFromSegment * Math.Sin(totalDeg));
		}


        /// <summary>
        /// Splits a polyline at a distance from its start. It returns false when that distance is
        /// at or within 0.0025 of the end. Otherwise it returns true with the split point and the
        /// two sub-polylines, which both contain the split point.
        /// </summary>
        public static bool SplitPolyLineAtDistance(double targetDistanceFromStart, GeometryPoint[] refPolyline, out GeometryPoint newPoint, out GeometryPoint[] previousLine, out GeometryPoint[] nextLine)
        {
			double polyLineLength = MathLibrary.CalculatePolylineLength(refPolyline);
			double distanceFromPreviousToCurrent = 0.0;
			GeometryPoint previousVertex, currentVertex;

			newPoint = currentVertex = refPolyline[0];
			previousLine = null;
			nextLine = null;
			// No split near or past the end: the whole polyline goes to nextLine, previousLine
			// stays null, and newPoint is the first vertex.
			if (targetDistanceFromStart > polyLineLength - 0.0025) 
			{
				nextLine = refPolyline;
				return false;
			}
			#region ResizeToBestFitPolyLine
			List<GeometryPoint> previousLineList = new List<GeometryPoint>();
			List<GeometryPoint> nextLineList = new List<GeometryPoint>();
			newPoint = currentVertex;
			bool passedTargetVertex = false;
			previousLineList.Add(currentVertex);
			for (int i = 1; i < refPolyline.Length; i++) 
			{
                previousVertex = currentVertex;
				currentVertex = refPolyline[i];
				distanceFromPreviousToCurrent = Math.Sqrt(
					Math.Pow(previousVertex.X - currentVertex.X, 2) +
					Math.Pow(previousVertex.Y - currentVertex.Y, 2));

				if (!passedTargetVertex) 
				{
					// targetDistanceFromStart is consumed segment by segment, so it always holds
					// the distance still left beyond previousVertex.
					if (targetDistanceFromStart > (distanceFromPreviousToCurrent + 0.001)) 
					{
						targetDistanceFromStart -= distanceFromPreviousToCurrent;
						previousLineList.Add(currentVertex);
					}
					else 
					{
						// The remaining distance matches this segment's length within 0.001, so
						// the existing vertex becomes the split point and no new point is made.
						if (((distanceFromPreviousToCurrent - targetDistanceFromStart) <= 0.001) &&
							((distanceFromPreviousToCurrent - targetDistanceFromStart) >= -0.001))
						{
							newPoint = currentVertex;
							previousLineList.Add(newPoint);
							nextLineList.Add(newPoint);
						}
						else
						{
							// Linear interpolation. Example: (0,0),(10,0),(10,10) at 15 leaves 5
							// on the second segment, ratio 0.5, split (10,5), previous
							// [(0,0),(10,0),(10,5)], next [(10,5),(10,10)].
							newPoint = previousVertex;
							double distanceRatio = targetDistanceFromStart / distanceFromPreviousToCurrent;
							newPoint.X += (currentVertex.X - previousVertex.X) * distanceRatio;
							newPoint.Y += (currentVertex.Y - previousVertex.Y) * distanceRatio;
							previousLineList.Add(newPoint);
							nextLineList.Add(newPoint);
							nextLineList.Add(currentVertex);
							targetDistanceFromStart = 0;
						}

						passedTargetVertex = true;
					}
				}
				else
				{
					// Every vertex after the split point belongs only to the second polyline.
					nextLineList.Add(currentVertex);
				}
			}
			previousLine = new GeometryPoint[previousLineList.Count];
			nextLine = new GeometryPoint[nextLineList.Count];
			previousLineList.CopyTo(previousLine);
			nextLineList.CopyTo(nextLine);
			#endregion //ResizeToBestFitPolyLine
			return true;
		}


		/// <summary>
		/// Finds where a lateral from lastLateralPoint meets refPolyline at the requested angle.
		/// Without a reference point it takes the first segment hit. With one, it takes the hit
		/// nearest that point. If nothing hits, it falls back to the nearer end vertex and reports
		/// the angle actually formed there.
		/// </summary>
		public static void GetLateralConnectionPoint(GeometryPoint[] refPolyline, GeometryPoint? refConnectionPointAlongPolyline, GeometryPoint lastLateralPoint, double angleToEnforceInRadians,
			out GeometryPoint connectionPoint, out double distanceAlongRefPolyline, out double angleEnforcedInRadians, out bool angleEnforcedSuccessfully)
		{
			// NaN outputs mark "not found"; they survive only when no segment is hit and the
			// polyline has fewer than two points.
			connectionPoint = new GeometryPoint(double.NaN, double.NaN);
			angleEnforcedSuccessfully = false;
			distanceAlongRefPolyline = double.NaN;
			angleEnforcedInRadians = double.NaN;
			double distanceBetweenVertices = 0;
			for (int vertexIndex = 0; vertexIndex < refPolyline.Length - 1; vertexIndex++)
			{
				GeometryPoint intersectionMain, intersectionCut;
				MathLibrary.CalculateIntersectingLinesGivenAnAngle(refPolyline[vertexIndex], refPolyline[vertexIndex+1], lastLateralPoint, angleToEnforceInRadians, out intersectionMain, out intersectionCut);
				double squaredLineLength = MathLibrary.CalculateLineLengthSquared(refPolyline[vertexIndex], refPolyline[vertexIndex + 1]);
				double squaredDistanceMainIntersection = MathLibrary.CalculateLineLengthSquared(refPolyline[vertexIndex], intersectionMain);
				double squaredDistanceMainIntersection2 = MathLibrary.CalculateLineLengthSquared(refPolyline[vertexIndex + 1], intersectionMain);
				double squaredDistanceCutIntersection = MathLibrary.CalculateLineLengthSquared(refPolyline[vertexIndex], intersectionCut);
				double squaredDistanceCutIntersection2 = MathLibrary.CalculateLineLengthSquared(refPolyline[vertexIndex + 1], intersectionCut);
				// intersectionMain lies between the segment ends when it is closer than the
				// segment length to both of them.
				if (squaredDistanceMainIntersection2 < squaredLineLength && squaredDistanceMainIntersection < squaredLineLength)
				{
					if (refConnectionPointAlongPolyline.HasValue)
					{
						// With a reference point, each hit segment offers two intersections; the
						// one nearer the reference point is the candidate.
						GeometryPoint possibleConnectionPoint;
						// refConnectionPointAlongPolyline was given to choose closest refPolyline vertex
						// Find two intersections and compare to see which is closer to refPolyline
						if (MathLibrary.CalculateLineLengthSquared(intersectionMain, refConnectionPointAlongPolyline.Value) < MathLibrary.CalculateLineLengthSquared(intersectionCut, refConnectionPointAlongPolyline.Value))
						{
							possibleConnectionPoint = intersectionMain;
						}
						else
						{
							possibleConnectionPoint = intersectionCut;
						}
						// Compare most recent possibleConnectionPoint to refConnectionPointAlongPolyline to last "found" point
						if (angleEnforcedSuccessfully && MathLibrary.CalculateLineLengthSquared(connectionPoint, refConnectionPointAlongPolyline.Value) < MathLibrary.CalculateLineLengthSquared(possibleConnectionPoint, refConnectionPointAlongPolyline.Value))
						{
							// An earlier hit is nearer the reference point, so this candidate is
							// dropped; the segment length is still added so later along-distances
							// stay right.
							distanceBetweenVertices += MathLibrary.CalculateLineLength(refPolyline[vertexIndex], refPolyline[vertexIndex + 1]);
							continue;
						}
						connectionPoint = possibleConnectionPoint;
					}
					else
					{
						connectionPoint = intersectionMain;
					}
					// Along-distance is all earlier segment lengths plus the distance from this
					// segment's start to the chosen point.
					distanceAlongRefPolyline = distanceBetweenVertices + MathLibrary.CalculateLineLength(refPolyline[vertexIndex], connectionPoint);
					angleEnforcedSuccessfully = true;
					// If we've got our intersection or we don't need to continue, break
					if (refConnectionPointAlongPolyline == null)
					{
						// Without a reference point the first hit wins; with one, every segment is
						// checked.
						break;
					}
				}
				// Running total of full segment lengths; after a loop with no break it equals the
				// whole polyline length.
				distanceBetweenVertices += MathLibrary.CalculateLineLength(refPolyline[vertexIndex], refPolyline[vertexIndex + 1]);
			}
			// No segment accepted the angle, so the lateral snaps to whichever end vertex is
			// nearer lastLateralPoint.
			if (!angleEnforcedSuccessfully)
			{
				// With fewer than two vertices there is no end segment to measure an angle
				// against, so the NaN outputs are kept.
				if(refPolyline.Length<2)
				{
					return;
				}
				if(MathLibrary.CalculateLineLengthSquared(lastLateralPoint, refPolyline[0]) <
					MathLibrary.CalculateLineLengthSquared(lastLateralPoint, refPolyline[refPolyline.Length - 1]))
				{
					connectionPoint = refPolyline[0];
					distanceAlongRefPolyline = 0;
					// CalculateAngleBetweenLines gives degrees here, hence the conversion to
					// radians; the angle is taken at the vertex between the lateral point and the
					// neighbouring vertex.
					angleEnforcedInRadians = MathLibrary.CalculateAngleBetweenLines(lastLateralPoint, refPolyline[0], refPolyline[1])*Math.PI/180;
					return;
				}
				connectionPoint = refPolyline[refPolyline.Length-1];
				// The loop ran to completion, so distanceBetweenVertices is the full polyline
				// length.
				distanceAlongRefPolyline = distanceBetweenVertices;
				angleEnforcedInRadians = MathLibrary.CalculateAngleBetweenLines(lastLateralPoint, refPolyline[refPolyline.Length - 1], refPolyline[refPolyline.Length - 2]) * Math.PI / 180;
				return;
			}
			// Reached only after a successful hit, so the requested angle was met exactly.
			angleEnforcedInRadians = angleToEnforceInRadians;
		}


        /// <summary>
        /// Same as the overload below, dropping the matched segment index.
        /// </summary>
        public static GeometryReferenceNode GetGeometryReferenceNode(GeometryPoint[] refPolyline, GeometryPoint refNodePoint, bool useRefStartPoint)
		{
			int segmentIndex;

			return GetGeometryReferenceNode(refPolyline, refNodePoint, useRefStartPoint, out segmentIndex);
		}


        /// <summary>
        /// Converts a coordinate into a reference node: the closest match over all segment
        /// projections and all vertices, as distance from the chosen end, absolute offset and side.
        /// </summary>
        public static GeometryReferenceNode GetGeometryReferenceNode(GeometryPoint[] refPolyline, GeometryPoint refNodePoint, bool useRefStartPoint, out int segmentIndex)
		{
			double distance = 0;
			double distanceFromRefPoint = 0;
			double testOffsetDistance = 0;
			double offsetDistance = double.MaxValue;
			bool isLeftOffset = true;

			segmentIndex = -1;

			// The walk runs forward from index 0 or backward from the last index; with one vertex,
			// counter equals finish, the loop never runs, and the result has distance 0, offset
			// double.MaxValue and segmentIndex -1.
			int counter = useRefStartPoint ? 0 : refPolyline.Length - 1;
			int finish = useRefStartPoint ? refPolyline.Length - 1 : 0;
			int increment = useRefStartPoint ? 1 : -1;

			for (int i = counter; i != finish; i += increment)
			{
				GeometryPoint p = refPolyline[i];
				GeometryPoint q = refPolyline[i + increment];

				bool testIsLeftOffset;
				double PQLength = GeometryLibrary.GetDistance(p.X, p.Y, q.X, q.Y);
				// q and p are passed in that order because the helper's second point is the
				// segment start; the result is a signed projection along p->q.
				double testDistanceFromRefPoint = GetReferenceNodeLocationData(q, p, refNodePoint, PQLength, out testOffsetDistance, out testIsLeftOffset);

				// A perpendicular match counts only when the projection falls within the segment,
				// 0..PQLength, and beats the best offset so far.
				if (testDistanceFromRefPoint <= PQLength && testDistanceFromRefPoint >= 0 && testOffsetDistance < offsetDistance)
				{
					distance = distanceFromRefPoint + testDistanceFromRefPoint;
					offsetDistance = testOffsetDistance;
					isLeftOffset = testIsLeftOffset;
					segmentIndex = i;
				}
				// The starting vertex is tested once, on the first segment, to cover points lying
				// beyond the start; its offset is the straight-line distance to that vertex.
				if (i == counter)
				{
					// account for cases when projected point is off to ends of segments
					testOffsetDistance = GetReferenceNodeDistanceFromEndPoint(p, refNodePoint);
					if (testOffsetDistance < offsetDistance)
					{
						distance = 0;
						offsetDistance = testOffsetDistance;
						isLeftOffset = testIsLeftOffset;
						segmentIndex = i;
					}
				}

				distanceFromRefPoint += PQLength;

				// Each segment's far vertex is tested as well, covering points beyond a bend or
				// past the far end; its distance is the cumulative length so far.
				testOffsetDistance = GetReferenceNodeDistanceFromEndPoint(q, refNodePoint);

				if (testOffsetDistance < offsetDistance)
				{
					distance = distanceFromRefPoint;
					offsetDistance = testOffsetDistance;
					isLeftOffset = testIsLeftOffset;
					segmentIndex = i;
				}
			}

			// Example: segment (0,0)->(10,0) and point (4,3) give distance 4, offset 3, left.
			return new GeometryReferenceNode(distance, Math.Abs(offsetDistance), isLeftOffset, useRefStartPoint);
		}

		#region ReadPoint

		/// <summary>
		/// Reads a point written by WritePoint; null input gives GeometryPoint.Empty.
		/// </summary>
		public static GeometryPoint ReadPoint(byte[] bytes)
		{
			GeometryPoint point = GeometryPoint.Empty;

			if (bytes != null)
			{
				unsafe
				{
					fixed (byte* ptr = bytes)
					{
						byte* pBytes = ptr;

						// Throws ArgumentOutOfRangeException when the buffer is shorter than the
						// header plus one point.
						CheckRemainingLength(bytes, ptr, pBytes, ByteHeaderSize + sizeof(GeometryPoint));
						ReadByteHeader(wkbGeometryType.wkbPoint, ref pBytes);
						// Reinterprets the bytes after the header directly as a GeometryPoint, so
						// the layout must match WritePoint's.
						point = *(GeometryPoint*)pBytes;
					}
				}
			}

			return point;
		}

		#endregion // ReadPoint

		#region WritePoint

		/// <summary>
		/// Layout: 5-byte header with the point type, then the point's raw bytes.
		/// </summary>
		public static unsafe byte[] WritePoint(GeometryPoint point)
		{
			byte[] bytes = new byte[GeometryLibraryEx.ByteHeaderSize + sizeof(GeometryPoint)];

			unsafe
			{
				fixed (byte* ptr = bytes)
				{
					byte* pBytes = ptr;

					WriteByteHeader(wkbGeometryType.wkbPoint, ref pBytes);
					*(GeometryPoint*)pBytes = point;
				}
			}

			return bytes;
		}


		/// <summary>
		/// Reads a point list written by WritePoints; null input gives an empty array.
		/// </summary>
		public static GeometryPoint[] ReadPoints(byte[] bytes)
		{
			if (bytes != null)
			{
				unsafe
				{
					fixed (byte* ptr = bytes)
					{
						byte* pBytes = ptr;

						CheckRemainingLength(bytes, ptr, pBytes, ByteHeaderSize + sizeof(uint));
						ReadByteHeader(wkbGeometryType.wkbLineString, ref pBytes);
						uint numPoints = *(uint*)pBytes;
						pBytes += 4;
						// uint times int is computed as long, so a large count cannot wrap the
						// size check.
						CheckRemainingLength(bytes, ptr, pBytes, numPoints * sizeof(GeometryPoint));
						GeometryPoint[] points = new GeometryPoint[numPoints];

						// In order for these assignments to work, GeometryPoint must be a Sequential/Explicit struct
						GeometryPoint* pPoints = (GeometryPoint*)pBytes;
						for (int i = 0; i < numPoints; i++)
						{
							points[i] = *pPoints;
							pPoints++;
						}
						return points;
					}
				}
			}
			// Only reached for null input; any bad buffer throws instead.
			return new GeometryPoint[0];
		}

		#endregion // WritePoint

		#region WritePoints

		/// <summary>
		/// Layout: header with the line-string type, 4-byte point count, then the points back to
		/// back; null input returns null.
		/// </summary>
		public static unsafe byte[] WritePoints(GeometryPoint[] points)
		{
			if (points == null)
			{
				return null;
			}

			// Example: n points need 5 + 4 + n*sizeof(GeometryPoint) bytes.
			byte[] bytes = new byte[GeometryLibraryEx.ByteHeaderSize + sizeof(uint) + points.Length * sizeof(GeometryPoint)];

			unsafe
			{
				fixed (byte* ptr = bytes)
				{
					byte* pBytes = ptr;

					WriteByteHeader(wkbGeometryType.wkbLineString, ref pBytes);
					*(int*)pBytes = points.Length;
					pBytes += 4;

					GeometryPoint* pPoints = (GeometryPoint*)pBytes;
					for (int i = 0; i < points.Length; i++)
					{
						*pPoints = points[i];
						pPoints++;
					}
				}
			}

			return bytes;
		}

		#endregion // WritePoints

		#region ReadRings

		/// <summary>
		/// Reads rings written by WriteRings, closing any ring whose last point differs from its
		/// first; null input gives an empty array.
		/// </summary>
		public static GeometryPoint[][] ReadRings(byte[] bytes)
		{
			if (bytes != null)
			{
				unsafe
				{
					fixed (byte* ptr = bytes)
					{
						byte* pBytes = ptr;
						CheckRemainingLength(bytes, ptr, pBytes, ByteHeaderSize + sizeof(uint));
						ReadByteHeader(wkbGeometryType.wkbPolygon, ref pBytes);
						uint numRings = *(uint*)pBytes;
						pBytes += 4;
						// Each ring needs at least its own 4-byte count, so this rejects ring
						// counts that could never fit.
						CheckRemainingLength(bytes, ptr, pBytes, (long)numRings * sizeof(uint));
						GeometryPoint[][] rings = new GeometryPoint[numRings][];

						for (int iterator = 0; iterator < numRings; iterator++)
						{
							CheckRemainingLength(bytes, ptr, pBytes, sizeof(uint));
							uint numPoints = *(uint *)pBytes;
							pBytes += 4;
							CheckRemainingLength(bytes, ptr, pBytes, numPoints * sizeof(GeometryPoint));

							rings[iterator] = new GeometryPoint[numPoints];
							for (int pointIterator = 0; pointIterator < numPoints; pointIterator++)
							{
								rings[iterator][pointIterator] = *(GeometryPoint*)pBytes;
								pBytes += sizeof(GeometryPoint);
							}

							// Sometimes the xml data input files will end rings without 
							// repeating the first point, so the result is that the results are off.
							if (numPoints > 1)
							{
								// Example: a ring (0,0),(1,0),(1,1),(0,1) comes back as 5 points
								// ending at (0,0); rings of 0 or 1 points are left unchanged.
								if (Math.Abs(rings[iterator][0].X - rings[iterator][numPoints-1].X) > Epsilon || Math.Abs(rings[iterator][0].Y - rings[iterator][numPoints-1].Y) > Epsilon)
								{
									GeometryPoint[] points = rings[iterator];
									rings[iterator] = new GeometryPoint[numPoints+1];
									Array.Copy(points, rings[iterator], numPoints);
									rings[iterator][numPoints] = rings[iterator][0];
								}
							}
						}

						return rings;
					}
				}
			}

			return new GeometryPoint[0][];
		}

		#endregion // ReadRings

		#region WriteRings

		/// <summary>
		/// Layout: header with the polygon type, 4-byte ring count, then each ring's 4-byte point
		/// count and points; rings are written as given, without closing.
		/// </summary>
		public static unsafe byte[] WriteRings(GeometryPoint[][] rings)
		{
			if (rings == null)
			{
				return null;
			}

			int pointBytesLength = 0;
			for (int i = 0; i < rings.Length; i++)
				pointBytesLength += sizeof(int) + ((Array)rings.GetValue(i)).Length * sizeof(GeometryPoint);

			byte[] bytes = new byte[GeometryLibraryEx.ByteHeaderSize + sizeof(int) + pointBytesLength];

			unsafe
			{
				fixed (byte* ptr = bytes)
				{
					byte* pBytes = ptr;

					WriteByteHeader(wkbGeometryType.wkbPolygon, ref pBytes);
					*(int*)pBytes = rings.Length;
					pBytes += 4;

					for (int ringIndex = 0; ringIndex < rings.Length; ringIndex++)
					{
						uint ringLength = (uint)rings[ringIndex].Length;
						*(int*)pBytes = (int)ringLength;
						pBytes += 4;

						for (int pointIndex = 0; pointIndex < ringLength; pointIndex++)
						{
							*(GeometryPoint*)pBytes = rings[ringIndex][pointIndex];
							pBytes += sizeof(GeometryPoint);
						}
					}
				}
			}

			return bytes;
		}

		#endregion // WriteRings

		#region UpdateReferenceNodeCaches

		/// <summary>
		/// Refreshes the cached reference-node data of every reference-node element type for each
		/// element ID returned by AlternativeManager(1).
		/// </summary>
		public static void UpdateReferenceNodeCaches(IDomainDataSet domainDataSet)
		{
			DomainElementTypeCollection domainElementTypeCollection = domainDataSet.DomainDataSetType().DomainElementTypes(false);

			for (int elementTypeIndex = 0; elementTypeIndex < domainElementTypeCollection.Count; elementTypeIndex++)
			{
				if (domainElementTypeCollection[elementTypeIndex].DomainElementShapeType() == DomainElementShapeType.ReferenceNode)
				{
					// The field is fetched once per element type and reused; only its active
					// alternative changes in the loop below.
					IField geometryRefNodeField = domainDataSet.FieldManager.AlternativeField("HMIGeometry", 1, domainElementTypeCollection[elementTypeIndex].Id, 0);
					HmIDCollection scenarioIDs = domainDataSet.AlternativeManager(1).ElementIDs();
					
					for (int scenarioIndex = 0; scenarioIndex < scenarioIDs.Count; scenarioIndex++)
					{
						((IAlternativeField)geometryRefNodeField).ActiveAlternativeID = scenarioIDs[scenarioIndex];
						IHmIDToObjectDictionary dictionary = (IHmIDToObjectDictionary)geometryRefNodeField.GetValues();
						((IGeometryReferenceNodeField)geometryRefNodeField).RefreshReferenceNodes(dictionary);
					}
				}
			}
		}

		#endregion //UpdateReferenceNodeCaches

		#region GetBoundingBox

		/// <summary>
		/// Performs a complete scan of the domainDataSet and returns the bounding GeometryPoints of the domain.
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="alternativeID"></param>
		/// <param name="refreshScaledValues">
		/// true to update any scaled geometry data cached in the database; false (or no argument) otherwise.
		/// Updating these cached values is a bottleneck that should only occur before the database is serialized.
		/// </param>
		/// <returns>A 2-element array of GeometryPoints, the first being the bounding minimum, the second being the bounding maximum.</returns>
		public static GeometryPoint[] GetBoundingBox(IDomainDataSet domainDataSet, int alternativeID, bool refreshScaledValues)
		{
			// Sentinels so that the first coordinate seen replaces them; with no geometry at all
			// the box comes back inverted, min at double.MaxValue and max at double.MinValue.
			GeometryPoint minPoint = new GeometryPoint(double.MaxValue, double.MaxValue);
			GeometryPoint maxPoint = new GeometryPoint(double.MinValue, double.MinValue);

			DomainElementTypeCollection domainElementTypeCollection = domainDataSet.DomainDataSetType().DomainElementTypes(false);
			int alternativeTypeID = domainDataSet.AlternativeTypeID(alternativeID);

			for (int elementTypeIndex = 0; elementTypeIndex < domainElementTypeCollection.Count; elementTypeIndex++)
			{
				// Each element type's geometry field is read for the given alternative and its
				// alternative type.
				IField currentGeometryField = domainDataSet.FieldManager.AlternativeField("HMIGeometry", alternativeTypeID, domainElementTypeCollection[elementTypeIndex].Id, alternativeID);
				IHmIDToObjectDictionary values = (IHmIDToObjectDictionary)currentGeometryField.GetValues();
				IDictionaryEnumerator valuesEnumerator = values.GetEnumerator();
				switch (domainElementTypeCollection[elementTypeIndex].DomainElementShapeType())
				{
					case DomainElementShapeType.Point:
					case DomainElementShapeType.DirectedNode:
						{
							while (valuesEnumerator.MoveNext())
							{
								GeometryPoint point = (GeometryPoint)valuesEnumerator.Value;
								minPoint.X = Math.Min(minPoint.X, point.X);
								minPoint.Y = Math.Min(minPoint.Y, point.Y);
								maxPoint.X = Math.Max(maxPoint.X, point.X);
								maxPoint.Y = Math.Max(maxPoint.Y, point.Y);
							}
						}
						break;
					case DomainElementShapeType.Polyline:
					case DomainElementShapeType.Lateral:
						// Cached scaled lengths are refreshed before the points are scanned, and
						// only when asked, since that refresh is costly.
						if (refreshScaledValues)
							((IGeometryPolylineField)currentGeometryField).RefreshScaledLengths(values);
						while (valuesEnumerator.MoveNext())
						{
							GeometryPoint[] points = (GeometryPoint[])valuesEnumerator.Value;
							for (int pointIndex = 0; pointIndex < points.Length; pointIndex++)
							{
								minPoint.X = Math.Min(minPoint.X, points[pointIndex].X);
								minPoint.Y = Math.Min(minPoint.Y, points[pointIndex].Y);
								maxPoint.X = Math.Max(maxPoint.X, points[pointIndex].X);
								maxPoint.Y = Math.Max(maxPoint.Y, points[pointIndex].Y);
							}
						}
						break;
					case DomainElementShapeType.ReferenceNode:
						if (refreshScaledValues)
							((IGeometryReferenceNodeField)currentGeometryField).RefreshReferenceNodes(values);
						while (valuesEnumerator.MoveNext())
						{
							GeometryPoint point = (GeometryPoint)valuesEnumerator.Value;
							minPoint.X = Math.Min(minPoint.X, point.X);
							minPoint.Y = Math.Min(minPoint.Y, point.Y);
							maxPoint.X = Math.Max(maxPoint.X, point.X);
							maxPoint.Y = Math.Max(maxPoint.Y, point.Y);
						}
						break;
					case DomainElementShapeType.Polygon:
						if (refreshScaledValues)
							((IGeometryPolygonField)currentGeometryField).RefreshScaledAreas(values);
						while (valuesEnumerator.MoveNext())
						{
							GeometryPoint[][] polygon = (GeometryPoint[][])valuesEnumerator.Value;
							// Only scan the outer polygon, inner rings are holes and can't be bigger than the outer ring
							if (polygon.Length != 0)
							{
								for (int pointIndex = 0; pointIndex < polygon[0].Length; pointIndex++)
								{
									minPoint.X = Math.Min(minPoint.X, polygon[0][pointIndex].X);
									minPoint.Y = Math.Min(minPoint.Y, polygon[0][pointIndex].Y);
									maxPoint.X = Math.Max(maxPoint.X, polygon[0][pointIndex].X);
									maxPoint.Y = Math.Max(maxPoint.Y, polygon[0][pointIndex].Y);
								}
							}
						}
						break;
				}
			}

			// Index 0 is the minimum corner, index 1 the maximum.
			return new GeometryPoint[]{minPoint, maxPoint};
		}

		#endregion // GetBoundingBox

		#region SerializationHelpers

		/// <summary>
		/// Gives the points ordered from the polyline start: the same array when already so,
		/// otherwise a reversed copy, leaving the input untouched.
		/// </summary>
		private static GeometryPoint[] GetArrayOrderedFromStart(GeometryPoint[] array, bool isCurrentlyFromStart)
		{
			if(isCurrentlyFromStart) return array; // PerfTweak
			GeometryPoint[] tempGeometryPoints = array;
			array = new GeometryPoint[tempGeometryPoints.Length];
			for (int pointIndex = 0; pointIndex < tempGeometryPoints.Length; pointIndex++)
			{
				array[pointIndex] = tempGeometryPoints[tempGeometryPoints.Length - 1 - pointIndex];
			}
			return array;
		}

		/// <summary>
		/// Writes the byte-order flag and the 4-byte geometry type, advancing pBytes by
		/// ByteHeaderSize.
		/// </summary>
		private unsafe static void WriteByteHeader(wkbGeometryType gt, ref byte* pBytes)
		{
			*pBytes = (byte)ByteOrder; pBytes++;
			*(int*)pBytes = (int)gt; pBytes += 4;
		}

		
		/// <summary>
		/// Checks the byte-order flag against ByteOrder and the geometry type against the expected
		/// one, throwing ArgumentException on a mismatch, and leaves pBytes just after the header.
		/// </summary>
		private unsafe static void ReadByteHeader(wkbGeometryType geometryType, ref byte* pBytes)
		{
			if (*pBytes != (int) ByteOrder)
			{
				throw new ArgumentException(TextManager.Current["ex_InvalidByteOrder"]);
			}
			pBytes++;

			// Compares the leading byte of the 4-byte type field, then skips all four bytes.
			uint gt = *pBytes;
			pBytes += 4;

			if (gt != (int) geometryType)
			{
                throw new ArgumentException(TextManager.Current["ex_InvalidGeometryType"]);
			}
		}

		/// <summary>
		/// Throws when fewer than requiredLength bytes remain after current, counting from the
		/// start of bytes.
		/// </summary>
		private unsafe static void CheckRemainingLength(byte[] bytes, byte* start, byte* current, long requiredLength)
		{
			if (requiredLength > bytes.Length - (current - start))
			{
				throw new ArgumentOutOfRangeException("bytes");
			}
		}

		/// <summary>
		/// Must match the bytes written by WriteByteHeader.
		/// </summary>
		private static int ByteHeaderSize	{ get { return 5; } } // 1 byte + 4 bytes
		private static wkbByteOrder ByteOrder { get { return wkbByteOrder.wkbNDR; } }

		// PQ = Vector from segment start to end point
		// PR = Vector from segment start to comparison point
		private static double GetReferenceNodeLocationData(GeometryPoint p, GeometryPoint q, GeometryPoint r,
			double PQLength, out double offsetDistance, out bool offsetToLeft)
		{
			// Argument roles are swapped relative to their names: q is the segment start and p its
			// end, so PQ runs start to end and PR runs start to r.
			GeometryPoint PQ = new GeometryPoint(p.X - q.X, p.Y - q.y);
			GeometryPoint PR = new GeometryPoint(r.X - q.X, r.Y - q.y);

			double dotProduct = PQ.X * PR.X + PQ.Y * PR.Y;
			// Scalar projection of PR onto PQ; e.g. PQ=(10,0), PR=(4,3) gives 40/100 = 0.4, so ket
			// = (4,0).
			double offset = dotProduct / (PQLength * PQLength);
			GeometryPoint ket = new GeometryPoint(PQ.X * offset, PQ.Y * offset);

			double multiplier = dotProduct >= 0 ? 1 : -1;
			double distancePQtoKet = GeometryLibrary.GetDistance(ket.X, ket.Y, 0, 0);

			// cross product determines which of the perpendiculars PQ/PR is on
			double crossProduct = PQ.X * PR.Y - PQ.Y * PR.X;
			// A positive cross product puts r to the left of the segment's direction.
			offsetToLeft = crossProduct >= 0;

			// Perpendicular distance from r to the segment's line: the part of PR that is not
			// along PQ, e.g. |(0,3)| = 3.
			offsetDistance = GeometryLibrary.GetDistance(0, 0, PR.X - ket.X, PR.Y - ket.Y);

			return multiplier * distancePQtoKet;
		}

		/// <summary>
		/// Straight-line distance, used as the offset when a vertex rather than a segment is the
		/// closest match.
		/// </summary>
		private static double GetReferenceNodeDistanceFromEndPoint(GeometryPoint endPoint, GeometryPoint refNodePoint)
		{
			return GeometryLibrary.GetDistance(endPoint.X, endPoint.Y, refNodePoint.X, refNodePoint.Y);
		}

		#endregion // SerializationHelpers
	}
}
