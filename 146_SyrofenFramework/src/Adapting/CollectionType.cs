namespace Syrofen.Framework.Adapting
{
	public enum CollectionType
	{
		Standard,
		SpecialStandard,
		Enumerated,
		EmbeddedStandard
	} 
}
