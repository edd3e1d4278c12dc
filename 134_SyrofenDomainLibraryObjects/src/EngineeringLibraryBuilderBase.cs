/*
 * Builds engineering libraries on top of data brokers that it creates by reflection and caches by
 * source string. GetEngineeringLibraryGuid and CreateEngineeringLibrary both go through
 * EngineeringLibraryDataBroker. That method creates a broker on the first request for a source and
 * returns the same instance afterwards, so every caller for that source shares one broker and its
 * open state. Release disposes and forgets that broker, and the next request builds a fresh one.
 * Subclasses supply NewEngineeringLibrary and may override NewEngineeringLibraryDataBroker to pass
 * extra constructor arguments.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace Syrofen.Domain.LibraryObjects
{
    public abstract class EngineeringLibraryBuilderBase : IEngineeringLibraryBuilder
    {
        string engineeringLibraryTypeName;
        Type engineeringLibraryDataBrokerType;
        /// <summary>
        /// Hashtable from source string to data broker, created lazily by the
        /// EngineeringLibraryDataBrokerCache property.
        /// </summary>
        IDictionary engineeringLibraryDataBrokerCache;
        /// <summary>
        /// Handed to a broker only just before GetEngineeringLibraryGuid opens it.
        /// </summary>
        IMessageQuestionHandler messageQuestionHandler;

        public abstract IEngineeringLibrary NewEngineeringLibrary(Guid guid, SchemaVersion schemaVersion, IEngineeringLibraryCacheDataBroker broker);

        public Guid GetEngineeringLibraryGuid(string source, SchemaVersion schemaVersion)
        {
            IEngineeringLibraryDataBroker broker = EngineeringLibraryDataBroker(source, schemaVersion);
            Guid guid = Guid.Empty;
            bool sourceIsAvailable = true;

            // Only a closed broker gets the handler and an Open call; a cached broker that is
            // already open is read directly.
            if (!broker.IsOpen())
            {
                broker.MessageQuestionHandler = MessageQuestionHandler;

                try
                {
                    broker.Open();
                }
                catch (FileLoadException)
                {
                    // A FileLoadException from Open makes the method return Guid.Empty instead of
                    // throwing; other exceptions from Open propagate.
                    guid = Guid.Empty;
                    sourceIsAvailable = false;
                }
            }

            if (sourceIsAvailable)
            {
                guid = broker.LoadEngineeringLibraryGuid();
            }

            return guid;
        }

        public Guid CreateEngineeringLibrary(string source, SchemaVersion schemaVersion)
        {
            IEngineeringLibraryDataBroker dataBroker = EngineeringLibraryDataBroker(source, schemaVersion);
            return dataBroker.CreateEngineeringLibrary();
        }

        public string EngineeringLibraryTypeName
        {
            get { return engineeringLibraryTypeName; }
        }

        public IMessageQuestionHandler MessageQuestionHandler
        {
            get { return messageQuestionHandler; }
            set { messageQuestionHandler = value; }
        }

        /// <summary>
        /// The default leaves the schema version unchanged; subclasses may override it.
        /// </summary>
        public virtual SchemaVersion ProcessSchema(SchemaVersion schemaVersion)
        {
            return schemaVersion;
        }

        public EngineeringLibraryBuilderBase(string engineeringLibraryTypeName, Type engineeringLibraryDataBrokerType)
        {
            this.engineeringLibraryTypeName = engineeringLibraryTypeName;
            this.engineeringLibraryDataBrokerType = engineeringLibraryDataBrokerType;
        }

        public IEngineeringLibraryDataBroker EngineeringLibraryDataBroker(string source, SchemaVersion schemaVersion)
        {
            // Hashtable returns null for a missing key, so this covers a source never seen and one
            // removed by Release. A null source throws from the Hashtable. schemaVersion matters
            // only on this first creation; later calls for the same source get the existing broker
            // whatever version they pass.
            if (EngineeringLibraryDataBrokerCache[source] == null)
            {
                EngineeringLibraryDataBrokerCache[source] = NewEngineeringLibraryDataBroker(source, schemaVersion);
            }

            return (IEngineeringLibraryDataBroker)EngineeringLibraryDataBrokerCache[source];
        }

        /// <summary>
        /// Releases any memory or connections used by the builder for a source.  This method should be called when releasing 
        /// an EngineeringLibrary to free references to any underlying APIs
        /// </summary>
        /// <param name="source">The source whose cached data broker should be disposed</param>
        public void Release(string source)
        {
            // Sources never requested are ignored. Otherwise the broker is disposed and removed,
            // so the next request for the source constructs a new one.
            if (EngineeringLibraryDataBrokerCache.Contains(source))
            {
                IEngineeringLibraryDataBroker broker = (IEngineeringLibraryDataBroker)EngineeringLibraryDataBrokerCache[source];
                broker.Dispose();

                EngineeringLibraryDataBrokerCache.Remove(source);
            }
        }

        protected virtual IEngineeringLibraryDataBroker NewEngineeringLibraryDataBroker(string source, SchemaVersion schemaVersion)
        {
            // IsSubclassOf is false for the type itself, so a broker type that is exactly
            // XmlEngineeringLibraryDataBrokerBase takes the other branch.
            if (EngineeringLibraryDataBrokerType.IsSubclassOf(typeof(XmlEngineeringLibraryDataBrokerBase)))
            {
                IXmlEngineeringLibrarySchemaUpdater schemaUpdater = EngineeringLibraryService.XmlEngineeringLibrarySchemaUpdater(EngineeringLibraryTypeName);

                // The broker type needs a public constructor with exactly these parameter types,
                // in this order; the match is found at run time, not checked by the compiler.
                ConstructorInfo xmlConstructor = EngineeringLibraryDataBrokerType.GetConstructor
                (
                    new Type[] { typeof(string), typeof(SchemaVersion), typeof(String), typeof(IXmlEngineeringLibrarySchemaUpdater) }
                );

                return (IEngineeringLibraryDataBroker)xmlConstructor.Invoke(new object[] { source, schemaVersion, EngineeringLibraryTypeName, schemaUpdater });
            }
            else
            {
                ConstructorInfo xmlConstructor = EngineeringLibraryDataBrokerType.GetConstructor
                (
                    new Type[] { typeof(string), typeof(SchemaVersion), typeof(String) }
                );

                return (IEngineeringLibraryDataBroker)xmlConstructor.Invoke(new object[] { source, schemaVersion, EngineeringLibraryTypeName });
            }
        }

        #region Properties

        /// <summary>
        /// Returns the type of the engineering library data broker.
        /// </summary>
        protected Type EngineeringLibraryDataBrokerType
        {
            get { return engineeringLibraryDataBrokerType; }
        }

        IDictionary EngineeringLibraryDataBrokerCache
        {
            get
            {
                if (engineeringLibraryDataBrokerCache == null)
                {
                    engineeringLibraryDataBrokerCache = new Hashtable();
                }

                return engineeringLibraryDataBrokerCache;
            }
        }

        #endregion
    }
}
