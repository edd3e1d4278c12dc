/*
 * Supplies the concrete library classes the generic builder hands out. GenericEngineeringLibrary
 * only decides which objects represent references and folders for a given id, passing each the
 * library and its data broker; everything else comes from EngineeringLibraryBase. The disconnected
 * variant has no cache broker and is backed by a broker built from an XML string, whose content
 * GetXmlContent returns.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.LibraryObjects
{
    //
    // This class is the generic implementation of a concrete engineering library.
    //
    public class GenericEngineeringLibrary : EngineeringLibraryBase
    {
        #region Public Constructors

        public GenericEngineeringLibrary(
            Guid guid,
            string engineeringLibraryTypeName,
            IEngineeringLibraryCacheDataBroker cacheBroker,
            IEngineeringLibraryDataBroker libraryDataBroker)
            : base(guid, engineeringLibraryTypeName, cacheBroker, libraryDataBroker)
        {
        }

        #endregion

        #region EngineeringLibraryBase Members
        
        protected override IEngineeringReference NewEngineeringReference(int id)
        {
            return new GenericEngineeringReference(id, this, EngineeringLibraryDataBroker, this);
        }

        protected override ITreeElement NewEngineeringFolder(int id)
        {
            return new GenericEngineeringFolder(id, this, EngineeringLibraryDataBroker);
        }

        #endregion
    }
    
    //
    // This class is the generic implemenation of a concrete engineering library that is not connected
    // to persistent storage.
    //
    public sealed class GenericDisconnectedXmlEngineeringLibrary : GenericEngineeringLibrary
    {
        #region Public Methods

        /// <summary>
        /// The cast holds because the constructor always installs a
        /// GenericDisconnectedXmlEngineeringLibraryDataBroker.
        /// </summary>
        public string GetXmlContent()
        {
            return ((GenericDisconnectedXmlEngineeringLibraryDataBroker)EngineeringLibraryDataBroker).GetXmlContent();
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// null is given as the cache broker, so no registry entry backs this library.
        /// </summary>
        public GenericDisconnectedXmlEngineeringLibrary(
            Guid guid,
            string engineeringLibraryTypeName,
            string xmlContent,
            SchemaVersion schemaVersion)
            : base(guid, engineeringLibraryTypeName, null,
            new GenericDisconnectedXmlEngineeringLibraryDataBroker(xmlContent, schemaVersion, engineeringLibraryTypeName))
        {
        }

        #endregion
    }

}
