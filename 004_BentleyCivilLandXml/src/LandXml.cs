using Bentley.Civil.LandXml.Unmanaged;


// This is the main class to import or export a LandXml file

namespace Bentley.Civil.LandXml
{
	using DTM = Bentley.Civil.DTM.DTM;

	/// <summary>
	/// The Class handling Land XML documents.
	/// </summary>
	public class LandXml
	{
        
		// landxml units
		public const  string UnitMetricMillimeter	= "millimeter";
		/// <summary>
		/// Unit names written to or read from the file. The native exporter receives one of these
		/// as its unit argument.
		/// </summary>
		public const string UnitMetricCentimeter	= "centimeter";
		public const string UnitMetricMeter		= "meter";
		public const string UnitMetricKilometer	= "kilometer";

		/// <summary>
		/// USSurveyFoot is distinct from the international foot, so the two constants are not
		/// interchangeable.
		/// </summary>
		public const string UnitImperialFoot       =      "foot";
		public const string UnitImperialUSSurveyFoot = "USSurveyFoot";
		public const string UnitImperialInch       =      "inch";
		public const string UnitImperialMile       =      "mile";
		
		#region Constructor and dispose methods

		/// <summary>
		/// Initializes a new LandXml object.
		/// </summary>
		public LandXml()
		{
		}

		/// <summary>
		/// Shared instance. The lazy creation has no locking, so concurrent first calls may each
		/// build one.
		/// </summary>
		private static LandXml	m_Instance;


		/// <summary>
		/// Gets the shared instance, creating it on first use.
		/// </summary>
		/// <returns>Returns the instance of type LandXml</returns>
		public static LandXml GetInstance()
		{
			// Instance-level calls all delegate to static state in Application, so using separate
			// instances does not isolate them.
			if(m_Instance == null)
			{
				m_Instance = new LandXml();
			}

			return m_Instance;
		}

        
		/// <summary>
		/// Gets or sets a value indicating whether the LandXMLInputFilter imports Surface/Source data.
		/// </summary>
		public static bool ImportSourceData
		{
			// The flag is static and shared by every instance, and it is applied to each selected
			// surface during ImportNamedSurfaces.
			get {return Application.ImportSourceData;}
			set { Application.ImportSourceData = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the LandXMLInputFilter imports Surface/Definition element.
		/// </summary>
		public static bool ImportDefinitions
		{
			// Static like ImportSourceData; both are sent together to the native reader for each
			// selected surface.
			get {return Application.ImportDefinitions;}
			set { Application.ImportDefinitions = value;}
		}

		#endregion

		#region Export methods

		/// <summary>
		/// Exports a DTM into a xml file.
		/// </summary>
		/// <param name="exportedDtm">The dtm to be exported in the file.</param>
		/// <param name="fileName">The name of the xml file to be created.</param>
		/// <param name="projectName">The attribute name of the project element.</param>
		/// <param name="projectDescr">The attribute desc of the project element.</param>
		/// <param name="version">The attribute version of the LandXML element.</param>
		/// <param name="isMetric">A flag to represent the units of the values.
		/// If false, the values are in imperial units</param>
		/// <param name="unit">The landxml unit.</param>
		public void ExportDTM(DTM exportedDtm, string fileName, string projectName,
			string projectDescr, string version, bool isMetric, string unit)
		{
			// Forwards a null dtmName, which leaves naming to the native side.
			Application.ExportDtmToFile(exportedDtm, null, fileName,
				projectName,projectDescr, version, isMetric, unit);
		}

		/// <summary>
		/// Exports a DTM into a xml file.
		/// </summary>
		/// <param name="exportedDtm">The dtm to be exported in the file.</param>
		/// <param name="dtmName">A parameter to choose a different output name.</param>
		/// <param name="fileName">The name of the xml file to be created.</param>
		/// <param name="projectName">The attribute name of the project element.</param>
		/// <param name="projectDescr">The attribute desc of the project element.</param>
		/// <param name="version">The attribute version of the LandXML element.</param>
		/// <param name="isMetric">A flag to represent the units of the values.
		/// If false, the values are in imperial units</param>
		/// <param name="unit">The landxml unit.</param>
		public void ExportDTM(DTM exportedDtm, string dtmName, string fileName, string projectName,
			string projectDescr, string version, bool isMetric, string unit)
		{
			Application.ExportDtmToFile(exportedDtm, dtmName, fileName,
				projectName,projectDescr, version, isMetric, unit);
		}

		/// <summary>
		/// Exports a DTM into a xml file.
		/// </summary>
		/// <param name="exportedDtm">The dtm to be exported in the file.</param>
		/// <param name="dtmName">A parameter to choose a different output name.</param>
		/// <param name="fileName">The name of the xml file to be created.</param>
		/// <param name="projectName">The attribute name of the project element.</param>
		/// <param name="projectDescr">The attribute desc of the project element.</param>
		/// <param name="version">The attribute version of the LandXML element.</param>
		/// <param name="applicationName">The attribute name of the application element.</param>
		/// <param name="isMetric">A flag to represent the units of the values.
		/// If false, the values are in imperial units</param>
		/// <param name="unit">The landxml unit.</param>
		/// <param name="includeFeatures"> indicates if the features are to be exported.</param>
        /// <param name="includeTriangles"> indicates if the dtm triangles are to be exported.</param>
		public void ExportDTM(DTM exportedDtm, string dtmName, string fileName, string projectName,
			string projectDescr, string version, string applicationName, bool isMetric, string unit,
			bool includeFeatures, bool includeTriangles)
		{
			// Unless both includes are true and applicationName is empty, this requires the
			// options entry point; call ExportDTMWithIncFeatureTinOptionsIsAvailable first to
			// avoid an entry-point failure.
			Application.ExportDtmToFile(exportedDtm, dtmName, fileName,
				projectName,projectDescr, version, applicationName, isMetric, unit, includeFeatures, includeTriangles);
		}

		/// <summary>
		/// True when the loaded native library exports the options entry point needed by the full
		/// ExportDTM overload.
		/// </summary>
		public bool ExportDTMWithIncFeatureTinOptionsIsAvailable()
		{
			return Application.ExportDtmToFileWithIncFeatureTinOptionsIsAvailable();
		}

		/// <summary>
		/// Exports a DTM into a xml file, in meters or feet.
		/// </summary>
		/// <param name="exportedDtm">The dtm to be exported in the file.</param>
		/// <param name="fileName">The name of the xml file to be created.</param>
		/// <param name="projectName">The attribute name of the project element.</param>
		/// <param name="projectDescr">The attribute desc of the project element.</param>
		/// <param name="version">The attribute version of the LandXML element.</param>
		/// <param name="isMetric">A flag to represent the units of the values.
		/// If false, the values are in feet, otherwise in meters</param>
		public void ExportDTM(DTM exportedDtm, string fileName, string projectName,
			string projectDescr, string version, bool isMetric)
		{
			// Units default to meter for metric and foot (international, not US survey) for
			// imperial.
			Application.ExportDtmToFile(exportedDtm, null, fileName,
				projectName,projectDescr, version, isMetric, isMetric ? UnitMetricMeter : UnitImperialFoot);
		}

		/// <summary>
		/// Exports a DTM into a xml file, in meters or feet.
		/// </summary>
		/// <param name="exportedDtm">The dtm to be exported in the file.</param>
		/// <param name="dtmName">A parameter to choose a different output name.</param>
		/// <param name="fileName">The name of the xml file to be created.</param>
		/// <param name="projectName">The attribute name of the project element.</param>
		/// <param name="projectDescr">The attribute desc of the project element.</param>
		/// <param name="version">The attribute version of the LandXML element.</param>
		/// <param name="isMetric">A flag to represent the units of the values.
		/// If false, the values are in feet, otherwise in meters</param>
		public void ExportDTM(DTM exportedDtm, string dtmName, string fileName, string projectName,
			string projectDescr, string version, bool isMetric)
		{
			Application.ExportDtmToFile(exportedDtm, dtmName, fileName,
				projectName,projectDescr, version, isMetric, isMetric ? UnitMetricMeter : UnitImperialFoot);
		}

		#endregion

		#region Import methods

		/// <summary>
		/// Imports a list of DTM from a xml file, 
		/// the list corresponds to the surfaces in that xml file.
		/// </summary>
		/// <param name="xmlFileName">The xml file name.</param>
		/// <returns>The list of imported DTM.</returns>
		public DTM[] ImportSurfaces(string xmlFileName)
		{
			// Imports every surface, without unit information and without applying the
			// ImportSourceData or ImportDefinitions flags.
			return Application.BrowseSurfaces(xmlFileName);
		}

        /// <summary>
        /// Discards the units that the file reports.
        /// </summary>
        public DTM[] ImportNamedSurfaces(string xmlFileName, string[] surfaceNames)
        {
            bool isMetric;
			string unit;
			// Only surfaces whose names match exactly are returned, and the array may be empty.
			return Application.BrowseSurfaces(xmlFileName, surfaceNames, out isMetric, out unit);
        }

		/// <summary>
		/// isMetric and unit come from the file, so they can differ from the settings used when it
		/// was written.
		/// </summary>
		public DTM[] ImportNamedSurfaces(string xmlFileName, string[] surfaceNames, out bool isMetric, out string unit)
		{			
			return Application.BrowseSurfaces(xmlFileName, surfaceNames, out isMetric, out unit);
		}
		/// <summary>
		/// Names of all surfaces in the file, in the order the native reader reports them; nothing
		/// is imported.
		/// </summary>
		public string[] ListSurfaces(string xmlFileName)
		{			
			return Application.ListSurfaces(xmlFileName);
		}

		#endregion

		#region Export DAT, TIN files
		/// <summary>
		/// Export Dat file.
		/// </summary>
		/// <param name="fileName">The name of the xml file .</param>
		/// <param name="pathName">The path name.</param>
		public string[] ExportSurfacesToDat(string fileName, string pathName)
		{
			 // The returned array holds the file names collected from the native callbacks, and it
			 // may be empty.
			 return Application.ExportSurfacesToDat(fileName, pathName);			
		}


		/// <summary>
		/// Export Tin file.
		/// </summary>
		/// <param name="fileName">The name of the xml file .</param>
		/// <param name="pathName">The path name.</param>
		public string[] ExportSurfacesToTin(string fileName, string pathName)
		{
			 // Unlike the DAT export, failures here are mapped from errorId to specific
			 // exceptions.
			 return Application.ExportSurfacesToTin(fileName, pathName);
			
		}
		#endregion
	}
}
