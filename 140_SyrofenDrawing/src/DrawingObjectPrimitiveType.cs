namespace Syrofen.Drawing
{
	/// <summary>
	/// Element type IDs of layers that hold drawing primitives rather than network elements, as
	/// the layer searches of the drawing test them: the text layer (the non-domain text layer)
	/// and the layer of open channels, which are drawn as lines but may not be split.
	/// </summary>
	public enum DrawingObjectPrimitiveType
	{
		TextLayer = NonDomainElementTypes.Text,
		OpenChannelLayer = -6
	}
}
