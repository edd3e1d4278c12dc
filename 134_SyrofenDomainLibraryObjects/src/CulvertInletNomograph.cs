/*
 * Seven culvert inlet nomograph choices, with implicit values counting up from zero.
 */
namespace Syrofen.Domain.LibraryObjects
{
    public enum CulvertInletNomograph
    {
        Nomograph1,
        Nomograph2,
        Nomograph3,
        /// <summary>
        /// Implicit value 3, so Nomograph4 below is 5.
        /// </summary>
        NomographA,
        NomographB,
        Nomograph4,
        Nomograph5
    }
}
