/*
 * Selects one of two culvert equation forms, numbered 0 and 1.
 */
namespace Syrofen.StormSewer
{
    public enum CulvertEquationFormEnum
    {
        CulvertForm1Type = 0,
        CulvertForm2Type = 1,
    }
}
