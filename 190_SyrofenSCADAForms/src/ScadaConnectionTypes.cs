/*
 * Holds two string constants naming SCADA connection types.
 */
namespace Syrofen.SCADA.Forms
{
    public struct ScadaConnectionTypes
    {
        public const string SCADA = "ScadaConnection";
        public const string CITECT = "CitectConnection";
    }
}
