namespace Syrofen.Framework.Adapting
{
	public enum ElementIdentifierFormat 
	{
		/// <summary>
		/// Explicit values allow storage as integers.
		/// </summary>
		IdLabel = 0,
		IdOnly = 1,
		LabelOnly = 2,
		Index = 3,
		// The format the water element results table (217) asks its reference choices for; no option offers it, so labels show as IdLabel does.
		LabelDescription = 21700,
	}
}
