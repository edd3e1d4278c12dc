using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.Xfm;
using Bentley.DGNECPlugin;
using Bentley.ECPlugin.Persistence;
using Bentley.DGNECPlugin.Publishing;
using Bentley.Interop.Xft;
using Log4net = log4net;

namespace Bentley.Map.Mobile.DgnECPlugin
    {
    internal partial class XfmECSchemaMap
        {
        /// <summary>
        /// Caps XML string values at 256 characters.
        /// </summary>
        private const int MAX_XML_STRING_LENGTH = 256;

        private static string s_supportedSchemaFullName = "XfmPersistenceStrategySchema.01.00";
        private Log4net.ILog m_log;
        private IECSchema m_schema;

        /// <summary>
        /// Ctor. Initializes a new instance of the <see cref="XfmECSchemaMap"/> class.
        /// </summary>
        /// <param name="ecSchema">EC schema that was used to generate a Working Storage BIM.
        /// This schema is used to obtain class and property definitions which are then mapped to XFM terminology.
        /// </param>
        public XfmECSchemaMap(IECSchema ecSchema)
            {
            // A null schema and a schema with any other full name are both rejected here, so every
            // later lookup runs against the one supported schema.
            if ( null == ecSchema)
                {
                throw new ArgumentNullException("ecSchema");
                }
            else if ( ecSchema.FullName != s_supportedSchemaFullName )
                {
                throw new System.ArgumentException(string.Format(Res.ResManager.GetString("Error_Schema_not_supported"), ecSchema, s_supportedSchemaFullName));
                }

            m_schema = ecSchema;

            m_log = Log4net.LogManager.GetLogger(typeof(XfmECSchemaMap));
            }

        /// <summary>
        /// Using the name of the ECClass of an ElementAspect, find the feature name
        /// associated with the Aspect in XFM.
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        public string GetFeatureNameByECClassName(string className)
            {
            // A missing class is not an error: it is logged at debug level and null is returned,
            // so callers must handle null as "no feature".
            if (null == className)
                {
                throw new System.ArgumentNullException("className");
                }

            // Find the ECClass in the schema we were constructed with.
            IECClass ecClass = m_schema[className];
            if ( null == ecClass )
                {
                m_log.DebugFormat("Schema does not contain a class '{0}'.", className);
                return null;
                }

            // Get the Xfm Root Feature Name from the custom attribute on the class, if it exists.
            string featureName = ECObjectToXfmWorkingStorage.GetRootFeatureNameFromCustomAttribute(ecClass);
            // The custom attribute on the class takes precedence; the name derived from the class
            // name is used only when that attribute is absent.
            if ( null == featureName )
                {
                // There is no custom attribute, so generate the name from the pascal cased ECClass name.
                featureName = GetFeatureNameFromECClass(ecClass);
                }

            return featureName;
            }

        /// <summary>
        /// Gets the full name of the schema supported by this map.
        /// </summary>
        public static string GetSupportedSchemaFullName()
            {
            return s_supportedSchemaFullName;
            }
        }


    //! Persistence strategy that supports XFM entities attached to DB
    public partial class XfmPersistenceStrategy : PersistenceStrategy, IPublishingSupport
        {
        /// <summary>
        /// Every instance id and InstanceArgs built by this strategy uses this local key, so they
        /// all share the same id form.
        /// </summary>
        private static string INSTANCEID_LOCAL_KEY = "xfm";

        #region EC-Xfm Schema Conversion
        /// <summary>
        /// Adapts our schema copy to the requirements, using the original schema.
        /// </summary>
        /// <param name="sourceSchema">the original schema to work off of</param>
        void AdaptSchemaToRequirements(IECSchema sourceSchema)
            {
            AdaptSchemaToRequirements(sourceSchema, m_schema);
            }

        /// <summary>
        /// Removes the custom attribute classes of the new schema and adds the ECXfm class.
        ///
        /// Transforms derived classes into the Xfm format and removes properties marked as ECXfmFeature.
        ///
        /// Sets missing namespace prefixes on the referenced schemas.
        /// </summary>
        /// <param name="sourceSchema">the original schema to work off of</param>
        /// <param name="destSchema">the new schema to work on</param>
        static void AdaptSchemaToRequirements(IECSchema sourceSchema, IECSchema destSchema)
            {
            //build up a list of elementSchemas referenced from our destination schema and clean off excess CAs
            List<IECClass>  ecGeneratedChildElements    = new List<IECClass>();
            // All custom attribute classes are dropped from the destination schema before the
            // ECXfm class is copied in, so ECXfm survives this cleanup.
            IECClass[]      destClassCAContainerArray   = destSchema.GetCustomAttributeClasses() as Bentley.ECObjects.Schema.IECClass[];

            for (int caSchemaCount = 0; caSchemaCount < destClassCAContainerArray.Length; caSchemaCount++)
                {
                IECClass destClassCAContainer = destClassCAContainerArray[caSchemaCount];
                destSchema.RemoveClass(destClassCAContainer);
                }

            //pull in our description of a rootFeatureDefinition class for the Wk storage writer
            IECClass xfmExtensionClass = sourceSchema.GetClass("ECXfm");
            // When the source has no ECXfm class, the schema simply goes on without one.
            if (null != xfmExtensionClass)
                {
                IECClass newClass = ECClassCopier.Copy(xfmExtensionClass, (IExtendedParameters)null);
                destSchema.AddClass(newClass);
                }

            IECClass[] referencedSchemasClassArray = destSchema.GetDomainClasses() as Bentley.ECObjects.Schema.IECClass[];
            for (int classCount = 0; classCount < referencedSchemasClassArray.Length; classCount++)
                {
                IECClass destinationClass = referencedSchemasClassArray[classCount] as Bentley.ECObjects.Schema.IECClass;

                // Each derived class is marked non-struct before conversion; a non-null result is
                // set aside and added only after this loop, so the schema's class set does not
                // change while it is being walked.
                foreach (IECClass child in destinationClass.GetDerivedClasses())  // all children of destinationClass
                    {
                        child.IsStruct = false;
                        var newChildEC = XfmECConflictManager.TransformChildClass2XmfFormat(destinationClass, child);
                    if (null != newChildEC)  // needs to be promoted, erase and create new list
                        {
                        ecGeneratedChildElements.Add(newChildEC);
                        }
                    }

                // The names to remove are gathered while reading the source class and removed from
                // the destination class afterwards, so nothing is removed from the class being
                // iterated.
                ArrayList referencedSchemasCAToRemove = new ArrayList();
                // get list of rfd instances that are replacing current base eclass instances
                IECClass oldDefinition = sourceSchema[destinationClass.Name];
                // A class that does not exist in the source schema keeps all of its properties.
                if (null != oldDefinition)
                    {
                    // Fix non-XFT base classes
                    XfmECConflictManager.FixNonXtfClasses(oldDefinition, destinationClass);

                    foreach (IECProperty property in oldDefinition)
                        {
                        {
                        if (null != property.GetCustomAttributes("ECXfmFeature"))
                            referencedSchemasCAToRemove.Add(property.Name);
                        }
                    }
                }

                //now go and remove all instances we don't want children bases to carry forward
                foreach (string caSchemaName in referencedSchemasCAToRemove)
                    destinationClass.Remove(caSchemaName);
                }

            //Go add new ECrelationships for child elements and formatting.
            foreach (ECRelationshipClass relationship in ecGeneratedChildElements)
                {
                // Each generated child is cast to ECRelationshipClass in this loop, so a result of
                // any other type makes the cast fail.
                destSchema.AddClass(relationship);
                }

            IECSchema[] destSchemaReferencedArray = destSchema.GetReferencedSchemas() as Bentley.ECObjects.Schema.IECSchema[];

            for (int destSchemaCount = 0; destSchemaCount < destSchemaReferencedArray.Length; destSchemaCount++)
                {
                    var schemaReferenced = destSchemaReferencedArray[destSchemaCount] as Bentley.ECObjects.Schema.ECSchema;
                // A referenced schema whose namespace prefix is null or empty gets its own name as
                // the prefix; an existing prefix is left as it is.
                if (null == schemaReferenced.NamespacePrefix || schemaReferenced.NamespacePrefix == "")
                    schemaReferenced.SetNamespacePrefix(schemaReferenced.Name);
                }

            // Runs last, after classes have been added and properties removed, so it sees the
            // final schema.
            XfmECConflictManager.FixBaseInterferenceWithElementAndChildLevelProperties(destSchema);
            }
        #endregion

        /// <summary>
        /// Adds the ecInstance to the instanceList if its class is accepted by the filter
		/// and traverses any child instances too.
        /// </summary>
        /// <param name="ecInstance">The 'ECInstance' to apply</param>
        /// <param name="elementArgs">The 'ElementArgs' that describes the Element the 'ECInstace' is attached to.</param>
		/// <param name="traverseElementInstances">The method that builds up the list of InstanceArgs to apply</param>
        /// <param name="filter">The filter that may or may not accept instances</param>
        /// <param name="loadModifiers">The load modifiers for the load operation</param>
        /// <param name="instanceList">The list of InstanceArgs to apply</param>
        /// <returns>true if the ecInstance was accepted by the filter; else false</returns>
        bool AddInstanceToList(IECInstance ecInstance, ElementArgs elementArgs,
                TraverseECInstancesDelegate traverseElementInstances,
                IECDeserializationFilter filter,
                LoadModifiers loadModifiers, object instanceList)
            {
            try
                {
                // With no filter every instance is accepted; the filter is asked by class name
                // against m_schema, not the instance's own schema.
                if ((null != filter) && !filter.AcceptableClass(m_schema, ecInstance.ClassDefinition.Name))
                    return false; // Path to direct class exists, but this class is not acceptable according to the filter.

                // The id comes from the element's connection, model and reference plus the local
                // key, so instances on the same element get the same id.
                string instanceId = DgnECPersistence.CreateInstanceId(elementArgs.DGNConnection, elementArgs.ElementModel,
                                                                        elementArgs.ElementRef, INSTANCEID_LOCAL_KEY);
                ecInstance.InstanceId = instanceId;

                InstanceArgs instanceArgs = new InstanceArgs(elementArgs.DGNConnection, elementArgs.ElementModel,
                                                                elementArgs.ElementRef, INSTANCEID_LOCAL_KEY, ecInstance,
                                                                elementArgs.ExtendedParameters);
                // The instance is handed on only after its id is set, so the traversal sees the
                // final id.
                traverseElementInstances(instanceArgs, loadModifiers, instanceList);
                return true;
                }
            catch (Exception e)
                {
                // The failure is logged with its type and message, then rethrown unchanged, so the
                // caller still sees the original exception.
                Log4net.LogManager.GetLogger(this.GetType()).ErrorFormat("AddInstanceToList failed, exception type: '{0}'; message: '{1}'", e.GetType().Name, e.Message);
                throw;
                }
            }

        /// <summary>
        /// This method is not supported for this plugin.
        /// </summary>
        /// <param name="instanceArgs">The InstanceArgs</param>
        public override string AppendECInstance(InstanceArgs instanceArgs)
            {
            // Adding is refused, so this strategy can never create instances.
            throw ThrowingPolicy.Apply(new NotSupportedException("AppendECInstance is not supported by the DGN ECPlugin XfmPersistenceStrategy."));
            }

        /// <summary>
        /// This method is not supported for this plugin.
        /// </summary>
        /// <param name="instanceArgs">The InstanceArgs</param>
        public override void ReplaceECInstance(InstanceArgs instanceArgs)
            {
            // Replacing is refused as well; removal below is accepted but does nothing.
            throw ThrowingPolicy.Apply(new NotSupportedException("ReplaceECInstance is not supported by the DGN ECPlugin XfmPersistenceStrategy."));
            }

        /// <summary>
        /// Does nothing for this plugin.
        /// </summary>
        /// <param name="instanceArgs">The InstanceArgs</param>
        public override void RemoveECInstance(InstanceArgs instanceArgs)
            {
            }

        /// <summary>
        /// Does nothing for this plugin.
        /// </summary>
        /// <param name="operationsContext">The defined operations to perform</param>
        /// <param name="instances">The list of instances that we will be operating on.</param>
        public override void PreProcessOperations(DgnECOperationsContext operationsContext, IEnumerable<IECInstance> instances)
            {
            }

        /// <summary>
        /// Does nothing for this plugin.
        /// </summary>
        /// <param name="operationsContext">The defined operations that were performed</param>
        /// <param name="instances">The list of instances that we will be operating on.</param>
        public override void PostProcessOperations(DgnECOperationsContext operationsContext, IEnumerable<IECInstance> instances)
            {
            }

        public override bool ReturnedInstancesWithRelationships
            {
            // Tells the caller that instances returned by this strategy come with their
            // relationships.
            get { return true; }
            }

        public static IECSchema GetXfmSchema()
            {
            IECSchema ecSchema;

            ECObjectToXfmWorkingStorage xfmWsBoot = ECObjectToXfmWorkingStorage.GetDefaultInstance(true, true);

            // Without a default working storage instance no schema can be built, so callers get
            // null.
            if (xfmWsBoot == null)
                {
                return null;
                }

            // Custom attributes are left out at the schema, class and property levels of the copy.
            var schproperties = new ECSchemaCopyOptions { CopyCustomAttributes = false };
            var ecproperties = new ECClassCopyOptions { CopyCustomAttributes = false };
            var ecProperties = new ECPropertyCopyOptions { CopyCustomAttributes = false };

            // Make a copy of the schema so that we can modify the schema without affecting the schemas we are importing.
            // Also we don't copy the custom attribute instances.
            ecSchema = ECSchemaCopier.Copy(xfmWsBoot.ECSchema, schproperties, ecproperties, ecProperties, (IExtendedParameters)null);
            // The copy is renamed to the schema name that XfmECSchemaMap accepts.
            ecSchema.Name = "XfmPersistenceStrategySchema";
            ecSchema.DisplayLabel = ecSchema.Name;

            // Adapt the renamed schema copy to our requirements
            AdaptSchemaToRequirements(xfmWsBoot.ECSchema, ecSchema);

            // The original working storage schema only supplies the ECXfm class and the original
            // class definitions; all changes are made to the copy.
            return ecSchema;
            }
        }
    }
