/*
 * Implements the pump definition calculator for curve-based storm sewer pump definitions, where
 * the only supported query is the largest flow on the definition's curve. The type given at
 * construction picks which curve collection and flow column are read from the pump definition
 * support element. Every other member throws NotSupportedException, so only ComputeMaximumBEPFlow
 * can be used on this type.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using System;
using System.Linq;

namespace Syrofen.Calculations.EnergyCost.StormSewer.PumpDefinitions
{
	public class SwmmPumpDefinitionCalculator : IPumpDefinitionCalculator
	{
		private global::PumpDefinitionTypeEnum _PumpDefType;
		private int _PumpDefID;
		IDomainDataSet _DataSet;

		public SwmmPumpDefinitionCalculator(IDomainDataSet dataSet, global::PumpDefinitionTypeEnum pumpDefType)
		{
			_DataSet = dataSet;
			_PumpDefType = pumpDefType;
		}

		public double ComputeMaximumBEPFlow(int id)
		{
			// The id is a pump definition id, used to fetch that definition's curve rows.
			switch (_PumpDefType)
			{
				case PumpDefinitionTypeEnum.VolumeFlow:
					return GetMaxValue(id, "PumpFlowVolumeCurve", "PumpFlowVolumeCurve_Flow");
				case PumpDefinitionTypeEnum.DepthFlowVariableSpeed:
				case PumpDefinitionTypeEnum.DepthFlow:
					return GetMaxValue(id, "PumpFlowDepthCurve", "PumpFlowDepthCurve_Flow");
			}
			// Reached for any type outside the three cases; the pump adapter creates this class
			// only for those three.
			throw new ArgumentOutOfRangeException("Pump Definition Type", "Unsupported Pump Defintion Type");
		}

		private double GetMaxValue(int pumpDefID, string collectionFieldLabel, string flowFieldLabel)
		{
			// The collection field's value for this definition holds the curve rows, and the flow
			// column is read row by row.
			var collectionList = (ICollectionFieldListManager)GetPumpDefField(collectionFieldLabel).GetValue(pumpDefID);
			var flowField = (IUnitizedField)collectionList.Field(flowFieldLabel);
			var count = collectionList.Count;
			// Starting at Double.MinValue lets any point replace it, so an empty curve returns
			// Double.MinValue; for flows 2, 5, 3 the result is 5.
			var maxFlow = Double.MinValue;
			for (int index = 0; index < count; index++)
			{
				maxFlow = Math.Max(maxFlow, flowField.GetDoubleValue(index));
			}
			return maxFlow;
		}

		private Syrofen.Support.Support.IField GetPumpDefField(string fieldName)
		{
			// Looked up as a field of the pump definition support element type.
			return _DataSet.FieldManager.SupportElementField(fieldName, (int)SupportElementType.IdahoPumpDefinitionElementManager);
		}

		#region IPumpDefinitionCalculator Members


		/// <summary>
		/// Coefficient and computed-state members are not backed by this class, and each throws on
		/// access.
		/// </summary>
		public double a
		{
			get { throw new NotSupportedException(); }
		}

		public bool AutoComputeFields
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public double b
		{
			get { throw new NotSupportedException(); }
		}

		public double c
		{
			get { throw new NotSupportedException(); }
		}

		public bool CoefficientsComputed
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// No curve fitting or affinity computation happens here; every overload throws
		/// NotSupportedException.
		/// </summary>
		public bool Compute(int id, ICollectionFieldListManager cflm)
		{
			throw new NotSupportedException();
		}

		public bool Compute(int id, bool invert, ICollectionFieldListManager cflm)
		{
			throw new NotSupportedException();
		}

		public bool Compute(int id, bool invert, double minHead, double maxHead, ICollectionFieldListManager cflm)
		{
			throw new NotSupportedException();
		}

		public bool ComputeAffinity(int id, double relativeSpeedFactor, bool invert)
		{
			throw new NotSupportedException();
		}

		public bool ComputeAffinity(int id, int domainElementId, double[] relativeSpeedFacor, int[] numLagPumpsOnOverTime, IScenario activeScenario)
		{
			throw new NotSupportedException();
		}

		public bool ComputeEfficiencyCurve(int id)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The graph field accessors likewise throw.
		/// </summary>
		public EfficiencyGraphField GetEfficiencyField()
		{
			throw new NotSupportedException();
		}

		public EfficiencyFlowGraphField GetEfficiencyFlowField()
		{
			throw new NotSupportedException();
		}

		public PumpCurveFlowGraphField GetFlowAffinityField()
		{
			throw new NotSupportedException();
		}

		public PumpDefinitionFlowGraphField GetFlowField()
		{
			throw new NotSupportedException();
		}

		public PumpCurveHeadGraphField GetHeadAffinityField()
		{
			throw new NotSupportedException();
		}

		public PumpDefinitionHeadGraphField GetHeadField()
		{
			throw new NotSupportedException();
		}

		public bool EfficiencyCurveComputed
		{
			get { throw new NotSupportedException(); }
		}

		public string ErrorMessage
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Both the getter and the setter throw, so the point count can be neither read nor set.
		/// </summary>
		public int NumberOfPoints
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		#endregion

		
		/// <summary>
		/// Also throws on read.
		/// </summary>
		public bool PumpCurveComputed
		{
			get { throw new NotSupportedException(); }
		}
	}
}
