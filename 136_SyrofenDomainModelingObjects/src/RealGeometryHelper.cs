/*
 * Serializes 3D points to and from byte arrays that start with a 5-byte header: one version byte
 * that must equal CURRENT_VERSION, then a 4-byte geometry type. A single point follows as the raw
 * GeometryPoint3D struct. A point list follows as a 4-byte count and then that many structs, all
 * in the machine's native memory layout. Coordinates are converted from working to storage units
 * on write and back on read; the overloads without units use feet for both, so no conversion
 * happens.
 */
using System;
using System.Runtime.CompilerServices;

using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Domain.ModelingObjects
{
    public static class RealGeometryHelper
    {
        private const byte CURRENT_VERSION = 1;

        private static int HEADER_SIZE
        {
            get
            {
                return 1 + 4;
            }

        }

        /// <summary>
        /// Checks the version, then the geometry type, and leaves the pointer just past the header
        /// so the caller reads the payload from there; the pointer is passed by ref so the caller
        /// sees the advance.
        /// </summary>
        private unsafe static void ReadHeader(ref byte* bytes, wkbGeometryType geomType)
        {
            if (*bytes != CURRENT_VERSION)
                throw new ArgumentException(TextManager.Current["ex_InvalidRealGeometryVersion", new string[0]]);
            bytes++;
            uint type = *bytes;
            bytes += sizeof(uint);

            if (type != (uint)geomType)
                throw new ArgumentException(TextManager.Current["ex_InvalidGeometryType", new string[0]]);
        }

        private unsafe static void WriteHeader(ref byte* bytes, wkbGeometryType geomType)
        {
            *bytes = CURRENT_VERSION;
            bytes++;
            *(int*)bytes = (int)geomType;
            bytes += sizeof(uint);
        }

        public unsafe static GeometryPoint3D ReadPoint(byte[] bytes, Unit storageUnit, Unit workingUnit)
        {
            GeometryPoint3D point = GeometryPoint3D.Empty;
            if (bytes != null)
            {
                // Rejects buffers too short to hold the header and one point before any pointer
                // read.
                if (bytes.Length < HEADER_SIZE + sizeof(GeometryPoint3D))
                    throw new ArgumentOutOfRangeException("bytes");
                fixed (byte* bytesP = bytes)
                {
                    byte* b = bytesP; ReadHeader(ref b, wkbGeometryType.wkbPoint); point = *(GeometryPoint3D*)b;
                }
            }

            // A null buffer yields GeometryPoint3D.Empty, which still goes through the unit
            // conversion.
            return ConvertPnt(point, storageUnit, workingUnit);
        }

        private static GeometryPoint3D ConvertPnt(GeometryPoint3D point, Unit fromUnit, Unit toUnit)
        {
            // Compares the units' enum values, so equal units skip conversion and return the point
            // unchanged.
            if (fromUnit.EnumValue == toUnit.EnumValue)
                return point;

            return new GeometryPoint3D()
            {
                X = toUnit.ConvertFrom(point.X, fromUnit),
                Y = toUnit.ConvertFrom(point.Y, fromUnit),
                Z = toUnit.ConvertFrom(point.Z, fromUnit),
            };
        }

        public static GeometryPoint3D ReadPoint(byte[] bytes)
        {
            return ReadPoint(bytes, Unit.Feet, Unit.Feet);
        }

        public unsafe static byte[] WritePoint(GeometryPoint3D point, Unit storageUnit, Unit workingUnit)
        {
            // Converts from working to storage units before writing, the reverse of what ReadPoint
            // does.
            point = ConvertPnt(point, workingUnit, storageUnit);
            byte[] bytes = new byte[HEADER_SIZE + sizeof(GeometryPoint3D)];
            fixed (byte* b = bytes)
            {
                byte* b2 = b;
                WriteHeader(ref b2, wkbGeometryType.wkbPoint);
                *(GeometryPoint3D*)b2 = point;
            }
            return bytes;
        }

        public static byte[] WritePoint(GeometryPoint3D point)
        {
            return WritePoint(point, Unit.Feet, Unit.Feet);
        }

        public unsafe static GeometryPoint3D[] ReadPoints(byte[] bytes, wkbGeometryType elementType, Unit storageUnit, Unit workingUnit)
        {
            if (bytes != null)
            {
                // This check covers only the header and the count; the count itself is checked
                // against the remaining length below.
                if (bytes.Length < HEADER_SIZE + sizeof(uint))
                    throw new ArgumentOutOfRangeException("bytes");
                fixed (byte* bytesP = bytes)
                {
                    byte* b = bytesP;
                    ReadHeader(ref b, elementType);
                    uint numPts = *(uint*)b;
                    b += sizeof(uint);

                    // Number of whole points the remaining bytes can hold. With S =
                    // sizeof(GeometryPoint3D), a 9 + 2·S byte buffer gives maxPts 2, so a stored
                    // count of 3 throws instead of reading past the array.
                    uint maxPts = (uint)((bytes.Length - HEADER_SIZE - sizeof(uint)) / sizeof(GeometryPoint3D));
                    if (numPts > maxPts)
                        throw new ArgumentOutOfRangeException("bytes");

                    GeometryPoint3D[] points = new GeometryPoint3D[numPts];
                    GeometryPoint3D* points2 = (GeometryPoint3D*)b;
                    for (int i = 0; i < numPts; i++)
                    {
                        points[i] = ConvertPnt(*points2, storageUnit, workingUnit);
                        points2++;
                    }
                    return points;
                }
            }
            // A null buffer reads as an empty array, never null.
            return new GeometryPoint3D[0];
        }

        public static GeometryPoint3D[] ReadPoints(byte[] bytes, wkbGeometryType elementType)
        {
            return ReadPoints(bytes, elementType, Unit.Feet, Unit.Feet);
        }

        public unsafe static byte[] WritePoints(GeometryPoint3D[] points, wkbGeometryType elementType, Unit storageUnit, Unit workingUnit)
        {
            // Null points give a null buffer, which ReadPoints reads back as an empty array.
            if (points == null)
                return null;

            // For example, three points take 5 + 4 + 3·S bytes, where S = sizeof(GeometryPoint3D).
            byte[] bytes = new byte[HEADER_SIZE + sizeof(uint) + points.Length * sizeof(GeometryPoint3D)];
            fixed (byte* b = bytes)
            {
                byte* b2 = b;
                WriteHeader(ref b2, elementType);
                *(int*)b2 = points.Length;
                b2 += sizeof(int);

                GeometryPoint3D* pnts = (GeometryPoint3D*)b2;
                for (int i = 0; i < points.Length; i++)
                {
                    *pnts = ConvertPnt(points[i], workingUnit, storageUnit);
                    pnts++;
                }
            }
            return bytes;
        }

        public static byte[] WritePoints(GeometryPoint3D[] points, wkbGeometryType elementType)
        {
            return WritePoints(points, elementType, Unit.Feet, Unit.Feet);
        }
    }
}
