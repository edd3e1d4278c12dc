namespace Syrofen.Calculations.StormSewer
{
	/// <summary>
	/// The warning codes of a sewer design that the engine loader turns into user notifications
	/// (DesignWarning.WarningType). They follow the codes of 084's DesignWarningTypes, which the
	/// storm designer gives, so that the two sets never meet.
	/// </summary>
	public static class DesignWarningType
	{
		public const int BelowCriticalVelocity = 100;
		public const int BelowMinimumVelocity = 101;
		public const int BelowCriticalDepth = 102;
		public const int MaximumFrictionSlope = 103;
		public const int NoOutputDepthDueToCriticalFlow = 104;
		public const int NoOutputDepthDueToFullFlow = 105;
		public const int InvertElevationError = 106;
		public const int InfeasibleStartingCriticalSituation = 107;
		public const int FlowProfileError = 108;
		public const int NormalDepthBelowCriticalDepth = 109;
		public const int TractiveStressBelowCriticalDepth = 110;
		public const int NoInterMediateRENDATIALine = 111;
		public const int InterMediateRENDATIAIsSmallerLine = 112;
		public const int FlowTooSmallInPipeMatch = 113;
	}
}
