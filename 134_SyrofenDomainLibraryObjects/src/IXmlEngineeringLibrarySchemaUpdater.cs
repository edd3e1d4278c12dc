/*
 * Declares a per-type schema updater for XML library content that may prompt first and returns XML
 * as a string.
 */
using System;

namespace Syrofen.Domain.LibraryObjects
{
    public interface IXmlEngineeringLibrarySchemaUpdater
    {
        string EngineeringLibraryTypeName { get; }
        bool PromptUserBeforeUpdateSchema(Version schemaVersion, string fileName);
        string UpdateSchema(Version schemaVersion, Guid libraryGuid, string xmlLibraryContent);
    }
}
