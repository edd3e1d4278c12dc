namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Marks a field definition whose text value holds a color, so grids show it as a color cell.
	/// </summary>
	public interface IStringColorFieldDefinition
	{
	}
}
