/*
 * Holds one node's state in the sewer network: local and accumulated flows, volumes, populations,
 * unit-load and pattern-load lists, diversion links, pond and extended-period arrays, and H2S
 * concentrations. Each property reads or writes one backing field directly, with no validation,
 * conversion or recalculation, so keeping related values consistent is up to callers. Numeric
 * fields start at zero and booleans at false. Apart from the two diversion index lists, which
 * start empty, every array and list starts null and must be assigned before it is indexed.
 */
using System;
using System.Collections;

namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// Built with the implicit parameterless constructor, so the field initializers are the only
	/// setup a new node gets.
	/// </summary>
	public class GVFSewerNode
	{
		/// <summary>
		/// Label and HmiID are stored exactly as given; nothing here checks that they are unique.
		/// </summary>
		private string m_Label;
		private int m_HmiID;
		/// <summary>
		/// Plain and System-prefixed totals are separate fields, and setting one never updates the
		/// other.
		/// </summary>
		private double m_TotalFlow = 0.0;
		private double m_SystemTotalFlow = 0.0;
		private double m_KnownFlow = 0.0;
		private double m_SystemKnownFlow = 0.0;

		// additional flow
		private double m_AdditionalFlow = 0;
		private double m_SystemAdditionalFlow = 0;

		/// <summary>
		/// Dry-weather and wet-weather flows and their System counterparts, all zero until
		/// assigned.
		/// </summary>
		private double m_DWFlow = 0;
		private double m_SystemDWFlow = 0;
		private double m_WWFlow = 0;
		private double m_FixedFlow = 0;
		private double m_SystemWWFlow = 0;
		/// <summary>
		/// Each pumped-flow component has its own field; nothing here sums the components into
		/// m_PumpedFlow.
		/// </summary>
		private double m_PumpedFlow = 0;
		private double m_PumpedDWFlow = 0;
		private double m_PumpedWWFlow = 0;                
		private double m_PumpedKnownFlow = 0;
		private double m_PumpedInfiltration = 0;
		private double m_PumpedAdditionalInfiltration = 0;
		private double m_SystemPumpedFlow = 0;
		private double m_SystemAdditionalInfiltration = 0;
		private double m_InfiltrationFlow = 0;
     
		/// <summary>
		/// Volume totals kept separate from the rate fields above; no conversion between rate and
		/// volume happens here.
		/// </summary>
		private double m_TotalOutVolume=0;
		private double m_DivOutVolume=0;
		private double m_InFlowVolume=0;

		/// <summary>
		/// Hydrograph count and index start at 0 and are plain ints with no range check against any
		/// list.
		/// </summary>
		private int m_NumHydograph = 0;
		private int m_HydrographIndex = 0;

		//  INSERT Iran DIVERSION
		private bool m_HasDiversionOut;

		/// <summary>
		/// Initialized explicitly, unlike m_HasDiversionOut, but both flags start false.
		/// </summary>
		private bool m_HasDiversionIn = false;

		//  INSERT NODE PUMP 1.0
		private bool m_HasPumpedFlow = false;

		private bool m_IsPond = false;

		/// <summary>
		/// The diversion flow values have no initializer, so they start at 0.0.
		/// </summary>
		private double m_DiversionFlowOut;

		private double m_DiversionFlowIn;

		private double m_DivFlowFromOther;

		private double m_DiversionFlowInFixed;

		/// <summary>
		/// Stored exactly as set; no range such as 0 to 1 is enforced here.
		/// </summary>
		private double m_DiversionOutRat;

		private double m_SystemDiversionFlowIn;

		private double m_ServiceArea;

		private double m_SystemServiceArea;

		//  INSERT Population
		private double m_Population;

		private double m_PumpedPopulation;

		private double m_AdjustedPopulation;

		private double m_SystemPopulation;

		/// <summary>
		/// Read and written only through the SystemSteadyPumpedPopulation property, whose name
		/// differs from this field's.
		/// </summary>
		private double m_SystemPumpedPopulation;

		private double m_SystemAdjustedPopulation;

		//  INSERT Unit Flow
		private double m_SystemTotalUnitFlow = 0.0; // start at zero

		private double m_SystemTotalUnitFlowBase = 0.0; // start at zero

		/// <summary>
		/// Has no initializer, so like the two fields above it starts at 0.0.
		/// </summary>
		private double m_LocalUnitFlow;

		// Infiltration Here
		private double m_SystemInfiltration;

		private double m_SystemTotalInfiltration;

		/// <summary>
		/// Starts at 0.0 and stays there until a caller assigns it.
		/// </summary>
		private double m_PressureInSteadyFlow = 0.0;

		/// <summary>
		/// The unit arrays start null. Their lengths are whatever the assigned arrays have, and
		/// nothing here keeps the arrays equal in length across fields.
		/// </summary>
		private double[] m_UnitPeakingFactor;

		private double[] m_SystemUnitFlow;

		private double[] m_UnitCount;

		private double[] m_SystemUnitCount;

		private double[] m_UnitBaseFlow;

		private double[] m_SystemUnitBaseFlow;

		private double[] m_SystemPumpedUnitBaseFlow;

		private double[] m_SystemPumpedUnitCount;

		/// <summary>
		/// Null until assigned. H2SConcentration returns this same array instance, so writes into
		/// it through the property change the node's data.
		/// </summary>
		private double[] m_H2SConcentration;

		//  INSERT Single HA
		private ArrayList m_TotalSystemFlow;

		/// <summary>
		/// The ArrayList fields from here on hold untyped items; numeric values are boxed and must
		/// be cast back by readers.
		/// </summary>
		private ArrayList m_PressureInHydrograph;

		//  INSERT Multiple HA
		private ArrayList m_UnitLoadID;

		private ArrayList m_UnitLoadCount;

		private ArrayList m_UnitLoadPatternIndex;

		private ArrayList m_UnitLoadPatternID;

		private ArrayList m_PatternLoadPatternID;

		private ArrayList m_PatternLoadPatternIndex;

		private ArrayList m_PatternLoadBaseFlow;

		//  INSERT Iran DIVERSION
		private ArrayList m_DiversionOutIndex = new ArrayList();

		/// <summary>
		/// Only the two diversion index lists are created with the node. Add calls on them work at
		/// once, while the other lists need to be assigned first.
		/// </summary>
		private ArrayList m_DiversionInIndex = new ArrayList();

		//  INSERT NODE PUMP 1.0
		private ArrayList m_EPSPumpFlow = null;

		//  INSERT Hydrograph Table
		private System.Collections.IList m_InputHydrographList;

		// EPS for POND        
		private double[] m_PondInFlow;

		/// <summary>
		/// The pond inflow and outflow arrays both start null.
		/// </summary>
		private double[] m_PondOutFlow;

		//  INSERT EPS for NODE
		private double[] m_EPSInflow;

		/// <summary>
		/// Null until assigned; its length is set by whoever assigns it.
		/// </summary>
		private double[] m_EPSSystemFlow;

		private double[] m_EPSFixedFlow;

		private double[] m_EPSDivOutFlow;


		/// <summary>
		/// The array and list properties below return references rather than copies, so callers
		/// share storage with the node.
		/// </summary>
		public string Label
		{
			get
			{
				return m_Label;
			}
			set
			{
				m_Label = value;
			}
		}
		public int HmiID
		{
			get
			{
				return m_HmiID;
			}
			set
			{
				m_HmiID = value;
			}
		}
		public double TotalFlow
		{
			get
			{
				return m_TotalFlow;
			}
			set
			{
				m_TotalFlow = value;
			}
		}
		public double SystemTotalFlow
		{
			get
			{
				return m_SystemTotalFlow;
			}
			set
			{
				m_SystemTotalFlow = value;
			}
		}
		public double KnownFlow
		{
			get
			{
				return m_KnownFlow;
			}
			set
			{
				m_KnownFlow = value;
			}
		}
		public double AdditionalFlow
		{
			get
			{
				return m_AdditionalFlow;
			}
			set
			{
				m_AdditionalFlow = value;
			}
		}
		public double SystemAdditionalFlow
		{
			get
			{
				return m_SystemAdditionalFlow;
			}
			set
			{
				m_SystemAdditionalFlow = value;
			}
		}
		public double InFlowVolume
		{
			get
			{
				return m_InFlowVolume;
			}
			set
			{
				m_InFlowVolume = value;
			}
		}
		public double TotalOutVolume
		{
			get
			{
				return m_TotalOutVolume;
			}
			set
			{
				m_TotalOutVolume = value;
			}
		}
		public double DivOutVolume
		{
			get
			{
				return m_DivOutVolume;
			}
			set
			{
				m_DivOutVolume = value;
			}
		}
		public double SystemKnownFlow
		{
			get
			{
				return m_SystemKnownFlow;
			}
			set
			{
				m_SystemKnownFlow = value;
			}
		}
		public double DWFlow
		{
			get
			{
				return m_DWFlow;
			}
			set
			{
				m_DWFlow = value;
			}
		}
		public double SystemDWFlow
		{
			get
			{
				return m_SystemDWFlow;
			}
			set
			{
				m_SystemDWFlow = value;
			}
		}
		public double WWFlow
		{
			get
			{
				return m_WWFlow;
			}
			set
			{
				m_WWFlow = value;
			}
		}
		public double SystemWWFlow
		{
			get
			{
				return m_SystemWWFlow;
			}
			set
			{
				m_SystemWWFlow = value;
			}
		}
		public double FixedFlow
		{
			get
			{
				return m_FixedFlow;
			}
			set
			{
				m_FixedFlow = value;
			}
		}
		public double SystemPumpedFlow
		{
			get
			{
				return m_SystemPumpedFlow;
			}
			set
			{
				m_SystemPumpedFlow = value;
			}
		}
		public double PumpedFlow
		{
			get
			{
				return m_PumpedFlow;
			}
			set
			{
				m_PumpedFlow = value;
			}
		}
		public double PumpedDWFlow
		{
			get
			{
				return m_PumpedDWFlow;
			}
			set
			{
				m_PumpedDWFlow = value;
			}
		}
		public double PumpedWWFlow
		{
			get
			{
				return m_PumpedWWFlow;
			}
			set
			{
				m_PumpedWWFlow = value;
			}
		}
		public double PumpedInfiltration
		{
			get
			{
				return m_PumpedInfiltration;
			}
			set
			{
				m_PumpedInfiltration = value;
			}
		}
		public double PumpedAdditionalInfiltration
		{
			get
			{
				return m_PumpedAdditionalInfiltration;
			}
			set
			{
				m_PumpedAdditionalInfiltration = value;
			}
		}
		public double PumpedKnownFlow
		{
			get
			{
				return m_PumpedKnownFlow;
			}
			set
			{
				m_PumpedKnownFlow = value;
			}
		}
		public double InfiltrationFlow
		{
			get
			{
				return m_InfiltrationFlow;
			}
			set
			{
				m_InfiltrationFlow = value;
			}
		}
		public double SystemTotalUnitFlow
		{
			get
			{
				return m_SystemTotalUnitFlow;
			}
			set
			{
				m_SystemTotalUnitFlow = value;
			}
		}
		public double SystemTotalUnitFlowBase
		{
			get
			{
				return m_SystemTotalUnitFlowBase;
			}
			set
			{
				m_SystemTotalUnitFlowBase = value;
			}
		}

		public double LocalUnitFlow
		{
			get
			{
				return m_LocalUnitFlow;
			}
			set
			{
				m_LocalUnitFlow = value;
			}
		}

		public int NumHydograph
		{
			get
			{
				return m_NumHydograph;
			}
			set
			{
				m_NumHydograph = value;
			}
		}

		public int HydrographIndex
		{
			get
			{
				return m_HydrographIndex;
			}
			set
			{
				m_HydrographIndex = value;
			}
		}

		/// <summary>
		/// Independent of the pumped flow values: setting a pumped flow does not set this flag.
		/// </summary>
		public bool HasPumpedFlow
		{
			get
			{
				return m_HasPumpedFlow;
			}
			set
			{
				m_HasPumpedFlow = value;
			}
		}

		/// <summary>
		/// Independent of DiversionFlowOut and DiversionOutIndex; none of them updates the others.
		/// </summary>
		public bool HasDiversionOut
		{
			get
			{
				return m_HasDiversionOut;
			}
			set
			{
				m_HasDiversionOut = value;
			}
		}

		/// <summary>
		/// Setting this does not allocate PondInFlow or PondOutFlow; those arrays must be assigned
		/// separately.
		/// </summary>
		public bool IsPond
		{
			get
			{
				return m_IsPond;
			}
			set
			{
				m_IsPond = value;
			}
		}

		public bool HasDiversionIn
		{
			get
			{
				return m_HasDiversionIn;
			}
			set
			{
				m_HasDiversionIn = value;
			}
		}

		public double DiversionFlowOut
		{
			get
			{
				return m_DiversionFlowOut;
			}
			set
			{
				m_DiversionFlowOut = value;
			}
		}

		public double DiversionFlowIn
		{
			get
			{
				return m_DiversionFlowIn;
			}
			set
			{
				m_DiversionFlowIn = value;
			}
		}

		public double DivFlowFromOther
		{
			get
			{
				return m_DivFlowFromOther;
			}
			set
			{
				m_DivFlowFromOther = value;
			}
		}

		public double DiversionFlowInFixed
		{
			get
			{
				return m_DiversionFlowInFixed;
			}
			set
			{
				m_DiversionFlowInFixed = value;
			}
		}

		public double DiversionOutRat
		{
			get
			{
				return m_DiversionOutRat;
			}
			set
			{
				m_DiversionOutRat = value;
			}
		}

		public double SystemDiversionFlowIn
		{
			get
			{
				return m_SystemDiversionFlowIn;
			}
			set
			{
				m_SystemDiversionFlowIn = value;
			}
		}

		public double ServiceArea
		{
			get
			{
				return m_ServiceArea;
			}
			set
			{
				m_ServiceArea = value;
			}
		}

		public double SystemServiceArea
		{
			get
			{
				return m_SystemServiceArea;
			}
			set
			{
				m_SystemServiceArea = value;
			}
		}

		public double PressureInSteadyFlow
		{
			get
			{
				return m_PressureInSteadyFlow;
			}
			set
			{
				m_PressureInSteadyFlow = value;
			}
		}

		public double Population
		{
			get
			{
				return m_Population;
			}
			set
			{
				m_Population = value;
			}
		}

		public double PumpedPopulation
		{
			get
			{
				return m_PumpedPopulation;
			}
			set
			{
				m_PumpedPopulation = value;
			}
		}

		/// <summary>
		/// The property name differs from its field: this is the only accessor for
		/// m_SystemPumpedPopulation.
		/// </summary>
		public double SystemSteadyPumpedPopulation
		{
			get
			{
				return m_SystemPumpedPopulation;
			}
			set
			{
				m_SystemPumpedPopulation = value;
			}
		}

		public double AdjustedPopulation
		{
			get
			{
				return m_AdjustedPopulation;
			}
			set
			{
				m_AdjustedPopulation = value;
			}
		}

		public double SystemPopulation
		{
			get
			{
				return m_SystemPopulation;
			}
			set
			{
				m_SystemPopulation = value;
			}
		}

		public double SystemAdjustedPopulation
		{
			get
			{
				return m_SystemAdjustedPopulation;
			}
			set
			{
				m_SystemAdjustedPopulation = value;
			}
		}

		public double SystemInfiltration
		{
			get
			{
				return m_SystemInfiltration;
			}
			set
			{
				m_SystemInfiltration = value;
			}
		}

		public double SystemAdditionalInfiltration
		{
			get
			{
				return m_SystemAdditionalInfiltration;
			}
			set
			{
				m_SystemAdditionalInfiltration = value;
			}
		}

		public double SystemTotalInfiltration
		{
			get
			{
				return m_SystemTotalInfiltration;
			}
			set
			{
				m_SystemTotalInfiltration = value;
			}
		}

		/// <summary>
		/// Setting any array property replaces the reference; the old array's contents are not
		/// carried into the new one.
		/// </summary>
		public double[] SystemUnitFlow
		{
			get
			{
				return m_SystemUnitFlow;
			}
			set
			{
				m_SystemUnitFlow = value;
			}
		}

		public double[] UnitPeakingFactor
		{
			get
			{
				return m_UnitPeakingFactor;
			}
			set
			{
				m_UnitPeakingFactor = value;
			}
		}

		public double[] UnitCount
		{
			get
			{
				return m_UnitCount;
			}
			set
			{
				m_UnitCount = value;
			}
		}

		public double[] SystemUnitCount
		{
			get
			{
				return m_SystemUnitCount;
			}
			set
			{
				m_SystemUnitCount = value;
			}
		}

		public double[] UnitBaseFlow
		{
			get
			{
				return m_UnitBaseFlow;
			}
			set
			{
				m_UnitBaseFlow = value;
			}
		}

		public double[] SystemUnitBaseFlow
		{
			get
			{
				return m_SystemUnitBaseFlow;
			}
			set
			{
				m_SystemUnitBaseFlow = value;
			}
		}

		public double[] SystemPumpedUnitCount
		{
			get
			{
				return m_SystemPumpedUnitCount;
			}
			set
			{
				m_SystemPumpedUnitCount = value;
			}
		}

		public double[] SystemPumpedUnitBaseFlow
		{
			get
			{
				return m_SystemPumpedUnitBaseFlow;
			}
			set
			{
				m_SystemPumpedUnitBaseFlow = value;
			}
		}

		/// <summary>
		/// An ArrayList, unlike the double SystemTotalFlow property; the two are unrelated fields.
		/// </summary>
		public ArrayList TotalSystemFlow
		{
			get
			{
				return m_TotalSystemFlow;
			}
			set
			{
				m_TotalSystemFlow = value;
			}
		}

		public ArrayList PressureInHydrograph
		{
			get
			{
				return m_PressureInHydrograph;
			}
			set
			{
				m_PressureInHydrograph = value;
			}
		}

		public ArrayList UnitLoadID
		{
			get
			{
				return m_UnitLoadID;
			}
			set
			{
				m_UnitLoadID = value;
			}
		}

		public ArrayList UnitLoadCount
		{
			get
			{
				return m_UnitLoadCount;
			}
			set
			{
				m_UnitLoadCount = value;
			}
		}

		public ArrayList UnitLoadPatternIndex
		{
			get
			{
				return m_UnitLoadPatternIndex;
			}
			set
			{
				m_UnitLoadPatternIndex = value;
			}
		}

		public ArrayList UnitLoadPatternID
		{
			get
			{
				return m_UnitLoadPatternID;
			}
			set
			{
				m_UnitLoadPatternID = value;
			}
		}

		public ArrayList PatternLoadPatternID
		{
			get
			{
				return m_PatternLoadPatternID;
			}
			set
			{
				m_PatternLoadPatternID = value;
			}
		}

		public ArrayList PatternLoadPatternIndex
		{
			get
			{
				return m_PatternLoadPatternIndex;
			}
			set
			{
				m_PatternLoadPatternIndex = value;
			}
		}

		public ArrayList PatternLoadBaseFlow
		{
			get
			{
				return m_PatternLoadBaseFlow;
			}
			set
			{
				m_PatternLoadBaseFlow = value;
			}
		}

		public double[] PondInFlow
		{
			get
			{
				return m_PondInFlow;
			}
			set
			{
				m_PondInFlow = value;
			}
		}

		public double[] PondOutFlow
		{
			get
			{
				return m_PondOutFlow;
			}
			set
			{
				m_PondOutFlow = value;
			}
		}
		// EPS Output Results
		public double[] EPSInflow
		{
			get
			{
				return m_EPSInflow;
			}
			set
			{
				m_EPSInflow = value;
			}
		}

		public double[] EPSSystemFlow
		{
			get
			{
				return m_EPSSystemFlow;
			}
			set
			{
				m_EPSSystemFlow = value;
			}
		}

		public double[] EPSFixedFlow
		{
			get
			{
				return m_EPSFixedFlow;
			}
			set
			{
				m_EPSFixedFlow = value;
			}
		}

		public double[] EPSDivOutFlow
		{
			get
			{
				return m_EPSDivOutFlow;
			}
			set
			{
				m_EPSDivOutFlow = value;
			}
		}

		public double[] H2SConcentration
		{
			get
			{
				return m_H2SConcentration;
			}
			set
			{
				m_H2SConcentration = value;
			}
		}

		/// <summary>
		/// The setter can replace the initial empty list, including with null, after which reading
		/// this property returns null.
		/// </summary>
		public ArrayList DiversionOutIndex
		{
			get
			{
				return m_DiversionOutIndex;
			}
			set
			{
				m_DiversionOutIndex = value;
			}
		}

		public ArrayList DiversionInIndex
		{
			get
			{
				return m_DiversionInIndex;
			}
			set
			{
				m_DiversionInIndex = value;
			}
		}

		/// <summary>
		/// Starts null explicitly, unlike the two diversion index lists.
		/// </summary>
		public ArrayList EPSPumpFlow
		{
			get
			{
				return m_EPSPumpFlow;
			}
			set
			{
				m_EPSPumpFlow = value;
			}
		}

		/// <summary>
		/// Typed as IList rather than ArrayList, so any IList implementation can be assigned.
		/// </summary>
		public System.Collections.IList InputHydrographList
		{
			get
			{
				return m_InputHydrographList;
			}
			set
			{
				m_InputHydrographList = value;
			}
		}
	}
}
