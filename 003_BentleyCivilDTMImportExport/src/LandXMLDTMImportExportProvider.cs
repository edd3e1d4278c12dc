/*
 * Lists, imports and exports LandXML surfaces for DTMs, working through a managed LandXml library
 * and a native LandXML DLL. Initialize does a light XmlReader scan that finds each Surface and the
 * file's linear unit, and caches them by file name and last write time; IsFileSupported,
 * GetDTMNames and GetFileUnits all depend on that scan. ImportDTM hands any feature callback to
 * the native DLL just for the duration of one import. For export, GetExportProperties builds an EC
 * instance backed by a LandXMLSettings object through getter and setter delegates, and ExportDTM
 * reads its values back, while SetExportFeatureNames fills a native feature-name list that
 * ExportDTM empties once it finishes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Xml;
using Bentley.Civil.BCSystem;
using Bentley.Civil.BCSystem.ResourceManager;
using Bentley.Civil.LandXml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.Internal.MicroStation;
using Bentley.Geometry;
using System.IO;

namespace Bentley.Civil.DTM.ImportExport
{
    /// <summary>
    /// Implements LandXML Import/Export to DTM
    /// </summary>
    internal class LandXMLDTMImportExportProvider : DTMImportExportProvider
    {
        #region Unmanged Native Functions
        /// <summary>
        /// Registers a managed delegate that the native LandXML DLL calls for each feature it reads
        /// during import; ImportDTM pairs it with releaseFeatureNameCallbackFunction.
        /// </summary>
        [DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "SetFeatureNameCallbackFunction")]
        internal static extern void setFeatureNameCallbackFunction(
            DTMImportExportFeatureDelegate featureDelegate);

        /// <summary>
        /// Unregisters the delegate set by setFeatureNameCallbackFunction; ImportDTM calls it after
        /// the native import returns.
        /// </summary>
        [DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "ReleaseFeatureNameCallbackFunction")]
        internal static extern void releaseFeatureNameCallbackFunction();

        /// <summary>
        /// Empties the feature-name list held inside the native DLL; SetExportFeatureNames calls it
        /// before adding entries and ExportDTM calls it after writing.
        /// </summary>
        [DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "ClearFeatureNames")]
        internal static extern void clearFeatureNamesFunction();

        /// <summary>
        /// Adds one feature ID with its name and definition to the native list; strings are
        /// marshalled as UTF-16 pointers.
        /// </summary>
        [DllImport("bcivilDTMLandXml.3.0.dll", EntryPoint = "AddFeatureName")]
        internal static extern void addFeatureNameFunction(long featureID, [MarshalAs(UnmanagedType.LPWStr)] string featureName, [MarshalAs(UnmanagedType.LPWStr)] string  featureDefinition);

        /// <summary>
        /// Unlike the other imports this one declares Cdecl; the returned pointer is read as a
        /// UTF-16 string by GetProductVersion.
        /// </summary>
        [DllImport("civuti.3.0.dll", EntryPoint = "aecParams_getLongVersionNumber", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr aecParams_getLongVersionNumber();

        #endregion

        /// <summary>
        /// EC class and property names; SetExportPropertyDefaults and ExportDTM look properties up
        /// by these exact strings, so they must match the names given to the LightweightProperty
        /// objects.
        /// </summary>
        private const string CLASS_LandXMLExport = "CLASS_LandXMLExport";
        private static readonly string PROP_LandXMLExport_ProjectName = "PROP_LandXMLExport_ProjectName";
        private static readonly string PROP_LandXMLExport_ProjectDescription = "PROP_LandXMLExport_ProjectDescription";
        private static readonly string PROP_LandXMLExport_ExportOptions = "PROP_LandXMLExport_ExportOptions";

        /// <summary>
        /// Passed as the propertyData of each LightweightProperty, so the getter and setter
        /// delegates can tell which settings field a call refers to.
        /// </summary>
        private enum PropertyIndex
        {
            /// <summary>
            /// Numbering begins at 1; the delegates compare against named members only, so the
            /// numeric values matter only for keeping them distinct.
            /// </summary>
            ProjectName = 1,
            ProjectDescription,
            ExportOptions
        };

        /// <summary>
        /// Plain object behind the EC instance that GetExportProperties creates; the EC property
        /// pane reads and writes it only through the lightweight delegates.
        /// </summary>
        private class LandXMLSettings
        {
            private string m_projectName = string.Empty;
            private string m_projectDescription = string.Empty;
            private string m_versionNumber = string.Empty;
            /// <summary>
            /// Defaults to Both, so when the export options property is never shown the instance
            /// still stands for both features and triangles.
            /// </summary>
            private LandXMLDTMExportOptions m_exportOptions = LandXMLDTMExportOptions.Both;

            public LandXMLSettings()
            {
            }

            public string ProjectName
            {
                get
                {
                    return m_projectName;
                }
                set
                {
                    m_projectName = value;
                }
            }

            public string ProjectDescription
            {
                get
                {
                    return m_projectDescription;
                }
                set
                {
                    m_projectDescription = value;
                }
            }

            public string ProjectVersion
            {
                get
                {
                    return m_versionNumber;
                }
                set
                {
                    m_versionNumber = value;
                }
            }

            public LandXMLDTMExportOptions ExportOptions
            {
                get
                {
                    return m_exportOptions;
                }
                set
                {
                    m_exportOptions = value;
                }
            }
        }

        /// <summary>
        /// Stored as an int in the EC property; the integers passed to SetStandardIntValues pair
        /// with the three option labels by position.
        /// </summary>
        private enum LandXMLDTMExportOptions
        {
            Both = 1,
            Triangles = 2,
            Features = 3
        }


        /// <summary>
        /// Description type that also carries the data state Initialize picks for each surface:
        /// SourceData for TIN surfaces, GeometryOnly for all others.
        /// </summary>
        internal class LandXMLDTMImportExportDescription : DTMImportExportDescription
        {
            DTMDataState m_dataState = DTMDataState.SourceData;

            public LandXMLDTMImportExportDescription(string name, string fileName, DTMImportExportProvider provider, DTMDataState dataState)
                : base(name, fileName, provider)
            {
                m_dataState = dataState;
            }

            public override DTMDataState DataState
            {
                get
                {
                    return m_dataState;
                }
            }
        }

        /// <summary>
        /// Surfaces found by the last Initialize scan; GetDTMNames returns this same list object.
        /// </summary>
        private List<DTMImportExportDescription> m_descriptions;
        /// <summary>
        /// Name and last write time of the last scanned file, used together as the cache key in
        /// Initialize.
        /// </summary>
        private string m_filename;
        private DateTime m_fileTime;
        /// <summary>
        /// Instance returned by the last GetExportProperties call; ExportDTM reads the user's
        /// choices from it, and when it is null the built-in defaults are used.
        /// </summary>
        private IECInstance m_settings;

        /// <summary>
        /// Holds the linearUnit attribute from the Imperial or Metric element of the most recently
        /// scanned file.
        /// </summary>
        private string m_subUnit = string.Empty;

        /// <summary>
        /// Passes the display strings and the *.xml file pattern on to the base provider.
        /// </summary>
        public LandXMLDTMImportExportProvider() :
            base("LandXML", "LandXML", "*.xml")
        {
        }


        /// <summary>
        /// Gets an enumerable type that contains the file linear units for the file specified in fileName
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public override FileUnits GetFileUnits(string fileName)
        {
            // The fileName argument is not read; the unit comes from m_subUnit, which only
            // Initialize sets, so scan the file first through IsFileSupported or GetDTMNames.
            // Comparison ignores case, so "USSurveyFoot" written by GetXMLText maps back to
            // SurveyFeet.
            switch (m_subUnit.ToLower())
            {
                case "centimeter":
                    return FileUnits.Centimeters;
                case "foot":
                    return FileUnits.Feet;
                case "inch":
                    return FileUnits.Inches;
                case "kilometer":
                    return FileUnits.Kilometers;
                case "meter":
                    return FileUnits.Meters;
                case "mile":
                    return FileUnits.Miles;
                case "millimeter":
                    return FileUnits.Millimeters;
                case "ussurveyfoot":
                    return FileUnits.SurveyFeet;
                default:
                    return FileUnits.Unknown;
            }
        }

        /// <summary>
        /// Gets a default description based on the specified FileUnits.  If no known FileUnits it returns the DTMImportExportProvider defaults
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public override DTMImportExportProvider.ValidUnitsForImport GetValidFileUnits(string fileName)
        {
            // When the unit is known, the result offers just that one unit; for example
            // linearUnit="foot" yields a single Feet entry with its description. An unrecognised
            // or absent unit falls back to the base provider's list.
            FileUnits fileUnit = GetFileUnits(fileName);

            if (fileUnit != FileUnits.Unknown)
            {
                FileUnits[] expectedUnits = new FileUnits[] { fileUnit };
                string[] expectedUnitDescriptions = new string[] { GetUnitDescription(fileUnit) };

                return new DTMImportExportProvider.ValidUnitsForImport(expectedUnits, expectedUnitDescriptions);
            }
            else
            {
                return base.GetValidFileUnits(fileName);
            }
        }

        /// <summary>
        /// Gets if the provider implements support for importing (CanImport)
        /// </summary>
        public override bool CanImport
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Gets if the provider implements support for exporting (CanExport)
        /// </summary>
        public override bool CanExport
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Gets if the provider can apply point filtering (by layers) when exporting
        /// </summary>
        public override bool CanApplyPointFiltering
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Gets if the provider can request feature information from the host application
        /// </summary>
        public override bool CanProvideFeatureCallback
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Checks if the given file contains data that can be imported by this provider
        /// </summary>
        /// <param name="filename">The file that should be checked</param>
        /// <returns>True if the file can be imported</returns>
        public override bool IsFileSupported(string filename)
        {
            // The base check is done first, so Initialize opens only files the base provider
            // already accepts; a file passes only when the scan finds at least one Surface.
            if (!base.IsFileSupported(filename))
            {
                return false;
            }

            if (!Initialize(filename))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Gets the definitions of the DTMs that are in the file
        /// </summary>
        /// <param name="filename">The file to examine for DTMs</param>
        /// <returns>An enumeration of the DTM definitions found in the file</returns>
        public override IEnumerable<DTMImportExportDescription> GetDTMNames(string filename)
        {
            // Same checks as IsFileSupported, except failure returns null instead of an empty
            // list.
            if (!base.IsFileSupported(filename))
            {
                return null;
            }

            if (!Initialize(filename))
            {
                return null;
            }

            return m_descriptions;
        }

        /// <summary>
        /// Scans the file once and caches its surfaces; calling again with the same name and
        /// last write time returns the cached result without reading. A file rewritten in place gets
        /// a new last write time, so it is scanned again.
        /// </summary>
        private bool Initialize(string filename)
        {
            // Cache hit: same name, the file still exists, and an unchanged last write time return
            // the earlier result without reading the file again.
            if (m_filename == filename)
            {
                if (!System.IO.File.Exists(filename))
                {
                    return false;
                }
                else
                {
                    if (m_fileTime == System.IO.File.GetLastWriteTime(filename))
                    {
                        return (m_descriptions.Count == 0) ? false : true;
                    }
                }
            }
            // Cache key and list are reset before the existence check, so a file that is missing
            // now leaves an empty list and false.
            m_fileTime = System.IO.File.GetLastWriteTime(filename);
            m_filename = filename;
            m_descriptions = new List<DTMImportExportDescription>();

            if (!System.IO.File.Exists(filename))
            {
                return false;
            }

            // Scanner state: inUnits and inSurfaces record which top-level section the reader is
            // currently inside; tinSurface and name describe the Surface being read until its end
            // tag.
            bool inUnits = false;
            bool inSurfaces = false;
            bool tinSurface = false;
            string name = "";
            
            using (XmlReader reader = XmlReader.Create(filename))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element: // StartElement
                            {
                                // Inside Units, an Imperial or a Metric element supplies the
                                // linear unit; a later one replaces an earlier one.
                                if (inUnits)
                                {
                                    if (reader.Name == "Imperial")
                                    {
                                        m_subUnit = reader.GetAttribute("linearUnit");
                                    }
                                    else if (reader.Name == "Metric")
                                    {
                                        m_subUnit = reader.GetAttribute("linearUnit");
                                    }
                                }
                                else if (inSurfaces)
                                {
                                    // A Surface start tag resets the TIN flag, so each surface's
                                    // state depends only on its own Definition.
                                    if (reader.Name == "Surface")
                                    {
                                        tinSurface = false;
                                        name = reader.GetAttribute("name");
                                    }
                                    else if (reader.Name == "Definition")
                                    {
                                        // For example <Surface name="EG"><Definition
                                        // surfType="TIN"> marks EG as TIN; any other surfType
                                        // leaves the flag false.
                                        string surfaceType = reader.GetAttribute("surfType");
                                        if (surfaceType == "TIN")
                                        {
                                            tinSurface = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Outside both sections, only the Units and Surfaces start
                                    // tags change the state; every other element is passed over.
                                    if (reader.Name == "Units")
                                    {
                                        inUnits = true;
                                    }
                                    else if (reader.Name == "Surfaces")
                                    {
                                        inSurfaces = true;
                                    }
                                }
                            }
                            break;
                        case XmlNodeType.EndElement: // EndElement
                            {
                                if (inSurfaces)
                                {
                                    // This break exits the switch, so the closing Surfaces tag
                                    // never reaches the Surface check.
                                    if (reader.Name == "Surfaces")
                                    {
                                        inSurfaces = false;
                                        break;
                                    }
                                    // Each Surface is recorded at its end tag, once its Definition
                                    // has been seen; in the EG example this adds one description
                                    // named EG with SourceData.
                                    if (reader.Name == "Surface")
                                    {
                                        DTMImportExportDescription d = new
                                            LandXMLDTMImportExportDescription(name, filename, this, tinSurface ? DTMImportExportDescription.DTMDataState.SourceData :
                                            DTMImportExportDescription.DTMDataState.GeometryOnly);
                                        m_descriptions.Add(d);
                                    }
                                }
                                else
                                {
                                    if (reader.Name == "Units")
                                    {
                                        inUnits = false;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            // True only when at least one Surface was found, matching the cache-hit branch.
            return (m_descriptions.Count == 0) ? false : true;
        }

        /// <summary>
        /// Imports the DTM
        /// </summary>
        /// <param name="description"></param>
        /// <returns></returns>
        public override DTM ImportDTM(DTMImportExportDescription description)
        {
            // The import reads the file through the managed library by surface name; the scan done
            // in Initialize only produced the names and states.
            Bentley.Civil.LandXml.LandXml landXml = Bentley.Civil.LandXml.LandXml.GetInstance();

            // setup the Feature Callback
            if (FeatureCallback != null)
            {
                // The delegate is registered with the native DLL only for this import.
                setFeatureNameCallbackFunction(FeatureCallback);
            }

            // Only one name is requested, so at most one DTM is expected back.
            DTM[] dtms = landXml.ImportNamedSurfaces(description.Filename, new string[] { description.Name });

            // clear the Feature Callback
            if (FeatureCallback != null)
            {
                // Unregisters the delegate from the native side and clears the provider's own
                // reference, so the next import runs without a callback unless one is set again.
                releaseFeatureNameCallbackFunction();
                SetFeatureCallback(null);
            }
            // A null or empty result array becomes null.
            return (dtms != null && dtms.Length > 0) ? dtms[0] : null;
        }



        /// <summary>
        /// Gets an instance of a class that will display the appropriate UI in the Export Properties dialog
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public override Bentley.ECObjects.Instance.IECInstance GetExportProperties(string fileName)
        {
            // Property display labels come from the localizable strings resource named in
            // Constants.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            ResourceManager manager = new ResourceManager(Constants.LOCALIZABLE_STRINGS_RESOURCES_ROOT, executingAssembly);
            TextResource resource = new TextResource(manager);

            // Each call builds a fresh schema, class and LandXMLSettings, so values entered
            // through an earlier instance are not carried into the new one.
            IECSchema schema = new ECSchema("Bentley_Civil_LandXMLExport", 1, 0, "bcx");
            LightweightClass lwClass = new LightweightClass(CLASS_LandXMLExport);

            /*
             * Create lightweight types that match the underlying CLR type of the 
             * underlying lightweight object
             */

            // Create lightweight types which may be used to encapsulate underlying CLR objects in ECFields.
            LightweightType lwStringType;
            // The string and Int32 lightweight types forward every get and set to the delegates
            // below, passing the LandXMLSettings as instanceData and the PropertyIndex as
            // propertyData.
            IsNullDelegate nullDelegate = new IsNullDelegate(NullDelegateHandler);
            LightweightStringType.ValueDelegate stringValueDelDelegate = new LightweightStringType.ValueDelegate(GetStringDelegate);
            LightweightStringType.SetDelegate stringSetDelegate = new LightweightStringType.SetDelegate(SetStringDelegate);
            lwStringType = new LightweightStringType(stringValueDelDelegate, stringSetDelegate);

            LightweightType lwEnumeratedOptionsType;
            LightweightInt32Type.ValueDelegate intValueDelDelegate = new LightweightInt32Type.ValueDelegate(GetInt32Delegate);
            LightweightInt32Type.SetDelegate intSetDelegate = new LightweightInt32Type.SetDelegate(SetInt32Delegate);
            lwEnumeratedOptionsType = new LightweightInt32Type(intValueDelDelegate, intSetDelegate);

            // Project name and description share one string type; the PropertyIndex passed as the
            // third argument is how the delegates tell them apart.
            LightweightProperty lwProjectName = new LightweightProperty(PROP_LandXMLExport_ProjectName, lwStringType, PropertyIndex.ProjectName);
            lwProjectName.DisplayLabel = resource.GetString("ProjectName");
            lwClass.Add(lwProjectName);
            LightweightProperty lwProjectDescription = new LightweightProperty(PROP_LandXMLExport_ProjectDescription, lwStringType, PropertyIndex.ProjectDescription);
            lwProjectDescription.DisplayLabel = resource.GetString("ProjectDescription");
            lwClass.Add(lwProjectDescription);
            
            Bentley.Civil.LandXml.LandXml landXml = Bentley.Civil.LandXml.LandXml.GetInstance();
            // Only library builds that support the feature/TIN export choice get the options
            // property; ExportDTM checks the same condition to choose an ExportDTM overload.
            if (landXml.ExportDTMWithIncFeatureTinOptionsIsAvailable())
            {
                LightweightProperty lwExportOptions = new LightweightProperty(PROP_LandXMLExport_ExportOptions, lwEnumeratedOptionsType, PropertyIndex.ExportOptions);
                lwExportOptions.DisplayLabel = resource.GetString("ExportOptions");
                // Shows the property as a list of three labels, stored as the integers 1, 2 and 3
                // in the same order.
                ECPropertyPane.SetStandardIntValues(lwExportOptions, true, new string[] {resource.GetString("ExportBoth"),
                                                                                         resource.GetString("ExportTrianglesOnly"),
                                                                                         resource.GetString("ExportFeaturesOnly")},
                                                                                         new int[] {(int)LandXMLDTMExportOptions.Both,
                                                                                                    (int)LandXMLDTMExportOptions.Triangles,
                                                                                                    (int)LandXMLDTMExportOptions.Features});
                lwClass.Add(lwExportOptions);
            }


            schema.AddClass(lwClass);
            // The new settings object becomes the instance's backing data, and the instance is
            // kept in m_settings for ExportDTM.
            m_settings = lwClass.CreateInstance(new LandXMLSettings());
            return m_settings;
        }

        public override void SetExportPropertyDefaults(bool useQAToolsDefaults)
        {
            // When QA defaults are requested, the property instance is built on demand and filled
            // with fixed test values; when they are not, nothing changes.
            if (useQAToolsDefaults)
            {
                if (m_settings == null)
                {
                    m_settings = GetExportProperties(string.Empty);
                }
                m_settings[PROP_LandXMLExport_ProjectName].StringValue = "QATools Export Test";
                m_settings[PROP_LandXMLExport_ProjectDescription].StringValue = "QATools LandXML Export Test";
                m_settings[PROP_LandXMLExport_ExportOptions].IntValue = (int)LandXMLDTMExportOptions.Both;
            }
        }

        private string GetProductVersion()
        {
            // Copies the native UTF-16 string into a managed string.
            return Marshal.PtrToStringUni(aecParams_getLongVersionNumber());
        }

        /// <summary>
        /// Reports every property as having a value.
        /// </summary>
        private LWIsNullReturnValue NullDelegateHandler(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            return LWIsNullReturnValue.Value;
        }

        /// <summary>
        /// Returns empty for any object that is not a LandXMLSettings or any index that is not a
        /// string property.
        /// </summary>
        private string GetStringDelegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            LandXMLSettings i = instanceData as LandXMLSettings;
            if (i != null)
            {
                switch ((PropertyIndex)propertyData)
                {
                    case PropertyIndex.ProjectName:
                        return i.ProjectName;

                    case PropertyIndex.ProjectDescription:
                        return i.ProjectDescription;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes to the settings object only for the two string indexes; other indexes are
        /// ignored.
        /// </summary>
        private void SetStringDelegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
        {
            LandXMLSettings i = instanceData as LandXMLSettings;
            if (i != null)
            {
                switch ((PropertyIndex)propertyData)
                {
                    case PropertyIndex.ProjectName:
                        i.ProjectName = value;

                        break;

                    case PropertyIndex.ProjectDescription:
                        i.ProjectDescription = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns 0, which is outside the 1 to 3 option range, for anything other than the
        /// ExportOptions index.
        /// </summary>
        private int GetInt32Delegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propValue)
        {
            LandXMLSettings i = instanceData as LandXMLSettings;
            if (i != null)
            {
                switch ((PropertyIndex)propertyData)
                {
                    case PropertyIndex.ExportOptions:
                        return (int)i.ExportOptions;
                }
            }
            return 0;
        }

        /// <summary>
        /// Casts the stored int straight to the enum; the property pane limits it to the three
        /// listed values.
        /// </summary>
        private void SetInt32Delegate(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propValue, int value)
        {
            LandXMLSettings i = instanceData as LandXMLSettings;
            if (i != null)
            {
                switch ((PropertyIndex)propertyData)
                {
                    case PropertyIndex.ExportOptions:
                        i.ExportOptions = (LandXMLDTMExportOptions)value;
                        break;
                }
            }
        }

        /// <summary>
        /// File units turn into LandXML unit text first; for example FileUnits.SurveyFeet becomes
        /// "USSurveyFoot", and any unit GetXMLText does not list becomes an empty string.
        /// </summary>
        public override void ExportDTM(DTM exportedDtm, string fileName, string surfaceName, bool isMetric, FileUnits fileUnits)
        {
            String units = GetXMLText(fileUnits);
            string projectName = string.Empty;
            string projectDescription = string.Empty;
            string versionNumber = string.Empty;
            // Defaults used when GetExportProperties was never called: empty project strings, no
            // version number, and both features and triangles.
            LandXMLDTMExportOptions eOptions = LandXMLDTMExportOptions.Both;
            bool exportFeatures = true;
            bool exportTins = true;

            if (m_settings != null)
            {
                // Empty strings in the settings leave the defaults in place.
                var tempValue = m_settings.GetPropertyValue(PROP_LandXMLExport_ProjectName);
                if ((tempValue != null) && (!string.IsNullOrEmpty(tempValue.StringValue)))
                {
                    projectName = tempValue.StringValue;
                }
                tempValue = m_settings.GetPropertyValue(PROP_LandXMLExport_ProjectDescription);
                if ((tempValue != null) && (!string.IsNullOrEmpty(tempValue.StringValue)))
                {
                    projectDescription = tempValue.StringValue;
                }

                // The product version is read only when export properties exist.
                versionNumber = GetProductVersion();

                tempValue = m_settings.GetPropertyValue(PROP_LandXMLExport_ExportOptions);
                if (tempValue != null)
                {
                    // An option value outside the three cases leaves both flags true, so the
                    // export behaves like Both; for example Triangles (2) sets exportFeatures
                    // false and exportTins true.
                    eOptions = (LandXMLDTMExportOptions)tempValue.IntValue;
                    switch (eOptions)
                    {
                        case LandXMLDTMExportOptions.Both:
                            exportFeatures = true;
                            exportTins = true;
                            break;

                        case LandXMLDTMExportOptions.Features:
                            exportFeatures = true;
                            exportTins = false;
                            break;

                        case LandXMLDTMExportOptions.Triangles:
                            exportFeatures = false;
                            exportTins = true;
                            break;
                    }
                }
            }

            Bentley.Civil.LandXml.LandXml landXml = Bentley.Civil.LandXml.LandXml.GetInstance();
            // The newer overload also passes the expanded Civil_Product_Active variable and the
            // feature/TIN flags; the older one ignores the export option.
            if (landXml.ExportDTMWithIncFeatureTinOptionsIsAvailable())
            {
                landXml.ExportDTM(exportedDtm, surfaceName, fileName, projectName, projectDescription, versionNumber, Bentley.Internal.MicroStation.Environment.ExpandVariable("Civil_Product_Active"), isMetric, units, exportFeatures, exportTins);
            }
            else
            {
                landXml.ExportDTM(exportedDtm, surfaceName, fileName, projectName, projectDescription, versionNumber, isMetric, units);
            }
            // Empties the native feature-name list after writing, so names supplied through
            // SetExportFeatureNames apply to this export only.
            clearFeatureNamesFunction();
        }

        /// <summary>
        /// Maps file units to the linearUnit text GetFileUnits reads back; any other unit gives an
        /// empty string.
        /// </summary>
        private String GetXMLText(FileUnits fileUnits)
        {
            switch (fileUnits)
            {
                case FileUnits.Centimeters:
                    return "centimeter";

                case FileUnits.Feet:
                    return "foot";

                case FileUnits.Inches:
                    return "inch";

                case FileUnits.Kilometers:
                    return "kilometer";

                case FileUnits.Meters:
                    return "meter";

                case FileUnits.Miles:
                    return "mile";

                case FileUnits.Millimeters:
                    return "millimeter";

                case FileUnits.SurveyFeet:
                    return "USSurveyFoot";

                default:
                    return "";
            }
        }
        
        /// <summary>
        /// Declares that names given through SetExportFeatureNames are used when exporting.
        /// </summary>
        public override bool ExportSupportsFeatureNames
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Allows the host application to provide feature set information to the Exporters prior to calling ExportDTM.
        /// Normally the Exporter will recieve feature information via callback to GetFeatureNameAndDefinition, however
        /// the host application can still use the SetExportFeatureNames to override this information's 
        /// </summary>
        /// <param name="featureInfo">An enumeration of DTMExportFeatureInfo entries</param>
        public override void SetExportFeatureNames(IEnumerable<DTMExportFeatureInfo> featureInfo)
        {
            // A null enumeration leaves the native list untouched; otherwise the list is replaced
            // wholesale, with entries added in enumeration order. Call this before ExportDTM,
            // which empties the list after writing.
            if (featureInfo != null)
            {
                clearFeatureNamesFunction();
                foreach (var item in featureInfo)
                {
                    addFeatureNameFunction(item.DTMFeatureID, item.FeatureName, item.FeatureDefinition);
                }
            }
        }
    }
}
