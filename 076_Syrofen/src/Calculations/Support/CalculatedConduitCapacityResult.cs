/*
 * Computes the full-flow and design capacity of a conduit by handing the work to a solver for the
 * conduit's cross-section shape. Each public call first points the field cache at the physical
 * alternative of the requested scenario. It then reads the element's shape through that cache,
 * picks one of six lazily built solvers and passes them the current LinkSlope. The caller must set
 * LinkSlope beforehand, because it is shared state that persists between calls. An element whose
 * shape is not one of the six handled yields NaN.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Support.CapacityResults;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.Support
{
	public class CalculatedConduitCapacityResult
	{
		public CalculatedConduitCapacityResult(IDomainDataSet project)
		{
			this.m_DomainDataSet = project;
			m_FieldCache = new FieldCache(project.FieldManager);
			// The shape field is registered once here. The returned index is what
			// GetCapacityResult uses to read each element's shape value.
			CONDUIT_TYPE_FLD = m_FieldCache.AddField("ConduitShape", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
		}

		#region Full Capacity
		public double FullCapacity(int elementID, int scenarioID)
		{
			// This must run before GetCapacityResult, because the field cache returns values for
			// whichever physical alternative was last set. Without it, the shape would come from
			// the previous scenario's alternative.
			InitializeFields(scenarioID);
			
			CapacityResult capacityResult = GetCapacityResult(elementID);
			// NaN is returned for any shape outside the switch in GetCapacityResult.
			if (capacityResult == null) return double.NaN;
			// The slope is not derived here. The solver receives whatever value the caller last
			// assigned to LinkSlope, which starts at 0.
			return capacityResult.SolveFullCapacity(elementID, scenarioID, LinkSlope);
		}
		#endregion

		#region Design Capacity
		public double DesignCapacity(int elementID, int scenarioID)
		{
			InitializeFields(scenarioID);
			
			CapacityResult capacityResult = GetCapacityResult(elementID);
			if (capacityResult == null) return double.NaN;
			return capacityResult.SolveDesignCapacity(elementID, scenarioID, LinkSlope);
		}
		#endregion

		#region Properties

		/// <summary>
		/// This holds the slope passed to every capacity solve. It keeps its value across calls and
		/// elements until reassigned.
		/// </summary>
		public double LinkSlope
		{
			get{return m_LinkSlope;}
			set{m_LinkSlope = value;}
		}

		#endregion

		private CapacityResult GetCapacityResult(int elementID)
		{
			// The stored field value is cast directly to the shape enumeration. The switch below
			// covers six of its values.
			ConduitShapeEnum conduitType = (ConduitShapeEnum) FieldCache[CONDUIT_TYPE_FLD].GetValue(elementID);

			switch(conduitType)
			{
				case ConduitShapeEnum.CircularConduitType:
					return CircularCapacityResult;
				case ConduitShapeEnum.BoxConduitType:
					return BoxCapacityResult;
				case ConduitShapeEnum.TrapezoidalConduitType:
					return TrapezoidalCapacityResult;
				case ConduitShapeEnum.RectangularChannelType:
					return RectangularChannelCapacityResult;
				case ConduitShapeEnum.TriangularChannelType:
					return TriangularChannelCapacityResult;
				case ConduitShapeEnum.EllipseConduitType:
					return EllipticalConduitCapacityResult;
				// Any other shape value returns null, which the public methods turn into NaN.
				default:
					return null;
			}
		}

		#region InitializeFields
		/// <summary>
		/// This looks up the scenario by ID, takes its physical alternative ID and makes the shared
		/// field cache read from that alternative.
		/// </summary>
		private void InitializeFields(int scenarioID)
		{
			Syrofen.Domain.IScenario scenario = (Syrofen.Domain.IScenario)m_DomainDataSet.ScenarioManager.Element(scenarioID);
			int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
			FieldCache.SetCurrentAlternativeID(AlternativeType.PhysicalAlternative, alternativeID);
		} 
		#endregion

		#region Private Properties

		/// <summary>
		/// Each solver is created on first use and then reused for every element and scenario this
		/// instance handles. All six solvers are built on the same domain data set.
		/// </summary>
		private CircularCapacityResult CircularCapacityResult
		{
			get
			{
				if (m_CircularCapacityResult == null)
				{
					m_CircularCapacityResult = new CircularCapacityResult(m_DomainDataSet);
				}
				return m_CircularCapacityResult;
			}
		}

		private ClosedRectangularCapacityResult BoxCapacityResult
		{
			get
			{
				if (m_BoxCapacityResult == null)
				{
					m_BoxCapacityResult = new ClosedRectangularCapacityResult(m_DomainDataSet);
				}
				return m_BoxCapacityResult;
			}
		}

		private TrapezoidalChannelCapacityResult TrapezoidalCapacityResult
		{
			get
			{
				if (m_TrapezoidalCapacityResult == null)
				{
					m_TrapezoidalCapacityResult = new TrapezoidalChannelCapacityResult(m_DomainDataSet);
				}
				return m_TrapezoidalCapacityResult;
			}
		}

		private RectangularChannelCapacityResult RectangularChannelCapacityResult
		{
			get
			{
				if (m_RectangularChannelCapacityResult == null)
				{
					m_RectangularChannelCapacityResult = new RectangularChannelCapacityResult(m_DomainDataSet);
				}
				return m_RectangularChannelCapacityResult;
			}
		}

		private TriangularChannelCapacityResult TriangularChannelCapacityResult
		{
			get
			{
				if (m_TriangularChannelCapacityResult == null)
				{
					m_TriangularChannelCapacityResult = new TriangularChannelCapacityResult(m_DomainDataSet);
				}
				return m_TriangularChannelCapacityResult;
			}
		}

		private EllipticalConduitCapacityResult EllipticalConduitCapacityResult
		{
			get
			{
				if (m_EllipticalConduitCapacityResult == null)
				{
					m_EllipticalConduitCapacityResult = new EllipticalConduitCapacityResult(m_DomainDataSet);
				}
				return m_EllipticalConduitCapacityResult;
			}
		}

		private FieldCache FieldCache
		{
			get
			{
				return m_FieldCache;
			}
		}

		#endregion

		#region Private Field Decalarations

		private readonly int CONDUIT_TYPE_FLD;
		/// <summary>
		/// This defaults to 0 until a caller sets LinkSlope.
		/// </summary>
		private double m_LinkSlope = 0;
		private FieldCache m_FieldCache;
		private IDomainDataSet m_DomainDataSet = null;

		private CircularCapacityResult m_CircularCapacityResult = null;
		private ClosedRectangularCapacityResult m_BoxCapacityResult = null;
		private TrapezoidalChannelCapacityResult m_TrapezoidalCapacityResult = null;
		private RectangularChannelCapacityResult m_RectangularChannelCapacityResult = null;
		private TriangularChannelCapacityResult m_TriangularChannelCapacityResult = null;
		private EllipticalConduitCapacityResult m_EllipticalConduitCapacityResult = null;
		
		#endregion
	}
}
