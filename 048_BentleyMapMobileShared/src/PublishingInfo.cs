using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    /// <summary>Publishing settings and features that determine what content will be included in the output of publishing.
    /// </summary>
    public class PublishingInfo
    {
        /// <summary>
        /// AllFeatures is never serialized; only SelectedFeatures round-trips through XML.
        /// </summary>
        List<Feature> m_allFeatures;
        string m_configFile;

        public PublishingInfo()
        {
            m_allFeatures = new List<Feature>();
            SelectedFeatures = new List<Feature>();
        }

        #region Source data properties
        /// <summary>
        /// There is no setter here; replace the list through SetAllFeatures, which stores the given
        /// reference without copying it.
        /// </summary>
        [XmlIgnore]
        public List<Feature> AllFeatures
        {
            get { return m_allFeatures; }
        }

        public void SetAllFeatures(List<Feature> allFeatures)
        {
            m_allFeatures = allFeatures;
        }
        #endregion

        /// <summary>A list of the features selected for inclusion in a published database.</summary>
        [XmlArray("Features")]
        public List<Feature> SelectedFeatures { get; set; }

        /// <summary> Path of output file. The suffix should be ".idgndb". If outputfile ends with ".imodel", 
        /// the file has already been zipped and publishing client should not need zipping.</summary>
        public string OutputFile { get; set; }

        /// <summary>Path to the input file containing data to be published in idgndb form. If the input file is an MDL file, 
        /// a separate step will convert it to dgndb before the publisher standard processing is instigated.
        /// Publisher applications don't need to manage this intermediate file (IntermediateFile) </summary>
        public string InputFile { get; set; }

        /// <summary>Primarily representing a publisher provided intermediate file, in the case where the
        /// source data is masqueraded in the provided InputFile.  A typical example would be supplying an MDL
        /// DGN as the source, when uncommon; the publisher instructs MDL APIs to open it as a DGNDB. </summary>
        public string IntermediateFile { get; set; }

        /// <summary> The id of the job this process should execute.</summary>
        public string JobId { get; set; }

        /// <summary> The custom config file that contains project properties. The default is "mapsPropertiesConfig.xml".</summary>
        public string ConfigFile
        {
            // Precedence is an explicit value first, then "Job_<JobId>.xml" when JobId is
            // non-empty, else the default, e.g. JobId "42" gives "Job_42.xml".
            get
            {
                if (m_configFile != null)
                {
                    return m_configFile;
                }
                else
                {
                    if (JobId == null || JobId.Length == 0)
                        return Constants.CONFIG_FILE;
                    else
                        return string.Format("Job_{0}.xml", JobId);
                }
            }
            set
            {
                // Setting null restores the derived default.
                m_configFile = value;
            }
        }

        /// <summary> Date/time format string indicating when the newly published content expires. </summary>
        public string ExpirationDate { get; set; }

        /// <summary> If true, publish the project to Connect after it has been posted to the local file system.</summary>
        public bool PublishToConnect { get; set; }
    }
}
