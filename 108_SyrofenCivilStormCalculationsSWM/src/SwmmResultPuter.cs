/*
 * Declares a flags enum of cached result kinds, one bit each so they can combine, and an engine
 * interface whose calls each return an int; Step takes its time by reference.
 */
using Syrofen.Framework;
using Syrofen.Support.Support;
using System;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    [Flags]
    public enum SWMMCachedDataTypes
    {
        MaxRENDATIA = 0x1,
        EverFlooded = 0x2
    }

    public interface ISwmmPuter
    { 
        int Open(
            string inpFile,
            string rptFile,
            string outputFile);

        int Close();

        int Start(bool flag);

        int End();

        int Run(
            string inpFile,
            string rptFile,
            string outputFile);

        int Report();

        int Step(ref double time);
    }
}
