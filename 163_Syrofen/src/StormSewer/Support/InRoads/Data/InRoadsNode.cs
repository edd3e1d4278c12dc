/*
 * Holds the data for a node that is read from or written to an InRoads record set: its plan
 * position, dimensions, design headloss and the conduits joined to it. Initialize fills the node
 * from the current record, and PopulateDesignData reads the optional user headloss. The conduit
 * lists can then be reoriented with OrientElement or swapped with Reverse. SetValuesToRecordSet
 * recomputes both inverts from the current conduit lists before writing them, and -99999 marks a
 * side that has no conduit.
 */
using System;
using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.StormSewer.Support.InRoads.Data {
	public abstract class InRoadsNode : InRoadsElement {
		#region Constructors
		/// <summary>
		/// The inverts start at the same -99999 marker that the minimum-invert methods return for a
		/// side with no conduit. The two text fields start with the defaults that Initialize keeps
		/// if the record gives no string.
		/// </summary>
		public InRoadsNode() {
			m_Point = null;
			m_bIsFreeEnt = false;
			m_bIsFreeExt = false;
			m_InvertIn = -99999;
			m_InvertOut = -99999;
			m_ConnectionPoint = "Center";
			m_PointFeature = "Default";
			m_IncomingConduits = new List<InRoadsLink>();
			m_OutgoingConduits = new List<InRoadsLink>();
		}
		#endregion

		#region Methods
		public abstract bool IsTransition();

		/// <summary>
		/// Reads the node from the current record: its id, status, plan position and the
		/// dimensions that SetValuesToRecordSet writes back. domainElementType is kept as the
		/// node's element type. The inverts come later from the connected conduits.
		/// </summary>
		public virtual bool Initialize(int domainElementType) {
			SetDomainElementType(domainElementType);
			Name = GetRecordsetValue("ID", null) as string;
			BasicInitialize();
			m_X = Convert.ToDouble(GetRecordsetValue("X", 0.0));
			m_Y = Convert.ToDouble(GetRecordsetValue("Y", 0.0));
			m_Angle = Convert.ToDouble(GetRecordsetValue("Angle", 0.0));
			m_Width = Convert.ToDouble(GetRecordsetValue("Width", 0.0));
			m_MaxDepth = Convert.ToDouble(GetRecordsetValue("MaxDepth", 0.0));
			m_DepthBelowInvert = Convert.ToDouble(GetRecordsetValue("DepthBelowInvert", 0.0));
			m_Length = Convert.ToDouble(GetRecordsetValue("Length", 0.0));
			// The as-cast falls back to the current default when the record value is null, DBNull
			// or not a string, so ConnectionPoint and PointFeature never become null here.
			m_ConnectionPoint = GetRecordsetValue("ConnectionPoint", m_ConnectionPoint) as string ?? m_ConnectionPoint;
			m_PointFeature = GetRecordsetValue("PointFeature", m_PointFeature) as string ?? m_PointFeature;
			// The same point is stored both as the node's Point and as the single entry of the
			// inherited point array.
			GeometryPoint pt = new GeometryPoint(m_X, m_Y);
			m_Point = pt;
			m_pPoints = new GeometryPoint[] { pt };
			// This returns false only when the record has no string ID; all the other fields have
			// still been read by then.
			return Name != null;
		}

		public override void SetValuesToRecordSet(DaoRecordset pRecord) {
			base.SetValuesToRecordSet(pRecord);
			// This overwrites InvertIn and InvertOut from the conduit lists, so values assigned
			// through those properties are replaced; a node with no incoming conduit writes -99999
			// as InvertIn.
			InitializeDependentData();

			pRecord.SetFieldValue("X", this.m_X);
			pRecord.SetFieldValue("Y", this.m_Y);
			pRecord.SetFieldValue("Angle", this.m_Angle);
			pRecord.SetFieldValue("Width", this.m_Width);
			pRecord.SetFieldValue("InvertIn", this.m_InvertIn);
			pRecord.SetFieldValue("InvertOut", this.m_InvertOut);
			pRecord.SetFieldValue("MaxDepth", this.m_MaxDepth);
			pRecord.SetFieldValue("DepthBelowInvert", this.m_DepthBelowInvert);
			this.SetTextFieldValue(pRecord, "ConnectionPoint", this.m_ConnectionPoint, 20);
			pRecord.SetFieldValue("Length", this.m_Length);
			this.SetTextFieldValue(pRecord, "Status", this.Status, 20);
			this.SetTextFieldValue(pRecord, "PointFeature", this.m_PointFeature, 32);
		}
		public override void SetDesignValuesToRecordSet(
			DaoRecordset pRecord) {
			// When the flag is off, nothing is written, and the record keeps whatever
			// UserSpecifiedLoss and Headloss it already holds.
			if (m_UserSpecifiedHeadloss) {
				pRecord.SetFieldValue("UserSpecifiedLoss",
					1);
				pRecord.SetFieldValue("Headloss",
					m_HeadlossValue);
			}
		}

		public override int DomainElementType() {
			return m_type;
		}
		public virtual void SetDomainElementType(int val) {
			m_type = val;
		}
		public virtual void PopulateDesignData() {
			// userspecifiedheadloss
			object val = GetRecordsetValue("UserSpecifiedLoss", 0);
			// A DBNull flag counts as not user specified. A byte is compared through its text
			// form, and any other value is unboxed as Int32, so a stored 1 turns the flag on and
			// any other number turns it off.
			if (val != DBNull.Value) {
				bool bSet;
				double dSetVal;
				if (val is byte)
				{
					byte bVal = (byte)val;
					bSet = (Int32.Parse(bVal.ToString()) == 1);
				}
				else
				{
					bSet = ((Int32)val == 1);
				}
				this.m_UserSpecifiedHeadloss = bSet;
				if (bSet) {
					// Headloss is read only when the flag is on; otherwise HeadlossValue keeps its
					// earlier value.
					dSetVal = (double)GetRecordsetValue("Headloss", 0.0);
					this.m_HeadlossValue = dSetVal;
				}

			} else {
				m_UserSpecifiedHeadloss = false;
			}
		}

		/// <summary>
		/// Afterwards the outgoing list holds only links whose HMId matches downstreamElement, and
		/// every other link is oriented into this node. Example: with outgoing [A, B], incoming [C]
		/// and downstream B, the first pass gives incoming [C, A] and outgoing [B], and the second
		/// pass calls OrientElement(this) on C and A. Links are collected in indexList and removed
		/// afterwards, because removing them inside the index loop would skip entries.
		/// </summary>
		public override void OrientElement(InRoadsElement downstreamElement) {
			List<InRoadsLink> indexList = new List<InRoadsLink>();
			for (int i = 0; i < m_OutgoingConduits.Count; ++i) {
				InRoadsLink link = m_OutgoingConduits[i];
				// the outgoing conduit that goes downstream stays put, the other ones move to incomingConduits
				if (link.HMId != downstreamElement.HMId) {
					indexList.Add(link);
					m_IncomingConduits.Add(link);
				}
			}
			// remove the links moved to incomingConduits
			for (int i = 0; i < indexList.Count; ++i) {
				m_OutgoingConduits.Remove(indexList[i]);
			}
			indexList.Clear();

			// This pass also covers the links just moved from the outgoing list, which is why it
			// has to run after the first pass.
			for (int i = 0; i < (this.m_IncomingConduits.Count); ++i) {
				InRoadsLink link = m_IncomingConduits[i];

				// the conduit that goes into this element gets reversed, and put into outgoing list
				if (link.HMId == downstreamElement.HMId) {
					indexList.Add(link);
					m_OutgoingConduits.Add(link);
				} else {
					link.OrientElement(this);
				}
			}
			// remove the links that were added to outgoing
			for (int i = 0; i < indexList.Count; ++i) {
				m_IncomingConduits.Remove(indexList[i]);
			}
		}

		/// <summary>
		/// This swaps the list objects themselves, so a caller still holding the list from
		/// IncomingConduits now holds the outgoing one.
		/// </summary>
		public override void Reverse() {
			List<InRoadsLink> tmp = m_IncomingConduits;
			m_IncomingConduits = m_OutgoingConduits;
			m_OutgoingConduits = tmp;
		}
		#endregion

		#region Properties
		public ValueType Point {
			get {
				return m_Point;
			}
			set {
				m_Point = value;
			}
		}
		public double Elevation {
			get {
				return m_elevation;
			}
			set {
				m_elevation = value;
			}
		}
		public bool IsFreeEnt {
			get {
				return this.m_bIsFreeEnt;
			}
			set {
				m_bIsFreeEnt = value;
			}
		}
		public bool IsFreeExt {
			get {
				return this.m_bIsFreeExt;
			}
			set {
				m_bIsFreeExt = value;
			}
		}
		public double X {
			get {
				return this.m_X;
			}
			set {
				this.m_X = value;
			}
		}
		public double Y {
			get {
				return this.m_Y;
			}
			set {
				this.m_Y = value;
			}
		}
		public double Angle {
			get {
				return this.m_Angle;
			}
			set {
				this.m_Angle = value;
			}
		}
		public double PlacementOffset {
			get {
				return this.m_PlacementOffset;
			}
			set {
				this.m_PlacementOffset = value;
			}
		}
		public double Width {
			get {
				return this.m_Width;
			}
			set {
				this.m_Width = value;
			}
		}
		public double Thickness {
			get {
				return this.m_Thickness;
			}
			set {
				this.m_Thickness = value;
			}
		}
		public double InvertIn {
			get {
				return this.m_InvertIn;
			}
			set {
				this.m_InvertIn = value;
			}
		}
		public double InvertOut {
			get {
				return this.m_InvertOut;
			}
			set {
				this.m_InvertOut = value;
			}
		}
		public double UpstreamDiameter {
			get {
				return this.m_UpstreamDiameter;
			}
			set {
				this.m_UpstreamDiameter = value;
			}
		}
		public double MaxDepth {
			get {
				return this.m_MaxDepth;
			}
			set {
				this.m_MaxDepth = value;
			}
		}
		public double DepthBelowInvert {
			get {
				return this.m_DepthBelowInvert;
			}
			set {
				this.m_DepthBelowInvert = value;
			}
		}
		public double Length {
			get {
				return this.m_Length;
			}
			set {
				this.m_Length = value;
			}
		}
		public string ConnectionPoint {
			get {
				return this.m_ConnectionPoint;
			}
			set {
				m_ConnectionPoint = value;
			}
		}
		public List<InRoadsLink> IncomingConduits {
			get {
				return this.m_IncomingConduits;
			}
		}
		public List<InRoadsLink> OutgoingConduits {
			get {
				return this.m_OutgoingConduits;
			}
		}
		public string PointFeature {
			get {
				return this.m_PointFeature;
			}
			set {
				this.m_PointFeature = value;
			}
		}
		public bool UserSpecifiedHeadloss {
			get {
				return m_UserSpecifiedHeadloss;
			}
			set {
				m_UserSpecifiedHeadloss = value;
			}
		}
		public double HeadlossValue {
			get {
				return m_HeadlossValue;
			}
			set {
				m_HeadlossValue = value;
			}
		}
		#endregion
		#region overrides
		/// <summary>
		/// This takes the lowest InvertOut among the incoming conduits; for example, InvertOut
		/// values of 101.2 and 100.8 give 100.8. With no incoming conduit it returns -99999.
		/// </summary>
		public virtual double GetMinimumIncomingInvert() {
			double invert;
			if (m_IncomingConduits.Count > 0) {
				invert = double.MaxValue;
				for (int linkCount = 0; linkCount < m_IncomingConduits.Count; linkCount++) {
					invert = Math.Min(invert, m_IncomingConduits[linkCount].InvertOut);
				}
				
				return (invert);

			}
			return -99999;
		}
		/// <summary>
		/// This mirrors the incoming case but uses each outgoing conduit's InvertIn, and it returns
		/// -99999 when there is no outgoing conduit.
		/// </summary>
		public virtual double GetMinimumOutgoingInvert() {
			double invert;
			if (m_OutgoingConduits.Count > 0) {
				invert = double.MaxValue;
				for (int linkCount = 0; linkCount < m_OutgoingConduits.Count; linkCount++) {
					invert = Math.Min(invert, m_OutgoingConduits[linkCount].InvertIn);
				}
				
				return (invert);
			}
			return -99999;
		}
		/// <summary>
		/// SetValuesToRecordSet calls this just before writing, so a subclass override decides
		/// which inverts end up in the record.
		/// </summary>
		public virtual void InitializeDependentData() {
			m_InvertIn = GetMinimumIncomingInvert();
			m_InvertOut = GetMinimumOutgoingInvert();
		}
		#endregion

		#region Member Variables
		public Int32 m_type;
		private ValueType m_Point;
		private double m_elevation;
		private bool m_bIsFreeEnt;
		private bool m_bIsFreeExt;
		private double m_X;
		private double m_Y;
		private double m_Angle;
		private double m_PlacementOffset;
		private double m_Width;
		private double m_Thickness;
		private double m_InvertIn;
		private double m_InvertOut;
		private double m_UpstreamDiameter;
		private double m_MaxDepth;
		private double m_DepthBelowInvert;
		private double m_Length;
		private string m_ConnectionPoint;
		private string m_PointFeature;
		private bool m_UserSpecifiedHeadloss;
		private double m_HeadlossValue;
		private List<InRoadsLink> m_IncomingConduits;
		private List<InRoadsLink> m_OutgoingConduits;

		#endregion
	}
}
