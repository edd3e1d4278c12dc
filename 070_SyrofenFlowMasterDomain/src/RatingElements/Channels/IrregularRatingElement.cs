/*
 * Models an irregular channel cross-section given as station/elevation points with roughness
 * segments, and solves whichever unknown WorksheetSolveFor selects through one IrregularSection.
 * Depth is the stored state, and water surface elevation is always read back as depth plus the
 * lowest elevation. Most getters recompute from other getters on every read, so reading one value
 * can run several section calculations. When IsOpenChannel is 0 and the water surface is above the
 * top of the elevation range, the solvable values return NaN. Comparisons round to 9 decimals, or
 * 8 in Velocity, WettedPerimeter and TopWidth, before testing for zero or the section bottom.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Framework.Manager;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.FlowMaster.Domain.RatingElements.Channels
{
	public class IrregularRatingElement : RatingElementBase
	{
		#region Private Members

			private double m_RoughnessCoefficient;
			private double m_ChannelSlope;
			private double m_Depth;
			private double m_WaterSurfaceElevation;
			private double m_Discharge;
			private double m_KinematicViscosity;
			public int m_IsOpenChannel;
			private SelectedFrictionMethod m_SelectedFrictionMethod;
			private SelectedWeightedRoughnessMethod m_SelectedClosedWeightedRoughnessMethod;
			private SelectedWeightedRoughnessMethod m_SelectedOpenWeightedRoughnessMethod;
			private DoubleCollection m_StationCollection;
			private DoubleCollection	m_ElevationCollection;
			private DoubleCollection m_StartingStationCollection;
			private DoubleCollection m_EndingStationCollection;
			private DoubleCollection m_RoughnessCollection;
			private WorksheetSolveFor m_WorksheetSolveFor;
			private IrregularSection m_IrregularSection;

		#endregion 

		#region Public Properties

        
			public double RoughnessCoefficient
			{
				get 
				{
					// Index 0 of the range is used as the section bottom and index 1 as its top
					// throughout this class.
					DoubleCollection lcolElevationRange = m_IrregularSection.CalculateElevationRange(this.Elevations);

					if (this.IsOpenChannel == 0 && Math.Round(this.WaterSurfaceElevation, 9) > lcolElevationRange[1])
                    {
                        return double.NaN;
                    }
					else if (this.WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
					{
						// Rounding first means a slope such as 1e-10 counts as zero and yields
						// NaN.
						if (Math.Round(this.ChannelSlope, 9) <= 0.0)
						{
							return double.NaN;
						}
						else if (this.WorksheetSolveFor != WorksheetSolveFor.Discharge && Math.Round(this.Discharge, 9) <= 0.0)
						{
							return double.NaN;
						}
						else if (Math.Round(this.WaterSurfaceElevation, 9) <= lcolElevationRange[0] && this.WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
						{
							return double.NaN;
						}
						else 
						{
							// Back-solves the roughness from slope, velocity and hydraulic radius
							// using the selected friction method.
							m_RoughnessCoefficient = m_IrregularSection.CalculateRoughnessCoefficient(this.ChannelSlope, this.Velocity, this.HydraulicRadius, this.FrictionMethod, this.FrictionFactor, this.KinematicViscosity);
						}
					}
					else if (this.WorksheetSolveFor != WorksheetSolveFor.Efficiency)
					{
						// Outside the solve-for-roughness and efficiency modes, roughness is the
						// composite of the segment values at the current water surface, from the
						// selected weighting method; in efficiency mode the stored value is
						// returned unchanged.
						this.RoughnessCoefficient = m_RoughnessCoefficient = WeightedRoughnessMethod.SolveForWeightedRoughness(this.WaterSurfaceElevation, this.RoughnessCollection, this.Stations, this.Elevations, this.StartingStations, this.EndingStations);
					}
					
					return m_RoughnessCoefficient;
				}
				set { m_RoughnessCoefficient = value; }
			}

			public double ChannelSlope
			{
				get 
				{
					DoubleCollection lcolElevationRange = m_IrregularSection.CalculateElevationRange(this.Elevations);
                    
					if (this.IsOpenChannel == 0 && Math.Round(this.WaterSurfaceElevation, 9) > lcolElevationRange[1])
					{
						return double.NaN;   
					}
					if (this.WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
					{
						if (this.WorksheetSolveFor != WorksheetSolveFor.ChannelSlope && Math.Round(this.ChannelSlope, 9) <= 0.0)
						{
							return double.NaN;
						}
						else if (this.WorksheetSolveFor != WorksheetSolveFor.Discharge && Math.Round(this.Discharge, 9) <= 0.0)
						{
							return double.NaN;
						}
						else if (Math.Round(this.WaterSurfaceElevation, 9) <= lcolElevationRange[0] && this.WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
						{
							return double.NaN;
						}
						else
						{
							// Solves the slope from velocity, roughness and hydraulic radius with
							// the selected friction method; the result is cached for later reads.
							m_ChannelSlope = m_IrregularSection.CalculateFrictionSlope(this.Velocity, this.RoughnessCoefficient, this.HydraulicRadius, this.FrictionMethod, this.KinematicViscosity);
						}
					}
					return m_ChannelSlope;
				}
				set { m_ChannelSlope = value; }
			}
        
			public double MinElevation
			{
				get { return this.ElevationRangeCollection[0]; }
			}

			public DoubleCollection ElevationRangeCollection
			{
				get { return m_IrregularSection.CalculateElevationRange(this.Elevations); }
			}

			public double WaterSurfaceElevation
			{
				// The getter ignores m_WaterSurfaceElevation: with a bottom of 100.0 and a depth
				// of 2.5 it returns 102.5.
				get { return m_Depth + this.MinElevation; }
				set 
				{ 
					m_WaterSurfaceElevation = value;
					// In NormalDepth mode depth is the unknown, so setting the water surface must
					// not overwrite the depth being solved.
					if (this.WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
					{
						m_Depth = m_IrregularSection.CalculateDepth(m_WaterSurfaceElevation, this.Elevations);
					}
				}
			}

			public DoubleCollection RoughnessCollection
			{
				get { return m_RoughnessCollection; }
				set { m_RoughnessCollection = value; }
			}

			public double NormalDepth
			{
				get 
				{
					DoubleCollection lcolElevationRange = m_IrregularSection.CalculateElevationRange(this.Elevations);

					if (this.IsOpenChannel == 0 && Math.Round(this.WaterSurfaceElevation, 9) > lcolElevationRange[1])
					{ 
						if (Math.Round(this.ChannelSlope, 9) <= 0.0)
						{
							return double.NaN;
						}
						else if ( this.WorksheetSolveFor != WorksheetSolveFor.Discharge && Math.Round(this.Discharge, 9) <= 0.0)
						{
							return double.NaN;
						}
						else
						{
							return double.NaN;
						}
					}
					else if (this.WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
					{
						// Solves depth from discharge, slope and the roughness segments, using the
						// selected friction and weighting methods.
						m_Depth = m_IrregularSection.CalculateDepth(this.ChannelSlope, this.WeightedRoughnessMethod, this.Discharge, this.FrictionMethod, this.RoughnessCollection, this.Stations, this.Elevations, this.StartingStations, this.EndingStations, this.KinematicViscosity);
                        if (double.IsNaN(m_Depth))
						{
							// A failed solve is stored as a depth of 0.0 through the setter, which
							// also moves the stored water surface to the section bottom.
							this.NormalDepth = m_Depth = 0.0;
						}
					}
					else
					{
						// In the other modes depth is recomputed from the current water surface
						// and the elevations.
						m_Depth = m_IrregularSection.CalculateDepth(this.WaterSurfaceElevation, this.Elevations);
					}
					return m_Depth;
				}
				set 
				{
					m_Depth = value;
					if (this.WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
					{
						DoubleCollection lcolElevationRange = m_IrregularSection.CalculateElevationRange(this.Elevations);
						// Keeps the stored water surface in step with the depth only while depth
						// is the unknown.
						m_WaterSurfaceElevation = m_IrregularSection.CalculateSurfaceElevation(m_Depth, lcolElevationRange[0]);
					}
				}
			}

			public int IsOpenChannel
			{
				get { return m_IsOpenChannel; }
				set { m_IsOpenChannel = value; }
			}

			public DoubleCollection StartingStations
			{
				get { return m_StartingStationCollection; }
				set { m_StartingStationCollection = value; }
			}

			public DoubleCollection EndingStations
			{
				get { return m_EndingStationCollection; }
				set { m_EndingStationCollection = value; }
			}

			public double Discharge
			{
				get 
				{
					DoubleCollection lcolElevationRange = m_IrregularSection.CalculateElevationRange(this.Elevations);
					if (this.IsOpenChannel == 0 && Math.Round(this.WaterSurfaceElevation, 9) > lcolElevationRange[1])
                    {
                        return double.NaN;
                    }
					
					else if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{
						if (Math.Round(this.ChannelSlope, 9) <= 0.0)
						{
							return double.NaN;
						}
						else if (Math.Round(this.WaterSurfaceElevation, 9) <= lcolElevationRange[0] && this.WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
						{
							return double.NaN;
						}
						else
						{
							// In Discharge mode Velocity comes from the friction equation, so
							// discharge follows from that velocity and the flow area.
							m_Discharge = m_IrregularSection.CalculateDischarge(this.Velocity, this.FlowArea);
						}
					}
					return m_Discharge;
				}
				set { m_Discharge = value; }
			}

			public double KinematicViscosity
			{
				get { return m_KinematicViscosity; }
				set { m_KinematicViscosity = value; }
			}

			public IWeightedRoughnessMethod WeightedRoughnessMethod
			{
				get
				{
					// Any enum value not listed falls back to ImprovedLotters.
					switch (this.SelectedCurrentWeightedRoughnessMethod)
					{
						case SelectedWeightedRoughnessMethod.ImprovedLotters:
							return ImprovedLotters.Instance;
						case SelectedWeightedRoughnessMethod.Lotters:
							return Lotters.Instance;
						case SelectedWeightedRoughnessMethod.Hortons:
							return Hortons.Instance;
						case SelectedWeightedRoughnessMethod.Pavlovskii:
							return Pavlovskii.Instance;
						case SelectedWeightedRoughnessMethod.Colebatch:
							return Colebatch.Instance;
						case SelectedWeightedRoughnessMethod.Cox:
							return Cox.Instance;
						default:
							return ImprovedLotters.Instance;
					}
				}
			}

			public SelectedWeightedRoughnessMethod SelectedCurrentWeightedRoughnessMethod
			{
				get
				{
					// Only the value 1 selects the open-channel method; every other value,
					// including 0, selects the closed-channel one.
					if (this.IsOpenChannel == 1)
					{
						return this.SelectedOpenChannelWeightedRoughnessMethod;
					}
					else
					{
						return this.SelectedClosedChannelWeightedRoughnessMethod;
					}
				}
			}

			public SelectedWeightedRoughnessMethod SelectedOpenChannelWeightedRoughnessMethod
			{
				get { return m_SelectedOpenWeightedRoughnessMethod; }
				set { m_SelectedOpenWeightedRoughnessMethod = value; }
			}

			public SelectedWeightedRoughnessMethod SelectedClosedChannelWeightedRoughnessMethod
			{
				get { return m_SelectedClosedWeightedRoughnessMethod; }
				set { m_SelectedClosedWeightedRoughnessMethod = value; }
			}

			public DoubleCollection Stations
			{
				get { return m_StationCollection; }
				set { m_StationCollection = value; }
			}

			public DoubleCollection Elevations
			{
				get { return m_ElevationCollection; }
				set { m_ElevationCollection = value; }
			}

			public double Velocity
			{
				get 
				{ 
					// A water surface at or below the bottom means no flow, so velocity is NaN.
					if (Math.Round(this.WaterSurfaceElevation, 8) <= this.MinElevation)
					{
						return double.NaN;
					}
					else if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{
						// Velocity is computed from the friction equation only when discharge is
						// the unknown; otherwise it is discharge over area, which keeps Velocity
						// and Discharge from reading each other in a loop.
						return m_IrregularSection.CalculateVelocityGivenHydraulicRadius(this.ChannelSlope, this.RoughnessCoefficient, this.HydraulicRadius, this.KinematicViscosity, this.FrictionMethod);
					}
					else
					{
						return m_IrregularSection.CalculateVelocityGivenDischarge(this.Discharge, this.FlowArea);
					}
				}
				set { ;}
			}

			public double FlowArea
			{
				get 
				{ 
					DoubleCollection lcolElevationRange = m_IrregularSection.CalculateElevationRange(this.Elevations);
					// In NormalDepth mode the area is still computed, because the water surface
					// follows the depth being solved.
					if (Math.Round(this.WaterSurfaceElevation, 9) <= lcolElevationRange[0] && this.WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
					{
						return double.NaN;
					}
					else
					{
						// Area, wetted perimeter and top width all read NormalDepth, so they use
						// the depth that the current mode produces.
						return m_IrregularSection.CalculateFlowArea(this.NormalDepth, this.RoughnessCollection, this.Stations, this.Elevations, this.StartingStations, this.EndingStations);
					}
				}
				set { ; }
			}

			public double WettedPerimeter
			{
				get 
				{ 
					if (Math.Round(this.WaterSurfaceElevation, 8) <= this.MinElevation)
					{
						return double.NaN;
					}
					else
					{
						return m_IrregularSection.CalculateWettedPerimeter(this.NormalDepth, this.RoughnessCollection, this.Stations, this.Elevations, this.StartingStations, this.EndingStations);
					}
				}
				set { ;}
			}

			public double TopWidth
			{
				get 
				{
					if (Math.Round(this.WaterSurfaceElevation, 8) <= this.MinElevation)
					{
						return double.NaN;
					}
					else
					{
						return m_IrregularSection.CalculateTopWidth(this.NormalDepth, this.RoughnessCollection, this.Stations, this.Elevations, this.StartingStations, this.EndingStations);
					}
				}
				set { ;}
			}

			public double FrictionFactor
			{
				get
				{
					// Friction factor and Reynolds number apply only to Darcy-Weisbach and are 0.0
					// for the other methods.
					if (this.FrictionMethod is DarcyWeisbach)
					{
						return ((DarcyWeisbach)this.FrictionMethod).SolveForFrictionFactor(this.Velocity, this.HydraulicRadius, this.ChannelSlope, this.ReynoldsNumber);
					}
					else
					{
						return 0.0;
					}
				}
			}

			public double ReynoldsNumber
			{
				get
				{
					if (this.FrictionMethod is DarcyWeisbach)
					{
						return ((DarcyWeisbach)this.FrictionMethod).SolveForReynoldsNumber(this.Velocity, this.HydraulicRadius, this.KinematicViscosity);
					}
					else
					{
						return 0.0;
					}
				}
			}

			public double HydraulicRadius
			{
				// Reading this runs both the FlowArea and the WettedPerimeter calculations.
				get { return m_IrregularSection.CalculateHydraulicRadiusGivenFlowArea(this.FlowArea, this.WettedPerimeter); }
			}

			public WorksheetSolveFor WorksheetSolveFor
			{
				get { return m_WorksheetSolveFor; }
				set { m_WorksheetSolveFor = value; }
			}

			public IFrictionMethod FrictionMethod
			{
				get 
				{
					switch (this.SelectedFrictionMethod)
					{
						case SelectedFrictionMethod.Mannings:
							return Mannings.Instance;
						case SelectedFrictionMethod.HazenWilliams:
							return HazenWilliams.Instance;
						case SelectedFrictionMethod.Kutters:
							return Kutters.Instance;
						case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
							// The Darcy-Weisbach variants build a new method object on each read,
							// while the other methods return a shared Instance.
							return new DarcyWeisbach(new ColeBrookWhite(true));
						case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
							return new DarcyWeisbach(new SwameeJain(true));
						// Any unlisted selection falls back to Manning's method.
						default:
							return Mannings.Instance;
					} 
				}
			}

			public SelectedFrictionMethod SelectedFrictionMethod
			{
				get { return m_SelectedFrictionMethod; }
				set { m_SelectedFrictionMethod = value; }
			}

		#endregion

		#region Constructors

			public IrregularRatingElement()
			{
				m_IrregularSection = new IrregularSection();
				
				// Each collection starts with a single 0.0 entry, so the section calculations
				// receive a non-null collection before real data is set.
				m_ElevationCollection = new DoubleCollection();
				m_ElevationCollection.Add(0.0);

				m_StationCollection = new DoubleCollection();
				m_StationCollection.Add(0.0);

				m_RoughnessCollection = new DoubleCollection();
				m_RoughnessCollection.Add(0.0);
				
				// New elements default to the Cox method for closed sections, while the
				// open-channel method keeps the enum's default value.
				m_SelectedClosedWeightedRoughnessMethod = SelectedWeightedRoughnessMethod.Cox;
			}

		#endregion 
	}
}
