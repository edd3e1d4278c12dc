/*
 * Declares a delegate that takes an old value and returns its replacement.
 */
namespace Syrofen.Domain.ModelingObjects
{
    public delegate object DataTransformationHandler(object oldValue);
}
