/*
 * Declares how a library builder turns a source and a schema version into library Guids, builds
 * library objects over a cache data broker, and releases a source; callers can attach a
 * message-question handler.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;

namespace Syrofen.Domain.LibraryObjects
{
    public interface IEngineeringLibraryBuilder
    {
        IEngineeringLibrary NewEngineeringLibrary(Guid guid, SchemaVersion schemaVersion, IEngineeringLibraryCacheDataBroker broker);
        Guid GetEngineeringLibraryGuid(string source, SchemaVersion schemaVersion);
        Guid CreateEngineeringLibrary(string source, SchemaVersion schemaVersion);
        string EngineeringLibraryTypeName { get; }
        IMessageQuestionHandler MessageQuestionHandler { get; set; }
        void Release(string source);
        SchemaVersion ProcessSchema(SchemaVersion schemaVersion);
    }
}
