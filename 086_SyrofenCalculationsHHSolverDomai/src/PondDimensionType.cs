namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Which pond dimension is targeted; None is 0 and the others are numbered explicitly.
	/// </summary>
	public enum PondDimensionType
	{
        None = 0,
		PondDepth = 1,
		PondArea = 2,
		PipeLength = 3,
		PipeDiamter = 4,
		// Other names the H&H solver (085) uses.
		NotUsed = None, RequiredDepth = PondDepth, RequiredArea = PondArea, RequiredPipeLength = PipeLength,
		RequiredPipeDiameter = PipeDiamter
	}
}
