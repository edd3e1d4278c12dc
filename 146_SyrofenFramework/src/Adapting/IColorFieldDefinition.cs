/*
 * Field definition that exposes the display format used for its colour values.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IColorFieldDefinition
	{
		ColorDisplayFormat ColorDisplayFormat { get;}
	}
}
