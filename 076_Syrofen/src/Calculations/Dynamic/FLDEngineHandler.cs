/*
 * Declares a callback that receives a System.Diagnostics process object.
 */
using System.Diagnostics;

namespace Syrofen.Calculations.Dynamic
{
    public delegate void FLDEngineHandler(Process process);
}
