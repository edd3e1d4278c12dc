/*
 * Two product filter choices, each carrying display text in a Description attribute.
 */
using System.ComponentModel;

namespace Syrofen.Framework.Adapting
{
    public enum ProductFilterFormat
    {
        [Description("Active Solver")]
        ActiveSolver,

        [Description("Current Product")]
        CurrentProduct,

    }
}
