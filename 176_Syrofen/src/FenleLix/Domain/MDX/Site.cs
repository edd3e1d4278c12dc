/*
 * Represents the top-level Site element, which is always created under the fixed name Site. Its
 * constants name the child elements and attributes a site file can carry. Through the Element
 * initialization overrides, this class registers one int attribute, Orientation, and one child, a
 * Networks manager.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class Site : Element
    {
        #region Constants

        #region Child Elements
        /// <summary>
        /// Names of site child elements, kept as string constants.
        /// </summary>
        public const string NETWORKS = "Networks";
        public const string SIMCRITERIA = "SimCriteria";
        public const string HEADINGS = "Headings";
        public const string COORDOFFSET = "CoordOffset";
        public const string BACKGROUNDIMAGE = "BackgroundImage";
        public const string ANNOTATIONS = "Annotations";
        public const string PIMPCLASSIFICATIONS = "PIMPClassifications";
        public const string DISPLAYSETTINGS = "DisplaySettings";

        public const string SRPWIZARD = "SRPWizard";
        public const string SRPSWIZARD = "SRPSWizard";
        public const string RPWIZARD = "RPWizard";
        public const string DAWIZARD = "DAWizard";
        public const string CASDEFWIZARD = "CASDeFWizard";
        public const string SIMANALYSISSETTINGS = "SimAnalysisSettings";
        public const string CASDEFSETTINGS = "CASDeFSettings";
        public const string GISOBJECTS = "GISObjects";
        public const string WATERTRN = "WaterTRN";
        public const string ROCKTRN = "RockTRN";
        public const string GULLYDESIGN = "GullyDesign";
        public const string SURFACEWATERCHANNELDESIGN = "SurfaceWaterChannelDesign";
        public const string GRAPHICSOBJECTS = "GraphicsObjects";
        public const string ANNOTATIONSETTINGS = "AnnotationSettings";
        public const string BOOKMARKS = "Bookmarks";
        public const string PLANVIEWPORT = "PlanViewport";
        public const string DXF = "DXF";
        public const string SITERESULTS = "SiteResults";
        public const string WIZARDRUN = "WizardRun";
        public const string CASDEFZONES = "CASDeFZones";
        public const string REVISIONS = "Revisions";
        public const string EXISTINGTIN = "ExistingTIN";
        public const string PROPOSEDTIN = "ProposedTIN";
        public const string FLOODFLOW = "FloodFlow";
        public const string FLOODFLOWZONES = "FloodFlowZones";
        public const string FLOODFLOWEXCLUDEZONES = "FloodFlowExcludeZones";
        public const string RAINFALLPROFILEZONES = "RainfallProfileZones";
        public const string PRINTSETTINGS = "PrintSettings";
        public const string FASTCASDEFWIZARD = "FastCASDeFWizard";
        public const string CSOWIZARD = "CSOWizard";
        public const string SEPARATION = "Separation";
        public const string PROPOSEDUTILITIES = "ProposedUtilities";
        public const string EXISTINGUTILITIES = "ExistingUtilities";
        public const string PIMPZONES = "PIMPZones";
        public const string CALIBRATIONLINK = "CalibrationLink";
        public const string DISCHARGEWIZARD = "DischargeWizard";


        #endregion

        #region Attributes
        public const string FILEREGION = "FileRegion";
        public const string ORIENTATION = "Orientation";
        #endregion
        #endregion

        #region Constructors

        public Site()
            : base("Site")
        {
        }

        protected override void InitializeAttributeDefinitions()
        {
            // Orientation is registered with no explicit default, so it takes the AddIntAttribute
            // overload's default.
            AddIntAttribute(ORIENTATION);
        }

        protected override void InitializeChildElements()
        {
            // Networks is constructed without a name argument, so its name comes from its own
            // constructor, as Pipes does with Pipes.
            AddChildElement(new Networks());


        }
        #endregion
    }
}
