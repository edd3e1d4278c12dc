using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	/// <summary>
	/// Models efficiency as two parabolas that meet at the best efficiency point: one rising from
	/// zero flow to Qbep, one falling from Qbep to maxFlow.
	/// </summary>
	public class EfficiencyCurveBestPointCalculator : EfficiencyCurveCalculatorBase
	{
		public EfficiencyCurveBestPointCalculator(ISupportElementManager pumpDefinitionManager) : base(pumpDefinitionManager) {}

		protected override double ComputePumpCurveEfficiencyImp(int id, double minFlow, double maxFlow, double relativeSpeed, double adjustedFlow)
		{
			m_intId = id;
			
			if (!EfficiencyCurveComputed)
			{
				Compute(id, minFlow , maxFlow);
			}

			double computedEfficiency;
			// At flow <= Qbep the rising parabola applies; it gives 0 at zero flow and E_Qbep at
			// Qbep.
			if(adjustedFlow <= Qbep ) 
			{
				computedEfficiency = a1 * Math.Pow(adjustedFlow,2) + b1 * adjustedFlow + c1;
			}
			else
			{
				// The falling branch is measured backwards from maxFlow, so efficiency reaches 0
				// at maxFlow and E_Qbep at maxFlow - Qdelta = Qbep.
				double adjustedQbep = maxFlow - adjustedFlow;
				computedEfficiency = a2 * Math.Pow(adjustedQbep,2) + b2 * adjustedQbep + c2;
			}
			
			// A zero Qbep or zero Qdelta makes the coefficients divide by zero; a NaN result is
			// returned as 0 efficiency.
			if(Double.IsNaN(computedEfficiency))
			{
				computedEfficiency = 0;
			}
			return computedEfficiency;
		}
		protected override bool ComputeImpl(int id, double minFlow, double maxFlow)
		{
			// Efficiency is read in percent and flow in cubic feet per second, matching the working
			// units set on the lazily created fields.
			m_doubleE_Qbep = E_QbepField.GetDoubleValue(id);
			m_doubleQBep = QbepField.GetDoubleValue(id);
			return ComputeImpl(id,minFlow,maxFlow,E_Qbep,Qbep);
		}

		protected override bool ComputeImpl(int id, double minFlow, double maxFlow, double adjustedEfficiency, double adjustedFlow)
		{
			m_intId = id;

			bool computeResult = false;

			m_doubleE_Qbep = adjustedEfficiency;
			m_doubleQBep = adjustedFlow;
			double flow = adjustedFlow;
			// Half of the points go to each branch; with the default 100 points, 50 span 0..Qbep
			// and 50 span Qbep..maxFlow.
			int halfField = NumberOfPoints / 2;

			// A negative best efficiency flow leaves the curve uncomputed and the previous graph
			// fields untouched.
			if (flow < 0)
			{
				return false;
			}
			try
			{
				
				// Qdelta must be set before the second coefficients are computed, because they
				// divide by it.
				ComputeCoefficientsLessQbep();
				ComputeQDelta(maxFlow);
				ComputeCoefficientsGreaterQbep();

				int totalPoints = halfField + 1;
				// When Qbep lies beyond maxFlow only the rising branch is built, so the arrays
				// hold halfField + 1 points.
				if(flow <= maxFlow)
				{
					totalPoints = NumberOfPoints + 1;
				}
				FlowField= new EfficiencyFlowGraphField(totalPoints);
				EfficiencyField= new EfficiencyGraphField(totalPoints);
            

				double[] flows = new double[totalPoints];
				double[] efficiencies = new double[totalPoints];

				flows[0] = 0;
				efficiencies[0] = 0;

				FlowField.SetValue(1, 0d);
				EfficiencyField.SetValue(1, 0d);

				int startCalcIndex = 1;
				// For a zero Qbep the step would be 0 and the parabola NaN, so the second point is
				// placed at zero flow with the best efficiency.
				if (flow == 0)
				{
					flows[1] = 0;
					efficiencies[1] = E_Qbep;
					startCalcIndex = 2;
				}
				for(int i = startCalcIndex; i <= halfField; i++)
				{
					
					// Example: Qbep 500 and halfField 50 give steps of 10, so flows[50] is 500.
					flows[i] = flows[i-1] + flow / halfField;
					efficiencies[i] = a1 * Math.Pow(flows[i],2) + b1 * flows[i] + c1 ;

					if (Double.IsNaN(efficiencies[i]))
					{
						efficiencies[i] = E_Qbep;
					}
					FlowField.SetValue(i + 1, flows[i]);
					EfficiencyField.SetValue(i + 1, efficiencies[i]);
				}

				// Example: maxFlow 800 and Qbep 500 give Qdelta 300 and steps of 6, ending at
				// flows[100] = 800.
				for (int i = halfField+1; i < totalPoints; i++)
				{
					flows[i] = flows[i-1] + Qdelta / halfField;
					efficiencies[i] = a2 * Math.Pow((maxFlow - flows[i]),2) + b2 * (maxFlow - flows[i]) + c2 ;
					FlowField.SetValue(i + 1, flows[i]);
					EfficiencyField.SetValue(i + 1, efficiencies[i]);
				}

				// The arrays replace the values set one by one above; the keyed entries are
				// 1-based, the arrays 0-based.
				FlowField.SetValues(Syrofen.Support.Support.SetValuesOperation.Set,flows);
				EfficiencyField.SetValues(Syrofen.Support.Support.SetValuesOperation.Set,efficiencies);

				computeResult = true;
			}
			catch
			{
				computeResult = false;
			}
			return computeResult;
		}
		private void ComputeCoefficientsLessQbep()
		{
			// Example: E_Qbep 80 and Qbep 500 give a1 = -0.00032 and b1 = 0.32, so efficiency at
			// 250 flow is 60.
			a1 = -E_Qbep / Math.Pow(Qbep,2);
			b1 = 2*E_Qbep / Qbep;
			c1 = 0;
		}

		private void ComputeQDelta(double maxFlow)
		{
			Qdelta = maxFlow - Qbep;
		}

		private void ComputeCoefficientsGreaterQbep()
		{
			a2 = -E_Qbep / Math.Pow(Qdelta,2);
			b2 = 2*E_Qbep/ Qdelta;
			c2 = 0;
		}
		
		private double a1
		{
			get
			{
				return m_doublea1;
			}
			set
			{
				m_doublea1 = value;
			}
		}
		private double m_doublea1;

		private double b1
		{
			get
			{
				return m_doubleb1;
			}
			set
			{
				m_doubleb1 = value;
			}
		}
		private double m_doubleb1;

		private double c1
		{
			get
			{
				return m_doublec1;
			}
			set
			{
				m_doublec1 = value;
			}
		}
		private double m_doublec1;

		private double a2
		{
			get
			{
				return m_doublea2;
			}
			set
			{
				m_doublea2 = value;
			}
		}
		private double m_doublea2;

		private double b2
		{
			get
			{
				return m_doubleb2;
			}
			set
			{
				m_doubleb2 = value;
			}
		}
		private double m_doubleb2;

		private double c2
		{
			get
			{
				return m_doublec2;
			}
			set
			{
				m_doublec2 = value;
			}
		}
		private double m_doublec2;

		/// <summary>
		/// The field lookup and unit change happen once; later calls reuse the cached field.
		/// </summary>
		private IUnitizedField E_QbepField
		{
			get
			{
				if(m_fieldE_Qbep == null)
				{
					m_fieldE_Qbep = PumpDefinitionManager.SupportElementField("BestEfficiencyPointType_BEPEfficiency") as IUnitizedField;
					m_fieldE_Qbep.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
				}
				return m_fieldE_Qbep;
			}
		}
		private IUnitizedField m_fieldE_Qbep;

		private IUnitizedField QbepField
		{
			get
			{
				if(m_fieldQbep == null)
				{
					m_fieldQbep = PumpDefinitionManager.SupportElementField("BestEfficiencyPointType_BEPFlow") as IUnitizedField;
					m_fieldQbep.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				}
				return m_fieldQbep;
			}
		}
		private IUnitizedField m_fieldQbep;

		private double Qdelta
		{
			get
			{
				return m_doubleQdelta;
			}
			set
			{
				m_doubleQdelta = value;
			}
		}
		private double m_doubleQdelta;

		private double E_Qbep
		{
			get
			{
				return m_doubleE_Qbep;
			}
		}
		private double m_doubleE_Qbep = double.NaN;

		private double Qbep
		{
			get
			{
				return m_doubleQBep;
			}
		}
		private double m_doubleQBep = double.NaN;

		private int Id
		{
			get
			{
				return m_intId;
			}
		}
		private int m_intId;
	}
}
