/*
 * Declares a service that keeps library type information per product and version. It registers and
 * unregisters libraries by Guid, and lists libraries, type names and versions. It stores a type's
 * schema as a byte buffer, reads schema info for a requested version and upgrades existing
 * libraries. It extends the cache broker, so the same object also serves the per-Guid label,
 * source, notes and additional info.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{
    public interface IEngineeringLibraryServiceDataBroker : IEngineeringLibraryCacheDataBroker
    {
        Version CurrentSchemaVersion { get; set; }
        void DropEngineeringLibraryTypeInfo(string engineeringLibraryTypeName, HmiProductBeta[] products, Version version);
        Guid[] EngineeringLibraries(string engineeringLibraryTypeName, HmiProductBeta product, Version version);
        bool Exists(Guid aguid, HmiProductBeta product);
        string GetEngineeringLibraryTypeName(Guid guid, HmiProductBeta product, Version version);
        int GetEngineeringLibraryCount(HmiProductBeta product);
        string[] GetEngineeringLibraryTypes(HmiProductBeta product);
        Version[] GetVersionsInRegistrySorted(string engineeringLibraryTypeName, HmiProductBeta product);
        SchemaVersion GetSchemaInfo(string engineeringLibraryTypeName, HmiProductBeta product, Version requestedVersion);
        void UnRegisterLibrary(Guid aguid, HmiProductBeta product, Version version);
        /// <summary>
        /// Registration takes an array of products, while unregistration takes one product and a
        /// version.
        /// </summary>
        void RegisterEngineeringLibrary(Guid aguid, string source, string engineeringLibraryTypeName, HmiProductBeta[] products);
        void SetEngineeringLibraryTypeInfo(string engineeringLibraryTypeName, HmiProductBeta[] products, byte[] schemaBuffer);
        void UpgradeExistingLibraries(string engineeringLibraryTypeName, HmiProductBeta product);
        HmiProductBeta[] GetRegisteredProducts();
    }
}
