/*
 * Builds a pump curve through a shutoff point, a design point and a maximum operating point.
 * InitializeData reads the three points in feet and ft³/s. For design-point definitions with
 * AutoComputeFields on, it replaces the shutoff and maximum operating values with ones derived
 * from the design point. Validate then requires the points to fall in order, the coefficients fit
 * H = a - b·Q^c through all three, and the base class samples that curve from zero head up to the
 * shutoff head.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	public class PumpDefinitionDesignPointCalculator : PumpDefinitionCalculatorBase, IPumpDefinitionDesignPointCalculator
	{


		public PumpDefinitionDesignPointCalculator(ISupportElementManager pumpDefinitionManager): base(pumpDefinitionManager)
		{
		}


		public double ShutoffHead	{get {return m_doubleShutoffHead;}			set {m_doubleShutoffHead=value;}}
		public double DesignFlow	{get {return m_doubleDesignFlow;}			set {m_doubleDesignFlow=value;}}
		public double DesignHead	{get {return m_doubleDesignHead;}			set {m_doubleDesignHead=value;}}
		public double MaxOperatingHead {get {return m_doubleMaxOperatingHead;}	set {m_doubleMaxOperatingHead=value;}}
		public double MaxOperatingFlow {get {return m_doubleMaxOperatingFlow;}	set {m_doubleMaxOperatingFlow=value;}}




		protected override void InitializeData(int id, ICollectionFieldListManager cflm)
		{
			try 
			{
				
				// Cleared first, so that an exception from any field read leaves the data invalid
				// and Compute skips the curve.
				m_boolIsDataValid = false;
				
				ShutoffHead = ShutoffHeadField.GetDoubleValue(id);
				DesignFlow = DesignFlowField.GetDoubleValue(id);
				DesignHead = DesignHeadField.GetDoubleValue(id);
				MaxOperatingHead = MaxOperatingHeadField.GetDoubleValue(id);
				MaxOperatingFlow = MaxOperatingFlowField.GetDoubleValue(id);
		
				// The derived shutoff head is 4/3 of the design head, the maximum flow is twice
				// the design flow, and the maximum operating head is 0. For example, a design
				// point of 90 ft at 2 ft³/s gives a shutoff of 120 ft and a maximum operating
				// point of 0 ft at 4 ft³/s.
				if(((PumpDefinitionTypeEnum) PumpDefinitionTypeField.GetValue(id)) == PumpDefinitionTypeEnum.DesignPointType && AutoComputeFields)
				{
					double h2 = 1.0/3;
					double headMultiplier = 1 + h2;

					ShutoffHead = DesignHead * headMultiplier;

					MaxOperatingFlow = (DesignFlow * 2);
					MaxOperatingHead = 0;
				}

				m_boolIsDataValid = true;
			}
			catch
			{
				m_boolIsDataValid = false;
			}
		}


		protected override bool Validate(int id)
		{
			// This ordering keeps both logarithm ratios in ComputeCCoefficient above 1, so c comes
			// out positive and finite.
			if(DesignFlow > 0 && DesignHead < ShutoffHead && MaxOperatingHead < DesignHead && MaxOperatingFlow > DesignFlow)
			{
				return true;
			}

			return false;
		}

		protected override bool ComputePumpCurveImpl(int id,  bool invert, ICollectionFieldListManager cflm)
		{
			// The default range runs from zero head to the shutoff head.
			return ComputePumpCurveImpl(id, invert, 0, ShutoffHead, cflm);
		}

		protected override bool ComputePumpCurveImpl(int id,  bool invert, double minHead, double maxHead, ICollectionFieldListManager cflm)
		{
			double increment = ((double)maxHead - minHead)/NumberOfPoints;
			bool success = false;


			ComputeCoefficients();
			if(CoefficientsComputed)
			{
				// The increment is (maxHead-minHead)/NumberOfPoints, which is 120/200 = 0.6 in the
				// example above.
				success = ComputeGenericPumpCurve(minHead, maxHead, increment, NumberOfPoints, invert);
			}
			else
			{
				success = false;
			}

			return success;
		}


		/// <summary>
		/// ComputeACoefficient.
		/// </summary>
		protected override void ComputeACoefficient()
		{
			// a is the shutoff head, that is, the head at zero flow.
			a=ShutoffHead;
		}

		/// <summary>
		/// ComputeBCoefficient.
		/// </summary>
		protected override void ComputeBCoefficient()
		{
			// Forces the curve through the design point, so it must run after the C step.
			// Continuing the example, b = 30/2² = 7.5.
			b = (a-DesignHead)/Math.Pow(DesignFlow, c);
		}

		/// <summary>
		/// ComputeCCoefficient.
		/// </summary>
		protected override void ComputeCCoefficient()
		{
			// Derives c from the ratio of head drops below shutoff and the ratio of flows between
			// the two points. For example, log10(120/30)/log10(4/2) = 2, giving H = 120 - 7.5·Q²,
			// which passes through 0 ft at 4 ft³/s.
			double tempDbldY=(a-MaxOperatingHead)/(a-DesignHead);
			double tempDblLogY1=Math.Log10(tempDbldY);
			double tempDblX=MaxOperatingFlow/DesignFlow;
			double tempDblLogX1=Math.Log10(tempDblX);
			c= tempDblLogY1/tempDblLogX1;
		}


		
		/// <summary>
		/// ComputeMaximumFlow
		/// </summary>
		protected override double ComputeMaximumFlow(int id)
		{
			// Builds a curve for id when none exists yet.
			if(FlowField == null)
			{
				//Safeguard.
				Compute(id, null);
			}
			
			IField fieldType = PumpDefinitionManager.SupportElementField("PumpEfficiencyType");
			PumpEfficiencyTypeEnum type = (PumpEfficiencyTypeEnum)fieldType.GetValue(id);

			IField fieldHasUserDefinedBestEfficiencyMaxFlow = PumpDefinitionManager.SupportElementField("IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow");
			// A user-defined best-efficiency maximum flow, read in cubic feet per second, takes precedence over the
			// curve's last flow.
			if((bool)fieldHasUserDefinedBestEfficiencyMaxFlow.GetValue(id))
			{
				IUnitizedField fieldUserDefinedBestEfficiencyMaxFlow = (IUnitizedField)PumpDefinitionManager.SupportElementField("IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow");
				fieldUserDefinedBestEfficiencyMaxFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

				return fieldUserDefinedBestEfficiencyMaxFlow.GetDoubleValue(id);
			}

			// Otherwise the result is the last stored flow, which for an uninverted curve is the
			// flow at the lowest head.
			return FlowField.GetFlow()[FlowField.GetFlow().Length-1];
		}



		#region Properties
		
		protected IField PumpDefinitionTypeField
		{
			get
			{
				// Cached separately from the base class's PumpDefinitionType lookup, although both
				// read the same field.
				if(m_fieldPumpDefinitionType == null)
				{
					m_fieldPumpDefinitionType = PumpDefinitionManager.SupportElementField("PumpDefinitionType");
				}
				return m_fieldPumpDefinitionType;
			}
		}


		protected IUnitizedField ShutoffHeadField
		{
			get
			{
				if(m_fieldShutoffHead == null)
				{
		            m_fieldShutoffHead=(IUnitizedField)PumpDefinitionManager.SupportElementField("ShutoffHead");
					// Working units are fixed when each field is first fetched, so all heads are
					// in feet and all flows in ft³/s.
					m_fieldShutoffHead.WorkingUnitIndex=UnitConversionManager.UnitIndex.Feet;
				}
				return m_fieldShutoffHead;
			}
		}
		
		protected IUnitizedField DesignFlowField
		{
			get
			{
				if(m_fieldDesignFlow == null)
				{
		            m_fieldDesignFlow=(IUnitizedField)PumpDefinitionManager.SupportElementField("DesignDischarge");
					m_fieldDesignFlow.WorkingUnitIndex=UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				}
				return m_fieldDesignFlow;
			}
		}
		
		protected IUnitizedField DesignHeadField
		{
			get
			{
				if(m_fieldDesignHead == null)
				{
		            m_fieldDesignHead=(IUnitizedField)PumpDefinitionManager.SupportElementField("DesignHead");
					m_fieldDesignHead.WorkingUnitIndex=UnitConversionManager.UnitIndex.Feet;
				}
				return m_fieldDesignHead;
			}
		}

		protected IUnitizedField OperatingFlowField
		{
			get
			{
				if(m_fieldOperatingFlow == null)
				{
					// Reads the same underlying field as MaxOperatingFlowField.
					m_fieldOperatingFlow=(IUnitizedField)PumpDefinitionManager.SupportElementField("MaxOperatingDischarge");
					m_fieldOperatingFlow.WorkingUnitIndex=UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				}
				return m_fieldOperatingFlow;			
			}
		}
		
		protected IUnitizedField MaxOperatingHeadField
		{
			get
			{
				if(m_fieldOperatingHead == null)
				{
					m_fieldOperatingHead=(IUnitizedField)PumpDefinitionManager.SupportElementField("MaxOperatingHead");
					m_fieldOperatingHead.WorkingUnitIndex=UnitConversionManager.UnitIndex.Feet;
				}
				return m_fieldOperatingHead;				
			}
		}

		
		protected IUnitizedField MaxOperatingFlowField
		{
			get
			{
				if(m_fieldMaxOperatinFlow == null)
				{
					m_fieldMaxOperatinFlow = (IUnitizedField)PumpDefinitionManager.SupportElementField("MaxOperatingDischarge");
					m_fieldMaxOperatinFlow.WorkingUnitIndex=UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				}
				return m_fieldMaxOperatinFlow;
			}
		}

		protected override bool IsDataValid
		{
			get
			{
				// Reflects the outcome of the last InitializeData call.
				return m_boolIsDataValid;
			}
		}
		#endregion

		#region Fields
			private double m_doubleShutoffHead;
			private double m_doubleDesignFlow;
			private double m_doubleDesignHead;
			private double m_doubleMaxOperatingHead;
			private double m_doubleMaxOperatingFlow;


			private IUnitizedField	m_fieldShutoffHead = null; 
			private IUnitizedField	m_fieldDesignFlow = null; 
			private IUnitizedField	m_fieldDesignHead = null;
			private IUnitizedField	m_fieldOperatingFlow = null;
			private IUnitizedField	m_fieldOperatingHead = null;
			private IUnitizedField	m_fieldMaxOperatinFlow = null;
			
			protected bool m_boolIsDataValid;
			private IField m_fieldPumpDefinitionType;
		#endregion

	}
}
