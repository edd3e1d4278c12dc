/*
 * Sets up publishing for a repository connection and prepares the schemas it handles. The
 * constructor writes a native raster preference, reads debug flags, maps the one supported schema
 * or throws, then adds custom attribute instances for the active job's selected features. Static
 * helpers locate the standard and editor custom attribute schemas through PublisherSchemaLocater.
 * They also decide which features get processed and count them, read model names from native
 * memory and free it, and write schemas to XML files when debugging.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Text;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using BentleyDetect = Bentley.Exceptions;
using DGNECPluginSystem     = Bentley.DGNECPlugin;

using System.Diagnostics.CodeAnalysis;
using Bentley.DGNECPlugin.Publishing;
using Bentley.Exceptions;
using Bentley.Map.Mobile.Publisher;
using Bentley.Map.Mobile.Publisher.Exceptions;
using Bentley.Map.Mobile.Shared;
using System.IO;

namespace Bentley.Map.Mobile.DgnECPlugin
{
    public partial class PublisherPersistenceStrategy : XfmPersistenceStrategy, IPublishingSupport
    {
        /// <summary>
        /// Steps run in order: the native preference write and save come first, then flags and the
        /// delete map, then the schema lookup, which must succeed before custom attribute instances
        /// are added for the selected features.
        /// </summary>
        public unsafe PublisherPersistenceStrategy(Bentley.DgnECPlugin.DgnRepositoryConnection connection) : base(connection)
        {
            *((int*) NativeMethods.mdlRasterUserprefs_get() + 565) = 2 ;
            // Saves the raster preferences right after the preceding line stores 2 at int index
            // 565 of the native preference block.
            NativeMethods.mdlRasterUserprefs_save (0) ;

            m_connection = connection;
            m_debug = NativeMethods.bx(MAPMOBILEPUBLISHER_DEBUG);
            m_suppressNonFeatures = NativeMethods.bx(MAPMOBILEPUBLISHER_SUPPRESS_NON_FEATURES);
            m_elementsToDelete = new Dictionary<int, Dictionary<ulong, bool>>();

            // The name list is built only when debug logging is on, matching the check inside
            // PrintDebugLog.
            if (s_log.IsDebugEnabled)
                PrintDebugLog("RootSessionFeatures", GetAllFeatureNames());

            foreach (IECSchema schema in base.SchemasBeingHandled)
            {
                // Only the first handled schema whose full name equals the supported name is
                // mapped; the loop stops there.
                string fullName = XfmECSchemaMap.GetSupportedSchemaFullName() ;
                if (schema.FullName == fullName)
                {
                    m_schemaMap = new XfmECSchemaMap(schema);
                    break;
                }
            }
            // With no matching schema the constructor throws a MapPublisherException whose
            // localized message names the expected schema.
            if (m_schemaMap == null)
                throw new Bentley.Map.Mobile.Publisher.Exceptions.MapPublisherException (String.Format (Res.ResManager.GetString ("Error_Supported_schema_not_found"), XfmECSchemaMap.GetSupportedSchemaFullName ())) ;

            AddCustomAttributeInstancesToSchemas(Bentley.Map.Mobile.Publisher.PublishAPI.ActivePublishingInfo.Instance.Info.PublishingInfo.SelectedFeatures, SchemasBeingHandled, m_schemaMap, m_debug);
        }

        /// <summary>
        /// Returns the schema from the parameterless GetXfmSchema after adding custom attribute
        /// instances for the given features, with debug output off; a null schema is returned as
        /// is.
        /// </summary>
        public static IECSchema GetXfmSchema(List<Feature> features)
        {
            IECSchema schema = GetXfmSchema();
            if (schema != null)
            {
                XfmECSchemaMap schemaMap = new XfmECSchemaMap(schema);
                // The helper takes a list of schemas, so the single schema is wrapped in one.
                List<IECSchema> schemasBeingHandled = new List<IECSchema>();
                schemasBeingHandled.Add(schema);
                AddCustomAttributeInstancesToSchemas(features, schemasBeingHandled, schemaMap, false);
            }
            return schema;
        }

        //  Debugging function.  Writes schema to XML file.  Write associated publishing info, too.
        private static void DebugWriteSchema(IECSchema schema)
        {
            string dumpFileName = null;
            bool anErrorOccurred = false;
            ECSchemaXmlStreamWriter sw = null;
            FileStream fs = null;
            IECSchema[] references = null;
            String filename = null;
            IECSchema ecSchema = null;
            ECSchema theSchema = null;
            string outputFile2;
            PublishingInfo info2;
            Exception ex2, ex1 = null, ex = null;
            String outputFileDirectory = null;

            info2 = Bentley.Map.Mobile.Publisher.PublishAPI.ActivePublishingInfo.Instance.Info.PublishingInfo;
            outputFile2 = info2.OutputFile;

            try
            {
                // Output goes to a Job folder beside the publishing output file; for example, an
                // output file out\map.x with JobId 7 gives out\Job-7.
                outputFileDirectory = System.IO.Path.GetDirectoryName (outputFile2) + string.Format ("\\Job-{0}",info2.JobId);

                if (!System.IO.Directory.Exists (outputFileDirectory))
                {
                    System.IO.Directory.CreateDirectory (outputFileDirectory);
                }

                //  Get the references.
                references = schema.GetReferencedSchemas();
                // Each referenced schema is written by a recursive call before this one and writes
                // its own references in turn; a schema reached by two paths is written again over
                // the same file.
                for (int i = 0; i < references.Length; ++i)
                {
                    ecSchema = references[i];
                    DebugWriteSchema(ecSchema);
                }

                // Each schema lands in its own file named after its full name, and FileMode.Create
                // replaces any earlier file.
                filename = String.Format ("{0}\\{1}.ecschema.xml", outputFileDirectory, schema.FullName);
                fs = new FileStream (filename, FileMode.Create, FileAccess.ReadWrite, FileShare.None);    //  Overwrite existing file.

                sw = new ECSchemaXmlStreamWriter (fs, System.Text.Encoding.Unicode);
                try
                {
                    //  Serialize to XML.
                    sw.Serialize (schema);
                }
                catch (Exception e0)
                {
                    ex = e0;
                    anErrorOccurred = true;

                    s_log.Error ("DebugWriteSchema caught an exception thrown by ECSchemaXmlStreamWriter::Serialize: " + ex.Message);
                }
                finally
                {
                    // Writer and stream are closed whether or not serialization failed.
                    sw.Close ();
                    fs.Close ();
                }
            }
            catch (Exception e1)
            {
                ex1 = e1;
                anErrorOccurred = true;
                s_log.Error ("DebugWriteSchema caught an exception: " + ex1.Message);
            }

            // A failure at any step, whether creating the folder, reading references, opening the
            // file or serializing, leads to a text dump instead, but only when the schema is an
            // ECSchema.
            if (anErrorOccurred)
            {
                theSchema = schema as ECSchema;

                if (theSchema != null)
                {
                    // The dump name keeps only the output file's base name plus .txt and no
                    // directory, so it is relative to the current directory; output map.x gives
                    // map.txt.
                    dumpFileName = System.IO.Path.GetFileNameWithoutExtension (outputFile2) + ".txt";
                    s_log.Error ("DebugWriteSchema dumping schema to: " + dumpFileName);
                    StreamWriter dumpWriter = new StreamWriter (dumpFileName);
                    try
                    {
                        theSchema.Dump (dumpWriter, String.Empty);
                    }
                    catch (Exception e2)
                    {
                        ex2 = e2;
                        s_log.Error ("DebugWriteSchema caught an exception thrown by ECSchema::Dump: " + ex2.Message);
                    }
                    finally
                    {
                        dumpWriter.Close ();
                    }
                }
            }
        }

        /// <summary>
        /// True when the name is non-empty and matches a published feature exactly or as a
        /// sub-feature; each call increments exactly one of the two counters.
        /// </summary>
        private static bool ShouldWeProcessFeature(string featureName, List<Feature> publishedFeatures)
        {
            if (!String.IsNullOrEmpty(featureName) && FeatureListHelper.ContainsNameOrSubFeatureName(publishedFeatures, featureName))
            {
                Counters.Increment("ProcessedFeatures");
                return true;
            }

            Counters.Increment("UnProcessedFeatures");
            return false;
        }

        /// <summary>
        /// Returns the model name from native code, or null when the call returns nonzero; the
        /// native buffer is freed in finally even if building the string throws.
        /// </summary>
        private unsafe static string GetModelName(Bentley.Ustn.DgnModelRef* modelRefP)
        {
            unsafe
            {
                char* name = null;
                string returnValue = null;

                try
                {
                    int rc = NativeMethods.mdlModelRef_getModelName(modelRefP, &name);
                    if (rc == 0)
                        returnValue = new String(name);
                    else
                        returnValue = null;
                }
                finally
                {
                    if (name != null)
                        NativeMethods.dlmSystem_mdlFree((void*)name);
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Joins items with a comma and space, so items a, b and c log as Items for list 'X': a, b,
        /// c; an empty list logs an empty item string.
        /// </summary>
        private static void PrintDebugLog(string listName, IEnumerable<string> list)
        {
            if (s_log.IsDebugEnabled)
            {
                StringBuilder sb = new StringBuilder();
                bool first = true;
                foreach (string item in list)
                {
                    if (first) first = false;
                    else sb.Append(", ");
                    sb.Append(item);
                }

                s_log.DebugFormat("Items for list '{0}': {1}", listName, sb.ToString());
            }
        }

        /// <summary>
        /// Throws on null arguments, then adds classes for each feature's own custom attributes and
        /// for the custom attributes on each of its properties.
        /// </summary>
        private static void AddFeatureCustomAttributeClassesToSchema(IECSchema schema, IEnumerable<Feature> features)
        {
            if (schema == null) throw new ArgumentNullException("schema");
            if (features == null) throw new ArgumentNullException("customAttributes");

            //  For each feature, scan for any CustomAttributes.  When we find one, it needs its class placed inside the schema.
            //  Also scan the feature's properties, which may have CustomAttributes.
            foreach (Feature feature in features)
            {
                AddCustomAttributeClassesToSchema(schema, feature.CustomAttributes);

                foreach (FeatureProperty featureProperty in feature.Properties)
                {
                    AddCustomAttributeClassesToSchema(schema, featureProperty.CustomAttributes);
                }
            }
        }

        /// <summary>
        /// Registers the publisher locater before the lookup so schemas in its ECSchemas subfolders
        /// can be found; requires exactly version 1.7 and, when debugging, writes the schema and
        /// its references to files.
        /// </summary>
        private static IECSchema GetStandardCustomAttributesSchema(bool debug)
        {
            PublisherSchemaLocater.Register();
            var schema = ECObjects.ECObjects.LocateSchema(STANDARD_CUSTOM_ATTRIBUTES_SCHEMA_NAME, 1, 7, SchemaMatchType.Exact, null,
                PublisherSchemaLocater.Instance);

            if (debug)
                DebugWriteSchema(schema);

            return schema;
        }

        private static IECSchema GetEditorCustomAttributesSchema()
        {
            PublisherSchemaLocater.Register();
            // Unlike the standard schema, any latest version compatible with 1.0 is accepted here.
            return ECObjects.ECObjects.LocateSchema(EDITOR_CUSTOM_ATTRIBUTES_SCHEMA_NAME, 1, 0, SchemaMatchType.LatestCompatible, null,
                PublisherSchemaLocater.Instance);
        }

        /// <summary>
        /// Adds a one-property custom attribute only when the feature has none with that name, so
        /// repeated calls keep the first value.
        /// </summary>
        private static void AddCustomAttribute(Feature feature, PropertyValue propertyValue, string attributeName,
            string propertyName, CustomAttribute.SchemaType schemaType)
        {
            if (!CustomAttributeHelper.ContainsName(feature.CustomAttributes, attributeName))
            {
                CustomAttribute customAttrib = new CustomAttribute(attributeName, schemaType);
                SerializablePropertyDictionary dict = new SerializablePropertyDictionary();
                dict[propertyName] = propertyValue;
                customAttrib.AttributeProperties = dict;

                feature.CustomAttributes.Add(customAttrib);
            }
        }
        
        #region Private Data Members

        /// <summary>
        /// One logger shared by all instances; its IsDebugEnabled check gates the costlier debug
        /// logging above.
        /// </summary>
        private static log4net.ILog s_log = log4net.LogManager.GetLogger(typeof(PublisherPersistenceStrategy));

        #endregion

        #region Private Data Members

        private static IList<string> s_logList = new List<string>();

        #endregion
    }
}
