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
		// Other names the mapping part (173) uses.
		ID_Label = IdLabel, ID_Only = IdOnly, Label_Only = LabelOnly,
		// Other names the reports (222) use.
		IDAndLabel = IdLabel, ID = IdOnly, Label = LabelOnly,
		// Other names the custom report editor (223) uses.
		ElementID = IdOnly, ElementLabel = LabelOnly,
		Index = 3,
	}
}
