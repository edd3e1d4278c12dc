/*
 * Defines the contract for a projection parameter: an IOgcQuantity that also carries a parameter
 * type, compares itself with another parameter, checks its own completeness and prints its state
 * to a TextWriter. Of the members declared here, only the ParameterType property and IsEqualTo
 * reach COM clients. The Get/Set pair, both IsComplete overloads and both PrintState overloads are
 * marked ComVisible(false), and every bool result is marshaled as one byte.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("B2855D39-63D5-4AAE-996F-6773990C4E9D")]
    public interface IOgcCartographicProjectionParameter : IOgcQuantity
    {
        IOgcCartographicProjectionParameterType ParameterType { get; set; }

        [ComVisible(false)]
        IOgcCartographicProjectionParameterType GetParameterType();
        [ComVisible(false)]
        [return: MarshalAs(UnmanagedType.U1)]
        bool SetParameterType(IOgcCartographicProjectionParameterType pi_rpType);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsEqualTo
        (
              IOgcCartographicProjectionParameter pi_rParameter
        );

        [return: MarshalAs(UnmanagedType.U1)]
        [ComVisible(false)]
        new bool IsComplete();

        [return: MarshalAs(UnmanagedType.U1)]
        [ComVisible(false)]
        new bool IsComplete(ArrayList pio_pErrors);

        [ComVisible(false)]
        void PrintState(TextWriter output);

        [ComVisible(false)]
        void PrintState
        (
            TextWriter output,
            string offset,
            [MarshalAs(UnmanagedType.U1)]bool shortForm
        );
    }
}
