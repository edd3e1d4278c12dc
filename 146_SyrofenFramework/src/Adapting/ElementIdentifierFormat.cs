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
	}
}
