/*
 * Exposes a single settable additional infiltration flow value.
 */
namespace Syrofen.Hydraulics.Infiltration
{
    public interface IInfiltrationLoadType
    {
        double InfiltrationAdditionalFlow { get; set; }
    }
}
