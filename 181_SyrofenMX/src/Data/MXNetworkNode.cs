#pragma warning disable 618
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.MX.Base;
using MXD = Bentley.Civil.MX.Interop.MXDrainage;

namespace Syrofen.MX.Data
{
    public partial class MXNetworkNode : MXNetworkElement
    {
        #region Private variables
        private double m_invert;
        private Boolean m_designInvert;
        private double m_rimElevation;
        private double m_groundElevation;
        private Boolean m_setRimToGroundElevation;
        private double m_sumpDepth;
        private GeometryPoint m_Point;
        /// <summary>
        /// MX node type code; DomainElementType maps it to an element-type code, and MXType exposes
        /// it.
        /// </summary>
        private int m_type;
        /// <summary>
        /// Starts as the base node manager id. DomainElementType returns any other value directly
        /// and skips its cross-section and type-code rules.
        /// </summary>
        private int m_DomainElementTypeID;
        private double m_diameter;
        private double m_length;
        private double m_width;
        private byte m_shape;
        /// <summary>
        /// Bypass target held by name. HasByPassTarget tests it separately from the numeric
        /// m_BypassTargetId, so either one can be set without the other.
        /// </summary>
        private string m_BypassTarget;
        private int m_BypassTargetId;
        private double m_gutterCrossSlope;
        private double m_roadCrossSlope;
        private double m_gutterMaxDepth;
        private double m_gutterWidth;
        private double m_allowableGutterFlowWidth;
        private double m_curbLength;
        private double m_grateLength;
        private double m_minimumCover;
        private double m_maximumCover;
        private int m_junctionLossType;
        private double m_junctionLossValue;
        private int m_hec22BenchType;
        private int m_verticalAlignmentOption;
        private Boolean m_matchCrowns;
        private Boolean m_hasDrop;
        private double m_dropValue;
        private Boolean m_hasAdditionalArea;
        private double m_externalCArea;
        private Boolean m_hasAdditionalFlow;
        private double m_knownFlow;
        private double m_additionFlow;
        private double m_externalTc;
        private double m_nodeRotation;
        private int m_conduitId;
        /// <summary>
        /// Raw MX sump profile code. InletLocationType reads and writes it through a two-way
        /// mapping.
        /// </summary>
        private int m_profileType;
        private double m_longitudinalSlope;
        private double m_tailwater;
        private Boolean m_hasUserDefinedTailwater;
        private double m_onGradeManningsN;
        private double m_gutterManningsN;
        private Boolean m_disableInletCalc;
        private double m_capacity;
        private double m_captureEfficiency;
        private double m_blockageFactor;
        private double m_pondedWidth;
        private double m_pondedDepth;
        private Boolean m_depressedGutter;
        private string m_notes;
        private string m_pChain;
        private string m_pReferenceSurface;
        private string m_Station;
        private double m_inletSpreadWidth3;
        private double m_inletSpreadSlope3;
        private double m_inletSpreadWidth2;
        private Boolean m_bUseBottomNode;
        private Boolean m_hasMultipleSpreadWidth;
        private Boolean m_hasMultipleSpreadSlope;
        #endregion

        // Two millimeters.
        private const double TWO_MILLIMETERS = .002;


        #region Public Methods
        /// <summary>
        /// Setting the base id makes DomainElementType fall through to the cross-section check and
        /// the type-code switch. IsACrossSection and GutterHasBeenCreated start false.
        /// </summary>
        public MXNetworkNode()
        {
            m_DomainElementTypeID = (int)Syrofen.Domain.DomainElementType.BaseNodeElementManager;
            this.IsACrossSection = false;
            this.GutterHasBeenCreated = false;
        }


        public MXNetworkNode(string pNode) : this()
        {
        }


        /// <summary>
        /// Treats two percent slopes as equal when they differ by strictly less than 0.01. For
        /// example, 1.500 and 1.505 match, but 1.50 and 1.52 do not.
        /// </summary>
        private bool PercentSlopesMatch(double slope1, double slope2)
        {
            const double PERCENT_SLOPE_MATCH_TOLERANCE = 0.01;

            // The comparison is strict, so a difference of exactly the tolerance does not count as
            // a match.
            return (Math.Abs(slope1 - slope2) < PERCENT_SLOPE_MATCH_TOLERANCE);
        }


        /// <summary>
        /// Returns a rotation in radians taken from the direction of the first leg that ends at
        /// this pit, turned back a quarter turn. If no such leg is found, the result is 0.
        /// </summary>
        public double getNodeOrientationFromIncomingPipe(MXD.PitItem oNode, MXD.SchemeItem oMXSchemeData)
        {
            double nodeOrientation = 0.0;

            MXD.LegItem oIncomingPipe = findIncomingPipeForNode(oNode, oMXSchemeData);

            if (oIncomingPipe != null)
            {
                // The direction vector runs from the pipe's upstream end to its downstream end, so
                // the angle points the way the flow arrives.
                double distanceX = (oIncomingPipe.DownStreamX - oIncomingPipe.UpStreamX); 
                double distanceY   = (oIncomingPipe.DownStreamY - oIncomingPipe.UpStreamY); 

                nodeOrientation = Math.Atan2(distanceY, distanceX);
                // Example: a pipe running straight along +Y has dx 0 and dy 10, so Atan2 gives π/2
                // and the orientation is 0. A pipe along +X gives 0 − π/2 = −π/2.
                nodeOrientation -= Convert.ToDouble(Math.PI / 2.0);
            }

            return nodeOrientation;
        }
        
        
        /// <summary>
        /// Finds the first leg whose downstream pit id equals the node's id, visiting networks,
        /// then branches, then legs in collection order. Returns null when the pit reports no
        /// incoming legs or no leg matches.
        /// </summary>
        public MXD.LegItem findIncomingPipeForNode(MXD.PitItem oNode, MXD.SchemeItem oMXSchemeData)
        {
            bool bPipeFound = false;
            
            MXD.LegItem oIncomingPipe = null;

            // Skips the whole scan when the pit reports zero incoming legs, so a null result then
            // comes from the count alone and not from a search.
            if (oNode.LegInCount > 0) 
            {
                // Cycle through all pipes in scheme.
                foreach (MXD.NetworkItem oMXNet in oMXSchemeData.Networks)
                {
                    // Only non-null networks with Status 0 are searched, and below them only
                    // non-null branches with Deleted 0.
                    if (oMXNet != null && oMXNet.Status == 0)
                    {
                        foreach (MXD.BranchItem oMXBranch in oMXNet.Branches)
                        {
                            if (oMXBranch != null && oMXBranch.Deleted == 0)
                            {
                                foreach (MXD.LegItem oMXLeg in oMXBranch.Legs)
                                {
                                    // The match is on DSPitID, so the leg found enters this node
                                    // at its downstream end. A leg that only leaves the node is
                                    // never returned.
                                    if (oNode.ID == oMXLeg.DSPitID)
                                    {
                                        bPipeFound = true;
                                        oIncomingPipe = oMXLeg;
                                        break;
                                    }
                                }
                            }
                            // Legs are nested three loops deep. The flag carries the break outward
                            // so the first match wins and the branch and network loops stop too.
                            if (bPipeFound)
                            {
                                break;
                            }
                        }
                    }
                    if (bPipeFound)
                    {
                        break;
                    }
                }
            }
            return oIncomingPipe;
        }

        /// <summary>
        /// Runs the same network, branch and leg scan as findIncomingPipeForNode, also matching on
        /// DSPitID, but without the incoming-leg count guard. The scheme is searched even when the
        /// pit reports no incoming legs.
        /// </summary>
        public MXD.LegItem findPipeForNode(MXD.PitItem oNode, MXD.SchemeItem oMXSchemeData)
        {
            bool bPipeFound = false;
            
            MXD.LegItem oPipe = null;

            // Cycle through all pipes in scheme.
            foreach (MXD.NetworkItem oMXNet in oMXSchemeData.Networks)
            {
                if (oMXNet != null && oMXNet.Status == 0)
                {
                    foreach (MXD.BranchItem oMXBranch in oMXNet.Branches)
                    {
                        if (oMXBranch != null && oMXBranch.Deleted == 0)
                        {
                            foreach (MXD.LegItem oMXLeg in oMXBranch.Legs)
                            {
                                if (oNode.ID == oMXLeg.DSPitID)
                                {
                                    bPipeFound = true;
                                    oPipe = oMXLeg;
                                    break;
                                }
                            }
                        }
                        if (bPipeFound)
                        {
                            break;
                        }
                    }
                }
                if (bPipeFound)
                {
                    break;
                }
            }

            return oPipe;
        }


        /// <summary>
        /// Chooses the numeric element-type code by precedence: a non-base override id, then the
        /// cross-section flag, then a fixed mapping of the MX type code.
        /// </summary>
        public override int DomainElementType()
        {
            // An override id set to anything but the base manager id wins over both the
            // cross-section flag and the MX type.
            if (m_DomainElementTypeID != (int) Syrofen.Domain.DomainElementType.BaseNodeElementManager)
                return m_DomainElementTypeID;

            // A cross-section node reports its own manager type, whatever its MX type code is.
            if (IsACrossSection)
            {
                return (int) Syrofen.Domain.DomainElementType.CrossSectionNodeElementManager;
            }

            // Several MX codes share one result. For example, types 2, 3, 4, 6 and 9 all give 2,
            // and type 12 gives 15.
            switch (m_type)
            {
                case 5:
                    return 800;
                case 2:
                case 3:
                case 4:
                case 6:
                case 9:
                    return 2;
                case 15:
                    return 5;
                case 0:
                    return 26;
                case 7:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    return 15;
                case 1:
                case 8:
                    return 1;
                // Any code not listed, such as a negative value or 16, returns 1, the same as
                // types 1 and 8.
                default:
                    return 1;
            }
        }
   

        #endregion

        #region Public Properties
        /// <summary>
        /// Stores and returns the point reference exactly as given.
        /// </summary>
        public GeometryPoint Point
        {
            get
            {
                return m_Point;
            }
            set
            {
                m_Point = value;
            }
        }

        public double RimElevation
        {
            get
            {
                return m_rimElevation;
            }
            set
            {
                m_rimElevation = value;
            }
        }

        public double Capacity
        {
            get
            {
                return m_capacity;
            }
            set
            {
                m_capacity = value;
            }
        }

        public double CaptureEfficiency
        {
            get
            {
                return m_captureEfficiency;
            }
            set
            {
                m_captureEfficiency = value;
            }
        }

        public double GroundElevation
        {
            get
            {
                return m_groundElevation;
            }
            set
            {
                m_groundElevation = value;
            }
        }

        /// <summary>
        /// Only stores the flag; setting it does not copy GroundElevation into RimElevation in this
        /// code.
        /// </summary>
        public bool SetRimToGroundElevation
        {
            get
            {
                return m_setRimToGroundElevation;
            }
            set
            {
                m_setRimToGroundElevation = value;
            }
        }

        public double LongitudinalSlope
        {
            get
            {
                return m_longitudinalSlope;
            }
            set
            {
                m_longitudinalSlope = value;
            }
        }

        public double BlockageFactor
        {
            get
            {
                return m_blockageFactor;
            }
            set
            {
                m_blockageFactor = value;
            }
        }

        /// <summary>
        /// Never returns null: an unset chain reads as an empty string, so callers can compare or
        /// trim without a null check.
        /// </summary>
        public string Chain
        {
            get
            {
                if (this.m_pChain == null)
                    return string.Empty;

                return m_pChain;
            }
            set
            {
                m_pChain = value;
            }
        }

        public string ReferenceSurface
        {
            get
            {
                if (m_pReferenceSurface == null)
                    return string.Empty;

                return m_pReferenceSurface;
            }
            set
            {
                m_pReferenceSurface = value;
            }
        }

        /// <summary>
        /// Read-only here, and an unset value reads as an empty string, never null.
        /// </summary>
        public string Station
        {
            get
            {
                if (m_Station == null)
                    return string.Empty;

                return m_Station;
            }
        }

        public bool UseBottomNode
        {
            get
            {
                return m_bUseBottomNode;
            }
            set
            {
                m_bUseBottomNode = value;
            }
        }

        /// <summary>
        /// Collapses the MX profile code to two locations: PROFILEONGRADE reads as OnGrade, and
        /// every other code reads as InSag.
        /// </summary>
        public int InletLocationType
        {
            get
            {
                if (m_profileType == (int)MXD.SumpProfileType.PROFILEONGRADE)
                    return (int)Syrofen.Domain.StormSewer.InletLocation.OnGrade;
                else
                    return (int)Syrofen.Domain.StormSewer.InletLocation.InSag;
            }
            set
            {
                // Only OnGrade maps back to PROFILEONGRADE; any other value is stored as
                // PROFILESUMP. A node loaded with some third profile code therefore becomes
                // PROFILESUMP after a get-then-set round trip.
                if (value == (int)Syrofen.Domain.StormSewer.InletLocation.OnGrade)
                    m_profileType = (int)MXD.SumpProfileType.PROFILEONGRADE;
                else
                    m_profileType = (int)MXD.SumpProfileType.PROFILESUMP;
            }
        }

        public double Invert
        {
            get
            {
                return m_invert;
            }
            set
            {
                m_invert = value;
            }
        }

        public Boolean DesignInvert
        {
            get
            {
                return m_designInvert;
            }
            set
            {
                m_designInvert = value;
            }
        }

        /// <summary>
        /// Read-only here, as are HasMultipleSpreadSlope, DepressedGutter, CurbLength and
        /// GrateLength.
        /// </summary>
        public Boolean HasMultipleSpreadWidth
        {
            get
            {
                return m_hasMultipleSpreadWidth;
            }
        }

        public Boolean HasMultipleSpreadSlope
        {
            get
            {
                return m_hasMultipleSpreadSlope;
            }
        }

        /// <summary>
        /// The flag and Tailwater are stored independently; neither setter changes the other.
        /// </summary>
        public Boolean HasUserDefinedTailwater
        {
            get
            {
                return this.m_hasUserDefinedTailwater;
            }
            set
            {
                this.m_hasUserDefinedTailwater = value;
            }
        }

        public double Tailwater
        {
            get
            {
                return m_tailwater;
            }
            set
            {
                m_tailwater = value;
            }
        }

        /// <summary>
        /// True only for a non-null, non-empty name. Whitespace still counts as a target.
        /// </summary>
        public Boolean HasByPassTarget
        {
            get
            {
                return (m_BypassTarget != null && m_BypassTarget != string.Empty);
            }
        }

        /// <summary>
        /// Ids of 0 or below count as no target.
        /// </summary>
        public Boolean HasByPassTargetId
        {
            get
            {
                return (m_BypassTargetId > 0);
            }
        }

        public string ByPassTarget
        {
            get
            {
                return m_BypassTarget;
            }
            set
            {
                m_BypassTarget = value;
            }
        }

        public int ByPassTargetId
        {
            get
            {
                return m_BypassTargetId;
            }
            set
            {
                m_BypassTargetId = value;
            }
        }

        public byte Shape
        {
            get
            {
                return m_shape;
            }
            set
            {
                m_shape = value;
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

        public double Length
        {
            get
            {
                return m_length;
            }
            set
            {
                m_length = value;
            }
        }

        public double Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }

        public double GutterWidth
        {
            get
            {
                return m_gutterWidth;
            }
            set
            {
                m_gutterWidth = value;
            }
        }

        public double AllowableGutterFlowWidth
        {
            get
            {
                return m_allowableGutterFlowWidth;
            }
            set
            {
                m_allowableGutterFlowWidth = value;
            }
        }

        public double GutterCrossSlope
        {
            get
            {
                return m_gutterCrossSlope;
            }
            set
            {
                m_gutterCrossSlope = value;
            }
        }

        public Boolean DepressedGutter
        {
            get
            {
                return m_depressedGutter;
            }
        }

        public double OnGradeManningsN
        {
            get
            {
                return m_onGradeManningsN;
            }
            set
            {
                m_onGradeManningsN = value;
            }
        }

        public double GutterManningsN
        {
            get
            {
                return m_gutterManningsN;
            }
            set
            {
                m_gutterManningsN = value;
            }
        }

        public double RoadCrossSlope
        {
            get
            {
                return m_roadCrossSlope;
            }
            set
            {
                m_roadCrossSlope = value;
            }
        }

        public double MaximumGutterDepth
        {
            get
            {
                return m_gutterMaxDepth;
            }
            set
            {
                m_gutterMaxDepth = value;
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

        public double NodeRotation
        {
            get
            {
                return m_nodeRotation;
            }
            set
            {
                m_nodeRotation = value;
            }
        }

        public int ConduitID
        {
            get
            {
                return m_conduitId;
            }
            set
            {
                m_conduitId = value;
            }
        }

        public double InletSpreadWidth2
        {
            get
            {
                return m_inletSpreadWidth2;
            }
            set
            {
                m_inletSpreadWidth2 = value;
            }
        }

        public double InletSpreadWidth3
        {
            get
            {
                return m_inletSpreadWidth3;
            }
            set
            {
                m_inletSpreadWidth3 = value;
            }
        }

        public double InletSpreadSlope3
        {
            get
            {
                return m_inletSpreadSlope3;
            }
            set
            {
                m_inletSpreadSlope3 = value;
            }
        }

        public int VerticalAlignmentOption
        {
            get
            {
                return m_verticalAlignmentOption;
            }
            set
            {
                m_verticalAlignmentOption = value;
            }
        }

        public Boolean HasAdditionalArea
        {
            get
            {
                return m_hasAdditionalArea;
            }
            set
            {
                m_hasAdditionalArea = value;
            }
        }

        public double ExternalCArea
        {
            get
            {
                return m_externalCArea;
            }
            set
            {
                m_externalCArea = value;
            }
        }


        public Boolean HasAdditionalFlow
        {
            get
            {
                return m_hasAdditionalFlow;
            }
            set
            {
                m_hasAdditionalFlow = value;
            }
        }

        public double KnownFlow
        {
            get
            {
                return m_knownFlow;
            }
            set
            {
                m_knownFlow = value;
            }
        }

        public double AdditionFlow
        {
            get
            {
                return m_additionFlow;
            }
            set
            {
                m_additionFlow = value;
            }
        }

        public double ExternalTc
        {
            get
            {
                return m_externalTc;
            }
            set
            {
                m_externalTc = value;
            }
        }

        public double CurbLength
        {
            get
            {
                return m_curbLength;
            }
        }

        public double GrateLength
        {
            get
            {
                return m_grateLength;
            }
        }

        /// <summary>
        /// Changing this value changes what DomainElementType returns, unless an override id or the
        /// cross-section flag takes precedence.
        /// </summary>
        public int MXType
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        public int JunctionLossType
        {
            get
            {
                return m_junctionLossType;
            }
            set
            {
                m_junctionLossType = value;
            }
        }

        public double JunctionLossValue
        {
            get
            {
                return m_junctionLossValue;
            }
            set
            {
                m_junctionLossValue = value;
            }
        }
        
        public int Hec22BenchType
        {
            get
            {
                return m_hec22BenchType;
            }
            set
            {
                m_hec22BenchType = value;
            }
        }

        /// <summary>
        /// HasDrop and Drop are separate fields; setting one leaves the other as it was. The same
        /// holds for HasAdditionalArea with ExternalCArea and HasAdditionalFlow with KnownFlow.
        /// </summary>
        public Boolean HasDrop
        {
            get
            {
                return m_hasDrop;
            }
            set
            {
                m_hasDrop = value;
            }
        }

        public double Drop
        {
            get
            {
                return m_dropValue;
            }
            set
            {
                m_dropValue = value;
            }
        }

        public Boolean DisableInletCalculation
        {
            get
            {
                return m_disableInletCalc;
            }
            set
            {
                m_disableInletCalc = value;
            }
        }

        public double SumpDepth
        {
            get
            {
                return m_sumpDepth;
            }
            set
            {
                m_sumpDepth = value;
            }
        }

        public double PondedWidth
        {
            get
            {
                return m_pondedWidth;
            }
            set
            {
                m_pondedWidth = value;
            }
        }

        public double PondedDepth
        {
            get
            {
                return m_pondedDepth;
            }
            set
            {
                m_pondedDepth = value;
            }
        }

        public bool MatchCrowns
        {
            get
            {
                return m_matchCrowns;
            }
            set
            {
                m_matchCrowns = value;
            }
        }

        /// <summary>
        /// When true, DomainElementType reports the cross-section node manager type instead of the
        /// MX type mapping.
        /// </summary>
        public bool IsACrossSection
        {
            get;
            set;
        }

        /// <summary>
        /// Starts false in the constructor; this code only stores and returns it.
        /// </summary>
        public bool GutterHasBeenCreated
        {
            get;
            set;
        }

        public string Notes
        {
            get
            {
                return m_notes;
            }
            set
            {
                m_notes = value;
            }
        }      
        #endregion
    }
}
