/// <summary>
/// Two integration methods for the engine, valued 0 and 1.
/// </summary>
public enum CivilStormDynamicEngine_IntegrationMethodEnum
{
	 ModifiedEulerType = 0,
	 PicardIterationsType = 1,
}
