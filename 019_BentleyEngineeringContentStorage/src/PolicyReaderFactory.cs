/*
 * Chooses which PolicyReader builds a storage's Policy. The storage's runtime type is mapped to a
 * KnownECStorageType, and each known type gets its own reader class, while anything else falls
 * back to the base PolicyReader. The single-argument overload passes a null class, which gives a
 * storage-level policy.
 */
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Storage
{
    internal static class PolicyReaderFactory
    {
        internal static PolicyReader CreatePolicyReader(IECStorage ecStorage)
        {
            return CreatePolicyReader(ecStorage, null);
        }

        internal static PolicyReader CreatePolicyReader(IECStorage ecStorage, IECClass ecClass)
        {
            Geospatial.Support.ArgumentChecker.ThrowIfNull(ecStorage, "ecStorage");

            // Resolution compares the full type name exactly, so a subclass of a known storage
            // type resolves to Unknown and gets the base reader.
            KnownECStorageType knownStorageType = KnownECStorageTypeHelper.ResolveKnownECStorageType(ecStorage);

            switch (knownStorageType)
            {
                case KnownECStorageType.EsriFileGeodatabase:
                    return new EsriFileGeodatabasePolicyReader(ecStorage, ecClass);

                case KnownECStorageType.Gml:
                    return new GMLPolicyReader(ecStorage, ecClass);

                case KnownECStorageType.Ogr:
                    return new OgrPolicyReader(ecStorage, ecClass);

                case KnownECStorageType.SqlServer:
                    return new SqlServerPolicyReader(ecStorage, ecClass);

                case KnownECStorageType.Oracle:
                    return new OraclePolicyReader(ecStorage, ecClass);

                case KnownECStorageType.Wfs:
                    return new WFSPolicyReader(ecStorage, ecClass);

                case KnownECStorageType.Xfm:
                    return new XfmPolicyReader(ecStorage, ecClass);

                // Unknown, and any value outside the enum, both get the base reader, which reports
                // capabilities from the implemented interfaces and its own defaults.
                case KnownECStorageType.Unknown:
                default:
                    return new PolicyReader(ecStorage, ecClass);
            }
        }
    }
}
