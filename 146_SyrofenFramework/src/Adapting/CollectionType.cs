namespace Syrofen.Framework.Adapting
{
	public enum CollectionType
	{
		Standard,
		SpecialStandard,
		Enumerated,
		EmbeddedStandard,
		// A collection whose rows are kept in order (204's water quality result curve); numbered away from the others.
		Sorted = 20470
	} 
}
