namespace Syrofen.Domain.ModelingObjects.Water.SCADAConnect
{
	/// <summary>
	/// Written for this build (declared nowhere; 217's SCADA simulator tree names it): the values of the
	/// EPANET calculation options' shutdown type, which the simulator's shutdowns node checks and
	/// unchecks (217's SCADA highlighting library reads 1 as shutdowns on).
	/// </summary>
	public enum ShutdownTypes
	{
		NoAction = 0,
		Shutdown = 1
	}
}
