/*
 * Declares an enum that chooses whether mapped support elements are reused or created fresh.
 */
namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public enum MapMethod
    {
        OverrideElement,
        CreateAndCopy
    }
}
