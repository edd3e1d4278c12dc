/*
 * Builds engineering libraries whose data brokers work through ProjectWise, reusing the base
 * class's per-source broker cache. The manager and close-question handler given to the constructor
 * are added to every broker constructor call, so all brokers created here share one ProjectWise
 * manager and prompt handler. NewEngineeringLibrary turns a library guid into its source string
 * through the cache broker. It then fetches or creates the data broker for that source and wraps
 * both in a GenericEngineeringLibrary.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.ProjectWiseFacade;
using System;
using System.Reflection;

namespace Syrofen.Domain.LibraryObjects
{
    public class ProjectWiseEngineeringLibraryBuilder : EngineeringLibraryBuilderBase
    {
        ProjectWiseManager projectWiseManager;
        /// <summary>
        /// Passed to each broker so that, when it closes, it can ask what to do with a checked-out
        /// document.
        /// </summary>
        IProjectCloseQuestionHandler pwCloseQuestionHandler;

        public ProjectWiseEngineeringLibraryBuilder(string engineeringLibraryTypeName, Type engineeringLibraryDataBrokerType, 
                                                    ProjectWiseManager projectWiseManager, IProjectCloseQuestionHandler pwCloseQuestionHandler) 
            : base(engineeringLibraryTypeName, engineeringLibraryDataBrokerType)
        {
            this.projectWiseManager = projectWiseManager;
            this.pwCloseQuestionHandler = pwCloseQuestionHandler;
        }

        /// <summary>
        /// Returns a engineering library for a given source and guid.  
        /// </summary>
        /// 
        /// <param name="guid">A unique guid for the engineering library.  The guid may refer to a file or non-file source</param>
        /// <param name="broker">The asset engineering library cache</param>
        /// 
        public override IEngineeringLibrary NewEngineeringLibrary(Guid guid, SchemaVersion schemaVersion, IEngineeringLibraryCacheDataBroker broker)
        {
            IEngineeringLibrary engineeringLibrary;
            // The cache broker maps the guid to the source string that also keys the data broker
            // cache.
            string source = broker.GetSource(guid);

            // Libraries built for the same source share one cached data broker, and schemaVersion
            // is used only if no broker exists yet for that source.
            IEngineeringLibraryDataBroker dataBroker = EngineeringLibraryDataBroker(source, schemaVersion);
            engineeringLibrary = new GenericEngineeringLibrary(guid, EngineeringLibraryTypeName, broker, dataBroker);

            return engineeringLibrary;
        }

        /// <summary>
        /// Returns a new asset library data broker for a given source
        /// </summary>
        /// <param name="source">The source to connect to.</param>
        /// <param name="schemaVersion">The schema version to use.</param>
        /// <returns></returns>
        protected override IEngineeringLibraryDataBroker NewEngineeringLibraryDataBroker(string source, SchemaVersion schemaVersion)
        {
            // The equality test is needed because IsSubclassOf excludes the type itself. With both
            // checks, the ProjectWise XML base class and any subclass of it receive the schema
            // updater.
            if (EngineeringLibraryDataBrokerType == typeof(ProjectWiseXmlEngineeringLibraryDataBrokerBase) || 
                EngineeringLibraryDataBrokerType.IsSubclassOf(typeof(ProjectWiseXmlEngineeringLibraryDataBrokerBase)))
            {
                IXmlEngineeringLibrarySchemaUpdater schemaUpdater = EngineeringLibraryService.XmlEngineeringLibrarySchemaUpdater(EngineeringLibraryTypeName);
                
                // This matches the ProjectWise XML broker's constructor. That constructor reads
                // the source string as a serialized ProjectWise document specification and hands a
                // null path to its own base until Open or CreateEngineeringLibrary sets Source.
                ConstructorInfo xmlConstructor = EngineeringLibraryDataBrokerType.GetConstructor
                (
                    new Type[] 
                    {
                        typeof(string),
                        typeof(SchemaVersion),
                        typeof(String), 
                        typeof(IXmlEngineeringLibrarySchemaUpdater), 
                        typeof(ProjectWiseManager), 
                        typeof(IProjectCloseQuestionHandler)
                    }
                );

                return (IEngineeringLibraryDataBroker)xmlConstructor.Invoke(
                    new object[] 
                    { 
                        source, 
                        schemaVersion, 
                        EngineeringLibraryTypeName, 
                        schemaUpdater, 
                        ProjectWiseManager, 
                        pwCloseQuestionHandler 
                    }
                );
            }
            else
            {
                // Other broker types need a public constructor taking source, schema version,
                // library type name, ProjectWise manager and close-question handler, in that
                // order, with no schema updater.
                ConstructorInfo xmlConstructor = EngineeringLibraryDataBrokerType.GetConstructor
                (
                    new Type[] 
                    { 
                        typeof(string), 
                        typeof(SchemaVersion), 
                        typeof(String), 
                        typeof(ProjectWiseManager), 
                        typeof(IProjectCloseQuestionHandler) 
                    }
                );

                return (IEngineeringLibraryDataBroker)xmlConstructor.Invoke(
                    new object[] 
                    { 
                        source, 
                        schemaVersion, 
                        EngineeringLibraryTypeName, 
                        ProjectWiseManager, 
                        pwCloseQuestionHandler 
                    }
                );
            }
        }

        private ProjectWiseManager ProjectWiseManager
        {
            get { return projectWiseManager; }
        }
    }
}
