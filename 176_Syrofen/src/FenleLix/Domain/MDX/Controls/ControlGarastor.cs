/*
 * Declares an internal class with no base type and no members.
 */
namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    class ControlGarastor
    {
    }
}
