/*
 * Defines a datum as a described object with three text attributes: origin description, epoch and
 * scope. Each is exposed as a property and a Get/Set pair whose setter returns a one-byte bool.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("87011E6A-5342-4D47-8D62-BC5DABC40BFB")]
    public interface IOgcDatum :
        IOgcDescribedObject
    {
        string OriginDescription
        {
            get;
            set;
        }

        string GetOriginDescription();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetOriginDescription(string pi_rOriginDescription);

        /// <summary>
        /// Epoch is a string, so this contract imposes no numeric format or range on it.
        /// </summary>
        string Epoch
        {
            get;
            set;
        }

        string GetEpoch();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetEpoch(string pi_rEpochDescription);

        string Scope
        {
            get;
            set;
        }

        string GetScope();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetScope
        (
		    string pi_rScope			//  Reference to identify what the datum is applicable to.
        );
    }
}
