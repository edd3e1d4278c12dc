namespace Syrofen.Domain.ModelingObjects.Water
{
	/// <summary>
	/// Field names of the water pump element that the pump curve actions (217) read.
	/// </summary>
	public static class Pump
	{
		public const string Field_PumpDefinitionID = "Physical_PumpDefinitionID";
	}
}
