/*
 * Holds the inputs for a conventional gutter and derives its hydraulic results through one
 * ConventionalGutterSection. Discharge and Spread are the two solvable unknowns: whichever one
 * WorksheetSolveFor selects is recomputed and cached on every read, and the other returns its
 * stored value. Depth, FlowArea and Velocity are computed on each read, and their setters discard
 * the value. Velocity reads FlowArea, FlowArea reads Depth, and Depth reads Spread, so in Spread
 * mode every derived value follows the solved spread.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Framework.Manager;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.FlowMaster.Domain.RatingElements.Channels
{
	public class GutterRatingElement : RatingElementBase
	{
		#region Private Members

			private double m_ChannelSlope;
			private double m_Discharge;
			private double m_GutterWidth;
			private double m_GutterCrossSlope;
			private double m_RoadCrossSlope;
			private double m_Spread;
			private double m_Roughness;
			private WorksheetSolveFor m_WorksheetSolveFor;
			private ConventionalGutterSection m_GutterSection;

		#endregion 

		#region Constructors

			public GutterRatingElement()
			{
				// The section object is created once here and reused by every computed getter.
				m_GutterSection = new ConventionalGutterSection();
			}

		#endregion 

		#region Public Properities

			public double ChannelSlope
			{
				get { return m_ChannelSlope; }
				set { m_ChannelSlope = value; }
			}

			public double Discharge
			{
				get 
				{ 
					// Discharge is computed from spread, but Spread's getter only reads Discharge
					// when solving for spread, so the two getters never call each other in a loop.
					if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{
						m_Discharge = m_GutterSection.CalculateGutterDischarge(this.GutterWidth, this.Spread, this.GutterCrossSlope, this.RoadCrossSlope, this.RoughnessCoefficient, this.ChannelSlope);
					}
					return m_Discharge; 
				}
				set { m_Discharge = value; }
			}

			public double GutterWidth
			{
				get { return m_GutterWidth; }
				set { m_GutterWidth = value; }
			}

			public double GutterCrossSlope
			{
				get { return m_GutterCrossSlope; }
				set { m_GutterCrossSlope = value; }
			}

			public double RoadCrossSlope
			{
				get { return m_RoadCrossSlope; }
				set { m_RoadCrossSlope = value; }
			}

			public double Spread
			{
				get 
				{
					// In Spread mode this reads Discharge, which then returns its stored value
					// because the mode is not Discharge.
					if (this.WorksheetSolveFor == WorksheetSolveFor.Spread)
					{
						m_Spread = m_GutterSection.CalculateSpread(this.GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope, this.RoughnessCoefficient, this.Discharge, this.ChannelSlope);
					}
					return m_Spread; 
				}
				set { m_Spread = value; }
			}

			public double RoughnessCoefficient
			{
				get { return m_Roughness; }
				set { m_Roughness = value; }
			}

			public double Velocity
			{
				get { return m_GutterSection.CalculateVelocityGivenDischarge(this.Discharge, this.FlowArea); }
				// The setter accepts and drops the value because velocity is always derived from
				// discharge and flow area.
				set { ;}
			}

			public double FlowArea
			{
				get { return m_GutterSection.CalculateFlowArea(this.Depth, this.Spread, this.GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope); }
				set { ; }
			}

			public double Depth
			{
				get { return m_GutterSection.CalculateGutterDepth(this.Spread, this.GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope); }
				set { ; }
			}

			public WorksheetSolveFor WorksheetSolveFor
			{
				get { return m_WorksheetSolveFor; }
				set { m_WorksheetSolveFor = value; }
			}

		#endregion 
	}
}
