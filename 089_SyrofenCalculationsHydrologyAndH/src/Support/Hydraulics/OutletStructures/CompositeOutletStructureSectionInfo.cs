/*
 * Holds counts, a list of long offsets and four integer index values for a composite outlet
 * structure section. It does no reading or checking of its own.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.OutletStructures
{
    public class CompositeOutletStructureSectionInfo
    {
       public CompositeOutletStructureSectionInfo ()
       {
           // Offsets is created here and has a private setter, so it is never null and callers add
           // to this one list.
           Offsets = new List<long>();
       }

        public int nTailwater { get; set; }

        public int nHeadwater { get; set; }

        public int nStructures { get; set; }

        public int nConnectivity { get; set; }

        public IList<long> Offsets { get; private set; }

        public int DataOffsetIndex { get; set; }

        public int ConnectivityOffsetIndex { get; set; }

        public int StartRatingTableOffsetIndex { get; set; }

        public int StartStructureOffsetIndex { get; set; }
    }
}
