/*
 * Base for two-point InRoads links that keeps upstream and downstream ids, end coordinates,
 * inverts, length, slope and shape values read from a table row, and writes them back. Initialize
 * reads the row through BasicInitialize, turns the FREE_ENT and FREE_EXT markers into ids unique
 * to the link, and builds the two-point geometry. The upstream and downstream elements are
 * assigned through their properties and are then used by OrientElement and Reverse. On export,
 * SetValuesToRecordSet derives the connection names from those elements, overwrites the ids with
 * them, and writes every field with text clipped to fixed widths.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
    public abstract class InRoadsLink : InRoadsElement
    {
        #region Member Variable Declarations
        //Common Variables
        private double m_Height;
        /// <summary>
        /// Neighbouring elements, null until set through the properties; Reverse needs both of them
        /// and OrientElement needs the downstream one.
        /// </summary>
        private InRoadsElement m_UpstreamElement;
        private InRoadsElement m_DownstreamElement;

        /// <summary>
        /// Ids as read from the row; Initialize rewrites them for free ends, and
        /// SetValuesToRecordSet and Reverse overwrite them.
        /// </summary>
        private string m_UpstreamID;
        private string m_DownstreamID;
        private double m_XBegin;
        private double m_YBegin;
        private double m_XEnd;
        private double m_YEnd;

        private double m_InvertIn;
        private double m_InvertOut;
        private double m_PlanLength;
        private double m_Slope;
        private double m_Roughness;
        private double m_InjStormFlow;

        private double m_ContributingArea;

        //Common shape attributes
        private double m_Width;
        private string m_Shape;
        private string m_Material;
        private string m_CenterFeature;

        /// <summary>
        /// Set only by Initialize when the row marks a free entrance or exit, and exposed
        /// read-only.
        /// </summary>
        private bool m_HasFreeExt;
        private bool m_HasFreeEnt;

        private bool m_allowDesign;
        private bool m_isChannel;

        private bool m_isUserDefinedLength;

        /// <summary>
        /// Marker ids that stand for a link end with no connected element.
        /// </summary>
        const string FREEENT = "FREE_ENT";
        const string FREEEXT = "FREE_EXT";
        #endregion


        #region Constructor/Destructor

        public InRoadsLink()
        {
            // CenterFeature is not read from the row, so it keeps this value unless set through
            // its property, and it is exported as it stands.
            m_CenterFeature = "Default";

            m_HasFreeExt = false;
            m_HasFreeEnt = false;
        }
        #endregion


        #region Initialize & Line Geometry

        /// <summary>
        /// Reads Name before BasicInitialize so that the free-end ids can include it; for example,
        /// link "P12" with UpstreamID FREE_ENT becomes "P12 FREE_ENT" with HasFreeEnt true. Both
        /// ids must be non-null by this point, because Equals is called on them. The first point is
        /// the begin coordinate and the last is the end, matching the base class's upstream-first
        /// order, and the method always returns true.
        /// </summary>
        public virtual bool Initialize()
        {
            
            Name = GetRecordsetValue("ID", null) as string;

            BasicInitialize();

            //Do not orient elements (other than user selected hydraulic connections) done at the project level
            //i.e. initialize all elements first, then orient.
            if (m_UpstreamID.Equals(FREEENT))
            {
                m_UpstreamID = Name + " " + FREEENT;
                m_HasFreeEnt = true;
            }


            if (m_DownstreamID.Equals(FREEEXT))
            {
                m_DownstreamID = Name + " " + FREEEXT;
                m_HasFreeExt = true;
            }

            GeometryPoint pt1 = new GeometryPoint(m_XBegin, m_YBegin);
            GeometryPoint pt2 = new GeometryPoint(m_XEnd, m_YEnd);

            GeometryPoint[] ptsReturn = { pt1, pt2 };
            m_pPoints = ptsReturn;

            return true;
        }


        #endregion


        #region Current Virtuals

        public override int DomainElementType()
        {
            return (int)Syrofen.Domain.DomainElementType.BaseLinkElementManager;
        }

        /// <summary>
        /// Replaces the base version rather than calling it. Because the later Status read defaults
        /// to string.Empty, Status ends as the empty string when the field is missing. Each numeric
        /// value is unboxed straight to double, so a stored value that is not a double throws
        /// InvalidCastException.
        /// </summary>
        public override void BasicInitialize() {

            Status = GetRecordsetValue("Status", null) as string; ;

            m_UpstreamID = GetRecordsetValue("UpstreamID", null) as string;
            m_DownstreamID = GetRecordsetValue("DownstreamID", null) as string;

            //Geometric attributes
            double pXBegin = (double)GetRecordsetValue("XBegin", 0.0, false);
            m_XBegin = pXBegin;

            double pYBegin = (double)GetRecordsetValue("YBegin", 0.0, false);
            m_YBegin = pYBegin;

            double pXEnd = (double)GetRecordsetValue("XEnd", 0.0, false);
            m_XEnd = pXEnd;

            double pYEnd = (double)GetRecordsetValue("YEnd", 0.0, false);
            m_YEnd = pYEnd;


            //Hydraulic Field Values
            double pInvertIn = (double)GetRecordsetValue("InvertIn", 0.0);
            m_InvertIn = pInvertIn;

            double pInvertOut = (double)GetRecordsetValue("InvertOut", 0.0);
            m_InvertOut = pInvertOut;

            // PlanLength and InjStormFlow pass ignore = true, so they are read without being added
            // to the used-field set, unlike the coordinates and the other hydraulic values.
            double pPlanLength = (double)GetRecordsetValue("PlanLength", 0.0, true);
            m_PlanLength = pPlanLength;

            double pSlope = (double)GetRecordsetValue("Slope", 0.0);
            m_Slope = pSlope;

            double pRough = (double)GetRecordsetValue("Roughness", 0.0);
            m_Roughness = pRough;

            double pInjStormFlow = (double)GetRecordsetValue("InjStormFlow", 0.0, true);
            m_InjStormFlow = pInjStormFlow;

            double pContributingArea = (double)GetRecordsetValue("ContributingArea", 0.0);
            m_ContributingArea = pContributingArea;

            double pWidth = (double)GetRecordsetValue("Width", 0.0);
            m_Width = pWidth;

            string pShape = GetRecordsetValue("Shape", string.Empty) as string;
            m_Shape = pShape;

            Status = GetRecordsetValue("Status", string.Empty) as string;

            string pMaterial = GetRecordsetValue("Material", string.Empty) as string;
            m_Material = pMaterial;

        }
        #endregion         


        #region Exporting
        /// <summary>
        /// Resolves the names written as UpstreamID and DownstreamID from the linked elements, so
        /// both ids must be non-null before this runs. An id ending in a free marker is written as
        /// the bare marker.
        /// </summary>
        public override void SetValuesToRecordSet(DaoRecordset pRecord) {

            //Set the name in the base class
            base.SetValuesToRecordSet(pRecord);
            string upElementName;
            string downElementName;

            // Matches the bare marker as well as the "name FREE_ENT" form set by Initialize.
            if (m_UpstreamID.EndsWith(FREEENT)) {
                upElementName = FREEENT;

            }
            else {
                InRoadsNode inRoadsUpNode = m_UpstreamElement as InRoadsNode;
                if (inRoadsUpNode != null) {

                    // A transition node is replaced by what lies beyond it upstream. With no
                    // incoming conduits, a channel gets FREE_ENT and any other link gets the node
                    // name; one incoming conduit gives that conduit's name, and two or more give
                    // "Y_JUNCT". For example, a transition fed by pipes A and B exports "Y_JUNCT".
                    if (inRoadsUpNode.IsTransition()) {

                        if (inRoadsUpNode.IncomingConduits.Count == 0) {
                            if (this.IsChannel()) {
                                upElementName = FREEENT;
                            } else {
                                upElementName = inRoadsUpNode.Name;
                            }
                        }
                        else if (inRoadsUpNode.IncomingConduits.Count == 1) {
                            upElementName = inRoadsUpNode.IncomingConduits[0].Name;
                        }
                        else {
                            upElementName = "Y_JUNCT";
                        }
                    }
                    else {
                        upElementName = inRoadsUpNode.Name;
                    }
                }
                else {
                    // An upstream element that is null or is not an InRoadsNode is written as "Not
                    // Set".
                    upElementName = "Not Set";
                }
            }

            if (m_DownstreamID.EndsWith(FREEEXT)) {
                downElementName = FREEEXT;
            }
            else {
                InRoadsNode inRoadsDownNode = m_DownstreamElement as InRoadsNode;
                if (inRoadsDownNode != null) {
                    // Downstream transitions resolve the other way. With no outgoing conduits, a
                    // gravity structure gives FREE_EXT and any other node gives its own name; one
                    // or more outgoing conduits give the first conduit's name.
                    if (inRoadsDownNode.IsTransition()) {
                        if (inRoadsDownNode.OutgoingConduits.Count == 0) {

                            if (inRoadsDownNode.DomainElementType() == (int)Syrofen.Domain.DomainElementType.GravityStructureElementManager) {
                                downElementName = FREEEXT;
                            }
                            else {
                                downElementName = inRoadsDownNode.Name;
                            }
                        }
                        else {
                            downElementName = inRoadsDownNode.OutgoingConduits[0].Name;
                        }
                    }
                    else {
                        downElementName = inRoadsDownNode.Name;
                    }
                }
                else {
                    downElementName = "Not Set";
                }
            }

            // Overwrites the IDs with the exported names.
            m_UpstreamID = upElementName;
            m_DownstreamID = downElementName;


            // Both ids are clipped to 29 characters, the same width the base class uses for ID.
            SetTextFieldValue(pRecord, "UpstreamID", upElementName, 29);
            SetTextFieldValue(pRecord, "DownstreamID", m_DownstreamID, 29);

            pRecord.SetFieldValue("XBegin", m_XBegin);
            pRecord.SetFieldValue("YBegin", m_YBegin);
            pRecord.SetFieldValue("XEnd", m_XEnd);
            pRecord.SetFieldValue("YEnd", m_YEnd);

            pRecord.SetFieldValue("InvertIn", m_InvertIn);
            pRecord.SetFieldValue("InvertOut", m_InvertOut);
            pRecord.SetFieldValue("PlanLength", m_PlanLength);
            pRecord.SetFieldValue("Slope", m_Slope);
            pRecord.SetFieldValue("Roughness", m_Roughness);
            pRecord.SetFieldValue("InjStormFlow", m_InjStormFlow);
            pRecord.SetFieldValue("ContributingArea", m_ContributingArea);
            pRecord.SetFieldValue("Width", m_Width);

            // Shape, Status and Material are clipped to 20 characters and CenterFeature to 32; a
            // null or empty string leaves the field unset.
            SetTextFieldValue(pRecord, "Shape", m_Shape, 20);
            SetTextFieldValue(pRecord, "Status", Status, 20);
        

            SetTextFieldValue(pRecord, "Material", m_Material, 20);
            SetTextFieldValue(pRecord, "CenterFeature", m_CenterFeature, 32);
            
        }

        #endregion

        /// <summary>
        /// Diversion links are left as they are. Otherwise, if the element passed in as downstream
        /// is not this link's downstream element, compared by HMId, the link is reversed.
        /// Orientation then continues to the upstream element with this link as its downstream, so
        /// a single call walks up the chain. For example, link L with downstream N2, called with
        /// its upstream node N1, reverses so that N1 is downstream, then calls N2.OrientElement(L).
        /// </summary>
        public override void OrientElement(InRoadsElement downstreamElement)
        {
            if (!this.IsDiversionLink())
            {
                if (downstreamElement.HMId != m_DownstreamElement.HMId)
                {
                    this.Reverse();
                }

                InRoadsElement up = m_UpstreamElement;
                if (up != null)
                {
                    up.OrientElement(this);
                }
            }
        }

        /// <summary>
        /// Swaps the two elements and sets each id to the new element's Name, so both elements must
        /// be set; the free-end flags keep their values.
        /// </summary>
        public override void Reverse()
        {
            InRoadsElement pDown = m_DownstreamElement;
            InRoadsElement pUp = m_UpstreamElement;

            m_DownstreamElement = pUp;
            m_DownstreamID = pUp.Name;

            m_UpstreamElement = pDown;
            m_UpstreamID = pDown.Name;
        }

        #region Validation

        public override void ValidateExport(InRoadsProjectBase projectBase) {
        }
        #endregion

        #region Utilities
        public virtual bool IsDiversionLink()
        {
            return false;
        }

        public virtual bool IsChannel()
        {
            return false;
        }

        /// <summary>
        /// Returns the id when it is non-empty and string.Empty otherwise; the id must not be null.
        /// </summary>
        public string UpstreamName()
        {
            if (m_UpstreamID.Length > 0)
            {
                return m_UpstreamID;
            }

            return string.Empty;
        }

        public string DownstreamName()
        {
            if (m_DownstreamID.Length > 0)
            {
                return m_DownstreamID;
            }

            return string.Empty;
        }
        #endregion

        #region Getters/Setters
        public double Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public bool IsUserDefinedLength {
            get { return m_isUserDefinedLength; }
            set { m_isUserDefinedLength = value; }
        }

        public InRoadsElement UpstreamElement
        {
            get { return m_UpstreamElement; }
            set { m_UpstreamElement = value; }
        }

        public InRoadsElement DownstreamElement
        {
            get { return m_DownstreamElement; }
            set { m_DownstreamElement = value; }
        }

        public string UpstreamID
        {
            get { return m_UpstreamID; }
            set { m_UpstreamID = value; }
        }

        public string DownstreamID
        {
            get { return m_DownstreamID; }
            set { m_DownstreamID = value; }
        }

        public double XBegin
        {
            get { return m_XBegin; }
            set { m_XBegin = value; }
        }

        public double YBegin
        {
            get { return m_YBegin; }
            set { m_YBegin = value; }
        }

        public double XEnd
        {
            get { return m_XEnd; }
            set { m_XEnd = value; }
        }

        public double YEnd
        {
            get { return m_YEnd; }
            set { m_YEnd = value; }
        }

        public double InvertIn
        {
            get { return m_InvertIn; }
            set { m_InvertIn = value; }
        }

        public double InvertOut
        {
            get { return m_InvertOut; }
            set { m_InvertOut = value; }
        }

        public double PlanLength
        {
            get { return m_PlanLength; }
            set { m_PlanLength = value; }
        }

        public double Slope
        {
            get { return m_Slope; }
            set { m_Slope = value; }
        }

        public double Roughness
        {
            get { return m_Roughness; }
            set { m_Roughness = value; }
        }

        public double InjStormFlow
        {
            get { return m_InjStormFlow; }
            set { m_InjStormFlow = value; }
        }

        public double ContributingArea
        {
            get { return m_ContributingArea; }
            set { m_ContributingArea = value; }
        }
        public double Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public bool AllowDesign {
            get { return m_allowDesign; }
            set { m_allowDesign = value; }
        }

        public bool HasFreeExt {
            get { return m_HasFreeExt; }
        }

        public bool HasFreeEnt {
            get { return m_HasFreeEnt; }
        }

        public string Shape
        {
            get { return m_Shape; }
            set { m_Shape = value; }
        }

        public string Material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public string CenterFeature {
            get {return m_CenterFeature;}
            set { m_CenterFeature = value; }
        }
        #endregion

        #region Orientation

        /// <summary>
        /// The length is the PlanLength read from the row, not a value computed from the
        /// coordinates.
        /// </summary>
        public override double GetElementLength()
        {
            return m_PlanLength;
        }

        /// <summary>
        /// Each call builds a new point from the stored begin coordinates, so changing the returned
        /// point does not move the link.
        /// </summary>
        public virtual GeometryPoint StartPoint()
        {
            GeometryPoint pPoint = new GeometryPoint(m_XBegin, m_YBegin);
            return pPoint;
        }

        public virtual GeometryPoint EndPoint()
        {
            GeometryPoint pPoint = new GeometryPoint(m_XEnd, m_YEnd);
            return pPoint;
        }
        #endregion

        public abstract double GetUpstreamCrownElevation();
        public abstract double GetDownstreamCrownElevation();
    }
}
