using System;

namespace Syrofen.Mapping.Support
{
    /// <summary>
    /// Determines which member of the profile element type to index: Start, Stop, Intermediates, or All.
    /// </summary>
	[Flags]
    public enum IndexActionType
    {
		/// <summary>
		///  All elements within the profile
		/// </summary>
        All = 0x800,        //2048
		/// <summary>
		///  The first node within the profile
		/// </summary>
        Start = 0x1000,      //4096
		/// <summary>
		///  The last node within the profile
		/// </summary>
        End = 0x2000,        //8192
		/// <summary>
		///  All elements within the profile between the endpoints.
		/// </summary>
        Intermediates = 0x4000,  //16384
        // No index, and the drawing domain's (142) updates of the label, input and result indexes.
        NoIndex = 0, UpdateLabelIndex = 0x8000, UpdateInputIndex = 0x10000, UpdateResultIndex = 0x20000
    }
}
