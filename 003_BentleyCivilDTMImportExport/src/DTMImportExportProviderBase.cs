/*
 * Defines the base of a terrain file format provider. The constructor fixes the name, description
 * and file filter, abstract members list, import and export terrains, and virtual members give
 * defaults that a format overrides only for what it supports. The feature callback is the one
 * piece of state that changes: SetFeatureCallback stores it and FeatureCallback returns it until
 * it is set again. Unit choices come from the FileUnits enum, with display texts from this
 * assembly's localized string resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using Bentley.Civil.BCSystem.ResourceManager;
using Bentley.Civil.UI.Controls;
using Bentley.ECObjects.Instance;

namespace Bentley.Civil.DTM.ImportExport
{
    /// <summary>
    /// A terrain file format: which files it reads (by its file filter), the terrains in a file,
    /// their units, and the import and export of one terrain.
    /// </summary>
    public abstract class DTMImportExportProvider
    {
        /// <summary>
        /// The units that a file may be imported in, with their display texts.
        /// </summary>
        public class ValidUnitsForImport
        {
            /// <summary>
            /// Parallel arrays: the description at index i is the text for the unit at index i, as
            /// GetValidFileUnits fills them; the constructor does not check that the lengths match.
            /// </summary>
            private readonly FileUnits[] m_units;
            private readonly string[] m_descriptions;

            public ValidUnitsForImport(FileUnits[] units, string[] descriptions)
            {
                m_units = units;
                m_descriptions = descriptions;
            }

            public FileUnits[] Units
            {
                get { return m_units; }
            }

            public string[] Descriptions
            {
                get { return m_descriptions; }
            }
        }

        private readonly string m_name;
        private readonly string m_description;
        private readonly string m_fileFilter;
        /// <summary>
        /// Null until SetFeatureCallback is called; it is not cleared by this class after an
        /// import.
        /// </summary>
        private DTMImportExportFeatureDelegate m_featureCallback;

        protected DTMImportExportProvider(string name, string description, string fileFilter)
        {
            m_name = name;
            m_description = description;
            m_fileFilter = fileFilter;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Description
        {
            get { return m_description; }
        }

        public string FileFilter
        {
            get { return m_fileFilter; }
        }

        public abstract bool CanImport { get; }

        public abstract bool CanExport { get; }

        /// <summary>
        /// Optional capabilities default to false, so a format turns on only what it overrides.
        /// </summary>
        public virtual bool CanApplyPointFiltering
        {
            get { return false; }
        }

        public virtual bool CanProvideFeatureCallback
        {
            get { return false; }
        }

        public virtual bool ExportSupportsFeatureNames
        {
            get { return false; }
        }

        /// <summary>
        /// The host's callback for the features met during the next import.
        /// </summary>
        public DTMImportExportFeatureDelegate FeatureCallback
        {
            get { return m_featureCallback; }
        }

        public void SetFeatureCallback(DTMImportExportFeatureDelegate featureCallback)
        {
            m_featureCallback = featureCallback;
        }

        /// <summary>
        /// True when the file's extension is one of the filter's patterns ("*.xml", or several
        /// separated by ';').
        /// </summary>
        public virtual bool IsFileSupported(string filename)
        {
            // A null or empty file name or filter gives false before any path is parsed.
            if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(m_fileFilter))
                return false;
            // Path.GetExtension keeps the dot: "ground.XML" gives ".XML". A name without an
            // extension gives an empty string, which matches any pattern that also has no
            // extension.
            string extension = Path.GetExtension(filename);
            // Example: the filter "*.xml; *.dtm" splits into "*.xml" and " *.dtm"; Trim drops the
            // space, each pattern's extension is compared without regard to case, so "site.DTM"
            // matches the second.
            foreach (string pattern in m_fileFilter.Split(';'))
            {
                if (string.Equals(Path.GetExtension(pattern.Trim()), extension, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        public virtual FileUnits GetFileUnits(string fileName)
        {
            return FileUnits.Unknown;
        }

        /// <summary>
        /// Without units known from the file, every unit may be chosen.
        /// </summary>
        public virtual ValidUnitsForImport GetValidFileUnits(string fileName)
        {
            // Both lists grow in step, which keeps each description at the index of its unit.
            List<FileUnits> units = new List<FileUnits>();
            List<string> descriptions = new List<string>();
            // Every member of FileUnits except Unknown is offered, in the enum's value order.
            foreach (FileUnits unit in Enum.GetValues(typeof(FileUnits)))
            {
                if (unit != FileUnits.Unknown)
                {
                    units.Add(unit);
                    descriptions.Add(GetUnitDescription(unit));
                }
            }
            return new ValidUnitsForImport(units.ToArray(), descriptions.ToArray());
        }

        protected string GetUnitDescription(FileUnits unit)
        {
            // The resources are read from this base class's assembly, not from the derived
            // provider's, and a new ResourceManager is made on each call.
            ResourceManager manager = new ResourceManager(Constants.LOCALIZABLE_STRINGS_RESOURCES_ROOT, typeof(DTMImportExportProvider).Assembly);
            // The resource key is the enum member's name from ToString.
            return new TextResource(manager).GetString(unit.ToString());
        }

        public abstract IEnumerable<DTMImportExportDescription> GetDTMNames(string filename);

        public abstract DTM ImportDTM(DTMImportExportDescription description);

        public abstract void ExportDTM(DTM exportedDtm, string fileName, string surfaceName, bool isMetric, FileUnits fileUnits);

        /// <summary>
        /// Null means the format has no export properties.
        /// </summary>
        public virtual IECInstance GetExportProperties(string fileName)
        {
            return null;
        }

        public virtual void SetExportPropertyDefaults(bool useQAToolsDefaults)
        {
        }

        public virtual void SetExportFeatureNames(IEnumerable<DTMExportFeatureInfo> featureInfo)
        {
        }

        /// <summary>
        /// Data the provider keeps for its host between calls (such as a mask file).
        /// </summary>
        public virtual string ProviderData
        {
            // The base keeps nothing: the getter gives null and the setter discards the value.
            get { return null; }
            set { }
        }

        public virtual bool ShowMasking
        {
            get { return false; }
        }

        public virtual bool IsFileNamePromptRequired()
        {
            // By default the user is asked for a file name.
            return true;
        }

        public virtual void ValidateExportProperties(IECPropertyValue ecProperty)
        {
        }

        public virtual CivilPresentationFilterReturnValue FilterExportProperties(IECPropertyValue ecProperty)
        {
            // By default every export property is shown.
            return CivilPresentationFilterReturnValue.ReturnTrue;
        }

        public virtual FileUnits GetFileUnitsForExport()
        {
            // Unknown when the format has no unit of its own for export.
            return FileUnits.Unknown;
        }
    }
}
