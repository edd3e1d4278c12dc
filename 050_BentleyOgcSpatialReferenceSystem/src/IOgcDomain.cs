/*
 * Defines a domain as a described object with a Use string, exposed as a property and a Get/Set
 * pair, and an IsDefined check that returns a one-byte bool.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("AB5A6957-6902-4E08-8F5E-706A0CD94352")]
    public interface IOgcDomain : IOgcDescribedObject
    {
        string Use
        {
            get;
            set;
        }

        string GetUse();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetUse(string use);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsDefined();
    }
}
