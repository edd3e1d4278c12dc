/*
 * Holds the MX drainage data objects used during import. MxEnumHelper turns MX node types into
 * display labels. A lateral pipe may end at a tap node on a carrier pipe; it records the tap
 * connection point as a pair and the carrier pipe name. SetTapAsDownstreamNode makes the tap the
 * lateral's downstream node and rebuilds its straight two-point geometry. A tap node is filled
 * from an MX interconnection by InitilizeTapNodeFromLateral, which sets its invert in feet.
 * SetConnectionDataAtCarrierPipe reads that invert, so it only gives a meaningful offset from the
 * carrier pipe centre once the invert has been set.
 */
using System;
using System.Windows.Forms;
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.MX.Base;
using static Syrofen.MX.Base.DRN;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;


namespace Syrofen.MX.Data
{
    public static class MxEnumHelper
    {
        /// <summary>
        /// Returns a fixed display label for each NodeType listed below; any other value, including
        /// enum members added later, throws ArgumentOutOfRangeException.
        /// </summary>
        public static string MxNodeTypeToLabel(NodeType nodeType)
        {
            switch (nodeType)
            {
                case NodeType.OPENCHANNEL_POINT:
                    return "Open Channel Point";
                case NodeType.JUNCTION:
                    return "Junction";
                case NodeType.GRATED:
                    return "Grated Junction";
                case NodeType.SIDEENTRY:
                    return "Side Entry";
                case NodeType.GRATEDSIDEENTRY:
                    return "Grated Side Entry";
                case NodeType.HEADWALL:
                    return "Headwall";
                case NodeType.GULLY:
                    return "Gully";
                case NodeType.BEND:
                    return "Bend";
                case NodeType.SPECIAL:
                    return "Special";
                case NodeType.DOUBLESIDEENTRY:
                    return "Double Side Entry";
                case NodeType.ENDPIPE:
                    return "End Pipe";
                case NodeType.GULLY_CUSTOM_CONNECT:
                    return "Custom Connect";
                case NodeType.GULLY_225DEG_CONNECT:
                    return "Gully 225 Deg Connection";
                case NodeType.GULLY_450DEG_CONNECT:
                    return "Gully 450 Deg Connection";
                case NodeType.GULLY_900DEG_CONNECT:
                    return "Gully 900 Deg Connection";
                case NodeType.OUTFALL:
                    return "Outfall";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public class MXNetworkLateralPipe : MXNetworkPipe
    {
        public MXNetworkLateralPipe() : base()
        {
        }

        /// <summary>
        /// Makes the tap node the downstream end and rebuilds the geometry at once, so Points keeps
        /// matching the new end node.
        /// </summary>
        public void SetTapAsDownstreamNode(MXNetworkTapNode tapNode)
        {
            m_DownstreamNode = tapNode;
            UpdateLateralLinkGeometry();
        }

        /// <summary>
        /// Replaces any existing points with a straight segment from the upstream node to the
        /// downstream node, marks the link as having geometry and always returns true. Both end
        /// nodes must already be set.
        /// </summary>
        public bool UpdateLateralLinkGeometry()
        {
            // tap node and us node geometry is in feet
            Points = new GeometryPoint[2];
            Points[0] = UpstreamNode.Point;
            Points[1] = DownstreamNode.Point;
            m_HasGeometry = true;
            return m_HasGeometry;
            
        }
        
        /// <summary>
        /// Stores the tap location as an (x, y) pair; once it is stored, HasTapNodeConnection
        /// reports true.
        /// </summary>
        public void SetTapNodeConnectionPoint(double x, double y)
        {
            m_TapNodeKey = new Pair(x, y);
        }

        public bool HasTapNodeConnection
        {
            get
            {
                return m_TapNodeKey != null;
            }
        }

        /// <summary>
        /// Name of the carrier pipe the lateral taps into; it stays empty until assigned.
        /// </summary>
        string m_CarrierPipeKey = string.Empty;

        public string CarrierPipeNameKey
        {
            get { return m_CarrierPipeKey; }
            set { m_CarrierPipeKey = value; }
        }

        Pair m_TapNodeKey;
        public Pair TapNodeKey
        {
            get { return m_TapNodeKey; }
            set { m_TapNodeKey = value; }
        }
    }

    public class MXNetworkTapNode : MXNetworkNode
    {
        /// <summary>
        /// Domain element type ID; both the constructor and InitilizeTapNodeFromLateral set it to
        /// 26.
        /// </summary>
        private int m_DomainElementTypeID;

        /// <summary>
        /// Stays NaN until SetConnectionDataAtCarrierPipe runs, so readers can tell that no carrier
        /// connection has been recorded.
        /// </summary>
        private double m_InvertOfCarrierPipeAtTap = double.NaN;

        private double m_ElevationOffsetFromCenterCarrierPipe = double.NaN;

        double m_groundElevation;
        double m_invert;

        /// <summary>
        /// True when the MX interconnection has zero gradient; only InitilizeTapNodeFromLateral
        /// sets it.
        /// </summary>
        bool m_hasdropConnection;

        int m_shape = 0;
        int m_type = 1;

        public MXNetworkTapNode() : base()
        {
            m_DomainElementTypeID = 26;
        }

        /// <summary>
        /// Ignores its argument and only runs the default constructor.
        /// </summary>
        public MXNetworkTapNode(string pNode) : this()
        {
        }

        public bool HasDropConnection
        {
            get
            {
                return m_hasdropConnection;
            }

        }

        // units are in feet
        public double InvertOfCarrierPipeAtTapInFeet
        {
            get
            {
                return m_InvertOfCarrierPipeAtTap;
            }
        }

        /// <summary>
        /// Sets the connection data for the tap and the carrier pipe
        /// </summary>
        /// <param name="invertOfCarrierPipeAtTapConnectionInFeet">connection in feet</param>
        /// <param name="diamOfCarrierPipeInFeet">diameter of carrier pipe in feet</param>
        public void SetConnectionDataAtCarrierPipe(double invertOfCarrierPipeAtTapConnectionInFeet, double diamOfCarrierPipeInFeet)
        {
            m_InvertOfCarrierPipeAtTap = invertOfCarrierPipeAtTapConnectionInFeet;

            double tapNodeInvert = Invert;

            // Height of the tap invert above the carrier pipe centreline. For example, tap invert
            // 101.0, carrier invert 100.0 and diameter 1.5 give 101.0 - (100.0 + 0.75) = 0.25 ft.
            // The result is negative when the tap sits below the centre.
            m_ElevationOffsetFromCenterCarrierPipe = tapNodeInvert - (m_InvertOfCarrierPipeAtTap + (diamOfCarrierPipeInFeet/2));
        }

        // units are in feet
        public double ElevationOffsetInFeetFromCenterCarrierPipe
        {
            get
            {
                return m_ElevationOffsetFromCenterCarrierPipe;
            }
        }

        /// <summary>
        /// Method to init a tap-node from a lateral link in mx 
        /// </summary>
        /// <param name="intConnect">MX Int connect structure</param>
        /// <param name="count"></param>
        /// <param name="xCoord"></param>
        /// <param name="yCoord"></param>
        /// <param name="oMXSchemeData"></param>
        /// <param name="projectData">project data (from MX)</param>
        /// <returns></returns>
        public bool InitilizeTapNodeFromLateral(IntConnectItem intConnect,
            int count,
            double xCoord,
            double yCoord,
            SchemeItem oMXSchemeData,
            MXProjectBase projectData)
        {
            m_DomainElementTypeID = 26;

            // Label and name come from the running count, e.g. count 3 gives "Tap-3".
            Label = @"Tap-" + count.ToString();

            Name = Label.Trim();

            Point = new GeometryPoint(xCoord, yCoord);

            // Resets the stored type, ground elevation, invert and shape, so a reused node starts
            // again from defaults.
            m_type = 1;
            m_groundElevation = 0;
            m_invert = 0;
            m_shape = 0;

            // set other default properties
            HasMSElement = false;
            ElementRef = "";

            double dConvert;

            // Project units that serve as the source units when lengths and levels are converted
            // to feet.
            Unit subLengthUnit = UnitConversionManager.Current.UnitAt(projectData.Units.SubLengthUnit);
            Unit lengthUnit = UnitConversionManager.Current.UnitAt(projectData.Units.LengthUnit);


            //converts pipe diameter to feet
            dConvert = Unit.Feet.ConvertFrom(intConnect.PropertyPipeDiameter, subLengthUnit);

            double invert = 0;

            // A zero single gradient marks a drop connection, whose invert is the junction point
            // level; otherwise the displayed junction level is used. Either value is converted
            // from the project length unit to feet.
            if (intConnect.SingleGradient == 0)
            {
                m_hasdropConnection = true;
                invert = Unit.Feet.ConvertFrom(intConnect.JunctPtLevel, lengthUnit);
            }
            else
            {
                m_hasdropConnection = false;
                dConvert = Unit.Feet.ConvertFrom(oMXSchemeData.PropPipeSize, subLengthUnit);
                invert = Unit.Feet.ConvertFrom(intConnect.DisplayJunctLevel, lengthUnit);
            }

            // Stored in feet; SetConnectionDataAtCarrierPipe later reads it as the tap invert.
            Invert = invert;



            return true;
        }
    }
}
