/*
 * Supplies a NumericFormatterFormModel on demand through one parameterless method.
 */
namespace Syrofen.Framework.Application
{
    public interface INumericFormatterFormModelProvider
    {
        NumericFormatterFormModel FormModel();
    }
}
