using System;

namespace Syrofen.Hydraulics.HeadLossMethods
{
	public static class Hec22MomentumBasedHeadlossMethod
	{
		/// <summary>
		/// Flows are in cfs, velocities in ft/s, areas in ft^2 and angles in radians. The inlet and
		/// lateral components are projected onto the outlet axis by the cosine of their angles.
		/// </summary>
		public static double ComputeHeadloss(
			double outletFlowCFS, double outletVelocityFtPerSec, double outletPipeCxAreaFt2,
			double inletFlowCFS, double inletVelocityFtPerSec, double inletBendAngleThetaRad, double inflowCarrierPipeCxAreaFt2,
			double lateralFlowCFS, double lateralVelocityFtPerSec, double lateralBendAngleRad)
		{
			double Qs = outletFlowCFS;
			double Q1 = inletFlowCFS;
			double Qp = lateralFlowCFS;
			double V2 = outletVelocityFtPerSec;      //Outlet Velocity Ft Per Sec
			double V1 = inletVelocityFtPerSec;      //Inlet Velocity Ft Per Sec
			double Vp = lateralVelocityFtPerSec;     //Lateral Velocity Ft Per Sec
			// 64.348 is 2g in ft/s^2, which turns velocity into velocity head.
			double V22 = outletVelocityFtPerSec * outletVelocityFtPerSec / 64.348;	//velocity head exit
			double V12 = inletVelocityFtPerSec * inletVelocityFtPerSec / 64.348;    //velocity head entrance
			double cxAreaOutletPipe = outletPipeCxAreaFt2;	//Downstream (Exit) Area
			double cxArea1 = inflowCarrierPipeCxAreaFt2;	//Upstream (Entrance) Area
			double angleP = lateralBendAngleRad;			//Lateral Flow Angle
			double theta = inletBendAngleThetaRad;			//Upstream Flow Angle

			// 16.087 is g/2, so the momentum term is divided by g times the mean of the outlet and
			// inlet areas. The sign is discarded on return, so the result is never negative.
			double s1 = (Qs * V2 - Q1 * Math.Cos(theta) * V1 - Qp * Vp * Math.Cos(angleP)) / (16.087 * (cxAreaOutletPipe + cxArea1)) + V12 - V22;
			return Math.Abs(s1);
		}
	}
}
