/*
 * Two-valued enum naming which culvert inlet equation form applies.
 */
namespace Syrofen.Domain.LibraryObjects
{
    public enum CulvertInletEquationForm
    {
        Form1,
        Form2
    }
}
