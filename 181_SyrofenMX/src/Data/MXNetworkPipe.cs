/*
 * Holds one link of a drainage network (pipe, ditch, channel or lateral) with its geometry,
 * hydraulic limits and references to its end nodes. InitializeLateral fills a lateral link from an
 * MX interconnection item. It names the link from a running count, converts the diameter between
 * project units, and resolves both end nodes by name through a node map. DomainElementType starts
 * as the conduit type, switches to lateral in InitializeLateral, and is overridden to channel for
 * a trapezoidal ditch. Per-segment channel side slopes sit in two fixed arrays of seven entries
 * with bounded index accessors.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.MX.Base;
using MXD = Bentley.Civil.MX.Interop.MXDrainage;

namespace Syrofen.MX.Data
{
    public partial class MXNetworkPipe : MXNetworkElement
    {
        #region Private variables
        private int m_type;
        private int m_ditchType;
        private byte m_channelShape;
        private bool m_isDitch;
        private GeometryPoint m_USPoint;
        private GeometryPoint m_DSPoint;
        private string m_UpstreamName;
        private string m_DownstreamName;
        /// <summary>
        /// Element-type code set by the constructor or InitializeLateral. DomainElementType returns
        /// it unless the ditch and trapezoid rule applies.
        /// </summary>
        private int m_DomainElementType;
        private MXNetworkNode m_UpstreamNode;
        /// <summary>
        /// Protected, unlike the upstream node field, so derived types can reach it directly.
        /// </summary>
        protected MXNetworkNode m_DownstreamNode;
        private double m_diameter;
        private double m_thickness;
        private double m_downstreamInvert;
        private double m_upstreamInvert;
        private double m_scaledLength;
        private Boolean m_holdDownstream;
        private Boolean m_holdUpstream;
        private Boolean m_isDesign;
        private int m_materialId;
        private string m_material;
        private string m_LibraryItem;
        private int m_shapeType;
        private int m_pipeType;
        private double m_mannings;
        private double m_channelMannings;
        private double m_darcyWeisbachE;
        private double m_maximumSlope;
        private double m_minimumSlope;
        private double m_maximumVelocity;
        private double m_minimumVelocity;
        private double m_minimumCover;
        private double m_maximumCover;
        private double m_localMinCover;
        private int m_numBarrels;
        private bool m_allowMultipleBarrels;
        private double m_rise;
        private int m_shape;
        private string m_LinkDescription;
        private double m_span;
        private double m_ditchDepth;
        private double m_ditchBottomWidth;
        private double m_ditchTopWidth;
        private double m_leftSlope;
        private double m_rightSlope;
        /// <summary>
        /// Exactly seven entries each. The index accessors return 0 above index 6 instead of
        /// reading past the end.
        /// </summary>
        private double[] m_channelLeftSlopes = new double[7];
        private double[] m_channelRightSlopes = new double[7];
        private double m_horzRadius;
        private bool m_holdSlope;
        private string m_offsetStringName;
        private int m_pipecount;

        #endregion


        #region Public Methods
        /// <summary>
        /// Both end nodes start null, and the type starts as a plain conduit.
        /// </summary>
        public MXNetworkPipe()
        {
            m_DownstreamNode = null;
            m_UpstreamNode = null;
            m_DomainElementType = (int)Syrofen.Domain.DomainElementType.ConduitElementManager;
        }

        /// <summary>
        /// The count is kept in m_pipecount; the other fields start as in the default constructor.
        /// </summary>
        public MXNetworkPipe(int pipecount) : this()
        {
            this.m_pipecount = pipecount;
        }

        /// <summary>
        /// Returns false only when intConnect is null. Even then the link has already been retyped
        /// as a lateral, because that assignment comes before the check. End nodes are looked up in
        /// nodeMap by trimmed name, so a missing key or a non-node value leaves that end null
        /// without failing.
        /// </summary>
        public bool InitializeLateral(MXD.IntConnectItem intConnect, int count, string upstreamNodeKey, string downstreamNodeKey, Hashtable nodeMap, Hashtable coordsMap, MXD.SchemeItem oMXSchemeData, MXProjectBase projectData)
        {
            m_DomainElementType = (int)Syrofen.Domain.DomainElementType.LateralLinkElementManager;
            
            if (intConnect == null)
                return false;

            // The count names the link, so a count of 3 gives Name "3" and Label "Lateral-3".
            // Callers must pass distinct counts to keep names apart.
            this.Name = count.ToString();
            this.Label = "Lateral-" + this.Name;
            // The names must be stored before UpstreamName and DownstreamName are called below,
            // because those methods read the fields' Length.
            m_UpstreamName = upstreamNodeKey;
            m_DownstreamName = downstreamNodeKey;

            Unit diameterUnit = UnitConversionManager.Current.UnitAt(projectData.Units.SubLengthUnit);
            Unit lengthUnit = UnitConversionManager.Current.UnitAt(projectData.Units.LengthUnit);

            // The interconnection diameter goes through a conversion between the project's
            // sub-length unit and its length unit before it is stored.
            double diameter = lengthUnit.ConvertFrom(intConnect.PropertyPipeDiameter, diameterUnit);
            this.Diameter = diameter;

            m_UpstreamNode = nodeMap[this.UpstreamName().Trim()] as MXNetworkNode;

            // An empty downstream key means the lateral has no downstream node, so no lookup is
            // made. A null key would instead reach DownstreamName and fail there.
            if (downstreamNodeKey == string.Empty)
            {
                m_DownstreamNode = null;
            }
            else
            {
                m_DownstreamNode = nodeMap[this.DownstreamName().Trim()] as MXNetworkNode;
            }

            m_LinkDescription = intConnect.Remark.Trim();

            // Marks the lateral as having no drawn geometry of its own; it is defined only by its
            // end nodes.
            this.HasRealGeometry = false;
            
            return true;
        }

        
        /// <summary>
        /// A ditch whose channel shape is trapezoidal always reports the channel type, whatever the
        /// stored type is. A trapezoid that is not a ditch, or a ditch of any other shape, returns
        /// the stored code.
        /// </summary>
        public override int DomainElementType()
        {
            // If pipe is a ditch and has a trapezoidal shape, it is an open channel. 
            if ((this.IsDitch)
                 && (this.ChannelShape == (byte) MXD.PipeChannelShapeType.PIPECHANNELTRAPEZOID))
            {
                return (int)Syrofen.Domain.DomainElementType.ChannelElementManager;
            }

            return this.m_DomainElementType;
        }

        /// <summary>
        /// Expects the name to be assigned: a null name throws when Length is read. A non-empty
        /// name is returned untrimmed.
        /// </summary>
        public string UpstreamName()
        {
            if (m_UpstreamName.Length > 0)
            {
                return m_UpstreamName;
            }
            return string.Empty;
        }

        public string DownstreamName()
        {
            if (m_DownstreamName.Length > 0)
            {
                return m_DownstreamName;
            }
            return string.Empty;
        }
        #endregion

        #region Public Properties
        public GeometryPoint UpstreamPoint
        {
            get
            {
                return m_USPoint;
            }
            set
            {
                m_USPoint = value;
            }
        }

        public GeometryPoint DownstreamPoint
        {
            get
            {
                return m_DSPoint;
            }
            set
            {
                m_DSPoint = value;
            }
        }

        /// <summary>
        /// An unset library item reads as an empty string, never null.
        /// </summary>
        public string LibraryItem
        {
            get
            {
                if (m_LibraryItem == null)
                    return string.Empty;

                return m_LibraryItem;
            }
            set
            {
                m_LibraryItem = value;
            }
        }

        public int Shape
        {
            get
            {
                return m_shape;
            }
        }
        public string Material
        {
            get
            {
                return m_material;
            }
            set
            {
                m_material = value;
            }
        }

        public int MaterialId
        {
            get
            {
                return m_materialId;
            }
            set
            {
                m_materialId = value;
            }
        }

        public int ShapeType
        {
            get
            {
                return m_shapeType;
            }
            set
            {
                m_shapeType = value;
            }
        }

        public int PipeType
        {
            get
            {
                return m_pipeType;
            }
            set
            {
                m_pipeType = value;
            }
        }

        public double Mannings
        {
            get
            {
                return m_mannings;
            }
            set
            {
                m_mannings = value;
            }
        }

        public double ChannelMannings
        {
            get
            {
                return m_channelMannings;
            }
            set
            {
                m_channelMannings = value;
            }
        }

        public double DarcyWeisbachE
        {
            get
            {
                return m_darcyWeisbachE;
            }
            set
            {
                m_darcyWeisbachE = value;
            }
        }

        public Boolean HoldSlope
        {
            get
            {
                return m_holdSlope;
            }
            set
            {
                m_holdSlope = value;
            }
        }


        public string OffsetStringName
        {
            get
            {
                return m_offsetStringName;
            }
            set
            {
                m_offsetStringName = value;
            }
        }

        public double Diameter
        {
            get
            {
                return m_diameter;
            }
            set
            {
                m_diameter = value;
            }
        }

        public double Thickness
        {
            get
            {
                return m_thickness;
            }
            set
            {
                m_thickness = value;
            }
        }

        public double DownstreamInvert
        {
            get
            {
                return m_downstreamInvert;
            }
            set
            {
                m_downstreamInvert = value;
            }
        }

        public double UpstreamInvert
        {
            get
            {
                return m_upstreamInvert;
            }
            set
            {
                m_upstreamInvert = value;
            }
        }

        public double ScaledLength
        {
            get
            {
                return m_scaledLength;
            }
            set
            {
                m_scaledLength = value;
            }
        }

        public Boolean IsDesign
        {
            get
            {
                return m_isDesign;
            }
            set
            {
                m_isDesign = value;
            }
        }
        public double Rise 
        {
            get
            {
                return m_rise;
            }
            set
            {
                m_rise = value;
            }
        }
        public double Span
        {
            get
            {
                return m_span;
            }
            set
            {
                m_span = value;
            }
        }
        public double MaximumSlope
        {
            get
            {
                return m_maximumSlope;
            }
            set
            {
                m_maximumSlope = value;
            }
        }
        public double MinimumSlope
        {
            get
            {
                return m_minimumSlope;
            }
            set
            {
                m_minimumSlope = value;
            }
        }
        public int NumberBarrels
        {
            get
            {
                return m_numBarrels;
            }
            set
            {
                m_numBarrels = value;
            }
        }

        /// <summary>
        /// Read-only here; InitializeLateral fills it from the node map, and it can be null.
        /// </summary>
        public MXNetworkNode UpstreamNode
        {
            get
            {
                return m_UpstreamNode;
            }
        }

        public MXNetworkNode DownstreamNode
        {
            get
            {
                return m_DownstreamNode;
            }
        }
        public Boolean HoldUpstream
        {
            get
            {
                return m_holdUpstream;
            }
            set
            {
                m_holdUpstream = value;
            }
        }
        public Boolean HoldDownstream
        {
            get
            {
                return m_holdDownstream;
            }
            set
            {
                m_holdDownstream = value;
            }
        }

        public double MaximumVelocity
        {
            get
            {
                return m_maximumVelocity;
            }
            set
            {
                m_maximumVelocity = value;
            }
        }
        public double MinimumVelocity
        {
            get
            {
                return m_minimumVelocity;
            }
            set
            {
                m_minimumVelocity = value;
            }
        }

        public double MinimumCover
        {
            get
            {
                return m_minimumCover;
            }
            set
            {
                m_minimumCover = value;
            }
        }
        public double MaximumCover
        {
            get
            {
                return m_maximumCover;
            }
            set
            {
                m_maximumCover = value;
            }
        }
        public double LocalMinCover
        {
            get
            {
                return m_localMinCover;
            }
            set
            {
                m_localMinCover = value;
            }
        }

        /// <summary>
        /// True when any one of the six velocity, slope and cover limits is non-zero. For example,
        /// only MinimumCover of 0.6 gives true, and all six at 0 gives false. LocalMinCover is not
        /// part of the test.
        /// </summary>
        public bool HasLocalConstraints
        {
            get
            {
                return this.MaximumVelocity != 0 || this.MinimumVelocity != 0 || this.MinimumSlope != 0 || this.MaximumSlope != 0 || this.MinimumCover != 0 || this.MaximumCover != 0;
            }
        }

        public int LinkType
        {
            get
            {
                return m_type;
            }
        }



        public int DitchType
        {
            get
            {
                return m_ditchType;
            }
        }

        public byte ChannelShape
        {
            get
            {
                return m_channelShape;
            }
        }

        /// <summary>
        /// Raw access to the stored name, which may be null; UpstreamName() returns the same value
        /// but reads its Length first.
        /// </summary>
        public string UpName
        {
            get
            {
                return m_UpstreamName;
            }
            set
            {
                m_UpstreamName = value;
            }
        }

        public string DownName
        {
            get
            {
                return m_DownstreamName;
            }
            set
            {
                m_DownstreamName = value;
            }
        }

        public string LinkDescription
        {
            get
            {
                return m_LinkDescription;
            }
            set
            {
                m_LinkDescription = value;
            }
        }

        public bool IsDitch
        {
            get
            {
                return m_isDitch;
            }
            set
            {
                m_isDitch = value;
            }
        }
        public double DitchDepth
        {
            get
            {
                return m_ditchDepth;
            }
            set
            {
                m_ditchDepth = value;
            }
        }
        public double DitchBottomWidth
        {
            get
            {
                return m_ditchBottomWidth;
            }
            set
            {
                m_ditchBottomWidth = value;
            }
        }

        public double DitchTopWidth
        {
            get
            {
                return m_ditchTopWidth;
            }
            set
            {
                m_ditchTopWidth = value;
            }
        }
        public double DitchLeftSlope
        {
            get
            {
                return m_leftSlope;
            }
            set
            {
                m_leftSlope = value;
            }
        }

        public double DitchRightSlope
        {
            get
            {
                return m_rightSlope;
            }
            set
            {
                m_rightSlope = value;
            }
        }

        /// <summary>
        /// Indices 0 to 6 read the array and anything above 6 returns 0. A negative index is not
        /// guarded and throws.
        /// </summary>
        public double ChannelLeftSlopeAtIndex(int i)
        {
            if (i > 6)
            {
                return 0;
            }

            return m_channelLeftSlopes[i];
        }

        /// <summary>
        /// Uses the same bounds as the left-slope accessor: 7 and above give 0, and negatives
        /// throw.
        /// </summary>
        public double ChannelRightSlopeAtIndex(int i)
        {
            if (i > 6)
            {
                return 0;
            }

            return m_channelRightSlopes[i];
        }

        public double HorzRadius
        {
            get
            {
                return m_horzRadius;
            }
            set
            {
                m_horzRadius = value;
            }
        }

        public bool AllowMultipleBarrels
        {
            get
            {
                return this.m_allowMultipleBarrels;
            }
            set
            {
                this.m_allowMultipleBarrels = value;
            }
        }
       
        #endregion
    }
}
