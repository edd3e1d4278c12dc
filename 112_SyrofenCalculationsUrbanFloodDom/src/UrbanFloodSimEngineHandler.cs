/*
 * Declares a callback type that receives a simulator Process object.
 */
using System.Diagnostics;

namespace Syrofen.Calculations.UrbanFlood.Domain
{
    public delegate void UrbanFloodSimEngineHandler(Process process);
}
