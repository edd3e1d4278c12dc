using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Water
{
	/// <summary>
	/// Has only a private constructor, so it cannot be created from outside.
	/// </summary>
	internal class WaterFieldDataChanger
	{
		private WaterFieldDataChanger()
		{
		}
	}
}
