using System;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    ///<summary>
    ///This enumeration indicates the status of an element.
    ///</summary>
    [FlagsAttribute]
    public enum ElementStatus
    {   
        /// <summary>
        /// the element is flooded. Flood indicates a surcharge over the rim of the exit hole.
        /// </summary>
        IsFlooded                 = 0x0001,
        /// <summary>
        /// Flags combine bitwise. Each member uses a separate bit, so a section can carry several
        /// statuses at once.
        /// </summary>
        IsNotConverging           = 0x0002,
        IsSuperCritical           = 0x0004,
        IsPossibleHydraulicJump   = 0x0008,
        IsSurcharged              = 0x0010,
        IsDry                     = 0x0020,   //The section's discharge is less than 0.
        IsOverflowing             = 0x0040,   //An inflow component is working at full capacity and is diverting excess flow to a designated external outlet.
    }
}
