/*
 * Holds the properties of a drainage network node and derives gutter geometry from spread-segment
 * data read through native Module1 calls on a GPKDRGNODE pointer. First, getSlopeLists reads every
 * segment slope and splits the slopes by sign into two caller-owned lists. Those lists and the
 * same pointer then go to setConventionalGutter or setTrapezoidalGutter. These choose the steepest
 * segments and store cross slopes, widths and a Manning's n in the node's fields. Most of the
 * remaining members are plain accessors. Several string getters turn a null field into "", and the
 * domain type code is derived from the SUE flag and the stored node type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Zalveria.MicroStation.Telremex.Data
{
	public class DrainageNetworkNode : DrainageNetworkElement
	{
		private double m_invert;

		private double m_elevation;

		private double m_elevationOffset;

		private int m_elevationOffsetType;

		/// <summary>
		/// The field is typed as a boxed ValueType, so Point accepts any value type and readers
		/// must unbox it to the struct they expect.
		/// </summary>
		private ValueType m_Point;

		private int m_type;

		private bool m_isHeadwall;

		/// <summary>
		/// A null or empty value both mean that no bypass target is set, as HasByPassTarget tests.
		/// </summary>
		private string m_pBypassTarget;

		private double m_gutterCrossSlope;

		private double m_gutterShapeTypeRightSideSlope;

		private double m_gutterShapeTypeLeftSideSlope;

		private double m_roadCrossSlope;

		private double m_gutterWidth;

		private double m_ditchBottomWidth;

		private double m_maxGutterDepth;

		private double m_rotationAngle;

		private double m_curbLength;

		private double m_grateLength;

		private double m_slotLength;

		private double m_minimumCover;

		private double m_maximumCover;

		private int m_gutterShape;

		private int m_junctionLossType;

		private int m_domainElementTypeId;

		private double m_junctionLossValue;

		private int m_verticalAlignmentOption;

		private bool m_matchCrowns;

		private bool m_hasDrop;

		private double m_dropValue;

		private bool m_hasAdditionalArea;

		private double m_additionalArea;

		private bool m_hasAdditionalDischarge;

		private double m_additionalDischarge;

		/// <summary>
		/// Only the value 1 carries meaning for InletLocationType, and any other stored value reads
		/// back as location 0.
		/// </summary>
		private int m_profileType;

		private double m_longitudinalSlope;

		private double m_tailwater;

		private bool m_hasUserDefinedTailwater;

		/// <summary>
		/// Starts at 0.0 and is then overwritten by the gutter setup methods, which read it from a
		/// spread segment through Module1.
		/// </summary>
		private double m_onGradeManningsN;

		private bool m_disableInletCalc;

		private double m_capacity;

		private double m_pondedWidth;

		private double m_pondedDepth;

		private string m_pBottomLibraryDescription;

		private string m_pBottomLibraryPayItem;

		private string m_pChain;

		private string m_pReferenceSurface;

		private string m_pStation;

		private string m_pJobNumber;

		private string m_pMessage;

		private double m_inletSpreadWidth3;

		private double m_inletSpreadSlope3;

		private double m_inletSpreadWidth2;

		private double m_MaximumAllowableBypass;

		private bool m_bUseBottomNode;

		private bool m_hasMultipleSpreadWidth;

		private bool m_hasMultipleSpreadSlope;

		private bool m_hasMessage;

		private int m_boundaryType;

		/// <summary>
		/// Created in the constructor, and no member here replaces it, so the list getters return a
		/// non-null live list.
		/// </summary>
		private IList<double> m_listSpreadCrossSectionWidth;

		private IList<double> m_listSpreadCrossSectionSlope;

		private double m_percentageSlopeLeft;

		private double m_percentageSlopeRight;

		private double m_percentageDischargeLeft;

		private double m_percentageDischargeRight;

		public DrainageNetworkNode(ProjectFlags flags) : base(flags)
		{
			m_listSpreadCrossSectionWidth = new List<double>();
			m_listSpreadCrossSectionSlope = new List<double>();
			m_pondedWidth = 0.0;
			m_pondedDepth = 0.0;
			m_onGradeManningsN = 0.0;
		}

		/// <summary>
		/// The SUE flag takes priority over the node type and gives 3016. Otherwise the switch maps
		/// the type: 0, 1, 3, 9, 10 and 11 give 2; 5 gives 5; 7 gives 800; 8 and 12 give 15. Any
		/// other type, such as 4 or 6, falls through to 1.
		/// </summary>
		public override int DomainElementType()
		{
			int result;
			if (IsSUE)
			{
				result = 3016;
			}
			else
			{
				// Matched cases return straight from the switch, so result is assigned only for
				// unmatched types.
				switch (m_type)
				{
					case 0:
					case 1:
					case 3:
					case 9:
					case 10:
					case 11:
						return 2;
					case 5:
						return 5;
					case 7:
						return 800;
					case 8:
					case 12:
						return 15;
				}
				result = 1;
			}
			return result;
		}

		/// <summary>
		/// Reads slopes for segment indices 0 through numberOfSegments - 1 and appends each one to
		/// a list by its sign. With numberOfSegments at 0 or below, the loop does not run and both
		/// lists are left unchanged. The lists are appended to, not cleared, so callers should pass
		/// empty lists.
		/// </summary>
		public virtual unsafe void getSlopeLists(GPKDRGNODE* pNode, List<double> positiveSlopeList, List<double> negativeSlopeList, int numberOfSegments)
		{
			int lastIndex = numberOfSegments - 1;
			for (int i = 0; i <= lastIndex; i++)
			{
				double value = Module1.gpkDrgNode_getSpreadSegmentSlope(pNode, i);
				// A slope of exactly 0.0 goes into the positive list.
				if (value < 0.0)
				{
					negativeSlopeList.Add(value);
				}
				else
				{
					positiveSlopeList.Add(value);
				}
			}
		}

		/// <summary>
		/// Picks the steepest segment as the gutter and the next steepest as the road. For example,
		/// with slopes [-0.02, -0.08, -0.04], the gutter is index 1 with cross slope 0.08 and the
		/// road is index 2 with 0.04. Both searches compare absolute values and use a strict
		/// greater-than, so on a tie the first steepest segment wins.
		/// </summary>
		public virtual unsafe void setConventionalGutter(List<double> positiveSlopeList, List<double> negativeSlopeList, GPKDRGNODE* pNode)
		{
			int gutterIndex = -1;
			int roadIndex = -1;
			int segmentCount;
			// The negative list is used whenever it has any entries, and the positive list is used
			// only when no negative slopes were found.
			if (negativeSlopeList.Count == 0)
			{
				segmentCount = positiveSlopeList.Count;
			}
			else
			{
				segmentCount = negativeSlopeList.Count;
			}
			double[] slopes = new double[segmentCount];
			if (negativeSlopeList.Count == 0)
			{
				positiveSlopeList.CopyTo(slopes);
			}
			else
			{
				negativeSlopeList.CopyTo(slopes);
			}
			// Reads the segment-0 value as a fallback; it is replaced below only if a road segment
			// is found.
			m_onGradeManningsN = Module1.gpkDrgNode_getSpreadSegmentNValue(pNode, 0);
			double maxSlope = 0.0;
			// When both lists are empty, lastIndex is -1, so neither loop runs and the gutter and
			// road fields keep their previous values.
			int lastIndex = checked(segmentCount - 1);
			int i = 0;
			while (i <= lastIndex)
			{
				if (Math.Abs(slopes[i]) > maxSlope)
				{
					maxSlope = Math.Abs(slopes[i]);
					gutterIndex = i;
				}
				i = checked(i + 1);
			}
			// gutterIndex stays -1 when every slope is 0.0, because the running maximum starts at
			// 0.0 and a zero slope never exceeds it.
			if (gutterIndex >= 0)
			{
				m_gutterCrossSlope = maxSlope;
				m_gutterWidth = Module1.gpkDrgNode_getSpreadSegmentWidth(pNode, gutterIndex);
			}
			// The second pass resets the maximum and skips gutterIndex, so it finds the steepest
			// remaining segment. With only one non-zero slope, roadIndex stays -1 and the road
			// fields are left unchanged.
			maxSlope = 0.0;
			int j = 0;
			while (j <= lastIndex)
			{
				if (Math.Abs(slopes[j]) > maxSlope && j != gutterIndex)
				{
					maxSlope = Math.Abs(slopes[j]);
					roadIndex = j;
				}
				j = checked(j + 1);
			}
			if (roadIndex >= 0)
			{
				m_roadCrossSlope = maxSlope;
				m_inletSpreadWidth2 = Module1.gpkDrgNode_getSpreadSegmentWidth(pNode, roadIndex);
				m_onGradeManningsN = Module1.gpkDrgNode_getSpreadSegmentNValue(pNode, roadIndex);
			}
		}

		/// <summary>
		/// Sets the left side slope from the steepest positive slope and the right side slope from
		/// the steepest negative slope, comparing absolute values with the first maximum winning.
		/// For example, with positives [0.25, 0.5] and negatives [-0.33], the left side slope is
		/// 0.5 and the right side slope is 0.33. The maximum gutter depth and ditch bottom width
		/// are set to fixed values here, not read from the node.
		/// </summary>
		public virtual unsafe void setTrapezoidalGutter(List<double> positiveSlopeList, List<double> negativeSlopeList, GPKDRGNODE* pNode)
		{
			double maxSlope = 0.0;
			int leftIndex = -1;
			double[] positiveSlopes = new double[positiveSlopeList.Count];
			double[] negativeSlopes = new double[negativeSlopeList.Count];
			positiveSlopeList.CopyTo(positiveSlopes);
			negativeSlopeList.CopyTo(negativeSlopes);
			m_maxGutterDepth = 0.9;
			Module1.gpkDrgNode_getInletWidth(pNode);
			m_ditchBottomWidth = 2.5;
			int lastPositiveIndex = checked(positiveSlopeList.Count - 1);
			int i = 0;
			// With an empty positive list, lastPositiveIndex is -1, the loop does not run, and
			// leftIndex stays -1, so the left-side fields keep their previous values.
			while (i <= lastPositiveIndex)
			{
				if (Math.Abs(positiveSlopes[i]) > maxSlope)
				{
					maxSlope = Math.Abs(positiveSlopes[i]);
					leftIndex = i;
				}
				i = checked(i + 1);
			}
			if (leftIndex >= 0)
			{
				m_gutterShapeTypeLeftSideSlope = maxSlope;
				m_onGradeManningsN = Module1.gpkDrgNode_getSpreadSegmentNValue(pNode, leftIndex);
			}
			int rightIndex = 0;
			maxSlope = 0.0;
			int lastNegativeIndex = checked(negativeSlopeList.Count - 1);
			int j = 0;
			while (j <= lastNegativeIndex)
			{
				if (Math.Abs(negativeSlopes[j]) > maxSlope)
				{
					maxSlope = Math.Abs(negativeSlopes[j]);
					rightIndex = j;
				}
				j = checked(j + 1);
			}
			// The right-side block runs after the left-side block, so when both run, the Manning's
			// n read here replaces the one read for the left side.
			if (rightIndex >= 0)
			{
				m_gutterShapeTypeRightSideSlope = maxSlope;
				m_onGradeManningsN = Module1.gpkDrgNode_getSpreadSegmentNValue(pNode, rightIndex);
			}
		}

		public ValueType Point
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

		public double Elevation
		{
			get
			{
				return m_elevation;
			}
			set
			{
				m_elevation = value;
			}
		}

		public double ElevationOffset
		{
			get
			{
				return m_elevationOffset;
			}
			set
			{
				m_elevationOffset = value;
			}
		}

		public int ElevationEntryCode
		{
			get
			{
				return m_elevationOffsetType;
			}
			set
			{
				m_elevationOffsetType = value;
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

		/// <summary>
		/// Returns "" in place of null so callers can use the result without a null check; Chain,
		/// ReferenceSurface, Station, JobNumber and MessageKey follow the same rule.
		/// </summary>
		public string BottomLibraryDescription
		{
			get
			{
				string result;
				if (m_pBottomLibraryDescription == null)
				{
					result = "";
				}
				else
				{
					result = m_pBottomLibraryDescription;
				}
				return result;
			}
			set
			{
				m_pBottomLibraryDescription = value;
			}
		}

		public string BottomLibraryPayItem
		{
			get
			{
				string result;
				if (m_pBottomLibraryPayItem == null)
				{
					result = "";
				}
				else
				{
					result = m_pBottomLibraryPayItem;
				}
				return result;
			}
			set
			{
				m_pBottomLibraryPayItem = value;
			}
		}

		public string Chain
		{
			get
			{
				string result;
				if (m_pChain == null)
				{
					result = "";
				}
				else
				{
					result = m_pChain;
				}
				return result;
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
				string result;
				if (m_pReferenceSurface == null)
				{
					result = "";
				}
				else
				{
					result = m_pReferenceSurface;
				}
				return result;
			}
			set
			{
				m_pReferenceSurface = value;
			}
		}

		public string Station
		{
			get
			{
				string result;
				if (m_pStation == null)
				{
					result = "";
				}
				else
				{
					result = m_pStation;
				}
				return result;
			}
		}

		public string JobNumber
		{
			get
			{
				string result;
				if (m_pJobNumber == null)
				{
					result = "";
				}
				else
				{
					result = m_pJobNumber;
				}
				return result;
			}
		}

		public string MessageKey
		{
			get
			{
				string result;
				if (m_pMessage == null)
				{
					result = "";
				}
				else
				{
					result = m_pMessage;
				}
				return result;
			}
		}

		/// <summary>
		/// The U1 marshalling attributes on this and the other bool accessors make each value cross
		/// an interop boundary as a single byte.
		/// </summary>
		public bool UseBottomNode
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_bUseBottomNode;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_bUseBottomNode = value;
			}
		}

		public bool HasMessage
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_hasMessage;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_hasMessage = value;
			}
		}

		public double MaximumAllowableBypass
		{
			get
			{
				return m_MaximumAllowableBypass;
			}
			set
			{
				m_MaximumAllowableBypass = value;
			}
		}

		/// <summary>
		/// Maps the stored profile type onto the enum: 1 maps to 1 and anything else to 0. The
		/// setter normalises the same way, so assigning any value other than 1 stores 0.
		/// </summary>
		public Syrofen.Domain.StormSewer.InletLocation InletLocationType
		{
			get
			{
				return (Syrofen.Domain.StormSewer.InletLocation)(m_profileType == 1 ? 1 : 0);
			}
			set
			{
				if ((int)value == 1)
				{
					m_profileType = 1;
				}
				else
				{
					m_profileType = 0;
				}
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

		public bool HasMultipleSpreadWidth
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_hasMultipleSpreadWidth;
			}
		}

		public bool HasMultipleSpreadSlope
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_hasMultipleSpreadSlope;
			}
		}

		public bool HasUserDefinedTailwater
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_hasUserDefinedTailwater;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_hasUserDefinedTailwater = value;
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
		/// True only for a non-null, non-empty target name.
		/// </summary>
		public bool HasByPassTarget
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool flag;
				if (m_pBypassTarget != null && m_pBypassTarget != "")
				{
					flag = true;
				}
				else
				{
					flag = false;
				}
				return flag;
			}
		}

		/// <summary>
		/// Unlike the other string getters, this one returns the raw field, which may be null.
		/// </summary>
		public string ByPassTarget
		{
			get
			{
				return m_pBypassTarget;
			}
			set
			{
				m_pBypassTarget = value;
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

		public int GutterShape
		{
			get
			{
				return m_gutterShape;
			}
			set
			{
				m_gutterShape = value;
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

		public double MaximumGutterDepth
		{
			get
			{
				return m_maxGutterDepth;
			}
			set
			{
				m_maxGutterDepth = value;
			}
		}

		public double RotationAngle
		{
			get
			{
				return m_rotationAngle;
			}
			set
			{
				m_rotationAngle = value;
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

		public bool HasAdditionalArea
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_hasAdditionalArea;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_hasAdditionalArea = value;
			}
		}

		public double AdditionalArea
		{
			get
			{
				return m_additionalArea;
			}
			set
			{
				m_additionalArea = value;
			}
		}

		public bool HasAdditionalDischarge
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_hasAdditionalDischarge;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_hasAdditionalDischarge = value;
			}
		}

		public double AdditionalDischarge
		{
			get
			{
				return m_additionalDischarge;
			}
			set
			{
				m_additionalDischarge = value;
			}
		}

		public double CurbLength
		{
			get
			{
				return m_curbLength;
			}
		}

		public double SlotLength
		{
			get
			{
				return m_slotLength;
			}
		}

		public double GrateLength
		{
			get
			{
				return m_grateLength;
			}
		}

		public int TelreMexType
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

		public bool IsHeadwall
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_isHeadwall;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_isHeadwall = value;
			}
		}

		public bool HasDrop
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_hasDrop;
			}
			[param: MarshalAs(UnmanagedType.U1)]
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

		public bool MatchCrowns
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_matchCrowns;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_matchCrowns = value;
			}
		}

		public bool DisableInletCalculation
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_disableInletCalc;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_disableInletCalc = value;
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

		public int BoundaryType
		{
			get
			{
				return m_boundaryType;
			}
			set
			{
				m_boundaryType = value;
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

		public double GutterShapeTypeRightSideSlope
		{
			get
			{
				return m_gutterShapeTypeRightSideSlope;
			}
			set
			{
				m_gutterShapeTypeRightSideSlope = value;
			}
		}

		public double GutterShapeTypeLeftSideSlope
		{
			get
			{
				return m_gutterShapeTypeLeftSideSlope;
			}
			set
			{
				m_gutterShapeTypeLeftSideSlope = value;
			}
		}

		public int DomainElementTypeId
		{
			get
			{
				return m_domainElementTypeId;
			}
			set
			{
				m_domainElementTypeId = value;
			}
		}

		/// <summary>
		/// Returns the node's own list rather than a copy, so any changes a caller makes are stored
		/// on the node.
		/// </summary>
		public IList<double> SpreadCrossSectionWidth
		{
			get
			{
				return m_listSpreadCrossSectionWidth;
			}
		}

		public IList<double> SpreadCrossSectionSlope
		{
			get
			{
				return m_listSpreadCrossSectionSlope;
			}
		}

		public double PercentageSlopeLeft
		{
			get
			{
				return m_percentageSlopeLeft;
			}
			set
			{
				m_percentageSlopeLeft = value;
			}
		}

		public double PercentageSlopeRight
		{
			get
			{
				return m_percentageSlopeRight;
			}
			set
			{
				m_percentageSlopeRight = value;
			}
		}

		public double PercentageDischargeLeft
		{
			get
			{
				return m_percentageDischargeLeft;
			}
			set
			{
				m_percentageDischargeLeft = value;
			}
		}

		public double PercentageDischargeRight
		{
			get
			{
				return m_percentageDischargeRight;
			}
			set
			{
				m_percentageDischargeRight = value;
			}
		}
	}
}
