using System;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// The angles between lines, and where a line drawn at a given angle meets another.
	/// </summary>
	public sealed partial class MathLibrary
	{
		/// <summary>
		/// The angle at the vertex between the lines to the two points, in degrees from 0 to 180;
		/// 0 when either line has no length.
		/// </summary>
		public static double CalculateAngleBetweenLines(GeometryPoint apoint1, GeometryPoint apointVertex, GeometryPoint apoint2)
		{
			double x1 = apoint1.X - apointVertex.X;
			double y1 = apoint1.Y - apointVertex.Y;
			double x2 = apoint2.X - apointVertex.X;
			double y2 = apoint2.Y - apointVertex.Y;
			if ((x1 == 0 && y1 == 0) || (x2 == 0 && y2 == 0))
			{
				return 0;
			}
			return RadiansToDegrees(Math.Abs(Math.Atan2(x1 * y2 - y1 * x2, x1 * x2 + y1 * y2)));
		}

		/// <summary>
		/// The two points where lines through the given point meet the (endless) line through
		/// start and stop at the given angle (radians): the one ahead in the line's direction, and
		/// its mirror behind the foot of the perpendicular. A point on the line gives itself twice.
		/// </summary>
		public static void CalculateIntersectingLinesGivenAnAngle(GeometryPoint apointStart, GeometryPoint apointStop, GeometryPoint apoint,
			double adoubleAngleInRadians, out GeometryPoint apointMain, out GeometryPoint apointCut)
		{
			double length = CalculateLineLength(apointStart, apointStop);
			if (length == 0)
			{
				apointMain = apointCut = apointStart;
				return;
			}

			double ux = (apointStop.X - apointStart.X) / length;
			double uy = (apointStop.Y - apointStart.Y) / length;

			// The foot of the perpendicular from the point, and the point's distance from the line.
			double along = (apoint.X - apointStart.X) * ux + (apoint.Y - apointStart.Y) * uy;
			GeometryPoint foot = new GeometryPoint(apointStart.X + ux * along, apointStart.Y + uy * along);
			double distance = Math.Abs((apoint.X - apointStart.X) * uy - (apoint.Y - apointStart.Y) * ux);

			double tangent = Math.Tan(adoubleAngleInRadians);
			double offset = tangent == 0 ? 0 : distance / tangent;

			apointMain = new GeometryPoint(foot.X + ux * offset, foot.Y + uy * offset);
			apointCut = new GeometryPoint(foot.X - ux * offset, foot.Y - uy * offset);
		}
	}
}
