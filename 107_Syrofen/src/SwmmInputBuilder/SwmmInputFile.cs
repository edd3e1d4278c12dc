/*
 * Holds the sections of one SWMM input file and writes them out. Sections live in a single list
 * and are found by label. GetSection returns an existing section or builds a new one from the
 * label, so callers fill a section just by asking for it. WriteToStream walks a fixed list of
 * labels and writes only the sections that exist, so the order of blocks in the file does not
 * depend on the order in which sections were created. The file type decides whether the
 * Bentley-only sections are written and which unit system equation coefficients use, while
 * UnitSystem picks the units for elevations, flows, volumes and areas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmInputFile : SwmmElement
    {
        /// <summary>
        /// Kind of file being built. ExportFile is the first member, so a new SwmmInputFile is an
        /// export file until SwmmFileType is set. The _Bentley members turn on
        /// SupportsExtendedData, and the Compute and Validate pairs drive IsComputeFile and
        /// IsValidateFile.
        /// </summary>
        public enum SwmmFileTypeEnum
        {
            ExportFile,
            ComputeFile_Bentley,
            HydrologyFile,
            ValidateFile_Bentley,
            ComputeFile_EPA,
            ValidateFile_EPA,
        }

        #region Fields

        /// <summary>
        /// Every section of the file, in creation order. The list order has no effect on output,
        /// because WriteToStream asks for sections by label.
        /// </summary>
        private readonly IList<SwmmInputSection> m_SwmmInputSections = new List<SwmmInputSection>();
        /// <summary>
        /// Set by AddInfiltrationSection and read by WriteToStream to decide whether an
        /// INFILTRATION block is written.
        /// </summary>
        private bool m_infiltrationSectionAdded;
        /// <summary>
        /// Defaults to US customary, so ElevationUnit, FlowUnit, VolumeUnit and SmallAreaUnit
        /// return foot-based units until this is changed.
        /// </summary>
        private Support.Units.UnitConversionManager.UnitSystemIndex m_UnitSystem = Support.Units.UnitConversionManager.UnitSystemIndex.UsCustomary;
        private Support.Units.UnitConversionManager.UnitIndex m_ReportingFlowUnit;
        private SwmmFileTypeEnum _SwmmFileType;
        private bool _MeshTimeSeriesAdded;
        /// <summary>
        /// Row-count threshold that GetSection copies into each section it builds. Changing it
        /// later does not reach sections that already exist.
        /// </summary>
        private int _CacheThresholdCount = 5000;
        private bool _AlreadyCalculateInflow = false;
        private string _MeshNodeInflowLabel = "MeshNodeInflow";

        #endregion Fields


        #region Constructors

        public SwmmInputFile()
        {
        }

        /// <summary>
        /// Sets the output unit system and the reporting flow unit. The file type still starts as
        /// ExportFile.
        /// </summary>
        public SwmmInputFile(
            Support.Units.UnitConversionManager.UnitSystemIndex unitSystem, 
            Support.Units.UnitConversionManager.UnitIndex flowUnit)
            : this()
        {
            m_UnitSystem = unitSystem;
            m_ReportingFlowUnit = flowUnit;
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Writes every existing section in a fixed order, each followed by a blank line. When no
        /// section has a given label, WriteSectionToStream writes nothing, but the blank line after
        /// it is still written, so a sparse file carries runs of empty lines. No section is created
        /// here: a block appears only if GetSection or AddInfiltrationSection was called for it
        /// beforehand.
        /// </summary>
        public override void WriteToStream(ref StreamWriter writer)
        {
            WriteSectionToStream(ref writer, "OPTIONS");
            writer.WriteLine();

            // Files
            WriteSectionToStream(ref writer, "FILES");
            writer.WriteLine();

            //Raingages
            WriteSectionToStream(ref writer, "RAINGAGES");
            writer.WriteLine();

            //Evaporation
            WriteSectionToStream(ref writer, "EVAPORATION");
            writer.WriteLine();

			//Temperature
            WriteSectionToStream(ref writer, "TEMPERATURE");
            writer.WriteLine();

			// ** Subcatchments **
            //Subcatchments
            WriteSectionToStream(ref writer, "SUBCATCHMENTS");
            writer.WriteLine();

            //Subareas
            WriteSectionToStream(ref writer, "SUBAREAS");
            writer.WriteLine();

            //Infiltration
            if (InfiltrationSectionAdded)
            {
                WriteSectionToStream(ref writer, "INFILTRATION");
                writer.WriteLine();
            }

            //Low Impact Developments (LIDs)
            WriteSectionToStream(ref writer, "LID_CONTROLS");
            writer.WriteLine();

            WriteSectionToStream(ref writer, "LID_USAGE");
            writer.WriteLine();

            //Aquifers
            WriteSectionToStream(ref writer, "AQUIFERS");
            writer.WriteLine();

            //Ground Water
            WriteSectionToStream(ref writer, "GROUNDWATER");
            writer.WriteLine();

            WriteSectionToStream(ref writer, "GWF");
            writer.WriteLine();

            //Snow Pack
            WriteSectionToStream(ref writer, "SNOWPACK");
            writer.WriteLine();

			// *** Nodes ***
            //Junctions
            WriteSectionToStream(ref writer, "JUNCTIONS");
            writer.WriteLine();

            //Outfalls
            WriteSectionToStream(ref writer, "OUTFALLS");
            writer.WriteLine();

            //Dividers
            WriteSectionToStream(ref writer, "DIVIDERS");
            writer.WriteLine();

            //Storage
            WriteSectionToStream(ref writer, "STORAGE");
            writer.WriteLine();

            // *** Links ***
            //Conduits
            WriteSectionToStream(ref writer, "CONDUITS");
            writer.WriteLine();

            //Pumps
            WriteSectionToStream(ref writer, "PUMPS");
            writer.WriteLine();

            //Orifices
            WriteSectionToStream(ref writer, "ORIFICES");
            writer.WriteLine();

            //Weirs
            WriteSectionToStream(ref writer, "WEIRS");
            writer.WriteLine();

            //Outlets
            WriteSectionToStream(ref writer, "OUTLETS");
            writer.WriteLine();

            // *** Cross-Sections ***
            //XSections
            WriteSectionToStream(ref writer, "XSECTIONS");
            writer.WriteLine();

            //Transects
            WriteSectionToStream(ref writer, "TRANSECTS");
            writer.WriteLine();

            // *** Water Quality ***
            //Losses
            WriteSectionToStream(ref writer, "LOSSES");
            writer.WriteLine();

            //Pollutants
            WriteSectionToStream(ref writer, "POLLUTANTS");
            writer.WriteLine();

            //Treatment
            WriteSectionToStream(ref writer, "TREATMENT");
            writer.WriteLine();

            //Loadings
            WriteSectionToStream(ref writer, "LOADINGS");
            writer.WriteLine();

            //Landuses
            WriteSectionToStream(ref writer, "LANDUSES");
            writer.WriteLine();

            //Build Up
            WriteSectionToStream(ref writer, "BUILDUP");
            writer.WriteLine();

            //Wash Off
            WriteSectionToStream(ref writer, "WASHOFF");
            writer.WriteLine();

            //Coverages
            WriteSectionToStream(ref writer, "COVERAGES");
            writer.WriteLine();

			// *** Flows ***
            //Inflows
            WriteSectionToStream(ref writer, "INFLOWS");
            writer.WriteLine();

            //DryWeatherFlow
            WriteSectionToStream(ref writer, "DWF");
            writer.WriteLine();

            //TimeSeries
            WriteSectionToStream(ref writer, "TIMESERIES");
            writer.WriteLine();

            //Curves
            WriteSectionToStream(ref writer, "CURVES");
            writer.WriteLine();

            // Hydrographs
            WriteSectionToStream(ref writer, "HYDROGRAPHS");
            writer.WriteLine();

            //RainDependent InfilAndUnitHydroG
            WriteSectionToStream(ref writer, "RDII");
            writer.WriteLine();

            //Controls
            WriteSectionToStream(ref writer, "CONTROLS");
            writer.WriteLine();

            //Patterns
            WriteSectionToStream(ref writer, "PATTERNS");
            writer.WriteLine();

            //Report
            WriteSectionToStream(ref writer, "REPORT");
            writer.WriteLine();

            // Events
            WriteSectionToStream(ref writer, "EVENTS");
            writer.WriteLine();

            //Adjustment
            WriteSectionToStream(ref writer, "ADJUSTMENTS");
            writer.WriteLine();

            // INLET_CURVE, H2S_Pipe and H2S_Node are written only for ComputeFile_Bentley and
            // ValidateFile_Bentley files. For every other type they stay out of the output, even
            // if they were built.
            if (SupportsExtendedData)
            {
                //InletCureves
                WriteSectionToStream(ref writer, "INLET_CURVE");
                writer.WriteLine();

                //H2SLink
                WriteSectionToStream(ref writer, "H2S_Pipe");
                writer.WriteLine();

                //H2SNode
                WriteSectionToStream(ref writer, "H2S_Node");
                writer.WriteLine();
            }

			// *** MAP **
            //Coordinates
            WriteSectionToStream(ref writer, "COORDINATES");
            writer.WriteLine();

            //Vertices
            WriteSectionToStream(ref writer, "VERTICES");
            writer.WriteLine();

            //Polygons
            WriteSectionToStream(ref writer, "Polygons");
            writer.WriteLine();
        }

        /// <summary>
        /// Returns the OPTIONS section's text and nothing else. Because it goes through GetSection,
        /// it creates and registers an OPTIONS section if none exists yet.
        /// </summary>
        public override string WriteOutData()
        {
            var outData = string.Empty;
            outData += WriteOutSection("OPTIONS");

            return outData;
        }

        /// <summary>
        /// Unlike WriteSectionToStream, this builds the section on demand. It throws
        /// ArgumentOutOfRangeException for a label that BuildNewSection does not know.
        /// </summary>
        private string WriteOutSection(string sectionName)
        {
            SwmmInputSection section = GetSection(sectionName);
            return section.WriteOutData();
        }

        /// <summary>
        /// A missing section produces no output here; only the caller's blank line is written for
        /// it.
        /// </summary>
        private void WriteSectionToStream(ref StreamWriter writer, string sectionName)
        {
            SwmmInputSection section = GetSectionIfExists(sectionName);

            if (section != null)
            {
                section.WriteToStream(ref writer);                
            }
        }

        private void InitalizeSections()
        {
            SwmmInputSections.Add(new SwmmOptionsSection(SupportsExtendedData));
        }

        /// <summary>
        /// Linear scan that compares labels case-sensitively and returns null when none match. If
        /// two sections share a label, the first one in the list wins.
        /// </summary>
        private SwmmInputSection GetSectionIfExists(string sectionName)
        {
            foreach (SwmmInputSection section in SwmmInputSections)
            {
                if (section.SectionLabel == sectionName)
                {
                    return section;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the existing section for the label, or builds, registers and returns a new one.
        /// A new section takes CacheThresholdCount as its CacheRowCountThreshold, and only at this
        /// point. The built section's SectionLabel must equal the key used here; otherwise every
        /// call finds nothing and adds yet another section.
        /// </summary>
        public SwmmInputSection GetSection(string sectionName)
        {
            SwmmInputSection section = GetSectionIfExists(sectionName);
            if (section != null)
            {
                return section;
            }

            section = BuildNewSection(sectionName);

            if (section != null)
            {
                SwmmInputSections.Add(section);
                section.CacheRowCountThreshold = CacheThresholdCount;
            }

            return section;
        }

        /// <summary>
        /// Maps a label to a new, empty section object. OPTIONS receives SupportsExtendedData when
        /// it is built, so SwmmFileType must be set before the first GetSection("OPTIONS"); a later
        /// change of file type does not reach an OPTIONS section that already exists. Any label not
        /// listed, INFILTRATION included, throws ArgumentOutOfRangeException.
        /// </summary>
        private SwmmInputSection BuildNewSection(string sectionName)
        {
            switch (sectionName)
            {
                case "OPTIONS":
                    return new SwmmOptionsSection(SupportsExtendedData);
                case "JUNCTIONS":
                    return new SwmmJunctionInputSection();
                case "COORDINATES":
                    return new SwmmCoordinateInputSection();
                case "CONDUITS":
                    return new SwmmConduitInputSection();
                case "XSECTIONS":
                    return new SwmmXSectionInputSection();
                case "OUTFALLS":
                    return new SwmmOutfallInputSection();
                case "DIVIDERS":
                    return new SwmmDividerInputSection();
                case "TIMESERIES":
                    return new SwmmTimeSeriesInputSection();
                case "INFLOWS":
                    return new SwmmInflowsInputSection();
                case "STORAGE":
                    return new SwmmStorageInputSection();
                case "CURVES":
                    return new SwmmCurvesInputSection();
                case "OUTLETS":
                    return new SwmmOutletInputSection();
                case "LOSSES":
                    return new SwmmLossesInputSection();
                case "TRANSECTS":
                    return new SwmmTransectsInputSection();
                case "VERTICES":
                    return new SwmmVerticesInputSection();
                case "SUBCATCHMENTS":
                    return new SwmmSubcatchmentsInputSection();
                case "SUBAREAS":
                    return new SwmmSubareasInputSection();
                case "Polygons":
                    return new SwmmPolygonsInputSection();
                case "RAINGAGES":
                    return new SwmmRainGageInputSection();
                case "PUMPS":
                    return new SwmmPumpsInputAdapter();
                case "ORIFICES":
                    return new SwmmOrificesInputSection();
                case "POLLUTANTS":
                    return new SwmmPollutantsInputSection();
                case "AQUIFERS":
                    return new SwmmAquiferInputSection();
                case "GROUNDWATER":
                    return new SwmmGroundWaterInputSection();
                case "LANDUSES":
                    return new SwmmLandUsesInputSection();
                case "WASHOFF":
                    return new SwmmWashoffInputSection();
                case "BUILDUP":
                    return new SwmmBuildupInputSection();
                case "COVERAGES":
                    return new SwmmCoveragesInputSection();
                case "WEIRS":
                    return new SwmmWeirsSection();
                case "EVAPORATION":
                    return new SwmmEvaporationInputSection();
                case "CONTROLS":
                    return new SwmmControlInputSection();
                case "RDII":
                    return new SwmmRDIIInputSection();
                case "TREATMENT":
                    return new SwmmTreatmentInputSection();
                case "LOADINGS":
                    return new SwmmLoadingsInputSection();
                case "REPORT":
                    return new SWMMReportSection();
                case "TEMPERATURE":
                    return new SwmmTemperatureInputSection();
                case "PATTERNS":
                    return new SwmmPatternInputSection();
                case "SNOWPACK":
                    return new SwmmSnowPackInputSection();
                case "FILES":
                    return new SWMMFilesInputSection();
                case "HYDROGRAPHS":
                    return new SwmmRTKUnitHydrographInputSection();
                case "DWF":
                    return new SwmmDWFInputSection();
                case "LID_CONTROLS":
                    return new SwmmLIDControlInputSection();
                case "LID_USAGE":
                    return new SwmmLIDUsageInputSection();
                case "INLET_CURVE":
                    return new BentleyInletCurveInputSection();
                case "H2S_Node":
                    return new H2SNodeSwmmInputSection();
                case "H2S_Pipe":
                    return new H2SLinkSwmmInputSection();
                case "ADJUSTMENTS":
                    return new SwmmAdjustmentInputSection();
                case "EVENTS":
                    return new SWMMEventsInputSection();
                case "GWF":
                    return new GWFInputSection();
            }
            throw new ArgumentOutOfRangeException("Invalid Swmm Section");
        }

        /// <summary>
        /// Registers a section the caller built and marks it for output. The section does not
        /// receive CacheThresholdCount, and a second call adds a second entry instead of replacing
        /// the first.
        /// </summary>
        public void AddInfiltrationSection(SwmmInfiltrationInputSection infSection)
        {
            SwmmInputSections.Add(infSection);
            m_infiltrationSectionAdded = true;
        }

        #endregion Methods


        #region Properties

        /// <summary>
        /// Returns SI only for an export file in SI units; every other combination returns US
        /// customary. For example, a ComputeFile_EPA file with UnitSystem Si still gets UsCustomary
        /// coefficients, and so does an ExportFile in US units.
        /// </summary>
        public Support.Units.UnitConversionManager.UnitSystemIndex EquationCoefficientUnitSystem
        {
            get
            {
                if (SwmmFileType == SwmmFileTypeEnum.ExportFile && UnitSystem == Support.Units.UnitConversionManager.UnitSystemIndex.Si)
                {
                    return Support.Units.UnitConversionManager.UnitSystemIndex.Si;
                }

                return Support.Units.UnitConversionManager.UnitSystemIndex.UsCustomary;
            }
        }

        public bool IsComputeFile
        {
            get
            {
                return SwmmFileType == SwmmFileTypeEnum.ComputeFile_Bentley || 
                    SwmmFileType == SwmmFileTypeEnum.ComputeFile_EPA;
            }
        }

        public bool IsValidateFile
        {
            get
            {
                return SwmmFileType == SwmmFileTypeEnum.ValidateFile_EPA ||
                    SwmmFileType == SwmmFileTypeEnum.ValidateFile_Bentley;
            }
        }

        /// <summary>
        /// True only for the two Bentley types. It gates the INLET_CURVE and H2S sections in
        /// WriteToStream and is passed to the OPTIONS section when that section is built.
        /// </summary>
        public bool SupportsExtendedData
        {
            get
            {
                return SwmmFileType == SwmmFileTypeEnum.ComputeFile_Bentley ||
                    SwmmFileType == SwmmFileTypeEnum.ValidateFile_Bentley;
            }
        }

        public Support.Units.UnitConversionManager.UnitSystemIndex UnitSystem
        {
            get { return m_UnitSystem; }
            set { m_UnitSystem = value; }
        }

        /// <summary>
        /// Separate from FlowUnit: this value is set only by the constructor or this setter and
        /// does not follow UnitSystem.
        /// </summary>
        public Support.Units.UnitConversionManager.UnitIndex ReportingFlowUnit
        {
            get { return m_ReportingFlowUnit; }
            set { m_ReportingFlowUnit = value; }
        }

        /// <summary>
        /// This and the unit properties below depend on UnitSystem alone. Si gives metre-based
        /// units, and any other value, not only UsCustomary, gives foot-based ones.
        /// </summary>
        public Support.Units.UnitConversionManager.UnitIndex ElevationUnit
        {
            get
            {
                if (UnitSystem == Support.Units.UnitConversionManager.UnitSystemIndex.Si)
                {
                    return Support.Units.UnitConversionManager.UnitIndex.Meters;
                }
                return Support.Units.UnitConversionManager.UnitIndex.Feet;
            }
        }

        public Support.Units.UnitConversionManager.UnitIndex FlowUnit
        {
            get
            {
                if (UnitSystem == Support.Units.UnitConversionManager.UnitSystemIndex.Si)
                {
                    return Support.Units.UnitConversionManager.UnitIndex.CubicMetersPerSecond;
                }
                return Support.Units.UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            }
        }

        public Support.Units.UnitConversionManager.UnitIndex VolumeUnit
        {
            get
            {
                if (UnitSystem == Support.Units.UnitConversionManager.UnitSystemIndex.Si)
                {
                    return Support.Units.UnitConversionManager.UnitIndex.CubicMeters;
                }
                return Support.Units.UnitConversionManager.UnitIndex.CubicFeet;
            }
        }

        public Support.Units.UnitConversionManager.UnitIndex SmallAreaUnit
        {
            get
            {
				if (UnitSystem == Support.Units.UnitConversionManager.UnitSystemIndex.Si)
				{
					return Support.Units.UnitConversionManager.UnitIndex.SquareMeters;
				}
				return Support.Units.UnitConversionManager.UnitIndex.SquareFeet;
            }
        }

        /// <summary>
        /// The live list, not a copy. Sections added to it directly are found by GetSection, but
        /// they skip the cache threshold and, for INFILTRATION, the output flag.
        /// </summary>
        public IList<SwmmInputSection> SwmmInputSections
        {
            get { return m_SwmmInputSections; }
        }

        public SwmmFileTypeEnum SwmmFileType
        {
            get { return _SwmmFileType; }
            set { _SwmmFileType = value; }
        }

        public int CacheThresholdCount
        {
            get { return _CacheThresholdCount; }
            set { _CacheThresholdCount = value; }
        }
        
        public string MeshNodeInflowLabel
        {
            get { return _MeshNodeInflowLabel; }
        }

        public bool MeshTimeSeriesAdded
        {
            get { return _MeshTimeSeriesAdded; }
            set { _MeshTimeSeriesAdded = value; }
        }

        public bool AlreadyCalculateInflow
        {
            get { return _AlreadyCalculateInflow; }
            set { _AlreadyCalculateInflow = value; }
        }

        /// <summary>
        /// Only AddInfiltrationSection sets this flag and nothing here clears it, so it stays set
        /// for the life of the file.
        /// </summary>
        private bool InfiltrationSectionAdded
        {
            get { return m_infiltrationSectionAdded; }
        }

        #endregion Properties
    }
}
