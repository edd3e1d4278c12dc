/*
 * Turns an element id into its full display string.
 */
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
	public interface IFieldFormatter
	{
		string GetFullDisplayValue(int elementId);
	}
}
