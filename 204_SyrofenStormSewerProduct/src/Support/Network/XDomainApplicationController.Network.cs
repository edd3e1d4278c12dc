namespace Syrofen.StormSewerProduct.Support.Network {

    /// <summary>
    /// Settings for the two-dimensional overland-flow mesh and its links to the 1D network, stored
    /// as one storage element with fixed id 75 and version 15.
    /// </summary>
    public class MeshGenerationOptions
        : Syrofen.StormSewer.Support.Tools.IMeshLinkGenerationOptions,
          Syrofen.Support.Storage.IStorageElement,
          Syrofen.Support.Storage.IStorageAtom,
          Syrofen.Support.Support.INamable {
        /// <summary>
        /// The id is fixed at 75 and identifies this element in project storage. The model is kept
        /// only if it implements the domain interface and is otherwise null.
        /// </summary>
        public MeshGenerationOptions(Syrofen.Framework.Application.IProjectApplicationModel appModel) {
            m_intID = 75;
            m_appModel = appModel as Syrofen.Framework.Application.IDomainApplicationModel;
        }

        public Syrofen.Support.Support.GeometryPoint[] GeometryPoints_MeshArea {
            get { return m_GeometryPoints_MeshArea; }
        }

        public System.Collections.Generic.IList<Syrofen.Support.Support.GeometryPoint[]> GeometryPoints_InactiveAreas {
            get { return m_GeometryPoints_InactiveAreas; }
        }

        /// <summary>
        /// If provide polygon shapefile for mesh area bounds, Empty string when no file is given
        /// </summary>
        public string MeshBoundsArea_PolygonShpFile {
            get { return m_MeshBoundsArea_PolygonShpFile; }
            set { m_MeshBoundsArea_PolygonShpFile = value; }
        }

        /// <summary>
        /// If provide polygon shapefile for inactive area, Empty string when no file is given
        /// </summary>
        public string InactiveArea_PolygonShpFile {
            get { return m_InactiveArea_PolygonShpFile; }
            set { m_InactiveArea_PolygonShpFile = value; }
        }

        /// <summary>
        /// Mesh generation options: 0 - generate no mesh, 1 - generate quad mesh, 2 - generate triangle mesh
        /// </summary>
        public int MeshType {
            get { return m_MeshType; }
            set { m_MeshType = value; }
        }

        /// <summary>
        /// When selected, use Global settings for Rainfall (Mesh element links are removed)
        /// </summary>
        public bool UseGlobalRainfall {
            get { return m_UseGlobalRainfall; }
            set { m_UseGlobalRainfall = value; }
        }

        /// <summary>
        /// When selected, Use Depth results to view color coding, otherwise Use Velocity results
        /// </summary>
        public bool ViewDepthResults {
            get { return m_ViewDepthResults; }
            set { m_ViewDepthResults = value; }
        }

        /// <summary>
        /// The name of the currently selected result field to query from Mesh element
        /// by default use BasicDepthResults_Depth)
        /// </summary>
        public string MeshResultsCurrentField {
            get { return m_MeshResultsCurrentField; }
            set { m_MeshResultsCurrentField = value; }
        }

        /// <summary>
        /// Gets/Sets the calculation resolution for 2D overland flow.
        /// </summary>
        public double MeshResolutionFt {
            get { return m_MeshResolutionFt; }
            set { m_MeshResolutionFt = value; }
        }

        /// <summary>
        /// Gets/Sets the global value for 2D overland flow resistance.
        /// </summary>
        public double GlobalManningsN {
            get { return m_GlobalManningsN; }
            set { m_GlobalManningsN = value; }
        }

        /// <summary>
        /// Gets/Sets the scaling factor for the raster cell ground elevations.
        /// To be used when certain channel capacities are valued to be too high.
        /// Typically 0.75 to 0.9.
        /// </summary>
        public double ScaleFactor {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }

        /// <summary>
        /// Gets/Sets 1D upstream node ID
        /// </summary>
        public int UpstreamNodeID {
            get { return m_UpstreamNodeID; }
            set { m_UpstreamNodeID = value; }
        }

        /// <summary>
        /// Gets/Sets 1D downstream node ID
        /// </summary>
        public int DownstreamNodeID {
            get { return m_DownstreamNodeID; }
            set { m_DownstreamNodeID = value; }
        }

        /// <summary>
        /// Gets/Sets the rectangle width of Channel Geometry
        /// </summary>
        public double RectWidth {
            get { return m_RectWidth; }
            set { m_RectWidth = value; }
        }

        /// <summary>
        /// Gets/Sets the rectangle length of Channel Geometry
        /// </summary>
        public double RectLength {
            get { return m_RectLength; }
            set { m_RectLength = value; }
        }
        /// <summary>
        /// Gets/Sets the Mannings N value
        /// </summary>
        public double ManningsN {
            get { return m_ManningsN; }
            set { m_ManningsN = value; }
        }

        /// <summary>
        /// Gets/Sets the distance between two links
        /// </summary>
        public double DistBetweenLinks {
            get { return m_DistBetweenLinks; }
            set { m_DistBetweenLinks = value; }
        }
        /// <summary>
        /// Gets/Sets the weir coefficient
        /// </summary>
        public double WeirCoeff {
            get { return m_WeirCoeff; }
            set { m_WeirCoeff = value; }
        }
        /// <summary>
        /// Gets/Sets the weir width
        /// </summary>
        public double WeirWidth {
            get { return m_WeirWidth; }
            set { m_WeirWidth = value; }
        }
        /// <summary>
        /// Gets/Sets the orificie coefficient
        /// </summary>
        public double OrificeCoeff {
            get { return m_OrificeCoeff; }
            set { m_OrificeCoeff = value; }
        }
        /// <summary>
        /// Gets/Sets the orificie width
        /// </summary>
        public double OrificeWidth {
            get { return m_OrificeWidth; }
            set { m_OrificeWidth = value; }
        }
        /// <summary>
        /// Gets/Sets the type, meshface delta x or distance between mesh nodes
        /// </summary>
        public bool IsUsingMeshDeltaX {
            get { return m_IsUsingMeshDeltaX; }
            set { m_IsUsingMeshDeltaX = value; }
        }
        /// <summary>
        /// Gets/Sets the distance between mesh nodes
        /// </summary>
        public double DistBetweenMeshLinks {
            get { return m_DistBetweenMeshLinks; }
            set { m_DistBetweenMeshLinks = value; }
        }

        /// <summary>
        /// Gets/Sets the link generation settings node invert elevation type
        /// </summary>
        public int LinkElevationType {
            get { return m_LinkElevationType; }
            set { m_LinkElevationType = value; }
        }

        /// <summary>
        /// Gets/Sets the type, how to generate link connection i.e spatial structure etc.
        /// </summary>
        public int LinkConnectionType {
            get { return m_LinkConnectionType; }
            set { m_LinkConnectionType = value; }
        }

        /// <summary>
        /// Gets/Sets the color array used for color codings
        /// </summary>
        public System.Int32[] Colors {
            get { return m_DepthColorIDs; }
            set { m_DepthColorIDs = value; }
        }

        /// <summary>
        /// Gets/Sets the values array to be used for color codings
        /// </summary>
        public double[] Depths {
            get { return m_DepthCompareValues; }
            set { m_DepthCompareValues = value; }
        }
        /// <summary>
        /// Gets/Sets the color array used for velocity color codings
        /// </summary>
        public System.Int32[] Colors_Velocity {
            get { return m_VelocityColorIDs; }
            set { m_VelocityColorIDs = value; }
        }

        /// <summary>
        /// Gets/Sets the values array to be used for velocity color codings
        /// </summary>
        public double[] Values_Velocity {
            get { return m_VelocityCompareValues; }
            set { m_VelocityCompareValues = value; }
        }

        /// <summary>
        /// Gets/Sets the flood depth to be used as the first in the depth ranges for color codings
        /// </summary>
        public double MinDepth { get; set; }

        /// <summary>
        /// Gets/Sets the flood depth to be used as the last in the depth ranges for color codings
        /// </summary>
        public double MaxDepth { get; set; }

        /// <summary>
        /// Gets/Sets the step value, i.e. number of different color codings available
        /// </summary>
        public int StepDepth { get; set; }

        /// <summary>
        /// Gets/Sets the velocity to be used as the first in the ranges for color codings
        /// </summary>
        public double MinVelocity { get; set; }

        /// <summary>
        /// Gets/Sets the velocity to be used as the last in the ranges for color codings
        /// </summary>
        public double MaxVelocity { get; set; }

        /// <summary>
        /// Gets/Sets the step value, i.e. number of different velocity color codings available
        /// </summary>
        public int StepVelocity { get; set; }

        /// <summary>
        /// Gets/Sets color to be used for depths that are greater than maximum defined in the color coding
        /// </summary>
        public int DepthAboveRangeColor { get; set; }

        /// <summary>
        /// Gets/Sets color to be used for velocities that are greater than maximum defined in the color coding
        /// </summary>
        public int VelocityAboveRangeColor { get; set; }


        /// <summary>
        /// Gets/Sets whether or not we should use the Scalable Mesh terrain.
        /// </summary>
        public bool UseScalableMeshTerrain {
            get { return m_useScalableMeshTerrain; }
            set { m_useScalableMeshTerrain = value; }
        }


        /// <summary>
        /// Gets/Sets whether or not we should display the Scalable mesh terrain boundary.
        /// </summary>
        public bool ShowScalableMeshBoundary {
            get { return m_showScalableMeshBoundary; }
            set { m_showScalableMeshBoundary = value; }
        }

        /// <summary>
        /// Gets/Sets the path of the Scalable Mesh terrain file.
        /// </summary>
        public string ScalableMeshFilePath {
            get { return m_scalableMeshFilePath; }
            set { m_scalableMeshFilePath = value; }
        }

        /// <summary>
        /// Replaces both geometry references; the arrays are stored as given, with no copy.
        /// </summary>
        public void UpdateGeometry(
            Syrofen.Support.Support.GeometryPoint[] meshBounds,
            System.Collections.Generic.IList<Syrofen.Support.Support.GeometryPoint[]> inactiveAreas
            ) {
            m_GeometryPoints_MeshArea = meshBounds;
            m_GeometryPoints_InactiveAreas = inactiveAreas;
        }

        /// <summary>
        /// Always returns true with an empty message, because no check adds text to the result.
        /// </summary>
        public bool ValidateMeshGenerationOptionsData(
            out string message
            ) {
            string result = string.Empty;
            message = result;
            return message.Length < 1;
        }

        /// <summary>
        /// Sets the storm element IDs which are going to generate links.
        /// </summary>
        public void Update1DElementIDs(
            Syrofen.Support.Support.HmIDCollection ids
            ) {
            m_ElementIDsOf1DToConnect = ids;
        }

        #region IStorageElement Members

        public void Write(
            Syrofen.Support.Storage.IStorageWriteStream astream
            ) {
            // The stream is assumed to be the XML variant; any other stream leaves xs null and the
            // first write throws.
            Syrofen.Support.Storage.IStorageXmlWriteStream xs = astream as Syrofen.Support.Storage.IStorageXmlWriteStream;

            //save overland flow prefrences
            xs.WriteAttribute("MeshBoundsArea_PolygonShpFile", m_MeshBoundsArea_PolygonShpFile);
            xs.WriteAttribute("InactiveArea_PolygonShpFile", m_InactiveArea_PolygonShpFile);
            xs.WriteAttribute("MeshType", m_MeshType);
            xs.WriteAttribute("MeshResolutionFt", m_MeshResolutionFt);
            xs.WriteAttribute("ScaleFactor", m_ScaleFactor);
            xs.WriteAttribute("GlobalManningsN", m_GlobalManningsN);
            xs.WriteAttribute("UseGlobalRainfall", m_UseGlobalRainfall);
            xs.WriteAttribute("DistBetweenLinks", m_DistBetweenLinks);
            xs.WriteAttribute("LinkElevationType", m_LinkElevationType);
            xs.WriteAttribute("LinkConnectionType", m_LinkConnectionType);
            xs.WriteAttribute("UpstreamNodeID", UpstreamNodeID);
            xs.WriteAttribute("DownstreamNodeID", DownstreamNodeID);
            xs.WriteAttribute("ManningsN", ManningsN);
            xs.WriteAttribute("RectWidth", RectWidth);
            xs.WriteAttribute("RectLength", RectLength);
            xs.WriteAttribute("IsUsingMeshDeltaX", IsUsingMeshDeltaX);
            xs.WriteAttribute("DistBetweenMeshLinks", DistBetweenMeshLinks);
            xs.WriteAttribute("WeirCoeff", WeirCoeff);
            xs.WriteAttribute("WeirWidth", WeirWidth);
            xs.WriteAttribute("OrificeCoeff", OrificeCoeff);
            xs.WriteAttribute("OrificeWidth", OrificeWidth);
            // An absent or empty compare array is saved as "no mapping", and Read then replaces it
            // with the built-in defaults instead of an empty set.
            bool hasDepthColorMapping = (m_DepthCompareValues != null) ? m_DepthCompareValues.Length > 0 : false;
            bool hasVelocityColorMapping = (m_VelocityCompareValues != null) ? m_VelocityCompareValues.Length > 0 : false;
            // These flags must be written before any child element, because Read takes them from
            // the attributes before moving to the children.
            xs.WriteAttribute("HasDepthColorMapping", hasDepthColorMapping);
            xs.WriteAttribute("HasVelocityColorMapping", hasVelocityColorMapping);
            xs.WriteAttribute("ViewDepthResults", ViewDepthResults);
            // The depth element is written before the velocity element; Read expects exactly this
            // order.
            if (hasDepthColorMapping) {
                xs.WriteStartElement("TwoDDepthColorCodingSetting");
                // The loop length comes from the compare values only, so the color array must be
                // at least as long or indexing it throws.
                int iLenDepth = (m_DepthCompareValues == null) ? 0 : m_DepthCompareValues.Length;
                xs.WriteAttribute("ColorMappingCount", iLenDepth);
                xs.WriteAttribute("MinDepth", MinDepth);
                xs.WriteAttribute("MaxDepth", MaxDepth);
                xs.WriteAttribute("StepDepth", StepDepth);
                xs.WriteAttribute("DepthAboveRangeColor", DepthAboveRangeColor);
                for (int i = 0; i < iLenDepth; i++) {
                    xs.WriteStartElement("ColorMapping");
                    xs.WriteAttribute("Color", m_DepthColorIDs[i]);
                    xs.WriteAttribute("CompareValue", m_DepthCompareValues[i]);
                    xs.WriteEndElement();
                }
                xs.WriteEndElement();
            }
            if (hasVelocityColorMapping) {
                xs.WriteStartElement("TwoDVelocityColorCodingSetting");
                int iLenVelocity = (m_VelocityCompareValues == null) ? 0 : m_VelocityCompareValues.Length;
                xs.WriteAttribute("ColorMappingCount", iLenVelocity);
                xs.WriteAttribute("MinVelocity", MinVelocity);
                xs.WriteAttribute("MaxVelocity", MaxVelocity);
                xs.WriteAttribute("StepVelocity", StepVelocity);
                xs.WriteAttribute("VelocityAboveRangeColor", VelocityAboveRangeColor);
                for (int i = 0; i < iLenVelocity; i++) {
                    xs.WriteStartElement("ColorMapping");
                    xs.WriteAttribute("Color", m_VelocityColorIDs[i]);
                    xs.WriteAttribute("CompareValue", m_VelocityCompareValues[i]);
                    xs.WriteEndElement();
                }
                xs.WriteEndElement();
            }
        }

        public void Read(
            Syrofen.Support.Storage.IStorageReadStream astream, int aiVersion
            ) {
            // The shapefile paths are not read back; the mesh and link attributes keep their field
            // defaults only when they are absent from the stored element.
            Syrofen.Support.Storage.IStorageXmlReadStream xs = astream as Syrofen.Support.Storage.IStorageXmlReadStream;

            m_MeshType = xs.ReadIntAttribute("MeshType", m_MeshType);
            m_MeshResolutionFt = xs.ReadDoubleAttribute("MeshResolutionFt", m_MeshResolutionFt);
            m_ScaleFactor = xs.ReadDoubleAttribute("ScaleFactor", m_ScaleFactor);
            m_GlobalManningsN = xs.ReadDoubleAttribute("GlobalManningsN", m_GlobalManningsN);
            m_UseGlobalRainfall = xs.ReadBooleanAttribute("UseGlobalRainfall", m_UseGlobalRainfall);
            m_DistBetweenLinks = xs.ReadDoubleAttribute("DistBetweenLinks", m_DistBetweenLinks);
            m_LinkElevationType = xs.ReadIntAttribute("LinkElevationType", m_LinkElevationType);
            m_LinkConnectionType = xs.ReadIntAttribute("LinkConnectionType", m_LinkConnectionType);
            m_UpstreamNodeID = xs.ReadIntAttribute("UpstreamNodeID", m_UpstreamNodeID);
            m_DownstreamNodeID = xs.ReadIntAttribute("DownstreamNodeID", m_DownstreamNodeID);
            m_ManningsN = xs.ReadDoubleAttribute("ManningsN", m_ManningsN);
            m_RectWidth = xs.ReadDoubleAttribute("RectWidth", m_RectWidth);
            m_RectLength = xs.ReadDoubleAttribute("RectLength", m_RectLength);
            m_IsUsingMeshDeltaX = xs.ReadBooleanAttribute("IsUsingMeshDeltaX", m_IsUsingMeshDeltaX);
            m_DistBetweenMeshLinks = xs.ReadDoubleAttribute("DistBetweenMeshLinks", m_DistBetweenMeshLinks);
            m_WeirCoeff = xs.ReadDoubleAttribute("WeirCoeff", m_WeirCoeff);
            m_WeirWidth = xs.ReadDoubleAttribute("WeirWidth", m_WeirWidth);
            m_OrificeCoeff = xs.ReadDoubleAttribute("OrificeCoeff", m_OrificeCoeff);
            m_OrificeWidth = xs.ReadDoubleAttribute("OrificeWidth", m_OrificeWidth);

            //Begin to read Mesh element links-depth&color coding setting
            bool hasDepthColorMapping = xs.ReadBooleanAttribute("HasDepthColorMapping", false);
            bool hasVelocityColorMapping = xs.ReadBooleanAttribute("HasVelocityColorMapping", false);
            ViewDepthResults = xs.ReadBooleanAttribute("ViewDepthResults", false);
            if (hasDepthColorMapping) {
                // The depth element comes right after the attributes, so the stream must move to
                // it before its name is checked; if the name differs, nothing is consumed and the
                // arrays keep their prior values.
                xs.NextContentNode();
                if (xs.Name == "TwoDDepthColorCodingSetting") {
                    // The count has no default here, so a depth element without ColorMappingCount
                    // relies on the stream's own handling of a missing attribute.
                    int colorCount = xs.ReadIntAttribute("ColorMappingCount");

                    // NaN and -1 act as markers for "attribute not stored", so the fallback below
                    // can rebuild the range from the mapping entries.
                    MinDepth = xs.ReadDoubleAttribute("MinDepth", double.NaN);
                    MaxDepth = xs.ReadDoubleAttribute("MaxDepth", double.NaN);
                    StepDepth = xs.ReadIntAttribute("StepDepth", -1);
                    DepthAboveRangeColor = xs.ReadIntAttribute("DepthAboveRangeColor", -1);

                    //Null value checks are done in color coding dialog, therefore not done here
                    m_DepthCompareValues = new double[colorCount];
                    m_DepthColorIDs = new int[colorCount];
                    for (int i = 0; i < colorCount; i++) {
                        xs.NextContentNode();
                        m_DepthColorIDs[i] = xs.ReadIntAttribute("Color");
                        m_DepthCompareValues[i] =
                            xs.ReadDoubleAttribute("CompareValue");
                    }
                    // Fallback for files without range attributes: the first and last compare
                    // values become the bounds and the entry count becomes the step. For entries
                    // 0.125 through 100, that gives MinDepth 0.125, MaxDepth 100 and StepDepth 10.
                    // With a zero count, indexing element 0 throws.
                    if (double.IsNaN(MinDepth) || double.IsNaN(MaxDepth) || StepDepth == -1) {
                        MinDepth = m_DepthCompareValues[0];
                        MaxDepth = m_DepthCompareValues[m_DepthCompareValues.Length - 1];
                        StepDepth = m_DepthCompareValues.Length;
                        DepthAboveRangeColor = m_DepthColorIDs[m_DepthColorIDs.Length - 1];
                    }
                    // Steps past the end of the depth element so the velocity element, if any, is
                    // the next content node.
                    xs.NextContentNode();
                }
            } else {
                //initialize defaults if no color coding exists
                InitDepthColorCodingDefaults();
            }
            if (hasVelocityColorMapping) {
                // Velocity is read only after the depth block has been fully consumed; this
                // matches the order Write uses, and swapping either side breaks loading.
                xs.NextContentNode();
                if (xs.Name == "TwoDVelocityColorCodingSetting") {
                    int iLenVelocity = xs.ReadIntAttribute("ColorMappingCount");
                    MinVelocity = xs.ReadDoubleAttribute("MinVelocity", double.NaN);
                    MaxVelocity = xs.ReadDoubleAttribute("MaxVelocity", double.NaN);
                    StepVelocity = xs.ReadIntAttribute("StepVelocity", -1);
                    VelocityAboveRangeColor = xs.ReadIntAttribute("VelocityAboveRangeColor", -1);

                    //Null value checks are done in color coding dialog, therefore not done here
                    m_VelocityCompareValues = new double[iLenVelocity];
                    m_VelocityColorIDs = new int[iLenVelocity];
                    for (int i = 0; i < iLenVelocity; i++) {
                        xs.NextContentNode();
                        m_VelocityColorIDs[i] = xs.ReadIntAttribute("Color");
                        m_VelocityCompareValues[i] =
                            xs.ReadDoubleAttribute("CompareValue");
                    }
                    // Same fallback as for depth, and it also throws when the stored count is
                    // zero.
                    if (double.IsNaN(MinVelocity) || double.IsNaN(MaxVelocity) || StepVelocity == -1) {
                        MinVelocity = m_VelocityCompareValues[0];
                        MaxVelocity = m_VelocityCompareValues[m_VelocityCompareValues.Length - 1];
                        StepVelocity = m_VelocityCompareValues.Length;
                        VelocityAboveRangeColor = m_VelocityColorIDs[m_VelocityColorIDs.Length - 1];
                    }
                    // Moves past the end of the velocity element after its ColorMapping children.
                    xs.NextContentNode();
                }
            } else {
                //initialize defaults if no color coding exists
                InitVelocityColorCodingDefaults();
            }
        }

        /// <summary>
        /// Post Read operations should occur when all of parts of the domain
        /// object have been loaded.  As an example: if an element should
        /// have its contents read AFTER the network had been completely 
        /// read in, attach the element to the network and updating information
        /// would occur in this stage.
        /// </summary>
        public void PostRead() {
        }
        #endregion

        #region Implementation
        public System.Int32 Id {
            get { return m_intID; }
        }

        public bool LazyRead {
            get { return false; }
        }

        public int Version {
            get { return 15; }
        }

        #endregion

        public string Name {
            get { return "TwoDColorCodingOptions"; }
        }

        #region Fields

        private int m_MeshType = 0;
        private bool m_UseGlobalRainfall = false;
        private bool m_ViewDepthResults = false;
        private int m_LinkElevationType = 0;
        private int m_LinkConnectionType = 0;
        private int m_DownstreamNodeID = 0;
        private int m_UpstreamNodeID = 0;
        private int m_intID = 0;
        private Syrofen.Framework.Application.IDomainApplicationModel m_appModel;
        private Syrofen.Support.Support.GeometryPoint[] m_GeometryPoints_MeshArea = null;
        private System.Collections.Generic.IList<Syrofen.Support.Support.GeometryPoint[]> m_GeometryPoints_InactiveAreas = null;
        private double[] m_DepthCompareValues = null;
        private int[] m_DepthColorIDs = null;
        private double[] m_VelocityCompareValues = null;
        private int[] m_VelocityColorIDs = null;
        private bool m_useScalableMeshTerrain = false;
        private bool m_showScalableMeshBoundary = false;
        private string m_MeshResultsCurrentField = "BasicDepthResults_Depth";
        private string m_MeshBoundsArea_PolygonShpFile = string.Empty;
        private string m_InactiveArea_PolygonShpFile = string.Empty;
        private double m_MeshResolutionFt = 20;
        private double m_GlobalManningsN = 0.03;
        private double m_ScaleFactor = 0.8;
        private Syrofen.Support.Support.HmIDCollection m_ElementIDsOf1DToConnect = new Syrofen.Support.Support.HmIDCollection();
        private double m_DistBetweenLinks = 300;
        private bool m_IsUsingMeshDeltaX = true;
        private double m_DistBetweenMeshLinks = 300;
        private double m_RectWidth = 10;
        /// <summary>
        /// Five metres expressed in feet, about 16.4, because the stored lengths are in feet.
        /// </summary>
        private double m_RectLength = Syrofen.Support.Units.Unit.Feet.ConvertFrom(5, Syrofen.Support.Units.Unit.Meters);
        private double m_ManningsN = 0.03;
        private double m_WeirCoeff = 3;
        private double m_WeirWidth = 15;
        private double m_OrificeCoeff = 0.6;
        private double m_OrificeWidth = 10;
        private string m_scalableMeshFilePath = string.Empty;


        private void InitDepthColorCodingDefaults() {
            // Ten ascending depth thresholds paired by index with ten colors; the last threshold,
            // 100, acts as the catch-all top bin.
            m_DepthCompareValues = new double[10] { 0.125, 0.25, 0.5, 1, 1.5, 2, 2.5, 3, 5, 100 };
            m_DepthColorIDs = new int[10] {
                -3878670,
                -6378007,
                -7232794,
                -8153374,
                -9073953,
                -9994532,
                -10914855,
                -11835434,
                -12690478,
                -13875012,
            };
        }

        private void InitVelocityColorCodingDefaults() {
            /* values in ft/s */
            m_VelocityCompareValues = new double[17] { 0.08202099750000001, 0.16404199500000002, 0.2460629925, 0.32808399000000005, 0.4101049875, 0.492125985, 0.6561679800000001, 0.7655183738670001, 0.8748884527734001, 0.98425197, 1.0936122063867, 1.2029744112773402, 1.3123359600000002, 1.476377955, 1.64041995, 1.96850394, 3.2808399 };
            m_VelocityColorIDs = new int[17] {
                -16777037,
                -16776995,
                -15373317,
                -14711812,
                -14177028,
                -16718106,
                -16516946,
                -16450670,
                -11207677,
                -4261043,
                -263424,
                -468473,
                -409082,
                -24510,
                -32252,
                -755200,
                -1023991
            };
        }

        #endregion //Fields
    }
}
