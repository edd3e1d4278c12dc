namespace Syrofen.Domain.ModelingObjects.Water.SCADAConnect
{
	/// <summary>
	/// The values of the EPANET calculation options' shutdown type, which 217's SCADA simulator tree
	/// names and its shutdowns node checks and unchecks (217's SCADA highlighting library reads 1 as
	/// shutdowns on).
	/// </summary>
	public enum ShutdownTypes
	{
		NoAction = 0,
		Shutdown = 1
	}
}
