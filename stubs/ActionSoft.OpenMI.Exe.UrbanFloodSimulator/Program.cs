// Stand-in for the outside urban-flood simulator program (started by 112's UrbanFloodNumericalEngine
// in the folder of the run's NOMFICH.inp). The simulator is not to be had here: the stand-in makes
// no run and writes no results; it says so and exits with 1, so the engine reports the failed run.
using System;

namespace UrbanFloodSimulator
{
    static class Program
    {
        static int Main(string[] args)
        {
            Console.Error.WriteLine("The urban flood simulator is not available in this build: no run was made in " + Environment.CurrentDirectory + ".");
            return 1;
        }
    }
}
