/*
 * Defines a transformation between two spatial references, Source and Target, each exposed as a
 * property and a Get/Set pair. CanConvert and CanConvertInverse report whether each direction is
 * available. Convert, ConvertInverse and ConvertDirection take the IOgcCoordinate to act on and
 * return a one-byte bool. IsCoordinateTransformationEquivalentTo compares this transformation with
 * another.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("F42A32FC-9C83-447C-AD6D-E4198F73D779")]
    public interface IOgcCoordinateTransformation : IOgcDescribedObject
    {
        IOgcSpatialReference Target
        {
            get;
            set;
        }

        IOgcSpatialReference GetTarget();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetTarget(IOgcSpatialReference target);

        IOgcSpatialReference Source
        {
            get;
            set;
        }

        IOgcSpatialReference GetSource();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetSource(IOgcSpatialReference source);


        [return: MarshalAs(UnmanagedType.U1)]
        bool CanConvert();
        
        [return: MarshalAs(UnmanagedType.U1)]
        bool CanConvertInverse();

        [return: MarshalAs(UnmanagedType.U1)]
        bool Convert (IOgcCoordinate point);

        [return: MarshalAs(UnmanagedType.U1)]
        bool ConvertInverse (IOgcCoordinate point);

        /// <summary>
        /// Declared unsafe because it takes a raw double pointer. Callers need an unsafe context,
        /// and a managed array must be pinned with fixed so that its memory stays put during the
        /// call.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe bool ConvertDirection (double* direction, IOgcCoordinate point);
    
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsCoordinateTransformationEquivalentTo (IOgcCoordinateTransformation transfo);
    }
}
