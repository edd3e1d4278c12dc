/*
 * Builds GenericEngineeringLibrary objects for one type name, using the data broker type passed to
 * the constructor. NewEngineeringLibrary looks up the library's source in the cache broker by Guid
 * and asks the base class for a data broker for that source and schema, so the Guid must already
 * be known to the cache broker.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.LibraryObjects
{
    public class GenericEngineeringLibraryBuilder : EngineeringLibraryBuilderBase
    {
        #region Public Constructors

        public GenericEngineeringLibraryBuilder(string engineeringLibraryTypeName, Type engineeringLibraryDataBrokerType) 
            : base(engineeringLibraryTypeName, engineeringLibraryDataBrokerType)
        {
        }

        #endregion

        #region EngineeringLibraryBuilderBase Members

        public override IEngineeringLibrary NewEngineeringLibrary(
            Guid guid, SchemaVersion schemaVersion, IEngineeringLibraryCacheDataBroker broker)
        {
            IEngineeringLibrary engineeringLibrary = new GenericEngineeringLibrary(
                guid,
                EngineeringLibraryTypeName, broker, EngineeringLibraryDataBroker(broker.GetSource(guid), schemaVersion));

            return engineeringLibrary;
        }

        #endregion
    }
}
