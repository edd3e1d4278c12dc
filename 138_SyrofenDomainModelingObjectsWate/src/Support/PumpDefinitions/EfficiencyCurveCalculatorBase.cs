/*
 * Provides the shared base and the factory for the pump efficiency-curve calculators.
 * NewEfficiencyCalculator picks a subclass from the efficiency type. Compute runs the subclass
 * ComputeImpl, which fills FlowField and EfficiencyField, and records its result in
 * EfficiencyCurveComputed. ComputePumpCurveEfficiency evaluates the subclass efficiency at each
 * point of a pump curve into a second pair of fields. The four getters return these fields as they
 * are, and each stays null until the compute that creates it has run.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	public abstract class EfficiencyCurveCalculatorBase : IEfficiencyCurveCalculator
	{
		/// <summary>
		/// Builds the curve from the stored pump definition of element id.
		/// </summary>
		protected abstract bool ComputeImpl(int id, double minFlow, double maxFlow);
		/// <summary>
		/// Builds the curve from an efficiency and flow passed in; subclasses may ignore either
		/// value.
		/// </summary>
		protected abstract bool ComputeImpl(int id, double minFlow, double maxFlow,double efficiency,double flow);
		/// <summary>
		/// Returns the efficiency at one flow that has already been divided by its relative speed.
		/// </summary>
		protected abstract double ComputePumpCurveEfficiencyImp(int id, double minFlow, double maxFlow, double relativeSpeed, double flow);
	
		public EfficiencyCurveCalculatorBase(ISupportElementManager pumpDefinitionManager)
		{
			m_pumpDefinitionManager=pumpDefinitionManager;
		}

		/// <summary>
		/// Any efficiency type other than the three handled raises InvalidOperationException.
		/// </summary>
		public static IEfficiencyCurveCalculator NewEfficiencyCalculator(PumpEfficiencyTypeEnum pumpEfficiencyType, ISupportElementManager pumpDefinitionManager)
		{
			switch (pumpEfficiencyType)
			{
				case PumpEfficiencyTypeEnum.ConstantEfficiencyType:
				{
					return new EfficiencyCurveConstantCalculator(pumpDefinitionManager); 
				}
				case PumpEfficiencyTypeEnum.BestEfficiencyPointType:
				{	
					return new EfficiencyCurveBestPointCalculator(pumpDefinitionManager); 
				}
				case PumpEfficiencyTypeEnum.MultipleEfficiencyPointsType:
				{	
					return new EfficiencyCurveMultiplePointCalculator(pumpDefinitionManager); 
				}
				default:
					throw new InvalidOperationException("Invalid pumpEfficiencyType provided:  " + pumpEfficiencyType.ToString());
			}
		}

		/// <summary>
		/// The stored flag is what lets the best-point calculator skip recomputing on later
		/// evaluations.
		/// </summary>
		public bool Compute(int id, double minFlow, double maxFlow)
		{
			m_boolEfficiencyCurveComputed = ComputeImpl(id,minFlow,maxFlow);
			return EfficiencyCurveComputed;
		}

		public bool Compute(int id, double minFlow, double maxFlow,double efficiency,double flow)
		{
			m_boolEfficiencyCurveComputed = ComputeImpl(id,minFlow,maxFlow,efficiency,flow);
			return EfficiencyCurveComputed;
		}
		/// <summary>
		/// Each flow is divided by its relative speed before evaluation; for example, flow 3 at
		/// speed 0.5 is evaluated at 6. relativeSpeed needs at least as many entries as flow. The
		/// flow field keeps the original, unscaled flows, and the method returns true whenever no
		/// exception is thrown.
		/// </summary>
		public bool ComputePumpCurveEfficiency(int id,double[] relativeSpeed,double[] flow,double minFlow,double maxFlow)
		{
			double[]pumpEfficiency = new double[flow.Length];
			PumpCurveEfficiencyField = new EfficiencyGraphField(flow.Length);
			PumpCurveEfficiencyFlowField = new EfficiencyFlowGraphField(flow.Length);

			for(int i = 0; i < flow.Length; i++)
			{
				double adjustedFlow = flow[i] / relativeSpeed[i];
				pumpEfficiency[i] = ComputePumpCurveEfficiencyImp(id, minFlow, maxFlow, relativeSpeed[i], adjustedFlow);
				// Keys start at 1, following the graph field convention used by the calculators.
				PumpCurveEfficiencyField.SetValue(i+1,pumpEfficiency[i]);
				PumpCurveEfficiencyFlowField.SetValue(i+1,flow[i]);
			}
			PumpCurveEfficiencyField.SetValues(Syrofen.Support.Support.SetValuesOperation.Set,pumpEfficiency);
			PumpCurveEfficiencyFlowField.SetValues(Syrofen.Support.Support.SetValuesOperation.Set,flow);
			m_boolPumpCurveEfficiencyComputed = true;
			return m_boolPumpCurveEfficiencyComputed ;
		}

		public EfficiencyFlowGraphField GetEfficiencyFlowField()
		{
			return FlowField;
		}
		public EfficiencyGraphField GetEfficiencyField()
		{
			return EfficiencyField;
		}
		public EfficiencyGraphField GetPumpCurveEfficiencyField()
		{
			return PumpCurveEfficiencyField;
		}
		public EfficiencyFlowGraphField GetPumpCurveEfficiencyFlowField()
		{
			return PumpCurveEfficiencyFlowField;
		}

		public bool EfficiencyCurveComputed
		{
			get
			{
				return m_boolEfficiencyCurveComputed ;
			}
		}
		private bool m_boolEfficiencyCurveComputed = false;

		public bool PumpCurveEfficiencyComputed 
		{
			get
			{
				return m_boolPumpCurveEfficiencyComputed;	
			}
		}
		private bool m_boolPumpCurveEfficiencyComputed = false;

		/// <summary>
		/// Number of sample intervals used by the best-point calculator; the default of 100 gives
		/// 101 points when both halves are sampled.
		/// </summary>
		public int NumberOfPoints
		{
			get
			{
				return m_numberOfPoints;
			}
			set
			{
				m_numberOfPoints = value;
			}
		}
		private int m_numberOfPoints = 100;

		protected EfficiencyFlowGraphField FlowField
		{
			get
			{
				return m_fieldFlow;
			}
			set
			{
				m_fieldFlow = value;
			}
		}
		private EfficiencyFlowGraphField m_fieldFlow;

		protected EfficiencyGraphField EfficiencyField
		{
			get
			{
				return m_fieldEfficiency;
			}
			set
			{
				m_fieldEfficiency = value;
			}
		}
		private EfficiencyGraphField m_fieldEfficiency;


		protected EfficiencyGraphField PumpCurveEfficiencyField
		{
			get
			{
				return m_fieldPumpCurveEfficiency;
			}
			set
			{
				m_fieldPumpCurveEfficiency = value;
			}
		}
		private EfficiencyGraphField m_fieldPumpCurveEfficiency;

		protected EfficiencyFlowGraphField PumpCurveEfficiencyFlowField
		{
			get
			{
				return m_fieldPumpCurveEfficiencyFlow;
			}
			set
			{
				m_fieldPumpCurveEfficiencyFlow = value;
			}
		}
		private EfficiencyFlowGraphField m_fieldPumpCurveEfficiencyFlow;
		
		protected ISupportElementManager PumpDefinitionManager
		{
			get
			{
				return m_pumpDefinitionManager;
			}
		}
		private ISupportElementManager m_pumpDefinitionManager;

	}
}
