namespace Syrofen.Mapping.Support
{
	// IMPORTANT: Do not change the order of elements
	public enum StartOrStop { Start, Stop}

}
